// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ApplicationMenu2010 creates it and reports its opening and tab selection). Compiled into InfragisticsWindows (005).
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Infragistics.Windows.Ribbon;

namespace Infragistics.Windows.Automation.Peers.Ribbon
{
    /// <summary>
    /// UI automation of the backstage: it expands (opens) and collapses (closes), and reports the tab selected.
    /// </summary>
    public class ApplicationMenu2010AutomationPeer : FrameworkElementAutomationPeer, IExpandCollapseProvider
    {
        /// <summary>
        /// Creates the peer of p_owner.
        /// </summary>
        public ApplicationMenu2010AutomationPeer(ApplicationMenu2010 p_owner)
            : base(p_owner)
        {
        }

        #region Property
        private ApplicationMenu2010 Menu
        {
            get { return (ApplicationMenu2010)this.Owner; }
        }

        /// <summary>Expanded while the backstage is open.</summary>
        public ExpandCollapseState ExpandCollapseState
        {
            get { return this.Menu.IsOpen ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed; }
        }
        #endregion

        #region Method
        /// <summary>Opens the backstage.</summary>
        public void Expand()
        {
            if (!this.IsEnabled())
            {
                throw new ElementNotEnabledException();
            }

            this.Menu.Show();
        }

        /// <summary>Closes the backstage.</summary>
        public void Collapse()
        {
            if (!this.IsEnabled())
            {
                throw new ElementNotEnabledException();
            }

            this.Menu.Close();
        }

        /// <summary>The expand/collapse pattern is the peer itself.</summary>
        public override object GetPattern(PatternInterface patternInterface)
        {
            return patternInterface == PatternInterface.ExpandCollapse ? this : base.GetPattern(patternInterface);
        }

        /// <summary>
        /// Reports that the backstage opened or closed.
        /// </summary>
        internal void RaiseExpandCollapseStateChanged(bool p_oldIsOpen, bool p_newIsOpen)
        {
            this.RaisePropertyChangedEvent(ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty,
                p_oldIsOpen ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed,
                p_newIsOpen ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed);
        }

        /// <summary>
        /// Reports that the selected tab moved from p_oldItem to p_newItem.
        /// </summary>
        internal void RaiseSelectionEvents(ApplicationMenu2010Item p_oldItem, ApplicationMenu2010Item p_newItem)
        {
            if (p_oldItem != null && ListenerExists(AutomationEvents.SelectionItemPatternOnElementRemovedFromSelection))
            {
                AutomationPeer oldPeer = CreatePeerForElement(p_oldItem);
                if (oldPeer != null)
                {
                    oldPeer.RaiseAutomationEvent(AutomationEvents.SelectionItemPatternOnElementRemovedFromSelection);
                }
            }

            if (p_newItem != null && ListenerExists(AutomationEvents.SelectionItemPatternOnElementSelected))
            {
                AutomationPeer newPeer = CreatePeerForElement(p_newItem);
                if (newPeer != null)
                {
                    newPeer.RaiseAutomationEvent(AutomationEvents.SelectionItemPatternOnElementSelected);
                }
            }
        }

        /// <summary>A menu.</summary>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Menu;
        }

        /// <summary>The class name.</summary>
        protected override string GetClassNameCore()
        {
            return "ApplicationMenu2010";
        }
        #endregion
    }
}

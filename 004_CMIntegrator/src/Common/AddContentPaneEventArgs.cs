/*
 * Event data that carries one ContentPane from the Infragistics dock manager; the pane can be
 * passed to the constructor or set later, and stays null after the parameterless constructor.
 */
using Infragistics.Windows.DockManager;
using System;

namespace CMIntegrator.Common
{
    public class AddContentPaneEventArgs : EventArgs
    {
        private ContentPane m_contentpane;

        public AddContentPaneEventArgs(): base(){}

        public AddContentPaneEventArgs(ContentPane contentpane)
            : base()
        {
            this.m_contentpane = contentpane;
        }

        public ContentPane ContentPane
        {
            get { return m_contentpane; }
            set { m_contentpane = value; }
        }
    }
}

// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ApplicationMenu2010, ElementKeyTipProvider). Compiled into InfragisticsWindows (005): it uses that assembly's own types
// (ApplicationMenu2010, ApplicationMenu2010ItemType, IKeyTip, ElementKeyTipProvider).
// An item of the backstage: a tab (its Header in the list, its Content shown when selected) or a button (runs its Command).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Windows.Ribbon
{
    /// <summary>
    /// An item of the ApplicationMenu2010: a tab showing its Content beside the list, or a button running its Command.
    /// </summary>
    public class ApplicationMenu2010Item : HeaderedContentControl, ICommandSource
    {
        #region Dependency properties
        /// <summary>Whether the item is a tab or a button.</summary>
        public static readonly DependencyProperty ItemTypeProperty = DependencyProperty.Register(
            "ItemType", typeof(ApplicationMenu2010ItemType), typeof(ApplicationMenu2010Item),
            new FrameworkPropertyMetadata(ApplicationMenu2010ItemType.Tab));

        /// <summary>The command a button item runs.</summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(ApplicationMenu2010Item), new FrameworkPropertyMetadata(null, OnCommandChanged));

        /// <summary>The parameter of the command.</summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            "CommandParameter", typeof(object), typeof(ApplicationMenu2010Item), new FrameworkPropertyMetadata(null, OnCommandChanged));

        /// <summary>The element a routed command runs on (null: the item).</summary>
        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register(
            "CommandTarget", typeof(IInputElement), typeof(ApplicationMenu2010Item), new FrameworkPropertyMetadata(null, OnCommandChanged));

        /// <summary>The key tip of the item.</summary>
        public static readonly DependencyProperty KeyTipProperty = RibbonToolHelper.KeyTipProperty.AddOwner(typeof(ApplicationMenu2010Item));

        internal static readonly DependencyPropertyKey IsSelectedTabPropertyKey = DependencyProperty.RegisterReadOnly(
            "IsSelectedTab", typeof(bool), typeof(ApplicationMenu2010Item), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

        /// <summary>Whether the item is the backstage's selected tab.</summary>
        public static readonly DependencyProperty IsSelectedTabProperty = IsSelectedTabPropertyKey.DependencyProperty;

        /// <summary>The key tip of any element within a backstage tab.</summary>
        public static readonly DependencyProperty ElementKeyTipProperty = DependencyProperty.RegisterAttached(
            "ElementKeyTip", typeof(string), typeof(ApplicationMenu2010Item),
            new FrameworkPropertyMetadata(null), RibbonToolHelper.IsValidKeyTip);

        /// <summary>The key tip provider of an element within a backstage tab (the element's key tips, shown with the tab's).</summary>
        public static readonly DependencyProperty KeyTipProviderProperty = DependencyProperty.RegisterAttached(
            "KeyTipProvider", typeof(ElementKeyTipProvider), typeof(ApplicationMenu2010Item), new FrameworkPropertyMetadata(null));
        #endregion

        #region Member
        private bool m_canExecute = true;
        #endregion

        static ApplicationMenu2010Item()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ApplicationMenu2010Item), new FrameworkPropertyMetadata(typeof(ApplicationMenu2010Item)));
        }

        #region Property
        /// <summary>Whether the item is a tab or a button.</summary>
        public ApplicationMenu2010ItemType ItemType
        {
            get { return (ApplicationMenu2010ItemType)this.GetValue(ItemTypeProperty); }
            set { this.SetValue(ItemTypeProperty, value); }
        }

        /// <summary>The command a button item runs.</summary>
        public ICommand Command
        {
            get { return (ICommand)this.GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }

        /// <summary>The parameter of the command.</summary>
        public object CommandParameter
        {
            get { return this.GetValue(CommandParameterProperty); }
            set { this.SetValue(CommandParameterProperty, value); }
        }

        /// <summary>The element a routed command runs on.</summary>
        public IInputElement CommandTarget
        {
            get { return (IInputElement)this.GetValue(CommandTargetProperty); }
            set { this.SetValue(CommandTargetProperty, value); }
        }

        /// <summary>The key tip of the item.</summary>
        public string KeyTip
        {
            get { return (string)this.GetValue(KeyTipProperty); }
            set { this.SetValue(KeyTipProperty, value); }
        }

        /// <summary>Whether the item is the backstage's selected tab.</summary>
        public bool IsSelectedTab
        {
            get { return (bool)this.GetValue(IsSelectedTabProperty); }
        }

        /// <summary>Enabled only while its command (if any) can run.</summary>
        protected override bool IsEnabledCore
        {
            get { return base.IsEnabledCore && m_canExecute; }
        }
        #endregion

        #region Method
        /// <summary>The key tip of an element within a backstage tab.</summary>
        public static string GetElementKeyTip(DependencyObject p_element)
        {
            return (string)p_element.GetValue(ElementKeyTipProperty);
        }

        /// <summary>Sets the key tip of an element within a backstage tab.</summary>
        public static void SetElementKeyTip(DependencyObject p_element, string p_value)
        {
            p_element.SetValue(ElementKeyTipProperty, p_value);
        }

        /// <summary>The key tip provider of an element within a backstage tab.</summary>
        public static ElementKeyTipProvider GetKeyTipProvider(DependencyObject p_element)
        {
            return (ElementKeyTipProvider)p_element.GetValue(KeyTipProviderProperty);
        }

        /// <summary>Sets the key tip provider of an element within a backstage tab.</summary>
        public static void SetKeyTipProvider(DependencyObject p_element, ElementKeyTipProvider p_value)
        {
            p_element.SetValue(KeyTipProviderProperty, p_value);
        }

        /// <summary>
        /// Adds the item's key tip (where the item is shown).
        /// </summary>
        internal void AddKeyTipProviders(List<IKeyTip> p_providers)
        {
            if (this.Visibility != Visibility.Collapsed)
            {
                p_providers.Add(new ItemKeyTip(this));
            }
        }

        /// <summary>
        /// Takes the keyboard focus where another item of the same backstage holds it (the selection moved to this one).
        /// </summary>
        internal void TakeFocusIfAnotherItemIsFocused()
        {
            ApplicationMenu2010Item focused = Keyboard.FocusedElement as ApplicationMenu2010Item;
            if (focused != null && focused != this && ApplicationMenu2010.GetMenu(focused) == ApplicationMenu2010.GetMenu(this))
            {
                this.Focus();
            }
        }

        /// <summary>
        /// Asks the command whether it can run; the item is enabled only while it can.
        /// </summary>
        internal void VerifyCanExecute()
        {
            bool canExecute = true;
            ICommand command = this.Command;
            if (command != null)
            {
                RoutedCommand routed = command as RoutedCommand;
                canExecute = routed != null
                    ? routed.CanExecute(this.CommandParameter, this.CommandTarget ?? this)
                    : command.CanExecute(this.CommandParameter);
            }

            if (canExecute != m_canExecute)
            {
                m_canExecute = canExecute;
                this.CoerceValue(IsEnabledProperty);
            }
        }

        /// <summary>
        /// Runs the item: a tab is selected (and takes the focus); a button runs its command, then closes the backstage.
        /// </summary>
        /// <returns>true when run</returns>
        private bool Activate()
        {
            this.VerifyCanExecute();
            if (!this.IsEnabled)
            {
                return false;
            }

            ApplicationMenu2010 menu = ApplicationMenu2010.GetMenu(this);
            if (this.ItemType == ApplicationMenu2010ItemType.Tab)
            {
                if (menu != null)
                {
                    menu.SelectThisTab(this);
                }

                this.Focus();
                return true;
            }

            // the command runs while the item is still in the window (a routed command goes up from it), then the backstage closes
            ICommand command = this.Command;
            if (command != null)
            {
                RoutedCommand routed = command as RoutedCommand;
                if (routed != null)
                {
                    routed.Execute(this.CommandParameter, this.CommandTarget ?? this);
                }
                else
                {
                    command.Execute(this.CommandParameter);
                }
            }

            if (menu != null)
            {
                menu.Close();
            }

            return true;
        }
        #endregion

        #region Events
        /// <summary>
        /// Tells the backstage that the item took or lost the keyboard focus (a focused tab is selected).
        /// </summary>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            ApplicationMenu2010 menu = ApplicationMenu2010.GetMenu(this);
            if (menu != null)
            {
                menu.OnItemKeyboardFocusChanged(this);
            }
        }

        /// <summary>A click runs the item.</summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (!e.Handled && this.IsMouseOver)
            {
                e.Handled = this.Activate();
            }
        }

        /// <summary>Enter or Space runs the item.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && (e.Key == Key.Enter || e.Key == Key.Space))
            {
                e.Handled = this.Activate();
            }
        }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ApplicationMenu2010Item item = (ApplicationMenu2010Item)d;
            if (e.Property == CommandProperty)
            {
                ICommand oldCommand = e.OldValue as ICommand;
                if (oldCommand != null)
                {
                    oldCommand.CanExecuteChanged -= item.Command_CanExecuteChanged;
                }

                ICommand newCommand = e.NewValue as ICommand;
                if (newCommand != null)
                {
                    newCommand.CanExecuteChanged += item.Command_CanExecuteChanged;
                }
            }

            item.VerifyCanExecute();
        }

        private void Command_CanExecuteChanged(object sender, EventArgs e)
        {
            this.VerifyCanExecute();
        }
        #endregion

        #region ItemKeyTip Class
        /// <summary>
        /// The key tip of an item: activating it runs the item; a tab then shows the key tips within its content.
        /// </summary>
        private sealed class ItemKeyTip : IKeyTip, IKeyTipContainer
        {
            private readonly ApplicationMenu2010Item m_item;

            public ItemKeyTip(ApplicationMenu2010Item p_item)
            {
                m_item = p_item;
            }

            private bool IsTab
            {
                get { return m_item.ItemType == ApplicationMenu2010ItemType.Tab; }
            }

            public KeyTipAlignment Alignment
            {
                get { return KeyTipAlignment.MiddleLeft; }
            }

            public string AutoGeneratePrefix
            {
                get { return null; }
            }

            public string Caption
            {
                get { return m_item.Header == null ? string.Empty : m_item.Header.ToString(); }
            }

            public KeyTipActivationBehavior ActivationBehavior
            {
                get { return this.IsTab ? KeyTipActivationBehavior.KeepCurrentKeyTips : KeyTipActivationBehavior.DismissKeyTips; }
            }

            public bool IsEnabled
            {
                get { return m_item.IsEnabled; }
            }

            public bool IsVisible
            {
                get { return m_item.IsVisible; }
            }

            public string KeyTipValue
            {
                get { return m_item.KeyTip; }
            }

            public Point Location
            {
                get { return new Point(0, m_item.RenderSize.Height / 2); }
            }

            public char Mnemonic
            {
                get { return Utilities.GetFirstMnemonicChar(this.Caption); }
            }

            public UIElement AdornedElement
            {
                get { return m_item; }
            }

            public char DefaultPrefix
            {
                get { return default(char); }
            }

            public bool CanAutoGenerateKeyTip
            {
                get { return true; }
            }

            bool IKeyTipContainer.ReuseParentKeyTips
            {
                get { return false; }
            }

            public bool Activate()
            {
                bool activated = m_item.Activate();
                if (activated && this.IsTab)
                {
                    // the tab's content is shown before its key tips are asked for
                    m_item.UpdateLayout();
                }

                return activated;
            }

            public bool Equals(IKeyTip provider)
            {
                ItemKeyTip other = provider as ItemKeyTip;
                return other != null && other.m_item == m_item;
            }

            public IKeyTipContainer GetContainer()
            {
                return this.IsTab ? this : null;
            }

            void IKeyTipContainer.Deactivate()
            {
                // the tab stays selected; the backstage's own key tip container closes the backstage
            }

            IKeyTip[] IKeyTipContainer.GetKeyTips()
            {
                ApplicationMenu2010 menu = ApplicationMenu2010.GetMenu(m_item);
                return menu != null && menu.SelectedTab == m_item
                    ? ElementKeyTipProvider.GetDescendantKeyTips(menu.SelectedTabContentHost)
                    : new IKeyTip[0];
            }
        }
        #endregion
    }
}

/*
 * Implements a backstage-style menu for a XamRibbon. When IsOpen becomes true, and coercion allows
 * it, the menu is placed into an adorner layer inside a private BackstageAdorner, which sizes and
 * positions it below the ribbon's file tab. The ribbon's tab control loses its selection, and a
 * selectable tab item is chosen and focused. Selection flows from SelectedTabItem (the data item)
 * through UpdateSelectedTab to the read-only SelectedTab container, whose change callback writes
 * SelectedTabItem back. Closing reverses this, after slide and fade animations when the ribbon
 * uses the 2013 theme: the adorner is removed and the ribbon's earlier tab is restored. A nested
 * key tip provider lets the ribbon's key tip system open the menu and collect the key tips of its
 * items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Infragistics.Windows.Automation.Peers.Ribbon;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Themes;

namespace Infragistics.Windows.Ribbon
{
    /// <summary>
    /// Provides the Backstage-style menu system for the <see cref="XamRibbon"/>. 
    /// <see cref="ApplicationMenu2010"/> is designed to replace <see cref="ApplicationMenu"/> when <see cref="XamRibbon.ApplicationMenuMode"/> is
    /// set to <see cref="ApplicationMenuMode.Office2010"/>.
    /// The <see cref="ApplicationMenu2010"/> has a similar "Backstage-like" look to Microsoft Office 2010 applications, and will appear as the content of
    /// the <see cref="XamRibbon.ApplicationMenuSite"/> when it is the selected tab.
    /// </summary>
    /// <remarks>
    /// <para class="body">The visual appearance of the <see cref="ApplicationMenu2010"/> is defined in a Control Template,
    /// which may be modified by the user to customize the visuals of the <see cref="ApplicationMenu2010"/>.
    /// </para>
    /// <para class="body">See <see cref="ApplicationMenu2010Item"/> for details on the tabs and buttons that are a part of an
    /// <see cref="ApplicationMenu2010"/>.
    /// </para>
    /// <para class="body">Use <see cref="XamRibbon.ApplicationMenuMode"/> to control whether <see cref="ApplicationMenu"/> or <see cref="ApplicationMenu2010"/> is used.
    /// </para>
    /// </remarks>
    [DesignTimeVisible( false )]
    [TemplatePart( Name = PART_SelectedTabContentHost, Type = typeof( ContentPresenter ) )]
    [TemplatePart( Name = PART_TabAreaOverlay, Type = typeof( FrameworkElement ) )]
    public class ApplicationMenu2010 : ItemsControl, IRibbonToolLocationEx, IRibbonToolLocation
    {

        #region Constants

        /// <summary>
        /// Name of the ContentPresenter template part that hosts the selected tab's content.
        /// SelectedTabContentHost looks it up, and the open and close opacity animations and the
        /// keyboard focus check in UpdateSelectedTab use it.
        /// </summary>
        private const string PART_SelectedTabContentHost = "PART_SelectedTabContentHost";
        /// <summary>
        /// Name of the template part declared as the overlay placed over the ribbon's tab area.
        /// </summary>
        internal const string PART_TabAreaOverlay = "PART_TabAreaOverlay";

        #endregion //Constants	
    
        #region Members

        /// <summary>
        /// Created lazily by KeyTipProvider and then kept, so every call returns the same provider
        /// instance for this menu.
        /// </summary>
        private BackstageKeyTipProvider _keyTipProvider;

        /// <summary>
        /// True from the moment OnClose starts the 2013-theme close animations until their
        /// completion handler runs, or until the menu is reopened mid-animation.
        /// </summary>
        private bool _closeAnimationInProgress;
        /// <summary>
        /// Set when the menu is reopened while a close animation is still running.
        /// OnCloseAnimationCompleted then skips ProcessClose, so the adorner stays in place and the
        /// reopened menu is not torn down.
        /// </summary>
        private bool _abortClose;

        /// <summary>
        /// Both durations are in milliseconds. The open slide runs 200 ms, and the open fade runs
        /// 7.5 times as long (1500 ms). The close slide also runs 200 ms, while the close fade uses
        /// a fixed 150 ms.
        /// </summary>
        private const double OpenAnimationDuration = 200.0d;
        private const double CloseAnimationDuration = 200.0d;

        /// <summary>
        /// The ribbon tab that was selected when the menu opened, kept only weakly so that holding
        /// it does not keep the tab alive. ProcessClose reads and clears it to restore the ribbon's
        /// selection.
        /// </summary>
        private WeakReference _previousSelectedTab;

        #endregion //Members

        #region Constructor

        /// <summary>
        /// The menu itself is not focusable; focus goes to its items. Because the Ribbon property
        /// change callback re-coerces IsOpen, the menu is forced closed once it loses a valid
        /// ribbon.
        /// </summary>
        static ApplicationMenu2010()
        {
            DefaultStyleKeyProperty.OverrideMetadata( typeof( ApplicationMenu2010 ), new FrameworkPropertyMetadata( typeof( ApplicationMenu2010 ) ) );
            FocusableProperty.OverrideMetadata( typeof( ApplicationMenu2010 ), new FrameworkPropertyMetadata( KnownBoxes.FalseBox ) );
            XamRibbon.RibbonProperty.OverrideMetadata( typeof( ApplicationMenu2010 ), new FrameworkPropertyMetadata( new PropertyChangedCallback( OnRibbonChanged ) ) );

            // Class handler on the menu that cancels a focus move out of it when the new focus is
            // a root visual (see IsLosingFocusToRootVisual).
            EventManager.RegisterClassHandler( typeof( ApplicationMenu2010 ), Keyboard.PreviewLostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler( OnPreviousLostKeyboardFocus ) );
            // Registered on FrameworkElement, so it runs for focus changes anywhere in the
            // application. The handler filters down to cases where the old focus sits inside an
            // ApplicationMenu2010, found through the inherited Menu property.
            EventManager.RegisterClassHandler( typeof( FrameworkElement ), Keyboard.PreviewGotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler( OnPreviousRootGotKeyboardFocus ) );
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ApplicationMenu2010"/> class.
        /// </summary>
        /// <seealso cref="ApplicationMenu2010"/>
        public ApplicationMenu2010()
        {
            // Sets the inherited Menu property to this instance, so every descendant element can
            // find its owning menu through GetMenu. The global focus handler depends on this.
            this.SetValue( ApplicationMenu2010.MenuProperty, this );
        }

        #endregion //Constructor

        #region Resource Keys

        /// <summary>
        /// The key used to identify the style of the back button.
        /// </summary>
        public static readonly ResourceKey BackButtonStyleKey = new StaticPropertyResourceKey( typeof( ApplicationMenu2010 ), "BackButtonStyleKey" );

        #endregion //Resource Keys

        #region Base class overrides

        /// <summary>
        /// This member overrides <see cref="ItemsControl.ClearContainerForItemOverride"/>.
        /// </summary>
        protected override void ClearContainerForItemOverride( DependencyObject element, object item )
        {
            base.ClearContainerForItemOverride( element, item );
        }

        /// <summary>
        /// This member overrides <see cref="ItemsControl.GetContainerForItemOverride"/>.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Items that are not already containers are wrapped in a new ApplicationMenu2010Item.
            return new ApplicationMenu2010Item();
        }

        /// <summary>
        /// This member overrides <see cref="ItemsControl.IsItemItsOwnContainerOverride"/>.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride( object item )
        {
            // Separators are used as their own containers and are never wrapped. Since
            // IsSelectableTab accepts only ApplicationMenu2010Item containers of type Tab, a
            // separator can never become the selection.
            return item is ApplicationMenu2010Item || item is Separator;
        }

        /// <summary>
        /// This member overrides <see cref="FrameworkElement.OnCreateAutomationPeer"/>.
        /// </summary>
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            return new ApplicationMenu2010AutomationPeer( this );
        }

        /// <summary>
        /// This member overrides <see cref="UIElement.OnKeyDown"/>.
        /// </summary>
        protected override void OnKeyDown( KeyEventArgs e )
        {
            // The base class gets the key first; anything it handled is left alone.
            base.OnKeyDown( e );
            if ( e.Handled )
                return;

            Key key = e.Key;
            switch ( key )
            {
                // Escape closes the menu, except while the ribbon is in KeyTipsActive mode. In
                // that case the event stays unhandled, so the key tip handling can consume it
                // instead.
                case Key.Escape:
                    XamRibbon ribbon = XamRibbon.GetRibbon( this );
                    if ( ribbon != null && ribbon.Mode == RibbonMode.KeyTipsActive )
                        break;

                    this.Close();
                    e.Handled = true;
                    break;

                case Key.Tab:
                    ModifierKeys modifiers = Keyboard.Modifiers;
                    // Shift is masked out before comparing, so only Ctrl+Tab and Ctrl+Shift+Tab
                    // match. For example, Ctrl+Shift gives (Control|Shift)&~Shift = Control, which
                    // matches and moves backwards. Ctrl+Alt leaves Control|Alt and does not match.
                    // Plain Tab gives 0 and falls through to normal focus navigation.
                    if ( ( modifiers & ~ModifierKeys.Shift ) == ModifierKeys.Control )
                    {
                        if ( SelectNextTab( ( modifiers & ModifierKeys.Shift ) == 0 ) )
                            e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// This member overrides <see cref="FrameworkElement.OnInitialized"/>.
        /// </summary>
        protected override void OnInitialized( EventArgs e )
        {
            base.OnInitialized( e );

            // Until containers exist, UpdateSelectedTab returns early. This subscription reruns it
            // once generation reaches ContainersGenerated, so a menu opened before its containers
            // were ready still gets a selected tab.
            this.ItemContainerGenerator.StatusChanged += new EventHandler( OnGeneratorStatusChanged );
        }

        /// <summary>
        /// This member overrides <see cref="ItemsControl.PrepareContainerForItemOverride"/>.
        /// </summary>
        protected override void PrepareContainerForItemOverride( DependencyObject element, object item )
        {
            base.PrepareContainerForItemOverride( element, item );
        }

        #endregion //Base class overrides	
        
        #region Properties

        #region Public Properties

        #region Caption

        /// <summary>
        /// Returns or sets the caption displayed at the top of the <see cref="XamRibbon.ApplicationMenu"/>
        /// </summary>
        /// <seealso cref="HasCaption"/>
        [Bindable( true )]
        public string Caption
        {
            get
            {
                return (string)this.GetValue( CaptionProperty );
            }

            set
            {
                this.SetValue( CaptionProperty, value );
            }
        }

        /// <summary>
        /// Identifies the <see cref="Caption"/> dependency property
        /// </summary>
        /// <seealso cref="Caption"/>
        /// <seealso cref="HasCaption"/>		
        public static readonly DependencyProperty CaptionProperty =
            RibbonToolHelper.CaptionProperty.AddOwner( typeof( ApplicationMenu2010 ),
                new FrameworkPropertyMetadata() );

        #endregion //Caption

        #region CaptionOverlayHeight

        /// <summary>
        /// Set when the menu opens: the host's CaptionHeightResolved under the 2013 theme,
        /// otherwise 0. Closing does not reset it.
        /// </summary>
        private static readonly DependencyPropertyKey CaptionOverlayHeightPropertyKey = DependencyProperty.RegisterReadOnly(
            "CaptionOverlayHeight", typeof( double ), typeof( ApplicationMenu2010 ),
            new FrameworkPropertyMetadata( 0.0d ) );

        /// <summary>
        /// Gets the height of the overlay for the <see cref="XamRibbon.Caption"/> area
        /// </summary>
        /// <seealso cref="CaptionOverlayHeightProperty"/>
        [Bindable( true ), ReadOnly( true ), Browsable( false )]
        public double CaptionOverlayHeight
        {
            get
            {
                return (double)this.GetValue( CaptionOverlayHeightProperty );
            }
        }

        /// <summary>
        /// Identifies the read-only <see cref="CaptionOverlayHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CaptionOverlayHeightProperty = CaptionOverlayHeightPropertyKey.DependencyProperty;

        #endregion //CaptionOverlayHeight

        #region HasCaption

        /// <summary>
        /// Identifies the <see cref="HasCaption"/> dependency property
        /// </summary>
        /// <seealso cref="HasCaption"/>
        public static readonly DependencyProperty HasCaptionProperty = RibbonToolHelper.HasCaptionProperty.AddOwner( typeof( ApplicationMenu2010 ) );

        /// <summary>
        /// Returns whether a <see cref="Caption"/> has been specified.
        /// </summary>
        /// <seealso cref="Caption"/>
        [Bindable( true )]
        public bool HasCaption
        {
            get
            {
                return (bool)this.GetValue( HasCaptionProperty );
            }
        }

        #endregion //HasCaption

        #region ImageSource

        /// <summary>
        /// Returns or sets the image displayed when <see cref="XamRibbon.ApplicationMenuMode"/> is set to ApplicationMenuMode2010.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                return (ImageSource)this.GetValue( ApplicationMenu2010.ImageProperty );
            }
            set
            {
                this.SetValue( ApplicationMenu2010.ImageProperty, value );
            }
        }

        /// <summary>
        /// Identifies the <see cref="Image"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
            "Image", typeof( ImageSource ), typeof( ApplicationMenu2010 ),
            new FrameworkPropertyMetadata( (ImageSource)null ) );

        #endregion //ImageSource

        #region InitialSelectedTabItem

        /// <summary>
        /// Callback registered for InitialSelectedTabItem changes; it has no body.
        /// </summary>
        private static void OnInitialSelectedTabItemChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
        }

        /// <summary>
        /// This property allows you to designate a specific tab that should initially be selected when the 
        /// ApplicationMenu2010 is shown. This will be honored when the ApplicationMenu2010 is first opened (since
        /// currently there is no "close" method exposed) and if the specified tab (or any other previously selected tab)
        /// is unavailable (e.g. corresponding Tool has Visibility of Collapsed.)
        /// </summary>
        [Bindable( true )]
        public object InitialSelectedTabItem
        {
            // UpdateSelectedTab consults this value only while SelectedTabItem is null.
            // ProcessClose resets SelectedTabItem to null after a full close, so this value is
            // considered again on every fresh open. It is also bypassed when it names an item that
            // is not a selectable tab.
            get { return (object)this.GetValue( InitialSelectedTabItemProperty ); }
            set { this.SetValue( InitialSelectedTabItemProperty, value ); }
        }

        /// <summary>
        /// Identifies the <see cref="InitialSelectedTabItem"/> dependency property
        /// </summary>
        /// <seealso cref="InitialSelectedTabItem"/>		
        public static readonly DependencyProperty InitialSelectedTabItemProperty = DependencyProperty.Register( "InitialSelectedTabItem", typeof( object ), typeof( ApplicationMenu2010 ),
            new FrameworkPropertyMetadata( null, new PropertyChangedCallback( OnInitialSelectedTabItemChanged ) ) );

        #endregion //InitialSelectedTabItem

        #region IsConstrainingElement

        /// <summary>
        /// Gets the value of the attached <see cref="IsConstrainingElementProperty"/> dependency property for an element. 
        /// </summary>
        /// <param name="d">Element from which to read the property value.</param>
        /// <seealso cref="IsConstrainingElementProperty"/>
        public static bool GetIsConstrainingElement( DependencyObject d )
        {
            // OnShow walks up the ribbon's visual ancestors to the first element where this is
            // true, and uses that element to bound the backstage. This happens only when the
            // ribbon is not hosted in a RibbonWindow content host.
            return (bool)d.GetValue( IsConstrainingElementProperty );
        }

        /// <summary>
        /// Sets the value of the attached <see cref="IsConstrainingElementProperty"/> dependency property
        /// </summary>
        /// <param name="d">Element which is being designated as a constraining element.</param>
        /// <param name="value">New value of the property.</param>
        /// <seealso cref="IsConstrainingElementProperty"/>
        public static void SetIsConstrainingElement( DependencyObject d, bool value )
        {
            d.SetValue( IsConstrainingElementProperty, value );
        }

        /// <summary>
        /// Identifies the IsConstrainingElement attached dependency property.
        /// </summary>
        public static readonly DependencyProperty IsConstrainingElementProperty = DependencyPropertyUtilities.RegisterAttached(
            "IsConstrainingElement", typeof( bool ), typeof( ApplicationMenu2010 ),
             DependencyPropertyUtilities.CreateMetadata( KnownBoxes.FalseBox )
        );

        #endregion //IsConstrainingElementProperty

        #region IsOpen

        /// <summary>
        /// Only a request for true is checked; false always passes. Opening is refused, by
        /// returning false, when there is no ribbon, the ribbon is not loaded, or its
        /// ApplicationMenuMode is not Office2010. OnRibbonChanged re-runs this coercion when the
        /// ribbon association changes.
        /// </summary>
        private static object CoerceIsOpen( DependencyObject d, object newValue )
        {
            if ( true.Equals( newValue ) )
            {
                var ribbon = XamRibbon.GetRibbon( d );

                if ( null == ribbon || !ribbon.IsLoaded || ribbon.ApplicationMenuMode != ApplicationMenuMode.Office2010 )
                    return KnownBoxes.FalseBox;
            }

            return newValue;
        }

        private static void OnIsOpenChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            // A reopen during the close animation takes a short path. ProcessClose has not run
            // yet, so the adorner and the selection are still in place. The code only cancels the
            // pending close and does not call OnShow, raise Opened, or raise the automation event.
            var menu = d as ApplicationMenu2010;
            if ( menu._closeAnimationInProgress && (bool)e.NewValue )
            {
                // If the menu is re-opened before the close animation is completed, we 
                // need to abort the close and make sure the opacity animation of the content 
                // host (which holds its end value) is replaced.
                menu._abortClose = true;
                menu._closeAnimationInProgress = false;
                menu.ClearValue( SlideTransformPropertyKey );
                var host = menu.SelectedTabContentHost;

                if ( null != host )
                {
                    // A 1 ms animation from 1 to 1 with HoldEnd replaces the close fade, which
                    // would otherwise keep holding the host's opacity at 0.1. The replacement
                    // leaves the content fully opaque.
                    DoubleAnimation clearAnimation = new DoubleAnimation();
                    clearAnimation.From = 1.0;
                    clearAnimation.To = 1.0;

                    clearAnimation.Duration = new Duration( TimeSpan.FromMilliseconds( 1 ) );

                    clearAnimation.FillBehavior = FillBehavior.HoldEnd;
                    host.BeginAnimation( Control.OpacityProperty, clearAnimation );
                }

                return;
            }

            XamRibbon ribbon = XamRibbon.GetRibbon( menu );

            if ( true.Equals( e.NewValue ) )
            {
                if ( ribbon != null )
                {
                    // Re-coerces AutoHideEnabled on the ribbon, so its coercion can take the
                    // now-open menu into account. The close path does the same after Closed is
                    // raised.
                    ribbon.CoerceValue( XamRibbon.AutoHideEnabledProperty );

                    RibbonWindowContentHost host = RibbonWindowContentHost.GetContentHost( ribbon );
                    if ( null != host )
                    {
                        bool isOffice2013 = host.IsOffice2013Theme;

                        // The overlay heights are non-zero only under the 2013 theme, where the
                        // backstage covers the caption and tab header areas. Without a
                        // RibbonWindow content host neither value is updated.
                        menu.SetValue( CaptionOverlayHeightPropertyKey, isOffice2013 ? host.CaptionHeightResolved : 0d );
                        menu.SetValue( TabAreaOverlayHeightPropertyKey, isOffice2013 ? ribbon.RibbonTabControl.TabHeaderHeight : 0d );
                    }
                }

                // Any mouse capture held inside the file tab is released before the backstage is
                // shown and takes over the window area.
                menu.ReleaseFileTabCapture();

                menu.OnShow();
                menu.RaiseOpened( new RoutedEventArgs() );
            }
            else
            {
                // OnClose may defer the actual teardown (ProcessClose) until its animations
                // finish, but Closed is raised immediately. Handlers therefore run while the
                // adorner may still be visible.
                menu.OnClose();
                menu.ReleaseFileTabCapture();

                menu.RaiseClosed( new RoutedEventArgs() );

                if ( null != ribbon )
                    ribbon.CoerceValue( XamRibbon.AutoHideEnabledProperty );
            }

            // The property system invokes this callback only on a real change, so the old value is
            // always the opposite of the new one.
            bool newValue = (bool)e.NewValue;
            bool oldValue = !newValue;
            menu.RaiseAutomationExpandCollapseStateChanged( oldValue, newValue );
        }

        /// <summary>
        /// Returns or sets whether the <see cref="XamRibbon.ApplicationMenu"/> is currently open.
        /// </summary>
        [Bindable( true )]
        public bool IsOpen
        {
            get
            {
                return (bool)this.GetValue( IsOpenProperty );
            }
            set
            {
                this.SetValue( IsOpenProperty, value );
            }
        }

        /// <summary>
        /// Identifies the <see cref="IsOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            "IsOpen", typeof( bool ), typeof( ApplicationMenu2010 ),
            new FrameworkPropertyMetadata( KnownBoxes.FalseBox, new PropertyChangedCallback( OnIsOpenChanged ), new CoerceValueCallback( CoerceIsOpen ) ) );

        #endregion //IsOpen

        #region KeyTip

        /// <summary>
        /// Identifies the <see cref="KeyTip"/> dependency property
        /// </summary>
        /// <seealso cref="KeyTip"/>	
        public static readonly DependencyProperty KeyTipProperty = RibbonToolHelper.KeyTipProperty.AddOwner( typeof( ApplicationMenu2010 ) );

        /// <summary>
        /// Returns or sets the value of the <see cref="KeyTip"/> that should be displayed for the <see cref="XamRibbon.ApplicationMenu"/>.
        /// </summary>
        [Bindable( true )]
        public string KeyTip
        {
            get
            {
                return (string)this.GetValue( KeyTipProperty );
            }
            set
            {
                this.SetValue( KeyTipProperty, value );
            }
        }

        #endregion //KeyTip

        #region SelectedTab

        /// <summary>
        /// Read-only. UpdateSelectedTab is the only place in this class that sets it, and it always
        /// holds the container of a selectable tab or null.
        /// </summary>
        private static readonly DependencyPropertyKey SelectedTabPropertyKey =
            DependencyProperty.RegisterReadOnly( "SelectedTab", typeof( ApplicationMenu2010Item ),
            typeof( ApplicationMenu2010 ), new FrameworkPropertyMetadata( null,
                new PropertyChangedCallback( OnSelectedTabChanged ) ) );

        /// <summary>
        /// Maps the new container back to its data item and writes it to SelectedTabItem with
        /// SetCurrentValue, so a binding on that property is not replaced. While the menu is open,
        /// that write re-enters UpdateSelectedTab. It resolves to the same container, and setting
        /// an equal value raises no further change, so the loop ends there. The IsSelectedTab flag
        /// then moves from the old container to the new one, and automation selection events are
        /// raised.
        /// </summary>
        private static void OnSelectedTabChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ApplicationMenu2010 menu = d as ApplicationMenu2010;

            ApplicationMenu2010Item newItem = e.NewValue as ApplicationMenu2010Item;
            ApplicationMenu2010Item oldItem = e.OldValue as ApplicationMenu2010Item;
            object selectedTabItem = null == newItem ? null : menu.ItemContainerGenerator.ItemFromContainer( newItem );
            menu.SetCurrentValue( SelectedTabItemProperty, selectedTabItem );

            if ( null != oldItem )
                oldItem.ClearValue( ApplicationMenu2010Item.IsSelectedTabPropertyKey );

            if ( null != newItem )
            {
                newItem.SetValue( ApplicationMenu2010Item.IsSelectedTabPropertyKey, KnownBoxes.TrueBox );

                // If the current focus is on any other ApplicationMenu2010Item, transfer the focus
                // to this newly selected item.
                //
                newItem.TakeFocusIfAnotherItemIsFocused();
            }

            ApplicationMenu2010AutomationPeer peer = UIElementAutomationPeer.FromElement( menu ) as ApplicationMenu2010AutomationPeer;
            if ( null != peer )
                peer.RaiseSelectionEvents( oldItem, newItem );
        }

        /// <summary>
        /// Returns the physical <see cref="ApplicationMenu2010Item"/> element corresponding to the <see cref="SelectedTabItem"/> that is selected.
        /// </summary>
        /// <seealso cref="SelectedTabProperty"/>
        [Bindable( true )]
        [ReadOnly( true )]
        [Browsable( false )]
        public ApplicationMenu2010Item SelectedTab
        {
            get
            {
                return (ApplicationMenu2010Item)this.GetValue( SelectedTabProperty );
            }
        }

        /// <summary>
        /// Identifies the read-only <see cref="SelectedTab"/> dependency property
        /// </summary>
        /// <seealso cref="SelectedTab"/>
        public static readonly DependencyProperty SelectedTabProperty = SelectedTabPropertyKey.DependencyProperty;

        #endregion //SelectedTab

        #region SelectedTabItem

        /// <summary>
        /// While closed, the change is only stored. OnShow calls UpdateSelectedTab, so the
        /// container is resolved on the next open.
        /// </summary>
        private static void OnSelectedTabItemChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ApplicationMenu2010 menu = d as ApplicationMenu2010;

            if ( menu.IsOpen )
                menu.UpdateSelectedTab();
        }

        /// <summary>
        /// Returns or sets the underlying item that is currently selected.
        /// </summary>
        /// <seealso cref="SelectedTab"/>
        [Bindable( true )]
        public object SelectedTabItem
        {
            get
            {
                return this.GetValue( SelectedTabItemProperty );
            }
            set
            {
                this.SetValue( SelectedTabItemProperty, value );
            }
        }

        /// <summary>
        /// Identifies the <see cref="SelectedTabItem"/> dependency property.
        /// </summary>
        /// <seealso cref="SelectedTabItem"/>
        /// <seealso cref="SelectedTab"/>
        public static readonly DependencyProperty SelectedTabItemProperty = DependencyProperty.Register( 
            "SelectedTabItem", typeof( object ), typeof( ApplicationMenu2010 ),
            new FrameworkPropertyMetadata( null, new PropertyChangedCallback( OnSelectedTabItemChanged ) ) );

        #endregion //SelectedTabItem

        #region SlideTransform

        /// <summary>
        /// Holds a TranslateTransform only while a 2013-theme open or close slide is in progress.
        /// When the theme does not apply, or a close is aborted by a reopen, it is cleared.
        /// </summary>
        private static readonly DependencyPropertyKey SlideTransformPropertyKey = DependencyProperty.RegisterReadOnly( 
            "SlideTransform", typeof( Transform ), typeof( ApplicationMenu2010 ),
            new FrameworkPropertyMetadata( null ) );

        /// <summary>
        /// Identifies the <see cref="SlideTransform"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SlideTransformProperty = SlideTransformPropertyKey.DependencyProperty;

        /// <summary>
        /// Returns the transform that will be applied to the content host of the selected tab as a non-opacity open/close animation
        /// </summary>
        [Bindable( true )]
        [Browsable( false )]
        [ReadOnly( true )]
        public Transform SlideTransform
        {
            get
            {
                return (Transform)this.GetValue( SlideTransformProperty );
            }
        }

        #endregion //SlideTransform

        #region TabAreaOverlayHeight

        /// <summary>
        /// Set on open to the ribbon tab control's TabHeaderHeight under the 2013 theme, otherwise
        /// 0.
        /// </summary>
        private static readonly DependencyPropertyKey TabAreaOverlayHeightPropertyKey = DependencyProperty.RegisterReadOnly(
            "TabAreaOverlayHeight", typeof( double ), typeof( ApplicationMenu2010 ),
            new FrameworkPropertyMetadata( 0.0d ) );

        /// <summary>
        /// Identifies the <see cref="TabAreaOverlayHeight"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TabAreaOverlayHeightProperty = TabAreaOverlayHeightPropertyKey.DependencyProperty;

        /// <summary>
        /// Returns a value which indicates the height that should be used when the visible portion of the ribbon (heading) is to be used as an overlay (2013 theme)
        /// </summary>
        [Bindable( true )]
        [Browsable( false )]
        [ReadOnly( true )]
        public double TabAreaOverlayHeight
        {
            get
            {
                return (double)this.GetValue( TabAreaOverlayHeightProperty );
            }
        }

        #endregion //TabAreaOverlayHeight

        #endregion //Public Properties	
    
        #region Internal Properties

        internal IKeyTip KeyTipProvider
        {
            get
            {
                if ( null == _keyTipProvider )
                    _keyTipProvider = new BackstageKeyTipProvider( this );

                return _keyTipProvider;
            }
        }

        #endregion //Internal Properties	
    
        #region Private Properties

        #region MenuProperty

        /// <summary>
        /// An inherited attached property. OverridesInheritanceBehavior lets the value keep flowing
        /// through elements where inheritance would normally stop, so descendants placed in the
        /// adorner still resolve their menu.
        /// </summary>
        internal static readonly DependencyProperty MenuProperty =
            DependencyPropertyUtilities.RegisterAttached( "Menu", typeof( ApplicationMenu2010 ), typeof( ApplicationMenu2010 ),
                new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.OverridesInheritanceBehavior ) );

        /// <summary>
        /// Returns the <see cref="ApplicationMenu2010"/> that the specified element belongs to.
        /// </summary>
        internal static ApplicationMenu2010 GetMenu( DependencyObject d )
        {
            return (ApplicationMenu2010)d.GetValue( MenuProperty );
        }

        internal static void SetMenu( DependencyObject d, ApplicationMenu2010 value )
        {
            d.SetValue( MenuProperty, value );
        }
        #endregion //MenuProperty

        /// <summary>
        /// Looked up from the applied template on every access. It is null until the template is
        /// applied, and all callers check for null.
        /// </summary>
        internal ContentPresenter SelectedTabContentHost
        {
            get
            {
                return this.GetTemplateChild( PART_SelectedTabContentHost ) as ContentPresenter;
            }
        }
    
        #endregion //Private Properties

        #endregion // Properties

        #region Methods

        #region Internal Methods

        /// <summary>
        /// Close and Show use SetCurrentValue, so a binding on IsOpen survives. Each acts only when
        /// the state differs. Show's request still goes through CoerceIsOpen and may be turned back
        /// into false.
        /// </summary>
        internal void Close()
        {
            if ( this.IsOpen )
                this.SetCurrentValue( IsOpenProperty, KnownBoxes.FalseBox );
        }

        /// <summary>
        /// Only a gain of focus selects the item; losing focus leaves the selection unchanged.
        /// </summary>
        internal void OnItemKeyboardFocusChanged( ApplicationMenu2010Item focusedItem )
        {
            bool hasFocus = focusedItem.IsKeyboardFocusWithin;

            // we should select it when it gains focus
            if ( hasFocus )
                this.SelectThisTab( focusedItem );
        }

        /// <summary>
        /// Items of any type other than Tab, such as buttons, are ignored, so they never become the
        /// selected tab.
        /// </summary>
        internal void SelectThisTab( ApplicationMenu2010Item tabItem )
        {
            if ( null != tabItem && tabItem.ItemType == ApplicationMenu2010ItemType.Tab )
                this.SetCurrentValue( SelectedTabItemProperty, ItemContainerGenerator.ItemFromContainer( tabItem ) );
        }

        internal void Show()
        {
            if ( false == this.IsOpen )
                this.SetCurrentValue( IsOpenProperty, KnownBoxes.TrueBox );
        }

        /// <summary>
        /// Re-runs selection resolution, for example to move the selection off a tab that has
        /// become disabled or collapsed.
        /// </summary>
        internal void VerifySelectedTabItem()
        {
            UpdateSelectedTab();
        }

        #endregion //Internal Methods

        #region Private Methods

        /// <summary>
        /// Returns null when there is no ribbon, no ApplicationMenuSite, or the site's content is
        /// not an ApplicationMenu2010FileTab.
        /// </summary>
        private ApplicationMenu2010FileTab GetFileTabElement()
        {
            XamRibbon ribbon = XamRibbon.GetRibbon( this );
            ApplicationMenu2010FileTab fileTab = null;

            if ( null != ribbon )
            {
                ContentControl appSite = ribbon.ApplicationMenuSite;

                if ( null != appSite )
                    fileTab = appSite.Content as ApplicationMenu2010FileTab;
            }
            return fileTab;
        }

        /// <summary>
        /// Scans items in order and stops at the first selectable tab. With no preference, that
        /// first tab is returned. With a preference, only a tab whose item equals the preferred
        /// object by reference is accepted, and null is returned if that item is missing or not
        /// selectable. Example: for [Separator, TabA (disabled), TabB, ButtonC], a null preference
        /// gives TabB, and preferring TabA gives null.
        /// </summary>
        private ApplicationMenu2010Item GetTabToSelect( object preferredSelectedItem )
        {
            ItemContainerGenerator generator = this.ItemContainerGenerator;
            ApplicationMenu2010Item itemToSelect = null;
            
            for ( int i = 0, count = this.Items.Count; i < count; i++ )
            {
                ApplicationMenu2010Item candidate;

                if ( IsSelectableTab( i, out candidate ) )
                {
                    if ( preferredSelectedItem == null )
                    {
                        itemToSelect = candidate;
                        break;
                    }

                    if ( preferredSelectedItem == generator.ItemFromContainer( candidate ) )
                    {
                        itemToSelect = candidate;
                        break;
                    }
                }
            }
            return itemToSelect;
        }

        /// <summary>
        /// True when the new focus target has no visual parent, and is either the Window that
        /// contains the old focus or an ancestor of the old focus, as with a popup root. Any other
        /// focus move returns false.
        /// </summary>
        private static bool IsLosingFocusToRootVisual( KeyboardFocusChangedEventArgs e )
        {
            bool losingFocusToRoot = false;
            Visual oldFocus = e.OldFocus as Visual;
            if ( oldFocus != null )
            {
                DependencyObject newFocus = e.NewFocus as DependencyObject;
                if ( ( newFocus is Visual || newFocus is Visual3D ) && VisualTreeHelper.GetParent( newFocus ) == null )
                {
                    // the root visual may be the window containing the old focus
                    if ( newFocus is Window && Window.GetWindow( oldFocus ) == newFocus )
                    {
                        losingFocusToRoot = true;
                    }

                    // it could be a popup
                    else if ( oldFocus.IsDescendantOf( newFocus ) )
                    {
                        losingFocusToRoot = true;
                    }
                }
            }
            return losingFocusToRoot;
        }

        /// <summary>
        /// The container must already be generated; an item whose container does not exist yet is
        /// treated as not selectable.
        /// </summary>
        private bool IsSelectableTab( int index, out ApplicationMenu2010Item item )
        {
            item = this.ItemContainerGenerator.ContainerFromIndex( index ) as ApplicationMenu2010Item;

            if ( item == null || item.ItemType != ApplicationMenu2010ItemType.Tab )
                return false;

            // VerifyCanExecute runs before IsEnabled is read, so any state it updates is current
            // when tested. Only Collapsed excludes an item; a Hidden tab still counts as
            // selectable.
            item.VerifyCanExecute();

            if ( false == item.IsEnabled || item.Visibility == Visibility.Collapsed )
                return false;

            return true;
        }

        /// <summary>
        /// Under the 2013 theme, the content host fades from 1 to 0.1 over 150 ms and holds that
        /// value, while the slide transform moves from 0 to -100 over 200 ms. Only one animation
        /// gets the completion handler: the fade when a content host exists, otherwise the slide.
        /// That way ProcessClose runs exactly once. For other themes, ProcessClose runs at once.
        /// </summary>
        private void OnClose()
        {
            bool hasAnimation = false;

            XamRibbon ribbon = XamRibbon.GetRibbon( this );
            if ( ribbon != null && ribbon.IsOffice2013Theme )
            {
                ContentPresenter host = this.SelectedTabContentHost;

                if ( null != host )
                {
                    DoubleAnimation opacityAni = new DoubleAnimation();
                    opacityAni.From = 1.0;
                    opacityAni.To = 0.1;
                    opacityAni.Duration = new Duration( TimeSpan.FromMilliseconds( 150 ) );
                    opacityAni.EasingFunction = new CubicEase();
                    opacityAni.FillBehavior = FillBehavior.HoldEnd;
                    opacityAni.Completed += OnCloseAnimationCompleted;
                    hasAnimation = true;

                    host.BeginAnimation( Control.OpacityProperty, opacityAni );
                }

                TranslateTransform tt = new TranslateTransform();
                DoubleAnimation transXAni = new DoubleAnimation();
                transXAni.From = 0.0d;
                transXAni.To = -100.0d;
                transXAni.Duration = new Duration( TimeSpan.FromMilliseconds( CloseAnimationDuration ) );
                transXAni.EasingFunction = new CubicEase();
                transXAni.FillBehavior = FillBehavior.Stop;

                this.SetValue( SlideTransformPropertyKey, tt );
                if ( !hasAnimation )
                {
                    transXAni.Completed += OnCloseAnimationCompleted;
                    hasAnimation = true;
                }

                // Both flags are reset at the start of each close, so an abort left over from an
                // earlier cycle cannot cancel this one.
                _closeAnimationInProgress = true;
                _abortClose = false;
                tt.BeginAnimation( TranslateTransform.XProperty, transXAni );
            }
            else
            {
                this.ClearValue( SlideTransformPropertyKey );
            }

            if ( false == hasAnimation )
                ProcessClose();
        }

        /// <summary>
        /// Clears the in-progress flag whether or not the close was aborted.
        /// </summary>
        private void OnCloseAnimationCompleted( object sender, EventArgs e )
        {
            _closeAnimationInProgress = false;

            // if the menu was reopened before the animation completed, don't close it
            if ( !_abortClose )
                ProcessClose();
        }

        /// <summary>
        /// The menu's visual parent is its BackstageAdorner, because the adorner added it as a
        /// visual child. Removing the adorner from its layer triggers the adorner's
        /// OnVisualParentChanged, which detaches the menu.
        /// </summary>
        private void ProcessClose()
        {
            BackstageAdorner ta = VisualTreeHelper.GetParent( this ) as BackstageAdorner;

            if ( null != ta )
            {
                AdornerLayer ad = VisualTreeHelper.GetParent( ta ) as AdornerLayer;
                if ( null != ad )
                    ad.Remove( ta );
            }

            RibbonTabItem previousSelectedTab = CoreUtilities.GetWeakReferenceTargetSafe( _previousSelectedTab ) as RibbonTabItem;
            _previousSelectedTab = null;

            XamRibbon ribbon = XamRibbon.GetRibbon( this );

            if ( null != ribbon )
            {
                // The saved tab is handed back as the tab control's PreviouslySelectedItem only
                // when the ribbon still has no selected tab and still contains that tab. A tab
                // removed while the menu was open is dropped.
                if ( null == ribbon.SelectedTab && null != previousSelectedTab && ribbon.Tabs.Contains( previousSelectedTab ) )
                    ribbon.RibbonTabControl.PreviouslySelectedItem = previousSelectedTab;

                ribbon.RibbonTabControl.AllowNullSelectedItem = false;
                ribbon.VerifyQatVisibility();
            }

            // The selection is cleared only if the menu is still closed. Clearing it lets
            // InitialSelectedTabItem apply on the next open.
            if ( !this.IsOpen )
                this.SelectedTabItem = null;
        }

        private void OnGeneratorStatusChanged( object sender, EventArgs e )
        {
            // Intermediate generator statuses are ignored; only ContainersGenerated triggers a
            // selection update.
            if ( this.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated )
                UpdateSelectedTab();
        }

        private static void OnPreviousLostKeyboardFocus( object sender, KeyboardFocusChangedEventArgs e )
        {
            // the user has tabbed to the root visual - they were probably not tabbing
            // through this popup - they are probably tabbing to the next window so 
            // cancel the event
            if ( IsLosingFocusToRootVisual( e ) )
            {
                // Marking a preview focus event handled cancels the focus change, so keyboard
                // focus stays inside the menu.
                e.Handled = true;
            }
        }

        private static void OnPreviousRootGotKeyboardFocus( object sender, KeyboardFocusChangedEventArgs e )
        {
            // Because this handler is registered for every FrameworkElement, it is skipped
            // wherever the event's Source has been retargeted away from its OriginalSource.
            if ( e.OriginalSource != e.Source )
                return;

            OnPreviousRootGotKeyboardFocusImpl( sender, e );
        }

        private static void OnPreviousRootGotKeyboardFocusImpl( object sender, KeyboardFocusChangedEventArgs e )
        {
            DependencyObject fe = e.OldFocus as DependencyObject;

            if ( fe == null ) 
                return;

            // The inherited Menu property identifies the menu that contains the old focus; focus
            // moves that do not start inside a menu are ignored.
            ApplicationMenu2010 el = GetMenu( fe );

            if ( el == null ) 
                return;

            // the user has tabbed to the root visual - they were probably not tabbing
            // through this popup - they are probably tabbing to the next window so 
            // cancel the event
            if ( IsLosingFocusToRootVisual( e ) )
            {
                // The move is cancelled only while the owning menu is visible, enabled and open.
                if ( el.ShouldPreventLostFocus( e.NewFocus as DependencyObject ) )
                    e.Handled = true;
            }
        }

        private static void OnRibbonChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            // Re-coercing IsOpen forces the menu closed once it is no longer associated with a
            // loaded ribbon in the right mode.
            d.CoerceValue( IsOpenProperty );
        }

        private void OnShow()
        {
            XamRibbon ribbon = XamRibbon.GetRibbon( this );
            if ( ribbon == null )
            {
                // Opening without a ribbon is an error rather than a silent no-op, even though
                // CoerceIsOpen normally blocks this case first.
                throw new InvalidOperationException( "The ApplicationMenu2010 must be associated with a XamRibbon in order to be displayed." );
            }

            RibbonWindowContentHost contentHost = ribbon.RibbonWindow != null ? ribbon.RibbonWindow.ContentHost : null;

            UIElement hostElement = null;
            AdornerLayer layer = null;

            // Inside a RibbonWindow content host no constraining element is searched for, and
            // hostElement stays null. The adorner then sizes itself from the measure constraint
            // and the final arrange size.
            if ( null == contentHost )
            {
                // walk up the visual tree until we find the element to constrain the menu 
                // to.
                DependencyObject parent = VisualTreeHelper.GetParent( ribbon );
                while ( parent != null && !GetIsConstrainingElement( parent ) )
                    parent = VisualTreeHelper.GetParent( parent );

                hostElement = parent as UIElement;
            }

            if ( null != hostElement )
            {
                // first see if we can get an adornerlayer for that element.
                layer = AdornerLayer.GetAdornerLayer( hostElement );
            }

            UIElement hostElement2 = null;
            if ( null != layer )
            {
                hostElement2 = hostElement;
            }
            else
            {
                // When the constraining element has no adorner layer, or none was found, the root
                // adorner layer is used, and hostElement2 receives the element that hosts it.
                // GetOffset measures the ribbon's position against that element.
                layer = Utilities.GetRootAdornerLayer( ribbon, out hostElement2 );
            }

            if ( layer == null )
            {
                throw new InvalidOperationException( "The XamRibbon requires an AdornerLayer in order for the ApplicationMenu2010 to be displayed. There must be an AdornerDecorator or ScrollContentPresenter somewhere above the xamRibbon in the visual tree." );
            }

            // The new adorner becomes the menu's visual parent. Its first arrange starts the open
            // animations.
            layer.Add( new BackstageAdorner( this, hostElement, hostElement2, ribbon ) );
            // The selection is resolved before the ribbon tab selection is cleared below. Focusing
            // the result is deferred, because the containers have not been arranged yet.
            UpdateSelectedTab();

            if ( null != ribbon )
            {
                Infragistics.Windows.Controls.XamTabControl tabControl = ribbon.RibbonTabControl;
                
                if ( tabControl.SelectedItem != null )
                {
                    // The ribbon's current tab is remembered weakly. The tab control is then
                    // allowed to hold no selection and is cleared, so no ribbon tab appears
                    // selected while the backstage shows. ProcessClose undoes both steps.
                    this._previousSelectedTab = new WeakReference( tabControl.SelectedItem );
                }
                else
                {
                    this._previousSelectedTab = null;
                }

                tabControl.AllowNullSelectedItem = true;
                tabControl.SelectedItem = null;
            }

            // focus the selected tab once the menu has been arranged
            //
            this.Dispatcher.BeginInvoke( DispatcherPriority.Render, new XamRibbon.MethodInvoker( 
                delegate()
                {
                    if ( this.IsOpen && null != this.SelectedTab )
                        this.SelectedTab.Focus();
                }) );
        }

        private void RaiseAutomationExpandCollapseStateChanged( bool oldValue, bool newValue )
        {
            ApplicationMenu2010AutomationPeer peer = UIElementAutomationPeer.FromElement( this ) as ApplicationMenu2010AutomationPeer;

            if ( null != peer )
                peer.RaiseExpandCollapseStateChanged( oldValue, newValue );
        }

        /// <summary>
        /// Mouse.Captured can be a ContentElement, which is not a visual. The loop walks logical
        /// parents up to the first element that is not a ContentElement before testing whether the
        /// file tab contains it.
        /// </summary>
        private void ReleaseFileTabCapture()
        {
            DependencyObject de = Mouse.Captured as DependencyObject;
            while ( de is ContentElement )
                de = LogicalTreeHelper.GetParent( de );

            if ( null != de )
            {
                ApplicationMenu2010FileTab fileTab = GetFileTabElement();

                if ( null != fileTab && fileTab.IsAncestorOf( de ) )
                    Mouse.Captured.ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// Returns false when nothing is selected, or when no other selectable tab exists. The move
        /// goes through SelectedTabItem, so OnSelectedTabItemChanged resolves and applies the new
        /// container.
        /// </summary>
        private bool SelectNextTab( bool next )
        {
            ApplicationMenu2010Item currentTabItem = this.SelectedTab;
            if ( currentTabItem == null )
                return false;

            int currentIndex = this.ItemContainerGenerator.IndexFromContainer( currentTabItem );
            int nextIndex = next ? GetNextTab( currentIndex ) : GetPreviousTab( currentIndex );

            if ( nextIndex == currentIndex || nextIndex < 0 )
                return false;

            this.SelectedTabItem = this.Items[nextIndex];
            return true;
        }

        /// <summary>
        /// Adding count keeps (i + start) non-negative before the modulo. Example with count 4 and
        /// start 0: start becomes 4, and i = 3, 2, 1, 0 visits indices 3, 2, 1, 0. Candidates are
        /// tried going backwards with wraparound, and the current index comes last. With no items
        /// the loop never runs and -1 is returned.
        /// </summary>
        private int GetPreviousTab( int start )
        {
            int count = this.Items.Count;
            start = start + count;

            ApplicationMenu2010Item item;

            for ( int i = count - 1; i >= 0; i-- )
            {
                int index = ( i + start ) % count;
                if ( IsSelectableTab( index, out item ) )
                    return index;
            }

            return -1;
        }

        /// <summary>
        /// The start is advanced first, so the current item is tried last. Example with count 4 and
        /// start 3: start becomes 4, and i = 0..3 visits 0, 1, 2, 3. The search wraps to the front
        /// and reaches the current index 3 only at the end.
        /// </summary>
        private int GetNextTab( int start )
        {
            int count = this.Items.Count;
            start++; // skip the starting item

            ApplicationMenu2010Item item;

            for ( int i = 0; i < count; i++ )
            {
                int index = ( i + start ) % count;
                if ( IsSelectableTab( index, out item ) )
                    return index;
            }

            return -1;
        }

        private bool ShouldPreventLostFocus( DependencyObject newFocus )
        {
            // Focus is held only while the menu is visible, enabled and open; once any of these
            // fails, focus is free to leave.
            if ( false == this.IsVisible || false == this.IsEnabled || false == IsOpen )
                return false;

            return true;
        }

        private void UpdateSelectedTab()
        {
            // During generation, containers may be missing and every tab would look unselectable.
            // Returning early avoids clearing a valid selection, and OnGeneratorStatusChanged
            // calls back once generation completes.
            switch ( this.ItemContainerGenerator.Status )
            {
                case GeneratorStatus.NotStarted:
                case GeneratorStatus.GeneratingContainers:
                    return;
            }

            object preferredSelectedItem = this.SelectedTabItem ?? this.InitialSelectedTabItem;
            ApplicationMenu2010Item itemToSelect = GetTabToSelect( preferredSelectedItem );

            // When the preferred item is not a selectable tab, the first selectable tab is used
            // instead. If there is none at all, the result stays null and SelectedTab is cleared.
            if ( null == itemToSelect && preferredSelectedItem != null )
                itemToSelect = GetTabToSelect( null );

            bool hasNewSelectedTab = false;
            IInputElement focusedElement = Keyboard.FocusedElement;
            if ( itemToSelect != this.SelectedTab )
            {
                FrameworkElement host = this.SelectedTabContentHost;
                
                // Focus is moved explicitly only when the selection changes while keyboard focus
                // is inside the content host, which would otherwise be left focused on the old
                // tab's content.
                if ( null != host && host.IsKeyboardFocusWithin )
                {
                    hasNewSelectedTab = true;
                }
            }

            this.SetValue( SelectedTabPropertyKey, itemToSelect );
            if ( null != itemToSelect )
            {
                // The explicit Focus is skipped if the change callbacks already moved focus, or if
                // they replaced the selection with a different tab.
                if ( hasNewSelectedTab && itemToSelect == this.SelectedTab && focusedElement == Keyboard.FocusedElement )
                    itemToSelect.Focus();
            }
        }

        #endregion //Private Methods
                
        #endregion //Methods

        #region Events

        #region Closed
        /// <summary>
        /// Raises the <see cref="Closed"/> event.
        /// </summary>
        /// <seealso cref="Closed"/>
        protected virtual void OnClosed( RoutedEventArgs args )
        {
            // Overrides must call the base method, or the Closed event is not raised.
            this.RaiseEvent( args );
        }

        internal void RaiseClosed( RoutedEventArgs args )
        {
            // RaiseClosed fills in the routed event and source before passing the args to the
            // overridable OnClosed.
            args.RoutedEvent = ApplicationMenu2010.ClosedEvent;
            args.Source = this;
            this.OnClosed( args );
        }

        /// <summary>
        /// Identifies the Ribbon 'Closed' routed event.
        /// </summary>
        public static readonly RoutedEvent ClosedEvent = EventManager.RegisterRoutedEvent( 
            "Closed", RoutingStrategy.Bubble, typeof( RoutedEventHandler ), typeof( ApplicationMenu2010 ) );

        /// <summary>
        /// Occurs after the menu has been closed.
        /// </summary>
        /// <seealso cref="ClosedEvent"/>
        public event RoutedEventHandler Closed
        {
            add
            {
                this.AddHandler( ApplicationMenu2010.ClosedEvent, value );
            }
            remove
            {
                this.RemoveHandler( ApplicationMenu2010.ClosedEvent, value );
            }
        }
        #endregion //Closed

        #region Opened
        /// <summary>
        /// Raises the <see cref="Opened"/> event.
        /// </summary>
        /// <seealso cref="Opened"/>
        protected virtual void OnOpened( RoutedEventArgs args )
        {
            this.RaiseEvent( args );
        }

        internal void RaiseOpened( RoutedEventArgs args )
        {
            // The quick access toolbar visibility is rechecked before Opened is raised, so
            // handlers see the adjusted toolbar.
            XamRibbon ribbon = XamRibbon.GetRibbon( this );
            if ( null != ribbon )
            {
                // The QAT has to be adjusted now that there are no tabs.
                //
                ribbon.VerifyQatVisibility();
            }

            args.RoutedEvent = ApplicationMenu2010.OpenedEvent;
            args.Source = this;
            this.OnOpened( args );
        }

        /// <summary>
        /// Identifies the Ribbon 'Opened' routed event.
        /// </summary>
        public static readonly RoutedEvent OpenedEvent = EventManager.RegisterRoutedEvent(
            "Opened", RoutingStrategy.Bubble, typeof( RoutedEventHandler ), typeof( ApplicationMenu2010 ) );

        /// <summary>
        /// Occurs after the menu has been opened.
        /// </summary>
        /// <seealso cref="OpenedEvent"/>
        public event RoutedEventHandler Opened
        {
            add
            {
                this.AddHandler( ApplicationMenu2010.OpenedEvent, value );
            }
            remove
            {
                this.RemoveHandler( ApplicationMenu2010.OpenedEvent, value );
            }
        }
        #endregion //Opened

        #endregion //Events

        #region IRibbonToolLocation Members
        ToolLocation IRibbonToolLocation.Location
        {
            // Tools hosted anywhere in this menu report the same location; GetLocation ignores
            // which descendant asks.
            get { return ToolLocation.ApplicationMenu2010; }
        }

        ToolLocation IRibbonToolLocationEx.GetLocation( object descendant )
        {
            return ToolLocation.ApplicationMenu2010;
        }
        #endregion

        #region BackstageAdorner Class

        /// <summary>
        /// Adorner on the ribbon whose only visual child is the menu. It measures and arranges the
        /// menu over the constraining element, or over the space available in the layer, excluding
        /// the area above the file tab. A new instance is created for each open and discarded when
        /// ProcessClose removes it from its layer.
        /// </summary>
        private class BackstageAdorner : Adorner
        {
            #region Constants

            /// <summary>
            /// Added to the file tab offset when the ribbon is not minimized; at 0 it leaves layout
            /// unchanged.
            /// </summary>
            private const double ExtraShiftDown = 0;

            #endregion // Constants

            #region Members

            private ApplicationMenu2010 _menu;
            private UIElement _constrainingElement;
            private UIElement _adornerLayerHost;

            /// <summary>
            /// Keeps the open animations to a single run per adorner, so repeated arrange passes
            /// during one open do not restart them.
            /// </summary>
            private bool _areAnimationsStarted;
            #endregion // Members

            #region Constructor

            internal BackstageAdorner( ApplicationMenu2010 menu, UIElement constrainingElement, UIElement adornerLayerHost, UIElement adornedElement )
                : base( adornedElement )
            {
                _menu = menu;
                _constrainingElement = constrainingElement;
                _adornerLayerHost = adornerLayerHost;

                // Making the menu a visual child of the adorner is what lets ProcessClose find the
                // adorner through the menu's visual parent.
                this.AddVisualChild( menu );
            }

            #endregion // Constructor

            #region Base class overrides

            /// <summary>
            /// Positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"/>-derived class.
            /// </summary>
            /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
            /// <returns>
            /// The actual size that is used after the element is arranged in layout.
            /// </returns>
            protected override Size ArrangeOverride( Size finalSize )
            {
                // Starts from the arranged size, then switches to the constraining element's
                // actual size when one is known. In both cases the menu is arranged within the
                // available area, less the space taken by the file tab and the ribbon offset.
                Rect rect = new Rect( finalSize );
                XamRibbon ribbon = XamRibbon.GetRibbon( _menu );

                if ( null != ribbon )
                {
                    // SYNC SLIGHTLY DIFFERENT CODE ALSO ON MEASURE
                    if ( _constrainingElement is FrameworkElement )
                    {
                        var constrainingElement = _constrainingElement as FrameworkElement;

                        rect.Width = constrainingElement.ActualWidth;
                        rect.Height = constrainingElement.ActualHeight;
                    }

                    // this is the total available size we have available to us
                    Size originalSize = rect.Size;

                    RibbonWindowContentHost host = ribbon.RibbonWindow != null ? ribbon.RibbonWindow.ContentHost : null;

                    // The offset may be 0 in some scenarios.
                    //
                    Point offset = this.GetOffset();

                    // Height is reduced by the file tab offset and Y moves down by the same
                    // amount, so the bottom edge stays fixed. Example: 600 high with a file tab
                    // bottom of 120 gives a height of 480 at Y = 120.
                    rect.Height = Math.Max( rect.Height - GetFileTabOffset(), 0.0d );
                    rect.Y += originalSize.Height - rect.Height;

                    rect.Width = Math.Max( rect.Width - offset.X, 0.0d );
                    rect.Height = Math.Max( rect.Height - offset.Y, 0.0d );

                    // For themes other than 2013, the window content host's background margins are
                    // removed from the size. X shifts by the background left margin minus the
                    // ribbon's left margin; for example, margins of 8 and 4 move the menu right by
                    // 4.
                    if ( null != host && !ribbon.IsOffice2013Theme )
                    {
                        rect.Height = Math.Max( rect.Height - host.BackgroundAreaMargin.Bottom, 0 );
                        rect.Width = Math.Max( rect.Width - (host.BackgroundAreaMargin.Left + host.BackgroundAreaMargin.Right), 0 );

                        rect.X = rect.X + (host.BackgroundAreaMargin.Left - host.RibbonAreaMargin.Left);
                    }

                    // The first arrange is the earliest point at which the menu and its content
                    // host are laid out, so the open animations start here.
                    if ( false == _areAnimationsStarted )
                        this.StartOpenAnimations();
                }

                _menu.Arrange( rect );
                // Reports the full final size, whatever rectangle the menu actually received.
                return finalSize;
            }

            /// <summary>
            /// Overrides <see cref="M:System.Windows.Media.Visual.GetVisualChild(System.Int32)"/>, and returns a child at the specified index from a collection of child elements.
            /// </summary>
            /// <param name="index">The zero-based index of the requested child element in the collection.</param>
            /// <returns>
            /// The requested child element. This should not return null; if the provided index is out of range, an exception is thrown.
            /// </returns>
            /// <exception cref="T:System.ArgumentOutOfRangeException">
            /// 	<paramref name="index"/> is less than zero.
            /// -or-
            /// <paramref name="index"/> is greater than or equal to <see cref="P:System.Windows.Media.VisualCollection.Count"/>.
            /// </exception>
            protected override Visual GetVisualChild( int index )
            {
                // Index 0 is the menu while it is attached. After the adorner is detached, the
                // base class handles all indexes.
                if ( null != _menu && index == 0 )
                    return _menu;

                return base.GetVisualChild( index );
            }

            /// <summary>
            /// Updates the desired size of the <see cref="T:System.Windows.FrameworkElement"/>-derived object.
            /// </summary>
            /// <param name="constraint">The maximum size that the method can return.</param>
            /// <returns>
            /// The maximum size of the panel.
            /// </returns>
            protected override Size MeasureOverride( Size constraint )
            {
                // SYNC SLIGHTLY DIFFERENT CODE ALSO ON ARRANGE
                Size size = constraint;

                XamRibbon ribbon = XamRibbon.GetRibbon( _menu );
                if ( null != ribbon )
                {
                    if ( null != _constrainingElement )
                    {
                        // RenderSize of the constraining element replaces the incoming constraint;
                        // with no such element, the constraint itself is reduced.
                        size = _constrainingElement.RenderSize;
                    }

                    RibbonWindowContentHost host = ribbon.RibbonWindow != null ? ribbon.RibbonWindow.ContentHost : null;

                    // The offset may be 0 in some scenarios.
                    //
                    Point offset = this.GetOffset();

                    // Infinite dimensions are left unchanged, since subtracting offsets from
                    // infinity has no effect. Each reduction is clamped at 0.
                    if ( !Double.IsInfinity( size.Height ) )
                    {
                        size.Height = Math.Max( size.Height - offset.Y, 0.0d );

                        size.Height = Math.Max( size.Height - GetFileTabOffset(), 0.0d );

                        if ( null != host )
                            size.Height = Math.Max( size.Height - host.BackgroundAreaMargin.Bottom, 0 );
                    }

                    if ( !Double.IsInfinity( size.Width ) )
                    {
                        size.Width = Math.Max( size.Width - offset.X, 0 );

                        if ( null != host )
                            size.Width = Math.Max( size.Width - (host.BackgroundAreaMargin.Left + host.BackgroundAreaMargin.Right), 0 );
                    }
                }

                _menu.Measure( size );
                // Asks for the whole constraint, so the adorner takes up all the space the layer
                // offers.
                return constraint;
            }

            /// <summary>
            /// Invoked when the parent of a <see cref="T:System.Windows.Media.Visual"/> changes.
            /// </summary>
            /// <param name="oldParent">The old parent element. May be null to indicate that the element did not have a previous parent.</param>
            protected override void OnVisualParentChanged( DependencyObject oldParent )
            {
                // Having no parent means the adorner was removed from its layer. The menu is then
                // detached, so it can become the child of the next adorner created on the
                // following open.
                if ( null == VisualTreeHelper.GetParent( this ) )
                {
                    ApplicationMenu2010 el = _menu;
                    _menu = null;

                    this.RemoveVisualChild( el );
                }

                base.OnVisualParentChanged( oldParent );
            }

            /// <summary>
            /// Gets the number of visual child elements within this element.
            /// </summary>
            /// <returns>
            /// The number of visual child elements for this element.
            /// </returns>
            protected override int VisualChildrenCount
            {
                get
                {
                    return null != _menu ? 1 : 0;
                }
            }

            #endregion // Base class overrides

            #region Private Methods

            /// <summary>
            /// Gives the distance from the ribbon's top to the bottom of the file tab, which the
            /// backstage skips. Under the 2013 theme it is 0, so the backstage reaches up to the
            /// top, and the overlay heights cover the caption and tab areas instead.
            /// </summary>
            private double GetFileTabOffset()
            {
                ApplicationMenu2010FileTab fileTab = _menu.GetFileTabElement();

                double fileTabOffset = 0.0d;

                XamRibbon ribbon = XamRibbon.GetRibbon( _menu );
                if ( ribbon != null )
                {
                    if ( ribbon.IsOffice2013Theme )
                        return 0;

                    try
                    {
                        Rect descendantBounds = fileTab.TransformToAncestor( ribbon ).TransformBounds( new Rect( 0, 0, fileTab.ActualWidth, fileTab.ActualHeight ) );
                        if ( ribbon.IsOffice2013Theme )
                            fileTabOffset = descendantBounds.Top;
                        else
                            fileTabOffset = descendantBounds.Bottom;
                    }
                    catch
                    {
                        if ( !ribbon.IsOffice2013Theme )
                            fileTabOffset = ribbon.RibbonTabControl.TabHeaderHeight;

                        fileTabOffset += (double)ribbon.GetValue( XamRibbon.CaptionHeightProperty );
                    }
                    if ( !ribbon.IsMinimized )
                        fileTabOffset += ExtraShiftDown;
                }
                return fileTabOffset;
            }

            /// <summary>
            /// Without a RibbonWindow content host, this returns the ribbon's top-left position
            /// inside the adorner layer host, so the menu lines up with the ribbon. Inside a
            /// content host it returns (0, 0).
            /// </summary>
            private Point GetOffset()
            {
                Point fileTabOffset = new Point();

                XamRibbon ribbon = XamRibbon.GetRibbon( _menu );
                if ( null != ribbon )
                {
                    RibbonWindowContentHost host = ribbon.RibbonWindow != null ? ribbon.RibbonWindow.ContentHost : null;

                    if ( null == host )
                    {
                        // position the menu relative to the location of the ribbon within
                        // the adorner layer host
                        //
                        try
                        {
                            Rect descendantBounds = ribbon.TransformToVisual( _adornerLayerHost ).TransformBounds( new Rect( 0, 0, ribbon.ActualWidth, ribbon.ActualHeight ) );
                            fileTabOffset.Y += descendantBounds.Y;
                            fileTabOffset.X += descendantBounds.X;
                        }
                        catch ( InvalidOperationException )
                        { }
                    }
                }

                return fileTabOffset;
            }

            /// <summary>
            /// Under the 2013 theme, the menu slides from -100 to 0 over 200 ms while its content
            /// fades in from 0 to 1 over 1500 ms. Both animations use FillBehavior.Stop, so after
            /// completion the properties go back to their base values: no translation and the
            /// host's own opacity.
            /// </summary>
            private void StartOpenAnimations()
            {
                _areAnimationsStarted = true;

                var ribbon = XamRibbon.GetRibbon( _menu );
                if ( null != ribbon && ribbon.IsOffice2013Theme )
                {
                    TranslateTransform tt = new TranslateTransform();
                    DoubleAnimation transXAni = new DoubleAnimation();
                    transXAni.From = -100.0d;
                    transXAni.To = 0.0d;

                    transXAni.Duration = new Duration( TimeSpan.FromMilliseconds( ApplicationMenu2010.OpenAnimationDuration ) );

                    transXAni.EasingFunction = new CubicEase();
                    transXAni.FillBehavior = FillBehavior.Stop;

                    _menu.SetValue( ApplicationMenu2010.SlideTransformPropertyKey, tt );
                    tt.BeginAnimation( TranslateTransform.XProperty, transXAni );

                    var contentHost = _menu.SelectedTabContentHost;

                    if ( null != contentHost )
                    {
                        DoubleAnimation opacityAni = new DoubleAnimation();
                        opacityAni.From = 0.0d;
                        opacityAni.To = 1.0d;
                        opacityAni.Duration = new Duration( TimeSpan.FromMilliseconds( ApplicationMenu2010.OpenAnimationDuration * 7.5 ) );

                        opacityAni.EasingFunction = new CubicEase();
                        opacityAni.FillBehavior = FillBehavior.Stop;

                        contentHost.BeginAnimation( UIElement.OpacityProperty, opacityAni );
                    }
                }
                else
                {
                    this.ClearValue( ApplicationMenu2010.SlideTransformPropertyKey );
                }
            }
            #endregion // Private Methods
        }

        #endregion // BackstageAdorner Class

        #region BackstageKeyTipProvider Class

        private class BackstageKeyTipProvider : IKeyTip, IKeyTipContainer
        {
            #region Member Variables

            private ApplicationMenu2010 _menu;

            #endregion // Member Variables

            #region Constructor

            internal BackstageKeyTipProvider( ApplicationMenu2010 menuItem )
            {
                _menu = menuItem;
            }

            #endregion //Constructor
            #region Methods

            #region Public

            /// <summary>
            /// If the menu is closed it is opened. If it is open with focus inside it, focus
            /// returns to the selected tab. UpdateLayout then runs measure and arrange
            /// synchronously, so the adorner, containers and selection are ready before key tips
            /// are collected. The returned IsOpen is false when coercion refused to open the menu.
            /// </summary>
            public bool Activate()
            {
                if ( _menu.IsOpen )
                {
                    if ( Utilities.IsDescendantOf( _menu, Keyboard.FocusedElement as DependencyObject ) )
                    {
                        var tab = _menu.SelectedTab;

                        if ( null != tab )
                            tab.Focus();
                    }
                }
                else
                {
                    _menu.Show();
                }

                // make sure the visuals of the backstage are ready before the
                // selected element is verified
                _menu.UpdateLayout();
                return _menu.IsOpen;
            }

            public bool Equals( IKeyTip provider )
            {
                // Two providers are equal when they serve the same menu instance.
                return provider is BackstageKeyTipProvider && _menu == ( (BackstageKeyTipProvider)provider )._menu;
            }

            public IKeyTipContainer GetContainer()
            {
                return this;
            }
            #endregion //Public

            #endregion //Methods

            #region Properties

            #region Public

            public KeyTipAlignment Alignment { get { return KeyTipAlignment.MiddleCenter; } }
            public string AutoGeneratePrefix { get { return null; } }

            public string Caption
            {
                // A null caption is reported as an empty string, so Mnemonic always gets a string.
                get { return _menu.Caption ?? string.Empty; }
            }

            public KeyTipActivationBehavior ActivationBehavior
            {
                get { return KeyTipActivationBehavior.DismissKeyTips; }
            }

            public bool IsEnabled
            {
                get { return _menu.IsEnabled; }
            }

            public bool IsVisible
            {
                get
                {
                    // The key tip is visible while the file tab it is shown on is visible. With no
                    // file tab, the menu's own visibility decides.
                    UIElement element = this.AdornedElement;

                    if ( null != element && element != _menu && element.IsVisible )
                        return true;

                    return _menu.IsVisible;
                }
            }

            public string KeyTipValue
            {
                get
                {
                    string keyTip = _menu.KeyTip;
                    // Falls back to the localized ApplicationMenuDefaultKeyTip string when no
                    // KeyTip is set or it is empty.
                    if ( string.IsNullOrEmpty( keyTip ) )
                        keyTip = XamRibbon.GetString( "ApplicationMenuDefaultKeyTip" );

                    return keyTip;
                }
            }

            public Point Location
            {
                get
                {
                    // Places the key tip at the centre of the adorned element, for example (30,
                    // 12) for a 60 x 24 file tab. An element of zero size gives (0, 0).
                    Point p = new Point( 0, 0 );

                    UIElement el = this.AdornedElement;
                    if ( null != el )
                    {
                        Size size = el.RenderSize;
                        if ( size.Width > 0 && size.Height > 0 )
                            p = new Point( size.Width / 2, size.Height / 2 );
                    }

                    return p;
                }
            }

            public char Mnemonic
            {
                get
                {
                    return Utilities.GetFirstMnemonicChar( this.Caption );
                }
            }

            #endregion //Public

            #region IKeyTip Members

            public UIElement AdornedElement
            {
                get
                {
                    // The key tip appears on the file tab when one is present, otherwise on the
                    // menu itself.
                    UIElement element = _menu.GetFileTabElement();
                    if ( null == element )
                        element = _menu;

                    return element;
                }
            }

            public char DefaultPrefix
            {
                get { return 'F'; }
            }

            public bool CanAutoGenerateKeyTip
            {
                get { return true; }
            }

            #endregion

            #region IKeyTipContainer Members

            void IKeyTipContainer.Deactivate()
            {
                if ( _menu.IsOpen )
                {
                    // don't close the backstage while the keytip manager is hiding the keytips
                    //
                    XamRibbon ribbon = XamRibbon.GetRibbon( _menu );
                    // Returns while the key tip manager is hiding key tips, so the backstage stays
                    // open during that step.
                    if ( null != ribbon && ribbon.KeyTipManager.IsHiding )
                        return;

                    // Focus is moved to the file tab before closing, so it does not stay on
                    // elements inside the closing backstage.
                    if ( _menu.IsKeyboardFocusWithin )
                    {
                        ApplicationMenu2010FileTab fileTab = _menu.GetFileTabElement();
                        fileTab.Focus();
                    }

                    _menu.Close();
                }
            }

            /// <summary>
            /// Items that are their own containers are used directly; for other items the generated
            /// container is looked up. Items without a generated container and separators
            /// contribute no key tips.
            /// </summary>
            IKeyTip[] IKeyTipContainer.GetKeyTips()
            {
                List<IKeyTip> col = new List<IKeyTip>();

                ItemContainerGenerator generator = _menu.ItemContainerGenerator;
                if ( null != generator )
                {
                    foreach ( var item in _menu.Items )
                    {
                        ApplicationMenu2010Item tabItem = item as ApplicationMenu2010Item;

                        if ( null == tabItem )
                            tabItem = generator.ContainerFromItem( item ) as ApplicationMenu2010Item;

                        if ( null != tabItem )
                            tabItem.AddKeyTipProviders( col );
                    }
                }

                return col.ToArray();
            }

            bool IKeyTipContainer.ReuseParentKeyTips
            {
                // False, so this container's key tips are not taken from the parent's.
                get { return false; }
            }

            #endregion // IKeyTipContainer Members

            #endregion //Properties        
        }

        #endregion //BackstageKeyTipProvider Class
    
    }
}

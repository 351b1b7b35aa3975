using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.Themes;
using Infragistics.Shared;

namespace Infragistics.Windows.Ribbon
{
    /// <summary>
    /// Contains possible behaviors for gallery tools when clicking an item.
    /// </summary>
    /// <seealso cref="GalleryTool.Behavior"/>
    public enum GalleryToolItemBehavior
    {
        /// <summary>
        /// Behaves as a regular button. The item will be applied and the dropdown will be closed.
        /// </summary>
        Button = 0,

        /// <summary>
        /// Toggles the item as checked. The item will be applied and the dropdown left open.
        /// </summary>
        StateButton = 1
    }

    /// <summary>
    /// Gets/sets the display mode of text for a gallery item.
    /// </summary>
    /// <seealso cref="GalleryItem.TextDisplayMode"/>
    /// <seealso cref="GalleryTool.ItemTextDisplayMode"/>
    public enum GalleryItemTextDisplayMode
    {
        /// <summary>
        /// Text depends on the TextDisplayMode of the parent GalleryTool.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Text will always be shown.
        /// </summary>
        Always = 1,

        /// <summary>
        /// Text will not be shown in the gallery preview in the ribbon group, but be shown in the drop-down when the gallery is open.
        /// </summary>
        OnlyInDropDown = 2,

        /// <summary>
        /// Text will never be shown in the gallery.
        /// </summary>
        Never = 3,
    }

    /// <summary>
    /// Gets/sets how selection should be displayed in a gallery item.
    /// </summary>
    /// <seealso cref="GalleryItem.SelectionDisplayMode"/>
    /// <seealso cref="GalleryTool.ItemSelectionDisplayMode"/>
    public enum GalleryItemSelectionDisplayMode
    {
        /// <summary>
        /// The value is based on the parent GalleryTool's value.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The item will never be displayed as selected.
        /// </summary>
        None = 1,

        /// <summary>
        /// The background of the item's image and text are highlighted, but not the item border. Only the highlighted image and text define the region that was clicked.
        /// </summary>
        HighlightImageOnly = 2,

        /// <summary>
        /// The item image, text, and border are highlighted.
        /// </summary>
        HighlightEntireItem = 3,
    }

    /// <summary>
    /// Contains possible ways for a ribbon group to respond to being full.
    /// </summary>
    /// <seealso cref="RibbonGroup.GroupVariantResizeAction"/>
    public enum GroupVariantResizeAction
    {
        /// <summary>
        /// Reduces the number of preview items being displayed in all Gallery tools in this group.
        /// </summary>
        ReduceGalleryPreviewItems = 0,

        /// <summary>
        /// Increases the number of rows in the wrap panel containing horizontal wrap tools.
        /// </summary>
        IncreaseHorizontalWrapRowCount = 1,

        /// <summary>
        /// Hides preview area from all Gallery tools in this group.
        /// </summary>
        HideGalleryPreview = 2,

        /// <summary>
        /// Changes all tools to use LargeImage and TextOnRight settings.
        /// </summary>
        ReduceImageAndTextLargeTools = 3,

        /// <summary>
        /// Changes all tools to use SmallImage and TextOnRight settings.
        /// </summary>
        ReduceImageAndTextNormalTools = 4,

        /// <summary>
        /// Minimizes the ribbon group, displaying only a button with the group's caption and image.
        /// </summary>
        CollapseRibbonGroup = 5,
    }

    /// <summary>
    /// Contains possible values for specifying the type of tool that should be created when moving an item
    /// from a ribbon group to the Quick Access Toolbar.
    /// </summary>
    /// <seealso cref="RibbonTool.QatPlaceholderTool"/>
    public enum QatPlaceholderToolType
    {
        /// <summary>
        /// The original tool should be cloned for the placeholder tool.
        /// </summary>
        Tool = 0,

        /// <summary>
        /// A button will be created that will activate the ribbon group when clicked.
        /// </summary>
        RibbonGroup = 1,
    }

    /// <summary>
    /// Outlines the possible button types that a <see cref="MenuTool"/>'s button can display.
    /// </summary>
    /// <seealso cref="MenuTool.ButtonStyle"/>
    public enum MenuToolButtonType
    {
        /// <summary>
        /// Appears as Button + DropDown. The button applies the selected tool. The DropDown opens a list of available tools for execution or selection.
        /// </summary>
        DropDown = 0,

        /// <summary>
        /// Appears as SplitButton. The inner part of the button applies the first tool in the panel regardless of what is selected, while
        /// the outer part opens a DropDown list of tools.
        /// </summary>
        Segmented = 1,

        /// <summary>
        /// Appears as SplitButton. The inner part of the button toggles the currently selected tool, while the outer part opens the DropDown list.
        /// </summary>
        SegmentedState = 2
    }

    /// <summary>
    /// Contains possible X alignments explaining where the top left/right/center of the 
    /// tool should be in relation to its preferred width. Only applies to Large tools that are composited on
    /// to the ribbon.
    /// </summary>
    /// <seealso cref="TextPlacement"/>
    public enum TextPlacement
    {
        /// <summary>
        /// The default behavior depends on the tool and context where it is located.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Text will be shown above the tool's image.
        /// </summary>
        AboveImage = 1,

        /// <summary>
        /// Text will be shown below the tool's image.
        /// </summary>
        BelowImage = 2,

        /// <summary>
        /// Text will be shown to the left of the tool's image.
        /// </summary>
        LeftOfImage = 3,

        /// <summary>
        /// Text will be shown to the right of the tool's image.
        /// </summary>
        RightOfImage = 4
    }

    /// <summary>
    /// Contains possible Y alignments indicating where the top/middle/bottom of the
    /// tools in a container should appear.
    /// </summary>
    /// <seealso cref="RibbonPanel.VerticalToolAlignment"/>
    public enum RibbonPanelVerticalToolAlignment
    {
        /// <summary>
        /// Tools should be alignment to the center in their available space.
        /// </summary>
        Center = 0,

        /// <summary>
        /// Tools should be aligned at the top in their available space.
        /// </summary>
        Top = 1,

        /// <summary>
        /// Tools should be aligned at the bottom in their available space.
        /// </summary>
        Bottom = 2
    }

    /// <summary>
    /// Contains values that can represent the Ribbon's position related to the window.
    /// </summary>
    /// <seealso cref="QuickAccessToolbar.Location"/>
    public enum QuickAccessToolbarLocation
    {
        /// <summary>
        /// The QAT should be located before the Ribbon tabs.
        /// </summary>
        AboveRibbon = 0,

        /// <summary>
        /// The QAT should be located after the Ribbon tabs.
        /// </summary>
        BelowRibbon = 1
    }

    /// <summary>
    /// Contains possible hidden states of the RibbonGroup.
    /// </summary>
    /// <seealso cref="RibbonGroup.AutoHideState"/>
    public enum RibbonAutoHideState
    {
        /// <summary>
        /// The group has room for all its tools.
        /// </summary>
        NotHidden = 0,

        /// <summary>
        /// The group is hidden and a button with its icon and caption is displayed.
        /// </summary>
        Hidden = 1
    }

    /// <summary>
    /// Used internally by the <see cref="PopupManager"/> to determine if the popup was opened via the
    /// mouse, keyboard or KeyTips.
    /// </summary>
    internal enum PopupOpeningReason
    {
        /// <summary>
        /// None is 0, so it is the value of any unset field or default(PopupOpeningReason). The
        /// values are explicit so reordering the members does not change them.
        /// </summary>
        None = 0,
        Mouse = 1,
        Keyboard = 2,
        KeyTips = 3
    }

    /// <summary>
    /// Used internally by the <see cref="RibbonKeyTipPlacementProvider.Type"/> to specify its type.
    /// </summary>
    public enum KeyTipPlacementType
    {
        /// <summary>
        /// Some tools have a small image that is displayed. This type is used when the KeyTip is positioned on the image.
        /// </summary>
        SmallImage = 0,

        /// <summary>
        /// Some tools, such as a <see cref="ButtonTool"/>, can display a leading image or an indicator for whether the item is checked.
        /// This type is used when positioning the KeyTip on the image or check indicator.
        /// </summary>
        /// <seealso cref="ButtonTool.ShowKeyTipOverCheckIndicator"/>
        CheckIndicator = 1,

        /// <summary>
        /// This type is used when the KeyTip is being positioned on the caption of a tool.
        /// </summary>
        Caption = 2,

        /// <summary>
        /// This type is used when the KeyTip is being positioned on the drop down button of a tool.
        /// </summary>
        DropDownButton = 3
    }

    /// <summary>
    /// Enum used by the <see cref="XamRibbon"/>.Mode property.
    /// </summary>
    internal enum RibbonMode
    {
        /// <summary>
        /// Normal is 0 and is therefore the value of an unset field of this type.
        /// </summary>
        Normal = 0, KeyTipsPending = 1, KeyTipsActive = 2, ActiveItemNavigation = 3
    }

    /// <summary>
    /// Contains possible alignments for <see cref="IKeyTip.Alignment"/>.
    /// </summary>
    public enum KeyTipAlignment
    {
        /// <summary>
        /// Top-left alignment, which places the KeyTip just above the top-left corner of the <see cref="IKeyTip.AdornedElement"/>.
        /// </summary>
        TopLeft = 1,

        /// <summary>
        /// Top alignment, which places the KeyTip just above the top-center above the <see cref="IKeyTip.AdornedElement"/>.
        /// </summary>
        TopCenter = 2,

        /// <summary>
        /// Top-right alignment, which places the KeyTip just above the top-right corner above the <see cref="IKeyTip.AdornedElement"/>.
        /// </summary>
        TopRight = 4,

        /// <summary>
        /// Middle-left alignment, which brings the left of the KeyTip over the center-left of the <see cref="IKeyTip.AdornedElement"/>.
        /// </summary>
        MiddleLeft = 16,

        /// <summary>
        /// Middle-center alignment, which centers the KeyTip over the <see cref="IKeyTip.AdornedElement"/>.
        /// </summary>
        MiddleCenter = 32,

        /// <summary>
        /// Middle-right alignment, which brings the right of the KeyTip over the center-right of the <see cref="IKeyTip.AdornedElement"/>.
        /// </summary>
        MiddleRight = 64,

        /// <summary>
        /// Bottom-left alignment, which brings the bottom-left corner of the KeyTip over the bottom-left corner of the <see cref="IKeyTip.AdornedElement"/>.
        /// </summary>
        BottomLeft = 256,

        /// <summary>
        /// Bottom-center alignment, which brings the bottom of the KeyTip over the center-bottom of the <see cref="IKeyTip.AdornedElement"/>.
        /// </summary>
        BottomCenter = 512,

        /// <summary>
        /// Bottom-right alignment, which brings the bottom-right corner of the KeyTip over the bottom-right corner of the <see cref="IKeyTip.AdornedElement"/>.
        /// </summary>
        BottomRight = 1024
    }

    /// <summary>
    /// Contains possible values for the <see cref="XamRibbon.KeyTipActivationBehavior"/> property.
    /// </summary>
    /// <seealso cref="XamRibbon"/>
    /// <seealso cref="XamRibbon.KeyTipActivationBehavior"/>
    public enum KeyTipActivationBehavior
    {
        /// <summary>
        /// KeyTips should be dismissed once the user activates a tab or performs some other non-KeyTip-related action.
        /// </summary>
        DismissKeyTips = 0,

        /// <summary>
        /// KeyTips and their containers should be dismissed once the user activates a tab or performs some other non-KeyTip-related action.
        /// </summary>
        DismissKeyTipsAndDeactivateContainers = 1,

        /// <summary>
        /// KeyTips try to remain visible across activations of tabs and tools.
        /// </summary>
        KeepCurrentKeyTips = 2
    }

    /// <summary>
    /// Contains possible values for the <see cref="ApplicationMenu.Mode"/> property.
    /// </summary>
    /// <seealso cref="ApplicationMenu"/>
    /// <seealso cref="ApplicationMenu.Mode"/>
    public enum ApplicationMenuMode
    {
        /// <summary>
        /// Setting the <see cref="ApplicationMenu.Mode"/> to this value causes the application
        /// menu to appear as in prior versions of the product.
        /// </summary>
        Office2007 = 0,

        /// <summary>
        /// Setting the <see cref="ApplicationMenu.Mode"/> to this value causes the application
        /// menu to appear as it does in PowerPoint 2010.
        /// </summary>
        Office2010 = 1
    }

    /// <summary>
    /// Contains possible values for the <see cref="ApplicationMenu2010Item.Kind"/> property.
    /// </summary>
    /// <seealso cref="ApplicationMenu2010Item"/>
    /// <seealso cref="ApplicationMenu2010Item.Kind"/>
    public enum ApplicationMenu2010ItemType
    {
        /// <summary>
        /// The <see cref="ApplicationMenu2010Item"/> is displayed as a normal menu tool with
        /// its image and header.
        /// </summary>
        Button = 0,

        /// <summary>
        /// The <see cref="ApplicationMenu2010Item"/> is displayed as a Tab item, allowing the 
        /// user to switch back and forth between different item panel contents.
        /// </summary>
        Tab = 1
    }

    /// <summary>
    /// Enum for the <see cref="XamRibbon.StateEnabled"/> property. Provides various states of the Ribbon to which
    /// the <see cref="IRibbonTool.IsEnabled"/> or <see cref="IsEnabled"/> of tools can be bound. Note that in most situations
    /// the IsEnabled property is also used internally to disable certain tools (such as those falling in the QAT) so binding it or
    /// setting it to a particular value may cause certain behaviors to get broken. For 
    /// this reason it is recommended that you use the StateEnabled property instead.
    /// </summary>
    /// <seealso cref="XamRibbon.StateEnabled"/>
    [Flags]
    public enum RibbonStates : long
    {
        /// <summary>
        /// Sets the state depending on whether the Ribbon has an active item or not.
        /// </summary>
        ActiveItem = 0x0000000000000001L,

        /// <summary>
        /// Sets the state depending on whether the Ribbon has an active item that is on the Quick Access Toolbar (QAT).
        /// </summary>
        ActiveItemOnQat = 0x0000000000000002L,

        /// <summary>
        /// Sets the state depending on whether the Ribbon has an active item that is directly on the Quick Access Toolbar (QAT), 
        /// i.e. not within a drop down.
        /// </summary>
        ActiveItemDirectlyOnQat = 0x0000000000000004L,

        /// <summary>
        /// Sets the state depending on whether the Ribbon has can be minimized.
        /// </summary>
        RibbonCanMinimize = 0x0000000000000008L
    }

    /// <summary>
    /// Contains possible sizes for Ribbon tools.
    /// </summary>
    public enum RibbonToolSizingMode
    {
        /// <summary>
        /// Only the tool's image will be displayed.
        /// </summary>
        ImageOnly = 0,

        /// <summary>
        /// The tool's image and text will be displayed in the normal size for image and text tools.
        /// </summary>
        /// <seealso cref="RibbonGroup.ImageSizeStandalone"/>
        ImageAndTextNormal = 1,

        /// <summary>
        /// The tool's image and text will be displayed in the large size for image and text tools.
        /// </summary>
        /// <seealso cref="RibbonGroup.ImageSizeComposite"/>
        ImageAndTextLarge = 2
    }

    /// <summary>
    /// Contains possible locations for a tool in relation to the Ribbon.
    /// </summary>
    /// <seealso cref="IRibbonToolLocation.Location"/>
    public enum ToolLocation
    {
        /// <summary>
        /// The tool is unaware of its location.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The tool is located in a ribbon group.
        /// </summary>
        Ribbon = 1,

        /// <summary>
        /// The tool is located in the ribbon's Menu.
        /// </summary>
        Menu = 2,

        /// <summary>
        /// The tool is located in the ribbon's QAT.
        /// </summary>
        QuickAccessToolbar = 3,

        /// <summary>
        /// The tool is located in a <see cref="ApplicationMenu"/>.
        /// <seealso cref="ToolLocation.ApplicationMenuFooterToolbar"/>
        /// <seealso cref="ToolLocation.ApplicationMenuRecentItems"/>
        /// <seealso cref="ToolLocation.ApplicationMenuSubMenu"/>
        /// <seealso cref="ToolLocation.ApplicationMenu2010"/>
        /// </summary>
        ApplicationMenu = 4,

        /// <summary>
        /// The tool is located in an <see cref="ApplicationMenuFooterToolbar"/>.
        /// <seealso cref="ToolLocation.ApplicationMenu"/>
        /// </summary>
        ApplicationMenuFooterToolbar = 5,

        /// <summary>
        /// The tool is located in an <see cref="ApplicationMenuRecentItemsCategory"/>.
        /// <seealso cref="ToolLocation.ApplicationMenu"/>
        /// </summary>
        ApplicationMenuRecentItems = 6,

        /// <summary>
        /// The tool is located in an <see cref="ApplicationMenuSubMenu"/>.
        /// <seealso cref="ToolLocation.ApplicationMenu"/>
        /// </summary>
        ApplicationMenuSubMenu = 7,

        /// <summary>
        /// The tool is located in the items collection of a <see cref="ApplicationMenu2010PopupItem"/>.
        /// <seealso cref="ToolLocation.ApplicationMenu"/>
        /// </summary>
        ApplicationMenu2010 = 8,

        /// <summary>
        /// The tool is located in the <see cref="RibbonTabGroup.TabItemAreaToolbar"/>.
        /// </summary>
        TabItemAreaToolbar = 9
    }

    /// <summary>
    /// Describes an element that can display a KeyTip.
    /// </summary>
    /// <seealso cref="IKeyTipContainer"/>
    public interface IKeyTip
    {
        /// <summary>
        /// Performs the action associated with the KeyTip.
        /// </summary>
        /// <returns>True if the KeyTip was activated.</returns>
        bool Activate();

        /// <summary>
        /// Determines whether the specified KeyTip provider is equivalent to this one.
        /// </summary>
        /// <param name="provider">The provider to compare.</param>
        /// <returns>True if both represent the same KeyTip.</returns>
        bool Equals( IKeyTip provider );

        /// <summary>
        /// Returns the container whose KeyTips are shown when this KeyTip is activated.
        /// </summary>
        /// <returns>The associated container.</returns>
        IKeyTipContainer GetContainer();

        /// <summary>
        /// Gets the alignment of the KeyTip relative to its location.
        /// </summary>
        KeyTipAlignment Alignment { get; }

        /// <summary>
        /// Gets the prefix used when a KeyTip value is generated automatically.
        /// </summary>
        string AutoGeneratePrefix { get; }

        /// <summary>
        /// Gets the caption of the element.
        /// </summary>
        string Caption { get; }

        /// <summary>
        /// Gets the behavior applied when the KeyTip is activated.
        /// </summary>
        KeyTipActivationBehavior ActivationBehavior { get; }

        /// <summary>
        /// Gets whether the KeyTip is enabled.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Gets whether the KeyTip is visible.
        /// </summary>
        bool IsVisible { get; }

        /// <summary>
        /// Gets the KeyTip value.
        /// </summary>
        string KeyTipValue { get; }

        /// <summary>
        /// Gets the location of the KeyTip.
        /// </summary>
        Point Location { get; }

        /// <summary>
        /// Gets the mnemonic character of the element.
        /// </summary>
        char Mnemonic { get; }

        /// <summary>
        /// Gets the element that the KeyTip is displayed for.
        /// </summary>
        UIElement AdornedElement { get; }

        /// <summary>
        /// Gets the default prefix character of the KeyTip.
        /// </summary>
        char DefaultPrefix { get; }

        /// <summary>
        /// Gets whether a KeyTip value may be generated automatically.
        /// </summary>
        bool CanAutoGenerateKeyTip { get; }
    }

    /// <summary>
    /// Describes an object that provides a set of KeyTips.
    /// </summary>
    /// <seealso cref="IKeyTip"/>
    public interface IKeyTipContainer
    {
        /// <summary>
        /// Deactivates the container.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Returns the KeyTips of the container.
        /// </summary>
        /// <returns>An array of KeyTips.</returns>
        IKeyTip[] GetKeyTips();

        /// <summary>
        /// Gets whether the KeyTips of the parent container are reused.
        /// </summary>
        bool ReuseParentKeyTips { get; }
    }

    /// <summary>
    /// Identifies an item that is placed on the ribbon in some fashion.
    /// </summary>
    /// <seealso cref="XamRibbon"/>
    /// <seealso cref="RibbonToolAttribute"/>
    [RibbonToolAttribute]
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    public interface IRibbonTool
    {
        /// <summary>
        /// This is an internal method, not intended to be called by user code.
        /// </summary>
        Infragistics.Windows.Ribbon.Internal.RibbonToolProxy ToolProxy
        {
            // Read-only and the only member of IRibbonTool. Everything the ribbon does with a tool
            // through this interface goes through the returned proxy.
            get;
        }
    }

    /// <summary>
    /// Contract for elements that own a ribbon popup. IsOpen is settable, while CanOpen only
    /// reports whether opening is allowed and is not enforced by this interface. FocusFirstItem
    /// returns whether it moved focus.
    /// </summary>
    internal interface IRibbonPopupOwner
    {
        XamRibbon Ribbon { get; }

        bool CanOpen { get; }
        bool IsOpen { get; set; }
        bool FocusFirstItem();
        FrameworkElement ParentElementToFocus { get; }
        UIElement PopupTemplatedParent { get; }
        bool HookKeyDown { get; }
    }

    /// <summary>
    /// Identifies an element that defines space for a tool.
    /// </summary>
    /// <seealso cref="XamRibbon"/>
    /// <seealso cref="IRibbonTool"/>
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1040:AvoidEmptyInterfaces" )]
    internal interface IRibbonToolHost
    {
        /// <summary>
        /// Gets the tool instance that represents the physical location of the tool in the ribbon.
        /// </summary>
        IRibbonTool Tool { get; }
    }

    /// <summary>
    /// Location reports where the ribbon has actually placed the tool, which can differ from where
    /// the tool asks to be placed.
    /// </summary>
    internal interface IRibbonToolLocation
    {
        /// <summary>
        /// Gets the <see cref="ToolLocation"/> for a tool.
        /// </summary>
        /// <remarks>
        /// <para class="body">This property represents the actual location where the ribbon has placed the tool. This means that even if a tool 
        /// <see cref="RibbonTool.OriginalLocation">specifies</see> that it should be placed in a <see cref="ApplicationMenu"/>, but the
        /// application menu has not been set or the tool has not been added to the <see cref="ApplicationMenu.ItemPanel"/> collection, the
        /// location will not reflect that because the ribbon has not yet positioned the tool in that area.</para>
        /// </remarks>
        ToolLocation Location { get; }
    }

    /// <summary>
    /// GetLocation takes an object, so the requirement that the argument be an IRibbonTool is not
    /// enforced by the signature. Callers must pass a tool.
    /// </summary>
    internal interface IRibbonToolLocationEx : IRibbonToolLocation
    {
        /// <summary>
        /// Returns the tool location for a related element.
        /// </summary>
        /// <param name="descendant">The element (must be a <see cref="IRibbonTool"/>) for which the Location is resolved.</param>
        /// <returns>The location of the specified element.</returns>
        ToolLocation GetLocation( object descendant );
    }

    /// <summary>
    /// Adds a resize-time query to the sizing-container contract.
    /// </summary>
    internal interface IRibbonToolPanel : IRibbonToolSizingContainer
    {
        /// <summary>
        /// Returns the tools that this panel can change to the given sizing mode.
        /// </summary>
        System.Collections.Generic.IList<FrameworkElement> GetResizableTools( RibbonToolSizingMode destinationSize );
    }
}

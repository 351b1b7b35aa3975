/*
 * Describes what ribbon code needs from a window that hosts a ribbon. It groups read-only state
 * (activation, glass, theme kind, modal-dialog presence, window state), border and shadow brushes,
 * and access to the underlying Window and its Dispatcher with activation events. It also defines
 * operations that re-sync glass and theme flags, extend glass, recompute caption-button width for
 * a handle, update the clip region, repaint, attach a content host, and react to high-contrast
 * changes.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Media;
using System.Windows.Threading;
using Infragistics.Windows.Automation.Peers;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Themes;

using System.Windows.Interop;

namespace Infragistics.Windows.Ribbon
{
    internal interface IRibbonWindow
    {
        Color ApplicationAccentColor { get; }
        RibbonWindowContentHost ContentHost { get; }

        bool IsActive { get; }
        bool IsGlassActiveInternal { get; }
        bool HasModalDialogWindow { get; }

        bool IsOffice2013ThemeInternal { get; }
        bool IsScenicThemeInternal { get; }
        bool IsClassicOSThemeInternal { get; }

        Brush OuterBorderBrush { get; }
        Brush OuterShadowBrush { get; }

        WindowState WindowState { get; }
        Dispatcher Dispatcher { get; }
        Window Window { get; }

        event EventHandler Activated;
        event EventHandler Deactivated;

        void InvalidateVisual();

        void InitializeContentHost( RibbonWindowContentHost contentHost );

        void ExtendGlassIntoClientArea();

        void RefreshCaptionButtonAreaWidth( IntPtr handle );
        void SynchronizeIsGlassActive();
        void SynchronizeIsScenicTheme();

        void UpdateWindowClipRegion();

        void OnIsHighConstrastChanged();
    }
}

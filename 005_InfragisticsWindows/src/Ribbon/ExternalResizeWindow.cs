/*
 * Draws a thin strip of shadow along one side of an owning XamRibbonWindow and turns mouse input
 * on that strip into resize hit-test codes for the owner. The constructor fixes the strip's
 * thickness from the system resize-frame metrics and binds Topmost to the owner. OnRender paints a
 * nearly invisible fill, and adds the gradients only while the owner is active.
 * OnSourceInitialized adjusts the native window styles and installs HookProc. HookProc answers hit
 * tests by the dock side and cursor position, then forwards non-client left-button presses to the
 * owner's handle so that the owner's window does the resizing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.Ribbon
{
    internal class ExternalResizeWindow : Window
    {
        /// <summary>
        /// Middle stop used for Right and Bottom linear gradients and for the corner brushes; Left
        /// and Top use 0.6, which is 1 - 0.4, so the middle stop lands at the same distance from
        /// the dark end in every orientation.
        /// </summary>
        private const double MIDDLE_STOP_OFFSET = 0.4;
        /// <summary>
        /// Caps the gradient band's thickness: a 10-wide Left window gets a 7-wide band, and a
        /// 5-wide one keeps all 5.
        /// </summary>
        private const double MAX_GRADIENT_EXTENT = 7.0;

        private XamRibbonWindow _owner;
        /// <summary>
        /// Side of the owner this window belongs to; it selects which dimension is set, the
        /// gradient direction, the corner brushes and the hit-test codes.
        /// </summary>
        private Dock _dock;

        /// <summary>
        /// Length at each end of the strip that counts as a corner for hit-testing and is left out
        /// of the middle gradient; it is the system resize-frame metric for the other axis.
        /// </summary>
        private double _cornerExtent;

        internal ExternalResizeWindow(XamRibbonWindow owner, Dock dock)
        {
            _owner = owner;
            _dock = dock;

            this.WindowStyle = WindowStyle.None;
            this.AllowsTransparency = true;
            this.ResizeMode = ResizeMode.NoResize;
            this.ShowActivated = false;
            this.ShowInTaskbar = false;
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.WindowState = WindowState.Normal;
            this.SetBinding( Window.TopmostProperty, Utilities.CreateBindingObject( Window.TopmostProperty, BindingMode.OneWay, _owner ) );
            this.Template = null;

            // Only the thickness is set here; the strip's length (Height for Left/Right, Width for
            // Top/Bottom) is not assigned in this constructor.
            switch ( _dock )
            {
                case Dock.Left:
                case Dock.Right:
                    _cornerExtent = SystemParameters.ResizeFrameHorizontalBorderHeight;
                    this.Width = SystemParameters.ResizeFrameVerticalBorderWidth;
                    break;
                case Dock.Top:
                case Dock.Bottom:
                    _cornerExtent = SystemParameters.ResizeFrameVerticalBorderWidth;
                    this.Height = SystemParameters.ResizeFrameHorizontalBorderHeight;
                    break;
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            Size renderSize = this.RenderSize;

            // Alpha 1 instead of 0 keeps every pixel of this transparent window able to receive
            // mouse input while staying practically invisible.
            dc.DrawRectangle( new SolidColorBrush( Color.FromArgb( 1, 0, 0, 0 ) ), null, new Rect( renderSize ) );

            // With an inactive owner only the near-transparent fill is drawn, so the strip still
            // works for resizing but shows no shadow.
            if ( !_owner.IsActive )
                return;

            Rect? middleRect = null;
            Rect? leftRect = null;
            Rect? rightRect = null;

            if ( _dock == Dock.Left || _dock == Dock.Right )
            {
                double windowHeight = this.Height;
                // For example, height 100 and corner 8 give a middle band of 84 starting at y = 8.
                double middleHeight = windowHeight - ( _cornerExtent * 2.0 );

                // Too short to leave a middle band, so nothing beyond the base fill is drawn.
                if ( middleHeight < 1.0 )
                    return;

                double windowWidth = this.Width;
                double gradientWidth = Math.Min( windowWidth, MAX_GRADIENT_EXTENT );

                // Left puts the band against the window's right edge (width 10 gives x = 3), and
                // Right puts it at x = 0.
                double gradientLeftStart = _dock == Dock.Left ? ( windowWidth - gradientWidth ) : 0.0;
                middleRect = new Rect( gradientLeftStart, _cornerExtent, gradientWidth, middleHeight );
            }
            else // top or bottom
            {
                double windowWidth = this.Width;

                if ( windowWidth < 1.0 )
                    return;

                double windowHeight = this.Height;
                double gradientHeight = Math.Min( windowHeight, MAX_GRADIENT_EXTENT );

                // Top puts the band against the bottom edge and Bottom puts it at y = 0, mirroring
                // the Left/Right case.
                double gradientTopStart = _dock == Dock.Top ? ( windowHeight - gradientHeight ) : 0.0;

                double middleWidth = windowWidth - ( _cornerExtent * 2.0 );

                if ( middleWidth > 0.0 )
                    middleRect = new Rect( _cornerExtent, gradientTopStart, middleWidth, gradientHeight );

                // The left corner block always ends at x = _cornerExtent, so it sits flush against
                // the start of the middle band.
                double gradientWidth = Math.Min( _cornerExtent, MAX_GRADIENT_EXTENT );
                leftRect = new Rect( _cornerExtent - gradientWidth, gradientTopStart, gradientWidth, gradientHeight );

                // Traced: width 30 and corner 8 give middleWidth 14, which is greater than 8, so
                // the right block is drawn at x = 22 with width 8.
                if ( middleWidth > _cornerExtent )
                    rightRect = new Rect( windowWidth - _cornerExtent, gradientTopStart, gradientWidth, gradientHeight );
            }

            // Three alphas of black: 96 is the dark end, 25 the middle stop and 1 the
            // near-transparent end, which matches the base fill.
            Color insideColor = Color.FromArgb( 96, 0, 0, 0 );
            Color middleColor = Color.FromArgb( 25, 0, 0, 0 );
            Color outsideColor = Color.FromArgb( 1, 0, 0, 0 );

            if ( middleRect != null )
            {
                Color startColor;
                Color middleGradientColor;
                Color endColor;
                double middleGradientOffset;

                // Left and Top run outside to inside and Right and Bottom run inside to outside,
                // so the dark end is always at the side the band was pushed against.
                switch ( _dock )
                {
                    case Dock.Left:
                    case Dock.Top:
                        startColor = outsideColor;
                        middleGradientColor = middleColor;
                        endColor = insideColor;
                        middleGradientOffset = 0.6;
                        break;
                    default:
                        startColor = insideColor;
                        middleGradientColor = middleColor;
                        endColor = outsideColor;
                        middleGradientOffset = MIDDLE_STOP_OFFSET;
                        break;
                }

                // Angle 0 gives a left-to-right gradient across a vertical strip, and 90 gives a
                // top-to-bottom gradient across a horizontal strip.
                double startPointAngle;
                switch ( _dock )
                {
                    case Dock.Left:
                    case Dock.Right:
                        startPointAngle = 0.0;
                        break;
                    default:
                        startPointAngle = 90.0;
                        break;
                }

                GradientStopCollection stops = new GradientStopCollection();
                stops.Add( new GradientStop( startColor, 0 ) );
                stops.Add( new GradientStop( middleGradientColor, middleGradientOffset ) );
                stops.Add( new GradientStop( endColor, 1 ) );

                LinearGradientBrush brush = new LinearGradientBrush( stops, startPointAngle );
                dc.DrawRectangle( brush, null, middleRect.Value );
            }

            // Corner rectangles exist only for Top and Bottom; Left and Right draw just the middle
            // band.
            if ( leftRect != null )
            {
                RadialGradientBrush brush = this.CreateCornerBrush( insideColor, middleColor, outsideColor, true );
                dc.DrawRectangle( brush, null, leftRect.Value );
            }

            if ( rightRect != null )
            {
                RadialGradientBrush brush = this.CreateCornerBrush( insideColor, middleColor, outsideColor, false );
                dc.DrawRectangle( brush, null, rightRect.Value );
            }
        }

        /// <summary>
        /// The style edits run only once a native handle exists: the system-menu bit is removed
        /// from the style and a fixed set of extended-style bits is added. The message hook is then
        /// installed before the base call.
        /// </summary>
        protected override void OnSourceInitialized( EventArgs e )
        {
            HwndSource source = PresentationSource.FromVisual( this ) as HwndSource;
            IntPtr hwnd = source != null ? source.Handle : IntPtr.Zero;

            if ( hwnd != IntPtr.Zero )
            {
                IntPtr style = NativeWindowMethods.GetWindowLong( hwnd, NativeWindowMethods.GWL_STYLE );
                IntPtr exStyle = NativeWindowMethods.GetWindowLong( hwnd, NativeWindowMethods.GWL_EXSTYLE );

                style = NativeWindowMethods.RemoveBits( style, (int)NativeWindowMethods.WSType.WS_SYSMENU );
                exStyle = NativeWindowMethods.AddBits( exStyle, 0x0880 );

                NativeWindowMethods.SetWindowLong( hwnd, NativeWindowMethods.GWL_STYLE, style );
                NativeWindowMethods.SetWindowLong( hwnd, NativeWindowMethods.GWL_EXSTYLE, exStyle );
            }

            source.AddHook( this.HookProc );
            base.OnSourceInitialized( e );
        }

        internal Dock Dock
        {
            get { return _dock; }
        }

        /// <summary>
        /// True only for the owner's CanResize and CanResizeWithGrip modes; otherwise hit tests
        /// pass through and button presses are not forwarded.
        /// </summary>
        private bool CanResize
        {
            get
            {
                switch ( _owner.ResizeMode )
                {
                    case ResizeMode.CanResize:
                    case ResizeMode.CanResizeWithGrip:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Zero until the owner has an HwndSource; callers skip forwarding in that case.
        /// </summary>
        private IntPtr OwnerHwnd
        {
            get
            {
                HwndSource source = PresentationSource.FromVisual( _owner ) as HwndSource;

                if ( source == null )
                    return IntPtr.Zero;

                return source.Handle;
            }
        }

        /// <summary>
        /// Radial brush for a corner block of a Top or Bottom strip. Its center and origin sit at
        /// the block corner that touches the middle band on the dark side: bottom for Top, top for
        /// Bottom. It fades outward with the same three stops, so the shadow wraps around the ends.
        /// </summary>
        private RadialGradientBrush CreateCornerBrush( Color insideColor, Color middleColor, Color outsideColor, bool leftCorner )
        {
            RadialGradientBrush brush = new RadialGradientBrush();

            Point point;
            if ( _dock == Dock.Top )
                point = leftCorner ? new Point( 1, 1 ) : new Point( 0, 1 );
            else
                point = leftCorner ? new Point( 1, 0 ) : new Point( 0, 0 );

            brush.RadiusX = 1;
            brush.RadiusY = 1;
            brush.Center = point;
            brush.GradientOrigin = point;

            brush.GradientStops.Add( new GradientStop( insideColor, 0 ) );
            brush.GradientStops.Add( new GradientStop( middleColor, MIDDLE_STOP_OFFSET ) );
            brush.GradientStops.Add( new GradientStop( outsideColor, 1 ) );

            return brush;
        }

        #region HookProc

        private IntPtr HookProc( IntPtr hwnd, int message, IntPtr wParam, IntPtr lParam, ref bool handled )
        {
            switch ( message )
            {
                // Clicking the strip activates the owner instead, and MA_NOACTIVATE keeps this
                // window itself from ever becoming active.
                case NativeWindowMethods.WM_MOUSEACTIVATE:
                    {
                        handled = true;
                        _owner.Activate();
                        return new IntPtr( NativeWindowMethods.WM_MOUSEACTIVATE__MA_NOACTIVATE );
                    }

                // The press is resent unchanged to the owner. Its wParam carries the hit-test code
                // returned below and its lParam the screen point, so the owner starts its own
                // native resize from that edge or corner. When resizing is off, the message is
                // left unhandled.
                case NativeWindowMethods.WM_NCLBUTTONDOWN:
                    {
                        if ( this.CanResize )
                        {
                            handled = true;
                            IntPtr ownerHwnd = this.OwnerHwnd;

                            if ( ownerHwnd != IntPtr.Zero )
                                NativeWindowMethods.SendMessageApi( ownerHwnd, message, wParam, lParam );
                        }

                        break;
                    }

                case NativeWindowMethods.WM_NCHITTEST:
                    {
                        // When the owner cannot resize, the strip reports itself transparent to
                        // hit-testing.
                        if ( !this.CanResize )
                            return new IntPtr( -1 ); // HTTRANSPARENT

                        Point point = new Point(
                            NativeWindowMethods.GetXFromLParam( lParam ),
                            NativeWindowMethods.GetYFromLParam( lParam ) );

                        try
                        {
                            // PointFromScreen throws when the window is not connected to a
                            // presentation source; the message is then left to default handling.
                            point = this.PointFromScreen( point );
                        }
                        catch ( InvalidOperationException )
                        {
                            break;
                        }

                        int hitTest;

                        // Example for Left with height 100 and corner 8: y = 5 gives HTTOPLEFT, y
                        // = 95 gives HTBOTTOMLEFT and y = 50 gives HTLEFT. Top and Bottom do the
                        // same along X using Width.
                        switch ( _dock )
                        {
                            case Dock.Left:
                                if ( point.Y <= _cornerExtent )
                                    hitTest = NativeWindowMethods.HTTOPLEFT;
                                else if ( point.Y >= this.Height - _cornerExtent )
                                    hitTest = NativeWindowMethods.HTBOTTOMLEFT;
                                else
                                    hitTest = NativeWindowMethods.HTLEFT;
                                break;
                            case Dock.Right:
                                if ( point.Y <= _cornerExtent )
                                    hitTest = NativeWindowMethods.HTTOPRIGHT;
                                else if ( point.Y >= this.Height - _cornerExtent )
                                    hitTest = NativeWindowMethods.HTBOTTOMRIGHT;
                                else
                                    hitTest = NativeWindowMethods.HTRIGHT;
                                break;
                            case Dock.Top:
                                if ( point.X <= _cornerExtent )
                                    hitTest = NativeWindowMethods.HTTOPLEFT;
                                else if ( point.X >= this.Width - _cornerExtent )
                                    hitTest = NativeWindowMethods.HTTOPRIGHT;
                                else
                                    hitTest = NativeWindowMethods.HTTOP;
                                break;
                            default: // bottom
                                if ( point.X <= _cornerExtent )
                                    hitTest = NativeWindowMethods.HTBOTTOMLEFT;
                                else if ( point.X >= this.Width - _cornerExtent )
                                    hitTest = NativeWindowMethods.HTBOTTOMRIGHT;
                                else
                                    hitTest = NativeWindowMethods.HTBOTTOM;
                                break;
                        }

                        handled = true;
                        return new IntPtr( hitTest );
                    }
            }

            // Other messages return zero with handled unchanged, so default window processing
            // continues.
            return IntPtr.Zero;
        }

        #endregion // HookProc
    }
}

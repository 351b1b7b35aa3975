// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ExternalResizeWindow, the resize borders of the ribbon window). The Win32 calls and constants they use.
using System;
using System.Runtime.InteropServices;

namespace Infragistics.Windows.Helpers
{
    /// <summary>
    /// Win32 window calls: window styles, messages, hit-test codes.
    /// </summary>
    internal static class NativeWindowMethods
    {
        #region Const
        /// <summary>GetWindowLong index of the window style.</summary>
        internal const int GWL_STYLE = -16;

        /// <summary>GetWindowLong index of the extended window style.</summary>
        internal const int GWL_EXSTYLE = -20;

        /// <summary>A mouse button was pressed over an inactive window.</summary>
        internal const int WM_MOUSEACTIVATE = 0x0021;

        /// <summary>WM_MOUSEACTIVATE answer: do not activate the window, keep the mouse message.</summary>
        internal const int WM_MOUSEACTIVATE__MA_NOACTIVATE = 3;

        /// <summary>Which part of the window is at a point.</summary>
        internal const int WM_NCHITTEST = 0x0084;

        /// <summary>The left button was pressed on the non-client area.</summary>
        internal const int WM_NCLBUTTONDOWN = 0x00A1;

        /// <summary>Hit test: the left border.</summary>
        internal const int HTLEFT = 10;

        /// <summary>Hit test: the right border.</summary>
        internal const int HTRIGHT = 11;

        /// <summary>Hit test: the top border.</summary>
        internal const int HTTOP = 12;

        /// <summary>Hit test: the top-left corner.</summary>
        internal const int HTTOPLEFT = 13;

        /// <summary>Hit test: the top-right corner.</summary>
        internal const int HTTOPRIGHT = 14;

        /// <summary>Hit test: the bottom border.</summary>
        internal const int HTBOTTOM = 15;

        /// <summary>Hit test: the bottom-left corner.</summary>
        internal const int HTBOTTOMLEFT = 16;

        /// <summary>Hit test: the bottom-right corner.</summary>
        internal const int HTBOTTOMRIGHT = 17;
        #endregion

        /// <summary>
        /// Window style bits.
        /// </summary>
        internal enum WSType
        {
            /// <summary>The window has a window menu on its title bar.</summary>
            WS_SYSMENU = 0x00080000,
        }

        #region Method
        /// <summary>
        /// Reads a window long (style, extended style ...) of hwnd.
        /// </summary>
        internal static IntPtr GetWindowLong(IntPtr p_hwnd, int p_index)
        {
            return IntPtr.Size == 8 ? GetWindowLongPtr64(p_hwnd, p_index) : new IntPtr(GetWindowLong32(p_hwnd, p_index));
        }

        /// <summary>
        /// Writes a window long of hwnd; returns the previous value.
        /// </summary>
        internal static IntPtr SetWindowLong(IntPtr p_hwnd, int p_index, IntPtr p_value)
        {
            return IntPtr.Size == 8 ? SetWindowLongPtr64(p_hwnd, p_index, p_value) : new IntPtr(SetWindowLong32(p_hwnd, p_index, p_value.ToInt32()));
        }

        /// <summary>
        /// p_value with p_bits set.
        /// </summary>
        internal static IntPtr AddBits(IntPtr p_value, int p_bits)
        {
            return new IntPtr(p_value.ToInt64() | (uint)p_bits);
        }

        /// <summary>
        /// p_value with p_bits cleared.
        /// </summary>
        internal static IntPtr RemoveBits(IntPtr p_value, int p_bits)
        {
            return new IntPtr(p_value.ToInt64() & ~(long)(uint)p_bits);
        }

        /// <summary>
        /// Sends a message to a window and waits for its answer.
        /// </summary>
        internal static IntPtr SendMessageApi(IntPtr p_hwnd, int p_message, IntPtr p_wParam, IntPtr p_lParam)
        {
            return SendMessage(p_hwnd, p_message, p_wParam, p_lParam);
        }

        /// <summary>
        /// The x screen coordinate of a mouse message's lParam (signed low word).
        /// </summary>
        internal static int GetXFromLParam(IntPtr p_lParam)
        {
            return unchecked((short)(p_lParam.ToInt64() & 0xFFFF));
        }

        /// <summary>
        /// The y screen coordinate of a mouse message's lParam (signed high word).
        /// </summary>
        internal static int GetYFromLParam(IntPtr p_lParam)
        {
            return unchecked((short)((p_lParam.ToInt64() >> 16) & 0xFFFF));
        }
        #endregion

        #region Win32
        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern int GetWindowLong32(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        private static extern int SetWindowLong32(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        #endregion
    }
}

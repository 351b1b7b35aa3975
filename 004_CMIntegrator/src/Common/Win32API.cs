using System;
using System.Runtime.InteropServices;

namespace CMIntegrator.Common
{
    /// <summary>
    /// Win32 API(user32.dll)
    /// </summary>
    public static class Win32API
    {
        #region 定数
        /// <summary>
        /// メッセージをキューから取り除く(PeekMessage)
        /// </summary>
        public const uint PM_REMOVE = 0x0001;

        /// <summary>
        /// マウスメッセージの先頭
        /// </summary>
        public const uint WM_MOUSEFIRST = 0x0200;

        /// <summary>
        /// マウスメッセージの末尾
        /// </summary>
        public const uint WM_MOUSELAST = 0x020E;
        #endregion

        #region 構造体
        /// <summary>
        /// 座標
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        /// <summary>
        /// ウィンドウメッセージ
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MSG
        {
            public IntPtr hwnd;
            public uint message;
            public IntPtr wParam;
            public IntPtr lParam;
            public uint time;
            public POINT pt;
        }
        #endregion

        #region user32.dll
        /// <summary>
        /// ウィンドウの情報(拡張スタイル等)を取得する
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// ウィンドウの情報(拡張スタイル等)を設定する
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// ウィンドウにメッセージを送る
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// ウィンドウの位置・サイズ・Zオーダーを変更する
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        /// <summary>
        /// メッセージキューからメッセージを取り出す
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool PeekMessage(out MSG lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg);
        #endregion

        #region メソッド
        /// <summary>
        /// ウィンドウに溜まったマウスメッセージを捨てる(メッセージボックスを閉じた後のクリックを無効にする)
        /// </summary>
        /// <param name="p_hWnd">ウィンドウのハンドル</param>
        public static void ClearMouseMessageBuffer(IntPtr p_hWnd)
        {
            MSG msg;
            while (PeekMessage(out msg, p_hWnd, WM_MOUSEFIRST, WM_MOUSELAST, PM_REMOVE))
            {
            }
        }
        #endregion
    }
}

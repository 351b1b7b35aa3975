using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Interactivity;
using CMIntegrator.Common;

namespace CMTimeChart.Common {
    /// <summary>
    /// アイコンを非表示にするビヘイビア
    /// </summary>
    /// <remarks>
    /// 現在使用しているのはモデルレスダイアログのビヘイビアとして使用しています
    /// 所有権を失ってタスクバーから削除された時にWindowStyle="SingleBorderWindow"指定の場合は
    /// アイコンが出現するのでそれを消す制御をしている
    /// WindowStyle="ToolWindow" では発生しないが予防として入れている
    /// </remarks>
    public class HideDialogIconBehavior : Behavior<Window> {
        #region [Protected Method] (OnAttached)
        /// <summary>
        /// オーバーライド：OnAttached
        /// </summary>
        protected override void OnAttached() {
            base.OnAttached();

            // ウィンドウのSourceが初期化されたとき
            AssociatedObject.SourceInitialized += HideDialogIcon;
            AssociatedObject.Closed += AssociatedObject_Closed;
        }// end - protected override void OnAttached() : オーバーライド：OnAttached
        #endregion

        #region [Protected Method] (OnDetaching)
        protected override void OnDetaching() {
            // Removing a handler that is no longer attached does nothing, so running this on close
            // and again at detach is harmless.
            AssociatedObject.SourceInitialized -= HideDialogIcon;
            AssociatedObject.Closed -= AssociatedObject_Closed;
            base.OnDetaching();
        }// end - protected override void OnDetaching() : オーバーライド：OnDetaching
        #endregion

        #region [Protected Method] (HideDialogIcon)
        /// <summary>
        /// イベント：ウィンドウが初期化された時
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        protected void HideDialogIcon(object sender, EventArgs e) {
            // Win32APIメッセージ用ハンドル
            int GWL_EXSTYLE = -20; 
            // ORing this bit onto the style read above keeps every other extended style bit set.
            int WS_EX_DLGMODALFRAME = 0x01;
            uint WM_SETICON = 0x0080;
            uint ICON_BIG = 1;
            uint ICON_SMALL = 0;

            // Windowのハンドル(一意ID)を取得
            var hwnddlg = new WindowInteropHelper(AssociatedObject).Handle;
            // 現在のスタイルを取得
            int GWL = Win32API.GetWindowLong(hwnddlg, GWL_EXSTYLE);
            // ウィンドウスタイルを変更
            Win32API.SetWindowLong(hwnddlg, GWL_EXSTYLE, GWL | WS_EX_DLGMODALFRAME);
            // ウィンドウにメッセージを送る（アイコンを消す）
            Win32API.SendMessage(hwnddlg, WM_SETICON, (IntPtr)ICON_SMALL, IntPtr.Zero);
            // Both the small and the big icon are cleared, since either one can still be drawn.
            Win32API.SendMessage(hwnddlg, WM_SETICON, (IntPtr)ICON_BIG, IntPtr.Zero);
            // SetWindowPosを有効にする
            uint SWP_NOSIZE = 0x0001;
            uint SWP_NOMOVE = 0x0002;
            uint SWP_NOZORDER = 0x0004;
            uint SWP_FRAMECHANGED = 0x0020;
            uint SWP_ALL_FLAG = (SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
            // FRAMECHANGED makes the new extended style take effect, and the other three flags
            // keep position, size and Z order, so the zero arguments are ignored; the combined
            // value is 0x27.
            Win32API.SetWindowPos(hwnddlg, IntPtr.Zero, 0, 0, 0, 0, SWP_ALL_FLAG);
            // ウィンドウをタスクバーには表示しない
            (sender as Window).ShowInTaskbar = false;
        }// end - protected void HideDialogIcon(object sender, EventArgs e) : イベント：ウィンドウが初期化された時
        #endregion

        #region [Private Method] (AssociatedObject_Closed)
        private void AssociatedObject_Closed(object sender, EventArgs e) {
            // Unhooks both handlers once the window has closed.
            OnDetaching();
        }// end - private void AssociatedObject_Closed(object sender, EventArgs e) : 
        #endregion


    }// end - public class HideDialogIconBehavior : Behavior<Window> : アイコンを非表示にするビヘイビア
}

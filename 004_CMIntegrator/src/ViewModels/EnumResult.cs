namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// ウィザードダイアログの処理結果(<see cref="IWizardDialog.Result"/>の値)
    /// </summary>
    public static class EnumResult
    {
        #region 定数定義

        /// <summary>
        /// 進む(OKボタンで閉じられた)
        /// </summary>
        public const int Forward = 0;

        /// <summary>
        /// 戻る(Backボタンで閉じられた)
        /// </summary>
        public const int Back = 3;

        #endregion
    }
}

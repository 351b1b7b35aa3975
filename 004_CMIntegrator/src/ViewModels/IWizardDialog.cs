namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// ウィザードダイアログビューモデルの
    /// 共通インターフェース。
    /// </summary>
    public interface IWizardDialog
    {
        /// <summary>
        /// 判定結果を取得する。
        /// </summary>
        /// <value>判定結果。</value>
        int Result
        {
            // Read-only here; implementers decide how and when the result is set.
            get;
        }
    }
}

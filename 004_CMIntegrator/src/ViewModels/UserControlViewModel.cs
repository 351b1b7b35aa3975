namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// 編集ペイン(ユーザーコントロール)のビューモデルの基底クラス
    /// (軸パラメータ、位置決め、速度制御、トルク制御の各設定ビュー)
    /// </summary>
    public abstract class UserControlViewModel : AxisViewModelBase
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected UserControlViewModel()
        {
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 各ビューの初期化を行う。
        /// (各ビューモデルで実装する)
        /// </summary>
        public abstract override void Initialize();

        #endregion
    }
}

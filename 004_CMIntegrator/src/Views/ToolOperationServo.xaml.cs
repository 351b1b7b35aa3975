using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// ToolOperationServo.xaml の相互作用ロジック
    /// </summary>
    public partial class ToolOperationServo : ToolOperationPageBase
    {
        #region コンストラクタ
        public ToolOperationServo()
        {
            InitializeComponent();

            InitializePage<ToolOperationServoViewModel>(this.xamGrid,
                x => x.ReadWindowStatusToolOperationServo, x => x.WriteWindowStatusToolOperationServo,
                x => x.RelationViewModel, (x, item) => x.ActiveItem = item);
        }
        #endregion
    }
}

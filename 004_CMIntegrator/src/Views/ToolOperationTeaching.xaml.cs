using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// ToolOperationTeaching.xaml の相互作用ロジック
    /// </summary>
    public partial class ToolOperationTeaching : ToolOperationPageBase
    {
        #region コンストラクタ
        public ToolOperationTeaching()
        {
            InitializeComponent();

            InitializePage<ToolOperationTeachingViewModel>(this.xamGrid,
                x => x.ReadWindowStatusToolOperationTearching, x => x.WriteWindowStatusToolOperationTearching,
                x => x.RelationViewModel, (x, item) => x.ActiveItem = item, x => x.eventClosing);
            InitializeJOGButtons<ToolOperationTeachingViewModel>((x, leave) => x.IsLeave = leave,
                x => x.OnDownJOGPlusMinusButton, x => x.OnUpJOGPlusMinusButton);
        }
        #endregion
    }
}

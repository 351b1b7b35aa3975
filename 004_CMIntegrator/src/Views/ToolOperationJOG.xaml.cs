using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// ToolOperationJOG.xaml の相互作用ロジック
    /// </summary>
    public partial class ToolOperationJOG : ToolOperationPageBase
    {
        #region コンストラクタ
        public ToolOperationJOG()
        {
            InitializeComponent();

            InitializePage<ToolOperationJOGViewModel>(this.xamGrid,
                x => x.ReadWindowStatusToolOperationJogOperation, x => x.WriteWindowStatusToolOperationJogOperation,
                x => x.RelationViewModel, (x, item) => x.ActiveItem = item, x => x.eventClosing);
            InitializeJOGButtons<ToolOperationJOGViewModel>((x, leave) => x.IsLeave = leave,
                x => x.OnDownJOGPlusMinusButton, x => x.OnUpJOGPlusMinusButton);
        }
        #endregion
    }
}

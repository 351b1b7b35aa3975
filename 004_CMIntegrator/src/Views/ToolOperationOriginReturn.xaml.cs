using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// ToolOperationOriginReturn.xaml の相互作用ロジック
    /// </summary>
    public partial class ToolOperationOriginReturn : ToolOperationPageBase
    {
        #region コンストラクタ
        public ToolOperationOriginReturn()
        {
            InitializeComponent();

            InitializePage<ToolOperationOriginReturnViewModel>(this.xamGrid,
                x => x.ReadWindowStatusToolOperationOriginReturn, x => x.WriteWindowStatusToolOperationOriginReturn,
                x => x.RelationViewModel, (x, item) => x.ActiveItem = item, x => x.eventClosing);
        }
        #endregion
    }
}

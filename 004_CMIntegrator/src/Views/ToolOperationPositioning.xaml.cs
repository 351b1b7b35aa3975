using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// ToolOperationPositioning.xaml の相互作用ロジック
    /// </summary>
    public partial class ToolOperationPositioning : ToolOperationPageBase
    {
        #region コンストラクタ
        public ToolOperationPositioning()
        {
            InitializeComponent();

            InitializePage<ToolOperationPositioningViewModel>(this.xamGrid,
                x => x.ReadWindowStatusToolOperationPositioning, x => x.WriteWindowStatusToolOperationPositioning,
                x => x.RelationViewModel, (x, item) => x.ActiveItem = item, x => x.eventClosing);
        }
        #endregion
    }
}

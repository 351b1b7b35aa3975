/*
 * Code-behind for the cam pattern cam add window, which only loads its XAML-defined content.
 */
using System.Windows;

namespace CMIntegrator.Views
{
    /// <summary>
    /// CamPatternCamAddView.xaml の相互作用ロジック
    /// </summary>
    public partial class CamPatternCamAddView : Window
    {
        public CamPatternCamAddView()
        {
            InitializeComponent();
        }
    }

}

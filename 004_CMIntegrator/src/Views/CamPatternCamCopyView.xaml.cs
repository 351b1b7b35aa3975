/*
 * Code-behind for the cam pattern cam copy window, which only loads its XAML-defined content.
 */
using System.Windows;

namespace CMIntegrator.Views
{
    /// <summary>
    /// CamPatternCamCopyView.xaml の相互作用ロジック
    /// </summary>
    public partial class CamPatternCamCopyView : Window
    {
        public CamPatternCamCopyView()
        {
            InitializeComponent();
        }
    }

}

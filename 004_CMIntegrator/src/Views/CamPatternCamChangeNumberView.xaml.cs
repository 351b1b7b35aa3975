/*
 * Code-behind for the cam pattern cam number-change window; its constructor only loads the
 * XAML-defined content.
 */
using System.Windows;

namespace CMIntegrator.Views
{
    /// <summary>
    /// CamPatternCamChangeNumberView.xaml の相互作用ロジック
    /// </summary>
    public partial class CamPatternCamChangeNumberView : Window
    {
        public CamPatternCamChangeNumberView()
        {
            InitializeComponent();
        }
    }

}

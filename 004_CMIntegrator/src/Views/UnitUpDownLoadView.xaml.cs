/*
 * Window whose code only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// UnitUpDownLoadView.xaml の相互作用ロジック
    /// </summary>
    public partial class UnitUpDownLoadView : Window
    {
        public UnitUpDownLoadView()
        {
            this.InitializeComponent();
        }
    }
}

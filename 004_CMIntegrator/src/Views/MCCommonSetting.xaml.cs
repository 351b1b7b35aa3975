/*
 * Code-behind for the common setting grid view. After loading its XAML, it passes the document's
 * guidance data and guidance id type to the grid when App.Doc exists. Its handler refreshes the
 * grid when the axis selection changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CMIntegrator.Common;
using CMIntegrator.ViewModels;
using CMIntegrator.Models;

namespace CMIntegrator.Views
{
    /// <summary>
    /// McCommonSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class McCommonSettingView : UserControl
    {
        public McCommonSettingView()
        {
            InitializeComponent();

            var viewmodel = (McCommonSettingViewModel)this.DataContext;

            if (App.Doc != null)
            {
                this.xamGrid.Guidance = App.Doc.Guidance;
                this.xamGrid.GuidanceIdType = typeof(GuidanceId.McCommonSetting);
            }
        }

        /// <summary>
        /// 画面表示グリッッド表示回転設定 
        /// </summary>
        private void viewmodel_AxisSelectChange(object sender, EventArgs e)
        {
            this.xamGrid.UpdateGrid();
        }
    }
}

/*
 * About window whose hyperlink opens the License folder under the install location, or shows a
 * warning when that folder does not exist.
 */
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using CMIntegrator.Properties;

namespace CMIntegrator.Views
{
    /// <summary>
    /// VersionInfoWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class VersionInfoWindow : Window
    {
        public VersionInfoWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Licenseの格納先のファイルブラウザを表示する処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            const string fileFolder = "License";
            var exeLocation = App.InstallLocation;
            // The folder is found relative to App.InstallLocation, not the current working
            // directory.
            string path = Path.Combine(exeLocation, fileFolder);

            if (!System.IO.Directory.Exists(path))
            {
                // The warning text comes from the resource table, and the caption is a fixed
                // title.
                MessageBox.Show(CMIntegrator.Properties.Resources.DM0000_04_00150, "Control Motion Integrator",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The directory path is handed to Process.Start so the folder opens in a file browser.
            Process.Start(path);
        }
    }
}

/*
 * Backs a CSV export dialog that picks an export folder, derives the names of several CSV files
 * from one base name, and runs the export. The export path starts from the given default or from
 * the desktop, and the folder browser command can change it. Every derived file name is computed
 * on read from the base name, so the base name setter raises change notices for all of them. On OK
 * the inputs are checked in turn, the document data is committed and exported, and only a
 * successful export saves the path and closes the dialog.
 */
using System;
using System.IO;
using CMIntegrator.Common;
using CMIntegrator.Properties;
using Livet.Commands;
using System.Windows;
using System.Windows.Forms;

using Resources = CMIntegrator.Properties.Resources;
using MessageBox = System.Windows.MessageBox;

namespace CMIntegrator.ViewModels
{
    public class ExportCsvViewModel : ViewModelBase
    {
        /// <summary>
        /// Fixed table number text placed in the positioning file name, so base name Line1 gives
        /// Line1T***.CSV.
        /// </summary>
        private const string POSITIONING_TABLENUMBER = "***";

        public ExportCsvViewModel() : this(string.Empty)
        {
        }

        string textExportPath       = string.Empty;
        string textBaseFileName = string.Empty;

        public ExportCsvViewModel(string defaultExportPath)
        {
            // コマンドの初期化
            SelectPathCommamnd = new ViewModelCommand(ExecuteSelectExportPath, CanExecuteSelectExportPath);
            
            // A null default, or one that names no existing folder, falls back to the current
            // user's desktop folder.
            if (defaultExportPath == null || !Directory.Exists(defaultExportPath))
            {
                TextExportPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            }
            else
            {
                TextExportPath = defaultExportPath;
            }
        }

        public string TextExportPath
        {
            get
            {
                return textExportPath;
            }
            set
            {
                if (textExportPath == value)
                    return;
                textExportPath = value;
                RaisePropertyChanged("TextExportPath");
            }
        }

        public string TextBaseFileName
        {
            get
            {
                return textBaseFileName;
            }
            set
            {
                // String comparison here is by value, so retyping the same name sends no notices.
                if (textBaseFileName == value)
                    return;
                textBaseFileName = value;
                RaisePropertyChanged("TextBaseFileName");
                // The seven names notified below have no fields of their own. Their getters
                // rebuild them from the base name, so the view only refreshes them when it is told
                // to here.
                RaisePropertyChanged("TextAxisParameterFileName");
                RaisePropertyChanged("TextSynchronismParameterFileName");
                RaisePropertyChanged("TextCamPatternFileName");
                RaisePropertyChanged("TextPositioningFileName");
                RaisePropertyChanged("TextMcCommonSettingFileName");
                RaisePropertyChanged("TextEtherCATSettingFileName");
                RaisePropertyChanged("TextTorqueLimitSettingFileName");
            }
        }

        public string TextAxisParameterFileName
        {
            get
            {
                // A null, empty or blank base name yields an empty file name instead of a bare
                // suffix. Otherwise surrounding spaces are trimmed, so " Line1 " gives Line1P.CSV.
                if (string.IsNullOrWhiteSpace(textBaseFileName))
                {
                    return string.Empty;
                }

                return textBaseFileName.Trim() + "P.CSV";
            }
            // The setter ignores its value, so this name can only change through TextBaseFileName.
            set
            {

            }
        }

        public string TextSynchronismParameterFileName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(textBaseFileName))
                {
                    return string.Empty;
                }

                return textBaseFileName.Trim() + "S.CSV";
            }
            set
            {

            }
        }

        public string TextCamPatternFileName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(textBaseFileName))
                {
                    return string.Empty;
                }

                return textBaseFileName.Trim() + "C.CSV";
            }
            set
            {

            }
        }

        public string TextPositioningFileName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(textBaseFileName))
                {
                    return string.Empty;
                }

                return textBaseFileName.Trim() + "T" + POSITIONING_TABLENUMBER + ".CSV";
            }
            set
            {

            }
        }

        public string TextMcCommonSettingFileName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(textBaseFileName))
                {
                    return string.Empty;
                }

                return textBaseFileName.Trim() + "M.CSV";
            }
            set
            {

            }
        }

        public string TextEtherCATSettingFileName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(textBaseFileName))
                {
                    return string.Empty;
                }

                return textBaseFileName.Trim() + "E.CSV";
            }
            set
            {

            }
        }

        public string TextTorqueLimitSettingFileName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(textBaseFileName))
                {
                    return string.Empty;
                }

                return textBaseFileName.Trim() + "X.CSV";
            }
            set
            {

            }
        }

        public ViewModelCommand SelectPathCommamnd { get; set; }

        protected override void ExecuteOK()
        {
            if (string.IsNullOrWhiteSpace(TextExportPath))
            {
                MessageBox.Show(Resources.DM1001_02_00350, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (!Directory.Exists(TextExportPath))
            {
                MessageBox.Show(Resources.DM1001_02_00360, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Empty is checked before whitespace-only so that the two cases show different
            // messages. A name made only of spaces passes this check and is caught by the next
            // one.
            if (string.IsNullOrEmpty(TextBaseFileName))
            {
                MessageBox.Show(Resources.DM1001_02_00340, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (string.IsNullOrWhiteSpace(TextBaseFileName))
            {
                MessageBox.Show(Resources.DM1001_02_00310, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // The trimmed name is written back, which refreshes all derived names and gives the
            // export the same base name that the dialog shows.
            TextBaseFileName = TextBaseFileName.Trim();

            // Data is committed before the export reads App.Doc.
            App.Doc.CommitAllData();
            // If the export reports failure, the dialog stays open and the folder is not saved.
            if (CsvFileData.exportCsv(App.Doc, TextExportPath, TextBaseFileName))
            {
                // エクスポート先をレジストリへ保存
                RegistryManager rmg = new RegistryManager();
                rmg.WriteCsvExportPath(TextExportPath);

                ExecuteExit();
            }
        }

        private void ExecuteSelectExportPath()
        {
            // The browser opens at the current export path and offers no new-folder button.
            // Cancelling it leaves the path unchanged.
            var fb = new System.Windows.Forms.FolderBrowserDialog();
            fb.RootFolder = Environment.SpecialFolder.Desktop;
            fb.SelectedPath = TextExportPath;
            fb.ShowNewFolderButton = false;

            if (fb.ShowDialog() == DialogResult.OK)
            {
                TextExportPath = fb.SelectedPath;
            }
        }

        private bool CanExecuteSelectExportPath()
        {
            return true;
        }
    }
}

using System;
using System.Globalization;
using System.Windows;
using CMIntegrator.Common;
using CMIntegrator.Views;

namespace CMIntegrator
{
    /// <summary>
    /// アプリケーション：起動
    /// CMIntegrator.exe [プロジェクトファイル] [/k:機種コード(16進, 例 616)]
    /// </summary>
    public partial class App
    {
        #region 定数定義

        /// <summary>
        /// コマンドライン引数：機種コード指定の接頭辞
        /// </summary>
        private const string COMMANDLINE_KISYU_PREFIX = "/k:";

        /// <summary>
        /// スプラッシュ画面の画像(リソース)
        /// </summary>
        private const string SPLASH_IMAGE = "Images/Splash.png";

        #endregion

        #region 起動

        /// <summary>
        /// 起動：スプラッシュ表示、コマンドライン・レジストリの読込み、ドキュメントとメインフレームの生成
        /// (メインフレームの表示後に MainFrameViewModel.Initialize がスプラッシュを閉じ、スタートアップダイアログを表示する)
        /// </summary>
        /// <param name="e">起動引数</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // スプラッシュ画面
            Splash = new SplashScreen(SPLASH_IMAGE);
            Splash.Show(false);

            // コマンドライン
            ReadCommandLine(e.Args);

            // 表示言語(レジストリ：言語コード、または言語名)
            RegistryManager registry = new RegistryManager();
            string language;
            short languageCode;
            registry.ReadLanguage(out language);
            if (short.TryParse(language, out languageCode))
            {
                CommonFunc.InitialLanguageName(languageCode);
            }
            else if (!string.IsNullOrEmpty(language))
            {
                Reg_Language = language;
            }
            CommonFunc.SetLanguage(Reg_Language);
            CommonFunc.SetInfragisticsResourceLanguage();
            IsEnableFirmwareInitializeMenu = registry.ReadIsEnableInitializeFirmMenu();

            // 作業フォルダ
            string workFolder = string.Empty;
            CommonFunc.createWorkFolder(ref workFolder);

            // 機種(コマンドラインで指定された機種に固定する)
            CommonFunc.InitialKisyuInfo(KISYU_CD_COMMANDLINE != 0 ? KISYU_CD_COMMANDLINE : CommonConst.TKISYU_CD.AFP7MC16EC);
            KISYU_CHANGEABLE = (KISYU_CD_COMMANDLINE == 0);

            // ドキュメントとEtherCAT設定
            Doc = new Document();
            Doc.SettingEtherCatDialog = new EcViewModel.MainDialogViewModel();
            Doc.SettingEtherCatDialogView = new EcView.MainDialog(Doc.SettingEtherCatDialog);

            // メインフレーム
            MainFrame mainFrame = new MainFrame();
            this.MainWindow = mainFrame;
            mainFrame.Show();
        }

        /// <summary>
        /// コマンドラインを読む：/k:機種コード(16進) 以外の引数はプロジェクトファイルのパス
        /// </summary>
        /// <param name="p_args">コマンドライン引数</param>
        private static void ReadCommandLine(string[] p_args)
        {
            foreach (string arg in p_args)
            {
                if (arg.StartsWith(COMMANDLINE_KISYU_PREFIX, StringComparison.OrdinalIgnoreCase))
                {
                    short kisyuCd;
                    if (short.TryParse(arg.Substring(COMMANDLINE_KISYU_PREFIX.Length), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out kisyuCd)
                        && CommonFunc.IsValidModelCode(kisyuCd))
                    {
                        KISYU_CD_COMMANDLINE = kisyuCd;
                    }
                }
                else
                {
                    ProjectFilePath = arg;
                }
            }
        }

        #endregion
    }
}

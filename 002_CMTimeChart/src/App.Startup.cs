using System;
using System.Globalization;
using System.Windows;
using CMIntegrator.Common;
using CMTimeChart.ViewModels;
using CMTimeChart.Views;

namespace CMTimeChart
{
    /// <summary>
    /// アプリケーション：起動
    /// CMTimeChart.exe スロット番号 ツール操作監視時間 EtherCAT通信周期(μs)  (CMIntegrator が起動する)
    /// </summary>
    public partial class App
    {
        #region 定数定義

        /// <summary>
        /// コマンドライン引数の位置：スロット番号
        /// </summary>
        private const int ARG_SLOT_NO = 0;

        /// <summary>
        /// コマンドライン引数の位置：ツール操作監視時間(MC共通設定)
        /// </summary>
        private const int ARG_TOOLOPERATION_MONITOR_TIME = 1;

        /// <summary>
        /// コマンドライン引数の位置：EtherCAT通信周期(μs)
        /// </summary>
        private const int ARG_COMMUNICATION_CYCLE = 2;

        #endregion

        #region 起動

        /// <summary>
        /// 起動：言語、CMIntegrator の通信が読む状態とコマンドラインの読込み、ドキュメントとメインフレームの生成
        /// </summary>
        /// <param name="e">起動引数</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // 表示言語(CMIntegrator と同じレジストリ：言語コード、または言語名)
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
                CMIntegrator.App.Reg_Language = language;
            }
            Reg_Language = CMIntegrator.App.Reg_Language;
            CommonFunc.SetLanguage(Reg_Language);
            CommonFunc.SetInfragisticsResourceLanguage();
            IsEnableFirmwareInitializeMenu = registry.ReadIsEnableInitializeFirmMenu();

            // 作業フォルダ(レイアウトファイル、通信の一時ファイル)
            string workFolder = string.Empty;
            CommonFunc.createWorkFolder(ref workFolder);

            // CMIntegrator の通信(MewtocolManager)が読む状態：スロット番号、ツール操作監視時間、通信周期
            CMIntegrator.App.Doc = new CMIntegrator.Common.Document();
            ReadCommandLine(e.Args);

            // ドキュメント
            Doc = new Common.Document();

            // メインフレーム(ペインのビューモデルはペインと共に作られる)
            MainFrame mainFrame = new MainFrame();
            MainFrameViewModel viewModel = new MainFrameViewModel();
            mainFrame.DataContext = viewModel;
            viewModel.Initialize();
            this.MainWindow = mainFrame;
            mainFrame.Show();
        }

        /// <summary>
        /// コマンドラインを読む：スロット番号、ツール操作監視時間、EtherCAT通信周期(μs)
        /// (読めない引数、無い引数は既定値のまま)
        /// </summary>
        /// <param name="p_args">コマンドライン引数</param>
        private static void ReadCommandLine(string[] p_args)
        {
            CMIntegrator.App.SLOT_NO = ReadArgument(p_args, ARG_SLOT_NO, SLOT_NO);
            CMIntegrator.App.Doc.McCommon.TooloperationMonitorTime =
                ReadArgument(p_args, ARG_TOOLOPERATION_MONITOR_TIME, CMIntegrator.App.Doc.McCommon.TooloperationMonitorTime);
            CMIntegrator.App.Doc.McCommon.EtherCatCommcycle =
                ReadArgument(p_args, ARG_COMMUNICATION_CYCLE, CMIntegrator.App.Doc.McCommon.EtherCatCommcycle);

            SLOT_NO = ReadArgument(p_args, ARG_SLOT_NO, SLOT_NO);
            CommunicationCycle = ReadArgument(p_args, ARG_COMMUNICATION_CYCLE, CommunicationCycle);
        }

        /// <summary>
        /// コマンドライン引数を、格納先の型(数値、または値で指定する列挙型)で読む
        /// </summary>
        /// <typeparam name="T">格納先の型</typeparam>
        /// <param name="p_args">コマンドライン引数</param>
        /// <param name="p_index">引数の位置</param>
        /// <param name="p_default">引数が無い、または読めない時の値</param>
        /// <returns>引数の値</returns>
        private static T ReadArgument<T>(string[] p_args, int p_index, T p_default)
        {
            if (p_args.Length <= p_index)
            {
                return p_default;
            }

            try
            {
                Type type = typeof(T);
                object value = type.IsEnum
                    ? Enum.Parse(type, p_args[p_index])
                    : Convert.ChangeType(p_args[p_index], type, CultureInfo.InvariantCulture);
                // 列挙型に無い値は範囲外
                return (!type.IsEnum || Enum.IsDefined(type, value)) ? (T)value : p_default;
            }
            catch (Exception)
            {
                // 数値でない、範囲外
                return p_default;
            }
        }

        #endregion
    }
}

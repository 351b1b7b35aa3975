using CMTimeChart.Common;

namespace CMTimeChart
{
    /// <summary>
    /// アプリケーション：起動時に設定され、各画面が参照する状態
    /// </summary>
    /// <remarks>
    /// 起動(CMTimeChart.exe &lt;スロット番号&gt; &lt;ツール操作監視時間&gt; &lt;EtherCAT通信周期&gt;)は
    /// ドキュメントを作る前に CommunicationCycle と SLOT_NO を設定する(トリガ条件の通信周期になる)。
    ///
    /// CMTimeChart が使う CMIntegrator のクラスは CMIntegrator 自身の状態を読むので、起動時に次も設定する：
    /// <list type="bullet">
    /// <item>CMIntegrator.App.SLOT_NO = スロット番号：MewtocolManager のメモリ読書き(MewCommMemReadOnly/WriteOnly)、ツール通信</item>
    /// <item>CMIntegrator.App.KYOKU_BAN：MewtocolManager の通信先局番。既定の0(自局)のまま</item>
    /// <item>CMIntegrator.App.Reg_Language = Reg_Language：MewtocolManager のメッセージ言語(SetMewtocolLanguage、SendToolCommFile)</item>
    /// <item>CMIntegrator.App.Doc(CMIntegrator.Common.Document)：MewtocolManager.MewCommMemReadOnly は App.Doc が null の間ユニットを読まずに0を返す。
    /// その McCommon.TooloperationMonitorTime = ツール操作監視時間(SendToolCommFile/ReceiveToolCommFile/ExecuteToolCommCommand の
    /// タイムアウト：トリガ条件のダウンロード、ロギングデータのアップロード)、StatusBarInfo(オンライン状態の表示)</item>
    /// <item>CommonFunc.getWorkFolderPathForTmpFiles*(CMIntegrator.App.UsersTmpDataFolder*)：ダウンロード・アップロードの作業フォルダ(設定不要、既定値を使う)</item>
    /// </list>
    /// </remarks>
    public partial class App : System.Windows.Application
    {
        #region 変数

        /// <summary>
        /// ドキュメント
        /// </summary>
        public static Document Doc;

        /// <summary>
        /// アイコン(CMIntegrator のアイコン管理：/CMIntegrator;component/icon/*.png)
        /// </summary>
        public static CMIntegrator.Common.IconManager Icons = new CMIntegrator.Common.IconManager();

        #endregion

        #region プロパティ

        /// <summary>
        /// EtherCAT通信周期(int にキャストするとμs)。起動引数の3番目
        /// </summary>
        public static CommonConst.Commcycle CommunicationCycle = CommonConst.Commcycle.cycle1000;

        /// <summary>
        /// 通信対象のスロット番号(1～)。起動引数の1番目
        /// </summary>
        public static uint SLOT_NO = 1;

        /// <summary>
        /// プロジェクトファイル(*.cmt)のパス
        /// </summary>
        public static string ProjectFilePath = string.Empty;

        /// <summary>
        /// 表示言語(English, Japanese ...)
        /// </summary>
        public static string Reg_Language = "English";

        /// <summary>
        /// ファイルメニューに「ロギングデータのCSV出力」(技術者向け)を表示するか
        /// </summary>
        public static bool IsEnableFirmwareInitializeMenu;

        #endregion
    }
}

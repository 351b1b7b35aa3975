using System;
using System.IO;
using System.Windows;
using CMIntegrator.Common;

namespace CMIntegrator
{
    /// <summary>
    /// アプリケーション：起動時に設定され、各画面が参照する状態
    /// </summary>
    public partial class App
    {
        #region 変数

        /// <summary>
        /// スプラッシュ画面(メインフレーム初期化完了で閉じる)
        /// </summary>
        public static SplashScreen Splash;

        /// <summary>
        /// アイコン
        /// </summary>
        public static IconManager Icons = new IconManager();

        #endregion

        #region プロパティ

        /// <summary>
        /// 通信対象のスロット番号(1～、0:未選択。初回の接続でスロット選択画面を表示する)
        /// </summary>
        public static uint SLOT_NO = 0;

        /// <summary>
        /// スロットの機種コード
        /// </summary>
        public static short SLOT_KISYU_CD;

        /// <summary>
        /// 局番(0:自局)
        /// </summary>
        public static int KYOKU_BAN;

        /// <summary>
        /// ファームウェアバージョン
        /// </summary>
        public static ushort FIRM_VERSION;

        /// <summary>
        /// ファームウェアバージョン(CMI)
        /// </summary>
        public static ushort FIRM_VERSION_CMI;

        /// <summary>
        /// 表示言語(English, Japanese ...)
        /// </summary>
        public static string Reg_Language = "English";

        /// <summary>
        /// EtherCAT設定画面の言語ID(0x409:English ...)
        /// </summary>
        public static int EtherCatLanguage = 0x409;

        /// <summary>
        /// プロジェクトファイルのパス
        /// </summary>
        public static string ProjectFilePath = string.Empty;

        /// <summary>
        /// コマンドラインで指定された機種コード(0:指定なし)
        /// </summary>
        public static short KISYU_CD_COMMANDLINE;

        /// <summary>
        /// 軸使用設定で選択した機種コード
        /// </summary>
        public static short KISYU_CD_EDIT_USESETTING;

        /// <summary>
        /// 機種を変更できるか
        /// </summary>
        public static bool KISYU_CHANGEABLE = true;

        /// <summary>
        /// 最大仮想軸数
        /// </summary>
        public static int MAX_VIRTUAL_AXIS;

        /// <summary>
        /// 最大補間グループ数
        /// </summary>
        public static int MAX_SUPPLEMENT_GROUP;

        /// <summary>
        /// 最大補間グループ数(編集中)
        /// </summary>
        public static int MAX_SUPPLEMENT_GROUP_EDIT;

        /// <summary>
        /// 補間グループの最大軸数
        /// </summary>
        public static int MAX_SUPPLEMENT_AXIS;

        /// <summary>
        /// プロジェクト新規作成中か
        /// </summary>
        public static bool IsCreating;

        /// <summary>
        /// EtherCAT設定画面を評価版として使用済みか
        /// </summary>
        public static bool IsEtherCatSettingUsed;

        /// <summary>
        /// FROM書込み回数リセットの確認を行うか
        /// </summary>
        public static bool IsEnableFirmwareInitializeMenu;

        /// <summary>
        /// インストール先(実行ファイルのフォルダ)
        /// </summary>
        public static string InstallLocation
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// 一時ファイルのフォルダ
        /// </summary>
        public static string UsersTmpDataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CMIntegrator", "Tmp"); }
        }

        /// <summary>
        /// 一時ファイル(アップロード)のフォルダ
        /// </summary>
        public static string UsersTmpDataFolderForUpload
        {
            get { return Path.Combine(UsersTmpDataFolder, "Upload"); }
        }

        /// <summary>
        /// 一時ファイル(ダウンロード)のフォルダ
        /// </summary>
        public static string UsersTmpDataFolderForDownload
        {
            get { return Path.Combine(UsersTmpDataFolder, "Download"); }
        }

        #endregion
    }
}

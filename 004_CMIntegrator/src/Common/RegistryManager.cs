/*
 * Reads and writes the application's settings as string values under one relative key path, opened
 * in both HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE. Window geometry for the main window and five
 * tool windows, the maximized flag, the CSV export path and the version strings go through the
 * current-user key. Install location, current path, user registration, an option flag, one
 * language value and an encrypted install-day value come from the local-machine key. Every public
 * method calls private Read/Write helpers that catch all exceptions: a failed read leaves the out
 * value empty, a missing value comes back as null, and a failed write leaves the old value. A
 * constructor prefix renames only the main-window values.
 */
using Microsoft.Win32;
using System;
using System.Security.Principal;

namespace CMIntegrator.Common
{
    public class RegistryManager
    {
        /// <summary>
        /// Value names only; the hive is chosen per method. For example, LANGUAGE is read from the
        /// local machine by ReadLanguage but from the current user by ReadProcInfo.
        /// </summary>
        private struct TCMI_PROCINFO               // プロセス情報関連
        {
            public const string INSTALLLOCATION = "InstallLocation";
            public const string INSTPRODUCTVERSION = "InstProductVersion";
            public const string LANGUAGE = "Language";
            public const string VERSIONMAJOR = "VersionMajor";
            public const string VERSIONMINOR = "VersionMinor";
            public const string VERSIONREVISION = "VersionRevision";
            public const string CURRENTPATH = "CurrentPath";
            public const string CSVEXPORTPATH = "CsvExportPath";
            public const string ISENABLE_INITIALIZE_FIRM_MENU = "Option1";
        }

        /// <summary>
        /// These names are prefixed with m_MainWindowPrefix before use, unlike the tool-window
        /// names below, which are used as they stand.
        /// </summary>
        private struct TREGI_MAINWINDOW_INFO       // メインウインドウ情報関連
        {
            public const string LEFT = "m_Left";
            public const string TOP = "m_Top";
            public const string WIDTH = "Width";
            public const string HEIGHT = "Height";
            public const string MAXIMIZED = "Maximized";
        }
        /// <summary>
        /// Each tool window has its own four value names, so its geometry never collides with the
        /// main window's or with another tool window's.
        /// </summary>
        private struct TREGI_TOOLOPERATION_JOGOPERATION_WINDOW_INFO       // ウインドウ情報関連
        {
            public const string LEFT = "ToolOperation_JogOperation_Left";
            public const string TOP = "ToolOperation_JogOperation_Top";
            public const string WIDTH = "ToolOperation_JogOperation_Width";
            public const string HEIGHT = "ToolOperation_JogOperation_Height";
        }
        private struct TREGI_TOOLOPERATION_ORIGINRETURN_WINDOW_INFO       // ウインドウ情報関連
        {
            public const string LEFT = "ToolOperation_OriginReturn_Left";
            public const string TOP = "ToolOperation_OriginReturn_Top";
            public const string WIDTH = "ToolOperation_OriginReturn_Width";
            public const string HEIGHT = "ToolOperation_OriginReturn_Height";
        }
        private struct TREGI_TOOLOPERATION_POSITIONING_WINDOW_INFO       // ウインドウ情報関連
        {
            public const string LEFT = "ToolOperation_Positioning_Left";
            public const string TOP = "ToolOperation_Positioning_Top";
            public const string WIDTH = "ToolOperation_Positioning_Width";
            public const string HEIGHT = "ToolOperation_Positioning_Height";
        }
        private struct TREGI_TOOLOPERATION_SERVO_WINDOW_INFO       // ウインドウ情報関連
        {
            public const string LEFT = "ToolOperation_Servo_Left";
            public const string TOP = "ToolOperation_Servo_Top";
            public const string WIDTH = "ToolOperation_Servo_Width";
            public const string HEIGHT = "ToolOperation_Servo_Height";
        }
        private struct TREGI_TOOLOPERATION_TEARCHING_WINDOW_INFO       // ウインドウ情報関連
        {
            public const string LEFT = "ToolOperation_Tearching_Left";
            public const string TOP = "ToolOperation_Tearching_Top";
            public const string WIDTH = "ToolOperation_Tearching_Width";
            public const string HEIGHT = "ToolOperation_Tearching_Height";
        }

        /// <summary>
        /// Read from the local-machine key by ReadUserInfo.
        /// </summary>
        private struct TREG_USER_INFO              // ユーザ管理情報関連
        {
            public const string OWNER = "RegisteredOwner";
            public const string ORGANIZATION = "RegisteredOrganization";
            public const string PRODUCTID = "ProductID";
        }
        /// <summary>
        /// Value name of the encrypted install day, read only through its own local-machine handle.
        /// </summary>
        private struct TREG_CMI_INFO               // プロセス管理情報関連
        {
            public const string INSTALLDAY = "{93E84A2A-2DAE-4843-B571-1B9614928E66}";
        }

        /// <summary>
        /// Relative path opened under both hives; each hive keeps its own independent set of values
        /// under it.
        /// </summary>
        private const string REGISTRY_KEY_NAME = "Software\\Lorvolin-ID SOLSAVIA Control\\Control Motion Integrator";
        /// <summary>
        /// Opened read-write when the object is constructed. CreateSubKey creates the key if it is
        /// absent, so constructing a manager already touches the registry.
        /// </summary>
        private RegistryKey curUserregkey = Registry.CurrentUser.CreateSubKey(
        REGISTRY_KEY_NAME, RegistryKeyPermissionCheck.ReadWriteSubTree);
        /// <summary>
        /// Read-only handle used for local-machine reads; WriteLocMachineRegistry opens a separate
        /// read-write handle for each write.
        /// </summary>
        private RegistryKey curLocalMachineregkey = Registry.LocalMachine.CreateSubKey(
        REGISTRY_KEY_NAME, RegistryKeyPermissionCheck.ReadSubTree);
        /// <summary>
        /// A second read-only handle on the same path, used only by
        /// ReadLocMachineRegistryInstallDay.
        /// </summary>
        private RegistryKey curLocalMachineregkeyInstallDay = Registry.LocalMachine.CreateSubKey(
        REGISTRY_KEY_NAME, RegistryKeyPermissionCheck.ReadSubTree);

        /// <summary>メインウインドウ情報の値の名前の頭(CMTimeChart のメインウインドウは別の名前で持つ)</summary>
        private string m_MainWindowPrefix = string.Empty;

        /// <summary>
        /// With this constructor the prefix stays empty, so main-window values use the bare names.
        /// </summary>
        public RegistryManager()
        {
        }

        /// <summary>
        ///     メインウインドウ情報を、値の名前に頭を付けて読み書きする
        /// </summary>
        /// <param name="p_MainWindowPrefix">メインウインドウ情報の値の名前の頭</param>
        public RegistryManager(string p_MainWindowPrefix)
        {
            // Example: with prefix P, the left position is stored as P followed by m_Left, and the
            // maximized flag as P followed by Maximized. Tool-window names are unaffected.
            m_MainWindowPrefix = p_MainWindowPrefix;
        }

        /// <summary>
        ///     ユーザ管理情報を取得
        /// </summary>
        /// <param name="p_sUser">ユーザー管理情報</param>
        /// <returns>なし</returns>
        public void ReadUserInfo(out string p_sUser)
        {
            // Stays empty if an exception escapes before the concatenation below.
            p_sUser = string.Empty;
            string sOwner = string.Empty;
            string sOrganization = string.Empty;

            try
            {
                /* p_sUserを\nで区切って利用するので、\nは入れない。\nが使われている場合は、
                レジストリの情報をダイアログ毎に分けるようにすること */
                ReadLocMachineRegistry(TREG_USER_INFO.OWNER, out sOwner);
                ReadLocMachineRegistry(TREG_USER_INFO.ORGANIZATION, out sOrganization);
                // Each part is followed by a newline, so callers split on it; a missing value adds
                // an empty part, because concatenating null yields empty text.
                p_sUser = sOwner + "\n" + sOrganization + "\n";
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     メインウィンドウ最大化状態情報を取得
        /// </summary>
        /// <param name="p_sMaximized">ウィンドウ最大化状態情報</param>
        /// <returns>なし</returns>
        public void ReadWindowMaximized(out string p_sMaximized)
        {
            p_sMaximized = string.Empty;

            try
            {
                // A missing value sets the output to null rather than empty, so callers must
                // handle both.
                ReadCurUserRegistry(m_MainWindowPrefix + TREGI_MAINWINDOW_INFO.MAXIMIZED, out p_sMaximized);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     メインウィンドウ位置サイズ情報を取得
        /// </summary>
        /// <param name="p_strLeft">ウィンドウ位置座標//</param>
        /// <param name="p_strTop">ウィンドウ位置座標//</param>
        /// <param name="p_strWidth">ウィンドウの横幅</param>
        /// <param name="p_strHeight">ウィンドウの縦幅</param>
        /// <returns>なし</returns>
        public void ReadWindowStatus(out string p_strLeft,
                                    out string p_strTop,
                                    out string p_strWidth,
                                    out string p_strHeight)
        {
            // These defaults satisfy the out contract; each helper then overwrites its own output,
            // with null for a missing value.
            p_strLeft = string.Empty;
            p_strTop = string.Empty;
            p_strWidth = string.Empty;
            p_strHeight = string.Empty;

            try
            {
                // The four reads are independent, so a missing or failing value does not stop the
                // others.
                ReadCurUserRegistry(m_MainWindowPrefix + TREGI_MAINWINDOW_INFO.LEFT, out p_strLeft);
                ReadCurUserRegistry(m_MainWindowPrefix + TREGI_MAINWINDOW_INFO.TOP, out p_strTop);
                ReadCurUserRegistry(m_MainWindowPrefix + TREGI_MAINWINDOW_INFO.WIDTH, out p_strWidth);
                ReadCurUserRegistry(m_MainWindowPrefix + TREGI_MAINWINDOW_INFO.HEIGHT, out p_strHeight);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     ツール「  サーボの運転」位置サイズ情報を取得
        /// </summary>
        /// <param name="p_strLeft">ウィンドウ位置座標//</param>
        /// <param name="p_strTop">ウィンドウ位置座標//</param>
        /// <param name="p_strWidth">ウィンドウの横幅//</param>
        /// <param name="p_strHeight">ウィンドウの縦幅</param>
        /// <returns>なし</returns>
        public void ReadWindowStatusToolOperationServo(out string p_strLeft,
                                            out string p_strTop,
                                            out string p_strWidth,
                                            out string p_strHeight)
        {
            p_strLeft = string.Empty;
            p_strTop = string.Empty;
            p_strWidth = string.Empty;
            p_strHeight = string.Empty;

            try
            {
                // Tool-window names ignore m_MainWindowPrefix, so every instance reads and writes
                // the same values.
                ReadCurUserRegistry(TREGI_TOOLOPERATION_SERVO_WINDOW_INFO.LEFT, out p_strLeft);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_SERVO_WINDOW_INFO.TOP, out p_strTop);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_SERVO_WINDOW_INFO.WIDTH, out p_strWidth);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_SERVO_WINDOW_INFO.HEIGHT, out p_strHeight);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     ツール「  原点復帰」位置サイズ情報を取得
        /// </summary>
        /// <param name="p_strLeft">ウィンドウ位置座標//</param>
        /// <param name="p_strTop">ウィンドウ位置座標//</param>
        /// <param name="p_strWidth">ウィンドウの横幅//</param>
        /// <param name="p_strHeight">ウィンドウの縦幅</param>
        /// <returns>なし</returns>
        public void ReadWindowStatusToolOperationOriginReturn(out string p_strLeft,
                                out string p_strTop,
                                out string p_strWidth,
                                out string p_strHeight)
        {
            p_strLeft = string.Empty;
            p_strTop = string.Empty;
            p_strWidth = string.Empty;
            p_strHeight = string.Empty;

            try
            {
                // Same four-value pattern as the servo window, under the origin-return names.
                ReadCurUserRegistry(TREGI_TOOLOPERATION_ORIGINRETURN_WINDOW_INFO.LEFT, out p_strLeft);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_ORIGINRETURN_WINDOW_INFO.TOP, out p_strTop);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_ORIGINRETURN_WINDOW_INFO.WIDTH, out p_strWidth);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_ORIGINRETURN_WINDOW_INFO.HEIGHT, out p_strHeight);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     ツール「  位置決め制御機能」位置サイズ情報を取得
        /// </summary>
        /// <param name="p_strLeft">ウィンドウ位置座標//</param>
        /// <param name="p_strTop">ウィンドウ位置座標//</param>
        /// <param name="p_strWidth">ウィンドウの横幅//</param>
        /// <param name="p_strHeight">ウィンドウの縦幅</param>
        /// <returns>なし</returns>
        public void ReadWindowStatusToolOperationPositioning(out string p_strLeft,
                                                            out string p_strTop,
                                                            out string p_strWidth,
                                                            out string p_strHeight)
        {
            p_strLeft = string.Empty;
            p_strTop = string.Empty;
            p_strWidth = string.Empty;
            p_strHeight = string.Empty;

            try
            {
                // Same four-value pattern, under the positioning names.
                ReadCurUserRegistry(TREGI_TOOLOPERATION_POSITIONING_WINDOW_INFO.LEFT, out p_strLeft);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_POSITIONING_WINDOW_INFO.TOP, out p_strTop);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_POSITIONING_WINDOW_INFO.WIDTH, out p_strWidth);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_POSITIONING_WINDOW_INFO.HEIGHT, out p_strHeight);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     ツール「  ジョグ・インチング運転」位置サイズ情報を取得
        /// </summary>
        /// <param name="p_strLeft">ウィンドウ位置座標//</param>
        /// <param name="p_strTop">ウィンドウ位置座標//</param>
        /// <param name="p_strWidth">ウィンドウの横幅//</param>
        /// <param name="p_strHeight">ウィンドウの縦幅</param>
        /// <returns>なし</returns>
        public void ReadWindowStatusToolOperationJogOperation(out string p_strLeft,
                                                            out string p_strTop,
                                                            out string p_strWidth,
                                                            out string p_strHeight)
        {
            p_strLeft = string.Empty;
            p_strTop = string.Empty;
            p_strWidth = string.Empty;
            p_strHeight = string.Empty;

            try
            {
                // Same four-value pattern, under the jog-operation names.
                ReadCurUserRegistry(TREGI_TOOLOPERATION_JOGOPERATION_WINDOW_INFO.LEFT, out p_strLeft);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_JOGOPERATION_WINDOW_INFO.TOP, out p_strTop);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_JOGOPERATION_WINDOW_INFO.WIDTH, out p_strWidth);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_JOGOPERATION_WINDOW_INFO.HEIGHT, out p_strHeight);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     ツール「  ティーチング支援機能」位置サイズ情報を取得
        /// </summary>
        /// <param name="p_strLeft">ウィンドウ位置座標//</param>
        /// <param name="p_strTop">ウィンドウ位置座標//</param>
        /// <param name="p_strWidth">ウィンドウの横幅//</param>
        /// <param name="p_strHeight">ウィンドウの縦幅</param>
        /// <returns>なし</returns>
        public void ReadWindowStatusToolOperationTearching(out string p_strLeft,
                                                            out string p_strTop,
                                                            out string p_strWidth,
                                                            out string p_strHeight)
        {
            p_strLeft = string.Empty;
            p_strTop = string.Empty;
            p_strWidth = string.Empty;
            p_strHeight = string.Empty;

            try
            {
                // Same four-value pattern, under the teaching-window names.
                ReadCurUserRegistry(TREGI_TOOLOPERATION_TEARCHING_WINDOW_INFO.LEFT, out p_strLeft);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_TEARCHING_WINDOW_INFO.TOP, out p_strTop);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_TEARCHING_WINDOW_INFO.WIDTH, out p_strWidth);
                ReadCurUserRegistry(TREGI_TOOLOPERATION_TEARCHING_WINDOW_INFO.HEIGHT, out p_strHeight);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     プロセス情報を取得
        /// </summary>
        /// <param name="p_sInsLocation">インストールロケーション</param>
        /// <param name="p_sInstProdVer">インストールプロダクトバージョン</param>
        /// <param name="p_sLanguage">言語</param>
        /// <param name="p_sVersionMajor">リビジョンナンバ（先頭）</param>
        /// <param name="p_sVersionMinor">リビジョンナンバ（２番目）</param>
        /// <param name="p_sVersionRevision">リビジョンナンバ（後尾）</param>
        /// <returns>なし</returns>
        public void ReadProcInfo(out string p_sInsLocation,
                                out string p_sInstProdVer,
                                out string p_sLanguage,
                                out string p_sVersionMajor,
                                out string p_sVersionMinor,
                                out string p_sVersionRevision)
        {
            p_sInsLocation = string.Empty;
            p_sInstProdVer = string.Empty;
            p_sLanguage = string.Empty;
            p_sVersionMajor = string.Empty;
            p_sVersionMinor = string.Empty;
            p_sVersionRevision = string.Empty;

            try
            {
                //インストール
                ReadLocMachineRegistry(TCMI_PROCINFO.INSTALLLOCATION, out p_sInsLocation);
                // Only the install location comes from the local-machine key; the product version,
                // language and the three version parts come from the current-user key.
                ReadCurUserRegistry(TCMI_PROCINFO.INSTPRODUCTVERSION, out p_sInstProdVer);
                ReadCurUserRegistry(TCMI_PROCINFO.LANGUAGE, out p_sLanguage);
                ReadCurUserRegistry(TCMI_PROCINFO.VERSIONMAJOR, out p_sVersionMajor);
                ReadCurUserRegistry(TCMI_PROCINFO.VERSIONMINOR, out p_sVersionMinor);
                ReadCurUserRegistry(TCMI_PROCINFO.VERSIONREVISION, out p_sVersionRevision);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     プロセス情報(CMI起動パス)を取得
        /// </summary>
        /// <param name="p_CurrentPath">CMI起動パス</param>
        /// <returns>なし</returns>
        public void ReadCMICurrentPath(out string p_CurrentPath)
        {
            p_CurrentPath = string.Empty;

            try
            {
                // Read from the local-machine key, which WriteCMICurrentPath updates through its
                // own read-write handle.
                ReadLocMachineRegistry(TCMI_PROCINFO.CURRENTPATH, out p_CurrentPath);
            }
            catch (Exception) { }        
        }

        /// <summary>
        ///     プロセス情報(csv出力パス)を取得
        /// </summary>
        /// <param name="p_CsvExportPath">csv出力パス</param>
        /// <returns>なし</returns>
        public void ReadCsvExportPath(out string p_CsvExportPath)
        {
            p_CsvExportPath = string.Empty;

            try
            {
                // Current-user value written by WriteCsvExportPath.
                ReadCurUserRegistry(TCMI_PROCINFO.CSVEXPORTPATH, out p_CsvExportPath);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     プロセス情報(インストール日)を取得
        /// </summary>
        /// <param name="p_installDay">インストール日</param>
        /// <returns>正常：true 異常：false</returns>
        public bool ReadCMIInstallDay(out string p_installDay)
        {
            // Returns true whenever the stored value exists, even if decryption fails. It returns
            // false only when the value is missing or an exception reaches the catch below.
            bool bRet = false;
            string sInstallDayCrypted = string.Empty;

            p_installDay = string.Empty;
            try
            {
                //InstallDay取得
                ReadLocMachineRegistryInstallDay(TREG_CMI_INFO.INSTALLDAY, out sInstallDayCrypted);

                // null means GetValue found no value with this name.
                if (sInstallDayCrypted == null)
                {
                    bRet = false;
                }
                else
                {
                    // A blank or whitespace-only value counts as success with an empty day.
                    if (sInstallDayCrypted.Trim() != string.Empty)
                    {
                        // A failed Decrypt yields an empty day but still returns true, the same
                        // result as a blank value.
                        InstallDayCryptor cryptor = new InstallDayCryptor();
                        string installDay = string.Empty;
                        //Decrypt
                        if (cryptor.Decrypt(sInstallDayCrypted, ref installDay))
                        {
                            p_installDay = installDay;
                            //データの妥当性チェックはしない
                        }
                        else
                        {
                            p_installDay = string.Empty;
                        }

                        bRet = true;
                    }
                    else
                    {
                        p_installDay = string.Empty;
                        bRet = true;
                    } 
                }

            }
            catch (System.Exception ex)
            {
                // Unlike the other readers, this one passes the exception to
                // CommonFunc.ProcException before returning false.
                CommonFunc.ProcException(ex, false);
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// 言語読み込み
        /// </summary>
        /// <param name="p_sLanguage"></param>
        public void ReadLanguage(out string p_sLanguage)
        {
            p_sLanguage = string.Empty;

            try
            {
                // Local-machine language value, separate from the current-user value read by
                // ReadProcInfo.
                ReadLocMachineRegistry(TCMI_PROCINFO.LANGUAGE, out p_sLanguage);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     プロセス情報(ファームセットアップメニューの表示)を取得
        /// </summary>
        /// <returns>true：表示 false：非表示</returns>
        public bool ReadIsEnableInitializeFirmMenu()
        {
            string sFirmMenuIsEnable = string.Empty;
            bool bIsEnableInitializeFirmMenu = false;

            try
            {
                // Enabled only when the Option1 value equals this fixed string exactly; a missing
                // value, any other text or an exception gives false.
                ReadLocMachineRegistry(TCMI_PROCINFO.ISENABLE_INITIALIZE_FIRM_MENU, out sFirmMenuIsEnable);

                if (sFirmMenuIsEnable == "SOLNOTRO ENG")
                {
                    bIsEnableInitializeFirmMenu = true;
                }
            }
            catch (Exception) { }

            return bIsEnableInitializeFirmMenu;
        }

        /// <summary>
        ///     メインウィンドウ最大化状態情報を設定
        /// </summary>
        /// <param name="p_sMaximized">ウィンドウ最大化状態情報</param>
        /// <returns>なし</returns>
        public void WriteWindowMaximized(string p_sMaximized)
        {
            try
            {
                // Uses the same prefixed name as ReadWindowMaximized, so both must be called on
                // managers built with the same prefix.
                WriteCurUserRegistry(m_MainWindowPrefix + TREGI_MAINWINDOW_INFO.MAXIMIZED, p_sMaximized);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     メインウィンドウ位置サイズ情報を設定
        /// </summary>
        /// <param name="p_sLeft">ウィンドウ位置座標//</param>
        /// <param name="p_sTop">ウィンドウ位置座標//</param>
        /// <param name="p_sWidth">ウィンドウの横幅</param>
        /// <param name="p_sHeight">ウィンドウの縦幅</param>
        /// <returns>なし</returns>
        public void WriteWindowStatus(string p_sLeft,
                                        string p_sTop,
                                        string p_sWidth,
                                        string p_sHeight)
        {
            try
            {
                // Each value is written on its own call; a failure in one write is swallowed by
                // the helper and the remaining writes still run.
                WriteCurUserRegistry(m_MainWindowPrefix + TREGI_MAINWINDOW_INFO.LEFT, p_sLeft);
                WriteCurUserRegistry(m_MainWindowPrefix + TREGI_MAINWINDOW_INFO.TOP, p_sTop);
                WriteCurUserRegistry(m_MainWindowPrefix + TREGI_MAINWINDOW_INFO.WIDTH, p_sWidth);
                WriteCurUserRegistry(m_MainWindowPrefix + TREGI_MAINWINDOW_INFO.HEIGHT, p_sHeight);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     ツール「  サーボの運転」位置サイズ情報を設定
        /// </summary>
        /// <param name="p_sLeft">ウィンドウ位置座標//</param>
        /// <param name="p_sTop">ウィンドウ位置座標//</param>
        /// <param name="p_sWidth">ウィンドウの横幅//</param>
        /// <param name="p_sHeight">ウィンドウの縦幅</param>
        /// <returns>なし</returns>
        public void WriteWindowStatusToolOperationServo(string p_sLeft,
                                                        string p_sTop,
                                                        string p_sWidth,
                                                        string p_sHeight)
        {
            try
            {
                // Fixed servo-window names, shared by every instance regardless of prefix.
                WriteCurUserRegistry(TREGI_TOOLOPERATION_SERVO_WINDOW_INFO.LEFT, p_sLeft);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_SERVO_WINDOW_INFO.TOP, p_sTop);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_SERVO_WINDOW_INFO.WIDTH, p_sWidth);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_SERVO_WINDOW_INFO.HEIGHT, p_sHeight);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     ツール「  原点復帰」位置サイズ情報を設定
        /// </summary>
        /// <param name="p_sLeft">ウィンドウ位置座標//</param>
        /// <param name="p_sTop">ウィンドウ位置座標//</param>
        /// <param name="p_sWidth">ウィンドウの横幅//</param>
        /// <param name="p_sHeight">ウィンドウの縦幅</param>
        /// <returns>なし</returns>
        public void WriteWindowStatusToolOperationOriginReturn(string p_sLeft,
                                                        string p_sTop,
                                                        string p_sWidth,
                                                        string p_sHeight)
        {
            try
            {
                // Same four-value write pattern, under the origin-return names.
                WriteCurUserRegistry(TREGI_TOOLOPERATION_ORIGINRETURN_WINDOW_INFO.LEFT, p_sLeft);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_ORIGINRETURN_WINDOW_INFO.TOP, p_sTop);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_ORIGINRETURN_WINDOW_INFO.WIDTH, p_sWidth);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_ORIGINRETURN_WINDOW_INFO.HEIGHT, p_sHeight);
            }
            catch (Exception) { }
        }


        /// <summary>
        ///     ツール「  位置決め制御機能」位置サイズ情報を設定
        /// </summary>
        /// <param name="p_sLeft">ウィンドウ位置座標//</param>
        /// <param name="p_sTop">ウィンドウ位置座標//</param>
        /// <param name="p_sWidth">ウィンドウの横幅//</param>
        /// <param name="p_sHeight">ウィンドウの縦幅</param>
        /// <returns>なし</returns>
        public void WriteWindowStatusToolOperationPositioning(string p_sLeft,
                                                        string p_sTop,
                                                        string p_sWidth,
                                                        string p_sHeight)
        {
            try
            {
                // Same four-value write pattern, under the positioning names.
                WriteCurUserRegistry(TREGI_TOOLOPERATION_POSITIONING_WINDOW_INFO.LEFT, p_sLeft);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_POSITIONING_WINDOW_INFO.TOP, p_sTop);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_POSITIONING_WINDOW_INFO.WIDTH, p_sWidth);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_POSITIONING_WINDOW_INFO.HEIGHT, p_sHeight);
            }
            catch (Exception) { }
        }


        /// <summary>
        ///     ツール「  ジョグ・インチング運転」位置サイズ情報を設定
        /// </summary>
        /// <param name="p_sLeft">ウィンドウ位置座標//</param>
        /// <param name="p_sTop">ウィンドウ位置座標//</param>
        /// <param name="p_sWidth">ウィンドウの横幅//</param>
        /// <param name="p_sHeight">ウィンドウの縦幅</param>
        /// <returns>なし</returns>
        public void WriteWindowStatusToolOperationJogOperation(string p_sLeft,
                                                        string p_sTop,
                                                        string p_sWidth,
                                                        string p_sHeight)
        {
            try
            {
                // Same four-value write pattern, under the jog-operation names.
                WriteCurUserRegistry(TREGI_TOOLOPERATION_JOGOPERATION_WINDOW_INFO.LEFT, p_sLeft);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_JOGOPERATION_WINDOW_INFO.TOP, p_sTop);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_JOGOPERATION_WINDOW_INFO.WIDTH, p_sWidth);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_JOGOPERATION_WINDOW_INFO.HEIGHT, p_sHeight);
            }
            catch (Exception) { }                
        }


        /// <summary>
        ///     ツール「  ティーチング支援機能」位置サイズ情報を設定
        /// </summary>
        /// <param name="p_sLeft">ウィンドウ位置座標//</param>
        /// <param name="p_sTop">ウィンドウ位置座標//</param>
        /// <param name="p_sWidth">ウィンドウの横幅//</param>
        /// <param name="p_sHeight">ウィンドウの縦幅</param>
        /// <returns>なし</returns>
        public void WriteWindowStatusToolOperationTearching(string p_sLeft,
                                                        string p_sTop,
                                                        string p_sWidth,
                                                        string p_sHeight)
        {
            try
            {
                // Same four-value write pattern, under the teaching-window names.
                WriteCurUserRegistry(TREGI_TOOLOPERATION_TEARCHING_WINDOW_INFO.LEFT, p_sLeft);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_TEARCHING_WINDOW_INFO.TOP, p_sTop);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_TEARCHING_WINDOW_INFO.WIDTH, p_sWidth);
                WriteCurUserRegistry(TREGI_TOOLOPERATION_TEARCHING_WINDOW_INFO.HEIGHT, p_sHeight);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     プロセス情報(CMI起動パス)を設定
        /// </summary>
        /// <param name="p_CurrentPath">CMI起動パス</param>
        /// <returns>なし</returns>
        public void WriteCMICurrentPath(string p_CurrentPath)
        {
            try
            {
                // Written to the local-machine key; any failure, such as lacking write rights on
                // that hive, is swallowed and the previous value remains.
                WriteLocMachineRegistry(TCMI_PROCINFO.CURRENTPATH, p_CurrentPath);
            }
            catch (Exception) { }
        }

        /// <summary>
        ///     プロセス情報(csv出力パス)を設定
        /// </summary>
        /// <param name="p_CsvExportPath">csv出力パス</param>
        /// <returns>なし</returns>
        public void WriteCsvExportPath(string p_CsvExportPath)
        {
            try
            {
                // Current-user value, read back by ReadCsvExportPath.
                WriteCurUserRegistry(TCMI_PROCINFO.CSVEXPORTPATH, p_CsvExportPath);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// CurrentUserからのレジストリ読み込み
        /// </summary>
        /// <param name="p_sKey"></param>
        /// <param name="p_regKeyValue"></param>
        private void ReadCurUserRegistry(string p_sKey, out string p_regKeyValue)
        {
            // The empty default survives only when GetValue or the cast throws, for example for a
            // value stored with a non-string type; a missing name gives null.
            p_regKeyValue = string.Empty;

            try
            {
                p_regKeyValue = (string)curUserregkey.GetValue(p_sKey);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// CurrentUserからのレジストリ書き込み
        /// </summary>
        /// <param name="p_sKey"></param>
        /// <param name="p_regKeyValue"></param>
        private void WriteCurUserRegistry(string p_sKey, string p_regKeyValue)
        {
            try
            {
                // SetValue with a string stores a string value and creates the name if it is
                // absent; a null argument makes SetValue throw, which is swallowed.
                curUserregkey.SetValue(p_sKey, p_regKeyValue);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// LocalMachineからのレジストリ読み込み
        /// </summary>
        /// <param name="p_sKey"></param>
        /// <param name="p_regKeyValue"></param>
        private void ReadLocMachineRegistry(string p_sKey, out string p_regKeyValue)
        {
            p_regKeyValue = string.Empty;

            try
            {
                // Same read pattern as ReadCurUserRegistry, on the read-only local-machine handle.
                p_regKeyValue = (string)curLocalMachineregkey.GetValue(p_sKey);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// LocalMachineからのレジストリ書き込み
        /// </summary>
        /// <param name="p_sKey"></param>
        /// <param name="p_regKeyValue"></param>
        private void WriteLocMachineRegistry(string p_sKey, string p_regKeyValue)
        {
            try
            {
                // A read-write handle is opened and disposed for each write, because the cached
                // local-machine handle is read-only.
                using (RegistryKey regkey = Registry.LocalMachine.CreateSubKey(
                    REGISTRY_KEY_NAME, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    regkey.SetValue(p_sKey, p_regKeyValue);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// LocalMachineからのInstallDay読み込み
        /// </summary>
        /// <param name="p_sKey"></param>
        /// <param name="p_regKeyValue"></param>
        private void ReadLocMachineRegistryInstallDay(string p_sKey, out string p_regKeyValue)
        {
            p_regKeyValue = string.Empty;

            try
            {
                // Same read pattern on the dedicated handle; a null result tells ReadCMIInstallDay
                // that the value is missing.
                p_regKeyValue = (string)curLocalMachineregkeyInstallDay.GetValue(p_sKey);
            }
            catch (Exception) { }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using CMIntegrator.Common;
using CMIntegrator.Properties;

namespace CMIntegrator.Models
{
    /// <summary>
    /// メインメニュークラス
    /// </summary>
    public class MainMenu : MenuBase
    {
        #region メニュー種別

        /// <summary>
        /// メニュー種別列挙型
        /// </summary>
        public enum MenuCommand
        {
            None, //!< なし
            Separator, //!< セパレータ
            CreateNew, //!< 新規作成
            Import, //!< 開く
            OverwriteSave, //!< 上書き保存
            Export, //!< 名前を付けて保存
            ExportCSV, //!< CSV出力
            Upload, //!< アップロード
            Download, //!< ダウンロード
            Exit, //!< 終了
            Copy, //!< コピー
            Paste, //!< 貼り付け
            SelectAll, //!< 全選択
            Search, //!< 検索
            Replace, //!< 置換
            ToolBar, //!< ツールバー表示
            TreeMenu, //!< ツリーメニュー表示
            StatusBar, //!< ステータスバー表示
            GuidanceBar, //!< ガイダンスバー表示
            ToolBarTreeMenu, //!< ツリーメニューの表示・非表示切替
            ToolBarStatusBar, //!< ステータスバーの表示・非表示切替
            ToolBarGuidanceBar, //!< ガイダンスバーの表示・非表示切替
            DefaultLayout, //!< 規定レイアウト
            WriteLayout, //!< レイアウト情報書込み
            ReadLayout, //!< レイアウト情報読出し
            SwitchOnlineMode, //!< オンラインモード切替
            SwitchOfflineMode, //!< オフラインモード切替
            CommunicationSetting, //!< 通信設定
            SelectSlotNumber, //!< CM本体CPUスロット位置選択
            DataMonitor, //!< データモニタ
            StatusMonitor, //!< ステータスモニタ
            ToolOperation, //!< ツール稼動
            WriteFROM, //!< FROMデータ書込み
            InitializeFROM, //!< FROM初期化
            ParamAndDataCheck, //!< パラメータとデータの確認
            FileCheck, //!< ファイルチェック(ファイルとの比較)
            UnitCheck, //!< ユニットチェック(ユニットとの比較)
            AxisChange, //!< システム構成設定
            EtherCatSetting, //!< EtherCAT設定
            CommonSetting, //!< 共通設定
            AxisParameter, //!< 軸パラメータ設定
            SynchronismParameter, //!< シーケンシャル制御パラメータ設定
            CamPattern, //!< カムパターン設定
            PositioningSetting, //!< 位置決めパラメータ設定
            TorqueControl, //!< トルク制御設定
            CMTimeChart, //!< CM動作タイムチャート
            UsersManual, //!< ツール使用説明書
            VersionInformation, //!< バージョン情報
        }

        #endregion

        #region メンバ

        private MenuCommand m_cmdMenu; //!< 項目種別
        private string m_strShortcutKey; //!< ショートカットキー
        private bool m_bolCheck; //!< チェックボックス
        private MainMenu m_menuSynchronism; //!< シーケンシャル制御パラメータ設定の項目(親)

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// ※ XML Serializeの為に使います。
        /// </summary>
        public MainMenu()
        {
        }

        /// <summary>
        /// メインメニュ作成用
        /// </summary>
        /// <param name="parent">親メニュー</param>
        /// <param name="strName">メニュー名</param>
        public MainMenu(MainMenu parent, string strName)
            : base(parent, strName, IconManager.IconKeys.NONE, string.Empty)
        {
            m_cmdMenu = MenuCommand.None;
        }

        /// <summary>
        /// セパレータメニュー
        /// </summary>
        /// <param name="parent">親メニュー</param>
        /// <param name="strName">メニュー名</param>
        /// <param name="command">コマンド名</param>
        public MainMenu(MainMenu parent, string strName, MenuCommand command)
            : base(parent, strName, IconManager.IconKeys.NONE, string.Empty)
        {
            m_cmdMenu = command;
        }

        /// <summary>
        /// アイコン指定メニュ作成用
        /// </summary>
        /// <param name="parent">親メニュー</param>
        /// <param name="strName">メニュー名</param>
        /// <param name="command">コマンド名</param>
        /// <param name="iconKey">アイコンキー</param>
        public MainMenu(MainMenu parent, string strName, MenuCommand command, IconManager.IconKeys iconKey)
            : base(parent, strName, iconKey)
        {
            m_cmdMenu = command;
        }

        /// <summary>
        /// メニュー名、ショートカットキー設定有メニュ作成用
        /// </summary>
        /// <param name="parent">親メニュー</param>
        /// <param name="strName">メニュー名</param>
        /// <param name="command">コマンド名</param>
        /// <param name="iconKey">アイコンキー</param>
        /// <param name="strShortcutKey">ショートカットキー</param>
        /// <param name="checkable">チェック可能か</param>
        /// <param name="strTips">ツールチップ</param>
        public MainMenu(MainMenu parent, string strName, MenuCommand command, IconManager.IconKeys iconKey, string strShortcutKey, bool checkable, string strTips)
            : base(parent, strName, iconKey, strTips)
        {
            m_cmdMenu = command;
            m_strShortcutKey = strShortcutKey;
            IsCheckable = checkable;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 項目種別プロパティ
        /// </summary>
        public MenuCommand CommandInfo
        {
            get
            {
                return m_cmdMenu;
            }
            set
            {
                if (m_cmdMenu == value)
                    return;

                m_cmdMenu = value;
                RaisePropertyChanged("CommandInfo");
            }
        }

        /// <summary>
        /// ショートカットキープロパティ
        /// </summary>
        public string ShortcutKey
        {
            get
            {
                return m_strShortcutKey;
            }
            set
            {
                if (m_strShortcutKey == value)
                    return;

                m_strShortcutKey = value;
                RaisePropertyChanged("ShortcutKey");
            }
        }

        /// <summary>
        /// チェックボックス
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return m_bolCheck;
            }
            set
            {
                if (m_bolCheck == value)
                    return;

                m_bolCheck = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// チェック可能プロパティ
        /// </summary>
        public bool IsCheckable { get; set; }

        /// <summary>
        /// セパレータであるか否か検査する
        /// </summary>
        public bool IsSeparator
        {
            get
            {
                return CommandInfo == MenuCommand.Separator;
            }
        }

        /// <summary>
        /// コマンドのパラメーター
        /// </summary>
        public object CommandParameter { get; set; }

        #endregion

        #region Static

        /// <summary>
        /// メニューXMLファイル読込
        /// 読み込めない場合は null を返す。
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <param name="type">メニューの型(MainMenu またはその派生クラス)</param>
        /// <returns>読み込んだメニュー</returns>
        protected static MainMenu LoadXMLFile(string filename, Type type)
        {
            if (File.Exists(filename) == false)
            {
                return null;
            }

            try
            {
                // 子項目(MenuBase)の実体も同じ型で保存されている
                XmlSerializer serializer = new XmlSerializer(type, new Type[] { type });
                using (StreamReader reader = new StreamReader(filename, Encoding.UTF8))
                {
                    return serializer.Deserialize(reader) as MainMenu;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// メニューXMLファイル保存
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <returns>保存できた場合は true</returns>
        public bool SaveXMLFile(string filename)
        {
            try
            {
                // 子項目(MenuBase)の実体も同じ型で保存する
                Type type = this.GetType();
                XmlSerializer serializer = new XmlSerializer(type, new Type[] { type });
                using (StreamWriter writer = new StreamWriter(filename, false, Encoding.UTF8))
                {
                    serializer.Serialize(writer, this);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// メニューコマンドからメニュー情報を取得する
        /// </summary>
        /// <param name="cmd">対象MenuCommand</param>
        /// <param name="menuTarget">検索するメニュー</param>
        /// <returns>対象MenuCommandに該当するMenu情報</returns>
        public MainMenu GetMenuFromMenuCommand(MenuCommand cmd, MainMenu menuTarget)
        {
            MainMenu sear = null;

            foreach (MainMenu menu in menuTarget.Children)
            {
                if (menu.CommandInfo == cmd)
                {
                    sear = menu;
                    break;
                }
                sear = GetMenuFromMenuCommand(cmd, menu);
                if (sear != null) break;
            }
            return sear;
        }

        /// <summary>
        /// メインメニューを作る
        /// </summary>
        public virtual void CreateMenu()
        {
            MainMenu menu;
            MainMenu target;

            //////ファイル///////
            menu = new MainMenu(this, Resources.MM0000_00_00001);
            this.Children.Add(menu);
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00002, MainMenu.MenuCommand.CreateNew, IconManager.IconKeys.NEW_FILE, "Ctrl+N", false, Resources.TM0000_00_00001));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00003, MainMenu.MenuCommand.Import, IconManager.IconKeys.OPEN_FILE, "Ctrl+O", false, Resources.TM0000_00_00002));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00004, MainMenu.MenuCommand.OverwriteSave, IconManager.IconKeys.SAVE_FILE, "Ctrl+S", false, Resources.TM0000_00_00003));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00005, MainMenu.MenuCommand.Export, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00004));
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00105, MainMenu.MenuCommand.ExportCSV, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00036));
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00006, MainMenu.MenuCommand.Upload, IconManager.IconKeys.UPLOAD_PLC, string.Empty, false, Resources.TM0000_00_00005));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00007, MainMenu.MenuCommand.Download, IconManager.IconKeys.DOWNLOAD_PLC, string.Empty, false, Resources.TM0000_00_00006));
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00008, MainMenu.MenuCommand.Exit, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00007));

            //////編集///////
            menu = new MainMenu(this, Resources.MM0000_00_00009);
            this.Children.Add(menu);
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00010, MainMenu.MenuCommand.Copy, IconManager.IconKeys.COPY_OBJECT, "Ctrl+C", false, Resources.TM0000_00_00008));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00011, MainMenu.MenuCommand.Paste, IconManager.IconKeys.PASTE_OBJECT, "Ctrl+V", false, Resources.TM0000_00_00009));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00012, MainMenu.MenuCommand.SelectAll, IconManager.IconKeys.NONE, "Ctrl+A", false, Resources.TM0000_00_00010));
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00013, MainMenu.MenuCommand.Search, IconManager.IconKeys.NONE, "Ctrl+F", false, Resources.TM0000_00_00011));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00014, MainMenu.MenuCommand.Replace, IconManager.IconKeys.NONE, "Ctrl+H", false, Resources.TM0000_00_00012));

            //////表示///////
            menu = new MainMenu(this, Resources.MM0000_00_00015);
            this.Children.Add(menu);
            // 表示・非表示はチェック状態で切り替える(初期は表示)
            target = new MainMenu(menu, Resources.MM0000_00_00016, MainMenu.MenuCommand.ToolBar, IconManager.IconKeys.NONE, string.Empty, true, Resources.TM0000_00_00013);
            target.IsChecked = true;
            menu.Children.Add(target);
            target = new MainMenu(menu, Resources.MM0000_00_00017, MainMenu.MenuCommand.TreeMenu, IconManager.IconKeys.NONE, string.Empty, true, Resources.TM0000_00_00014);
            target.IsChecked = true;
            menu.Children.Add(target);
            target = new MainMenu(menu, Resources.MM0000_00_00018, MainMenu.MenuCommand.StatusBar, IconManager.IconKeys.NONE, string.Empty, true, Resources.TM0000_00_00015);
            target.IsChecked = true;
            menu.Children.Add(target);
            target = new MainMenu(menu, Resources.MM0000_00_00106, MainMenu.MenuCommand.GuidanceBar, IconManager.IconKeys.NONE, string.Empty, true, Resources.TM0000_00_00037);
            target.IsChecked = true;
            menu.Children.Add(target);
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00107, MainMenu.MenuCommand.DefaultLayout, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00038));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00108, MainMenu.MenuCommand.WriteLayout, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00039));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00109, MainMenu.MenuCommand.ReadLayout, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00040));

            //////オンライン///////
            menu = new MainMenu(this, Resources.MM0000_00_00019);
            this.Children.Add(menu);
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00020, MainMenu.MenuCommand.SwitchOnlineMode, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00016));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00021, MainMenu.MenuCommand.SwitchOfflineMode, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00017));
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00022, MainMenu.MenuCommand.CommunicationSetting, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00018));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00110, MainMenu.MenuCommand.SelectSlotNumber, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00041));
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00023, MainMenu.MenuCommand.DataMonitor, IconManager.IconKeys.DATA_MONITOR, string.Empty, false, Resources.TM0000_00_00019));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00024, MainMenu.MenuCommand.StatusMonitor, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00020));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00025, MainMenu.MenuCommand.ToolOperation, IconManager.IconKeys.TOOL_OPERATION, string.Empty, false, Resources.TM0000_00_00021));
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00051, MainMenu.MenuCommand.WriteFROM, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00042));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00104, MainMenu.MenuCommand.InitializeFROM, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00043));

            //////デバッグ///////
            menu = new MainMenu(this, Resources.MM0000_00_00026);
            this.Children.Add(menu);
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00027, MainMenu.MenuCommand.ParamAndDataCheck, IconManager.IconKeys.PARAMETER_CHECK, string.Empty, false, Resources.TM0000_00_00022));
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00028, MainMenu.MenuCommand.FileCheck, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00023));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00029, MainMenu.MenuCommand.UnitCheck, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00024));

            //////パラメータ///////
            menu = new MainMenu(this, Resources.MM0000_00_00031);
            this.Children.Add(menu);
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00032, MainMenu.MenuCommand.AxisChange, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00025));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00040, MainMenu.MenuCommand.EtherCatSetting, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00032));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00039, MainMenu.MenuCommand.CommonSetting, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00031));
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00033, MainMenu.MenuCommand.AxisParameter, IconManager.IconKeys.AXIS_PARAMETER, "Ctrl+Q", false, Resources.TM0000_00_00026));

            // シーケンシャル制御パラメータ設定の項目(親)、軸毎の項目(子)はプロジェクトの軸から作る
            target = new MainMenu(menu, Resources.MM0000_00_00034, MainMenu.MenuCommand.None, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00027);
            m_menuSynchronism = target;
            this.CreateSynchronismChildren();
            menu.Children.Add(target);

            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00035, MainMenu.MenuCommand.CamPattern, IconManager.IconKeys.CAM_PATTERN, "Ctrl+B", false, Resources.TM0000_00_00028));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00036, MainMenu.MenuCommand.PositioningSetting, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00029));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00038, MainMenu.MenuCommand.TorqueControl, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00030));

            //////ツール///////
            menu = new MainMenu(this, Resources.MM0000_00_00111);
            this.Children.Add(menu);
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00112, MainMenu.MenuCommand.CMTimeChart, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00033));

            //////ヘルプ///////
            menu = new MainMenu(this, Resources.MM0000_00_00041);
            this.Children.Add(menu);
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00042, MainMenu.MenuCommand.UsersManual, IconManager.IconKeys.NONE, string.Empty, false, Resources.TM0000_00_00034));
            menu.Children.Add(new MainMenu(menu, Resources.MM0000_00_00046, MainMenu.MenuCommand.VersionInformation, IconManager.IconKeys.VERSION_INFORMATION, string.Empty, false, Resources.TM0000_00_00035));
        }

        /// <summary>
        /// シーケンシャル制御パラメータ設定の軸毎の項目(子)を、プロジェクトの軸から作り直す
        /// 項目のコマンドパラメーターは軸番号
        /// </summary>
        public void CreateSynchronismChildren()
        {
            if (m_menuSynchronism == null)
            {
                return;
            }

            m_menuSynchronism.Children.Clear();

            if (App.Doc == null || App.Doc.AxisList == null)
            {
                return;
            }

            foreach (AxisBase axis in App.Doc.AxisList.OrderBy(x => x.No))
            {
                MainMenu child = new MainMenu(m_menuSynchronism, axis.Name, MainMenu.MenuCommand.SynchronismParameter);
                child.Tips = m_menuSynchronism.Tips;

                //　コマンドパラメーターとして、軸番号を保持しておく
                child.CommandParameter = axis.No;

                m_menuSynchronism.Children.Add(child);
            }
        }

        #endregion
    }
}

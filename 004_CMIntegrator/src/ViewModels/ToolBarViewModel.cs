namespace CMIntegrator.ViewModels
{
    using System.IO;
    using System.Threading;
    using System.Windows.Interop;
    using System.Xml.Serialization;
    using CMIntegrator.Common;
    using CMIntegrator.Models;
    using CMIntegrator.Views;
    using Livet;

    /// <summary>
    /// ViewModel for ToolBar
    /// </summary>
    public class ToolBarViewModel : ViewModel
    {
        /// <summary>
        /// デフォルトツールバー情報ファイル名
        /// </summary>
        private const string XML_FILE_NAME = "ToolBar.xml";

        /// <summary>
        /// ユーザ作業ツールバー情報ファイル名
        /// </summary>
        private const string USER_XML_FILE_NAME = "UserToolBar.xml";

        /// <summary>
        /// Initializes a new instance of the ToolBarViewModel class.
        /// ツールバー初期化
        /// </summary>
        public ToolBarViewModel()
        {
            // ツールメニューの作成
            this.MenuItems = new ToolBarMenu();
            // A default menu is built at construction, so MenuItems is never null before a user
            // file is loaded.
            this.MenuItems.CreateMenu();
        }

        /// <summary>
        /// Gets the MenuItems
        /// 全メニューアイテム
        /// </summary>
        public ToolBarMenu MenuItems { get; private set; }

        /// <summary>
        /// Gets the FileMenu
        /// ファイルメニューアイテム
        /// </summary>
        public ToolBarMenu FileMenu
        {
            get
            {
                // Each menu getter filters the current MenuItems. After Load or MakeDefault
                // replaces MenuItems, the next read reflects the new set.
                return this.MenuItems.GetToolBarMenu(ToolBarMenu.ToolBarType.File, this.MenuItems);
            }
        }

        /// <summary>
        /// Gets the EditMenu
        /// 編集メニューアイテム
        /// </summary>
        public ToolBarMenu EditMenu
        {
            get
            {
                return this.MenuItems.GetToolBarMenu(ToolBarMenu.ToolBarType.Edit, this.MenuItems);
            }
        }

        /// <summary>
        /// Gets the DisplayMenu
        /// 表示メニューアイテム
        /// </summary>
        public ToolBarMenu DisplayMenu
        {
            get
            {
                return this.MenuItems.GetToolBarMenu(ToolBarMenu.ToolBarType.Display, this.MenuItems);
            }
        }

        /// <summary>
        /// Gets the OnlineMenu
        /// オンラインメニューアイテム
        /// </summary>
        public ToolBarMenu OnlineMenu
        {
            get
            {
                return this.MenuItems.GetToolBarMenu(ToolBarMenu.ToolBarType.Online, this.MenuItems);
            }
        }

        /// <summary>
        /// Gets the DebugMenu
        /// デバッグメニューアイテム
        /// </summary>
        public ToolBarMenu DebugMenu
        {
            get
            {
                return this.MenuItems.GetToolBarMenu(ToolBarMenu.ToolBarType.Debug, this.MenuItems);
            }
        }

        /// <summary>
        /// Gets the ParameterMenu
        /// パラメータメニューアイテム
        /// </summary>
        public ToolBarMenu ParameterMenu
        {
            get
            {
                return this.MenuItems.GetToolBarMenu(ToolBarMenu.ToolBarType.Parameter, this.MenuItems);
            }
        }

        /// <summary>
        /// Gets the HelpMenu
        /// ヘルプメニューアイテム
        /// </summary>
        public ToolBarMenu HelpMenu
        {
            get
            {
                return this.MenuItems.GetToolBarMenu(ToolBarMenu.ToolBarType.Help, this.MenuItems);
            }
        }

        /// <summary>
        /// Gets the OtherMenu
        /// その他メニューアイテム
        /// </summary>
        public ToolBarMenu OtherMenu
        {
            get
            {
                return this.MenuItems.GetToolBarMenu(ToolBarMenu.ToolBarType.Other, this.MenuItems);
            }
        }


        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize()
        {
        }
        
        /// <summary>
        /// ユーザツールバー定義ファイルの保存
        /// </summary>
        /// <returns>自身のメニューアイテム情報をファイル保存する。処理結果</returns>
        public bool SaveUserToolBar()
        {
            // The user layout is saved to the work folder under a fixed name. The result is
            // whatever SaveXMLFile reports.
            return this.MenuItems.SaveXMLFile(Path.Combine(CommonFunc.getWorkFolderPath(), USER_XML_FILE_NAME));
        }

        /// <summary>
        /// ユーザツールバー定義ファイルの構築
        /// </summary>
        /// <returns>自身のメニューアイテム情報をファイルから取得して設定する。処理結果</returns>
        public bool LoadUserToolBar()
        {
            // FromXMLFile may yield null, for example when no file exists, which is handled by the
            // check below.
            ToolBarMenu tmpToolBarMenu = ToolBarMenu.FromXMLFile(Path.Combine(CommonFunc.getWorkFolderPath(), USER_XML_FILE_NAME));

            // 作業フォルダに保存されているユーザツールバー設定は言語が違う場合は取得しない
            if (tmpToolBarMenu != null && tmpToolBarMenu.CultureName == Thread.CurrentThread.CurrentCulture.Name)
            {
                this.MenuItems = tmpToolBarMenu;
                return true;
            }

            return false;
        }

        /// <summary>
        /// ツールバー初期化
        /// </summary>
        /// <returns>処理結果</returns>
        public bool MakeDefaultToolBar()
        {
            // Rebuilds the built-in menu in memory. This drops the current customisation but does
            // not change the saved user file.
            ToolBarMenu tmpToolBarMenu = new ToolBarMenu();
            tmpToolBarMenu.CreateMenu();

            if (tmpToolBarMenu != null)
            {
                this.MenuItems = tmpToolBarMenu;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 画面を破棄する
        /// </summary>
        /// <param name="disposing">Dispose呼び出しの識別フラグ</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}

/*
 * Holds the toolbar's ToolBarMenu tree and exposes its File, Edit, Display, Online and Cursor
 * groups as separate properties for the view to bind. Each group property looks its group up in
 * MenuItems on every read, so the result always comes from whichever tree is current.
 * MakeDefaultToolBar swaps in a freshly built tree and raises notifications for the tree and for
 * every group, so bindings re-read all of them.
 */
using CMTimeChart.Models;

using System.IO;


namespace CMTimeChart.ViewModels
{
    public class ToolBarViewModel : Livet.ViewModel
    {
        /// <summary>
        /// ツールバー設定XMLファイル名
        /// </summary>
        private const string XML_FILE_NAME = @"ToolBar.xml";

        private const string USER_XML_FILE_NAME = @"UserToolBar.xml";

        #region Proparty

        /// <summary>
        /// メニュー項目
        /// </summary>
        public ToolBarMenu MenuItems { get; private set; }

        /// <summary>
        /// ファイル処理のToolBarMenu
        /// </summary>
        public ToolBarMenu FileMenu
        {
            get
            {
                // The group is found by its type on every read and not cached; the other group
                // properties work the same way.
                return MenuItems.GetToolBarMenu(ToolBarMenu.ToolBarType.File, MenuItems);
            }
        }

        /// <summary>
        /// 編集処理のToolBarMenu
        /// </summary>
        public ToolBarMenu EditMenu
        {
            get
            {
                return  MenuItems.GetToolBarMenu(ToolBarMenu.ToolBarType.Edit, MenuItems);
            }
        }

        /// <summary>
        /// 表示処理のToolBarMenu
        /// </summary>
        public ToolBarMenu DisplayMenu
        {
            get
            {
                return MenuItems.GetToolBarMenu(ToolBarMenu.ToolBarType.Display, MenuItems);
            }
        }

        /// <summary>
        /// オンライン処理のToolBarMenu
        /// </summary>
        public ToolBarMenu OnlineMenu
        {
            get
            {
                return MenuItems.GetToolBarMenu(ToolBarMenu.ToolBarType.Online, MenuItems);
            }
        }

        /// <summary>
        /// カーソル処理のToolBarMenu
        /// </summary>
        public ToolBarMenu CursorMenu
        {
            get
            {
                return MenuItems.GetToolBarMenu(ToolBarMenu.ToolBarType.Cursor, MenuItems);
            }
        }



       #endregion Property

            /// <summary>
        /// コンストラクタ
        /// </summary>
        public ToolBarViewModel()
        {
            // The tree is built and filled at construction, so the group properties have a tree to
            // search from the first binding.
            MenuItems = new ToolBarMenu();
            MenuItems.CreateMenu();

        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
        }


        /// <summary>
        /// デフォルトのツールバー設定載る
        /// </summary>
        /// <returns></returns>
        public bool MakeDefaultToolBar()
        {
            ToolBarMenu newMenu;
            newMenu = new ToolBarMenu();
            // A new tree is built rather than resetting the old one. Views holding the old group
            // objects switch only when the notifications below make them read again.
            newMenu.CreateMenu();
            if (newMenu != null)
            {
                MenuItems = newMenu;
                // All six names are raised because the group properties are derived from MenuItems
                // and would otherwise keep showing the old tree's groups.
                RaisePropertyChanged("MenuItems");
                RaisePropertyChanged("FileMenu");
                RaisePropertyChanged("EditMenu");
                RaisePropertyChanged("DisplayMenu");
                RaisePropertyChanged("OnlineMenu");
                RaisePropertyChanged("CursorMenu");
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Dispose時の処理
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄する場合はtrue</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

    }


}

/*
 * Builds and queries the toolbar tree of the chart window on top of MainMenu. CreateMenu hangs
 * five group nodes under the root, each tagged with a ToolBarType, and fills each group with
 * command items that carry a MenuCommand, an icon key, tip text and, for most, a shortcut label.
 * GetToolBarMenu finds a node by type with a depth-first search. A node's Visibility and IsChecked
 * are two views of one field: checking shows the toolbar, unchecking collapses it, and hiding a
 * toolbar asks the main frame view model to refresh its toolbar check state.
 */
using System;
using System.Windows;
using CMTimeChart.Common;
using CMIntegrator.Common;
using CMTimeChart.ViewModels;
using CMTimeChart.Properties;

namespace CMTimeChart.Models
{
    public class ToolBarMenu : MainMenu
    {
        /// <summary>
        /// In CreateMenu, group nodes use File, Edit, Online, Display or Cursor and command items
        /// keep Child; this class never assigns Parent, Setting, Help or Other.
        /// </summary>
        public enum ToolBarType
        {
            Parent,
            Child,
            File,
            Edit,
            Setting,
            Display,
            Cursor,
            Online,
            Help,
            Other,
        }

        #region Private変数
        /// <summary>
        /// Band and BandIndex are only stored and announced here; nothing in this class reads them.
        /// </summary>
        private int m_numBand;
        private int m_numBandIndex;
        /// <summary>
        /// Child is the default, so the parameterless constructor and the command-item constructor
        /// both produce nodes typed Child.
        /// </summary>
        private ToolBarType m_toolbarType = ToolBarType.Child;
        /// <summary>
        /// This is left at the enum default, which for System.Windows.Visibility is Visible, so a
        /// new node starts shown and IsChecked reads true.
        /// </summary>
        private Visibility m_visibility;
        #endregion

        #region constructor
        public ToolBarMenu()
        {
        }

        public ToolBarMenu(ToolBarMenu parent, string strName, ToolBarType type)
            : base(parent, strName)
        {
            m_toolbarType = type;
        }

        /// <summary>
        /// Command items take no type and so stay Child, which means a search for Child matches
        /// them.
        /// </summary>
        public ToolBarMenu(ToolBarMenu parent, string strName, MainMenu.MenuCommand command, IconManager.IconKeys iconKey)
            : base(parent, strName, command, iconKey)
        {
        }
        #endregion


        #region Publicプロパティ(MVVM)
        /// <summary>
        /// バンド
        /// </summary>
        public int Band
        {
            set
            {
                if (m_numBand == value)
                    return;
                m_numBand = value;
                RaisePropertyChanged("Band");
            }
            get { return m_numBand; }
        }

        /// <summary>
        /// バンドインデックス
        /// </summary>
        public int BandIndex
        {
            set
            {
                if (m_numBandIndex == value)
                    return;
                m_numBandIndex = value;
                RaisePropertyChanged("BandIndex");
            }
            get { return m_numBandIndex; }
        }

        /// <summary>
        /// ツールバータイプ
        /// </summary>
        public ToolBarType Type
        {
            set
            {
                if (m_toolbarType == value)
                    return;
                m_toolbarType = value;
                RaisePropertyChanged("Type");
            }
            get { return m_toolbarType; }
        }

        /// <summary>
        /// 表示状態
        /// </summary>
        public Visibility Visibility
        {
            set
            {
                if (m_visibility == value)
                    return;
                m_visibility = value;
                RaisePropertyChanged("Visibility");

                // Only a change away from Visible triggers the refresh, and only once the main
                // frame exists; showing a toolbar again does not call
                // UpdateMenuCommandToolBarCheck.
                if ((App.Doc.MainFrame != null)
                && (m_visibility != Visibility.Visible))
                {
                    MainFrameViewModel VM = App.Doc.MainFrame.DataContext as MainFrameViewModel;
                    VM.UpdateMenuCommandToolBarCheck();
                }
            }
            get { return m_visibility; }
        }

        /// <summary>
        /// チェック
        /// </summary>
        public bool IsChecked
        {
            set
            {
                // True maps to Visible and false to Collapsed, never Hidden, so unchecking a
                // visible toolbar always runs the refresh in the Visibility setter.
                if (value == true)
                    Visibility = Visibility.Visible;
                else
                    Visibility = Visibility.Collapsed;
                // This is raised even when Visibility was already in the requested state. Setting
                // Visibility directly raises no IsChecked notification, so bindings on IsChecked
                // refresh only through this setter.
                RaisePropertyChanged("IsChecked");
            }
            get
            {
                // Hidden and Collapsed both read as unchecked.
                if (Visibility == Visibility.Visible)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// ツールバー用のヒント情報
        /// </summary>
        public string ToolBarTip
        {
            // The tip is computed on every read and raises no change notification, so it reflects
            // new Name, ShortcutKey or Tips values only when a binding reads it again.
            get
            {
                string strTip = string.Empty;
                // The tip is the name, then the shortcut in parentheses, then a line break, then
                // Tips. With ShortcutKey "Ctrl+S" the result is Name + "(Ctrl+S)" + NewLine +
                // Tips; with no shortcut the parenthesised part is dropped.
                if (string.IsNullOrEmpty(ShortcutKey))
                    strTip = Name + Environment.NewLine + Tips;
                else
                    strTip = Name + string.Format("({0})", ShortcutKey) + Environment.NewLine + Tips;

                return strTip;
            }
        }

        #endregion

        #region Methode
        /// <summary>
        /// メニューを作成
        /// </summary>
        public override void CreateMenu()
        {
            //----|ファイル(F)|----
            ToolBarMenu FileMenu = new ToolBarMenu(this, Resources.TC1000_00_01010, ToolBarType.File);
            // Groups are appended to this root's Children in the order File, Edit, Online,
            // Display, Cursor. Nothing is cleared first, so a second call appends a second full
            // set.
            base.Children.Add(FileMenu);

            // Command items are created with this root as the parent argument, even though they
            // are added to a group's Children below.
            ToolBarMenu ImportMenu = new ToolBarMenu(
                this, Resources.TC1000_00_01020, MenuCommand.Import,IconManager.IconKeys.OPEN_FILE)
                {
                    Tips = Resources.TC1000_00_01190,
                    ShortcutKey = "Ctrl+O"
                };
            FileMenu.Children.Add(ImportMenu);

            ToolBarMenu SaveMenu = new ToolBarMenu(
                this, Resources.TC1000_00_01030, MenuCommand.OverwriteSave, IconManager.IconKeys.SAVE_FILE)
                {
                    Tips = Resources.TC1000_00_01200,
                    ShortcutKey = "Ctrl+S"
                };
            FileMenu.Children.Add(SaveMenu);

            //----|編集(E)|----
            ToolBarMenu EditMenu = new ToolBarMenu(this, Resources.TC1000_00_01040, ToolBarType.Edit);
            base.Children.Add(EditMenu);

            ToolBarMenu SearchMenu = new ToolBarMenu(
                this, Resources.TC1000_00_01050, MenuCommand.Search, IconManager.IconKeys.EDIT_FIND)
                {
                    Tips = Resources.TC1000_00_01230,
                    ShortcutKey = "Ctrl+F"
                };
            EditMenu.Children.Add(SearchMenu);

            //---|オンライン(O)|---------------------------
            ToolBarMenu OnlineMenu = new ToolBarMenu(this, Resources.TC1000_00_01140, ToolBarType.Online);
            base.Children.Add(OnlineMenu);

            // The four online items have tips but no ShortcutKey, so their ToolBarTip has no
            // parenthesised part.
            ToolBarMenu DownloadMenu = new ToolBarMenu(
                this, Resources.TC1000_00_01150, MenuCommand.OnlineLoggingDownload, IconManager.IconKeys.ONLINE_TRACE_DOWNLOAD)
                {
                    Tips = Resources.TC1000_00_01560
                };
            OnlineMenu.Children.Add(DownloadMenu);

            ToolBarMenu StartMenu = new ToolBarMenu(
                this, Resources.TC1000_00_01160, MenuCommand.OnlineLoggingStart, IconManager.IconKeys.ONLINE_TRACE_START)
                {
                    Tips = Resources.TC1000_00_01570
                };
            OnlineMenu.Children.Add(StartMenu);

            ToolBarMenu StopMenu = new ToolBarMenu(
                this, Resources.TC1000_00_01170, MenuCommand.OnlineLoggingStop, IconManager.IconKeys.ONLINE_TRACE_STOP)
                {
                    Tips = Resources.TC1000_00_01580
                };
            OnlineMenu.Children.Add(StopMenu);

            ToolBarMenu UploadMenu = new ToolBarMenu(
                this, Resources.TC1000_00_01180, MenuCommand.OnlineLoggingUpload, IconManager.IconKeys.ONLINE_TRACE_DATA_UPLD)
                {
                    Tips = Resources.TC1000_00_01590
                };
            OnlineMenu.Children.Add(UploadMenu);

            //----|表示(V)|----
            ToolBarMenu DispMenu = new ToolBarMenu(this, Resources.TC1000_00_01060, ToolBarType.Display);
            base.Children.Add(DispMenu);

            ToolBarMenu InMenu = new ToolBarMenu(
                this, Resources.TC1000_00_01070, MenuCommand.TimeScaleExpand, IconManager.IconKeys.VIEW_TSCALE_ZOOM_IN)
                {
                    Tips = Resources.TC1000_00_01420,
                    ShortcutKey = "Shift+→"
                };
            // Shortcut texts are only stored in ShortcutKey, which this class reads only to build
            // ToolBarTip.
            DispMenu.Children.Add(InMenu);        

            ToolBarMenu OutMenu = new ToolBarMenu(
                this, Resources.TC1000_00_01080, MenuCommand.TimeScaleReduce, IconManager.IconKeys.VIEW_TSCALE_ZOOM_OUT)
                {
                    Tips = Resources.TC1000_00_01430,
                    ShortcutKey = "Shift+←"
                };
            DispMenu.Children.Add(OutMenu);

            //----|カーソル(C)|----
            ToolBarMenu CursorMenu = new ToolBarMenu(this, Resources.TC1000_00_01090, ToolBarType.Cursor);
            base.Children.Add(CursorMenu);

            // The Cursor group holds four items: selection of A and B first, then the moves to A,
            // B and T.
            ToolBarMenu SelectAB = new ToolBarMenu(
                this, Resources.TC1000_00_01130, MenuCommand.CursorSelectAB, IconManager.IconKeys.CURSOR_SELECT_AB)
                {
                    Tips = Resources.TC1000_00_01520,
                    ShortcutKey = "Shift+C"
                };
            CursorMenu.Children.Add(SelectAB);

            ToolBarMenu MoveA = new ToolBarMenu(
                this, Resources.TC1000_00_01100, MenuCommand.CursorMoveA, IconManager.IconKeys.CURSOR_MOVETO_A)
                {
                    Tips = Resources.TC1000_00_01530,
                    ShortcutKey = "Ctrl+A"
                };
            CursorMenu.Children.Add(MoveA);

            ToolBarMenu MoveB = new ToolBarMenu(
                this, Resources.TC1000_00_01110, MenuCommand.CursorMoveB, IconManager.IconKeys.CURSOR_MOVETO_B)
                {
                    Tips = Resources.TC1000_00_01540,
                    ShortcutKey = "Ctrl+B"
                };
            CursorMenu.Children.Add(MoveB);

            ToolBarMenu MoveT = new ToolBarMenu(
                this, Resources.TC1000_00_01120, MenuCommand.CursorMoveT, IconManager.IconKeys.CURSOR_MOVETO_T)
                {
                    Tips = Resources.TC1000_00_01550,
                    ShortcutKey = "Ctrl+T"
                };
            CursorMenu.Children.Add(MoveT);
        }

        /// <summary>
        /// 指定したTypeのメニューを返す
        /// </summary>
        public ToolBarMenu GetToolBarMenu(ToolBarType type, ToolBarMenu menuTarget)
        {
            // The result stays null when no node below menuTarget matches; menuTarget itself is
            // never compared.
            ToolBarMenu menuResult = null;

            // メニューを検索する
            foreach (ToolBarMenu childMenu in menuTarget.Children)
            {
                // The search is depth-first and pre-order, and the foreach casts each child to
                // ToolBarMenu. A matching child ends the search before its own children are
                // visited, and a child that does not match is searched fully before its next
                // sibling.
                if (childMenu.Type == type)
                {
                    // 一致するToolBarMenuは存在する
                    menuResult = childMenu;
                    break;
                }

                else
                {
                    // For example, GetToolBarMenu(ToolBarType.Child, root) passes over the File
                    // group, recurses into it and returns the import item, because command items
                    // keep the default Child type; a search for Setting visits every node and
                    // returns null.
                    menuResult = GetToolBarMenu(type, childMenu);
                    if (menuResult != null)
                        break;
                }
            }

            return menuResult;
        }
        #endregion

    }
}

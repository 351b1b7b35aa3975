/*
 * Presents the main menu's check states as WPF Visibility values so that toolbars, panels and
 * chart cursors can bind to them, and keeps those states consistent with each other and with the
 * shared CursorInfo. Each property reads and writes the IsChecked flag of the menu item found by
 * its command in the MenuItems tree, so the tree is the only store of these states and no separate
 * fields are kept. Changes flow both ways. Setters write the flag, and listeners on the menu items
 * turn an IsChecked change into the matching property notification. The cursor setters also update
 * CursorInfo, adjust the A, B and AB selection items, and ask the main frame view model to
 * re-query its cursor commands.
 */
using System.Collections.Generic;

using CMTimeChart.Models;
using System.Windows;

namespace CMTimeChart.ViewModels
{
    /// <summary>
    /// The constructor builds the menu tree and attaches listeners, and Dispose detaches them, so
    /// every menu state stays readable through these properties for the life of the instance.
    /// </summary>
    public class MainMenuViewModel : Livet.ViewModel
    {
        #region Property

        /// <summary>
        /// メニュー項目
        /// </summary>
        public MainMenu MenuItems { get; private set; }

        /// <summary>
        /// 表示切替＞ツールバーの表示状態
        /// </summary>
        public Visibility ToolBarVisibility
        {
            get
            {
                // The lookup runs on every read, so the value always comes from the current flag
                // in the tree rather than from a cached copy.
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.ToolBar, MenuItems);
                // If no item exists for this command the lookup result is null, and
                // GetVisibilityFromMenu turns that into Visible.
                return GetVisibilityFromMenu(menu);
            }
            set
            {
                // Only Visible counts as checked, so Hidden and Collapsed both clear the flag. No
                // notification is raised here; it arrives through mainmenu_PropertyChanged when
                // the item reports its IsChecked change.
                MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.ToolBar, MenuItems).IsChecked = (value == Visibility.Visible)? true : false;
            }
        }

        /// <summary>
        /// 表示切替＞ステータスバーの表示状態
        /// </summary>
        public Visibility StatusBarVisibility
        {
            get
            {
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.StatusBar, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set
            {
                MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.StatusBar, MenuItems).IsChecked = (value == Visibility.Visible) ? true : false;
            }
        }

        /// <summary>
        /// 表示切替＞デバイスリストの表示状態
        /// </summary>
        public Visibility DeviceListVisibility
        {
            get
            {
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.DispDeviceList, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set
            {
                MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.DispDeviceList, MenuItems).IsChecked = (value == Visibility.Visible) ? true : false;
            }
        }

        /// <summary>
        /// 表示切替＞ロギングモニタの表示状態
        /// </summary>
        public Visibility LoggingMonitorVisibility
        {
            get
            {
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.DispLoggingMonitor, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set
            {
                MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.DispLoggingMonitor, MenuItems).IsChecked = (value == Visibility.Visible) ? true : false;
            }
        }

        /// <summary>
        /// 表示切替＞トリガ条件設定の表示状態
        /// </summary>
        public Visibility TriggerConditionVisibility
        {
            get
            {
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.DispTriggerCondSet, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set
            {
                // The panel setters all follow the ToolBarVisibility pattern, with only the
                // command differing.
                MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.DispTriggerCondSet, MenuItems).IsChecked = (value == Visibility.Visible) ? true : false;
            }
        }

        /// <summary>
        /// カーソル＞カーソルＡの表示状態
        /// </summary>
        public Visibility CursorAVisibility
        {
            get
            {
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.ReverseCursorVisibledA, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set
            {
                // Unlike the panel setters, the cursor setters raise their own notification at
                // once and then mirror the value into the shared CursorInfo.
                MenuItems.GetMenuFromMenuCommand( MainMenu.MenuCommand.ReverseCursorVisibledA, MenuItems).IsChecked = (value == Visibility.Visible) ? true : false;
                RaisePropertyChanged("CursorAVisibility");
                CursorInfo.CursorVisibledA = (value == Visibility.Visible) ? true : false;


                // Hiding A must also drop A from the selection. When AB is selected, the
                // CursorSelectAVisibility assignment runs while AB is still Visible, so it takes
                // that setter's else branch and clears only A. B is then set Visible, and AB is
                // collapsed last; its setter leaves A and B alone when turned off. The result is
                // that only B is selected. If AB was already collapsed, only A is cleared and B
                // keeps its state.
                if (CursorInfo.CursorVisibledA == false)
                {
                    // Ａの表示がＯＦＦになった場合はＢを選択状態に移行
                    CursorSelectAVisibility = Visibility.Collapsed;
                    if (CursorSelectABVisibility == Visibility.Visible)
                    {
                        // 同時選択状態の場合はＢに切替
                        CursorSelectBVisibility = Visibility.Visible;
                        CursorSelectABVisibility = Visibility.Collapsed;
                    }

                    // All three are raised again after the nested setters so that bindings see the
                    // final combination.
                    RaisePropertyChanged("CursorSelectAVisibility");
                    RaisePropertyChanged("CursorSelectBVisibility");
                    RaisePropertyChanged("CursorSelectABVisibility");

                }

                // The null check skips the command refresh when no main frame view model is set.
                // Otherwise the select commands and the A move command are re-queried so they can
                // enable or disable as cursor A appears or disappears.
                if (App.Doc.MainFrameVM != null)
                {
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectA();
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectB();
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectAB();
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorMoveA();
                }
            }
        }
        /// <summary>
        /// カーソル＞カーソルＢの表示状態
        /// </summary>
        public Visibility CursorBVisibility
        {
            get
            {
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.ReverseCursorVisibledB, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set
            {
                MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.ReverseCursorVisibledB, MenuItems).IsChecked = (value == Visibility.Visible) ? true : false;
                RaisePropertyChanged("CursorBVisibility");
                CursorInfo.CursorVisibledB = (value == Visibility.Visible) ? true : false;

                // This mirrors CursorAVisibility: hiding B clears B's selection, and if AB was
                // selected, only A is left selected.
                if (CursorInfo.CursorVisibledB == false)
                {
                    // Ｂの表示がＯＦＦになった場合はＡを選択状態に移行
                    CursorSelectBVisibility = Visibility.Collapsed;
                    if (CursorSelectABVisibility == Visibility.Visible)
                    {
                        // 同時選択状態の場合はＡに切替
                        CursorSelectAVisibility = Visibility.Visible;
                        CursorSelectABVisibility = Visibility.Collapsed;
                    }
                    RaisePropertyChanged("CursorSelectAVisibility");
                    RaisePropertyChanged("CursorSelectBVisibility");
                    RaisePropertyChanged("CursorSelectABVisibility");
                }

                if (App.Doc.MainFrameVM != null)
                {
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectA();
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectB();
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectAB();
                    // This refreshes the B move command instead of the A one.
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorMoveB();
                }

            }
        }

        /// <summary>
        /// カーソル＞カーソルＴの表示状態
        /// </summary>
        public Visibility CursorTVisibility
        {
            get
            {
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.ReverseCursorVisibledT, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set
            {
                MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.ReverseCursorVisibledT, MenuItems).IsChecked = (value == Visibility.Visible) ? true : false;
                RaisePropertyChanged("CursorTVisibility");
                // Cursor T takes no part in the A, B and AB selection, so only its visible flag
                // and the T move command are updated.
                CursorInfo.CursorVisibledT = (value == Visibility.Visible) ? true : false;

                if (App.Doc.MainFrameVM != null)
                {
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorMoveT();
                }

            }
        }

        /// <summary>
        /// カーソル＞カーソル選択Ａ
        /// </summary>
        public Visibility CursorSelectAVisibility
        {
            get
            {
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectA, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set
            {
                // When AB is not selected, choosing A alone also writes AB's flag to false and
                // raises it again, which keeps AB off. When AB is selected, only A's own flag and
                // CursorInfo.CursorSelectedA change, and AB stays checked.
                if (CursorSelectABVisibility == Visibility.Collapsed)
                {
                    MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectA, MenuItems).IsChecked = (value == Visibility.Visible) ? true : false;
                    RaisePropertyChanged("CursorSelectAVisibility");
                    CursorInfo.CursorSelectedA = (value == Visibility.Visible) ? true : false;
                    MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectAB, MenuItems).IsChecked = false;
                    RaisePropertyChanged("CursorSelectABVisibility");
                }
                else
                {
                    MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectA, MenuItems).IsChecked = (value == Visibility.Visible) ? true : false;
                    CursorInfo.CursorSelectedA = (value == Visibility.Visible) ? true : false;
                    RaisePropertyChanged("CursorSelectAVisibility");
                }

                // Any change to one of the three selection flags re-queries all three select
                // commands, so each one's enabled state is recomputed.
                if (App.Doc.MainFrameVM != null)
                {
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectA();
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectB();
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectAB();
                }

            }
        }
        /// <summary>
        /// カーソル＞カーソル選択Ｂ
        /// </summary>
        public Visibility CursorSelectBVisibility
        {
            get
            {
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectB, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set
            {
                // This has the same two branches as CursorSelectAVisibility, applied to B.
                if (CursorSelectABVisibility == Visibility.Collapsed)
                {
                    MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectB, MenuItems).IsChecked = (value == Visibility.Visible) ? true : false;
                    RaisePropertyChanged("CursorSelectBVisibility");
                    CursorInfo.CursorSelectedB = (value == Visibility.Visible) ? true : false;
                    MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectAB, MenuItems).IsChecked = false;
                    RaisePropertyChanged("CursorSelectABVisibility");
                }
                else
                {
                    MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectB, MenuItems).IsChecked = (value == Visibility.Visible) ? true : false;
                    CursorInfo.CursorSelectedB = (value == Visibility.Visible) ? true : false;
                    RaisePropertyChanged("CursorSelectBVisibility");
                }

                if (App.Doc.MainFrameVM != null)
                {
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectA();
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectB();
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectAB();
                }
            }
        }
        /// <summary>
        /// カーソル＞カーソル選択ＡＢ
        /// </summary>
        public Visibility CursorSelectABVisibility
        {
            get
            {
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectAB, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set
            {
                // Turning AB on checks A and B by writing their menu flags directly, not through
                // their setters. Only the check marks change, and CursorInfo.CursorSelectedA and
                // CursorSelectedB keep their previous values. Turning AB off leaves the A and B
                // flags as they were.
                MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectAB, MenuItems).IsChecked = (value == Visibility.Visible) ? true : false;
                this.RaisePropertyChanged("CursorSelectABVisibility");
                CursorInfo.SimultaneousSelection = (value == Visibility.Visible) ? true : false;
                if (CursorInfo.SimultaneousSelection == true)
                {
                    MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectA, MenuItems).IsChecked = true;
                    RaisePropertyChanged("CursorSelectAVisibility");

                    MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectB, MenuItems).IsChecked = true;
                    RaisePropertyChanged("CursorSelectBVisibility");
                }

                if (App.Doc.MainFrameVM != null)
                {
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectA();
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectB();
                    App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectAB();
                }
            }
        }

        /// <summary>
        /// This is taken from App.Doc.CursorInfo in the constructor when App.Doc exists; otherwise
        /// it stays null until the CursorInfo setter assigns it. The cursor setters write into it.
        /// </summary>
        private CursorInfo m_cursorInfo;
        public CursorInfo CursorInfo
        {

            get
            {
                return m_cursorInfo;
            }
            set
            {
                m_cursorInfo = value;
                RaisePropertyChanged("CursorInfo");
            }
        }

        /// <summary>
        /// This keeps one listener per menu item so that Dispose can detach each of them.
        /// </summary>
        private List<Livet.EventListeners.PropertyChangedEventListener> m_listnerList = new List<Livet.EventListeners.PropertyChangedEventListener>();

        #endregion Property

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainMenuViewModel()
        {
            // CreateMenu must fill the tree before AddListerHandler runs, because listeners are
            // attached only to the children present at that moment. Items added later get no
            // listener, and their IsChecked changes raise nothing here.
            MenuItems = new MainMenu(null, string.Empty);
            MenuItems.CreateMenu();

            AddListerHandler(MenuItems);

            // Without App.Doc, m_cursorInfo stays unset.
            if (App.Doc != null)
                m_cursorInfo = App.Doc.CursorInfo;

        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Dispose時の処理
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄する場合はtrue</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the listeners unhooks mainmenu_PropertyChanged from each menu item, so the
            // items stop calling back into this view model.
            base.Dispose(disposing);

            foreach (Livet.EventListeners.PropertyChangedEventListener listner in m_listnerList)
            {
                listner.Dispose();
            }
        }

        /// <summary>
        /// MainMenuからWindowsのVisibilityを取得する
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        private Visibility GetVisibilityFromMenu(MainMenu menu)
        {
            // A missing item reads as Visible, so a command with no menu entry never hides its
            // element.
            if (menu == null)
            {
                return Visibility.Visible;
            }

            if (menu.IsChecked)
            {
                return Visibility.Visible;
            }
            else
            {
                // Collapsed is used rather than Hidden, so an unchecked element also gives up its
                // layout space.
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// MainMenuにPropertyChanegイベントを登録する
        /// </summary>
        /// <param name="menuTarget"></param>
        private void AddListerHandler(MainMenu menuTarget)
        {
            // The walk is recursive and depth first, and the root passed in gets no listener of
            // its own, only its descendants. For example, a root with one child that itself has
            // two children gets three listeners.
            foreach (MainMenu menu in menuTarget.Children)
            {
                Livet.EventListeners.PropertyChangedEventListener listner = new Livet.EventListeners.PropertyChangedEventListener(menu);
                listner.RegisterHandler(mainmenu_PropertyChanged);
                m_listnerList.Add(listner);

                AddListerHandler(menu);
            }
        }


        /// <summary>
        /// PropertyChangeイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mainmenu_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The cast holds because listeners are attached only to MainMenu items.
            MainMenu the_menu = (MainMenu)sender;
            // Only IsChecked changes on the listed commands are forwarded, and every other
            // property name or command is ignored. The T cursor command has no branch; its setter
            // raises its own notification instead.
            if ((the_menu.CommandInfo == MainMenu.MenuCommand.ToolBar) && (e.PropertyName == "IsChecked"))
            {
                RaisePropertyChanged("ToolBarVisibility");
            }
            else if ((the_menu.CommandInfo == MainMenu.MenuCommand.StatusBar) && (e.PropertyName == "IsChecked"))
            {
                RaisePropertyChanged("StatusBarVisibility");
            }
            else if ((the_menu.CommandInfo == MainMenu.MenuCommand.DispDeviceList) && (e.PropertyName == "IsChecked"))
            {
                RaisePropertyChanged("DeviceListVisibility");

            }
            else if ((the_menu.CommandInfo == MainMenu.MenuCommand.DispTriggerCondSet) && (e.PropertyName == "IsChecked"))
            {
                RaisePropertyChanged("TriggerConditionVisibility");

            }
            else if ((the_menu.CommandInfo == MainMenu.MenuCommand.DispLoggingMonitor) && (e.PropertyName == "IsChecked"))
            {
                RaisePropertyChanged("LoggingMonitorVisibility");

            }
            else if ((the_menu.CommandInfo == MainMenu.MenuCommand.ReverseCursorVisibledA) && (e.PropertyName == "IsChecked"))
            {
                RaisePropertyChanged("CursorAVisibility");

            }
            else if ((the_menu.CommandInfo == MainMenu.MenuCommand.ReverseCursorVisibledB) && (e.PropertyName == "IsChecked"))
            {
                RaisePropertyChanged("CursorBVisibility");
            }
            else if ((the_menu.CommandInfo == MainMenu.MenuCommand.CursorSelectA) && (e.PropertyName == "IsChecked"))
            {
                RaisePropertyChanged("CursorSelectAVisibility");
            }
            else if ((the_menu.CommandInfo == MainMenu.MenuCommand.CursorSelectB) && (e.PropertyName == "IsChecked"))
            {
                RaisePropertyChanged("CursorSelectBVisibility");
            }
            else if ((the_menu.CommandInfo == MainMenu.MenuCommand.CursorSelectAB) && (e.PropertyName == "IsChecked"))
            {
                RaisePropertyChanged("CursorSelectABVisibility");
            }

        }
    }
}

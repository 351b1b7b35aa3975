/*
 * Exposes four pane visibilities (tool bar, tree menu, guidance bar, status bar) as views of the
 * IsChecked state of the matching items in the MainMenu tree. The constructor builds the tree and
 * attaches a PropertyChangedEventListener to every item below the root. When a listened item's
 * IsChecked changes, the handler raises change notification for the matching visibility property.
 * Setting a visibility writes IsChecked back, so both directions go through the menu items, and
 * Dispose releases the listeners.
 */
using System.Collections.Generic;
using CMIntegrator.Models;
using Livet.EventListeners;
using System.ComponentModel;
using System.Windows;

namespace CMIntegrator.ViewModels {
    /// <summary>
    /// メインメニューのビューモデル
    /// </summary>
    public class MainMenuViewModel : Livet.ViewModel {
        /// <summary>メインメニューコレクション</summary> 
        public MainMenu MenuItems { get; private set; }

        /// <summary>ツールバー表示設定</summary>
        public Visibility ToolBarVisibility {
            get {
                // Looks the ToolBar item up anywhere under MenuItems and maps its check state; all
                // four properties use the same lookup-then-map pattern.
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.ToolBar, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set {
                // Writing IsChecked fires the item's PropertyChanged, which
                // mainmenu_PropertyChanged turns into a ToolBarVisibility notification, so the
                // setter raises nothing itself; any value other than Visible, Hidden included,
                // unchecks the item.
                MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.ToolBar, MenuItems).IsChecked = (value == Visibility.Visible);
            }
        }
        /// <summary>ツリーメニュー表示設定</summary>
        public Visibility TreeMenuVisibility {
            get {
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.TreeMenu, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set {
                MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.TreeMenu, MenuItems).IsChecked = (value == Visibility.Visible);
            }
        }
        /// <summary>ガイダンスエリア表示設定</summary>
        public Visibility GuidanceBarVisibility {
            get {
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.GuidanceBar, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set {
                MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.GuidanceBar, MenuItems).IsChecked = (value == Visibility.Visible);
            }
        }
        /// <summary>ステータスバー表示設定</summary>
        public Visibility StatusBarVisibility {
            get {
                MainMenu menu = MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.StatusBar, MenuItems);
                return GetVisibilityFromMenu(menu);
            }
            set {
                MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.StatusBar, MenuItems).IsChecked = (value == Visibility.Visible);
            }
        }

        /// <summary>初期化処理</summary>
        public void Initialize() {
        }

        /// <summary>
        /// 削棄処理
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄するかどうか</param>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);

            // Each listener added in AddListerHandler is disposed here, which detaches
            // mainmenu_PropertyChanged from its menu item.
            foreach (var handler in m_listnerList) {
                handler.Dispose();
            }
        }
        /// <summary>メニュー定義XMLファイル名</summary>
        private const string XML_FILE_NAME = "MainMenu.xml";

        /// <summary>イベントリスナー</summary>
        private List<PropertyChangedEventListener> m_listnerList = new List<PropertyChangedEventListener>();

        /// <summary>
        /// コンストラクタ
        /// メインメニュー各項目のビューモデルを生成
        /// </summary>
        public MainMenuViewModel() {
            // The root has no parent and an empty name, and it gets no listener itself, because
            // AddListerHandler only walks the Children of the item it is given.
            MenuItems = new MainMenu(null, string.Empty);
            MenuItems.CreateMenu();
            AddListerHandler(MenuItems);
        }
        /// <summary>
        /// Visibilityプロパティに変更があった場合にイベントを通知するハンドラを追加する。
        /// </summary>
        /// <param name="menuTarget">対象のメニュー</param>
        private void AddListerHandler(MainMenu menuTarget) {
            foreach (MainMenu menu in menuTarget.Children) {
                var listner = new PropertyChangedEventListener(menu);
                // プロパティが変わった場合のハンドラ
                listner.RegisterHandler(mainmenu_PropertyChanged);
                m_listnerList.Add(listner);

                // Depth-first recursion, so nested items at any depth also get a listener, one per
                // item.
                AddListerHandler(menu);
            }
        }
        /// <summary>
        /// Visibilityチェック状態を返却
        /// </summary>
        /// <param name="menu">対象のメニュー</param>
        /// <returns>メニューのチェック状態に応じた表示状態</returns>
        private Visibility GetVisibilityFromMenu(MainMenu menu) {
            // A menu item that cannot be found counts as shown, so the getter returns Visible for
            // an absent command.
            if (menu == null) return Visibility.Visible;

            return menu.IsChecked ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// メインメニューのプロパティ変更イベント
        /// </summary>
        /// <param name="sender">変更されたメニュー</param>
        /// <param name="e">イベント引数</param>
        private void mainmenu_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            var model = (MainMenu)sender;

            // Only IsChecked changes matter and other property changes fall through with no
            // notification; each command maps to exactly one visibility property, so the first
            // match returns.
            if (model.CommandInfo == MainMenu.MenuCommand.ToolBar && e.PropertyName == "IsChecked") {
                RaisePropertyChanged("ToolBarVisibility");
                return;
            }

            if (model.CommandInfo == MainMenu.MenuCommand.TreeMenu && e.PropertyName == "IsChecked") {
                RaisePropertyChanged("TreeMenuVisibility");
                return;
            }

            if (model.CommandInfo == MainMenu.MenuCommand.GuidanceBar && e.PropertyName == "IsChecked") {
                RaisePropertyChanged("GuidanceBarVisibility");
                return;
            }

            if (model.CommandInfo == MainMenu.MenuCommand.StatusBar && e.PropertyName == "IsChecked") {
                RaisePropertyChanged("StatusBarVisibility");
                return;
            }
        }
    }
}

/*
 * Builds and queries the main menu as a tree of MainMenu nodes, each carrying a MenuCommand that
 * says which action it stands for, optional shortcut text, and check flags. CreateMenu is called
 * on a root instance and appends the top-level groups to that root's Children, then fills each
 * group with leaf items, separators and nested submenus; every label and tooltip comes from
 * Resources. GetMenuFromMenuCommand walks any subtree depth-first and returns the first node whose
 * command matches. Property setters fire change notification only when the value actually changes,
 * while constructors write the fields directly without notifying.
 */
using CMTimeChart.Common;
using CMIntegrator.Common;
using CMTimeChart.Properties;

namespace CMTimeChart.Models {
    /// <summary>
    /// メインメニュークラス
    /// </summary>
    public class MainMenu : MenuBase {
        #region メニュー種別

        /// <summary>
        /// メニュー種別列挙型
        /// </summary>
        public enum MenuCommand {
            /// <summary>
            /// None is given to every group header CreateMenu builds, both top-level groups and
            /// submenu headers, so searching the built tree for None returns the first top-level
            /// group rather than an actionable item.
            /// </summary>
            None, //!< なし
            /// <summary>
            /// Separator items are the only ones for which IsSeparator reports true; CreateMenu
            /// always gives them an empty name.
            /// </summary>
            Separator, //!< セパレータ
            CreateNew, //!< 新規作成
            Import, //!< インポート
            OverwriteSave, //!< 上書き保存
            Export, //!< 名前を付けて保存
            Exit, //!< 終了
            Copy, //!< コピー
            Paste, //!< ペースト
            SelectAll, //!< すべて選択
            Search, //!< 検索
            SearchNext, //!< 次を検索
            SearchPrev, //!< 前を検索
            Jump, //!< ジャンプ
            DeviceRegist, //!< デバイス登録/削除
            ToolBar, //!< ツールバー表示
            StatusBar, //!< ステータスバー表示
            ToolBarStatusBar, //!< ツールバー＆ステータスバー
            DispDeviceList, //!< デバイスリスト表示
            DispTriggerCondSet, //!< トリガ条件設定表示
            DispLoggingMonitor, //!< トレースモニタ表示
            XAxisExpand, //!< X軸拡大
            XAxisReduce, //!< X軸縮小
            YAxisExpand, //!< Y軸拡大
            YAxisReduce, //!< Y軸縮小
            WholeExpand, //!< 全体拡大
            WholeReduce, //!< 全体縮小
            ScaleExpand, //!< 振幅拡大
            ScaleReduce, //!< 振幅縮小
            ScaleRaise, //!< 振幅上移動
            ScaleLower, //!< 振幅下移動
            TimeScaleExpand, //!< 時間軸目盛拡大
            TimeScaleReduce, //!< 時間軸目盛縮小
            DispChartDesc, //!< チャート逆順表示
            DispChartAsc, //!< チャート正順表示
            DispChartOver, //!< チャート重ね表示
            DispSet, //!< 表示設定
            ReverseCursorVisibledA, //!< カーソルAの表示・非表示切替
            ReverseCursorVisibledB, //!< カーソルBの表示・非表示切替
            ReverseCursorVisibledT, //!< カーソルTの表示・非表示切替
            CursorSelectA, //!< カーソルAの選択
            CursorSelectB, //!< カーソルBの選択
            CursorSelectAB, //!< カーソルA,Bの選択
            CursorMoveA, //!< カーソルAの移動
            CursorMoveB, //!< カーソルBの移動
            CursorMoveT, //!< カーソルTの移動
            CommunicationSetting, //!< 通信設定
            SelectSlotNumber, //!< スロット番号選択
            OnlineLoggingDownload, //!< OLTデータダウンロード
            OnlineLoggingStart, //!< OLT開始 
            OnlineLoggingStop, //!< OLT終了
            OnlineLoggingUpload, //!< OLTデータアップロード
            /// <summary>
            /// CreateMenu adds this item, with its own separator, only when
            /// App.IsEnableFirmwareInitializeMenu is true.
            /// </summary>
            UploadAndCsvExportLoggingData_ForEngMode, //!< OLTデータアップロード&CSV出力
            /// <summary>
            /// TriggerData_InitParent marks the submenu header, while all 16 slot children share
            /// TriggerData_Init and differ only in CommandParameter, so
            /// GetMenuFromMenuCommand(TriggerData_Init, root) returns the slot 0 child.
            /// </summary>
            TriggerData_InitParent, // !<トリガーデータ初期化(親)
            TriggerData_Init, // !<トリガーデータ初期化(子)
            ImportLoggingData // ! < トレースデータのインポート
        }
        #endregion

        #region メンバ

        /// <summary>
        /// Constructors assign this directly, so building an item raises no CommandInfo
        /// notification; only later changes through the property do.
        /// </summary>
        private MenuCommand m_cmdMenu; //!< 項目種別
        /// <summary>
        /// Stays null unless the seven-argument constructor or the ShortcutKey setter supplies it;
        /// it is plain text such as "Ctrl+O", and nothing in this class binds it to an actual key.
        /// </summary>
        private string m_strShortcutKey; //!< ショートカットキー
        /// <summary>
        /// No constructor sets this, so every item starts unchecked even when IsCheckable is true.
        /// </summary>
        private bool m_bolCheck; //!< チェックボックス
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// ※ XML Serializeの為に使います。
        /// </summary>
        public MainMenu() {
        }

        /// <summary>
        /// メインメニュ作成用
        /// </summary>
        /// <param name="parent">親メニュー</param>
        /// <param name="strName">メニュー名</param>
        public MainMenu(MainMenu parent, string strName)
            : base(parent, strName, IconManager.IconKeys.NONE, string.Empty) {
            // Used for the top-level groups: no icon, empty tooltip and no command of their own.
            m_cmdMenu = MenuCommand.None;
        }
        /// <summary>
        /// セパレータメニュー
        /// </summary>
        /// <param name="parent">親メニュー</param>
        /// <param name="strName">メニュー名</param>
        /// <param name="command">コマンド名</param>
        public MainMenu(MainMenu parent, string strName, MenuCommand command)
            : base(parent, strName, IconManager.IconKeys.NONE, string.Empty) {
            // Used for separators and also for the trigger slot children, whose tooltip is filled
            // in afterwards because this constructor always passes an empty one.
            m_cmdMenu = command;
        }

        /// <summary>
        /// アイコン指定メニュ作成用
        /// </summary>
        /// <param name="parent">親メニュー</param>
        /// <param name="strName">メニュー名</param>
        /// <param name="command">コマンド名</param>
        public MainMenu(MainMenu parent, string strName, MenuCommand command, IconManager.IconKeys iconKey)
            : base(parent, strName, iconKey) {
            // Goes through the three-argument base constructor, so Tips keeps its empty default.
            m_cmdMenu = command;
        }

        /// <summary>
        /// メニュー名、ショートカットキー設定有メニュ作成用
        /// </summary>
        /// <param name="parent">親メニュー</param>
        /// <param name="strName">メニュー名</param>
        /// <param name="command">コマンド名</param>
        public MainMenu(MainMenu parent, string strName, MenuCommand command, IconManager.IconKeys iconKey, string strShortcutKey, bool checkable, string strTips)
            : base(parent, strName, iconKey, strTips) {
            m_cmdMenu = command;
            m_strShortcutKey = strShortcutKey;
            // IsCheckable only says the item may show a check mark; the checked state itself lives
            // in IsChecked and starts false.
            IsCheckable = checkable;

        }
        #endregion

        #region プロパティ

        /// <summary>
        /// 項目種別プロパティ
        /// </summary>
        public MenuCommand CommandInfo {
            get {
                return m_cmdMenu;
            }
            set {
                // Returning early on an equal value keeps PropertyChanged from firing for
                // assignments that change nothing.
                if (m_cmdMenu == value)
                    return;

                m_cmdMenu = value;
                // The string must match the property name exactly, or bindings on CommandInfo will
                // not refresh.
                RaisePropertyChanged("CommandInfo");
            }
        }

        /// <summary>
        /// ショートカットキープロパティ
        /// </summary>
        public string ShortcutKey {
            get {
                return m_strShortcutKey;
            }
            set {
                // Compared as strings with ==, so assigning an equal string raises nothing.
                if (m_strShortcutKey == value)
                    return;

                m_strShortcutKey = value;
                RaisePropertyChanged("ShortcutKey");
            }
        }

        /// <summary>
        /// チェックボックス
        /// </summary>
        public bool IsChecked {
            get {
                return m_bolCheck;
            }
            set {
                // Same guard as the other setters: notification only on a real change of the check
                // state.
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
        public bool IsSeparator {
            get {
                // Computed on every read and has no notification of its own; a binding on
                // IsSeparator is not told when CommandInfo changes.
                return CommandInfo == MenuCommand.Separator;
            }
        }
        #endregion

        /// <summary>
        /// コマンドのパラメーター
        /// </summary>
        public object CommandParameter { get; set; }


        /// <summary>
        /// メニューコマンドからメニュー情報を取得する
        /// </summary>
        /// <param name="cmd">対象MenuCommand</param>
        /// <returns>対象MenuCommandに該当するMenu情報</returns>
        public MainMenu GetMenuFromMenuCommand(MenuCommand cmd, MainMenu menuTarget) {
            // Only menuTarget's descendants are searched, never menuTarget itself, and the
            // instance the method is called on plays no part, so any node can run a search over
            // any subtree.
            MainMenu sear = null;

            // The typed foreach casts each MenuBase child to MainMenu, so a child of another
            // MenuBase type makes the loop throw InvalidCastException.
            foreach (MainMenu menu in menuTarget.Children) {
                // Checking the child before descending makes the search pre-order: a match at a
                // shallower position earlier in the list wins over anything nested below it.
                if (menu.CommandInfo == cmd) {
                    sear = menu;
                    break;
                }
                // Recursion into a leaf finds an empty Children collection (created on demand) and
                // returns null, so the loop just moves on; e.g. searching Exit from the root
                // checks the File group, then descends into it and finds Exit among its items.
                sear = GetMenuFromMenuCommand(cmd, menu);
                // Stopping on the first non-null result keeps later siblings from overwriting a
                // found match with null.
                if (sear != null) break;
            }
            // Null when no node in the subtree carries the command.
            return sear;
        }


        /// <summary>
        /// メインメニューを作る
        /// </summary>
        public virtual void CreateMenu() {
            // Nothing clears Children first, so calling this twice on the same root appends every
            // group a second time.
            MainMenu menu;
            MainMenu target;

            //////ファイル///////
            menu = new MainMenu(this, Resources.TC1000_00_02100);
            // The order of the Add calls is the order the groups and items appear in Children.
            this.Children.Add(menu);

            // Leaf items pass their group as parent, so Parent on each returns the File group.
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_02110, MainMenu.MenuCommand.Import, IconManager.IconKeys.OPEN_FILE, "Ctrl+O", false, Resources.TC1000_00_01190));
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_02120, MainMenu.MenuCommand.OverwriteSave, IconManager.IconKeys.SAVE_FILE, "Ctrl+S", false, Resources.TC1000_00_01200));
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_02130, MainMenu.MenuCommand.Export, IconManager.IconKeys.NONE, string.Empty, false, Resources.TC1000_00_01210));

            // -------------------
            // ファームウェア初期化メニュー表示フラグ(TRUE表示 FALSE非表示)
            // -------------------
            if (App.IsEnableFirmwareInitializeMenu == true) {
                // With the flag false the File group reads Import, OverwriteSave, Export,
                // separator, ImportLoggingData, separator, Exit; with it true a separator and the
                // CSV export item sit between Export and the next separator.
                menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
                menu.Children.Add(new MainMenu(menu, Resources.TC0100_00_03140, MainMenu.MenuCommand.UploadAndCsvExportLoggingData_ForEngMode, IconManager.IconKeys.NONE, string.Empty, false, Resources.TC0100_00_03150));
            }

            // This separator is added whatever the flag, so with the flag true two separators
            // bracket the CSV export item.
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
            menu.Children.Add(new MainMenu(menu, Resources.TC0100_00_03200, MainMenu.MenuCommand.ImportLoggingData, IconManager.IconKeys.NONE, string.Empty, false, Resources.TC0100_00_03210));

            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));

            // Exit closes the File group; none of its items are checkable.
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_02140, MainMenu.MenuCommand.Exit, IconManager.IconKeys.NONE, string.Empty, false, Resources.TC1000_00_01220));
            
            //////編集///////
            menu = new MainMenu(this, Resources.TC1000_00_02150);
            // Edit group holds the search and jump items only, each with a shortcut text.
            this.Children.Add(menu);
            // Search is the only item in this group that has an icon.
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00090, MainMenu.MenuCommand.Search, IconManager.IconKeys.EDIT_FIND, "Ctrl+F", false, Resources.TC1000_00_01230));
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00100, MainMenu.MenuCommand.SearchNext, IconManager.IconKeys.NONE, "F3", false, Resources.TC1000_00_01240));
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00110, MainMenu.MenuCommand.SearchPrev, IconManager.IconKeys.NONE, "Shift+F3", false, Resources.TC1000_00_01250));
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00120, MainMenu.MenuCommand.Jump, IconManager.IconKeys.NONE, "Ctrl+J", false, Resources.TC1000_00_01260));

            //////デバイス///////
            menu = new MainMenu(this, Resources.TC1000_00_00130);
            this.Children.Add(menu);
            // Device registration sits alone above a separator and the trigger initialization
            // submenu.
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00140, MainMenu.MenuCommand.DeviceRegist, IconManager.IconKeys.NONE, string.Empty, false, Resources.TC1000_00_01270));
            menu.Children.Add(new MainMenu(menu, string.Empty, MenuCommand.Separator));

            // トリガデータ初期化メニューの項目(親)
            target = new MainMenu(menu, Resources.TC1000_00_00600, MainMenu.MenuCommand.TriggerData_InitParent, IconManager.IconKeys.NONE, string.Empty, false, Resources.TC0100_00_03160);

            // Builds 16 children for slots 0 through 15; the label shows slot + 1, so slot 0 reads
            // as 1 and slot 15 as 16, while CommandParameter keeps the zero-based value.
            for (ushort slot = 0; slot < 16; slot++){

                // トリガデータ初期化メニューの項目(子) 
                MainMenu child = new MainMenu(target, Resources.TC0100_00_00020 + ":" + (slot + 1), MainMenu.MenuCommand.TriggerData_Init);
                // Set here because the separator-style constructor always leaves Tips empty.
                child.Tips = Resources.TC0100_00_03160;

                //　コマンドパラメーターとして、元々のスロットナンバーを保持しておく
                child.CommandParameter = slot;

                // Children are parented to target, the submenu header, unlike the View and cursor
                // submenus below whose items are parented to the group.
                target.Children.Add(child);
            }

            // トリガデータ初期化メニューの項目
            menu.Children.Add(target);

            //////表示///////
            menu = new MainMenu(this, Resources.TC1000_00_02160);
            this.Children.Add(menu);
            // View toggles are created checkable, starting unchecked until IsChecked is set
            // elsewhere.
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00160, MainMenu.MenuCommand.ToolBar, IconManager.IconKeys.NONE, string.Empty, true, Resources.TC1000_00_01280));
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00170, MainMenu.MenuCommand.DispDeviceList, IconManager.IconKeys.NONE, string.Empty, true, Resources.TC1000_00_01290));
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00180, MainMenu.MenuCommand.StatusBar, IconManager.IconKeys.NONE, string.Empty, true, Resources.TC1000_00_01281));
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00190, MainMenu.MenuCommand.DispTriggerCondSet, IconManager.IconKeys.NONE, string.Empty, true, Resources.TC1000_00_01300));
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00200, MainMenu.MenuCommand.DispLoggingMonitor, IconManager.IconKeys.NONE, string.Empty, true, Resources.TC1000_00_01310));
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));

            // Submenu header with command None and empty tips; it only groups the axis zoom items
            // added to its Children.
            target = new MainMenu(menu, Resources.TC1000_00_00210, MainMenu.MenuCommand.None, IconManager.IconKeys.NONE, string.Empty, false, string.Empty);
            // These items are passed menu as parent, so Parent on each returns the View group, not
            // the submenu header that holds them in Children.
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00220, MainMenu.MenuCommand.YAxisExpand, IconManager.IconKeys.NONE, "Ctrl+↑", false, Resources.TC1000_00_01320));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00230, MainMenu.MenuCommand.YAxisReduce, IconManager.IconKeys.NONE, "Ctrl+↓", false, Resources.TC1000_00_01330));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00240, MainMenu.MenuCommand.XAxisExpand, IconManager.IconKeys.NONE, "Ctrl+→", false, Resources.TC1000_00_01340));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00250, MainMenu.MenuCommand.XAxisReduce, IconManager.IconKeys.NONE, "Ctrl+←", false, Resources.TC1000_00_01350));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00260, MainMenu.MenuCommand.WholeExpand, IconManager.IconKeys.NONE, "Ctrl+＋", false, Resources.TC1000_00_01360));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00270, MainMenu.MenuCommand.WholeReduce, IconManager.IconKeys.NONE, "Ctrl+－", false, Resources.TC1000_00_01370));
            // The header is added to the group only after its children are filled, so the group
            // gains one node carrying the whole submenu.
            menu.Children.Add(target);
            target = new MainMenu(menu, Resources.TC1000_00_00280, MainMenu.MenuCommand.None, IconManager.IconKeys.NONE, string.Empty, false, string.Empty);
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00290, MainMenu.MenuCommand.ScaleExpand, IconManager.IconKeys.NONE, "Shift+↑", false, Resources.TC1000_00_01380));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00300, MainMenu.MenuCommand.ScaleReduce, IconManager.IconKeys.NONE, "Shift+↓", false, Resources.TC1000_00_01390));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00310, MainMenu.MenuCommand.ScaleRaise, IconManager.IconKeys.NONE, "Ctrl+Shift+↑", false, Resources.TC1000_00_01400));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00320, MainMenu.MenuCommand.ScaleLower, IconManager.IconKeys.NONE, "Ctrl+Shift+↓", false, Resources.TC1000_00_01410));
            // Second submenu of the View group: amplitude scale and offset items with Shift-based
            // shortcuts.
            menu.Children.Add(target);
            target = new MainMenu(menu, Resources.TC1000_00_00330, MainMenu.MenuCommand.None, IconManager.IconKeys.NONE, string.Empty, false, string.Empty);
            // The two time scale items are the only View items created with icons.
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00340, MainMenu.MenuCommand.TimeScaleExpand, IconManager.IconKeys.VIEW_TSCALE_ZOOM_IN, "Shift+→", false, Resources.TC1000_00_01420));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00350, MainMenu.MenuCommand.TimeScaleReduce, IconManager.IconKeys.VIEW_TSCALE_ZOOM_OUT, "Shift+←", false, Resources.TC1000_00_01430));
            // Third and last submenu of the View group.
            menu.Children.Add(target);
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
            // Ascending is added before descending although DispChartDesc comes first in the enum;
            // display order follows Add order, not enum order.
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00370, MainMenu.MenuCommand.DispChartAsc, IconManager.IconKeys.NONE, string.Empty, false, Resources.TC1000_00_01440));
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00360, MainMenu.MenuCommand.DispChartDesc, IconManager.IconKeys.NONE, string.Empty, false, Resources.TC1000_00_01441));
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00380, MainMenu.MenuCommand.DispChartOver, IconManager.IconKeys.NONE, string.Empty, false, Resources.TC1000_00_01450));
            menu.Children.Add(new MainMenu(menu, string.Empty, MainMenu.MenuCommand.Separator));
            // Display settings end the View group after a separator.
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00390, MainMenu.MenuCommand.DispSet, IconManager.IconKeys.NONE, string.Empty, false, Resources.TC1000_00_01460));
            //////チャートカーソル///////
            menu = new MainMenu(this, Resources.TC1000_00_00400);
            // Chart cursor group holds three submenus: visibility toggles, selection and moves.
            this.Children.Add(menu);
            target = new MainMenu(menu, Resources.TC1000_00_00410, MainMenu.MenuCommand.None, IconManager.IconKeys.NONE, string.Empty, false, string.Empty);
            // Visibility toggles for cursors A, B and T are checkable with Ctrl+Shift shortcuts.
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00420, MainMenu.MenuCommand.ReverseCursorVisibledA, IconManager.IconKeys.NONE, "Ctrl+Shift+A", true, Resources.TC1000_00_01470));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00430, MainMenu.MenuCommand.ReverseCursorVisibledB, IconManager.IconKeys.NONE, "Ctrl+Shift+B", true, Resources.TC1000_00_01480));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00440, MainMenu.MenuCommand.ReverseCursorVisibledT, IconManager.IconKeys.NONE, "Ctrl+Shift+T", true, Resources.TC1000_00_01490));
            menu.Children.Add(target);
            target = new MainMenu(menu, Resources.TC1000_00_00450, MainMenu.MenuCommand.None, IconManager.IconKeys.NONE, string.Empty, false, string.Empty);
            // Selection items are also created checkable; A, B and the A,B pair each get a Shift
            // shortcut.
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00460, MainMenu.MenuCommand.CursorSelectA, IconManager.IconKeys.NONE, "Shift+A", true, Resources.TC1000_00_01500));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00470, MainMenu.MenuCommand.CursorSelectB, IconManager.IconKeys.NONE, "Shift+B", true, Resources.TC1000_00_01510));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00480, MainMenu.MenuCommand.CursorSelectAB, IconManager.IconKeys.CURSOR_SELECT_AB, "Shift+C", true, Resources.TC1000_00_01520));
            menu.Children.Add(target);
            target = new MainMenu(menu, Resources.TC1000_00_00490, MainMenu.MenuCommand.None, IconManager.IconKeys.NONE, string.Empty, false, string.Empty);
            // Move items are not checkable and use the plain Ctrl+letter shortcuts.
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00500, MainMenu.MenuCommand.CursorMoveA, IconManager.IconKeys.CURSOR_MOVETO_A, "Ctrl+A", false, Resources.TC1000_00_01530));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00510, MainMenu.MenuCommand.CursorMoveB, IconManager.IconKeys.CURSOR_MOVETO_B, "Ctrl+B", false, Resources.TC1000_00_01540));
            target.Children.Add(new MainMenu(menu, Resources.TC1000_00_00520, MainMenu.MenuCommand.CursorMoveT, IconManager.IconKeys.CURSOR_MOVETO_T, "Ctrl+T", false, Resources.TC1000_00_01550));
            menu.Children.Add(target);

            //////オンライントレース///////
            menu = new MainMenu(this, Resources.TC1000_00_00530);
            // Online trace group: four items with icons and no shortcut text.
            this.Children.Add(menu);

            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00550, MainMenu.MenuCommand.OnlineLoggingDownload, IconManager.IconKeys.ONLINE_TRACE_DOWNLOAD, string.Empty, false, Resources.TC1000_00_01560));
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00570, MainMenu.MenuCommand.OnlineLoggingStart, IconManager.IconKeys.ONLINE_TRACE_START, string.Empty, false, Resources.TC1000_00_01570));
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00580, MainMenu.MenuCommand.OnlineLoggingStop, IconManager.IconKeys.ONLINE_TRACE_STOP, string.Empty, false, Resources.TC1000_00_01580));
            // Upload is the last item; CreateMenu ends here.
            menu.Children.Add(new MainMenu(menu, Resources.TC1000_00_00590, MainMenu.MenuCommand.OnlineLoggingUpload, IconManager.IconKeys.ONLINE_TRACE_DATA_UPLD, string.Empty, false, Resources.TC1000_00_01590));
        }
    }
}

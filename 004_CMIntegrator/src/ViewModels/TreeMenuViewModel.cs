/*
 * Backs the settings tree menu: it builds the TreeMenu, keeps its selection and multi-selection
 * marks across in-place rebuilds, and raises TreeMenuChanged after each rebuild. It also copies
 * and pastes the grid data of synchronization parameter and positioning settings straight from
 * marked tree items, by activating or opening the matching edit pane, running a copy or paste
 * delegate on its XamDataGridEx and then restoring the pane layout. A paste first checks the
 * clipboard text against the grid's editable columns. A grid clipboard error handler, which shares
 * flags and an undo action with the paste code through fields, can prompt the user and abort the
 * remaining axes. The EtherCAT part seeds a default master device once and subscribes to the
 * dialog's tree updates, so the menu is rebuilt whenever the device configuration changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Livet;
using CMIntegrator.Models;
using Livet.Commands;
using System.Windows.Controls;
using CMIntegrator.Views;
using CMIntegrator.Common;
using System.Windows;
using EcViewModel;
using EcCore;
using EcEniEngine;
using EcResources;
using System.Reflection;
using System.Diagnostics;
using CMIntegrator.Properties;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.DockManager;


namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// ツリーメニューのViewModel
    /// </summary>
    public class TreeMenuViewModel : ViewModel
    {
        #region クリップボードチェック用Enum
        /// <summary>
        /// クリップボードチェック用Enum
        /// </summary>
        private enum ClipboardCheckError
        {
            /// <summary>
            /// エラー無し
            /// </summary>
            None = 0,
            /// <summary>
            /// クリップボードブランク
            /// </summary>
            ClipboardBlank = 1,
            /// <summary>
            /// データ数不整合
            /// </summary>
            DataCountMisMatch = 2,
            /// <summary>
            /// 数値型不整合
            /// </summary>
            NumericMismatch = 3
        }
        #endregion

        #region 操作種別
        /// <summary>
        /// 操作種別
        /// </summary>
        private enum OperationType
        {
            /// <summary>
            /// コピー
            /// </summary>
            Copy = 0,
            /// <summary>
            /// 貼り付け
            /// </summary>
            Paste = 1
        }
        #endregion

        #region 宣言部
        /// <summary>
        /// 設定ファイル名
        /// </summary>
        private const string XML_FILE_NAME = "TreeMenu.xml";

        /// <summary>
        /// 1つ前に選択していたメニュー
        /// </summary>
        private TreeMenu m_menuBeforeSelect;

        /// <summary>
        /// 処理時間計測用ストップウォッチ
        /// </summary>
        private Stopwatch m_stopwatch = new Stopwatch();

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        private string errorMessage = string.Empty;

        /// <summary>
        /// コピーFunc
        /// </summary>
        private Func<XamDataGridEx, bool> copyFunc;

        /// <summary>
        /// ペーストFunc
        /// </summary>
        private Func<XamDataGridEx, bool> pasteFunc;

        /// <summary>
        /// ペーストエラー通知継続フラグ
        /// </summary>
        private bool isShowOnPastedError = true;

        /// <summary>
        /// ペーストエラー通知継続継続確認用フラグ
        /// </summary>
        private bool isContinuePaste = true;

        /// <summary>
        /// Undo用Action
        /// </summary>
        private Action paneActivatedUndo = null;

        /// <summary>
        /// 右クリック操作により最後に選択されたTreeMenu
        /// </summary>
        private TreeMenu lastSelectedItem;
        #endregion

        #region プロパティ
        /// <summary>
        /// 内容が変更された時に発行されるイベント
        /// </summary>
        public event EventHandler TreeMenuChanged;

        #region メニュー（TreeMenu）
        /// <summary>
        /// メニュー（TreeMenu）
        /// </summary>
        public TreeMenu Menu { get; private set; }
        #endregion
        #region 選択中メニュートグルコマンド
        /// <summary>
        /// 選択中メニュートグルコマンド
        /// </summary>
        public ListenerCommand<TreeMenu> ToggleSelectedTreeMenu { get; private set; }
        #endregion
        #region 選択中メニュー情報初期化コマンド
        /// <summary>
        /// 選択中メニュー情報初期化コマンド
        /// </summary>
        public ViewModelCommand InitializeSelectedTreeMenu { get; private set; }
        #endregion
        #region 選択中メニューからコピーコマンド
        /// <summary>
        /// 選択中メニューからコピーコマンド
        /// </summary>
        public ViewModelCommand CopyFromTreeMenuItem { get; private set; }
        #endregion
        #region 選択中メニューにペーストコマンド
        /// <summary>
        /// 選択中メニューからペーストコマンド
        /// </summary>
        public ViewModelCommand PasteToTreeMenuItem { get; private set; }
        #endregion
        #region コンテキストメニュー状態更新コマンド
        /// <summary>
        /// コンテキストメニュー状態更新コマンド
        /// </summary>
        public ViewModelCommand UpdateContextMenuEnabled { get; private set; }
        #endregion
        #region 最後に選択したTreeMenuセットコマンド
        /// <summary>
        /// 最後に選択したTreeMenuセットコマンド
        /// </summary>
        public ListenerCommand<TreeMenu> SetLastSelectedMenu { get; private set; }
        #endregion
        #region 選択中メニュー範囲選択コマンド
        /// <summary>
        /// 選択中メニュー範囲選択コマンド
        /// </summary>
        public ListenerCommand<TreeMenu> RangeSelectTreeMenus { get; private set; }
        #endregion
        #region 画面全体同期フラグ
        /// <summary>
        /// 画面全体同期フラグ
        /// </summary>
        private bool isScreenUpdateSynchronism = true;
        /// <summary>
        /// 画面全体同期フラグ
        /// </summary>
        public bool IsScreenUpdateSynchronism
        {
            get
            {
                return this.isScreenUpdateSynchronism;
            }
            set
            {
                // The setter only acts on a real change. Turning the flag on re-runs
                // UpdateSynchronismTree, which returns early while the flag is off, so a refresh
                // skipped during that time is done once here; keyboard focus then goes back to the
                // system pane.
                if (isScreenUpdateSynchronism != value)
                {
                    isScreenUpdateSynchronism = value;
                    if (isScreenUpdateSynchronism)
                    {
                        UpdateSynchronismTree();
                        Keyboard.Focus(App.Doc.MainFrame.paneSystem);
                    }
                }
            }
        }
        #endregion
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TreeMenuViewModel()
        {
            // Menu is assigned only here. The Create and Update methods below change its contents
            // in place, so anything holding this instance stays valid.
            Menu = new TreeMenu();

            // The general items are built before the per-axis items. The first top-level child is
            // then expanded, which needs CreateTreeMenu to have produced at least one child.
            Menu.CreateTreeMenu();

            Menu.CreateTreeMenuAxis();

            (Menu.Children[0] as TreeMenu).IsExpanded = true;
            // Copy and paste get CanExecute checks that walk the tree; UpdateContextMenuEnabled
            // raises CanExecuteChanged for them so those checks are run again.
            ToggleSelectedTreeMenu = new ListenerCommand<TreeMenu>(ExecuteToggleSelectedTreeMenu);
            InitializeSelectedTreeMenu = new ViewModelCommand(ExecuteInitializeSelectedTreeMenu);
            UpdateContextMenuEnabled = new ViewModelCommand(ExecuteUpdateContextMenuEnabled);
            SetLastSelectedMenu = new ListenerCommand<TreeMenu>(ExecuteSetLastSelectedMenu);
            RangeSelectTreeMenus = new ListenerCommand<TreeMenu>(ExecuteRangeSelectTreeMenus);
            CopyFromTreeMenuItem = new ViewModelCommand(ExecuteCopyFromTreeMenuItem, CanExecuteCopyFromTreeMenuItem);
            PasteToTreeMenuItem = new ViewModelCommand(ExecutePasteToTreeMenuItem, CanExecutePasteToTreeMenuItem);

            #region コピーFunc
            // The copy delegate always returns true. It selects every field and record of the
            // grid, runs the WPF Copy command on it, then clears fields, records and cells from
            // the selection so the grid is left unselected. IsDisabledClipboardOperationError is
            // set only for the duration of the copy.
            copyFunc = new Func<XamDataGridEx, bool>((XamDataGridEx grid) =>
            {
                //フィールドとレコードを全選択状態にしてコピー
                grid.IsDisabledClipboardOperationError = true;
                grid.SelectAll();
                ApplicationCommands.Copy.Execute(null, grid);
                grid.SelectedItems.Fields.Clear();
                grid.SelectedItems.Records.Clear();
                grid.SelectedItems.Cells.Clear();
                grid.IsDisabledClipboardOperationError = false;
                return true;
            });
            #endregion
            #region ペーストFunc
            // The paste delegate checks the clipboard text before touching the grid. On a mismatch
            // it stores the matching resource message in errorMessage, which the calling
            // Create...View method shows in a message box, and returns false.
            pasteFunc = new Func<XamDataGridEx, bool>((XamDataGridEx grid) =>
            {
                errorMessage = string.Empty;
                // The clipboard is read on every call, so each pane in a multi-axis paste is
                // checked against its own grid columns.
                switch (IsDataFormatMatch(Clipboard.GetText(), grid))
                {
                    case ClipboardCheckError.ClipboardBlank:
                        errorMessage = Resources.DM0000_03_00010;
                        break;
                    case ClipboardCheckError.DataCountMisMatch:
                        errorMessage = Resources.DM0000_03_00020;
                        break;
                    case ClipboardCheckError.NumericMismatch:
                        errorMessage = Resources.DM0000_03_00030;
                        break;
                    // With a matching format, Grid_ClipboardOperationError is attached only around
                    // the Paste command and detached right after it, so that handler sees only
                    // errors raised by this paste.
                    case ClipboardCheckError.None:
                        //フィールドとレコードを全選択状態にしてペースト
                        grid.ClipboardOperationError += Grid_ClipboardOperationError;
                        grid.IsDisabledClipboardOperationError = true;
                        grid.SelectAll();
                        ApplicationCommands.Paste.Execute(null, grid);
                        grid.ClipboardOperationError -= Grid_ClipboardOperationError;
                        grid.IsDisabledClipboardOperationError = false;
                        grid.SelectedItems.Fields.Clear();
                        grid.SelectedItems.Records.Clear();
                        grid.SelectedItems.Cells.Clear();
                        grid.IsDisabledClipboardOperationError = false;
                        return true;
                }
                // Any failed check returns false without changing the grid.
                return false;
            });
            #endregion
            IsScreenUpdateSynchronism = true;

            //TreeMenu更新は最後に発行する
            if (TreeMenuChanged != null)
            {
                // The event is raised after the tree and every command exist, just as each rebuild
                // method below raises it as its last step.
                TreeMenuChanged(this, null);
            }
        }
        #endregion

        #region 初期化処理
        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize()
        {
        }
        #endregion

        #region 二回押ししたときにEnterされたかどうかのチェック
        /// <summary>
        /// 二回押ししたときにEnterされたかどうかのチェック
        /// </summary>
        /// <returns></returns>
        public TreeMenu DoubleClickCheck()
        {
            // A selection counts as a double-click only when the same menu was selected on the
            // previous call and no more than the system double-click time has passed since the
            // stopwatch was last restarted. For example, with a 500 ms setting, selecting A and
            // then A again 300 ms later returns A, while doing so 600 ms later returns null and
            // restarts the timing.
            TreeMenu selected = Menu.SelectedMenu;

            // m_menuBeforeSelect is overwritten on every call. The rebuild methods also read it to
            // restore the selection afterwards.
            TreeMenu previousSelected = m_menuBeforeSelect;

            //今回のメニューを更新する
            m_menuBeforeSelect = selected;

            //選択しているメニューがある場合
            if (selected != null)
            {
                //前回選択していたメニューが異なる、もしくはダブルクリック有効タイマー時間内でない場合は、
                //メニューEnter判定にはしない
                if (previousSelected != selected ||
                    m_stopwatch.ElapsedMilliseconds > System.Windows.Forms.SystemInformation.DoubleClickTime)
                {
                    // Timing restarts only on a miss, so the window is measured from the first of
                    // the two selections; a hit leaves the stopwatch running.
                    m_stopwatch.Restart();
                    selected = null;
                }

            }
            //前回も今回も選択していなかった場合、選択状態を変更しない

            return selected;
        }
        #endregion

        #region EtherCATデバイス情報本生成処理
        /// <summary>
        /// EtherCATデバイス情報本生成処理
        /// </summary>
        public void setDevices()
        {
            // The temporary folders and the running assembly's file version are written to EcFuncs
            // statics before the early return below, so they are set even when devices already
            // exist.
            EcFuncs.TEMP_DIRECTORY_PATH = App.UsersTmpDataFolder;
            EcFuncs.TEMP_DIRECTORY_UPLOAD_PATH = App.UsersTmpDataFolderForUpload;
            EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH = App.UsersTmpDataFolderForDownload;

            EcFuncs.CMI_VERSION = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyFileVersionAttribute));

            // Devices are seeded only while the EtherCAT dialog has no tree items. Once any item
            // exists, the method returns right after setting the globals above.
            MainDialogViewModel settingVM = App.Doc.SettingEtherCatDialog;

            // EtherCATデバイス構成がなければ、MainDialog.Load()(Init()に移動した)の後に必ずComputer モジュールが追加されるのでチェックしない
            if (settingVM.TreeViewModelCollection.Count() > 0)
            {
                return;
            }

            // default.emiをロードする
            EcEmi emi = new EcEmi();
            // CMIntegratorからはちゃんと単位名、単位名称が入力されているのでdefault.emiの値は何でもいい。
            emi.Load(Path.Combine(EcDefaultFileIo.GetInstallDir(), "EMI/default.emi"));

            #region EtherCAT管理部追加処理
            // The model name and description for App.KISYU_CD are looked up once. They are used
            // both for the default EMI's master group and for the dialog's master name and
            // description.
            string kisyuName = string.Empty;
            string kisyuDesc = string.Empty;
            CommonFunc.InitialKisyuName(App.KISYU_CD, out kisyuName, out kisyuDesc);

            //EtherCAT管理部へ渡す「機種」には全ての単位を示す「機種名称」ではなく、「機種名」を渡す。
            emi.Description = kisyuDesc;

            // 設計書IO-22.機械構成全体/にてComputerモジュールの名前はemiファイルから取得することになった。
            emi.MasterGrp.Properties["UnitName"].Value = kisyuName;

            // The default EMI, loaded from the install directory and relabelled above, becomes the
            // dialog's first device.
            settingVM.AddDevice(emi);
            #endregion

            //EtherCAT管理部用マスタ名称
            settingVM.MasterName = kisyuName;
            settingVM.MasterDescription = kisyuDesc;
            //この行でDC同期の有無が切り替わる
            App.Doc.SettingEtherCatDialog.CmiRevisionCheck = CommonFunc.ConvertRevisionCheckCMItoEC(App.Doc.McCommon.Revisioncheck);

            // Removing the handler before adding it keeps a single OnEtherCatTreeUpdated
            // subscription from this method even when it runs again, so each dialog tree update
            // rebuilds the menu once.
            settingVM.TreeViewUpdated -= new EventHandler(OnEtherCatTreeUpdated);
            settingVM.TreeViewUpdated += new EventHandler(OnEtherCatTreeUpdated);
            // The configuration-changed flag is reset after the default device is added. Then the
            // first device is selected and the communication cycle is passed on, cast through int
            // to uint.
            settingVM.IoDevicesVm.ConfigurationChanged = false;
            settingVM.SelectFirstDevice();
            settingVM.MasterCycleTimeInCMI = (uint)(int)App.Doc.McCommon.EtherCatCommcycle;
        }
        #endregion

        #region EtherCAT管理部でデバイス構成が変更されたときの処理
        /// <summary>
        /// EtherCAT管理部でデバイス構成が変更されたときの処理
        /// </summary>
        public void UpdateEtherCat()
        {
            //このTreeMenuを別の場所で使っているため、Clear()は行い目はイベント登録ループの原因になるため差し替えではなく
            //この手段でアイテム更新
            Menu.UpdateEtherCat();
            // Here non-selected items lose their multi-selection mark before the previous
            // selection is restored. UpdateSynchronismTree does these two steps in the opposite
            // order, but the restored items are IsSelected, so they keep their marks either way.
            InitializeSelectedTreeMenu.Execute();

            //更新前更後での選択状態を変更して、TreeViewModelを更新する
            SetLastSelectedTreeRecursion(m_menuBeforeSelect, Menu);

            //TreeMenu更新は最後に発行する
            if (TreeMenuChanged != null)
            {
                TreeMenuChanged(this, null);
            }
        }
        #endregion

        #region EtherCAT管理部でデバイス構成が変更されたかのチェック（コンバート前プログラム対応、Pineで切ることになっているものは以前のチェックを一通り植え付けてある）
        /// <summary>
        /// EtherCAT管理部でデバイス構成が変更されたかのチェック（コンバート前プログラム対応、PINEで切ることになっているものは以前のチェックを一通り植え付けてある）
        /// </summary>
        public void UpdateSynchronismTree()
        {
            // During a synchronization paste the flag is off, so this refresh is skipped until the
            // setter turns it back on and calls this method again.
            if (!IsScreenUpdateSynchronism)
            {
                return;
            }

            //このTreeMenuを別の場所で使っているため、Clear()は行い目はイベント登録ループの原因になるため差し替えではなく
            //この手段でアイテム更新
            Menu.UpdateSynchronismTree();
            //更新前更後での選択状態を変更して、TreeViewModelを更新する
            SetLastSelectedTreeRecursion(m_menuBeforeSelect, Menu);

            InitializeSelectedTreeMenu.Execute();

            //TreeMenu更新は最後に発行する
            if (TreeMenuChanged != null)
            {
                TreeMenuChanged(this, null);
            }
        }
        #endregion

        #region 画面リプレース対応によるTreeMenu更新処理
        /// <summary>
        /// TreeMenuの生成（ツリーメニュー生成の処理本体はTreeMenu.csに移動）
        /// </summary>
        public void CreateTreeMenu()
        {
            //このTreeMenuを別の場所で使っているため、Clear()は行い目はイベント登録ループの原因になるため差し替えではなく
            //この手段でアイテム更新
            Menu.CreateTreeMenu();
            //更新前更後での選択状態を変更して、TreeViewModelを更新する
            SetLastSelectedTreeRecursion(m_menuBeforeSelect, Menu);

            //TreeMenu更新は最後に発行する
            if (TreeMenuChanged != null)
            {
                // CreateTreeMenu rebuilds the general part of the tree and restores the previous
                // selection, but unlike the EtherCAT and synchronism updates it does not clear
                // other multi-selection marks.
                TreeMenuChanged(this, null);
            }
        }
        #endregion

        #region 画面リプレース対応によるTreeMenu[軸毎の動作設定]の更新
        /// <summary>
        /// TreeMenuの[軸毎の動作設定]の更新
        /// </summary>
        public void CreateTreeMenuAxis()
        {
            // Only the per-axis part of the tree is rebuilt. As in CreateTreeMenu, multi-selection
            // marks are not cleared before listeners are told.
            Menu.CreateTreeMenuAxis();
            //更新前更後での選択状態を変更して、TreeViewModelを更新する
            SetLastSelectedTreeRecursion(m_menuBeforeSelect, Menu);

            //TreeMenu更新は最後に発行する
            if (TreeMenuChanged != null)
            {
                TreeMenuChanged(this, null);
            }
        }
        #endregion

        #region dispose処理
        /// <summary>
        /// dispose処理
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

        #region Privateメソッド
        /// <summary>
        /// メニューの更新前後で同じ場所に選択状態を変更する
        /// EtcCAT管理部(MainDialog.cs)でのメニューの生成イベントを踏んでいるため、
        /// 登録を全て除去してからのアイテム追加等の作業をしている
        /// </summary>
        /// <param name="selected">更新前メニュー</param>
        /// <param name="target">更新中メニュー</param>
        private void SetLastSelectedTreeRecursion(TreeMenu selected, TreeMenu target)
        {
            // With no previous selection the root is selected instead, so the tree keeps a
            // selected item.
            if (selected == null)
            {
                // ループの途中はreturnして以降は処理しないが、
                // 処理をして無い場所があると選択項目がなくなるので実行する
                Menu.IsSelected = true;
                Menu.IsMultiSelected = true;
                return;
            }

            // Items are matched by Name and CommandInfo rather than by reference, so an equivalent
            // item is found in the rebuilt tree. A match stops descent into that branch, but
            // sibling branches are still walked, so every matching item is marked.
            if (target.Name == selected.Name &&
                target.CommandInfo == selected.CommandInfo)
            {
                //MultiSelect属性もONにしておく
                target.IsSelected = true;
                target.IsMultiSelected = true;
                return;
            }

            foreach (TreeMenu child in target.Children)
            {
                SetLastSelectedTreeRecursion(selected, child);
            }
            // Each non-matching call ends by selecting the root as well. After any restore the
            // root Menu is therefore selected and multi-selected alongside the matched items.
            Menu.IsSelected = true;
            Menu.IsMultiSelected = true;
        }

        /// <summary>
        /// EtherCAT管理部でデバイス構成が変更されたときの処理（UpdateEtherCat()へ転送する）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEtherCatTreeUpdated(object sender, System.EventArgs e)
        {
            // Subscribed in setDevices, so a change made in the EtherCAT dialog rebuilds this
            // menu.
            UpdateEtherCat();
        }
        #region 選択中メニュートグルコマンド処理
        /// <summary>
        /// 選択中メニュートグルコマンド処理
        /// </summary>
        /// <param name="selectedMenu"></param>
        private void ExecuteToggleSelectedTreeMenu(TreeMenu selectedMenu)
        {
            // Flips only the multi-selection mark of the given item; IsSelected is left unchanged.
            selectedMenu.IsMultiSelected = !selectedMenu.IsMultiSelected;
        }
        #endregion

        #region 選択中メニュー情報初期化コマンド処理
        /// <summary>
        /// 選択中メニュー情報初期化コマンド処理
        /// </summary>
        private void ExecuteInitializeSelectedTreeMenu()
        {
            // Walks the whole tree depth first and clears the multi-selection mark on every item
            // whose IsSelected is false. Items that are selected keep their mark as it is.
            Action<TreeMenu> recursion = null;
            recursion = new Action<TreeMenu>(menu =>
            {
                if (menu.IsSelected == false)
                {
                    menu.IsMultiSelected = false;
                }

                foreach (TreeMenu child in menu.Children)
                {
                    recursion(child);
                }
                return;
            });

            recursion(Menu);
        }
        #endregion

        #region 最後に選択したTreeMenuセットコマンド
        /// <summary>
        /// 最後に選択したTreeMenuセットコマンド
        /// </summary>
        /// <param name="lastSelectedMenu"></param>
        private void ExecuteSetLastSelectedMenu(TreeMenu lastSelectedMenu)
        {
            // While Shift is held and an anchor already exists, the anchor is kept. A Shift-click
            // therefore extends a range from the last plain click instead of moving its start
            // point.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift
                && this.lastSelectedItem != null)
            {
                return;
            }

            this.lastSelectedItem = lastSelectedMenu;
        }
        #endregion

        #region 選択中メニュー範囲選択コマンド
        /// <summary>
        /// 選択中メニュー範囲選択コマンド
        /// </summary>
        /// <param name="endPointMenu"></param>
        private void ExecuteRangeSelectTreeMenus(TreeMenu endPointMenu)
        {
            // With no anchor, or when the anchor is the clicked item itself, only the clicked item
            // is marked.
            TreeMenu endPoint = endPointMenu;
            TreeMenu startPoint = this.lastSelectedItem;
            if (startPoint == null || endPoint == startPoint)
            {
                endPoint.IsMultiSelected = true;
                return;
            }
            // The tree is walked in pre-order. The first of the two end points met opens the range
            // and the second closes it, so the result does not depend on which one is the anchor.
            bool isInRange = false;
            bool isGoal = false;

            Action<TreeMenu> recursion = null;
            recursion = new Action<TreeMenu>(menu =>
            {
                // Items visited while the range is open are marked before the end-point test,
                // which is how the closing end point itself gets marked.
                if (isInRange)
                {
                    menu.IsMultiSelected = true;
                }
                if (menu == startPoint || menu == endPoint)
                {
                    if (!isInRange)
                    {
                        isInRange = true;
                        menu.IsMultiSelected = true;
                    }
                    else
                    {
                        isInRange = false;
                        isGoal = true;
                    }
                }
                // After the closing end point nothing more is visited, not even its own children.
                // For a root whose children are A (with child A1) and B, anchor B and clicked A
                // mark A, A1 and B only.
                if (isGoal)
                {
                    return;
                }
                foreach (TreeMenu child in menu.Children)
                {
                    if (isGoal)
                    {
                        return;
                    }
                    recursion(child);
                }
            });
            recursion(this.Menu);
        }
        #endregion

        #region ツリーメニューから次グリッドにコピー
        #region 選択中メニューからコピーコマンド処理
        /// <summary>
        /// 選択中メニューからコピーコマンド処理
        /// </summary>
        private void ExecuteCopyFromTreeMenuItem()
        {
            // Only the first synchronization item is used, or else the first positioning item.
            // CanExecuteCopyFromTreeMenuItem enables copy only when exactly one such item is
            // marked.
            List<TreeMenu> targets = GetMultiSelectedItems();
            TreeMenu synchronismItem = targets.FirstOrDefault(x => x.CommandInfo == TreeMenu.MenuCommand.SynchronizationParameterSetting);
            TreeMenu positioningItem = targets.FirstOrDefault(x => x.CommandInfo == TreeMenu.MenuCommand.PositioningSetting);

            //同期パラメータ設定の場合
            if (synchronismItem != null)
            {
                int axisNo = synchronismItem.AxisNo;
                //同期設定画面×Nを開いた上でそれぞれコピー
                CreateAndFunctionSynchronismView(axisNo, copyFunc);
            }
            //位置決め設定の場合
            else if (positioningItem != null)
            {
                int axisNo = positioningItem.AxisNo;
                //位置決め設定リスト画面の指定に該当する軸選択中にしてコピー
                CreateAndFunctionPositioningView(axisNo, copyFunc);
            }
            // Focus returns to the system pane whichever branch ran, including when neither
            // matched.
            Keyboard.Focus(App.Doc.MainFrame.paneSystem);
        }
        #endregion
        #region 選択中メニューからコピーコマンド[canExecute]
        /// <summary>
        /// 選択中メニューからコピーコマンド[canExecute]
        /// </summary>
        private bool CanExecuteCopyFromTreeMenuItem()
        {
            //位置決め設定と同期パラメータ設定は同時に選択できない
            List<TreeMenu> targets = GetMultiSelectedItems();
            //有効な選択状態でないものを検出
            bool positioningItem = targets.Any(x => x.CommandInfo == TreeMenu.MenuCommand.PositioningSetting);
            bool synchronismItem = targets.Any(x => x.CommandInfo == TreeMenu.MenuCommand.SynchronizationParameterSetting);
            bool virtualItem = targets.Any(x => x.CommandInfo == TreeMenu.MenuCommand.SynchronizationParameterSettingVirtual);
            //同期と仮想の排他ではなく、位置決め設定との排他であることを考えると、全体の選択状態が正しくない場合と選択が存在しない場合が検出されればfalse
            bool synchronOrVirtualItem = (synchronismItem || virtualItem);
            // Copy is enabled for exactly one synchronization item, with virtual items allowed
            // alongside it, or for exactly one positioning item. Mixing positioning with
            // synchronization or virtual items, marking virtual items alone, or marking no
            // relevant item disables it.
            if (((positioningItem && synchronOrVirtualItem) == true) ||
               (!positioningItem && !synchronOrVirtualItem))
            {
                return false;
            }
            //ここに入るのは、
            //1軸の同期設定を複数選択した場合と動作設定を複数選択した場合のみ
            else if (synchronOrVirtualItem == true)
            {
                //同期設定以外が存在しているなら、選択状態が不正であり、falseを返す
                if (!synchronismItem)
                {
                    return false;
                }
                else
                {
                    //同期設定が複数選択されている場合は不正
                    if (targets.Where(x => x.CommandInfo == TreeMenu.MenuCommand.SynchronizationParameterSetting).Count() > 1)
                    {
                        return false;
                    }
                }
            }
            else if (positioningItem == true)
            {
                //軸毎の動作設定が複数選択されている場合は不正
                if (targets.Where(x => x.CommandInfo == TreeMenu.MenuCommand.PositioningSetting).Count() > 1)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
        #endregion

        #region ツリーメニューから次グリッドに貼り付け
        #region 選択中メニューからペーストコマンド
        /// <summary>
        /// 選択中メニューからペーストコマンド
        /// </summary>
        private void ExecutePasteToTreeMenuItem()
        {
            List<TreeMenu> targets = GetMultiSelectedItems();

            // The wait cursor is set here, and each return path below puts the arrow back.
            Mouse.SetCursor(Cursors.Wait);

            //位置決め設定と同期パラメータ設定を確認
            bool existSynchronismItem = targets.Any(x => x.CommandInfo == TreeMenu.MenuCommand.SynchronizationParameterSetting);
            bool existPositioningItem = targets.Any(x => x.CommandInfo == TreeMenu.MenuCommand.PositioningSetting);

            // Both flags start fresh for this paste. Grid_ClipboardOperationError may clear
            // isContinuePaste, and the loops below read it after each axis.
            isContinuePaste = true;
            isShowOnPastedError = true;

            //同期パラメータ設定の操作の場合
            if (existSynchronismItem == true)   //仮想軸が選択された場合、隠れているものも含めてCopyが行われるのでVirtualは必要ない
            {
                // The synchronism tree refresh is suspended here. Each exit of this branch turns
                // it back on, which then refreshes the tree once.
                this.IsScreenUpdateSynchronism = false;

                //同期パラメータ設定のアイテムを抜き出し
                IEnumerable<TreeMenu> synchronismItems = targets.Where(x => x.CommandInfo == TreeMenu.MenuCommand.SynchronizationParameterSetting);
                //貼り付けの場合は、貼り付けられるマスタ軸を確認する
                int masterAx = GetMasterAxisNo(Clipboard.GetText());
                // The master axis comes from the first clipboard cell. A negative result means the
                // label was not recognised, and the paste stops with a message before any axis is
                // changed. 0 stands for the M/C axis and is accepted.
                if (masterAx < 0)
                {
                    //IDS_REGIST_FAILED_MSG
                    MessageBox.Show(Resources.DM0000_03_00030, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    Keyboard.Focus(App.Doc.MainFrame.paneSystem);
                    Mouse.SetCursor(Cursors.Arrow);
                    this.IsScreenUpdateSynchronism = true;
                    return;
                }

                //貼り付け先のマスタ軸情報保護のため、貼り付け中を通っているマスタ軸はペーストOFF
                List<int> selectedAxisNoList = synchronismItems.Select(x => x.AxisNo).ToList();
                List<int> validAxisNoList = new List<int>();
                string axisName = string.Empty;
                // axisList is a lazy query over App.Doc.AxisList, evaluated again on each
                // enumeration. It holds the selected axes minus the clipboard's master axis, so
                // the master axis is never pasted onto.
                IEnumerable<AxisBase> axisList = App.Doc.AxisList.Where(x => selectedAxisNoList.Contains(x.No) && x.No != masterAx);
                foreach (Axis axis in axisList)
                {
                    // An axis is accepted only if no unselected axis names it as its master. With
                    // axes 2 and 3 selected and unselected axis 5 using axis 2 as its master, axis
                    // 2 is skipped and listed in the message, while axis 3 is pasted.
                    if (App.Doc.AxisList.Where(x => !selectedAxisNoList.Contains(x.No)).
                        All(x => (x as Axis).SynchronismParameter.MasterAxisNo != axis.No))
                    {
                        validAxisNoList.Add(axis.No);
                    }
                    else
                    {
                        axisName += string.Format(Environment.NewLine + "・{0}", axis.Name);
                    }
                }
                //存在しない場合もあるため行う
                //貼り付け軸が存在したらメッセージを表示し、貼り付け基軸もNULLではなく指定に合致する場合は設定を実施する
                if (axisName != string.Empty)
                {
                    //IDS_MULTIPLE_TARGET_EXIST_MSG + IDS_REGIST_FAILED_MSG + IDS_AXIS_NAME_LIST
                    MessageBox.Show(Resources.DM0000_03_00040 + Environment.NewLine + Resources.DM0000_03_00050 + Environment.NewLine + axisName, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                // Both the menu items and the axis query are narrowed to the accepted axes before
                // any master number is changed.
                synchronismItems = synchronismItems.Where(x => validAxisNoList.Contains(x.AxisNo));
                axisList = axisList.Where(x => validAxisNoList.Contains(x.No));

                //IsSynPropertyChangedに入る前に全てのマスタ軸情報を消去しておかないと、(None)に移行するときにNone否定で別の軸を参照してしまう。
                Dictionary<int, int> previousMasterAxisNo = new Dictionary<int, int>();
                foreach (AxisBase axisBase in axisList)
                {
                    // The saved master numbers let a failed or cancelled paste put back the
                    // masters of the axes that were not yet pasted.
                    previousMasterAxisNo[axisBase.No] = (axisBase as Axis).SynchronismParameter.MasterAxisNo;
                    (axisBase as Axis).SynchronismParameter.MasterAxisNo = 0;
                }

                //非同期化行っていないため、同時に同期設定画面が開けない関係から順次画面を開いて、Paste
                foreach (Axis axis in axisList)
                {
                    // Axes are pasted one after another, and each one activates or opens its own
                    // synchronization pane.
                    bool result = CreateAndFunctionSynchronismView(axis.No, pasteFunc);
                    //Shift-Jis不適合の文字列などを貼り付け要求された時点で字ずらしが発生した場合にCanceryなどで戻った場合はTrueとなっている。
                    //貼り付けを打ち切りたい場合も同様のため、条件が同じで同時に発生する。
                    if (result == false || isContinuePaste == false)
                    {
                        // Only axes still in the dictionary get their old master back. Axes pasted
                        // earlier were removed from it and keep the pasted values.
                        foreach (Axis rest in axisList.Where(x => previousMasterAxisNo.ContainsKey(x.No)))
                        {
                            rest.SynchronismParameter.MasterAxisNo = previousMasterAxisNo[rest.No];
                        }
                        Keyboard.Focus(App.Doc.MainFrame.paneSystem);
                        Mouse.SetCursor(Cursors.Arrow);
                        this.IsScreenUpdateSynchronism = true;
                        return;
                    }
                    // Removing the entry marks this axis as done, so a later failure does not
                    // restore its old master.
                    previousMasterAxisNo.Remove(axis.No);
                }
                this.IsScreenUpdateSynchronism = true;
            }
            //位置決め設定の操作の場合
            else if (existPositioningItem == true)
            {
                //位置決め設定のアイテムを抜き出し
                IEnumerable<TreeMenu> positioningItems = targets.Where(x => x.CommandInfo == TreeMenu.MenuCommand.PositioningSetting);
                // -1 marks that no supplement count has been taken yet. Every marked positioning
                // axis must have the same count, with a missing axis or supplement group counting
                // as 0. For example, counts 2, 2, 3 stop at the third with a message before any
                // paste runs.
                int suppCount = -1;
                foreach (TreeMenu positioning in positioningItems)
                {
                    Axis positioningAxis = App.Doc.AxisList.FirstOrDefault(x => x.No == positioning.AxisNo) as Axis;
                    int targetCount = 0;
                    if (positioningAxis != null && positioningAxis.SupplementGroup != null &&
                        positioningAxis.SupplementGroup.AxisList != null)
                    {
                        targetCount = positioningAxis.SupplementGroup.AxisList.SupplementAxisCount;
                    }

                    if (suppCount == -1)
                    {
                        suppCount = targetCount;
                    }
                    else
                    {
                        if (suppCount != targetCount)
                        {
                            //IDS_ILLEGAL_PASTE_OPERATION
                            MessageBox.Show(Resources.DM0000_03_00060, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            Keyboard.Focus(App.Doc.MainFrame.paneSystem);
                            Mouse.SetCursor(Cursors.Arrow);
                            return;
                        }
                    }
                }
                foreach (TreeMenu item in positioningItems)
                {
                    // Positioning pastes run axis by axis. A failure, or a No in the shift prompt,
                    // stops the remaining axes, while axes already pasted keep their new data.
                    bool result = CreateAndFunctionPositioningView(item.AxisNo, pasteFunc);
                    //Shift-Jis不適合の文字列などを貼り付け要求された時点で字ずらしが発生した場合にCanceryなどで戻った場合はTrueとなっている。
                    //貼り付けを打ち切りたい場合も同様のため、条件が同じで同時に発生する。
                    if (result == false || isContinuePaste == false)
                    {
                        Keyboard.Focus(App.Doc.MainFrame.paneSystem);
                        Mouse.SetCursor(Cursors.Arrow);
                        return;
                    }
                }
            }
            Keyboard.Focus(App.Doc.MainFrame.paneSystem);
            Mouse.SetCursor(Cursors.Arrow);
        }
        #endregion
        #region 選択中メニューからペーストコマンド[canExecute]
        /// <summary>
        /// 選択中メニューからペーストコマンド[canExecute]
        /// </summary>
        private bool CanExecutePasteToTreeMenuItem()
        {
            //位置決め設定と同期パラメータ設定は同時に選択できない
            List<TreeMenu> targets = GetMultiSelectedItems();
            //有効な選択状態でないものを検出
            bool positioningItem = targets.Any(x => x.CommandInfo == TreeMenu.MenuCommand.PositioningSetting);
            bool synchronismItem = targets.Any(x => x.CommandInfo == TreeMenu.MenuCommand.SynchronizationParameterSetting);
            bool virtualItem = targets.Any(x => x.CommandInfo == TreeMenu.MenuCommand.SynchronizationParameterSettingVirtual);
            //同期と仮想の排他ではなく、位置決め設定との排他であることを考えると、全体の選択状態が正しくない場合と選択が存在しない場合が検出されればfalse
            bool synchronOrVirtualItem = (synchronismItem || virtualItem);
            // Paste accepts several items of one kind: any number of synchronization items, with
            // or without virtual ones, or any number of positioning items. A mix with positioning,
            // virtual items alone, or no relevant item disables it.
            if (((positioningItem && synchronOrVirtualItem) == true) ||
               (!positioningItem && !synchronOrVirtualItem))
            {
                return false;
            }
            //ここに入るのは、仮想が存在し、同期が存在しない場合のみ
            else if (virtualItem && !synchronismItem)
            {
                return false;
            }
            return true;
        }
        #endregion
        #endregion
        #endregion

        #region ツリーメニューの項目更新
        /// <summary>
        /// ツリーメニューの項目更新
        /// </summary>
        private void ExecuteUpdateContextMenuEnabled()
        {
            // Both CanExecute checks read the tree's multi-selection marks, so raising
            // CanExecuteChanged here makes the context menu ask them again.
            CopyFromTreeMenuItem.RaiseCanExecuteChanged();
            PasteToTreeMenuItem.RaiseCanExecuteChanged();
        }
        #endregion

        #region ツリーメニューで複数選択となっているアイテムを取得
        /// <summary>
        /// ツリーメニューで複数選択となっているアイテムを取得
        /// </summary>
        /// <returns>複数選択となっているツリーメニューのアイテム</returns>
        private List<TreeMenu> GetMultiSelectedItems()
        {
            // Marked items are collected in pre-order with the root first, so Copy's
            // FirstOrDefault picks the marked item that comes earliest in that order.
            List<TreeMenu> targets = new List<TreeMenu>();
            Action<TreeMenu> recursion = null;
            recursion = new Action<TreeMenu>(item =>
            {
                if (item.IsMultiSelected)
                {
                    targets.Add(item);
                }
                foreach (TreeMenu child in item.Children)
                {
                    recursion(child);
                }
                return;
            });

            recursion(Menu);

            return targets;
        }
        #endregion

        #region クリップボードデータチェック
        /// <summary>
        /// クリップボードデータチェック
        /// </summary>
        /// <param name="clipboard">クリップボードデータ</param>
        /// <param name="pastedDataGrid">貼り付け対象グリッド</param>
        /// <returns>データ正常判定</returns>
        private ClipboardCheckError IsDataFormatMatch(string clipboard, XamDataGridEx pastedDataGrid)
        {
            //ペースト対象のセルを取得
            IEnumerable<Cell> pastedCells = (pastedDataGrid.Records[0] as DataRecord).Cells.
                Where(x => x.Field.Visibility == Visibility.Visible).
                Where(x => x.Field.FixedLocation != FixedFieldLocation.FixedToNearEdge).
                Where(x => x.Field.AllowEdit != false);

            // Target columns are the first record's cells that are visible, not fixed to the near
            // edge and editable, so the grid must hold at least one record. The number of
            // clipboard rows is never compared with the grid's records.
            int cellCount = pastedCells.Count();
            int varCount = pastedDataGrid.Records.Count;

            //数値型のセルかを確認する。
            bool[] numflag = new bool[cellCount];
            int i = 0;
            foreach (Cell cell in pastedCells)
            {
                // numflag follows the order of the cells above, so value j of a clipboard row is
                // checked against the j-th target column.
                numflag[i] = (cell.Field is NumericField);
                i++;
            }

            //改行コードとタブで分割
            string[] rows = clipboard.Replace(Environment.NewLine, "\0").TrimEnd('\0').Split('\0');

            //行カウントが0の場合、文字列は空白にみなしてエラー
            if (rows.Length == 0)
            {
                return ClipboardCheckError.ClipboardBlank;
            }

            //各行に対して列のデータ数が同じか、数値型のフィールドには数値かを見る。（XamDataGridの行数のチェックは一切行わない）
            foreach (string row in rows)
            {
                // Rows come from splitting the text on the platform newline after trailing
                // newlines are trimmed, and each row is split on tabs. With three target columns
                // where the second is numeric, "a\t1.5\tb" passes, "a\tx\tb" gives NumericMismatch
                // and "a\tb" gives DataCountMisMatch.
                string[] datas = row.Split('\t');
                if (datas.Length != cellCount)
                {
                    return ClipboardCheckError.DataCountMisMatch;
                }
                for (int j = 0; j < datas.Length; j++)
                {
                    double result = 0.0;
                    // Numeric columns accept any text Double.TryParse takes under the current
                    // culture; text columns are not checked.
                    if (numflag[j] && !Double.TryParse(datas[j], out result))
                    {
                        return ClipboardCheckError.NumericMismatch;
                    }
                }
            }
            return ClipboardCheckError.None;
        }
        #endregion

        #region クリップボードデータから同期軸設定の基点軸を取得
        /// <summary>
        /// クリップボードデータから同期軸設定の基点軸を取得
        /// </summary>
        /// <param name="clipboard">クリップボードデータ</param>
        /// <returns>基点軸情報</returns>
        private int GetMasterAxisNo(string clipboard)
        {
            // Only the text before the first tab is used as the axis label.
            string[] buffer = clipboard.Split('\t');

            if (buffer == null || buffer.Length == 0)
            {
                return -1;
            }

            string currentLabel = buffer[0];

            //M/C軸
            if (currentLabel == Resources.CM6003_00_00150)
            {
                // The M/C axis label maps to 0, which the paste treats as a valid master.
                return 0;
            }

            //実軸か仮想軸かを判定
            const string separater = "{0}";
            //IDS_AXIS               
            string[] realCaptions = Resources.CM0000_00_00230.Split(new string[] { separater }, 2, StringSplitOptions.RemoveEmptyEntries);

            //仮想軸の見出し
            string[] virtualCaptions = Resources.CM6003_00_00090.Split(new string[] { separater }, 2, StringSplitOptions.None);

            // A caption template is split at its {0} placeholder into at most two fragments; the
            // real template drops empty fragments, the virtual one keeps them. Each fragment must
            // occur in the label and is removed from it, and the rest must parse as an integer, or
            // the result is -1.
            Func<string[], int> getAxisNoFunc = (captions) =>
            {
                string p = currentLabel;
                int capAxisNo = -1;
                foreach (string header in captions)
                {
                    if (p.Contains(header))
                    {
                        p = p.Replace(header, string.Empty);
                    }
                    else
                    {
                        return -1;
                    }
                }

                if (int.TryParse(p, out capAxisNo))
                {
                    return capAxisNo;
                }
                return -1;
            };

            int realAxisNo = getAxisNoFunc(realCaptions);
            int virtualAxisNo = getAxisNoFunc(virtualCaptions);

            // Virtual axes are returned offset by 100, so virtual axis 3 gives 103. When both
            // templates match, the real number wins unless the real template split into more
            // fragments than the virtual one. A parsed 0 or negative number counts as no match.
            if (realAxisNo > 0 && virtualAxisNo > 0)
            {
                if (realCaptions.Length <= virtualCaptions.Length)
                {
                    return realAxisNo;
                }
                else
                {
                    return (virtualAxisNo + 100);
                }
            }
            else if (realAxisNo > 0)
            {
                return realAxisNo;
            }
            else if (virtualAxisNo > 0)
            {
                return (virtualAxisNo + 100);
            }
            return -1;
        }
        #endregion

        #region 同期パラメータ設定画面を引数フィルタリング
        /// <summary>
        /// 同期パラメータ設定画面を引数フィルタリング
        /// </summary>
        /// <param name="axisNo">選択対象軸No</param>
        /// <param name="func">コピー/ペースト処理用delegate</param>
        /// <returns>処理結果</returns>
        private bool CreateAndFunctionSynchronismView(int axisNo, Func<XamDataGridEx, bool> func)
        {
            // An open pane is matched by the axis number of the first synchronization parameter in
            // its view model.
            bool result = false;

            //同期パラメータ設定が見つかった場合は、その軸選択中状態にしてdelegateを処理
            SynchronismParameterSettingView targetSynchronismView =
                App.Doc.MainFrame.EditContentPanes.Where(x => x.Value.Content is SynchronismParameterSettingView).
                Select(x => x.Value.Content as SynchronismParameterSettingView).
                FirstOrDefault(x => (x.DataContext as SynchronismParameterSettingViewModel).SynchronismParameters[0].No == axisNo);

            // The error flags are reset for each axis, so the shift prompt in
            // Grid_ClipboardOperationError can appear once for every pane that is pasted.
            isContinuePaste = true;
            isShowOnPastedError = true;

            //表示済み
            if (targetSynchronismView != null)
            {
                // The active pane is captured so the undo can go back to it. If the target is not
                // the active pane, the undo hides the target, activates the earlier pane, shows
                // the target again and calls CommonFunc.DisplayDoEvents.
                string activatePaneName = App.Doc.MainFrame.GetActivePaneName();
                ContentPane activePane = App.Doc.MainFrame.EditContentPanes.Values.FirstOrDefault(x => x.Name == activatePaneName);
                ContentPane parent = targetSynchronismView.Parent as ContentPane;

                var grid = targetSynchronismView.xamDataGrid;

                paneActivatedUndo = new Action(() =>
                {
                    if (parent != activePane)
                    {
                        parent.Visibility = Visibility.Hidden;
                        if (activePane != null)
                        {
                            activePane.Activate();
                        }
                        parent.Visibility = Visibility.Visible;
                        CommonFunc.DisplayDoEvents();
                    }
                });

                // The delegate runs while paneActivatedUndo is set, so a clipboard error during a
                // paste can restore the layout before its prompt. The undo then runs here again in
                // any case.
                result = func(grid);

                paneActivatedUndo();

                if (result == false)
                {
                    MessageBox.Show(errorMessage, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            //表示前
            else
            {
                //同期パラメータ設定画面を生成
                (App.Doc.MainFrame.DataContext as MainFrameViewModel).OpenSyncParameterView(axisNo);

                // After the main frame view model is asked to open the pane, the view is searched
                // for again. If it is still missing, the method returns false without a message.
                var targetSynchronCpane = App.Doc.MainFrame.EditContentPanes.Where(x => x.Value.Content is SynchronismParameterSettingView).
                    Select(x => x.Value.Content as SynchronismParameterSettingView).
                    FirstOrDefault(x => (x.DataContext as SynchronismParameterSettingViewModel).SynchronismParameters[0].No == axisNo);

                if (targetSynchronCpane == null)
                {
                    return false;
                }

                var grid = targetSynchronCpane.xamDataGrid;
                ContentPane parent = targetSynchronCpane.Parent as ContentPane;
                string paneName = parent.Name;

                // For a pane opened here, the undo only hides it, because the pane is closed right
                // after the delegate.
                paneActivatedUndo = new Action(() =>
                {
                    parent.Visibility = Visibility.Hidden;
                    CommonFunc.DisplayDoEvents();
                });

                result = func(grid);

                // The tab group is read before closing. The temporary pane is then removed from
                // the dock manager, from EditContentPanes by its name, and from that group, so the
                // operation leaves no new tab behind.
                TabGroupPane oldParent = parent.Parent as TabGroupPane;
                parent.CloseAction = PaneCloseAction.RemovePane;
                parent.ExecuteCommand(ContentPaneCommands.Close);

                App.Doc.MainFrame.EditContentPanes.Remove(paneName);

                (oldParent.Items).Remove(parent);

                if (result == false)
                {
                    MessageBox.Show(errorMessage, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                //コピー→編集の場合に、この行が必要。
                //ペースト後の編集情報だけを表示したいときに元のコピー情報を登録しているTreeMenuだけを更新しても、TreeMenuの最後に新規追加画面が追加された状態で登録されている。
                //編集状態の登録部分と順序を合わせる形で、TreeMenu側を更新する
                App.Doc.SynchronismTree.InitializeFromSynchronismParameter();
            }
            // Clearing the undo keeps the error handler from running it after this call.
            paneActivatedUndo = null;
            return result;
        }
        #endregion

        #region 軸毎の動作設定画面を引数フィルタリング
        /// <summary>
        /// 軸毎の動作設定画面を引数フィルタリング
        /// </summary>
        /// <param name="axisNo">選択対象軸No</param>
        /// <param name="func">コピー/ペースト処理用delegate</param>
        /// <returns>処理結果</returns>
        private bool CreateAndFunctionPositioningView(int axisNo, Func<XamDataGridEx, bool> func)
        {
            bool result = false;
            // The pane holding PositioningSettingViewList must exist, since its Visibility is read
            // without a check. The single positioning view is switched to the requested axis
            // instead of a pane being opened for each axis.
            string activatePaneName = App.Doc.MainFrame.GetActivePaneName();
            ContentPane activePane = App.Doc.MainFrame.EditContentPanes.Values.FirstOrDefault(x => x.Name == activatePaneName);
            ContentPane targetContentPane = App.Doc.MainFrame.EditContentPanes.Values.FirstOrDefault(x => x.Content is PositioningSettingViewList);

            Visibility previousVisibility = targetContentPane.Visibility;
            int previousIndex = App.Doc.PositioningSettingView.SelectedIndex;
            App.Doc.PositioningSettingView.SelectedAxisNo = axisNo;
            var grid = App.Doc.PositioningSettingView.PositioningSettingView.xamDataGrid;
            // The undo first puts back the earlier selected index. Then, if the list pane was not
            // active, it reactivates the former pane and restores the list pane's earlier
            // visibility.
            paneActivatedUndo = new Action(() =>
            {
                // レイアウト(Index)が変更される前に戻す
                App.Doc.PositioningSettingView.SelectedIndex = previousIndex;
                if (targetContentPane != activePane)
                {
                    targetContentPane.Visibility = Visibility.Hidden;
                    if (activePane != null)
                    {
                        activePane.Activate();
                    }
                    targetContentPane.Visibility = previousVisibility;
                    CommonFunc.DisplayDoEvents();
                }
            });

            result = func(grid);

            paneActivatedUndo();

            if (result == false)
            {
                MessageBox.Show(errorMessage, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            // The list pane is enabled again after each run, whatever the result.
            targetContentPane.IsEnabled = true;
            paneActivatedUndo = null;

            return result;
        }
        #endregion

        #region グリッドクリップボードエラー時
        /// <summary>
        /// グリッドクリップボードエラー時
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント情報</param>
        private void Grid_ClipboardOperationError(object sender, ClipboardOperationErrorEventArgs e)
        {
            // This handler is attached only during pasteFunc's Paste command. The pending undo
            // runs only before a pane's first prompt, because isShowOnPastedError is cleared after
            // that prompt.
            if (paneActivatedUndo != null && isShowOnPastedError)
            {
                paneActivatedUndo();
            }
            //貼り付け時：表示されている範囲以上に対しては字ずらし処理
            if ((e.Operation == ClipboardOperation.Paste) && isShowOnPastedError)
            {
                //IDS_SHIFTEX||IDS_SHIFTEX_1
                MessageBoxResult pastResult = MessageBox.Show(Resources.DM6009_03_00010 + Environment.NewLine + Environment.NewLine + Resources.DM6009_03_00020, "Control Motion Integrator", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                Mouse.SetCursor(Cursors.Wait);
                // Answering No sets the error action to Revert and clears isContinuePaste. The
                // paste loops read that flag once the pane returns, and they stop the remaining
                // axes. Yes leaves the action unchanged.
                if (pastResult == MessageBoxResult.No)
                {
                    e.Action = ClipboardErrorAction.Revert;
                    // Grid_ClipboardOperationErrorで字ずらしをキャンセルしても、ペーストコマンド自体は続行されてしまう。Forに移行で終了させる用に条件を用いる
                    isContinuePaste = false;    //ペースト起動側から読める文字が見つからないエラーが起きて終了の場合、字ずらしキャンセルエラーが発生する。
                }
                //最初の通知のみ通知する
                isShowOnPastedError = false;
            }
            // Every error is marked handled, so later errors in the same pane are taken without a
            // prompt, and focus goes back to the system pane each time.
            e.Handled = true;
            Keyboard.Focus(App.Doc.MainFrame.paneSystem);
        }
        #endregion
    }
}

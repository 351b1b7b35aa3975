/*
 * Holds the main frame's command handlers and helpers: upload and download to the unit, CSV
 * export, status and guidance bar toggles, select-all on the active pane's grid, writing and
 * reading the docking layout, saving the project file, slot selection, and the timer tick that
 * polls unit status. The handlers share App.Doc, App.SLOT_NO, the static MewtocolManager flags
 * (HasErrorToolOperationComm, IsMewCommOnline), the monitor flags, RequestOffline and
 * isProcessing. Upload and download need window group 0 and a chosen slot, calling SlotSelect
 * first when the slot is 0. After their modal dialog they close the connection and report any
 * communication error the dialog raised. Both save paths run the same four axis checks before
 * writing, and the tick handler stops its timer and restarts it only when polling should go on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Properties;
using CMIntegrator.Views;
using Infragistics.Windows.DockManager;
using Livet.Commands;
using Microsoft.Win32;

namespace CMIntegrator.ViewModels
{
    public partial class MainFrameViewModel : ViewModelBase
    {
        #region アップロードコマンド
        /// <summary>
        /// アップロードコマンドのハンドラ
        /// </summary>
        private void ExecuteUpload()
        {
            bool isExist = false;
            try
            {
                // Window group 0 must exist before an upload; CheckExistWindouGroup reports this
                // through the out flag, and a missing group ends the command after an information
                // box.
                App.Doc.CheckExistWindouGroup(0, out isExist);
                if(isExist == false)
                {
                    MessageBox.Show(Resources.DM4003_01_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // Unsaved edits need an explicit Yes from the user; answering No abandons the
                // upload before any slot or communication work starts.
                if (App.Doc.IsEdit)
                {
                    if (MessageBox.Show(Resources.DM1001_02_00020 + "\n" + Resources.DM0000_02_00010, "Control Motion Integrator", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    {
                        return;
                    }
                }
                // A slot number of 0 means no slot is chosen yet. SlotSelect shows the selection
                // dialog and the value is checked again, so if it is still 0 afterwards the
                // command ends quietly.
                if (App.SLOT_NO == 0)
                {
                    this.SlotSelect();
                    if (App.SLOT_NO == 0)
                    {
                        return;
                    }
                }

                // The error flag is cleared before the dialog opens, so the check after it only
                // reports communication errors raised during this upload.
                MewtocolManager.HasErrorToolOperationComm = false;

                //アップロード開始(EcEniに任せる)
                this.ShowWindow(ShowWindowMode.ShowDialog, new UnitUpDownLoadViewViewModel(UnitUpDownLoadViewViewModel.ProcessingType.Upload), "ShowUpload");

                // Once the modal dialog returns, the connection is closed: fully with MewComClose
                // when online, otherwise with MewComCloseOnlyStatus.
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }

                // If the dialog raised a communication error, a warning owned by the main frame is
                // shown. The flag is then cleared so neither the next command nor the timer tick
                // reports it again.
                if (MewtocolManager.HasErrorToolOperationComm)
                {
                    MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                    MewtocolManager.HasErrorToolOperationComm = false;
                }

                // The title is rebuilt from the current project path and the lock and read-only
                // flags after the upload dialog closes.
                this.SetWindowTitle(App.ProjectFilePath, App.Doc.IsSaveLock, App.Doc.IsReadOnly);
            }
            catch (Exception ex)
            {
                // Any exception goes to CommonFunc.ProcException, and the connection-closing steps
                // after the point of failure are skipped.
                CommonFunc.ProcException(ex);
            }
        }

        // Can execute フラグ
        private bool CanExecuteUpload()
        {
            // Always enabled; the preconditions are checked inside ExecuteUpload, where the user
            // gets a message.
            return true;
        }

        #endregion

        #region ダウンロードコマンド
        /// <summary>
        /// ダウンロードコマンドのハンドラ
        /// </summary>
        private void ExecuteDownload()
        {
            bool isExist = false;

            // Same window group 0 gate as upload. These checks and the slot selection run before
            // the try block, so exceptions raised by them are not passed to
            // CommonFunc.ProcException here.
            App.Doc.CheckExistWindouGroup(0, out isExist);
            if (isExist == false)
            {
                MessageBox.Show(Resources.DM4003_01_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Unlike upload, download is refused outright when the project is save-locked, and
            // there is no confirmation about unsaved edits.
            if (App.Doc.IsSaveLock)
            {  //セーブ不可ならワーニング
                MessageBox.Show(Resources.DM1001_03_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }



            // Slot 0 means no slot is chosen; the download ends if SlotSelect leaves it at 0.
            if (App.SLOT_NO == 0)
            {
                this.SlotSelect();
                if (App.SLOT_NO == 0)
                {
                    return;
                }
            }
            try
            {
                // The flag is reset so only errors from this download dialog are reported below.
                MewtocolManager.HasErrorToolOperationComm = false;

                //ダウンロード開始(EcEniに任せる)
                this.ShowWindow(ShowWindowMode.ShowDialog, new UnitUpDownLoadViewViewModel(UnitUpDownLoadViewViewModel.ProcessingType.Download), "ShowDownload");

                // Closing mirrors the upload path: a full close when online, a status-only close
                // otherwise.
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }

                // A communication error raised during the dialog is shown once and then cleared.
                if (MewtocolManager.HasErrorToolOperationComm)
                {
                    MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                    MewtocolManager.HasErrorToolOperationComm = false;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }

        // Can execute フラグ
        private bool CanExecuteDownload()
        {
            // Always enabled; the handler itself checks the window group, save lock and slot.
            return true;
        }
        #endregion

        #region CSVエクスポートコマンド

        /// <summary>
        /// CSVエクスポートコマンドのハンドラ
        /// </summary>
        private void ExecuteExportCsv()
        {
            string path = null;
            RegistryManager rm = new RegistryManager();
            // The path read through RegistryManager.ReadCsvExportPath is handed to the export
            // dialog's view model. This handler has no try block, so exceptions propagate to the
            // caller.
            rm.ReadCsvExportPath(out path);
            // Farm起動
            this.ShowWindow(ShowWindowMode.ShowDialog, new ExportCsvViewModel(path), "ShowExportCsv");
        }

        // Can execute フラグ
        private bool CanExecuteExportCsv()
        {
            // Always enabled.
            return true;
        }
        #endregion

        #region ステータスバー表示・非表示
        /// <summary>
        /// ステータスバー表示・非表示コマンドのハンドラ
        /// </summary>
        private void ExecuteShowStatusBar()
        {
            bool isExist = false;
            try
            {
                // The status bar toggle needs window group 1; if it is missing, a warning is shown
                // and the visibility stays unchanged.
                App.Doc.CheckExistWindouGroup(1, out isExist);
                if (isExist == false)
                {
                    MessageBox.Show(Resources.DM4003_01_00010, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Hidden and Collapsed both count as not shown and become Visible, while Visible
                // becomes Hidden. Collapsed is therefore never set here, and repeated toggles
                // alternate between Visible and Hidden.
                if (this.Menu.StatusBarVisibility == Visibility.Hidden || this.Menu.StatusBarVisibility == Visibility.Collapsed)
                {
                    this.Menu.StatusBarVisibility = Visibility.Visible;
                }
                else
                {
                    this.Menu.StatusBarVisibility = Visibility.Hidden;
                }

            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }

        // Can execute フラグ
        private bool CanExecuteShowStatusBar()
        {
            return true;
        }
        #endregion

        #region 操作ガイド表示・非表示
        /// <summary>
        /// 操作ガイド表示・非表示コマンドのハンドラ
        /// </summary>
        private void ExecuteShowGuidanceBar()
        {
            // Same toggle rule as the status bar, but with no window group check and no exception
            // handling.
            if (this.Menu.GuidanceBarVisibility == Visibility.Hidden || this.Menu.GuidanceBarVisibility == Visibility.Collapsed)
            {
                this.Menu.GuidanceBarVisibility = Visibility.Visible;
            }
            else
            {
                this.Menu.GuidanceBarVisibility = Visibility.Hidden;
            }
        }

        // Can execute フラグ
        private bool CanExecuteShowGuidanceBar()
        {
            return true;
        }
        #endregion

        #region 全選択
        /// <summary>
        /// 全選択コマンドのハンドラ
        /// </summary>
        private void ExecuteSelectAll()
        {
            // The active pane is looked up by its name on the main frame; with no matching pane,
            // select-all does nothing.
            ContentPane cp = App.Doc.MainFrame.FindContentPane(App.Doc.MainFrame.GetActivePaneName());
            if (cp == null)
            {
                return;
            }
            // The grid is found by a reflection walk over the pane's content, described at
            // GetCanAllSelectXamDataGridEx.
            XamDataGridEx targetDataGrid = this.GetCanAllSelectXamDataGridEx(cp.Content);
            if (targetDataGrid != null)
            {
                targetDataGrid.SelectAll();
            }
        }

        // Can execute フラグ
        private bool CanExecuteSelectAll()
        {
            // CanExecute repeats the same lookup and reflection walk each time WPF requeries it.
            // The helper only returns grids whose SelectAllEnabled is true, so the second test
            // repeats that condition.
            ContentPane cp = App.Doc.MainFrame.FindContentPane(App.Doc.MainFrame.GetActivePaneName());
            if (cp == null)
            {
                return false;
            }
            XamDataGridEx targetDataGrid = this.GetCanAllSelectXamDataGridEx(cp.Content);
            return ((targetDataGrid != null) && targetDataGrid.SelectAllEnabled);
        }

        /// <summary>
        /// 使用可能な全選択データグリッド取得
        /// </summary>
        /// <param name="argumentObject">任意のオブジェクト</param>
        private XamDataGridEx GetCanAllSelectXamDataGridEx(object argumentObject)
        {
            // Depth-first search over one object's fields, then its properties. It returns the
            // first XamDataGridEx with SelectAllEnabled, recursing into any ContentControl value
            // it meets.
            XamDataGridEx rtnDataGridEx = null;

            // 引数がNULLだったら抜ける
            if (argumentObject == null)
            {
                // A null object ends that branch of the search; this also ends recursion at empty
                // content.
                return null;
            }

            // フィールドに含まれるXamDataGridEx取得
            FieldInfo[] fields = argumentObject.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach (FieldInfo oneField in fields)
            {
                // Null field values match neither test below and are skipped.
                object oneObj = oneField.GetValue(argumentObject);
                // A grid whose SelectAllEnabled is false is passed over without searching inside
                // it, and the loop continues with the next field.
                if (oneObj is XamDataGridEx)
                {
                    XamDataGridEx dataGrid = ((XamDataGridEx)oneObj);
                    if (dataGrid.SelectAllEnabled == true)
                    {
                        rtnDataGridEx = dataGrid;
                        break;
                    }
                }
                else if (oneObj is ContentControl)
                {
                    // A ContentControl value is searched recursively and the first non-null result
                    // stops the loop. Example: if fields _header (a ContentControl holding no
                    // grid) and _grid (an enabled grid) come in that order, the recursion into
                    // _header returns null and _grid is returned.
                    rtnDataGridEx = this.GetCanAllSelectXamDataGridEx(oneObj);
                    if (rtnDataGridEx != null)
                    {
                        break;
                    }
                }
            }

            // 既にGridをつかまえていたら、プロパティの検索はしない
            if (rtnDataGridEx != null)
            {
                return rtnDataGridEx;
            }

            // プロパティに含まれるXamDataGridEx取得
            PropertyInfo[] prop = argumentObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach (PropertyInfo oneProp in prop)
            {

                // Each property getter is called to get the value, so any side effects of those
                // getters run during the search.
                object oneObj = oneProp.GetValue(argumentObject, null);
                if (oneObj is XamDataGridEx)
                {
                    XamDataGridEx dataGrid = ((XamDataGridEx)oneObj);
                    if (dataGrid.SelectAllEnabled == true)
                    {
                        rtnDataGridEx = dataGrid;
                        break;
                    }
                }
                else if (oneObj is ContentControl)
                {
                    rtnDataGridEx = this.GetCanAllSelectXamDataGridEx(oneObj);
                    if (rtnDataGridEx != null)
                    {
                        break;
                    }
                }
            }

            // Null when neither fields nor properties, nor anything reached through them, held an
            // enabled grid.
            return rtnDataGridEx;
        }
        #endregion

        #region プロジェクトファイル名のタイトルバー設定
        /// <summary>
        /// プロジェクトファイル名のタイトルバー設定
        /// </summary>
        /// <remarks>オープン、新規作成時用</remarks>
        /// <param name="p_projectFileName">プロジェクトファイル名</param>
        /// <param name="p_IsSaveLock">セーブ可否 </param>
        /// <param name="p_IsReadOnly">読み込みのみ可否 </param>
        private void SetWindowTitle(string p_projectFileName, bool p_IsSaveLock, bool p_IsReadOnly)
        {
            // Both suffixes stay empty unless their flag is set, and they are appended save-lock
            // first. Example: a project file demo.x with both flags set gives demo.x[lock
            // text][read-only text] - Control Motion Integrator.
            string AccessAuthority = string.Empty;
            string SaveLock = string.Empty;

            if (p_IsSaveLock)
            {
                SaveLock = "[" + Resources.CM0000_00_00370 + "]";
            }

            if (p_IsReadOnly)
            {
                AccessAuthority = "[" + Resources.CM0000_00_00360 + "]";
            }


            // The parameter must not be null, because Trim is called on it; a whitespace-only name
            // counts as no project.
            if (p_projectFileName.Trim() != string.Empty)
            {
                // The displayed name comes from App.ProjectFilePath, and the parameter only
                // chooses the branch. Every call in this file passes App.ProjectFilePath as the
                // parameter.
                this.Title = Path.GetFileName(App.ProjectFilePath) + SaveLock + AccessAuthority + " - Control Motion Integrator";
            }
            else
            {
                //プロジェクトファイル名なしの場合
                this.Title = "Control Motion Integrator";
            }

            // カレントプロジェクトおよび初期ページのツリー表示を更新
            string pjrName = string.Empty;
            if (p_projectFileName.Trim() != string.Empty)
            {
                // The tree root label is the resource text followed by the file name in brackets,
                // or by the CM0000_00_00390 text when there is no project file.
                pjrName = Resources.CM0000_00_00380 + "[" + Path.GetFileName(App.ProjectFilePath) + "]";
            }
            else
            {
                pjrName = Resources.CM0000_00_00380 + "[" + Resources.CM0000_00_00390 + "]";
            }

            // The main frame's DataContext is cast to MainFrameViewModel, and the first child of
            // its tree menu is renamed. The menu must have at least one child.
            MainFrameViewModel mf = (MainFrameViewModel)App.Doc.MainFrame.DataContext;
            mf.TreeMenuControl.Menu.Children[0].Name = pjrName;
        }
        #endregion

        #region レイアウト書込み
        /// <summary>
        /// レイアウト書込みコマンドのハンドラ
        /// </summary>
        private void ExecuteWriteLayout()
        {
            // Write and read both use UserLayout.xml in the work folder returned by
            // CommonFunc.getWorkFolderPath.
            string path = Path.Combine(CommonFunc.getWorkFolderPath(), "UserLayout.xml");

            // The confirmation text differs depending on whether a layout file already exists.
            // Both boxes default to No, so an immediate Enter cancels.
            if (File.Exists(path))
            {
                if (MessageBox.Show(Resources.DM3001_02_00040, "Control Motion Integrator", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
                {
                    return;
                }
            }
            else
            {
                if (MessageBox.Show(Resources.DM3001_02_00030, "Control Motion Integrator", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
                {
                    return;
                }
            }

            // On failure an exclamation box is shown and nothing else changes. On success
            // ReadLayout's CanExecute is re-raised, because it depends on the file existing and
            // the first write creates it.
            if (!App.Doc.MainFrame.SaveLayout(path))
            {
                MessageBox.Show(Resources.DM3001_03_00010, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            ((ViewModelCommand)this.ReadLayout).RaiseCanExecuteChanged();
        }

        // Can execute フラグ
        private bool CanExecuteWriteLayout()
        {
            return true;
        }
        #endregion

        #region レイアウト読込
        /// <summary>
        /// レイアウト読込コマンドのハンドラ
        /// </summary>
        private void ExecuteReadLayout()
        {
            // Loading replaces the current docking layout, so the user must confirm first; the
            // default answer is No.
            if (MessageBox.Show(Resources.DM3001_02_00020, "Control Motion Integrator", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
            {
                return;
            }

            // A false return from LoadLayout is reported with an exclamation box.
            if (!App.Doc.MainFrame.LoadLayout(Path.Combine(CommonFunc.getWorkFolderPath(), "UserLayout.xml")))
            {
                MessageBox.Show(Resources.DM3001_03_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
        }

        // Can execute フラグ
        private bool CanExecuteReadLayout()
        {
            // Reading is enabled only while the layout file exists; WriteLayout re-raises this
            // check after a successful save.
            return File.Exists(Path.Combine(CommonFunc.getWorkFolderPath(), "UserLayout.xml"));
        }
        #endregion

        /// <summary>
        /// Maps each dialog type to a new view model; an unlisted type returns null, which callers
        /// must handle.
        /// </summary>
        private ViewModelBase CreateAxisChangeDialog(AxisChangeDialogType type)
        {
            switch (type)
            {
                // 軸使用／未使用設定
                case AxisChangeDialogType.AxisUseSetting:
                    return new AxisUseSettingViewViewModel();
                // 軸使用／未使用一括コメント設定
                case AxisChangeDialogType.AxisUseComment:
                    return new AxisUseCommentViewModel();
                // 一括追加
                case AxisChangeDialogType.SupplementGroup:
                    return new SupplementGroupWindowViewModel();
                default:
                    return null;
            }
        }

        /// <summary>
        /// ステータス・監視対象軸データの取得
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, because message boxes shown below pump messages and a
            // running DispatcherTimer could fire again inside this handler. The finally block
            // restarts it only when sw ends up true.
            dispatcherTimer.Stop();
            bool sw = false;
            try
            {
                // While the data or status monitor runs, this tick does no status read. It keeps
                // the timer alive and only watches the communication error flag.
                if (MainFrameViewModel.IsRunDataMonitor || MainFrameViewModel.IsRunStatusMonitor)
                {
                    sw = true;
                    // A communication error during monitoring shows one warning, clears the flag
                    // and both monitor flags, and sets sw to false, so polling stops until
                    // something starts the timer again.
                    if (MewtocolManager.HasErrorToolOperationComm)
                    {
                        CommonFunc.DisplayDoEvents();
                        string strEx = string.Empty;
                        MessageBox.Show(App.Doc.MainFrame, strEx + Resources.DM4004_04_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                        // After the box closes, Win32API.ClearMouseMessageBuffer is called with
                        // the main frame's window handle.
                        Win32API.ClearMouseMessageBuffer((new System.Windows.Interop.WindowInteropHelper(App.Doc.MainFrame as Window).Handle));
                        MewtocolManager.HasErrorToolOperationComm = false;
                        sw = false;
                        MainFrameViewModel.IsRunStatusMonitor = false;
                        MainFrameViewModel.IsRunDataMonitor = false;
                    }
                    return;
                }

                // Polling continues only while the status bar reports a connection; otherwise sw
                // is false and the timer stays stopped.
                if (App.Doc.StatusBarInfo.ConnectStatus)
                {
                    // When MewStatusRead fails, the flag is cleared, the connection is closed if
                    // online, open dialog windows are closed, and a warning is shown. sw stays
                    // false, so polling ends.
                    if (!MewtocolManager.MewStatusRead())
                    {
                        MewtocolManager.HasErrorToolOperationComm = false;
                        if (MewtocolManager.IsMewCommOnline)
                        {
                            MewtocolManager.MewComClose();
                        }
                        App.Doc.CloseDialogWindow();

                        string strEx = string.Empty;
                        MessageBox.Show(App.Doc.MainFrame, strEx + Resources.DM4004_04_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                        Win32API.ClearMouseMessageBuffer((new System.Windows.Interop.WindowInteropHelper(App.Doc.MainFrame as Window).Handle));
                        return;
                    }
                    else
                    {
                        // RequestOffline is set by SlotSelect when the connection is still online
                        // after its dialog. The first successful read afterwards clears the
                        // request and closes the connection, and sw stays false so the timer
                        // stops.
                        if (this.RequestOffline)
                        {
                            this.RequestOffline = false;
                            MewtocolManager.MewComClose();
                            return;
                        }
                        sw = true;
                    }
                }
                else
                {
                    sw = false;
                }
            }
            catch (Exception ex)
            {
                // An exception is passed to ProcException, and sw keeps its value at that moment.
                // For example, an exception inside the monitor branch after sw was set to true
                // still restarts the timer.
                CommonFunc.ProcException(ex);
            }
            finally
            {
                if (sw)
                {
                    this.dispatcherTimer.Start();
                }
            }
        }

        #region プロジェクトファイル保存
        /// <summary>
        /// プロジェクトファイル保存
        /// </summary>
        /// <returns>戻り値 -1:エラー 0:正常 3:キャンセル</returns>
        private int SaveProjectFile()
        {
            // Return codes are -1 for error, 0 for saved and 3 for cancelled. rtn starts at -1, so
            // every early exit reports an error.
            int rtn = -1;

            //Saveロックされてたら書込み不可
            if (App.Doc.IsSaveLock)
            {
                // A save-locked project is refused with an error box and -1.
                MessageBox.Show(Resources.DM1001_03_00010, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Error);
                return rtn;
            }

            // The numbers of all non-virtual axes are collected in AxisList order and stored on
            // SettingEtherCatDialog before the checks are called. Example: axes 1 (real), 2
            // (virtual) and 3 (real) give [1, 3].
            List<int> usedAxisNoList = new List<int>();
            foreach (Axis oneAxis in App.Doc.AxisList)
            {
                if (!oneAxis.IsVirtual)
                {
                    usedAxisNoList.Add(oneAxis.No);
                }
            }

            //軸使用／未使用情報を格納
            App.Doc.SettingEtherCatDialog.UsedAxisList = usedAxisNoList;

            //軸番号未割付け使用軸の存在チェック
            bool flgExistAssignNoUseAxisNoForMultiAxesSlave;
            List<UInt16> asignNoUseAxisNoItemListForChangeUnUsed;
            string errorStrForAssignNoUseAxisNoForMultiAxesSlave;
            // This is the first of four checks, run in fixed order: unassigned axis numbers for
            // multi-axis slaves, axes with no assigned number, duplicate axis numbers, and
            // multi-axis type mismatch. Each check gives a flag and detail text, which is shown
            // after two carriage returns; the first one that fails ends the save with -1.
            App.Doc.SettingEtherCatDialog.CheckExistAssignNoUseAxisNoForMultiAxesSlave(out flgExistAssignNoUseAxisNoForMultiAxesSlave, out asignNoUseAxisNoItemListForChangeUnUsed, out errorStrForAssignNoUseAxisNoForMultiAxesSlave);
            if (flgExistAssignNoUseAxisNoForMultiAxesSlave)
            {
                MessageBox.Show(Resources.DM1001_03_00060 + "\r\r" + errorStrForAssignNoUseAxisNoForMultiAxesSlave, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Error);
                return rtn;
            }

            //軸番号未割り付け使用軸の存在チェック
            bool flgExistNoAssingAxisNo;
            string errorStrForNoAssingAxisNo;
            // Second check: a used axis without an assigned axis number.
            App.Doc.SettingEtherCatDialog.CheckExistNoAssingAxisNo(out flgExistNoAssingAxisNo, out errorStrForNoAssingAxisNo);
            if (flgExistNoAssingAxisNo)
            {
                MessageBox.Show(Resources.DM1001_03_00070 + "\r\r" + errorStrForNoAssingAxisNo, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Error);
                return rtn;
            }

            //複数の使用軸に同じ軸番号が設定されていないかチェック
            bool flgExistDuplicateUsedAxisNo;
            List<UInt16> changeUnUsedAxisNoList;
            string messageStr;
            // Third check: the same axis number set on more than one used axis.
            App.Doc.SettingEtherCatDialog.CheckExistDuplicateUsedAxisNo(out flgExistDuplicateUsedAxisNo, out changeUnUsedAxisNoList, out messageStr);
            if (flgExistDuplicateUsedAxisNo)
            {
                MessageBox.Show(Resources.DM1001_03_00080 + "\r\r" + messageStr, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Error);
                return rtn;
            }

            //多軸動作軸使用構成ミスマッチのチェック
            bool flgExistMismatchAxisTypeForMultiAxesSlave;
            List<UInt16> ChangeUnUsedIndexList;
            string checkChangeUnUsedAxisNoStr;
            // Fourth check: a mismatch in the multi-axis slave axis type configuration.
            App.Doc.SettingEtherCatDialog.CheckExistMismatchAxisTypeForMultiAxesSlave(out flgExistMismatchAxisTypeForMultiAxesSlave, out ChangeUnUsedIndexList, out checkChangeUnUsedAxisNoStr);
            if (flgExistMismatchAxisTypeForMultiAxesSlave)
            {
                MessageBox.Show(Resources.DM1001_03_00050 + "\r\r" + checkChangeUnUsedAxisNoStr, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Error);
                return rtn;
            }            

            // The dialog opens with an empty file name and the filter text from resources.
            // FilterIndex is 1-based, so 2 preselects the second filter, and overwriting an
            // existing file prompts the user.
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = string.Empty; //save file name
            dialog.Filter = Resources.DM6003_02_00010;
            dialog.FilterIndex = 2;
            dialog.Title = Resources.MM0000_00_00005;
            dialog.RestoreDirectory = true;
            dialog.OverwritePrompt = true;
            dialog.CheckPathExists = true;

            bool? ShowDialog = dialog.ShowDialog();

            // ShowDialog returns bool?; both null and false count as cancel and give 3.
            if (ShowDialog.GetValueOrDefault() == true)
            {
                try
                {
                    string path = dialog.FileName;

                    if ((path != null))
                    {

                        // The wait cursor is cleared on each way out: after saveProjectFile, when
                        // conversion fails, and in the catch block.
                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait; //砂時計

                        // あたらしくひも付け
                        using (ProjectFileDataClass pfdc = new ProjectFileDataClass())
                        {
                            int wrt = -9;
                            // CommitAllData runs before convertFromDocument, and the conversion
                            // must return 0 before anything is written; any other value shows
                            // DM1001_04_00020 and leaves -1.
                            App.Doc.CommitAllData();
                            wrt = pfdc.convertFromDocument(App.Doc); //プロジェクトファイル書込用フォーマットに変換
                            //シリアライズ、暗号化
                            if (wrt == 0)
                            {
                                // saveProjectFile returns 0 on success and 2 for a write error;
                                // any other code gets a generic message. Every failure leaves rtn
                                // at -1.
                                wrt = pfdc.saveProjectFile(path); //プロジェクトファイル実行ファイル生成
                                System.Windows.Input.Mouse.OverrideCursor = null;

                                switch (wrt)
                                {
                                    case 0:     //正常
                                        {
                                            // App.ProjectFilePath is set to the chosen file before
                                            // SetWindowTitle, so the title and tree label show the
                                            // new name.
                                            App.Doc.IsEdit = false;
                                            App.ProjectFilePath = path;
                                            this.SetWindowTitle(App.ProjectFilePath, App.Doc.IsSaveLock, App.Doc.IsReadOnly);
                                            App.Doc.Initial.RelaseAllInitial();
                                            rtn = 0;
                                        }
                                        break;
                                    case 2:     //書込みエラー
                                        MessageBox.Show(Resources.DM1001_03_00040, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                                        break;
                                    default:    //よくわかんないエラー
                                        MessageBox.Show(Resources.DM1001_04_00010, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                                        break;
                                }
                            }
                            else
                            {
                                System.Windows.Input.Mouse.OverrideCursor = null;
                                MessageBox.Show(Resources.DM1001_04_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during conversion or writing resets the cursor, shows a
                    // warning and logs through ProcException with false as the second argument.
                    // rtn stays -1.
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    MessageBox.Show(Resources.DM0000_04_00050 + "(Exception)", "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                    CommonFunc.ProcException(ex, false);
                }
            }
            else
            {
                rtn = 3;
            }
            return rtn;
        }
        #endregion

        #region プロジェクトファイル上書保存
        /// <summary>
        /// プロジェクトファイル上書保存
        /// </summary>
        /// <returns>戻り値 -1:エラー 0:正常 3:キャンセル</returns>
        private int OverwriteSaveProjectFile()
        {
            // Same return codes as SaveProjectFile. The save-lock box here uses a warning icon
            // rather than an error icon.
            int rtn = -1;

            //Saveロックされてたら書込み不可
            if (App.Doc.IsSaveLock)
            {
                MessageBox.Show(Resources.DM1001_03_00010, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                return rtn;
            }

            // Same used-axis collection and four ordered checks as SaveProjectFile; each failure
            // returns -1 before anything is written.
            List<int> usedAxisNoList = new List<int>();
            foreach (Axis oneAxis in App.Doc.AxisList)
            {
                if (!oneAxis.IsVirtual)
                {
                    usedAxisNoList.Add(oneAxis.No);
                }
            }

            //軸使用／未使用情報を格納
            App.Doc.SettingEtherCatDialog.UsedAxisList = usedAxisNoList;

            //軸番号未割付け使用軸の存在チェック
            bool flgExistAssignNoUseAxisNoForMultiAxesSlave;
            List<UInt16> asignNoUseAxisNoItemListForChangeUnUsed;
            string errorStrForAssignNoUseAxisNoForMultiAxesSlave;
            App.Doc.SettingEtherCatDialog.CheckExistAssignNoUseAxisNoForMultiAxesSlave(out flgExistAssignNoUseAxisNoForMultiAxesSlave, out asignNoUseAxisNoItemListForChangeUnUsed, out errorStrForAssignNoUseAxisNoForMultiAxesSlave);
            if (flgExistAssignNoUseAxisNoForMultiAxesSlave)
            {
                MessageBox.Show(Resources.DM1001_03_00060 + "\r\r" + errorStrForAssignNoUseAxisNoForMultiAxesSlave, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Error);
                return rtn;
            }

            //軸番号未割り付け使用軸の存在チェック
            bool flgExistNoAssingAxisNo;
            string errorStrForNoAssingAxisNo;
            App.Doc.SettingEtherCatDialog.CheckExistNoAssingAxisNo(out flgExistNoAssingAxisNo, out errorStrForNoAssingAxisNo);
            if (flgExistNoAssingAxisNo)
            {
                MessageBox.Show(Resources.DM1001_03_00070 + "\r\r" + errorStrForNoAssingAxisNo, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Error);
                return rtn;
            }

            //複数の使用軸に同じ軸番号が設定されていないかチェック
            bool flgExistDuplicateUsedAxisNo;
            List<UInt16> changeUnUsedAxisNoList;
            string messageStr;
            App.Doc.SettingEtherCatDialog.CheckExistDuplicateUsedAxisNo(out flgExistDuplicateUsedAxisNo, out changeUnUsedAxisNoList, out messageStr);
            if (flgExistDuplicateUsedAxisNo)
            {
                MessageBox.Show(Resources.DM1001_03_00080 + "\r\r" + messageStr, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Error);
                return rtn;
            }

            //多軸動作軸使用構成ミスマッチのチェック
            bool flgExistMismatchAxisTypeForMultiAxesSlave;
            List<UInt16> ChangeUnUsedIndexList;
            string checkChangeUnUsedAxisNoStr;
            App.Doc.SettingEtherCatDialog.CheckExistMismatchAxisTypeForMultiAxesSlave(out flgExistMismatchAxisTypeForMultiAxesSlave, out ChangeUnUsedIndexList, out checkChangeUnUsedAxisNoStr);
            if (flgExistMismatchAxisTypeForMultiAxesSlave)
            {
                MessageBox.Show(Resources.DM1001_03_00050 + "\r\r" + checkChangeUnUsedAxisNoStr, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Error);
                return rtn;
            }

            try
            {
                //書込み
                if (App.ProjectFilePath == string.Empty)
                {
                    // With no project path yet, the call is passed to SaveProjectFile, which
                    // repeats the lock and axis checks and asks for a file name; its code,
                    // including 3 on cancel, becomes the result. The test compares with
                    // string.Empty only, so a null path takes the else branch.
                    rtn = this.SaveProjectFile();
                }
                else
                {
                    // The write goes straight to the existing App.ProjectFilePath with no dialog;
                    // conversion and result codes match SaveProjectFile.
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait; //砂時計

                    // あたらしくひも付け
                    using (ProjectFileDataClass pfdc = new ProjectFileDataClass())
                    {
                        int wrt = -9;
                        App.Doc.CommitAllData();
                        wrt = pfdc.convertFromDocument(App.Doc); //プロジェクトファイル書込用フォーマットに変換
                        //シリアライズ、暗号化
                        if (wrt == 0)
                        {
                            wrt = pfdc.saveProjectFile(App.ProjectFilePath); //プロジェクトファイル実行ファイル生成
                            System.Windows.Input.Mouse.OverrideCursor = null;

                            switch (wrt)
                            {
                                case 0:     //正常
                                    {
                                        // On success the path is unchanged; the title is
                                        // refreshed, the edit flag cleared and RelaseAllInitial
                                        // called.
                                        this.SetWindowTitle(App.ProjectFilePath, App.Doc.IsSaveLock, App.Doc.IsReadOnly);
                                        App.Doc.IsEdit = false;
                                        App.Doc.Initial.RelaseAllInitial();
                                        rtn = 0;
                                    }
                                    break;
                                case 2:     //書込みエラー
                                    MessageBox.Show(Resources.DM1001_03_00040, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    break;
                                default:    //よくわかんないエラー
                                    MessageBox.Show(Resources.DM1001_04_00010, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    break;
                            }
                        }
                        else
                        {
                            System.Windows.Input.Mouse.OverrideCursor = null;
                            MessageBox.Show(Resources.DM1001_04_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged through ProcException and the method returns -1.
                CommonFunc.ProcException(ex);
            }
            
            return rtn;
        }
        #endregion

        #region スロットセレクト
        /// <summary>
        /// スロットセレクト
        /// </summary>        
        private void SlotSelect()
        {
            try
            {
                // isProcessing blocks a second call while one is under way. Its reset is queued at
                // ApplicationIdle priority, so it runs once the dispatcher has no higher-priority
                // work, not when this method returns.
                if (isProcessing) { return; }
                isProcessing = true;

                // ここでは処理させない(更新処理が終わるとinvokeで復帰)
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { isProcessing = false;}),
                      System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                // If InitializeComboItems returns false, no dialog is shown and App.SLOT_NO is
                // left as it was.
                SlotSelectViewViewModel vm = new SlotSelectViewViewModel();
                MainFrameViewModel mf = (MainFrameViewModel)App.Doc.MainFrame.DataContext;
                if (vm.InitializeComboItems())
                {
                    //ダイアログ表示中にオンライン挙動対策
                    mf.StartDispatcherTimer();
                    this.ShowWindow(ShowWindowMode.ShowDialog, vm, "ShowSlotSelect");
                    // Only a positive dialog result raises a change notification for AccessPoint.
                    if (vm.Result)
                    {
                        RaisePropertyChanged("AccessPoint");
                    }

                    // A connection still online after the dialog is not closed here;
                    // RequestOffline asks the next successful timer tick to close it.
                    if (MewtocolManager.IsMewCommOnline)
                    {
                        mf.RequestOffline = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }
        #endregion

        #region ツールオペ実行中のエラー処理

        /// <summary>
        /// ツールオペ実行中のエラー処理
        /// </summary>
        /// <returns></returns>
        private bool checkIsRunningToolOperation()
        {
            int retNum = -1;
            // MewIsRunningToolOperation returns 0 when nothing is wrong, and the method then
            // returns false. Code 1 and any other code close the connection, show their own
            // warning, clear the error flag and return true, which reports that an error was
            // handled.
            retNum = MewtocolManager.MewIsRunningToolOperation();

            if (retNum == 0)
            {
                // 処理なし
            }
            else if (retNum == 1)
            {
                //対象機器を上回るファイルサイズを指定（Maxファイルサイズの場合も含む)
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }
                MessageBox.Show(Resources.DM4004_04_00120, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                MewtocolManager.HasErrorToolOperationComm = false;
                return true;
            }
            else
            {
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }
                MessageBox.Show(Resources.DM4004_04_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                MewtocolManager.HasErrorToolOperationComm = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// ツールオペ実行中のエラー処理
        /// </summary>
        /// <param name="p_nRet">チェック結果</param>
        /// <param name="p_errorMessage"> 戻りのエラーメッセージ </param>
        /// <returns></returns>
        private bool checkIsRunningToolOperationForEc(ref int p_nRet, ref string p_errorMessage)
        {
            int retNum = -1;
            // Same codes as checkIsRunningToolOperation, but no message box is shown and the error
            // flag is not cleared. Errors write -1 and a resource message into the ref arguments,
            // with DM4004_04_00150 for codes other than 1; code 0 writes 0 and an empty message.
            retNum = MewtocolManager.MewIsRunningToolOperation();

            if (retNum == 0)
            {
                // 処理なし
            }
            else if (retNum == 1)
            {
                //対象機器を上回るファイルサイズを指定（Maxファイルサイズの場合も含む)
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }

                p_nRet = -1;
                p_errorMessage = Resources.DM4004_04_00120;
                return true;

            }
            else
            {
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }

                p_errorMessage = Resources.DM4004_04_00150;
                p_nRet = -1;
                return true;
            }

            p_nRet = 0;
            p_errorMessage = string.Empty;
            return false;
        }

        #endregion

        #region ツール通信中エラー判定
        /// <summary>
        /// ツール通信中のエラー処理
        /// </summary>
        private bool checkIsCommunicatingToolComm()
        {
            // ツール操作を開始していいかチェック
            int retNum = MewtocolManager.MewIsCommunicatingToolComm();
            // MewIsCommunicatingToolComm returns 0 when the tool operation may start, and the
            // method then returns false. Codes 1 and -2 and any other value each close the
            // connection the same way, show their own warning, clear the error flag and return
            // true.
            if (retNum == 0)
            {
                // 処理なし
            }
            else if (retNum == 1)
            {
                //ツール通信中でいませんよというエラー
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }

                MessageBox.Show(Resources.DM4004_04_00130, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                MewtocolManager.HasErrorToolOperationComm = false;
                return true;
            }
            else if (retNum == -2)
            {
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }

                MessageBox.Show(Resources.DM4004_04_00140, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                MewtocolManager.HasErrorToolOperationComm = false;
                return true;

            }
            else
            {
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }

                MessageBox.Show(Resources.DM4004_04_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                MewtocolManager.HasErrorToolOperationComm = false;
                return true;
            }
            return false;
        }
        #endregion
    }
}

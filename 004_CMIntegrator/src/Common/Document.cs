/*
 * Holds the state of one open project: the axis lists, machine common settings, display settings
 * and the view models behind each editing window, plus edit, save-lock and read-only flags. Data
 * moves between views and model through two mirrored routines. CommitAllData copies the
 * positioning view rows into the axis model, and UpdateAllWindow copies the model back into the
 * views after a reload. Both then refresh EtherCAT slave index mappings by matching station
 * addresses. Selection changes in DisplaySetting reach the axis, monitor, status and parameter
 * lists through property-change listeners that are attached whenever DisplaySetting is assigned.
 * CheckSettingData commits first and then runs the data checkers in a fixed order, stopping at the
 * first failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.ComponentModel;

using System.Diagnostics;

using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Properties;
using CMIntegrator.Views;
using Livet.EventListeners;

using EcViewModel;
using EcView;
using CMIntegrator.ViewModels;
using EcViewModel.TreeVM;
namespace CMIntegrator.Common
{
    /// <summary>
    /// 表示單一文件的 document 物件類別。
    /// </summary>
    public class Document : IDisposable
    {

        #region var
        #region - 編集フラグ
        private bool m_isEdit = false;
        #endregion
        #region - 保存禁止フラグ
        private bool m_isSaveLock = false;
        #endregion
        #region - 読取専用フラグ
        private bool m_isReadOnly = false;//Mod re8926 暗号化対応(再保存不可) Except CMTimeChart 
        #endregion
        #region - 起動局番号
        private uint m_KyokuNo;
        #endregion
        #region - メインフレーム
        private MainFrame m_mainframe;
        #endregion
        #region - 軸リスト
        /// <summary>
        /// Created and initialized in the constructor, so it is non-null from the start.
        /// CommitAllData, UpdateAllWindow and saveEtherCatSetting search it by axis No.
        /// </summary>
        private AxisList m_axisList;
        #endregion
        #region - 軸リスト（編集用）
        /// <summary>
        /// Not created by the constructor, so it stays null until AxisListEdit is assigned.
        /// </summary>
        private AxisList m_axisListEdit;
        #endregion
        #region - 補間グループリスト
        private SupplementGroupList m_supplementGroupList;
        #endregion
        #region - 表示設定（重要）
        /// <summary>
        /// Has no default value. The AxisMonitors, AxisStatuses and AxisParameters setters
        /// enumerate its AxisDisplay whenever they receive a non-null list, so DisplaySetting must
        /// be assigned before them.
        /// </summary>
        private DisplaySetting m_display_setting;
        #endregion
        #region - 軸モニタリストのリスト
        private AxisMonitorList m_axisMonitorList;
        #endregion
        #region - 軸ステータスリスト
        private AxisStatusList m_axisStatusList;
        #endregion
        #region - 軸パラメータリスト
        private AxisParameterList m_axisParameterList;
        #endregion
        #region - ステータスバー表示情報
        private StatusBarInfo m_statusBarInfo;
        #endregion
        #region - ステータスモニタ
        private StatusMonitorWindowViewModel m_statusmonitor;
        #endregion
        #region - データモニタ表示
        private DataMonitorWindowViewModel m_datamonitor;
        #endregion
        #region - ガイダンス表示
        private GuidanceViewModel m_viewmodelGuidance;
        #endregion

        #region - 位置決めパラメータ設定
        private PositioningSettingViewModelList m_viewmodelPositioning;
        #endregion
        #region - 軸パラメータ設定
        private AxisParameterSettingViewModel m_viewmodelAxisParam;
        #endregion
        #region - トルク制御パラメータ設定
        private TorqueControlViewModel viewmodelTorqueControl;
        #endregion
        #region - スピード制御パラメータ設定
        private SpeedControlViewModel viewmodelSpeedControl;
        #endregion
        #region - パス検索
        /// <summary>
        /// Unlike the other view-model fields, this one is created eagerly, so SearchWindowView is
        /// non-null before any assignment.
        /// </summary>
        private SearchWindowViewModel m_viewmodelSearch = new SearchWindowViewModel();
        #endregion

        #region - EtherCat設定
        private MainDialogViewModel viewmodelSettingEtherCatDialog;
        #endregion
        #region - EtherCat設定View
        private MainDialog viewSettingEtherCatDialogView;
        #endregion
        #region - 機械共通パラメータ
        private McCommonSetting m_mcCommon;
        #endregion
        #region - 機械共通パラメータ
        private McCommonSettingViewModel m_viewmodelMCCommon;
        #endregion
        #region - カム制御
        private CamPatternSettingViewModel m_viewmodelCamPattern;
        #endregion
        #region - 軸制御
        private ToolOperationWindowViewModel m_toolOperationWindow;
        #endregion
        #region - PropertyChange
        /// <summary>
        /// Holds one listener per axis in DisplaySetting.AxisDisplay, added by AddListerHandler.
        /// RemoveListerHandler disposes them when DisplaySetting is replaced and when the document
        /// is disposed.
        /// </summary>
        List<PropertyChangedEventListener> m_listnerList = new List<PropertyChangedEventListener>();
        #endregion

        #region - CMTimeChart関連
        /// <summary>
        /// Only stored and returned through FsProject. Document neither opens this stream nor
        /// closes it, and Dispose leaves it untouched.
        /// </summary>
        private FileStream m_fsProject;
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// <see cref="Document"/> 類別的新執行個體。
        /// </summary>
        public Document()
        {
            // 軸数リストの初期化
            m_axisList = new AxisList();
            // Only the axis list, status bar info, interpolation group list, machine common
            // settings, synchronism tree, synchronism view-model list and initial data are created
            // here. Every view-model field except the search window stays null until its setter
            // runs, so those must be assigned before members that dereference them, such as
            // CommitAllData and UpdateAllWindow.
            m_axisList.InitializeData();
            m_statusBarInfo = new StatusBarInfo();
            m_supplementGroupList = new SupplementGroupList();

            m_mcCommon = new McCommonSetting();
            // InitializeParameter is called right after construction, so McCommon holds
            // initialized parameters before any window reads it.
            m_mcCommon.InitializeParameter();
            SynchronismTree = new SynchronismTreeManager();
            SynchronismViewModelList = new List<SynchronismParameterSettingViewModel>();
            Initial = new InitialDatas();
        }
        #endregion

        #region Fields
        // Include CMT common param, because to be sent row data for using [CM1-751:CMTimeChart] is Readonly at modification
        public FileStream FsProject
        {
            get
            {
                return m_fsProject;
            }
            set
            {
                m_fsProject = value;
            }
        }
        /// <summary>
        /// 編集フラグを設定・取得する。
        /// </summary>
        public bool IsEdit
        {
            get
            {
                return m_isEdit;
            }
            set
            {
                m_isEdit = value;
            }
        }
        /// <summary>
        /// 保存禁止フラグを設定・取得する。
        /// </summary>
        public bool IsSaveLock
        {
            get
            {
                return m_isSaveLock;
            }
            set
            {
                m_isSaveLock = value;
            }
        }
        /// <summary>
        /// 読取専用フラグを設定・取得する。
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return m_isReadOnly;
            }
            set
            {
                m_isReadOnly = value;
            }
        }

        /// <summary>
        /// 起動局番号を設定・取得する。
        /// </summary>
        public uint KyokuNo
        {
            get
            {
                return m_KyokuNo;
            }
            set
            {
                m_KyokuNo = value;
            }
        }
        /// <summary>
        /// MainFrame を設定・取得する。
        /// </summary>
        public MainFrame MainFrame
        {
            get
            {
                return m_mainframe;
            }
            set
            {
                m_mainframe = value;
            }
        }
        /// <summary>
        /// DisplaySetting を設定・取得する。
        /// </summary>
        public DisplaySetting DisplaySetting
        {
            get
            {
                return m_display_setting;
            }
            set
            {
                // The count check lets the first assignment skip removal. On later assignments the
                // existing listeners are disposed before the new setting's axes are subscribed, so
                // axes of the replaced setting no longer forward IsSelected changes.
                if (m_listnerList.Count > 0)
                {
                    RemoveListerHandler();
                }
                m_display_setting = value;
                // AddListerHandler enumerates the new value's AxisDisplay, so the value assigned
                // here must be non-null.
                AddListerHandler();
            }
        }

        /// <summary>
        /// AxisList を設定・取得する。
        /// </summary>
        public AxisList AxisList
        {
            get
            {
                return m_axisList;
            }
            set
            {
                // This is a reference comparison, so assigning the same instance again changes
                // nothing. No listeners are tied to AxisList, unlike DisplaySetting.
                if (m_axisList != value)
                {
                    m_axisList = value;
                }
            }
        }
        /// <summary>
        /// AxisListEdit を設定・取得する。
        /// </summary>
        public AxisList AxisListEdit
        {
            get
            {
                return m_axisListEdit;
            }
            set
            {
                if (m_axisListEdit != value)
                {
                    m_axisListEdit = value;
                }
            }
        }
        /// <summary>
        /// SupplementGroupList を設定・取得する。
        /// </summary>
        public SupplementGroupList SupplementGroupList
        {
            get
            {
                return m_supplementGroupList;
            }
            set
            {
                if (m_supplementGroupList != value)
                {
                    m_supplementGroupList = value;
                }
            }
        }
        /// <summary>
        /// AxisMonitorList を設定・取得する。
        /// </summary>
        public AxisMonitorList AxisMonitors
        {
            get
            {
                return m_axisMonitorList;
            }
            set
            {
                m_axisMonitorList = value;
                // A null list clears the field and skips syncing. Otherwise each monitor axis
                // takes IsSelected from the display axis whose name matches once the resource text
                // CM0000_00_00170 is removed from both names. For example, a display axis and a
                // monitor axis that differ only by that text are treated as the same axis.
                if (m_axisMonitorList == null)
                {
                    return;
                }
                // For each display axis, the inner loop stops at the first monitor axis with a
                // matching name. If two monitor axes share a stripped name, only the earlier one
                // receives the flag.
                foreach (var displayAxis in m_display_setting.AxisDisplay)
                {
                    foreach (var monitorAxis in m_axisMonitorList)
                    {
                        if (displayAxis.Name.Replace(Resources.CM0000_00_00170, string.Empty) == monitorAxis.Name.Replace(Resources.CM0000_00_00170, string.Empty))
                        {
                            monitorAxis.IsSelected = displayAxis.IsSelected;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// AxisStatusList を設定・取得する。
        /// </summary>
        public AxisStatusList AxisStatuses
        {
            get
            {
                return m_axisStatusList;
            }
            set
            {
                m_axisStatusList = value;
                // Uses the same null short-cut and stripped-name matching as AxisMonitors, applied
                // to the status list. Only the first matching status axis per display axis is
                // updated.
                if (m_axisStatusList == null)
                {
                    return;
                }
                foreach (var displayAxis in m_display_setting.AxisDisplay)
                {
                    foreach (var statusAxis in m_axisStatusList)
                    {
                        if (displayAxis.Name.Replace(Resources.CM0000_00_00170, string.Empty) == statusAxis.Name.Replace(Resources.CM0000_00_00170, string.Empty))
                        {
                            statusAxis.IsSelected = displayAxis.IsSelected;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// AxisParameterList を設定・取得する。
        /// </summary>
        public AxisParameterList AxisParameters
        {
            get
            {
                return m_axisParameterList;
            }
            set
            {
                m_axisParameterList = value;
                if (m_axisParameterList == null)
                {
                    return;
                }
                foreach (var displayAxis in m_display_setting.AxisDisplay)
                {
                    foreach (var paramAxis in m_axisParameterList)
                    {
                        // Both names are stripped again for every pair. With n display axes and m
                        // parameter axes, up to n×m comparisons are made before the matches are
                        // found.
                        string trimDisplayAxisName = displayAxis.Name.Replace(Resources.CM0000_00_00170, string.Empty);
                        string trimParamAxisName = paramAxis.Name.Replace(Resources.CM0000_00_00170, string.Empty);
                        if (trimDisplayAxisName == trimParamAxisName)
                        {
                            paramAxis.IsSelected = displayAxis.IsSelected;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// StatusMonitorView を設定・取得する。
        /// </summary>
        public StatusMonitorWindowViewModel StatusMonitor
        {
            get
            {
                return m_statusmonitor;
            }
            set
            {
                m_statusmonitor = value;
            }
        }
        /// <summary>
        /// StatusBarInfo を設定・取得する。
        /// </summary>
        public StatusBarInfo StatusBarInfo
        {
            // Read-only. The instance is created once in the constructor and cannot be replaced.
            get
            {
                return m_statusBarInfo;
            }
        }
        /// <summary>
        /// DataMonitorView を設定・取得する。
        /// </summary>
        public DataMonitorWindowViewModel DataMonitor
        {
            get
            {
                return m_datamonitor;
            }
            set
            {
                m_datamonitor = value;
            }
        }
        /// <summary>
        /// GuidanceView を設定・取得する。
        /// </summary>
        public GuidanceViewModel Guidance
        {
            get
            {
                return m_viewmodelGuidance;
            }
            set
            {
                m_viewmodelGuidance = value;
            }
        }
        /// <summary>
        /// PositioningSettingView を設定・取得する。
        /// </summary>
        public PositioningSettingViewModelList PositioningSettingView
        {
            get
            {
                return m_viewmodelPositioning;
            }
            set
            {
                m_viewmodelPositioning = value;
            }
        }
        /// <summary>
        /// AxisParamSettingView を設定・取得する。
        /// </summary>
        public AxisParameterSettingViewModel AxisParamSettingView
        {
            get
            {
                return m_viewmodelAxisParam;
            }
            set
            {
                m_viewmodelAxisParam = value;
            }
        }
        /// <summary>
        /// TorqueControlView を設定・取得する。
        /// </summary>
        public TorqueControlViewModel TorqueControlView
        {
            get
            {
                return viewmodelTorqueControl;
            }
            set
            {
                viewmodelTorqueControl = value;
            }
        }
        /// <summary>
        /// SpeedControlView を設定・取得する。
        /// </summary>
        public SpeedControlViewModel SpeedControlView
        {
            get
            {
                return viewmodelSpeedControl;
            }
            set
            {
                viewmodelSpeedControl = value;
            }
        }
        /// <summary>
        /// SearchWindowView を設定・取得する。
        /// </summary>
        public SearchWindowViewModel SearchWindowView
        {
            get
            {
                return m_viewmodelSearch;
            }
            set
            {
                m_viewmodelSearch = value;
            }
        }

        /// <summary>
        /// ToolOperationWindow を設定・取得する。
        /// </summary>
        public ToolOperationWindowViewModel ToolOperationWindow
        {
            get
            {
                return m_toolOperationWindow;
            }
            set
            {
                m_toolOperationWindow = value;
            }
        }
        /// <summary>
        /// These four tool-operation view models are plain auto-properties without backing fields.
        /// Document only stores them and does not set them itself.
        /// </summary>
        public ToolOperationOriginReturnViewModel ToolOperationOriginReturn { get; set;}
        public ToolOperationPositioningViewModel ToolOperationPositioning { get; set; }
        public ToolOperationJOGViewModel ToolOperationJOG { get; set; }
        public ToolOperationTeachingViewModel ToolOperationTeaching { get; set; }
        /// <summary>
        /// SettingEtherCatDialog を設定・取得する。
        /// </summary>
        public MainDialogViewModel SettingEtherCatDialog
        {
            get
            {
                return viewmodelSettingEtherCatDialog;
            }
            set
            {
                viewmodelSettingEtherCatDialog = value;
            }
        }
        /// <summary>
        /// SettingEtherCatDialogView を設定・取得する。
        /// </summary>
        public MainDialog SettingEtherCatDialogView
        {
            get
            {
                return viewSettingEtherCatDialogView;
            }
            set
            {
                viewSettingEtherCatDialogView = value;
            }
        }
        /// <summary>
        /// 機械共通パラメータを設定・取得する。
        /// </summary>
        public McCommonSettingViewModel McCommonSettingView
        {
            get
            {
                return m_viewmodelMCCommon;
            }
            set
            {
                m_viewmodelMCCommon = value;
            }
        }
        /// <summary>
        /// 機械共通パラメータを設定・取得する。
        /// </summary>
        public McCommonSetting McCommon
        {
            get
            {
                return m_mcCommon;
            }
            set
            {
                if (m_mcCommon != value)
                {
                    m_mcCommon = value;
                }
            }
        }

        /// <summary>
        /// CamPattern を設定・取得する。
        /// </summary>
        public CamPatternSettingViewModel CamPatternView
        {
            get
            {
                return m_viewmodelCamPattern;
            }
            set
            {
                m_viewmodelCamPattern = value;
            }
        }
        /// <summary>
        /// Both synchronism members are created in the constructor but can be replaced through
        /// their setters.
        /// </summary>
        public SynchronismTreeManager SynchronismTree { get; set; }
        public List<SynchronismParameterSettingViewModel> SynchronismViewModelList { get; set; }

        //Initialize GLOBAL variable
        public InitialDatas Initial { get; set; }

        /// <summary>
        /// Not set by the constructor, so both axis-type lists are null until assigned.
        /// </summary>
        public List<AxisTypeSetting> AxisType_RealAxes { get; set; }
        public List<AxisTypeSetting> AxisType_VirtualAxes { get; set; }

        /// <summary>
        /// The CMTimeChart flag and process handle are only stored. Document does not start, watch
        /// or end the process.
        /// </summary>
        public bool IsRunningCMTimeChart { get; set; }
        public Process TimeChartProcess { get; set; }

        #endregion

        #region Public Method
        /// <summary>
        /// Only the property-changed listeners are disposed. FsProject, TimeChartProcess and the
        /// windows are left as they are.
        /// </summary>
        public void Dispose()
        {
            RemoveListerHandler();
        }
        public void CommitAllData()
        {
            // PositioningSettingView must be assigned before this runs. Its current rows are
            // copied into the axis model so that later checks and saves work on the edited values.
            var vmPositioning = m_viewmodelPositioning.PositioningSettingViewModel;
            //位置決めパラメータ設定をuint形にうつし変える
            if (vmPositioning.Axis != null)
            {
                //同じ番号の軸の位置を探す
                int indexAxis = -1;
                // The target axis is the one whose No equals the No of the first positioning row.
                // For example, if that row has No 3 and the axes are numbered 1, 2, 3, then
                // indexAxis becomes 2.
                for (int i = 0; i < m_axisList.Count; ++i)
                {
                    Axis axis = m_axisList[i];
                    if (vmPositioning.Positionings[0].No == axis.No)
                    {
                        indexAxis = i;
                        break;
                    }
                }
                if (indexAxis < 0)
                {
                    // Returning here also skips the EtherCAT mapping refresh below, which only
                    // runs when no positioning axis is shown or when a matching axis is found.
                    return;
                }
                //全部コピーする
                for (int posIdx = 0; posIdx < vmPositioning.Positionings.Count; posIdx++)
                {
                    PositioningBind vmPos = vmPositioning.Positionings[posIdx];
                    // Rows are paired by position, so the model axis must have at least as many
                    // positioning rows as the view model.
                    Positioning pos = m_axisList[indexAxis].Positioning.Positionings[posIdx];
                    pos.No = vmPos.No;
                    pos.TableNo = vmPos.TableNo;
                    pos.Comment = vmPos.Comment;
                    pos.AuxiliaryOutput = vmPos.AuxiliaryOutput;
                    pos.ControlMethod = vmPos.ControlMethod;
                    pos.DwellTime = vmPos.DwellTime;
                    pos.OperationPattern = vmPos.OperationPattern;
                    pos.SpeedDownTime = vmPos.SpeedDownTime;
                    pos.SpeedUpDownPattern = vmPos.SpeedUpDownPattern;
                    pos.SpeedUpTime = vmPos.SpeedUpTime;
                    pos.SupplementAction = vmPos.SupplementAction;
                    // The view keeps the speed as NumTargetSpeed, and it is stored in the model's
                    // TargetSpeed.
                    pos.TargetSpeed = vmPos.NumTargetSpeed;
                    // Entry 0 of MovesAuxiliarys belongs to the main axis. Entries from index 1
                    // onward belong to the supplement axes, in their order.
                    pos.MovesAuxiliary.MoveDistance = vmPos.MovesAuxiliarys[0].MoveDistance;
                    pos.MovesAuxiliary.AuxiliaryPoint = vmPos.MovesAuxiliarys[0].AuxiliaryPoint;
                    // Supplement data is written only when the shown axis is in supplement mode
                    // and is not itself a sub axis. For example, a main axis with two supplement
                    // axes writes MovesAuxiliarys[1] to the first and MovesAuxiliarys[2] to the
                    // second, at the same row index.
                    if ( vmPositioning.Axis.IsSupplementMode && vmPositioning.Axis.Positioning.IsSupplementSubAxis == false)
                    {
                        int num = 1;
                        foreach (AxisPositioning supplementAxis in m_axisList[indexAxis].Positioning.SupplementAxes)
                        {
                            supplementAxis.Positionings[posIdx].MovesAuxiliary.MoveDistance = vmPos.MovesAuxiliarys[num].MoveDistance;
                            supplementAxis.Positionings[posIdx].MovesAuxiliary.AuxiliaryPoint = vmPos.MovesAuxiliarys[num].AuxiliaryPoint;
                            num++;
                        }
                    }
                }

            }
            // Axes with StationAddress 0 are treated as not linked to any EtherCAT slave and are
            // skipped.
            for(int index = 0; index < AxisList.Count; index++)
            {
                Axis axis = AxisList[index];
                if (axis.Parameter.StationAddress > 0)
                {
                    // SettingEtherCatDialog must be assigned. A null TopMaster just skips the
                    // lookup.
                    if (SettingEtherCatDialog.TopMaster != null)
                    {
                        SlaveViewModel slave = null;
                        for (int i = 0; i < SettingEtherCatDialog.TopMaster.Children.Count; ++i)
                        {
                            // Every child of TopMaster is cast to SlaveViewModel, so a child of
                            // any other type throws here.
                            SlaveViewModel slaveItem = (SlaveViewModel)SettingEtherCatDialog.TopMaster.Children[i];
                            if (slaveItem.PhysAddr == axis.Parameter.StationAddress)
                            {
                                slave = slaveItem;
                                break;
                            }
                        }
                        if(slave != null)
                        {
                            // Only slaves that already carry an axis number refresh their mapping.
                            // Unlike UpdateAllWindow, this loop does not rewrite the slave's
                            // AxisNo.
                            if (slave.AxisNo > 0)
                            {
                                slave.UpdateParameterIndexMappingList();
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Keeps the window whose DataContext is senderViewModel and that window's owner chain. It
        /// closes the main frame's other owned windows except docking tool windows, collapses the
        /// six editing views, closes the removable panes and rebuilds the edit area from the
        /// remaining panes.
        /// </summary>
        public void CloseAllWindow(object senderViewModel)
        {
            List<Window> notCloseWindows = new List<Window>();

            Window senderWindow = null;
            // DataContextが自身と一致するウィンドウを検索（その最初の要素）
            foreach (Window window in Application.Current.Windows)
            {
                // Matching is by reference, and only the first window with that DataContext is
                // kept.
                if (window.DataContext == senderViewModel)
                {
                    senderWindow = window;
                    notCloseWindows.Add(window);
                    break;
                }
            }

            if (senderWindow != null)
            {
                // AddOwnerWindow adds the owners above the sender and returns the sender's direct
                // owner, which is also kept. For dialog D owned by C, which is owned by MainFrame,
                // the list ends as D, MainFrame, C.
                notCloseWindows.Add(AddOwnerWindow(senderWindow, notCloseWindows));
            }

            var mainFrame = this.MainFrame;

            // 残す対象以外の子ウィンドウを閉じる（ドッキング用ウィンドウは除く）
            var ownedWindows = mainFrame.OwnedWindows;
            // Walks the owned windows from last to first and closes each one that is not in the
            // keep list.
            for (int index = ownedWindows.Count - 1; index >= 0; --index)
            {
                var ownedWindow = ownedWindows[index];
                if (notCloseWindows.Contains(ownedWindow) == false)
                {
                    // Windows whose content is a PaneToolWindow host floating docking panes, and
                    // they stay open.
                    if ((ownedWindow.Content is Infragistics.Windows.DockManager.PaneToolWindow) == false)
                    {
                        ownedWindow.Close();
                    }
                }
            }

            // MainFrame.DataContext must be a MainFrameViewModel, or the cast throws.
            var mainFrameViewModel = (MainFrameViewModel)mainFrame.DataContext;
            mainFrameViewModel.AxisParameterViewVisibility = Visibility.Collapsed;
            mainFrameViewModel.PositioningViewVisibility = Visibility.Collapsed;
            mainFrameViewModel.McCommonSettingViewVisibility = Visibility.Collapsed;
            mainFrameViewModel.SpeedControlViewVisibility = Visibility.Collapsed;
            mainFrameViewModel.TorqueControlViewVisibility = Visibility.Collapsed;
            mainFrameViewModel.CamPatternViewVisibility = Visibility.Collapsed;

            // デッドロックを回避するために、ToList()でコピーしてから回す
            var contentPaneCol = mainFrame.EditContentPanes.Values.Where((x) => x.CloseAction == Infragistics.Windows.DockManager.PaneCloseAction.RemovePane)
                .ToList();
            foreach (var contentPane in contentPaneCol)
            { 
                // Only panes with the RemovePane close action are closed through the Close
                // command. Other panes stay in EditContentPanes and are placed back into the edit
                // tab group below.
                if(contentPane.CloseAction == Infragistics.Windows.DockManager.PaneCloseAction.RemovePane)
                {
                    contentPane.ExecuteCommand(Infragistics.Windows.DockManager.ContentPaneCommands.Close);
                }
            }
            // The split pane, the edit tab group, the tab group's parent split pane and every tab
            // group still holding an edit pane are emptied. This detaches each pane from its old
            // parent before the panes are re-added.
            mainFrame.SplitPaneEdit.Panes.Clear();
            mainFrame.TabGroupPaneEdit.Items.Clear();
            if (mainFrame.TabGroupPaneEdit.Parent is Infragistics.Windows.DockManager.SplitPane)
            {
                Infragistics.Windows.DockManager.SplitPane splitPane = (mainFrame.TabGroupPaneEdit.Parent as Infragistics.Windows.DockManager.SplitPane);
                splitPane.Panes.Clear();
            }
            foreach (var contentPane in mainFrame.EditContentPanes.Values.Where((x) => x.Parent is Infragistics.Windows.DockManager.TabGroupPane))
            {
                if (contentPane.Parent is Infragistics.Windows.DockManager.TabGroupPane)
                {
                    (contentPane.Parent as Infragistics.Windows.DockManager.TabGroupPane).Items.Clear();
                }
            }
            // Every edit pane except those showing SynchronismParameterSettingView goes back into
            // TabGroupPaneEdit, which then becomes the sole pane of SplitPaneEdit.
            foreach (var contentPane in mainFrame.EditContentPanes.Values)
            {
                if ((contentPane.Content is SynchronismParameterSettingView) == false)
                {
                    mainFrame.TabGroupPaneEdit.Items.Add(contentPane);
                }
            }
            mainFrame.SplitPaneEdit.Panes.Add(mainFrame.TabGroupPaneEdit);

            // 開放されるとは限らないが...
            CommonFunc.AsyncGcCollect();
        }

        /// <summary>
        /// Closes only the owned windows whose DataContext has exactly one of the six listed types.
        /// Because GetType is compared for equality, subclasses do not match. Exceptions are passed
        /// to ProcException instead of being thrown.
        /// </summary>
        public void CloseDialogWindow()
        {
            try
            {
                // 全ダイアログを閉じる
                var windowCount = MainFrame.OwnedWindows.Count;
                // The count is taken once before the loop, and the windows are visited from the
                // highest index down to 0.
                for (int index = windowCount - 1; index >= 0; --index)
                {
                    var window = MainFrame.OwnedWindows[index];
                    if (window.DataContext != null)
                    {
                        if (window.DataContext.GetType() == typeof(StatusMonitorWindowViewModel)
                        || window.DataContext.GetType() == typeof(DataMonitorWindowViewModel)
                        || window.DataContext.GetType() == typeof(ToolOperationWindowViewModel)
                        || window.DataContext.GetType() == typeof(SlotSelectViewViewModel)
                        || window.DataContext.GetType() == typeof(UnitUpDownLoadViewViewModel)
                        || window.DataContext.GetType() == typeof(ProcessingSplashViewModel)
                        )
                        {
                            window.Close();
                        }
                    }
                }
            }
            catch (Exception myException)
            {
                CommonFunc.ProcException(myException, true);
            }
        }

        public void UpdateAllWindow()
        {
            // MainFrame must be assigned with a MainFrameViewModel as its DataContext. This cast
            // runs outside the try block, so a failure here is not caught by it.
            var mainFrameViewModel = (MainFrameViewModel)MainFrame.DataContext;
            try
            {
                // 軸パラメータ
                // データの復旧も含めて
                AxisParamSettingView.Initialize();
                SpeedControlView.Initialize();
                TorqueControlView.Initialize();
                var camPatternView = CamPatternView;
                camPatternView.RaiseCanExecuteButtons();
                // When cam patterns exist, SelectedPrevIndex is set to 0 first, then
                // SelectedIndex, and then UpdatePhases refreshes the phases for that first
                // pattern.
                if ( camPatternView.CamPatternSettingVML.CamPatternList != null
                  && camPatternView.CamPatternSettingVML.CamPatternList.Count > 0)
                {
                    // カムパターン
                    camPatternView.CamPatternSettingVML.SelectedPrevIndex = 0;
                    camPatternView.CamPatternSettingVML.SelectedIndex = 0;
                    camPatternView.CamPatternSettingVML.UpdatePhases();
                }

                // 位置決め
                var vmPositioning = PositioningSettingView.PositioningSettingViewModel;
                // vmPositioning was read before the reload, and the copy below fills that same
                // captured instance.
                MainFrame.ReloadPositioningView();

                // 軸数追加
                mainFrameViewModel.TreeMenuControl.CreateTreeMenuAxis();


                //位置決めパラメータ設定をuint形にうつし変える
                if (vmPositioning.Axis != null)
                {
                    //同じ番号の軸の位置を探す
                    int indexAxis = -1;
                    for (int i = 0; i < m_axisList.Count; ++i)
                    {
                        Axis axis = m_axisList[i];
                        // Uses the same axis lookup as CommitAllData, keyed on the No of the first
                        // view row.
                        if (vmPositioning.Positionings[0].No == axis.No)
                        {
                            indexAxis = i;
                            break;
                        }
                    }
                    // Unlike CommitAllData, a missing axis only skips the copy, and the EtherCAT
                    // loop below still runs.
                    if (indexAxis >= 0)
                    {
                        //全部コピーする
                        for (int posIdx = 0; posIdx < vmPositioning.Positionings.Count; posIdx++)
                        {
                            PositioningBind vmPos = vmPositioning.Positionings[posIdx];
                            Positioning pos = AxisList[indexAxis].Positioning.Positionings[posIdx];
                            // Mirrors the copy in CommitAllData in the opposite direction,
                            // including TargetSpeed into NumTargetSpeed and the supplement entries
                            // from index 1.
                            vmPos.No = pos.No;
                            vmPos.TableNo = pos.TableNo;
                            vmPos.Comment = pos.Comment;
                            vmPos.AuxiliaryOutput = pos.AuxiliaryOutput;
                            vmPos.ControlMethod = pos.ControlMethod;
                            vmPos.DwellTime = pos.DwellTime;
                            vmPos.OperationPattern = pos.OperationPattern;
                            vmPos.SpeedDownTime = pos.SpeedDownTime;
                            vmPos.SpeedUpDownPattern = pos.SpeedUpDownPattern;
                            vmPos.SpeedUpTime = pos.SpeedUpTime;
                            vmPos.SupplementAction = pos.SupplementAction;
                            vmPos.NumTargetSpeed = pos.TargetSpeed;
                            vmPos.MovesAuxiliarys[0].MoveDistance = pos.MovesAuxiliary.MoveDistance;
                            vmPos.MovesAuxiliarys[0].AuxiliaryPoint = pos.MovesAuxiliary.AuxiliaryPoint;
                            if (vmPositioning.Axis.IsSupplementMode && vmPositioning.Axis.Positioning.IsSupplementSubAxis == false)
                            {
                                int num = 1;
                                foreach (AxisPositioning supplementAxis in AxisList[indexAxis].Positioning.SupplementAxes)
                                {
                                    vmPos.MovesAuxiliarys[num].MoveDistance = supplementAxis.Positionings[posIdx].MovesAuxiliary.MoveDistance;
                                    vmPos.MovesAuxiliarys[num].AuxiliaryPoint = supplementAxis.Positionings[posIdx].MovesAuxiliary.AuxiliaryPoint;
                                    num++;
                                }
                            }
                        }
                    }
                }
                // For example, an axis with No 2 and StationAddress 1001 sets the slave at
                // PhysAddr 1001 to AxisNo 2 and then rebuilds that slave's mapping list. Axes with
                // address 0 are skipped.
                for (int i = 0; i < AxisList.Count; i++)
                {
                    //EtherCatの設定で軸に設定されている局アドレスと、VMのスレーブの局アドレスを
                    //一致させた場合、VMのスレーブの軸番号値を更新し　釣り合いインデックス変更反映させる。
                    if (AxisList[i].Parameter.StationAddress > 0 && SettingEtherCatDialog.TopMaster != null)
                    {
                        SlaveViewModel sm = null;
                        for (int Indx = 0; Indx < SettingEtherCatDialog.TopMaster.Children.Count; Indx++)
                        {
                            var item = (SlaveViewModel)SettingEtherCatDialog.TopMaster.Children[Indx];
                            if (item.PhysAddr == AxisList[i].Parameter.StationAddress)
                            {
                                sm = item;
                                break;
                            }
                        }
                        if (sm != null)
                        {
                            sm.AxisNo = AxisList[i].No;
                            sm.UpdateParameterIndexMappingList();
                        }
                    }
                }
            }
            catch (Exception myException)
            {
                // An exception ends the refresh at the failing step. Later steps are skipped and
                // the error is passed to ProcException.
                CommonFunc.ProcException(myException, true);
            }
        }

        /// <summary>
        /// 保存チェック実行
        /// </summary>
        /// <param name="p_funcID">機能ID</param>
        /// <param name="p_axisIndex">軸番号</param>
        /// <param name="p_paramID">パラメータID</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_isEnableFirmDiffCheck">
        ///     ファームウェアバージョンによるデータ有効・無効チェックを行う場合:true、行わない場合:false
        /// </param>
        /// <returns>0:正常終了、-1:異常終了</returns>
        public int CheckSettingData(out int p_funcID, out int p_axisIndex, out int p_paramID, out string p_errorMessage, bool p_isEnableFirmDiffCheck)
        {
            // The checks run in a fixed order: group, unique parameter, sync parameter, cam,
            // positioning, torque, machine common and EtherCAT. The first failure sets p_funcID to
            // 0, 1, 2, 3, 4, 6, 7 or 8 and returns -1.
            int intRet = -1;
            int intIdx = -1;

            SyncGroupDatCheck objSyncGroupDat = new SyncGroupDatCheck();
            ParamDatCheck objParamDat = new ParamDatCheck();
            SyncParamDatCheck objSyncParamDat = new SyncParamDatCheck();
            CamDatCheck objCamDat = new CamDatCheck();
            PosDatCheck objPosDat = new PosDatCheck();
            TorqueDatCheck objTorqueDat = new TorqueDatCheck();
            McCommonDatCheck objMcCommonDat = new McCommonDatCheck();
            EatherCatDatCheck objEtherCatDat = new EatherCatDatCheck();

            // All out values are set before the try block, so every return path leaves them
            // defined.
            p_funcID = -1;
            p_axisIndex = -1;
            p_paramID = -1;
            p_errorMessage = string.Empty;

            try
            {
                // 全データを確定する
                CommitAllData();

                // 機能別チェック
                // グループデータ(Sync_Group.dat)のチェック
                if (objSyncGroupDat.SyncGroupDataCheck(out intIdx, p_isEnableFirmDiffCheck) != 0)
                {
                    // NGの時
                    p_funcID = 0;
                    p_axisIndex = intIdx;
                    p_paramID = -1;
                    p_errorMessage = objSyncGroupDat.ErrMessage;
                    return -1;
                }

                // ユニークパラメータ(Param.dat)のデータチェック
                if (objParamDat.CheckConsistencyAll(out intIdx, out intRet, p_isEnableFirmDiffCheck) != 0)
                {
                    // NGの時
                    p_funcID = 1;
                    p_axisIndex = intIdx;
                    p_paramID = intRet;
                    p_errorMessage = objParamDat.ErrMessage;
                    return -1;
                }

                // 同期パラメータ(SyncParam.dat)のデータチェック
                if (objSyncParamDat.CheckConsistencyAll(out intIdx, out intRet, p_isEnableFirmDiffCheck) != 0)
                {
                    // NGの時
                    p_funcID = 2;
                    p_axisIndex = intIdx;
                    p_paramID = intRet;
                    p_errorMessage = objSyncParamDat.ErrMessage;
                    return -1;
                }

                // カムパターン(Cam.dat,CamRev.dat)のチェック
                if (objCamDat.CheckCamData(p_isEnableFirmDiffCheck) != 0)
                {
                    // NGの時
                    p_funcID = 3;
                    p_axisIndex = intIdx;
                    p_paramID = intRet;
                    p_errorMessage = objCamDat.ErrMessage;
                    return -1;
                }

                // 位置決めデータ(Pos.dat)のチェック
                if (objPosDat.PosDataCheck(out intIdx, p_isEnableFirmDiffCheck) != 0)
                {
                    // NGの時
                    p_funcID = 4;
                    p_axisIndex = intIdx;
                    p_paramID = intRet;
                    p_errorMessage = objPosDat.ErrMessage;
                    return -1;
                }

                // トルク制御モードデータ(TrqParam.dat)のチェック
                if (objTorqueDat.CheckConsistencyAll(out intIdx, out intRet, p_isEnableFirmDiffCheck) != 0)
                {
                    // NGの時
                    p_funcID = 6;
                    p_axisIndex = intIdx;
                    p_paramID = intRet;
                    p_errorMessage = objTorqueDat.ErrMessage;
                    return -1;
                }

                // 機械共通パラメータ(McParam.dat)のチェック
                if (objMcCommonDat.CheckConsistency(out intRet, p_isEnableFirmDiffCheck) != 0)
                {
                    // NGの時
                    p_funcID = 7;
                    p_axisIndex = intIdx;
                    p_paramID = intRet;
                    p_errorMessage = objMcCommonDat.ErrMessage;
                    return -1;
                }

                // EtherCat EEPROMデータのチェック
                if (objEtherCatDat.Check(p_isEnableFirmDiffCheck) != 0)
                {
                    // NGの時
                    p_funcID = 8;
                    p_axisIndex = intIdx;
                    p_paramID = intRet;
                    p_errorMessage = objEtherCatDat.ErrorMessage;
                    return -1;
                }
            }
            catch (Exception myException)
            {
                // When CommitAllData or a checker throws, the error goes to ProcException and -1
                // is returned with p_funcID still -1. A caller can tell this apart from a failed
                // check, which always sets p_funcID to 0 or higher.
                CommonFunc.ProcException(myException, true);
                return -1;
            }
            finally
            {
                objSyncGroupDat = null;
                objParamDat = null;
                objSyncParamDat = null;
                objCamDat = null;
                objPosDat = null;
                objTorqueDat = null;
                objMcCommonDat = null;
                objEtherCatDat = null;
            }
            // OKの時
            return 0;
        }

        /// <summary>
        /// 更新可否チェック
        /// </summary>
        /// <param name="p_GroupNo"></param>
        /// <param name="p_CheckFlg"></param>
        public int CheckExistWindouGroup(int p_GroupNo, out bool p_CheckFlg)
        {
            // Returns 0 after a full scan and -1 if an exception occurs. p_CheckFlg turns false
            // when any window's DataContext ToString text appears in the name array for the given
            // group. For example, group 1 with such a match in WINDOW_B_GROUP gives false. Group
            // numbers other than 0, 1 and 2 never match, so they leave it true.
            int intRet = -1;
            string strViewModel = string.Empty;
            int index;
            p_CheckFlg = true;

            try
            {
                // アタッチされているウィンドウを回って
                foreach (Window myWindow in Application.Current.Windows)
                {
                    if (myWindow != null)
                    {
                        if (myWindow.DataContext != null)
                        {
                            strViewModel = myWindow.DataContext.ToString();
                            switch (p_GroupNo)
                            {
                                case 0: // Aグループ
                                    index = Array.IndexOf(CommonConst.WINDOW_A_GROUP, strViewModel);
                                    break;
                                case 1: // Bグループ
                                    index = Array.IndexOf(CommonConst.WINDOW_B_GROUP, strViewModel);
                                    break;
                                case 2: // Cグループ
                                    index = Array.IndexOf(CommonConst.WINDOW_C_GROUP, strViewModel);
                                    break;
                                default:
                                    index = -1;
                                    break;
                            }
                            // ダイアログがあった場合、falseで返す
                            if (index >= 0)
                            {
                                p_CheckFlg = false;
                                // This break leaves the window loop, because the switch has
                                // already ended. The first matching window settles the result.
                                break;
                            }
                        }
                    }
                }
                intRet = 0;
            }
            catch (Exception myException)
            {
                CommonFunc.ProcException(myException, true);
            }
            return intRet;
        }

        public void saveEtherCatSetting()
        {
            // Returns without any change when there are no I/O devices, so existing station
            // addresses are kept in that case.
            if( (viewmodelSettingEtherCatDialog.IoDevicesVm == null) || (viewmodelSettingEtherCatDialog.IoDevicesVm.Children.Count == 0))
            {
                return;
            }
            for (int axisNo = 0; axisNo < AxisList.Count; ++axisNo)
            {
                // Every axis is reset to address 0 first. Axes that no slave points to therefore
                // end up with 0, which CommitAllData and UpdateAllWindow treat as unlinked.
                AxisList[axisNo].Parameter.StationAddress = 0;
            }
            // Only the slaves under the first child of IoDevicesVm are read.
            int num = viewmodelSettingEtherCatDialog.IoDevicesVm.Children[0].Children.Count;
            for (int slaveItem = 0; slaveItem < num; ++slaveItem)
            {
                SlaveViewModel slaveViewModel = (SlaveViewModel)viewmodelSettingEtherCatDialog.IoDevicesVm.Children[0].Children[slaveItem];
                int axisNo = slaveViewModel.AxisNo;
                Axis axis = null;
                for (int axisIndex = 0; axisIndex < AxisList.Count; ++axisIndex)
                {
                    Axis axisInner = AxisList[axisIndex];
                    if (axisInner.No == axisNo)
                    {
                        axis = axisInner;
                        break;
                    }
                }
                if (axis != null)
                {
                    // If two slaves carry the same AxisNo, the later one in the list overwrites
                    // the address written by the earlier one.
                    axis.Parameter.StationAddress = slaveViewModel.PhysAddr;
                }
            }
        }

        //位置決めパラメータ・補間グループパラメータのサブメニューの作成
        public void CreateMenuChildren()
        {
            // Uses the global App.Doc rather than this instance. The synchronism submenu items are
            // created first, then InitializeMenuCommand runs over the menu items.
            var vm = App.Doc.MainFrame.DataContext as MainFrameViewModel;
            vm.Menu.MenuItems.CreateSynchronismChildren();
            vm.InitializeMenuCommand(vm.Menu.MenuItems);
        }
        #endregion

        #region Private Method
        private void RemoveListerHandler()
        {
            // Disposing each listener detaches axis_PropertyChanged from the axis it watched.
            foreach (PropertyChangedEventListener listner in m_listnerList)
            {
                listner.Dispose();
            }
        }
        private void AddListerHandler()
        {
            // Each AxisDisplay item is cast to AxisBase and gets its own listener that routes to
            // axis_PropertyChanged.
            foreach (AxisBase axis in m_display_setting.AxisDisplay)
            {
                PropertyChangedEventListener listner = new PropertyChangedEventListener(axis);
                listner.RegisterHandler(axis_PropertyChanged);
                m_listnerList.Add(listner);
            }
        }
        private void SetAxisSelected(AxisBase baseAxis, AxisBaseList targetParams)
        {
            // A null target list is skipped. Only the first item whose stripped name matches takes
            // the IsSelected value.
            if (targetParams != null)
            {
                foreach (AxisBase monitor in targetParams)
                {
                    if (monitor.Name.Replace(Resources.CM0000_00_00170, string.Empty) == baseAxis.Name.Replace(Resources.CM0000_00_00170, string.Empty))
                    {
                        monitor.IsSelected = baseAxis.IsSelected;
                        break;
                    }
                }
            }
        }
        private void axis_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsSelected changes are handled. The sender must be an AxisBase.
            if (e.PropertyName != "IsSelected")
            {
                return;
            }
            AxisBase axis = (AxisBase)sender;
            // The selection is pushed to the axis, monitor, status and parameter lists in that
            // order. After that, the parameter field is pointed at m_axisList.AxisParamList
            // directly, which bypasses the AxisParameters setter and its display-setting sync
            // loop.
            SetAxisSelected(axis, m_axisList);
            SetAxisSelected(axis, m_axisMonitorList);
            SetAxisSelected(axis, m_axisStatusList);
            SetAxisSelected(axis, m_axisParameterList);
            m_axisParameterList = m_axisList.AxisParamList;
        }

        private Window AddOwnerWindow(Window window, List<Window> windows)
        {
            Window owner = window.Owner;

            // The recursion stops at a null owner or at MainFrame. Each owner above the direct one
            // is added by the recursive call, and the direct owner is returned for the caller to
            // add.
            if (owner != null && owner != MainFrame)
            {
                windows.Add(AddOwnerWindow(owner, windows));
            }

            return owner;
        }
        #endregion
    }
}

// Stand-in for the EtherCAT configurator library (EcViewModel; not served here): written from its callers in CMIntegrator.
// It holds the master device and its slaves with the axis numbers the program assigns, runs the checks the program asks
// before saving, writes and reads the files the program names (configuration, ENI, NAM as plain XML; PIM through
// EcResources) and shows a plain dialog listing the slaves. It never grants the evaluation period (CheckRestrictionsGracefully).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using EcEniEngine;
using EcResources;
using EcResources.Language;
using EcViewModel.TreeVM;

namespace EcViewModel
{
    /// <summary>
    /// The EtherCAT configurator: the device tree (I/O devices, the master, its slaves), the axis assignments and their
    /// checks, the configurator's files, the program's helpers for talking to the unit, and the setup dialog.
    /// </summary>
    public class MainDialogViewModel : INotifyPropertyChanged
    {
        #region 定義
        /// <summary>
        /// How the unit checks the slaves' revision numbers.
        /// </summary>
        public enum RevisionCheck
        {
            /// <summary>No check.</summary>
            Disabled,

            /// <summary>The revision must equal the configured one.</summary>
            Equal,

            /// <summary>The revision must be the configured one or later.</summary>
            GreaterEqual,

            /// <summary>The revision must be the configured one or earlier.</summary>
            LesserEqual,

            /// <summary>Set per axis.</summary>
            IndividualAxisSetting,
        }

        /// <summary>
        /// Kind of an axis of the program: whether it is an encoder axis.
        /// </summary>
        public struct TAxisKindData
        {
            /// <summary>Axis number.</summary>
            public ushort axisNo;

            /// <summary>true: encoder axis.</summary>
            public bool isEncorder;
        }

        /// <summary>Reads the slaves and their CoE base data from the unit.</summary>
        public delegate int GetSlaveAndCoeFileHandler(out List<ushort> p_stationAddressList, out string p_dstSlaveInfoFileName, out string p_dstCoeBaseFileName, out string p_errorMessage);

        /// <summary>Reads the slaves in the network from the unit.</summary>
        public delegate int GetOnlySlaveHandler(out List<ushort> p_stationAddressList, out string p_dstSlaveInfoFileName, out string p_errorMessage);

        /// <summary>Opens, closes or closes (status only) the MEWTOCOL connection.</summary>
        public delegate bool MewComHandler();

        /// <summary>Asks whether a tool command is still running on the unit.</summary>
        public delegate bool CheckIsCommunicatingToolCommHandler(ushort p_retryCount, ushort p_retryInterval, out int p_nRet, out string p_errorMessage, bool p_makeOnline);

        /// <summary>Checks whether the diagnosis mode may start.</summary>
        public delegate int EcDiagnosisModePreCheckHandler(out bool p_isAnyAxisBusy, out bool p_isInOperationDiagnosisMode, out string p_errorMessage);

        /// <summary>Starts or closes the diagnosis mode.</summary>
        public delegate int EcDiagnosisModeHandler(out string p_errorMessage);

        /// <summary>Hand-shake of the diagnosis mode.</summary>
        public delegate int EcDiagnosisModeHandShakeCheckHandler(out int p_result, out bool p_isInOperationDiagnosisMode, out string p_errorMessage);

        /// <summary>Reads the state machine notifications of the master and the slaves.</summary>
        public delegate int EcDiagnosisModeGetEsmNotificationHandler(out ushort p_masterEsmNotification, out ushort[] p_arySlaveEsmNotification, out uint p_sendFrames, out uint p_recieveFrames, out string p_errorMessage);

        /// <summary>Reads the ENI, or the master information, from the unit into a file.</summary>
        public delegate int GetEcFileHandler(out string p_dstFileName, out string p_errorMessage, bool p_withProgress);

        /// <summary>Reads CoE objects of a slave into a file.</summary>
        public delegate int GetEcCoeHandler(ushort p_tgtStationAddress, ushort p_startIndex, ushort p_endIndex, ushort p_subItemAll, out string p_dstFileName, out string p_errorMessage, bool p_withProgress, bool p_isCancelable);

        /// <summary>Reads the state machine or the port status of a slave into a file.</summary>
        public delegate int GetEcSlaveFileHandler(ushort p_tgtStationAddress, out string p_dstFileName, out string p_errorMessage, bool p_withProgress);

        /// <summary>Reads a range (ESC registers, EEPROM) of a slave into a file.</summary>
        public delegate int GetEcSlaveRangeFileHandler(ushort p_tgtStationAddress, ushort p_start, ushort p_end, out string p_dstFileName, out string p_errorMessage, bool p_withProgress);

        /// <summary>Writes a range (CoE objects, ESC registers, EEPROM) of a slave from a file.</summary>
        public delegate int WriteEcSlaveRangeFileHandler(ushort p_tgtStationAddress, ushort p_start, ushort p_end, string p_srcFileFullPathName, out string p_errorMessage, bool p_withProgress);

        /// <summary>Writes the state machine request of a slave from a file.</summary>
        public delegate int WriteEcSlaveFileHandler(ushort p_tgtStationAddress, string p_srcFileFullPathName, out string p_errorMessage, bool p_withProgress);

        /// <summary>Writes a process variable of the unit's memory.</summary>
        public delegate int WriteEcVariablesUmHandler(ushort p_bitOffset, ushort p_bitSize, string p_dataType, object p_writeValue, out string p_errorMessage);

        /// <summary>Reads an area of the unit's memory.</summary>
        public delegate int GetUmValueHandler(uint p_startAddress, uint p_endAddress, out ushort[] p_read, out string p_errorMessage, bool p_withProgress);

        /// <summary>Reads two areas of the unit's memory.</summary>
        public delegate int GetUmValue2AreaHandler(uint p_startAddress1, uint p_endAddress1, uint p_startAddress2, uint p_endAddress2, out ushort[] p_read1, out ushort[] p_read2, out string p_errorMessage, bool p_withProgress);

        /// <summary>Clears the error counters of a slave.</summary>
        public delegate int ExecuteErrorCounterClearHandler(ushort p_tgtStationAddress, out string p_errorMessage, bool p_withProgress);

        /// <summary>Reads the ExID switch of a slave.</summary>
        public delegate int GetEcExidHandler(ushort p_tgtStationAddress, out ushort p_resExId, out string p_errorMessage, bool p_withProgress, bool p_withOnlineControl);

        /// <summary>Saves or loads the program's node address (NAD) file; 0: done.</summary>
        public delegate int EcNadFileHandler(string p_fileName);
        #endregion

        #region メンバ
        /// <summary>Slot number of the unit in the PLC rack.</summary>
        private static uint s_cmiSlotNo;

        /// <summary>Root of the device tree.</summary>
        private readonly IoDevicesViewModel m_ioDevicesVm;

        /// <summary>The selected item of the tree.</summary>
        private TreeViewSubItemViewModel m_selectedItem;

        /// <summary>Master name set before there was a master.</summary>
        private string m_masterName = string.Empty;

        /// <summary>Master description set before there was a master.</summary>
        private string m_masterDescription = string.Empty;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Makes a configurator with an empty device tree.
        /// </summary>
        public MainDialogViewModel()
        {
            m_ioDevicesVm = new IoDevicesViewModel(this);
        }
        #endregion

        #region イベント
        /// <summary>
        /// Raised after a property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised after the device tree was changed as a whole (dialog closed, file read, reset).
        /// </summary>
        public event EventHandler TreeViewUpdated;
        #endregion

        #region プロパティ
        /// <summary>
        /// Slot number of the unit in the PLC rack, set by the program before the dialog opens.
        /// </summary>
        public static uint CMI_SLOT_NO
        {
            get { return s_cmiSlotNo; }
            set { s_cmiSlotNo = value; }
        }

        /// <summary>
        /// Root of the device tree: its children are the master devices.
        /// </summary>
        public IoDevicesViewModel IoDevicesVm
        {
            get { return m_ioDevicesVm; }
        }

        /// <summary>
        /// The devices of the tree (the children of the root).
        /// </summary>
        public ObservableCollection<TreeViewSubItemViewModel> TreeViewModelCollection
        {
            get { return m_ioDevicesVm.Children; }
        }

        /// <summary>
        /// The first master device, or null before AddDevice.
        /// </summary>
        public DeviceViewModel TopMaster
        {
            get { return m_ioDevicesVm.Children.OfType<DeviceViewModel>().FirstOrDefault(); }
        }

        /// <summary>
        /// The selected item of the tree.
        /// </summary>
        public TreeViewSubItemViewModel SelectedItem
        {
            get { return m_selectedItem; }
            set
            {
                if (m_selectedItem != null)
                {
                    m_selectedItem.IsSelected = false;
                }
                m_selectedItem = value;
                if (m_selectedItem != null)
                {
                    m_selectedItem.IsSelected = true;
                }
                RaisePropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Name of the master (the unit's model name): the name of the top master device.
        /// </summary>
        public string MasterName
        {
            get { return TopMaster != null ? TopMaster.DeviceName : m_masterName; }
            set
            {
                m_masterName = value ?? string.Empty;
                if (TopMaster != null)
                {
                    TopMaster.DeviceName = m_masterName;
                }
                RaisePropertyChanged("MasterName");
            }
        }

        /// <summary>
        /// Description of the master (the unit's model description): the description of the top master device.
        /// </summary>
        public string MasterDescription
        {
            get { return TopMaster != null ? TopMaster.Description : m_masterDescription; }
            set
            {
                m_masterDescription = value ?? string.Empty;
                if (TopMaster != null)
                {
                    TopMaster.Description = m_masterDescription;
                }
                RaisePropertyChanged("MasterDescription");
            }
        }

        /// <summary>
        /// EtherCAT communication cycle set in the program.
        /// </summary>
        public uint MasterCycleTimeInCMI { get; set; }

        /// <summary>
        /// How the unit checks the slaves' revision numbers, as set in the program.
        /// </summary>
        public RevisionCheck CmiRevisionCheck { get; set; }

        /// <summary>
        /// Axis numbers in use in the program (set by the program before the checks and the dialog).
        /// </summary>
        public List<int> UsedAxisList { get; set; }

        /// <summary>
        /// Kind (encoder or not) of each axis of the program; read by SlaveViewModel.IsEncorder.
        /// </summary>
        public List<TAxisKindData> AxisIsEncorderList { get; set; }

        /// <summary>
        /// Whether the slaves are told by their own node address discrimination setting (the dialog lets it be edited then).
        /// </summary>
        public bool IsSlaveForNodeAddressDiscriminationIsFollowSetting { get; set; }

        /// <summary>
        /// The texts of the EtherCAT resources (EcResources' language manager).
        /// </summary>
        public EcLanguageManager LangMan
        {
            get { return EcLanguageManager.Instance; }
        }
        #endregion

        #region プログラムのヘルパー（ユニットとの通信）
        /// <summary>Reads the slaves and their CoE base data from the unit.</summary>
        public GetSlaveAndCoeFileHandler DelegateGetSlaveAndCoeFile { get; set; }

        /// <summary>Reads the slaves in the network from the unit.</summary>
        public GetOnlySlaveHandler DelegateGetOnlySlave { get; set; }

        /// <summary>Opens the MEWTOCOL connection.</summary>
        public MewComHandler DelegateMewComOnline { get; set; }

        /// <summary>Closes the MEWTOCOL connection.</summary>
        public MewComHandler DelegateMewComClose { get; set; }

        /// <summary>Closes the MEWTOCOL connection status only.</summary>
        public MewComHandler DelegateMewComCloseOnlyStatus { get; set; }

        /// <summary>Asks whether a tool command is still running on the unit.</summary>
        public CheckIsCommunicatingToolCommHandler DelegateCheckIsCommunicatingToolCommForEcDiagnosisMode { get; set; }

        /// <summary>Checks whether the diagnosis mode may start.</summary>
        public EcDiagnosisModePreCheckHandler DelegateEcDiagnosisModePreCheck { get; set; }

        /// <summary>Starts the diagnosis mode.</summary>
        public EcDiagnosisModeHandler DelegateEcDiagnosisModeStart { get; set; }

        /// <summary>Closes the diagnosis mode.</summary>
        public EcDiagnosisModeHandler DelegateEcDiagnosisModeClose { get; set; }

        /// <summary>Hand-shake of the diagnosis mode.</summary>
        public EcDiagnosisModeHandShakeCheckHandler DelegateEcDiagnosisModeHandShakeCheck { get; set; }

        /// <summary>Reads the state machine notifications.</summary>
        public EcDiagnosisModeGetEsmNotificationHandler DelegateEcDiagnosisModeGetEsmNotification { get; set; }

        /// <summary>Reads the ENI from the unit.</summary>
        public GetEcFileHandler DelegateGetEcENI { get; set; }

        /// <summary>Reads CoE objects of a slave.</summary>
        public GetEcCoeHandler DelegateGetEcCOE { get; set; }

        /// <summary>Reads the state machine of a slave.</summary>
        public GetEcSlaveFileHandler DelegateGetEcESM { get; set; }

        /// <summary>Reads ESC registers of a slave.</summary>
        public GetEcSlaveRangeFileHandler DelegateGetEcESC { get; set; }

        /// <summary>Reads the port status of a slave.</summary>
        public GetEcSlaveFileHandler DelegateGetEcPortStatus { get; set; }

        /// <summary>Reads the EEPROM of a slave.</summary>
        public GetEcSlaveRangeFileHandler DelegateGetEcEEPROM { get; set; }

        /// <summary>Reads the master information.</summary>
        public GetEcFileHandler DelegateGetEcMasterInformation { get; set; }

        /// <summary>Writes CoE objects of a slave.</summary>
        public WriteEcSlaveRangeFileHandler DelegateWriteEcCOE { get; set; }

        /// <summary>Writes the state machine request of a slave.</summary>
        public WriteEcSlaveFileHandler DelegateWriteEcESM { get; set; }

        /// <summary>Writes ESC registers of a slave.</summary>
        public WriteEcSlaveRangeFileHandler DelegateWriteEcESC { get; set; }

        /// <summary>Writes the EEPROM of a slave.</summary>
        public WriteEcSlaveRangeFileHandler DelegateWriteEcEEPROM { get; set; }

        /// <summary>Writes a process variable.</summary>
        public WriteEcVariablesUmHandler DelegateWriteEcVariablesUm { get; set; }

        /// <summary>Reads an area of the unit's memory.</summary>
        public GetUmValueHandler DelegateGetUmValue { get; set; }

        /// <summary>Reads two areas of the unit's memory.</summary>
        public GetUmValue2AreaHandler DelegateGetUmValue2Area { get; set; }

        /// <summary>Clears the error counters of a slave.</summary>
        public ExecuteErrorCounterClearHandler DelegateExecuteErrorCounterClear { get; set; }

        /// <summary>Reads the ExID switch of a slave.</summary>
        public GetEcExidHandler DelegateGetEcExid { get; set; }

        /// <summary>Saves the program's node address (NAD) file.</summary>
        public EcNadFileHandler DelegateSaveEcNadFileForEc { get; set; }

        /// <summary>Loads the program's node address (NAD) file.</summary>
        public EcNadFileHandler DelegateLoadEcNadFileForEc { get; set; }
        #endregion

        #region デバイス
        /// <summary>
        /// Adds a master device made from the master information: its name is the EMI's UnitName, its description the
        /// EMI's description. The device is selected.
        /// </summary>
        /// <param name="p_emi">the master information</param>
        /// <returns>the new device</returns>
        public DeviceViewModel AddDevice(EcEmi p_emi)
        {
            DeviceViewModel device = new DeviceViewModel();
            device.DeviceName = p_emi.MasterGrp.Properties["UnitName"].Value;
            device.Description = p_emi.Description;
            m_ioDevicesVm.Children.Add(device);
            SelectedItem = device;
            RaiseTreeViewUpdated();
            return device;
        }

        /// <summary>
        /// Adds a slave to the top master (a child axis when a parent slave is given).
        /// </summary>
        /// <param name="p_physAddr">station address</param>
        /// <param name="p_name">name of the slave</param>
        /// <param name="p_parent">the multi-axis slave the new axis belongs to, or null</param>
        /// <returns>the new slave, or null without a master</returns>
        public SlaveViewModel AddSlave(ushort p_physAddr, string p_name, SlaveViewModel p_parent = null)
        {
            if (TopMaster == null)
            {
                return null;
            }
            SlaveViewModel slave = new SlaveViewModel();
            slave.PhysAddr = p_physAddr;
            slave.SlaveName = p_name;
            if (p_parent != null)
            {
                p_parent.Children.Add(slave);
                p_parent.ConnectedAxesCount = p_parent.AxisItems.Count();
            }
            else
            {
                TopMaster.Children.Add(slave);
            }
            return slave;
        }

        /// <summary>
        /// Removes a slave (or a further axis of a multi-axis slave) from the tree.
        /// </summary>
        /// <param name="p_slave">the slave</param>
        /// <returns>true: removed</returns>
        public bool RemoveSlave(SlaveViewModel p_slave)
        {
            if (p_slave == null || p_slave.Parent == null)
            {
                return false;
            }
            SlaveViewModel parent = p_slave.Parent as SlaveViewModel;
            bool removed = p_slave.Parent.Children.Remove(p_slave);
            if (parent != null)
            {
                parent.ConnectedAxesCount = parent.AxisItems.Count();
            }
            if (m_selectedItem == p_slave)
            {
                SelectedItem = null;
            }
            return removed;
        }

        /// <summary>
        /// Every slave of the top master with the further axes of the multi-axis slaves, in tree order.
        /// </summary>
        /// <returns>the slaves</returns>
        public List<SlaveViewModel> GetSlaveItems()
        {
            List<SlaveViewModel> items = new List<SlaveViewModel>();
            if (TopMaster != null)
            {
                foreach (SlaveViewModel slave in TopMaster.Slaves)
                {
                    items.AddRange(slave.AxisItems);
                }
            }
            return items;
        }

        /// <summary>
        /// Selects the first device of the tree.
        /// </summary>
        public void SelectFirstDevice()
        {
            SelectedItem = m_ioDevicesVm.Children.FirstOrDefault();
        }

        /// <summary>
        /// Starts the configuration anew: the slaves of every device are removed; the devices and their names stay.
        /// </summary>
        public void Reset()
        {
            foreach (DeviceViewModel device in m_ioDevicesVm.Children.OfType<DeviceViewModel>())
            {
                device.Children.Clear();
            }
            SelectFirstDevice();
            m_ioDevicesVm.ConfigurationChanged = false;
            RaiseTreeViewUpdated();
        }

        /// <summary>
        /// Whether an axis number is an encoder axis by AxisIsEncorderList.
        /// </summary>
        /// <param name="p_axisNo">axis number</param>
        /// <returns>true: encoder axis</returns>
        public bool IsEncorderAxis(int p_axisNo)
        {
            return p_axisNo > 0 && AxisIsEncorderList != null && AxisIsEncorderList.Any(x => x.axisNo == p_axisNo && x.isEncorder);
        }
        #endregion

        #region 画面
        /// <summary>
        /// Shows the setup dialog (modal) over the program's main window; raises TreeViewUpdated when it closes.
        /// </summary>
        public void ShowDialog()
        {
            EcView.MainDialog dialog = new EcView.MainDialog(this);
            System.Windows.Window mainWindow = System.Windows.Application.Current == null ? null : System.Windows.Application.Current.MainWindow;
            if (mainWindow != null && mainWindow.IsLoaded)
            {
                dialog.Owner = mainWindow;
            }
            dialog.ShowDialog();
            RaiseTreeViewUpdated();
        }

        /// <summary>
        /// Judges the evaluation period that would let the setup run without a licence key. This stand-in grants no
        /// evaluation period: it says so and answers false, whatever the install day.
        /// </summary>
        /// <param name="p_installDay">the day the program was first started</param>
        /// <returns>false: the setup may not run</returns>
        public bool CheckRestrictionsGracefully(DateTime p_installDay)
        {
            try
            {
                TellNoEvaluation();
            }
            catch (Exception)
            {
                // Without WPF (or without a running application) nothing is shown; the answer stays false.
            }
            return false;
        }

        /// <summary>
        /// Tells the user, in a message box of the running application, that no evaluation period is granted.
        /// </summary>
        private static void TellNoEvaluation()
        {
            if (System.Windows.Application.Current != null)
            {
                System.Windows.MessageBox.Show(
                    "The EtherCAT network setup needs a licence key. No licence key was found, and no evaluation period is granted.",
                    "EtherCAT",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Information);
            }
        }
        #endregion

        #region チェック
        /// <summary>
        /// Finds the multi-axis slaves in use (an axis of theirs carries a used axis number) of which an axis carries no
        /// axis number.
        /// </summary>
        /// <param name="p_isExist">true: there are such slaves</param>
        /// <param name="p_itemList">station addresses of the axes without a number</param>
        /// <param name="p_errorString">the slaves, one a line</param>
        public void CheckExistAssignNoUseAxisNoForMultiAxesSlave(out bool p_isExist, out List<ushort> p_itemList, out string p_errorString)
        {
            p_itemList = new List<ushort>();
            StringBuilder errors = new StringBuilder();
            foreach (SlaveViewModel slave in MultiAxesSlaves())
            {
                List<SlaveViewModel> axes = slave.AxisItems.ToList();
                if (!axes.Any(x => x.AxisNo > 0 && IsUsedAxis(x.AxisNo)))
                {
                    continue;
                }
                List<SlaveViewModel> unassigned = axes.Where(x => x.AxisNo == 0).ToList();
                if (unassigned.Count > 0)
                {
                    p_itemList.AddRange(unassigned.Select(x => x.PhysAddr));
                    AppendLine(errors, SlaveText(slave));
                }
            }
            p_isExist = p_itemList.Count > 0;
            p_errorString = errors.ToString();
        }

        /// <summary>
        /// Finds the used axis numbers that no slave carries, once the network carries axes at all (a network without
        /// any assigned slave is not yet set up and passes).
        /// </summary>
        /// <param name="p_isExist">true: there are such axes</param>
        /// <param name="p_errorString">the axes, one a line</param>
        public void CheckExistNoAssingAxisNo(out bool p_isExist, out string p_errorString)
        {
            List<int> assigned = GetSlaveItems().Where(x => x.AxisNo > 0).Select(x => x.AxisNo).ToList();
            StringBuilder errors = new StringBuilder();
            p_isExist = false;
            if (assigned.Count > 0 && UsedAxisList != null)
            {
                foreach (int axisNo in UsedAxisList.Distinct().OrderBy(x => x))
                {
                    if (axisNo > 0 && !assigned.Contains(axisNo))
                    {
                        p_isExist = true;
                        AppendLine(errors, "Axis " + axisNo);
                    }
                }
            }
            p_errorString = errors.ToString();
        }

        /// <summary>
        /// Finds the used axis numbers that more than one slave carries.
        /// </summary>
        /// <param name="p_isExist">true: there are such axis numbers</param>
        /// <param name="p_axisNoList">the axis numbers</param>
        /// <param name="p_errorString">each axis number with its slaves, one a line</param>
        public void CheckExistDuplicateUsedAxisNo(out bool p_isExist, out List<ushort> p_axisNoList, out string p_errorString)
        {
            p_axisNoList = new List<ushort>();
            StringBuilder errors = new StringBuilder();
            var groups = GetSlaveItems().Where(x => x.AxisNo > 0 && IsUsedAxis(x.AxisNo)).GroupBy(x => x.AxisNo).Where(g => g.Count() > 1).OrderBy(g => g.Key);
            foreach (var group in groups)
            {
                p_axisNoList.Add((ushort)group.Key);
                AppendLine(errors, "Axis " + group.Key + ": " + string.Join(", ", group.Select(SlaveText)));
            }
            p_isExist = p_axisNoList.Count > 0;
            p_errorString = errors.ToString();
        }

        /// <summary>
        /// Finds the axes of multi-axis slaves whose use (in UsedAxisList) or kind (encoder by AxisIsEncorderList) differs
        /// from that of the slave's first numbered axis: the axes of one product must be used alike and be of one kind.
        /// </summary>
        /// <param name="p_isExist">true: there are such axes</param>
        /// <param name="p_axisNoList">their axis numbers</param>
        /// <param name="p_errorString">the axes with their slaves, one a line</param>
        public void CheckExistMismatchAxisTypeForMultiAxesSlave(out bool p_isExist, out List<ushort> p_axisNoList, out string p_errorString)
        {
            p_axisNoList = new List<ushort>();
            StringBuilder errors = new StringBuilder();
            foreach (SlaveViewModel slave in MultiAxesSlaves())
            {
                List<SlaveViewModel> numbered = slave.AxisItems.Where(x => x.AxisNo > 0).ToList();
                if (numbered.Count < 2)
                {
                    continue;
                }
                bool firstUsed = IsUsedAxis(numbered[0].AxisNo);
                bool firstEncorder = IsEncorderAxis(numbered[0].AxisNo);
                foreach (SlaveViewModel axis in numbered.Skip(1))
                {
                    if (IsUsedAxis(axis.AxisNo) != firstUsed || IsEncorderAxis(axis.AxisNo) != firstEncorder)
                    {
                        p_axisNoList.Add((ushort)axis.AxisNo);
                        AppendLine(errors, "Axis " + axis.AxisNo + " (" + SlaveText(slave) + ")");
                    }
                }
            }
            p_isExist = p_axisNoList.Count > 0;
            p_errorString = errors.ToString();
        }
        #endregion

        #region ファイル
        /// <summary>
        /// Saves the whole configuration as plain XML: the settings, the devices, their slaves with axis numbers and
        /// parameter index mappings.
        /// </summary>
        /// <param name="p_fileName">path of the file</param>
        /// <returns>true: saved</returns>
        public bool Save(string p_fileName)
        {
            try
            {
                XElement root = new XElement(EcConfigurationXml.CONFIGURATION_ROOT,
                    new XAttribute("MasterCycleTimeInCMI", MasterCycleTimeInCMI),
                    new XAttribute("CmiRevisionCheck", CmiRevisionCheck));
                foreach (DeviceViewModel device in m_ioDevicesVm.Children.OfType<DeviceViewModel>())
                {
                    root.Add(EcConfigurationXml.WriteDevice(device, true));
                }
                new XDocument(root).Save(p_fileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads a configuration saved by Save in place of the present devices; raises TreeViewUpdated.
        /// </summary>
        /// <param name="p_fileName">path of the file</param>
        /// <returns>true: loaded</returns>
        public bool Load(string p_fileName)
        {
            List<DeviceViewModel> devices = new List<DeviceViewModel>();
            uint cycle;
            RevisionCheck revisionCheck;
            try
            {
                XElement root = XDocument.Load(p_fileName).Root;
                if (root == null || root.Name != EcConfigurationXml.CONFIGURATION_ROOT)
                {
                    return false;
                }
                uint.TryParse((string)root.Attribute("MasterCycleTimeInCMI"), out cycle);
                Enum.TryParse((string)root.Attribute("CmiRevisionCheck"), out revisionCheck);
                foreach (XElement element in root.Elements(EcConfigurationXml.DEVICE))
                {
                    DeviceViewModel device = new DeviceViewModel();
                    device.DeviceName = (string)element.Attribute("Name") ?? string.Empty;
                    device.Description = (string)element.Attribute("Description") ?? string.Empty;
                    device.ReplaceSlaves(EcConfigurationXml.ReadSlaves(element, true));
                    devices.Add(device);
                }
            }
            catch (Exception)
            {
                return false;
            }

            m_ioDevicesVm.Children.Clear();
            foreach (DeviceViewModel device in devices)
            {
                m_ioDevicesVm.Children.Add(device);
            }
            MasterCycleTimeInCMI = cycle;
            CmiRevisionCheck = revisionCheck;
            SelectFirstDevice();
            RaiseTreeViewUpdated();
            return true;
        }

        /// <summary>
        /// Writes the name file (NAM): the master's name and description and the name of each slave by station address.
        /// </summary>
        /// <param name="p_fileName">path of the file</param>
        /// <returns>true: written</returns>
        public bool CreateNameFile(string p_fileName)
        {
            try
            {
                XElement root = new XElement(EcConfigurationXml.NAME_ROOT,
                    new XElement("Master", new XAttribute("Name", MasterName), new XAttribute("Description", MasterDescription)));
                foreach (SlaveViewModel slave in GetSlaveItems())
                {
                    root.Add(new XElement(EcConfigurationXml.SLAVE, new XAttribute("PhysAddr", slave.PhysAddr), new XAttribute("Name", slave.SlaveName)));
                }
                new XDocument(root).Save(p_fileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads a name file written by CreateNameFile: names the slaves by station address (the master's names stay,
        /// the program sets them).
        /// </summary>
        /// <param name="p_fileName">path of the file</param>
        /// <returns>true: read</returns>
        public bool LoadNameFile(string p_fileName)
        {
            try
            {
                XElement root = XDocument.Load(p_fileName).Root;
                if (root == null || root.Name != EcConfigurationXml.NAME_ROOT)
                {
                    return false;
                }
                List<SlaveViewModel> slaves = GetSlaveItems();
                foreach (XElement element in root.Elements(EcConfigurationXml.SLAVE))
                {
                    ushort physAddr;
                    if (ushort.TryParse((string)element.Attribute("PhysAddr"), out physAddr))
                    {
                        foreach (SlaveViewModel slave in slaves.Where(x => x.PhysAddr == physAddr))
                        {
                            slave.SlaveName = (string)element.Attribute("Name") ?? string.Empty;
                        }
                    }
                }
                RaiseTreeViewUpdated();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the parameter index mapping file (PIM) of the numbered axes through EcResources
        /// (EcFuncs.makeToolCommPimDataDownloadFile).
        /// </summary>
        /// <param name="p_fileName">path of the file</param>
        /// <returns>true: written</returns>
        public bool SaveEcPimFile(string p_fileName)
        {
            List<EcFuncs.TPIM_DATA> pimDataList = new List<EcFuncs.TPIM_DATA>();
            foreach (SlaveViewModel slave in GetSlaveItems().Where(x => x.AxisNo > 0).OrderBy(x => x.AxisNo))
            {
                slave.UpdateParameterIndexMappingList();
                EcFuncs.TPIM_DATA data = new EcFuncs.TPIM_DATA();
                data.axisNo = (ushort)slave.AxisNo;
                data.vendorId = slave.VendorId;
                data.productCode = slave.ProductCode;
                data.revisionNo = slave.RevisionNo;
                data.mappingDatas = slave.ParameterIndexMappingList;
                pimDataList.Add(data);
            }
            return EcFuncs.makeToolCommPimDataDownloadFile(p_fileName, pimDataList);
        }

        /// <summary>
        /// Reads a parameter index mapping file (PIM) through EcResources (EcFuncs.convertToolCommPimData) and gives each
        /// axis' mapping to the slave carrying that axis number.
        /// </summary>
        /// <param name="p_fileName">path of the file</param>
        /// <returns>true: read</returns>
        public bool LoadEcPimFile(string p_fileName)
        {
            List<EcFuncs.TPIM_DATA> pimDataList;
            if (!EcFuncs.convertToolCommPimData(p_fileName, out pimDataList))
            {
                return false;
            }
            List<SlaveViewModel> slaves = GetSlaveItems();
            foreach (EcFuncs.TPIM_DATA data in pimDataList)
            {
                foreach (SlaveViewModel slave in slaves.Where(x => x.AxisNo > 0 && x.AxisNo == data.axisNo))
                {
                    slave.ParameterIndexMappingList = new List<EcFuncs.TPIM_MAPPING_DATA>(data.mappingDatas);
                }
            }
            return true;
        }
        #endregion

        #region 内部処理
        /// <summary>
        /// Raises TreeViewUpdated.
        /// </summary>
        internal void RaiseTreeViewUpdated()
        {
            EventHandler handler = TreeViewUpdated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises PropertyChanged for a property.
        /// </summary>
        /// <param name="p_propertyName">name of the property</param>
        private void RaisePropertyChanged(string p_propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(p_propertyName));
            }
        }

        /// <summary>
        /// The multi-axis slaves of the top master.
        /// </summary>
        private IEnumerable<SlaveViewModel> MultiAxesSlaves()
        {
            return TopMaster == null ? Enumerable.Empty<SlaveViewModel>() : TopMaster.Slaves.Where(x => x.IsMultiAxesSlave);
        }

        /// <summary>
        /// Whether an axis number is in use (every number is, while UsedAxisList is not set).
        /// </summary>
        private bool IsUsedAxis(int p_axisNo)
        {
            return UsedAxisList == null || UsedAxisList.Contains(p_axisNo);
        }

        /// <summary>
        /// A slave for the messages: its name and station address.
        /// </summary>
        private static string SlaveText(SlaveViewModel p_slave)
        {
            return p_slave.DispSlaveName + " (" + p_slave.PhysAddr + ")";
        }

        /// <summary>
        /// Adds a line to a message.
        /// </summary>
        private static void AppendLine(StringBuilder p_builder, string p_line)
        {
            if (p_builder.Length > 0)
            {
                p_builder.Append("\r\n");
            }
            p_builder.Append(p_line);
        }
        #endregion
    }
}

/*
 * Runs a confirmation dialog that uploads unit data into the open document, downloads the document
 * to the unit, or uploads for comparison; the constructor fixes the mode once. ExecuteOK first
 * passes a chain of guards: slot chosen, simulation prompt, model code, online state, firmware
 * versions, setting check, tool-operation checks, the unit's model, and on download the
 * user-memory size. It then runs UnitUpload or UnitDownload inside a modal ProcessingSplash, whose
 * lambda writes results into ExecuteOK's locals, applies or reports them, and on download offers a
 * FROM write. The static IsUpDownLoadCommInProcessing is raised just before each bulk
 * tool-communication transfer and lowered right after it. m_bProcPossibleFlag disables OK and exit
 * during processing, and ExecuteOK's finally block closes communication and restores it.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using Livet.Commands;
using CMIntegrator.Views;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Media;
using System.Drawing;
using System.Windows.Media.Animation;
using System.IO;
using System.Windows.Controls;
using System.Diagnostics;
using System.Globalization;

using CMIntegrator.Common;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// Derives from ViewModelBase and overrides ExecuteOK, CanExecuteOK and CanExecuteExit;
    /// ExecuteExit, ShowWindow and RaisePropertyChanged come from the base and close the dialog,
    /// open child windows and notify bindings.
    /// </summary>
    public class UnitUpDownLoadViewViewModel : ViewModelBase
    {

        /// <summary>
        /// Return codes that ExecuteOK and the transfer helpers compare with nRet. OK_CODE is 0, so
        /// the plain `nRet == 0` tests elsewhere are the same check. In the final result switch
        /// only the two timeouts, OK, CANCEL and PROJECTFILE_WRITE_NOUSEAXIS get their own case;
        /// every other code, including NG_CODE, goes to the default branch, which looks up a
        /// message by response code.
        /// </summary>
        public struct TRET_UNITCOM_VAL
        {
            public const short OK_CODE = 0;
            public const short CANCEL_CODE = 3;
            public const short NG_CODE = -1;
            public const short TIMEOUT_CMI_CODE = -9;
            public const short TIMEOUT_UNIT_CODE = -10;
            public const short ENVIRONMENT_ERROR_CODE = -15;
            public const short DOC_CONSISTENCY_ERROR_CODE = -20;
            public const short COMMUNICATION_ERROR_CODE = -30;
            public const short PROJECTFILE_WRITE_ERROR_CODE = -40;
            public const short PROJECTFILE_READ_ERROR_CODE = -41;
            public const short PROJECTFILE_WRITE_NOUSEAXIS_CODE = -42;
            public const short FILE_WRITE_ERROR_CODE = -50;
            public const short FILE_READ_ERROR_CODE = -51;
            public const short MEMORYMAP_WRITE_ERROR_CODE = -60;
            public const short MEMORYMAP_READ_ERROR_CODE = -61;
        }

        /// <summary>
        /// Returned by both CanExecuteOK and CanExecuteExit. It is cleared once all guards pass,
        /// and ExecuteOK's finally block sets it back to true, so OK and exit re-enable after a
        /// normal end, an early return or an exception.
        /// </summary>
        private bool m_bProcPossibleFlag = true;

        /// <summary>
        /// True for Upload and Comparison, false for Download. It picks the upload or download
        /// branch of ExecuteOK and decides which model-code checks run: the document's code before
        /// connecting for Download, the unit's code after reading it for Upload.
        /// </summary>
        private bool m_IsUpload_UpDownFlag;
        /// <summary>
        /// Set from the user's answer to the comment-upload question in plain Upload mode and
        /// forced true in Comparison. It is passed as both flag arguments of
        /// convertToDocumentOnlyUnitArea.
        /// </summary>
        private bool m_InitComenntFlag;
        /// <summary>
        /// Created lazily by the SlotSelectCommand getter and bound to ExecuteSlotSelect /
        /// CanExecuteSlotSelect.
        /// </summary>
        private ViewModelCommand m_cmdSlotSelect;
        /// <summary>
        /// Created lazily by the CommunicationSettingCommand getter and bound to
        /// ExecuteCommunicationSetting / CanExecuteCommunicationSetting.
        /// </summary>
        private ViewModelCommand m_cmdCommunicationSetting;

        /// <summary>
        /// The int values fix the mapping Download=0, Upload=1, Comparison=2 for any caller that
        /// passes or stores the mode as a number.
        /// </summary>
        public enum ProcessingType : int
        {
            Download = 0,
            Upload = 1,
            Comparison = 2
        }

        /// <summary>
        /// Read once in the static initializer, so these three texts reflect the resource culture
        /// in force when the class is first used.
        /// </summary>
        private static readonly string UPLOADMESSAGE = Properties.Resources.DM5002_02_00010;
        private static readonly string DOWNLOADMESSAGE = Properties.Resources.DM5002_02_00020;
        private static readonly string COMPAREUPLOADMESSAGE = Properties.Resources.DM5002_02_00040;

        /// <summary>
        /// Target of the upload. Comparison creates it in the constructor, Upload creates it in
        /// ExecuteOK just before the transfer, and Download leaves it null. UnitUpload clears and
        /// refills it, and CompareData hands it to the caller.
        /// </summary>
        private ProjectFileDataClass m_dstPF = null;

        /// <summary>
        /// Only the Comparison constructor case sets this. It suppresses the comment prompt,
        /// document conversion, result messages and temp-folder deletion, so the uploaded data
        /// stays in m_dstPF.
        /// </summary>
        private bool m_isCompareMode = false;

        /// <summary>
        /// Records that the splash reported a cancel. The default branch of the result switch then
        /// shows the cancel message instead of a response-code error lookup.
        /// </summary>
        private bool m_isCancel = false;

        /// <summary>
        /// Stores the mode and derives the flags from it. A value outside the three enum members
        /// leaves every flag at its default, which behaves like Download except for the icon and
        /// title.
        /// </summary>
        public UnitUpDownLoadViewViewModel(ProcessingType process)
        {
            try
            {
                this.toDoProcess = process;

                switch (process)
                {
                    case ProcessingType.Upload:
                        m_IsUpload_UpDownFlag = true;
                        break;

                    case ProcessingType.Download:
                        m_IsUpload_UpDownFlag = false;
                        break;

                    case ProcessingType.Comparison:
                        m_IsUpload_UpDownFlag = true;
                        m_dstPF = new ProjectFileDataClass();
                        m_isCompareMode = true;
                        break;

                }
            }
            catch (Exception e)
            {
                // Any exception here goes to CommonFunc.ProcException; the instance is still
                // created with whatever fields were set before the throw.
                CommonFunc.ProcException(e, true);
            }
        }
        /// <summary>
        /// Upload/Download/比較中フラグ
        /// </summary>
        public static bool IsUpDownLoadCommInProcessing { get; set; }

        /// <summary>
        /// Upload/Downloadが正常に完了した
        /// </summary>
        private bool m_isLoadSuccess = false;

        /// <summary>
        /// Read by the caller after the dialog closes. It becomes true in the OK case of the result
        /// switch, after a successful compare upload, and when the user declines the FROM write
        /// after a successful download.
        /// </summary>
        public bool IsLoadSuccess
        {
            get
            {
                return this.m_isLoadSuccess;
            }
        }

        /// <summary>
        /// 確認事項
        /// </summary>
        public string DispMessage
        {
            get
            {
                // Download appends a blank line and a second resource message after its text;
                // Upload and Comparison return a single resource string.
                if (!m_isCompareMode)
                {
                    if (m_IsUpload_UpDownFlag)
                    { 
                        return UPLOADMESSAGE; 
                    }
                    else
                    { 
                        return DOWNLOADMESSAGE + Environment.NewLine + Environment.NewLine + Properties.Resources.DM5002_02_00050; 
                    }
                }
                else
                {
                    return COMPAREUPLOADMESSAGE;
                }
            }
        }

        /// <summary>
        /// 確認用アイコン
        /// </summary>
        public ImageSource StandardIcon
        {
            get
            {
                // Download gets the warning icon and every other mode gets the question icon. Each
                // get converts the GDI icon handle into a new WPF BitmapSource at its native size.
                System.Drawing.Icon s;

                if (this.ToDoProcess == ProcessingType.Download)
                {
                    s = System.Drawing.SystemIcons.Warning;
                }
                else
                {
                    s = System.Drawing.SystemIcons.Question;
                }

                return Imaging.CreateBitmapSourceFromHIcon(
                    s.Handle,
                    Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
            }
        }

        /// <summary>
        /// Builds the access-point label. App.KYOKU_BAN picks one of two resource texts (0 or
        /// non-zero). App.SLOT_NO 0 uses the two-argument format; any other slot also adds the
        /// model and unit strings that CommonFunc.InitialKisyuName derives from App.SLOT_KISYU_CD.
        /// ExecuteSlotSelect raises a change for this property after a successful selection.
        /// </summary>
        public string AccessPoint
        {
            get
            {

                string strKyokuBan = string.Empty;

                if (App.KYOKU_BAN == 0)
                {
                    strKyokuBan = Properties.Resources.CM0000_00_00060;
                }
                else
                {
                    strKyokuBan = Properties.Resources.CM0000_00_00065;
                }

                if (App.SLOT_NO == 0)
                {
                    return String.Format(Properties.Resources.CM1005_00_00020,
                                         strKyokuBan,
                                         App.SLOT_NO);
                }
                else
                {
                    string strModel = string.Empty;
                    string strUnitNo = string.Empty;
                    CommonFunc.InitialKisyuName(App.SLOT_KISYU_CD, out strModel, out strUnitNo);
                    return String.Format(Properties.Resources.CM1005_00_00010,
                                         strKyokuBan,
                                         App.SLOT_NO,
                                         strModel,
                                         strUnitNo);
                }
            }
        }

        /// <summary>
        /// The getter creates the command on first access. The setter raises a change only when a
        /// different instance is assigned, so assigning the same object does nothing.
        /// </summary>
        public ViewModelCommand SlotSelectCommand
        {
            get
            {
                if (this.m_cmdSlotSelect == null)
                {
                    this.m_cmdSlotSelect = new ViewModelCommand(this.ExecuteSlotSelect, this.CanExecuteSlotSelect);
                }
                return this.m_cmdSlotSelect;
            }
            set
            {
                if (this.m_cmdSlotSelect == value)
                {
                    return;
                }
                this.m_cmdSlotSelect = value;
                base.RaisePropertyChanged("SlotSelectCommand");
                return;
            }
        }

        /// <summary>
        /// Same lazy-create and compare-before-notify pattern as SlotSelectCommand.
        /// </summary>
        public ViewModelCommand CommunicationSettingCommand
        {
            get
            {
                if (this.m_cmdCommunicationSetting == null)
                {
                    this.m_cmdCommunicationSetting = new ViewModelCommand(this.ExecuteCommunicationSetting, this.CanExecuteCommunicationSetting);
                }
                return this.m_cmdCommunicationSetting;
            }
            set
            {
                if (this.m_cmdCommunicationSetting == value)
                {
                    return;
                }
                this.m_cmdCommunicationSetting = value;
                base.RaisePropertyChanged("CommunicationSettingCommand");
                return;
            }
        }

        /// <summary>
        /// Runs guards, transfer, result handling and cleanup in one method. Returns inside the try
        /// still pass through finally, which closes communication, restores m_bProcPossibleFlag and
        /// clears the cursor.
        /// </summary>
        protected override void ExecuteOK()
        {
            try
            {

                short nResponseResult;

                // Starts at -1 (NG) and is overwritten by each stage, so the final result switch
                // sees the last stage's code.
                int nRet = -1;

                int nPrm_Axis_Index = 0;
                int nPrm_Table_No = 0;
                int nPrm_Row_No = 0;

                short[] nModelName;

                string strMessage = string.Empty;

                // Stays true unless the ENI import after an upload fails. When false, the NAM, NAD
                // and PIM files are not loaded and a different success message is chosen.
                bool isEniReading = true;

                uint nWriteCount = 0;

                string strLogMessage = string.Empty;

                // Set only when the uploaded data converts into the document. When it is false,
                // the OK case of the result switch shows a warning with "(Convert)" and does not
                // flag success.
                bool isDocConvert = false;
                
                // Slot 0 means no slot is chosen. The method returns without ExecuteExit, so the
                // dialog stays open for the user to pick one with SlotSelectCommand.
                if (App.SLOT_NO == 0)
                {
                    MessageBox.Show(
                        Properties.Resources.DM1001_04_00185,//スロットを選択してください。
                        Common.CommonConst.APP_TITLE,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);

                    return;
                }

                // The && short-circuits, so the Yes/No prompt appears only when the status bar
                // reports the simulation model; answering No closes the dialog.
                if ((App.Doc.StatusBarInfo.ModelInformation == "simulation") &&
                    ((MessageBox.Show(
                            Properties.Resources.DM5002_02_00030,//シミュレーションモデルとの通信です。実機と混在データになる可能性があります。
                            Common.CommonConst.APP_TITLE,
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Question)) == MessageBoxResult.No))
                {
                    ExecuteExit();
                    return;
                }

                // 共用コードチェック
                if (!m_IsUpload_UpDownFlag)
                {
                    // 共用コードチェック
                    if (!CommonFunc.IsValidModelCode(App.KISYU_CD))
                    {
                        // This download-only check uses the document's model code before any unit
                        // contact; upload checks the model code read back from the unit further
                        // down instead.
                        MessageBox.Show(
                            Properties.Resources.DM5002_04_00020,
                            CommonConst.APP_TITLE,
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                        this.ExecuteExit();
                        return;
                    }
                }

                // A failed open closes the dialog after a warning. Later stages re-test the link
                // with checkOnlineWithSetResut before each step.
                if (!MewtocolManager.MewComOnline())
                {
                    MessageBox.Show(
                        Properties.Resources.DM0000_04_00090,
                        Common.CommonConst.APP_TITLE,
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);
                    this.ExecuteExit();
                    return;
                }

                
                // Both versions are filled by getFirmwareVersion and stored on App for other code.
                // The tool version is also tested below for the initializing marker and for the
                // 0100H case.
                ushort nEtherCATMasterFwVer;

                ushort nUpDownloadToolFwVer;

                // On failure both App versions are reset to 0 and the method returns without a
                // message or ExecuteExit, so the dialog stays open; finally still closes
                // communication.
                if (CMIntegrator.Common.MewtocolManager.getFirmwareVersion(out nEtherCATMasterFwVer, out nUpDownloadToolFwVer))
                {
                    App.FIRM_VERSION = nEtherCATMasterFwVer;
                    App.FIRM_VERSION_CMI = nUpDownloadToolFwVer;
                }
                else
                {                   
                    App.FIRM_VERSION = 0;
                    App.FIRM_VERSION_CMI = 0;
                    return;
                }

                // ボードが初期化中の場合
                if (nUpDownloadToolFwVer == 0xFFFF)
                {
                    MessageBox.Show(

                        App.Doc.MainFrame,
                        Properties.Resources.DM1001_02_00120,
                        Common.CommonConst.APP_TITLE,
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);

                    // Clears the tool-communication error flag so this stop is not reported as a
                    // communication error; the dialog stays open for a retry.
                    MewtocolManager.HasErrorToolOperationComm = false;

                    return;
                }

                // Download only. CheckSettingData validates the document. A non-zero result comes
                // back with table, axis, row and message, and the main frame's error pane shows
                // them before the dialog closes.
                if (!m_IsUpload_UpDownFlag)
                {
                    #region 事前チェック処理
                    //********************
                    // 事前チェック処理 *
                    //********************
                    nRet = App.Doc.CheckSettingData(out nPrm_Table_No, out nPrm_Axis_Index, out nPrm_Row_No,
                        out strMessage, true);

                    if (nRet != 0)
                    {
                        // A negative axis index is clamped so AxisList can be indexed: -1 becomes
                        // 0, and the pane shows the first axis's number.
                        if (nPrm_Axis_Index < 0)
                        {
                            nPrm_Axis_Index = 0;
                        }

                        ((MainFrameViewModel)App.Doc.MainFrame.DataContext).ShowErrorOccurredPane(
                            nPrm_Table_No,
                            App.Doc.AxisList[nPrm_Axis_Index].No,
                            nPrm_Row_No,
                            strMessage);

                        // Closes communication before leaving. finally closes again, choosing a
                        // full or status-only close by the online state.
                        if (MewtocolManager.IsMewCommOnline)
                        {
                            MewtocolManager.MewComClose();
                        }

                        this.ExecuteExit();
                        return;
                    }
                    #endregion
                }

                // ツール通信動作中の場合は処理中止する。
                if (checkIsRunningToolOperationForUpDownLoad())
                {
                    // The helper has already shown its message and called ExecuteExit, so only the
                    // link is closed here.
                    if (MewtocolManager.IsMewCommOnline)
                    {
                        MewtocolManager.MewComClose();
                    }

                    return;
                }
                
                // FWバージョン(CMI-EC TOOL) != 0100H の場合のみツール通信中チェックを行う
                if (nUpDownloadToolFwVer != 256) // 256 = 0100H
                {
                    // When this returns true, the helper has already shown the message and called
                    // ExecuteExit; the finally block does the closing.
                    if (checkIsCommunicatingToolCommForUpDownLoad())
                    {
                        return;
                    }
                }
                
                #region メニュー通信設定&Online                    

                // checkOnlineWithSetResut is called before almost every stage; a false result ends
                // the dialog without another message here.
                if (!MewtocolManager.checkOnlineWithSetResut())
                {
                    this.ExecuteExit();
                    return;
                }

                #endregion

                #region 機種取得

                // Reads the unit's model code; only element 0 is used. A non-zero result skips
                // every model check and lands in the else branch below, which flags a
                // tool-communication error and exits.
                nRet = MewtocolManager.MewCommMemReadItem(
                            MewtocolManager.READ_ITEM.KISYU_CD,
                            out nModelName);
                if (nRet == 0)
                {
                    if (m_IsUpload_UpDownFlag)
                    {
                        // 共用コードチェック
                        if (!CommonFunc.IsValidModelCode(nModelName[0]))
                        {
                            MessageBox.Show(
                                Properties.Resources.DM1001_04_00090,//共用コードが設定されていないため、アップロードできません。
                                CommonConst.APP_TITLE,
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);

                            if (MewtocolManager.IsMewCommOnline)
                            {
                                MewtocolManager.MewComClose();
                            }

                            this.ExecuteExit();
                            return;
                        }

                        // KISYU_CD_COMMANDLINE of 0 means no model was given at startup, so the
                        // check is skipped. Otherwise the unit must report exactly that code, or
                        // upload stops.
                        if (
                            (App.KISYU_CD_COMMANDLINE != 0) &&
                            (nModelName[0] != App.KISYU_CD_COMMANDLINE))
                        {
                            MessageBox.Show(
                                Properties.Resources.DM5002_04_00040,//起動時に指定された型式と異なる型式が指定されました。
                                CommonConst.APP_TITLE,
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);

                            if (MewtocolManager.IsMewCommOnline)
                            {
                                MewtocolManager.MewComClose();
                            }

                            this.ExecuteExit();
                            return;
                        }
                    }
                    else
                    {
                        // Download requires the document's model code to equal the unit's, so data
                        // built for one model is never sent to another.
                        if (App.KISYU_CD != nModelName[0])
                        {
                            MessageBox.Show(
                                Properties.Resources.DM5002_04_00040,//指定された型式が違います。
                                CommonConst.APP_TITLE,
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);

                            if (MewtocolManager.IsMewCommOnline)
                            {
                                MewtocolManager.MewComClose();
                            }

                            this.ExecuteExit();
                            return;
                        }

                        #region User Memory確保領域チェック(Download時のみ)

                        // Wait cursor while the CAM file is built and measured. Every exit from
                        // this region resets it to null before returning or showing a message box.
                        Mouse.OverrideCursor = Cursors.Wait;
                        
                        // Builds a project image of the current document solely to produce the CAM
                        // data file, whose size is then measured against the unit's capacity.
                        ProjectFileDataClass pjData = new ProjectFileDataClass();

                        pjData.convertFromDocument(App.Doc);

                        string strUMFilePath;

                        nRet = MewtocolManager.MewCommToolCommMakeFileData(ref pjData,
                                                                           (int)MewtocolManager.TOOLCOMMDATAID.DATAID_CAM,
                                                                           out strUMFilePath);
                        // Failures while building or reading the file, or a model missing from the
                        // capacity table, return silently: no message and no ExecuteExit, so the
                        // dialog stays open.
                        if (nRet != TRET_UNITCOM_VAL.OK_CODE)
                        {
                            Mouse.OverrideCursor = null;
                            return;
                        }

                        int nFileSize;
                        byte[] byContents;

                        nRet = MewtocolManager.MewCommFileReadComp(strUMFilePath,
                                                                   true,
                                                                   out nFileSize,
                                                                   out byContents);

                        if (nRet != TRET_UNITCOM_VAL.OK_CODE)
                        {
                            Mouse.OverrideCursor = null;
                            return;
                        }

                        uint nByteSize;
                        // Capacity in bytes per model code; a model without an entry ends the
                        // check early as described above.
                        if (!CommonConst.UNIT_COMMNETAREA_BYTESIZE_DICTIONARY.TryGetValue(App.KISYU_CD, out nByteSize))
                        {
                            Mouse.OverrideCursor = null;
                            return;
                        }
                        
                        Mouse.OverrideCursor = null;

                        // int minus uint is evaluated as long, so the shortfall cannot wrap.
                        // Example: a file of 5000 bytes against a capacity of 4096 gives lngLack
                        // 904, which is inserted into the Yes/No message.
                        if (nFileSize > nByteSize)
                        {
                            string strLack = Properties.Resources.DM1001_02_00110;
                            long lngLack = nFileSize - nByteSize;
                            if (MessageBox.Show(
                                string.Format(strLack, lngLack.ToString()),//通信内容がUnit内容量をオーバー、またはMapping設定範囲・FROM範囲を超えました。通信(コメント通信除く)で処理しますか？
                                CommonConst.APP_TITLE,
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Warning) == MessageBoxResult.No)
                            {
                                // Declining closes the link fully when it is online and otherwise
                                // only resets the status, then closes the dialog.
                                if (MewtocolManager.IsMewCommOnline)
                                {
                                    MewtocolManager.MewComClose();
                                }
                                else
                                {
                                    MewtocolManager.MewComCloseOnlyStatus();
                                }
                                this.ExecuteExit();
                                return;
                            }

                            // Answering Yes continues the download with SkipDownloadCommentArea
                            // set; every download that reaches this point sets the flag to true or
                            // false, so no earlier value carries over.
                            MewtocolManager.SkipDownloadCommentArea = true;
                        }
                        else
                        {
                            MewtocolManager.SkipDownloadCommentArea = false;
                        }

                        #endregion
                    }
                }
                else
                {
                    // Reached when reading the unit's model code failed. The error flag is set and
                    // the dialog closes without its own message.
                    MewtocolManager.HasErrorToolOperationComm = true;
                    this.ExecuteExit();
                    return;                   
                }

                #endregion

                // 処理中はOK・終了を無効にする。
                m_bProcPossibleFlag = false;

                #region 処理中の処理

                // Wait cursor for the whole transfer phase; the finally block clears it.
                Mouse.OverrideCursor = Cursors.Wait;
                
                nRet = MewtocolManager.MewCommSetToolOperationTimeoutAndCmiVersionToMemoryMap();

                if (!MewtocolManager.checkOnlineWithSetResut())
                {
                    this.ExecuteExit();
                    return;
                }

                #region Upload意図=>ファイル読み込み
                if (m_IsUpload_UpDownFlag)
                {
                    #region ★コメントアップロードするかどうか★

                    // Only plain Upload asks whether comments are uploaded; Comparison always
                    // includes them.
                    if (!m_isCompareMode)
                    {
                        if (MessageBox.Show(
                            Properties.Resources.DM1001_02_00100,//コメントをアップロードしますか？
                            Common.CommonConst.APP_TITLE,
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            m_InitComenntFlag = true;
                        }
                        else
                        {
                            m_InitComenntFlag = false;
                            }
                    }
                    else
                    {
                        m_InitComenntFlag = true;
                    }

                    #endregion

                    if (!MewtocolManager.checkOnlineWithSetResut())
                    {
                        this.ExecuteExit();
                        return;
                    }

                    // Reset so a value from an earlier step cannot leak into the result messages
                    // if UnitUpload ends before setting it.
                    nResponseResult = 0;
                    
                    strMessage = Properties.Resources.DM1001_04_00160 + Properties.Resources.DM0000_04_00130;

                    // Comparison already created the target in the constructor; plain Upload
                    // creates it here, and UnitUpload then fills this same object.
                    if (m_dstPF == null)
                    {
                        m_dstPF = new ProjectFileDataClass();
                    }

                    // These locals, together with nRet and nResponseResult, are captured by the
                    // splash lambda. UnitUpload's out and ref writes land in them and are read
                    // after ShowDialog returns.
                    MewtocolManager.TECFILES TECFiles = new MewtocolManager.TECFILES();

                    List<MewtocolManager.TTOOLCOMM_RESULT> resultList = new List<MewtocolManager.TTOOLCOMM_RESULT>();

                    ProcessingSplashViewModel.ProcessWindow =
                        new ProcessingSplash(strMessage, () =>
                        {
                            UnitUpload(out nRet, out nResponseResult, ref TECFiles, out resultList);
                        });

                    ProcessingSplashViewModel.ProcessWindow.Topmost = false;

                    // The splash offers tool-communication cancel during upload; IsCanceld is read
                    // after the dialog closes.
                    ProcessingSplashViewModel.ProcessWindow.VM.IsToolCommCancelable = true;

                    ProcessingSplashViewModel.ProcessWindow.ShowDialog();

                    CommonFunc.DisplayDoEvents();

                    if (ProcessingSplashViewModel.ProcessWindow.VM.IsCanceld)
                    {
                        m_isCancel = true;
                    }

                    // The document is updated only when the splash reports Complete and, outside
                    // compare mode, nRet is 0.
                    if (ProcessingSplashViewModel.ProcessWindow.VM.Complete)
                    {
                        if (!m_isCompareMode && nRet == 0)
                        {
                            // An entry with the unit-upload response code ends the dialog with a
                            // message before any conversion, but only for the second group of data
                            // IDs; the first group is skipped and the loop continues.
                            foreach (MewtocolManager.TTOOLCOMM_RESULT result in resultList)
                            {
                                if (result.responseCD == (byte)MewtocolManager.TOOLCOMMRESPONSECODE.TOOLCOMM_UNIT_UPLOAD)
                                {
                                    switch ((MewtocolManager.TOOLCOMMDATAID)result.dataId)
                                    {
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_ENI:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_NAM:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_NAD:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_CAM:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_COMMENT_DATA:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_INITIALIZE_FROM:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_ESM:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_ESC:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_EEPROM:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_PORTSTATUS:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_ERRORCOUNTERCLEAR:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_MASTERINFORMATION:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_PIM:
                                            break;

                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_TABLE:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_SYSTEMSET:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_FROM:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_COE:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_SLAVE_INFO:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_AXIS_GROUP:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_SPEED_LIMIT:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_TORQUE_LIMIT:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_SYNCHRONIZATION_CONTROL:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_SYSTEM_OPERATION:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_EACH_AXIS_SETTING:
                                        case MewtocolManager.TOOLCOMMDATAID.DATAID_SYNCHRONIZATION_CONTROL_SETTING:

                                            strMessage = Properties.Resources.DM1001_04_00180;

                                            // Refocuses the view by matching the window's type
                                            // name as a string, so renaming the view class would
                                            // silently stop the refocus.
                                            for (int i = 0; i < System.Windows.Application.Current.Windows.Count; i++)
                                            {
                                                Window wind2 = Application.Current.Windows[i];
                                                if (wind2.GetType().Name == "UnitUpDownLoadView")
                                                {
                                                    Application.Current.Windows[i].Focus();
                                                }
                                            }

                                            MessageBox.Show(
                                                strMessage.Trim(),//ユニットからのアップロードに成功しました。
                                                Common.CommonConst.APP_TITLE,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Information);
                                            this.ExecuteExit();
                                            return;
                                    }
                                }
                            }

                            // Other windows are closed before their document data is replaced by
                            // the conversion.
                            App.Doc.CloseAllWindow(this);

                            // A return of 0 means the uploaded unit area was written into App.Doc.
                            // The ENI file is imported only if UnitUpload produced its name. NAM,
                            // NAD and PIM load only when that import succeeded, and the NAD and
                            // PIM steps overwrite nRet, so a failed PIM load sets nRet to -1 and
                            // sends the final switch to its default branch.
                            if (m_dstPF.convertToDocumentOnlyUnitArea(App.Doc, m_InitComenntFlag, m_InitComenntFlag) == 0)
                            {
                                if (TECFiles.ecEniFileName != string.Empty && TECFiles.ecEniFileName != null)
                                {
                                    if (!App.Doc.SettingEtherCatDialog.TopMaster.ImportOnlyEni(TECFiles.ecEniFileName, out strLogMessage))
                                    {
                                        isEniReading = false;
                                    }

                                    if ((TECFiles.ecNamFileName != string.Empty && TECFiles.ecNamFileName != null) &&
                                        isEniReading)
                                    {
                                        App.Doc.SettingEtherCatDialog.LoadNameFile(TECFiles.ecNamFileName);
                                    }

                                    if ((TECFiles.ecNadFileName != string.Empty && TECFiles.ecNadFileName != null) &&
                                        isEniReading)
                                    {
                                        nRet = ProjectFileDataClass.loadEcNadFile(App.Doc, TECFiles.ecNadFileName);
                                    }

                                    if ((TECFiles.ecPimFileName != string.Empty && TECFiles.ecPimFileName != null) &&
                                        isEniReading)
                                    {
                                        if (App.Doc.SettingEtherCatDialog.LoadEcPimFile(TECFiles.ecPimFileName))
                                        {
                                            nRet = 0;
                                        }
                                        else
                                        {
                                            nRet = -1;
                                        }
                                    }
                                }

                                // Marks the conversion as done, then refreshes all windows,
                                // releases the initial-state data and rebuilds the synchronism
                                // tree from the new parameters.
                                isDocConvert = true;


                                App.Doc.UpdateAllWindow();
                                App.Doc.Initial.RelaseAllInitial();

                                App.Doc.SynchronismTree.InitializeFromSynchronismParameter();
                            }
                            else
                            {
                                // The OK case of the result switch turns this into a "(Convert)"
                                // warning.
                                isDocConvert = false;
                            }

                        }
                    }
                    else
                    {
                        // Reached when the splash did not report Complete; the cancel state is
                        // still recorded for the result switch.
                        if (ProcessingSplashViewModel.ProcessWindow.VM.IsCanceld)
                        {
                            m_isCancel = true;
                        }
                    }

                    // Closes and clears the static ProcessWindow so the next splash starts from
                    // null.
                    ProcessingSplashViewModel.ProcessWindow.Close();
                    ProcessingSplashViewModel.ProcessWindow = null;

                    for (int i = 0; i < System.Windows.Application.Current.Windows.Count; i++)
                    {
                        Window wind = Application.Current.Windows[i];
                        if (wind.GetType().Name == "UnitUpDownLoadView")
                        {
                            Application.Current.Windows[i].Focus();
                        }
                    }


                    // Chooses the upload result text. The unit-upload response code gets its own
                    // message. Otherwise an ENI failure gives an error text, with the import log
                    // after a blank line when it is non-empty, and any other case gives the
                    // success text. Outside compare mode IsEdit marks the document modified;
                    // compare mode only empties the text and flags success.
                    if (nRet == 0)
                    {
                        if (!m_isCompareMode)
                        {
                            if (nResponseResult == (short)MewtocolManager.TOOLCOMMRESPONSECODE.TOOLCOMM_UNIT_UPLOAD)
                            {
                                strMessage = Properties.Resources.DM1001_04_00180;
                            }
                            else
                            {
                                if (!isEniReading)
                                {
                                    strMessage = Properties.Resources.DM1001_04_00280;
                                    if (strLogMessage != null && strLogMessage != string.Empty)
                                    {
                                        strMessage = strMessage + "\n\n" + strLogMessage;
                                    }
                                }
                                else
                                {
                                    strMessage = Properties.Resources.DM1001_04_00070;//ユニットからのアップロードに成功しました。
                                }
                            }

                            App.Doc.IsEdit = true;
                        }
                        else
                        {
                            strMessage = string.Empty;
                            this.m_isLoadSuccess = true;
                        }
                    }

                }
                #endregion
                #region Download意図=>使用コメント書き込み
                else
                {

                    // The download branch checks the link again, switches the PLC mode, then runs
                    // UnitDownload in the splash.
                    if (!MewtocolManager.checkOnlineWithSetResut())
                    {
                        this.ExecuteExit();
                        return;
                    }

                    nResponseResult = 0;

                    strMessage = Properties.Resources.DM1001_04_00170 + Properties.Resources.DM0000_04_00130;

                    #region PLCモード切替

                    // Switches the PLC mode with argument 0 before sending. After a successful
                    // result the OK case calls it again with 1. A failed switch closes the link
                    // and the dialog.
                    if (!MewtocolManager.ChangePLCModeForUpDownload(0))
                    {
                        if (MewtocolManager.IsMewCommOnline)
                        {
                            MewtocolManager.MewComClose();
                        }
                        this.ExecuteExit();
                        return;
                    }

                    if (!MewtocolManager.checkOnlineWithSetResut())
                    {
                        this.ExecuteExit();
                        return;
                    }

                    #endregion

                    // The lambda writes UnitDownload's results into nRet and nResponseResult.
                    // IsCancelable is false while IsToolCommCancelable is true, so only the
                    // tool-communication cancel is offered.
                    ProcessingSplashViewModel.ProcessWindow =
                            new ProcessingSplash(strMessage, () =>
                            {
                                UnitDownload(out nRet, out nResponseResult);
                            });

                    ProcessingSplashViewModel.ProcessWindow.Topmost = false;

                    ProcessingSplashViewModel.ProcessWindow.VM.IsToolCommCancelable = true;
                    ProcessingSplashViewModel.ProcessWindow.VM.IsCancelable = false;
                    ProcessingSplashViewModel.ProcessWindow.ShowDialog();

                    CommonFunc.DisplayDoEvents();

                    if (ProcessingSplashViewModel.ProcessWindow.VM.IsCanceld)
                    {
                        m_isCancel = true;
                    }

                    ProcessingSplashViewModel.ProcessWindow.Close();
                    ProcessingSplashViewModel.ProcessWindow = null;

                    for (int i = 0; i < System.Windows.Application.Current.Windows.Count; i++)
                    {
                        Window wind = Application.Current.Windows[i];
                        if (wind.GetType().Name == "UnitUpDownLoadView")
                        {
                            Application.Current.Windows[i].Focus();
                        }
                    }

                    #region FROMへ書き込む

                    // The FROM write is offered only after a successful download.
                    if (nRet == 0)
                    {
                        if (!MewtocolManager.checkOnlineWithSetResut())
                        {
                            this.ExecuteExit();
                            return;
                        }

                        // Fills nWriteCount, which is shown with the "N0" format, e.g. 12345 as
                        // "12,345" in cultures that group digits with commas. A failed read flags
                        // a tool-communication error and closes the dialog.
                        nRet = MewtocolManager.MewGetFRomWriteCount(ref nWriteCount);

                        if (nRet == 0)
                        {
                            // Yes starts the FROM write in a second splash; No flags success and
                            // keeps the download-complete text for the result switch.
                            if (MessageBox.Show(
                                Properties.Resources.DM1001_04_00060 + "\n" +
                                string.Format(Properties.Resources.DM1001_04_00130, nWriteCount.ToString("N0")) + 
                                "\n" + Properties.Resources.DM1001_04_00140,
                                Common.CommonConst.APP_TITLE,
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {

                                if (!MewtocolManager.checkOnlineWithSetResut())
                                {
                                    this.ExecuteExit();
                                    return;
                                }

                                MewtocolManager.WriteLogComm("ExecuteOK(),Writing to FROM START,Writing from System Memory");

                                strMessage = Properties.Resources.DM1001_04_00260 + Properties.Resources.DM0000_04_00130;

                                ProcessingSplashViewModel.ProcessWindow =
                                    new ProcessingSplash(strMessage, () =>
                                    {
                                        // The lambda writes the FROM-write result straight into
                                        // nRet and nResponseResult, which then drive the message
                                        // and the final switch.
                                        MewtocolManager.MewCommWorkAreaCommWriteFRom(out nRet, true, out nResponseResult);
                                    });

                                ProcessingSplashViewModel.ProcessWindow.Topmost = false;

                                // This splash offers no cancel.
                                ProcessingSplashViewModel.ProcessWindow.VM.IsCancelable = false;

                                ProcessingSplashViewModel.ProcessWindow.ShowDialog();

                                CommonFunc.DisplayDoEvents();

                                if (ProcessingSplashViewModel.ProcessWindow.VM.IsCanceld)
                                {
                                    m_isCancel = true;
                                }

                                ProcessingSplashViewModel.ProcessWindow.Close();
                                ProcessingSplashViewModel.ProcessWindow = null;

                                // On success the FROM message replaces the text. On failure the
                                // code and response code are logged and a FROM-specific message is
                                // looked up, with nRet left non-zero.
                                if (nRet == 0)
                                {
                                    strMessage = Properties.Resources.DM1001_04_00150;//ユニットへのダウンロードに成功しました。ユニット内容をFROMへ書き込みました。

                                    MewtocolManager.WriteLogComm("ExecuteOK(),Writing to FROM Success,Writing from System Memory");
                                }
                                else
                                {
                                    MewtocolManager.WriteLogComm("ExecuteWriteFROM(),Writing to FROM Error(" + nRet.ToString() + ") ResponseCode=[" + CommonFunc.ConvHexStr(nResponseResult, 4, "0x") + "]");

                                    MewtocolManager.MewCommGetMessageByResponseCode_ForFRom(nResponseResult, out strMessage);
                                    if (!MewtocolManager.checkOnlineWithSetResut())
                                    {
                                        this.ExecuteExit();
                                        return;
                                    }
                                }

                            }
                            else
                            {
                                this.m_isLoadSuccess = true;
                                
                                strMessage = Properties.Resources.DM1001_04_00060;//ユニットへのダウンロードが正常に完了しました。
                            }
                        }
                        else
                        {
                            MewtocolManager.HasErrorToolOperationComm = true;
                            this.ExecuteExit();
                            return;                            
                        }
                    }

                    #endregion
                }
                #endregion
                #endregion

                // Refocuses the dialog before the result message boxes so they open over it.
                for (int i = 0; i < System.Windows.Application.Current.Windows.Count; i++)
                {
                    Window wind = Application.Current.Windows[i];
                    if (wind.GetType().Name == "UnitUpDownLoadView")
                    {
                        Application.Current.Windows[i].Focus();
                    }
                }

                #region 結果表示

                // Both timeouts share one message. OK reports per mode. The cancel code and the
                // no-use-axis code each have a fixed message. Every other code is handled in
                // default.
                switch (nRet)
                {
                    case TRET_UNITCOM_VAL.TIMEOUT_CMI_CODE:
                    case TRET_UNITCOM_VAL.TIMEOUT_UNIT_CODE:
                        MessageBox.Show(Properties.Resources.DM4004_04_00110,
                            Common.CommonConst.APP_TITLE,
                            MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        break;

                    case TRET_UNITCOM_VAL.OK_CODE:

                        // Compare mode shows nothing on success here; the caller reads
                        // IsLoadSuccess and CompareData.
                        if (!m_isCompareMode)
                        {
                            if (m_IsUpload_UpDownFlag)
                            {
                                if (!isDocConvert)
                                {
                                    MessageBox.Show(Properties.Resources.DM0000_04_00050 + "(Convert)",
                                        Common.CommonConst.APP_TITLE,
                                        MessageBoxButton.OK, MessageBoxImage.Warning);
                                    // Leaves the switch before m_isLoadSuccess is set, so a failed
                                    // conversion is not reported as success.
                                    break;
                                }
                                else
                                {
                                    MessageBox.Show(strMessage.Trim(),
                                        Common.CommonConst.APP_TITLE,
                                        MessageBoxButton.OK, MessageBoxImage.Information);

                                }
                            }
                            else
                            {
                                MessageBox.Show(strMessage.Trim(),
                                    Common.CommonConst.APP_TITLE,
                                    MessageBoxButton.OK, MessageBoxImage.Information);

                                if (!MewtocolManager.checkOnlineWithSetResut())
                                {
                                    this.ExecuteExit();
                                    return;
                                }

                                // Restores the PLC mode with argument 1 after a download; the
                                // result is not checked.
                                MewtocolManager.ChangePLCModeForUpDownload(1);
                            }
                        }

                        this.m_isLoadSuccess = true;

                        break;

                    case TRET_UNITCOM_VAL.CANCEL_CODE:
                        MessageBox.Show(Properties.Resources.DM4004_04_00030,
                            Common.CommonConst.APP_TITLE,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        break;

                    case TRET_UNITCOM_VAL.PROJECTFILE_WRITE_NOUSEAXIS_CODE:
                        MessageBox.Show(Properties.Resources.DM1001_04_00120,
                            Common.CommonConst.APP_TITLE,
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                        break;

                    default:
                        // Outside a cancel, the response code is looked up first. An empty text
                        // falls back to a generic error, but only when MewStatusRead returns true;
                        // otherwise nothing is shown.
                        if (!m_isCancel)
                        {
                            MewtocolManager.MewCommGetMessageByResponseCode(
                                nResponseResult, 
                                out strMessage);

                            if (!string.IsNullOrEmpty(strMessage))//最優先
                            {
                                MessageBox.Show(strMessage, CommonConst.APP_TITLE,
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            else if (MewtocolManager.MewStatusRead())
                            {

                                MessageBox.Show(
                                    Properties.Resources.DM0000_04_00050,
                                    Common.CommonConst.APP_TITLE,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Warning);

                            }
                        }
                        else
                        {
                            MessageBox.Show(Properties.Resources.DM4004_04_00030,
                                Common.CommonConst.APP_TITLE,
                                MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        break;
                }

                // 更新用内部ファイルの削除
                if (!m_isCompareMode)
                {
                    try
                    {
                        System.IO.Directory.Delete(CommonFunc.getWorkFolderPathForTmpFiles(), true);
                    }
                    catch
                    {

                    }                    
                }
                // Closes the dialog after every path that reaches the result display.
                this.ExecuteExit();
                #endregion
            }
            catch (Exception e)
            {
                // Any unexpected exception shows a generic error tagged "(Exception)" and is
                // passed to ProcException with false.
                MessageBox.Show(Properties.Resources.DM0000_04_00050 + "(Exception)", Common.CommonConst.APP_TITLE, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                CommonFunc.ProcException(e, false);
            }
            finally
            {
                // Runs on every exit from the try. It closes the link fully when it is online and
                // otherwise only resets the status, then re-enables OK and exit and restores the
                // cursor.
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                { 
                    MewtocolManager.MewComCloseOnlyStatus(); 
                }

                m_bProcPossibleFlag = true;

                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Mirrors m_bProcPossibleFlag, so OK is disabled between the end of the guards and the
        /// finally block.
        /// </summary>
        protected override bool CanExecuteOK()
        {
            bool bRet = false;
            try
            {
                bRet = m_bProcPossibleFlag;
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
            return bRet;
        }

        /// <summary>
        /// Same rule as CanExecuteOK, so the dialog cannot be closed during processing.
        /// </summary>
        protected override bool CanExecuteExit()
        {
            bool bRet = false;
            try
            {
                bRet = m_bProcPossibleFlag;
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
            return bRet;
        }

        /// <summary>
        /// Reads the unit's memory-map words, places two consecutive blocks into the project data,
        /// then receives all tool-communication data. Results leave through out and ref parameters
        /// because the splash lambda cannot return a value to ExecuteOK. The return value equals
        /// p_nRetCode on every path except the temp-folder failure.
        /// </summary>
        private int UnitUpload(out int p_nRetCode, out short p_nResponseCode, ref MewtocolManager.TECFILES p_EcFiles, out List<MewtocolManager.TTOOLCOMM_RESULT> p_ResultList)
        {

            p_nRetCode = -1;
            int nRet = -1;

            int nSizeWord = 0;

            short[] nReadWords;

            ushort[] nUnitUPReadData = new ushort[0];

            string strPrmDirPath = string.Empty;

            int nSize = 0;
            int i = 0;
            int iIndex = 0;

            p_nResponseCode = 0;

            p_ResultList = new List<MewtocolManager.TTOOLCOMM_RESULT>();

            try
            {
                MewtocolManager.WriteLogComm("UnitUpload(),Upload Process Start");

                // Kept false while the memory map is read; it is raised only around the bulk
                // receive below.
                IsUpDownLoadCommInProcessing = false;

                // A failed read sets the tool-communication error flag and returns NG.
                nRet = MewtocolManager.MewCommUnitUpload(out nSizeWord, out nReadWords);
                if (nRet != TRET_UNITCOM_VAL.OK_CODE)
                {
                    MewtocolManager.HasErrorToolOperationComm = true;
                    p_nRetCode = TRET_UNITCOM_VAL.NG_CODE;
                    return p_nRetCode;
                }

                strPrmDirPath = string.Empty;
                // On failure the method returns NG_CODE directly. p_nRetCode still holds its
                // initial -1, the same value as NG_CODE.
                if (CommonFunc.createWorkFolderForTempFiles_Upload(ref strPrmDirPath) != 0)
                {
                    return TRET_UNITCOM_VAL.NG_CODE;
                }

                ProjectFileDataClass pjData;

                // ExecuteOK always sets m_dstPF before calling, so the filled object is normally
                // m_dstPF itself; a new object is used only if it is null.
                if (m_dstPF == null)
                {
                    pjData = new ProjectFileDataClass();
                }
                else
                {
                    pjData = m_dstPF;
                }

                #region Documentクラスへの反映

                pjData.Clear();

                iIndex = 0;

                nSize = 0;

                // Column 1 of UNIT_UPLOAD_ADDRESS gives each block's word count. Row 0 starts at
                // offset 0 and row 1 starts where row 0 ends. Example: lengths 10 and 4 send words
                // 0–9 to the system-info area and words 10–13 to the repeat-count area.
                nUnitUPReadData = new ushort[MewtocolManager.UNIT_UPLOAD_ADDRESS[iIndex, 1]];

                for (i = 0; i < (MewtocolManager.UNIT_UPLOAD_ADDRESS[iIndex, 1]); i++)
                {
                    // Each signed word is formatted with CommonConst.HEXADECIMAL and parsed back
                    // with NumberStyles.HexNumber into a ushort, so the same 16-bit pattern is
                    // read as unsigned.
                    nUnitUPReadData[i] = ushort.Parse(Convert.ToString(nReadWords[nSize + i], CommonConst.HEXADECIMAL), NumberStyles.HexNumber);
                }

                nSize = nSize + MewtocolManager.UNIT_UPLOAD_ADDRESS[iIndex, 1];

                nRet = pjData.applyUnitUploadData_MemoryMapCommon_SystemInfoArea(nUnitUPReadData);
                // A rejected block ends the upload with PROJECTFILE_WRITE_ERROR_CODE.
                if (nRet != TRET_UNITCOM_VAL.OK_CODE)
                {
                    p_nRetCode = TRET_UNITCOM_VAL.PROJECTFILE_WRITE_ERROR_CODE;
                    return p_nRetCode;
                }

                iIndex = iIndex + 1;

                nUnitUPReadData = new ushort[MewtocolManager.UNIT_UPLOAD_ADDRESS[iIndex, 1]];

                for (i = 0; i < (MewtocolManager.UNIT_UPLOAD_ADDRESS[iIndex, 1]); i++)
                {
                    nUnitUPReadData[i] = ushort.Parse(Convert.ToString(nReadWords[nSize + i], CommonConst.HEXADECIMAL), NumberStyles.HexNumber);
                }

                nSize = nSize + MewtocolManager.UNIT_UPLOAD_ADDRESS[iIndex, 1];

                nRet = pjData.applyUnitUploadData_MemoryMapCommon_PositioningTableRepeatCountArea(nUnitUPReadData);
                if (nRet != TRET_UNITCOM_VAL.OK_CODE)
                {
                    p_nRetCode = TRET_UNITCOM_VAL.PROJECTFILE_WRITE_ERROR_CODE;
                    return p_nRetCode;
                }

                #endregion

                MewtocolManager.TECFILES TECFiles =
                    new MewtocolManager.TECFILES();
                
                // Raised for the bulk receive and lowered right after. An exception inside the
                // call skips the reset and leaves the flag true.
                IsUpDownLoadCommInProcessing = true;

                // Fills pjData, the ECAT file names, the response code and the per-item result
                // list that ExecuteOK scans afterwards.
                nRet = MewtocolManager.MewCommToolCommReceiveAllData(
                            ref pjData,
                            ref TECFiles,
                            out p_nResponseCode,
                            out p_ResultList);

                IsUpDownLoadCommInProcessing = false;

                // The receive's own code is passed up unchanged so the result switch can tell
                // timeouts, cancel and other codes apart; the link is re-checked and its result
                // ignored.
                if (nRet != TRET_UNITCOM_VAL.OK_CODE)
                {
                    p_nRetCode = nRet;
                    MewtocolManager.checkOnlineWithSetResut();
                    return nRet;

                }

                // Copied back only on success; otherwise the caller's empty TECFILES stays in
                // place and no ECAT import happens.
                p_EcFiles = TECFiles;

                p_nRetCode = TRET_UNITCOM_VAL.OK_CODE;

                MewtocolManager.WriteLogComm("UnitUpload(),Upload Process End");
            }
            catch (Exception e)
            {
                // After an exception, p_nRetCode keeps its last value, -1 unless the OK assignment
                // had already run.
                CommonFunc.ProcException(e, true);
            }
            return p_nRetCode;
        }

        /// <summary>
        /// Converts the document into project data, sends the repeat-count area through the memory
        /// map, then sends all tool-communication data. Results leave through out parameters for
        /// the splash lambda.
        /// </summary>
        private int UnitDownload(out int nRetCode, out short p_nResponseCode)
        {
            nRetCode = -1;
            int nRet = -1;
            short[] nBuff = new short[0];
            ushort[] arrWord = new ushort[0];
            ushort[] arrWordToDocSize = new ushort[0];
            int nSize = 0;
            int nInsertSize = 0;
            int i = 0;

            p_nResponseCode = 0;

            try
            {
                MewtocolManager.WriteLogComm("UnitDownload(),Download Process Start");

                // Built fresh from App.Doc on each call; m_dstPF is not used in the download path.
                ProjectFileDataClass pjData = new ProjectFileDataClass();
                
                IsUpDownLoadCommInProcessing = false;

                nRet = pjData.convertFromDocument(App.Doc);

                if (nRet != 0)
                {
                    MewtocolManager.WriteLogComm("UnitDownload(),PJ->Doc Convert Error");
                    nRetCode = TRET_UNITCOM_VAL.PROJECTFILE_WRITE_ERROR_CODE;
                    return nRetCode;
                }              
                
                // Any non-zero result from the conversion or from building this area gives
                // PROJECTFILE_WRITE_ERROR_CODE.
                nRet = pjData.makeUnitDownloadData_MemoryMapCommon_PositioningTableRepeatCountArea(out arrWordToDocSize);
                
                if (nRet != 0)
                {
                    MewtocolManager.WriteLogComm("UnitDownload(),PJ->Doc Convert Error");
                    nRetCode = TRET_UNITCOM_VAL.PROJECTFILE_WRITE_ERROR_CODE;
                    return nRetCode;
                }

                // arrWord starts empty with nSize 0, so after the append it holds exactly the
                // area's words. An empty area leaves nSize 0, and MewCommUnitDownload is called
                // with zero words.
                if (arrWordToDocSize.Length != 0)
                {
                    nInsertSize = arrWordToDocSize.Length;
                    Array.Resize(ref arrWord, nSize + nInsertSize);
                    Array.Copy(arrWordToDocSize, 0, arrWord, nSize, nInsertSize);
                    nSize = nSize + nInsertSize;
                }                

                nBuff = new short[arrWord.Length];

                for (i = 0; i < arrWord.Length; i++)
                {
                    // The reverse of the upload conversion: each unsigned word is formatted with
                    // CommonConst.HEXADECIMAL and parsed back into a short with the same 16-bit
                    // pattern.
                    nBuff[i] = short.Parse(Convert.ToString(arrWord[i], CommonConst.HEXADECIMAL), NumberStyles.HexNumber);
                }

                // A failed memory-map write is reported as NG regardless of the code it returned.
                nRet = MewtocolManager.MewCommUnitDownload(nSize, nBuff);
                if (nRet != TRET_UNITCOM_VAL.OK_CODE)
                {
                    nRetCode = TRET_UNITCOM_VAL.NG_CODE;
                    MewtocolManager.checkOnlineWithSetResut();
                    return nRetCode;
                }
                
                MewtocolManager.checkOnlineWithSetResut();
                
                // Raised only for the bulk send, as in UnitUpload; an exception inside the call
                // leaves it true.
                IsUpDownLoadCommInProcessing = true;

                nRet = MewtocolManager.MewCommToolCommSendAllData(
                            ref pjData,
                            out p_nResponseCode);

                IsUpDownLoadCommInProcessing = false;

                // The send's own code is passed up unchanged for the result switch.
                if (nRet != TRET_UNITCOM_VAL.OK_CODE)
                {
                    nRetCode = nRet;
                    MewtocolManager.checkOnlineWithSetResut();

                    return nRet;
                }
                
                nRetCode = TRET_UNITCOM_VAL.OK_CODE;

                MewtocolManager.WriteLogComm("UnitDownload(),Download Process End");

            }
            catch (Exception e)
            {
                // After an exception, nRetCode keeps its last value, -1 unless the OK assignment
                // had already run.
                CommonFunc.ProcException(e, true);
            }

            return nRetCode;
        }

        private void ExecuteSlotSelect()
        {
            try
            {

                // Opens the slot chooser only when InitializeComboItems succeeds; before the
                // dialog opens, the main frame's dispatcher timer is started.
                SlotSelectViewViewModel viewmodel = new SlotSelectViewViewModel();

                if (viewmodel.InitializeComboItems())
                {
                    ((MainFrameViewModel)App.Doc.MainFrame.DataContext).StartDispatcherTimer();
                    this.ShowWindow(ShowWindowMode.ShowDialog, viewmodel, "ShowSlotSelect");
                    // A confirmed selection refreshes the AccessPoint label. If communication is
                    // still online afterwards, the main frame is asked to go offline.
                    if (viewmodel.Result)
                    {
                        this.RaisePropertyChanged("AccessPoint");
                    }

                    if (MewtocolManager.IsMewCommOnline)
                    {
                        ((MainFrameViewModel)App.Doc.MainFrame.DataContext).RequestOffline = true;
                    }
                }
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
        }

        /// <summary>
        /// Slot selection is always enabled, even during processing.
        /// </summary>
        private bool CanExecuteSlotSelect()
        {
            bool bRet = false;
            try
            {
                bRet = true;
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
            return bRet;
        }

        /// <summary>
        /// Stops the main frame's timer while connected so it does not run during the settings
        /// call.
        /// </summary>
        private void ExecuteCommunicationSetting()
        {
            if (App.Doc.StatusBarInfo.ConnectStatus)
            {
                ((MainFrameViewModel)App.Doc.MainFrame.DataContext).StopDispatcherTimer();
            }

            bool bRetComFlg = false;
            // ComSet receives the current connect state and reports through bRetComFlg. When
            // connected, true restarts the timer and false resets the link status only.
            MewtocolManager.ComSet(App.Doc.StatusBarInfo.ConnectStatus, ref bRetComFlg);
            
            if (App.Doc.StatusBarInfo.ConnectStatus)
            {
                if (bRetComFlg)
                {
                    ((MainFrameViewModel)App.Doc.MainFrame.DataContext).StartDispatcherTimer();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }
            }
        }

        /// <summary>
        /// Communication settings are always enabled.
        /// </summary>
        private bool CanExecuteCommunicationSetting()
        {
            return true;
        }

        /// <summary>
        /// ツール通信が動作中、または確認に失敗した場合はtrue
        /// </summary>
        /// <returns></returns>
        private bool checkIsRunningToolOperationForUpDownLoad()
        {
            // 0 means no tool operation is running and returns false. 1 shows the busy message;
            // any other value shows a communication error. Both of those close the dialog and
            // return true, so the caller only closes the link and returns.
            int nRet = MewtocolManager.MewIsRunningToolOperation();
            if (nRet != 0)
            {
                if (nRet == 1)
                {
                    MessageBox.Show(
                        Properties.Resources.DM4004_04_00120,//ツール通信実行中のため、アップロード処理・ダウンロード処理・比較機能は実行できません。
                        Common.CommonConst.APP_TITLE,
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);

                    this.ExecuteExit();
                    return true;                    
                }
                else
                {
                    MessageBox.Show(
                        Properties.Resources.DM4004_04_00020,//通信エラーが発生しました。
                        Common.CommonConst.APP_TITLE,
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);

                    this.ExecuteExit();
                    return true;
                }
            }            
            return false;
        }

        private bool checkIsCommunicatingToolCommForUpDownLoad()
        {
            // 0 returns false. 1 and -2 each show their own message, and any other value shows a
            // communication error. Every non-zero result closes the dialog and returns true. The
            // default label sits before case 0, which does not change which case a value reaches.
            int nRet = MewtocolManager.MewIsCommunicatingToolComm();
            switch (nRet)
            {
                case 1:
                    MessageBox.Show(
                        Properties.Resources.DM4004_04_00130,//アップロード処理・ダウンロード処理・比較機能は実行できません。
                        Common.CommonConst.APP_TITLE,
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);

                    this.ExecuteExit();
                    return true;

                case -2:
                    MessageBox.Show(
                        Properties.Resources.DM4004_04_00140,
                        Common.CommonConst.APP_TITLE,
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);

                    this.ExecuteExit();
                    return true;

                default:
                    MessageBox.Show(
                        Properties.Resources.DM4004_04_00020,
                        Common.CommonConst.APP_TITLE,
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);

                    this.ExecuteExit();
                    return true;

                case 0:
                    return false;
            }
        }

        /// <summary>
        /// 処理種別
        /// </summary>
        private ProcessingType toDoProcess;
        /// <summary>
        /// 処理種別
        /// </summary>
        public ProcessingType ToDoProcess
        {
            // Fixed by the constructor and never changed afterwards.
            get
            {
                return this.toDoProcess;
            }
        }

        /// <summary>
        /// タイトル
        /// </summary>
        public string TitleString
        {
            // Returns the title resource for the mode, or an empty string for a value outside the
            // enum.
            get
            {
                switch (this.toDoProcess)
                {
                    case ProcessingType.Upload:
                        return Properties.Resources.MM0000_00_00006;

                    case ProcessingType.Download:
                        return Properties.Resources.MM0000_00_00007;

                    case ProcessingType.Comparison:
                        return Properties.Resources.DM5002_04_00050;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Null in Download mode. In Comparison it holds the data UnitUpload received;
        /// IsLoadSuccess tells the caller whether the upload completed.
        /// </summary>
        public ProjectFileDataClass CompareData
        {
            get
            {
                return m_dstPF;
            }
        }

    }
}

/*
 * Holds the unit memory-map address tables, the tool-communication data-ID tables and protocol
 * constant types, plus static helpers that talk to the unit through the WrapMewtocolDLL wrapper. A
 * block read runs from MewCommMemReadByMNGO, which first calls MewComStart, into
 * MewCommMemReadOnlyByMNGO. That method fills a TMEWCOM7_MONI with one setMoniDevice entry per
 * word, and RecGoMonitorData turns it into bytes, calls MewMonitorRead7 and parses the reply back.
 * getMoniData then picks the values out in the same slot order. ExecuteToolCommCommand writes
 * version information to the unit, runs the work-area command and turns failure codes into
 * resource messages. Every field is static, so state such as m_nTimeout, m_isCompressed and the
 * frame counter is shared by all callers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;

namespace CMIntegrator.Common {
	/// <summary>
	/// WrapMewtocolDLLを直接使用せず，Wrapperでラッピングして一元管理します。
	/// </summary>
	public partial class MewtocolManager {
		/// <summary>
		/// Public static read-only tables only fix the array reference; any caller can still
		/// overwrite the elements inside them.
		/// </summary>
		readonly static public int[] ITEM_ADDRESS = { 1, 2, 3 };

		// Flashワーク管理領域ダウンロード/アップロードアドレス
		readonly static public int[,] CONTROL_MONITOR_AREA_DETAIL_DOWNLOAD_ADDRESS = { { 2, 3, 6 }};//位置決め管理領域(詳細設定), ティーチング位置決めデータ, 同期制御監視設定

		#region アドレス情報

		// デバッグユニット時 ダウンロードアドレス情報
		readonly static public int[,] DEBUG_UNIT_DOWNLOAD_ADDRESS = 
		{
						{  1168, 198, 0, 0 },	// 軸グループ設定領域
						{  1680, 144, 0, 0 },	// 同期制御設定領域
						{  1936, 288, 0, 0 },	// システム動作設定領域
						{  2544,  96, 0, 0 },	// 運転モード、転送モード関連
						{  9104, 576, 96, CONTROL_MONITOR_AREA_DETAIL_DOWNLOAD_ADDRESS.GetLength(0) }, // 速度制限～同期制御監視設定領域
						{  9744,  32, 0, 0 },	// システム設定監視領域
						{  1028,   1, 0,0 },		// ワーク設定情報監視
						{ 12864, 12288, 0,0 },		// 軸情報設定1～－軸情報設定64
						{409408, 10752, 0,0 },		// 軸情報設定1～－軸情報設定32
						
		};
		
		// ユニット時 ダウンロードアドレス情報
		readonly static public int[,] UNIT_DOWNLOAD_ADDRESS =
		{
			{  2544,  24 * 4, 0, 0 },	// 運転モード、転送モード関連
		};


		// デバッグユニット時アップロードアドレス情報
		readonly static public int[,] DEBUG_UNIT_UPLOAD_ADDRESS = 
		{
			{     0,   32 * 4, 0, 0 },	// FROM格納データ
			{  1168,   198, 0, 0 },	// 軸グループ設定領域
			{  1680,   144, 0, 0 },	// 同期制御設定領域
			{  1936,   288, 0, 0 },	// システム動作設定領域
			{  2544,   96, 0, 0 },	// 運転モード、転送モード関連
			{  9104,   576, 0, 0 },	// 速度制限～同期制御監視設定領域
			{  9744,   32, 0, 0 },	// システム設定監視領域
			{  1028,    1, 0,0 },		// ワーク設定情報監視
			{ 12864, 12288, 0,0 },		// 軸情報設定1～－軸情報設定64
			{409408, 10752, 0,0 },		// 軸情報設定1～－軸情報設定32
		
		};
		
		// ユニット時アップロードアドレス情報
		readonly static public int[,] UNIT_UPLOAD_ADDRESS =
		{
          	{     0,   32 * 4, 0, 0 },	// FROM格納データ
			{  2544,   24 * 4, 0, 0 },	// 運転モード、転送モード関連
		};
		#endregion

		#region ダウンロードデータ情報

		/// <summary>
		/// Each row pairs a TOOLCOMMDATAID value with a 0/1 flag, and row 0 is a {0, 0}
		/// placeholder. The row index is not the data ID (row 1 holds DATAID_AXIS_GROUP, value 11),
		/// so a lookup must search column 0. IDs such as DATAID_SPEED_LIMIT, DATAID_INITIALIZE_FROM
		/// and DATAID_LOGGING_DATA have no row at all.
		/// </summary>
		readonly static public int[,] UNIT_DOWNLOAD_DATA =
		{
			{      0, 0 },
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_AXIS_GROUP,                              1}, // 軸グループ設定
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_ENI,                                     1}, // ENIファイル
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_NAM,                                     1}, // NAMファイル
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_NAD,                                     1}, // NADファイル
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_CAM,                                     1}, // CAMファイル
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_TABLE,                                   1}, // テーブルファイル
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_SYSTEMSET,                               0}, // システム設定
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_WAVE,                                    0}, // 波形
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_FROM,                                    0}, // FROM
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_COE,                                     0}, // COE
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_SLAVE_INFO,                              0}, // スレーブ情報
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_TORQUE_LIMIT,                            1}, // トルク制限
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_SYSTEM_OPERATION,                        1}, // システム動作
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_EACH_AXIS_SETTING,                       1}, // 各軸設定
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_SYNCHRONIZATION_CONTROL_SETTING,         1}, // 同期制御設定
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_COMMENT_DATA,                            1}, // コメントデータ
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_ESM,                                     0}, // ESM要求
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_ESC,                                     0}, // ESC要求
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_EEPROM,                                  0}, // EEPROM
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_PORTSTATUS,                              0}, // ポート状態
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_MASTERINFORMATION,                       0}, // マスタ情報
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_PIM,                                     1}, // PIMファイル
			{ (int)MewtocolManager.TOOLCOMMDATAID.DATAID_OTHER,                                   0}, // その他
		};
		#endregion

		// ツール通信ファイル種別
		readonly static public string[] TOOL_COMM_FILETYPE =
		{
			string.Empty, "001", "002", "003", "004", "005", "006", "007", "008", "009", "00A", "00B", "00C", "00D", "00E", "00F",
			"010", "011", "012", "013", "014", "015", "016", "017", "018", "019", "01A", "01B", "090", "01D"
		};

		// COEデータ インデックス領域
		readonly static private ushort[,] COEDATA_INDEXAREA =
		{
			{ 0x1600, 0x1CFF },
			{ 0x6000, 0x6FFF },
		};

		#region 非公開フィールド
		/// <summary>
		/// InitialTMEWDLL_SEND copies this name character by character into an 80-character buffer,
		/// so the name must stay shorter than 80 characters. A longer name would throw inside that
		/// copy and the exception would only be traced.
		/// </summary>
		private static string m_strAppName = "CMIntegrator";

		/// <summary>
		/// A single worker and an auto-reset event are created once for the whole class; the event
		/// starts unsignaled.
		/// </summary>
		private static BackgroundWorker m_wkHandshake = new BackgroundWorker();
		private static AutoResetEvent m_evComplete = new AutoResetEvent(false);

		/// <summary>
		/// Defaults to 30, but ExecuteToolCommCommand and MewSetStatus both reload it from
		/// App.Doc.McCommon.TooloperationMonitorTime.
		/// </summary>
		private static uint m_nTimeout = 30;
		/// <summary>
		/// Written only by GetProcessingDivision as a side effect. Data IDs that method does not
		/// classify leave the previous value in place.
		/// </summary>
		private static bool m_isCompressed = false;

		/// <summary>
		/// These state flags are static, so every instance and every thread sees and changes the
		/// same values.
		/// </summary>
		private static bool m_isMewCommOnline = false;
		private static bool m_isRunningToolOperation = false;
		private static bool m_isCommunicatingWorkArea = false;
		private static bool m_isInOperationEcDiagMode = false;

		/// <summary>Lock用</summary>
		private static object objLock = new object();

		/// <summary>外部ツール経由(RSW等)でのアクセス状態チェック用フラグ</summary>
		private static bool m_isCommunicatingToolComm = false;
		/// <summary>
		/// Starts as true, unlike the other flags in this group.
		/// </summary>
		private static bool m_isGetFileForUnit_DEBUG = true;
		private static bool m_IsToolOperationDoWorkerPause = false;
		private static short bufferUnitNumber = 0;

		#endregion

		#region 型定義

		private enum ByteReadType : int
		{
			POINT = 0,
			DATA = 1,
		}

		/// <summary>
		/// setMoniDevice stores UNIT (2), cast to a byte, in the device type of every monitor
		/// entry.
		/// </summary>
		private enum DEVICE_TYPE : int
		{
			GLOBAL = 0,
			LOCAL = 1,
			UNIT = 2,
		}

		/// <summary>
		/// Twenty-five memory-map categories, numbered 0 to 24 in declaration order.
		/// </summary>
		private enum MemoryMapCategoryArea : int
		{
			TSYSINFO = 0,
			TINPUT_FLG_AREA = 1,
			TOUTPUT_FLG_AREA = 2,
			TCONFIGURATION_PARAMETER_CONTROL_AREA = 3,
			TOPERATING_SPEED_MAGNIFICATION_SETTING_AREA = 4,
			TTOOL_OPERATION_AREA = 5,
			TTOOL_IO_MIRROR_AREA = 6,
			TAXIS_GROUP_SETTING_AREA = 7,
			TCURRENT_VALUE_UPDATE_AREA = 8,
			TSPEED_LIMIT_AREA = 9,
			TTORQUE_RESTRICTED_AREA = 10,
			TPOSITIONING_CONTROL_START_TABLE_NUMBER_SPECIFIED_AREA = 11,
			TERROR_NOTIFICATION_CLEAR_AREA = 12,
			TWARNING_ALARM_CLEAR_AREA = 13,
			TSYNCHRONOUS_CONTROL_MONITOR_AREA = 14,
			TSYSTEM_OPERATION_SETTING_AREA = 15,
			TWAVEFORM_MONITOR_CONTROL_AREA = 16,
			TEACH_AXIS_INFORMATION_MONITOR_AREA = 17,
			TEACH_AXIS_INFORMATION_SETTING_AREA = 18,
			TEACH_AXIS_POSITIONING_DATA_AREA = 19,
			TSYNCHRONOUS_CONTROL_SETTING_AREA = 20,
			TAMP_CONTROL_AREA = 21,
			TWAVEFORM_MONITOR_AREA = 22,
			TSETTING_MONITOR_AREA = 23,
			TEC_CONFIGRATION_CONTROL_AREA = 24,
		}

		/// <summary>
		/// getFirmwareVersion passes FIRMWARE_VER to MewCommMemReadItemOnly and takes the first
		/// returned word as the raw version.
		/// </summary>
		public enum READ_ITEM : int
		{
			KISYU_CD = 0,
			FIRMWARE_VER = 1,
		}

		/// <summary>
		/// ExecuteToolCommCommand passes these six words unchanged to
		/// MewCommWorkAreaCommExecuteCommand along with the data ID.
		/// </summary>
		public struct TAdditionalInfo
		{
			public short additionalInfo01;
			public short additionalInfo02;
			public short additionalInfo03;
			public short additionalInfo04;
			public short additionalInfo05;
			public short additionalInfo06;
		}

		public struct TCOM_PORT_ERROR
		{
			public const int COM_REC_TIMEOUT = -10012;
		}

		/// <summary>
		/// Apart from LIVE, each value equals the byte width of its unit. setMoniDevice stores WORD
		/// (2) as the data unit of every entry.
		/// </summary>
		public struct TDATA_TANI
		{
			public const int LIVE = 0;
			public const int BYTE = 1;
			public const int WORD = 2;
			public const int DWORD = 4;
			public const int LONGLONG = 8;
		}

		/// <summary>
		/// The codes are neither contiguous nor in declaration order (IR = 17 and OR = 18 follow WS
		/// = 34). Monitor reads built by setMoniDevice always use UM (37).
		/// </summary>
		public struct TDEVICE_CODE
		{
			public const int LR = 0;
			public const int RR = 1;
			public const int YR = 2;
			public const int XR = 3;
			public const int SV = 4;
			public const int EV = 5;
			public const int LD = 6;
			public const int SR = 7;
			public const int SD = 8;
			public const int DT = 9;
			public const int FL = 10;
			public const int TP = 11;
			public const int CP = 12;
			public const int IX = 13;
			public const int PR = 15;
			public const int ER = 16;
			public const int IC = 20;
			public const int WL = 30;
			public const int WR = 31;
			public const int WY = 32;
			public const int WX = 33;
			public const int WS = 34;
			public const int IR = 17;
			public const int OR = 18;
			public const int WI = 35;
			public const int WO = 36;
			public const int UM = 37;
			public const int DN = 40;
			public const int LN = 41;
			public const int UN = 42;
			public const int CS = 43;
			public const int CE = 44;
		}

		public struct TECFILES
		{
			public string ecEniFileName;
			public string ecNamFileName;
			public string ecNadFileName;
			public string ecPimFileName;
		}

		public struct TEXID_COMMAND_CODE
		{
			public const short NO_REQUEST = 0;
			public const short READ_REQUEST = 128;
		}

		/// <summary>
		/// READING (0x5555) and REQUEST_INIT (0x1111) are distinct from the small codes SUCCESS,
		/// TIMEOUT and NO_STATION, so an in-progress state cannot be mistaken for a final result.
		/// </summary>
		public struct TEXID_RESULT_CODE
		{
			public const ushort SUCCESS = 0;
			public const ushort READING = 0x5555;
			public const ushort TIMEOUT = 1;
			public const ushort NO_STATION = 2;
			public const ushort REQUEST_INIT = 0x1111;
		}

		public struct TFROM_INITIALIZE_COUNTER
		{
			public const short WITH_RESET = 0;
			public const short WITHOUT_RESET = 1;
		}

		public struct TFROM_REQUEST_LOCATE
		{
			public const short SYSTEM_MEM = 0;
			public const short USER_MEM = 1;
		}

		public struct TFROM_RESPONSE_CODE
		{
			public const short OK_CODE = 0;
		}

		public struct TMEWCOMRET_USEAXISCHECK_VAL
		{
			public const short EXIST_USEAXIS_CODE = 0;
			public const short NO_USEAXIS_CODE = 1;
			public const short NG_CODE = -1;
		}

		/// <summary>
		/// ExecuteToolCommCommand compares the work-area result against these codes. The two
		/// timeouts (-9 and -10) share one message, CANCEL_CODE (3) is passed back to the caller,
		/// and every other nonzero value goes through the response-code lookup.
		/// </summary>
		public struct TMEWCOMRET_VAL
		{
			public const short OK_CODE = 0;
			public const short NODATA_CODE = 2;
			public const short CANCEL_CODE = 3;
			public const short NG_CODE = 1;
			public const short COMMERROR_CODE = -1;
			public const short RETRYERROR_CODE = -4;
			public const short TIMEOUT_CMI_CODE = -9;
			public const short TIMEOUT_UNIT_CODE = -10;
			public const short WORKING = 9;
		}

		/// <summary>
		/// Values are not contiguous: 19 is skipped and DATAID_OTHER is 144. GetProcessingDivision
		/// splits these IDs into compressed and uncompressed groups.
		/// </summary>
		public enum TOOLCOMMDATAID : int
		{
			DATAID_NOTHING = 0,
			DATAID_ENI = 1,
			DATAID_NAM = 2,
			DATAID_NAD = 3,
			DATAID_CAM = 4,
			DATAID_TABLE = 5,
			DATAID_SYSTEMSET = 6,
			DATAID_WAVE = 7,
			DATAID_FROM = 8,
			DATAID_COE = 9,
			DATAID_SLAVE_INFO = 10,
			DATAID_AXIS_GROUP = 11,
			DATAID_SPEED_LIMIT = 12,
			DATAID_TORQUE_LIMIT = 13,
			DATAID_SYNCHRONIZATION_CONTROL = 14,
			DATAID_SYSTEM_OPERATION = 15,
			DATAID_EACH_AXIS_SETTING = 16,
			DATAID_SYNCHRONIZATION_CONTROL_SETTING = 17,
			DATAID_COMMENT_DATA = 18,
			DATAID_INITIALIZE_FROM = 20,
			DATAID_ESM = 21,
			DATAID_ESC = 22,
			DATAID_EEPROM = 23,
			DATAID_PORTSTATUS = 24,
			DATAID_ERRORCOUNTERCLEAR = 25,
			DATAID_MASTERINFORMATION = 26,
			DATAID_PIM = 27,
			DATAID_TRIGGER_CONDITION = 28,
			DATAID_LOGGING_DATA = 29,
			DATAID_OTHER = 144,
		}

		public struct TPLC_MODE
		{
			public const int PROG = 0;
			public const int RUN = 1;
		}

		public struct TPROC_CODE
		{
			public const short NORMAL = 0;
			public const short REQUEST_CMI = 1;
			public const short REQUEST_CMI_CONTINUE = 2;
			public const short REQUEST_CMI_ABORT = 32;
			public const short KANRYO_CMI_CONTINUE = 4;
			public const short KANRYO_MCU_CONTINUE = 5;
			public const short KANRYO_PROC = 16;
			public const short NG_KANRYO_PROC = 17;
			public const short NO_DATE_PROC = 18;
			public const short FROM_WORK_PROC = 24;
			public const short BCC_ERROR = 64;
			public const short FORMAT_ERROR = 65;
			public const short PARAMETER_ERROR = 96;
			public const short DATA_ERROR = 97;
			public const short ENTRY_ERROR = 98;
			public const short MODE_ERROR = 99;
			public const short OUTSIDE_ERROR = 100;
		}

		public struct TRETRY_FLG
		{
			public const int RETRY_OFF = 0;
			public const int RETRY_ONN = 1;
		}

		/// <summary>
		/// RecGoMonitorData results are checked against OK_CODE (0); any other value, including its
		/// negative error codes, counts as failure.
		/// </summary>
		public struct TRET_COM
		{
			public const short OK_CODE = 0;
			public const short NG_CODE = 1;
			public const short ERR_CODE = 9;
		}

		/// <summary>
		/// NG_CODE (-1) and INVALID_VALUE_CODE (-2) are negative, so they never collide with the
		/// two status values 0 and 1.
		/// </summary>
		public struct TRET_COM_PROCESSING_CHECK
		{
			public const short NOT_PROCESSING_CODE = 0;
			public const short PROCESSING_CODE = 1;
			public const short NG_CODE = -1;
			public const short INVALID_VALUE_CODE = -2;
		}

		#endregion

		# region コンストラクタ ************************************************
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MewtocolManager( )
		{

		}

		#endregion



		#region 公開メソッド
	/// <summary>
	/// MEWCOM通信実行指令
	/// </summary>
    /// <param name="p_intRes">実行結果</param>
    /// <param name="p_tgtDataID">ツール通信指示対象データID</param>
    /// <param name="p_AddInfo">付加情報</param>
    /// <param name="p_errorMessage">エラーメッセージ(空文字の場合は正常終了)</param>
    /// <returns></returns>
    public static void ExecuteToolCommCommand(out int p_intRes, short p_tgtDataID, TAdditionalInfo p_AddInfo, out string p_errorMessage)
    {
        // Both out parameters are assigned first so that every return path leaves them defined.
        // Starting p_intRes at -1 makes each early return report failure.
        p_errorMessage = string.Empty;
        p_intRes = -1;
        int funcRet = 0;
        // Filled by the work-area command and read only in the default failure branch, where it
        // selects the message text.
        short p_pntRes;

        try
        {
            // CMI Version情報ライト
            funcRet = MewCommSetCmiVersionToMemoryMap();
            // A failed version write stops before the command runs and leaves the message empty
            // with p_intRes at -1. Callers must therefore test p_intRes, not the message, to
            // detect this failure.
            if (funcRet != 0)
            {
                p_errorMessage = string.Empty;
                HasErrorToolOperationComm = true;
                p_intRes = -1;
                return;
            }

            // ツール操作タイムアウト、CMI Version情報ライト
            funcRet = MewCommSetToolOperationTimeoutAndCmiVersionToMemoryMap();
            // The second write has to succeed as well; it fails the same way as the first, with
            // HasErrorToolOperationComm set.
            if (funcRet != 0)
            {
                p_errorMessage = string.Empty;
                HasErrorToolOperationComm = true;
                p_intRes = -1;
                return;
            }

            // The timeout is reloaded from the current document setting just before each command,
            // so it is never left over from an earlier setting.
            m_nTimeout = (uint)App.Doc.McCommon.TooloperationMonitorTime;
            funcRet = MewCommWorkAreaCommExecuteCommand(p_tgtDataID, p_AddInfo, out p_pntRes);

            // Any nonzero result fails the call. If MewStatusRead returns true, the result code is
            // turned into a message. Otherwise the message stays empty and checkOnlineWithSetResut
            // runs instead.
            if (funcRet != 0)
            {
                p_intRes = -1;
                if (MewStatusRead()) 
                {
                    switch (funcRet)
                    {
                        // Both timeout codes, -10 and -9, map to the same message; p_intRes stays
                        // -1.
                        case TMEWCOMRET_VAL.TIMEOUT_UNIT_CODE:
                        case TMEWCOMRET_VAL.TIMEOUT_CMI_CODE:
                            p_errorMessage = Properties.Resources.DM4004_04_00110;
                            break;
                        // Only a cancel returns a value other than -1 (CANCEL_CODE, 3), which lets
                        // callers tell a user cancel apart from an error.
                        case TMEWCOMRET_VAL.CANCEL_CODE:
                            p_errorMessage = Properties.Resources.DM4004_04_00030;
                            p_intRes = TMEWCOMRET_VAL.CANCEL_CODE;
                            break;
                        // For every other code, the response code from the unit is converted to
                        // text. If that lookup yields null or an empty string, a generic resource
                        // message is used instead.
                        default:
                            string strErrorMessage;
                            MewCommGetMessageByResponseCode(p_pntRes, out strErrorMessage);
                            if (!string.IsNullOrEmpty(strErrorMessage))
                            {
                                p_errorMessage = strErrorMessage;
                            }
                            else
                            {
                                p_errorMessage = Properties.Resources.DM0000_04_00050;
                            }
                            break;
                    }
                }
                else
                {
                    p_errorMessage = string.Empty;
                    checkOnlineWithSetResut();
                }

                return;
            }
        }
        catch (Exception ex)
        {
            TRACE(ex);
            // An exception gives COMMERROR_CODE, which is also -1, so callers cannot tell it apart
            // from an ordinary failure. The message stays empty.
            p_intRes = TMEWCOMRET_VAL.COMMERROR_CODE;
            return;
        }
        // Reached only when both writes and the command all returned 0.
        p_intRes = TMEWCOMRET_VAL.OK_CODE;
        return;
    }


		/// <summary>
		/// メモリ情報取得指令実行
		/// </summary>
		/// <param name="p_Address1">読込アドレス1</param>
		/// <param name="p_ReadCnt1">読込数1</param>
		/// <param name="p_Address2">読込アドレス2</param>
		/// <param name="p_ReadCnt2">読込数2</param>
		/// <param name="p_Read1">読込結果1</param>
		/// <param name="p_Read2">読込結果2</param>
		/// <param name="isOneArea">1区画のみ読み込む場合はtrue</param>
		/// <returns></returns>
		public static int MewCommMemReadByMNGO(
			uint p_Address1,  uint p_ReadCnt1 ,
			uint p_Address2,  uint p_ReadCnt2 ,
			out ushort[] p_Read1, out ushort[] p_Read2,
			bool isOneArea)
		{
			// Both arrays stay null unless the read completes, so callers can test for null after
			// any failure.
			p_Read1 = null;
			p_Read2 = null;
			int ret = -1;
			int funcRet = 0;

			try
			{
				// The connection must start first; if MewComStart returns false, no read is
				// attempted and the result is -1.
				if( !MewComStart( false ) ) {
					funcRet = -1;
				}
				else {
					funcRet = 0;
				}
				if( funcRet == 0 ) {
					// funcRet is passed as the out parameter and also receives the return value.
					// The callee sets both to the same value on every path, so the result is the
					// same either way.
					funcRet = MewCommMemReadOnlyByMNGO(
						p_Address1, p_ReadCnt1, 
						p_Address2, p_ReadCnt2, 
						out p_Read1, out p_Read2,
						out funcRet ,isOneArea);
				}
				else {
					ret = funcRet;
				}
				// ret ends up equal to funcRet on both branches, so the else branch above has no
				// separate effect.
				ret = funcRet;
			}
			catch( Exception ex )
			{
				// An exception leaves ret at its initial -1.
				TRACE( ex );
			}
			return ret;
		}

		/// <summary>
		/// モニタ経由にてのリードアクセス処理 
		/// </summary>
		/// <param name="p_Address1">DMエリア２区画分アクセスするので２ヶ存在</param>
		/// <param name="p_ReadCnt1"></param>
		/// <param name="p_Address2"></param>
		/// <param name="p_ReadCnt2"></param>
		/// <param name="p_Read1"></param>
		/// <param name="p_Read2"></param>
		/// <param name="p_funcRet"></param>
		/// <returns></returns>
		public static int MewCommMemReadOnlyByMNGO(
			uint p_Address1, uint p_ReadCnt1,
			uint p_Address2, uint p_ReadCnt2,
			out ushort[] p_Read1, out ushort[] p_Read2,
			out int p_funcRet,
			bool isOneArea)
		{
			// Both outputs start as null, and the -1 defaults cover the early return below.
			p_Read1 = null;
			p_Read2 = null;
			int ret = -1;
			p_funcRet = -1;

			try
			{
				int tmpDataSize = 0;
                int i;
				WrapMewtocolDLL.TMEWCOM7_MONI mewMonitor;
				mewMonitor = new WrapMewtocolDLL.TMEWCOM7_MONI();
				// The entry array is sized for both areas even when isOneArea is true; in that
				// case the trailing p_ReadCnt2 slots stay unused. Example: ReadCnt1 = 3 and
				// ReadCnt2 = 2 give 5 slots.
				mewMonitor.dev2 = new WrapMewtocolDLL.TDEV27[p_ReadCnt1 + p_ReadCnt2];

				// i is one running slot index for both loops, so area-2 entries follow area 1 with
				// no gap. The read-back below must walk the slots in the same order.
				i = 0;
				// Each word of area 1 is requested at p_Address1 + j. Example: p_Address1 = 2544
				// and p_ReadCnt1 = 3 fill slots 0 to 2 with addresses 2544, 2545 and 2546, all on
				// slot App.SLOT_NO.
				for( uint j = 0; j < p_ReadCnt1; j++ )
				{
					// 実アドレスに補正して要求 - ワードタイプ
					setMoniDevice(App.SLOT_NO, i++, (int)((p_Address1) + j), TDATA_TANI.WORD, ref mewMonitor, ref tmpDataSize);
				}

				// With isOneArea, p_Address2 is never requested and p_Read2 stays null; p_ReadCnt2
				// still affects only the array size.
				if (!isOneArea)
				{
					for (uint j = 0; j < p_ReadCnt2; j++)
					{
						// 指定データ数分読込 
						setMoniDevice(App.SLOT_NO, i++, (int)(p_Address2 + j), TDATA_TANI.WORD, ref mewMonitor, ref tmpDataSize);
					}
				}

				// setMoniDevice incremented tmpDataSize once per entry, so i_size equals the
				// number of words requested. The serializer writes exactly that many entries.
				mewMonitor.i_size = tmpDataSize;
				
				// MEWCOM通信実行
				if( RecGoMonitorData( ref mewMonitor ) != TRET_COM.OK_CODE )
				{
                    // A failed exchange returns -1 before either output array is allocated, so
                    // both stay null.
                    ret = -1;
                    return ret;
				}

				// Restarting at slot 0 reads the values back in exactly the order they were
				// requested.
				i = 0;
				p_Read1 = new ushort[p_ReadCnt1];

				// The array length equals p_ReadCnt1, so slot j holds the word at p_Address1 + j.
				for( int j = 0; j < p_Read1.Count(); j++ )
				{
					// ll_dat is a long, and the cast keeps only its low 16 bits; for example,
					// 0x10005 becomes 5.
					p_Read1[j] = (ushort)getMoniData( i++, ref mewMonitor );
				}

				// Area 2 is read from slot p_ReadCnt1 onward, continuing from where i stopped.
				if (!isOneArea)
				{
					p_Read2 = new ushort[p_ReadCnt2];

					for (int j = 0; j < p_Read2.Count(); j++)
					{
						p_Read2[j] = (ushort)getMoniData(i++, ref mewMonitor);
					}
				}
				ret = TMEWCOMRET_VAL.OK_CODE;
			}
			catch( Exception )
			{
				// Any exception gives -1, but p_Read1 may already hold an array at that point.
				ret = -1;
			}
            p_funcRet = ret;
            return ret;
        }

		/// <summary>
		/// 通信ログ出力
		/// </summary>
		/// <param name="p_WriteString">出力文字列</param>
		public static void WriteLogComm(string p_WriteString)
		{
		}

		/// <summary>
		/// 例外トレース出力
		/// </summary>
		/// <param name="ex">例外</param>
		public static void TRACE(Exception ex)
		{
		}

        /// <summary>
        /// モニタ情報で読込を実行します
        /// </summary>
        /// <param name="p_monitorData"></param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]    // 例外を補足する
        public static int RecGoMonitorData(ref WrapMewtocolDLL.TMEWCOM7_MONI p_monitorData)
        {
            // The result is 0 on success. Otherwise it is the DLL's own nonzero code or one of the
            // negative codes set below.
            int iRet = 0;

            try
            {
                byte[] srcData = { 0 };
                byte[] dstData;

                // MonitorDataの初期化
                WrapMewtocolDLL.TMEWCOM7_MONI monitorData = new WrapMewtocolDLL.TMEWCOM7_MONI();
                // An empty monitor block (i_size 0) becomes the request buffer, so it serializes
                // to the size header alone.
                monitorData.i_size = 0;

                // The caller's block is converted only if the empty request buffer was built;
                // otherwise the call returns -8998.
                if (convTMEWCOM7_MONI2ByteArray(monitorData, out srcData))
                {
                    convTMEWCOM7_MONI2ByteArray(p_monitorData, out dstData);
                    // Each array is passed by reference to its first element, which hands the
                    // native call the start of the buffer together with the shared send settings
                    // in pCommMewSendData. The reply is written back into dstData in place.
                    iRet = WrapMewtocolDLL.MewMonitorRead7(ref pCommMewSendData, 0, ref srcData[0], ref dstData[0]);
                    // Only a 0 result from the DLL is parsed back into p_monitorData; any other
                    // code is returned unchanged and the block is left as it was.
                    if (iRet == 0)
                    {
                        if (!convByteArray2TMEWCOM7_MONI(dstData, ref p_monitorData))
                        {
                            // -8999 means the reply was read but could not be parsed back, for
                            // example because it reports more entries than p_monitorData has
                            // slots.
                            iRet = -8999;
                        }
                    }
                 }
                else
                {
                    iRet = -8998;
                }
            }
            catch (AccessViolationException ex)
            {
                // The attribute on this method lets an access violation from native code reach
                // this handler instead of ending the process. It is reported and returned as
                // -9998, separate from the -9999 used for other exceptions.
                CommonFunc.ProcException(ex, false);
                iRet = -9998;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
                iRet = -9999;
            }
            return iRet;
        }


        #region MonitorData用
        /// <summary>
        /// Fills slot p_idx with a word-type request for unit memory: device UM, the given address,
        /// data cleared to 0, bank set to the slot number. It counts each call in p_dataSize, so
        /// callers must fill slots 0 to n-1 once each for i_size to match.
        /// </summary>
        public static void setMoniDevice(uint p_slotNo, int p_idx, int p_address, int p_dataUnit, 
			ref WrapMewtocolDLL.TMEWCOM7_MONI p_tgtData, ref int p_dataSize )
		{
			p_tgtData.dev2[p_idx].i_code = TDEVICE_CODE.UM;
			p_tgtData.dev2[p_idx].i_num = p_address;
			p_tgtData.dev2[p_idx].ll_dat = 0;
			p_tgtData.dev2[p_idx].bt_DeviceType = (byte)DEVICE_TYPE.UNIT;
			p_tgtData.dev2[p_idx].i_bank = p_slotNo;
			p_tgtData.dev2[p_idx].bt_DataUnit = (byte)p_dataUnit;
			p_dataSize++;
		}

		/// <summary>
		/// Returns the raw 64-bit value that the DLL wrote into the slot; callers narrow it to the
		/// width they requested.
		/// </summary>
		public static long getMoniData( int p_idx, ref WrapMewtocolDLL.TMEWCOM7_MONI p_tgtData  )
		{
			return p_tgtData.dev2[p_idx].ll_dat;
		}

        /// <summary>
        /// TMEWCOM7_MONI構造体のByte配列へコンバートする処理。
        /// </summary>
        /// <param name="srcData">TMEWCOM7_MONI構造体のデータ</param>
        /// <param name="dstData">コンバートした値が格納されるデータ</param>
        /// <returns></returns>
        public static bool convTMEWCOM7_MONI2ByteArray(WrapMewtocolDLL.TMEWCOM7_MONI srcData, out byte[] dstData)
        {
            // Produces a little-endian byte image: i_size first, then for each entry i_code,
            // i_num, ll_dat, bt_DeviceType, i_bank and bt_DataUnit, in that order.
            // convByteArray2TMEWCOM7_MONI reads the same layout, so the two must change together.
            bool funcRet = false;
            dstData = null;

            using (MemoryStream ms = new MemoryStream())
            {
                try
                {
                    byte[] tmpDstData = ProjectFileDataClass.NumGetByte(srcData.i_size, ProjectFileDataClass.Endian.Little);
                    ms.Write(tmpDstData, 0, tmpDstData.Length);

                    // Only the first i_size entries are written. If i_size is larger than dev2, or
                    // dev2 is null, the exception is caught and the result is false with dstData
                    // null.
                    for (int i = 1; i <= srcData.i_size; i++)
                    {
                        tmpDstData = ProjectFileDataClass.NumGetByte(srcData.dev2[i - 1].i_code, ProjectFileDataClass.Endian.Little);
                        ms.Write(tmpDstData, 0, tmpDstData.Length);
                        tmpDstData = ProjectFileDataClass.NumGetByte(srcData.dev2[i - 1].i_num, ProjectFileDataClass.Endian.Little);
                        ms.Write(tmpDstData, 0, tmpDstData.Length);
                        tmpDstData = ProjectFileDataClass.NumGetByte(srcData.dev2[i - 1].ll_dat, ProjectFileDataClass.Endian.Little);
                        ms.Write(tmpDstData, 0, tmpDstData.Length);
                        tmpDstData = ProjectFileDataClass.NumGetByte(srcData.dev2[i - 1].bt_DeviceType, ProjectFileDataClass.Endian.Little);
                        ms.Write(tmpDstData, 0, tmpDstData.Length);
                        tmpDstData = ProjectFileDataClass.NumGetByte(srcData.dev2[i - 1].i_bank, ProjectFileDataClass.Endian.Little);
                        ms.Write(tmpDstData, 0, tmpDstData.Length);
                        tmpDstData = ProjectFileDataClass.NumGetByte(srcData.dev2[i - 1].bt_DataUnit, ProjectFileDataClass.Endian.Little);
                        ms.Write(tmpDstData, 0, tmpDstData.Length);
                    }
                    dstData = ms.ToArray();
                    funcRet = true;
                }
                catch
                {
                    funcRet = false;
                }
                // Returning inside the using block still disposes the stream after the array has
                // been copied out.
                return funcRet;
            }
        }

        /// <summary>
        /// Byte配列のTMEWCOM7_MONI構造体へコンバートする処理
        /// </summary>
        /// <param name="srcData">Byte配列のデータ</param>
        /// <param name="dstData">コンバートした値が格納されるデータ</param>
        /// <returns></returns>
        public static bool convByteArray2TMEWCOM7_MONI(byte[] srcData, ref WrapMewtocolDLL.TMEWCOM7_MONI dstData)
        {
           // Parses the layout written by convTMEWCOM7_MONI2ByteArray back into an existing block.
           // It fills the entries in place and does not allocate new ones.
           bool funcRet = false;
            try
            {
                int idx = 0;

                // i_size
                ProjectFileDataClass.EndianConvToNum(srcData, ref dstData.i_size, ProjectFileDataClass.Endian.Little,idx);
                // The offset advances by the marshalled size of each field's type. For example, a
                // 4-byte i_size puts the first entry at offset 4.
                idx += Marshal.SizeOf(dstData.i_size);

                // dev2 is never resized, so a reply that claims more entries than the caller
                // allocated is rejected before any entry is touched. i_size has already been
                // overwritten by then.
                if(dstData.dev2 == null || dstData.dev2.Count() < dstData.i_size)
                {
                    return false;
                }
                
                // Fields are read in the same order the serializer writes them. If the byte array
                // is too short, the exception is caught and the result is false.
                for(int i = 0; i < dstData.i_size ; i++)
                {
                    // i_code
                    ProjectFileDataClass.EndianConvToNum(srcData, ref dstData.dev2[i].i_code, ProjectFileDataClass.Endian.Little, idx);
                    idx += Marshal.SizeOf(dstData.dev2[i].i_code);

                    // i_num
                    ProjectFileDataClass.EndianConvToNum(srcData, ref dstData.dev2[i].i_num, ProjectFileDataClass.Endian.Little, idx);
                    idx += Marshal.SizeOf(dstData.dev2[i].i_num);

                    // ll_dat
                    ProjectFileDataClass.EndianConvToNum(srcData, ref dstData.dev2[i].ll_dat, ProjectFileDataClass.Endian.Little, idx);
                    idx += Marshal.SizeOf(dstData.dev2[i].ll_dat);

                    // bt_DeviceType
                    ProjectFileDataClass.EndianConvToNum(srcData, ref dstData.dev2[i].bt_DeviceType, ProjectFileDataClass.Endian.Little, idx);
                    idx += Marshal.SizeOf(dstData.dev2[i].bt_DeviceType);

                    // i_bank
                    ProjectFileDataClass.EndianConvToNum(srcData, ref dstData.dev2[i].i_bank, ProjectFileDataClass.Endian.Little, idx);
                    idx += Marshal.SizeOf(dstData.dev2[i].i_bank);

                    // bt_DataUnit
                    ProjectFileDataClass.EndianConvToNum(srcData, ref dstData.dev2[i].bt_DataUnit, ProjectFileDataClass.Endian.Little, idx);
                    idx += Marshal.SizeOf(dstData.dev2[i].bt_DataUnit);
                }
                funcRet = true;
            }
            catch
            {
                funcRet = false;
            }
            return funcRet;
        }
	#endregion

		/// <summary>
		/// ユニットのファームバージョンを取得します。
		/// </summary>
		/// <param name="p_firmwareVersion">[out]ユニットのファームバージョン</param>
		/// <param name="p_firmwareVersionForCmi">[out]ユニットのファームバージョンに対応したCMIの内部バージョン</param>
		/// <returns></returns>
		public static bool getFirmwareVersion(
			out UInt16 p_firmwareVersion, out UInt16 p_firmwareVersionForCmi)
		{
			// Both outputs are 0 until a read succeeds, so a false result always comes with zero
			// versions.
			p_firmwareVersion = 0;
			p_firmwareVersionForCmi = 0;
			bool funcRet = false;

			UInt16 firmVersionRaw = 0;

			try
			{
				short[] outRead;

				// ユニット情報
				int readRet = MewCommMemReadItemOnly(READ_ITEM.FIRMWARE_VER, out outRead);
				// A failed item read returns false before any output is set.
				if (readRet != TRET_COM.OK_CODE)
				{
					funcRet = false;
					return funcRet;
				}
				// Only the first word of the item read is used as the raw firmware version.
				firmVersionRaw = (ushort)outRead[0];
				p_firmwareVersion = firmVersionRaw;

				// CMIの内部バージョン
				var q1 = CommonConst.UNIT_FIRM_VERSION_DICTIONARY.Where(
					x => x.Key.Item1 <= firmVersionRaw && x.Key.Item2 >= firmVersionRaw);
				// Dictionary keys are inclusive (low, high) tuples, and a raw version matches when
				// low <= version <= high. If ranges overlap, the first match in the dictionary's
				// enumeration order wins.
				if (q1.Count() > 0)
				{
					p_firmwareVersionForCmi = q1.FirstOrDefault().Value;
				}
				else
				{
					//	登録しているバージョン情報が存在しないとき
					//	参照しているもっとも新しいバージョンを採用する
					p_firmwareVersionForCmi = 0x0102;
				}
				// The result is true even when the fallback version was used, so callers cannot
				// tell a matched range from the default.
				funcRet = true;
			}
			catch (Exception)
			{
				funcRet = false;
			}

			return funcRet;
		}

        #endregion //公開メソッド



        #region 非公開メソッド


        /// <summary>
        /// 変数初期化
        /// </summary>
        /// <param name="pCommMewSendData"></param>
        private static void InitialTMEWDLL_SEND(ref WrapMewtocolDLL.TMEWDLL_SEND pCommMewSendData)
		{
			try
			{
				// A new 80-character buffer is created on every call. Characters after the name
				// stay '\0', which terminates the name whenever it is shorter than the buffer.
				pCommMewSendData.chrIn_TaskName = new Char[80];

				for (int i = 0; i < m_strAppName.ToCharArray().Length; i++)
				{
					pCommMewSendData.chrIn_TaskName[i] = m_strAppName[i];
				}

				// The language code must be refreshed before it is copied, so the send settings
				// follow the current App.Reg_Language.
				SetMewtocolLanguage();

				pCommMewSendData.numIn_Language = m_nMewLanguage;
				pCommMewSendData.btMewType = 1;	// ツール
			}
			catch (Exception ex)
			{
				TRACE(ex);
			}
		}

		/// <summary>
		/// ツール表示のMewtocol言語設定処理
		/// </summary>
		private static void SetMewtocolLanguage()
		{
			try
			{
				// Both the older language names and culture names are accepted. An unknown or null
				// value falls through to the default and gives English (0).
				switch (App.Reg_Language)
				{
					case "Japanese":
						m_nMewLanguage = 1;	// 日本語
						break;
					case "English":
						m_nMewLanguage = 0;	// 英語
						break;
					case "Chinese_s":
						m_nMewLanguage = 2;	// 中国語
						break;
					case "ja-JP":
						m_nMewLanguage = 1;	// 日本語
						break;
					case "en-US":
						m_nMewLanguage = 0;	// 英語
						break;
					case "zh-CN":
						m_nMewLanguage = 2;	// 中国語
						break;
					default:
						m_nMewLanguage = 0;	// 英語
						break;
				}
			}
			catch (Exception ex)
			{
				CommonFunc.ProcException(ex, true);
			}
		}

		/// <summary>
		/// ステータスバーの表示メソッド
		/// </summary>
		/// <param name="sUnit"></param>
		/// <param name="pCommMewSendData"></param>
		/// <returns></returns>
		private static bool MewSetStatus(int sUnit, WrapMewtocolDLL.TMEWDLL_SEND pCommMewSendData)
		{
			bool funcRet = false;
			string sTrasmission = string.Empty;

			try
			{
				// Only connection type 5 is shown as Ethernet; every other type gets a serial
				// description.
				if (pCommMewSendData.meoIn_Mewopen.s_mewtype == 5)	// Ethernet接続
				{
					sTrasmission = "Ethernet";
				}
				else
				{
					sTrasmission += string.Format("COM{0}", pCommMewSendData.meoIn_Mewopen.s_bnocom);

					// Rate code n gives 1200 × 2^n for codes 0 to 5, then 57600, 115200 and 230400
					// for codes 6 to 8. Any other code adds no rate. Example: COM 3, code 4, 8
					// data bits, parity 2, 1 stop bit gives "COM3,19200,8,E,1".
					int paddRate = 1200;
					switch (pCommMewSendData.meoIn_Mewopen.s_paddrrate)
					{
						case 0:
							sTrasmission += string.Format(",{0}", paddRate);
							break;
						case 1:
							sTrasmission += string.Format(",{0}", paddRate * 2);
							break;
						case 2:
							sTrasmission += string.Format(",{0}", paddRate * 4);
							break;
						case 3:
							sTrasmission += string.Format(",{0}", paddRate * 8);
							break;
						case 4:
							sTrasmission += string.Format(",{0}", paddRate * 16);
							break;
						case 5:
							sTrasmission += string.Format(",{0}", paddRate * 32);
							break;
						case 6:
							sTrasmission += string.Format(",{0}", paddRate * 48);
							break;
						case 7:
							sTrasmission += string.Format(",{0}", paddRate * 96);
							break;
						case 8:
							sTrasmission += string.Format(",{0}", paddRate * 192);
							break;
					}

					sTrasmission += string.Format(",{0}", pCommMewSendData.meoIn_Mewopen.s_data);

					// Parity codes other than 0, 1 and 2 add nothing, so the data-bit and stop-bit
					// fields then sit next to each other.
					switch (pCommMewSendData.meoIn_Mewopen.s_intparity)
					{
						case 0:
							sTrasmission += ",N";
							break;
						case 1:
							sTrasmission += ",O";
							break;
						case 2:
							sTrasmission += ",E";
							break;
					}

					sTrasmission += string.Format(",{0}", pCommMewSendData.meoIn_Mewopen.s_stop);
				}
				App.Doc.StatusBarInfo.ModelInformation = sTrasmission;

				// Opening status also reloads the shared timeout from the document setting.
				m_nTimeout = (uint)App.Doc.McCommon.TooloperationMonitorTime;

				funcRet = true;
			}
			catch (Exception ex)
			{
				TRACE(ex);
			}
			return funcRet;
		}

		/// <summary>
		/// 歴代機種の軸(絶対軸)の軸番号から内部扱いの軸番号を算出
		/// </summary>
		/// <param name="p_numTargetAxis">対象とする機種の軸番号</param>
		/// <param name="p_innerAxisNo">算出した内部軸番号</param>
		/// <param name="p_isVirtualAxis">p_numTargetAxisに指定した、対象とする機種の軸が仮想軸ならtrue</param>
		/// <returns>　0:正常, -1:エラー</returns>
		private static int getInnerAxisNo(int p_numTargetAxis, ref int p_innerAxisNo, ref bool p_isVirtualAxis)
		{
			//　初期化
			int funcRet = -1;

			// Axes 1 to 64 map to inner numbers 0 to 63, and 101 to 132 map to 64 to 95. For
			// example, 1 → 0, 101 → 64 and 132 → 95. Values 0, 65 to 100 and anything above 132
			// return -1 and leave both references unchanged.
			if (p_numTargetAxis > 0 &&
				p_numTargetAxis <= 64)
			{
				//　通常扱いの軸
				p_innerAxisNo = p_numTargetAxis - 1;
				p_isVirtualAxis = false;
				funcRet = 0;
			}
			else if (p_numTargetAxis > 100 &&
						p_numTargetAxis <= 132)
			{
				//　仮想軸扱いの軸
				p_innerAxisNo = p_numTargetAxis - 100 
					+ 64 - 1;
				p_isVirtualAxis = true;
				funcRet = 0;
			}
			else
			{
				funcRet = -1;
			}

			return funcRet;
		}
		/// <summary>
		/// 計算した内部軸番号から、指定項目のアドレスを算出
		/// </summary>
		/// <param name="p_nItemCd">軸項目</param>
		/// <param name="p_innerAxisNo">内部軸番号</param>
		/// <param name="p_nAddress">該当項目に対するアドレス</param>
		/// <param name="p_enableVirtualAxis">
		///		指定したp_nItemCdが仮想軸に対応係る場合はtrue
		///		対応していない場合はfalse
		/// </param>
		/// <param name="p_isDword">ダブルワード扱いならtrue そうでないならfalse</param>
		/// <param name="p_isSigned">
		///		扱い：
		///		符号あり⇒符号有データ(01C3-01C2 : -2147483648～2147483646)
		///		符号なし⇒絶対値データ(01C1-01C0 : 0～2147483646)
		/// </param>
		/// <returns></returns>
		private static int getItemMemInfo(
				WRITE_ITEM p_nItemCd, int p_innerAxisNo, ref int p_nAddress,
				ref bool p_enableVirtualAxis, ref bool p_isDword, ref bool p_isSigned )
		{
			// Every address is base + field offset + stride × inner axis number. The 128-word
			// stride matches the 12288-word axis block at 12864 in the download tables: 96
			// strides, covering inner numbers 0 to 95.
			int funcRet = -1;

			const int UNIT_AXIS_ORIGINCOORDINATE_DOUBLE_BASE = 12864;
			const int UNIT_AXIS_ORIGINCOORDINATE_DOUBLE_OFFSET = 128;

			// Present values are packed two words per axis, so this stride is 2 instead of 128.
			const int UNIT_AXIS_PRESENTVALUE_DOUBLE_BASE = 1424; 
			const int UNIT_AXIS_PRESENTVALUE_DOUBLE_OFFSET = 2;

			const int UNIT_AXIS_JOGTARGETSPEED_DOUBLE_BASE = 12864;
			const int UNIT_AXIS_JOGTARGETSPEED_DOUBLE_OFFSET = 128;

			const int UNIT_AXIS_REPEATCOUNT_BASE = 2544;
			const int UNIT_AXIS_REPEATCOUNT_OFFSET = 1;

			const int UNIT_AXIS_STARTTABLENO_BASE = 2448;
			const int UNIT_AXIS_STARTTABLENO_OFFSET = 1;

			const int UNIT_AXIS_SPEEDMAGNIFICATION_BASE = 896;
			const int UNIT_AXIS_SPEEDMAGNIFICATION_OFFSET = 1;

			const int UNIT_AXIS_INCHINGMOVEMENTAMOUNT_DOUBLE_BASE = 12864;
			const int UNIT_AXIS_INCHINGMOVEMENTAMOUNT_DOUBLE_OFFSET = 128;

            // Each supported item sets all four references and returns 0. An unsupported item
            // returns -1 and leaves them untouched, so callers must check the result before using
            // the address.
            switch (p_nItemCd)
			{
				///<summary> ORIGIN_COORDINATE </summary>
				case WRITE_ITEM.ORIGIN_COORDINATE:
					// Example: axis 3 (inner 2) gives 12864 + 78 + 128 × 2 = 13198, and virtual
					// axis 101 (inner 64) gives 12864 + 78 + 8192 = 21134.
					p_nAddress = UNIT_AXIS_ORIGINCOORDINATE_DOUBLE_BASE + 78 +	//  原点位置座標(倍長)	- 12864 : [78]
						(UNIT_AXIS_ORIGINCOORDINATE_DOUBLE_OFFSET * p_innerAxisNo);
					p_enableVirtualAxis = true;
					p_isDword = true;
					p_isSigned = true;
					funcRet = 0;
					break;



				///<summary> PRESENT_VALUE </summary>
				case WRITE_ITEM.PRESENT_VALUE:
					// Example: inner axis 2 gives 1424 + 16 + 2 × 2 = 1444.
					p_nAddress = UNIT_AXIS_PRESENTVALUE_DOUBLE_BASE + 16 +	//  現在位置格納領域(倍長)	- 1424 : [16]
						(UNIT_AXIS_PRESENTVALUE_DOUBLE_OFFSET * p_innerAxisNo);
					p_enableVirtualAxis = true;
					p_isDword = true;
					p_isSigned = true;
					funcRet = 0;
					break;



				///<summary> JOG_TARGETSPEED </summary>
				case WRITE_ITEM.JOG_TARGETSPEED:
					p_nAddress = UNIT_AXIS_JOGTARGETSPEED_DOUBLE_BASE + 44 + //ｼﾞｮｸﾞ時目標速度指定(倍長)  - 12864	：[44]
						(UNIT_AXIS_JOGTARGETSPEED_DOUBLE_OFFSET * p_innerAxisNo);
					p_enableVirtualAxis = true;
					p_isDword = true;
					p_isSigned = false;
					funcRet = 0;
					break;



				///<summary> REPEAT_COUNT </summary>
				case WRITE_ITEM.REPEAT_COUNT:
					// One word per axis starting at 2544; for example, inner axis 5 gives 2549.
					p_nAddress = UNIT_AXIS_REPEATCOUNT_BASE +				//  繰り返し回数	- 2544	：[0]
						(UNIT_AXIS_REPEATCOUNT_OFFSET * p_innerAxisNo);
					p_enableVirtualAxis = true;
					p_isDword = false;
					p_isSigned = false;
					funcRet = 0;
					break;



				///<summary> START_TABLENO </summary>
				case WRITE_ITEM.START_TABLENO:
					p_nAddress = UNIT_AXIS_STARTTABLENO_BASE + 				//  開始テーブル番号指定	- 2448	：[0]
						(UNIT_AXIS_STARTTABLENO_OFFSET * p_innerAxisNo);
					p_enableVirtualAxis = true;
					p_isDword = false;
					p_isSigned = false;
					funcRet = 0;
					break;



				///<summary> SPEEDMAGNIFICATION </summary>
				case WRITE_ITEM.SPEEDMAGNIFICATION:
					p_nAddress = UNIT_AXIS_SPEEDMAGNIFICATION_BASE  +	//  速度倍率指定	- 896	：[0]
						(UNIT_AXIS_SPEEDMAGNIFICATION_OFFSET * p_innerAxisNo);
					p_enableVirtualAxis = true;
					p_isDword = false;
					p_isSigned = false;
					funcRet = 0;
					break;



				///<summary> INCHING_MOVEMENT_AMOUNT </summary>
				case WRITE_ITEM.INCHING_MOVEMENT_AMOUNT:
					p_nAddress = UNIT_AXIS_INCHINGMOVEMENTAMOUNT_DOUBLE_BASE + 46 + //インチング移動量(倍長)	- 12864：[46]
						(UNIT_AXIS_INCHINGMOVEMENTAMOUNT_DOUBLE_OFFSET * p_innerAxisNo);
					p_enableVirtualAxis = true;
					p_isDword = true;
					p_isSigned = false;
					funcRet = 0;
					break;



				///<summary> その他は未対応ケースとして扱う </summary>
				default:
					funcRet = -1;
					break;
			}

			return funcRet;
		}



		/// <summary>
		/// フレーム情報を設定
		/// </summary>
		/// <returns></returns>
		private static void FrameSetting()
		{
			try
			{
				// The counter runs up to 65535 and then wraps to 1, not 0, so 0 never appears
				// after the first increment. The sequence runs 65534, 65535, 1.
				if ((m_nFrameCnt + 1) > 65535)
				{
					m_nFrameCnt = 1;
				}
				else
				{
					m_nFrameCnt++;
				}
			}
			catch (Exception ex)
			{
				CommonFunc.ProcException(ex, true);
			}
		}
		#endregion

		#region ツール通信関連メソッド
		/// <summary>圧縮判定処理</summary>
		/// <param name="p_nDataID">対象データID</param>
		/// <param name="p_nDivision">ダウンロード：1、アップロード：0</param>
		/// <param name="p_nProcessingDivision">出力結果</param>
		private static void GetProcessingDivision(short p_nDataID, short p_nDivision, out short p_nProcessingDivision)
		{
			// The output starts at 0, which is what unclassified IDs return. Classified IDs get
			// 0x80 as a base; 0x40 is added for compressed data, and the lowest bit is 1 for
			// download. So a compressed download gives 0xC1 and an uncompressed upload gives 0x80.
			p_nProcessingDivision = 0;
			try
			{
				// The grouping is by individual ID: DATAID_NAD is uncompressed even though ENI,
				// NAM and PIM are compressed.
				switch (p_nDataID)
				{
					case (short)TOOLCOMMDATAID.DATAID_ENI:
					case (short)TOOLCOMMDATAID.DATAID_NAM:
					case (short)TOOLCOMMDATAID.DATAID_CAM:
					case (short)TOOLCOMMDATAID.DATAID_TABLE:
					case (short)TOOLCOMMDATAID.DATAID_COE:
					case (short)TOOLCOMMDATAID.DATAID_SLAVE_INFO:
					case (short)TOOLCOMMDATAID.DATAID_EACH_AXIS_SETTING:
					case (short)TOOLCOMMDATAID.DATAID_SYNCHRONIZATION_CONTROL_SETTING:
					case (short)TOOLCOMMDATAID.DATAID_COMMENT_DATA:
					case (short)TOOLCOMMDATAID.DATAID_PIM:
						m_isCompressed = true;
						// Only a value of exactly 1 counts as download; any other division value
						// is treated as upload.
						if (p_nDivision == 1)	// ダウンロード
						{
							p_nProcessingDivision = 0xC1;
						}
						else
						{
							p_nProcessingDivision = 0xC0;
						}
						break;

					case (short)TOOLCOMMDATAID.DATAID_NAD:
					case (short)TOOLCOMMDATAID.DATAID_SYSTEMSET:
					case (short)TOOLCOMMDATAID.DATAID_WAVE:
					case (short)TOOLCOMMDATAID.DATAID_FROM:
					case (short)TOOLCOMMDATAID.DATAID_AXIS_GROUP:
					case (short)TOOLCOMMDATAID.DATAID_SPEED_LIMIT:
					case (short)TOOLCOMMDATAID.DATAID_TORQUE_LIMIT:
					case (short)TOOLCOMMDATAID.DATAID_SYNCHRONIZATION_CONTROL:
					case (short)TOOLCOMMDATAID.DATAID_SYSTEM_OPERATION:
					case (short)TOOLCOMMDATAID.DATAID_ESM:
					case (short)TOOLCOMMDATAID.DATAID_ESC:
					case (short)TOOLCOMMDATAID.DATAID_EEPROM:
					case (short)TOOLCOMMDATAID.DATAID_PORTSTATUS:
					case (short)TOOLCOMMDATAID.DATAID_MASTERINFORMATION:
					case (short)TOOLCOMMDATAID.DATAID_TRIGGER_CONDITION:
					case (short)TOOLCOMMDATAID.DATAID_LOGGING_DATA:
					case (short)TOOLCOMMDATAID.DATAID_OTHER:
						m_isCompressed = false;
						if (p_nDivision == 1)	// ダウンロード
						{
							p_nProcessingDivision = 0x81;
						}
						else
						{
							p_nProcessingDivision = 0x80;
						}
						break;

					// These IDs, and any ID not listed, produce 0 and leave m_isCompressed at its
					// previous value.
					case (short)TOOLCOMMDATAID.DATAID_INITIALIZE_FROM:
					case (short)TOOLCOMMDATAID.DATAID_ERRORCOUNTERCLEAR:
					default:
						break;
				}
			}
			catch (Exception ex)
			{
				CommonFunc.ProcException(ex, true);
			}
		}
		#endregion //ツール通信関連メソッド

		/// <summary>
        /// 軸設定情報が含まれているかどうかチェック
		/// </summary>
        private static bool ExistUseAxisFromUnitData(short[] p_numAxisSetting)
        {
            // Returns true at the first nonzero setting; for example, {0, 0, 3} returns true at
            // index 2. An empty array returns false, and a null array throws.
            for (int loop = 0; loop < p_numAxisSetting.Length; loop++)
            {
                if (p_numAxisSetting[loop] != 0)	// 未割付以外
                {
                    return true;
                }
            }
            return false;
        }

	}
}

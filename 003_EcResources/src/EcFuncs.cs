/*
 * Converts numbers, strings and hex text to and from byte arrays with explicit endianness and
 * 16-bit word ordering, and uses those helpers to build the binary files written to
 * TEMP_DIRECTORY_DOWNLOAD_PATH and to decode the files read from TEMP_DIRECTORY_UPLOAD_PATH for
 * NAD, CoE, ESM, ESC register, EEPROM, port status, master information and PIM data. Register,
 * EEPROM and PIM definitions come from embedded XML resources parsed into three static
 * dictionaries; each is loaded on first use while it is empty and is then shared by every caller.
 * The temp path fields and CMI_VERSION are plain static state that must be assigned before the
 * folder, log and file-name methods run. Most file methods report failure by returning false
 * instead of throwing, and ProcException shows a message box only when asked to.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using System.Collections.Generic;

namespace EcResources
{
    /// <summary>
    /// 関数、定数、メモリ領域のクラス
    /// </summary>
    public static class EcFuncs
    {
        // SDK固有情報
        // 開始アドレス
        /// <summary>
        /// Pdo Tx開始アドレス
        /// </summary>
        public const uint UM_ADDRESS_PDO_TX_START = 0x07d458;
        /// <summary>
        /// Pdo Rx開始アドレス
        /// </summary>
        public const uint UM_ADDRESS_PDO_RX_START = 0x07c8c0;

        // struct共通状態
        // サイズ定数
        /// <summary>
        /// bool型のバイトサイズ
        /// </summary>
        private const ushort SIZEOF_BOOL    = 1;

        // struct Tool通信情報状態
        // サイズ定数
        private const short TOOLCOMM_MASTERINFOR_FILE_SIZE = 12;        // マスタ情報ファイルのサイズ
        /// <summary>
        /// Both tool-communication sizes are compared for exact equality. A master information file
        /// must be 12 bytes: two 16-bit counts at offsets 0 and 2, then four flag bytes at 4, 6, 8
        /// and 10. An ESM file must be 2 bytes. Any other length makes the matching reader return
        /// false.
        /// </summary>
        private const short TOOLCOMM_ESM_FILE_SIZE = 2;                 // ESM状態取得ファイルのサイズ

        // 定数
        /// <summary>
        /// アプリケーション名
        /// </summary>
        private const string APPLICATION_TITLE = "Control Motion Integrator";
        /// <summary>
        /// ログファイルパス
        /// </summary>
        private const string CMI_LOG_FOLDER = "Log";
        /// <summary>
        /// ログファイル名(例外)
        /// </summary>
        private const string CMI_LOG_FILENAME_EXCEPTION = "Exception.log";
        /// <summary>
        /// エラーログファイル名
        /// </summary>
        private const string CMI_LOG_FILENAME_ERRORLOG = "EcDiagModeError.log";

        /// <summary>
        /// Tool間通信エリアの種類
        /// </summary>
        public static readonly string[] TOOL_COMM_FILETYPE = new string[]{
            string.Empty, "001","002","003","004","005","006","007","008","009","00A","00B","00C","00D","00E","00F",
            "010","011","012","013","014","015","016","017","018","019","01A","01B","090"};

        /// <summary>
        /// バージョン情報
        /// </summary>
        private static AssemblyFileVersionAttribute cmiVersion;

        /// <summary>
        /// バージョン情報
        /// </summary>
        public static AssemblyFileVersionAttribute CMI_VERSION
        {
            // MewCommMakeFileName passes this value to GetVersionNo, which reads its Version
            // string, so it must be assigned before file names are built. With null, the exception
            // is caught there, a message box is shown, and NG_CODE comes back with an empty name.
            get { return cmiVersion; }
            set { cmiVersion = value; }
        }

        /// <summary>
        /// ファイルバージョン
        /// </summary>
        private const string FILEVERSION = "_{0}";

        // 一時ファイル出力場所
        /// <summary>
        /// 一時ファイルのディレクトリパス
        /// </summary>
        public static string TEMP_DIRECTORY_PATH = string.Empty;

        /// <summary>
        /// 一時ファイル(アップロード)のディレクトリパス
        /// </summary>
        public static string TEMP_DIRECTORY_UPLOAD_PATH = string.Empty;

        /// <summary>
        /// 一時ファイル(ダウンロード)のディレクトリパス
        /// </summary>
        public static string TEMP_DIRECTORY_DOWNLOAD_PATH = string.Empty;

        /// <summary>
        /// データID
        /// </summary>
        public enum TOOLCOMMDATAID
        {
            /// <summary>
            /// Each value up to 0x1B equals its index into TOOL_COMM_FILETYPE, whose entry spells
            /// the same number as three hex digits. DATAID_PIM = 0x1B = 27 selects "01B", and
            /// DATAID_INITIALIZE_FROM = 0x14 = 20 selects "014".
            /// </summary>
            DATAID_NOTHING                  = 0x00,     // 無し
            DATAID_ENI                      = 0x01,     // ENIファイル
            DATAID_NAM                      = 0x02,     // NAM情報
            DATAID_NAD                      = 0x03,     // NAD情報
            DATAID_CAM                      = 0x04,     // CAMファイル
            DATAID_TABLE                    = 0x05,     // 変換テーブル情報
            DATAID_SYSTEMSET                = 0x06,     // デフォルトギア比設定情報
            DATAID_WAVE                     = 0x07,     // 波形表示設定情報
            DATAID_FROM                     = 0x08,     // フラッシュ情報
            DATAID_COE                      = 0x09,     // 通信オブジェクト情報
            DATAID_SLAVE_INFO               = 0x0A,     // スレーブ情報
            DATAID_AXIS_GROUP               = 0x0B,     // 軸グループ設定情報
            DATAID_SPEED_LIMIT              = 0x0C,     // 速度上限値情報
            DATAID_TORQUE_LIMIT             = 0x0D,     // トルク上限値情報
            DATAID_SYNCHRONIZATION_CONTROL  = 0x0E,     // 同期制御情報
            DATAID_SYSTEM_OPERATION         = 0x0F,     // システム稼働情報
            DATAID_EACH_AXIS_SETTING        = 0x10,     // 各軸設定情報
            DATAID_SYNCHRONIZATION_CONTROL_SETTING  = 0x11, // 同期制御設定情報
            DATAID_COMMENT_DATA             = 0x12,     // データ編集用コメント
            DATAID_INITIALIZE_FROM          = 0x14,     // フラッシュ情報初期化
            DATAID_ESM			            = 0x15,     // ESM
            DATAID_ESC			            = 0x16,     // ESC
            DATAID_EEPROM			        = 0x17,		// EEPROM
            DATAID_PORTSTATUS               = 0x18,     // ポートステータス
            DATAID_ERRORCOUNTERCLEAR        = 0x19,     // エラーカウンタクリア
            DATAID_MASTERINFORMATION        = 0x1A,     // マスタ情報
            DATAID_PIM                      = 0x1B,     // ProcessImageMapping設定ファイル
            /// <summary>
            /// DATAID_OTHER is 0x90 = 144, past the 29-entry TOOL_COMM_FILETYPE table, so
            /// MewCommMakeFileName builds its name from the "XXX" prefix; the "090" entry sits at
            /// index 28.
            /// </summary>
            DATAID_OTHER                    = 0x90,     // その他
        }

        /// <summary>
        /// Tool通信ファイルの種別文字列
        /// </summary>
        public struct TTOOLCOMM_FILETYPE
        {
            /// <summary>
            /// These strings equal the TOOL_COMM_FILETYPE entries for the same data IDs.
            /// FILETYPE_FROM_SIZE "013" has no TOOLCOMMDATAID member. FILETYPE_EXCEPTION "XXX" is
            /// the prefix MewCommMakeFileName uses for IDs outside the table.
            /// </summary>
            public const string FILETYPE_ENI = "001";
            public const string FILETYPE_NAM = "002";
            public const string FILETYPE_NAD = "003";
            public const string FILETYPE_CAM = "004";
            public const string FILETYPE_TABLE = "005";
            public const string FILETYPE_SYSTEMSET = "006";
            public const string FILETYPE_WAVE = "007";
            public const string FILETYPE_FROM = "008";
            public const string FILETYPE_COE = "009";
            public const string FILETYPE_SLAVE_INFO = "00A";
            public const string FILETYPE_AXIS_GROUP = "00B";
            public const string FILETYPE_SPEED_LIMIT = "00C";
            public const string FILETYPE_TORQUE_LIMIT = "00D";
            public const string FILETYPE_SYNCHRONIZATION_CONTROL = "00E";
            public const string FILETYPE_SYSTEM_OPERATION = "00F";
            public const string FILETYPE_EACH_AXIS_SETTING = "010";
            public const string FILETYPE_SYNCHRONIZATION_CONTROL_SETTING = "011";
            public const string FILETYPE_COMMENT_DATA = "012";
            public const string FILETYPE_FROM_SIZE = "013";
            public const string FILETYPE_FROM_INIT = "014";
            public const string FILETYPE_ESM = "015";
            public const string FILETYPE_ESC = "016";
            public const string FILETYPE_EEPROM = "017";
            public const string FILETYPE_PORTSTATUS = "018";
            public const string FILETYPE_ERRORCOUNTERCLEAR = "019";
            public const string FILETYPE_MASTERINFORMATION = "01A";
            public const string FILETYPE_PIM = "01B";
            public const string FILETYPE_OTHER = "090";
            public const string FILETYPE_EXCEPTION = "XXX";
        }

        /// <summary>
        /// 返却値
        /// </summary>
        public struct TRET_VAL
        {
            /// <summary>
            /// MewCommMakeFileName starts at NG_CODE and switches to OK_CODE only after the name
            /// has been formatted without an exception.
            /// </summary>
            public const short OK_CODE = 0;
            public const short NG_CODE = -1;
            public const short ERR_CODE = -2;
            public const short CANCEL_CODE = 3;
        }

        // 軸の分類
        /// <summary>
        /// 軸の分類
        /// </summary>
        public enum AxisClassification
        {
            /// <summary>
            /// makeToolCommNadDataDownloadFile adds this value into the low bits of each entry's
            /// attribute word, below the multi-node flag at bit 8.
            /// </summary>
            ServoAxis       = 0,    // サーボ軸
            EncordorAxis    = 1,    // エンコーダ軸
            Other           = 2,    // その他
        }

		// EtherCAT 機器識別方法
		/// <summary>
		/// EtherCAT 機器識別方法
		/// </summary>
		public enum NodeAddressDistinctionMethod 
		{
			/// <summary>
			/// Written unchanged as the fourth 16-bit word of each NAD entry.
			/// </summary>
			ESC_Register    = 0,    // ESCレジスタ
			ExID            = 1,    // ExIDスイッチ
		}

        // ESMの通信状態
        /// <summary>
        /// ESMの通信状態
        /// </summary>
        public enum EcEtherCatState
        {
            /// <summary>
            /// makeToolCommCoeDataDownloadFileFromObjectDictionaryList casts its int state to this
            /// enum. checkCoeCanWrite grants writes only for EPreop, ESafeop and EOp, so EUnknown,
            /// EInit, EBootstrap and out-of-range numbers select no objects.
            /// </summary>
            EUnknown       = 0,     // 不明
            EInit          = 1,     // INIT
            EPreop         = 2,     // PRE-OP
            ESafeop        = 3,     // SAFE-OP
            EOp            = 4,     // OP
            EBootstrap     = 5,     // BOOTSTRAP
        }

        // NAD情報格納構造体
        /// <summary>
        /// NAD情報格納構造体
        /// </summary>
        public struct TNAD_DATA
        {
            // ステーションアドレス
            public ushort stationAddress;

            // 各軸番号
            public ushort axisNo;

            // 各軸のビットフィールド
            public ushort axisAttributes;

            // 各軸の属性
            public AxisClassification axisClassification;

            // マルチノードの有無
            public bool isMultiNode;

            // マルチノード数
            public byte multiNodeCount;

            // 識別方法
            public NodeAddressDistinctionMethod nodeAddressDistinctionMethod;
        }

        // TOOL通信情報状態

        /// <summary>
        /// マスタ情報格納構造体
        /// </summary>
        public struct TMasterInformationData
        {
            // 検出スレーブ数
            public ushort nNumberOfFoundSlaves;

            // SYNCHRONIZE TO トポロジー
            public ushort nNumberOfDCSlaves;

            // DCのSYNCがOK
            public bool bDcInSync;

            // ケーブル配線状態
            public bool bToporogyOk;

            // ケーブル接続状態
            public bool bLinkConnected;

            // スレーブがOP移行可能状態
            public bool bSlavesInMasterState;
        }

        // ESM情報

		/// <summary>
		/// endian状態規定
		/// </summary>
		public enum Endian
		{
			/// <summary>
			/// EndianConv compares the requested order with BitConverter.IsLittleEndian and
			/// reverses the bytes only when the two differ.
			/// </summary>
			Little,
			Big,
		}

		/// <summary>
		/// EtherCAT状態選択
		/// </summary>
		public enum EsmOperation
		{
			/// <summary>
			/// Each state is a single bit. makeToolCommEsmDataDownloadFile writes the chosen value
			/// as a little-endian 16-bit word, so OP (0x08) becomes the bytes 0x08 0x00.
			/// </summary>
			UNKNOWN		= 0x00,
			INIT		= 0x01,
			PREOP		= 0x02,
			SAFEOF		= 0x04,
			OP			= 0x08,
		}

        /// <summary>
        /// ファイルのバイト数
        /// </summary>
        public struct TBITSIZE
        {
            /// <summary>
            /// Bit counts per unit, held as static readonly fields, so every use reads them at run
            /// time. BYTE = 8 is the divisor behind all bit-to-byte arithmetic in this class: bit
            /// 13 lies in byte 13 / 8 = 1 at position 13 % 8 = 5.
            /// </summary>
            public static readonly ushort BYTE  = 8;    // 1バイト
            public static readonly ushort WORD  = 16;    // 2バイト
            public static readonly ushort DWORD = 32;    // 4バイト
            public static readonly ushort QWORD = 64;    // 8バイト
        }

        /// <summary>
        /// 追加転送機能で設定もしくは取得する内容のタイプ
        /// </summary>
        public struct TEC_DATATYPE_STRING
        {
            /// <summary>
            /// Type names compared by exact string switches against register, EEPROM and PDO type
            /// strings.
            /// </summary>
            public const string BOOL = "BOOL";
            public const string USINT = "USINT";
            public const string UINT = "UINT";
            public const string WORD = "WORD";
            public const string UINT24 = "UINT24";
            public const string UDINT = "UDINT";
            public const string UINT48 = "UINT48";
            public const string ULINT = "ULINT";
            public const string SINT = "SINT";
            public const string BYTE = "BYTE";
            public const string INT = "INT";
            public const string DINT = "DINT";
            public const string LINT = "LINT";
            /// <summary>
            /// The leading space lets getEscTypeString build names such as "12 BITs". Callers trim
            /// this constant to "BITs" before testing typeString.Contains, which is how bit-field
            /// registers are told apart from the named integer types.
            /// </summary>
            public const string BITS = " BITs";
        }

        /// <summary>
        /// EtherCATスレーブエラーカウンタ格納構造体
        /// </summary>
        public struct TPortStatusData
        {
            // RXエラーカウンタ
            public byte[] rxErrorCounter;

            // Port0:RXエラーカウンタ
            public byte rxErrorCounter_Port0;

            // Port1:RXエラーカウンタ
            public byte rxErrorCounter_Port1;

            // Port2:RXエラーカウンタ
            public byte rxErrorCounter_Port2;

            // Port3:RXエラーカウンタ
            public byte rxErrorCounter_Port3;

            // Port0:無効なフレームカウンタ
            public byte invalidFrameCounter_Port0;

            // Port1:無効なフレームカウンタ
            public byte invalidFrameCounter_Port1;

            // Port2:無効なフレームカウンタ
            public byte invalidFrameCounter_Port2;

            // Port3:無効なフレームカウンタ
            public byte invalidFrameCounter_Port3;

            // 転送RXカウンタ
            public byte[] fwdRxCounter;

            // Port0:転送RXカウンタ
            public byte fwdRxCounter_Port0;

            // Port1:転送RXカウンタ
            public byte fwdRxCounter_Port1;

            // Port2:転送RXカウンタ
            public byte fwdRxCounter_Port2;

            // Port3:転送RXカウンタ
            public byte fwdRxCounter_Port3;

            // 処理部エラーカウンタ
            public ushort procUnitErrorCounter;

            // 実装部エラーカウンタ
            public ushort pdiErrorCounter;

            // リンク消失カウンタ
            public byte[] lostLinkCounter;

            // Port0:リンク消失カウンタ
            public byte lostLinkCounter_Port0;

            // Port1:リンク消失カウンタ
            public byte lostLinkCounter_Port1;

            // Port2:リンク消失カウンタ
            public byte lostLinkCounter_Port2;

            // Port3:リンク消失カウンタ
            public byte lostLinkCounter_Port3;
        }

        /// <summary>
        /// ポートステータスファイルの情報
        /// </summary>
        private struct TPORTSTATUS_DATAINFO
        {
            // RXエラーカウンタ のバイトサイズ
            public const ushort BYTESIZE_RXERRORCOUNTER = 8;
            // RXエラーカウンタ のオフセット
            public const ushort OFFSET_RXERRORCOUNTER = 0;
            // 無効なフレームカウンタ(Port0) のオフセット
            public const ushort OFFSET_INVALIDFRAMECOUNTER_PORT0 = 0;
            // RXエラーカウンタ(Port0) のオフセット
            public const ushort OFFSET_RXERRORCOUNTER_PORT0 = 1;
            // 無効なフレームカウンタ(Port1) のオフセット
            public const ushort OFFSET_INVALIDFRAMECOUNTER_PORT1 = 2;
            // RXエラーカウンタ(Port1) のオフセット
            public const ushort OFFSET_RXERRORCOUNTER_PORT1 = 3;
            // 無効なフレームカウンタ(Port2) のオフセット
            public const ushort OFFSET_INVALIDFRAMECOUNTER_PORT2 = 4;
            // RXエラーカウンタ(Port2) のオフセット
            public const ushort OFFSET_RXERRORCOUNTER_PORT2 = 5;
            // 無効なフレームカウンタ(Port3) のオフセット
            public const ushort OFFSET_INVALIDFRAMECOUNTER_PORT3 = 6;
            // RXエラーカウンタ(Port3) のオフセット
            public const ushort OFFSET_RXERRORCOUNTER_PORT3 = 7;

            // 転送RXカウンタ のバイトサイズ
            public const ushort BYTESIZE_FWDRXCOUNTER = 4;
            // 転送RXカウンタ のオフセット
            public const ushort OFFSET_FWDRXCOUNTER = 8;
            // 転送RXカウンタ(Port0) のオフセット
            public const ushort OFFSET_FWDRXCOUNTER_PORT0 = 8;
            // 転送RXカウンタ(Port1) のオフセット
            public const ushort OFFSET_FWDRXCOUNTER_PORT1 = 9;
            // 転送RXカウンタ(Port2) のオフセット
            public const ushort OFFSET_FWDRXCOUNTER_PORT2 = 10;
            // 転送RXカウンタ(Port3) のオフセット
            public const ushort OFFSET_FWDRXCOUNTER_PORT3 = 11;

            // 処理部エラーカウンタ のバイトサイズ
            public const ushort BYTESIZE_PROCUNITERRORCOUNTER = 2;
            // 処理部エラーカウンタ のオフセット
            public const ushort OFFSET_PROCUNITERRORCOUNTER = 12;

            // 実装部エラーカウンタ のバイトサイズ
            public const ushort BYTESIZE_PDIERRORCOUNTER = 2;
            // 実装部エラーカウンタ のオフセット
            public const ushort OFFSET_PDIERRORCOUNTER = 14;

            // Reserved のバイトサイズ
            public const ushort BYTESIZE_RESERVED = 2;

            // リンク消失カウンタ のバイトサイズ
            public const ushort BYTESIZE_LOSTLINKCOUNTER = 4;
            // リンク消失カウンタ のオフセット
            public const ushort OFFSET_LOSTLINKCOUNTER = 16;
            // リンク消失カウンタ(Port0) のオフセット
            public const ushort OFFSET_LOSTLINKCOUNTER_PORT0 = 16;
            // リンク消失カウンタ(Port1) のオフセット
            public const ushort OFFSET_LOSTLINKCOUNTER_PORT1 = 17;
            // リンク消失カウンタ(Port2) のオフセット
            public const ushort OFFSET_LOSTLINKCOUNTER_PORT2 = 18;
            // リンク消失カウンタ(Port3) のオフセット
            public const ushort OFFSET_LOSTLINKCOUNTER_PORT3 = 19;
        }

        /// <summary>
        /// 追加転送機能 データ種別
        /// </summary>
        public enum PIM_DataType
        {
            /// <summary>
            /// These numbers are written as the data-type word of each PIM mapping record and cast
            /// straight back on reading. PimBase XML names them by member name, such as "U16",
            /// which Enum.TryParse turns into a value.
            /// </summary>
            NULL    = 0,
            I8      = 2,
            I16     = 3,
            I32     = 4,
            I64     = 21,
            U8      = 5,
            U16     = 6,
            U32     = 7,
            U64     = 27,
        }

        /// <summary>
        /// 追加転送機能 マッピング種別
        /// </summary>
        public enum PIM_MappingFlag
        {
            /// <summary>
            /// makeToolCommPimDataDownloadFile writes no record for NotExistMappingItem entries.
            /// FixedValue records carry extra value words after the eight header words.
            /// </summary>
            NotExistMappingItem = 0,
            ExistMappingItem    = 1,
            FixedValue          = 2,
        }

        /// <summary>
        /// 追加転送機能 PDO/SDO種別
        /// </summary>
        public enum PIM_PdoSdoFlag
        {
            /// <summary>
            /// Parsed by member name from the PimBase pdoSdo text; anything unparsable becomes
            /// None.
            /// </summary>
            None    = 0,
            TxPDO   = 1,
            RxPDO   = 2,
            SDO     = 3,
        }

        /// <summary>
        /// 追加転送機能 アクセス種別
        /// </summary>
        public enum PIM_ReadWriteFlag
        {
            /// <summary>
            /// convEnumReadWriteFlag maps the exact texts "RO", "WO" and "RW" to these members; any
            /// other text gives None.
            /// </summary>
            None        = 0,
            ReadOnly    = 1,
            WriteOnly   = 2,
            ReadWrite   = 3,
        }

        // 追加転送機能 - PimBaseファイルテーブル構造体
        [Serializable]
        public struct TPIM_MAPPING_DATA
        {
            // name
            public string name;

            // Source側(スレーブ内 絶対値化対象) - Index
            public ushort sourceIndex;
            // Source側(スレーブ内 絶対値化対象) - SubIndex
            public ushort sourceSubIndex;
            // Source側(スレーブ内 絶対値化対象) - 使用ビット
            public ushort sourceUseBitPosition;

            // MappingFlag
            public PIM_MappingFlag mappingFlag;

            // Destination側(制御側 PDOマッピング対象) - Index
            public ushort destinationIndex;
            // Destination側(制御側 PDOマッピング対象) - SubIndex
            public ushort destinationSubIndex;
            // Destination側(制御側 PDOマッピング対象) - 使用ビット
            public ushort destinationUseBitPosition;

            // 全バイト数
            public ushort byteLength;
            // データタイプ
            public PIM_DataType dataType;
            // 固定値 データ
            public decimal fixedValue;

            // アクセス可能設定
            public PIM_ReadWriteFlag readWriteFlag;

            // PDC or SDO 制御設定
            public PIM_PdoSdoFlag pdoSdoFlag;

            /// <summary>
            /// Taken from the last field of the PimBase entry, whose isEnableWhenEncorder text is
            /// parsed with Convert.ToBoolean.
            /// </summary>
            public bool isEnableWhenEncorder;
        }

        // 追加転送機能 - PimDataファイルテーブル構造体
        [Serializable]
        public struct TPIM_DATA
        {
            // 軸番
            public ushort axisNo;

            // 軸分類
            public uint vendorId;
            /// <summary>
            /// vendorId and productCode decide, through isLorvolinA5B_A6B, whether
            /// makeToolCommPimDataDownloadFile leaves this axis out of the file.
            /// </summary>
            public uint productCode;
            public uint revisionNo;

            // マッピングデータ
            public List<TPIM_MAPPING_DATA> mappingDatas;
        }

        // EEPROM情報

        /// <summary>
        /// EEPROM情報格納構造体
        /// </summary>
        public struct TEEPROMData
        {
            // データのインデックス
            public ushort index;

            // データの名称
            public string name;

            // バイト数
            public ushort byteLength;

            // バイト型
            public string typeString;

            // バイト型
            public object value;

            // 値のバイト配列
            public byte[] valueBytes;

            // 値の文字列
            public string valueString;

            // アクセス種別文字列
            public string accessString;
        }

        /// <summary>
        /// EEPROM情報ファイルの情報
        /// </summary>
        private struct TEEPROM_DATAINFO {
            // データの合計バイトサイズのオフセット
            public const ushort OFFSET_DATATOTALSIZE    = 0;
            // データの合計バイトサイズのバイトサイズ
            public const ushort BYTESIZE_DATATOTALSIZE  = 2;
            // データ配置のアドレスのオフセット
            public const ushort OFFSET_ADDRESS          = 2;
            // データ配置のアドレスのバイトサイズ
            public const ushort BYTESIZE_ADDRESS        = 2;
            // データのオフセット
            public const ushort OFFSET_DATA             = 10; 
        }

        // ESC情報

        /// <summary>
        /// ESCテーブル詳細構造体
        /// </summary>
        public struct TEscTableData
        {
            // 表示用
            public string bitsString;

            // ビットの開始位置
            public ushort startBit;

            // ビットの終了位置
            public ushort endBit;

            // 名称
            public string description;

            // ビット数
            public ushort bitLength;

            // ビットタイプ
            public string typeString;

            // Enum定義
            public string enumString;

            //Endm定義
            public List<TEscEnumValues> enumValues;

            // 生データ
            public object value;

            // 値のバイト配列
            public byte[] valueBytes;

            // 値の文字列
            public string valueString;
        }

        /// <summary>
        /// EscレジスタのEnum値
        /// </summary>
        public struct TEscEnumValues
        {
            /// <summary>
            /// name and value come from one "value=name" pair of a register table's enum text.
            /// initializeEscRegisterDictionary splits that text on ';' and '=' and trims each part.
            /// </summary>
            public string name;

            public string value;
        }

        /// <summary>
        /// Escレジスタ情報格納構造体
        /// </summary>
        public struct TEscRegisterData
        {
            // インデックス
            public ushort index;

            // 名称
            public string name;

            // サイズ(byte)
            public ushort byteLength;

            // ビットサイズ
            public ushort bitLength;

            // ビットタイプ
            public string typeString;

            // 生データ
            public object value;

            // 値のバイト配列
            public byte[] valueBytes;

            // 値の文字列
            public string valueString;

            // サブテーブル
            public List<TEscTableData> subTables;

            /// <summary>
            /// Copies every subtable's bits from its own valueBytes back into this register's
            /// valueBytes, starting at the subtable's startBit, so edits made on bit fields reach
            /// the register bytes before they are written. subTables and valueBytes must both be
            /// non-null, and valueBytes must cover each field; any exception makes the method
            /// return false. Because valueBytes is an array, the change is visible through every
            /// copy of this struct that shares it.
            /// </summary>
            public bool rebuildRegisterValue()
            {
                try
                {
                    foreach (TEscTableData subTable in subTables)
                    {
                        // First and last register byte touched by the field. startBit 6 with
                        // bitLength 4 gives start 6 / 8 = 0 and end (6 + 4 - 1) / 8 = 1.
                        ushort start = (ushort)(subTable.startBit / TBITSIZE.BYTE);
                        ushort end = (ushort)((subTable.startBit + subTable.bitLength - 1) / TBITSIZE.BYTE);

                        // bitCounter walks the field's own bits from bit 0, and bitRestInt counts
                        // how many remain. divideStart is the number of low bits in the first byte
                        // that belong to other fields; with startBit 6 the first six positions are
                        // skipped.
                        ushort bitCounter = 0;
                        int bitRestInt = subTable.bitLength;
                        int divideStart = subTable.startBit % TBITSIZE.BYTE;

                        for (ushort i = start; i <= end; i++)
                        {
                            for (ushort j = 0; j < TBITSIZE.BYTE; j++)
                            {
                                // A bit is written only after the leading positions have been
                                // skipped and while field bits remain, so bits outside the field
                                // keep their current values.
                                if (divideStart <= 0 && bitRestInt > 0)
                                {
                                    // Reads field bit bitCounter from subTable.valueBytes (byte
                                    // bitCounter / 8, least significant bit first) and sets or
                                    // clears position j of register byte i to match.
                                    if (checkBitFlag(subTable.valueBytes, bitCounter))
                                    {
                                        valueBytes[i] |= (byte)(Math.Pow(2, j));
                                    }
                                    else
                                    {
                                        valueBytes[i] &= (byte)~(byte)(Math.Pow(2, j));
                                    }
                                    bitCounter++;
                                    bitRestInt--;
                                }
                                // Decremented on every position, so after the skipped bits it
                                // stays at or below zero for the rest of the loop.
                                divideStart--;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// ESCファイルの情報
        /// </summary>
        private struct TESC_DATAINFO
        {
            // データの合計バイトサイズのオフセット
            public const ushort OFFSET_DATATOTALSIZE = 0;
            // データの合計バイトサイズのバイトサイズ
            public const ushort BYTESIZE_DATATOTALSIZE = 2;
            // データ配置のアドレスのオフセット
            public const ushort OFFSET_ADDRESS = 2;
            // データ配置のアドレスのバイトサイズ
            public const ushort BYTESIZE_ADDRESS = 2;
            // データのオフセット
            public const ushort OFFSET_DATA = 10;
        }

        //CoEシグネチャ関連

        /// <summary>
        /// Tx-Rx区分
        /// </summary>
        public enum CommDirection
        {
            Tx,
            Rx
        }

        /// <summary>
        /// PDOサイズ、オフセット格納構造体
        /// </summary>
        public struct TPDODATA_VALUE
        {
            // ステーションアドレス
            public ushort stationAddress;

            // 表示項目名
            public string name;

            // データ種別 
            public string dataType;

            // オフセット
            public ushort offset;

            // 有効ビット数 
            public ushort useBitSize;

            // 値    
            public object value;

            // 値(文字列)
            public string valueAsString;

            // 値(バイト配列)
            public byte[] valueBytes;

            // direction
            public CommDirection direction;
        }

		// ESCレジスタ情報・EEPROM情報
		private static Dictionary<ushort, Tuple<string, ushort, string, List<TEscTableData>>> escRegisterMap = new Dictionary<ushort, Tuple<string, ushort, string, List<TEscTableData>>>();
		/// <summary>
		/// Register and EEPROM definitions parsed from embedded XML. escRegisterMap is keyed by a
		/// register's start address and holds its name, size in bits, type string and bit-field
		/// tables. eepromMap is keyed by word offset and holds the name, size in bytes, type string
		/// and access text. Both are filled on first use while empty and then shared.
		/// </summary>
		private static Dictionary<ushort, Tuple<string, ushort, string, string>> eepromMap = new Dictionary<ushort, Tuple<string, ushort, string, string>>();
        // Diagnosisヒストリー情報格納構造体
        public struct TDIAGNOSIS_HISTORY
        {
            /// <summary>
            /// Filled by convDiagnosisHistory from object 0x10F3. The four show flags and
            /// currentMode are derived from bits 0 to 4 of flags, and diagMessages holds one
            /// decoded entry for each present sub-index from 6 up to numberOfEntries.
            /// </summary>
            public bool showInfoMessage;
            public bool showWarningMessage;
            public bool showErrorMessage;
            public bool showEmergencyMessage;
            public bool currentMode;
            public List<TDIAGNOSIS_HISTORY_DIGAMESSAGE> diagMessages;
            public ushort numberOfEntries;
            public ushort maximumMessages;
            public ushort flags;
        }
        // Diagnosisヒストリー情報格納構造体
        public struct TDIAGNOSIS_HISTORY_DIGAMESSAGE
        {
            /// <summary>
            /// severity keeps only the low three bits of the first 16-bit word of a message, which
            /// is also the low half of diagCode.
            /// </summary>
            public ushort severity;
            public UInt32 diagCode;
            public ushort flags;
            public ushort textId;
            public ulong timeStamp;
        }

        // 追加転送機能 PimBase情報
        private static Dictionary<Tuple<ushort, ushort, ushort>, Tuple<string, ushort, string, string, string, bool>> pimBaseMap =
            new Dictionary<Tuple<ushort, ushort, ushort>, Tuple<string, ushort, string, string, string, bool>>();

        /// <summary>
        /// bool型のデータをバイト配列に変換
        /// </summary>
        /// <param name="p_bolTgtValue">変換するbool型の値</param>
        /// <param name="p_endian">エンディアン状態を指定</param>
        /// <returns>変換したバイト配列</returns>
        public static byte[] BoolGetByte(bool p_bolTgtValue, Endian p_endian)
        {
            // The endian argument is ignored because the result is one byte: 0x01 for true, 0x00
            // for false.
            byte[] out_byte = new byte[SIZEOF_BOOL];

            if (p_bolTgtValue == true)
            {
                out_byte[0] = 0x01;
            }
            else
            {
                out_byte[0] = 0x00;
            }

            return out_byte;
        }

        /// <summary>
        /// エンディアンを変換して返却する
        /// </summary>
        /// <param name="p_tgtByteArray">変換するバイト配列</param>
        /// <param name="p_endian">変換対象とするエンディアン</param>
        /// <returns>変換後のバイト配列</returns>
        public static byte[] EndianConv(byte[] p_tgtByteArray, Endian p_endian) 
        {
            // == binds tighter than ^, so this reads IsLittleEndian ^ (p_endian == Little). On a
            // little-endian host a Little request keeps the bytes and a Big request reverses them.
            // The reversed case returns a new array; the other returns the caller's array itself.
            if (BitConverter.IsLittleEndian ^ p_endian == Endian.Little)
            {
				return p_tgtByteArray.Reverse().ToArray();
            }
            else
            {
                return p_tgtByteArray;
            }
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        /// <param name="p_numTgtValue">変換する数値</param>
        /// <param name="p_endian">エンディアン状態を指定</param>
        /// <returns>変換したバイト配列</returns>
        public static byte[] NumGetByte(object p_numTgtValue, Endian p_endian)
        {
            byte[] in_byte = null;

            // Dispatches a boxed scalar to the typed overload by its TypeCode, and bool goes to
            // BoolGetByte. Types not listed, such as Single, Decimal or String, return null, and a
            // null argument throws on GetType.
            if (!p_numTgtValue.GetType().IsArray)
            {
                switch (Type.GetTypeCode(p_numTgtValue.GetType()))
                {
                    case TypeCode.Boolean:
                        in_byte = BoolGetByte((bool)p_numTgtValue, p_endian);
                        break;
                    case TypeCode.SByte:
                        in_byte = NumGetByte((sbyte)p_numTgtValue, p_endian);
                        break;
                    case TypeCode.Byte:
                        in_byte = NumGetByte((byte)p_numTgtValue, p_endian);
                        break;
                    case TypeCode.Int16:
                        in_byte = NumGetByte((Int16)p_numTgtValue, p_endian);
                        break;
                    case TypeCode.Int32:
                        in_byte = NumGetByte((Int32)p_numTgtValue, p_endian);
                        break;
                    case TypeCode.Int64:
                        in_byte = NumGetByte((Int64)p_numTgtValue, p_endian);
                        break;
                    case TypeCode.UInt16:
                        in_byte = NumGetByte((UInt16)p_numTgtValue, p_endian);
                        break;
                    case TypeCode.UInt32:
                        in_byte = NumGetByte((UInt32)p_numTgtValue, p_endian);
                        break;
                    case TypeCode.UInt64:
                        in_byte = NumGetByte((UInt64)p_numTgtValue, p_endian);
                        break;
                    case TypeCode.Double:
                        in_byte = NumGetByte((double)p_numTgtValue, p_endian);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // For arrays only byte[] is accepted, and it is returned as the same instance
                // without reordering; any other element type returns null.
                switch (Type.GetTypeCode(p_numTgtValue.GetType().GetElementType()))
                {
                    case TypeCode.Byte:
                        in_byte = (byte[])p_numTgtValue;
                        break;
                    default:
                        break;
                }
            }

            return in_byte;
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        /// <param name="p_numTgtValue">変換する数値</param>
        /// <param name="p_endian">エンディアン状態を指定</param>
        /// <returns>変換したバイト配列</returns>
        public static byte[] NumGetByte(ushort p_numTgtValue, Endian p_endian)
        {
            // BitConverter emits host byte order and EndianConv reorders it: 0x1234 requested
            // Little yields {0x34, 0x12}, and requested Big yields {0x12, 0x34}.
            byte[] tmp_byte = BitConverter.GetBytes(p_numTgtValue);

            return EndianConv(tmp_byte, p_endian);
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        /// <param name="p_numTgtValue">変換する数値</param>
        /// <param name="p_endian">エンディアン状態を指定</param>
        /// <returns>変換したバイト配列</returns>
        public static byte[] NumGetByte(uint p_numTgtValue, Endian p_endian)
        {
            // Four bytes: 0x00010002 requested Little gives {0x02, 0x00, 0x01, 0x00}, and
            // requested Big gives {0x00, 0x01, 0x00, 0x02}.
            byte[] tmp_byte = BitConverter.GetBytes(p_numTgtValue);

            return EndianConv(tmp_byte, p_endian);
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        /// <param name="p_numTgtValue">変換する数値</param>
        /// <param name="p_endian">エンディアン状態を指定</param>
        /// <returns>変換したバイト配列</returns>
        public static byte[] NumGetByte(ulong p_numTgtValue, Endian p_endian)
        {
            byte[] tmp_byte = BitConverter.GetBytes(p_numTgtValue);

            return EndianConv(tmp_byte, p_endian);
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        /// <param name="p_numTgtValue">変換する数値</param>
        /// <param name="p_endian">エンディアン状態を指定</param>
        /// <returns>変換したバイト配列</returns>
        public static byte[] NumGetByte(Int16 p_numTgtValue, Endian p_endian)
        {
            // Negative values keep their two's-complement bytes: -2 requested Little gives {0xFE,
            // 0xFF}.
            byte[] tmp_byte = BitConverter.GetBytes(p_numTgtValue);

            return EndianConv(tmp_byte, p_endian);
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        /// <param name="p_numTgtValue">変換する数値</param>
        /// <param name="p_endian">エンディアン状態を指定</param>
        /// <returns>変換したバイト配列</returns>
        public static byte[] NumGetByte(Int32 p_numTgtValue, Endian p_endian)
        {
            byte[] tmp_byte = BitConverter.GetBytes(p_numTgtValue);

            return EndianConv(tmp_byte, p_endian);
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        /// <param name="p_numTgtValue">変換する数値</param>
        /// <param name="p_endian">エンディアン状態を指定</param>
        /// <returns>変換したバイト配列</returns>
        public static byte[] NumGetByte(Int64 p_numTgtValue, Endian p_endian)
        {
            byte[] tmp_byte = BitConverter.GetBytes(p_numTgtValue);

            return EndianConv(tmp_byte, p_endian);
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        /// <param name="p_numTgtValue">変換する数値</param>
        /// <param name="p_endian">エンディアン状態を指定</param>
        /// <returns>変換したバイト配列</returns>
        public static byte[] NumGetByte(double p_numTgtValue, Endian p_endian)
        {
            // The eight IEEE 754 bytes are reordered as one unit, exactly like a 64-bit integer.
            byte[] tmp_byte = BitConverter.GetBytes(p_numTgtValue);

            return EndianConv(tmp_byte, p_endian);
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        /// <param name="p_numTgtValue">変換する数値</param>
        /// <param name="p_endian">エンディアン状態を指定</param>
        /// <returns>変換したバイト配列</returns>
        public static byte[] NumGetByte(byte p_numTgtValue, Endian p_endian)
        {
            // A single byte has no order to change, so the endian argument is ignored.
            byte[] tmp_byte = new byte[] { p_numTgtValue };

            return tmp_byte;
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        /// <param name="p_numTgtValue">変換する数値</param>
        /// <param name="p_endian">エンディアン状態を指定</param>
        /// <returns>変換したバイト配列</returns>
        public static byte[] NumGetByte(sbyte p_numTgtValue, Endian p_endian)
        {
            // The cast keeps the two's-complement bit pattern, so -1 becomes 0xFF.
            byte[] tmp_byte = new byte[] { (byte)p_numTgtValue };

            return tmp_byte;
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        /// <param name="p_strTgtValue">変換する数値</param>
        /// <param name="p_numPaddingValue">パディングする値</param>
        /// <param name="p_numDstLength">パディング後の文字列バイト長</param>
        /// <returns>変換したバイト配列</returns>
        public static byte[] StringGetByteUnicode(string p_strTgtValue, uint p_numDstLength = 0x00, byte p_numPaddingValue = 0)
        {

			// Encoding.Unicode is UTF-16 little-endian, two bytes per character. p_numDstLength
			// counts bytes, and 0 leaves the encoded length as it is.
			List<byte> tmp_byte = new List<byte>(Encoding.Unicode.GetBytes(p_strTgtValue));

            if (p_numDstLength != 0)
            {
                if (tmp_byte.Count != p_numDstLength)
                {
                    // Shorter output is padded with p_numPaddingValue and longer output is cut.
                    // "AB" with length 6 becomes 0x41 0x00 0x42 0x00 plus two padding bytes; with
                    // length 2 only 0x41 0x00 remains.
                    if (tmp_byte.Count < p_numDstLength)
                    {
                        List<byte> pad_byte = new List<byte>(); ;
                        // AllocList clears pad_byte and fills it with the missing number of
                        // padding values. The count is positive here because this branch requires
                        // tmp_byte.Count to be below p_numDstLength.
                        EcFuncs.AllocList<byte>(ref pad_byte, (int)p_numDstLength - tmp_byte.Count, p_numPaddingValue);

                        tmp_byte.AddRange(pad_byte);
                    }
                    else
                    {
                        tmp_byte.RemoveRange((int)p_numDstLength, tmp_byte.Count - (int)p_numDstLength);
                    }
                }
            }
            
            return tmp_byte.ToArray();

        }

        /// <summary>
        /// 16進文字列のバイト配列(アラインメント可)に変換して返却する
        /// </summary>
        /// <param name="p_tgtHexString">変換する数値</param>
        /// <param name="p_delimiterString">スペースなどの区切り文字を指定</param>
        /// <param name="p_prefixString">0xなどの文字を指定</param>
        /// <param name="p_suffixString">末尾に追加したい文字列を指定</param>
        /// <returns>変換したHEX文字列</returns>
        public static byte[] HexStringGetByte(string p_tgtHexString, string p_delimiterString, string p_prefixString, string p_suffixString)
        {
            bool error = false;
            // Trims the text and removes every occurrence of the delimiter, prefix and suffix
            // anywhere in it, not only at the edges. An odd digit count gets a trailing "0", so
            // "ABC" becomes {0xAB, 0xC0}.
            string lst_strHex = p_tgtHexString.Trim();
			if (!string.IsNullOrEmpty(p_delimiterString))
			{
				lst_strHex = lst_strHex.Replace(p_delimiterString, string.Empty);
			}
			if (!string.IsNullOrEmpty(p_prefixString))
			{
				lst_strHex = lst_strHex.Replace(p_prefixString, string.Empty);
			}
			if (!string.IsNullOrEmpty(p_suffixString))
			{
				lst_strHex = lst_strHex.Replace(p_suffixString, string.Empty);
			}

            if (lst_strHex.Length % 2 > 0)
            {
                lst_strHex = lst_strHex + "0";
            }

            // One output byte per two hex digits: "0x12 0x34" with delimiter " " and prefix "0x"
            // gives {0x12, 0x34}.
            byte[] reval_byte = new byte[lst_strHex.Length / 2];

            try
            {
                for (int i = 0; i < (lst_strHex.Length / 2); i += 1)
                {
                    byte result;
                    // Each pair must parse as hex. A pair such as "G1" stops the loop, and the
                    // method returns null instead of a partial array.
                    if (!byte.TryParse(lst_strHex.Substring(i * 2, 2),NumberStyles.HexNumber, null, out result))
                    {
                        error = true;
                        break;
                    }
                    else 
                    {
                        reval_byte[i] = result;
                    }
                }
		    }
		    catch (Exception)
		    {
                error = true;
            }

            // Any failure, including an exception, returns null, so callers must test the result
            // before using it.
            if (error)
            {
                return null;
            }

            return reval_byte;
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        /// <param name="p_strTgtValue">変換する数値</param>
        /// <param name="p_numDstLength">パディング後の文字列バイト長</param>
        /// <param name="p_numPaddingValue">パディングする値</param>
        /// <returns>変換したバイト配列</returns>
        public static byte[] StringGetByteAscii(string p_strTgtValue, uint p_numDstLength = 0x00, byte p_numPaddingValue = 0)
        {

			// Same padding and truncation as StringGetByteUnicode, but one byte per character;
			// Encoding.ASCII encodes characters outside ASCII as '?'.
			List<byte> tmp_byte = new List<byte>(Encoding.ASCII.GetBytes(p_strTgtValue));

            if (p_numDstLength != 0)
            {
                if (tmp_byte.Count != p_numDstLength)
                {
                    if (tmp_byte.Count < p_numDstLength)
                    {
                        List<byte> pad_byte = new List<byte>(); ;
                        EcFuncs.AllocList<byte>(ref pad_byte, (int)p_numDstLength - tmp_byte.Count, p_numPaddingValue);

                        tmp_byte.AddRange(pad_byte);
                    }
                    else
                    {
                        tmp_byte.RemoveRange((int)p_numDstLength, tmp_byte.Count - (int)p_numDstLength);
                    }
                }
            }
            
            return tmp_byte.ToArray();
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        /// <param name="p_tgtValue">変換するバイト配列</param>
        /// <param name="p_numConvertedValue">変換した値</param>
        /// <param name="p_endian">変換対象とするエンディアン</param>
        /// <param name="p_numStartIndex">先頭インデックス番号</param>
        public static void EndianConvToNum(byte[] p_tgtValue, ref Int16 p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            // Copies two bytes from p_numStartIndex, puts them into host order and reads them:
            // {0x34, 0x12} read Little gives 0x1234. The overloads below follow the same pattern
            // and differ only in byte count and reader.
            byte[] buf = GetSubArray(p_tgtValue, p_numStartIndex, 2);

            p_numConvertedValue = BitConverter.ToInt16(EndianConv(buf, p_endian), 0);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        /// <param name="p_tgtValue">変換するバイト配列</param>
        /// <param name="p_numConvertedValue">変換した値</param>
        /// <param name="p_endian">変換対象とするエンディアン</param>
        /// <param name="p_numStartIndex">先頭インデックス番号</param>
        public static void EndianConvToNum(byte[] p_tgtValue, ref Int32 p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            // Reads four bytes: {0x78, 0x56, 0x34, 0x12} read Little gives 0x12345678.
            byte[] buf = GetSubArray(p_tgtValue, p_numStartIndex, 4);

            p_numConvertedValue = BitConverter.ToInt32(EndianConv(buf, p_endian), 0);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        /// <param name="p_tgtValue">変換するバイト配列</param>
        /// <param name="p_numConvertedValue">変換した値</param>
        /// <param name="p_endian">変換対象とするエンディアン</param>
        /// <param name="p_numStartIndex">先頭インデックス番号</param>
        public static void EndianConvToNum(byte[] p_tgtValue, ref Int64 p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            // Eight bytes, reordered as a unit before BitConverter interprets them.
            byte[] buf = GetSubArray(p_tgtValue, p_numStartIndex, 8);

            p_numConvertedValue = BitConverter.ToInt64(EndianConv(buf, p_endian), 0);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        /// <param name="p_tgtValue">変換するバイト配列</param>
        /// <param name="p_numConvertedValue">変換した値</param>
        /// <param name="p_endian">変換対象とするエンディアン</param>
        /// <param name="p_numStartIndex">先頭インデックス番号</param>
        public static void EndianConvToNum(byte[] p_tgtValue, ref double p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            // Eight bytes reordered as a unit and then interpreted as an IEEE 754 double.
            byte[] buf = GetSubArray(p_tgtValue, p_numStartIndex, 8);

            p_numConvertedValue = BitConverter.ToDouble(EndianConv(buf, p_endian), 0);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        /// <param name="p_tgtValue">変換するバイト配列</param>
        /// <param name="p_numConvertedValue">変換した値</param>
        /// <param name="p_endian">変換対象とするエンディアン</param>
        /// <param name="p_numStartIndex">先頭インデックス番号</param>
        public static void EndianConvToNum(byte[] p_tgtValue, ref ushort p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            // Unsigned 16-bit read. convertToolCommPimData calls it after
            // getUnitByteArrayInValueByteArray has swapped the pair.
            byte[] buf = GetSubArray(p_tgtValue, p_numStartIndex, 2);

            p_numConvertedValue = BitConverter.ToUInt16(EndianConv(buf, p_endian), 0);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        /// <param name="p_tgtValue">変換するバイト配列</param>
        /// <param name="p_numConvertedValue">変換した値</param>
        /// <param name="p_endian">変換対象とするエンディアン</param>
        /// <param name="p_numStartIndex">先頭インデックス番号</param>
        public static void EndianConvToNum(byte[] p_tgtValue, ref uint p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            // Unsigned counterpart of the Int32 reader. GetSubArray zero-fills when the source is
            // shorter than four bytes and the start is 0, so the three bytes {0x01, 0x02, 0x03}
            // read Little give 0x00030201.
            byte[] buf = GetSubArray(p_tgtValue, p_numStartIndex, 4);

            p_numConvertedValue = BitConverter.ToUInt32(EndianConv(buf, p_endian), 0);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        /// <param name="p_tgtValue">変換するバイト配列</param>
        /// <param name="p_numConvertedValue">変換した値</param>
        /// <param name="p_endian">変換対象とするエンディアン</param>
        /// <param name="p_numStartIndex">先頭インデックス番号</param>
        public static void EndianConvToNum(byte[] p_tgtValue, ref ulong p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            byte[] buf = GetSubArray(p_tgtValue, p_numStartIndex, 8);

            p_numConvertedValue = BitConverter.ToUInt64(EndianConv(buf, p_endian), 0);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        /// <param name="p_tgtValue">変換するバイト配列</param>
        /// <param name="p_bolConvertedValue">変換した値</param>
        /// <param name="p_endian">変換対象とするエンディアン</param>
        /// <param name="p_numStartIndex">先頭インデックス番号</param>
        public static void EndianConvToBool(byte[] p_tgtValue, ref bool p_bolConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            // Only the exact byte 0x01 yields true; 0x00, 0x02 and 0xFF all yield false. The
            // endian argument is not used.
            byte[] buf = GetSubArray(p_tgtValue, p_numStartIndex, 1);

            if (buf[0] == 0x01)
            {
                p_bolConvertedValue = true;
            }
            else
            {
                p_bolConvertedValue = false;
            }
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        /// <param name="p_tgtValue">変換するバイト配列</param>
        /// <param name="p_numConvertedValue">変換した値</param>
        /// <param name="p_endian">変換対象とするエンディアン</param>
        /// <param name="p_numStartIndex">先頭インデックス番号</param>
        public static void EndianConvToNum(byte[] p_tgtValue, ref byte p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            // TBITSIZE.BYTE / TBITSIZE.BYTE is 1, so one byte is taken and stored without
            // reordering.
            byte[] buf = GetSubArray(p_tgtValue, p_numStartIndex, TBITSIZE.BYTE / TBITSIZE.BYTE);

            p_numConvertedValue = buf[0];
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        /// <param name="p_tgtValue">変換するバイト配列</param>
        /// <param name="p_numConvertedValue">変換した値</param>
        /// <param name="p_endian">変換対象とするエンディアン</param>
        /// <param name="p_numStartIndex">先頭インデックス番号</param>
        public static void EndianConvToNum(byte[] p_tgtValue, ref sbyte p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            // The byte is reinterpreted as signed, so 0xFF gives -1.
            byte[] buf = GetSubArray(p_tgtValue, p_numStartIndex, TBITSIZE.BYTE / TBITSIZE.BYTE);

            p_numConvertedValue = (sbyte)buf[0];
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        /// <param name="p_tgtValue">変換するバイト配列</param>
        /// <param name="p_numConvertedValue">変換した値</param>
        /// <param name="p_endian">変換対象とするエンディアン</param>
        /// <param name="p_numLength">変換する配列の長さ</param>
        /// <param name="p_numStartIndex">先頭インデックス番号</param>
        public static void EndianConvToNum(byte[] p_tgtValue, ref byte[] p_numConvertedValue, Endian p_endian, int p_numLength, int p_numStartIndex = 0)
        {
            // Returns a new array of exactly p_numLength bytes copied from the start index; the
            // endian argument is not applied.
            byte[] buf = GetSubArray(p_tgtValue, p_numStartIndex, p_numLength);

            p_numConvertedValue = buf;
        }

        /// <summary>
        /// バイト配列から部分配列を取得して返却する
        /// </summary>
        /// <param name="p_srcByteArray">変換対象とするバイト配列</param>
        /// <param name="p_numStartIndex">先頭インデックス番号</param>
        /// <param name="p_numCount">変換するバイト数</param>
        public static byte[] GetSubArray(byte[] p_srcByteArray, int p_numStartIndex, int p_numCount)
        {
            // The result always has p_numCount bytes. copyCount is limited by the source length
            // but not by the start index. A short source read from index 0 leaves zeros at the end
            // ({0x05} read as 2 bytes gives {0x05, 0x00}). A start plus count that runs past the
            // end makes Array.Copy throw.
            int createCount = p_numCount;
            int copyCount = Math.Min(p_numCount, p_srcByteArray.Length);

            byte[] str = new byte[createCount];

            Array.Copy(p_srcByteArray, p_numStartIndex, str, 0, copyCount);

            return str;
        }

        /// <summary>
        /// バイト順をワード順に変換する
        /// </summary>
        /// <param name="p_srcByteArray">変換対象とするバイト配列</param>
        /// <returns>beckhoffの表現へ変換したバイト配列</returns>
        public static byte[] convByteOrderToWordOrder(byte[] p_srcByteArray)
        {
            // Swaps the two bytes of every pair by reading each pair as a little-endian word and
            // writing it back big-endian: {0x12, 0x34, 0x56, 0x78} becomes {0x34, 0x12, 0x78,
            // 0x56}. A single byte b comes back as {0x00, b}. For longer odd-length input the
            // final byte is dropped, because only whole pairs form words.
            return convWordArrayToByteArray(convByteArrayToUshortWordArray(p_srcByteArray, true), false);
        }

        /// <summary>
        /// 2Byteを変換して返却する
        /// </summary>
        /// <param name="p_srcByteAry">変換対象とするバイト配列</param>
        /// <param name="p_index">先頭インデックス番号</param>
        public static ushort ConvByteArrayToWordValue(byte[] p_srcByteAry, uint p_index)
        {
            // 生成するWORD値の上位側を格納するバイト
            byte highByte = 0;

            // 生成するWORD値の下位側を格納するバイト
            byte lowByte = 0;

            // 末尾1Byte分をWORD値として格納する
            if (p_srcByteAry.Length - 1 <= p_index)
            {
                // Only one byte remains at p_index, so it becomes the high byte and the low byte
                // is 0: a final 0x12 gives 0x1200.
                byte[] buf = new byte[2];
                Array.Copy(p_srcByteAry, p_index, buf, 0, 1);
                highByte = buf[0];
                lowByte = 0;
            }
            // 2Byte分をWORD値として格納する
            else
            {
                // Two bytes are read big-endian, first byte high: {0x12, 0x34} gives 0x1234.
                byte[] buf = new byte[2];
                Array.Copy(p_srcByteAry, p_index, buf, 0, 2);
                highByte = buf[0];
                lowByte = buf[1];
            }

            return (ushort)((highByte << 8) + lowByte);
        }

        /// <summary>
        /// バイト配列をワード配列(ushortで表現)に変換して返却する
        /// </summary>
        /// <param name="p_tgtByteArray">変換するバイト配列</param>
        /// <param name="p_changeByteOrder">バイト順序を変換する?(正で変換を許可する)</param>
        /// <returns>変換したワード配列</returns>
        public static ushort[] convByteArrayToUshortWordArray(byte[] p_tgtByteArray, bool p_changeByteOrder)
        {
            ushort[] out_word = null;
            try
            {
                // A one-byte array becomes one word equal to that byte. Otherwise each pair forms
                // a word and a trailing odd byte is ignored.
                if (p_tgtByteArray.Count() == 1)
                {
                    out_word = new ushort[1];

                    out_word[0] = (ushort)p_tgtByteArray[0];
                }
                else
                {
                    out_word = new ushort[p_tgtByteArray.Count() / 2];

                    for (int i = 0; i < (p_tgtByteArray.Count() / 2); i += 1)
                    {
                        int srcLoop = i * 2;
                        if (p_changeByteOrder)
                        {
                            // With p_changeByteOrder the second byte of each pair is the high byte
                            // (little-endian): {0x34, 0x12} gives 0x1234.
                            out_word[i] = (ushort)(p_tgtByteArray[srcLoop + 1] * Math.Pow(2, TBITSIZE.BYTE) + p_tgtByteArray[srcLoop]);
                        }
                        else
                        {
                            // Without p_changeByteOrder the first byte is high (big-endian):
                            // {0x12, 0x34} gives 0x1234.
                            out_word[i] = (ushort)(p_tgtByteArray[srcLoop] * Math.Pow(2, TBITSIZE.BYTE) + p_tgtByteArray[srcLoop + 1]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are passed to ProcException without a message box, and the method
                // returns whatever array exists at that point, which may be null.
                ProcException(ex, false);
            }

            return out_word;
        }

        /// <summary>
        /// バイト配列をワード配列(shortで表現)に変換して返却する
        /// </summary>
        /// <param name="p_tgtByteArray">変換するバイト配列</param>
        /// <param name="p_changeByteOrder">バイト順序を変換する?(正で変換を許可する)</param>
        /// <returns>変換したワード配列</returns>
        public static short[] convByteArrayToShortWordArray(byte[] p_tgtByteArray, bool p_changeByteOrder)
        {
            // Signed twin of convByteArrayToUshortWordArray with the same pairing rules; the
            // product goes through double before the cast to short.
            short[] out_word = null;
            try
            {
                if (p_tgtByteArray.Count() == 1)
                {
                    out_word = new short[1];

                    out_word[0] = (short)p_tgtByteArray[0];
                }
                else
                {
                    out_word = new short[p_tgtByteArray.Count() / 2];

                    for (int i = 0; i < (p_tgtByteArray.Count() / 2); i += 1)
                    {
                        int srcLoop = i * 2;
                        if (p_changeByteOrder)
                        {
                            out_word[i] = (short)(p_tgtByteArray[srcLoop + 1] * Math.Pow(2, TBITSIZE.BYTE) + p_tgtByteArray[srcLoop]);
                        }
                        else
                        {
                            out_word[i] = (short)(p_tgtByteArray[srcLoop] * Math.Pow(2, TBITSIZE.BYTE) + p_tgtByteArray[srcLoop + 1]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ProcException(ex, false);
            }

            return out_word;
        }

        /// <summary>
        /// ワード配列をバイト配列(ushortで表現)に変換して返却する
        /// </summary>
        /// <param name="p_tgtWordArray">変換するワード配列</param>
        /// <param name="p_changeByteOrder">バイト順序を変換する?(正で変換を許可する)</param>
        /// <returns>変換したワード配列</returns>
        public static byte[] convWordArrayToByteArray(ushort[] p_tgtWordArray, bool p_changeByteOrder)
        {
            // Two output bytes per word. Exceptions are reported silently through ProcException
            // and the partly filled array is returned.
            byte[] out_byteAry = new byte[p_tgtWordArray.Count() * 2];
            try
            {
                for (int i = 0; i < p_tgtWordArray.Count(); i += 1)
                {
                    int tgtLoop = i * 2;

                    if (p_changeByteOrder)
                    {
                        // At this point out_byteAry[tgtLoop] is still 0, so the first byte is the
                        // word cast to byte, i.e. its low byte, and the high byte follows: 0x1234
                        // gives {0x34, 0x12}.
                        out_byteAry[tgtLoop] = (byte)(p_tgtWordArray[i] - out_byteAry[tgtLoop] * (ushort)Math.Pow(2, TBITSIZE.BYTE));
                        out_byteAry[tgtLoop + 1] = (byte)(p_tgtWordArray[i] / (ushort)Math.Pow(2, TBITSIZE.BYTE));
                    }
                    else
                    {
                        // High byte first, then the remainder after subtracting it times 256:
                        // 0x1234 gives {0x12, 0x34}.
                        out_byteAry[tgtLoop] = (byte)(p_tgtWordArray[i] / (ushort)Math.Pow(2, TBITSIZE.BYTE));
                        out_byteAry[tgtLoop + 1] = (byte)(p_tgtWordArray[i] - out_byteAry[tgtLoop] * (ushort)Math.Pow(2, TBITSIZE.BYTE));
                    }
                }
            }
            catch (Exception ex)
            {
                ProcException(ex, false);
            }

            return out_byteAry;
        }

        /// <summary>
        /// ワード配列をバイト配列(shortで表現)に変換して返却する
        /// </summary>
        /// <param name="p_tgtWordArray">変換するワード配列</param>
        /// <param name="p_changeByteOrder">バイト順序を変換する?(正で変換を許可する)</param>
        /// <returns>変換したワード配列</returns>
        public static byte[] convWordArrayToByteArray(short[] p_tgtWordArray, bool p_changeByteOrder)
        {
            byte[] out_byteAry = new byte[p_tgtWordArray.Count() * 2];
            try
            {
                for (int i = 0; i < p_tgtWordArray.Count(); i += 1)
                {
                    int tgtLoop = i * 2;

                    // The signed word is reinterpreted as unsigned before splitting, so -2
                    // (0xFFFE) gives {0xFF, 0xFE} in big-endian order.
                    ushort target = (ushort)p_tgtWordArray[i];

                    if (p_changeByteOrder)
                    {
                        out_byteAry[tgtLoop] = (byte)(target - out_byteAry[tgtLoop] * (ushort)Math.Pow(2, TBITSIZE.BYTE));
                        out_byteAry[tgtLoop + 1] = (byte)(target / (ushort)Math.Pow(2, TBITSIZE.BYTE));
                    }
                    else
                    {
                        out_byteAry[tgtLoop] = (byte)(target / (ushort)Math.Pow(2, TBITSIZE.BYTE));
                        out_byteAry[tgtLoop + 1] = (byte)(target - out_byteAry[tgtLoop] * (ushort)Math.Pow(2, TBITSIZE.BYTE));
                    }
                }
            }
            catch (Exception ex)
            {
                ProcException(ex, false);
            }

            return out_byteAry;
        }

        /// <summary>
        /// バイト配列内から所望の1ユニットのデータを取得して返却する
        /// </summary>
        /// <param name="p_srcByteArray">変換元配列</param>
        /// <param name="p_offset">先頭オフセット位置</param>
        /// <param name="p_byteSize">取得バイトサイズ</param>
        public static byte[] getUnitByteArrayInValueByteArray(byte[] p_srcByteArray, int p_offset, int p_byteSize)
        {
            // Copies p_byteSize bytes from p_offset, throwing if they run past the source. Single
            // bytes are returned unchanged; wider units get their byte pairs swapped, which turns
            // big-endian words into little-endian order. convertToolCommPimData relies on this:
            // file bytes {0x00, 0x03} become {0x03, 0x00} and read Little as 3.
            byte[] out_ByteArray = new byte[0];

            Array.Resize(ref out_ByteArray, p_byteSize);

            Array.Copy(p_srcByteArray, p_offset, out_ByteArray, 0, p_byteSize);


            if (p_byteSize == 1)
            {
                return out_ByteArray;
            }
            else
            {
                return convByteOrderToWordOrder(out_ByteArray);
            }
        }

        /// <summary>
        /// 例外発生時の処理
        /// </summary>
        /// <param name="p_ex">例外クラス</param>
        public static void ProcException(Exception p_ex, bool p_dispMessage = true)
        {
            try
            {
                // Shows a fixed message box titled with the application name only when
                // p_dispMessage is true. Anything thrown inside, including by the stack-trace
                // read, is swallowed, so this method does not throw.
                string exMessage = p_ex.ToString() + "\n";
                string exStackTrace = p_ex.StackTrace.ToString().Trim();

                if (p_dispMessage)
                {
                    MessageBox.Show("Error occurs(Exception)", APPLICATION_TITLE, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ログを記述する
        /// </summary>
        /// <param name="p_strLogFilePath">ログファイルを保存したパス</param>
        /// <param name="p_strLogFileName">ログファイル名</param>
        /// <param name="p_strWriteData">ログデータ</param>
        /// <returns>保存結果</returns>
        public static bool WriteLogFile(string p_strLogFilePath, string p_strLogFileName, string p_strWriteData)
        {
            // Appends one line, prefixed with the local date and time to seven fractional digits,
            // to p_strLogFileName, creating the file if needed. An empty path means the current
            // directory. The catch rethrows, so the method either returns true or throws.
            bool blnOutputDate = false;
            try
            {
                //p_strLogFilePathがもし存在しない場合はカレントディレクトリに変更
                if (string.IsNullOrEmpty(p_strLogFilePath))
                {
                    p_strLogFilePath = System.IO.Directory.GetCurrentDirectory();
                }

                // 日付付加
                p_strWriteData = DateTime.Now.ToString("yyyy/MM/dd,HH:mm:ss.fffffff,") + p_strWriteData;

                // StreamWriter opens in append mode with UTF-8. TextWriter.Synchronized guards
                // only this writer instance, so concurrent calls still open separate streams on
                // the same file.
                using (var sw = new StreamWriter(Path.Combine(p_strLogFilePath, p_strLogFileName), true, Encoding.GetEncoding("utf-8")))
                using (var writer = TextWriter.Synchronized(sw))
                {
                    writer.WriteLine(p_strWriteData);
                    writer.Flush();
                }

                blnOutputDate = true;
            }
            catch
            {
                throw;
            }
            return blnOutputDate;
        }

        /// <summary>
        /// エラーログを作成する
        /// </summary>
        /// <param name="p_strWriteData">作成データ</param>
        public static void writeErrorLog(string p_strWriteData)
        {
            // The log folder is "Log" in the parent of TEMP_DIRECTORY_PATH: C:\work\temp gives
            // C:\work\Log. TEMP_DIRECTORY_PATH must contain a backslash; without one, Substring
            // gets length -1 and throws out of this method, because this line is outside any try.
            string folderPath = Path.Combine(TEMP_DIRECTORY_PATH.Substring(0, TEMP_DIRECTORY_PATH.LastIndexOf(@"\")), CMI_LOG_FOLDER);

            // ログファイルフォルダチェック
            if (!Directory.Exists(folderPath))
            {
                try
                {
                    Directory.CreateDirectory(folderPath);
                }
                catch (Exception)
                {
                    // If the Log folder cannot be created, the log goes to the folder of the
                    // executing assembly.
                    folderPath = getAppPath();
                }
            }

            try
            {
                // Write failures are swallowed, so logging an error cannot raise a new one.
                WriteLogFile(folderPath, CMI_LOG_FILENAME_ERRORLOG, p_strWriteData);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 処理中の描画更新
        /// </summary>
        public static void DisplayDoEvents()
        {
            //指定された優先度で処理メッセージの処理を開始します
            DispatcherFrame df = new DispatcherFrame();
            // The callback ends the nested frame. Because it is queued at Background priority,
            // every pending operation of higher priority, rendering included, runs first.
            DispatcherOperationCallback exitFrame =
                delegate(object obj)
                {
                    ((DispatcherFrame)obj).Continue = false;
                    return null;
                };

            Dispatcher.CurrentDispatcher.BeginInvoke(
                DispatcherPriority.Background,
                exitFrame, df);

            // PushFrame runs a nested message loop on the current thread until the callback clears
            // Continue. This must therefore be called on a thread that has a running Dispatcher.
            Dispatcher.PushFrame(df);
        }

        /// <summary>
        /// バイトフラグが0か1かのチェック
        /// </summary>
        /// <param name="p_numFlagValue">チェック対象</param>
        /// <param name="p_numCheckBit">チェック対象ビット</param>
        public static bool checkBitFlag(byte p_numFlagValue, ushort p_numCheckBit)
        {
            // バイト制限
            if (p_numCheckBit >= TBITSIZE.BYTE)
            {
                // Bits 8 and above do not exist in a byte and report false instead of failing.
                return false;
            }

            // Math.Pow builds the single-bit mask: bit 3 tests 0x08, so 0x0A tests true.
            if ((p_numFlagValue & (ushort)Math.Pow(2, p_numCheckBit)) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// バイト配列のフラグが0か1かのチェック
        /// </summary>
        /// <param name="p_numFlagValue">チェック対象</param>
        /// <param name="p_numCheckBit">チェック対象ビット</param>
        public static bool checkBitFlag(byte[] p_numFlagValue, ushort p_numCheckBit)
        {
            // バイト制限
            ushort no = (ushort)(p_numCheckBit / 8);

            // Bit n is bit n % 8 of byte n / 8, least significant first: bit 10 tests 0x04 in byte
            // 1. A bit beyond the array reports false.
            if (p_numFlagValue.Length <= no)
            {
                return false;
            }

            if ((p_numFlagValue[no] & (ushort)Math.Pow(2, p_numCheckBit - no * 8)) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// ushortフラグが0か1かのチェック
        /// </summary>
        /// <param name="p_numFlagValue">チェック対象</param>
        /// <param name="p_numCheckBit">チェック対象ビット</param>
        public static bool checkBitFlag(ushort p_numFlagValue, ushort p_numCheckBit)
        {
            // Tests one bit of a 16-bit value: flags 0x0011 report true for bits 0 and 4 and false
            // for the others.
            if ((p_numFlagValue & (ushort)Math.Pow(2, p_numCheckBit)) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// ushort配列のフラグが0か1かのチェック
        /// </summary>
        /// <param name="p_numFlagValue">チェック対象</param>
        /// <param name="p_numCheckBit">チェック対象ビット</param>
        public static bool checkBitFlag(ushort[] p_numFlagValue, ushort p_numCheckBit)
        {
            // Bit n is bit n % 16 of word n / 16: bit 18 tests 0x0004 in word 1. A bit beyond the
            // array reports false.
            ushort no = (ushort)(p_numCheckBit / 16);

            if (p_numFlagValue.Length <= no)
            {
                return false;
            }

            if ((p_numFlagValue[no] & (ushort)Math.Pow(2, p_numCheckBit - no * 16)) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 所有物チェック
        /// </summary>
        /// <param name="p_coeDataList">通信オブジェクト格納クラス</param>
        private static bool CheckCoeData(ObjectDictionaryList p_coeDataList)
        {
            // Gathers 0x1C32 subs 1 and 3, the list objects 0x1C12 and 0x1C13, and the objects
            // 0x1600–0x1603 and 0x1A00–0x1A03 with their listed entries. It then checks that each
            // has a value of the expected type and range, stopping with false at the first
            // failure. Every collected entry needs a non-null settingValue. Counts are unboxed as
            // byte, so a count boxed as any other type throws out of this method.
            List<ObjectDictionaryList.TObjects> checkItems = new List<ObjectDictionaryList.TObjects>();

            // Debug depth
            checkItems.Add(p_coeDataList[0x1c32, 3]);

            // DistributedClock
            checkItems.Add(p_coeDataList[0x1c32, 1]);

            // TX PDO
            checkItems.Add(p_coeDataList[0x1c13, 0]);

            // RX PDO
            checkItems.Add(p_coeDataList[0x1c12, 0]);

            // Objects 0x1A00 to 0x1A03: sub-index 0 holds an entry count that may be at most 32,
            // and sub-indexes 1 through that count are added, so a count of 3 adds subs 1, 2 and
            // 3.
            for (int i = 0; i < 4; i++)
            {
                checkItems.Add(p_coeDataList[((ushort)(0x1a00 + i)), 0]);

                if (p_coeDataList[((ushort)(0x1a00 + i)), 0].settingValue != null)
                {
                    byte lst_count = (byte)p_coeDataList[((ushort)(0x1a00 + i)), 0].settingValue;

                    if (lst_count < 0 || lst_count > 32)
                    {
                        return false;
                    }
                    for (int j = 0; j < lst_count; j += 1)
                    {
                        checkItems.Add(p_coeDataList[((ushort)(0x1a00 + i)), (byte)(1 + j)]);
                    }
                }

                // The 0x1C13 count is read on every pass and must be present. When it is a byte
                // greater than i, sub-index i + 1 is added, so a count of 2 adds subs 1 and 2 over
                // the four passes.
                object obj = p_coeDataList[0x1c13, 0].settingValue;

                if (obj == null)
                {
                    return false;
                }
                else
                {
                    if (obj.GetType() == typeof(byte))
                    {
                        if ((byte)obj > i)
                        {
                            checkItems.Add(p_coeDataList[0x1c13, ((byte)(1 + i))]);
                        }
                    }
                }
            }

            // Same rules for objects 0x1600 to 0x1603 and the entries of list object 0x1C12.
            for (int i = 0; i < 4; i++)
            {
                checkItems.Add(p_coeDataList[((ushort)(0x1600 + i)), 0]);

                if (p_coeDataList[((ushort)(0x1600 + i)), 0].settingValue != null)
                {
                    byte lst_count = (byte)p_coeDataList[((ushort)(0x1600 + i)), 0].settingValue;

                    if (lst_count < 0 || lst_count > 32)
                    {
                        return false;
                    }
                    for (int j = 0; j < lst_count; j += 1)
                    {
                        checkItems.Add(p_coeDataList[((ushort)(0x1600 + i)), (byte)(1 + j)]);
                    }
                }

                object obj = p_coeDataList[0x1c12, 0].settingValue;

                if (obj == null)
                {
                    return false;
                }
                else
                {
                    if (obj.GetType() == typeof(byte))
                    {
                        if ((byte)obj > i)
                        {
                            checkItems.Add(p_coeDataList[0x1c12, ((byte)(1 + i))]);
                        }
                    }
                }
            }

            // Type and range check per collected entry. Counts must be bytes: up to 32 for the
            // 0x1600/0x1A00 families and up to 4 for 0x1C12/0x1C13. Entries of those families must
            // be uint, 0x1C32 sub 1 a ushort and sub 3 a uint. List subs 1 to 3 must be a ushort
            // naming an object of the matching family, so 0x1C13 sub 2 = 0x1A01 passes but 0x1601
            // fails.
            for (int i = 0; i < checkItems.Count; i += 1)
            {
                if (checkItems[i].settingValue == null)
                {
                    return false;
                }

                object settingObj = checkItems[i].settingValue;
                ushort ind = checkItems[i].index;
                ushort subInd = checkItems[i].subIndex;

                if (ind == 0x1c32 && subInd == 01)
                {
                    if (settingObj.GetType() != typeof(ushort))
                    {
                        return false;
                    }

                    if ((ushort)settingObj < 0 || (ushort)settingObj > ushort.MaxValue)
                    {
                        return false;
                    }
                }
                else if (ind == 0x1c32 && subInd == 03)
                {
                    if (settingObj.GetType() != typeof(uint))
                    {
                        return false;
                    }

                    if ((uint)settingObj < 0 || (uint)settingObj > uint.MaxValue)
                    {
                        return false;
                    }
                }
                else if (ind >= 0x1a00 && ind < 0x1a04 && subInd == 0)
                {
                    if (settingObj.GetType() != typeof(byte))
                    {
                        return false;
                    }

                    if ((byte)settingObj < 0 || (byte)settingObj > 32)
                    {
                        return false;
                    }
                }
                else if (ind >= 0x1a00 && ind < 0x1a04 && subInd >= 1 && subInd < 33)
                {
                    if (settingObj.GetType() != typeof(uint))
                    {
                        return false;
                    }

                    if ((uint)settingObj < 0 || (uint)settingObj > uint.MaxValue)
                    {
                        return false;
                    }
                }
                else if (ind == 0x1c13 && subInd == 00)
                {
                    if (settingObj.GetType() != typeof(byte))
                    {
                        return false;
                    }

                    if ((byte)settingObj < 0 || (byte)settingObj > 4)
                    {
                        return false;
                    }
                }
                else if (ind == 0x1c13 && subInd >= 1 && subInd < 4)
                {
                    if (settingObj.GetType() != typeof(ushort))
                    {
                        return false;
                    }

                    if ((ushort)settingObj < 0x1a00 || (ushort)settingObj >= 0x1a04)
                    {
                        return false;
                    }
                }
                else if (ind >= 0x1600 && ind < 0x1604 && subInd == 0)
                {
                    if (settingObj.GetType() != typeof(byte))
                    {
                        return false;
                    }

                    if ((byte)settingObj < 0 || (byte)settingObj > 32)
                    {
                        return false;
                    }
                }
                else if (ind >= 0x1600 && ind < 0x1604 && subInd >= 1 && subInd < 33)
                {
                    if (settingObj.GetType() != typeof(uint))
                    {
                        return false;
                    }

                    if ((uint)settingObj < 0 || (uint)settingObj > uint.MaxValue)
                    {
                        return false;
                    }
                }
                else if (ind == 0x1c12 && subInd == 00)
                {
                    if (settingObj.GetType() != typeof(byte))
                    {
                        return false;
                    }

                    if ((byte)settingObj < 0 || (byte)settingObj > 4)
                    {
                        return false;
                    }
                }
                else if (ind == 0x1c12 && subInd >= 1 && subInd < 4)
                {
                    // For both list objects, sub-index 4 matches none of these branches, so only
                    // the non-null test above applies to it.
                    if (settingObj.GetType() != typeof(ushort))
                    {
                        return false;
                    }

                    if ((ushort)settingObj < 0x1600 || (ushort)settingObj >= 0x1604)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// ステーションアドレス毎の通信オブジェクト辞書に登録する
        /// </summary>
        /// <param name="p_stationaddress">ステーションアドレス</param>
        /// <param name="p_coeDataList">通信オブジェクト格納クラス</param>
        /// <param name="p_objectListDic">登録先の辞書</param>
        /// <returns>true:成功</returns>
        public static bool SetObjectDictionaryListDic(uint p_stationaddress, ObjectDictionaryList p_coeDataList, ref Dictionary<uint, ObjectDictionaryList> p_objectListDic)
        {
            // The dictionary is created when null. An existing entry for the station address is
            // kept rather than replaced, and the method returns true in every case.
            if (p_objectListDic == null)
            {
                p_objectListDic = new Dictionary<uint, ObjectDictionaryList>();
            }

            if (!p_objectListDic.ContainsKey(p_stationaddress))
            {
                p_objectListDic.Add(p_stationaddress, p_coeDataList);
            }

            return true;
        }

        //フォルダ生成

        /// <summary>
        /// 一時ファイル(アップロード)のディレクトリを作成
        /// </summary>
        /// <returns>true:成功, false:失敗</returns>
        public static bool CreateWorkFolderForTempFiles()
        {
            try
            {
                // Directory.CreateDirectory builds any missing parents. An empty or invalid path
                // throws and is reported as false, so TEMP_DIRECTORY_UPLOAD_PATH must be set
                // first.
                if (!Directory.Exists(TEMP_DIRECTORY_UPLOAD_PATH))
                {
                    Directory.CreateDirectory(TEMP_DIRECTORY_UPLOAD_PATH);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 一時ファイル(ダウンロード)のディレクトリを作成
        /// </summary>
        /// <returns>true:成功, false:失敗</returns>
        public static bool CreateWorkFolderForDownloadTempFiles()
        {
            try
            {
                // Every download-file builder except the PIM one calls this first and stops with
                // false when it fails, so TEMP_DIRECTORY_DOWNLOAD_PATH must be set beforehand.
                if (!Directory.Exists(TEMP_DIRECTORY_DOWNLOAD_PATH))
                {
                    Directory.CreateDirectory(TEMP_DIRECTORY_DOWNLOAD_PATH);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 一時ファイル(アップロードorダウンロード)のディレクトリを削除
        /// </summary>
        /// <returns>true:成功, false:失敗</returns>
        public static bool DeleteWorkFolderForTempFiles()
        {
            bool ret = true;

            try
            {
                if (Directory.Exists(TEMP_DIRECTORY_PATH))
                {
                    // Deletes TEMP_DIRECTORY_PATH recursively, with all its contents. A missing
                    // folder counts as success and any error returns false.
                    Directory.Delete(TEMP_DIRECTORY_PATH, true);

                }
                ret = true;
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// バイナリスレーブ情報からスレーブ数を返す処理
        /// スレーブ数(2byte)
        /// </summary>
        /// <returns>マスタ状態ファイルの配列数</returns>
        public static int GetSlaveCountFromBinarySlaveInfo(byte[] binarySlaveInfo)
        {
            int scanSlaveNum = 0;

            if (binarySlaveInfo.Length >= 2)
            {
                // The count is the first two bytes read big-endian: {0x00, 0x05} gives 5. Fewer
                // than two bytes give 0.
                scanSlaveNum = (binarySlaveInfo[0] << 8) + binarySlaveInfo[1];
            }

            return scanSlaveNum;
        }

        // Tool通信エリア通信

        /// <summary>
        /// NAD情報ダウンロードファイルを作成して一時フォルダ内に書き込む
        /// </summary>
        /// <param name="p_dstFileName">作成ファイル名</param>
        /// <param name="p_NadDataList">NAD情報格納リスト</param>
        /// <returns>ファイル生成結果</returns>
        public static bool makeToolCommNadDataDownloadFile(string p_dstFileName, List<TNAD_DATA> p_NadDataList)
        {
            // Writes a file of 16-bit big-endian words: the entry count, then four words per entry
            // (station address, axis number, attribute word, identification method). Two entries
            // therefore produce 1 + 8 = 9 words, or 18 bytes.
            if (!EcFuncs.CreateWorkFolderForDownloadTempFiles())
            {
                return false;
            }

            string fileFullPath = Path.Combine(EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH, p_dstFileName);

            try
            {
                List<ushort> lst_Nads = new List<ushort>();

                // The first word is the entry count, cast to ushort.
                lst_Nads.Add((ushort)(p_NadDataList.Count()));

                foreach (TNAD_DATA lst_Nad in p_NadDataList)
                {
                    lst_Nads.Add(lst_Nad.stationAddress);
                    lst_Nads.Add(lst_Nad.axisNo);
                    // The attribute word packs the axis classification into the low bits, the
                    // multi-node flag into bit 8 and multiNodeCount from bit 9 upward. An encoder
                    // axis (1) with multi-node set and count 3 gives 1 | 0x100 | 0x600 = 0x701.
                    ushort attribute = 0;
                    attribute += (ushort)lst_Nad.axisClassification;
                    if (lst_Nad.isMultiNode)
                    {
                        attribute |= (ushort)Math.Pow(2, 8);
                    }
                    else
                    {
                        // Without multi-node, bit 8 is cleared from the classification value.
                        attribute = (ushort)(attribute & ~(ushort)Math.Pow(2, 8));
                    }

                    attribute += (ushort)(lst_Nad.multiNodeCount << 9);

                    lst_Nads.Add(attribute);

                    lst_Nads.Add((ushort)lst_Nad.nodeAddressDistinctionMethod);
                }

                // Words are split big-endian, and File.WriteAllBytes replaces any existing file of
                // that name.
                File.WriteAllBytes(fileFullPath, EcFuncs.convWordArrayToByteArray(lst_Nads.ToArray(), false));
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tool通信で出力したCoEデータファイルから抽出して返却する
        /// </summary>
        /// <param name="p_tgtFileName">対象とするファイル名</param>
        /// <param name="p_coeDataList">CoEデータ格納リスト</param>
        /// <returns>true：成功</returns>
        public static bool convertToolCommCoeData(string p_tgtFileName, out ObjectDictionaryList p_coeDataList)
        {
            // The output stays null until the whole file has been parsed. A missing name, missing
            // file, read error or parse exception all return false.
            p_coeDataList = null;
            string readTargetFilepath = string.Empty;

            // ファイル存在チェック
            if (!string.IsNullOrEmpty(p_tgtFileName))
            {
                // The path is the upload folder joined with a literal backslash, so p_tgtFileName
                // is a bare file name relative to TEMP_DIRECTORY_UPLOAD_PATH.
                readTargetFilepath = EcFuncs.TEMP_DIRECTORY_UPLOAD_PATH + @"\" + p_tgtFileName;

                if (!File.Exists(readTargetFilepath))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            // ファイルオープン
            byte[] readBytes;
            if (!ReadToolCommDataFile(readTargetFilepath, out readBytes))
            {
                return false;
            }

            try
            {
                // Parsing of the byte image is done by the ObjectDictionaryList constructor; any
                // exception it throws is turned into false.
                p_coeDataList = new ObjectDictionaryList(readBytes);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

		/// <summary>
		/// CoEデータダウンロードファイルを作成して一時フォルダ内に書き込む
		/// </summary>
		/// <param name="p_dstFileName">作成ファイル名</param>
		/// <param name="p_coeDataList">CoEデータ格納リスト</param>
		/// <param name="p_startIndex">開始インデックス</param>
		/// <param name="p_endIndex">終了インデックス</param>
		/// <returns>ファイル生成結果</returns>
		public static bool makeToolCommCoeDataDownloadFile(string p_dstFileName, List<ObjectDictionaryList.TObjects> p_coeDataList,
															ushort p_startIndex, ushort p_endIndex)
		{
			// Writes one record per object whose index lies in p_startIndex..p_endIndex, in list
			// order. Each record has seven header words (size, index, sub-index, reserved 0, data
			// type, bit length, flags 0) followed by the value bytes. On a little-endian host each
			// header word comes out big-endian, because BitConverter's little-endian bytes are
			// pair-swapped.
			if (!EcFuncs.CreateWorkFolderForDownloadTempFiles())
			{
				return false;
			}

			string fileFullPath = Path.Combine(EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH, p_dstFileName);

			try
			{
				// Both bounds are inclusive and the list order is kept; sub-indexes are not
				// filtered.
				IEnumerable<ObjectDictionaryList.TObjects> coeDataList = p_coeDataList.Where(x=> (x.index>=p_startIndex && x.index<=p_endIndex));

				byte[] List;

				List<byte> tmpByte = new List<byte>();

				foreach (ObjectDictionaryList.TObjects data in coeDataList)
				{
					byte[] stock;
					UInt16 dataSize	= data.dataTotalSize;
					UInt16 nameSize = 0;
					UInt16 lstOffset = 0;

					// nameSize here is the value's byte count, bitLength rounded up to whole
					// bytes, and lstOffset is that count rounded up to words: 24 bits give 3 bytes
					// and 2 words.
					if ((data.bitLength % TBITSIZE.BYTE) > 0)
					{
						nameSize = (UInt16)(data.bitLength / TBITSIZE.BYTE + 1);
					}
					else
					{
						nameSize = (UInt16)(data.bitLength / TBITSIZE.BYTE);
					}

					if (nameSize % 2 > 0)
					{
						lstOffset = (UInt16)((nameSize + 1) / 2);
					}
					else
					{
						lstOffset = (UInt16)(nameSize / 2);
					}

					//データトータルサイズ
					stock = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((UInt16)(6 + lstOffset)));

					for (int i = 0; i < stock.Length; i++)
					{
						tmpByte.Add(stock[i]);
					}

					//index
					stock = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes(data.index));

					for (int i = 0; i < stock.Length; i++)
					{
						tmpByte.Add(stock[i]);
					}

					//subIndex
					stock = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes(data.subIndex));

					for (int i = 0; i < stock.Length; i++)
					{
						tmpByte.Add(stock[i]);
					}

					//reserved
					tmpByte.Add(0);
					tmpByte.Add(0);

					//datatype
					stock = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((UInt16)data.ecType));

					for (int i = 0; i < stock.Length; i++)
					{
						tmpByte.Add(stock[i]);
					}

					//bitlength
					stock = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes(data.bitLength));

					for (int i = 0; i < stock.Length; i++)
					{
						tmpByte.Add(stock[i]);
					}

					//flags
					tmpByte.Add(0);
					// The flags word is written as zero, whatever flags the object carries.
					tmpByte.Add(0);

					//name
					UInt16 NameByteSize = data.nameSize;
					// wordSize is the object's nameSize rounded up to whole words; it only feeds
					// the VISIBLE_STRING length below.
					UInt16 wordSize = 0;

					if (NameByteSize % 2 > 0)
					{
						wordSize = (UInt16)((NameByteSize + 1) / 2);
					}
					else
					{
						wordSize = (UInt16)(NameByteSize / 2);
					}

					byte[] lstBytes = null;

					switch (data.ecType)
					{
						case ObjectDictionaryList.ENUM_EC_TYPE.BOOLEAN:
							UInt16 tmp = 0;
							// BOOLEAN is one word: {0x00, 0x01} for true and {0x00, 0x00} for
							// false. settingValue must be boxed as Boolean, or the unbox throws
							// and the file is abandoned.
							if((Boolean)data.settingValue)
							{
								tmp = 0x01;
							}
							lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes(tmp));
							break;
						case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER8:
							// 8-bit values fill the low byte of one big-endian word, so INTEGER8
							// -1 gives {0x00, 0xFF}.
							lstBytes = new byte[2];
							lstBytes[0] = 0;
							lstBytes[1] = (byte)((sbyte)data.settingValue);
							break;
						case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED8:
							lstBytes = new byte[2];
							lstBytes[0] = 0;
							lstBytes[1] = (byte)((byte)data.settingValue);
							break;
						case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED16:
							// 16-bit values are one big-endian word: 0x1234 gives {0x12, 0x34}.
							lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((UInt16)data.settingValue));
							break;
						case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER16:
							lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((Int16)data.settingValue));
							break;
						case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED24:
						case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED32:
							// 24- and 32-bit values take two words, low word first, each
							// big-endian: 0x12345678 gives {0x56, 0x78, 0x12, 0x34}.
							lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((UInt32)data.settingValue));
							break;
						case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER24:
						case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER32:
							lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((Int32)data.settingValue));
							break;
						case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED40:
						case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED48:
						case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED56:
						case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED64:
							// 40- to 64-bit values are converted as 64 bits and cut to the word
							// count from bitLength. UNSIGNED40 keeps 3 words, the low 48 bits, in
							// low-word-first order.
							lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((UInt64)data.settingValue));
							Array.Resize(ref lstBytes, lstOffset * 2);
							break;
						case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER40:
						case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER48:
						case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER56:
						case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER64:
							lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((Int64)data.settingValue));
							Array.Resize(ref lstBytes, lstOffset * 2);
							break;
						case ObjectDictionaryList.ENUM_EC_TYPE.VISIBLE_STRING:
							string tmpVisibleString = string.Empty;
							// The trimmed text is cut or space-padded to bitLength / 8 - 1
							// characters and a NUL is appended, filling exactly bitLength / 8
							// bytes. With 32 bits, "ABCDE" becomes "ABC\0".
							if (data.stringValue.TrimEnd().Length > data.bitLength / TBITSIZE.BYTE - 1)
							{
								tmpVisibleString = data.stringValue.TrimEnd().Substring(0, data.bitLength / TBITSIZE.BYTE - 1);
							}
							else
							{
								tmpVisibleString = data.stringValue.TrimEnd().PadRight(data.bitLength / TBITSIZE.BYTE - 1, ' ');
							}

							tmpVisibleString += '\0';
							lstBytes = StringGetByteAscii(tmpVisibleString);
							// The bytes are resized to twice the word count left in dataTotalSize
							// after the six header words and wordSize. They are then regrouped as
							// big-endian words whose order is reversed: four bytes "ABC\0" form
							// words 0x4142 and 0x4300 and are written as {0x43, 0x00, 0x41, 0x42}.
							Array.Resize(ref lstBytes, (dataSize - (6 + wordSize)) * 2);
							UInt16[] tmpWord = convByteArrayToUshortWordArray(lstBytes, false);
							Array.Reverse(tmpWord);
							lstBytes = convWordArrayToByteArray(tmpWord, false);
							break;
						case ObjectDictionaryList.ENUM_EC_TYPE.UNICODE_STRING:
							// UNICODE_STRING is written as UTF-16 little-endian without word
							// reversal, padded with zeros or cut to dataTotalSize - (6 + nameSize
							// / 2) bytes.
							lstBytes = StringGetByteUnicode(data.stringValue, (UInt32)(dataSize - (6 + NameByteSize / 2)));
							break;
						case ObjectDictionaryList.ENUM_EC_TYPE.OCTET_STRING:
							// OCTET_STRING copies the raw bytes unchanged, rounded up to an even
							// count, so 5 bytes copy 6. rawValue must hold that many, or
							// Array.Copy throws and the method returns false.
							UInt16 buf = (UInt16)(data.bitLength / TBITSIZE.BYTE);
							if (buf % 2 > 0)
							{
								buf++;
							}
							byte[] tmpOctet = new byte[(UInt16)buf];
							Array.Copy(data.rawValue, tmpOctet, (UInt16)buf);
							lstBytes = tmpOctet;
							break;
						// NULL objects get only the header, with no value bytes.
						case ObjectDictionaryList.ENUM_EC_TYPE.NULL:
							break;
						default:
							// Any other data type abandons the whole file. Nothing has been
							// written yet, because the file is created only after the loop.
							return false;
					}

					if (lstBytes != null)
					{
						for (int i = 0; i < lstBytes.Length; i++)
						{
							tmpByte.Add(lstBytes[i]);
						}
					}
				}


				List = tmpByte.ToArray();

				// FileMode.Create truncates an existing file, and the collected bytes are written
				// in one pass.
				using (FileStream fs = new FileStream(fileFullPath, FileMode.Create, FileAccess.Write))
				{
					fs.Write(List, 0, List.Length);
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// CoEデータダウンロードファイルを作成して一時フォルダ内に書き込む
		/// </summary>
		/// <param name="p_dstFileName">作成ファイル名</param>
		/// <param name="p_coeDataList">CoEデータ格納クラス</param>
		/// <param name="p_startIndex">開始インデックス</param>
		/// <param name="p_endIndex">終了インデックス</param>
		/// <returns>ファイル生成結果</returns>
		public static bool makeToolCommCoeDataDownloadFileFromObjectDictionaryList(string p_dstFileName, ObjectDictionaryList p_coeDataList, 
                                                            ushort p_startIndex, ushort p_endIndex, 
                                                            int p_state, bool p_fromDownloadToSlave)
		{
			// Like makeToolCommCoeDataDownloadFile, but reads the dictionary's key/value pairs and
			// keeps only objects whose flags allow writing in p_state. When the file is meant for
			// a download to the slave, two keys are optionally skipped.
			if (!EcFuncs.CreateWorkFolderForDownloadTempFiles())
			{
				return false;
			}

			string fileFullPath = Path.Combine(EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH, p_dstFileName);

			try
			{
                // The filter treats each key as index × 256 + sub-index, so indexes 0x1600 through
                // 0x1603 select keys 0x160000 through 0x1603FF, every sub-index included.
                uint startKey = (uint)(p_startIndex * 256);
                uint endKey = (uint)(p_endIndex * 256 + 255);
				var coeDataList = p_coeDataList.getList().Where(x => (x.Key >= startKey && x.Key <= endKey));

				byte[] List;

				List<byte> tmpByte = new List<byte>();

				foreach (KeyValuePair<uint,ObjectDictionaryList.TObjects> data in coeDataList)
				{
                    // p_state is cast to EcEtherCatState. A state with no matching write flag,
                    // such as EInit, leaves the file empty, but the file is still written.
                    if (EcFuncs.checkCoeCanWrite((EcFuncs.EcEtherCatState)p_state, data.Value.flags))
                    {
                        ObjectDictionaryList.TObjects obj = data.Value;

                        //Download時 特定オブジェクトを除外する
                        if ((p_fromDownloadToSlave) &&
                            ((data.Key == 0x101001) || ((data.Key == 0x609800) && (((SByte)obj.settingValue) == 0))))
                        {
                            // With p_fromDownloadToSlave, key 0x101001 is always left out, and key
                            // 0x609800 is left out when its value is 0. That value is unboxed as
                            // SByte, so any other boxed type throws and the method returns false.
                            continue;
                        }


                        byte[] stock;
                        // From here the record layout matches makeToolCommCoeDataDownloadFile: a
                        // size word counting the words after it, six header words, then the value
                        // bytes.
                        UInt16 dataSize = obj.dataTotalSize;
                        UInt16 nameSize = 0;
                        UInt16 lstOffset = 0;

                        // The bit length is rounded up to bytes and then to words: 40 bits give 5
                        // bytes and 3 words, so the size word is 9.
                        if ((obj.bitLength % TBITSIZE.BYTE) > 0)
                        {
                            nameSize = (UInt16)(obj.bitLength / TBITSIZE.BYTE + 1);
                        }
                        else
                        {
                            nameSize = (UInt16)(obj.bitLength / TBITSIZE.BYTE);
                        }

                        if (nameSize % 2 > 0)
                        {
                            lstOffset = (UInt16)((nameSize + 1) / 2);
                        }
                        else
                        {
                            lstOffset = (UInt16)(nameSize / 2);
                        }

                        //データトータルサイズ
                        stock = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((UInt16)(6 + lstOffset)));

                        for (int i = 0; i < stock.Length; i++)
                        {
                            tmpByte.Add(stock[i]);
                        }

                        //index
                        stock = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes(obj.index));

                        for (int i = 0; i < stock.Length; i++)
                        {
                            tmpByte.Add(stock[i]);
                        }

                        //subIndex
                        stock = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes(obj.subIndex));

                        for (int i = 0; i < stock.Length; i++)
                        {
                            tmpByte.Add(stock[i]);
                        }

                        //reserved
                        tmpByte.Add(0);
                        tmpByte.Add(0);

                        //datatype
                        stock = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((UInt16)obj.ecType));

                        for (int i = 0; i < stock.Length; i++)
                        {
                            tmpByte.Add(stock[i]);
                        }

                        //bitlength
                        stock = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes(obj.bitLength));

                        for (int i = 0; i < stock.Length; i++)
                        {
                            tmpByte.Add(stock[i]);
                        }

                        //flags
                        tmpByte.Add(0);
                        tmpByte.Add(0);

                        //name
                        UInt16 NameByteSize = obj.nameSize;
                        UInt16 wordSize = 0;

                        if (NameByteSize % 2 > 0)
                        {
                            wordSize = (UInt16)((NameByteSize + 1) / 2);
                        }
                        else
                        {
                            wordSize = (UInt16)(NameByteSize / 2);
                        }

                        byte[] lstBytes = null;

                        switch (obj.ecType)
                        {
                            case ObjectDictionaryList.ENUM_EC_TYPE.BOOLEAN:
                                UInt16 tmp = 0;
                                if ((Boolean)obj.settingValue)
                                {
                                    tmp = 0x01;
                                }
                                lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes(tmp));
                                break;
                            case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER8:
                                lstBytes = new byte[2];
                                lstBytes[0] = 0;
                                lstBytes[1] = (byte)((sbyte)obj.settingValue);
                                break;
                            case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED8:
                                lstBytes = new byte[2];
                                lstBytes[0] = 0;
                                lstBytes[1] = (byte)((byte)obj.settingValue);
                                break;
                            case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED16:
                                // Value encodings match makeToolCommCoeDataDownloadFile: one
                                // big-endian word for 8- and 16-bit values, and low word first for
                                // wider integers.
                                lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((UInt16)obj.settingValue));
                                break;
                            case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER16:
                                lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((Int16)obj.settingValue));
                                break;
                            case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED24:
                            case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED32:
                                lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((UInt32)obj.settingValue));
                                break;
                            case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER24:
                            case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER32:
                                lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((Int32)obj.settingValue));
                                break;
                            case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED40:
                            case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED48:
                            case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED56:
                            case ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED64:
                                lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((UInt64)obj.settingValue));
                                Array.Resize(ref lstBytes, lstOffset * 2);
                                break;
                            case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER40:
                            case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER48:
                            case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER56:
                            case ObjectDictionaryList.ENUM_EC_TYPE.INTEGER64:
                                lstBytes = EcFuncs.convByteOrderToWordOrder(BitConverter.GetBytes((Int64)obj.settingValue));
                                Array.Resize(ref lstBytes, lstOffset * 2);
                                break;
                            case ObjectDictionaryList.ENUM_EC_TYPE.VISIBLE_STRING:
                                string tmpVisibleString = string.Empty;
                                // Strings are fitted to bitLength / 8 bytes including a trailing
                                // NUL, then written with their word order reversed.
                                if (obj.stringValue.TrimEnd().Length > obj.bitLength / TBITSIZE.BYTE - 1)
                                {
                                    tmpVisibleString = obj.stringValue.TrimEnd().Substring(0, obj.bitLength / TBITSIZE.BYTE - 1);
                                }
                                else
                                {
                                    tmpVisibleString = obj.stringValue.TrimEnd().PadRight(obj.bitLength / TBITSIZE.BYTE - 1, ' ');
                                }

                                tmpVisibleString += '\0';
                                lstBytes = StringGetByteAscii(tmpVisibleString);
                                Array.Resize(ref lstBytes, (dataSize - (6 + wordSize)) * 2);
                                UInt16[] tmpWord = convByteArrayToUshortWordArray(lstBytes, false);
                                Array.Reverse(tmpWord);
                                lstBytes = convWordArrayToByteArray(tmpWord, false);
                                break;
                            case ObjectDictionaryList.ENUM_EC_TYPE.UNICODE_STRING:
                                lstBytes = StringGetByteUnicode(obj.stringValue, (UInt32)(dataSize - (6 + NameByteSize / 2)));
                                break;
                            case ObjectDictionaryList.ENUM_EC_TYPE.OCTET_STRING:
                                UInt16 buf = (UInt16)(obj.bitLength / TBITSIZE.BYTE);
                                if (buf % 2 > 0)
                                {
                                    buf++;
                                }
                                byte[] tmpOctet = new byte[(UInt16)buf];
                                Array.Copy(obj.rawValue, tmpOctet, (UInt16)buf);
                                lstBytes = tmpOctet;
                                break;
                            case ObjectDictionaryList.ENUM_EC_TYPE.NULL:
                                break;
                            default:
                                // An unsupported data type stops the method with false before the
                                // file is opened.
                                return false;
                        }

                        if (lstBytes != null)
                        {
                            for (int i = 0; i < lstBytes.Length; i++)
                            {
                                tmpByte.Add(lstBytes[i]);
                            }
                        }
                    }
				}


				List = tmpByte.ToArray();

				using (FileStream fs = new FileStream(fileFullPath, FileMode.Create, FileAccess.Write))
				{
					fs.Write(List, 0, List.Length);
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

        /// <summary>
        /// EtherCATのステータスで通信オブジェクトが書込可能か判定する
        /// </summary>
        /// <param name="p_state">EtherCATのステータス</param>
        /// <param name="p_flags">フラグ情報</param>
        /// <returns>書込可否</returns>
        public static bool checkCoeCanWrite(EcEtherCatState p_state, List<ObjectDictionaryList.ECoeOdFlags> p_flags)
        {
            // Each state looks for its own write flag in the list: EOp needs EOpAccessWrite,
            // EPreop needs EPreOpAccessWrite and ESafeop needs ESafeOpAccessWrite. Every other
            // state returns false, and a null flags list throws.
            if (p_state == EcFuncs.EcEtherCatState.EOp)
            {
                if (p_flags.Contains(ObjectDictionaryList.ECoeOdFlags.EOpAccessWrite))
                {
                    return true;
                }
            }
            else if (p_state == EcFuncs.EcEtherCatState.EPreop)
            {
                if (p_flags.Contains(ObjectDictionaryList.ECoeOdFlags.EPreOpAccessWrite))
                {
                    return true;
                }
            }
            else if (p_state == EcFuncs.EcEtherCatState.ESafeop)
            {
                if (p_flags.Contains(ObjectDictionaryList.ECoeOdFlags.ESafeOpAccessWrite))
                {
                    return true;
                }
            }

            return false;
        }

		/// <summary>
		/// Tool通信で出力したマスタインフォメーションファイルを返却する
		/// </summary>
		/// <param name="p_tgtFileName">対象とするファイル名</param>
		/// <param name="p_MasterInformation">マスタインフォメーション情報格納リスト</param>
		/// <returns>true：成功</returns>
		public static bool convertToolCommMasterInformationData(string p_tgtFileName,out TMasterInformationData p_MasterInformation)
		{
			// The output starts as a zeroed struct and is filled only when the file exists and is
			// exactly 12 bytes long.
			p_MasterInformation = new TMasterInformationData();
			string readTargetFilepath = string.Empty;

			// ファイル存在チェック
			if (!string.IsNullOrEmpty(p_tgtFileName))
			{
				readTargetFilepath = EcFuncs.TEMP_DIRECTORY_UPLOAD_PATH + @"\" + p_tgtFileName;

				if (!File.Exists(readTargetFilepath))
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			try
			{
				byte[] readBytes = File.ReadAllBytes(readTargetFilepath);

				if (readBytes.Length == TOOLCOMM_MASTERINFOR_FILE_SIZE)
				{
					// The counts are little-endian words at offsets 0 and 2. The four flags are
					// the bytes at 4, 6, 8 and 10, each true only when equal to 0x01; the odd
					// bytes between them are not read.
					EcFuncs.EndianConvToNum(readBytes, ref p_MasterInformation.nNumberOfFoundSlaves,EcFuncs.Endian.Little,0);
					EcFuncs.EndianConvToNum(readBytes, ref p_MasterInformation.nNumberOfDCSlaves, EcFuncs.Endian.Little, 2);
					EcFuncs.EndianConvToBool(readBytes, ref p_MasterInformation.bDcInSync, EcFuncs.Endian.Little, 4);
					EcFuncs.EndianConvToBool(readBytes, ref p_MasterInformation.bToporogyOk, EcFuncs.Endian.Little, 6);
					EcFuncs.EndianConvToBool(readBytes, ref p_MasterInformation.bLinkConnected, EcFuncs.Endian.Little, 8);
					EcFuncs.EndianConvToBool(readBytes, ref p_MasterInformation.bSlavesInMasterState, EcFuncs.Endian.Little, 10);
				}
				else {
					return false;
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Tool通信で出力したESMデータを返却する
		/// </summary>
		/// <param name="p_tgtFileName">対象とするファイル名</param>
		/// <param name="p_ReqESM">ESM情報</param>
		/// <returns>true：成功</returns>
		public static bool convertToolCommEsmData(string p_tgtFileName,out ushort p_ReqESM)
		{
			// p_ReqESM stays 0 unless the file exists and is exactly two bytes long.
			p_ReqESM = 0;
			string readTargetFilepath = string.Empty;

			// ファイル存在チェック
			if (!string.IsNullOrEmpty(p_tgtFileName))
			{
				readTargetFilepath = EcFuncs.TEMP_DIRECTORY_UPLOAD_PATH + @"\" + p_tgtFileName;

				if (!File.Exists(readTargetFilepath))
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			try
			{
				byte[] readBytes = File.ReadAllBytes(readTargetFilepath);

				if (readBytes.Length == TOOLCOMM_ESM_FILE_SIZE)
				{
					// The two bytes are read with the first as the high byte: {0x00, 0x08} gives
					// 8.
					p_ReqESM = EcFuncs.ConvByteArrayToWordValue(readBytes, 0);
				}
				else
				{
					return false;
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// ESM情報ダウンロードファイルを作成して一時フォルダ内に書き込む
		/// </summary>
		/// <param name="p_dstFileName">作成ファイル名</param>
		/// <param name="p_ReqESM">ESM情報格納リスト</param>
		/// <returns>ファイル生成結果</returns>
		public static bool makeToolCommEsmDataDownloadFile(string p_dstFileName,EsmOperation  p_ReqESM)
		{
			try
			{
				if (!CreateWorkFolderForDownloadTempFiles())
				{
					return false;
				}

				string fileFullPath = Path.Combine(TEMP_DIRECTORY_DOWNLOAD_PATH, p_dstFileName);

				// The ESM request is written as a two-byte little-endian word, replacing any
				// existing file.
				byte[] write = NumGetByte((ushort)p_ReqESM, EcFuncs.Endian.Little);

				File.WriteAllBytes(fileFullPath, write);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

        /// <summary>
        /// ESCのインデックス範囲から取得対象のアドレス範囲を算出する
        /// </summary>
        /// <param name="p_StartIndex">開始インデックス</param>
        /// <param name="p_EndIndex">終了インデックス</param>
        /// <param name="p_StartAddress">開始アドレス</param>
        /// <param name="p_EndAddress">終了アドレス</param>
        /// <returns>true：成功</returns>
        public static bool convEscIndexToAddress(ushort p_StartIndex, ushort p_EndIndex, out ushort p_StartAddress, out ushort p_EndAddress)
        {
            // Returns the lowest start and highest end byte address of the registers whose start
            // address lies in p_StartIndex..p_EndIndex, loading the register map first if needed.
            // With no register in range, the outputs stay 0xFFFF and 0 and the method still
            // returns true.
            p_StartAddress = 0;
            p_EndAddress = 0;

            try
            {
                if (escRegisterMap == null || escRegisterMap.Count() == 0)
                {
                    initializeEscRegisterDictionary();
                }

                var filteredMap = escRegisterMap.Where(x => (x.Key >= p_StartIndex && x.Key <= p_EndIndex));

                ushort startAddress = ushort.MaxValue;
                ushort endAddress = 0;

                foreach (KeyValuePair<ushort, Tuple<string, ushort, string, List<TEscTableData>>> register in filteredMap)
                {
                    ushort registerStart = register.Key;
                    // Item2 is the register size in bits, rounded up to bytes here. A 16-bit
                    // register at 0x0010 ends at 0x0011; adding an 8-bit one at 0x0012 makes the
                    // range 0x0010 to 0x0012.
                    ushort byteSize = (ushort)(register.Value.Item2 / TBITSIZE.BYTE);
                    if (register.Value.Item2 % TBITSIZE.BYTE > 0)
                    {
                        byteSize++;
                    }
                    ushort registerEnd = (ushort)(register.Key + byteSize - 1);

                    startAddress = Math.Min(startAddress, registerStart);
                    endAddress = Math.Max(endAddress, registerEnd);
                }

                p_StartAddress = startAddress;
                p_EndAddress = endAddress;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tool通信で出力したESCデータファイルを返却する
        /// </summary>
        /// <param name="p_tgtFileName">対象とするファイル名</param>
		/// <param name="p_startIndex">開始インデックス</param>
		/// <param name="p_endIndex">終了インデックス</param>
		/// <param name="p_EscRegisterList">ESCデータ情報格納リスト</param>
        /// <returns>true：成功</returns>
        public static bool convertToolCommEscData(string p_tgtFileName, ushort p_startIndex, ushort p_endIndex, out List<TEscRegisterData> p_EscRegisterList)
        {
            // Reads an upload file of 4-byte records (address low, address high, one unused byte,
            // value byte) and rebuilds registers. Each record's address is looked up in the
            // register map. If it is not a register start, the record is skipped; otherwise the
            // next byteLength records supply the register's bytes in order.
            p_EscRegisterList = new List<TEscRegisterData>();

            string readTargetFilepath = string.Empty;

            // ファイル存在チェック
            if (!string.IsNullOrEmpty(p_tgtFileName))
            {
                readTargetFilepath = EcFuncs.TEMP_DIRECTORY_UPLOAD_PATH + @"\" + p_tgtFileName;

                if (!File.Exists(readTargetFilepath))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            // ファイルオープン
            byte[] readBytes;
            if (!ReadToolCommDataFile(readTargetFilepath, out readBytes))
            {
                return false;
            }

            try
            {
                // 数値をviewコンバートリストに格納
                ushort counter = 0;
                while (true)
                {
                    TEscRegisterData data;
                    // The address is the little-endian word at counter: bytes 0x20 0x01 give
                    // 0x0120.
                    if (!createEscRegisterData((ushort)((readBytes[counter+1] << 8)+ readBytes[counter]), out data))
                    {
                        // An address that starts no known register skips exactly one 4-byte
                        // record, and reaching the end of the data stops the loop.
                        counter += 1;
                        counter += 1;
                        counter += 1;
                        counter += 1;
                        if (readBytes.Count() <= counter)
                        {
                            break;
                        }
                        continue;
                    }

                    // For a 2-byte register at 0x0120, the records 20 01 00 v0 and 21 01 00 v1
                    // give valueBytes {v0, v1}. Only the first record's address is checked; the
                    // following records are taken as consecutive.
                    byte[] srcByte = new byte[data.byteLength];

                    for (int i = 0; i < data.byteLength; i++)
                    {
                        // Three increments step over the address and the unused byte; the fourth
                        // byte is taken and counter moves past it.
                        counter += 1;
                        counter += 1;
                        counter += 1;
                        srcByte[i] = readBytes[counter++];
                    }

                    if (srcByte != null && srcByte.Count() > 0)
                    {
                        data.valueBytes = srcByte;
                    }

                    object value;
                    byte[] valueAry;
                    string valueString;
                    // The whole register is decoded from bit 0 over bitLength bits into its
                    // numeric value and display text.
                    if (!getValueDataInByteArray(data.valueBytes, 0, data.bitLength, out value, out valueAry, out valueString))
                    {
                        return false;
                    }

                    data.value = value;
                    data.valueString = valueString;

                    // サブテーブル編集
                    List<TEscTableData> _mew_TableList = new List<TEscTableData>();
                    // Each bit field is decoded from the register bytes at its startBit. The new
                    // entries copy bitLength, description, bit range and type, but leave
                    // bitsString, enumString and enumValues unset.
                    for (int i = 0; i < data.subTables.Count(); i++)
                    {
                        TEscTableData lst_TableData = new TEscTableData();

                        object buf;
                        string buf2;
                        byte[] buf3;
                        if (!getValueDataInByteArray(data.valueBytes, data.subTables[i].startBit, data.subTables[i].bitLength, out buf, out buf3, out buf2))
                        {
                            return false;
                        }

                        lst_TableData.bitLength = data.subTables[i].bitLength;
                        lst_TableData.description = data.subTables[i].description;
                        lst_TableData.endBit = data.subTables[i].endBit;
                        lst_TableData.startBit = data.subTables[i].startBit;
                        lst_TableData.typeString = data.subTables[i].typeString;
                        lst_TableData.value = buf;
                        lst_TableData.valueString = buf2;
                        lst_TableData.valueBytes = buf3;

                        _mew_TableList.Add(lst_TableData);
                    }

                    // createEscRegisterData hands out the list stored in escRegisterMap, so
                    // assigning a new list here leaves the shared definition untouched.
                    data.subTables = _mew_TableList;

                    p_EscRegisterList.Add(data);

                    // The loop ends once counter reaches the data length.
                    if (readBytes.Count() <= counter)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ESC情報ダウンロードファイル(Register単位)を作成して一時フォルダ内に書き込む
        /// </summary>
        /// <param name="p_dstFileName">作成ファイル名</param>
        /// <param name="p_EscRegisterData">ESCデータ格納情報</param>
        /// <returns>ファイル生成結果</returns>
        public static bool makeToolCommEscDataDownloadFileByRegister(string p_dstFileName, TEscRegisterData p_EscRegisterData)
        {
            // Writes one 4-byte record per register byte: address little-endian (index + i), 0x00,
            // value. A 2-byte register at 0x0120 holding {0xAA, 0xBB} gives 20 01 00 AA 21 01 00
            // BB.
            if (!EcFuncs.CreateWorkFolderForDownloadTempFiles())
            {
                return false;
            }

            string fileFullPath = Path.Combine(EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH, p_dstFileName);

            try
            {
                // Merges edited bit-field values into valueBytes first, so the written bytes
                // include them.
                if (!p_EscRegisterData.rebuildRegisterValue())
                {
                    return false;
                }

                // Escファイル作成
                byte[] writeList = new byte[p_EscRegisterData.valueBytes.Length * 4];
                UInt16 zero = 0;
                for (int i = 0; i < p_EscRegisterData.valueBytes.Count(); i++)
                {
                    byte[] adrBytes = new byte[2];
                    // index + i is an int, so NumGetByte returns four bytes and only the low two
                    // are used.
                    adrBytes = EcFuncs.NumGetByte(p_EscRegisterData.index + i, EcFuncs.Endian.Little);
                    writeList[zero++] = adrBytes[0];
                    writeList[zero++] = adrBytes[1];
                    writeList[zero++] = 0x00;
                    writeList[zero++] = p_EscRegisterData.valueBytes[i];
                }

                // Escファイル書き込み
                File.WriteAllBytes(fileFullPath, writeList);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ESC情報ダウンロードファイル(Register単位)を作成して一時フォルダ内に書き込む
        /// </summary>
        /// <param name="p_dstFileName">作成ファイル名</param>
        /// <param name="p_registerData">Register情報</param>
        /// <param name="p_registerValue">Register値(ユーザーが突っ込んだ値)</param>
        /// <returns>ファイル生成結果</returns>
        public static bool makeToolCommEscDataDownloadFileByRegisterWithValue(string p_dstFileName, TEscRegisterData p_registerData, object p_registerValue)
        {
            // Converts p_registerValue according to the register's type and writes it in the same
            // 4-byte records as the register-based variant. Convert throws on out-of-range or
            // unparsable input, and that is returned as false.
            if (!EcFuncs.CreateWorkFolderForDownloadTempFiles())
            {
                return false;
            }

            string fileFullPath = Path.Combine(EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH, p_dstFileName);
            ushort index = p_registerData.index;

            try
            {
                byte[] regBytes;
                switch (p_registerData.typeString)
                {
                    case "USINT":
                        // Integer types are written little-endian at the width of the converted
                        // type, so UINT24 and UINT48 produce 4 and 8 records rather than
                        // byteLength records.
                        regBytes = EcFuncs.NumGetByte(Convert.ToByte(p_registerValue), EcFuncs.Endian.Little);
                        break;
                    case "UINT":
                        regBytes = EcFuncs.NumGetByte(Convert.ToUInt16(p_registerValue), EcFuncs.Endian.Little);
                        break;
                    case "UINT24":
                    case "UDINT":
                        regBytes = EcFuncs.NumGetByte(Convert.ToUInt32(p_registerValue), EcFuncs.Endian.Little);
                        break;
                    case "UINT48":
                    case "ULINT":
                        regBytes = EcFuncs.NumGetByte(Convert.ToUInt64(p_registerValue), EcFuncs.Endian.Little);
                        break;
                    default:
                        if (p_registerData.typeString.Contains((TEC_DATATYPE_STRING.BITS).Trim()))
                        {
                            // Bit-field registers take hex text: spaces are removed, then the text
                            // is padded with '0' or cut to byteLength * 2 digits. "12 34" for 3
                            // bytes becomes "123400", i.e. {0x12, 0x34, 0x00}. A null from
                            // HexStringGetByte makes the next line throw, which returns false.
                            regBytes = EcFuncs.HexStringGetByte(p_registerValue.ToString().Trim().Replace(" ", string.Empty).PadRight(p_registerData.byteLength * 2, '0').Substring(0, p_registerData.byteLength * 2), string.Empty, string.Empty, string.Empty);
                        }
                        else
                        {
                            // Any other type string cannot be converted and ends with false.
                            return false;
                        }
                        break;
                }


                // Escファイル作成
                byte[] writeList = new byte[regBytes.Length * 4];
                UInt16 zero = 0;
                for (int i = 0; i < regBytes.Count(); i++)
                {
                    byte[] adrBytes = new byte[2];
                    adrBytes = EcFuncs.NumGetByte(index + i, EcFuncs.Endian.Little);
                    writeList[zero++] = adrBytes[0];
                    writeList[zero++] = adrBytes[1];
                    writeList[zero++] = 0x00;
                    writeList[zero++] = regBytes[i];
                }

                // Escファイル書き込み
                File.WriteAllBytes(fileFullPath, writeList);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ESC情報ダウンロードファイル(Table単位)を作成して一時フォルダ内に書き込む
        /// </summary>
        /// <param name="p_dstFileName">作成ファイル名</param>
        /// <param name="p_index">インデックス値</param>
        /// <param name="p_bitsString">BITS表現</param>
        /// <param name="p_registerValue">Register値(ユーザーが突っ込んだ値)</param>
        /// <param name="p_tableValue">Table値(ユーザーが突っ込んだ値)</param>
        /// <returns>ファイル生成結果</returns>
        public static bool makeToolCommEscDataDownloadFileBySubTable(string p_dstFileName, ushort p_index, string p_bitsString, object p_tableValue, object p_registerValue)
        {
            // Writes only the register bytes covered by one bit field. The full register value
            // supplies the surrounding bits, and the table value replaces the field's bits.
            string fileFullPath = string.Empty;
            string registerTypeString = string.Empty;
            string subTypeString = string.Empty;

            if (!EcFuncs.CreateWorkFolderForDownloadTempFiles())
            {
                return false;
            }

            fileFullPath = Path.Combine(EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH, p_dstFileName);

            if (escRegisterMap == null || escRegisterMap.Count() == 0)
            {
                initializeEscRegisterDictionary();
            }

            TEscRegisterData escRegisterData;
            if (!createEscRegisterData(p_index, out escRegisterData))
            {
                return false;
            }

            registerTypeString = escRegisterData.typeString;

            try
            {
                string startBitString = string.Empty;
                string endBitString = string.Empty;

                // The bits text is "end:start", as in the register XML, so "7:4" gives start 4 and
                // end 7. A single number names a one-bit field.
                if (p_bitsString.Contains(':'))
                {
                    startBitString = p_bitsString.Trim().Substring(p_bitsString.IndexOf(':') + 1);
                    endBitString = p_bitsString.Trim().Substring(0, p_bitsString.IndexOf(':'));
                }
                else
                {
                    startBitString = p_bitsString.Trim();
                    endBitString = p_bitsString.Trim();
                }

                ushort startBit;
                ushort endBit;

                if (!ushort.TryParse(startBitString, out startBit))
                {
                    return false;
                }

                if (!ushort.TryParse(endBitString, out endBit))
                {
                    return false;
                }

                // FirstOrDefault on a struct list returns a default struct with a null
                // description, which marks a field that was not found.
                TEscTableData SubTableData = escRegisterData.subTables.FirstOrDefault(x => x.startBit == startBit && x.endBit == endBit);
                if (SubTableData.description == null)
                {
                    return false;
                }

                subTypeString = SubTableData.typeString;

                // First and last byte of the field within the register: bits 12 to 14 both lie in
                // byte 1.
                ushort startByte = (ushort)(startBit / TBITSIZE.BYTE);
                ushort endByte = (ushort)(endBit / TBITSIZE.BYTE);

                byte[] registerValue;
                switch (registerTypeString)
                {
                    case "USINT":
                        registerValue = EcFuncs.NumGetByte(Convert.ToByte(p_registerValue), EcFuncs.Endian.Little);
                        break;
                    case "UINT":
                        registerValue = EcFuncs.NumGetByte(Convert.ToUInt16(p_registerValue), EcFuncs.Endian.Little);
                        break;
                    case "UINT24":
                    case "UDINT":
                        registerValue = EcFuncs.NumGetByte(Convert.ToUInt32(p_registerValue), EcFuncs.Endian.Little);
                        break;
                    case "UINT48":
                    case "ULINT":
                        registerValue = EcFuncs.NumGetByte(Convert.ToUInt64(p_registerValue), EcFuncs.Endian.Little);
                        break;
                    default:
                        if(registerTypeString.Contains((TEC_DATATYPE_STRING.BITS).Trim()))
                        {
                            // Bit-field register and table values are hex text with
                            // space-separated bytes.
                            registerValue = EcFuncs.HexStringGetByte(p_registerValue.ToString(),
                                                                " ", string.Empty, string.Empty);
                        }
                        else
                        {
                            return false;
                        }
                        break;
                }

                byte[] tableValue;
                switch (subTypeString)
                {
                    case "USINT":
                        tableValue = EcFuncs.NumGetByte(Convert.ToByte(p_tableValue), EcFuncs.Endian.Little);
                        break;
                    case "UINT":
                        tableValue = EcFuncs.NumGetByte(Convert.ToUInt16(p_tableValue), EcFuncs.Endian.Little);
                        break;
                    case "UINT24":
                    case "UDINT":
                        tableValue = EcFuncs.NumGetByte(Convert.ToUInt32(p_tableValue), EcFuncs.Endian.Little);
                        break;
                    case "UINT48":
                    case "ULINT":
                        tableValue = EcFuncs.NumGetByte(Convert.ToUInt64(p_tableValue), EcFuncs.Endian.Little);
                        break;
                    default:
                        if(subTypeString.Contains((TEC_DATATYPE_STRING.BITS).Trim()))
                        {
                            tableValue = EcFuncs.HexStringGetByte(p_tableValue.ToString(),
                                                                " ", string.Empty, string.Empty);
                        }
                        else
                        {
                            return false;
                        }
                        break;
                }

                // 書き換え対象バイトの抽出
                byte[] newProcessAry = new byte[endByte - startByte + 1];

                // The slice takes the affected bytes from the full register value. registerValue
                // must be at least endByte + 1 bytes long, or indexing throws and the method
                // returns false.
                for (int i = startByte; i <= endByte; i++)
                {
                    newProcessAry[i - startByte] = registerValue[i];
                }

                // Same bit merge as rebuildRegisterValue: field bit k of tableValue goes to
                // register bit startBit + k. With startBit 12, length 3, table value 5 and
                // register 0x0000, the slice {0x00} gets bits 4, 5 and 6 set to 1, 0 and 1 and
                // becomes 0x50.
                ushort bitCounter = 0;
                int bitRestInt = SubTableData.bitLength;
                int divideStart = SubTableData.startBit % TBITSIZE.BYTE;

                for (ushort i = 0; i < newProcessAry.Length; i++)
                {
                    for (ushort j = 0; j < TBITSIZE.BYTE; j++)
                    {
                        if (divideStart <= 0 && bitRestInt > 0)
                        {
                            if (EcFuncs.checkBitFlag(tableValue, bitCounter))
                            {
                                newProcessAry[i] |= (byte)(Math.Pow(2, j));
                            }
                            else
                            {
                                newProcessAry[i] &= (byte)~(byte)(Math.Pow(2, j));
                            }
                            bitCounter++;
                            bitRestInt--;
                        }
                        divideStart--;
                    }
                }

                // Escファイル作成
                byte[] writeList = new byte[newProcessAry.Count() * 4];
                UInt16 zero = 0;
                for (int i = 0; i < newProcessAry.Count(); i++)
                {
                    byte[] adrBytes = new byte[2];
                    // Addresses start at the field's first byte. In the example above only 0x50 is
                    // written, at p_index + 1.
                    adrBytes = EcFuncs.NumGetByte(p_index + startByte + i, EcFuncs.Endian.Little);
                    writeList[zero++] = adrBytes[0];
                    writeList[zero++] = adrBytes[1];
                    writeList[zero++] = 0x00;
                    writeList[zero++] = newProcessAry[i];
                }
                // Escファイル書き込み
                File.WriteAllBytes(fileFullPath, writeList);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tool通信で出力したEEPROMデータファイルを返却する
        /// </summary>
        /// <param name="p_tgtFileName">対象とするファイル名</param>
		/// <param name="p_startIndex">開始インデックス</param>
		/// <param name="p_endIndex">終了インデックス</param>
        /// <param name="p_EepromDataList">EEPROMデータ情報格納リスト</param>
        /// <returns>true：成功</returns>
        public static bool convertToolCommEepromData(string p_tgtFileName, ushort p_startIndex, ushort p_endIndex, out List<TEEPROMData> p_EepromDataList)
        {
            // Decodes an EEPROM upload file made of the same 4-byte records as the ESC reader,
            // loading eepromMap first if it is empty. Record addresses count bytes while the map
            // counts words, so the address is halved before lookup. The next byteLength records
            // then give the entry's bytes.
            p_EepromDataList = new List<TEEPROMData>();

            string readTargetFilepath = string.Empty;
            if (eepromMap == null || eepromMap.Count() == 0)
            {
                initializeEEPRomDictionary();
            }
            // ファイル存在チェック
            if (!string.IsNullOrEmpty(p_tgtFileName))
            {
                readTargetFilepath = EcFuncs.TEMP_DIRECTORY_UPLOAD_PATH + @"\" + p_tgtFileName;

                if (!File.Exists(readTargetFilepath))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            // ファイルオープン
            byte[] readBytes;
            if (!ReadToolCommDataFile(readTargetFilepath, out readBytes))
            {
                return false;
            }

            try
            {
                // 数値をviewコンバートリストに格納
                ushort counter = 0;
                while (true)
                {
                    ushort value = (ushort)((readBytes[counter + 1] << 8) + readBytes[counter]);

                    TEEPROMData data;
                    // An entry at word offset 4 is found from byte address 8. An address that
                    // starts no entry skips one record.
                    if (!createEepromData((ushort)(value / 2), out data))
                    {
                        counter += 1;
                        counter += 1;
                        counter += 1;
                        counter += 1;
                        if (readBytes.Count() <= counter)
                        {
                            break;
                        }
                        continue;
                    }

                    byte[] srcByte = new byte[data.byteLength];

                    for (int i = 0; i < data.byteLength; i++)
                    {
                        counter += 1;
                        counter += 1;
                        counter += 1;
                        srcByte[i] = readBytes[counter++];
                    }

                    if (srcByte != null && srcByte.Count() > 0)
                    {
                        data.valueBytes = srcByte;
                    }

                    object value2;
                    byte[] valueAry;
                    string valueString;
                    // EEPROM entries are decoded over their full byte length, so 4 bytes become a
                    // 32-bit value with display text.
                    if (!getValueDataInByteArray(data.valueBytes, 0, (UInt16)(data.byteLength * TBITSIZE.BYTE), out value2, out valueAry, out valueString))
                    {
                        return false;
                    }

                    data.value = value2;
                    data.valueString = valueString;

                    p_EepromDataList.Add(data);

                    if (readBytes.Count() <= counter)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// APIで利用するEEPROM情報ダウンロードファイルを作成して一時フォルダ内に書き込む
        /// </summary>
        /// <param name="p_dstFileName">作成ファイル名</param>
        /// <param name="p_index">インデックス値</param>
        /// <param name="p_value">設定する値</param>
        /// <returns>ファイル生成結果</returns>
        public static bool makeToolCommEepromDataDownloadFile(string p_dstFileName, ushort p_index, object p_value)
        {
            // Writes one entry's new value in 4-byte records (byte address little-endian, 0x00,
            // value byte). Only UINT and UDINT entries are accepted.
            if (!EcFuncs.CreateWorkFolderForDownloadTempFiles())
            {
                return false;
            }

            string fileFullPath = Path.Combine(EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH, p_dstFileName);

            try
            {

                TEEPROMData data;
                if (!createEepromData(p_index, out data))
                {
                    return false;
                }

                byte[] write;
                UInt16 lstSize = 0;
                switch (data.typeString)
                {
                    case "UINT":
                        // Convert.ToUInt64 throws on negative or non-numeric input, and the range
                        // test rejects values that do not fit, such as 70000 for UINT; both cases
                        // end in false.
                        if (Convert.ToUInt64(p_value) >= UInt16.MinValue && Convert.ToUInt64(p_value) <= UInt16.MaxValue)
                        {
                            write = NumGetByte(Convert.ToUInt16(p_value), EcFuncs.Endian.Little);
                        }
                        else
                        {
                            return false;
                        }
                        lstSize = 0x02;
                        break;
                    case "UDINT":
                        if (Convert.ToUInt64(p_value) >= UInt32.MinValue && Convert.ToUInt64(p_value) <= UInt32.MaxValue)
                        {
                            write = NumGetByte(Convert.ToUInt32(p_value), EcFuncs.Endian.Little);
                        }
                        else
                        {
                            return false;
                        }
                        lstSize = 0x04;
                        break;
                    default:
                        return false;
                }

				// One record per value byte: a UINT at word index 3 writes byte addresses 6 and 7.
				byte[] Eeprom = new byte[lstSize * 4];

				UInt16 idx = 0;
                for (int i = 0; i < lstSize; i++)
                {
					byte[] adrBytes = new byte[2];
					adrBytes = EcFuncs.NumGetByte((UInt16)(p_index * 2 + i), EcFuncs.Endian.Little);
					Eeprom[idx++] = adrBytes[0];
					Eeprom[idx++] = adrBytes[1];
					Eeprom[idx++] = 0x00;
					Eeprom[idx++] = write[i];
				}

				using (FileStream fs = new FileStream(fileFullPath, FileMode.Create, FileAccess.Write))
				{
					fs.Write(Eeprom, 0, Eeprom.Length);
				}
			}
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// EEPROM情報ダウンロードファイルを作成して一時フォルダ内に書き込む
        /// </summary>
        /// <param name="p_dstFileName">作成ファイル名</param>
        /// <param name="p_EepromData">EEPROMデータ格納情報</param>
        /// <returns>ファイル生成結果</returns>
        public static bool makeToolCommEepromDataDownloadFileFromStruct(string p_dstFileName, TEEPROMData p_EepromData)
        {
            if (!EcFuncs.CreateWorkFolderForDownloadTempFiles())
            {
                return false;
            }

            string fileFullPath = Path.Combine(EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH, p_dstFileName);

            try
            {
                // This layout differs from the record files: a 10-byte header, then the raw value
                // bytes. Bytes 0-1 hold, big-endian, the number of words after them, so 4 value
                // bytes give (14 - 2) / 2 = 6. Bytes 2-3 hold the index big-endian, and bytes 4-9
                // stay zero.
                byte[] write = new byte[p_EepromData.valueBytes.Length + 10];

                // データサイズ上書き
                Array.Copy(convByteOrderToWordOrder(EcFuncs.NumGetByte((UInt16)((((p_EepromData.valueBytes.Length + 10) - 2) / (TBITSIZE.WORD / TBITSIZE.BYTE))), EcFuncs.Endian.Little)), 0, write, 0, 2);
                // インデックス上書き
                Array.Copy(convByteOrderToWordOrder(EcFuncs.NumGetByte(p_EepromData.index , EcFuncs.Endian.Little)), 0, write, 2, 2);

                // EEPROMデータ本体上書き
                Array.Copy(p_EepromData.valueBytes, 0, write, 10, p_EepromData.valueBytes.Length);

                File.WriteAllBytes(fileFullPath, write);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tool通信で出力したPortStatusデータを返却する
        /// </summary>
        /// <param name="p_tgtFileName">対象とするファイル名</param>
        /// <param name="p_PortStatusData">ポートステータス格納クラス</param>
        /// <returns>true：成功</returns>
        public static bool convertToolCommPortStatusData(string p_tgtFileName, out TPortStatusData p_PortStatusData)
        {
			// Reads the port status upload file using the fixed offsets of TPORTSTATUS_DATAINFO.
			// The file must hold at least 20 bytes, or a copy throws and the method returns false.
			p_PortStatusData = new TPortStatusData();
			string readTargetFilepath = string.Empty;

			// ファイル存在チェック
			if (!string.IsNullOrEmpty(p_tgtFileName))
			{
				readTargetFilepath = EcFuncs.TEMP_DIRECTORY_UPLOAD_PATH + @"\" + p_tgtFileName;

				if (!File.Exists(readTargetFilepath))
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			// ファイルオープン
			byte[] readBytes;
			if (!ReadToolCommDataFile(readTargetFilepath, out readBytes))
			{
				return false;
			}

            // 値格納
			try
			{
				ushort ofs = 0;

				p_PortStatusData.rxErrorCounter = new byte[TPORTSTATUS_DATAINFO.BYTESIZE_RXERRORCOUNTER];
				// The raw 8-byte block keeps the file's interleaving: even offsets hold per-port
				// invalid frame counters and odd offsets hold per-port RX error counters.
				Array.Copy(readBytes, 0, p_PortStatusData.rxErrorCounter, 0, TPORTSTATUS_DATAINFO.BYTESIZE_RXERRORCOUNTER);

				// 以下 Port別に格納
				ofs = TPORTSTATUS_DATAINFO.OFFSET_RXERRORCOUNTER_PORT0;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.rxErrorCounter_Port0, EcFuncs.Endian.Little, ofs);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_RXERRORCOUNTER_PORT1;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.rxErrorCounter_Port1, EcFuncs.Endian.Little, ofs);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_RXERRORCOUNTER_PORT2;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.rxErrorCounter_Port2, EcFuncs.Endian.Little, ofs);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_RXERRORCOUNTER_PORT3;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.rxErrorCounter_Port3, EcFuncs.Endian.Little, ofs);

				// 以下 Port別に格納
				ofs = TPORTSTATUS_DATAINFO.OFFSET_INVALIDFRAMECOUNTER_PORT0;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.invalidFrameCounter_Port0, EcFuncs.Endian.Little, ofs);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_INVALIDFRAMECOUNTER_PORT1;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.invalidFrameCounter_Port1, EcFuncs.Endian.Little, ofs);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_INVALIDFRAMECOUNTER_PORT2;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.invalidFrameCounter_Port2, EcFuncs.Endian.Little, ofs);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_INVALIDFRAMECOUNTER_PORT3;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.invalidFrameCounter_Port3, EcFuncs.Endian.Little, ofs);

				p_PortStatusData.fwdRxCounter = new byte[TPORTSTATUS_DATAINFO.BYTESIZE_FWDRXCOUNTER];
				Array.Copy(readBytes, TPORTSTATUS_DATAINFO.OFFSET_FWDRXCOUNTER, p_PortStatusData.fwdRxCounter, 0, TPORTSTATUS_DATAINFO.BYTESIZE_FWDRXCOUNTER);

				// 以下 Port別に格納
				ofs = TPORTSTATUS_DATAINFO.OFFSET_FWDRXCOUNTER_PORT0;
				// Forwarded RX counters are single bytes at offsets 8 to 11, one per port.
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.fwdRxCounter_Port0, EcFuncs.Endian.Little, ofs);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_FWDRXCOUNTER_PORT1;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.fwdRxCounter_Port1, EcFuncs.Endian.Little, ofs);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_FWDRXCOUNTER_PORT2;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.fwdRxCounter_Port2, EcFuncs.Endian.Little, ofs);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_FWDRXCOUNTER_PORT3;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.fwdRxCounter_Port3, EcFuncs.Endian.Little, ofs);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_PROCUNITERRORCOUNTER;
				byte[] buff_ProcUnitErrorCounter = new byte[TPORTSTATUS_DATAINFO.BYTESIZE_PROCUNITERRORCOUNTER];
				Array.Copy(readBytes, ofs, buff_ProcUnitErrorCounter, 0, TPORTSTATUS_DATAINFO.BYTESIZE_PROCUNITERRORCOUNTER);

				// The processing unit and PDI counters are little-endian words at offsets 12 and
				// 14.
				EcFuncs.EndianConvToNum(buff_ProcUnitErrorCounter, ref p_PortStatusData.procUnitErrorCounter, EcFuncs.Endian.Little);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_PDIERRORCOUNTER;
				byte[] buff_PdiErrorCounter = new byte[TPORTSTATUS_DATAINFO.BYTESIZE_PDIERRORCOUNTER];
				Array.Copy(readBytes, ofs, buff_PdiErrorCounter, 0, TPORTSTATUS_DATAINFO.BYTESIZE_PDIERRORCOUNTER);

				EcFuncs.EndianConvToNum(buff_PdiErrorCounter, ref p_PortStatusData.pdiErrorCounter, EcFuncs.Endian.Little);

				p_PortStatusData.lostLinkCounter = new byte[TPORTSTATUS_DATAINFO.BYTESIZE_LOSTLINKCOUNTER];
				Array.Copy(readBytes, TPORTSTATUS_DATAINFO.OFFSET_LOSTLINKCOUNTER, p_PortStatusData.lostLinkCounter, 0, TPORTSTATUS_DATAINFO.BYTESIZE_LOSTLINKCOUNTER);

				// 以下 Port別に格納
				ofs = TPORTSTATUS_DATAINFO.OFFSET_LOSTLINKCOUNTER_PORT0;
				// Lost link counters are single bytes at offsets 16 to 19, one per port.
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.lostLinkCounter_Port0, EcFuncs.Endian.Little, ofs);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_LOSTLINKCOUNTER_PORT1;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.lostLinkCounter_Port1, EcFuncs.Endian.Little, ofs);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_LOSTLINKCOUNTER_PORT2;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.lostLinkCounter_Port2, EcFuncs.Endian.Little, ofs);

				ofs = TPORTSTATUS_DATAINFO.OFFSET_LOSTLINKCOUNTER_PORT3;
				EcFuncs.EndianConvToNum(readBytes, ref p_PortStatusData.lostLinkCounter_Port3, EcFuncs.Endian.Little, ofs);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
        }
		
		/// <summary>
		/// MINAS-A5B/MINAS-A6B の判定を行う
		/// </summary>
		/// <param name="p_vendorId">ベンダーID</param>
		/// <param name="p_productCode">製品コード</param>
		/// <returns>判定結果</returns>
		public static bool isLorvolinA5B_A6B(UInt32 p_vendorId,UInt32 p_productCode)
		{
			// ベンダーID
			if(p_vendorId != 0x0000066F)
			{
				// Requires vendor ID 0x0000066F; the product code test then looks only at the
				// code's top four bits.
				return false;
			}

			// 製品コード
			if(((p_productCode / 0x10000000 == 0x005) ||
				(p_productCode / 0x10000000 == 0x00D)) ||
			   (p_productCode / 0x10000000 == 0x006))
			{
				// Dividing by 0x10000000 keeps the top nibble, so any product code of the form
				// 0x5xxxxxxx, 0x6xxxxxxx or 0xDxxxxxxx matches.
				return true;
			}

			return false;
		}

		/// <summary>
		/// PID-SX-SC-GU3-03 の判定を行う
		/// </summary>
		/// <param name="p_vendorId">ベンダーID</param>
		/// <param name="p_productCode">製品コード</param>
		/// <returns>判定結果</returns>
		public static bool isPIDSX_SC_GU3_03(UInt32 p_vendorId, UInt32 p_productCode)
		{
			// ベンダーID
			if (p_vendorId != 0x00000621)
			{
				// Exact match on vendor ID 0x00000621 and product code 1.
				return false;
			}

			// 製品コード
			if(p_productCode == 0x00000001)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes a PIM file of 16-bit big-endian words to the given full path. It holds the axis
		/// count, then, for each axis not matched by isLorvolinA5B_A6B, its axis number, its record
		/// count and one record per existing mapping. Unlike the other builders, it does not use
		/// the temp download folder.
		/// </summary>
		public static bool makeToolCommPimDataDownloadFile(string p_dstFileFullPath, List<TPIM_DATA> p_PimDataList)
		{
			try
			{
				List<ushort> powList = new List<ushort>();

				powList.Add((ushort)p_PimDataList.Count); // 軸設定数

                // count tallies the axes left out; it is subtracted from the axis count at the
                // end.
                ushort count = 0;
                foreach (TPIM_DATA axisData in p_PimDataList)
				{
					ushort adds = 0;
					ushort start = 0;

					// MINAS-A5B/MINAS-A6B の判定
					if(isLorvolinA5B_A6B(axisData.vendorId,axisData.productCode))
					{
						count++;
					}
					else
					{
						powList.Add((ushort)axisData.axisNo);
						// start indexes the record-count word, which is later overwritten with the
						// number of records actually written.
						start = (ushort)powList.Count();
						powList.Add((ushort)axisData.mappingDatas.Count); // 軸毎マッピング数

						foreach (TPIM_MAPPING_DATA mapData in axisData.mappingDatas)
						{
							// Mappings flagged NotExistMappingItem produce no record and are not
							// counted.
							if (mapData.mappingFlag != PIM_MappingFlag.NotExistMappingItem)
							{
								// 固定値 格納領域指定時
								ushort dataAddVal = 0;
								
								// データサイズ 格納
								object setValue = new object();
								// dataAddVal is the number of extra value words for a fixed value:
								// one for 8- and 16-bit types, two for 32-bit and four for 64-bit.
								// The decimal casts throw OverflowException when the value does
								// not fit, which aborts the file with false.
								if (mapData.mappingFlag == PIM_MappingFlag.FixedValue)
								{
									switch (mapData.dataType)
									{
										case PIM_DataType.I8:
											dataAddVal = 1;
											setValue = (sbyte)mapData.fixedValue;
											break;
										case PIM_DataType.I16:
											dataAddVal = 1;
											setValue = (Int16)mapData.fixedValue;
											break;
										case PIM_DataType.I32:
											dataAddVal = 2;
											setValue = (Int32)mapData.fixedValue;
											break;
										case PIM_DataType.I64:
											dataAddVal = 4;
											setValue = (Int64)mapData.fixedValue;
											break;
										case PIM_DataType.U8:
											dataAddVal = 1;
											setValue = (byte)mapData.fixedValue;
											break;
										case PIM_DataType.U16:
											dataAddVal = 1;
											setValue = (UInt16)mapData.fixedValue;
											break;
										case PIM_DataType.U32:
											dataAddVal = 2;
											setValue = (UInt32)mapData.fixedValue;
											break;
										case PIM_DataType.U64:
											dataAddVal = 4;
											setValue = (UInt64)mapData.fixedValue;
											break;
										default:
											setValue = null;
											// A fixed value without a supported data type aborts
											// the whole file.
											return false;
									}
								}

								// The length word counts the eight header words plus the value
								// words: a U32 fixed value gives 10 and an existing mapping gives
								// 8.
								powList.Add((UInt16)(8 + dataAddVal));
								powList.Add((ushort)mapData.sourceIndex);
								powList.Add((ushort)mapData.sourceSubIndex);
								powList.Add((ushort)mapData.sourceUseBitPosition);
								powList.Add((ushort)mapData.mappingFlag);
								switch (mapData.mappingFlag)
								{
									case PIM_MappingFlag.ExistMappingItem:
										// Existing mappings carry the destination index,
										// sub-index, data type and destination bit position.
										powList.Add((ushort)mapData.destinationIndex);
										powList.Add((ushort)mapData.destinationSubIndex);
										powList.Add((ushort)mapData.dataType);
										powList.Add((ushort)mapData.destinationUseBitPosition);
										break;
									case PIM_MappingFlag.FixedValue:
										// Fixed values carry zero destination fields and the data
										// type, followed by the value words.
										powList.Add((ushort)0);
										powList.Add((ushort)0);
										powList.Add((ushort)mapData.dataType);
										powList.Add((ushort)0);

										if (mapData.mappingFlag == PIM_MappingFlag.FixedValue)
										{
											switch (mapData.dataType)
											{
												case PIM_DataType.I8:
												case PIM_DataType.U8:
													// 8-bit values take one word with the value in the
													// first byte, so U8 0x7F is written 0x7F 0x00. The
													// reader recovers it by taking one byte and skipping
													// two.
													byte[] buff_byte = NumGetByte(setValue, EcFuncs.Endian.Little);
													Array.Resize(ref buff_byte, 2);
													ushort[] powWord_byte = convByteArrayToUshortWordArray(buff_byte, false);
													for (int j = 0; j < powWord_byte.Count(); j++)
													{
														powList.Add(powWord_byte[j]);
													}
													break;
												default:
													// Wider values are written low word first, each word
													// big-endian: U32 0x00010002 becomes 00 02 00 01,
													// and I16 0x1234 becomes 12 34.
													byte[] buff_word = EcFuncs.convByteOrderToWordOrder(NumGetByte(setValue, EcFuncs.Endian.Little));
													ushort[] powWord_word = convByteArrayToUshortWordArray(buff_word, false);
													for (int j = 0; j < powWord_word.Count(); j++)
													{
														powList.Add(powWord_word[j]);
													}
													break;
											}
										}
										break;
									default:
										break;
								}

								adds++;
							}

							// Runs after every mapping, so when the loop ends the word holds the
							// number of records written.
							powList[start] = adds;
						}
					}
				}

				// Removes the skipped axes from the count written first.
				powList[0] = (UInt16)(powList[0] - count);

				File.WriteAllBytes(p_dstFileFullPath, EcFuncs.convWordArrayToByteArray(powList.ToArray(), false));

			}
			catch (Exception)
			{
				return false;
			}

			return true;
        }

		/// <summary>
		/// Reads a PIM file in the layout written by makeToolCommPimDataDownloadFile from a full
		/// path and merges it into per-axis templates built from pimBaseMap. Every 16-bit field is
		/// read big-endian through getUnitByteArrayInValueByteArray, which swaps the pair before a
		/// little-endian read.
		/// </summary>
		public static bool convertToolCommPimData(string p_tgtFileFullPath, out List<TPIM_DATA> p_PimDataList)
		{
			p_PimDataList = new List<TPIM_DATA>();

			if (pimBaseMap == null || pimBaseMap.Count() == 0)
			{
				initializePimBaseDictionary();
			}

			// ファイル存在チェック
			if (!string.IsNullOrEmpty(p_tgtFileFullPath))
			{
				if (!File.Exists(p_tgtFileFullPath))
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			// ファイルオープン
			byte[] readBytes;
			if (!ReadToolCommDataFile(p_tgtFileFullPath, out readBytes))
			{
				return false;
			}

			// ファイルデータから編集情報を抽出
			// カウント数から収集
			try
			{
				int readOffset = 0;

				UInt16 axisCount = 0;
				// Marshal.SizeOf of a UInt16 is 2, so each field read advances readOffset by two
				// bytes.
				EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(axisCount)), ref axisCount, Endian.Little);
				readOffset += Marshal.SizeOf(axisCount);   // 設定している軸数

				for (int i = 0; i < axisCount; i++)
				{
					TPIM_DATA axisData;
					// Each axis starts from a fresh template holding one default mapping per
					// PimBase entry.
					createBasePimData(out axisData);

					// 読み込みデータ生成
					TPIM_DATA readAxisData = new TPIM_DATA();
					readAxisData.mappingDatas = new List<TPIM_MAPPING_DATA>();
					// Each axis block starts with its axis number, followed by its record count.
					EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(readAxisData.axisNo)), ref readAxisData.axisNo, Endian.Little);
					readOffset += Marshal.SizeOf(readAxisData.axisNo);

					UInt16 mapCount = 0;
					EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(mapCount)), ref mapCount, Endian.Little);
					readOffset += Marshal.SizeOf(mapCount);  // 読み込み軸の軸数
					for (int j = 0; j < mapCount; j++)
					{
						TPIM_MAPPING_DATA readMap = new TPIM_MAPPING_DATA();

						ushort byteLength = 0;
						// The record length word is read, but the offset advances by the fixed
						// field sizes and the data type, so records must follow the written layout
						// exactly.
						EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(byteLength)), ref byteLength, Endian.Little);
						readOffset += Marshal.SizeOf(byteLength);  // 対象オブジェクト全体サイズ(byte)

						EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(readMap.sourceIndex)), ref readMap.sourceIndex, Endian.Little);
						readOffset += Marshal.SizeOf(readMap.sourceIndex);   // 対象オブジェクト Index

						EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(readMap.sourceSubIndex)), ref readMap.sourceSubIndex, Endian.Little);
						readOffset += Marshal.SizeOf(readMap.sourceSubIndex);  // 対象オブジェクト SubIndex

						EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(readMap.sourceUseBitPosition)), ref readMap.sourceUseBitPosition, Endian.Little);
						readOffset += Marshal.SizeOf(readMap.sourceUseBitPosition);    // 対象オブジェクト 使用ビット

						ushort mappingTypes = 0;
						EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(mappingTypes)), ref mappingTypes, Endian.Little);
						readOffset += Marshal.SizeOf(mappingTypes);    // マッピング種別
						readMap.mappingFlag = (PIM_MappingFlag)mappingTypes;


						EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(readMap.destinationIndex)), ref readMap.destinationIndex, Endian.Little);
						readOffset += Marshal.SizeOf(readMap.destinationIndex);   // 主動側 Index

						EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(readMap.destinationSubIndex)), ref readMap.destinationSubIndex, Endian.Little);
						readOffset += Marshal.SizeOf(readMap.destinationSubIndex);   // 主動側 SubIndex

						UInt16 dataTypes = 0;
						EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(dataTypes)), ref dataTypes, Endian.Little);
						readMap.dataType = (PIM_DataType)dataTypes;
						readOffset += Marshal.SizeOf(dataTypes);    // データ種別

						EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(readMap.destinationUseBitPosition)), ref readMap.destinationUseBitPosition, Endian.Little);
						readOffset += Marshal.SizeOf(readMap.destinationUseBitPosition);    // 主動側 使用ビット

						// Only FixedValue records carry value words after the header; other
						// records set fixedValue to 0 and move on.
						switch (readMap.mappingFlag)
						{
							case PIM_MappingFlag.FixedValue:
								switch (readMap.dataType)
								{
									case PIM_DataType.I8:
										sbyte lstI8 = 0;
										// 8-bit values sit in the first byte of their word, so one
										// byte is read and the offset skips the whole word.
										EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, 1), ref lstI8, Endian.Little);
										readOffset += 2;
										readMap.fixedValue = lstI8;
										break;
									case PIM_DataType.I16:
										Int16 lstI16 = 0;
										EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(lstI16)), ref lstI16, Endian.Little);
										readOffset += Marshal.SizeOf(lstI16);
										readMap.fixedValue = lstI16;
										break;
									case PIM_DataType.I32:
										Int32 lstI32 = 0;
										// 32-bit values are read as 4 bytes pair-swapped, which
										// undoes the low-word-first big-endian layout: 00 02 00 01
										// gives 0x00010002.
										EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(lstI32)), ref lstI32, Endian.Little);
										readOffset += Marshal.SizeOf(lstI32);
										readMap.fixedValue = lstI32;
										break;
									case PIM_DataType.I64:
										Int64 lstI64 = 0;
										EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(lstI64)), ref lstI64, Endian.Little);
										readOffset += Marshal.SizeOf(lstI64);
										readMap.fixedValue = lstI64;
										break;
									case PIM_DataType.U8:
										byte lstU8 = 0;
										EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, 1), ref lstU8, Endian.Little);
										readOffset += 2;
										readMap.fixedValue = lstU8;
										break;
									case PIM_DataType.U16:
										UInt16 lstU16 = 0;
										EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(lstU16)), ref lstU16, Endian.Little);
										readOffset += Marshal.SizeOf(lstU16);
										readMap.fixedValue = lstU16;
										break;
									case PIM_DataType.U32:
										UInt32 lstU32 = 0;
										EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(lstU32)), ref lstU32, Endian.Little);
										readOffset += Marshal.SizeOf(lstU32);
										readMap.fixedValue = lstU32;
										break;
									case PIM_DataType.U64:
										UInt64 lstU64 = 0;
										EndianConvToNum(getUnitByteArrayInValueByteArray(readBytes, readOffset, Marshal.SizeOf(lstU64)), ref lstU64, Endian.Little);
										readOffset += Marshal.SizeOf(lstU64);
										readMap.fixedValue = lstU64;
										break;
									default:
										readMap.fixedValue = 0;
										break;
								}
								break;
							default:
								readMap.fixedValue = 0;
								break;
						}

						readAxisData.mappingDatas.Add(readMap);
					}

					// 読み込みデータを軸データに統合
					// 軸判定
					axisData.axisNo = readAxisData.axisNo;

					// MAP判定
					for (int loopElem = 0; loopElem < axisData.mappingDatas.Count; loopElem++)
					{
						// Matches on source index, sub-index and bit position. FirstOrDefault
						// returns a zeroed struct when nothing matches, which is why a sourceIndex
						// of 0 counts as not found. Read records without a template entry are
						// dropped.
						var map = readAxisData.mappingDatas.FirstOrDefault(x => (x.sourceIndex == axisData.mappingDatas[loopElem].sourceIndex
															&& x.sourceSubIndex == axisData.mappingDatas[loopElem].sourceSubIndex
															&& x.sourceUseBitPosition == axisData.mappingDatas[loopElem].sourceUseBitPosition));
                        
						if (map.sourceIndex != 0)
						{
							// Template entries keep name, size, type, access and PDO/SDO kind from
							// PimBase and take the destination fields, mapping flag and fixed
							// value from the file; entries the file does not mention stay
							// NotExistMappingItem. List indexing returns a copy of the struct, so
							// the edited copy is stored back.
							TPIM_MAPPING_DATA targetElem = axisData.mappingDatas[loopElem];
							targetElem.destinationIndex = map.destinationIndex;
							targetElem.destinationSubIndex = map.destinationSubIndex;
							targetElem.destinationUseBitPosition = map.destinationUseBitPosition;
							targetElem.mappingFlag = map.mappingFlag;
							targetElem.fixedValue = map.fixedValue;
							axisData.mappingDatas[loopElem] = targetElem;
						}
					}

					// Axes are added in file order, each with the full template list.
					p_PimDataList.Add(axisData);
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds one TPIM_MAPPING_DATA per pimBaseMap entry, in the dictionary's enumeration
		/// order. The key gives source index, sub-index and bit key; the value gives name, byte
		/// length, data type, access, PDO/SDO kind and encoder flag. Enum.TryParse here is
		/// case-sensitive, so "u16" falls back to NULL.
		/// </summary>
		private static void createBasePimData(out TPIM_DATA p_PimData)
		{
			p_PimData = new TPIM_DATA();

			p_PimData.mappingDatas = new List<TPIM_MAPPING_DATA>();

			// PimData情報生成
			foreach (KeyValuePair<Tuple<UInt16, UInt16, UInt16>, Tuple<string, ushort, string, string, string, bool>> baseItem in pimBaseMap)
			{
				TPIM_MAPPING_DATA defaultData = new TPIM_MAPPING_DATA();

				defaultData.name = baseItem.Value.Item1;
				defaultData.sourceIndex = baseItem.Key.Item1;
				defaultData.sourceSubIndex = baseItem.Key.Item2;
				defaultData.sourceUseBitPosition = baseItem.Key.Item3;
				defaultData.byteLength = baseItem.Value.Item2;
				if(!Enum.TryParse(baseItem.Value.Item3, out defaultData.dataType))
				{
					defaultData.dataType = PIM_DataType.NULL;
				}
				defaultData.readWriteFlag = convEnumReadWriteFlag(baseItem.Value.Item4);
				if(!Enum.TryParse(baseItem.Value.Item5, out defaultData.pdoSdoFlag))
				{
					defaultData.pdoSdoFlag = PIM_PdoSdoFlag.None;
				}
				defaultData.isEnableWhenEncorder = baseItem.Value.Item6;
				p_PimData.mappingDatas.Add(defaultData);
			}
		}

		/// <summary>
		/// Exact, case-sensitive comparison, so "ro" or an empty string gives None.
		/// </summary>
		public static PIM_ReadWriteFlag convEnumReadWriteFlag(string p_strValue)
		{
			PIM_ReadWriteFlag ret = PIM_ReadWriteFlag.None;

			switch (p_strValue)
			{
				case "RO":
					ret = PIM_ReadWriteFlag.ReadOnly;
					break;

				case "WO":
					ret = PIM_ReadWriteFlag.WriteOnly;
					break;

				case "RW":
					ret = PIM_ReadWriteFlag.ReadWrite;
					break;
			}

			return ret;
		}
		
		/// <summary>
		/// PimBaseファイルの内容をディクショナリ化
		/// </summary>
		public static void initializePimBaseDictionary()
		{
			// 埋め込みリソースからファイルストリームを取得
			Stream strm = EcResourcesHelper.GetEmbeddedResourceStream(@"Others", @"PimBase.xml");
			// A missing resource leaves pimBaseMap unchanged.
			if (strm == null)
			{
				return;
			}

			// XMLテキストリーダーを作成
			XmlTextReader reader = null;
			try
			{
				reader = new XmlTextReader(strm);

				// タグ間に含まれる先頭と最後の空白類を消す
				reader.WhitespaceHandling = WhitespaceHandling.None;

				// 最初のタグを読み込む
				reader.MoveToContent();

				// The map is cleared before parsing. If parsing then throws, the entries read so
				// far remain, and because the loaders run only while the map is empty, that
				// partial map is kept.
				pimBaseMap.Clear();

				// Xmlを解析していく
				while (reader.Read())
				{
					UInt16 index = 0;
					UInt16 subInd = 0;
					string name = string.Empty;
					UInt16 bitChk = 0;
					UInt16 byteLength = 0;
					string strDataType = string.Empty;
					string strAccess = string.Empty;
					string strPdoSdo = string.Empty;
					bool isEnableWhenEncorder = false;

					// 処理の最初
					if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "parameter")
					{
						// パラメータ分ループ
						while (reader.Read())
						{
							// パラメータのデータ項目別抽出
							if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "name")
							{
								name = reader.ReadString();
							}
							// インデックス抽出
							if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "index")
							{
								// index and subIndex are hexadecimal text; invalid text throws and
								// ends the load.
								index = Convert.ToUInt16(reader.ReadString(), 16);
							}

							if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "subIndex")
							{
								subInd = Convert.ToUInt16(reader.ReadString(), 16);
							}
							if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "bitPosition")
							{
								string lst_strValue = reader.ReadString();
								// A numeric bitPosition is stored plus 256, so bit 0 becomes 256
								// and stays distinct from 0, which marks an entry without a bit
								// position. bitPosition "3" gives 259.
								if (UInt16.TryParse(lst_strValue, out bitChk))
								{
									// Bit単位として追加
									bitChk += 256;
								}
								else
								{
									bitChk = 0;
								}
							}
							if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "length")
							{
								byteLength = Convert.ToUInt16(reader.ReadString());
							}
							if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "dataType")
							{
								strDataType = reader.ReadString();
							}

							if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "access")
							{
								strAccess = reader.ReadString();
							}

							if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "pdoSdo")
							{
								strPdoSdo = reader.ReadString();
							}

							if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "isEnableWhenEncorder")
							{
								isEnableWhenEncorder = Convert.ToBoolean(reader.ReadString());
							}

							// 処理の終わり
							if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "parameter")
							{
								// Keyed by (index, subIndex, bit key). A duplicate key makes Add
								// throw, which ends the load.
								pimBaseMap.Add(Tuple.Create(index, subInd, bitChk), Tuple.Create(name, byteLength, strDataType, strAccess, strPdoSdo, isEnableWhenEncorder));

								break;
							}
						}
					}
				}
			}
			catch (Exception)
			{
				return;
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}

				// The resource stream is closed whether or not parsing succeeded.
				strm.Close();
			}
		}

        /// <summary>
        /// 設定TOOLで設定したPDO割り当てから通信データを抽出する
        /// </summary>
        /// <param name="p_srcPdoDataList">設定TOOLで設定した通信データ格納リスト</param>
        /// <param name="p_tgtOffset">オフセット位置</param>
        /// <param name="p_dstPdoData">格納するデータ格納クラス</param>
        /// <returns>true:処理正常完了, false:処理異常完了</returns>
        public static bool getPodDataByOffset(List<TPDODATA_VALUE> p_srcPdoDataList,
										ushort p_tgtOffset, out TPDODATA_VALUE p_dstPdoData)
        {
            // FirstOrDefault returns a default struct with a null name when no entry has that
            // offset, and the return value reports this as false.
            p_dstPdoData = p_srcPdoDataList.FirstOrDefault(x => x.offset == p_tgtOffset);

            return (p_dstPdoData.name != null);
        }

        /// <summary>
        /// 設定TOOLで設定したPDO割り当てから通信データを抽出する
        /// </summary>
        /// <param name="p_srcPdoDataList">設定TOOLで設定したPDOデータ格納クラス</param>
        /// <param name="p_srcByteArrayTx">Tx用変換用バイト配列</param>
        /// <param name="p_srcByteArrayRx">Rx用変換用バイト配列</param>
        /// <param name="p_dstPdoDataList">格納するPDOデータ格納クラスリスト</param>
        /// <returns>true:処理正常完了, false:処理異常完了</returns>
        public static bool convPdoData(List<TPDODATA_VALUE> p_srcPdoDataList, byte[] p_srcByteArrayTx, byte[] p_srcByteArrayRx,
										ushort p_tgtStationAddress, out List<TPDODATA_VALUE> p_dstPdoDataList)
        {
            // Handles Tx, then Rx, the enum's declaration order. For each direction, entries are
            // optionally restricted to one station and sorted by offset. Each entry is then cut
            // from that direction's pair-swapped byte array at its offset in bits over useBitSize
            // bits and converted by its type name.
            p_dstPdoDataList = new List<TPDODATA_VALUE>();

            try
            {
				foreach (CommDirection tgtDirection in Enum.GetValues(typeof(CommDirection)))
				{
					List<TPDODATA_VALUE> tgtTdoDataList;

					// Station address 0 selects the entries of all stations.
					if (p_tgtStationAddress == 0)
					{
						// 条件未指定 OffsetのみでOrder byの抽出
						tgtTdoDataList = p_srcPdoDataList.Where(x => (x.direction == tgtDirection))
														.OrderBy(x => x.offset).ToList();
					}
					else
					{
						// 条件指定 スレーブ対象のPDOOffsetでOrder byの抽出
						tgtTdoDataList = p_srcPdoDataList.Where(x => (x.stationAddress == p_tgtStationAddress && x.direction == tgtDirection))
														.OrderBy(x => x.offset).ToList();
					}
					
					// テーブルの件数が0の場合は処理しない
					if (tgtTdoDataList == null || tgtTdoDataList.Count() == 0)
					{
						// A direction with no entries is skipped without touching its byte array.
						continue;
					}

					byte[] tgtSrcByteArray;
					if (tgtDirection == CommDirection.Tx)
					{
						// Swapping each pair turns big-endian words into little-endian order. Tx
						// {0x12, 0x34, 0x56, 0x78} with a 16-bit UINT at offset 16 yields {0x78,
						// 0x56} and the value 0x5678.
						tgtSrcByteArray = EcFuncs.convByteOrderToWordOrder(p_srcByteArrayTx);
					}
					else
					{
						tgtSrcByteArray = EcFuncs.convByteOrderToWordOrder(p_srcByteArrayRx);
					}

					// バイトデータ切出
					foreach (TPDODATA_VALUE tgtTdoData in tgtTdoDataList)
					{
						TPDODATA_VALUE tmpTdoData = new TPDODATA_VALUE();
						tmpTdoData.name = tgtTdoData.name;
						tmpTdoData.dataType = tgtTdoData.dataType;
						tmpTdoData.offset = tgtTdoData.offset;
						tmpTdoData.stationAddress = tgtTdoData.stationAddress;
						tmpTdoData.useBitSize = tgtTdoData.useBitSize;
						tmpTdoData.direction = tgtTdoData.direction;
						byte[] buf;

						// An entry that cannot be cut, or whose type is unsupported, ends the
						// method with false; the output list then holds only the entries converted
						// so far.
						if (!getValueByteArray(tgtSrcByteArray, tgtTdoData.offset, tgtTdoData.useBitSize, out buf))
						{
							return false;
						}

						tmpTdoData.valueBytes = buf;

						object value;
						if (!convByteArrayToValueForPdoData(buf, tgtTdoData.dataType, out value))
						{
							return false;
						}

						tmpTdoData.value = value;
						tmpTdoData.valueAsString = value.ToString();


                        p_dstPdoDataList.Add(tmpTdoData);
                    }
				}

			}
			catch (Exception)
			{
				return false;
			}

			return true;
        }

        /// <summary>
        /// 設定TOOLで設定したPDO割り当てから通信データを抽出する
        /// </summary>
        /// <param name="p_srcPdoDataList">設定TOOLで設定したPDOデータ格納クラス</param>
        /// <param name="p_startAddressTx">データ取得時のアドレス - Tx開始アドレス</param>
        /// <param name="p_endAddressTx">データ取得時のアドレス - Tx最終アドレス</param>
        /// <param name="p_startAddressRx">データ取得時のアドレス - Rx開始アドレス</param>
        /// <param name="p_endAddressRx">データ取得時のアドレス - Rx最終アドレス</param>
        /// <returns>true:処理正常完了, false:処理異常完了</returns>
        public static bool getPdoDataAddress(List<TPDODATA_VALUE> p_srcPdoDataList, out UInt32 p_startAddressTx, out UInt32 p_endAddressTx, out UInt32 p_startAddressRx, out UInt32 p_endAddressRx)
        {
            // Both directions must have entries. If Tx has entries but Rx has none, the Tx outputs
            // are already set when false is returned.
            p_startAddressTx = 0;
            p_endAddressTx = 0;
            p_startAddressRx = 0;
            p_endAddressRx = 0;

            try
            {
				foreach(CommDirection tgtDirection in Enum.GetValues(typeof(CommDirection)))
				{
					List<TPDODATA_VALUE> tgtTdoDataList;

					// 条件未指定 OffsetのみでOrder byの抽出
					tgtTdoDataList = p_srcPdoDataList.Where(x=>(x.direction == tgtDirection)).OrderBy(x => x.offset).ToList();
					// テーブルの件数が0の場合は処理しない
					if (tgtTdoDataList == null || tgtTdoDataList.Count() == 0)
					{
						return false;
					}

					// 使用データサイズTotalから使用するアドレス数を算出する
					ushort usedSize = 0;

					// The used bits of all entries are summed and rounded up to 16-bit words, so
					// 40 bits give 3 words.
					foreach (TPDODATA_VALUE tgtPdoDataElm in tgtTdoDataList)
					{
						usedSize += tgtPdoDataElm.useBitSize;
					}

					// Word単位で使用するアドレスを算出する
					ushort countWordSize = 0;

					if (usedSize % TBITSIZE.WORD > 0)
					{
						countWordSize = (ushort)((usedSize / TBITSIZE.WORD) + 1);
					}
					else
					{
						countWordSize = (ushort)((usedSize / TBITSIZE.WORD));
					}

					// 開始アドレスは固定値のため、終了アドレスを逆算する
					if (tgtDirection == CommDirection.Tx)
					{
						// Start addresses are the fixed constants, and the end is inclusive and
						// counted in words: with 3 words, Tx ends at 0x07D458 + 2 = 0x07D45A.
						p_startAddressTx = EcFuncs.UM_ADDRESS_PDO_TX_START;
						p_endAddressTx = p_startAddressTx + countWordSize - 1;
					}
					else
					{
						p_startAddressRx = EcFuncs.UM_ADDRESS_PDO_RX_START;
						p_endAddressRx = p_startAddressRx + countWordSize - 1;
					}
				}
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Diagnosis情報から履歴情報を抽出して返却する
        /// </summary>
        /// <param name="p_CoeDiag">Diagnosis情報格納クラス</param>
        /// <param name="p_diagnosisHistoryData">Diagnosis履歴情報格納クラス</param>
        /// <returns>true：成功</returns>
        public static bool convDiagnosisHistory(ObjectDictionaryList p_CoeDiag, out TDIAGNOSIS_HISTORY p_diagnosisHistoryData)
        {
            // Reads diagnosis history object 0x10F3. Sub 0 (entry count) and sub 1 (maximum
            // messages) must be present and boxed as byte, and sub 5 as ushort; if any is missing
            // the method returns false.
            p_diagnosisHistoryData = new TDIAGNOSIS_HISTORY();
            ushort index = 0x10f3;

            try
            {
                if (p_CoeDiag.IsContain(index, 0))
                {
                    p_diagnosisHistoryData.numberOfEntries = (byte)(p_CoeDiag[index, 00].settingValue);
                }
                else
                {
                    return false;
                }

                if (p_CoeDiag.IsContain(index, 1))
                {
                    p_diagnosisHistoryData.maximumMessages = (byte)(p_CoeDiag[index, 01].settingValue);
                }
                else
                {
                    return false;
                }

                if (p_CoeDiag.IsContain(index, 5))
                {
                    ushort flags = (ushort)p_CoeDiag[index, 5].settingValue;
                    p_diagnosisHistoryData.flags = flags;
                    // A set bit 1, 2 or 3 hides info, warning or error messages respectively. Bit
                    // 0 set shows emergency messages, and bit 4 is copied to currentMode. Flags
                    // 0x0011 therefore show all four kinds and set currentMode.
                    p_diagnosisHistoryData.showInfoMessage = !checkBitFlag(flags, 1);
                    p_diagnosisHistoryData.showWarningMessage = !checkBitFlag(flags, 2);
                    p_diagnosisHistoryData.showErrorMessage = !checkBitFlag(flags, 3);
                    p_diagnosisHistoryData.showEmergencyMessage = checkBitFlag(flags, 0);
                    p_diagnosisHistoryData.currentMode = (checkBitFlag(flags, 4));
                }
                else
                {
                    return false;
                }


                p_diagnosisHistoryData.diagMessages = new List<TDIAGNOSIS_HISTORY_DIGAMESSAGE>();

                // Messages sit at sub-indexes 6 through numberOfEntries, e.g. 6, 7 and 8 when it
                // is 8, and absent subs are skipped. The lstSub >= 6 test ends the loop if the
                // byte counter wraps to 0 after 255.
                for (byte lstSub = 0x06; lstSub >= 0x06 && lstSub <= p_diagnosisHistoryData.numberOfEntries; lstSub++)
                {
                    if (p_CoeDiag.IsContain(index, lstSub))
                    {
                        byte[] buf = new byte[p_CoeDiag[index, lstSub].rawValue.Count()];

                        Array.Copy(p_CoeDiag[index, lstSub].rawValue, buf, p_CoeDiag[index, lstSub].rawValue.Count());
                        // Reversing the bytes and then swapping each pair reverses the order of
                        // the 2-byte words while keeping each word's byte order: {b0, b1, b2, b3}
                        // becomes {b2, b3, b0, b1}.
                        Array.Reverse(buf);

                        byte[] buf0 = convByteOrderToWordOrder(buf);
                        TDIAGNOSIS_HISTORY_DIGAMESSAGE coeDiagj;
                        coeDiagj = new TDIAGNOSIS_HISTORY_DIGAMESSAGE();
                        ushort sev = 0;
                        // Fields are read little-endian: diagCode at 0, flags at 4, text ID at 6
                        // and timestamp at 8. The raw value therefore needs at least 16 bytes, or
                        // the read throws and the method returns false. severity is the low three
                        // bits of the word at 0.
                        EndianConvToNum(buf0, ref sev, EcFuncs.Endian.Little, 0);
                        sev &= (ushort)7;
                        coeDiagj.severity = sev;
                        EndianConvToNum(buf0, ref coeDiagj.diagCode, EcFuncs.Endian.Little, 0);
                        EndianConvToNum(buf0, ref coeDiagj.flags, EcFuncs.Endian.Little, 4);
                        EndianConvToNum(buf0, ref coeDiagj.textId, EcFuncs.Endian.Little, 6);
                        EndianConvToNum(buf0, ref coeDiagj.timeStamp, EcFuncs.Endian.Little, 8);

                        p_diagnosisHistoryData.diagMessages.Add(coeDiagj);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// バージョンをViewのバージョン方式に変換して返却する處理
        /// </summary>
        /// <param name="p_version">ファイルバージョン情報</param>
        /// <returns>View表記のバージョン文字列</returns>
        public static string GetVersionNo(AssemblyFileVersionAttribute p_version)
        {
            string returnString = string.Empty;

            string[] ver = (p_version.Version.Split('.'));

            for (int i = 0; i < Math.Min(ver.Count(), 4); i++)
            {
                uint loop = 0;
                if (uint.TryParse(ver[i], out loop))
                {
                    if (loop <= 15)
                    {
                        returnString += ConvHexStr(loop, 1, string.Empty);
                    }
                    else
                    {
                        returnString += 0;
                    }
                }
                else
                {
                    returnString += 0;
                }
            }

            return returnString.ToUpper().PadRight(4, '0');
        }

        /// <summary>
        /// Mewコマンド通信のファイル名作成
        /// </summary>
        /// <param name="p_nDataID">ファイル名を作成するのに必要なデータID</param>
        /// <param name="p_sFileName">作成したファイル名</param>
        /// <returns>処理結果(0:OK -1:処理中例外 )</returns>
        public static int MewCommMakeFileName(int p_nDataID, out string p_sFileName)
        {
            // Builds the file name from the data ID's three-hex-digit prefix, an underscore and
            // the version from GetVersionNo: data ID 0x1B with version "12A3" gives "01B_12A3".
            // IDs past the table use "XXX", and ID 0 gives an empty prefix. A negative ID throws
            // inside the try, shows a message box and returns NG_CODE with an empty name.
            int nResult = TRET_VAL.NG_CODE;
            string strFileType = string.Empty;
            string strFileVerison = string.Empty;

            p_sFileName = string.Empty;

            try
            {
                // ツール判定
                strFileVerison = EcFuncs.GetVersionNo(EcFuncs.CMI_VERSION);

                // ファイルタイプ判定
                if (p_nDataID < EcFuncs.TOOL_COMM_FILETYPE.GetLength(0))
                {
                    strFileType = EcFuncs.TOOL_COMM_FILETYPE[p_nDataID] + FILEVERSION;
                }
                else
                {
                    strFileType = TTOOLCOMM_FILETYPE.FILETYPE_EXCEPTION + FILEVERSION;
                }

                // ファイル名
                p_sFileName = string.Format(strFileType, strFileVerison);

                nResult = TRET_VAL.OK_CODE;
            }
            catch (Exception ex)
            {
                EcFuncs.ProcException(ex);
            }

            return nResult;
        }

        /// <summary>
        /// バイト配列状態を文字列化する
        /// </summary>
        /// <param name="p_tgtAry">対象配列</param>
		/// <param name="p_convSize">抽出配列サイズ</param>
		/// <param name="p_padSize">文字列化時のゼロパディングのパディングサイズ</param>
		/// <param name="p_HeaderString">文字列化時のヘッダ文字列</param>
		/// <param name="p_DelimiterString">文字列化時のデリミタ文字列</param>
		/// <param name="p_NullString">適切な文字列出ない場合に返却する文字列を指定</param>
        /// <returns>string	: 文字列状態にして返却する</returns>
        public static string ConvNumAryToStr(byte[] p_tgtAry, int p_convSize, ushort p_padSize, string p_HeaderString = "0x", string p_DelimiterString = ",", string p_NullString = "Null")
        {
            // Formats up to p_convSize bytes (all bytes when 0) as the header plus zero-padded
            // lowercase hex, separated by the delimiter: {0x0A, 0xFF} with pad 2 and the defaults
            // gives "0x0a,0xff". No bytes give p_NullString, and an exception such as a null array
            // gives an empty string.
            string	detectHexAry = string.Empty;
			int		conversionSize = 0;
	
		    try
		    {
				if (p_convSize != 0)
				{
					conversionSize = Math.Min(p_tgtAry.Length, p_convSize);
				}
				else
				{
					conversionSize = p_tgtAry.Length;
				}

				for (int i = 0; i < conversionSize; i++)
			    {
					detectHexAry += ConvHexStr(p_tgtAry[i], p_padSize, p_HeaderString);

					if (i < (conversionSize - 1))
				    {
						detectHexAry += p_DelimiterString;
				    }
			    }

				if (detectHexAry == string.Empty)
				{
					detectHexAry = p_NullString;
				}
            }
            catch (Exception)
            {
                detectHexAry = string.Empty;
            }
		
	        return detectHexAry;
        }

        /// <summary>
        /// 値を文字列化する(16進表現対応、EtherCAT全状態で文字列化成功)
        /// </summary>
        /// <param name="p_value">対象値(ushort)</param>
        /// <returns>value	: 文字列状態にして返却</returns>
        public static string ConvHexStr(object p_value)
        {
            // Picks the digit count from the value's size, two per byte, and returns "0x" plus
            // uppercase digits: (ushort)0x1A gives "0x001A" and (short)-1 gives "0xFFFF". null
            // gives "-", and types such as bool, float or string give an empty string.
            string returnString = string.Empty;
            string headerString = string.Empty;

            if (p_value == null)
            {
                return "-";
            }

            switch (Type.GetTypeCode(p_value.GetType()))
            {
                case TypeCode.SByte:
                    returnString = ConvHexStr((sbyte)p_value, 2, headerString);
                    break;
                case TypeCode.Int16:
                    returnString = ConvHexStr((Int16)p_value, 4, headerString);
                    break;
                case TypeCode.Int32:
                    returnString = ConvHexStr((Int32)p_value, 8, headerString);
                    break;
                case TypeCode.Int64:
                    returnString = ConvHexStr((Int64)p_value, 16, headerString);
                    break;
                case TypeCode.Byte:
                    returnString = ConvHexStr((byte)p_value, 2, headerString);
                    break;
                case TypeCode.UInt16:
                    returnString = ConvHexStr((UInt16)p_value, 4, headerString);
                    break;
                case TypeCode.UInt32:
                    returnString = ConvHexStr((UInt32)p_value, 8, headerString);
                    break;
                case TypeCode.UInt64:
                    returnString = ConvHexStr((UInt64)p_value, 16, headerString);
                    break;
                default:
                    return string.Empty;
            }

            return "0x" + returnString.ToUpper();
        }

        /// <summary>
        /// byteの値を16進表現に変換して返却する(Zero Padding)
        /// </summary>
        /// <param name="p_value">対象バイト</param>
        /// <param name="p_padSize">文字列化時のゼロパディングのパディングサイズ</param>
		/// <param name="p_HeaderString">文字列化時のヘッダ文字列</param>
        /// <returns>変換文字列</returns>
        public static string ConvHexStr(byte p_value, ushort p_padSize, string p_HeaderString = "0x")
        {
            string returnString = null;

            try
            {
                // Convert.ToString with base 16 yields lowercase digits without leading zeros, so
                // 0x0A with pad 2 gives "0a" after the header.
                returnString = p_HeaderString + Convert.ToString(p_value, 16).PadLeft(p_padSize, '0');
            }
            catch (Exception)
            {
                returnString = string.Empty;
            }

            return returnString;
        }

        /// <summary>
        /// sbyteの値を16進表現に変換して返却する(Zero Padding)
        /// </summary>
        /// <param name="p_value">対象バイト</param>
        /// <param name="p_padSize">文字列化時のゼロパディングのパディングサイズ</param>
		/// <param name="p_HeaderString">文字列化時のヘッダ文字列</param>
        /// <returns>変換文字列</returns>
        public static string ConvHexStr(sbyte p_value, ushort p_padSize, string p_HeaderString = "0x")
        {
            string returnString = null;

            try
            {
                // Convert.ToString has no sbyte overload with a base, so the value widens to
                // Int16: -1 gives "ffff", four digits even with pad 2.
                returnString = p_HeaderString + Convert.ToString(p_value, 16).PadLeft(p_padSize, '0');
            }
            catch (Exception)
            {
                returnString = string.Empty;
            }

            return returnString;
        }

        /// <summary>
        /// Int16の値を16進表現に変換して返却する(Zero Padding)
        /// </summary>
        /// <param name="p_value">対象バイト</param>
        /// <param name="p_padSize">文字列化時のゼロパディングのパディングサイズ</param>
		/// <param name="p_HeaderString">文字列化時のヘッダ文字列</param>
        /// <returns>変換文字列</returns>
        public static string ConvHexStr(Int16 p_value, ushort p_padSize, string p_HeaderString = "0x")
        {
            string returnString = null;

            try
            {
                // Negative Int16 values print as their 16-bit two's complement, so -2 gives
                // "fffe".
                returnString = p_HeaderString + Convert.ToString(p_value, 16).PadLeft(p_padSize, '0');
            }
            catch (Exception)
            {
                returnString = string.Empty;
            }

            return returnString;
        }

        /// <summary>
        /// ushortの値を16進表現に変換して返却する(Zero Padding)
        /// </summary>
        /// <param name="p_value">対象バイト</param>
        /// <param name="p_padSize">文字列化時のゼロパディングのパディングサイズ</param>
		/// <param name="p_HeaderString">文字列化時のヘッダ文字列</param>
        /// <returns>返却文字列</returns>
        public static string ConvHexStr(UInt16 p_value, ushort p_padSize, string p_HeaderString = "0x")
        {
            string returnString = null;

            try
            {
                // A ushort widens to Int32 for Convert.ToString and stays non-negative, so 0xFFFF
                // prints as "ffff".
                returnString = p_HeaderString + Convert.ToString(p_value, 16).PadLeft(p_padSize, '0');
            }
            catch (Exception)
            {
                returnString = string.Empty;
            }

            return returnString;
        }

        /// <summary>
        /// Int32の値を16進表現に変換して返却する(Zero Padding)
        /// </summary>
        /// <param name="p_value">対象バイト</param>
        /// <param name="p_padSize">文字列化時のゼロパディングのパディングサイズ</param>
		/// <param name="p_HeaderString">文字列化時のヘッダ文字列</param>
        /// <returns>変換文字列</returns>
        public static string ConvHexStr(Int32 p_value, ushort p_padSize, string p_HeaderString = "0x")
        {
            string returnString = null;

            try
            {
                returnString = p_HeaderString + Convert.ToString(p_value, 16).PadLeft(p_padSize, '0');
            }
            catch (Exception)
            {
                returnString = string.Empty;
            }

            return returnString;
        }

        /// <summary>
        /// uintの値を16進表現に変換して返却する(Zero Padding)
        /// </summary>
        /// <param name="p_value">対象バイト</param>
        /// <param name="p_padSize">文字列化時のゼロパディングのパディングサイズ</param>
		/// <param name="p_HeaderString">文字列化時のヘッダ文字列</param>
        /// <returns>返却文字列</returns>
        public static string ConvHexStr(UInt32 p_value, ushort p_padSize, string p_HeaderString = "0x")
        {
            string returnString = null;

            try
            {
                // A uint widens to Int64, so 0xFFFFFFFF prints as "ffffffff" without a sign.
                returnString = p_HeaderString + Convert.ToString(p_value, 16).PadLeft(p_padSize, '0');
            }
            catch (Exception)
            {
                returnString = string.Empty;
            }

            return returnString;
        }

        /// <summary>
        /// Int64の値を16進表現に変換して返却する(Zero Padding)
        /// </summary>
        /// <param name="p_value">対象バイト</param>
        /// <param name="p_padSize">文字列化時のゼロパディングのパディングサイズ</param>
		/// <param name="p_HeaderString">文字列化時のヘッダ文字列</param>
        /// <returns>返却文字列</returns>
        public static string ConvHexStr(Int64 p_value, ushort p_padSize, string p_HeaderString = "0x")
        {
            string returnString = null;

            try
            {
                returnString = p_HeaderString + Convert.ToString(p_value, 16).PadLeft(p_padSize, '0');
            }
            catch (Exception)
            {
                returnString = string.Empty;
            }

            return returnString;
        }

        /// <summary>
        /// ulongの値を16進表現に変換して返却する(Zero Padding)
        /// </summary>
        /// <param name="p_value">対象バイト</param>
        /// <param name="p_padSize">文字列化時のゼロパディングのパディングサイズ</param>
		/// <param name="p_HeaderString">文字列化時のヘッダ文字列</param>
        /// <returns>返却文字列</returns>
        public static string ConvHexStr(ulong p_value, ushort p_padSize, string p_HeaderString = "0x")
        {
            string returnString = null;

            try
            {
                // The unchecked cast keeps all 64 bits, so ulong.MaxValue prints as sixteen "f"
                // digits instead of overflowing.
                returnString = p_HeaderString + Convert.ToString(unchecked((long)p_value), 16).PadLeft(p_padSize, '0');
            }
            catch (Exception)
            {
                returnString = string.Empty;
            }

            return returnString;
        }

        /// <summary>
        /// リスト領域に指定文を数格納する
        /// </summary>
        /// <param name="p_tgtList">データを格納するリスト</param>
        /// <param name="p_initLength">格納サイズ</param>
        /// <param name="p_initValue">初期化値</param>
        /// <returns>void</returns>
        public static void AllocList<Type>(ref List<Type> p_tgtList, int p_initLength, Type p_initValue)
        {
            // The list is cleared and then filled with p_initLength copies of p_initValue. The
            // list must not be null, since Add is called on it in either case, and a length of 0
            // or less leaves it empty.
            if (p_tgtList != null)
            {
                p_tgtList.Clear();
            }

            for (int i = 0; i < p_initLength; i++)
            {
                p_tgtList.Add(p_initValue);
            }
        }

        /// <summary>
        /// 格納値を確保する(初期化無し)
        /// </summary>
        /// <param name="p_tgtList">データ格納リスト</param>
        /// <param name="p_initLength">格納サイズ</param>
        /// <returns>void</returns>
        public static void AllocList<Type>(ref List<Type> p_tgtList, int p_initLength)
        {
            // Clears the old list, which other references to it will see, then replaces the
            // reference with a new list of p_initLength default values.
            if (p_tgtList != null)
            {
                p_tgtList.Clear();
            }

            Type[] buf = new Type[p_initLength];

            p_tgtList = new List<Type>(buf);
        }

        /// <summary>
        /// 実行ファイル情報
        /// </summary>
        /// <returns>実行ファイル情報(フルパス・最後の区切りまで)</returns>
        public static string getAppPath()
        {
            // Directory of the assembly that contains this code; writeErrorLog falls back to it
            // when the Log folder cannot be created.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// EscRegisterファイルの内容をディクショナリ化
        /// </summary>
        private static void initializeEscRegisterDictionary()
        {
            // 埋め込みリソースからファイルストリームを取得
            Stream strm = EcResourcesHelper.GetEmbeddedResourceStream(@"Others", @"EscRegisters_CMI.xml");
            // Parses the embedded register XML into escRegisterMap. Each <register> gives a name,
            // a hex start offset, a length in bytes (stored as bits) and any <table> bit fields. A
            // missing resource leaves the map unchanged.
            if (strm == null)
            {
                return;
            }

            // XMLテキストリーダーを作成
            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(strm);

                // タグ間に含まれる先頭と最後の空白類を消す
                reader.WhitespaceHandling = WhitespaceHandling.None;

                // 最初のタグを読み込む
                reader.MoveToContent();

                // Cleared before parsing. If an exception ends the load, the registers read so far
                // stay, and since the map is then non-empty no reload happens. A duplicate offset
                // also throws in Dictionary.Add.
                escRegisterMap.Clear();

                // Xmlを解析していく
                while (reader.Read())
                {
                    string name = string.Empty;
                    UInt16 offset = 0;
					UInt16 byteLength = 0;
                    string type = string.Empty;
                    List<TEscTableData> lst_Table = new List<TEscTableData>();

                    // 処理の最初
                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "register")
                    {
                        // レジスタ分ループ
                        while (reader.Read())
                        {
                            // レジスタのデータ項目別抽出
                            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "name")
                            {
                                name = reader.ReadString();
                            }
                            // レジスタ値抽出
                            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "offset")
                            {
                                offset = Convert.ToUInt16(reader.ReadString(), 16);
                            }
							// Bit単位長抽出
							if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "length")
							{
                                // byteLength holds bits here, so a length of 2 becomes 16 and the
                                // type "UINT".
                                byteLength = (UInt16)(Convert.ToUInt16(reader.ReadString()) * ((UInt16)TBITSIZE.BYTE));
								type = getEscTypeString(byteLength);
							}

                            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "table")
                            {
                                TEscTableData lst_TableData;
                                lst_TableData = new TEscTableData();

                                while (reader.Read())
                                {
                                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "description")
                                    {
                                        lst_TableData.description = reader.ReadString();
                                    }
                                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "enum")
                                    {
                                        lst_TableData.enumString = reader.ReadString();
                                        // Enum text is a ';'-separated list of "value=name" pairs
                                        // such as "0=Off;1=On". Every part must contain '=', or
                                        // indexing [1] throws and ends the load.
                                        if (lst_TableData.enumString.Trim().Length > 0)
                                        {
                                            // 編集生成
                                            lst_TableData.enumValues = new List<TEscEnumValues>();
                                            string[] enums = lst_TableData.enumString.Split(';');
                                            foreach (string enumStr in enums)
                                            {
                                                TEscEnumValues tmpValue = new TEscEnumValues();
                                                tmpValue.value = enumStr.Split('=')[0].Trim();
                                                tmpValue.name  = enumStr.Split('=')[1].Trim();
                                                lst_TableData.enumValues.Add(tmpValue);
                                            }
                                        }
                                    }
                                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "bit")
                                    {
                                        string buf = reader.ReadString();
                                        lst_TableData.bitsString = buf.Trim();

                                        int buf2 = buf.IndexOf(':');

                                        // Bits are written "end:start", so "7:4" gives start 4,
                                        // end 7 and length 4. A number without a colon is a
                                        // one-bit field.
                                        if (buf2 <= 0)
                                        {
                                            lst_TableData.startBit = Convert.ToUInt16(buf);
                                            lst_TableData.endBit = Convert.ToUInt16(buf);
                                        }
                                        else
                                        {
                                            lst_TableData.startBit = Convert.ToUInt16(buf.Substring(buf2 + 1));
                                            lst_TableData.endBit = Convert.ToUInt16(buf.Substring(0, buf2));
                                        }

                                        // Field length decides the type: 4 bits give "USINT" and
                                        // 12 bits give "12 BITs".
                                        lst_TableData.bitLength = (ushort)(lst_TableData.endBit - lst_TableData.startBit + 1);
                                        lst_TableData.typeString = getEscTypeString(lst_TableData.bitLength);
                                    }

                                    if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "table")
                                    {
                                        // レジスタ情報生成から一個ずつアイテム格納
                                        lst_Table.Add(lst_TableData);
                                        break;
                                    }
                                }
                            }

                            // 処理の終わり
                            if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "register")
                            {
                                // レジスタ情報生成から一個ずつアイテム格納
                                escRegisterMap.Add(offset, Tuple.Create(name, byteLength, type, lst_Table));

                                // The register is stored under its start offset once </register>
                                // is reached, together with all of its tables.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }

                strm.Close();
            }
        }

        /// <summary>
        /// ESCレジスタ情報抽出処理
        /// </summary>
        /// <param name="p_tgtIndex">抽出対象とするインデックス</param>
        /// <param name="p_escRegisterData">ESC情報格納クラス</param>
        /// <returns>true:抽出成功 false:抽出失敗</returns>
        public static bool createEscRegisterData(ushort p_tgtIndex, out TEscRegisterData p_escRegisterData)
        {
            // Builds a register description from the map entry at p_tgtIndex, loading the map
            // first if it is empty. An address that is not a register start returns false with a
            // default struct. subTables is the very list stored in the map, not a copy.
            p_escRegisterData = new TEscRegisterData();

            if (escRegisterMap == null || escRegisterMap.Count() == 0)
            {
                initializeEscRegisterDictionary();
            }

            if (escRegisterMap.ContainsKey(p_tgtIndex))
            {
                Tuple<string, UInt16, string, List<TEscTableData>> lst_reg = escRegisterMap[p_tgtIndex];
                List<TEscTableData> lst_sub = lst_reg.Item4;

                p_escRegisterData.index = p_tgtIndex;
                p_escRegisterData.name = lst_reg.Item1;
                // Item2 is in bits, so a 16-bit register gets byteLength 2 and bitLength 16.
                p_escRegisterData.byteLength = (ushort)((ushort)lst_reg.Item2 / (ushort)TBITSIZE.BYTE);
                p_escRegisterData.bitLength = (ushort)((ushort)lst_reg.Item2);
                p_escRegisterData.typeString =  lst_reg.Item3;
                p_escRegisterData.subTables = lst_sub;
            }
            else
            {
                return false;
            }

            return true;
        }

		/// <summary>
		/// Escレジスタ情報の取得
		/// </summary>
		/// <returns>辞書化したEscレジスタ情報リスト</returns>
		public static Dictionary<ushort, Tuple<string, UInt16, string, List<TEscTableData>>> GetescRegisterMap()
		{
            // Returns the live shared dictionary, so changes a caller makes affect every later
            // lookup.
            if (escRegisterMap == null || escRegisterMap.Count() == 0)
            {
                initializeEscRegisterDictionary();
            }
            return escRegisterMap;
		}

        /// <summary>
        /// EscBit幅情報をString状態で返却する
        /// </summary>
        /// <param name="p_bitSize">ビット幅</param>
        /// <returns> 格納TypeString</returns>
        private static string getEscTypeString(UInt16 p_bitSize)
        {
            // Up to 10 bits map to "USINT", exactly 16, 24, 32, 48 and 64 bits map to the named
            // types, and any other width maps to text such as "12 BITs".
            string resultString = string.Empty;
            if (p_bitSize <= 10)
            {
                resultString = TEC_DATATYPE_STRING.USINT;
            }
            else if (p_bitSize == 16)
            {
                resultString = TEC_DATATYPE_STRING.UINT;
            }
            else if (p_bitSize == 24)
            {
                resultString = TEC_DATATYPE_STRING.UINT24;
            }
            else if (p_bitSize == 32)
            {
                resultString = TEC_DATATYPE_STRING.UDINT;
            }
            else if (p_bitSize == 48)
            {
                resultString = TEC_DATATYPE_STRING.UINT48;
            }
            else if (p_bitSize == 64)
            {
                resultString = TEC_DATATYPE_STRING.ULINT;
            }
            else
            {
                resultString = p_bitSize + TEC_DATATYPE_STRING.BITS;
            }

            return resultString;
        }

        /// <summary>
        /// Eepromファイルの内容をディクショナリ化
        /// </summary>
        private static void initializeEEPRomDictionary()
        {
            // 埋め込みリソースからファイルストリームを取得
            Stream strm = EcResourcesHelper.GetEmbeddedResourceStream(@"Others", @"Eeprom.xml");
            // Parses the embedded EEPROM XML in document order; each <entry> gives a name, a
            // length in bytes and an access text.
            if (strm == null)
            {
                return;
            }

            // XMLテキストリーダーを作成
            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(strm);

                // タグ間に含まれる先頭と最後の空白類を消す
                reader.WhitespaceHandling = WhitespaceHandling.None;

                // 最初のタグを読み込む
                reader.MoveToContent();

                // Cleared first; as in the other loaders, partial results stay after an exception.
                eepromMap.Clear();

                // Xmlを解析していく
                UInt16 offset = 0;
                while (reader.Read())
                {
                    string name = string.Empty;
                    UInt16 byteLength = 0;
                    string type = string.Empty;
                    string access = string.Empty;
                    // 処理の最初
                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "entry")
                    {
                        // Entry分ループ
                        while (reader.Read())
                        {
                            // Entryのデータ項目別抽出
                            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "name")
                            {
                                name = reader.ReadString();
                            }
                            // Entry値抽出
                            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "length")
                            {
                                byteLength = Convert.ToUInt16(reader.ReadString());
                                type = getEEPRomTypeString(byteLength);
                            }
                            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "access")
                            {
                                access = reader.ReadString();
                            }

                            // 処理の終わり
                            if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "entry")
                            {
                                // Entry情報生成から一個ずつアイテム格納
                                eepromMap.Add(offset, Tuple.Create(name, byteLength, type, access));
                                // The key is the running word offset, so entries of 2, 2 and 4
                                // bytes get keys 0, 1 and 2. A 1-byte entry adds 1 / 2 = 0, so the
                                // next entry would reuse its key and Add would throw, ending the
                                // load.
                                offset += (ushort)(byteLength/2);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }

                strm.Close();
            }
        }

        /// <summary>
        /// EEPROMバイト幅情報をString状態で返却する
        /// </summary>
        /// <param name="p_ByteSize">バイト幅</param>
        /// <returns> 格納TypeString</returns>
        private static string getEEPRomTypeString(UInt16 p_ByteSize)
        {
            string resultString = string.Empty;
            // Only 1, 2, 4 and 8 bytes have a type. Other sizes give an empty string, which
            // makeToolCommEepromDataDownloadFile rejects.
            switch (p_ByteSize)
            {
                case 1:
                    resultString = TEC_DATATYPE_STRING.USINT;
                    break;
                case 2:
                    resultString = TEC_DATATYPE_STRING.UINT;
                    break;
                case 4:
                    resultString = TEC_DATATYPE_STRING.UDINT;
                    break;
                case 8:
                    resultString = TEC_DATATYPE_STRING.ULINT;
                    break;
                default:
                    break;
            }

            return resultString;
        }

        /// <summary>
        /// EEPROM情報抽出処理
        /// </summary>
        /// <param name="p_tgtIndex">抽出対象とするインデックス</param>
        /// <param name="p_eepromData">EEPROM情報格納クラス</param>
        /// <returns>true:抽出成功 false:抽出失敗</returns>
        private static bool createEepromData(ushort p_tgtIndex, out TEEPROMData p_eepromData)
        {
            // Looks up an entry by word index, loading the map first if it is empty; an unknown
            // index returns false.
            p_eepromData = new TEEPROMData();

            if (eepromMap == null || eepromMap.Count() == 0)
            {
                initializeEEPRomDictionary();
            }

            if (eepromMap.ContainsKey(p_tgtIndex))
            {
                Tuple<string, UInt16, string, string> lst_reg = eepromMap[p_tgtIndex];

                p_eepromData.index = p_tgtIndex;
                p_eepromData.name = lst_reg.Item1;
                p_eepromData.byteLength = lst_reg.Item2;
                p_eepromData.typeString = lst_reg.Item3;
                p_eepromData.accessString = lst_reg.Item4;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// EEPROMティクショナリ情報を返却する
        /// </summary>
        /// <returns>EEPROMティクショナリ</returns>
        public static Dictionary<UInt16, Tuple<string, ushort, string, string>> GetEepromData()
        {
            // Returns the live shared dictionary, loading it first if it is empty.
            if (eepromMap == null || eepromMap.Count() == 0)
            {
                initializeEEPRomDictionary();
            }

            return eepromMap;
        }

        /// <summary>
        /// ToolCommデータファイルを返却する
        /// </summary>
        /// <param name="p_filePath">ファイルフルパス</param>
        /// <param name="p_binaryArray">読み込みバイト配列</param>
        /// <returns>true：ファイル読込成功</returns>
        private static bool ReadToolCommDataFile(string p_filePath, out byte[] p_binaryArray)
        {
            // Reads the whole file; any I/O error returns false with a null array.
            p_binaryArray = null;
            try
            {
                p_binaryArray = File.ReadAllBytes(p_filePath);
            }
            catch (Exception)
            {
                return false;
            }

            if (p_binaryArray != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// バイト配列状態からデータを編集する
        /// </summary>
        /// <param name="p_tgtAry">抽出元バイト</param>
        /// <param name="p_bitOffset">オフセット</param>
        /// <param name="p_useBits">使用ビット</param>
        /// <param name="p_value">抽出FIX情報</param>
        /// <param name="p_valueAry">値を格納したバイト配列</param>
        /// <param name="p_valueString">文字列変換した値</param>
        /// <returns>true:編集成功, false:編集失敗</returns>
        private static bool getValueDataInByteArray(byte[] p_tgtAry, ushort p_bitOffset, ushort p_useBits, out object p_value, out byte[] p_valueAry, out string p_valueString)
        {
            // Cuts p_useBits bits at p_bitOffset and picks the value type by width: a byte up to 8
            // bits, a ushort up to 16, a uint up to 32 and a ulong up to 64. Each is read
            // little-endian and shown as "decimal (0xHEX)", so 12 bits holding 0xABC give "2748
            // (0x0ABC)".
            p_value = 0;
            p_valueAry = null;
            p_valueString = string.Empty;

            if (!getValueByteArray(p_tgtAry, p_bitOffset, p_useBits, out p_valueAry))
            {
                return false;
            }

            try
            {
                // Zero bits are rejected even though the cut itself succeeded.
                if (p_useBits == 0)
                {
                    return false;
                }
                if (p_useBits <= 8)
                {
                    byte conved = 0;
                    EcFuncs.EndianConvToNum(p_valueAry, ref conved, EcFuncs.Endian.Little);
                    p_value = conved;
                    p_valueString = conved.ToString() + " (0x" + ConvHexStr(conved, 2, string.Empty).ToUpper() + ")";
                }
                else if (p_useBits <= 16)
                {
                    UInt16 conved = 0;
                    EcFuncs.EndianConvToNum(p_valueAry, ref conved, EcFuncs.Endian.Little);
                    p_value = conved;
                    p_valueString = conved.ToString() + " (0x" + ConvHexStr(conved, 4, string.Empty).ToUpper() + ")";
                }
                else if (p_useBits <= 32)
                {
                    UInt32 conved = 0;
                    // A 24-bit value is cut to 3 bytes, and GetSubArray zero-fills the fourth, so
                    // it still reads as a uint.
                    EcFuncs.EndianConvToNum(p_valueAry, ref conved, EcFuncs.Endian.Little);
                    p_value = conved;
                    p_valueString = conved.ToString() + " (0x" + ConvHexStr(conved, 8, string.Empty).ToUpper() + ")";
                }
                else if (p_useBits <= 64)
                {
                    UInt64 conved = 0;
                    EcFuncs.EndianConvToNum(p_valueAry, ref conved, EcFuncs.Endian.Little);
                    p_value = conved;
                    // The cast to Int64 keeps the bits, so hex formatting works for values above
                    // long.MaxValue.
                    p_valueString = conved.ToString() + " (0x" + ConvHexStr((Int64)conved, 16, string.Empty).ToUpper() + ")";
                }
                else
                {
                    // Above 64 bits the value itself becomes text: space-separated two-digit hex
                    // bytes, uppercased for display.
                    p_value = ConvNumAryToStr(p_valueAry, 0, 2, string.Empty, " ");
                    p_valueString = ConvNumAryToStr(p_valueAry, 0, 2, string.Empty, " ").ToUpper();
                }
            }
            catch (Exception)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// バイト配列状態からデータを編集する
        /// </summary>
        /// <param name="p_tgtAry">抽出元バイト</param>
        /// <param name="p_bitOffset">オフセット</param>
        /// <param name="p_useBits">使用ビット</param>
        /// <param name="p_valueAry">値を格納したバイト配列</param>
        /// <returns>true:編集成功, false:編集失敗</returns>
        private static bool getValueByteArray(byte[] p_tgtAry, ushort p_bitOffset, ushort p_useBits, out byte[] p_valueAry)
        {
            // Returns ceil(p_useBits / 8) bytes holding the requested bits shifted down to bit 0,
            // with the unused high bits of the last byte cleared.
            p_valueAry = null;

            try
            {

                // ofs is the first byte, bitOfs the shift inside it, and crtBytes the output byte
                // count rounded up from the bit count.
                ushort ofs = (ushort)(p_bitOffset / TBITSIZE.BYTE);
                ushort bitOfs = (ushort)(p_bitOffset % TBITSIZE.BYTE);
                ushort crtBytes = (ushort)(p_useBits / TBITSIZE.BYTE);
                ushort crtBits = (ushort)(p_useBits % TBITSIZE.BYTE);

                if (crtBits > 0)
                {
                    crtBytes += 1;
                }

                // One extra byte is copied so that bits shifted down from the byte after the last
                // can fill the top of the last output byte; the copy stops at the end of the
                // source.
                byte[] valueAry = new byte[crtBytes + 1];

                Array.Copy(p_tgtAry, ofs, valueAry, 0, Math.Min(Math.Min(p_tgtAry.Length, crtBytes + 1), p_tgtAry.Length - ofs));


                // 行頭から1Bit取出判定
                if (bitOfs > 0)
                {
                    // Walks from the highest byte down: each byte is shifted right by bitOfs and
                    // receives the bits dropped from the byte above it. From {0xB4, 0x0F} with
                    // offset 4, byte 1 passes 0xF0 down and byte 0 becomes 0x0B + 0xF0 = 0xFB.
                    ushort buf = 0;
                    // 上位ビットからbit削り取り部
                    for (int i = valueAry.Length - 1; i >= 0; i--)
                    {
                        ushort buf2 = (ushort)(valueAry[i] - ((valueAry[i] >> bitOfs) << bitOfs));
                        valueAry[i] = (byte)((valueAry[i] >> bitOfs) + buf);
                        buf = (ushort)(buf2 << (TBITSIZE.BYTE - bitOfs));
                    }
                }

                // UInt16の形式に合わせる処理部
                byte[] result = new byte[crtBytes];

                Array.Copy(valueAry, 0, result, 0, crtBytes);

                // ビット取出対象の一番後ろの値合わせ
                if (crtBits > 0)
                {
                    // maskBit is the number of unused high bits in the last byte: 3 used bits
                    // leave 5, mask 0xF8, so 0xFF becomes 0x07.
                    ushort maskBit = (ushort)(TBITSIZE.BYTE - crtBits);

                    if (maskBit > 0)
                    {
                        byte mask = 0;
                        // 使用ビットがない方向からor 0b1000000 = 0b1100000 ...と増やしていく
                        switch (maskBit)
                        {
                            case 1:
                                mask = 0x80;
                                break;
                            case 2:
                                mask = 0xC0;
                                break;
                            case 3:
                                mask = 0xE0;
                                break;
                            case 4:
                                mask = 0xF0;
                                break;
                            case 5:
                                mask = 0xF8;
                                break;
                            case 6:
                                mask = 0xFC;
                                break;
                            case 7:
                                mask = 0xFE;
                                break;
                        }

                        result[crtBytes - 1] = (byte)(result[crtBytes - 1] & (~mask));
                    }
                }

                p_valueAry = result;
            }
            catch(Exception)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// バイト配列状態からデータを値状態に編集する
        /// </summary>
        /// <param name="p_srcByteArray">編集するバイト配列</param>
        /// <param name="p_dataType">データ種別</param>
        /// <param name="p_value">編集後の値</param>
        /// <returns>true:編集成功, false:編集失敗</returns>
        private static bool convByteArrayToValueForPdoData(byte[] p_srcByteArray, string p_dataType, out object p_value)
        {
            // Converts by type name, little-endian; BYTE shares the USINT path and WORD the UINT
            // path. Other names, including UINT24 and bit-field types, return false with the raw
            // bytes as the value.
            p_value = null;
            bool isSuccess = false;

            try
            {
                switch (p_dataType)
                {
                    case "BOOL":
                        bool tmpBool = false;
                        // BOOL is true only when the first byte is exactly 0x01.
                        EndianConvToBool(p_srcByteArray, ref tmpBool, EcFuncs.Endian.Little);
                        p_value = tmpBool;
                        break;
                    case "SINT":
                        sbyte tmpSInt = 0;
                        EndianConvToNum(p_srcByteArray, ref tmpSInt, EcFuncs.Endian.Little);
                        p_value = tmpSInt;
                        break;
                    case "BYTE":
                    case "USINT":
                        byte tmpUSInt = 0;
                        EndianConvToNum(p_srcByteArray, ref tmpUSInt, EcFuncs.Endian.Little);
                        p_value = tmpUSInt;
                        break;
                    case "INT":
                        Int16 tmpIN = 0;
                        EndianConvToNum(p_srcByteArray, ref tmpIN, EcFuncs.Endian.Little);
                        p_value = tmpIN;
                        break;
                    case "WORD":
                    case "UINT":
                        UInt16 tmpUIN = 0;
                        EndianConvToNum(p_srcByteArray, ref tmpUIN, EcFuncs.Endian.Little);
                        p_value = tmpUIN;
                        break;
                    case "DINT":
                        Int32 tmpDIN = 0;
                        EndianConvToNum(p_srcByteArray, ref tmpDIN, EcFuncs.Endian.Little);
                        p_value = tmpDIN;
                        break;
                    case "UDINT":
                        UInt32 tmpUDIN = 0;
                        EndianConvToNum(p_srcByteArray, ref tmpUDIN, EcFuncs.Endian.Little);
                        p_value = tmpUDIN;
                        break;
                    case "ULINT":
                        UInt64 tmpULIN = 0;
                        EndianConvToNum(p_srcByteArray, ref tmpULIN, EcFuncs.Endian.Little);
                        p_value = tmpULIN;
                        break;
                    case "LINT":
                        Int64 tmpLIN = 0;
                        EndianConvToNum(p_srcByteArray, ref tmpLIN, EcFuncs.Endian.Little);
                        p_value = tmpLIN;
                        break;
                    default:
                        p_value = p_srcByteArray;
                        isSuccess = false;
                        return isSuccess;
                }

                isSuccess = true;
            }
            catch (Exception)
            {
                isSuccess = false;
            }

            return isSuccess;
        }

        /// <summary>
        /// ESCデータタイプ文字列をCmiのデータタイプ表記に変換して返却する
        /// </summary>
        /// <param name="p_datatype">ESCデータタイプ文字列</param>
        /// <returns>CmiのEnumデータ</returns>
        public static ObjectDictionaryList.ENUM_EC_TYPE ConvEcDataTypeToCmiEcType(string p_datatype)
        {
            // Maps type names to ENUM_EC_TYPE members; names not listed, such as USINT, BOOL or
            // WORD, give NULL.
            ObjectDictionaryList.ENUM_EC_TYPE ret = ObjectDictionaryList.ENUM_EC_TYPE.NULL;

            switch (p_datatype)
            {
                case "SINT":
                    ret = ObjectDictionaryList.ENUM_EC_TYPE.INTEGER8;
                    break;
                case "BYTE":
                    ret = ObjectDictionaryList.ENUM_EC_TYPE.BYTE;
                    break;
                case "INT":
                    ret = ObjectDictionaryList.ENUM_EC_TYPE.INTEGER16;
                    break;
                case "UINT":
                    ret = ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED16;
                    break;
                case "DINT":
                    ret = ObjectDictionaryList.ENUM_EC_TYPE.INTEGER32;
                    break;
                case "UDINT":
                    ret = ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED32;
                    break;
                case "ULINT":
                    ret = ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED64;
                    break;
                case "LINT":
                    ret = ObjectDictionaryList.ENUM_EC_TYPE.INTEGER64;
                    break;
                default: ;
                    break;

            }

            return ret;
        }

		/// <summary>
		/// 対象のスレーブ情報のDCの有無、CycleTime0、CycleTime1を取得する。
		/// </summary>
		/// <param name="filefullpath">対象とするEniファイルのフルパス</param>
		/// <param name="stationAddress">対象とするスレーブのステーションアドレス</param>
		/// <param name="p_isDc">DCの有無</param>
		/// <param name="p_CycleTime0">CycleTime0</param>
		/// <param name="p_CycleTime1">CycleTime1</param>
		/// <returns></returns>
		public static bool GetEni_DC(string filefullpath,string stationAddress,out bool p_isDc,out UInt32 p_CycleTime0, out UInt32 p_CycleTime1)
		{
			// Scans the ENI file for the first <Slave> whose <PhysAddr> text equals
			// stationAddress, and reports whether it has a <DC> element along with its CycleTime0
			// and CycleTime1 values.
			p_isDc = false;
			p_CycleTime0 = 0;
			p_CycleTime1 = 0;

			if (!File.Exists(filefullpath))
			{
				return false;
			}

			// XMLテキストリーダーを作成
			XmlTextReader reader = null;
			try
			{
				// Setting XmlResolver to null stops the reader from resolving external resources
				// such as DTDs.
				reader = new XmlTextReader(filefullpath);

				// 外部エンティティを解決しない
				reader.XmlResolver = null;

				// タグ間に含まれる先頭と最後の空白類を消す
				reader.WhitespaceHandling = WhitespaceHandling.None;

				// 最初のタグを読み込む
				reader.MoveToContent();

				eepromMap.Clear();

				// Xmlを解析していく
				while (reader.Read())
				{
					// 処理の最初
					if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "Slave")
					{
						// Slaveタグ内ループ
						while (reader.Read())
						{
							if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "PhysAddr")
							{
								// Addresses are compared as exact strings, with no numeric
								// parsing. On a mismatch the inner loop ends and the outer loop
								// continues scanning for the next <Slave>.
								if (reader.ReadString() != stationAddress)
								{
									break;
								}

								while (reader.Read())
								{
									if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "DC")
									{
										p_isDc = true;
									}

									if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "CycleTime0")
									{
										UInt32 lstBuf;
										// Cycle times are decimal text, and unparsable text gives
										// 0.
										if (UInt32.TryParse(reader.ReadString(), out lstBuf))
										{
											p_CycleTime0 = lstBuf;
										}
										else {
											p_CycleTime0 = 0;
										}
									}

									if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "CycleTime1")
									{
										UInt32 lstBuf;
										if (UInt32.TryParse(reader.ReadString(), out lstBuf))
										{
											p_CycleTime1 = lstBuf;
										}
										else {
											p_CycleTime1 = 0;
										}
									}
									// 処理の終わり
									if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "Slave")
									{
										break;
									}
								}
								// Returns true as soon as the matching slave has been read up to
								// its closing tag.
								return true;
							}
						}
					}
				}
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
			}

			// Reaching the end without a matching slave also returns true, with DC false and both
			// cycle times 0.
			return true;
		}

		/// <summary>
		/// PimBase情報を返却する
		/// </summary>
		/// <returns>PimBase情報</returns>
		public static Dictionary<Tuple<ushort, ushort, ushort>, Tuple<string, ushort, string, string,string, bool>> GetPimBaseMap()
		{
			// Returns the live shared map, loading it first if it is empty.
			if (pimBaseMap == null || pimBaseMap.Count() == 0)
			{
				initializePimBaseDictionary();
			}

			return pimBaseMap;
		}
	}
}

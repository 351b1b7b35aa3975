using System;

namespace CMIntegrator.Common
{
    /// <summary>
    /// MEWTOCOLマネージャ：ユニットのアドレス、ツール通信(作業領域)の取り決め、戻り値の定義
    /// </summary>
    public partial class MewtocolManager
    {
        #region アドレス定義

        /// <summary>ユニットメモリ(UM)の最大アドレス</summary>
        public const int DEVICE_MAXNUM = 0x7FFFF;

        /// <summary>作業領域(ツール通信)コマンド部の先頭アドレス</summary>
        public const int WORK_REQUEST_ADDRESS = 0x68000;

        /// <summary>作業領域(ツール通信)データ部の先頭アドレス</summary>
        public const int WORK_DATA_ADDRESS = 0x68010;

        /// <summary>作業領域コマンド部のワード数(WORKAREACOMMANDの項目数)</summary>
        public const int WORKAREACOMMAND_LENGTH = 12;

        /// <summary>作業領域データ部に1フレームで置けるバイト数</summary>
        public const int WORKAREADATA_MAX_BYTE = 16000;

        /// <summary>軸接続情報(4ワード：64軸)、+10ワードからBUSY軸情報(6ワード)</summary>
        public const int AXISCONNECT_INFO_ADDRESS = 134;

        /// <summary>ツール操作要求(ON：TOOLOP_ONN_DATA)</summary>
        public const int TOOLOP_REQ_ADDRESS = 1024;

        /// <summary>ツール操作通信監視時間(秒)</summary>
        public const int TOOLOP_TIMEOUT_ADDRESS = 1025;

        /// <summary>ツール操作ハンドシェイク</summary>
        public const int HANDSHAKE_ADDRESS = 1026;

        /// <summary>EtherCAT診断モード遷移ハンドシェイク</summary>
        public const int ECDIAGMODE_HANDSHAKE_ADDRESS = 1027;

        /// <summary>EtherCAT診断モード遷移要求(EcErrorWord)</summary>
        public const int ECDIAGMODE_TRANSITIONREQUEST_ADDRESS = 1029;

        /// <summary>CMIバージョン(ツールからユニットへ通知)</summary>
        public const int CMI_VERSION_ADDRESS = 1030;

        /// <summary>ツール通信中フラグ(0：なし 0x5555：ツール通信中 その他：他の機能が使用中)</summary>
        public const int CMI_TOOLCOMM_COMMUNICATING_FLAG_ADDRESS = 1031;

        /// <summary>EXID要求コマンド(TEXID_COMMAND_CODE)</summary>
        public const int EXID_COMMAND_ADDRESS = 1136;

        /// <summary>EXID要求対象の局アドレス</summary>
        public const int EXID_STATION_ADDRESS = 1137;

        /// <summary>EXID要求結果(TEXID_RESULT_CODE)</summary>
        public const int EXID_RESULT_ADDRESS = 1138;

        /// <summary>EXID読出し値</summary>
        public const int EXID_VALUE_ADDRESS = 1139;

        /// <summary>構成情報(MewCFGR)のスロット情報の開始位置(1スロット3ワード：機種コード、バージョン、定数設定)</summary>
        public const int SLOT_INFORMATION_ADDRESS = 32;

        /// <summary>構成情報(MewCFGR)のワード数</summary>
        public const int UPDOWN_DATA_SIZE = 256;

        #endregion

        #region 定数定義

        /// <summary>ツール操作要求ON</summary>
        public const int TOOLOP_ONN_DATA = 0x5A5A;

        /// <summary>ツール操作ハンドシェイク：ツールからユニットへの割込要求</summary>
        public const int HANDSHAKE_TO_UNIT = 0x0001;

        /// <summary>EtherCAT診断モード遷移要求ビット</summary>
        public const int ECDIAGMODE_ONN_DATA = 0x0001;

        /// <summary>EtherCAT診断モードハンドシェイク：ツールからユニットへ</summary>
        public const int ECDIAGMODE_HANDSHAKE_TO_UNIT = 0x0001;

        /// <summary>EtherCAT診断モードハンドシェイク：ユニットからツールへ</summary>
        public const int ECDIAGMODE_HANDSHAKE_FROM_UNIT = 0x0002;

        /// <summary>PLC動作モード切替の確認時間(ms)</summary>
        public const int PLC_MODE_CHANGE_TIMEOUT_MSEC = 5000;

        /// <summary>ツール通信ファイル名のバージョン部</summary>
        public const string FILEVERSION = "_{0}";

        /// <summary>圧縮ファイルの拡張子</summary>
        public const string LZHEXTENSION = ".lzh";

        /// <summary>ENIファイルの拡張子</summary>
        public const string XMLEXTENSION = ".xml";

        #endregion

        #region 型定義

        /// <summary>
        /// 関数の戻り値(TMEWCOMRET_VALと同じ値)
        /// </summary>
        public enum eRetCode : int
        {
            /// <summary>正常終了</summary>
            RETSTS_NML_END = 0,
            /// <summary>異常終了</summary>
            RETSTS_STD_ERR = 1,
            /// <summary>データなし</summary>
            RETSTS_NODATA = 2,
            /// <summary>中断</summary>
            RETSTS_OTHER_ERR = 3,
            /// <summary>ツール状態チェーン通信中</summary>
            RETSTS_PROH_ERR = 9,
            /// <summary>通信エラー</summary>
            RETSTS_COMM_ERR = -1,
            /// <summary>リトライオーバー</summary>
            RETSTS_RETRY_ERR = -4,
            /// <summary>CMI無応答</summary>
            RETSTS_TIMEOUT = -9,
            /// <summary>対象機器無応答</summary>
            RETSTS_TIMEOUT_UNIT = -10,
        }

        /// <summary>
        /// 作業領域コマンド部の項目(旧名称、WORKAREACOMMANDと同じ並び)
        /// </summary>
        public enum ADDRESS_SPLIT : int
        {
            NCode01 = 0,            // コマンド
            NCode02,                // 応答コード
            EndCode,                // フレーム番号
            EndCode1,               // データ長
            EndCode2,               // 処理区分
            EndCode3,               // データID
            ResponseCode,           // 付加情報01
            CheckSum1,              // 付加情報02
            CheckSum2,              // 付加情報03
            CheckSum3,              // 付加情報04
            CheckSum4,              // 付加情報05
            CheckSum5,              // 付加情報06
        }

        /// <summary>
        /// ツールから書くコマンドコード(16進表記"01","02","20")
        /// </summary>
        public enum MEWTOCOL_RESONCECODE : int
        {
            /// <summary>"01"：要求</summary>
            RETSTS_NORMAL = 0x01,
            /// <summary>"02"：継続要求</summary>
            RETSTS_CONTINUE = 0x02,
            /// <summary>"20"：中断要求</summary>
            RETSTS_ABORT = 0x20,
        }

        /// <summary>
        /// エンドコード
        /// </summary>
        public enum MEWTOCOL_ENDCODE : int
        {
            /// <summary>"00000000"：正常</summary>
            RETSTS_NOERROR = 0,
        }

        /// <summary>
        /// 読み出した応答の種類
        /// </summary>
        public enum NCODE_READFROM : int
        {
            /// <summary>未応答</summary>
            NCODE_READNONE = 0,
            /// <summary>"10"受信</summary>
            NCODE_READ10 = 0x10,
            /// <summary>"18"受信(処理中)</summary>
            NCODE_READ18 = 0x18,
        }

        /// <summary>
        /// ユニットの応答コード(16進表記)
        /// </summary>
        public enum ResponseCodeJudge : int
        {
            /// <summary>"10"：処理完了</summary>
            RETSTS_GETSUCCESS = 0x10,
            /// <summary>"11"：異常完了</summary>
            RETSTS_DEC = 0x11,
            /// <summary>"12"：データなし(処理対象なし)</summary>
            RETSTS_DEVPDISUSE = 0x12,
            /// <summary>"18"：処理中</summary>
            RETSTS_ACCESS = 0x18,
        }

        /// <summary>
        /// 応答待ちの方法(MewCommCheckResponseCodeのp_nTimeoutFlg)
        /// </summary>
        public enum eIntervalWaitMode : int
        {
            /// <summary>1回だけ確認</summary>
            intervalWaitNone = 0,
            /// <summary>タイムアウトまで応答を待つ</summary>
            intervalWaitGetResponse = 1,
        }

        /// <summary>
        /// FROM操作の要求(データID)
        /// </summary>
        public enum CMINTEGRATORCOMMAND_MODE : int
        {
            /// <summary>FROM書込み</summary>
            FROMWRITE = 8,
            /// <summary>FROM初期化</summary>
            FROMINIT = 20,
        }

        /// <summary>
        /// 配列の添字
        /// </summary>
        public enum ArrayIndex : int
        {
            ZERO = 0,
        }

        /// <summary>
        /// 作業領域の応答コード(TPROC_CODEの応答側)
        /// </summary>
        public enum TOOLCOMMRESPONSECODE : int
        {
            /// <summary>フレーム受付、ツール側が継続</summary>
            TOOLCOMM_CONTINUE_TOOL = 4,
            /// <summary>フレーム送信、ユニット側が継続</summary>
            TOOLCOMM_CONTINUE_UNIT = 5,
            /// <summary>処理完了</summary>
            TOOLCOMM_COMPLETE = 16,
            /// <summary>異常完了</summary>
            TOOLCOMM_NG = 17,
            /// <summary>アップロードするデータがない(MM命令実行不要)</summary>
            TOOLCOMM_UNIT_UPLOAD = 18,
            /// <summary>処理中</summary>
            TOOLCOMM_PROCESSING = 24,
        }

        /// <summary>
        /// ツール通信中フラグの確認結果(MewIsCommunicatingToolCommの戻り値)
        /// </summary>
        public enum MewRetAddressInfo : int
        {
            /// <summary>他の機能が使用中(フラグが不定値)</summary>
            RetAddressIsNoReply = -2,
            /// <summary>MEWTOCOL通信エラー</summary>
            MewCominterfaceError = -1,
            /// <summary>ツール通信なし</summary>
            Ret002OK = 0,
            /// <summary>ツール通信中</summary>
            RetNowIsCommunicatingWithTheTools = 1,
            /// <summary>未確認</summary>
            RetAddressUnInitialized = 99,
        }

        /// <summary>
        /// ツール通信の定数(CMIプロトコル)
        /// </summary>
        public static class CMIConst
        {
            /// <summary>
            /// ツール通信の戻り値
            /// </summary>
            public enum ResEthernetCommand : int
            {
                /// <summary>正常</summary>
                RES_CMI_COMMAND_NOERROR = 0,
                /// <summary>異常</summary>
                RES_CMI_COMMAND_ERROR = 1,
                /// <summary>中断</summary>
                RES_CANCEL = 3,
                /// <summary>CMI無応答</summary>
                RES_CMI_COMMAND_TIMEOUT_CMI = -9,
                /// <summary>対象機器無応答</summary>
                RES_CMI_COMMAND_TIMEOUT_UNIT = -10,
            }

            /// <summary>
            /// 応答待ちのタイムアウトをリトライするか
            /// </summary>
            public enum TimeoutRetry : int
            {
                /// <summary>しない</summary>
                NO_RETRY = 0,
                /// <summary>する</summary>
                RETRY = 1,
            }

            /// <summary>
            /// ツール通信のデータID
            /// </summary>
            public enum Data : int
            {
                TOOL_DATA_ENI = 1,
                TOOL_DATA_NIMM = 2,
                TOOL_DATA_NMT_SETTING = 3,
                TOOL_DATA_CAM_PATTERN = 4,
                TOOL_DATA_MEMORY_MAP_COMMON_POSITIONING_TABLE = 5,
                TOOL_DATA_MC_AXIS_GROUP_AREA = 11,
                TOOL_DATA_MEMORY_MAP_COMMON_SPEED_LIMIT_AREA = 12,
                TOOL_DATA_MEMORY_MAP_COMMON_TORQUE_LIMIT_AREA = 13,
                TOOL_DATA_SYNCHRONIZATION_MONITOR_AREA = 14,
                TOOL_DATA_MEMORY_MAP_COMMON_SYSTEM_AREA = 15,
                TOOL_DATA_MEMORY_MAP_COMMON_AXIS_PARAMETER_AREA = 16,
                TOOL_DATA_SYNCHRONIZATION_SETTING = 17,
                TOOL_DATA_COMMENT = 18,
                TOOL_DATA_PIM = 27,
            }
        }

        /// <summary>
        /// ツール通信の定数(アップロード・スロット取得)
        /// </summary>
        public static class CommConstants
        {
            /// <summary>
            /// EtherCAT設定ファイルのデータID
            /// </summary>
            public static class ProcessingDivisions
            {
                public const int Eni = 1;
                public const int Nam = 2;
                public const int Nad = 3;
                public const int Pim = 27;
            }

            /// <summary>
            /// 応答コード
            /// </summary>
            public static class ResponseCodes
            {
                /// <summary>アップロードするデータがない(MM命令実行不要)</summary>
                public const short UnitUploadMMCommandIgnore = (short)TOOLCOMMRESPONSECODE.TOOLCOMM_UNIT_UPLOAD;
            }

            /// <summary>
            /// 処理結果
            /// </summary>
            public enum ProcReturn : int
            {
                /// <summary>正常</summary>
                Normal = 0,
                /// <summary>通信エラー</summary>
                CommErr = 1,
                /// <summary>オンラインにできない(通知済み)</summary>
                EcInUseOffline = 9,
            }
        }

        #endregion
    }
}

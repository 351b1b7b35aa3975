using System;
using System.Runtime.InteropServices;

namespace CMIntegrator.Common
{
    /// <summary>
    /// MEWTOCOL通信DLL(MewCom7.dll)のP/Invoke定義
    /// 構造体のフィールド順・サイズはMewtocolManagerの呼び出し側に合わせています。
    /// Windowsでは実DLLを、それ以外(Mono)ではCMIntegrator.dll.configのdllmapで
    /// stubs/MewtocolDLLの代替ライブラリ(libMewCom7.so)を読み込みます。
    /// </summary>
    public static class WrapMewtocolDLL
    {
        #region 定数

        /// <summary>MEWTOCOL通信DLLのファイル名</summary>
        public const string DLL_NAME = "MewCom7.dll";

        /// <summary>タスク名の文字数</summary>
        public const int TASKNAME_LENGTH = 80;

        /// <summary>IPアドレス文字列の文字数(終端込み)</summary>
        public const int IPADDRESS_LENGTH = 16;

        /// <summary>接続種別：シリアル(COMポート)</summary>
        public const short MEWTYPE_SERIAL = 0;

        /// <summary>接続種別：Ethernet</summary>
        public const short MEWTYPE_ETHERNET = 5;

        #endregion

        #region 構造体

        /// <summary>
        /// デバイス指定(メモリ読み書き・モニタ共通)
        /// 1デバイス22バイト、詰め物なし(MewtocolManager.convTMEWCOM7_MONI2ByteArrayのバイト形式と同じ)
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TDEV27
        {
            /// <summary>デバイスコード(37:UM ユニットメモリ)</summary>
            public int i_code;
            /// <summary>デバイス番号(ワードアドレス)</summary>
            public int i_num;
            /// <summary>モニタ値</summary>
            public long ll_dat;
            /// <summary>デバイス種別(2:ユニット)</summary>
            public byte bt_DeviceType;
            /// <summary>スロット番号</summary>
            public uint i_bank;
            /// <summary>データ単位(1:バイト 2:ワード 4:ダブルワード)</summary>
            public byte bt_DataUnit;
        }

        /// <summary>
        /// モニタ要求
        /// DLLへはMewtocolManager.convTMEWCOM7_MONI2ByteArrayでバイト列(i_size + TDEV27×i_size)に変換して渡します。
        /// </summary>
        public struct TMEWCOM7_MONI
        {
            /// <summary>登録デバイス数</summary>
            public int i_size;
            /// <summary>登録デバイス</summary>
            public TDEV27[] dev2;
        }

        /// <summary>
        /// 通信ポートのオープン設定
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct TMEWOPEN
        {
            /// <summary>接続種別(0:シリアル 5:Ethernet)</summary>
            public short s_mewtype;
            /// <summary>COMポート番号</summary>
            public short s_bnocom;
            /// <summary>ボーレート(0:1200 1:2400 2:4800 3:9600 4:19200 5:38400 6:57600 7:115200 8:230400)</summary>
            public short s_paddrrate;
            /// <summary>データ長(7/8)</summary>
            public short s_data;
            /// <summary>パリティ(0:なし 1:奇数 2:偶数)</summary>
            public short s_intparity;
            /// <summary>ストップビット(1/2)</summary>
            public short s_stop;
            /// <summary>IPアドレス(Ethernet)</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IPADDRESS_LENGTH)]
            public string s_ipaddress;
            /// <summary>ポート番号(Ethernet)</summary>
            public int s_ipport;
            /// <summary>タイムアウト(秒)</summary>
            public int s_timeout;
        }

        /// <summary>
        /// DLL呼び出し共通の送信情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct TMEWDLL_SEND
        {
            /// <summary>タスク名</summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = TASKNAME_LENGTH)]
            public char[] chrIn_TaskName;
            /// <summary>メッセージ言語(0:英語 1:日本語 2:中国語)</summary>
            public int numIn_Language;
            /// <summary>呼び出し元種別(1:ツール)</summary>
            public byte btMewType;
            /// <summary>通信ポートのオープン設定</summary>
            public TMEWOPEN meoIn_Mewopen;
            /// <summary>DLL内部の詳細エラーコード</summary>
            public int numOut_ErrorCode;
        }

        /// <summary>
        /// PLC拡張RT情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TExtRt
        {
            /// <summary>CPU種別</summary>
            public ushort usCpuType;
            /// <summary>CPUバージョン</summary>
            public ushort usVersion;
            /// <summary>プログラム容量(kステップ)</summary>
            public ushort usProgramCapacity;
            /// <summary>局番</summary>
            public ushort usStationNo;
            /// <summary>ラックの搭載スロット数</summary>
            public ushort usSlotCount;
        }

        /// <summary>
        /// PLC状態
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TStrd7
        {
            /// <summary>動作モード(bit0 1:RUN 0:PROG)</summary>
            public ushort usMode;
            /// <summary>エラーフラグ</summary>
            public ushort usErrorFlag;
            /// <summary>自己診断エラーコード</summary>
            public ushort usSelfDiagError;
        }

        #endregion

        #region 通信ポート

        /// <summary>通信ポートを開きます(meoIn_Mewopenの設定)</summary>
        [DllImport(DLL_NAME)]
        public static extern int MewOpen(ref TMEWDLL_SEND p_send);

        /// <summary>通信ポートを閉じます</summary>
        [DllImport(DLL_NAME)]
        public static extern int MewClose(ref TMEWDLL_SEND p_send);

        #endregion

        #region メモリ読み書き(ユニットメモリ)

        /// <summary>メモリ読出し(ワード)</summary>
        [DllImport(DLL_NAME)]
        public static extern int MewMMRD(ref TMEWDLL_SEND p_send, short p_unitNo, byte p_memType, int p_count, ref TDEV27 p_dev, ref short p_data);

        /// <summary>メモリ読出し(バイト)</summary>
        [DllImport(DLL_NAME)]
        public static extern int MewMMRD(ref TMEWDLL_SEND p_send, short p_unitNo, byte p_memType, int p_count, ref TDEV27 p_dev, ref byte p_data);

        /// <summary>メモリ読出し(ダブルワード)</summary>
        [DllImport(DLL_NAME)]
        public static extern int MewMMRD(ref TMEWDLL_SEND p_send, short p_unitNo, byte p_memType, int p_count, ref TDEV27 p_dev, ref int p_data);

        /// <summary>メモリ書込み(ワード)</summary>
        [DllImport(DLL_NAME)]
        public static extern int MewMMWT(ref TMEWDLL_SEND p_send, short p_unitNo, byte p_memType, int p_count, ref TDEV27 p_dev, ref short p_data);

        /// <summary>メモリ書込み(バイト)</summary>
        [DllImport(DLL_NAME)]
        public static extern int MewMMWT(ref TMEWDLL_SEND p_send, short p_unitNo, byte p_memType, int p_count, ref TDEV27 p_dev, ref byte p_data);

        /// <summary>メモリ書込み(ダブルワード)</summary>
        [DllImport(DLL_NAME)]
        public static extern int MewMMWT(ref TMEWDLL_SEND p_send, short p_unitNo, byte p_memType, int p_count, ref TDEV27 p_dev, ref int p_data);

        #endregion

        #region PLC制御・情報

        /// <summary>動作モード切替(0:PROG 1:RUN)</summary>
        [DllImport(DLL_NAME)]
        public static extern int MewMODS(ref TMEWDLL_SEND p_send, short p_stationNo, int p_mode);

        /// <summary>構成情報読出し(p_code 11:ラック構成 スロット毎に機種コード・バージョン・定数設定)</summary>
        [DllImport(DLL_NAME)]
        public static extern int MewCFGR(ref TMEWDLL_SEND p_send, short p_stationNo, int p_code, ref uint p_param, ref ushort p_config);

        /// <summary>RTコマンド(CPU情報文字列、NUL終端、256バイトまで)</summary>
        [DllImport(DLL_NAME)]
        public static extern int MewRT(ref TMEWDLL_SEND p_send, short p_portNo, [In, Out] byte[] p_rtData);

        /// <summary>オンライン接続・PLC状態読出し</summary>
        [DllImport(DLL_NAME, CharSet = CharSet.Ansi)]
        public static extern int FpOnline7(ref TMEWDLL_SEND p_send, short p_stationNo, ref TExtRt p_extRt, ref TStrd7 p_plcData, string p_password, string p_appName);

        /// <summary>
        /// モニタ読出し
        /// p_moni：i_size(4バイト) + TDEV27(22バイト)×i_size、各ll_datに値が返ります。
        /// p_regist：登録済みモニタ(i_size = 0 のとき p_moni の登録で読出し)
        /// </summary>
        [DllImport(DLL_NAME)]
        public static extern int MewMonitorRead7(ref TMEWDLL_SEND p_send, short p_stationNo, ref byte p_regist, ref byte p_moni);

        #endregion
    }
}

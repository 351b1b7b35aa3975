using System;
using System.Collections.Generic;

namespace CMIntegrator.Common
{
    /// <summary>
    /// CMIntegrator 共通定数
    /// </summary>
    public static class CommonConst
    {
        #region 共通定数

        /// <summary>
        /// アプリケーションタイトル(メッセージボックスのタイトル)
        /// </summary>
        public const string APP_TITLE = "Control Motion Integrator";

        /// <summary>
        /// エラーメッセージのタイトル
        /// </summary>
        public const string ERROR_TITLE_MSG_CMINTEGRATOR = "Control Motion Integrator";

        /// <summary>
        /// 情報メッセージのメッセージキー(ViewModelBase.ShowMessageBoxと同じキー)
        /// </summary>
        public const string INFORMATION_MSG = "Information";

        /// <summary>
        /// 処理結果：正常
        /// </summary>
        public const int OK = 0;

        /// <summary>
        /// 処理結果：異常
        /// </summary>
        public const int NG = -1;

        /// <summary>
        /// フラグ：ON
        /// </summary>
        public const bool FLAG_ON = true;

        /// <summary>
        /// フラグ：OFF
        /// </summary>
        public const bool FLAG_OFF = false;

        /// <summary>
        /// 16進数(Convert.ToStringの基数)
        /// </summary>
        public const int HEXADECIMAL = 16;

        /// <summary>
        /// +1
        /// </summary>
        public const int PLUS_1 = 1;

        #endregion

        #region 軸数・軸番号

        /// <summary>
        /// メインベースの軸数(実軸：1～64軸)
        /// </summary>
        public const int MAINBASE_AXIS_COUNT = 64;

        /// <summary>
        /// 仮想軸の軸数(仮想軸：101～132軸)
        /// </summary>
        public const int VIRTUAL_AXIS_COUNT = 32;

        /// <summary>
        /// 仮想軸の軸番号の開始位置(仮想軸n = VIRTUALAXIS_NO_START + n)
        /// </summary>
        public const int VIRTUALAXIS_NO_START = 100;

        /// <summary>
        /// 軸番号一覧(実軸1～64、仮想軸101～132)
        /// </summary>
        public static readonly short[] AXIS_NO =
        {
              1,   2,   3,   4,   5,   6,   7,   8,   9,  10,  11,  12,  13,  14,  15,  16,
             17,  18,  19,  20,  21,  22,  23,  24,  25,  26,  27,  28,  29,  30,  31,  32,
             33,  34,  35,  36,  37,  38,  39,  40,  41,  42,  43,  44,  45,  46,  47,  48,
             49,  50,  51,  52,  53,  54,  55,  56,  57,  58,  59,  60,  61,  62,  63,  64,
            101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111, 112, 113, 114, 115, 116,
            117, 118, 119, 120, 121, 122, 123, 124, 125, 126, 127, 128, 129, 130, 131, 132,
        };

        #endregion

        #region ウィンドウグループ

        /// <summary>
        /// Aグループ：ユニットとオンライン通信を行うウィンドウ
        /// (表示中はアップロード、ダウンロード、ツールオペレーション、通信設定などを実行できない)
        /// </summary>
        public static readonly string[] WINDOW_A_GROUP =
        {
            "CMIntegrator.ViewModels.StatusMonitorWindowViewModel",
            "CMIntegrator.ViewModels.DataMonitorWindowViewModel",
            "CMIntegrator.ViewModels.ToolOperationWindowViewModel",
        };

        /// <summary>
        /// Bグループ：表示中はステータスバーの表示・非表示を切り替えられないウィンドウ
        /// </summary>
        public static readonly string[] WINDOW_B_GROUP =
        {
            "CMIntegrator.ViewModels.StatusMonitorWindowViewModel",
            "CMIntegrator.ViewModels.DataMonitorWindowViewModel",
            "CMIntegrator.ViewModels.ToolOperationWindowViewModel",
        };

        /// <summary>
        /// Cグループ：(判定対象のウィンドウなし)
        /// </summary>
        public static readonly string[] WINDOW_C_GROUP = new string[0];

        #endregion

        #region 列挙型

        /// <summary>
        /// 設定項目の値の種別
        /// </summary>
        public enum ItemType
        {
            /// <summary>
            /// チェック対象外
            /// </summary>
            ItemTypeNon,

            /// <summary>
            /// 選択項目
            /// </summary>
            ItemTypeSelect,

            /// <summary>
            /// 選択項目(チェック対象外)
            /// </summary>
            ItemTypeSelNon,

            /// <summary>
            /// 10進整数(符号あり)
            /// </summary>
            ItemTypeDecInt,

            /// <summary>
            /// 10進整数(符号なし)
            /// </summary>
            ItemTypeDecUInt,

            /// <summary>
            /// 10進小数(符号あり)
            /// </summary>
            ItemTypeDecFloat,

            /// <summary>
            /// 10進小数(符号なし)
            /// </summary>
            ItemTypeDecUFloat,

            /// <summary>
            /// 16進数
            /// </summary>
            ItemTypeHex,

            /// <summary>
            /// 文字列
            /// </summary>
            ItemTypeString,

            /// <summary>
            /// ON/OFF
            /// </summary>
            ItemTypeBool,
        }

        /// <summary>
        /// 軸の状態(ステータスモニタ、データモニタ、ツールオペレーション)
        /// </summary>
        public enum AxisStatusTypes
        {
            /// <summary>
            /// 状態なし
            /// </summary>
            None,

            /// <summary>
            /// 未接続
            /// </summary>
            NotConnected,

            /// <summary>
            /// 動作中
            /// </summary>
            Running,

            /// <summary>
            /// 停止中
            /// </summary>
            Stop,

            /// <summary>
            /// 警報
            /// </summary>
            Warning,

            /// <summary>
            /// エラー
            /// </summary>
            Error,

            /// <summary>
            /// 非表示(ツールオペ画面NCNo切換時)
            /// </summary>
            InVisible,
        }

        /// <summary>
        /// ワードデータのビット番号
        /// </summary>
        public enum BydData_bit
        {
            b0 = 0,
            b1 = 1,
            b2 = 2,
            b3 = 3,
            b4 = 4,
            b6 = 6,
            b7 = 7,
            b8 = 8,
            b12 = 12,
        }

        /// <summary>
        /// チェックデータID(Document.CheckSettingDataの機能IDと同じ番号)
        /// </summary>
        public enum CheckDataID
        {
            /// <summary>
            /// 生成歯車グループデータ(Sync_Group.dat)
            /// </summary>
            SyncGroupData = 0,

            /// <summary>
            /// 軸パラメータ(Param.dat)
            /// </summary>
            PraData = 1,

            /// <summary>
            /// 同期パラメータ(SyncParam.dat)
            /// </summary>
            SyncData = 2,

            /// <summary>
            /// カムパターン(Cam.dat,CamRev.dat)
            /// </summary>
            CamData = 3,

            /// <summary>
            /// 位置決めデータ(Pos.dat)
            /// </summary>
            PosData = 4,

            /// <summary>
            /// 機械共通パラメータ(McParam.dat)
            /// </summary>
            McCommonData = 7,
        }

        /// <summary>
        /// 生成歯車グループデータチェックの結果
        /// </summary>
        public enum DataCheckErrorType
        {
            /// <summary>
            /// 正常
            /// </summary>
            OK = 0,

            /// <summary>
            /// 同期元の駆動軸が存在しない
            /// </summary>
            MASTER_NOT_EXISTS,

            /// <summary>
            /// 同期元の駆動軸が軸番号の範囲内にない
            /// </summary>
            MASTER_NOT_EXISTS_OUT_OF_RANGE,

            /// <summary>
            /// 駆動軸が自分自身
            /// </summary>
            MASTER_SAME_MYSELF,

            /// <summary>
            /// 複数の軸を同期元に設定
            /// </summary>
            MASTER_HAS_OTHER_MASTER,

            /// <summary>
            /// 設定できないグループ番号
            /// </summary>
            GROUP_NUMBER_OUT_OF_RANGE,

            /// <summary>
            /// 従動軸にグループを設定
            /// </summary>
            GROUP_MEMBER_HAS_MASTER,

            /// <summary>
            /// 補正差分が範囲外
            /// </summary>
            DIFFERENCE_VALUE_OUT_OF_RANGE,

            /// <summary>
            /// クラッチ条件の組み合わせが不正
            /// </summary>
            IRREGULAR_CLUTCH_CONDINATION,

            /// <summary>
            /// 例外発生
            /// </summary>
            ANY_EXCEPTION,

            /// <summary>
            /// 生成歯車グループ数の上限超過
            /// </summary>
            SYNC_GROUP_NUM_LIMIT_OVER,

            /// <summary>
            /// 従動軸の軸タイプがサーボ軸でない
            /// </summary>
            AXISTYPE_NOT_SERVO,
        }

        /// <summary>
        /// 軸の種別
        /// </summary>
        public enum SlaveType
        {
            /// <summary>
            /// サーボ軸
            /// </summary>
            Servo = 0,

            /// <summary>
            /// エンコーダ軸
            /// </summary>
            Encordor = 1,

            /// <summary>
            /// シーケンス(同期制御の従動軸になるサーボ軸。同期制御パラメータのCSVに出力する軸)
            /// </summary>
            Sequence = Servo,
        }

        /// <summary>
        /// 原点復帰方式コード(ユニットの値、AxisParameter.ReturnCodeと同じ値)
        /// </summary>
        public enum OrigineReturnCode
        {
            /// <summary>
            /// DOG方式1
            /// </summary>
            Dog1 = 0,

            /// <summary>
            /// DOG方式2
            /// </summary>
            Dog2 = 1,

            /// <summary>
            /// DOG方式3
            /// </summary>
            Dog3 = 2,

            /// <summary>
            /// DOG方式4
            /// </summary>
            Dog4 = 9,

            /// <summary>
            /// リミット方式1
            /// </summary>
            Limit1 = 3,

            /// <summary>
            /// リミット方式2
            /// </summary>
            Limit2 = 4,

            /// <summary>
            /// 原点方式
            /// </summary>
            Origin = 5,

            /// <summary>
            /// 当て止め方式1
            /// </summary>
            ContactStopper1 = 6,

            /// <summary>
            /// 当て止め方式2
            /// </summary>
            ContactStopper2 = 7,

            /// <summary>
            /// データセット方式
            /// </summary>
            DataSet = 8,
        }

        /// <summary>
        /// マニュアルの種類
        /// </summary>
        public enum ManualKind
        {
            /// <summary>
            /// エンジニアリングツール(CMI)のマニュアル
            /// </summary>
            ENG = 0,

            /// <summary>
            /// ツール使用説明書(CMIのマニュアル)
            /// </summary>
            Users = ENG,
        }

        #endregion

        #region 構造体定数

        /// <summary>
        /// ビットサイズ
        /// </summary>
        public struct TBITSIZE
        {
            /// <summary>
            /// バイトのビット数
            /// </summary>
            public const int BYTE = 8;

            /// <summary>
            /// ワードのビット数
            /// </summary>
            public const int WORD = 16;
        }

        /// <summary>
        /// 機種コード
        /// </summary>
        public struct TKISYU_CD
        {
            /// <summary>
            /// AFP7MC16EC
            /// </summary>
            public const short AFP7MC16EC = 0x616;

            /// <summary>
            /// AFP7MC32EC
            /// </summary>
            public const short AFP7MC32EC = 0x617;

            /// <summary>
            /// AFP7MC64EC
            /// </summary>
            public const short AFP7MC64EC = 0x618;
        }

        /// <summary>
        /// 機種名称
        /// </summary>
        public struct TAXIS_MODEL_NAME
        {
            /// <summary>
            /// AFP7MC16EC の機種名称
            /// </summary>
            public const string AFP7MC16EC_NAME = "FP7MC16EC";

            /// <summary>
            /// AFP7MC32EC の機種名称
            /// </summary>
            public const string AFP7MC32EC_NAME = "FP7MC32EC";

            /// <summary>
            /// AFP7MC64EC の機種名称
            /// </summary>
            public const string AFP7MC64EC_NAME = "FP7MC64EC";
        }

        /// <summary>
        /// 原点復帰方式の名称
        /// </summary>
        public struct TORIGINE_RETURN_CODE_NAME
        {
            public const string DOG1 = "DOG method 1";
            public const string DOG2 = "DOG method 2";
            public const string DOG3 = "DOG method 3";
            public const string DOG4 = "DOG method 4";
            public const string LIMIT1 = "Limit method 1";
            public const string LIMIT2 = "Limit method 2";
            public const string ORIGIN = "Origin method";
            public const string CONTACTSTOPPER1 = "Stopper method 1";
            public const string CONTACTSTOPPER2 = "Stopper method 2";
            public const string DATASET = "Data set method";
        }

        /// <summary>
        /// ステータスバーの表示文字列
        /// </summary>
        public struct TSTATUSBAR_INFO
        {
            /// <summary>
            /// 通信先
            /// </summary>
            public const string COMMDESTINATION = "Communication destination";

            /// <summary>
            /// 座標単位
            /// </summary>
            public const string POSITIONUNIT = "Position unit";

            /// <summary>
            /// 速度単位
            /// </summary>
            public const string POSITIONSPEED = "Speed unit";

            /// <summary>
            /// 最小指令単位
            /// </summary>
            public const string MINIMUM_POSITION_COMMAND = "Min. command unit";

            /// <summary>
            /// 自局
            /// </summary>
            public const string STATION_LOCAL = "Local station";

            /// <summary>
            /// 他局(後ろに局番)
            /// </summary>
            public const string STATION_OTHER = "Station No.";

            /// <summary>
            /// スロット番号(後ろにスロット番号)
            /// </summary>
            public const string SLOT_NO_NAME = "Slot No.";

            /// <summary>
            /// オンライン
            /// </summary>
            public const string STS_ONNLINE_NAME = "Online";

            /// <summary>
            /// オフライン
            /// </summary>
            public const string STS_OFFLINE_NAME = "Offline";
        }

        #endregion

        #region 機種別テーブル

        /// <summary>
        /// 機種別の実軸の最大軸番号
        /// </summary>
        public static readonly Dictionary<short, short> UNIT_MAXAXISNO_REAL_DICTIONARY = new Dictionary<short, short>
        {
            { TKISYU_CD.AFP7MC16EC, 16 },
            { TKISYU_CD.AFP7MC32EC, 32 },
            { TKISYU_CD.AFP7MC64EC, 64 },
        };

        /// <summary>
        /// 機種別の仮想軸の最大軸番号(仮想軸n の n)
        /// </summary>
        public static readonly Dictionary<short, short> UNIT_MAXAXISNO_VIRTUAL_DICTIONARY = new Dictionary<short, short>
        {
            { TKISYU_CD.AFP7MC16EC, 8 },
            { TKISYU_CD.AFP7MC32EC, 16 },
            { TKISYU_CD.AFP7MC64EC, 32 },
        };

        /// <summary>
        /// 機種別の最大補間グループ数
        /// </summary>
        public static readonly Dictionary<short, short> UNIT_MAXSUPPLEMENTGROUP_DICTIONARY = new Dictionary<short, short>
        {
            { TKISYU_CD.AFP7MC16EC, 8 },
            { TKISYU_CD.AFP7MC32EC, 16 },
            { TKISYU_CD.AFP7MC64EC, 32 },
        };

        /// <summary>
        /// 機種別のユーザメモリ確保領域のバイトサイズ
        /// (カムデータがこのサイズを超えるとコメント領域をダウンロードしない)
        /// </summary>
        public static readonly Dictionary<short, uint> UNIT_COMMNETAREA_BYTESIZE_DICTIONARY = new Dictionary<short, uint>
        {
            { TKISYU_CD.AFP7MC16EC, 0x100000 },
            { TKISYU_CD.AFP7MC32EC, 0x100000 },
            { TKISYU_CD.AFP7MC64EC, 0x100000 },
        };

        /// <summary>
        /// ユニットのファームバージョン(下限, 上限)と、対応するCMIの内部バージョン
        /// (0xFFFF：CMI未対応の旧バージョン、または初期化中)
        /// </summary>
        public static readonly Dictionary<Tuple<ushort, ushort>, ushort> UNIT_FIRM_VERSION_DICTIONARY = new Dictionary<Tuple<ushort, ushort>, ushort>
        {
            { Tuple.Create((ushort)0x0000, (ushort)0x00FF), 0xFFFF },
            { Tuple.Create((ushort)0x0100, (ushort)0x010F), 0x0100 },
            { Tuple.Create((ushort)0x0110, (ushort)0x011F), 0x0101 },
            { Tuple.Create((ushort)0x0120, (ushort)0x012F), 0x0102 },
            { Tuple.Create((ushort)0xFFFF, (ushort)0xFFFF), 0xFFFF },
        };

        #endregion

        #region カムパターン

        /// <summary>
        /// カムパターン分解能：1024
        /// </summary>
        public const ushort RESOLUTION_1024 = 1024;

        /// <summary>
        /// カムパターン分解能：2048
        /// </summary>
        public const ushort RESOLUTION_2048 = 2048;

        /// <summary>
        /// カムパターン分解能：4096
        /// </summary>
        public const ushort RESOLUTION_4096 = 4096;

        /// <summary>
        /// カムパターン分解能：8192
        /// </summary>
        public const ushort RESOLUTION_8192 = 8192;

        /// <summary>
        /// カムパターン分解能：16384
        /// </summary>
        public const ushort RESOLUTION_16384 = 16384;

        /// <summary>
        /// カムパターン分解能：32768
        /// </summary>
        public const ushort RESOLUTION_32768 = 32768;

        /// <summary>
        /// 分解能コンボボックスのインデックスと分解能
        /// </summary>
        public static readonly Dictionary<int, ushort> RESOLUTION_DICTIONARY = new Dictionary<int, ushort>
        {
            { 0, RESOLUTION_1024 },
            { 1, RESOLUTION_2048 },
            { 2, RESOLUTION_4096 },
            { 3, RESOLUTION_8192 },
            { 4, RESOLUTION_16384 },
            { 5, RESOLUTION_32768 },
        };

        /// <summary>
        /// (分解能, 最大軸数)別の最大カム数
        /// (カムデータ領域 = 1024 × 256 点：分解能が倍になると最大カム数は半分)
        /// </summary>
        public static readonly Dictionary<Tuple<ushort, short>, int> MAX_CAMS_DICTIONARY = new Dictionary<Tuple<ushort, short>, int>
        {
            { Tuple.Create(RESOLUTION_1024,  (short)16), 256 },
            { Tuple.Create(RESOLUTION_2048,  (short)16), 128 },
            { Tuple.Create(RESOLUTION_4096,  (short)16),  64 },
            { Tuple.Create(RESOLUTION_8192,  (short)16),  32 },
            { Tuple.Create(RESOLUTION_16384, (short)16),  16 },
            { Tuple.Create(RESOLUTION_32768, (short)16),   8 },
            { Tuple.Create(RESOLUTION_1024,  (short)32), 256 },
            { Tuple.Create(RESOLUTION_2048,  (short)32), 128 },
            { Tuple.Create(RESOLUTION_4096,  (short)32),  64 },
            { Tuple.Create(RESOLUTION_8192,  (short)32),  32 },
            { Tuple.Create(RESOLUTION_16384, (short)32),  16 },
            { Tuple.Create(RESOLUTION_32768, (short)32),   8 },
            { Tuple.Create(RESOLUTION_1024,  (short)64), 256 },
            { Tuple.Create(RESOLUTION_2048,  (short)64), 128 },
            { Tuple.Create(RESOLUTION_4096,  (short)64),  64 },
            { Tuple.Create(RESOLUTION_8192,  (short)64),  32 },
            { Tuple.Create(RESOLUTION_16384, (short)64),  16 },
            { Tuple.Create(RESOLUTION_32768, (short)64),   8 },
        };

        #endregion
    }
}

namespace CMIntegrator.Common
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 保存ファイルを扱うクラス（ファイル形式の定義）
    /// </summary>
    /// <remarks>
    /// プロジェクトファイル(*.cmi)の並び:
    ///   MCヘッダ（平文、固定長）
    ///   以下の10区画（各区画をAES-256-CBCで暗号化、先頭16バイトがIV）
    ///     [0]MCシステム情報 [1]軸コメント [2]位置決めコメント [3]EtherCAT接続機器関連情報
    ///     [4]MC共通設定（メモリマップ共通領域） [5]位置決め設定 [6]同期制御設定
    ///     [7]AMP制御パラメータ [8]セキュリティデータ [9]カムパターン
    ///   MCヘッダの区画情報[i]は区画iの先頭位置、平文サイズ、データバージョンを持つ。
    ///   数値はすべてリトルエンディアン。
    /// </remarks>
    public partial class ProjectFileDataClass : IDisposable
    {
        #region 定数

        /// <summary>
        /// ファイル識別子（MCヘッダ先頭8バイト）
        /// </summary>
        private static readonly byte[] FILE_IDENTIFICATION = new byte[] { 0x43, 0x4D, 0x49, 0x50, 0x52, 0x4A, 0x00, 0x1A };   // "CMIPRJ",0x00,0x1A

        /// <summary>
        /// 区画の暗号鍵（ファイル形式の定数、AES-256）
        /// </summary>
        private static readonly byte[] AES_KEY = new byte[]
        {
            0x3C, 0x9A, 0x51, 0xE7, 0x08, 0xB4, 0x6F, 0x22, 0xD1, 0x7E, 0x95, 0x4B, 0xA0, 0x13, 0xC8, 0x5D,
            0x66, 0xF2, 0x2E, 0x89, 0x47, 0x0B, 0xBD, 0x71, 0x1A, 0xE5, 0x38, 0x9C, 0x54, 0xC3, 0x0F, 0xA6,
        };

        /// <summary>
        /// AESのブロック長（IV長）
        /// </summary>
        private const int AES_BLOCK_SIZE = 16;

        /// <summary>
        /// 区画の数
        /// </summary>
        private const int DATA_SECTION_COUNT = 10;

        /// <summary>
        /// 比較用NADファイル名（比較元：画面のDocから作成）
        /// </summary>
        public const string FILENAME_NAD_COMPARE_SOURCE = "_NAD_COMPAER_SOURCE";

        /// <summary>
        /// 比較用NADファイル名（比較先：ファイルまたはユニットから取得）
        /// </summary>
        public const string FILENAME_NAD_COMPARE_TARGET = "_NAD_COMPAER_TARGET";

        /// <summary>
        /// プロジェクトから取り出したEtherCAT設定ファイルの名前（一時作業フォルダ内）
        /// </summary>
        public const string FILENAME_EC_CONFIGURATION = "_ECDATA.xml";

        /// <summary>
        /// プロジェクトから取り出したNADファイルの名前（一時作業フォルダ内）
        /// </summary>
        public const string FILENAME_EC_NAD = "_ECDATA.nad";

        /// <summary>
        /// プロジェクトから取り出したPIMファイルの名前（一時作業フォルダ内）
        /// </summary>
        public const string FILENAME_EC_PIM = "_ECDATA.pim";

        /// <summary>
        /// 比較結果のグループ：基本情報
        /// </summary>
        public const int COMPARE_GROUP_BASE = 0;

        /// <summary>
        /// 比較結果のグループ：軸情報
        /// </summary>
        public const int COMPARE_GROUP_AXIS = 1;

        /// <summary>
        /// 比較結果のグループ：軸パラメータ
        /// </summary>
        public const int COMPARE_GROUP_PARAMETER = 2;

        /// <summary>
        /// 比較結果のグループ：位置決め
        /// </summary>
        public const int COMPARE_GROUP_POSITIONING = 4;

        /// <summary>
        /// 比較結果のグループ：同期制御
        /// </summary>
        public const int COMPARE_GROUP_SYNCHRONIZATION = 8;

        /// <summary>
        /// 比較結果のグループ：カムパターン
        /// </summary>
        public const int COMPARE_GROUP_CAM = 16;

        /// <summary>
        /// 比較結果のグループ：MC共通設定
        /// </summary>
        public const int COMPARE_GROUP_MC_COMMON = 32;

        #endregion

        #region 列挙型

        /// <summary>
        /// ファイルバージョン
        /// </summary>
        public enum EVersion : ushort
        {
            /// <summary>
            /// ひとつ前のバージョン（移動量確認パルス数・完了幅・実速度判定値が1ワード、完了幅確認時間なし）
            /// </summary>
            enEarly = 1,

            /// <summary>
            /// 現在のバージョン
            /// </summary>
            enCurrent = 2,
        }

        /// <summary>
        /// エンディアン
        /// </summary>
        public enum Endian
        {
            /// <summary>
            /// リトルエンディアン
            /// </summary>
            Little,

            /// <summary>
            /// ビッグエンディアン
            /// </summary>
            Big,
        }

        /// <summary>
        /// MCシステム動作設定（numSystemOperationSettingsMcSystemOperationSettings）のビット位置
        /// </summary>
        public enum CPrmSystemOperationSettings
        {
            /// <summary>エラー発生時の動作（0:軸動作継続 1:全軸停止）</summary>
            MCSOPRMF_ERROR_OCCUR_OPERATION = 0,
            /// <summary>CPUユニットへの異常通知（0:通知しない 1:通知する）</summary>
            MCSOPRMF_NOTIFY_ABNORMALITY = 1,
            /// <summary>補間動作P点動作（0:方向ずれ許可 1:方向ずれ不許可）</summary>
            MCSOPRMF_INTERPOLATION_P_POINT_OPERATION = 2,
            /// <summary>モニタ値サイズ（0:1ワード 1:2ワード）</summary>
            MCSOPRMF_MONITOR_VALUE_SIZE = 3,
            /// <summary>スクラッチ起動禁止</summary>
            MCSOPRMF_SCRATCH_ACTIVE_INHIBIT_FLAG = 4,
            /// <summary>同期誤差の絶対値判定</summary>
            MCSOPRMF_SYNC_ABS_DIFF = 5,
            /// <summary>スクラッチバックラッシュ補正</summary>
            MCSOPRMF_SCRATCH_BACKLASH_CORRECTION = 6,
            /// <summary>マンドリル復帰モード bit0</summary>
            MCSOPRMF_MANDRILL_RETURN_MODE_0 = 7,
            /// <summary>マンドリル復帰モード bit1</summary>
            MCSOPRMF_MANDRILL_RETURN_MODE_1 = 8,
            /// <summary>マンドリル復帰モード bit2</summary>
            MCSOPRMF_MANDRILL_RETURN_MODE_2 = 9,
            /// <summary>機械波動減速機 bit0</summary>
            MCSOPRMF_MECHANICAL_WAVE_REDUCER_0 = 10,
            /// <summary>機械波動減速機 bit1</summary>
            MCSOPRMF_MECHANICAL_WAVE_REDUCER_1 = 11,
            /// <summary>他機能強制停止</summary>
            MCSOPRMF_FORCE_OTHER_FUNCTION_STOP = 12,
            /// <summary>サーボON時リセット保護制御</summary>
            MCSOPRMF_SVON_RESET_PROTECT_CTRL = 13,
            /// <summary>アラームリセット保護機能（FIRM Ver.1 非対応）</summary>
            MCSOPRMF_ALARM_RESET_PROTECTION_FUNCTION = 14,
            /// <summary>設定変更保護機能（FIRM Ver.1 非対応）</summary>
            MCSOPRMF_SETTING_CHANGE_PROTECTION_FUNCTION = 15,
        }

        #endregion

        #region 構造体

        /// <summary>
        /// ファイル形式の定数
        /// </summary>
        public struct TFLConstants
        {
            /// <summary>
            /// 区画の番号（MCヘッダの区画情報の添字）
            /// </summary>
            public enum en_DATA_DEFINE
            {
                /// <summary>MCシステム情報</summary>
                enMC_SYSTEM = 0,
                /// <summary>軸コメント</summary>
                enAXIS_COMMENT = 1,
                /// <summary>位置決めコメント</summary>
                enPOSITIONING_COMMENT = 2,
                /// <summary>EtherCAT接続機器関連情報</summary>
                enETHERCAT_DATA = 3,
                /// <summary>MC共通設定（メモリマップ共通領域）</summary>
                enMEMORY_MAP_COMMON = 4,
                /// <summary>位置決め設定（メモリマップ共通領域からの切替点）</summary>
                enCHANGE_POINT_SETTINGS = 5,
                /// <summary>位置決め設定の終端（= 同期制御設定の先頭）</summary>
                enPOSITIONING_SETTINGS = 6,
                /// <summary>同期制御設定</summary>
                enSYNCHRONIZATION_CONTROL_SETTINGS = 6,
                /// <summary>AMP制御パラメータ</summary>
                enAMP_PARAMETER_CONTROL = 7,
                /// <summary>セキュリティデータ</summary>
                enSECURITY_DATA = 8,
                /// <summary>カムパターン</summary>
                enCAM_PATTERN = 9,
            }

            /// <summary>
            /// 軸数
            /// </summary>
            public enum en_AXIS_INFORMATION
            {
                /// <summary>実軸数</summary>
                AXIS_MAX = 64,
                /// <summary>仮想軸数</summary>
                VIRTUAL_AXIS_MAX = 32,
                /// <summary>全軸数</summary>
                ALL_AXIS_MAX = 96,
                /// <summary>補間グループ数</summary>
                INTERPOLATION_GROUP_MAX = 32,
                /// <summary>補間グループあたりの軸数</summary>
                INTERPOLATION_GROUP_AXIS_MAX = 4,
            }

            /// <summary>
            /// 位置決めテーブル数
            /// </summary>
            public enum en_POSITIONING_TABLE_INFORMATION
            {
                /// <summary>1軸あたりの位置決めテーブル数</summary>
                POSITIONING_TABLE_MAX = 1000,
            }

            /// <summary>
            /// カムパターン
            /// </summary>
            public enum en_CAM_PATTERN_INFORMATION
            {
                /// <summary>カムパターン数</summary>
                CAM_PATTERN_MAX = 256,
                /// <summary>カムパターンあたりのセクション数</summary>
                SECTION_MAX = 20,
                /// <summary>使用カムフラグのバイト数</summary>
                USE_CAM_FLAG_SIZE = 32,
            }

            /// <summary>
            /// 区画の管理情報データ識別子
            /// </summary>
            public enum en_DATA_IDENTIFICATION : ushort
            {
                /// <summary>MCシステム情報</summary>
                MC_SYSTEM = 0x5301,
                /// <summary>MC共通設定</summary>
                MEMORY_MAP_COMMON = 0x4D01,
                /// <summary>位置決め設定</summary>
                POSITIONING = 0x5001,
                /// <summary>同期制御設定</summary>
                SYNCHRONIZATION_CONTROL = 0x5901,
                /// <summary>AMP制御パラメータ</summary>
                AMP_PARAMETER_CONTROL = 0x4101,
                /// <summary>カムパターン</summary>
                CAM_PATTERN = 0x4301,
            }

            /// <summary>
            /// 区画のデータバージョン
            /// </summary>
            public enum en_DATA_VERSION : ushort
            {
                /// <summary>MCシステム情報</summary>
                MC_SYSTEM = 1,
                /// <summary>軸コメント</summary>
                AXIS_COMMENT = 1,
                /// <summary>位置決めコメント</summary>
                POSITIONING_COMMENT = 1,
                /// <summary>EtherCAT接続機器関連情報</summary>
                ETHERCAT_DATA = 1,
                /// <summary>MC共通設定</summary>
                MEMORY_MAP_COMMON = 1,
                /// <summary>位置決め設定</summary>
                POSITIONING = 2,
                /// <summary>同期制御設定</summary>
                SYNCHRONIZATION_CONTROL = 1,
                /// <summary>AMP制御パラメータ</summary>
                AMP_PARAMETER_CONTROL = 1,
                /// <summary>セキュリティデータ</summary>
                SECURITY_DATA = 1,
                /// <summary>カムパターン</summary>
                CAM_PATTERN = 1,
            }
        }

        #region MCヘッダ

        /// <summary>
        /// MCヘッダの区画情報
        /// </summary>
        public struct TFLMCHeader_DataInfo
        {
            /// <summary>データバージョン</summary>
            public UInt16 numDataVersion;
            /// <summary>予約</summary>
            public UInt16 numReserve01;
            /// <summary>予約</summary>
            public UInt32 numReserve02;
            /// <summary>区画の先頭位置（ファイル先頭からのバイト数）</summary>
            public UInt64 numDataSeekpoint;
            /// <summary>区画の平文サイズ</summary>
            public UInt64 numDataSize;
        }

        /// <summary>
        /// MCヘッダ
        /// </summary>
        public class TFLMCHeader
        {
            /// <summary>ファイル識別子（8バイト）</summary>
            public byte[] byteFileIdentification = new byte[8];
            /// <summary>ファイルバージョン（EVersion）</summary>
            public UInt16 numFileVersion;
            /// <summary>ヘッダサイズ</summary>
            public UInt16 numHeaderSize;
            /// <summary>機種コード</summary>
            public UInt32 numMcuModelInfo;
            /// <summary>ファームウェアバージョン</summary>
            public UInt16 numFirmwareVersion;
            /// <summary>区画の数</summary>
            public UInt16 numDataCount;
            /// <summary>予約</summary>
            public UInt32 numReserve;
            /// <summary>ファイル全体のサイズ</summary>
            public UInt64 numDataSize;
            /// <summary>区画情報</summary>
            public TFLMCHeader_DataInfo[] structDataInfoArray = new TFLMCHeader_DataInfo[DATA_SECTION_COUNT];
        }

        #endregion

        #region MCシステム情報

        /// <summary>
        /// MCシステム情報（編集中の機種と軸構成）
        /// </summary>
        public class TFLMcSystem
        {
            /// <summary>管理情報データ識別子</summary>
            public UInt16 numManagementInformationDataIdentification;
            /// <summary>管理情報バージョン</summary>
            public UInt16 numManagementInformationVersion;
            /// <summary>機種コード</summary>
            public UInt16 numKisyuCode;
            /// <summary>ファームウェアバージョン</summary>
            public UInt16 numFirmwareVersion;
            /// <summary>使用軸（実軸、16軸ずつ4ワード）</summary>
            public UInt16[] numUseAxisArray = new UInt16[4];
            /// <summary>使用軸（仮想軸、16軸ずつ2ワード）</summary>
            public UInt16[] numUseVirtualAxisArray = new UInt16[2];
            /// <summary>エンコーダ軸（実軸、16軸ずつ4ワード）</summary>
            public UInt16[] numEncoderAxisArray = new UInt16[4];
            /// <summary>エンコーダ軸（仮想軸、16軸ずつ2ワード）</summary>
            public UInt16[] numEncoderVirtualAxisArray = new UInt16[2];
            /// <summary>各軸の位置決めテーブル数（実軸64+仮想軸32）</summary>
            public UInt16[] numPositioningTableCountArray = new UInt16[96];
            /// <summary>補間グループの構成軸（32グループ×4軸、0:フリー軸、仮想軸は100+No）</summary>
            public UInt16[] numInterpolationGroupAxisNoArray = new UInt16[32 * 4];
            /// <summary>ツール操作監視時間</summary>
            public UInt16 numToolOperationMonitorTime;
            /// <summary>ノードアドレス識別方法</summary>
            public UInt16 numNodeAddressDiscrimination;
            /// <summary>リビジョンチェック</summary>
            public UInt16 numRevisionCheck;
            /// <summary>EtherCATパケット要求フラグ</summary>
            public UInt16 numEcPacketRequestFlag;
            /// <summary>EtherCATパケットモニタ実行</summary>
            public UInt16 numEcPacketMonitorRun;
            /// <summary>予約</summary>
            public UInt16 numReserve;
        }

        #endregion

        #region コメント

        /// <summary>
        /// 軸コメント（1軸分）
        /// </summary>
        public struct TFLAxisComment
        {
            /// <summary>軸番号（仮想軸は100+No）</summary>
            public UInt16 numAxisNo;
            /// <summary>コメントのバイト数（Unicode）</summary>
            public UInt16 numCommentByteCnt;
            /// <summary>コメント</summary>
            public string strComment;
        }

        /// <summary>
        /// 位置決めコメント（1テーブル分）
        /// </summary>
        public struct TFLPositioningComment
        {
            /// <summary>軸番号（仮想軸は100+No）</summary>
            public UInt16 numAxisNo;
            /// <summary>テーブル番号（1～）</summary>
            public UInt16 numTableNo;
            /// <summary>コメントのバイト数（Unicode）</summary>
            public UInt16 numCommentByteCnt;
            /// <summary>コメント</summary>
            public string strComment;
        }

        #endregion

        #region EtherCAT接続機器関連情報

        /// <summary>
        /// EtherCAT接続機器関連情報の1ファイル
        /// </summary>
        public struct TFLEtherCatDataFile
        {
            /// <summary>ファイル名（一時作業フォルダ内の名前）</summary>
            public string strFileName;
            /// <summary>ファイルの内容</summary>
            public byte[] byteData;
        }

        #endregion

        #region MC共通設定（メモリマップ共通領域）

        /// <summary>
        /// 軸グループ設定（補間グループ、独立軸）
        /// </summary>
        public struct TFLMemoryMapCommonArea_AxisGroupSettings
        {
            /// <summary>軸1～16</summary>
            public UInt16 numAxis16to01;
            /// <summary>軸17～32</summary>
            public UInt16 numAxis32to17;
            /// <summary>軸33～48</summary>
            public UInt16 numAxis48to33;
            /// <summary>軸49～64</summary>
            public UInt16 numAxis64to49;
            /// <summary>仮想軸1～16</summary>
            public UInt16 numVirtualAxis16to01;
            /// <summary>仮想軸17～32</summary>
            public UInt16 numVirtualAxis32to17;
        }

        /// <summary>
        /// MC共通設定（メモリマップ共通領域）
        /// </summary>
        public class TFLMemoryMapCommonArea
        {
            /// <summary>管理情報データ識別子</summary>
            public UInt16 numManagementInformationDataIdentification;
            /// <summary>管理情報バージョン</summary>
            public UInt16 numManagementInformationVersion;
            /// <summary>補間グループ設定（32グループ）</summary>
            public TFLMemoryMapCommonArea_AxisGroupSettings[] structInterpolationGroupSettingsArray = new TFLMemoryMapCommonArea_AxisGroupSettings[32];
            /// <summary>独立軸設定</summary>
            public TFLMemoryMapCommonArea_AxisGroupSettings structIndependentAxisSettings;
            /// <summary>速度制限有効フラグ 軸1～16</summary>
            public UInt16 numSpeedLimitEnabledFlagAxis16to01;
            /// <summary>速度制限有効フラグ 軸17～32</summary>
            public UInt16 numSpeedLimitEnabledFlagAxis32to17;
            /// <summary>速度制限有効フラグ 軸33～48</summary>
            public UInt16 numSpeedLimitEnabledFlagAxis48to33;
            /// <summary>速度制限有効フラグ 軸49～64</summary>
            public UInt16 numSpeedLimitEnabledFlagAxis64to49;
            /// <summary>速度制限値（64軸）</summary>
            public UInt32[] numSpeedLimitValueArray = new UInt32[64];
            /// <summary>トルク制限有効フラグ 軸1～16</summary>
            public UInt16 numTorqueLimitEnabledFlagAxis16to01;
            /// <summary>トルク制限有効フラグ 軸17～32</summary>
            public UInt16 numTorqueLimitEnabledFlagAxis32to17;
            /// <summary>トルク制限有効フラグ 軸33～48</summary>
            public UInt16 numTorqueLimitEnabledFlagAxis48to33;
            /// <summary>トルク制限有効フラグ 軸49～64</summary>
            public UInt16 numTorqueLimitEnabledFlagAxis64to49;
            /// <summary>トルク制限値（64軸、0.1%単位）</summary>
            public UInt16[] numTorqueLimitValueArray = new UInt16[64];
            /// <summary>位置決めテーブル繰返し回数（実軸64+仮想軸32）</summary>
            public UInt16[] numPositioningTableRepeatCountArray = new UInt16[96];
            /// <summary>システム動作設定：アンプ制御モード（運転中のプログラム動作）</summary>
            public UInt16 numSystemOperationSettingsAmpControlMode;
            /// <summary>システム動作設定：EtherCAT通信周期[us]</summary>
            public UInt16 numSystemOperationSettingsEtherCatCommunicationCycle;
            /// <summary>システム動作設定：EtherCAT通信周期オーバー時の動作</summary>
            public UInt16 numSystemOperationSettingsEtherCatOperationOfCommunicationCycleOver;
            /// <summary>システム動作設定：全局参加待ち時間[s]</summary>
            public UInt16 numSystemOperationSettingsAllParticipationWaitingTime;
            /// <summary>システム動作設定：PDOエラー判定回数閾値</summary>
            public UInt16 numSystemOperationSettingsPdoErrorDecisionCountThreshold;
            /// <summary>システム動作設定：MCシステム動作設定（CPrmSystemOperationSettings）</summary>
            public UInt16 numSystemOperationSettingsMcSystemOperationSettings;
            /// <summary>システム動作設定：減速停止動作</summary>
            public UInt16 numSystemOperationSettingsOperationOfDecelerationStopOp;
        }

        #endregion

        #region 位置決め設定

        /// <summary>
        /// 位置決めテーブル（1テーブル分）
        /// </summary>
        public struct TFLPositioning_AxisSettings_TableData
        {
            /// <summary>制御コード（bit0-3:制御方式 bit4-7:加減速パターン bit8-15:補間動作）</summary>
            public UInt16 numControlCode;
            /// <summary>動作パターン</summary>
            public UInt16 numOperrationPattern;
            /// <summary>予約</summary>
            public UInt32 numReserve01;
            /// <summary>加速時間[ms]</summary>
            public UInt16 numPositioningAccelerationTime;
            /// <summary>減速時間[ms]</summary>
            public UInt16 numPositioningDecelerationTime;
            /// <summary>目標速度</summary>
            public UInt32 numPositioningTargetSpeed;
            /// <summary>移動量</summary>
            public Int32 numPositioningMovementQuantity;
            /// <summary>補助点</summary>
            public Int32 numAuxiliaryPoint;
            /// <summary>ドウェル時間[ms]</summary>
            public UInt16 numDwellTime;
            /// <summary>補助出力コード</summary>
            public UInt16 numAuxiliaryOutputCode;
            /// <summary>繰返し回数</summary>
            public UInt16 numRepeatCount;
            /// <summary>予約</summary>
            public UInt16 numReserve02;
        }

        /// <summary>
        /// 軸設定（1軸分）
        /// </summary>
        public struct TFLPositioning_AxisSettings
        {
            /// <summary>局番号（ステーションアドレス）</summary>
            public UInt32 numStationAddress;
            /// <summary>予約</summary>
            public UInt16 numReserve01;
            /// <summary>単位設定（AxisParameter.AxisUnitSetting）</summary>
            public UInt16 numUnitSettings;
            /// <summary>1回転あたりのパルス数</summary>
            public UInt32 numNumberOfPulsesPerOneRound;
            /// <summary>1回転あたりの移動量</summary>
            public Int32 numQuantityOfMovementPerOneRound;
            /// <summary>予約</summary>
            public UInt32 numReserve02;
            /// <summary>ソフトリミット（bit0:位置決め bit1:原点復帰 bit2:JOG、1で無効）</summary>
            public UInt16 numSoftlimitEnabled;
            /// <summary>ソフトリミット+限界値</summary>
            public Int32 numSoftlimitUpperLimit;
            /// <summary>ソフトリミット-限界値</summary>
            public Int32 numSoftlimitLowerLimit;
            /// <summary>補助出力モード（下位バイト:モード 上位バイト:出力時間[ms]）</summary>
            public UInt16 numAuxiliaryOutputMode;
            /// <summary>補助出力遅れ割合[%]</summary>
            public UInt16 numAuxiliaryOutputDelayRatio;
            /// <summary>アンプ動作設定（bit0:CW/CCW bit1:リミット無効 bit2:リミット配線反転 bit4-7:入力論理）</summary>
            public UInt16 numAmpOperationSettings;
            /// <summary>パルス出力制御コード</summary>
            public UInt16 numPulseOutputControlCode;
            /// <summary>移動量確認動作</summary>
            public UInt16 numMoveDistanceCheckOperation;
            /// <summary>移動量確認パルス数</summary>
            public UInt32 numMoveDistanceCheckPulse;
            /// <summary>移動量確認補正分子</summary>
            public Int32 numMoveDistanceCheckCorrectionMolecule;
            /// <summary>移動量確認補正分母</summary>
            public Int32 numMoveDistanceCheckCorrectionDenominator;
            /// <summary>移動量確認監視間隔</summary>
            public Int32 numMoveDistanceCheckInterval;
            /// <summary>起動速度</summary>
            public Int32 numStartUpSpeed;
            /// <summary>完了幅確認時間[ms]</summary>
            public UInt16 numCompletionWidthCheckTime;
            /// <summary>完了幅</summary>
            public UInt32 numCompletionWidth;
            /// <summary>モニタ値エラー判定設定（bit0,4:トルク判定 bit1,5:実速度判定 bit8:実速度判定値単位）</summary>
            public UInt16 numMonitorValueErrorSettings;
            /// <summary>トルク判定値（0.1%単位）</summary>
            public UInt16 numTorqueJudgmentValue;
            /// <summary>実速度判定値</summary>
            public UInt32 numActualSpeedJudgmentValue;
            /// <summary>原点復帰設定コード</summary>
            public UInt16 numOriginReturnSettingsCode;
            /// <summary>原点復帰方向</summary>
            public UInt16 numOriginReturnDirection;
            /// <summary>原点復帰加速時間[ms]</summary>
            public UInt16 numOriginReturnAccelarationTime;
            /// <summary>原点復帰減速時間[ms]</summary>
            public UInt16 numOriginReturnDecelerationTime;
            /// <summary>原点復帰目標速度</summary>
            public Int32 numOriginReturnTargetSpeed;
            /// <summary>原点復帰クリープ速度</summary>
            public Int32 numOriginReturnCreepSpeed;
            /// <summary>原点復帰偏差カウンタクリア時間</summary>
            public UInt16 numOriginReturnDeviationCounterClearTime;
            /// <summary>JOG動作設定コード（加減速パターン）</summary>
            public UInt16 numJogOperationSettingsCode;
            /// <summary>JOG加速時間[ms]</summary>
            public UInt16 numJogOperationAccelarationTime;
            /// <summary>JOG減速時間[ms]</summary>
            public UInt16 numJogOperationDecelerationTime;
            /// <summary>JOG目標速度</summary>
            public Int32 numJogOperationTargetSpeed;
            /// <summary>インチング移動量</summary>
            public Int32 numQuantityOfMovementInching;
            /// <summary>減速停止スローダウン時間[ms]</summary>
            public UInt16 numDecelerationStopSlodownTime;
            /// <summary>非常停止減速時間[ms]</summary>
            public UInt16 numEmergencyStopDecelerationTime;
            /// <summary>リミット停止減速時間[ms]</summary>
            public UInt16 numLimitStopDecelerationTime;
            /// <summary>エラー停止減速時間[ms]</summary>
            public UInt16 numErrorStopDecelerationTime;
            /// <summary>原点復帰ストッパ接触トルク判定値（0.1%単位）</summary>
            public UInt16 numOriginReturnContactStopperTorqueJudgmentValue;
            /// <summary>原点復帰ストッパ接触判定時間[ms]</summary>
            public UInt16 numOriginReturnContactStopperJudgmentTime;
            /// <summary>J点制御コード（加減速パターン）</summary>
            public UInt16 numJpointControlCode;
            /// <summary>J点加速時間[ms]</summary>
            public UInt16 numJpointAccelarationTime;
            /// <summary>J点減速時間[ms]</summary>
            public UInt16 numJpointDecelerationTime;
            /// <summary>J点目標速度</summary>
            public Int32 numJpointTargetSpeed;
            /// <summary>T点トルクランプ</summary>
            public UInt32 numTpointTorqueRamp;
            /// <summary>T点移動方向</summary>
            public UInt16 numTpointMovementDirection;
            /// <summary>T点目標トルク指令値（0.1%単位）</summary>
            public UInt16 numTpointTargetTorqueValue;
            /// <summary>T点トルク制御コード</summary>
            public UInt16 numTPointTorqueControlCode;
            /// <summary>原点座標</summary>
            public Int32 numOriginCoordinateValue;
            /// <summary>位置決めテーブル</summary>
            public List<TFLPositioning_AxisSettings_TableData> structPositioningTableDataList;
        }

        /// <summary>
        /// 位置決め設定
        /// </summary>
        public class TFLPositioning
        {
            /// <summary>管理情報データ識別子</summary>
            public UInt16 numManagementInformationDataIdentification;
            /// <summary>管理情報バージョン</summary>
            public UInt16 numManagementInformationVersion;
            /// <summary>軸設定（実軸64）</summary>
            public TFLPositioning_AxisSettings[] structAxisSettingsArray = new TFLPositioning_AxisSettings[64];
            /// <summary>軸設定（仮想軸32）</summary>
            public TFLPositioning_AxisSettings[] structAxisSettingsVirtualAxisArray = new TFLPositioning_AxisSettings[32];
        }

        #endregion

        #region 同期制御設定

        /// <summary>
        /// 同期制御設定（1軸分）
        /// </summary>
        public struct TFLSynchronizationControlSettings_SettingsData
        {
            /// <summary>同期対象軸（0:なし 1～64:実軸 101～132:仮想軸）</summary>
            public UInt16 numCommonSynchronizationMasterAxis;
            /// <summary>減速停止方法</summary>
            public UInt16 numDecelerationStopMethod;
            /// <summary>減速停止時間[ms]</summary>
            public UInt16 numDecelerationStopTime;
            /// <summary>同期誤差検出量</summary>
            public Int32 numDifferenceValue;
            /// <summary>グループ動作方法</summary>
            public UInt16 numGroupOperatingMethod;
            /// <summary>同期用出力機能選択（bit0:電子ギア bit1:クラッチ bit2:電子カム bit3:原点検出信号 bit4:進角補正）</summary>
            public UInt16 numCommonSynchronizationOutputFunctionSelection;
            /// <summary>ギア比分子</summary>
            public Int32 numElectronicGearMoleculesOfGearRatio;
            /// <summary>ギア比分母</summary>
            public Int32 numElectronicGearDenominatorOfGearRatio;
            /// <summary>ギア比変更時間[ms]</summary>
            public UInt16 numElectronicGearChangeTimeOfGearRatio;
            /// <summary>クラッチON トリガ種別</summary>
            public UInt16 numClutchOnTriggerType;
            /// <summary>クラッチON エッジ選択</summary>
            public UInt16 numClutchOnEdgeSelection;
            /// <summary>クラッチOFF トリガ種別</summary>
            public UInt16 numClutchOffTriggerType;
            /// <summary>クラッチOFF エッジ選択</summary>
            public UInt16 numClutchOffEdgeSelection;
            /// <summary>クラッチOFF 位相角比</summary>
            public UInt16 numClutchOffPhaseRatio;
            /// <summary>クラッチ締結方法</summary>
            public UInt16 numClutchOnMethod;
            /// <summary>クラッチ締結値</summary>
            public Int32 numClutchOnValue;
            /// <summary>クラッチ締結スリップ方法</summary>
            public UInt16 numClutchOnSlipMethod;
            /// <summary>クラッチ締結スリップ時間[ms]</summary>
            public UInt16 numClutchOnSlipTime;
            /// <summary>クラッチ締結スリップカーブ</summary>
            public UInt16 numClutchOnSlipCurveSelection;
            /// <summary>クラッチ開放方法</summary>
            public UInt16 numClutchOffMethod;
            /// <summary>クラッチ開放値</summary>
            public Int32 numClutchOffValue;
            /// <summary>クラッチ開放スリップ方法</summary>
            public UInt16 numClutchOffSlipMethod;
            /// <summary>クラッチ開放スリップ時間[ms]</summary>
            public UInt16 numClutchOffSlipTime;
            /// <summary>クラッチ開放スリップカーブ</summary>
            public UInt16 numClutchOffSlipCurveSelection;
            /// <summary>クラッチ締結機構同期周期</summary>
            public UInt32 numClutchSynchronizationMasterCycle;
            /// <summary>電子カム 同期主軸周期</summary>
            public UInt32 numElectronicCamControlSynchronizationMasterAxisPeriod;
            /// <summary>電子カム 使用カムパターン番号</summary>
            public UInt16 numElectronicCamUseCamPatternNo;
            /// <summary>電子カム ストローク</summary>
            public Int32 numElectronicCamStroke;
            /// <summary>電子カム 進角補正 基準移動量</summary>
            public Int32 numElectronicCamAdvanceAngleCorrectionReferenceAmount;
            /// <summary>電子カム 進角補正 基準速度</summary>
            public UInt32 numElectronicCamAdvanceAngleCorrectionReferenceSpeed;
            /// <summary>電子カム 進角補正 変更時間[ms]</summary>
            public UInt16 numElectronicCamAdvanceAngleCorrectionChangeTime;
        }

        /// <summary>
        /// 同期制御設定
        /// </summary>
        public class TFLSynchronizationControlSettings
        {
            /// <summary>管理情報データ識別子</summary>
            public UInt16 numManagementInformationDataIdentification;
            /// <summary>管理情報バージョン</summary>
            public UInt16 numManagementInformationVersion;
            /// <summary>同期制御設定（実軸64）</summary>
            public TFLSynchronizationControlSettings_SettingsData[] structSynchronizationSettingDataArray = new TFLSynchronizationControlSettings_SettingsData[64];
            /// <summary>同期制御設定（仮想軸32）</summary>
            public TFLSynchronizationControlSettings_SettingsData[] structSynchronizationSettingDataVirtualAxisArray = new TFLSynchronizationControlSettings_SettingsData[32];
        }

        #endregion

        #region AMP制御パラメータ

        /// <summary>
        /// AMP制御パラメータ
        /// </summary>
        public class TFLAmpParameterControl
        {
            /// <summary>管理情報データ識別子</summary>
            public UInt16 numManagementInformationDataIdentification;
            /// <summary>管理情報バージョン</summary>
            public UInt16 numManagementInformationVersion;
            /// <summary>アンプ番号</summary>
            public UInt16 numAmpNo;
            /// <summary>制御フラグ</summary>
            public UInt16 numControlFlag;
            /// <summary>ステータス</summary>
            public UInt16 numStatus;
            /// <summary>メインインデックス番号</summary>
            public UInt16 numMainIndexNo;
            /// <summary>サブインデックス番号</summary>
            public UInt16 numSubindexNo;
            /// <summary>パラメータ設定値</summary>
            public Int32 numParameterData;
        }

        #endregion

        #region セキュリティデータ

        /// <summary>
        /// セキュリティデータ（1登録分）
        /// </summary>
        public struct TFLSecurityData_Data
        {
            /// <summary>登録番号</summary>
            public UInt16 numRegistrationNo;
            /// <summary>パーミッション値</summary>
            public UInt32 numPermissionValue;
            /// <summary>パーミッション条件</summary>
            public UInt16 numPermissionCondition;
            /// <summary>パスワードのバイト数（Unicode）</summary>
            public UInt16 numPasswordByteCnt;
            /// <summary>パスワード</summary>
            public string strPassword;
            /// <summary>コメントのバイト数（Unicode）</summary>
            public UInt16 numCommentByteCnt;
            /// <summary>コメント</summary>
            public string strComment;
        }

        /// <summary>
        /// セキュリティデータ
        /// </summary>
        public class TFLSecurityData
        {
            /// <summary>データ数（最大64）</summary>
            public UInt16 numRegistryDataCnt;
            /// <summary>データ</summary>
            public List<TFLSecurityData_Data> structSecurityDataList = new List<TFLSecurityData_Data>();
        }

        #endregion

        #region カムパターン

        /// <summary>
        /// カムパターンのセクション（1セクション分）
        /// </summary>
        public struct TFLCamPattern_SectionData
        {
            /// <summary>開始カム位相（位相点）</summary>
            public UInt16 numStartPhase;
            /// <summary>変位量</summary>
            public Int32 numDisplacement;
            /// <summary>カムカーブ番号</summary>
            public UInt16 numCamCurveNo;
            /// <summary>予約</summary>
            public UInt16 numReserve;
        }

        /// <summary>
        /// カムパターン管理情報（1カム分）
        /// </summary>
        public struct TFLCamPattern_PatternManagementInformation
        {
            /// <summary>セクション数</summary>
            public UInt16 numSectionCnt;
            /// <summary>位相ずれ（位相点）</summary>
            public UInt16 numPhaseShift;
            /// <summary>セクション（20）</summary>
            public TFLCamPattern_SectionData[] structSectionDataArray;
        }

        /// <summary>
        /// カム調整データのセクション情報
        /// </summary>
        public struct TFLCamPattern_AdjustDataSettingsSectionInformation
        {
            /// <summary>カム調整データ個数</summary>
            public UInt32 numAdustDataCnt;
            /// <summary>予約</summary>
            public UInt32 numReserve;
            /// <summary>カム調整データの先頭（structAdjustDataDetailListの添字）</summary>
            public UInt32 numForAdjustDataOffset;
        }

        /// <summary>
        /// カム調整管理情報（1カム分）
        /// </summary>
        public struct TFLCamPattern_AdjustDataManagementInformation
        {
            /// <summary>セクション情報（20）</summary>
            public TFLCamPattern_AdjustDataSettingsSectionInformation[] structAdjustSectionInfoArray;
        }

        /// <summary>
        /// カム調整データ（1点分）
        /// </summary>
        public struct TFLCamPattern_AdjustDataDetail
        {
            /// <summary>カム位相（位相点）</summary>
            public UInt16 numPhasePoint;
            /// <summary>予約</summary>
            public UInt16 numReserve;
            /// <summary>カム調整値（%の10000000倍）</summary>
            public Int32 numAdjustValue;
        }

        /// <summary>
        /// カム調整データ
        /// </summary>
        public class TFLCamPattern_AdjustData
        {
            /// <summary>カム調整データ総数</summary>
            public UInt32 numAdustDataTotalCnt;
            /// <summary>カム調整管理情報（256）</summary>
            public TFLCamPattern_AdjustDataManagementInformation[] structAdjustDataMagagemtInfomationArray = new TFLCamPattern_AdjustDataManagementInformation[256];
            /// <summary>カム調整データ</summary>
            public List<TFLCamPattern_AdjustDataDetail> structAdjustDataDetailList = new List<TFLCamPattern_AdjustDataDetail>();
        }

        /// <summary>
        /// カムパターン
        /// </summary>
        public class TFLCamPattern
        {
            /// <summary>管理情報データ識別子</summary>
            public UInt16 numManagementInformationDataIdentification;
            /// <summary>管理情報バージョン</summary>
            public UInt16 numManagementInformationVersion;
            /// <summary>カム分解能</summary>
            public UInt16 numResolution;
            /// <summary>使用カムフラグ（256カム、32バイト）</summary>
            public byte[] byteUseCamFlag = new byte[32];
            /// <summary>カムパターン管理情報（256）</summary>
            public TFLCamPattern_PatternManagementInformation[] structCamPatternManagementInformationArray = new TFLCamPattern_PatternManagementInformation[256];
            /// <summary>カム調整データ</summary>
            public TFLCamPattern_AdjustData structCamAdjustSetingsData = new TFLCamPattern_AdjustData();
        }

        #endregion

        #region 比較結果

        /// <summary>
        /// 比較結果（相違1件）
        /// </summary>
        public struct TCOMPARE_RESULT
        {
            /// <summary>グループ（COMPARE_GROUP_*）</summary>
            public int group;
            /// <summary>項目ID</summary>
            public int itemID;
            /// <summary>軸番号（0:軸によらない、仮想軸は100+No）</summary>
            public int axisNo;
            /// <summary>データ番号（テーブル番号、カム番号など、0:なし）</summary>
            public int dataNo;
            /// <summary>画面（比較元）の値</summary>
            public object srcValue;
            /// <summary>比較先の値</summary>
            public object tgtValue;
        }

        #endregion

        #endregion
    }
}

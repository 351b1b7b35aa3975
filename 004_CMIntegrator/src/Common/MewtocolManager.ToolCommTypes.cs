/*
 * Gives names to the values that MewtocolManager's tool communication exchanges: status return
 * codes, tool operation requests, index layouts for the command work area and the
 * sequential-transfer data, transfer file type codes, result and pre-check records, and
 * processing-division codes. This part of the partial class only declares types and runs no logic.
 * The constant holders are structs with only const members, so they are read through the type name
 * and never need an instance. Enum members take their numbers from their position, so member order
 * is part of each value. The two structs with fields carry per-call data as value types.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace CMIntegrator.Common
{
    public partial class MewtocolManager
    {

        /// <summary>
        /// ユーザー関数の戻り値（通信接続状態）のconst指定
        /// </summary>
        public struct TRET_CONNECTIONVAL
        {
            /// <summary>
            /// Both return-code holders use 0 for the positive state, 1 for the negative state and
            /// 9 for an error, so a bare short of 0 or 1 does not by itself show which set it
            /// belongs to; the caller has to know which kind of value it asked for.
            /// </summary>
            public const short CONNECTED_CODE = 0;                                                 //接続を示す戻り値コード
            public const short UNCONNECTED_CODE = 1;                                               //未接続を示す戻り値コード
            /// <summary>
            /// Equal to TRET_STATUSVAL.NG_CODE, so comparing a result against either error constant
            /// gives the same outcome.
            /// </summary>
            public const short NG_CODE = 9;                                                         //エラーを示す戻り値コード
        }

        /// <summary>
        /// ユーザー関数の戻り値（使用状態）のconst指定
        /// </summary>
        public struct TRET_STATUSVAL
        {
            public const short USING_CODE = 0;                                                     //応答中を示す戻り値コード
            public const short NOTUSING_CODE = 1;                                                  //未応答を示す戻り値コード
            public const short NG_CODE = 9;                                                        //エラーを示す戻り値コード
        }

        /// <summary>
        /// No explicit values are given, so ServoOn is 0 and FullOn is 24 in declaration order;
        /// inserting or moving a member changes the number of every member after it, which matters
        /// wherever a request is cast to or stored as an integer.
        /// </summary>
        public enum ToolOperationRequest
        {
            ServoOn,                                    // サーボON
            ServoOff,                                   // サーボOFF                
            JogPlusOn,                                  // JOG+ ON             
            JogMinusOn,                                 // JOG- ON              
            InchingPlusOn,                              // INCHING+ ON           
            InchingMinusOn,                             // INCHING- ON          
            JogPlusOff,                                 // JOG+ OFF          
            JogMinusOff,                                // JOG- OFF              
            InchingPlusOff,                             // INCHING+ OFF          
            InchingMinusOff,                            // INCHING- OFF         
            OriginReturn,                               // 原点復帰                       
            PositioningStart,                           // 位置決め開始                    
            DecelerationStop,                           // 減速停止                      
            DecelerationStopforOrigineReturn,           // 原点復帰による減速停止              
            DecelerationStopforPositioningStart,        // 位置決め開始による減速停止        
            DecelerationStopforInching,                 // インチング移動量による減速停止      
            ReleasedSynchronizationOn,                  // 同期解除（同期解除ティーチング中）   
            ReleasedSynchronizationOff,                 // 同期解除解除（同期解除ティーチング終了）
            Tearching,                                  // ティーチング（ティーチング中）      
            /// <summary>
            /// Each specific clear request pairs with one earlier request (origin return,
            /// positioning start, deceleration stop, inching), while Clear below is described as
            /// clearing all of them.
            /// </summary>
            ClearOriginReturn,                          // 原点復帰のクリア             
            ClearPositioningStart,                      // 位置決め開始のクリア        
            ClearDecelerationStop,                      // 減速停止のクリア         
            ClearInching,                               // インチング量のクリア        
            Clear,                                      // 全てのクリア
            FullOn,                                     // 全リレー ON

        }

        /// <summary>
        /// 作業エリア（送信コマンド部分）のindexを指定
        /// </summary>
        public enum WORKAREACOMMAND
        {
            /// <summary>
            /// Members map to positions 0 to 11, so a work area that holds every slot needs at
            /// least 12 elements; the enum only names the slots and does not allocate them.
            /// </summary>
            Command,                                                                   //コマンドの識別コードを代入するindex番号                            
            ResponseCode,                                                              //受信した際に応答コードを代入するindex番号               
            Frame,                                                                     //パラメータ、コマンドのデータフレーム番号を代入するindex番
            DataLength,                                                                //コマンドのデータ長を代入するindex番号
            ProcessingDivision,                                                        //処理区分を代入するindex番号
            DataID,                                                                    //データID（動的コマンドコードの場合は設定不要）を代入するindex番号
            /// <summary>
            /// AdditionalInfo01 to 06 are shared slots whose meaning depends on the command: a tool
            /// operation command uses only the first two, for relay and control mode, while the
            /// motor synchronization setting command uses all six.
            /// </summary>
            AdditionalInfo01,                                                          //ツール操作コマンド:リレー、モーター同期制御設定コマンド：同期モード
            AdditionalInfo02,                                                          //ツール操作コマンド:制御モード、モーター同期制御設定コマンド：ジッタリング量
            AdditionalInfo03,                                                          //モーター同期制御設定コマンド：モード切換指令
            AdditionalInfo04,                                                          //モーター同期制御設定コマンド：同期量（マスタ側）
            AdditionalInfo05,                                                          //モーター同期制御設定コマンド：時定数フィルタ
            AdditionalInfo06,                                                          //モーター同期制御設定コマンド：同期量（スレーブ側）
        }

        /// <summary>
        /// 逐次転送データ部分のindexを指定
        /// </summary>
        public enum WRITE_ITEM
        {

            /// <summary>
            /// The explicit 0 fixes the first index, and the rest follow as 1 to 6, giving seven
            /// slots in the sequential-transfer data.
            /// </summary>
            ORIGIN_COORDINATE = 0,                                                     // 指令原点座標
            PRESENT_VALUE,                                                             // 指令位置現在値
            JOG_TARGETSPEED,                                                           // JOG目標速度×設定単位系数    
            /// <summary>
            /// Per its comment, one field carries two meanings by range: 0 to 15 selects a station
            /// number and 240 to 255 a table number, so a value has to be read according to the
            /// range it falls in.
            /// </summary>
            START_TABLENO,                                                             // スタートテーブル番号（局No.を0～F（0～15）で設定、テーブル番号をF0～FF（240～255）で設定）
            SPEEDMAGNIFICATION,                                                        // 速度倍率（0：低速時、1：2倍速時）
            INCHING_MOVEMENT_AMOUNT,                                                   // インチング移動量
            REPEAT_COUNT,                                                              // 繰り返し実行の回数、無限ループの指定
        }

        /// <summary>
        /// 転送ファイル種別
        /// </summary>
        public struct TTOOLCOMM_FILETYPE
        {
            /// <summary>
            /// The codes are strings, so leading zeros and letter case, as in "00A", are part of
            /// each value.
            /// </summary>
            public const string FILETYPE_ENI = "001";                                   // EtherCATネットワークコンフィギュレーションファイル(.eni)(BSP用)
            public const string FILETYPE_NAM = "002";                                   // AXIS NAMファイル(.nam)
            public const string FILETYPE_NAD = "003";                                   // AXIS NADファイル(.nad)
            public const string FILETYPE_CAM = "004";                                   // カムデータ
            public const string FILETYPE_TABLE = "005";                                 // データテーブル
            public const string FILETYPE_SYSTEMSET = "006";                             // システム設定ファイル(.nmc)
            public const string FILETYPE_WAVE = "007";                                  // 波形データファイル(.r1)
            public const string FILETYPE_FROM = "008";                                  // 汎用拡張エリア
            public const string FILETYPE_COE = "009";                                   // Modbusデータエリア,座標設定エリア
            public const string FILETYPE_SLAVE_INFO = "00A";                            // スレーブ機器情報
            public const string FILETYPE_AXIS_GROUP = "00B";                            // 軸グループ情報
            public const string FILETYPE_SPEED_LIMIT = "00C";                           // 速度制限
            public const string FILETYPE_TORQUE_LIMIT = "00D";                          // トルク制限
            public const string FILETYPE_SYNCHRONIZATION_CONTROL = "00E";               // モーター同期制御
            public const string FILETYPE_SYSTEM_OPERATION = "00F";                      // システム操作
            public const string FILETYPE_EACH_AXIS_SETTING = "010";                     // 個別軸設定
            public const string FILETYPE_SYNCHRONIZATION_CONTROL_SETTING = "011";       // モーター同期設定
            public const string FILETYPE_COMMENT_DATA = "012";                          // コメントデータ
            public const string FILETYPE_FROM_SIZE = "013";                             // 汎用拡張エリアサイズ
            public const string FILETYPE_FROM_INIT = "014";                             // 汎用拡張エリア初期化
            public const string FILETYPE_ESM = "015";                                   // ESMファイル
            public const string FILETYPE_ESC = "016";                                   // ESCファイル
            public const string FILETYPE_EEPROM = "017";                                // EEPROMファイル
            public const string FILETYPE_PORTSTATUS = "018";                            // ポートステータス
            public const string FILETYPE_ERRORCOUNTERCLEAR = "019";                     // エラーカウンタクリア
            public const string FILETYPE_MASTERINFORMATION = "01A";						// マスタ局情報

            public const string FILETYPE_PIM = "01B";									// PIMファイル

            public const string FILETYPE_LOGGING_DATA = "01D";                          // ロギングデータ(CMTimeChart)

            /// <summary>
            /// FILETYPE_OTHER groups several file extensions under one code, so the code alone does
            /// not tell which of those files is meant.
            /// </summary>
            public const string FILETYPE_OTHER = "090";                                 // その他(.ip,.mi,.tg)

            /// <summary>
            /// FILETYPE_EXCEPTION is the only code made of letters alone and marks a file type that
            /// matches none of the codes above.
            /// </summary>
            public const string FILETYPE_EXCEPTION = "XXX";                             // 上記種別以外の場合
        }

        /// <summary>
        /// 通信結果
        /// </summary>
        public struct TTOOLCOMM_RESULT
        {
            /// <summary>
            /// As a struct this result is copied on assignment and when passed by value, so setting
            /// fields on a copy leaves the original unchanged; a default instance holds 0 in both
            /// fields.
            /// </summary>
            public int dataId;                                                          // コマンドに対応したデータID
            public int responseCD;                                                      // 応答コード
        }

        /// <summary>
        /// ツール操作前のチェック結果
        /// </summary>
        public struct TTOOLOPERATIONPRECHECK
        {
            /// <summary>
            /// A default instance has 0 in both axis numbers, outside the 1-256 and 1-136 ranges
            /// stated here, and false in every flag, so a zero axis number does not name a real
            /// axis.
            /// </summary>
            public int axisNo;                                                          // 軸No.(1-256)
            public bool isVirtualAxis;                                                  // 仮想軸かどうか
            /// <summary>
            /// The same field carries either the managed axis number or a virtual axis number, so
            /// it is read together with isVirtualAxis.
            /// </summary>
            public int innerAxisNo;                                                     // MANTISで管理している軸No.、仮想軸番号(1-136)
            public bool isNotConnect;                                                   // 軸が未接続かどうか
            public bool isBusy;                                                         // コマンド送信中かどうか
            public bool isServoOn;                                                      // サーボがONかどうか
            public bool isServoReady;                                                   // READYがONかどうか
        }

        /// <summary>
        /// 処理区分
        /// </summary>
        public struct TWORK_PROC_DIVISION
        {
            /// <summary>
            /// In these values bit 0 separates read (even) from write (odd): 0 and 1, 128 and 129,
            /// 192 and 193. The non-compressed pair adds 128 (bit 7) to the plain pair, and the
            /// compressed pair adds 192 (bits 7 and 6).
            /// </summary>
            public const short READ = 0;                                                                          //読込
            public const short WRITE = 1;                                                                         //書込
            public const short READ_NOCOMPRESSION = 128;                                                          //読込：非圧縮
            public const short WRITE_NOCOMPRESSION = 129;                                                         //書込：非圧縮
            public const short READ_COMPRESSION = 192;                                                            //読込：圧縮
            public const short WRITE_COMPRESSION = 193;                                                           //書込：圧縮
        }

    }
}

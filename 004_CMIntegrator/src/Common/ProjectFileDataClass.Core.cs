namespace CMIntegrator.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Cryptography;
    using EcResources;

    /// <summary>
    /// 保存ファイルを扱うクラス（生成と破棄、変換ヘルパ、暗号化、ファイルの排他）
    /// </summary>
    public partial class ProjectFileDataClass : IDisposable
    {
        #region フィールド

        /// <summary>
        /// MCヘッダ
        /// </summary>
        private TFLMCHeader m_structMCHeader;

        /// <summary>
        /// MCシステム情報
        /// </summary>
        private TFLMcSystem m_structMcSystem;

        /// <summary>
        /// 軸コメント
        /// </summary>
        private List<TFLAxisComment> m_structAxisCommentList;

        /// <summary>
        /// 位置決めコメント
        /// </summary>
        private List<TFLPositioningComment> m_structPositioningCommentList;

        /// <summary>
        /// EtherCAT接続機器関連情報
        /// </summary>
        private List<TFLEtherCatDataFile> m_structEtherCatDataList;

        /// <summary>
        /// MC共通設定（メモリマップ共通領域）
        /// </summary>
        private TFLMemoryMapCommonArea m_structMemoryMapCommonArea;

        /// <summary>
        /// 位置決め設定
        /// </summary>
        private TFLPositioning m_structPositioning;

        /// <summary>
        /// 同期制御設定
        /// </summary>
        private TFLSynchronizationControlSettings m_structSynchronizationControlSettings;

        /// <summary>
        /// AMP制御パラメータ
        /// </summary>
        private TFLAmpParameterControl m_structAmpParameterControl;

        /// <summary>
        /// セキュリティデータ
        /// </summary>
        private TFLSecurityData m_structSecurityData;

        /// <summary>
        /// カムパターン
        /// </summary>
        private TFLCamPattern m_structCamPattern;

        /// <summary>
        /// 破棄済みフラグ
        /// </summary>
        private bool m_isDisposed = false;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 空のデータでインスタンスを生成する
        /// </summary>
        public ProjectFileDataClass()
        {
            this.Clear();
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// MCシステム情報
        /// </summary>
        public TFLMcSystem StructMcSystem
        {
            get { return m_structMcSystem; }
        }

        /// <summary>
        /// 位置決め設定
        /// </summary>
        public TFLPositioning StructPositioning
        {
            get { return m_structPositioning; }
        }

        /// <summary>
        /// 同期制御設定
        /// </summary>
        public TFLSynchronizationControlSettings StructSynchronizationControlSettings
        {
            get { return m_structSynchronizationControlSettings; }
        }

        /// <summary>
        /// AMP制御パラメータ
        /// </summary>
        public TFLAmpParameterControl StructAmpParameterControl
        {
            get { return m_structAmpParameterControl; }
        }

        /// <summary>
        /// セキュリティデータ
        /// </summary>
        public TFLSecurityData StructSecurityData
        {
            get { return m_structSecurityData; }
        }

        /// <summary>
        /// 軸コメント
        /// </summary>
        public List<TFLAxisComment> StructAxisCommentList
        {
            get { return m_structAxisCommentList; }
        }

        /// <summary>
        /// 位置決めコメント
        /// </summary>
        public List<TFLPositioningComment> StructPositioningCommentList
        {
            get { return m_structPositioningCommentList; }
        }

        #endregion

        #region 生成と破棄

        /// <summary>
        /// 全データを空にする（配列は確保し、値は0）
        /// </summary>
        public void Clear()
        {
            m_structMCHeader = new TFLMCHeader();

            m_structMcSystem = new TFLMcSystem();
            m_structAxisCommentList = new List<TFLAxisComment>();
            m_structPositioningCommentList = new List<TFLPositioningComment>();
            m_structEtherCatDataList = new List<TFLEtherCatDataFile>();

            m_structMemoryMapCommonArea = new TFLMemoryMapCommonArea();

            m_structPositioning = new TFLPositioning();
            for (int i = 0; i < m_structPositioning.structAxisSettingsArray.Length; i++)
            {
                m_structPositioning.structAxisSettingsArray[i].structPositioningTableDataList = createEmptyTableList();
            }
            for (int i = 0; i < m_structPositioning.structAxisSettingsVirtualAxisArray.Length; i++)
            {
                m_structPositioning.structAxisSettingsVirtualAxisArray[i].structPositioningTableDataList = createEmptyTableList();
            }

            m_structSynchronizationControlSettings = new TFLSynchronizationControlSettings();
            m_structAmpParameterControl = new TFLAmpParameterControl();
            m_structSecurityData = new TFLSecurityData();

            m_structCamPattern = new TFLCamPattern();
            for (int camNo = 0; camNo < m_structCamPattern.structCamPatternManagementInformationArray.Length; camNo++)
            {
                m_structCamPattern.structCamPatternManagementInformationArray[camNo].structSectionDataArray =
                    new TFLCamPattern_SectionData[(int)TFLConstants.en_CAM_PATTERN_INFORMATION.SECTION_MAX];
                m_structCamPattern.structCamAdjustSetingsData.structAdjustDataMagagemtInfomationArray[camNo].structAdjustSectionInfoArray =
                    new TFLCamPattern_AdjustDataSettingsSectionInformation[(int)TFLConstants.en_CAM_PATTERN_INFORMATION.SECTION_MAX];
            }

            // プロパティと同じ実体を参照させる
            this.StructMCHeader = m_structMCHeader;
            this.StructMemoryMapCommonArea = m_structMemoryMapCommonArea;
            this.StructCamPattern = m_structCamPattern;

            this.clearCompareResultFlags();
        }

        /// <summary>
        /// ベースの情報（識別子、バージョン）を作成する
        /// </summary>
        private void initBaseInfo()
        {
            Array.Copy(FILE_IDENTIFICATION, m_structMCHeader.byteFileIdentification, FILE_IDENTIFICATION.Length);
            m_structMCHeader.numFileVersion = (UInt16)EVersion.enCurrent;
            m_structMCHeader.numHeaderSize = MC_HEADER_SIZE;
            m_structMCHeader.numDataCount = DATA_SECTION_COUNT;

            m_structMCHeader.structDataInfoArray[(int)TFLConstants.en_DATA_DEFINE.enMC_SYSTEM].numDataVersion = (UInt16)TFLConstants.en_DATA_VERSION.MC_SYSTEM;
            m_structMCHeader.structDataInfoArray[(int)TFLConstants.en_DATA_DEFINE.enAXIS_COMMENT].numDataVersion = (UInt16)TFLConstants.en_DATA_VERSION.AXIS_COMMENT;
            m_structMCHeader.structDataInfoArray[(int)TFLConstants.en_DATA_DEFINE.enPOSITIONING_COMMENT].numDataVersion = (UInt16)TFLConstants.en_DATA_VERSION.POSITIONING_COMMENT;
            m_structMCHeader.structDataInfoArray[(int)TFLConstants.en_DATA_DEFINE.enETHERCAT_DATA].numDataVersion = (UInt16)TFLConstants.en_DATA_VERSION.ETHERCAT_DATA;
            m_structMCHeader.structDataInfoArray[(int)TFLConstants.en_DATA_DEFINE.enMEMORY_MAP_COMMON].numDataVersion = (UInt16)TFLConstants.en_DATA_VERSION.MEMORY_MAP_COMMON;
            m_structMCHeader.structDataInfoArray[(int)TFLConstants.en_DATA_DEFINE.enCHANGE_POINT_SETTINGS].numDataVersion = (UInt16)TFLConstants.en_DATA_VERSION.POSITIONING;
            m_structMCHeader.structDataInfoArray[(int)TFLConstants.en_DATA_DEFINE.enSYNCHRONIZATION_CONTROL_SETTINGS].numDataVersion = (UInt16)TFLConstants.en_DATA_VERSION.SYNCHRONIZATION_CONTROL;
            m_structMCHeader.structDataInfoArray[(int)TFLConstants.en_DATA_DEFINE.enAMP_PARAMETER_CONTROL].numDataVersion = (UInt16)TFLConstants.en_DATA_VERSION.AMP_PARAMETER_CONTROL;
            m_structMCHeader.structDataInfoArray[(int)TFLConstants.en_DATA_DEFINE.enSECURITY_DATA].numDataVersion = (UInt16)TFLConstants.en_DATA_VERSION.SECURITY_DATA;
            m_structMCHeader.structDataInfoArray[(int)TFLConstants.en_DATA_DEFINE.enCAM_PATTERN].numDataVersion = (UInt16)TFLConstants.en_DATA_VERSION.CAM_PATTERN;

            m_structMcSystem.numManagementInformationDataIdentification = (UInt16)TFLConstants.en_DATA_IDENTIFICATION.MC_SYSTEM;
            m_structMcSystem.numManagementInformationVersion = (UInt16)TFLConstants.en_DATA_VERSION.MC_SYSTEM;
            m_structMemoryMapCommonArea.numManagementInformationDataIdentification = (UInt16)TFLConstants.en_DATA_IDENTIFICATION.MEMORY_MAP_COMMON;
            m_structMemoryMapCommonArea.numManagementInformationVersion = (UInt16)TFLConstants.en_DATA_VERSION.MEMORY_MAP_COMMON;
            m_structPositioning.numManagementInformationDataIdentification = (UInt16)TFLConstants.en_DATA_IDENTIFICATION.POSITIONING;
            m_structPositioning.numManagementInformationVersion = (UInt16)TFLConstants.en_DATA_VERSION.POSITIONING;
            m_structSynchronizationControlSettings.numManagementInformationDataIdentification = (UInt16)TFLConstants.en_DATA_IDENTIFICATION.SYNCHRONIZATION_CONTROL;
            m_structSynchronizationControlSettings.numManagementInformationVersion = (UInt16)TFLConstants.en_DATA_VERSION.SYNCHRONIZATION_CONTROL;
            m_structAmpParameterControl.numManagementInformationDataIdentification = (UInt16)TFLConstants.en_DATA_IDENTIFICATION.AMP_PARAMETER_CONTROL;
            m_structAmpParameterControl.numManagementInformationVersion = (UInt16)TFLConstants.en_DATA_VERSION.AMP_PARAMETER_CONTROL;
            m_structCamPattern.numManagementInformationDataIdentification = (UInt16)TFLConstants.en_DATA_IDENTIFICATION.CAM_PATTERN;
            m_structCamPattern.numManagementInformationVersion = (UInt16)TFLConstants.en_DATA_VERSION.CAM_PATTERN;
        }

        /// <summary>
        /// 空の位置決めテーブルを最大数分作る
        /// </summary>
        private static List<TFLPositioning_AxisSettings_TableData> createEmptyTableList()
        {
            int tableMax = (int)TFLConstants.en_POSITIONING_TABLE_INFORMATION.POSITIONING_TABLE_MAX;
            List<TFLPositioning_AxisSettings_TableData> list = new List<TFLPositioning_AxisSettings_TableData>(tableMax);
            for (int i = 0; i < tableMax; i++)
            {
                list.Add(new TFLPositioning_AxisSettings_TableData());
            }
            return list;
        }

        /// <summary>
        /// 軸設定のテーブルを取得する（無ければ空のテーブル）
        /// </summary>
        private static TFLPositioning_AxisSettings_TableData getTable(TFLPositioning_AxisSettings p_axis, int p_tableIndex)
        {
            if (p_axis.structPositioningTableDataList == null || p_axis.structPositioningTableDataList.Count <= p_tableIndex)
            {
                return new TFLPositioning_AxisSettings_TableData();
            }
            return p_axis.structPositioningTableDataList[p_tableIndex];
        }

        /// <summary>
        /// 軸番号（1～64:実軸 101～132:仮想軸）の軸設定を取得する
        /// </summary>
        /// <param name="p_axisNo">軸番号</param>
        /// <param name="p_settings">軸設定</param>
        /// <returns>範囲内ならtrue</returns>
        private bool getAxisSettings(int p_axisNo, out TFLPositioning_AxisSettings p_settings)
        {
            p_settings = new TFLPositioning_AxisSettings();
            if (1 <= p_axisNo && p_axisNo <= 64)
            {
                p_settings = m_structPositioning.structAxisSettingsArray[p_axisNo - 1];
                return true;
            }
            if (101 <= p_axisNo && p_axisNo <= 132)
            {
                p_settings = m_structPositioning.structAxisSettingsVirtualAxisArray[p_axisNo - 101];
                return true;
            }
            return false;
        }

        /// <summary>
        /// 軸番号（1～64:実軸 101～132:仮想軸）の軸設定を格納する
        /// </summary>
        /// <param name="p_axisNo">軸番号</param>
        /// <param name="p_settings">軸設定</param>
        private void setAxisSettings(int p_axisNo, TFLPositioning_AxisSettings p_settings)
        {
            if (1 <= p_axisNo && p_axisNo <= 64)
            {
                m_structPositioning.structAxisSettingsArray[p_axisNo - 1] = p_settings;
            }
            else if (101 <= p_axisNo && p_axisNo <= 132)
            {
                m_structPositioning.structAxisSettingsVirtualAxisArray[p_axisNo - 101] = p_settings;
            }
        }

        /// <summary>
        /// 資源を解放する（保存ファイルの排他は解かない。解除は ProjectFileClose()）
        /// </summary>
        public void Dispose()
        {
            if (m_isDisposed)
            {
                return;
            }
            m_isDisposed = true;
            GC.SuppressFinalize(this);
        }

        #endregion

        #region 軸番号とビットの変換

        /// <summary>
        /// 軸番号（1～64:実軸 101～132:仮想軸）を全軸の添字（0～95）にする
        /// </summary>
        /// <returns>添字、範囲外は-1</returns>
        private static int axisNoToIndex(int p_axisNo)
        {
            if (1 <= p_axisNo && p_axisNo <= 64)
            {
                return p_axisNo - 1;
            }
            if (101 <= p_axisNo && p_axisNo <= 132)
            {
                return p_axisNo - 101 + 64;
            }
            return -1;
        }

        /// <summary>
        /// 全軸の添字（0～95）を軸番号にする
        /// </summary>
        private static int indexToAxisNo(int p_index)
        {
            return (p_index < 64) ? (p_index + 1) : (p_index - 64 + 101);
        }

        /// <summary>
        /// 全軸の添字（0～95）の要素を、実軸（0～63）と仮想軸（64～95）の配列から取得する
        /// </summary>
        private static T getByAxisIndex<T>(T[] p_axisArray, T[] p_virtualAxisArray, int p_index)
        {
            return (p_index < 64) ? p_axisArray[p_index] : p_virtualAxisArray[p_index - 64];
        }

        /// <summary>
        /// 全軸の添字（0～95）の要素を、実軸（0～63）と仮想軸（64～95）の配列に格納する
        /// </summary>
        private static void setByAxisIndex<T>(T[] p_axisArray, T[] p_virtualAxisArray, int p_index, T p_value)
        {
            if (p_index < 64)
            {
                p_axisArray[p_index] = p_value;
            }
            else
            {
                p_virtualAxisArray[p_index - 64] = p_value;
            }
        }

        /// <summary>
        /// 軸グループ設定に軸を加える
        /// </summary>
        private static void setAxisGroupBit(ref TFLMemoryMapCommonArea_AxisGroupSettings p_settings, int p_axisNo)
        {
            int index = axisNoToIndex(p_axisNo);
            if (index < 0)
            {
                return;
            }
            UInt16 bit = (UInt16)(1 << (index % 16));
            switch (index / 16)
            {
                case 0: p_settings.numAxis16to01 |= bit; break;
                case 1: p_settings.numAxis32to17 |= bit; break;
                case 2: p_settings.numAxis48to33 |= bit; break;
                case 3: p_settings.numAxis64to49 |= bit; break;
                case 4: p_settings.numVirtualAxis16to01 |= bit; break;
                case 5: p_settings.numVirtualAxis32to17 |= bit; break;
            }
        }

        /// <summary>
        /// 軸グループ設定の軸番号（昇順）を取得する
        /// </summary>
        private static List<int> getAxisGroupAxisNos(TFLMemoryMapCommonArea_AxisGroupSettings p_settings)
        {
            UInt16[] words = new UInt16[]
            {
                p_settings.numAxis16to01, p_settings.numAxis32to17, p_settings.numAxis48to33, p_settings.numAxis64to49,
                p_settings.numVirtualAxis16to01, p_settings.numVirtualAxis32to17,
            };
            List<int> list = new List<int>();
            for (int index = 0; index < 96; index++)
            {
                if (CommonFunc.checkBitFlag(words, (ushort)index))
                {
                    list.Add(indexToAxisNo(index));
                }
            }
            return list;
        }

        /// <summary>
        /// 16軸ずつのワード配列のビットを立てる
        /// </summary>
        private static void setBit(UInt16[] p_words, int p_bitNo)
        {
            p_words[p_bitNo / 16] |= (UInt16)(1 << (p_bitNo % 16));
        }

        #endregion

        #region エンディアン・バイト変換

        /// <summary>
        /// EcFuncs のエンディアン指定に変換する
        /// </summary>
        private static EcFuncs.Endian toEcEndian(Endian p_endian)
        {
            return (p_endian == Endian.Little) ? EcFuncs.Endian.Little : EcFuncs.Endian.Big;
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        public static byte[] NumGetByte(byte p_numTgtValue, Endian p_endian)
        {
            return EcFuncs.NumGetByte(p_numTgtValue, toEcEndian(p_endian));
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        public static byte[] NumGetByte(sbyte p_numTgtValue, Endian p_endian)
        {
            return EcFuncs.NumGetByte(p_numTgtValue, toEcEndian(p_endian));
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        public static byte[] NumGetByte(Int16 p_numTgtValue, Endian p_endian)
        {
            return EcFuncs.NumGetByte(p_numTgtValue, toEcEndian(p_endian));
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        public static byte[] NumGetByte(UInt16 p_numTgtValue, Endian p_endian)
        {
            return EcFuncs.NumGetByte(p_numTgtValue, toEcEndian(p_endian));
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        public static byte[] NumGetByte(Int32 p_numTgtValue, Endian p_endian)
        {
            return EcFuncs.NumGetByte(p_numTgtValue, toEcEndian(p_endian));
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        public static byte[] NumGetByte(UInt32 p_numTgtValue, Endian p_endian)
        {
            return EcFuncs.NumGetByte(p_numTgtValue, toEcEndian(p_endian));
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        public static byte[] NumGetByte(Int64 p_numTgtValue, Endian p_endian)
        {
            return EcFuncs.NumGetByte(p_numTgtValue, toEcEndian(p_endian));
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        public static byte[] NumGetByte(UInt64 p_numTgtValue, Endian p_endian)
        {
            return EcFuncs.NumGetByte(p_numTgtValue, toEcEndian(p_endian));
        }

        /// <summary>
        /// バイト配列に変換して返却する
        /// </summary>
        public static byte[] NumGetByte(double p_numTgtValue, Endian p_endian)
        {
            return EcFuncs.NumGetByte(p_numTgtValue, toEcEndian(p_endian));
        }

        /// <summary>
        /// 文字列をUnicodeのバイト配列に変換して返却する
        /// </summary>
        /// <param name="p_strTgtValue">変換する文字列</param>
        /// <param name="p_numDstLength">パディング後のバイト長（0:パディングしない）</param>
        /// <param name="p_numPaddingValue">パディングする値</param>
        public static byte[] StringGetByte(string p_strTgtValue, uint p_numDstLength, byte p_numPaddingValue)
        {
            return EcFuncs.StringGetByteUnicode(p_strTgtValue ?? string.Empty, p_numDstLength, p_numPaddingValue);
        }

        /// <summary>
        /// 文字列をASCIIのバイト配列に変換して返却する
        /// </summary>
        /// <param name="p_strTgtValue">変換する文字列</param>
        /// <param name="p_numDstLength">パディング後のバイト長（0:パディングしない）</param>
        /// <param name="p_numPaddingValue">パディングする値</param>
        public static byte[] StringGetByteAscii(string p_strTgtValue, uint p_numDstLength, byte p_numPaddingValue)
        {
            return EcFuncs.StringGetByteAscii(p_strTgtValue ?? string.Empty, p_numDstLength, p_numPaddingValue);
        }

        /// <summary>
        /// バイト配列をワード配列(ushort)に変換して返却する
        /// </summary>
        /// <param name="p_tgtByteArray">変換するバイト配列</param>
        /// <param name="p_changeByteOrder">true:下位バイトが先（リトルエンディアン）</param>
        public static ushort[] convByteArrayToUshortWordArray(byte[] p_tgtByteArray, bool p_changeByteOrder)
        {
            return EcFuncs.convByteArrayToUshortWordArray(p_tgtByteArray, p_changeByteOrder);
        }

        /// <summary>
        /// バイト配列をワード配列(short)に変換して返却する
        /// </summary>
        /// <param name="p_tgtByteArray">変換するバイト配列</param>
        /// <param name="p_changeByteOrder">true:下位バイトが先（リトルエンディアン）</param>
        public static short[] convByteArrayToShortWordArray(byte[] p_tgtByteArray, bool p_changeByteOrder)
        {
            return EcFuncs.convByteArrayToShortWordArray(p_tgtByteArray, p_changeByteOrder);
        }

        /// <summary>
        /// ワード配列(ushort)をバイト配列に変換して返却する
        /// </summary>
        /// <param name="p_tgtWordArray">変換するワード配列</param>
        /// <param name="p_changeByteOrder">true:下位バイトが先（リトルエンディアン）</param>
        public static byte[] convWordArrayToByteArray(ushort[] p_tgtWordArray, bool p_changeByteOrder)
        {
            return EcFuncs.convWordArrayToByteArray(p_tgtWordArray, p_changeByteOrder);
        }

        /// <summary>
        /// ワード配列(short)をバイト配列に変換して返却する
        /// </summary>
        /// <param name="p_tgtWordArray">変換するワード配列</param>
        /// <param name="p_changeByteOrder">true:下位バイトが先（リトルエンディアン）</param>
        public static byte[] convWordArrayToByteArray(short[] p_tgtWordArray, bool p_changeByteOrder)
        {
            return EcFuncs.convWordArrayToByteArray(p_tgtWordArray, p_changeByteOrder);
        }

        /// <summary>
        /// バイト配列の指定位置から指定長を、エンディアンを合わせて取り出す
        /// </summary>
        /// <remarks>
        /// EcFuncs.EndianConvToNum は呼ぶたびに元配列の大きさの作業配列を作るため、
        /// 数MBになる区画を読むここでは必要な長さだけを切り出す
        /// </remarks>
        private static byte[] getOrderedBytes(byte[] p_tgtValue, int p_numStartIndex, int p_numLength, Endian p_endian)
        {
            if (p_tgtValue == null || p_numStartIndex < 0 || p_tgtValue.Length < p_numStartIndex + p_numLength)
            {
                throw new ArgumentOutOfRangeException("p_numStartIndex");
            }
            byte[] buf = new byte[p_numLength];
            Array.Copy(p_tgtValue, p_numStartIndex, buf, 0, p_numLength);
            if (BitConverter.IsLittleEndian != (p_endian == Endian.Little))
            {
                Array.Reverse(buf);
            }
            return buf;
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        public static void EndianConvToNum(byte[] p_tgtValue, ref byte p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            p_numConvertedValue = getOrderedBytes(p_tgtValue, p_numStartIndex, 1, p_endian)[0];
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        public static void EndianConvToNum(byte[] p_tgtValue, ref sbyte p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            p_numConvertedValue = unchecked((sbyte)getOrderedBytes(p_tgtValue, p_numStartIndex, 1, p_endian)[0]);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        public static void EndianConvToNum(byte[] p_tgtValue, ref Int16 p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            p_numConvertedValue = BitConverter.ToInt16(getOrderedBytes(p_tgtValue, p_numStartIndex, 2, p_endian), 0);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        public static void EndianConvToNum(byte[] p_tgtValue, ref UInt16 p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            p_numConvertedValue = BitConverter.ToUInt16(getOrderedBytes(p_tgtValue, p_numStartIndex, 2, p_endian), 0);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        public static void EndianConvToNum(byte[] p_tgtValue, ref Int32 p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            p_numConvertedValue = BitConverter.ToInt32(getOrderedBytes(p_tgtValue, p_numStartIndex, 4, p_endian), 0);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        public static void EndianConvToNum(byte[] p_tgtValue, ref UInt32 p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            p_numConvertedValue = BitConverter.ToUInt32(getOrderedBytes(p_tgtValue, p_numStartIndex, 4, p_endian), 0);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        public static void EndianConvToNum(byte[] p_tgtValue, ref Int64 p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            p_numConvertedValue = BitConverter.ToInt64(getOrderedBytes(p_tgtValue, p_numStartIndex, 8, p_endian), 0);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        public static void EndianConvToNum(byte[] p_tgtValue, ref UInt64 p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            p_numConvertedValue = BitConverter.ToUInt64(getOrderedBytes(p_tgtValue, p_numStartIndex, 8, p_endian), 0);
        }

        /// <summary>
        /// バイト配列を変換して返却する
        /// </summary>
        public static void EndianConvToNum(byte[] p_tgtValue, ref double p_numConvertedValue, Endian p_endian, int p_numStartIndex = 0)
        {
            p_numConvertedValue = BitConverter.ToDouble(getOrderedBytes(p_tgtValue, p_numStartIndex, 8, p_endian), 0);
        }

        #region 区画の読み書き用

        /// <summary>
        /// ストリームに値を書き込む（リトルエンディアン）
        /// </summary>
        private static void writeValue(Stream p_stream, UInt16 p_value)
        {
            byte[] byteData = NumGetByte(p_value, Endian.Little);
            p_stream.Write(byteData, 0, byteData.Length);
        }

        /// <summary>
        /// ストリームに値を書き込む（リトルエンディアン）
        /// </summary>
        private static void writeValue(Stream p_stream, Int32 p_value)
        {
            byte[] byteData = NumGetByte(p_value, Endian.Little);
            p_stream.Write(byteData, 0, byteData.Length);
        }

        /// <summary>
        /// ストリームに値を書き込む（リトルエンディアン）
        /// </summary>
        private static void writeValue(Stream p_stream, UInt32 p_value)
        {
            byte[] byteData = NumGetByte(p_value, Endian.Little);
            p_stream.Write(byteData, 0, byteData.Length);
        }

        /// <summary>
        /// ストリームに値を書き込む（リトルエンディアン）
        /// </summary>
        private static void writeValue(Stream p_stream, UInt64 p_value)
        {
            byte[] byteData = NumGetByte(p_value, Endian.Little);
            p_stream.Write(byteData, 0, byteData.Length);
        }

        /// <summary>
        /// ストリームに配列の値を順に書き込む（リトルエンディアン）
        /// </summary>
        private static void writeValues(Stream p_stream, UInt16[] p_values)
        {
            foreach (UInt16 value in p_values)
            {
                writeValue(p_stream, value);
            }
        }

        /// <summary>
        /// ストリームに配列の値を順に書き込む（リトルエンディアン）
        /// </summary>
        private static void writeValues(Stream p_stream, UInt32[] p_values)
        {
            foreach (UInt32 value in p_values)
            {
                writeValue(p_stream, value);
            }
        }

        /// <summary>
        /// ストリームにバイト数（UInt16）付きの文字列（Unicode）を書き込む
        /// </summary>
        private static void writeString(Stream p_stream, string p_value)
        {
            byte[] byteData = StringGetByte(p_value, 0, 0);
            writeValue(p_stream, (UInt16)byteData.Length);
            p_stream.Write(byteData, 0, byteData.Length);
        }

        /// <summary>
        /// バイト配列から値を読み込み、位置を進める（リトルエンディアン）
        /// </summary>
        private static void readValue(byte[] p_buf, ref ulong p_numPos, ref UInt16 p_value)
        {
            EndianConvToNum(p_buf, ref p_value, Endian.Little, (int)p_numPos);
            p_numPos += sizeof(UInt16);
        }

        /// <summary>
        /// バイト配列から値を読み込み、位置を進める（リトルエンディアン）
        /// </summary>
        private static void readValue(byte[] p_buf, ref ulong p_numPos, ref Int32 p_value)
        {
            EndianConvToNum(p_buf, ref p_value, Endian.Little, (int)p_numPos);
            p_numPos += sizeof(Int32);
        }

        /// <summary>
        /// バイト配列から値を読み込み、位置を進める（リトルエンディアン）
        /// </summary>
        private static void readValue(byte[] p_buf, ref ulong p_numPos, ref UInt32 p_value)
        {
            EndianConvToNum(p_buf, ref p_value, Endian.Little, (int)p_numPos);
            p_numPos += sizeof(UInt32);
        }

        /// <summary>
        /// バイト配列から値を読み込み、位置を進める（リトルエンディアン）
        /// </summary>
        private static void readValue(byte[] p_buf, ref ulong p_numPos, ref UInt64 p_value)
        {
            EndianConvToNum(p_buf, ref p_value, Endian.Little, (int)p_numPos);
            p_numPos += sizeof(UInt64);
        }

        /// <summary>
        /// バイト配列から配列の長さ分の値を順に読み込み、位置を進める（リトルエンディアン）
        /// </summary>
        private static void readValues(byte[] p_buf, ref ulong p_numPos, UInt16[] p_values)
        {
            for (int i = 0; i < p_values.Length; i++)
            {
                readValue(p_buf, ref p_numPos, ref p_values[i]);
            }
        }

        /// <summary>
        /// バイト配列から配列の長さ分の値を順に読み込み、位置を進める（リトルエンディアン）
        /// </summary>
        private static void readValues(byte[] p_buf, ref ulong p_numPos, UInt32[] p_values)
        {
            for (int i = 0; i < p_values.Length; i++)
            {
                readValue(p_buf, ref p_numPos, ref p_values[i]);
            }
        }

        /// <summary>
        /// バイト配列から指定バイト数の文字列（Unicode）を読み込み、位置を進める
        /// </summary>
        private static string readString(byte[] p_buf, ref ulong p_numPos, int p_numByteCnt)
        {
            if (p_numByteCnt < 0 || p_buf.Length < (long)p_numPos + p_numByteCnt)
            {
                throw new ArgumentOutOfRangeException("p_numByteCnt");
            }
            string ret = System.Text.Encoding.Unicode.GetString(p_buf, (int)p_numPos, p_numByteCnt);
            p_numPos += (ulong)p_numByteCnt;
            return ret;
        }

        /// <summary>
        /// バイト配列から指定バイト数を取り出し、位置を進める
        /// </summary>
        private static byte[] readBytes(byte[] p_buf, ref ulong p_numPos, int p_numByteCnt)
        {
            if (p_numByteCnt < 0 || p_buf.Length < (long)p_numPos + p_numByteCnt)
            {
                throw new ArgumentOutOfRangeException("p_numByteCnt");
            }
            byte[] ret = new byte[p_numByteCnt];
            Array.Copy(p_buf, (int)p_numPos, ret, 0, p_numByteCnt);
            p_numPos += (ulong)p_numByteCnt;
            return ret;
        }

        #endregion

        #endregion

        #region 暗号化

        /// <summary>
        /// 区画を暗号化する（AES-256-CBC、PKCS7。先頭16バイトに乱数のIVを置く）
        /// </summary>
        /// <param name="p_plainData">平文</param>
        /// <param name="p_key">鍵（32バイト）</param>
        /// <returns>IV + 暗号文</returns>
        private static byte[] Encrypt(byte[] p_plainData, byte[] p_key)
        {
            if (p_plainData == null)
            {
                return null;
            }

            using (Aes aes = Aes.Create())
            {
                aes.KeySize = p_key.Length * 8;
                aes.BlockSize = AES_BLOCK_SIZE * 8;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = p_key;
                aes.GenerateIV();

                using (MemoryStream memStream = new MemoryStream())
                {
                    memStream.Write(aes.IV, 0, aes.IV.Length);
                    using (ICryptoTransform encryptor = aes.CreateEncryptor())
                    using (CryptoStream cryptStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptStream.Write(p_plainData, 0, p_plainData.Length);
                        cryptStream.FlushFinalBlock();
                        return memStream.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// 区画を復号する
        /// </summary>
        /// <param name="p_buf">ファイル全体</param>
        /// <param name="p_numOffset">区画の先頭位置</param>
        /// <param name="p_numLength">区画のバイト数（IV + 暗号文）</param>
        /// <param name="p_numPlainSize">MCヘッダに記録された平文サイズ</param>
        /// <param name="p_key">鍵（32バイト）</param>
        /// <param name="p_result">結果 0:正常 -1:区画がファイルの範囲外 -2:復号できない -3:平文サイズの不一致</param>
        /// <returns>平文（失敗時はnull）</returns>
        private static byte[] Decrypt(byte[] p_buf, Int32 p_numOffset, Int32 p_numLength, ulong p_numPlainSize, byte[] p_key, ref int p_result)
        {
            p_result = -1;

            if (p_buf == null || p_numOffset < 0 || p_numLength < AES_BLOCK_SIZE * 2
             || (p_numLength % AES_BLOCK_SIZE) != 0 || p_buf.Length < (long)p_numOffset + p_numLength)
            {
                return null;
            }

            byte[] plain = null;
            try
            {
                using (Aes aes = Aes.Create())
                {
                    byte[] iv = new byte[AES_BLOCK_SIZE];
                    Array.Copy(p_buf, p_numOffset, iv, 0, AES_BLOCK_SIZE);

                    aes.KeySize = p_key.Length * 8;
                    aes.BlockSize = AES_BLOCK_SIZE * 8;
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;
                    aes.Key = p_key;
                    aes.IV = iv;

                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        plain = decryptor.TransformFinalBlock(p_buf, p_numOffset + AES_BLOCK_SIZE, p_numLength - AES_BLOCK_SIZE);
                    }
                }
            }
            catch (CryptographicException)
            {
                p_result = -2;
                return null;
            }

            if ((ulong)plain.LongLength != p_numPlainSize)
            {
                p_result = -3;
                return null;
            }

            p_result = (int)EcCore.EErrorCode.EC_OK;
            return plain;
        }

        /// <summary>
        /// 区画を復号し、読み出し位置を区画の次へ進める
        /// </summary>
        /// <param name="p_buf">ファイル全体</param>
        /// <param name="p_numNowPos">現在の読み出し位置</param>
        /// <param name="p_section">区画</param>
        /// <param name="p_plain">平文（区画が空ならnull）</param>
        /// <returns>0:正常 -1～-3:Decryptの結果</returns>
        private int decryptSection(byte[] p_buf, ref ulong p_numNowPos, TFLConstants.en_DATA_DEFINE p_section, out byte[] p_plain)
        {
            p_plain = null;
            int index = (int)p_section;

            ulong numStart = m_structMCHeader.structDataInfoArray[index].numDataSeekpoint;
            ulong numEnd = (index + 1 < DATA_SECTION_COUNT)
                ? m_structMCHeader.structDataInfoArray[index + 1].numDataSeekpoint
                : m_structMCHeader.numDataSize;

            if (numEnd < numStart || (ulong)p_buf.LongLength < numEnd)
            {
                return -1;
            }

            ulong numBlockSize = numEnd - numStart;
            if (numBlockSize == 0)
            {
                // 区画なし（EtherCAT接続機器関連情報が無い場合など）
                p_numNowPos = numEnd;
                return (m_structMCHeader.structDataInfoArray[index].numDataSize == 0) ? 0 : -3;
            }

            int res = 0;
            p_plain = Decrypt(p_buf, (Int32)numStart, (Int32)numBlockSize, m_structMCHeader.structDataInfoArray[index].numDataSize, AES_KEY, ref res);
            if (res != (int)EcCore.EErrorCode.EC_OK)
            {
                return res;
            }

            p_numNowPos = numEnd;
            return 0;
        }

        #endregion

        #region 保存ファイルの排他

        /// <summary>
        /// 保存ファイルを開き、編集中は開いたままにする（他のプログラムの書込みを禁止する）。
        /// 他のプログラムが書込みのために開いている場合は読取専用で開く。
        /// </summary>
        /// <remarks>
        /// 開いたストリームは App.Doc.FsProject に置く。
        /// 別のファイルを開いたままの場合（名前を付けて保存）、新しいファイルが書込みできないときは
        /// 元のファイルを開いたままにし、読取専用の結果だけを返す。
        /// </remarks>
        /// <param name="p_strFilePath">保存ファイルのパス</param>
        /// <param name="p_isReadOnlyMode">読取専用で開いたらtrue</param>
        /// <returns>開けたらtrue</returns>
        public bool ProjectFileOpen(string p_strFilePath, ref bool p_isReadOnlyMode)
        {
            p_isReadOnlyMode = false;

            try
            {
                string fullPath = Path.GetFullPath(p_strFilePath);
                FileStream current = App.Doc.FsProject;

                // 同じファイルを開いたままなら、それを使う
                if (current != null && string.Equals(current.Name, fullPath, StringComparison.OrdinalIgnoreCase))
                {
                    p_isReadOnlyMode = !current.CanWrite;
                    App.Doc.IsReadOnly = p_isReadOnlyMode;
                    return true;
                }

                FileStream fs = null;
                bool isReadOnly = false;
                try
                {
                    fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
                }
                catch (IOException)
                {
                    // 他のプログラムが書込みのために開いている
                    if (!File.Exists(fullPath))
                    {
                        throw;
                    }
                    fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    isReadOnly = true;
                }
                catch (UnauthorizedAccessException)
                {
                    // 書込み権限がない
                    if (!File.Exists(fullPath))
                    {
                        throw;
                    }
                    fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    isReadOnly = true;
                }

                if (current != null)
                {
                    if (isReadOnly)
                    {
                        // 名前を付けて保存の先が書込みできない：元のファイルを開いたままにする
                        fs.Dispose();
                        p_isReadOnlyMode = true;
                        return true;
                    }
                    current.Dispose();
                }

                App.Doc.FsProject = fs;
                App.Doc.IsReadOnly = isReadOnly;
                p_isReadOnlyMode = isReadOnly;
                return true;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return false;
            }
        }

        /// <summary>
        /// 開いたままの保存ファイルを閉じる（排他を解く）
        /// </summary>
        /// <returns>閉じたら（開いていなければ）true</returns>
        public static bool ProjectFileClose()
        {
            try
            {
                if (App.Doc != null && App.Doc.FsProject != null)
                {
                    App.Doc.FsProject.Dispose();
                    App.Doc.FsProject = null;
                }
                return true;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return false;
            }
        }

        /// <summary>
        /// 指定のストリームを閉じる
        /// </summary>
        /// <param name="p_fs">ストリーム（閉じた後はnull）</param>
        /// <returns>閉じたらtrue</returns>
        public bool ProjectFileClose(ref FileStream p_fs)
        {
            try
            {
                if (p_fs != null)
                {
                    p_fs.Dispose();
                    p_fs = null;
                }
                return true;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return false;
            }
        }

        /// <summary>
        /// 開いたままの保存ファイルの内容をすべて読み込む
        /// </summary>
        /// <param name="p_rawData">ファイルの内容</param>
        /// <returns>読めたらtrue</returns>
        public bool ProjectFileReadBytes(out byte[] p_rawData)
        {
            p_rawData = null;
            if (App.Doc == null || App.Doc.FsProject == null)
            {
                return false;
            }
            FileStream fs = App.Doc.FsProject;
            return this.ProjectFileReadBytes(ref fs, out p_rawData);
        }

        /// <summary>
        /// 指定のストリームの内容をすべて読み込む
        /// </summary>
        /// <param name="p_fs">ストリーム</param>
        /// <param name="p_rawData">ファイルの内容</param>
        /// <returns>読めたらtrue</returns>
        public bool ProjectFileReadBytes(ref FileStream p_fs, out byte[] p_rawData)
        {
            p_rawData = null;
            try
            {
                if (p_fs == null || !p_fs.CanRead)
                {
                    return false;
                }

                long length = p_fs.Length;
                byte[] data = new byte[length];
                p_fs.Seek(0, SeekOrigin.Begin);
                int total = 0;
                while (total < length)
                {
                    int read = p_fs.Read(data, total, (int)(length - total));
                    if (read <= 0)
                    {
                        return false;
                    }
                    total += read;
                }
                p_rawData = data;
                return true;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return false;
            }
        }

        /// <summary>
        /// 開いたままの保存ファイルの内容を書き換える
        /// </summary>
        /// <param name="p_data">書き込む内容</param>
        /// <param name="p_isReadOnlyMode">読取専用で開いているためにできなければtrue</param>
        /// <returns>書けたらtrue</returns>
        public bool ProjectFileWriteBytes(byte[] p_data, ref bool p_isReadOnlyMode)
        {
            try
            {
                if (App.Doc == null || App.Doc.FsProject == null)
                {
                    return false;
                }
                FileStream fs = App.Doc.FsProject;
                if (!fs.CanWrite)
                {
                    p_isReadOnlyMode = true;
                    return false;
                }

                fs.Seek(0, SeekOrigin.Begin);
                fs.SetLength(0);
                fs.Write(p_data, 0, p_data.Length);
                fs.Flush(true);
                return true;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return false;
            }
        }

        #endregion
    }
}

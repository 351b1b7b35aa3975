using System;
using System.Collections.Generic;
using System.Linq;
using CMTimeChart.Models;

namespace CMTimeChart.Common
{
    /// <summary>
    /// ユニットとの送受信データ(ワード配列、RS-TOOL形式のファイルはビッグエンディアンのワード列)
    /// </summary>
    /// <remarks>
    /// トリガ条件(データID 28、ダウンロード)：[版数][トリガ数=16] の後にトリガ条件ブロック×16
    /// ロギングデータ(データID 29、アップロード、SDメモリーカードの *.log)：
    ///   [版数][トリガ内部番号][サンプリング数][年][月][日][時][分][秒][ミリ秒] の後にトリガ条件ブロック1つ、
    ///   続いてワードデバイスごとにサンプリング数分の値(16bitは1ワード、32bitは2ワード 下位が先)、
    ///   ビットデバイスごとにサンプリング数分の値(1ワード、0/1)
    /// トリガ条件ブロック：[トリガ内部番号][通信周期コード][標本化周期][サンプリング点数][SD書込み][トリガモード][トリガ位置][トリガ条件]
    ///   [トリガA][トリガB][ワードデバイス数][デバイス…][ビットデバイス数][デバイス…]
    /// トリガ：[比較方法][比較元デバイス][比較先デバイス][比較値(2ワード)]
    /// デバイス：[デバイスNo][ロギング対象機器][デバイス種別][ノードアドレス][アドレス上位(2ワード)][アドレス下位(2ワード)]
    /// </remarks>
    public partial class ProjectFileDataClass
    {
        #region 定数
        /// <summary>
        /// 送受信データの版数
        /// </summary>
        public const ushort UNIT_DATA_VERSION = 1;

        /// <summary>
        /// ロギングデータのヘッダのワード数(版数、トリガ内部番号、サンプリング数、実行日時7ワード)
        /// </summary>
        private const int LOGGING_DATA_HEADER_WORDS = 10;
        #endregion

        #region ダウンロード：トリガ条件
        /// <summary>
        /// ドキュメントのトリガ条件からダウンロードデータ(データID 28)を作る
        /// </summary>
        /// <param name="p_Data">ダウンロードデータ</param>
        /// <param name="p_triggerUseFlag">起動フラグ(デバイスが登録されたトリガのビットがON)</param>
        /// <returns>0:正常終了、-1:エラー</returns>
        public static int makeUnitDownloadData_TriggerConditionsData(out ushort[] p_Data, out ushort p_triggerUseFlag)
        {
            p_Data = null;
            p_triggerUseFlag = 0;
            try
            {
                List<ushort> data = new List<ushort>();
                data.Add(UNIT_DATA_VERSION);
                data.Add((ushort)App.Doc.TriggerConditionDataList.Count);
                foreach (TriggerConditionsData triggerCondition in App.Doc.TriggerConditionDataList)
                {
                    addTriggerConditionsBlock(data, triggerCondition);
                    if (triggerCondition.DeviceListForWordAndDword.Count > 0 || triggerCondition.DeviceListForBit.Count > 0)
                    {
                        p_triggerUseFlag |= (ushort)(1 << triggerCondition.TriggerInnerNo);
                    }
                }
                p_Data = data.ToArray();
            }
            catch (Exception ex)
            {
                CMIntegrator.Common.CommonFunc.ProcException(ex, false);
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// トリガ条件ブロックを加える
        /// </summary>
        private static void addTriggerConditionsBlock(List<ushort> p_Data, TriggerConditionsData p_TriggerCondition)
        {
            p_Data.Add(p_TriggerCondition.TriggerInnerNo);
            p_Data.Add((ushort)p_TriggerCondition.CommunicationCycle);
            p_Data.Add(p_TriggerCondition.SamplingCycleMultiple);
            p_Data.Add(p_TriggerCondition.SamplingDataCount);
            p_Data.Add((ushort)p_TriggerCondition.DoWriteSdMemoryCard);
            p_Data.Add((ushort)p_TriggerCondition.TriggerMode);
            p_Data.Add((ushort)p_TriggerCondition.TriggerPosition);
            p_Data.Add((ushort)p_TriggerCondition.TriggerConditions);
            addTrigger(p_Data, p_TriggerCondition.TriggerA);
            addTrigger(p_Data, p_TriggerCondition.TriggerB);

            List<LoggingDevice> words = p_TriggerCondition.DeviceListForWordAndDword.OrderBy(x => x.DeviceIndexNo).ToList();
            p_Data.Add((ushort)words.Count);
            foreach (LoggingDevice device in words)
            {
                addDevice(p_Data, device);
            }
            List<LoggingDevice> bits = p_TriggerCondition.DeviceListForBit.OrderBy(x => x.DeviceIndexNo).ToList();
            p_Data.Add((ushort)bits.Count);
            foreach (LoggingDevice device in bits)
            {
                addDevice(p_Data, device);
            }
        }

        /// <summary>
        /// トリガ(比較方法、比較元、比較先、比較値)を加える
        /// </summary>
        private static void addTrigger(List<ushort> p_Data, Trigger p_Trigger)
        {
            p_Data.Add((ushort)p_Trigger.CompareMethod);
            addDevice(p_Data, p_Trigger.CompareSource);
            addDevice(p_Data, p_Trigger.CompareTarget);
            addDWord(p_Data, p_Trigger.CompareTarget.CompValue);
        }

        /// <summary>
        /// デバイスを加える
        /// </summary>
        private static void addDevice(List<ushort> p_Data, LoggingDevice p_Device)
        {
            p_Data.Add(p_Device.DeviceIndexNo);
            p_Data.Add((ushort)p_Device.LoggingTarget);
            p_Data.Add((ushort)p_Device.DeviceType);
            p_Data.Add(p_Device.NodeAddress);
            addDWord(p_Data, p_Device.DeviceAddressUpper);
            addDWord(p_Data, p_Device.DeviceAddressLower);
        }

        /// <summary>
        /// 32bit値を2ワード(下位が先)で加える
        /// </summary>
        private static void addDWord(List<ushort> p_Data, uint p_Value)
        {
            p_Data.Add((ushort)(p_Value & 0xFFFF));
            p_Data.Add((ushort)(p_Value >> 16));
        }
        #endregion

        #region アップロード：ロギングデータ
        /// <summary>
        /// アップロードデータ(データID 29)またはロギングデータファイル(*.log)を解析してロギングデータを作る
        /// </summary>
        /// <param name="p_TriggerNo">アップロードしたトリガの内部番号(ロギングデータファイルではデータ内の番号を使う)</param>
        /// <param name="p_Data">ワード配列</param>
        /// <param name="p_LoggingData">ロギングデータ(デバイスを含むトリガ条件付き)</param>
        /// <param name="p_lastUseDevicePrimaryKey">最後に使用したデバイス固有キー(デバイスごとに採番して進める)</param>
        /// <param name="p_isLogFile">ロギングデータファイルか</param>
        /// <returns>0:正常終了、-1:データ不正</returns>
        public static int applyUnitUploadData_LoggingData(
            ushort p_TriggerNo,
            ushort[] p_Data,
            out LoggingData p_LoggingData,
            ref ushort p_lastUseDevicePrimaryKey,
            bool p_isLogFile)
        {
            p_LoggingData = new LoggingData();
            try
            {
                if (p_Data == null || p_Data.Length < LOGGING_DATA_HEADER_WORDS || p_Data[0] != UNIT_DATA_VERSION)
                {
                    return -1;
                }

                int pos = 1;
                ushort triggerNo = p_Data[pos++];
                if (!p_isLogFile)
                {
                    triggerNo = p_TriggerNo;
                }
                ushort samplingDataCount = p_Data[pos++];
                DateTime executeDateTime = readDateTime(p_Data, ref pos);

                // トリガ条件(デバイスには固有キーを採番する)
                ushort lastUseDevicePrimaryKey = p_lastUseDevicePrimaryKey;
                TriggerConditionsData triggerCondition = readTriggerConditionsBlock(p_Data, ref pos, triggerNo, ref lastUseDevicePrimaryKey);

                LoggingData loggingData = new LoggingData();
                loggingData.TriggerInnerNo = triggerNo;
                loggingData.SamplingDataCount = samplingDataCount;
                loggingData.LoggingExecuteDateTime = executeDateTime;
                loggingData.TriggerConditions_IncludedInUploadData = triggerCondition;

                // サンプリングデータ：リストのインデックスはデバイスNo
                List<LoggingDevice> words = triggerCondition.DeviceListForWordAndDword.ToList();
                int wordCount = words.Count == 0 ? 0 : words.Max(x => x.DeviceIndexNo) + 1;
                for (ushort index = 0; index < wordCount; index++)
                {
                    loggingData.LoggingDataListForWordOrDwordList.Add(new LoggingData.TLoggingDataListForDWord
                    {
                        deviceIndexNo = index,
                        devicePrimaryKey = 0,
                        loggingDataList = new List<uint>(),
                    });
                }
                foreach (LoggingDevice device in words)
                {
                    bool isDWord = (device.DeviceType == LoggingDevice.EnumDeviceType.U32 || device.DeviceType == LoggingDevice.EnumDeviceType.I32);
                    LoggingData.TLoggingDataListForDWord wordData = loggingData.LoggingDataListForWordOrDwordList[device.DeviceIndexNo];
                    wordData.devicePrimaryKey = device.DevicePrimaryKey;
                    for (int i = 0; i < samplingDataCount; i++)
                    {
                        wordData.loggingDataList.Add(isDWord ? readDWord(p_Data, ref pos) : readWord(p_Data, ref pos));
                    }
                    loggingData.LoggingDataListForWordOrDwordList[device.DeviceIndexNo] = wordData;
                }

                List<LoggingDevice> bits = triggerCondition.DeviceListForBit.ToList();
                int bitCount = bits.Count == 0 ? 0 : bits.Max(x => x.DeviceIndexNo) + 1;
                for (ushort index = 0; index < bitCount; index++)
                {
                    loggingData.LoggingDataListForBitList.Add(new LoggingData.TLoggingDataListForBit
                    {
                        deviceIndexNo = index,
                        devicePrimaryKey = 0,
                        loggingDataList = new List<ushort>(),
                    });
                }
                foreach (LoggingDevice device in bits)
                {
                    LoggingData.TLoggingDataListForBit bitData = loggingData.LoggingDataListForBitList[device.DeviceIndexNo];
                    bitData.devicePrimaryKey = device.DevicePrimaryKey;
                    for (int i = 0; i < samplingDataCount; i++)
                    {
                        bitData.loggingDataList.Add((ushort)(readWord(p_Data, ref pos) != 0 ? 1 : 0));
                    }
                    loggingData.LoggingDataListForBitList[device.DeviceIndexNo] = bitData;
                }

                p_LoggingData = loggingData;
                p_lastUseDevicePrimaryKey = lastUseDevicePrimaryKey;
            }
            catch (Exception)
            {
                // データが短い、値が範囲外
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// トリガ条件ブロックを読む
        /// </summary>
        private static TriggerConditionsData readTriggerConditionsBlock(ushort[] p_Data, ref int p_Pos, ushort p_TriggerNo, ref ushort p_lastUseDevicePrimaryKey)
        {
            TriggerConditionsData triggerCondition = new TriggerConditionsData(p_TriggerNo);
            readWord(p_Data, ref p_Pos);    // 送信時のトリガ内部番号(アップロードでは指定した番号を使う)
            triggerCondition.CommunicationCycle = toEnum<CommonConst.CommcycleForTriggerConditionData>(readWord(p_Data, ref p_Pos));
            triggerCondition.SamplingCycleMultiple = (ushort)readWord(p_Data, ref p_Pos);
            triggerCondition.SamplingDataCount = (ushort)readWord(p_Data, ref p_Pos);
            triggerCondition.DoWriteSdMemoryCard = toEnum<TriggerConditionsData.EnumDoWrite>(readWord(p_Data, ref p_Pos));
            triggerCondition.TriggerMode = toEnum<TriggerConditionsData.EnumTriggerMode>(readWord(p_Data, ref p_Pos));
            triggerCondition.TriggerPosition = toEnum<TriggerConditionsData.EnumTriggerPosition>(readWord(p_Data, ref p_Pos));
            triggerCondition.TriggerConditions = toEnum<TriggerConditionsData.EnumTriggerConditions>(readWord(p_Data, ref p_Pos));

            // サンプリング期間(ms)＝通信周期×標本化周期×サンプリング点数
            decimal cycle = (decimal)(int)CommonConst.TRIGGERCONDITIONCOMMCYCLE_TO_COMMCYCLE[triggerCondition.CommunicationCycle] / 1000;
            triggerCondition.SamplingPeriod = cycle * triggerCondition.SamplingCycleMultiple * triggerCondition.SamplingDataCount;

            triggerCondition.TriggerA = readTrigger(p_Data, ref p_Pos, p_TriggerNo);
            triggerCondition.TriggerB = readTrigger(p_Data, ref p_Pos, p_TriggerNo);

            int wordCount = (int)readWord(p_Data, ref p_Pos);
            for (int i = 0; i < wordCount; i++)
            {
                LoggingDevice device = readDevice(p_Data, ref p_Pos, p_TriggerNo);
                device.DevicePrimaryKey = ++p_lastUseDevicePrimaryKey;
                triggerCondition.DeviceListForWordAndDword.Add(device);
            }
            int bitCount = (int)readWord(p_Data, ref p_Pos);
            for (int i = 0; i < bitCount; i++)
            {
                LoggingDevice device = readDevice(p_Data, ref p_Pos, p_TriggerNo);
                device.DevicePrimaryKey = ++p_lastUseDevicePrimaryKey;
                triggerCondition.DeviceListForBit.Add(device);
            }
            return triggerCondition;
        }

        /// <summary>
        /// トリガを読む
        /// </summary>
        private static Trigger readTrigger(ushort[] p_Data, ref int p_Pos, ushort p_TriggerNo)
        {
            Trigger trigger = new Trigger();
            trigger.CompareMethod = toEnum<Trigger.EnumCompareMethod>(readWord(p_Data, ref p_Pos));
            trigger.CompareSource = readDevice(p_Data, ref p_Pos, p_TriggerNo);
            trigger.CompareTarget = readDevice(p_Data, ref p_Pos, p_TriggerNo);
            trigger.CompareTarget.CompValue = readDWord(p_Data, ref p_Pos);
            return trigger;
        }

        /// <summary>
        /// デバイスを読む(MCユニットのデバイスはデバイスリファレンスの項目と軸番号を、スレーブのデバイスはインデックスを解決する)
        /// </summary>
        private static LoggingDevice readDevice(ushort[] p_Data, ref int p_Pos, ushort p_TriggerNo)
        {
            LoggingDevice device = new LoggingDevice();
            ushort deviceIndexNo = (ushort)readWord(p_Data, ref p_Pos);
            LoggingDevice.EnumLoggingTarget loggingTarget = toEnum<LoggingDevice.EnumLoggingTarget>(readWord(p_Data, ref p_Pos));
            LoggingDevice.EnumDeviceType deviceType = toEnum<LoggingDevice.EnumDeviceType>(readWord(p_Data, ref p_Pos));
            ushort nodeAddress = (ushort)readWord(p_Data, ref p_Pos);
            uint upperAddress = readDWord(p_Data, ref p_Pos);
            uint lowerAddress = readDWord(p_Data, ref p_Pos);

            // ロギング対象機器を先に設定する(McUnit を設定するとデバイス種別がデバイスリファレンスの選択に替わるため)
            device.LoggingTarget = loggingTarget;
            device.DeviceIndexNo = deviceIndexNo;
            device.TriggerNo = p_TriggerNo;
            device.NodeAddress = nodeAddress;
            device.DeviceAddressUpper = upperAddress;
            device.DeviceAddressLower = lowerAddress;

            switch (loggingTarget)
            {
                case LoggingDevice.EnumLoggingTarget.McUnit:
                    DevicesReference.TDEVICE_REFERENCE devInfo;
                    ushort axisNo;
                    if (device.DevicesReference.resolveDeviceInfo(0, deviceType, upperAddress, lowerAddress, out devInfo, out axisNo) == 0 &&
                        devInfo.itemNo != 0)
                    {
                        device.DevicesReference.SelectedDeviceClassification = devInfo.classification;
                        device.DevicesReference.SelectedDeviceItemNo = devInfo.itemNo;
                        if (axisNo != 0)
                        {
                            device.AxisNo = axisNo;
                        }
                    }
                    device.DeviceType = deviceType;
                    device.UseBitPosition = (deviceType == LoggingDevice.EnumDeviceType.BIT) ? (ushort)lowerAddress : (ushort)0;
                    break;
                case LoggingDevice.EnumLoggingTarget.Slave:
                    uint mainIndex;
                    ushort subIndex;
                    ushort useBitPosition;
                    LoggingDevice.GetSlaveIndexFromDeviceAddress(deviceType, upperAddress, lowerAddress, out mainIndex, out subIndex, out useBitPosition);
                    device.DeviceType = deviceType;
                    device.MainIndex = mainIndex;
                    device.SubIndex = subIndex;
                    device.UseBitPosition = useBitPosition;
                    break;
                default:
                    device.DeviceType = deviceType;
                    break;
            }
            return device;
        }

        /// <summary>
        /// 実行日時(年、月、日、時、分、秒、ミリ秒の7ワード)を読む(日時でない値は DateTime.MinValue)
        /// </summary>
        private static DateTime readDateTime(ushort[] p_Data, ref int p_Pos)
        {
            ushort[] words = new ushort[7];
            Array.Copy(p_Data, p_Pos, words, 0, words.Length);
            p_Pos += words.Length;
            try
            {
                return new DateTime(words[0], words[1], words[2], words[3], words[4], words[5], words[6]);
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// 1ワード読む
        /// </summary>
        private static uint readWord(ushort[] p_Data, ref int p_Pos)
        {
            return p_Data[p_Pos++];
        }

        /// <summary>
        /// 2ワード(下位が先)を32bit値として読む
        /// </summary>
        private static uint readDWord(ushort[] p_Data, ref int p_Pos)
        {
            uint low = p_Data[p_Pos++];
            uint high = p_Data[p_Pos++];
            return (high << 16) | low;
        }

        /// <summary>
        /// ワードの値を列挙型にする(定義にない値はデータ不正)
        /// </summary>
        private static T toEnum<T>(uint p_Value)
        {
            object value = Enum.ToObject(typeof(T), (int)p_Value);
            if (!Enum.IsDefined(typeof(T), value))
            {
                throw new ArgumentOutOfRangeException("p_Value", p_Value, typeof(T).Name);
            }
            return (T)value;
        }
        #endregion
    }
}

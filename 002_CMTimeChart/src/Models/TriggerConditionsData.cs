/*
 * Holds one trigger capture condition: its sampling settings, trigger mode, position and A/B
 * combination, two Trigger objects, devices split into a word/dword list and a bit list, and the
 * captured LoggingData. Each property raises a Livet change notification only when its value
 * actually changes. The first constructor builds a blank condition from the global
 * App.CommunicationCycle, and the second duplicates another condition's settings, triggers and
 * devices but leaves LoggingData null. CheckTriggerSetting checks only the triggers that the mode
 * and condition require, and GetSamplingInterval converts the scaled cycle into a display unit.
 * The static ConvFixedCompValueFromUint reinterprets a raw compare value according to a device
 * type.
 */
using CMTimeChart.Common;
using CMTimeChart.Models;
using Livet;
using System;
using System.Windows;
using System.Collections.Concurrent;

namespace CMTimeChart.Models
{
    /// <summary>
    /// トリガ取り込み条件を格納する情報を提供します。
    /// </summary>
    public class TriggerConditionsData : NotificationObject
    {
        #region 定数
        /// <summary>
        /// 書込み指定
        /// </summary>
        public enum EnumDoWrite
        {
            /// <summary>
            /// 書込み無し
            /// </summary>
            NotWrite,
            /// <summary>
            /// 書込み有り
            /// </summary>
            Write,
        }

        /// <summary>
        /// サンプリング条件
        /// </summary>
        public enum EnumTriggerConditions
        {
            /// <summary>
            /// ＡでON
            /// </summary>
            A,
            /// <summary>
            /// ＢでON
            /// </summary>
            B,
            /// <summary>
            /// ＡかつＢでON
            /// </summary>
            AandB,
            /// <summary>
            /// ＡまたはＢでON
            /// </summary>
            AorB,
        }

        /// <summary>
        /// サンプリング方法
        /// </summary>
        public enum EnumTriggerMode
        {
            /// <summary>
            /// 単発
            /// </summary>
            Single,
            /// <summary>
            /// 通常
            /// </summary>
            Normal,
            /// <summary>
            /// 自動
            /// </summary>
            Auto,
        }

        /// <summary>
        /// トリガー位置
        /// </summary>
        public enum EnumTriggerPosition
        {
            /// <summary>
            /// 0%
            /// </summary>
            Zero,
            /// <summary>
            /// 1/8（12.5%）
            /// </summary>
            One_eighth,
            /// <summary>
            /// 2/8（25%）
            /// </summary>
            Two_eighth,
            /// <summary>
            /// 3/8（37.5%）
            /// </summary>
            Three_eighth,
            /// <summary>
            /// 4/8（50%）
            /// </summary>
            Four_eighth,
            /// <summary>
            /// 5/8（62.5%）
            /// </summary>
            Five_eighth,
            /// <summary>
            /// 6/8（75%）
            /// </summary>
            Six_eighth,
            /// <summary>
            /// 7/8（87.5%）
            /// </summary>
            Seven_eighth,
        }
        #endregion

        #region member
        // 保存対象
        /// <summary>
        /// 本インスタンスが管理する(トリガ条件ウインドウの)内部番号
        /// </summary>
        ushort m_TriggerInnerNo;
        /// <summary>
        /// 通信周期
        /// </summary>
        CommonConst.CommcycleForTriggerConditionData m_CommunicationCycle;
        /// <summary>
        /// サンプリング周期 ※設定は無いが、１サンプリングの時間を示すので必要
        /// </summary>
        /// <remarks>ExST.dllの標本化周期（10の倍数、ms単位）</remarks>
        ushort m_SamplingCycleMultiple = 1;
        /// <summary>
        /// １サンプリングの長さ(time)
        /// </summary>
        /// <remarks>
        /// AC/AT通信周期(us単位)×サンプリング点数×  (SamplingCycleMultiple)
        /// </remarks>
        decimal m_SamplingPeriod = 4;
        /// <summary>
        /// サンプリング点数
        /// </summary>
        /// <remarks>サンプリング時間をAC/AT通信周期で割った値、8〜8192 </remarks>        
        ushort m_SamplingDataCount = 8;
        /// <summary>
        /// SDメモリーカード書き込み指定
        /// </summary>
        EnumDoWrite m_DoWriteSdMemoryCard;
        /// <summary>
        /// トリガーモード
        /// </summary>
        EnumTriggerMode m_TriggerMode;
        /// <summary>
        /// トリガー位置
        /// </summary>
        EnumTriggerPosition m_TriggerPosition;
        /// <summary>
        /// サンプリング条件
        /// </summary>
        EnumTriggerConditions m_TriggerConditions;
        /// <summary>
        /// トリガーAのデータを格納する
        /// </summary>
        Trigger m_TriggerA;
        /// <summary>
        /// トリガーBのデータを格納する
        /// </summary>
        Trigger m_TriggerB;
        /// <summary>
        /// 16bit,32bit,32bit小数のデータを格納する
        /// </summary>
        LoggingDevicesList m_DeviceListForWordAndDword;
        /// <summary>
        /// ビットデータを格納する
        /// </summary>
        LoggingDevicesList m_DeviceListForBit;
        /// <summary>
        /// ロギングデータ
        /// </summary>
        LoggingData m_LoggingData;
        #endregion

        /// <summary>
        /// ロギングデータを使用しないインスタンスを生成
        /// </summary>
        public TriggerConditionsData(ushort p_TriggerInnerNo)
        {
            // The inner number identifies this condition; TriggerConditionsDataList creates
            // numbers 0 to 15 and uses them as list positions.
            m_TriggerInnerNo = p_TriggerInnerNo;
            // Reads the global cycle only once, so a later change to App.CommunicationCycle does
            // not update this instance; the copy constructor takes the cycle from its source
            // instead.
            m_CommunicationCycle = CommonConst.COMMCYCLE_TO_TRIGGERCONDITIONCOMMCYCLE[App.CommunicationCycle];
            m_DeviceListForWordAndDword = new LoggingDevicesList();
            m_DeviceListForBit = new LoggingDevicesList();
            // Both triggers get non-null blank devices here because isNotSetTrigger reads
            // CompareSource and CompareTarget fields without null checks.
            m_TriggerA = new Trigger();
            m_TriggerA.CompareSource = new LoggingDevice();
            m_TriggerA.CompareTarget = new LoggingDevice();
            m_TriggerB = new Trigger();
            m_TriggerB.CompareSource = new LoggingDevice();
            m_TriggerB.CompareTarget = new LoggingDevice();
            // Maps the stored cycle back to its communication-cycle value, takes its integer value
            // and divides it by 1000 as a decimal so the fraction is kept: a value of 500 gives
            // 0.5.
            decimal tmpCalc = (decimal)(int)CommonConst.TRIGGERCONDITIONCOMMCYCLE_TO_COMMCYCLE[m_CommunicationCycle] / 1000;
            // Multiplies by the cycle multiple and by 8, the default point count: 500 with
            // multiple 1 gives 0.5 × 1 × 8 = 4, the field's default. Only this constructor
            // computes the period; the setters below never recompute it.
            m_SamplingPeriod = tmpCalc * m_SamplingCycleMultiple * 8;
        }

        /// <summary>
        /// データを引数のインスタンスをコピーし生成
        /// </summary>
        public TriggerConditionsData(TriggerConditionsData p_srcData)
        {
            // 保存対象
            m_TriggerInnerNo = p_srcData.TriggerInnerNo;
            m_CommunicationCycle = p_srcData.CommunicationCycle;   // 通信周期
            m_SamplingCycleMultiple = p_srcData.SamplingCycleMultiple;   // 標本化周期(手動設定可能)
            m_SamplingPeriod = p_srcData.m_SamplingPeriod;   // サンプリング期間(単位は指定した単位)
            m_SamplingDataCount = p_srcData.SamplingDataCount; // サンプリング点数
            m_TriggerPosition = p_srcData.TriggerPosition; // トリガー位置
            m_TriggerMode = p_srcData.TriggerMode; // トリガーモード
            m_TriggerConditions = p_srcData.TriggerConditions; // トリガー条件
            // Triggers are rebuilt through Trigger's copy constructor, which needs the source
            // triggers and their devices to be non-null.
            m_TriggerA = new Trigger(p_srcData.TriggerA); // トリガーＡ 
            m_TriggerB = new Trigger(p_srcData.TriggerB); // トリガーＢ
            m_DoWriteSdMemoryCard = p_srcData.DoWriteSdMemoryCard;

            // Each device is re-created through LoggingDevice's copy constructor, so the copy's
            // lists keep the same order but hold their own instances; m_LoggingData is not
            // assigned here and stays null.
            m_DeviceListForWordAndDword = new LoggingDevicesList();
            foreach (LoggingDevice tmpDevice in p_srcData.m_DeviceListForWordAndDword)
            {
                m_DeviceListForWordAndDword.Add(new LoggingDevice(tmpDevice));
            }
            m_DeviceListForBit = new LoggingDevicesList();
            foreach (LoggingDevice tmpDevice in p_srcData.m_DeviceListForBit)
            {
                m_DeviceListForBit.Add(new LoggingDevice(tmpDevice));
            }
        }
        #region property
        public ushort TriggerInnerNo
        {
            get { return m_TriggerInnerNo; }
            set
            {
                // Assigning the same value returns early with no notification; every setter below
                // uses the same guard.
                if (m_TriggerInnerNo == value)
                    return;
                m_TriggerInnerNo = value;
                RaisePropertyChanged("TriggerInnerNo");
            }
        }

        /// <summary>
        /// 通信周期
        /// </summary>
        public CommonConst.CommcycleForTriggerConditionData CommunicationCycle
        {
            get { return m_CommunicationCycle; }
            set
            {
                // Changing the cycle does not recompute SamplingPeriod, and it does not affect
                // GetSamplingInterval, which reads App.CommunicationCycle instead.
                if (m_CommunicationCycle == value)
                    return;
                m_CommunicationCycle = value;
                RaisePropertyChanged("CommunicationCycle");
            }
        }

        /// <summary>
        /// サンプリング周期
        /// </summary>
        public ushort SamplingCycleMultiple
        {
            get { return m_SamplingCycleMultiple; }
            set
            {
                // The 1 to 255 range is enforced later by
                // TriggerConditionsDataList.CheckTriggerConditionsListSetting, not by this setter.
                if (m_SamplingCycleMultiple == value)
                    return;

                m_SamplingCycleMultiple = value;
                RaisePropertyChanged("SamplingCycleMultiple");
            }
        }
        /// <summary>
        /// 連続トリガ発行時に取り込む一回分のデータのレコード単位のグラフ表示長
        /// サンプリング時間をＡＣ／ＡＴ通信周期で割った値、8〜8192
        /// </summary>
        public decimal SamplingPeriod
        {
            get { return m_SamplingPeriod; }
            set { 
                // setDevicePrimaryKeyLoggingDataSub in TriggerConditionsDataList skips a condition
                // whose period is 0.
                if (m_SamplingPeriod==value)
                    return;
                m_SamplingPeriod = value;
                RaisePropertyChanged("SamplingPeriod");
            }
        }

        public ushort SamplingDataCount
        {
            get { return m_SamplingDataCount; }
            set
            {
                // The setter has no range check of its own; a count of 0 makes
                // setDevicePrimaryKeyLoggingDataSub skip this condition.
                if (m_SamplingDataCount == value)
                    return;

                m_SamplingDataCount = value;
                RaisePropertyChanged("SamplingDataCount");
            }
        }

        /// <summary>
        /// 書込み指定 SDメモリーカード
        /// </summary>
        public EnumDoWrite DoWriteSdMemoryCard
        {
            get { return m_DoWriteSdMemoryCard; }
            set
            {
                if (m_DoWriteSdMemoryCard == value)
                    return;
                m_DoWriteSdMemoryCard = value;
                RaisePropertyChanged("DoWriteSdMemoryCard");
            }
        }

        /// <summary>
        /// トリガーモード
        /// </summary>
        public EnumTriggerMode TriggerMode
        {
            get { return m_TriggerMode; }
            set
            {
                if (m_TriggerMode == value)
                    return;
                m_TriggerMode = value;
                RaisePropertyChanged("TriggerMode");
            }
        }

        /// <summary>
        /// トリガー位置
        /// </summary>
        public EnumTriggerPosition TriggerPosition
        {
            get { return m_TriggerPosition; }
            set
            {
                if (m_TriggerPosition == value)
                    return;
                m_TriggerPosition = value;
                RaisePropertyChanged("TriggerPosition");
            }
        }

        /// <summary>
        /// サンプリング条件
        /// </summary>
        public EnumTriggerConditions TriggerConditions
        {
            get { return m_TriggerConditions; }
            set
            {
                if (m_TriggerConditions == value)
                    return;
                m_TriggerConditions = value;
                RaisePropertyChanged("TriggerConditions");
            }
        }

        public Trigger TriggerA
        {
            get { return m_TriggerA; }
            set
            { 
                // Replacing the Trigger object notifies TriggerA, but edits made inside the
                // existing trigger notify only on that Trigger.
                if (m_TriggerA==value)
                    return;
                m_TriggerA = value;
                RaisePropertyChanged("TriggerA");
            }
        }

        public Trigger TriggerB
        {
            get { return m_TriggerB; }
            set
            { 
                if (m_TriggerB==value)
                    return;
                m_TriggerB = value;
                RaisePropertyChanged("TriggerB");
            }
        }

        public LoggingDevicesList DeviceListForWordAndDword
        {
            get { return m_DeviceListForWordAndDword; }
            set
            { 	
                // TriggerConditionsDataList matches these devices to entries in LoggingData's
                // word/dword list by each device's DeviceIndexNo.
                if (m_DeviceListForWordAndDword==value)
                    return;
                m_DeviceListForWordAndDword = value;
                RaisePropertyChanged("DeviceListForWordAndDword");
            }
        }

        public LoggingDevicesList DeviceListForBit
        {
            get { return m_DeviceListForBit; }
            set
            { 
                // Bit devices are matched to LoggingData's bit list by DeviceIndexNo in the same
                // way.
                if (m_DeviceListForBit==value)
                    return;
                m_DeviceListForBit = value;
                RaisePropertyChanged("DeviceListForBit");
            }
        }

        public LoggingData LoggingData
        {
            get { return m_LoggingData; }
            set 
            {
                // Null until logging data is attached; the list-level checks treat null as having
                // no data.
                if (m_LoggingData == value)
                    return;
                m_LoggingData = value;
                RaisePropertyChanged("LoggingData");
            }
        }
        #endregion

        #region static
        /// <summary>
        /// Reinterprets the raw 32-bit compare value with the width and sign of the device type.
        /// For example, 65535 stays 65535 for U16 but becomes -1 for I16, and 70000 as U16 keeps
        /// only the low 16 bits, giving 4464. 4294967295 as I32 gives -1, and for BIT any nonzero
        /// value gives 1. Any other type, such as FixedValue, returns 0.
        /// </summary>
        public static long ConvFixedCompValueFromUint(LoggingDevice.EnumDeviceType p_tgtType, uint p_CompValue)
        {
            long outCompValue = 0;

            switch (p_tgtType)
            {
                case LoggingDevice.EnumDeviceType.U16:
                    outCompValue = (UInt16)p_CompValue;
                    break;
                case LoggingDevice.EnumDeviceType.I16:
                    outCompValue = (Int16)p_CompValue;
                    break;
                case LoggingDevice.EnumDeviceType.I32:
                    outCompValue = (Int32)p_CompValue;
                    break;
                case LoggingDevice.EnumDeviceType.U32:
                    outCompValue = (UInt32)p_CompValue;
                    break;
                case LoggingDevice.EnumDeviceType.BIT:
                    outCompValue = (p_CompValue == 0) ? 0 : 1; //trueを1
                    break;
                default:
                    break;
            }
            return outCompValue;
        }
        #endregion

        #region method
        /// <summary>
        /// トリガ設定の整合性を確認します。
        /// </summary>
        /// <returns></returns>
        public int CheckTriggerSetting(out bool p_isErrorTriggerA, out bool p_isErrorTriggerB)
        {
            // Returns 0 when every required trigger is complete and -1 otherwise, and the out
            // flags name the trigger that failed. Both flags start false, so Auto mode, which
            // checks neither trigger, returns 0.
            p_isErrorTriggerA = false;
            p_isErrorTriggerB = false;
            // 整合性チェック
            bool isChekTriggerA = false;
            bool isChekTriggerB = false;
            // Single and Normal check the triggers that TriggerConditions names: A only, B only,
            // or both for AandB and AorB. Example: Normal with AorB and trigger B's source
            // DeviceAddressUpper at 0 sets p_isErrorTriggerB and returns -1.
            switch (this.TriggerMode)
            {
                case EnumTriggerMode.Single:
                case EnumTriggerMode.Normal:
                    switch (this.TriggerConditions)
                    {
                        case EnumTriggerConditions.A:
                            isChekTriggerA = true;
                            isChekTriggerB = false;
                            break;
                        case EnumTriggerConditions.AandB:
                        case EnumTriggerConditions.AorB:
                            isChekTriggerA = true;
                            isChekTriggerB = true;
                            break;
                        case EnumTriggerConditions.B:
                            isChekTriggerA = false;
                            isChekTriggerB = true;
                            break;
                    }
                    break;
                case EnumTriggerMode.Auto:
                    isChekTriggerA = false;
                    isChekTriggerB = false;
                    break;
            }

            // isNotSetTrigger runs only for a required trigger, so a trigger that is not used may
            // stay blank.
            if (isChekTriggerA && isNotSetTrigger(m_TriggerA))
            {
                p_isErrorTriggerA = true;
            }
            if (isChekTriggerB && isNotSetTrigger(m_TriggerB))
            {
                p_isErrorTriggerB = true;
            }
            if (p_isErrorTriggerA || p_isErrorTriggerB)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// 引数のデータ長単位でグラフ横幅に表示出来る最大点数を返す
        /// </summary>
        /// <param name="p_DisplayUnitType"></param>
        /// <returns></returns>
        public uint GetSamplingInterval(DisplaySetting.UnitTypes p_DisplayUnitType)
        {
            uint retInterval = 0;
            // cc is the global communication cycle times this condition's multiple, truncated to
            // uint. The US case returns cc as it is, so cc is treated as microseconds.
            uint cc = (uint)((double)App.CommunicationCycle * SamplingCycleMultiple);
            switch (p_DisplayUnitType)
            {
                case DisplaySetting.UnitTypes.ElapsedTime_US:
                    retInterval = cc;
                    break;
                case DisplaySetting.UnitTypes.ElapsedTime_MS:
                    // The coarser units divide and round up whenever there is a remainder: cc 1500
                    // gives 2 for ms and 1 for s. Any nonzero cc therefore yields at least 1 in
                    // these units, and a cc of 0 yields 0.
                    retInterval = (uint)((cc % 1000 > 0) ? cc / 1000 + 1 : cc / 1000);
                    break;
                case DisplaySetting.UnitTypes.ElapsedTime_S:
                    retInterval = (uint)((cc % 1000000 > 0) ? cc / 1000000 + 1 : cc / 1000000);
                    break;
                case DisplaySetting.UnitTypes.ElapsedTime_M:
                    retInterval = (uint)((cc % 60000000 > 0) ? cc / 60000000 + 1 : cc / 60000000);
                    break;
                case DisplaySetting.UnitTypes.ElapsedTime_H:
                    retInterval = (uint)((cc % 3600000000 > 0) ? cc / 3600000000 + 1 : cc / 3600000000);
                    break;
                // A unit type not listed here returns 0.
                default:
                    break;
            }
            return retInterval;
        }

        /// <summary>
        /// 比較するデバイスが設定されているかどうか
        /// </summary>
        /// <returns></returns>
        private bool isNotSetTrigger(Trigger tgtTrigger)
        {

            // A trigger counts as not set when its source has a DeviceAddressUpper of 0. It also
            // counts as not set when its target is a device rather than a FixedValue and that
            // address is 0; a fixed-value target needs no address.
            if (tgtTrigger.CompareSource.DeviceAddressUpper == 0) return true;
            if (tgtTrigger.CompareTarget.DeviceType != LoggingDevice.EnumDeviceType.FixedValue && tgtTrigger.CompareTarget.DeviceAddressUpper == 0) return true;
            
            return false;
        }
        #endregion
    }
}

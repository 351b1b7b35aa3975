/*
 * Keeps the document's trigger conditions as an observable collection, starting with sixteen, and
 * works across them. It issues device primary keys, resets one condition, validates all
 * conditions, and finds devices and logging entries by primary key. List positions and each
 * condition's TriggerInnerNo start out equal, and ClearTrigerConditionsData and
 * CheckIsExistLoggingData(UInt16) both index by that number. Primary keys come from a
 * pre-incrementing counter, so a key of 0 serves as the not-found marker when logging entries are
 * searched. Several checks read App.Doc.TriggerConditionDataList rather than this instance, so
 * they give the document's answer whichever list they are called on.
 */
using CMTimeChart.Common;
using CMIntegrator.Common;
using CMTimeChart.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CMTimeChart.Models
{
    /// <summary>
    /// トリガー条件データのリストを定義します
    /// </summary>
    public class TriggerConditionsDataList : ObservableCollection<TriggerConditionsData>
    {
        /// <summary>
        /// 最後に使用されたデバイス固有キーを保持します
        /// </summary>
        private UInt16 m_lastUseDevicePrimaryKey;

        public TriggerConditionsDataList()
        {
            // Inner numbers 0 to 15 are created in order, so position i holds inner number i.
            for (UInt16 i = 0; i < 16; i++)
            {
                this.Add(new TriggerConditionsData(i));
            }
        }

        /// <summary>
        /// 最後に使用されたデバイス固有キーを取得します
        /// </summary>
        public UInt16 LastUseDevicePrimaryKey
        {
            // Read-only; it changes only through the three methods below.
            get { return this.m_lastUseDevicePrimaryKey; }
        }

        /// <summary>
        /// デバイス固有キーを採番し、取得します
        /// </summary>
        /// <returns></returns>
        public UInt16 IssueDevicePrimaryKey()
        {
            // Pre-increments, so after a reset the first key issued is 1 and later calls give 2, 3
            // and so on.
            return ++this.m_lastUseDevicePrimaryKey;
        }

        /// <summary>
        /// デバイス固有キーをリセットします
        /// </summary>
        public void ResetDevicePrimaryKey()
        {
            // After this call, the next IssueDevicePrimaryKey returns 1.
            this.m_lastUseDevicePrimaryKey = 0;
        }

        /// <summary>
        /// 最後に使用されたデバイス固有キーを設定します
        /// </summary>
        /// <param name="p_lastUseDevicePrimaryKey"></param>
        public void SetLastUseDevicePrimaryKey(UInt16 p_lastUseDevicePrimaryKey)
        {
            // The next issued key is one more than the value set here.
            this.m_lastUseDevicePrimaryKey = p_lastUseDevicePrimaryKey;
        }

        /// <summary>
        /// 指定した内部番号のデータをクリアします。
        /// </summary>
        /// <param name="p_TriggerInnerNo"></param>
        /// <returns></returns>
        public bool ClearTrigerConditionsData(UInt16 p_TriggerInnerNo)
        {
            bool isRet = false;
            try
            {
                // Indexes by p_TriggerInnerNo, so this relies on the position matching the inner
                // number. Setting null and then a new condition raises two replace notifications,
                // and an index out of range throws, which the catch turns into false.
                this[p_TriggerInnerNo] = null;
                this[p_TriggerInnerNo] = new TriggerConditionsData(p_TriggerInnerNo);
                // All windows are refreshed only after the replacement succeeds; an exception here
                // also makes the method return false.
                App.Doc.UpdateAllWindow(false); // 画面の再表示処理
                isRet = true;
            }
            catch (Exception)
            {
                isRet = false;
            }
            return isRet;
        }

        /// <summary>
        /// ロギング対象デバイスが１つでも設定されているか確認
        /// </summary>
        public bool CheckEnableTriggerConditionsData()
        {
            // Counts devices over App.Doc.TriggerConditionDataList, not this instance; it returns
            // false only when every condition has empty word/dword and bit lists.
            UInt16 tmpCountWordDword = 0;
            UInt16 tmpCountBit = 0;
            foreach (TriggerConditionsData tmpData in App.Doc.TriggerConditionDataList)
            {
                tmpCountWordDword += (UInt16)tmpData.DeviceListForWordAndDword.Count();
                tmpCountBit += (UInt16)tmpData.DeviceListForBit.Count();
            }
            if (tmpCountWordDword == 0 && tmpCountBit == 0) return false;
            return true;
        }

        /// <summary>
        /// トリガー条件リスト内のトリガ設定の整合性を一括で確認
        /// </summary>
        /// <param name="p_errMessage">エラーとなったトリガ条件内部番号を出力</param>
        /// <returns></returns>
        public int CheckTriggerConditionsListSetting(out string p_errMessage)
        {
            p_errMessage = String.Empty;
            int iRet = 0;
            foreach (TriggerConditionsData tmpData in this)
            {
                // Only conditions with at least one device are checked, so an empty condition
                // never adds an error.
                if (tmpData.DeviceListForWordAndDword.Count > 0 || tmpData.DeviceListForBit.Count > 0)
                {
                    // A cycle multiple outside 1 to 255 adds the condition label, the number, a
                    // colon, the error text and a carriage return. The number shown is
                    // TriggerInnerNo + 1, so inner number 3 appears as 4.
                    if (tmpData.SamplingCycleMultiple < 1 || tmpData.SamplingCycleMultiple > 255)
                    {
                        p_errMessage += CMTimeChart.Properties.Resources.TC0100_00_01530 + (tmpData.TriggerInnerNo + 1).ToString() + ":";            // TC0100_00_01530  条件
                        p_errMessage += CMTimeChart.Properties.Resources.TC0100_00_02880;                                                          // TC0100_00_02880  標本化周期入力エラー
                        p_errMessage += "\r";
                        iRet = -1;
                    }
                    bool trigA, trigB;
                    // One condition can add two lines, one for the multiple and one for its
                    // triggers. The method returns -1 if any line was added, and otherwise returns
                    // 0 with an empty message.
                    if (tmpData.CheckTriggerSetting(out trigA, out trigB) != 0)
                    {
                        p_errMessage += CMTimeChart.Properties.Resources.TC0100_00_01530 + (tmpData.TriggerInnerNo + 1).ToString() + ":";            // TC0100_00_01530  条件
                        // CheckTriggerSetting returns nonzero only when one of its flags is set,
                        // so the trigger error text follows the label here.
                        if (trigA || trigB)
                        {
                            p_errMessage += CMTimeChart.Properties.Resources.TC0100_00_02470;																				   // TC0100_00_02470  トリガ条件エラー
                        }
                        p_errMessage += "\r";
                        iRet = -1;
                    }
                }
            }
            return iRet;
        }

        /// <summary>
        /// ロギングデータが一つでも存在しているかを確認する
        /// </summary>
        /// <returns>存在している：true 存在していない：false</returns>
        public bool CheckIsExistLoggingData()
        {
            // Reads App.Doc.TriggerConditionDataList and stops at the first condition whose
            // LoggingData is non-null and has any word/dword or bit entry.
            bool isExistLoggingData = false;
            foreach (TriggerConditionsData i_tmpData in App.Doc.TriggerConditionDataList)
            {
                if (i_tmpData.LoggingData != null)
                {
                    if (i_tmpData.LoggingData.LoggingDataListForWordOrDwordList.Count != 0 ||
                        i_tmpData.LoggingData.LoggingDataListForBitList.Count != 0)
                    {
                        isExistLoggingData = true;
                        break;
                    }
                }
            }
            return isExistLoggingData;
        }

        /// <summary>
        /// ロギングデータが一つでも存在しているかを確認する
        /// </summary>
        /// <returns>存在している：true 存在していない：false</returns>
        public bool CheckIsExistLoggingData(UInt16 p_TgtTriggerNo)
        {
            bool isExistLoggingData = false;
            // Returns false when the document list is null or too short: with 16 conditions,
            // p_TgtTriggerNo 16 fails because 16 < 17.
            if (App.Doc.TriggerConditionDataList == null) return false;

            if (App.Doc.TriggerConditionDataList.Count() < p_TgtTriggerNo + 1) return false;

            if (App.Doc.TriggerConditionDataList[p_TgtTriggerNo].LoggingData != null)
            {
                if (App.Doc.TriggerConditionDataList[p_TgtTriggerNo].LoggingData.LoggingDataListForWordOrDwordList.Count != 0 ||
                    App.Doc.TriggerConditionDataList[p_TgtTriggerNo].LoggingData.LoggingDataListForBitList.Count != 0)
                {
                    isExistLoggingData = true;
                }
            }

            return isExistLoggingData;
        }

        /// <summary>
        /// ロギングデータが一つでも存在しているかを確認する
        /// </summary>
        /// <returns>存在している：true 存在していない：false</returns>
        public bool CheckIsExistLoggingDataByDevicePrimaryKey(UInt16 p_DevicePrimaryKey)
        {
            bool isExistLoggingData = false;
            // GetDevice supplies the device type, and only the logging list of that kind is then
            // searched across conditions. Unknown keys and other types, such as FixedValue, return
            // false.
            LoggingDevice tmpDevice = GetDevice(p_DevicePrimaryKey);
            if (tmpDevice == null) return false;

            if (tmpDevice.DeviceType == LoggingDevice.EnumDeviceType.U16 ||
                tmpDevice.DeviceType == LoggingDevice.EnumDeviceType.U32 ||
                tmpDevice.DeviceType == LoggingDevice.EnumDeviceType.I16 ||
                tmpDevice.DeviceType == LoggingDevice.EnumDeviceType.I32)
            {
                foreach (TriggerConditionsData i_tmpData in this)
                {
                    if (i_tmpData.LoggingData != null)
                    {
                        LoggingData.TLoggingDataListForDWord tmpLoggingData = i_tmpData.LoggingData.LoggingDataListForWordOrDwordList.FirstOrDefault(x => x.devicePrimaryKey == p_DevicePrimaryKey);
                        // A devicePrimaryKey of 0 is treated as no match; keys from
                        // IssueDevicePrimaryKey start at 1, so 0 is free for this use.
                        if (tmpLoggingData.devicePrimaryKey != 0)
                        {
                            isExistLoggingData = true;
                            break;
                        }
                    }
                }
            }
            else if (tmpDevice.DeviceType == LoggingDevice.EnumDeviceType.BIT)
            {
                foreach (TriggerConditionsData i_tmpData in this)
                {
                    if (i_tmpData.LoggingData != null)
                    {
                        LoggingData.TLoggingDataListForBit tmpLoggingData = i_tmpData.LoggingData.LoggingDataListForBitList.FirstOrDefault(x => x.devicePrimaryKey == p_DevicePrimaryKey);
                        if (tmpLoggingData.devicePrimaryKey != 0)
                        {
                            isExistLoggingData = true;
                            break;
                        }
                    }
                }
            }
            return isExistLoggingData;
        }

        /// <summary>
        /// 検索対象となるPrimaryKeyからロギング対象デバイスを取得する
        /// </summary>
        /// <param name="p_DevicePrimaryKey">PrimaryKeyの値</param>
        /// <returns></returns>
        public LoggingDevice GetDevice(UInt16 p_DevicePrimaryKey)
        {
            // Walks the conditions in list order and, inside each, searches the word/dword list
            // before the bit list, returning the first device with the key. Returns null when
            // nothing matches or the list is empty.
            LoggingDevice tmpDevice = null;
            foreach (TriggerConditionsData tmpData in this)
            {
                tmpDevice = tmpData.DeviceListForWordAndDword.FirstOrDefault(x => x.DevicePrimaryKey == p_DevicePrimaryKey);
                if (tmpDevice != null) break;
                tmpDevice = tmpData.DeviceListForBit.FirstOrDefault(x => x.DevicePrimaryKey == p_DevicePrimaryKey);
                if (tmpDevice != null) break;
            }
            return tmpDevice;
        }

        /// <summary>
        /// 検索対象となるPrimaryKeyからロギング対象デバイスを取得する
        /// </summary>
        /// <param name="p_DevicePrimaryKey">PrimaryKeyの値</param>
        /// <param name="p_LoggingDevice">Descriptionの値/Rangeの値/Markの値/Colorの値/IsDisplayの値</param>
        /// <remarks>Descriptionの値/Rangeの値/Markの値/Colorの値/IsDisplayの値 を変更する場合に使用</remarks>
        /// <returns></returns>
        public bool SetDevice(UInt16 p_DevicePrimaryKey, LoggingDevice p_LoggingDevice)
        {
            // Copies only the display range and scale fields (range set, scale max/min value and
            // grid, Y-axis interval) onto the first device with the key, searched in the same
            // order as GetDevice. Returns false when no device matches.
            LoggingDevice tmpDevice = null;
            foreach (TriggerConditionsData tmpData in this)
            {
                tmpDevice = tmpData.DeviceListForWordAndDword.FirstOrDefault(x => x.DevicePrimaryKey == p_DevicePrimaryKey);
                if (tmpDevice != null)
                {
                    tmpDevice.DispRangeSet = p_LoggingDevice.DispRangeSet;
                    tmpDevice.ScaleMaxValue = p_LoggingDevice.ScaleMaxValue;
                    tmpDevice.ScaleMinValue = p_LoggingDevice.ScaleMinValue;
                    tmpDevice.ScaleMaxGrid = p_LoggingDevice.ScaleMaxGrid;
                    tmpDevice.ScaleMinGrid = p_LoggingDevice.ScaleMinGrid;
                    tmpDevice.YAxisSCaleInterval = p_LoggingDevice.YAxisSCaleInterval;
                    return true;
                }
                tmpDevice = tmpData.DeviceListForBit.FirstOrDefault(x => x.DevicePrimaryKey == p_DevicePrimaryKey);
                if (tmpDevice != null)
                {
                    tmpDevice.DispRangeSet = p_LoggingDevice.DispRangeSet;
                    tmpDevice.ScaleMaxValue = p_LoggingDevice.ScaleMaxValue;
                    tmpDevice.ScaleMinValue = p_LoggingDevice.ScaleMinValue;
                    tmpDevice.ScaleMaxGrid = p_LoggingDevice.ScaleMaxGrid;
                    tmpDevice.ScaleMinGrid = p_LoggingDevice.ScaleMinGrid;
                    tmpDevice.YAxisSCaleInterval = p_LoggingDevice.YAxisSCaleInterval;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 検索対象となるPrimaryKeyからロギングデータを取得する
        /// </summary>
        /// <param name="p_DevicePrimaryKey">PrimaryKeyの値</param>
        /// <remarks>LoggingDataはロギング開始時にnullで初期化</remarks>
        /// <returns></returns>
        public object GetLoggingData(UInt16 p_DevicePrimaryKey)
        {
            // Searches word/dword entries in every condition before any bit entry, so a key
            // present in both kinds returns the word/dword entry. The result is one of the two
            // entry kinds as object, or null, and the caller must check its type.
            foreach (TriggerConditionsData tmpTrigCondData in this)
            {
                if (tmpTrigCondData.LoggingData != null)
                {
                    LoggingData.TLoggingDataListForDWord tmpLoggingDataForDWord = tmpTrigCondData.LoggingData.LoggingDataListForWordOrDwordList.FirstOrDefault(x => x.devicePrimaryKey == p_DevicePrimaryKey);
                    // Uses the same key-0 convention as above: an entry whose key is 0 counts as
                    // not found.
                    if (tmpLoggingDataForDWord.devicePrimaryKey != 0)
                    {
                        return tmpLoggingDataForDWord;
                    }
                }
            }
            foreach (TriggerConditionsData tmpTrigCondData in this)
            {
                if (tmpTrigCondData.LoggingData != null)
                {
                    LoggingData.TLoggingDataListForBit tmpLoggingDataForBit = tmpTrigCondData.LoggingData.LoggingDataListForBitList.FirstOrDefault(x => x.devicePrimaryKey == p_DevicePrimaryKey);
                    if (tmpLoggingDataForBit.devicePrimaryKey != 0)
                    {
                        return tmpLoggingDataForBit;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 文字列List(編集後の「ロギングデータ不正データPrimaryKey値」)を作成する
        /// </summary>
        public void SetDevicePrimaryKeyForLoggingData()
        {
            // Only conditions whose LoggingData exists, has a positive SamplingDataCount and holds
            // at least one entry are processed. Any exception goes to CommonFunc.ProcException
            // with false, and the remaining conditions are not processed.
            try
            {
                foreach (TriggerConditionsData i_tmpData in this)
                {
                    if (i_tmpData.LoggingData != null)
                    {
                        if (i_tmpData.LoggingData.SamplingDataCount > 0)
                        {
                            if (i_tmpData.LoggingData.LoggingDataListForWordOrDwordList.Count > 0 ||
                                i_tmpData.LoggingData.LoggingDataListForBitList.Count > 0)
                            {
                                setDevicePrimaryKeyLoggingDataSub(i_tmpData);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
            }
        }

        /// <summary>
        /// ロギングデータのPrimaryKey値を確認し、
        /// 不正データがあればPrimaryKey値「小」にそのデータを書き込む
        /// </summary>
        /// <param name="p_TriggerConditionsData"></param>
        /// <returns></returns>
        private bool setDevicePrimaryKeyLoggingDataSub(TriggerConditionsData p_TriggerConditionsData)
        {
            // These guards read the condition's own SamplingPeriod and SamplingDataCount, not the
            // ones inside LoggingData.
            if (p_TriggerConditionsData == null) return false;
            if (p_TriggerConditionsData.SamplingPeriod == 0) return false;
            if (p_TriggerConditionsData.SamplingDataCount == 0) return false;

            // Each device's DeviceIndexNo is used as the position of its logging entry; the entry
            // is read, given the device's key and stored back at the same position. Devices are
            // visited in index order, and an index at or past the list count is skipped: with 3
            // entries, index 3 is skipped.
            foreach (LoggingDevice tmpLoggingDevice in p_TriggerConditionsData.DeviceListForWordAndDword.OrderBy(d => d.DeviceIndexNo))
            {
                if (p_TriggerConditionsData.LoggingData.LoggingDataListForWordOrDwordList.Count() > tmpLoggingDevice.DeviceIndexNo)
                {
                    LoggingData.TLoggingDataListForDWord tmp = p_TriggerConditionsData.LoggingData.LoggingDataListForWordOrDwordList[tmpLoggingDevice.DeviceIndexNo];
                    tmp.devicePrimaryKey = tmpLoggingDevice.DevicePrimaryKey;
                    p_TriggerConditionsData.LoggingData.LoggingDataListForWordOrDwordList[tmpLoggingDevice.DeviceIndexNo] = tmp;
                }
            }
            foreach (LoggingDevice tmpLoggingDevice in p_TriggerConditionsData.DeviceListForBit.OrderBy(d => d.DeviceIndexNo))
            {
                if (p_TriggerConditionsData.LoggingData.LoggingDataListForBitList.Count() > tmpLoggingDevice.DeviceIndexNo)
                {
                    // For bit devices the key is written once for each element of the entry's
                    // loggingDataList, so an entry whose loggingDataList is empty keeps its
                    // previous key.
                    foreach (UInt16 loggingData in p_TriggerConditionsData.LoggingData.LoggingDataListForBitList[tmpLoggingDevice.DeviceIndexNo].loggingDataList)
                    {
                        LoggingData.TLoggingDataListForBit tmp = p_TriggerConditionsData.LoggingData.LoggingDataListForBitList[tmpLoggingDevice.DeviceIndexNo];
                        tmp.devicePrimaryKey = tmpLoggingDevice.DevicePrimaryKey;
                        p_TriggerConditionsData.LoggingData.LoggingDataListForBitList[tmpLoggingDevice.DeviceIndexNo] = tmp;
                    }
                }
            }
            // Returns true whenever the guards pass, whether or not any key was written.
            return true;
        }

    }

}

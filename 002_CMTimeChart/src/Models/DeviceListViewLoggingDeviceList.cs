/*
 * Keeps the devices chosen for logging as an observable list that can total their size, remove a
 * device everywhere it appears, and be copied. GetTotalUseSize counts units per device type.
 * RemoveDevice works on the shared App.Doc state: it removes the device from its trigger's device
 * list, from that trigger's logging data and from the time chart, all matched through the device's
 * primary key. Clone builds a new list with the same items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace CMTimeChart.Models
{
    public class DeviceListViewLoggingDeviceList : ObservableCollection<DeviceListViewLoggingDevice>,ICloneable
    {
        /// <summary>
        /// Counts 1 unit for each U16, I16 or BIT device, 2 for each U32 or I32, and 0 for any
        /// other type; for example U16, I32 and BIT give 1 + 2 + 1 = 4.
        /// </summary>
        public ushort GetTotalUseSize()
        {
            ushort totalUseSize = 0;
            foreach (var device in this)
            {
                switch (device.DeviceType)
                {
                    case LoggingDevice.EnumDeviceType.U16:
                    case LoggingDevice.EnumDeviceType.I16:
                        totalUseSize += 1;
                        break;
                    case LoggingDevice.EnumDeviceType.U32:
                    case LoggingDevice.EnumDeviceType.I32:
                        totalUseSize += 2;
                        break;
                    case LoggingDevice.EnumDeviceType.BIT:
                        totalUseSize += 1;
                        break;
                    default:
                        break;
                }
            }
            return totalUseSize;
        }

        /// <summary>
        /// 選択されたデバイスを削除
        /// </summary>
        /// <param name="p_TriggerNo">トリガ</param>
        /// <param name="p_DeviceIndexNo">データモデルのデバイスインデックス</param>
        /// <param name="p_DeviceType">デバイスタイプ</param>
        public bool RemoveDevice(ushort p_TriggerNo, ushort p_DeviceIndexNo ,LoggingDevice.EnumDeviceType p_DeviceType)
        {
            bool isRemoved = false;
            TriggerConditionsData tgtTriggerData = null;
            // The primary key is kept here because it is still needed to find the logging data and
            // chart series after the device itself has been removed.
            ushort tgtDevicePrimaryKey = 0;
            switch (p_DeviceType)
            {
                case LoggingDevice.EnumDeviceType.U16:
                case LoggingDevice.EnumDeviceType.I16:
                case LoggingDevice.EnumDeviceType.U32:
                case LoggingDevice.EnumDeviceType.I32:
                    {
                        // Word, signed word, dword and signed dword devices all share one device
                        // list on the trigger.
                        tgtTriggerData = App.Doc.TriggerConditionDataList.FirstOrDefault(x => x.TriggerInnerNo == p_TriggerNo);
                        if (tgtTriggerData != null)
                        {
                            var device = tgtTriggerData.DeviceListForWordAndDword.FirstOrDefault(x => x.DeviceIndexNo == p_DeviceIndexNo);
                            if (device != null)
                            {
                                tgtDevicePrimaryKey = device.DevicePrimaryKey;
                                //デバイスとデータを削除
                                tgtTriggerData.DeviceListForWordAndDword.Remove(device);
                                // LoggingData is null until data has been collected, so only the
                                // device list is changed in that case.
                                if (tgtTriggerData.LoggingData != null)
                                {
                                    //データ取得時の場合はデータも削除
                                    var tgtLoggingData = (from x in tgtTriggerData.LoggingData.LoggingDataListForWordOrDwordList
                                                          where x.devicePrimaryKey == tgtDevicePrimaryKey
                                                          select x).FirstOrDefault();
                                    // Only a record with a nonzero primary key is removed.
                                    if (tgtLoggingData.devicePrimaryKey != 0)
                                    {
                                        tgtTriggerData.LoggingData.LoggingDataListForWordOrDwordList.Remove(tgtLoggingData);
                                    }
                                }
                                // The word/dword view list is refreshed after every change to the
                                // trigger's lists, so the display matches the new contents.
                                App.Doc.DeviceListVM.UpdateWordDeviceList();
                                isRemoved = true;
                            }
                            else
                            {
                                isRemoved = false;
                            }
                        }
                        else
                        {
                            isRemoved = false;
                        }
                    }
                    break;
                case LoggingDevice.EnumDeviceType.BIT:
                    {
                        // Same steps as the word branch, but on the bit device list, the bit
                        // logging data and the bit view list.
                        tgtTriggerData = App.Doc.TriggerConditionDataList.FirstOrDefault(x => x.TriggerInnerNo == p_TriggerNo);
                        if (tgtTriggerData != null)
                        {
                            var device = tgtTriggerData.DeviceListForBit.FirstOrDefault(x => x.DeviceIndexNo == p_DeviceIndexNo);
                            if (device != null)
                            {
                                tgtDevicePrimaryKey = device.DevicePrimaryKey;
                                //デバイスとデータを削除
                                tgtTriggerData.DeviceListForBit.Remove(device);
                                if (tgtTriggerData.LoggingData != null)
                                {
                                    //データ取得時の場合はデータも削除
                                    var tgtLoggingData = (from x in tgtTriggerData.LoggingData.LoggingDataListForBitList
                                                          where x.devicePrimaryKey == tgtDevicePrimaryKey
                                                          select x).FirstOrDefault();
                                    if (tgtLoggingData.devicePrimaryKey != 0)
                                    {
                                        tgtTriggerData.LoggingData.LoggingDataListForBitList.Remove(tgtLoggingData);
                                    }
                                }
                                App.Doc.DeviceListVM.UpdateBitDeviceList();
                                isRemoved = true;
                            }
                            else
                            {
                                isRemoved = false;
                            }
                        }
                        else
                        {
                            isRemoved = false;
                        }
                    }
                    break;
                default:
                    isRemoved = false;
                    break;
            }
            // The chart is only changed after a device was really removed, and its series is
            // matched by the same primary key; a missing series is not an error.
            if (isRemoved == true)
            {
                //タイムチャートからも削除
                var chartData = App.Doc.MainFrame.ChartView.ChartData;
                var srcSeriesData = chartData.Series.FirstOrDefault(x => x.Series.PrimaryKey == tgtDevicePrimaryKey);
                if (srcSeriesData != null)
                {
                    chartData.Series.Remove(srcSeriesData);
                }            
            }
            return isRemoved;
        }
        
        /// <summary>
        /// The new list has the same items in the same order as this one, so adding or removing
        /// items in one list leaves the other's membership unchanged.
        /// </summary>
        public object Clone()
        {
            var clone = new DeviceListViewLoggingDeviceList();
            foreach (var device in this)
            {
                clone.Add(device);
            }
            return clone;
        }
    }
}

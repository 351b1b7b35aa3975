using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Media;
using CMIntegrator.Common;
using CMTimeChart.Models;
using EcResources;

namespace CMTimeChart.Common
{
    /// <summary>
    /// プロジェクトファイル(*.cmt)とユニットとの送受信データ
    /// </summary>
    /// <remarks>
    /// *.cmt は版数付きの XML：トリガ条件1～16(条件、トリガA/B、ロギング対象デバイス、ロギングデータ)、表示設定、カーソル情報
    /// </remarks>
    public partial class ProjectFileDataClass : IDisposable
    {
        #region 定数
        /// <summary>
        /// プロジェクトファイルの版数(異なる版数のファイルは読込まない)
        /// </summary>
        public const int PROJECT_FILE_VERSION = 1;

        /// <summary>
        /// 戻り値：正常終了
        /// </summary>
        private const int RET_OK = 0;

        /// <summary>
        /// 戻り値：保存先が読み取り専用(別ファイル名で保存させる)
        /// </summary>
        private const int RET_READONLY = 2;

        /// <summary>
        /// 戻り値：版数の不一致
        /// </summary>
        private const int RET_VERSION_MISMATCH = -5;

        /// <summary>
        /// 戻り値：読み書きのエラー
        /// </summary>
        private const int RET_ERROR = -9;

        /// <summary>
        /// トリガ条件の数
        /// </summary>
        private const int TRIGGER_COUNT = 16;

        private const string ELM_ROOT = "CMTimeChartProject";
        private const string ELM_DISPLAY_SETTING = "DisplaySetting";
        private const string ELM_CURSOR_INFO = "CursorInfo";
        private const string ELM_TRIGGER_CONDITIONS = "TriggerConditions";
        private const string ELM_TRIGGER_CONDITION = "TriggerCondition";
        private const string ELM_TRIGGER_A = "TriggerA";
        private const string ELM_TRIGGER_B = "TriggerB";
        private const string ELM_COMPARE_SOURCE = "CompareSource";
        private const string ELM_COMPARE_TARGET = "CompareTarget";
        private const string ELM_WORD_DEVICES = "WordDevices";
        private const string ELM_BIT_DEVICES = "BitDevices";
        private const string ELM_DEVICE = "Device";
        private const string ELM_LOGGING_DATA = "LoggingData";
        private const string ELM_WORD_DATA = "Word";
        private const string ELM_BIT_DATA = "Bit";
        #endregion

        #region IDisposable
        /// <summary>
        /// 保持する資源はない(ファイルは読込・保存の中で開いて閉じる)
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        #region プロジェクトファイル
        /// <summary>
        /// プロジェクトファイルを読込み、ドキュメント(App.Doc)のトリガ条件・表示設定・カーソル情報を置き換える
        /// </summary>
        /// <param name="p_strSrcFilePath">プロジェクトファイル(*.cmt)</param>
        /// <returns>0:正常終了、-5:版数の不一致、-9:読込エラー</returns>
        public int loadProjectFile(string p_strSrcFilePath)
        {
            try
            {
                XElement root = XDocument.Load(p_strSrcFilePath).Root;
                if (root == null || root.Name != ELM_ROOT)
                {
                    return RET_ERROR;
                }
                if (readInt(root, "Version") != PROJECT_FILE_VERSION)
                {
                    return RET_VERSION_MISMATCH;
                }

                // トリガ条件
                TriggerConditionsDataList triggerConditionDataList = new TriggerConditionsDataList();
                XElement conditions = root.Element(ELM_TRIGGER_CONDITIONS);
                if (conditions != null)
                {
                    foreach (XElement condition in conditions.Elements(ELM_TRIGGER_CONDITION))
                    {
                        TriggerConditionsData data = readTriggerConditionsData(condition);
                        if (data.TriggerInnerNo < TRIGGER_COUNT)
                        {
                            triggerConditionDataList[data.TriggerInnerNo] = data;
                        }
                    }
                    triggerConditionDataList.SetLastUseDevicePrimaryKey(readUShort(conditions, "LastUseDevicePrimaryKey"));
                }

                // 表示設定、カーソル情報
                DisplaySetting displaySetting = readDisplaySetting(root.Element(ELM_DISPLAY_SETTING));
                CursorInfo cursorInfo = readCursorInfo(root.Element(ELM_CURSOR_INFO));

                App.Doc.TriggerConditionDataList = triggerConditionDataList;
                App.Doc.DisplaySetting = displaySetting;
                App.Doc.CursorInfo = cursorInfo;
                App.Doc.IsReadOnly = (File.GetAttributes(p_strSrcFilePath) & FileAttributes.ReadOnly) != 0;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return RET_ERROR;
            }
            return RET_OK;
        }

        /// <summary>
        /// ドキュメント(App.Doc)のトリガ条件・表示設定・カーソル情報をプロジェクトファイルに保存する
        /// </summary>
        /// <param name="p_strDstFilePath">保存先(*.cmt)</param>
        /// <returns>0:正常終了、2:保存先が読み取り専用、-9:保存エラー</returns>
        public int saveProjectFile(string p_strDstFilePath)
        {
            try
            {
                if (File.Exists(p_strDstFilePath) &&
                    (File.GetAttributes(p_strDstFilePath) & FileAttributes.ReadOnly) != 0)
                {
                    return RET_READONLY;
                }

                XElement conditions = new XElement(ELM_TRIGGER_CONDITIONS,
                    attr("LastUseDevicePrimaryKey", App.Doc.TriggerConditionDataList.LastUseDevicePrimaryKey));
                foreach (TriggerConditionsData data in App.Doc.TriggerConditionDataList)
                {
                    conditions.Add(makeTriggerConditionsDataElement(data));
                }

                XElement root = new XElement(ELM_ROOT,
                    attr("Version", PROJECT_FILE_VERSION),
                    makeDisplaySettingElement(App.Doc.DisplaySetting),
                    makeCursorInfoElement(App.Doc.CursorInfo),
                    conditions);
                new XDocument(new XDeclaration("1.0", "utf-8", null), root).Save(p_strDstFilePath);

                App.Doc.IsReadOnly = false;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return RET_ERROR;
            }
            return RET_OK;
        }
        #endregion

        #region 変換
        /// <summary>
        /// ワード配列をバイト配列に変換する(EcFuncs)
        /// </summary>
        /// <param name="p_tgtWordArray">変換するワード配列</param>
        /// <param name="p_changeByteOrder">バイト順序を変換する(下位バイトを先に置く)か</param>
        /// <returns>バイト配列</returns>
        public static byte[] convWordArrayToByteArray(ushort[] p_tgtWordArray, bool p_changeByteOrder)
        {
            return EcFuncs.convWordArrayToByteArray(p_tgtWordArray, p_changeByteOrder);
        }

        /// <summary>
        /// バイト配列をワード配列に変換する(EcFuncs)
        /// </summary>
        /// <param name="p_tgtByteArray">変換するバイト配列</param>
        /// <param name="p_changeByteOrder">バイト順序を変換する(下位バイトが先)か</param>
        /// <returns>ワード配列</returns>
        public static ushort[] convByteArrayToUshortWordArray(byte[] p_tgtByteArray, bool p_changeByteOrder)
        {
            return EcFuncs.convByteArrayToUshortWordArray(p_tgtByteArray, p_changeByteOrder);
        }
        #endregion

        #region プロジェクトファイル：書込み
        /// <summary>
        /// トリガ条件1つ分の要素を作る
        /// </summary>
        private static XElement makeTriggerConditionsDataElement(TriggerConditionsData p_Data)
        {
            XElement element = new XElement(ELM_TRIGGER_CONDITION,
                attr("TriggerInnerNo", p_Data.TriggerInnerNo),
                attr("CommunicationCycle", p_Data.CommunicationCycle),
                attr("SamplingCycleMultiple", p_Data.SamplingCycleMultiple),
                attr("SamplingPeriod", p_Data.SamplingPeriod),
                attr("SamplingDataCount", p_Data.SamplingDataCount),
                attr("DoWriteSdMemoryCard", p_Data.DoWriteSdMemoryCard),
                attr("TriggerMode", p_Data.TriggerMode),
                attr("TriggerPosition", p_Data.TriggerPosition),
                attr("TriggerConditions", p_Data.TriggerConditions),
                makeTriggerElement(ELM_TRIGGER_A, p_Data.TriggerA),
                makeTriggerElement(ELM_TRIGGER_B, p_Data.TriggerB),
                new XElement(ELM_WORD_DEVICES, p_Data.DeviceListForWordAndDword.Select(x => makeDeviceElement(ELM_DEVICE, x))),
                new XElement(ELM_BIT_DEVICES, p_Data.DeviceListForBit.Select(x => makeDeviceElement(ELM_DEVICE, x))));

            if (p_Data.LoggingData != null)
            {
                element.Add(makeLoggingDataElement(p_Data.LoggingData));
            }
            return element;
        }

        /// <summary>
        /// トリガA/Bの要素を作る
        /// </summary>
        private static XElement makeTriggerElement(string p_Name, Trigger p_Trigger)
        {
            XElement element = new XElement(p_Name, attr("CompareMethod", p_Trigger.CompareMethod));
            if (p_Trigger.CompareSource != null)
            {
                element.Add(makeDeviceElement(ELM_COMPARE_SOURCE, p_Trigger.CompareSource));
            }
            if (p_Trigger.CompareTarget != null)
            {
                element.Add(makeDeviceElement(ELM_COMPARE_TARGET, p_Trigger.CompareTarget));
            }
            return element;
        }

        /// <summary>
        /// デバイスの要素を作る
        /// </summary>
        private static XElement makeDeviceElement(string p_Name, LoggingDevice p_Device)
        {
            return new XElement(p_Name,
                attr("DevicePrimaryKey", p_Device.DevicePrimaryKey),
                attr("DeviceIndexNo", p_Device.DeviceIndexNo),
                attr("TriggerNo", p_Device.TriggerNo),
                attr("LoggingTarget", p_Device.LoggingTarget),
                attr("DeviceType", p_Device.DeviceType),
                attr("NodeAddress", p_Device.NodeAddress),
                attr("DeviceAddressUpper", p_Device.DeviceAddressUpper),
                attr("DeviceAddressLower", p_Device.DeviceAddressLower),
                attr("MainIndex", p_Device.MainIndex),
                attr("SubIndex", p_Device.SubIndex),
                attr("UseBitPosition", p_Device.UseBitPosition),
                attr("DeviceClassification", p_Device.DevicesReference.SelectedDeviceClassification),
                attr("DeviceItemNo", p_Device.DevicesReference.SelectedDeviceItemNo),
                attr("AxisNo", p_Device.AxisNo),
                attr("CompValue", p_Device.CompValue),
                attr("GraphColor", colorToString(p_Device.GraphColor)),
                attr("IsDrawOnGraph", p_Device.IsDrawOnGraph),
                attr("DispRangeSet", p_Device.DispRangeSet),
                attr("ScaleMaxValue", p_Device.ScaleMaxValue),
                attr("ScaleMinValue", p_Device.ScaleMinValue),
                attr("ScaleMaxGrid", p_Device.ScaleMaxGrid),
                attr("ScaleMinGrid", p_Device.ScaleMinGrid),
                attr("YAxisSCaleInterval", p_Device.YAxisSCaleInterval));
        }

        /// <summary>
        /// ロギングデータの要素を作る(サンプリングデータは空白区切り)
        /// </summary>
        private static XElement makeLoggingDataElement(LoggingData p_LoggingData)
        {
            XElement element = new XElement(ELM_LOGGING_DATA,
                attr("TriggerInnerNo", p_LoggingData.TriggerInnerNo),
                attr("SamplingDataCount", p_LoggingData.SamplingDataCount),
                attr("LoggingExecuteDateTime", p_LoggingData.LoggingExecuteDateTime.ToString("o", CultureInfo.InvariantCulture)));
            foreach (LoggingData.TLoggingDataListForDWord data in p_LoggingData.LoggingDataListForWordOrDwordList)
            {
                element.Add(new XElement(ELM_WORD_DATA,
                    attr("DeviceIndexNo", data.deviceIndexNo),
                    attr("DevicePrimaryKey", data.devicePrimaryKey),
                    data.loggingDataList == null ? string.Empty : string.Join(" ", data.loggingDataList)));
            }
            foreach (LoggingData.TLoggingDataListForBit data in p_LoggingData.LoggingDataListForBitList)
            {
                element.Add(new XElement(ELM_BIT_DATA,
                    attr("DeviceIndexNo", data.deviceIndexNo),
                    attr("DevicePrimaryKey", data.devicePrimaryKey),
                    data.loggingDataList == null ? string.Empty : string.Join(" ", data.loggingDataList)));
            }
            return element;
        }

        /// <summary>
        /// 表示設定の要素を作る
        /// </summary>
        private static XElement makeDisplaySettingElement(DisplaySetting p_Setting)
        {
            return new XElement(ELM_DISPLAY_SETTING,
                attr("CursorTTargetTriggerNo", p_Setting.CursorTTargetTriggerNo),
                attr("XAxisGridDataCount", p_Setting.XAxisGridDataCount),
                attr("XAxisViewGridCount", p_Setting.XAxisViewGridCount),
                attr("XAxisUnitType", p_Setting.XAxisUnitType),
                attr("XAxisUnitValue", p_Setting.XAxisUnitValue),
                attr("YAxisMaxGridCount", p_Setting.YAxisMaxGridCount),
                attr("YAxisViewGridCount", p_Setting.YAxisViewGridCount),
                attr("BackgroundColor", colorToString(p_Setting.BackgroundColor)),
                attr("ChartPanelColor", colorToString(p_Setting.ChartPanelColor)),
                attr("GridLineColor", colorToString(p_Setting.GridLineColor)),
                attr("XScaleLineColor", colorToString(p_Setting.XScaleLineColor)),
                attr("CursorALineColor", colorToString(p_Setting.CursorALineColor)),
                attr("CursorBLineColor", colorToString(p_Setting.CursorBLineColor)),
                attr("CursorTLineColor", colorToString(p_Setting.CursorTLineColor)),
                attr("MessageColor", colorToString(p_Setting.MessageColor)));
        }

        /// <summary>
        /// カーソル情報の要素を作る
        /// </summary>
        private static XElement makeCursorInfoElement(CursorInfo p_Info)
        {
            return new XElement(ELM_CURSOR_INFO,
                attr("CursorDataA", p_Info.CursorDataA),
                attr("CursorDataB", p_Info.CursorDataB),
                attr("CursorDataT", p_Info.CursorDataT),
                attr("CursorVisibledA", p_Info.CursorVisibledA),
                attr("CursorVisibledB", p_Info.CursorVisibledB),
                attr("CursorVisibledT", p_Info.CursorVisibledT),
                attr("CursorSelectedA", p_Info.CursorSelectedA),
                attr("CursorSelectedB", p_Info.CursorSelectedB),
                attr("SimultaneousSelection", p_Info.SimultaneousSelection));
        }
        #endregion

        #region プロジェクトファイル：読込み
        /// <summary>
        /// トリガ条件1つ分を読込む
        /// </summary>
        private static TriggerConditionsData readTriggerConditionsData(XElement p_Element)
        {
            TriggerConditionsData data = new TriggerConditionsData(readUShort(p_Element, "TriggerInnerNo"));
            data.CommunicationCycle = readEnum<CommonConst.CommcycleForTriggerConditionData>(p_Element, "CommunicationCycle");
            data.SamplingCycleMultiple = readUShort(p_Element, "SamplingCycleMultiple");
            data.SamplingPeriod = decimal.Parse((string)p_Element.Attribute("SamplingPeriod"), CultureInfo.InvariantCulture);
            data.SamplingDataCount = readUShort(p_Element, "SamplingDataCount");
            data.DoWriteSdMemoryCard = readEnum<TriggerConditionsData.EnumDoWrite>(p_Element, "DoWriteSdMemoryCard");
            data.TriggerMode = readEnum<TriggerConditionsData.EnumTriggerMode>(p_Element, "TriggerMode");
            data.TriggerPosition = readEnum<TriggerConditionsData.EnumTriggerPosition>(p_Element, "TriggerPosition");
            data.TriggerConditions = readEnum<TriggerConditionsData.EnumTriggerConditions>(p_Element, "TriggerConditions");
            data.TriggerA = readTrigger(p_Element.Element(ELM_TRIGGER_A));
            data.TriggerB = readTrigger(p_Element.Element(ELM_TRIGGER_B));

            foreach (XElement device in p_Element.Element(ELM_WORD_DEVICES).Elements(ELM_DEVICE))
            {
                data.DeviceListForWordAndDword.Add(readDevice(device));
            }
            foreach (XElement device in p_Element.Element(ELM_BIT_DEVICES).Elements(ELM_DEVICE))
            {
                data.DeviceListForBit.Add(readDevice(device));
            }

            XElement loggingData = p_Element.Element(ELM_LOGGING_DATA);
            if (loggingData != null)
            {
                data.LoggingData = readLoggingData(loggingData);
            }
            return data;
        }

        /// <summary>
        /// トリガA/Bを読込む
        /// </summary>
        private static Trigger readTrigger(XElement p_Element)
        {
            Trigger trigger = new Trigger();
            trigger.CompareMethod = readEnum<Trigger.EnumCompareMethod>(p_Element, "CompareMethod");
            XElement source = p_Element.Element(ELM_COMPARE_SOURCE);
            XElement target = p_Element.Element(ELM_COMPARE_TARGET);
            trigger.CompareSource = (source != null) ? readDevice(source) : new LoggingDevice();
            trigger.CompareTarget = (target != null) ? readDevice(target) : new LoggingDevice();
            return trigger;
        }

        /// <summary>
        /// デバイスを読込む
        /// </summary>
        private static LoggingDevice readDevice(XElement p_Element)
        {
            LoggingDevice device = new LoggingDevice();

            // ロギング対象機器を先に設定する(McUnit を設定するとデバイス種別がデバイスリファレンスの選択に替わるため)
            device.LoggingTarget = readEnum<LoggingDevice.EnumLoggingTarget>(p_Element, "LoggingTarget");
            device.DevicesReference.SelectedDeviceClassification = readEnum<DevicesReference.EnumDevicesReFerenceClassfication>(p_Element, "DeviceClassification");
            device.DevicesReference.SelectedDeviceItemNo = readUShort(p_Element, "DeviceItemNo");
            device.DeviceType = readEnum<LoggingDevice.EnumDeviceType>(p_Element, "DeviceType");
            device.UseBitPosition = readUShort(p_Element, "UseBitPosition");

            device.DevicePrimaryKey = readUShort(p_Element, "DevicePrimaryKey");
            device.DeviceIndexNo = readUShort(p_Element, "DeviceIndexNo");
            device.TriggerNo = readUShort(p_Element, "TriggerNo");
            device.NodeAddress = readUShort(p_Element, "NodeAddress");
            device.DeviceAddressUpper = (uint)p_Element.Attribute("DeviceAddressUpper");
            device.DeviceAddressLower = (uint)p_Element.Attribute("DeviceAddressLower");
            device.MainIndex = (uint)p_Element.Attribute("MainIndex");
            device.SubIndex = readUShort(p_Element, "SubIndex");
            device.AxisNo = readUShort(p_Element, "AxisNo");
            device.CompValue = (uint)p_Element.Attribute("CompValue");
            device.GraphColor = stringToColor((string)p_Element.Attribute("GraphColor"));
            device.ChangeIsDrawGraphNoRaisePropertyChanged((bool)p_Element.Attribute("IsDrawOnGraph"));
            device.DispRangeSet = readEnum<LoggingDevice.EnumDispRangeSetting>(p_Element, "DispRangeSet");
            device.ScaleMaxValue = (long)p_Element.Attribute("ScaleMaxValue");
            device.ScaleMinValue = (long)p_Element.Attribute("ScaleMinValue");
            device.ScaleMaxGrid = readInt(p_Element, "ScaleMaxGrid");
            device.ScaleMinGrid = readInt(p_Element, "ScaleMinGrid");
            device.YAxisSCaleInterval = readInt(p_Element, "YAxisSCaleInterval");
            return device;
        }

        /// <summary>
        /// ロギングデータを読込む
        /// </summary>
        private static LoggingData readLoggingData(XElement p_Element)
        {
            LoggingData loggingData = new LoggingData();
            loggingData.TriggerInnerNo = readUShort(p_Element, "TriggerInnerNo");
            loggingData.SamplingDataCount = readUShort(p_Element, "SamplingDataCount");
            loggingData.LoggingExecuteDateTime = DateTime.Parse((string)p_Element.Attribute("LoggingExecuteDateTime"),
                                                                CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            foreach (XElement data in p_Element.Elements(ELM_WORD_DATA))
            {
                LoggingData.TLoggingDataListForDWord wordData = new LoggingData.TLoggingDataListForDWord();
                wordData.deviceIndexNo = readUShort(data, "DeviceIndexNo");
                wordData.devicePrimaryKey = readUShort(data, "DevicePrimaryKey");
                wordData.loggingDataList = splitValues(data.Value).Select(x => uint.Parse(x, CultureInfo.InvariantCulture)).ToList();
                loggingData.LoggingDataListForWordOrDwordList.Add(wordData);
            }
            foreach (XElement data in p_Element.Elements(ELM_BIT_DATA))
            {
                LoggingData.TLoggingDataListForBit bitData = new LoggingData.TLoggingDataListForBit();
                bitData.deviceIndexNo = readUShort(data, "DeviceIndexNo");
                bitData.devicePrimaryKey = readUShort(data, "DevicePrimaryKey");
                bitData.loggingDataList = splitValues(data.Value).Select(x => ushort.Parse(x, CultureInfo.InvariantCulture)).ToList();
                loggingData.LoggingDataListForBitList.Add(bitData);
            }
            return loggingData;
        }

        /// <summary>
        /// 表示設定を読込む(要素がなければ既定値)
        /// </summary>
        private static DisplaySetting readDisplaySetting(XElement p_Element)
        {
            DisplaySetting setting = new DisplaySetting();
            if (p_Element == null)
            {
                return setting;
            }
            setting.CursorTTargetTriggerNo = readUShort(p_Element, "CursorTTargetTriggerNo");
            setting.XAxisGridDataCount = readInt(p_Element, "XAxisGridDataCount");
            setting.XAxisViewGridCount = readInt(p_Element, "XAxisViewGridCount");
            setting.XAxisUnitType = readEnum<DisplaySetting.UnitTypes>(p_Element, "XAxisUnitType");
            setting.XAxisUnitValue = readInt(p_Element, "XAxisUnitValue");
            setting.YAxisMaxGridCount = readInt(p_Element, "YAxisMaxGridCount");
            setting.YAxisViewGridCount = readInt(p_Element, "YAxisViewGridCount");
            setting.BackgroundColor = stringToColor((string)p_Element.Attribute("BackgroundColor"));
            setting.ChartPanelColor = stringToColor((string)p_Element.Attribute("ChartPanelColor"));
            setting.GridLineColor = stringToColor((string)p_Element.Attribute("GridLineColor"));
            setting.XScaleLineColor = stringToColor((string)p_Element.Attribute("XScaleLineColor"));
            setting.CursorALineColor = stringToColor((string)p_Element.Attribute("CursorALineColor"));
            setting.CursorBLineColor = stringToColor((string)p_Element.Attribute("CursorBLineColor"));
            setting.CursorTLineColor = stringToColor((string)p_Element.Attribute("CursorTLineColor"));
            setting.MessageColor = stringToColor((string)p_Element.Attribute("MessageColor"));

            return setting;
        }

        /// <summary>
        /// カーソル情報を読込む(要素がなければ既定値)
        /// </summary>
        private static CursorInfo readCursorInfo(XElement p_Element)
        {
            CursorInfo info = new CursorInfo();
            if (p_Element == null)
            {
                return info;
            }
            info.CursorDataA = readInt(p_Element, "CursorDataA");
            info.CursorDataB = readInt(p_Element, "CursorDataB");
            info.CursorDataT = readInt(p_Element, "CursorDataT");
            info.CursorVisibledA = (bool)p_Element.Attribute("CursorVisibledA");
            info.CursorVisibledB = (bool)p_Element.Attribute("CursorVisibledB");
            info.CursorVisibledT = (bool)p_Element.Attribute("CursorVisibledT");
            info.CursorSelectedA = (bool)p_Element.Attribute("CursorSelectedA");
            info.CursorSelectedB = (bool)p_Element.Attribute("CursorSelectedB");
            info.SimultaneousSelection = (bool)p_Element.Attribute("SimultaneousSelection");
            return info;
        }
        #endregion

        #region プロジェクトファイル：値の変換
        /// <summary>
        /// 属性を作る(数値・列挙型はカルチャに依らない書式)
        /// </summary>
        private static XAttribute attr(string p_Name, object p_Value)
        {
            IFormattable formattable = p_Value as IFormattable;
            return new XAttribute(p_Name, (formattable != null) ? formattable.ToString(null, CultureInfo.InvariantCulture) : p_Value);
        }

        private static int readInt(XElement p_Element, string p_Name)
        {
            return (int)p_Element.Attribute(p_Name);
        }

        private static ushort readUShort(XElement p_Element, string p_Name)
        {
            return ushort.Parse((string)p_Element.Attribute(p_Name), CultureInfo.InvariantCulture);
        }

        private static T readEnum<T>(XElement p_Element, string p_Name)
        {
            return (T)Enum.Parse(typeof(T), (string)p_Element.Attribute(p_Name));
        }

        private static IEnumerable<string> splitValues(string p_Text)
        {
            return p_Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// 色を #AARRGGBB にする
        /// </summary>
        private static string colorToString(Color p_Color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", p_Color.A, p_Color.R, p_Color.G, p_Color.B);
        }

        /// <summary>
        /// #AARRGGBB を色にする
        /// </summary>
        private static Color stringToColor(string p_Text)
        {
            uint argb = Convert.ToUInt32(p_Text.TrimStart('#'), 16);
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CMTimeChart.Models
{
    /// <summary>
    /// 1トリガ分のロギングデータ(ユニットからアップロード、またはロギングデータファイル(*.log)から取込んだサンプリングデータ)
    /// </summary>
    public class LoggingData
    {
        #region 構造体
        /// <summary>
        /// ワード・ダブルワードデバイス1つ分のサンプリングデータ
        /// </summary>
        public struct TLoggingDataListForDWord
        {
            /// <summary>
            /// トリガ条件内のデバイスNo(LoggingDevice.DeviceIndexNo)
            /// </summary>
            public ushort deviceIndexNo;
            /// <summary>
            /// デバイスの主キー(LoggingDevice.DevicePrimaryKey、未登録は0)
            /// </summary>
            public ushort devicePrimaryKey;
            /// <summary>
            /// サンプリングデータ(16bitデバイスは下位16bit)
            /// </summary>
            public List<uint> loggingDataList;
        }

        /// <summary>
        /// ビットデバイス1つ分のサンプリングデータ
        /// </summary>
        public struct TLoggingDataListForBit
        {
            /// <summary>
            /// トリガ条件内のデバイスNo(LoggingDevice.DeviceIndexNo)
            /// </summary>
            public ushort deviceIndexNo;
            /// <summary>
            /// デバイスの主キー(LoggingDevice.DevicePrimaryKey、未登録は0)
            /// </summary>
            public ushort devicePrimaryKey;
            /// <summary>
            /// サンプリングデータ(0:OFF、1:ON)
            /// </summary>
            public List<ushort> loggingDataList;
        }
        #endregion

        #region メンバ
        private ushort m_TriggerInnerNo;
        private ushort m_SamplingDataCount;
        private DateTime m_LoggingExecuteDateTime;
        private TriggerConditionsData m_TriggerConditions_IncludedInUploadData;
        private List<TLoggingDataListForDWord> m_LoggingDataListForWordOrDwordList = new List<TLoggingDataListForDWord>();
        private List<TLoggingDataListForBit> m_LoggingDataListForBitList = new List<TLoggingDataListForBit>();
        #endregion

        #region プロパティ
        /// <summary>
        /// トリガの内部番号(0～15)
        /// </summary>
        public ushort TriggerInnerNo
        {
            get { return m_TriggerInnerNo; }
            set { m_TriggerInnerNo = value; }
        }

        /// <summary>
        /// 取得したサンプリング数(0はロギングデータなし)
        /// </summary>
        public ushort SamplingDataCount
        {
            get { return m_SamplingDataCount; }
            set { m_SamplingDataCount = value; }
        }

        /// <summary>
        /// ロギングを実行した日時
        /// </summary>
        public DateTime LoggingExecuteDateTime
        {
            get { return m_LoggingExecuteDateTime; }
            set { m_LoggingExecuteDateTime = value; }
        }

        /// <summary>
        /// アップロードデータに含まれていたトリガ条件(デバイスを含む)
        /// </summary>
        public TriggerConditionsData TriggerConditions_IncludedInUploadData
        {
            get { return m_TriggerConditions_IncludedInUploadData; }
            set { m_TriggerConditions_IncludedInUploadData = value; }
        }

        /// <summary>
        /// ワード・ダブルワードデバイスのサンプリングデータ(インデックス＝デバイスNo)
        /// </summary>
        public List<TLoggingDataListForDWord> LoggingDataListForWordOrDwordList
        {
            get { return m_LoggingDataListForWordOrDwordList; }
            set { m_LoggingDataListForWordOrDwordList = value; }
        }

        /// <summary>
        /// ビットデバイスのサンプリングデータ(インデックス＝デバイスNo)
        /// </summary>
        public List<TLoggingDataListForBit> LoggingDataListForBitList
        {
            get { return m_LoggingDataListForBitList; }
            set { m_LoggingDataListForBitList = value; }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// デバイスのサンプリングデータの最大値・最小値をデバイス種別の値として求める
        /// </summary>
        /// <param name="p_DeviceType">デバイス種別</param>
        /// <param name="p_DeviceIndexNo">トリガ条件内のデバイスNo</param>
        /// <param name="p_MaxValue">最大値(データなしは0)</param>
        /// <param name="p_MinValue">最小値(データなしは0)</param>
        public void GetMaxMinValue(LoggingDevice.EnumDeviceType p_DeviceType, ushort p_DeviceIndexNo, out decimal p_MaxValue, out decimal p_MinValue)
        {
            p_MaxValue = 0;
            p_MinValue = 0;

            List<decimal> values = new List<decimal>();
            if (p_DeviceType == LoggingDevice.EnumDeviceType.BIT)
            {
                TLoggingDataListForBit bitData = m_LoggingDataListForBitList.FirstOrDefault(x => x.deviceIndexNo == p_DeviceIndexNo);
                if (bitData.loggingDataList != null)
                {
                    values.AddRange(bitData.loggingDataList.Select(x => (decimal)(x > 0 ? 1 : 0)));
                }
            }
            else
            {
                TLoggingDataListForDWord wordData = m_LoggingDataListForWordOrDwordList.FirstOrDefault(x => x.deviceIndexNo == p_DeviceIndexNo);
                if (wordData.loggingDataList != null)
                {
                    foreach (uint value in wordData.loggingDataList)
                    {
                        switch (p_DeviceType)
                        {
                            case LoggingDevice.EnumDeviceType.U16:
                                values.Add((ushort)value);
                                break;
                            case LoggingDevice.EnumDeviceType.I16:
                                values.Add((short)value);
                                break;
                            case LoggingDevice.EnumDeviceType.U32:
                                values.Add(value);
                                break;
                            case LoggingDevice.EnumDeviceType.I32:
                                values.Add((int)value);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            if (values.Count > 0)
            {
                p_MaxValue = values.Max();
                p_MinValue = values.Min();
            }
        }

        /// <summary>
        /// 技術者向けにサンプリングデータをそのまま(未変換の値で)CSVファイルへ出力する
        /// </summary>
        /// <param name="p_TriggerInnerNo">トリガの内部番号</param>
        /// <param name="p_FileFullPath">出力ファイル(LogginDataNN.csv)</param>
        /// <returns>0:正常終了、-1:エラー</returns>
        public int exportCsvforEngMode(ushort p_TriggerInnerNo, string p_FileFullPath)
        {
            try
            {
                StringBuilder csv = new StringBuilder();
                csv.AppendLine("Trigger," + (p_TriggerInnerNo + 1).ToString());
                csv.AppendLine("LoggingExecuteDateTime," + m_LoggingExecuteDateTime.ToString("yyyy/MM/dd HH:mm:ss.fff"));
                csv.AppendLine("SamplingDataCount," + m_SamplingDataCount.ToString());

                // 見出し：W<デバイスNo>(ワード・ダブルワード)、B<デバイスNo>(ビット)
                List<string> header = new List<string> { "No" };
                header.AddRange(m_LoggingDataListForWordOrDwordList.Where(x => x.loggingDataList != null && x.loggingDataList.Count > 0)
                                                                   .Select(x => "W" + x.deviceIndexNo.ToString()));
                header.AddRange(m_LoggingDataListForBitList.Where(x => x.loggingDataList != null && x.loggingDataList.Count > 0)
                                                           .Select(x => "B" + x.deviceIndexNo.ToString()));
                csv.AppendLine(string.Join(",", header));

                for (int i = 0; i < m_SamplingDataCount; i++)
                {
                    List<string> row = new List<string> { (i + 1).ToString() };
                    foreach (TLoggingDataListForDWord wordData in m_LoggingDataListForWordOrDwordList)
                    {
                        if (wordData.loggingDataList == null || wordData.loggingDataList.Count == 0)
                        {
                            continue;
                        }
                        row.Add(i < wordData.loggingDataList.Count ? wordData.loggingDataList[i].ToString() : string.Empty);
                    }
                    foreach (TLoggingDataListForBit bitData in m_LoggingDataListForBitList)
                    {
                        if (bitData.loggingDataList == null || bitData.loggingDataList.Count == 0)
                        {
                            continue;
                        }
                        row.Add(i < bitData.loggingDataList.Count ? bitData.loggingDataList[i].ToString() : string.Empty);
                    }
                    csv.AppendLine(string.Join(",", row));
                }

                File.WriteAllText(p_FileFullPath, csv.ToString(), Encoding.UTF8);
            }
            catch (Exception)
            {
                return -1;
            }
            return 0;
        }
        #endregion
    }
}

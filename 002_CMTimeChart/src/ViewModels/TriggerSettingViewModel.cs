/*
 * Edits one entry of the shared trigger condition list in App.Doc, chosen by TriggerNo (0 to 15,
 * shown as 1 to 16), and derives the sampling values the view shows. The entry's communication
 * cycle is looked up in CommonConst.TRIGGERCONDITIONCOMMCYCLE_TO_COMMCYCLE, divided by 1000 and
 * cached in m_CommunicationCycleValueForMs. The sampling cycle is that value times
 * SamplingCycleMultiple; selectable sampling periods are 8 to 1024 sampling cycles in steps of 8;
 * and the sampling count is period divided by cycle. The cache must be refreshed whenever
 * TriggerNo or the list changes, because most getters read it. Triggers A and B are edited in a
 * modal TriggerDeviceSettingViewModel dialog, and a backup is restored when the dialog is not
 * accepted.
 */
using System;
using System.Windows.Input;
using Livet.Commands;
using System.Collections.Generic;
using CMTimeChart.Models;
using System.Linq;
using CMTimeChart.Common;
using System.Windows.Forms;

using CMTimeChart.Properties;

namespace CMTimeChart.ViewModels
{
    public class TriggerSettingViewModel : ViewModelBase
    {
        #region メンバ変数

        /// <summary>
        /// Same instance as App.Doc.TriggerConditionDataList. Every property reads and writes the
        /// element at m_TriggerNo directly, so edits here change the document's data with no
        /// separate save step.
        /// </summary>
        private TriggerConditionsDataList m_TriggerConditionsDataList;

        private ushort m_TriggerNo;
        /// <summary>
        /// The table value divided by 1000: a table value of 500 gives 0.5. Every sampling getter
        /// multiplies by this field, so it must match the entry at m_TriggerNo.
        /// </summary>
        private decimal m_CommunicationCycleValueForMs;

        private String m_TriggerContentA;
        private String m_TriggerContentB;

        #endregion

        #region コンストラクタ
        /// <summary>
        /// Registers itself in App.Doc and creates the shared list if none exists yet. m_TriggerNo
        /// is still 0 here, so the cached cycle comes from the first entry.
        /// </summary>
        public TriggerSettingViewModel()
        {
            App.Doc.TriggerSettingVM = this;
            
            if (App.Doc.TriggerConditionDataList == null)
            {
                App.Doc.TriggerConditionDataList = new TriggerConditionsDataList();
            }
            m_TriggerConditionsDataList = App.Doc.TriggerConditionDataList;
            
             m_CommunicationCycleValueForMs = (decimal)(int)CommonConst.TRIGGERCONDITIONCOMMCYCLE_TO_COMMCYCLE[m_TriggerConditionsDataList[(int)m_TriggerNo].CommunicationCycle] / (decimal)1000;

            #region 初期化

            // AのTrigger設定ウインドウを開く
            this.SettingTriggerA = new ViewModelCommand(ExecuteSettingTriggerA, CanExecuteSettingTriggerA);

            // BのTrigger設定ウインドウを開く
            this.SettingTriggerB = new ViewModelCommand(ExecuteSettingTriggerB, CanExecuteSettingTriggerB);

            #endregion
        }
        #endregion

        #region コマンドプロパティ
        /// <summary>
        /// Both commands are created once in the constructor and never replaced.
        /// </summary>
        public ICommand SettingTriggerA { get; private set; }
        public ICommand SettingTriggerB { get; private set; }
        #endregion

        #region プロパティ

        /// <summary>
        /// TriggerNo
        /// </summary>
        public ushort TriggerNo
        {
            get
            {
                return m_TriggerNo;
            }
            set
            {
                if (m_TriggerNo == value)
                    return;

                this.m_TriggerNo = value;
                // The cached cycle is recomputed before any notification, because the getters
                // announced below read it together with the newly selected entry.
                m_CommunicationCycleValueForMs = (decimal)(int)CommonConst.TRIGGERCONDITIONCOMMCYCLE_TO_COMMCYCLE[m_TriggerConditionsDataList[(int)m_TriggerNo].CommunicationCycle] / (decimal)1000;
                this.RaisePropertyChanged("CommunicationCycleString");

                // Every property below reads the selected entry, so all of them are announced.
                this.RaisePropertyChanged("SelectableSamplingPeriodItems");
                this.RaisePropertyChanged("TriggerNo");
                this.RaisePropertyChanged("TriggerMode");
                this.RaisePropertyChanged("TriggerPosition");
                this.RaisePropertyChanged("TriggerConditions");
                this.RaisePropertyChanged("SamplingCycleMultiple");
                this.RaisePropertyChanged("SamplingCycle");
                this.RaisePropertyChanged("SamplingCycleString");
                this.RaisePropertyChanged("SamplingPeriod");
                this.RaisePropertyChanged("SamplingDataCount");
                this.RaisePropertyChanged("DoWriteSdMemoryCard");
                this.RaisePropertyChanged("TriggerContentA");
                this.RaisePropertyChanged("TriggerContentB");

            }
        }

        /// <summary>
        /// 通信周期
        /// </summary>
        public string CommunicationCycleString
        {
            get
            {
                // Cycles under 1 keep one decimal so they do not display as 0 or 1: 0.5 shows
                // "0.5" and 2 shows "2". Format "0" rounds, so 1.5 would show "2".
                if (m_CommunicationCycleValueForMs < 1)
                {
                    return m_CommunicationCycleValueForMs.ToString("0.0");
                }
                else
                {
                    return m_CommunicationCycleValueForMs.ToString("0"); 
                }
            }

        }


        /// <summary>
        /// サンプリング周期倍率
        /// </summary>
        public ushort SamplingCycleMultiple
        {
            get { return m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingCycleMultiple; }
            set
            {
                if (m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingCycleMultiple == value)
                    return;

                m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingCycleMultiple = value;

                // Example: a cycle of 0.5 and a multiple of 4 give a sampling cycle of 2.0.
                decimal samplingCycle = this.m_CommunicationCycleValueForMs * m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingCycleMultiple;

                // SamplingPeriod is announced before the count is stored. If a binding reads it in
                // response, the getter replaces a stored period that is missing from the new list
                // with the list's first item, and the count below is then computed from that
                // period.
                this.RaisePropertyChanged("SelectableSamplingPeriodItems");
                this.RaisePropertyChanged("SamplingPeriod");

                // The cast truncates: a period of 64 and a cycle of 2.0 give 32, and a period of
                // 65 also gives 32. The count is stored on the entry so that it follows the new
                // multiple.
                m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingDataCount = (ushort)((decimal)m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingPeriod / samplingCycle);
                    
                this.RaisePropertyChanged("SamplingCycleMultiple");
                this.RaisePropertyChanged("SamplingCycle");
                this.RaisePropertyChanged("SamplingCycleString");
                this.RaisePropertyChanged("SamplingDataCount");
            }
        }

        /// <summary>
        /// サンプリング周期倍率最大値
        /// </summary>
        public long SamplingCycleMultiple_MaxLimit
        {
            // Together with the minimum of 1 below, this gives the view its range for
            // SamplingCycleMultiple input; the setter itself takes any ushort.
            get { return 255; }
        }

        /// <summary>
        /// サンプリング周期倍率最小値
        /// </summary>
        public long SamplingCycleMultiple_MinLimit
        {
            get { return 1; }
        }


        /// <summary>
        /// サンプリング周期
        /// </summary>
        public decimal SamplingCycle
        {
            get
            {

                // Recomputed on every read from the cached cycle and the entry's multiple; it is
                // never stored.
                return this.m_CommunicationCycleValueForMs * (decimal)m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingCycleMultiple;
            }
        }

        /// <summary>
        /// サンプリング周期(表示用文字列)
        /// </summary>
        public string SamplingCycleString
        {
            get
            {
                decimal samplingCycle = this.m_CommunicationCycleValueForMs * (decimal)m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingCycleMultiple;
                // Decimal places follow the communication cycle, not the sampling cycle: a cycle
                // of 0.5 with multiple 3 gives 1.5, shown "1.5"; a cycle of 2 with multiple 3
                // gives 6, shown "6".
                if (m_CommunicationCycleValueForMs < 1)
                {
                    return samplingCycle.ToString("0.0"); 
                }
                else
                {
                    return samplingCycle.ToString("0"); 
                }
            }
        }

        /// <summary>
        /// サンプリング期間
        /// </summary>
        public decimal SamplingPeriod
        {
            get
            {
                // FirstOrDefault on a KeyValuePair list returns a default pair whose Value is 0
                // when nothing matches, so 0 here means the stored period is not one of the
                // selectable values.
                decimal samplingPeriod = this.SelectableSamplingPeriodItems.FirstOrDefault(x => x.Value == m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingPeriod).Value;

                if (samplingPeriod == 0)
                {
                    // The getter writes back: a missing period is replaced with the smallest
                    // choice, eight sampling cycles. With a sampling cycle of 2, a stored 20
                    // becomes 16.
                    m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingPeriod = this.SelectableSamplingPeriodItems[0].Value;
                    return m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingPeriod;
                }
                else
                {
                    return samplingPeriod;
                }
            }
            set
            {
                if (m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingPeriod == value)
                    return;

                m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingPeriod = value;

                // Recomputes the stored count from the new period: a period of 64 with a sampling
                // cycle of 2 gives 32.
                m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingDataCount = (ushort)((decimal)m_TriggerConditionsDataList[(int)m_TriggerNo].SamplingPeriod / this.SamplingCycle);

                this.RaisePropertyChanged("SamplingPeriod");
                this.RaisePropertyChanged("SamplingDataCount");
            }

        }

        /// <summary>
        /// 選択可能なサンプリング期間登録リストを取得
        /// </summary>
        public List<KeyValuePair<string, decimal>> SelectableSamplingPeriodItems
        {
            get
            {

                // The shortest period is eight sampling cycles, and each item is i times that for
                // i from 1 to 128. With a sampling cycle of 0.5 the list runs 4, 8, ... 512. A new
                // list is built on every read.
                decimal mincyclesamplingperiod = this.SamplingCycle * (decimal)8;

                List<KeyValuePair<string, decimal>> selectableSamplingPeriodItems = new List<KeyValuePair<string, decimal>>();
                for (int i = 1; i <= 128; i++)
                {
                    decimal samplingPeriod = mincyclesamplingperiod * i;

                    // Format "0" rounds the label to a whole number while the value keeps its
                    // decimals: with a sampling cycle of 0.1, the first item has value 0.8 and
                    // label "1".
                    selectableSamplingPeriodItems.Add(new KeyValuePair<string, decimal>(samplingPeriod.ToString("0"), samplingPeriod));
                }
                return selectableSamplingPeriodItems;
            }
        }


        /// <summary>
        /// サンプリング数
        /// </summary>
        public ushort SamplingDataCount
        {
            get
            {
                // Computed from SamplingPeriod rather than the stored count, so reading it can
                // also trigger that getter's write-back. Because periods are 8 × i cycles, the
                // result is 8 × i, from 8 to 1024.
                ushort samplingData = (ushort)((decimal)this.SamplingPeriod / this.SamplingCycle);

                return samplingData;
            }
        }

        /// <summary>
        /// Trigger条件
        /// </summary>
        public TriggerConditionsData.EnumTriggerMode TriggerMode
        {
            get
            {
                return m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerMode;
            }
            set
            {
                if (m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerMode == value)
                    return;

                // Written straight to the selected entry; no other property here reads the mode,
                // so only TriggerMode is announced.
                m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerMode = value;
                
                this.RaisePropertyChanged("TriggerMode");
            }
        }

        /// <summary>
        /// Trigger条件
        /// </summary>
        public TriggerConditionsData.EnumTriggerPosition TriggerPosition
        {
            get
            {
                return m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerPosition;
            }
            set
            {
                if (m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerPosition == value)
                    return;

                m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerPosition = value;
                
                this.RaisePropertyChanged("TriggerPosition");
            }
        }

        /// <summary>
        /// Trigger条件
        /// </summary>
        public TriggerConditionsData.EnumTriggerConditions TriggerConditions
        {
            get
            {
                return m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerConditions;
            }
            set
            {
                if (m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerConditions == value)
                    return;

                m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerConditions = value;
                this.RaisePropertyChanged("TriggerConditions");
            }
        }


        /// <summary>
        /// SDメモリカードへ書き込み
        /// </summary>
        public bool DoWriteSdMemoryCard
        {
            get
            {
                bool isWr = false;

                TriggerConditionsData.EnumDoWrite enumDoWrite = m_TriggerConditionsDataList[(int)m_TriggerNo].DoWriteSdMemoryCard;
                // Any enum value other than the two handled cases maps to false.
                switch (enumDoWrite)
                {
                    case TriggerConditionsData.EnumDoWrite.NotWrite:
                        isWr = false;
                        break;
                    case TriggerConditionsData.EnumDoWrite.Write:
                        isWr = true;
                        break;
                }
                return isWr;
            }
            set
            {

                // Each assignment overwrites the entry and raises no change notification.
                if (value)
                {
                    m_TriggerConditionsDataList[(int)m_TriggerNo].DoWriteSdMemoryCard = TriggerConditionsData.EnumDoWrite.Write;
                }
                else
                {
                    m_TriggerConditionsDataList[(int)m_TriggerNo].DoWriteSdMemoryCard = TriggerConditionsData.EnumDoWrite.NotWrite;
                }
            }
        }

        /// <summary>
        /// 選択可能なTriggerNo登録リストを取得
        /// </summary>
        public List<KeyValuePair<string, ushort>> SelectableTrigerNoItems
        {
            get
            {
                List<KeyValuePair<string, ushort>> selectableTrigerNoItems = new List<KeyValuePair<string, ushort>>();
                // The value is the zero-based index into the list and the label adds one, so "1"
                // selects entry 0.
                for (ushort i = 0; i < 16; i++)
                {
                    selectableTrigerNoItems.Add(new KeyValuePair<string, ushort>((i + 1).ToString(), i));
                }
                return selectableTrigerNoItems;
            }
        }

        /// <summary>
        /// 選択可能なTrigerMode登録リストを取得
        /// </summary>
        public List<KeyValuePair<string, TriggerConditionsData.EnumTriggerMode>> SelectableTrigerModeItems
        {
            get
            {
                return new List<KeyValuePair<string, TriggerConditionsData.EnumTriggerMode>> {
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerMode>("Single", TriggerConditionsData.EnumTriggerMode.Single),
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerMode>("Normal", TriggerConditionsData.EnumTriggerMode.Normal),
                    new KeyValuePair<string, TriggerConditionsData.EnumTriggerMode>("Auto", TriggerConditionsData.EnumTriggerMode.Auto)
				};
            }
        }

        /// <summary>
        /// 選択可能なTrigerPosition登録リストを取得
        /// </summary>
        public List<KeyValuePair<string, TriggerConditionsData.EnumTriggerPosition>> SelectableTrigerPositionItems
        {
            get
            {
                // Labels from 0 to 7/8 in steps of one eighth, each paired with the matching enum
                // member.
                return new List<KeyValuePair<string, TriggerConditionsData.EnumTriggerPosition>> {
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerPosition>("0", TriggerConditionsData.EnumTriggerPosition.Zero),
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerPosition>("1/8", TriggerConditionsData.EnumTriggerPosition.One_eighth),
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerPosition>("2/8", TriggerConditionsData.EnumTriggerPosition.Two_eighth),
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerPosition>("3/8", TriggerConditionsData.EnumTriggerPosition.Three_eighth),
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerPosition>("4/8", TriggerConditionsData.EnumTriggerPosition.Four_eighth),
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerPosition>("5/8", TriggerConditionsData.EnumTriggerPosition.Five_eighth),
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerPosition>("6/8", TriggerConditionsData.EnumTriggerPosition.Six_eighth),
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerPosition>("7/8", TriggerConditionsData.EnumTriggerPosition.Seven_eighth)
				};
            }
        }

        /// <summary>
        /// 選択可能なTrigerConditions登録リストを取得
        /// </summary>
        public List<KeyValuePair<string, TriggerConditionsData.EnumTriggerConditions>> SelectableTrigerConditionsItems
        {
            get
            {
                return new List<KeyValuePair<string, TriggerConditionsData.EnumTriggerConditions>> {
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerConditions>("A", TriggerConditionsData.EnumTriggerConditions.A), 
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerConditions>("B", TriggerConditionsData.EnumTriggerConditions.B),
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerConditions>("A and B", TriggerConditionsData.EnumTriggerConditions.AandB),
					new KeyValuePair<string, TriggerConditionsData.EnumTriggerConditions>("A or B", TriggerConditionsData.EnumTriggerConditions.AorB)
				};
            }
        }


        public String TriggerContentA
        {
            get
            {
                // Gives empty text when trigger A has no compare source.
                if (IsTrigASetting)
                {
                    string compareSource = m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerA.CompareSource.Description;
                    string compareTarget = string.Empty;
                    // A device target shows its own description. A fixed-value target shows a
                    // resource label, a colon and the stored CompValue converted by
                    // ConvFixedCompValueFromUint; the conversion uses the compare source's device
                    // type, not the target's.
                    if (m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerA.CompareTarget.LoggingTarget != LoggingDevice.EnumLoggingTarget.FixedValue)
                    {
                        compareTarget = m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerA.CompareTarget.Description;
                    }
                    else
                    {
                        compareTarget = Resources.TC0100_00_01470 +
                                        ":" +
                                        TriggerConditionsData.ConvFixedCompValueFromUint(m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerA.CompareSource.DeviceType, m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerA.CompareTarget.CompValue).ToString();
                    }

                    string triggerContent = string.Empty;
                    // The operator symbol is filled in only when both sides have non-blank text.
                    // Otherwise, and for any compare method not listed, the result keeps the two
                    // spaces around an empty operator.
                    if (compareSource.Trim() != string.Empty && compareTarget.Trim() != string.Empty)
                    {
                        switch (m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerA.CompareMethod)
                        {
                            case Trigger.EnumCompareMethod.Equal:
                                triggerContent = "=";
                                break;
                            case Trigger.EnumCompareMethod.EdgeOn:
                                triggerContent = "↑";
                                break;
                            case Trigger.EnumCompareMethod.EdgeOff:
                                triggerContent = "↓";
                                break;
                            case Trigger.EnumCompareMethod.EdgeOnOff:
                                triggerContent = "↑↓";
                                break;
                            case Trigger.EnumCompareMethod.NotEqual:
                                triggerContent = "<>";
                                break;
                            case Trigger.EnumCompareMethod.GreaterEqual:
                                triggerContent = "≧";
                                break;
                            case Trigger.EnumCompareMethod.LessEqual:
                                triggerContent = "≦";
                                break;
                        }
                    }
                    // Example: source "D100", method Equal and target "D200" give "D100 = D200".
                    return compareSource + " " + triggerContent + " " + compareTarget;
                }
                else
                {
                    return string.Empty;
                }

            }
            set
            {
                if (this.m_TriggerContentA == value)
                    return;

                this.m_TriggerContentA = value;
                this.RaisePropertyChanged("TriggerContentA");
            }
        }


        public String TriggerContentB
        {
            get
            {
                // Built the same way as TriggerContentA, from trigger B.
                if (IsTrigBSetting)
                {
                    string compareSource = m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerB.CompareSource.Description;
                    string compareTarget = string.Empty;
                    if (m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerB.CompareTarget.LoggingTarget != LoggingDevice.EnumLoggingTarget.FixedValue)
                    {
                        compareTarget = m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerB.CompareTarget.Description;
                    }
                    else
                    {
                        compareTarget = Resources.TC0100_00_01470 +
                                        ":" +
                                        TriggerConditionsData.ConvFixedCompValueFromUint(m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerB.CompareSource.DeviceType, m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerB.CompareTarget.CompValue).ToString();
                    }

                    string triggerContent = string.Empty;
                    if (compareSource.Trim() != string.Empty && compareTarget.Trim() != string.Empty)
                    {
                        switch (m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerB.CompareMethod)
                        {
                            case Trigger.EnumCompareMethod.Equal:
                                triggerContent = "=";
                                break;
                            case Trigger.EnumCompareMethod.EdgeOn:
                                triggerContent = "↑";
                                break;
                            case Trigger.EnumCompareMethod.EdgeOff:
                                triggerContent = "↓";
                                break;
                            case Trigger.EnumCompareMethod.EdgeOnOff:
                                triggerContent = "↑↓";
                                break;
                            case Trigger.EnumCompareMethod.NotEqual:
                                triggerContent = "<>";
                                break;
                            case Trigger.EnumCompareMethod.GreaterEqual:
                                triggerContent = "≧";
                                break;
                            case Trigger.EnumCompareMethod.LessEqual:
                                triggerContent = "≦";
                                break;
                        }
                    }
                    return compareSource + " " + triggerContent + " " + compareTarget;
                }
                else
                {
                    return string.Empty;
                }

            }
            set
            {
                if (this.m_TriggerContentB == value)
                    return;

                this.m_TriggerContentB = value;
                this.RaisePropertyChanged("TriggerContentB");
            }
        }
        public bool IsTrigASetting
        {
            get
            {
                
                // Trigger A counts as set when its compare source has any logging target other
                // than None; the target side is not checked.
                return !(m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerA.CompareSource.LoggingTarget == LoggingDevice.EnumLoggingTarget.None);
            }
        }
        public bool IsTrigBSetting
        {
            get
            {
                return !(m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerB.CompareSource.LoggingTarget == LoggingDevice.EnumLoggingTarget.None);
            }
        }

        // PMウィンドウで作成のTriggerConditionsを反映
        public void UpdateTriggerConditionsDataList()
        {
            // Picks up the list currently held by App.Doc, then refreshes the cached cycle for the
            // current TriggerNo before anything reads it.
            m_TriggerConditionsDataList = App.Doc.TriggerConditionDataList;
            m_CommunicationCycleValueForMs = (decimal)(int)CommonConst.TRIGGERCONDITIONCOMMCYCLE_TO_COMMCYCLE[m_TriggerConditionsDataList[(int)m_TriggerNo].CommunicationCycle] / (decimal)1000;
            this.RaisePropertyChanged("CommunicationCycleString");

            // Runs over every entry, not just the selected one. SamplingPeriod is rebuilt from
            // cycle, multiple and stored count, the reverse of the setters, which derive the count
            // from the period. Example: cycle 0.5, multiple 4 and count 32 give 64.
            for (int i = 0; i < m_TriggerConditionsDataList.Count; i++)
            {
                decimal cyc = (decimal)(int)CommonConst.TRIGGERCONDITIONCOMMCYCLE_TO_COMMCYCLE[m_TriggerConditionsDataList[i].CommunicationCycle] / (decimal)1000;
                m_TriggerConditionsDataList[i].SamplingPeriod = cyc * m_TriggerConditionsDataList[i].SamplingCycleMultiple * m_TriggerConditionsDataList[i].SamplingDataCount;
            }


            // Every binding is refreshed because the whole list may have been replaced.
            this.RaisePropertyChanged("SelectableSamplingPeriodItems");
            this.RaisePropertyChanged("TriggerNo");
            this.RaisePropertyChanged("TriggerMode");
            this.RaisePropertyChanged("TriggerPosition");
            this.RaisePropertyChanged("TriggerConditions");
            this.RaisePropertyChanged("SamplingCycleMultiple");
            this.RaisePropertyChanged("SamplingCycle");
            this.RaisePropertyChanged("SamplingCycleString");
            this.RaisePropertyChanged("SamplingPeriod");
            this.RaisePropertyChanged("SamplingDataCount");
            this.RaisePropertyChanged("DoWriteSdMemoryCard");
            this.RaisePropertyChanged("TriggerContentA");
            this.RaisePropertyChanged("TriggerContentB");

        }

        #endregion

        #region AのTrigger設定
        /// <summary>
        /// Always executable, so the trigger A button is never disabled by this check.
        /// </summary>
        private bool CanExecuteSettingTriggerA()      // コマンドを実行できるか？
        {
            return true;
        }
        private void ExecuteSettingTriggerA() // コマンドの処理本体
        {

            TriggerDeviceSettingViewModel triggerDeviceSettingViewModel;

            Trigger baseTrigger = new Trigger();
            baseTrigger.CompareSource = new LoggingDevice();
            baseTrigger.CompareTarget = new LoggingDevice();


            
            // An existing trigger A is edited in place. The dialog receives the live object from
            // the list, so after acceptance the changes are already stored and only the text needs
            // refreshing.
            if (IsTrigASetting)
            {
                baseTrigger = m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerA;

                // Copy taken before the dialog opens; if the dialog is not accepted, this copy
                // replaces the edited instance in the list.
                Trigger backupTrigger = new Trigger(baseTrigger);

                triggerDeviceSettingViewModel = new TriggerDeviceSettingViewModel(Trigger.ETrigSetTarget.A, baseTrigger, this.TriggerNo);

                this.ShowWindow(ShowWindowMode.ShowDialog, triggerDeviceSettingViewModel, "ShowTriggerDeviceSetting");

                if (triggerDeviceSettingViewModel.Result)
                {

                    this.RaisePropertyChanged("TriggerContentA");
                }
                else
                {
                    m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerA = backupTrigger;
                }
            }
            else
            {
                // A new trigger starts with both sides targeting McUnit. It is stored in the list
                // only if the dialog is accepted; otherwise the entry keeps its unset trigger A.
                baseTrigger.CompareSource.LoggingTarget = LoggingDevice.EnumLoggingTarget.McUnit;
                baseTrigger.CompareTarget.LoggingTarget = LoggingDevice.EnumLoggingTarget.McUnit;

                triggerDeviceSettingViewModel = new TriggerDeviceSettingViewModel(Trigger.ETrigSetTarget.A, baseTrigger, this.TriggerNo);

                this.ShowWindow(ShowWindowMode.ShowDialog, triggerDeviceSettingViewModel, "ShowTriggerDeviceSetting");

                if (triggerDeviceSettingViewModel.Result)
                {
                    m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerA = baseTrigger;
                    this.RaisePropertyChanged("TriggerContentA");
                }
            }           
        }
        #endregion

        #region BのTrigger設定
        private bool CanExecuteSettingTriggerB()      // コマンドを実行できるか？
        {
            return true;
        }
        /// <summary>
        /// Same flow as trigger A, applied to TriggerB and announced as TriggerContentB.
        /// </summary>
        private void ExecuteSettingTriggerB() // コマンドの処理本体
        {

            TriggerDeviceSettingViewModel triggerDeviceSettingViewModel;

            Trigger baseTrigger = new Trigger();
            baseTrigger.CompareSource = new LoggingDevice();
            baseTrigger.CompareTarget = new LoggingDevice();



            if (IsTrigBSetting)
            {
                baseTrigger = m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerB;

                Trigger backupTrigger = new Trigger(baseTrigger);

                triggerDeviceSettingViewModel = new TriggerDeviceSettingViewModel(Trigger.ETrigSetTarget.B, baseTrigger, this.TriggerNo);

                this.ShowWindow(ShowWindowMode.ShowDialog, triggerDeviceSettingViewModel, "ShowTriggerDeviceSetting");

                if (triggerDeviceSettingViewModel.Result)
                {

                    this.RaisePropertyChanged("TriggerContentB");
                }
                else
                {
                    // Undoes any in-place edits the dialog made to trigger B.
                    m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerB = backupTrigger;
                }
            }
            else
            {
                baseTrigger.CompareSource.LoggingTarget = LoggingDevice.EnumLoggingTarget.McUnit;
                baseTrigger.CompareTarget.LoggingTarget = LoggingDevice.EnumLoggingTarget.McUnit;

                triggerDeviceSettingViewModel = new TriggerDeviceSettingViewModel(Trigger.ETrigSetTarget.B, baseTrigger, this.TriggerNo);

                this.ShowWindow(ShowWindowMode.ShowDialog, triggerDeviceSettingViewModel, "ShowTriggerDeviceSetting");

                if (triggerDeviceSettingViewModel.Result)
                {
                    // Only an accepted new trigger B replaces the unset one in the list.
                    m_TriggerConditionsDataList[(int)m_TriggerNo].TriggerB = baseTrigger;
                    this.RaisePropertyChanged("TriggerContentB");
                }
            }
        }
        #endregion

    }
}

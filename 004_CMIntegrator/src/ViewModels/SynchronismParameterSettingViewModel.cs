/*
 * Edits the synchronism parameters of one axis as a single grid row. A SynchronismParameterBind
 * wraps the SynchronismParameter. This view model supplies the choice lists for the row's combo
 * boxes, the numeric ranges and masks for two advance-angle-correction fields, and the list of
 * axes that can be chosen as synchronism master. The master list is built from App.Doc's axis list
 * and synchronism tree and is rebuilt whenever that tree raises ChangedSynchronismTree. If the
 * current master choice drops out of the list, the bind's master number is cleared. Ranges and
 * masks follow the unit setting of the chosen master axis, and UpdateInputRange writes them
 * straight into the grid's field constraints.
 */
namespace CMIntegrator.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CMIntegrator.Common;
    using CMIntegrator.Models;
    using CMIntegrator.Views;
    using Infragistics.Windows.DataPresenter;

    /// <summary>
    /// 同期パラメータViewModelクラス
    /// </summary>
    public class SynchronismParameterSettingViewModel : AxisViewModelBase, IXamDataGridInformation
    {
        /// <summary>
        /// 軸番号
        /// </summary>
        private int m_AxisNo;

        /// <summary>
        /// 表示する同期パラメータの一覧
        /// </summary>
        private List<SynchronismParameterBind> m_paramBindlist = new List<SynchronismParameterBind>();

        /// <summary>
        /// 同期パラメータの同期マスタ軸項目リスト
        /// </summary>
        private List<KeyValuePair<string, int>> synchronismMasterAxis = new List<KeyValuePair<string, int>>();

        /// <summary>
        /// Initializes a new instance of the SynchronismParameterSettingViewModel class.
        /// コンストラクタ
        /// </summary>
        public SynchronismParameterSettingViewModel()
        {
            // This constructor wraps an empty SynchronismParameter so that
            // SynchronismParameters[0] exists. It leaves m_AxisNo at 0, does not subscribe to tree
            // changes and does not call Initialize, so ChangeOtherEnabledPropertyNames stays null.
            SynchronismParameterBind tmpSynchronismParameterBind = new SynchronismParameterBind(new SynchronismParameter());
            m_paramBindlist.Add(tmpSynchronismParameterBind);
        }

        /// <summary>
        /// Initializes a new instance of the SynchronismParameterSettingViewModel class.
        /// コンストラクタ
        /// </summary>
        /// <param name="parameter">同期パラメータ</param>
        public SynchronismParameterSettingViewModel(SynchronismParameter parameter)
        {
            // The owning axis is found by matching parameter.No against the axis numbers, so
            // parameter itself must not be null.
            Axis parent = App.Doc.AxisList.FirstOrDefault(p => p.No == parameter.No) as Axis;

            if (parent != null)
            {
                m_AxisNo = parent.No;
            }
            else
            {
                // With no matching axis the instance keeps an empty SynchronismParameters list, no
                // tree subscription and a null ChangeOtherEnabledPropertyNames. UpdateInputRange
                // indexes SynchronismParameters[0], so it expects an entry.
                return;
            }

            SynchronismParameterBind spm = new SynchronismParameterBind(parameter);

            // Only this one bind is added, so index 0 is the row every other member reads and
            // writes.
            m_paramBindlist.Add(spm);

            // 同期ツリーが変更された場合
            App.Doc.SynchronismTree.ChangedSynchronismTree += this.SynchronismTree_ChangedSynchronismTree;

            // Initialize runs only on this path, after the tree subscription.
            this.Initialize();
        }

        /// <summary>
        /// 他の軸の活性化、非活性化を連動して切り替えるプロパティ名のリスト
        /// </summary>
        public List<string> ChangeOtherEnabledPropertyNames { get; set; }

        /// <summary>
        /// 表示する構成パラメータを取得する。
        /// </summary>
        public List<SynchronismParameterBind> SynchronismParameters
        {
            // Returns the live list rather than a copy, so the grid and this class share the same
            // bind objects.
            get { return this.m_paramBindlist; }
        }

        /// <summary>
        /// 同期パラメータ設定画面のビュー
        /// </summary>
        public SynchronismParameterSettingView View { get; set; }

        /// <summary>
        /// 同期オン操作パラメータ.同期マスタ軸項目リスト
        /// </summary>
        public List<KeyValuePair<string, int>> SynchronismMasterAxis
        {
            // The list is built lazily. The first read calls UpdateSynchronismMasterItems, which
            // stores a list holding at least the 0 entry, so later reads return that cached list
            // until a tree change rebuilds it. If SynchronismParameters is empty, the build exits
            // early, the list stays empty and every read retries.
            get
            {
                // 一度もBindされていない場合はリストを作成する
                if (this.synchronismMasterAxis == null || this.synchronismMasterAxis.Count == 0)
                {
                    this.UpdateSynchronismMasterItems();
                }

                return this.synchronismMasterAxis;
            }

            set
            {
                // The setter only swaps the field and raises no notification;
                // UpdateSynchronismMasterItems raises it itself after assigning.
                this.synchronismMasterAxis = value;
            }
        }

        /// <summary>
        /// 同期外れ姿勢パラメータ.停止方式項目リスト
        /// </summary>
        public List<KeyValuePair<string, SynchronismParameter.StopMethod>> StopMethodlist
        {
            get
            {
                // Like every item-list property below, this getter builds a new list on each read.
                // Each entry pairs a resource string, shown as the label, with the value the combo
                // box writes back.
                return new List<KeyValuePair<string, SynchronismParameter.StopMethod>>
                {
                    new KeyValuePair<string, SynchronismParameter.StopMethod>(Properties.Resources.CM6003_00_00140, SynchronismParameter.StopMethod.StraightSpeedDown),
                    new KeyValuePair<string, SynchronismParameter.StopMethod>(Properties.Resources.CM6003_00_00040, SynchronismParameter.StopMethod.S_ShapedSpeedDown)
                };
            }
        }

        /// <summary>
        /// 同期グループ運転方式項目リスト
        /// </summary>
        public List<KeyValuePair<string, SynchronismParameter.SynchronismGroupOperatingMethod>> SynchronismGroupOperatingMethodList
        {
            get
            {
                // Three choices map one-to-one onto the three SynchronismGroupOperatingMethod
                // values listed, each with its own resource label.
                return new List<KeyValuePair<string, SynchronismParameter.SynchronismGroupOperatingMethod>>
                {
                    new KeyValuePair<string, SynchronismParameter.SynchronismGroupOperatingMethod>(Properties.Resources.DM0000_04_00050, SynchronismParameter.SynchronismGroupOperatingMethod.OccurrenceOfError),
                    new KeyValuePair<string, SynchronismParameter.SynchronismGroupOperatingMethod>(Properties.Resources.CM0000_00_00240, SynchronismParameter.SynchronismGroupOperatingMethod.OccurrenceOfWaring),
                    new KeyValuePair<string, SynchronismParameter.SynchronismGroupOperatingMethod>(Properties.Resources.CM6003_00_00100, SynchronismParameter.SynchronismGroupOperatingMethod.NotDifferenceCheck)
                };
            }
        }

        /// <summary>
        /// 使用／ 不使用のための項目リスト
        /// </summary>
        public List<KeyValuePair<string, bool>> UseList
        {
            get
            {
                // false takes the first label and true the second, so a combo bound here writes a
                // bool into the use flag it targets.
                return new List<KeyValuePair<string, bool>>
                {
                    new KeyValuePair<string, bool>(Properties.Resources.CM6003_00_00110, false),
                    new KeyValuePair<string, bool>(Properties.Resources.CM6003_00_00120, true)
                };
            }
        }

        /// <summary>
        /// 同期操作パラメータ.クラッチ/クラッチオンのトリガ項目リスト
        /// </summary>
        public List<KeyValuePair<string, ClutchSetting.ClutchOnTrigger>> ClutchOnTriggerList
        {
            get
            {
                // Only one entry is offered, so a combo bound here can hold only
                // RequestIOClutchOn.
                return new List<KeyValuePair<string, ClutchSetting.ClutchOnTrigger>>
                {
                    new KeyValuePair<string, ClutchSetting.ClutchOnTrigger>(Properties.Resources.CM6003_00_00030, ClutchSetting.ClutchOnTrigger.RequestIOClutchOn)
                };
            }
        }

        /// <summary>
        /// 同期操作パラメータ.クラッチ/クラッチオフのトリガ項目リスト
        /// </summary>
        public List<KeyValuePair<string, ClutchSetting.ClutchOffTrigger>> ClutchOffTriggerList
        {
            get
            {
                return new List<KeyValuePair<string, ClutchSetting.ClutchOffTrigger>>
                {
                    new KeyValuePair<string, ClutchSetting.ClutchOffTrigger>(Properties.Resources.CM6003_00_00020, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff),
                    new KeyValuePair<string, ClutchSetting.ClutchOffTrigger>(Properties.Resources.CM6003_00_00180, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase)
                };
            }
        }

        /// <summary>
        /// 同期操作パラメータ.クラッチ/クラッチオンの端子制御・エッジ選択のトリガ項目リスト
        /// </summary>
        public List<KeyValuePair<string, ClutchSetting.ClutchOnEdgeSelect>> ClutchOnEdgeSelectList
        {
            get
            {
                // Offers level, rising-edge and falling-edge triggering for clutch on.
                return new List<KeyValuePair<string, ClutchSetting.ClutchOnEdgeSelect>>()
                {
                    new KeyValuePair<string, ClutchSetting.ClutchOnEdgeSelect>(Properties.Resources.CM6003_00_00080, ClutchSetting.ClutchOnEdgeSelect.Level),
                    new KeyValuePair<string, ClutchSetting.ClutchOnEdgeSelect>(Properties.Resources.CM6003_00_00170, ClutchSetting.ClutchOnEdgeSelect.RisingEdge),
                    new KeyValuePair<string, ClutchSetting.ClutchOnEdgeSelect>(Properties.Resources.CM6003_00_00160, ClutchSetting.ClutchOnEdgeSelect.FallingEdge)
                };
            }
        }

        /// <summary>
        /// 同期操作パラメータ.クラッチ/クラッチオフの端子制御・エッジ選択のトリガ項目リスト
        /// </summary>
        public List<KeyValuePair<string, ClutchSetting.ClutchOffEdgeSelect>> ClutchOffEdgeSelectList
        {
            get
            {
                // Differs from the clutch-on edge list only in its first entry, Disable instead of
                // Level. The rising and falling labels reuse the same resource keys.
                return new List<KeyValuePair<string, ClutchSetting.ClutchOffEdgeSelect>>
                {
                    new KeyValuePair<string, ClutchSetting.ClutchOffEdgeSelect>(Properties.Resources.CM0000_00_00290, ClutchSetting.ClutchOffEdgeSelect.Disable),
                    new KeyValuePair<string, ClutchSetting.ClutchOffEdgeSelect>(Properties.Resources.CM6003_00_00170, ClutchSetting.ClutchOffEdgeSelect.RisingEdge),
                    new KeyValuePair<string, ClutchSetting.ClutchOffEdgeSelect>(Properties.Resources.CM6003_00_00160, ClutchSetting.ClutchOffEdgeSelect.FallingEdge)
                };
            }
        }

        /// <summary>
        /// 同期操作パラメータ.クラッチ/クラッチオンの方式
        /// </summary>
        public List<KeyValuePair<string, ClutchSetting.ClutchOnMethod>> ClutchOnMethodList
        {
            get
            {
                return new List<KeyValuePair<string, ClutchSetting.ClutchOnMethod>>
                {
                    new KeyValuePair<string, ClutchSetting.ClutchOnMethod>(Properties.Resources.CM6003_00_00070, ClutchSetting.ClutchOnMethod.Direct),
                    new KeyValuePair<string, ClutchSetting.ClutchOnMethod>(Properties.Resources.CM6003_00_00050, ClutchSetting.ClutchOnMethod.Slip)
                };
            }
        }

        /// <summary>
        /// 同期操作パラメータ.クラッチ/クラッチオフの方式
        /// </summary>
        public List<KeyValuePair<string, ClutchSetting.ClutchOffMethod>> ClutchOffMethodList
        {
            get
            {
                // Uses the same two labels as ClutchOnMethodList but carries ClutchOffMethod
                // values, so the two lists are not interchangeable on a binding.
                return new List<KeyValuePair<string, ClutchSetting.ClutchOffMethod>>
                {
                    new KeyValuePair<string, ClutchSetting.ClutchOffMethod>(Properties.Resources.CM6003_00_00070, ClutchSetting.ClutchOffMethod.Direct),
                    new KeyValuePair<string, ClutchSetting.ClutchOffMethod>(Properties.Resources.CM6003_00_00050, ClutchSetting.ClutchOffMethod.Slip)
                };
            }
        }

        /// <summary>
        /// 同期操作パラメータ.クラッチのスリップ方式
        /// </summary>
        public List<KeyValuePair<string, ClutchSetting.SlipMethod>> SlipMethodList
        {
            get
            {
                // A single choice, so the slip method can only be SlipTime through this list.
                return new List<KeyValuePair<string, ClutchSetting.SlipMethod>>
                {
                    new KeyValuePair<string, ClutchSetting.SlipMethod>(Properties.Resources.CM6003_00_00060, ClutchSetting.SlipMethod.SlipTime)
                };
            }
        }

        /// <summary>
        /// 同期操作パラメータ.クラッチのスリップカーブ
        /// </summary>
        public List<KeyValuePair<string, ClutchSetting.SlipCurve>> SlipCurveList
        {
            get
            {
                // A single choice, so the slip curve can only be Straight through this list.
                return new List<KeyValuePair<string, ClutchSetting.SlipCurve>>
                {
                    new KeyValuePair<string, ClutchSetting.SlipCurve>(Properties.Resources.CM6003_00_00130, ClutchSetting.SlipCurve.Straight)
                };
            }
        }

        /// <summary>
        /// イニシャライズ
        /// </summary>
        public override void Initialize()
        {
            // Each call creates a new list, replacing any earlier one, and fills it with eight
            // property names of the bind row.
            this.ChangeOtherEnabledPropertyNames = new List<string>();
            this.ChangeOtherEnabledPropertyNames.Add("MasterAxisNo");
            this.ChangeOtherEnabledPropertyNames.Add("IsElectronicGearUse");
            this.ChangeOtherEnabledPropertyNames.Add("IsClutchUse");
            this.ChangeOtherEnabledPropertyNames.Add("ClutchOnEdgeSelect");
            this.ChangeOtherEnabledPropertyNames.Add("ClutchOnMethod");
            this.ChangeOtherEnabledPropertyNames.Add("ClutchOffEdgeSelect");
            this.ChangeOtherEnabledPropertyNames.Add("ClutchOffMethod");
            this.ChangeOtherEnabledPropertyNames.Add("IsElectronicCamUse");
        }

        /// <summary>
        /// 入力可能な範囲を更新する
        /// </summary>
        /// <param name="recored">データレコード</param>
        public void UpdateInputRange(DataRecord recored)
        {
            Axis parent;

            App.Doc.AxisList.GetMainAxis(this.m_AxisNo, out parent);

            Axis axis = App.Doc.AxisList.FirstOrDefault(p => p.No == parent.SynchronismParameter.MasterAxisNo) as Axis;

            // 先行角度補正基準量の制限を更新する
            this.UpdateInputRangeAdvanceAngleCorrectionReferenceAmount(recored);

            // 先行角度補正基準速度の制限を更新する
            this.UpdateInputRangeAdvanceAngleCorrectionReferenceSpeed(recored);

            // Both fields' constraints are written before this notification, so anything refreshed
            // by it sees the new ranges.
            this.m_paramBindlist[0].RaiseUpdateInputRangePropertyChanged();
        }

        /// <summary>
        /// 先行角度補正基準量の入力可能な範囲を更新する
        /// 同期マスター軸の変更時に呼び出す
        /// </summary>
        /// <param name="recored">データレコード</param>
        public void UpdateInputRangeAdvanceAngleCorrectionReferenceAmount(DataRecord recored)
        {
            Axis parent;
            decimal MinInclusive = new decimal(-1, -1, -1, false, 0);
            decimal MaxInclusive = new decimal(-1, -1, -1, true, 0);
            string mask = string.Empty;

            // GetMainAxis resolves m_AxisNo through an out parameter. The master number is then
            // read from that axis's own SynchronismParameter, not from the bind row.
            App.Doc.AxisList.GetMainAxis(this.m_AxisNo, out parent);

            // A master number that matches no axis gives null and falls to the whole-number range.
            Axis axis = App.Doc.AxisList.FirstOrDefault(p => p.No == parent.SynchronismParameter.MasterAxisNo) as Axis;

            // With no master axis the field takes whole numbers from -1073741823 to 1073741823
            // under a ten-digit signed mask.
            if (axis == null)
            {
                MinInclusive = 1073741823;
                MaxInclusive = -1073741823;
                mask = "-nnnnnnnnnn";
            }
            else
            {
                // The master axis's unit setting, not this axis's, decides how many decimal places
                // the reference amount carries.
                switch (axis.Parameter.UnitSetting)
                {
                    case AxisParameter.AxisUnitSetting.Pulse:
                    case AxisParameter.AxisUnitSetting.Um2:
                    case AxisParameter.AxisUnitSetting.Degree2:
                        MinInclusive = 1073741823;
                        MaxInclusive = -1073741823;
                        mask = "-nnnnnnnnnn";

                        break;

                    case AxisParameter.AxisUnitSetting.Um:
                    case AxisParameter.AxisUnitSetting.Degree:
                        // The same raw count 1073741823 with scale 1 is 107374182.3. The mask
                        // "-nnnnnnnnn.n" has nine integer digits and one decimal to match it.
                        MinInclusive = new decimal(1073741823, 0, 0, false, 1);
                        MaxInclusive = new decimal(1073741823, 0, 0, true, 1);
                        mask = "-nnnnnnnnn.n";

                        break;

                    case AxisParameter.AxisUnitSetting.Inch:
                        // Scale 5 turns the same count into 10737.41823, matching five integer and
                        // five decimal digits in the mask. Inch2 below uses scale 4, giving
                        // 107374.1823 and a six-plus-four mask.
                        MinInclusive = new decimal(1073741823, 0, 0, false, 5);
                        MaxInclusive = new decimal(1073741823, 0, 0, true, 5);
                        mask = "-nnnnn.nnnnn";

                        break;

                    case AxisParameter.AxisUnitSetting.Inch2:
                        MinInclusive = new decimal(1073741823, 0, 0, false, 4);
                        MaxInclusive = new decimal(1073741823, 0, 0, true, 4);
                        mask = "-nnnnnn.nnnn";

                        break;

                    // Any unit setting not listed above gets the same whole-number range as Pulse.
                    default:
                        MinInclusive = 1073741823;
                        MaxInclusive = -1073741823;
                        mask = "-nnnnnnnnnn";

                        break;
                }
            }

            // The local named MinInclusive holds the upper value and is written to the
            // constraint's MaxInclusive; MaxInclusive holds the lower value and goes to
            // MinInclusive. For a Um master the field therefore accepts -107374182.3 to
            // 107374182.3. The cast expects the column to be a NumericField.
            recored.Cells["AdvanceAngleCorrectionReferenceAmount"].Field.ValueConstraint.MaxInclusive = MinInclusive;
            recored.Cells["AdvanceAngleCorrectionReferenceAmount"].Field.ValueConstraint.MinInclusive = MaxInclusive;
            (recored.Cells["AdvanceAngleCorrectionReferenceAmount"].Field as NumericField).Mask = mask;
        }

        /// <summary>
        /// 先行角度補正基準速度の入力可能な範囲を更新する
        /// 同期マスター軸の変更時に呼び出す
        /// </summary>
        /// <param name="recored">データレコード</param>
        public void UpdateInputRangeAdvanceAngleCorrectionReferenceSpeed(DataRecord recored)
        {
            Axis parent;
            decimal MinInclusive = new decimal(-1, -1, -1, false, 0);
            decimal MaxInclusive = new decimal(-1, -1, -1, true, 0);
            string mask = string.Empty;

            App.Doc.AxisList.GetMainAxis(this.m_AxisNo, out parent);

            Axis axis = App.Doc.AxisList.FirstOrDefault(p => p.No == parent.SynchronismParameter.MasterAxisNo) as Axis;

            // With no master axis the speed is a whole number from 1 to int.MaxValue (2147483647)
            // under an unsigned ten-digit mask.
            if (axis == null)
            {
                MinInclusive = int.MaxValue;
                MaxInclusive = 1;
                mask = "nnnnnnnnnn";
            }
            else
            {
                switch (axis.Parameter.UnitSetting)
                {
                    // The grouping differs from the amount method: here Um joins Pulse with
                    // whole-number speeds, while Degree and Degree2 take three decimals.
                    case AxisParameter.AxisUnitSetting.Pulse:
                    case AxisParameter.AxisUnitSetting.Um:
                    case AxisParameter.AxisUnitSetting.Um2:
                        MinInclusive = int.MaxValue;
                        MaxInclusive = 1;
                        mask = "nnnnnnnnnn";

                        break;

                    case AxisParameter.AxisUnitSetting.Inch:
                    case AxisParameter.AxisUnitSetting.Inch2:
                    case AxisParameter.AxisUnitSetting.Degree:
                    case AxisParameter.AxisUnitSetting.Degree2:
                        // int.MaxValue at scale 3 is 2147483.647 and 1 at scale 3 is 0.001. The
                        // field therefore takes 0.001 to 2147483.647 under a seven-integer,
                        // three-decimal mask.
                        MinInclusive = new decimal(int.MaxValue, 0, 0, false, 3);
                        MaxInclusive = new decimal(1, 0, 0, false, 3);
                        mask = "nnnnnnn.nnn";

                        break;

                    default:
                        MinInclusive = int.MaxValue;
                        MaxInclusive = 1;
                        mask = "nnnnnnnnnn";

                        break;
                }
            }

            // As in the amount method, the local named MinInclusive carries the upper value into
            // MaxInclusive. The lower bound is 1 or 0.001, so zero and negative speeds fall
            // outside the constraint.
            recored.Cells["AdvanceAngleCorrectionReferenceSpeed"].Field.ValueConstraint.MaxInclusive = MinInclusive;
            recored.Cells["AdvanceAngleCorrectionReferenceSpeed"].Field.ValueConstraint.MinInclusive = MaxInclusive;
            (recored.Cells["AdvanceAngleCorrectionReferenceSpeed"].Field as NumericField).Mask = mask;
        }

        /// <summary>
        /// AxisCopyイベント発生時に呼出される
        /// </summary>
        /// <param name="xamDataGrid">データグリッド</param>
        /// <param name="sourceAxis">軸</param>
        /// <param name="targetAxisNo">ターゲットの軸</param>
        /// <returns>処理結果</returns>
        public bool AxisCopy(XamDataGridEx xamDataGrid, Axis sourceAxis, int targetAxisNo)
        {
            return false;
        }

        /// <summary>
        /// ItemCopyイベント発生時に呼出される
        /// </summary>
        /// <param name="xamDataGrid">データグリッド</param>
        /// <param name="sourceAxis">軸</param>
        /// <param name="sourceCell">セル</param>
        /// <param name="targetAxisNo">ターゲットの軸</param>
        /// <returns>処理結果</returns>
        public bool ItemCopy(XamDataGridEx xamDataGrid, Axis sourceAxis, Cell sourceCell, int targetAxisNo)
        {
            return false;
        }

        /// <summary>
        /// 画面を破棄する
        /// </summary>
        /// <param name="disposing">Dispose呼び出しの識別フラグ</param>
        protected override void Dispose(bool disposing)
        {
            // Removes the handler added by the parameterized constructor. Removing a handler that
            // was never added leaves the event unchanged, so instances from the other constructors
            // pass through here too.
            App.Doc.SynchronismTree.ChangedSynchronismTree -= this.SynchronismTree_ChangedSynchronismTree;
            // View is dereferenced here, so it must be set before Dispose runs.
            this.PropertyChanged -= this.View.ViewModel_PropertyChanged;
            this.ChangeOtherEnabledPropertyNames = null;
            // Once these fields are null, SynchronismParameters returns null, and a later read of
            // SynchronismMasterAxis starts a rebuild that exits at its first check.
            this.m_paramBindlist = null;
            this.View = null;
            this.synchronismMasterAxis = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// 同期オン操作パラメータ.同期マスタ軸項目リストの更新
        /// </summary>
        private void UpdateSynchronismMasterItems()
        {
            // The build needs the bind row to know which axis to exclude and validate. Without it,
            // the cached list is left as it was.
            if (this.SynchronismParameters == null || this.SynchronismParameters.Count == 0)
            {
                return;
            }

            List<KeyValuePair<string, int>> synchronismMasterAxisList = new List<KeyValuePair<string, int>>();

            // 同期オン操作をしない
            synchronismMasterAxisList.Add(new KeyValuePair<string, int>(Properties.Resources.CM6003_00_00150, 0));

            // 現在設定されている同期マスタ軸を選択肢から除去するため、親が存在する子の軸番号リストを取得
            List<int> childAxisList = App.Doc.SynchronismTree.TreeWholeList.Where(x => x.Master != null).Select(x => x.AxisNo).ToList();

            // 存在する軸番号のリストを取得
            List<int> validAxisNoList = App.Doc.AxisList.Select(x => x.No).ToList();

            // 制御軸が同期マスタ軸として使われているかチェック
            var controlledAxis = App.Doc.SynchronismTree.TreeWholeList.Where(x => x.Master != null);
            // Axes are offered only if no tree node with a master names this axis as its master.
            // If this axis already drives another, the list keeps just the 0 entry and the check
            // below clears its master setting.
            if (controlledAxis == null ||
                controlledAxis.All(x => x.Master.AxisNo != this.SynchronismParameters[0].No))
            {
                // 軸番号1～64の項目リストの作成
                for (int idx = 1; idx <= 64; idx++)
                {
                    // 選択中の制御軸、親が存在している、存在しない軸除去
                    if (idx != this.SynchronismParameters[0].No && childAxisList.Contains(idx) == false && validAxisNoList.Contains(idx))
                    {
                        // For example, for axis 3 with axes 1, 2, 4 and 5 existing, where axis 5
                        // already has a master, the entries are 0, 1, 2 and 4. Axis 3 is excluded
                        // as itself and axis 5 because it already has a master.
                        synchronismMasterAxisList.Add(new KeyValuePair<string, int>(string.Format(Properties.Resources.CM0000_00_00230, idx), idx));
                    }
                }

                // 軸番号50xx系の項目リストの作成
                for (int idx = 1; idx <= 32; idx++)
                {
                    // 存在しない軸除去
                    if (validAxisNoList.Contains(idx + 100))
                    {
                        // Numbers 101 to 132 are checked. Each existing one is offered with idx in
                        // its label and idx + 100 as its value, so axis 105 is labelled with 5 but
                        // stored as 105.
                        synchronismMasterAxisList.Add(new KeyValuePair<string, int>(string.Format(Properties.Resources.CM6003_00_00090, idx), idx + 100));
                    }
                }
            }

            // Assigning through the property replaces the cached list. Its setter raises nothing,
            // hence the explicit notification at the end.
            this.SynchronismMasterAxis = synchronismMasterAxisList;

            // 現在設定されている同期マスタ軸が項目リストに含まれていない場合は、設定を解除する
            if (this.SynchronismMasterAxis.All(x => x.Value != this.SynchronismParameters[0].MasterAxisNo))
            {
                // If the stored master is no longer offered, for instance because it gained a
                // master of its own or was removed, the bind's master is reset to 0, the first
                // entry's value.
                this.SynchronismParameters[0].MasterAxisNo = 0;
            }

            // 選択肢更新の通知
            this.RaisePropertyChanged("SynchronismMasterAxis");
        }

        /// <summary>
        /// 同期ツリーが変更された場合
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void SynchronismTree_ChangedSynchronismTree(object sender, System.EventArgs e)
        {
            // If the edited axis has been removed from AxisList, the rebuild is skipped and the
            // old list stays. With no bind row the rebuild still runs but returns at its first
            // check.
            if (this.SynchronismParameters != null && this.SynchronismParameters.Count > 0)
            {
                if (App.Doc.AxisList.All(x => x.No != this.SynchronismParameters[0].No))
                {
                    return;
                }
            }

            // Any other tree change rebuilds the list, which may clear MasterAxisNo on the bind
            // and always raises the list's change notification.
            this.UpdateSynchronismMasterItems();
        }
    }
}

/*
 * Backs the axis parameter grid. It builds the list of AxisParameter rows the grid shows, supplies
 * the text/enum pairs for its drop-down columns, copies cell values from one axis row to another,
 * and reacts to unit changes. Initialize reads the supplement groups and AxisList from App.Doc and
 * places grouped axes first, followed by all the rest. It detaches property-change listeners
 * before swapping the list and reattaches them afterwards. AxisCopy passes each editable bound
 * cell of the source row to ItemCopy. ItemCopy temporarily changes properties on the source axis's
 * parameter to test whether the cell would still be enabled and in range under the target's
 * settings, then restores them. axis_PropertyChanged spreads a UnitSetting change across the
 * axis's supplement group and refreshes the views that depend on the unit.
 */
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Editors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Properties;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// 軸パラメータ設定のViewModel
    /// </summary>
    public class AxisParameterSettingViewModel : UserControlViewModel, IXamDataGridInformation
    {

        /// <summary>
        /// 軸管理
        /// </summary>
        private AxisList m_axies;

        /// <summary>
        /// 軸パラメータリスト
        /// </summary>
        private AxisParameterList m_params;

        /// <summary>
        /// 他の項目の編集可否に影響するプロパティ名のリスト
        /// </summary>
        public System.Collections.Generic.List<string> ChangeOtherEnabledPropertyNames
        {
            // Filled by the constructor with four property names. ItemCopy reads each one by
            // reflection, so a name that is not a property of the target's type makes every item
            // copy fail.
            get; set;
        }

        /// <summary>
        /// 軸パラメータリスト
        /// </summary>
        public AxisParameterList AxisParameters
        {
            get
            {
                return m_params;
            }
            set
            {
                // This is a reference comparison. Assigning the same list instance raises no
                // PropertyChanged and does not rebind the grid; Initialize always assigns a new
                // instance, so it always notifies.
                if (m_params == value)
                {
                    return;
                }

                m_params = value;
                this.RaisePropertyChanged("AxisParameters");
            }
        }

        /// <summary>
        /// 仮想軸用に編集不可の行のリスト
        /// </summary>
        public List<string> VirtualAxisEditDenyList
        {
            // Grid field names that ItemCopy refuses to copy when exactly one of the source and
            // target is a normal axis.
            get; set;
        }

        public AxisParameterSettingViewModel() : base()
        {

            // With a document present, this instance registers itself as the document's
            // AxisParamSettingView and builds the real rows. Without one, it gets a single default
            // AxisParameter so the grid still has a row, and no listeners are attached.
            if (App.Doc != null)
            {
                App.Doc.AxisParamSettingView = this;

                this.Initialize();
            }
            else
            {
                this.AxisParameters = new AxisParameterList { new AxisParameter() };
            }

            // These lists are built after Initialize has run. Only ItemCopy reads them, so their
            // contents matter only once a copy is requested.
            this.ChangeOtherEnabledPropertyNames = new System.Collections.Generic.List<string>();
            this.ChangeOtherEnabledPropertyNames.Add("UnitSetting");
            this.ChangeOtherEnabledPropertyNames.Add("LimitSwitch");
            this.ChangeOtherEnabledPropertyNames.Add("AuxiliaryOutput");
            this.ChangeOtherEnabledPropertyNames.Add("OriginReturnCode");

            #region 仮想軸用に編集不可項目を定義
            //今後仮想軸に対して編集をかけるのは絶対NGのリスト
            this.VirtualAxisEditDenyList = new System.Collections.Generic.List<string>();
            // Entries are compared with sourceCell.Field.Name, so each must equal the grid field
            // name exactly or it has no effect.
            this.VirtualAxisEditDenyList.Add("CwCcwDirectionSetting");
            this.VirtualAxisEditDenyList.Add("LimitSwitch");
            this.VirtualAxisEditDenyList.Add("LimitSwitchConnection");
            this.VirtualAxisEditDenyList.Add("LimitPlusLogic");
            this.VirtualAxisEditDenyList.Add("LimitMinusLogic");
            this.VirtualAxisEditDenyList.Add("MoveDistanceCheckOperation");
            this.VirtualAxisEditDenyList.Add("MoveDistanceCheckPulse");
            this.VirtualAxisEditDenyList.Add("OriginReturnCode");
            this.VirtualAxisEditDenyList.Add("NearOriginLogic");
            this.VirtualAxisEditDenyList.Add("ContactStopperTorqueJudgmentValue");
            this.VirtualAxisEditDenyList.Add("ContactStopperJudgmentTime");
            this.VirtualAxisEditDenyList.Add("OriginReturnDirection");
            this.VirtualAxisEditDenyList.Add("OriginReturnSpeedUpTime");
            this.VirtualAxisEditDenyList.Add("OriginReturnSpeedDownTime");
            this.VirtualAxisEditDenyList.Add("OriginReturnTargetSpeedDisp");
            this.VirtualAxisEditDenyList.Add("OriginReturnCreepSpeedDisp");
            this.VirtualAxisEditDenyList.Add("LimitStopSpeedDownTime");

            #endregion
        }

        #region UI定数設定

        /// <summary>
        /// 座標単位の選択肢
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.AxisUnitSetting>> AxisCoordinateUnitItems
        {
            // Each of these choice properties builds a new collection on every get. The key is the
            // text shown in the drop-down and the value is the enum stored in AxisParameter; the
            // list order is the display order.
            get
            {
                // Unlike the other choice lists, these labels are literal strings rather than
                // resource lookups, so they read the same under every culture. Each unit family
                // appears twice with a different minimum step.
                return new ObservableCollection<KeyValuePair<string, AxisParameter.AxisUnitSetting>>
                {
                    new KeyValuePair<string, AxisParameter.AxisUnitSetting>("P:pulse", AxisParameter.AxisUnitSetting.Pulse),
                    new KeyValuePair<string, AxisParameter.AxisUnitSetting>("M:um[Min0.1]", AxisParameter.AxisUnitSetting.Um),
                    new KeyValuePair<string, AxisParameter.AxisUnitSetting>("M:um[Min1]", AxisParameter.AxisUnitSetting.Um2),
                    new KeyValuePair<string, AxisParameter.AxisUnitSetting>("I:inch[Min0.00001]", AxisParameter.AxisUnitSetting.Inch),
                    new KeyValuePair<string, AxisParameter.AxisUnitSetting>("I:inch[Min0.0001]", AxisParameter.AxisUnitSetting.Inch2),
                    new KeyValuePair<string, AxisParameter.AxisUnitSetting>("D:degree[Min0.1]", AxisParameter.AxisUnitSetting.Degree),
                    new KeyValuePair<string, AxisParameter.AxisUnitSetting>("D:degree[Min1]", AxisParameter.AxisUnitSetting.Degree2)
                };
            }
        }

        /// <summary>
        /// 有効・無効の選択肢
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.EnabledDisabled>> EnabledDisabledItems
        {
            get
            {
                // The Disabled label uses the same resource key, CM6002_00_00070, as
                // JudgementFlag.Disabled in JudgementPatternItems.
                return new ObservableCollection<KeyValuePair<string, AxisParameter.EnabledDisabled>>
                {
                    new KeyValuePair<string, AxisParameter.EnabledDisabled>(Resources.CM6002_00_00070, AxisParameter.EnabledDisabled.Disabled),
                    new KeyValuePair<string, AxisParameter.EnabledDisabled>(Resources.CM6002_00_00010, AxisParameter.EnabledDisabled.Enabled)
                };
            }
        }

        /// <summary>
        /// スイッチ論理の選択肢
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.SwitchLogic>> SwitchLogicItems
        {
            get
            {
                return new ObservableCollection<KeyValuePair<string, AxisParameter.SwitchLogic>>
                {
                    new KeyValuePair<string, AxisParameter.SwitchLogic>(Resources.CM6002_00_00090, AxisParameter.SwitchLogic.NormalOpen),
                    new KeyValuePair<string, AxisParameter.SwitchLogic>(Resources.CM6002_00_00080, AxisParameter.SwitchLogic.NormalClose)
                };
            }
        }

        /// <summary>
        /// 補助出力モードの選択肢
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.AuxiliaryOutputMode>> AuxiliaryOutputModeItems
        {
            get
            {
                return new ObservableCollection<KeyValuePair<string, AxisParameter.AuxiliaryOutputMode>>
                {
                    new KeyValuePair<string, AxisParameter.AuxiliaryOutputMode>(Resources.CM6002_00_00060, AxisParameter.AuxiliaryOutputMode.Unused),
                    new KeyValuePair<string, AxisParameter.AuxiliaryOutputMode>(Resources.CM6002_00_00110, AxisParameter.AuxiliaryOutputMode.WithMode),
                    new KeyValuePair<string, AxisParameter.AuxiliaryOutputMode>(Resources.CM6002_00_00020, AxisParameter.AuxiliaryOutputMode.DelayMode)
                };
            }
        }

        /// <summary>
        /// チェック時動作の選択肢
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.CheckOperation>> CheckOperationItems
        {
            get
            {
                return new ObservableCollection<KeyValuePair<string, AxisParameter.CheckOperation>>
                {
                    new KeyValuePair<string, AxisParameter.CheckOperation>(Resources.CM6002_00_00260, AxisParameter.CheckOperation.Error),
                    new KeyValuePair<string, AxisParameter.CheckOperation>(Resources.CM6002_00_00270, AxisParameter.CheckOperation.Warning),
                    new KeyValuePair<string, AxisParameter.CheckOperation>(Resources.CM6002_00_00280, AxisParameter.CheckOperation.Nothing)
                };
            }
        }

        /// <summary>
        /// 原点復帰コードの選択肢
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.ReturnCode>> ReturnCodeItems
        {
            get
            {
                // Ten return codes in display order, which does not follow the resource key
                // numbering: for example, CM6002_00_00161 comes last after 00162 and 00163.
                return new ObservableCollection<KeyValuePair<string, AxisParameter.ReturnCode>>
                {
                    new KeyValuePair<string, AxisParameter.ReturnCode>(Resources.CM6002_00_00030, AxisParameter.ReturnCode.Dog1),
                    new KeyValuePair<string, AxisParameter.ReturnCode>(Resources.CM6002_00_00040, AxisParameter.ReturnCode.Dog2),
                    new KeyValuePair<string, AxisParameter.ReturnCode>(Resources.CM6002_00_00050, AxisParameter.ReturnCode.Dog3),
                    new KeyValuePair<string, AxisParameter.ReturnCode>(Resources.CM6002_00_00055, AxisParameter.ReturnCode.Dog4),
                    new KeyValuePair<string, AxisParameter.ReturnCode>(Resources.CM6002_00_00140, AxisParameter.ReturnCode.Limit1),
                    new KeyValuePair<string, AxisParameter.ReturnCode>(Resources.CM6002_00_00150, AxisParameter.ReturnCode.Limit2),
                    new KeyValuePair<string, AxisParameter.ReturnCode>(Resources.CM6002_00_00160, AxisParameter.ReturnCode.Origin),
                    new KeyValuePair<string, AxisParameter.ReturnCode>(Resources.CM6002_00_00162, AxisParameter.ReturnCode.ContactStopper1),
                    new KeyValuePair<string, AxisParameter.ReturnCode>(Resources.CM6002_00_00163, AxisParameter.ReturnCode.ContactStopper2),
                    new KeyValuePair<string, AxisParameter.ReturnCode>(Resources.CM6002_00_00161, AxisParameter.ReturnCode.DataSet)
                };
            }
        }

        /// <summary>
        /// 原点復帰方向の選択肢
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.ReturnDirection>> ReturnDirectionItems
        {
            get
            {
                return new ObservableCollection<KeyValuePair<string, AxisParameter.ReturnDirection>>
                {
                    new KeyValuePair<string, AxisParameter.ReturnDirection>(Resources.CM6002_00_00120, AxisParameter.ReturnDirection.LimitMinus),
                    new KeyValuePair<string, AxisParameter.ReturnDirection>(Resources.CM6002_00_00130, AxisParameter.ReturnDirection.LimitPlus)
                };
            }
        }

        /// <summary>
        /// 加減速パターンの選択肢
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.SpeedUpDownPattern>> SpeedUpDownPatternItems
        {
            get
            {
                return new ObservableCollection<KeyValuePair<string, AxisParameter.SpeedUpDownPattern>>
                {
                    new KeyValuePair<string, AxisParameter.SpeedUpDownPattern>(Resources.CM6002_00_00170, AxisParameter.SpeedUpDownPattern.StraightLine),
                    new KeyValuePair<string, AxisParameter.SpeedUpDownPattern>(Resources.CM6002_00_00100, AxisParameter.SpeedUpDownPattern.S_Shaped)
                };
            }
        }

        /// <summary>
        /// CW/CCW方向の選択肢
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.CwCcwDirection>> CwCcwDirectionPatternItems
        {
            get
            {
                return new ObservableCollection<KeyValuePair<string, AxisParameter.CwCcwDirection>>
                {
                    new KeyValuePair<string, AxisParameter.CwCcwDirection>(Resources.CM6002_00_00180, AxisParameter.CwCcwDirection.CwDirectionPlus),
                    new KeyValuePair<string, AxisParameter.CwCcwDirection>(Resources.CM6002_00_00190, AxisParameter.CwCcwDirection.CcwDirectionPlus)
                };
            }
        }

        /// <summary>
        /// リミットスイッチ結線の選択肢
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.LimitSwitchConnetWay>> LimitSwitchConnectionPatternItems
        {
            get
            {
                return new ObservableCollection<KeyValuePair<string, AxisParameter.LimitSwitchConnetWay>>
                {
                    new KeyValuePair<string, AxisParameter.LimitSwitchConnetWay>(Resources.CM6002_00_00200, AxisParameter.LimitSwitchConnetWay.Standard),
                    new KeyValuePair<string, AxisParameter.LimitSwitchConnetWay>(Resources.CM6002_00_00210, AxisParameter.LimitSwitchConnetWay.Reverse)
                };
            }
        }

        /// <summary>
        /// 判定方法の選択肢
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.JudgementFlag>> JudgementPatternItems
        {
            get
            {
                return new ObservableCollection<KeyValuePair<string, AxisParameter.JudgementFlag>>
                {
                    new KeyValuePair<string, AxisParameter.JudgementFlag>(Resources.CM6002_00_00070, AxisParameter.JudgementFlag.Disabled),
                    new KeyValuePair<string, AxisParameter.JudgementFlag>(Resources.CM6002_00_00220, AxisParameter.JudgementFlag.Error),
                    new KeyValuePair<string, AxisParameter.JudgementFlag>(Resources.CM6002_00_00230, AxisParameter.JudgementFlag.Warning)
                };
            }
        }

        /// <summary>
        /// 動作方向の選択肢
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.MovementDirection>> MotionDirectionPatternItems
        {
            get
            {
                return new ObservableCollection<KeyValuePair<string, AxisParameter.MovementDirection>>
                {
                    new KeyValuePair<string, AxisParameter.MovementDirection>(Resources.CM6002_00_00240, AxisParameter.MovementDirection.DirectionPlus),
                    new KeyValuePair<string, AxisParameter.MovementDirection>(Resources.CM6002_00_00250, AxisParameter.MovementDirection.DirectionMinus)
                };
            }
        }

        /// <summary>
        /// 判定値単位の選択肢
        /// </summary>
        public ObservableCollection<KeyValuePair<string, AxisParameter.JudgementValueUnit>> JudgementValueUnitItems
        {
            get
            {
                return new ObservableCollection<KeyValuePair<string, AxisParameter.JudgementValueUnit>>
                {
                    new KeyValuePair<string, AxisParameter.JudgementValueUnit>(Resources.CM6002_00_00290, AxisParameter.JudgementValueUnit.RpmDividedBy10),
                    new KeyValuePair<string, AxisParameter.JudgementValueUnit>(Resources.CM6002_00_00300, AxisParameter.JudgementValueUnit.CommandUnitPerSecond)
                };
            }
        }

        #endregion

        /// <summary>
        /// 初期化処理を行う
        /// </summary>
        public override void Initialize()
        {

            // Handlers are removed from the current rows before the list is cleared and replaced,
            // then added to the new list at the end, so no row carries them twice.
            this.RemoveListerHandler();

            if (m_params != null)
            {
                // The old list is emptied in place, so anything still holding that instance sees
                // it empty after Initialize.
                m_params.Clear();
            }

            var parameterViewList = new AxisParameterList();

            #region 未使用軸内容移動ロジック

            // Collects the axis numbers in use by supplement groups, in group order and then in
            // each group's axis order.
            System.Collections.Generic.List<int> supplementAxisNoList = new System.Collections.Generic.List<int>();

            //補間グループで使用中の軸を抽出
            var gourpList = App.Doc.SupplementGroupList;

            for (int groupIndex = 0; groupIndex < gourpList.Count; groupIndex++)
            {
                var group = gourpList[groupIndex];

                // A group holds four axis slots; the first 4 - FreeAxisCount entries of its
                // AxisList count as used. For example, FreeAxisCount 1 collects indexes 0 to 2,
                // and FreeAxisCount 4 collects none.
                for (int axisIndex = 0; axisIndex < (4 - group.FreeAxisCount); axisIndex++)
                {
                    var axisData = group.AxisList[axisIndex];
                    supplementAxisNoList.Add(axisData.No);
                }
            }

            m_axies = App.Doc.AxisList;
            var paramList = m_axies.AxisParamList;

            // First pass: for each grouped axis number, the first parameter with that No is
            // appended, so grouped axes appear at the top in group order. A number with no
            // matching parameter adds no row.
            for (int supplementAxisNo = 0; supplementAxisNo < supplementAxisNoList.Count; supplementAxisNo++)
            {
                var axisNo = supplementAxisNoList[supplementAxisNo];

                for (int axisPramIndex = 0; axisPramIndex < paramList.Count; axisPramIndex++)
                {
                    var param = paramList[axisPramIndex] as AxisParameter;

                    if (axisNo == param.No)
                    {
                        parameterViewList.Add(param);
                        break;
                    }
                }
            }

            // Second pass: every parameter whose No was not collected is appended in AxisParamList
            // order. For example, parameters 0 to 7 with grouped axes [2, 5] give rows 2, 5, 0, 1,
            // 3, 4, 6, 7.
            for (int axisPramIndex = 0; axisPramIndex < paramList.Count; axisPramIndex++)
            {
                var param = paramList[axisPramIndex] as AxisParameter;

                if (!supplementAxisNoList.Contains(param.No))
                {
                    parameterViewList.Add(param);
                }
            }

            #endregion

            // Assigning through the property raises the AxisParameters change so the grid rebinds
            // to the reordered list.
            this.AxisParameters = parameterViewList;

            this.AddListerHandler(m_params);
        }

        /// <summary>
        /// 軸コピー
        /// </summary>
        /// <param name="xamDataGrid"></param>
        /// <param name="sourceAxis"></param>
        /// <param name="targetAxisNo"></param>
        /// <returns></returns>
        public bool AxisCopy(XamDataGridEx xamDataGrid, Axis sourceAxis, int targetAxisNo)
        {

            //コピー元の行を取得
            var sourceDataRecord = xamDataGrid.Records.FirstOrDefault(x => (x as DataRecord).DataItem == sourceAxis.Parameter) as DataRecord;
            // The source row is the grid record whose DataItem is this exact sourceAxis.Parameter
            // instance. If no such record exists, nothing is copied.
            if (sourceDataRecord == null)
            {
                return false;
            }

            //コピー元行のＣｅｌｌを順番にコピー
            var isCopy = false;
            // Only bound fields whose AllowEdit is not explicitly false are tried; an unset
            // AllowEdit counts as editable. Each cell is tried on its own, and the result is true
            // if at least one cell was copied, even when others were refused.
            foreach (var sourceCell in sourceDataRecord.Cells.Where(x => !x.IsUnbound).Where(x => x.Field.AllowEdit != false))
            {
                isCopy |= this.ItemCopy(xamDataGrid, sourceAxis, sourceCell, targetAxisNo);
            }

            return isCopy;
        }

        /// <summary>
        /// 項目コピー
        /// </summary>
        /// <param name="xamDataGrid"></param>
        /// <param name="sourceAxis"></param>
        /// <param name="sourceCell"></param>
        /// <param name="targetAxisNo"></param>
        /// <returns></returns>
        public bool ItemCopy(XamDataGridEx xamDataGrid, Axis sourceAxis, Cell sourceCell, int targetAxisNo)
        {

            //コピー先の軸
            var target = (App.Doc.AxisList.FirstOrDefault(x => x.No == targetAxisNo) as Axis).Parameter;
            // The target axis is found by number in App.Doc.AxisList. Without a Parameter there is
            // nothing to write to.
            if (target == null)
            {
                return false;
            }

            //項目名
            var fieldName = sourceCell.Field.Name;
            //値
            var sourceValue = sourceCell.Value;

            //コピー元の項目が編集できない場合はfalse
            var editor = CellValuePresenter.FromCell(sourceCell);

            // A source cell with no CellValuePresenter, or whose cell or editor is disabled, is
            // not copied. This same editor is re-checked below after values are swapped.
            if (editor == null || sourceCell.IsEnabled == false || editor.Editor.IsEnabled == false)
            {

                return false;
            }
            // The target row is matched by axis No. Its record index and the cell in the same
            // field give the row and column used for change tracking further down.
            var targetRecord = xamDataGrid.Records.FirstOrDefault(x => ((x as DataRecord).DataItem as AxisBase).No == target.No) as DataRecord;
            if (targetRecord == null)
            {
                return false;
            }
            var targetRecordIndex = targetRecord.Index;
            var targetCell = targetRecord.Cells.FirstOrDefault(x => x.Field == sourceCell.Field);

            //コピー先の軸に影響する項目が編集できない場合はfalse
            foreach (var changeOtherEnabledPropName in this.ChangeOtherEnabledPropertyNames)
            {
                // For each listed property, the source parameter briefly takes the target's value,
                // and the source cell's and editor's enabled state decide whether this item would
                // be editable on the target. The original value is put back on both the refuse
                // path and the continue path.
                var pi2 = target.GetType().GetProperty(changeOtherEnabledPropName);
                if (pi2 == null)
                {
                    // A listed name missing from the target's type refuses this item.
                    return false;
                }
                var backup = pi2.GetValue(sourceAxis.Parameter, null);
                var targetValue2 = pi2.GetValue(target, null);

                pi2.SetValue(sourceAxis.Parameter, targetValue2, null);

                if (sourceCell.IsEnabled == false || editor.Editor.IsEnabled == false)
                {

                    pi2.SetValue(sourceAxis.Parameter, backup, null);
                    return false;
                }

                pi2.SetValue(sourceAxis.Parameter, backup, null);
            }

            //仮想軸には適応不能な項目がコピーされる場合はfalse
            if (target.IsNormalAxis != sourceAxis.Parameter.IsNormalAxis)
            {
                // The deny list applies only across kinds, normal to non-normal or the reverse.
                // Between two axes of the same kind, every field passes this check.
                if (this.VirtualAxisEditDenyList.Contains(sourceCell.Field.Name))
                {
                    return false;
                }
            }
            //数値項目はコピー先の単位設定での入力範囲を確認
            if (editor.Editor is XamNumericEditor)
            {
                // For numeric cells, the source's UnitSetting is switched to the target's so that
                // the editor's ValueConstraint shows the limits for the target's unit. The value
                // is then tested against every bound that is set, and the original unit is
                // restored on both paths. For example, with MaxInclusive 100, 150 is refused; with
                // MaxExclusive 100, 100 is refused.
                var unit = sourceAxis.Parameter.UnitSetting;
                sourceAxis.Parameter.UnitSetting = target.UnitSetting;

                var nev = editor.Editor as XamNumericEditor;

                var dValue = Convert.ToDouble(sourceValue);

                if ((nev.ValueConstraint.MaxInclusive != null && Convert.ToDouble(nev.ValueConstraint.MaxInclusive) < dValue)
                       || (nev.ValueConstraint.MinInclusive != null && Convert.ToDouble(nev.ValueConstraint.MinInclusive) > dValue)
                       || (nev.ValueConstraint.MaxExclusive != null && Convert.ToDouble(nev.ValueConstraint.MaxExclusive) <= dValue)
                       || (nev.ValueConstraint.MinExclusive != null && Convert.ToDouble(nev.ValueConstraint.MinExclusive) >= dValue))
                {

                    sourceAxis.Parameter.UnitSetting = unit;

                    return false;
                }

                sourceAxis.Parameter.UnitSetting = unit;
            }

            //コピー先のPropertyInfoが存在しない場合はfalse
            var pi = target.GetType().GetProperty(fieldName);
            // The copied property is looked up by grid field name, so a field without a same-named
            // property on the target cannot be copied.
            if (pi == null)
            {
                return false;
            }



            // The grid's DataContext view model, the target cell's column index and the target
            // record index together address the cell in App.Doc.Initial.
            var exVm = (ViewModelBase)xamDataGrid.DataContext;
            var tergetColimnsindex = targetCell.Field.Index;
            var targetone = pi.GetValue(target, null);

            //コピー元、コピー先の値が同じ場合は状態変化を行わない
            //置きかえた時にチェンジフラグを設定
            if (false == sourceValue.Equals(targetone))
            {

                // Only when the values differ and the target cell is still unchanged from its
                // initial state is the current target value stored as the initial value before it
                // is overwritten. This lets App.Doc.Initial report the cell as changed afterwards;
                // equal values skip this step.
                if (App.Doc.Initial.GetCellChangedState(exVm, tergetColimnsindex, targetRecordIndex, targetone) == InitialDatas.ChangedState.NoChangeFromInitial)
                {
                    App.Doc.Initial.SetInitialData(exVm, tergetColimnsindex, targetRecordIndex, targetone);
                }
            }

            // The value is written by reflection whether or not it differed, and true means this
            // item was applied to the target.
            pi.SetValue(target, sourceValue, null);

            return true;
        }

        /// <summary>
        /// 項目割り込み処理を行う。
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        protected override void axis_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // Base handling always runs first; only a UnitSetting change gets the extra steps
            // below.
            base.axis_PropertyChanged(sender, e);

            if (e.PropertyName == "UnitSetting")
            {

                // The axis owning the changed parameter is found by number. If the parameter has
                // no axis, processing stops here.
                var axis =
                    App.Doc.AxisList.FirstOrDefault(x => x.No == (sender as AxisParameter).No)
                    as Axis;

                if (axis == null)
                {
                    return;
                }

                // In supplement mode, every axis in the same group is given this axis's unit, so a
                // group ends up sharing one unit.
                if (axis.IsSupplementMode)
                {
                    foreach (var mAxis in axis.SupplementGroup.AxisList)
                    {
                        (mAxis as Axis).Parameter.UnitSetting = axis.Parameter.UnitSetting;
                    }
                }
                #region // 20160829 追加処理

                // If the positioning view currently shows this axis, its grid is refreshed with
                // UpdateDataGrid(false). The input ranges of all synchronism settings are
                // refreshed afterwards in every case.
                if (axis.No == App.Doc.PositioningSettingView.PositioningSettingViewModel.Axis.No)
                {
                    App.Doc.PositioningSettingView.UpdateDataGrid(false);
                }

                #endregion


                //モデルは軸単体のデータ更新処理で更新かかる

                //すべて同期設定再描画
                App.Doc.MainFrame.UpdateAllSynchronismParameterSettingInputRange();

            }
        }
    }
}

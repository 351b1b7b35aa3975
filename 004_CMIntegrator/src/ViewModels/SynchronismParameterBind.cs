/*
 * Backs a view of one axis's synchronization settings: the master axis, deceleration stop,
 * electronic gear, clutch on and off, and electronic cam with advance angle correction. The
 * constructor copies every value out of a SynchronismParameter into private fields. Each setter
 * then compares the new value, normalizes it (most numbers below 1 become 1), raises a change
 * notification, and writes the value into the SynchronismParameter of the axis in App.Doc.AxisList
 * whose No matches this object's No; GetAxis looks that axis up again on every call. The IsEnable*
 * properties only forward availability flags from that axis's model, so setters that change what
 * is available re-raise the matching IsEnable* names. The advance angle reference amount and speed
 * are shown scaled by a factor chosen from the master axis's unit setting through
 * GetDisplayMagnification.
 */
using System;
using System.Linq;
using CMIntegrator.Common;
using CMIntegrator.Models;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// 同期パラメータビンド用クラス
    /// </summary>
    public class SynchronismParameterBind : AxisBase
    {
        /// <summary>
        /// 取得対象の軸タイプ列挙型
        /// </summary>
        private enum GetAxisType
        {
            /// <summary>
            /// Selects the axis whose No equals this object's own No; every setter writes to that
            /// axis's model.
            /// </summary>
            Own,
            /// <summary>
            /// Selects the axis whose No equals MasterAxisNo; it is used only to pick the display
            /// magnification for the advance angle reference values.
            /// </summary>
            Master
        }

        // マスター軸No
        private int m_numMasterAxisNo;
        // 減速停止方法
        private SynchronismParameter.StopMethod m_decelerationStopMethod;
        // 同期単位動作方法
        private SynchronismParameter.SynchronismGroupOperatingMethod m_synchronismGroupOperatingMethod;
        // 電子ギヤ使用／未使用
        private bool m_bolElectronicGearUse;
        // クラッチ使用／未使用
        private bool m_bolClutchUse;
        // クラッチON 投入信号
        private ClutchSetting.ClutchOnTrigger m_ClutchOnTrigger;
        // クラッチON 投入エッジ選択
        private ClutchSetting.ClutchOnEdgeSelect m_clutchOnEdgeSelect;
        // クラッチON 投入方法
        private ClutchSetting.ClutchOnMethod m_clutchOnMethod;
        // クラッチON 滑り方法
        private ClutchSetting.SlipMethod m_ClutchOnSlipMethod;
        // クラッチON 滑り形態
        private ClutchSetting.SlipCurve m_ClutchOnSlipCurve;
        // クラッチOFF 解放信号
        private ClutchSetting.ClutchOffTrigger m_ClutchOffTrigger;
        // クラッチOFF 解放エッジ選択
        private ClutchSetting.ClutchOffEdgeSelect m_clutchOffEdgeSelect;
        // クラッチOFF 解放方法
        private ClutchSetting.ClutchOffMethod m_clutchOffMethod;
        // クラッチOFF 滑り方法
        private ClutchSetting.SlipMethod m_ClutchOffSlipMethod;
        // クラッチOFF 滑り形態
        private ClutchSetting.SlipCurve m_ClutchOffSlipCurve;
        // 電子カム使用／未使用
        private bool m_bolElectronicCamUse;
        // 進み角補正使用／未使用
        private bool m_IsAdvanceAngleCorrectionUse;
        // 減速停止時間
        private int m_numDecelerationStopTime = 100;
        // 偏差値
        private int m_differenceValue = 10000;
        // ギヤ比分子
        private int m_numGearRatioMolecule = 1;
        // ギヤ比分母
        private int m_numGearRatioDenominator = 1;
        // ギヤ比変更時間
        private int m_gearRatioChangeTime = 1;
        // クラッチON 滑り時間
        private int m_numClutchOnSlipTime = 1;
        // クラッチOFF 解放位相比
        private int m_numClutchOffPhaseRatio = 1;
        // クラッチOFF 滑り時間
        private int m_numClutchOffSlipTime = 1;
        // 電子カム周期同期スリーブサイクル
        private int m_numCamSynchronizationMasterCycle = 1;
        // 電子カムパターン番号
        private int m_numCamPatternNo = 1;
        // 電子カムストローク
        private int m_numCamStroke = 1;
        // 進み角補正基準量
        private int m_AdvanceAngleCorrectionReferenceAmount = 1;
        // 進み角補正基準SP
        private int m_AdvanceAngleCorrectionReferenceSpeed = 1;
        // 進み角補正変化時間
        private int m_AdvanceAngleCorrectionChangeTime = 1;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="param">引用元の同期パラメータデータ</param>
        public SynchronismParameterBind(SynchronismParameter param)
        {
            // 引用元の保持
            SourceSynchronismParameter = param;

            // 共通項目
            No = param.No;
            // No must be in place before any setter runs, because GetAxis matches the own axis by
            // No.
            Name = param.Name;

            // 同期パラメータ
            m_numMasterAxisNo = param.MasterAxisNo;
            // Values are copied straight into the fields without going through the property
            // setters. So no notification is raised, no value is clamped to 1, and no axis model
            // is written; a zero or negative value in param is returned as is by the getters until
            // it is edited.
            m_decelerationStopMethod = param.DecelerationStopMethod;
            m_numDecelerationStopTime = param.DecelerationStopTime;
            m_differenceValue = param.DifferenceValue;
            m_synchronismGroupOperatingMethod = param.GroupOperatingMethod;

            // 電子ギヤ設定
            m_bolElectronicGearUse = param.ElectronicGearSetting.IsUse;
            // The nested ElectronicGearSetting, ClutchSetting and ElectronicCamSetting objects are
            // dereferenced directly, so param and all three must be non-null or the constructor
            // throws NullReferenceException.
            m_numGearRatioMolecule = param.ElectronicGearSetting.GearRatioMolecule;
            m_numGearRatioDenominator = param.ElectronicGearSetting.GearRatioDenominator;
            m_gearRatioChangeTime = param.ElectronicGearSetting.GearRatioChangeTime;

            // クラッチ設定
            m_bolClutchUse = param.ClutchSetting.IsUse;
            // The off phase ratio is exposed as int? by its property but is read from the model
            // and kept here as a plain int.
            m_ClutchOnTrigger = param.ClutchSetting.OnTrigger;
            m_clutchOnEdgeSelect = param.ClutchSetting.OnEdgeSelect;
            m_clutchOnMethod = param.ClutchSetting.OnMethod;
            m_ClutchOnSlipMethod = param.ClutchSetting.OnSlipMethod;
            m_numClutchOnSlipTime = param.ClutchSetting.OnSlipTime;
            m_ClutchOnSlipCurve = param.ClutchSetting.OnSlipCurve;
            m_ClutchOffTrigger = param.ClutchSetting.OffTrigger;
            m_clutchOffEdgeSelect = param.ClutchSetting.OffEdgeSelect;
            m_clutchOffMethod = param.ClutchSetting.OffMethod;
            m_ClutchOffSlipMethod = param.ClutchSetting.OffSlipMethod;
            m_numClutchOffSlipTime = param.ClutchSetting.OffSlipTime;
            m_ClutchOffSlipCurve = param.ClutchSetting.OffSlipCurve;
            m_numClutchOffPhaseRatio = param.ClutchSetting.OffPhaseRatio;

            // 電子カム設定
            m_bolElectronicCamUse = param.ElectronicCamSetting.IsUse;
            // The cam values are stored as int even though CamSynchronizationMasterCycle,
            // CamStroke and three advance angle values are exposed as decimal. Only the reference
            // amount and speed getters scale on the way out; the others just widen the int.
            m_numCamSynchronizationMasterCycle = param.ElectronicCamSetting.SynchronizationMasterCycle;
            m_numCamPatternNo = param.ElectronicCamSetting.CamPatternNo;
            m_numCamStroke = param.ElectronicCamSetting.CamStroke;
            m_IsAdvanceAngleCorrectionUse = param.ElectronicCamSetting.IsAdvanceAngleCorrectionUse;
            m_AdvanceAngleCorrectionReferenceAmount = param.ElectronicCamSetting.AdvanceAngleCorrectionReferenceAmount;
            m_AdvanceAngleCorrectionReferenceSpeed = param.ElectronicCamSetting.AdvanceAngleCorrectionReferenceSpeed;
            m_AdvanceAngleCorrectionChangeTime = param.ElectronicCamSetting.AdvanceAngleCorrectionChangeTime;
        }

        /// <summary>
        /// 引用元の同期パラメータデータ
        /// </summary>
        public SynchronismParameter SourceSynchronismParameter
        {
            // Holds the param given to the constructor. The setters in this class reach the model
            // through the own axis found in App.Doc.AxisList, not through this reference.
            get;
            set;
        }

        /// <summary>
        /// 同期軸がマスター軸に設定されているか？
        /// </summary>
        public bool IsSynchronism
        {
            get
            {
                // True only for a positive master number, and 0 and negative numbers both count as
                // not synchronized; for example, 3 gives true and 0 gives false.
                return (m_numMasterAxisNo > 0);
            }
        }

        /// <summary>
        /// マスター軸No取得／設定
        /// </summary>
        public int MasterAxisNo
        {
            get
            {
                return m_numMasterAxisNo;
            }

            // The order matters here. IsSynchronism is captured before the field changes so that a
            // flip can be detected at the end. The own axis model is updated before MoveSlave and
            // UpdateSynchronismParameterSettingInputRange run, so both calls come after the new
            // number is in place.
            set
            {
                // 同期状態保持
                bool isSynchronismBefore = IsSynchronism;

                // 入力値がそのままだったら設定しない
                if (m_numMasterAxisNo == value)
                {
                    // The same number changes nothing: no notification is raised and the tree is
                    // not touched.
                    return;
                }

                // 設定値を格納
                m_numMasterAxisNo = value;

                // 通知処理
                RaisePropertyChanged("MasterAxisNo");                

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    // Without an own axis, the field and the MasterAxisNo notification have
                    // already changed, but the model, the synchronization tree, the input ranges
                    // and the IsEnable* flags are left as they were.
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.MasterAxisNo = m_numMasterAxisNo;

                    // 軸情報ツリー通知処理（スレーブ軸移動）
                    App.Doc.SynchronismTree.MoveSlave(value, No);

                    // 同期パラメータ設定変更の入力範囲更新
                    App.Doc.MainFrame.UpdateSynchronismParameterSettingInputRange(No);
                    // Re-raises the four numeric inputs. The reference amount and speed getters
                    // scale by the master axis's unit, so a new master can change what they return
                    // even though the stored integers stay the same.
                    RaiseUpdateInputRangePropertyChanged();

                    // 同期状態が以前と異なってる場合（ステータス設定の入力状態切替）
                    if (IsSynchronism != isSynchronismBefore)
                    {
                        // This runs only when the state crosses between no master (0 or less) and
                        // a master (above 0), for example 0 → 2 but not 2 → 5. Then every
                        // IsEnable* name is re-raised so bindings re-read each flag from the own
                        // axis's model; switching from one master to another skips this block.
                        RaisePropertyChanged("IsSynchronism");
                        RaisePropertyChanged("IsEnableGearRatioMolecule");
                        RaisePropertyChanged("IsEnableGearRatioDenominator");
                        RaisePropertyChanged("IsEnableGearRatioChangeTime");
                        RaisePropertyChanged("IsEnableClutchOnTrigger");
                        RaisePropertyChanged("IsEnableClutchOnEdgeSelect");
                        RaisePropertyChanged("IsEnableClutchOnMethod");
                        RaisePropertyChanged("IsEnableClutchOnSlipMethod");
                        RaisePropertyChanged("IsEnableClutchOnSlipTime");
                        RaisePropertyChanged("IsEnableClutchOnSlipCurve");
                        RaisePropertyChanged("IsEnableClutchOffTrigger");
                        RaisePropertyChanged("IsEnableClutchOffPhaseRatio");
                        RaisePropertyChanged("IsEnableClutchOffEdgeSelect");
                        RaisePropertyChanged("IsEnableClutchOffMethod");
                        RaisePropertyChanged("IsEnableClutchOffSlipMethod");
                        RaisePropertyChanged("IsEnableClutchOffSlipTime");
                        RaisePropertyChanged("IsEnableClutchOffSlipCurve");
                        RaisePropertyChanged("IsEnableCamSynchronizationMasterCycle");
                        RaisePropertyChanged("IsEnableCamPatternNo");
                        RaisePropertyChanged("IsEnableCamStroke");
                        RaisePropertyChanged("IsEnableAdvanceAngleCorrectionUse");
                        RaisePropertyChanged("IsEnableAdvanceAngleCorrectionReferenceAmount");
                        RaisePropertyChanged("IsEnableAdvanceAngleCorrectionReferenceSpeed");
                        RaisePropertyChanged("IsEnableAdvanceAngleCorrectionChangeTime");
                    }
                }
            }
        }

        /// <summary>
        /// 減速停止方法取得／設定
        /// </summary>
        public SynchronismParameter.StopMethod DecelerationStopMethod
        {
            get
            {
                return m_decelerationStopMethod;
            }

            // Enum settings follow the plain pattern: store, notify, then write to the own axis's
            // model if one exists. No range check is made, so any value of the enum type is passed
            // through unchanged.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_decelerationStopMethod == value)
                {
                    return;
                }

                // 設定値を格納
                m_decelerationStopMethod = value;

                // 通知処理
                RaisePropertyChanged("DecelerationStopMethod");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    // With no own axis, the field keeps the new value but the model does not
                    // receive it, so the two can differ until a later edit.
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.DecelerationStopMethod = m_decelerationStopMethod;
                }
            }
        }

        /// <summary>
        /// 減速停止時間取得／設定
        /// </summary>
        public int DecelerationStopTime
        {
            get
            {
                return m_numDecelerationStopTime;
            }

            // Numeric setters clamp rather than reject: 0 or less is stored as 1, so -5 → 1 and
            // 250 → 250. The equality test uses the raw input before clamping, so typing 0 while 1
            // is stored still re-notifies and rewrites 1.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_numDecelerationStopTime == value)
                {
                    return;
                }

                // 0以下の場合は1を設定
                if (value > 0)
                {
                    m_numDecelerationStopTime = value;
                }
                else
                {
                    // The notification comes after the clamp, so a bound reader gets 1, not the
                    // value that was typed.
                    m_numDecelerationStopTime = 1;
                }

                // 通知処理
                RaisePropertyChanged("DecelerationStopTime");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.DecelerationStopTime = m_numDecelerationStopTime;
                }
            }
        }

        /// <summary>
        /// 偏差値取得／設定
        /// </summary>
        public int DifferenceValue
        {
            get
            {
                return m_differenceValue;
            }

            // Uses the same clamp rule as DecelerationStopTime, for example 0 → 1 and 10000 →
            // 10000, before the value is written to the model's DifferenceValue.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_differenceValue == value)
                {
                    return;
                }

                // 0以下の場合は1を設定
                if (value > 0)
                {
                    m_differenceValue = value;
                }
                else
                {
                    m_differenceValue = 1;
                }

                // 通知処理
                RaisePropertyChanged("DifferenceValue");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.DifferenceValue = m_differenceValue;
                }
            }
        }

        /// <summary>
        /// 同期単位動作方法取得／設定
        /// </summary>
        public SynchronismParameter.SynchronismGroupOperatingMethod SynchronismGroupOperatingMethod
        {
            get
            {
                return m_synchronismGroupOperatingMethod;
            }

            // Writes to the model's GroupOperatingMethod, whose name differs from this property's.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_synchronismGroupOperatingMethod == value)
                {
                    return;
                }

                // 設定値を格納
                m_synchronismGroupOperatingMethod = value;

                // 通知処理
                RaisePropertyChanged("SynchronismGroupOperatingMethod");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.GroupOperatingMethod = m_synchronismGroupOperatingMethod;
                }
            }
        }

        /// <summary>
        /// 電子ギヤ使用／未使用取得／設定
        /// </summary>
        public bool IsElectronicGearUse
        {
            get
            {
                return m_bolElectronicGearUse;
            }

            // Toggling gear use re-raises the three gear IsEnable* names. This happens only after
            // the model is updated, because those flags are read from the model; with no own axis,
            // the flags are not re-raised.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_bolElectronicGearUse == value)
                {
                    return;
                }

                // 設定値を格納
                m_bolElectronicGearUse = value;

                // 通知処理
                RaisePropertyChanged("IsElectronicGearUse");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ElectronicGearSetting.IsUse = m_bolElectronicGearUse;

                    // ステータス設定の使用切替
                    RaisePropertyChanged("IsEnableGearRatioMolecule");
                    RaisePropertyChanged("IsEnableGearRatioDenominator");
                    RaisePropertyChanged("IsEnableGearRatioChangeTime");
                }
            }
        }

        /// <summary>
        /// ギヤ比分子取得／設定
        /// </summary>
        public int GearRatioMolecule
        {
            get
            {
                return m_numGearRatioMolecule;
            }

            // The molecule and the denominator are clamped separately to at least 1, so neither
            // can be stored as 0 through these setters; for example, 0 → 1 and -3 → 1.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_numGearRatioMolecule == value)
                {
                    return;
                }

                // 0以下の場合は1を設定
                if (value > 0)
                {
                    m_numGearRatioMolecule = value;
                }
                else
                {
                    m_numGearRatioMolecule = 1;
                }

                // 通知処理
                RaisePropertyChanged("GearRatioMolecule");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ElectronicGearSetting.GearRatioMolecule = m_numGearRatioMolecule;
                }
            }
        }

        /// <summary>
        /// ギヤ比分母取得／設定
        /// </summary>
        public int GearRatioDenominator
        {
            get
            {
                return m_numGearRatioDenominator;
            }

            // As with the molecule, a value of 0 or less becomes 1 before it reaches
            // ElectronicGearSetting.GearRatioDenominator.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_numGearRatioDenominator == value)
                {
                    return;
                }

                // 0以下の場合は1を設定
                if (value > 0)
                {
                    m_numGearRatioDenominator = value;
                }
                else
                {
                    m_numGearRatioDenominator = 1;
                }

                // 通知処理
                RaisePropertyChanged("GearRatioDenominator");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ElectronicGearSetting.GearRatioDenominator = m_numGearRatioDenominator;
                }
            }
        }

        /// <summary>
        /// ギヤ比変更時間取得／設定
        /// </summary>
        public int GearRatioChangeTime
        {
            get
            {
                return m_gearRatioChangeTime;
            }

            // Uses the same 0 or less → 1 rule, written to
            // ElectronicGearSetting.GearRatioChangeTime.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_gearRatioChangeTime == value)
                {
                    return;
                }

                // 0以下の場合は1を設定
                if (value > 0)
                {
                    m_gearRatioChangeTime = value;
                }
                else
                {
                    m_gearRatioChangeTime = 1;
                }

                // 通知処理
                RaisePropertyChanged("GearRatioChangeTime");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ElectronicGearSetting.GearRatioChangeTime = m_gearRatioChangeTime;
                }
            }
        }

        /// <summary>
        /// クラッチ使用／未使用取得／設定
        /// </summary>
        public bool IsClutchUse
        {
            get
            {
                return m_bolClutchUse;
            }

            // After the model update, re-raises all thirteen clutch IsEnable* names, for both the
            // on side and the off side, including the off phase ratio.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_bolClutchUse == value)
                {
                    return;
                }

                // 設定値を格納
                m_bolClutchUse = value;

                // 通知処理
                RaisePropertyChanged("IsClutchUse");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.IsUse = m_bolClutchUse;

                    // ステータス設定の使用切替
                    RaisePropertyChanged("IsEnableClutchOnTrigger");
                    RaisePropertyChanged("IsEnableClutchOnEdgeSelect");
                    RaisePropertyChanged("IsEnableClutchOnMethod");
                    RaisePropertyChanged("IsEnableClutchOnSlipMethod");
                    RaisePropertyChanged("IsEnableClutchOnSlipTime");
                    RaisePropertyChanged("IsEnableClutchOnSlipCurve");
                    RaisePropertyChanged("IsEnableClutchOffTrigger");
                    RaisePropertyChanged("IsEnableClutchOffEdgeSelect");
                    RaisePropertyChanged("IsEnableClutchOffMethod");
                    RaisePropertyChanged("IsEnableClutchOffSlipMethod");
                    RaisePropertyChanged("IsEnableClutchOffSlipTime");
                    RaisePropertyChanged("IsEnableClutchOffSlipCurve");
                    RaisePropertyChanged("IsEnableClutchOffPhaseRatio");

                }
            }
        }

        /// <summary>
        /// クラッチON 投入信号取得／設定
        /// </summary>
        public ClutchSetting.ClutchOnTrigger ClutchOnTrigger
        {
            get
            {
                return m_ClutchOnTrigger;
            }

            // Changing the on trigger re-raises no IsEnable* names, unlike the off trigger setter.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_ClutchOnTrigger == value)
                {
                    return;
                }

                // 設定値を格納
                m_ClutchOnTrigger = value;

                // 通知処理
                RaisePropertyChanged("ClutchOnTrigger");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.OnTrigger = m_ClutchOnTrigger;
                }
            }
        }

        /// <summary>
        /// クラッチON 投入エッジ選択取得／設定
        /// </summary>
        public ClutchSetting.ClutchOnEdgeSelect ClutchOnEdgeSelect
        {
            get
            {
                return m_clutchOnEdgeSelect;
            }

            // A new on edge selection re-raises six clutch off names (trigger, edge, method, slip
            // method, slip time, slip curve) so they are re-read from the model.
            // IsEnableClutchOffPhaseRatio is not among them.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_clutchOnEdgeSelect == value)
                {
                    return;
                }

                // 設定値を格納
                m_clutchOnEdgeSelect = value;

                // 通知処理
                RaisePropertyChanged("ClutchOnEdgeSelect");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.OnEdgeSelect = m_clutchOnEdgeSelect;

                    // ステータス設定の使用切替
                    RaisePropertyChanged("IsEnableClutchOffTrigger");
                    RaisePropertyChanged("IsEnableClutchOffEdgeSelect");
                    RaisePropertyChanged("IsEnableClutchOffMethod");
                    RaisePropertyChanged("IsEnableClutchOffSlipMethod");
                    RaisePropertyChanged("IsEnableClutchOffSlipTime");
                    RaisePropertyChanged("IsEnableClutchOffSlipCurve");
                }
            }
        }

        /// <summary>
        /// クラッチON 投入方法取得／設定
        /// </summary>
        public ClutchSetting.ClutchOnMethod ClutchOnMethod
        {
            get
            {
                return m_clutchOnMethod;
            }

            // After the model update, re-raises the three on slip names and
            // IsEnableClutchOffMethod.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_clutchOnMethod == value)
                {
                    return;
                }

                // 設定値を格納
                m_clutchOnMethod = value;

                // 通知処理
                RaisePropertyChanged("ClutchOnMethod");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.OnMethod = m_clutchOnMethod;

                    // ステータス設定の使用切替
                    RaisePropertyChanged("IsEnableClutchOnSlipMethod");
                    RaisePropertyChanged("IsEnableClutchOnSlipTime");
                    RaisePropertyChanged("IsEnableClutchOnSlipCurve");
                    RaisePropertyChanged("IsEnableClutchOffMethod");
                }
            }
        }

        /// <summary>
        /// クラッチON 滑り方法取得／設定
        /// </summary>
        public ClutchSetting.SlipMethod ClutchOnSlipMethod
        {
            get
            {
                return m_ClutchOnSlipMethod;
            }

            // Plain enum pattern with no dependent IsEnable* names.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_ClutchOnSlipMethod == value)
                {
                    return;
                }

                // 設定値を格納
                m_ClutchOnSlipMethod = value;

                // 通知処理
                RaisePropertyChanged("ClutchOnSlipMethod");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.OnSlipMethod = m_ClutchOnSlipMethod;
                }
            }
        }

        /// <summary>
        /// クラッチON 滑り時間取得／設定
        /// </summary>
        public int ClutchOnSlipTime
        {
            get
            {
                return m_numClutchOnSlipTime;
            }

            // Uses the 0 or less → 1 rule, for example 0 → 1, before the value is written to
            // ClutchSetting.OnSlipTime.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_numClutchOnSlipTime == value)
                {
                    return;
                }

                // 0以下の場合は1を設定
                if (value > 0)
                {
                    m_numClutchOnSlipTime = value;
                }
                else
                {
                    m_numClutchOnSlipTime = 1;
                }

                // 通知処理
                RaisePropertyChanged("ClutchOnSlipTime");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.OnSlipTime = m_numClutchOnSlipTime;
                }
            }
        }

        /// <summary>
        /// クラッチON 滑り形態取得／設定
        /// </summary>
        public ClutchSetting.SlipCurve ClutchOnSlipCurve
        {
            get
            {
                return m_ClutchOnSlipCurve;
            }

            // Plain enum pattern with no dependent IsEnable* names.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_ClutchOnSlipCurve == value)
                {
                    return;
                }

                // 設定値を格納
                m_ClutchOnSlipCurve = value;

                // 通知処理
                RaisePropertyChanged("ClutchOnSlipCurve");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.OnSlipCurve = m_ClutchOnSlipCurve;
                }
            }
        }

        /// <summary>
        /// クラッチOFF 解放信号取得／設定
        /// </summary>
        public ClutchSetting.ClutchOffTrigger ClutchOffTrigger
        {
            get
            {
                return m_ClutchOffTrigger;
            }

            // Only IsEnableClutchOffPhaseRatio is re-raised, and only when an own axis exists.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_ClutchOffTrigger == value)
                {
                    return;
                }

                // 設定値を格納
                m_ClutchOffTrigger = value;

                // 通知処理
                RaisePropertyChanged("ClutchOffTrigger");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.OffTrigger = m_ClutchOffTrigger;

                    // ステータス設定の使用切替
                    RaisePropertyChanged("IsEnableClutchOffPhaseRatio");
                }
            }
        }

        /// <summary>
        /// クラッチOFF 解放エッジ選択取得／設定
        /// </summary>
        public ClutchSetting.ClutchOffEdgeSelect ClutchOffEdgeSelect
        {
            get
            {
                return m_clutchOffEdgeSelect;
            }

            // Re-raises the off method name and the three off slip names; the off trigger and
            // phase ratio names are not re-raised.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_clutchOffEdgeSelect == value)
                {
                    return;
                }

                // 設定値を格納
                m_clutchOffEdgeSelect = value;

                // 通知処理
                RaisePropertyChanged("ClutchOffEdgeSelect");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.OffEdgeSelect = m_clutchOffEdgeSelect;

                    // ステータス設定の使用切替
                    RaisePropertyChanged("IsEnableClutchOffMethod");
                    RaisePropertyChanged("IsEnableClutchOffSlipMethod");
                    RaisePropertyChanged("IsEnableClutchOffSlipTime");
                    RaisePropertyChanged("IsEnableClutchOffSlipCurve");
                }
            }
        }

        /// <summary>
        /// クラッチOFF 解放位相比取得／設定
        /// </summary>
        public int? ClutchOffPhaseRatio
        {
            get
            {
                return m_numClutchOffPhaseRatio;
            }

            // The comparison is between an int and an int?. A null value never equals the stored
            // int, so null always goes on to store 1 and notify, even when 1 is already stored.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_numClutchOffPhaseRatio == value)
                {
                    return;
                }

                // nullの場合は1を設定
                if (value.HasValue == false)
                {
                    // Null becomes 1.
                    m_numClutchOffPhaseRatio = 1;
                }
                else
                {
                    // The cast only unwraps a non-null value. Zero and negative values are kept,
                    // because this setter has no 0 or less → 1 rule.
                    m_numClutchOffPhaseRatio = (int)value;
                }

                // 通知処理
                RaisePropertyChanged("ClutchOffPhaseRatio");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.OffPhaseRatio = m_numClutchOffPhaseRatio;
                }
            }
        }

        /// <summary>
        /// クラッチOFF 解放方法取得／設定
        /// </summary>
        public ClutchSetting.ClutchOffMethod ClutchOffMethod
        {
            get
            {
                return m_clutchOffMethod;
            }

            // Re-raises the three off slip names after the model update.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_clutchOffMethod == value)
                {
                    return;
                }

                // 設定値を格納
                m_clutchOffMethod = value;

                // 通知処理
                RaisePropertyChanged("ClutchOffMethod");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.OffMethod = m_clutchOffMethod;

                    // ステータス設定の使用切替
                    RaisePropertyChanged("IsEnableClutchOffSlipMethod");
                    RaisePropertyChanged("IsEnableClutchOffSlipTime");
                    RaisePropertyChanged("IsEnableClutchOffSlipCurve");
                }
            }
        }

        /// <summary>
        /// クラッチOFF 滑り方法取得／設定
        /// </summary>
        public ClutchSetting.SlipMethod ClutchOffSlipMethod
        {
            get
            {
                return m_ClutchOffSlipMethod;
            }

            // Plain enum pattern with no dependent IsEnable* names.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_ClutchOffSlipMethod == value)
                {
                    return;
                }

                // 設定値を格納
                m_ClutchOffSlipMethod = value;

                // 通知処理
                RaisePropertyChanged("ClutchOffSlipMethod");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.OffSlipMethod = m_ClutchOffSlipMethod;
                }
            }
        }

        /// <summary>
        /// クラッチOFF 滑り時間取得／設定
        /// </summary>
        public int ClutchOffSlipTime
        {
            get
            {
                return m_numClutchOffSlipTime;
            }

            // Uses the 0 or less → 1 rule before the value is written to
            // ClutchSetting.OffSlipTime.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_numClutchOffSlipTime == value)
                {
                    return;
                }

                // 0以下の場合は1を設定
                if (value > 0)
                {
                    m_numClutchOffSlipTime = value;
                }
                else
                {
                    m_numClutchOffSlipTime = 1;
                }

                // 通知処理
                RaisePropertyChanged("ClutchOffSlipTime");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.OffSlipTime = m_numClutchOffSlipTime;
                }
            }
        }

        /// <summary>
        /// クラッチOFF 滑り形態取得／設定
        /// </summary>
        public ClutchSetting.SlipCurve ClutchOffSlipCurve
        {
            get
            {
                return m_ClutchOffSlipCurve;
            }

            // Plain enum pattern with no dependent IsEnable* names.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_ClutchOffSlipCurve == value)
                {
                    return;
                }

                // 設定値を格納
                m_ClutchOffSlipCurve = value;

                // 通知処理
                RaisePropertyChanged("ClutchOffSlipCurve");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ClutchSetting.OffSlipCurve = m_ClutchOffSlipCurve;
                }
            }
        }

        /// <summary>
        /// 電子カム使用／未使用取得／設定
        /// </summary>
        public bool IsElectronicCamUse
        {
            get
            {
                return m_bolElectronicCamUse;
            }

            // Re-raises seven cam names after the model update: master cycle, pattern number,
            // stroke, advance angle use, and the three advance angle values.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_bolElectronicCamUse == value)
                {
                    return;
                }

                // 設定値を格納
                m_bolElectronicCamUse = value;

                // 通知処理
                RaisePropertyChanged("IsElectronicCamUse");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ElectronicCamSetting.IsUse = m_bolElectronicCamUse;

                    // ステータス設定の使用切替
                    RaisePropertyChanged("IsEnableCamSynchronizationMasterCycle");
                    RaisePropertyChanged("IsEnableCamPatternNo");
                    RaisePropertyChanged("IsEnableCamStroke");
                    RaisePropertyChanged("IsEnableAdvanceAngleCorrectionUse");
                    RaisePropertyChanged("IsEnableAdvanceAngleCorrectionReferenceAmount");
                    RaisePropertyChanged("IsEnableAdvanceAngleCorrectionReferenceSpeed");
                    RaisePropertyChanged("IsEnableAdvanceAngleCorrectionChangeTime");
                }
            }
        }

        /// <summary>
        /// 電子カム周期同期スリーブサイクル取得／設定
        /// </summary>
        public decimal CamSynchronizationMasterCycle
        {
            get
            {
                // Returns the stored int widened to decimal, with no scaling.
                return m_numCamSynchronizationMasterCycle;
            }
            // Unlike the int setters, this one needs the own axis before it stores anything, and
            // it compares against the model value instead of the field.
            set
            {
                // 1倍
                var dMag = 1.0m;

                // dMag is 1, so quotient equals value; for example, 12.7 stays 12.7.
                var quotient = value / dMag;
                // Values outside the int range are dropped without any notification, before the
                // decimal-to-int cast could throw OverflowException.
                if (quotient < int.MinValue || int.MaxValue < quotient) return;
                // The cast truncates toward zero: 12.7 → 12 and -0.9 → 0.
                var iValue = (int)quotient;

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // nullなら何もしない
                if (ownAxis == null)
                {
                    // With no own axis, nothing is stored and nothing is notified.
                    return;
                }

                // モデル値と同じだったら設定しない
                if (ownAxis.SynchronismParameter.ElectronicCamSetting.SynchronizationMasterCycle == iValue)
                {
                    // The check runs before clamping. With 1 in the model, entering 0.5 gives
                    // iValue 0, which differs, so the value is clamped back to 1, re-notified and
                    // rewritten.
                    return;
                }

                // 0以下の場合は1を設定
                if (iValue > 0)
                {
                    m_numCamSynchronizationMasterCycle = iValue;
                }
                else
                {
                    m_numCamSynchronizationMasterCycle = 1;
                }

                // 通知処理
                RaisePropertyChanged("CamSynchronizationMasterCycle");

                // 引用先軸データの更新
                ownAxis.SynchronismParameter.ElectronicCamSetting.SynchronizationMasterCycle = m_numCamSynchronizationMasterCycle;
            }
        }

        /// <summary>
        /// 電子カムパターン番号取得／設定
        /// </summary>
        public int CamPatternNo
        {
            get
            {
                return m_numCamPatternNo;
            }

            // Uses the 0 or less → 1 rule before the value is written to
            // ElectronicCamSetting.CamPatternNo.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_numCamPatternNo == value)
                {
                    return;
                }

                // 0以下の場合は1を設定
                if (value > 0)
                {
                    m_numCamPatternNo = value;
                }
                else
                {
                    m_numCamPatternNo = 1;
                }

                // 通知処理
                RaisePropertyChanged("CamPatternNo");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ElectronicCamSetting.CamPatternNo = m_numCamPatternNo;
                }
            }
        }

        /// <summary>
        /// 電子カムストローク取得／設定
        /// </summary>
        public decimal CamStroke
        {
            get
            {
                return m_numCamStroke;
            }
            // Follows the same steps as CamSynchronizationMasterCycle, except that the own axis is
            // looked up before the range check; the result is the same either way.
            set
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // nullなら何もしない
                if (ownAxis == null)
                {
                    return;
                }

                // 1倍
                var dMag = 1.0m;

                var quotient = value / dMag;
                if (quotient < int.MinValue || int.MaxValue < quotient) return;
                // Truncates toward zero, for example 40.9 → 40.
                var iValue = (int)quotient;

                // モデル値と同じだったら設定しない
                if (ownAxis.SynchronismParameter.ElectronicCamSetting.CamStroke == iValue)
                {
                    // Compared with the model before clamping, so an input of 0 or less against a
                    // stored 1 still re-notifies and rewrites 1.
                    return;
                }

                // 0以下の場合は1を設定
                if (iValue > 0)
                {
                    m_numCamStroke = iValue;
                }
                else
                {
                    m_numCamStroke = 1;
                }

                // 通知処理
                RaisePropertyChanged("CamStroke");

                // 引用先軸データの更新
                ownAxis.SynchronismParameter.ElectronicCamSetting.CamStroke = m_numCamStroke;
            }
        }

        /// <summary>
        /// 進み角補正使用／未使用取得／設定
        /// </summary>
        public bool IsAdvanceAngleCorrectionUse
        {
            get
            {
                return m_IsAdvanceAngleCorrectionUse;
            }

            // Re-raises the reference amount, reference speed and change time IsEnable* names
            // after the model update.
            set
            {
                // 入力値がそのままだったら設定しない
                if (m_IsAdvanceAngleCorrectionUse == value)
                {
                    return;
                }

                // 設定値を格納
                m_IsAdvanceAngleCorrectionUse = value;

                // 通知処理
                RaisePropertyChanged("IsAdvanceAngleCorrectionUse");

                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // 取得結果がnullの場合は空実行して抜ける
                if (ownAxis == null)
                {
                    return;
                }
                else
                {
                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ElectronicCamSetting.IsAdvanceAngleCorrectionUse = m_IsAdvanceAngleCorrectionUse;

                    // ステータス設定の使用切替
                    RaisePropertyChanged("IsEnableAdvanceAngleCorrectionReferenceAmount");
                    RaisePropertyChanged("IsEnableAdvanceAngleCorrectionReferenceSpeed");
                    RaisePropertyChanged("IsEnableAdvanceAngleCorrectionChangeTime");
                }
            }
        }

        /// <summary>
        /// 進み角補正基準量取得／設定
        /// </summary>
        public decimal AdvanceAngleCorrectionReferenceAmount
        {
            get
            {
                // 表示倍率
                var displayMAg = GetDisplayMagnification(false);

                // The stored integer is multiplied by the factor for the master's unit. For
                // example, 1234 shows as 123.4 under Um (0.1), as 0.01234 under Inch (0.00001),
                // and as 1234 with no master.
                var data = (decimal)m_AdvanceAngleCorrectionReferenceAmount * displayMAg;
                return data;
            }
            set
            {
                // 表示倍率
                decimal displayMag = GetDisplayMagnification(false);

                // Returns without any change when CommonFunc.TryParseInt rejects the value for
                // this magnification.
                if (!CommonFunc.TryParseInt(value, displayMag))
                {
                    return;
                }

                // Dividing undoes the display scaling and the cast truncates: 123.45 / 0.1 =
                // 1234.5 → 1234.
                int iValue = (int)(value / displayMag);

                Axis ownAxis = GetAxis(GetAxisType.Own);

                // nullなら何もしない
                if (ownAxis == null)
                {
                    return;
                }

                // モデル値と同じだったら設定しない
                if (ownAxis.SynchronismParameter.ElectronicCamSetting.AdvanceAngleCorrectionReferenceAmount == iValue)
                {
                    // The comparison is made after conversion, so a typed value that truncates to
                    // the integer already in the model changes nothing and raises no notification.
                    return;
                }
                else
                {
                    // 通知
                    m_AdvanceAngleCorrectionReferenceAmount = iValue;
                    // No 0 or less → 1 rule is applied here, so 0 or a negative result of the
                    // division is stored and written as is.
                    RaisePropertyChanged("AdvanceAngleCorrectionReferenceAmount");
                }

                // 対象軸がある場合のみ、引用元のデータを更新
                ownAxis.SynchronismParameter.ElectronicCamSetting.AdvanceAngleCorrectionReferenceAmount = m_AdvanceAngleCorrectionReferenceAmount;

            }
        }

        /// <summary>
        /// 進み角補正基準SP取得／設定
        /// </summary>
        public decimal AdvanceAngleCorrectionReferenceSpeed
        {
            get
            {
                // 表示倍率
                var displayMAg = GetDisplayMagnification(true);

                // Uses the speed table through GetDisplayMagnification(true): 1 for Pulse, Um and
                // Um2, and 0.001 for Inch, Inch2, Degree and Degree2. For example, a stored 5000
                // under a Degree master returns 5.000.
                var data = (decimal)m_AdvanceAngleCorrectionReferenceSpeed * displayMAg;
                return data;
            }
            set
            {
                // 表示倍率
                var displayMAg = GetDisplayMagnification(true);

                if (!CommonFunc.TryParseInt(value, displayMAg))
                {
                    return;
                }

                // Converts the typed value back to the stored scale: 5.5 / 0.001 = 5500, and
                // 0.0004 / 0.001 = 0.4, which truncates to 0.
                int iValue = (int)(value / displayMAg);

                Axis ownAxis = GetAxis(GetAxisType.Own);

                // nullなら何もしない
                if (ownAxis == null)
                {
                    return;
                }

                // モデル値と同じだったら設定しない
                if (ownAxis.SynchronismParameter.ElectronicCamSetting.AdvanceAngleCorrectionReferenceSpeed == iValue)
                {
                    // Compared with the model before clamping, so a result of 0 against a stored 1
                    // is not equal and goes on to store 1 again.
                    return;
                }
                else
                {
                    // 0以下の場合は1を設定
                    if (iValue > 0)
                    {
                        m_AdvanceAngleCorrectionReferenceSpeed = iValue;
                    }
                    else
                    {
                        // A result of 0 or less, such as the 0.0004 example above, becomes 1.
                        m_AdvanceAngleCorrectionReferenceSpeed = 1;
                    }

                    RaisePropertyChanged("AdvanceAngleCorrectionReferenceSpeed");

                    // 引用先軸データの更新
                    ownAxis.SynchronismParameter.ElectronicCamSetting.AdvanceAngleCorrectionReferenceSpeed = m_AdvanceAngleCorrectionReferenceSpeed;
                }
            }
        }

        /// <summary>
        /// 進み角補正変化時間取得／設定
        /// </summary>
        public decimal AdvanceAngleCorrectionChangeTime
        {
            get
            {
                // Returned without display scaling, unlike the reference amount and speed.
                return m_AdvanceAngleCorrectionChangeTime;
            }
            // The own axis must exist before anything is compared or stored.
            set
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // nullなら何もしない
                if (ownAxis == null)
                {
                    return;
                }

                // モデル値と同じだったら設定しない
                if ((decimal)ownAxis.SynchronismParameter.ElectronicCamSetting.AdvanceAngleCorrectionChangeTime == value)
                {
                    // Compared as decimals before truncation. So 5.5 against a model value of 5 is
                    // not equal, and the setter goes on to store (int)5.5 = 5 and re-notify.
                    return;
                }

                // Only the upper bound is checked. Any value of 0 or less takes the branch below
                // and never reaches the cast, so it cannot overflow there.
                if (int.MaxValue < value) return;

                // 0以下の場合は1を設定
                if (value <= 0)
                {
                    m_AdvanceAngleCorrectionChangeTime = 1;
                }
                else
                {
                    // Truncates toward zero, for example 7.9 → 7.
                    m_AdvanceAngleCorrectionChangeTime = (int)value;
                }

                // 通知処理
                RaisePropertyChanged("AdvanceAngleCorrectionChangeTime");

                // 引用先軸データの更新
                ownAxis.SynchronismParameter.ElectronicCamSetting.AdvanceAngleCorrectionChangeTime = m_AdvanceAngleCorrectionChangeTime;
            }
        }

        /// <summary>
        /// ギヤ比分子が変更可能かどうか
        /// </summary>
        public bool IsEnableGearRatioMolecule
        {
            get
            {                
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // Each IsEnable* getter forwards the flag of the same name from the own axis's
                // SynchronismParameter and dereferences the axis directly. So an axis with this No
                // must be in App.Doc.AxisList whenever a binding reads one of them.
                return ownAxis.SynchronismParameter.IsEnableGearRatioMolecule;
            }
        }

        /// <summary>
        /// ギヤ比分母が設定可能かどうか
        /// </summary>
        public bool IsEnableGearRatioDenominator
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // Re-raised by IsElectronicGearUse and by MasterAxisNo when the synchronization
                // state flips.
                return ownAxis.SynchronismParameter.IsEnableGearRatioDenominator;
            }
        }

        /// <summary>
        /// ギヤ比変更時間が設定可能かどうか
        /// </summary>
        public bool IsEnableGearRatioChangeTime
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                return ownAxis.SynchronismParameter.IsEnableGearRatioChangeTime;
            }
        }

        /// <summary>
        /// クラッチON投入信号への入力が可能か
        /// </summary>
        public bool IsEnableClutchOnTrigger
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // Re-raised by IsClutchUse and by MasterAxisNo when the synchronization state
                // flips.
                return ownAxis.SynchronismParameter.IsEnableClutchOnTrigger;
            }
        }

        /// <summary>
        /// クラッチON投入エッジ選択へ入力可能か
        /// </summary>
        public bool IsEnableClutchOnEdgeSelect
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                return ownAxis.SynchronismParameter.IsEnableClutchOnEdgeSelect;
            }
        }

        /// <summary>
        /// クラッチON投入方法へ入力可能か
        /// </summary>
        public bool IsEnableClutchOnMethod
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                return ownAxis.SynchronismParameter.IsEnableClutchOnMethod;
            }
        }

        /// <summary>
        /// クラッチON滑り方法へ入力可能か
        /// </summary>
        public bool IsEnableClutchOnSlipMethod
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // Re-raised by IsClutchUse, ClutchOnMethod and MasterAxisNo.
                return ownAxis.SynchronismParameter.IsEnableClutchOnSlipMethod;
            }
        }

        /// <summary>
        /// クラッチON滑り時間へ入力可能かどうか
        /// </summary>
        public bool IsEnableClutchOnSlipTime
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                return ownAxis.SynchronismParameter.IsEnableClutchOnSlipTime;
            }
        }

        /// <summary>
        /// クラッチON滑り形態を入力可能かどうか
        /// </summary>
        public bool IsEnableClutchOnSlipCurve
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                return ownAxis.SynchronismParameter.IsEnableClutchOnSlipCurve;
            }
        }

        /// <summary>
        /// クラッチOFF解放信号への入力が可能か
        /// </summary>
        public bool IsEnableClutchOffTrigger
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // Re-raised by IsClutchUse, ClutchOnEdgeSelect and MasterAxisNo.
                return ownAxis.SynchronismParameter.IsEnableClutchOffTrigger;
            }
        }

        /// <summary>
        /// クラッチOFF解放エッジ選択へ入力可能か
        /// </summary>
        public bool IsEnableClutchOffEdgeSelect
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                return ownAxis.SynchronismParameter.IsEnableClutchOffEdgeSelect;
            }
        }

        /// <summary>
        /// クラッチOFF解放位相比を入力可能かどうか
        /// </summary>
        public bool IsEnableClutchOffPhaseRatio
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // Re-raised by IsClutchUse, ClutchOffTrigger and MasterAxisNo.
                return ownAxis.SynchronismParameter.IsEnableClutchOffPhaseRatio;
            }
        }

        /// <summary>
        /// クラッチOFF解放方法へ入力可能か
        /// </summary>
        public bool IsEnableClutchOffMethod
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // Re-raised by IsClutchUse, ClutchOnEdgeSelect, ClutchOnMethod,
                // ClutchOffEdgeSelect and MasterAxisNo.
                return ownAxis.SynchronismParameter.IsEnableClutchOffMethod;
            }
        }

        /// <summary>
        /// クラッチOFF滑り方法へ入力可能か
        /// </summary>
        public bool IsEnableClutchOffSlipMethod
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // Re-raised by IsClutchUse, ClutchOnEdgeSelect, ClutchOffEdgeSelect,
                // ClutchOffMethod and MasterAxisNo.
                return ownAxis.SynchronismParameter.IsEnableClutchOffSlipMethod;
            }
        }

        /// <summary>
        /// クラッチOFF滑り時間へ入力可能かどうか
        /// </summary>
        public bool IsEnableClutchOffSlipTime
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                return ownAxis.SynchronismParameter.IsEnableClutchOffSlipTime;
            }
        }

        /// <summary>
        /// クラッチOFF滑り形態を入力可能かどうか
        /// </summary>
        public bool IsEnableClutchOffSlipCurve
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                return ownAxis.SynchronismParameter.IsEnableClutchOffSlipCurve;
            }
        }

        /// <summary>
        /// 電子カム周期同期スリーブサイクルが設定可能かどうか
        /// </summary>
        public bool IsEnableCamSynchronizationMasterCycle
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // Re-raised by IsElectronicCamUse and by MasterAxisNo when the synchronization
                // state flips.
                return ownAxis.SynchronismParameter.IsEnableCamSynchronizationMasterCycle;
            }
        }

        /// <summary>
        /// 電子カムパターン番号が設定可能かどうか
        /// </summary>
        public bool IsEnableCamPatternNo
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                return ownAxis.SynchronismParameter.IsEnableCamPatternNo;
            }
        }

        /// <summary>
        /// 電子カムストロークが設定可能かどうか
        /// </summary>
        public bool IsEnableCamStroke
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                return ownAxis.SynchronismParameter.IsEnableCamStroke;
            }
        }

        /// <summary>
        /// 進み角補正使用／未使用が設定可能かどうか
        /// </summary>
        public bool IsEnableAdvanceAngleCorrectionUse
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                return ownAxis.SynchronismParameter.IsEnableAdvanceAngleCorrectionUse;
            }
        }

        /// <summary>
        /// 進み角補正基準量の入力が可能か
        /// </summary>
        public bool IsEnableAdvanceAngleCorrectionReferenceAmount
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                // Re-raised by IsElectronicCamUse, IsAdvanceAngleCorrectionUse and MasterAxisNo.
                return ownAxis.SynchronismParameter.IsEnableAdvanceAngleCorrectionReferenceAmount;
            }
        }

        /// <summary>
        /// 進み角補正基準SPが設定可能かどうか
        /// </summary>
        public bool IsEnableAdvanceAngleCorrectionReferenceSpeed
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                return ownAxis.SynchronismParameter.IsEnableAdvanceAngleCorrectionReferenceSpeed;
            }
        }

        /// <summary>
        /// 進み角補正変化時間が設定可能かどうか
        /// </summary>
        public bool IsEnableAdvanceAngleCorrectionChangeTime
        {
            get
            {
                // 引用先軸データ取得（自分自身）
                Axis ownAxis = GetAxis(GetAxisType.Own);

                return ownAxis.SynchronismParameter.IsEnableAdvanceAngleCorrectionChangeTime;
            }
        }

        /// <summary>
        /// 数値入力時の入力範囲プロパティを通知する。
        /// </summary>
        public void RaiseUpdateInputRangePropertyChanged()
        {
            // Re-raises only these four values, so bindings re-read them, including the two
            // getters scaled by the master's unit. AdvanceAngleCorrectionChangeTime and the int
            // inputs are not re-read by this call.
            RaisePropertyChanged("CamSynchronizationMasterCycle");
            RaisePropertyChanged("CamStroke");
            RaisePropertyChanged("AdvanceAngleCorrectionReferenceAmount");
            RaisePropertyChanged("AdvanceAngleCorrectionReferenceSpeed");
        }

        /// <summary>
        /// 倍率取得（10倍した値で設定される数値の場合のみ）（軸引数）
        /// </summary>
        /// <returns></returns>
        private decimal GetMagnification(Axis p_axis)
        {
            // 変換倍率
            var value = 1.0m;

            // Unit table for the reference amount: Um and Degree give 0.1; Pulse, Um2 and Degree2
            // give 1; Inch gives 0.00001; Inch2 gives 0.0001. The factor multiplies the stored
            // integer for display and divides the typed value on input.
            switch (p_axis.Parameter.UnitSetting)
            {
                case AxisParameter.AxisUnitSetting.Um:
                case AxisParameter.AxisUnitSetting.Degree:
                    value = 0.1m;
                    break;

                case AxisParameter.AxisUnitSetting.Pulse:
                case AxisParameter.AxisUnitSetting.Um2:
                case AxisParameter.AxisUnitSetting.Degree2:
                    value = 1.0m;
                    break;

                case AxisParameter.AxisUnitSetting.Inch:
                    value = 0.00001m;
                    break;

                case AxisParameter.AxisUnitSetting.Inch2:
                    value = 0.0001m;
                    break;

                // A unit not listed above falls back to 1, so its values are shown unscaled.
                default:
                    value = 1.0m;
                    break;
            }

            return value;
        }

        /// <summary>
        /// 軸データ取得
        /// </summary>
        /// <param name="axisType">軸タイプ列挙型</param>
        /// <returns>軸データ（該当なしの場合はnull）</returns>
        private Axis GetAxis(GetAxisType axisType)
        {
            // Searches App.Doc.AxisList on every call and caches nothing, so each setter sees the
            // list as it is at that moment.
            if (axisType == GetAxisType.Own)
            {
                // 自分自身の軸データ
                var OwnData = from p in App.Doc.AxisList
                              where p.No == No
                              select p;

                // 自分自身がない場合はnull
                if (OwnData.Count() == 0)
                {
                    return null;
                }
                else
                {
                    // Count() and ElementAt(0) each run the query. When two axes share a number,
                    // the first in list order is returned, and the as cast gives null if that
                    // element is not an Axis.
                    return OwnData.ElementAt(0) as Axis;
                }
            }
            else
            {
                // マスター軸の軸データ
                var MasterData = from p in App.Doc.AxisList
                                 where p.No == MasterAxisNo
                                 select p;

                // マスター軸がない場合はnull
                if (MasterData.Count() == 0)
                {
                    // The master lookup uses MasterAxisNo, so 0 or any number with no matching
                    // axis returns null here.
                    return null;
                }
                else
                {
                    return MasterData.ElementAt(0) as Axis;
                }              
            }
        }

        /// <summary>
        /// 倍率取得（10倍した値で設定される数値の場合のみ）（軸引数）／進み角補正基準SP専用
        /// </summary>
        /// <returns></returns>
        private decimal GetMagnificationAdvanceAngleCorrectionReferenceSpeed(Axis p_axis)
        {
            // 変換倍率
            var value = 1.0m;

            // Differs from GetMagnification: Um maps to 1 here rather than 0.1, and Degree,
            // Degree2 and both inch units all map to 0.001.
            switch (p_axis.Parameter.UnitSetting)
            {
                case AxisParameter.AxisUnitSetting.Pulse:
                case AxisParameter.AxisUnitSetting.Um:
                case AxisParameter.AxisUnitSetting.Um2:
                    value = 1.0m;
                    break;

                case AxisParameter.AxisUnitSetting.Inch:
                case AxisParameter.AxisUnitSetting.Inch2:
                case AxisParameter.AxisUnitSetting.Degree:
                case AxisParameter.AxisUnitSetting.Degree2:
                    value = 0.001m;
                    break;

                default:
                    value = 1.0m;
                    break;
            }

            return value;
        }

        /// <summary>
        /// 表示倍率取得
        /// </summary>
        /// <param name="isAdvanceAngleCorrectionReferenceSpeed">進み角補正基準SP専用プロパティの場合に、このTrueを指定する</param>
        /// <returns></returns>
        private decimal GetDisplayMagnification(bool isAdvanceAngleCorrectionReferenceSpeed)
        {
            decimal mag = 1.0m;

            // マスター軸未設定の場合は1倍で返却
            if (MasterAxisNo == 0)
            {
                // A MasterAxisNo of 0 returns 1 without searching. A negative number still
                // searches, and gives 1 only because no axis matches it.
                return 1.0m;
            }

            Axis masterAxis = GetAxis(GetAxisType.Master);
            if (masterAxis == null)
            {
                // A master number with no matching axis also leaves values unscaled at 1.
                return 1.0m;
            }

            // 進み角補正基準SPの専用処理
            if (isAdvanceAngleCorrectionReferenceSpeed)
            {
                // Only the reference speed uses this table; every other caller uses
                // GetMagnification on the same master axis.
                mag = GetMagnificationAdvanceAngleCorrectionReferenceSpeed(masterAxis);
            }
            else
            {
                // マスター軸の倍率を取得する
                mag = GetMagnification(masterAxis);
            }

            return mag;
        }
    }
}

using System;

namespace CMIntegrator.Models
{
    /// <summary>
    /// 軸情報(同期パラメータ)
    /// 同期マスタ軸の選択、減速停止設定と、電子ギア・クラッチ・電子カムの各設定を保持する。
    /// </summary>
    public class SynchronismParameter : AxisBase, ICloneable
    {
        #region 定数

        /// <summary>減速停止時間の初期値</summary>
        private const int DEFAULT_DECELERATION_STOP_TIME = 100;

        /// <summary>偏差値(同期誤差検出量)の初期値</summary>
        private const int DEFAULT_DIFFERENCE_VALUE = 10000;

        #endregion

        #region フィールド

        /// <summary>同期マスタ軸No(0:同期しない)</summary>
        private int m_numMasterAxisNo = 0;

        /// <summary>減速停止方法</summary>
        private StopMethod m_decelerationStopMethod = StopMethod.StraightSpeedDown;

        /// <summary>減速停止時間</summary>
        private int m_numDecelerationStopTime = DEFAULT_DECELERATION_STOP_TIME;

        /// <summary>偏差値(同期誤差検出量)</summary>
        private int m_numDifferenceValue = DEFAULT_DIFFERENCE_VALUE;

        /// <summary>同期単位動作方法</summary>
        private SynchronismGroupOperatingMethod m_groupOperatingMethod = SynchronismGroupOperatingMethod.OccurrenceOfError;

        /// <summary>電子ギア設定</summary>
        private ElectronicGearSetting m_electronicGearSetting = new ElectronicGearSetting();

        /// <summary>クラッチ設定</summary>
        private ClutchSetting m_clutchSetting = new ClutchSetting();

        /// <summary>電子カム設定</summary>
        private ElectronicCamSetting m_electronicCamSetting = new ElectronicCamSetting();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 軸情報(同期パラメータ)生成
        /// </summary>
        public SynchronismParameter()
        {
        }

        /// <summary>
        /// 軸情報(同期パラメータ)生成
        /// </summary>
        /// <param name="no">軸番号</param>
        /// <param name="name">軸名称テキスト</param>
        public SynchronismParameter(int no, string name)
            : base(no, name)
        {
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 同期マスタ軸No(0:同期しない)
        /// </summary>
        public int MasterAxisNo
        {
            get
            {
                return m_numMasterAxisNo;
            }
            set
            {
                if (m_numMasterAxisNo == value)
                    return;

                m_numMasterAxisNo = value;
                RaisePropertyChanged("MasterAxisNo");
            }
        }

        /// <summary>
        /// 減速停止方法
        /// </summary>
        public StopMethod DecelerationStopMethod
        {
            get
            {
                return m_decelerationStopMethod;
            }
            set
            {
                if (m_decelerationStopMethod == value)
                    return;

                m_decelerationStopMethod = value;
                RaisePropertyChanged("DecelerationStopMethod");
            }
        }

        /// <summary>
        /// 減速停止時間
        /// </summary>
        public int DecelerationStopTime
        {
            get
            {
                return m_numDecelerationStopTime;
            }
            set
            {
                if (m_numDecelerationStopTime == value)
                    return;

                m_numDecelerationStopTime = value;
                RaisePropertyChanged("DecelerationStopTime");
            }
        }

        /// <summary>
        /// 偏差値(同期誤差検出量)
        /// </summary>
        public int DifferenceValue
        {
            get
            {
                return m_numDifferenceValue;
            }
            set
            {
                if (m_numDifferenceValue == value)
                    return;

                m_numDifferenceValue = value;
                RaisePropertyChanged("DifferenceValue");
            }
        }

        /// <summary>
        /// 同期単位動作方法(同期誤差検出時の動作)
        /// </summary>
        public SynchronismGroupOperatingMethod GroupOperatingMethod
        {
            get
            {
                return m_groupOperatingMethod;
            }
            set
            {
                if (m_groupOperatingMethod == value)
                    return;

                m_groupOperatingMethod = value;
                RaisePropertyChanged("GroupOperatingMethod");
            }
        }

        /// <summary>
        /// 電子ギア設定
        /// </summary>
        public ElectronicGearSetting ElectronicGearSetting
        {
            get
            {
                return m_electronicGearSetting;
            }
        }

        /// <summary>
        /// クラッチ設定
        /// </summary>
        public ClutchSetting ClutchSetting
        {
            get
            {
                return m_clutchSetting;
            }
        }

        /// <summary>
        /// 電子カム設定
        /// </summary>
        public ElectronicCamSetting ElectronicCamSetting
        {
            get
            {
                return m_electronicCamSetting;
            }
        }

        /// <summary>
        /// 同期軸としてマスタ軸が設定されているか
        /// </summary>
        public bool IsSynchronism
        {
            get
            {
                return (m_numMasterAxisNo > 0);
            }
        }

        #endregion

        #region 入力可否プロパティ

        #region 電子ギア

        /// <summary>
        /// ギア比分子が設定可能か(同期中かつ電子ギア使用)
        /// </summary>
        public bool IsEnableGearRatioMolecule
        {
            get
            {
                return IsEnableElectronicGear();
            }
        }

        /// <summary>
        /// ギア比分母が設定可能か(同期中かつ電子ギア使用)
        /// </summary>
        public bool IsEnableGearRatioDenominator
        {
            get
            {
                return IsEnableElectronicGear();
            }
        }

        /// <summary>
        /// ギア比変更時間が設定可能か(同期中かつ電子ギア使用)
        /// </summary>
        public bool IsEnableGearRatioChangeTime
        {
            get
            {
                return IsEnableElectronicGear();
            }
        }

        #endregion

        #region クラッチ ON側

        /// <summary>
        /// クラッチON投入信号が設定可能か(同期中かつクラッチ使用)
        /// </summary>
        public bool IsEnableClutchOnTrigger
        {
            get
            {
                return IsEnableClutch();
            }
        }

        /// <summary>
        /// クラッチON投入エッジ選択が設定可能か(同期中かつクラッチ使用)
        /// </summary>
        public bool IsEnableClutchOnEdgeSelect
        {
            get
            {
                return IsEnableClutch();
            }
        }

        /// <summary>
        /// クラッチON投入方法が設定可能か(同期中かつクラッチ使用)
        /// </summary>
        public bool IsEnableClutchOnMethod
        {
            get
            {
                return IsEnableClutch();
            }
        }

        /// <summary>
        /// クラッチON滑り方法が設定可能か(投入方法がスリップ)
        /// </summary>
        public bool IsEnableClutchOnSlipMethod
        {
            get
            {
                return IsEnableClutchOnSlip();
            }
        }

        /// <summary>
        /// クラッチON滑り時間が設定可能か(投入方法がスリップ)
        /// </summary>
        public bool IsEnableClutchOnSlipTime
        {
            get
            {
                return IsEnableClutchOnSlip();
            }
        }

        /// <summary>
        /// クラッチON滑り形態が設定可能か(投入方法がスリップ)
        /// </summary>
        public bool IsEnableClutchOnSlipCurve
        {
            get
            {
                return IsEnableClutchOnSlip();
            }
        }

        #endregion

        #region クラッチ OFF側

        /// <summary>
        /// クラッチOFF解放信号が設定可能か
        /// (投入がエッジ選択の場合のみ。レベルの場合は投入要求のOFFで解放する)
        /// </summary>
        public bool IsEnableClutchOffTrigger
        {
            get
            {
                return IsEnableClutchOff();
            }
        }

        /// <summary>
        /// クラッチOFF解放エッジ選択が設定可能か
        /// (投入がエッジ選択の場合のみ。レベルの場合は投入要求のOFFで解放する)
        /// </summary>
        public bool IsEnableClutchOffEdgeSelect
        {
            get
            {
                return IsEnableClutchOff();
            }
        }

        /// <summary>
        /// クラッチOFF解放位相比が設定可能か(解放信号が「I/O+位相」)
        /// </summary>
        public bool IsEnableClutchOffPhaseRatio
        {
            get
            {
                return IsEnableClutchOff()
                    && m_clutchSetting.OffTrigger == ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase;
            }
        }

        /// <summary>
        /// クラッチOFF解放方法が設定可能か(解放エッジが選択されている)
        /// </summary>
        public bool IsEnableClutchOffMethod
        {
            get
            {
                return IsEnableClutchOff()
                    && m_clutchSetting.OffEdgeSelect != ClutchSetting.ClutchOffEdgeSelect.Disable;
            }
        }

        /// <summary>
        /// クラッチOFF滑り方法が設定可能か(解放方法がスリップ)
        /// </summary>
        public bool IsEnableClutchOffSlipMethod
        {
            get
            {
                return IsEnableClutchOffSlip();
            }
        }

        /// <summary>
        /// クラッチOFF滑り時間が設定可能か(解放方法がスリップ)
        /// </summary>
        public bool IsEnableClutchOffSlipTime
        {
            get
            {
                return IsEnableClutchOffSlip();
            }
        }

        /// <summary>
        /// クラッチOFF滑り形態が設定可能か(解放方法がスリップ)
        /// </summary>
        public bool IsEnableClutchOffSlipCurve
        {
            get
            {
                return IsEnableClutchOffSlip();
            }
        }

        #endregion

        #region 電子カム

        /// <summary>
        /// 電子カム周期同期マスタサイクルが設定可能か(同期中かつ電子カム使用)
        /// </summary>
        public bool IsEnableCamSynchronizationMasterCycle
        {
            get
            {
                return IsEnableElectronicCam();
            }
        }

        /// <summary>
        /// 電子カムパターン番号が設定可能か(同期中かつ電子カム使用)
        /// </summary>
        public bool IsEnableCamPatternNo
        {
            get
            {
                return IsEnableElectronicCam();
            }
        }

        /// <summary>
        /// 電子カムストロークが設定可能か(同期中かつ電子カム使用)
        /// </summary>
        public bool IsEnableCamStroke
        {
            get
            {
                return IsEnableElectronicCam();
            }
        }

        /// <summary>
        /// 進み角補正使用/未使用が設定可能か(同期中かつ電子カム使用)
        /// </summary>
        public bool IsEnableAdvanceAngleCorrectionUse
        {
            get
            {
                return IsEnableElectronicCam();
            }
        }

        /// <summary>
        /// 進み角補正基準量が設定可能か(進み角補正使用)
        /// </summary>
        public bool IsEnableAdvanceAngleCorrectionReferenceAmount
        {
            get
            {
                return IsEnableAdvanceAngleCorrection();
            }
        }

        /// <summary>
        /// 進み角補正基準速度が設定可能か(進み角補正使用)
        /// </summary>
        public bool IsEnableAdvanceAngleCorrectionReferenceSpeed
        {
            get
            {
                return IsEnableAdvanceAngleCorrection();
            }
        }

        /// <summary>
        /// 進み角補正変化時間が設定可能か(進み角補正使用)
        /// </summary>
        public bool IsEnableAdvanceAngleCorrectionChangeTime
        {
            get
            {
                return IsEnableAdvanceAngleCorrection();
            }
        }

        #endregion

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 自分(オブジェクト)をクローンして返します。
        /// 電子ギア・クラッチ・電子カムの各設定も複製する。
        /// </summary>
        /// <returns>自分のクローン</returns>
        public object Clone()
        {
            SynchronismParameter item = (SynchronismParameter)this.MemberwiseClone();

            item.m_electronicGearSetting = CloneElectronicGearSetting(this.m_electronicGearSetting);
            item.m_clutchSetting = CloneClutchSetting(this.m_clutchSetting);
            item.m_electronicCamSetting = CloneElectronicCamSetting(this.m_electronicCamSetting);

            return item;
        }

        #endregion

        #region 非公開メソッド

        /// <summary>
        /// 電子ギアの設定が可能か(同期中かつ電子ギア使用)
        /// </summary>
        private bool IsEnableElectronicGear()
        {
            return IsSynchronism && m_electronicGearSetting.IsUse;
        }

        /// <summary>
        /// クラッチの設定が可能か(同期中かつクラッチ使用)
        /// </summary>
        private bool IsEnableClutch()
        {
            return IsSynchronism && m_clutchSetting.IsUse;
        }

        /// <summary>
        /// クラッチON滑りの設定が可能か(投入方法がスリップ)
        /// </summary>
        private bool IsEnableClutchOnSlip()
        {
            return IsEnableClutch()
                && m_clutchSetting.OnMethod == ClutchSetting.ClutchOnMethod.Slip;
        }

        /// <summary>
        /// クラッチOFF側の設定が可能か(投入がエッジ選択)
        /// </summary>
        private bool IsEnableClutchOff()
        {
            return IsEnableClutch()
                && m_clutchSetting.OnEdgeSelect != ClutchSetting.ClutchOnEdgeSelect.Level;
        }

        /// <summary>
        /// クラッチOFF滑りの設定が可能か(解放方法がスリップ)
        /// </summary>
        private bool IsEnableClutchOffSlip()
        {
            return IsEnableClutchOffMethod
                && m_clutchSetting.OffMethod == ClutchSetting.ClutchOffMethod.Slip;
        }

        /// <summary>
        /// 電子カムの設定が可能か(同期中かつ電子カム使用)
        /// </summary>
        private bool IsEnableElectronicCam()
        {
            return IsSynchronism && m_electronicCamSetting.IsUse;
        }

        /// <summary>
        /// 進み角補正の設定が可能か(電子カム設定可能かつ進み角補正使用)
        /// </summary>
        private bool IsEnableAdvanceAngleCorrection()
        {
            return IsEnableElectronicCam() && m_electronicCamSetting.IsAdvanceAngleCorrectionUse;
        }

        /// <summary>
        /// 電子ギア設定の複製
        /// </summary>
        /// <param name="p_source">複製元</param>
        /// <returns>複製</returns>
        private static ElectronicGearSetting CloneElectronicGearSetting(ElectronicGearSetting p_source)
        {
            ElectronicGearSetting item = new ElectronicGearSetting();

            item.IsUse = p_source.IsUse;
            item.GearRatioMolecule = p_source.GearRatioMolecule;
            item.GearRatioDenominator = p_source.GearRatioDenominator;
            item.GearRatioChangeTime = p_source.GearRatioChangeTime;

            return item;
        }

        /// <summary>
        /// クラッチ設定の複製
        /// </summary>
        /// <param name="p_source">複製元</param>
        /// <returns>複製</returns>
        private static ClutchSetting CloneClutchSetting(ClutchSetting p_source)
        {
            ClutchSetting item = new ClutchSetting();

            item.IsUse = p_source.IsUse;
            item.OnTrigger = p_source.OnTrigger;
            item.OnEdgeSelect = p_source.OnEdgeSelect;
            item.OnMethod = p_source.OnMethod;
            item.OnSlipMethod = p_source.OnSlipMethod;
            item.OnSlipTime = p_source.OnSlipTime;
            item.OnSlipCurve = p_source.OnSlipCurve;
            item.OffTrigger = p_source.OffTrigger;
            item.OffPhaseRatio = p_source.OffPhaseRatio;
            item.OffEdgeSelect = p_source.OffEdgeSelect;
            item.OffMethod = p_source.OffMethod;
            item.OffSlipMethod = p_source.OffSlipMethod;
            item.OffSlipTime = p_source.OffSlipTime;
            item.OffSlipCurve = p_source.OffSlipCurve;

            return item;
        }

        /// <summary>
        /// 電子カム設定の複製
        /// </summary>
        /// <param name="p_source">複製元</param>
        /// <returns>複製</returns>
        private static ElectronicCamSetting CloneElectronicCamSetting(ElectronicCamSetting p_source)
        {
            ElectronicCamSetting item = new ElectronicCamSetting();

            item.IsUse = p_source.IsUse;
            item.SynchronizationMasterCycle = p_source.SynchronizationMasterCycle;
            item.CamPatternNo = p_source.CamPatternNo;
            item.CamStroke = p_source.CamStroke;
            item.IsAdvanceAngleCorrectionUse = p_source.IsAdvanceAngleCorrectionUse;
            item.AdvanceAngleCorrectionReferenceAmount = p_source.AdvanceAngleCorrectionReferenceAmount;
            item.AdvanceAngleCorrectionReferenceSpeed = p_source.AdvanceAngleCorrectionReferenceSpeed;
            item.AdvanceAngleCorrectionChangeTime = p_source.AdvanceAngleCorrectionChangeTime;

            return item;
        }

        #endregion

        #region 列挙型

        /// <summary>
        /// 減速停止方法
        /// </summary>
        public enum StopMethod
        {
            /// <summary>直線減速</summary>
            StraightSpeedDown = 0,
            /// <summary>S字減速</summary>
            S_ShapedSpeedDown = 1,
        }

        /// <summary>
        /// 同期単位動作方法(同期誤差検出時の動作)
        /// </summary>
        public enum SynchronismGroupOperatingMethod
        {
            /// <summary>エラー発生</summary>
            OccurrenceOfError = 0,
            /// <summary>ワーニング発生</summary>
            OccurrenceOfWaring = 1,
            /// <summary>誤差チェックしない</summary>
            NotDifferenceCheck = 2,
        }

        #endregion
    }
}

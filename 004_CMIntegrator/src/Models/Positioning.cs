/*
 * Models one numbered positioning table entry for an axis. Its settings are the operation pattern,
 * interpolation mode, control method, move distance and auxiliary point, acceleration pattern and
 * times, target speed, dwell time, auxiliary output and a comment. Every constructor ends by
 * calling Initialize, which looks up a start value for each setting by a fixed key through
 * CommonFunc.GetInitialValue. It applies a value only when that lookup reports success and
 * otherwise leaves the field at its default. The move distance and auxiliary point live in a
 * separate MovesAuxiliary object owned by this instance, and Clone copies that object too, so
 * copies do not share it.
 */
using System;
using CMIntegrator.Common;

namespace CMIntegrator.Models
{
    /// <summary>
    /// 位置決め情報設定を管理するクラスです。
    /// </summary>
    public class Positioning : AxisBase, ICloneable
    {
        #region フィールド名
        /// <summary>
        /// Keys passed to CommonFunc.GetInitialValue in Initialize, one per setting; a lookup that
        /// reports failure leaves that setting at its field default.
        /// </summary>
        private const string OPERATION_PATTERN_KEY = "PositioningSettingOperationPattern";
        private const string SUPPLEMENT_ACTION_KEY = "PositioningSettingSupplementAction";
        private const string CONTROL_METHOD_KEY = "PositioningSettingControlMethod";
        private const string MOVE_DISTANCE_KEY = "PositioningSettingMoveDistance";
        private const string AUXILIARY_POINT_KEY = "PositioningSettingAuxiliaryPoint";
        private const string SPEED_UP_DOWN_PATTERN_KEY = "PositioningSettingSpeedUpDownPattern";
        private const string SPEED_UP_TIME_KEY = "PositioningSettingSpeedUpTime";
        private const string SPEED_DOWN_TIME_KEY = "PositioningSettingSpeedDownTime";
        private const string TARGET_SPEED_KEY = "PositioningSettingTargetSpeed";
        private const string DWELL_TIME_KEY = "PositioningSettingDwellTime";
        private const string AUXILIARY_OUTPUT_KEY = "PositioningSettingAuxiliaryOutput";
        private const string COMMENT = "PositioningSettingComment";
        #endregion

        #region 列挙型
        /// <summary>
        /// オペレーションパターンの一覧です。
        /// </summary>
        public enum Operation
        {
            /// <summary>
            /// Members take implicit values 0 through 4, so EndPoint is both the first entry and
            /// the value of an Operation field never assigned.
            /// </summary>
            EndPoint,
            PassPoint,
            ContinuationPoint,
            SpeedPoint,
            TorquePoint
        }

        /// <summary>
        /// 補間動作の一覧です。
        /// </summary>
        public enum SupplementMode
        {
            /// <summary>
            /// 補間なし/合成速度(単軸指定時)。
            /// </summary>
            None = 0x0 ,
            /// <summary>
            /// 合成速度(2軸直線時)。
            /// </summary>
            SynthesisSpeed = 0x0,
            /// <summary>
            /// 長軸速度。
            /// </summary>
            LongAxisSpeed = 0x1,
            /// <summary>
            /// 円弧補間(2軸) 終点指定 - 時計回り。
            /// </summary>
            ArcCW = 0x10,
            /// <summary>
            /// 円弧補間(2軸) 終点指定 - 反時計回り。
            /// </summary>
            ArcCCW,
            /// <summary>
            /// 円弧補間(2軸) 通過点指定。
            /// </summary>
            ArcPassPoint = 0x20,
            /// <summary>
            /// ヘリカル補間 中心指定 - X軸を深さ軸として時計回り。
            /// </summary>
            HelixCW_X = 0x50,
            /// <summary>
            /// ヘリカル補間 中心指定 - X軸を深さ軸として反時計回り。
            /// </summary>
            HelixCCW_X,
            /// <summary>
            /// ヘリカル補間 中心指定 - Y軸を深さ軸として時計回り。
            /// </summary>
            HelixCW_Y,
            /// <summary>
            /// ヘリカル補間 中心指定 - Y軸を深さ軸として反時計回り。
            /// </summary>
            HelixCCW_Y,
            /// <summary>
            /// ヘリカル補間 中心指定 - Z軸を深さ軸として時計回り。
            /// </summary>
            HelixCW_Z,
            /// <summary>
            /// ヘリカル補間 中心指定 - Z軸を深さ軸として反時計回り。
            /// </summary>
            HelixCCW_Z,
            /// <summary>
            /// ヘリカル補間 通過点指定 - X軸を深さ軸として設定。
            /// </summary>
            HelixPassPoint_X = 0x60,
            /// <summary>
            /// ヘリカル補間 通過点指定 - Y軸を深さ軸として設定。
            /// </summary>
            HelixPassPoint_Y,
            /// <summary>
            /// ヘリカル補間 通過点指定 - Z軸を深さ軸として設定。
            /// </summary>
            HelixPassPoint_Z
        }
        
        /// <summary>
        /// 制御方式の一覧です。
        /// </summary>
        public enum ControlSystem
        {
            /// <summary>
            /// Increment (Incremental Control)。
            /// </summary>
            Increment,
            /// <summary>
            /// Absolute (Absolute Control)。
            /// </summary>
            Absolute
        }
        #endregion

        #region フィールド
        /// <summary>
        /// TableNo is set only by the three-argument constructor or the setter; the other
        /// constructors leave it 0.
        /// </summary>
        private int m_numTableNo;
        private Operation m_operationPattern;
        /// <summary>
        /// SupplementMode gives None and SynthesisSpeed the same value 0, and each unassigned
        /// member follows its predecessor: ArcCCW is 0x11, HelixCCW_X 0x51 through HelixCCW_Z 0x55,
        /// HelixPassPoint_Y 0x61 and HelixPassPoint_Z 0x62. A field holding 0 therefore matches
        /// both None and SynthesisSpeed.
        /// </summary>
        private SupplementMode m_supplementMode;
        private ControlSystem m_controlMethod;
        /// <summary>
        /// Created by the field initializer, which runs before any constructor body, so Initialize
        /// can write MoveDistance and AuxiliaryPoint on it without a null check.
        /// </summary>
        private MovesAuxiliary m_movesAuxiliary = new MovesAuxiliary();
        private AxisParameter.SpeedUpDownPattern m_speedUpDownPattern;
        private int m_numSpeedUpTime;
        private int m_numSpeedDownTime;
        private int m_numTargetSpeed;
        private int m_numDwellTime;
        private int m_numAuxiliaryOutput;
        /// <summary>
        /// Starts empty, and because the Comment setter turns null into empty, the property keeps
        /// returning a non-null string.
        /// </summary>
        private string m_strComment = string.Empty;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public Positioning()
        {
            // The parameterless constructor goes through AxisBase's default constructor and leaves
            // TableNo at 0 before loading the start values.
            Initialize();
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="numAxisNo">軸情報.AXIS_NO</param>
        public Positioning(int numAxisNo)
            : base(numAxisNo, string.Empty)
        {
            // The base constructor receives the axis number with an empty name; Initialize then
            // fills the settings.
            Initialize();
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="numAxisNo">軸情報.AXIS_NO</param>
        /// <param name="numTableNo">テーブルNO</param>
        public Positioning(int numAxisNo, int numTableNo)
            : base(numAxisNo, string.Empty)
        {
            // The table number is stored before Initialize runs; Initialize neither reads nor
            // changes it.
            this.m_numTableNo = numTableNo;
            Initialize();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// テーブルNO
        /// </summary>
        public int TableNo
        {
            get
            {
                return this.m_numTableNo;
            }
            set
            {
                // These setters store the value without an equality check or a change
                // notification, unlike the MovesAuxiliary setters, so nothing is notified when
                // these values change.
                this.m_numTableNo = value;
            }
        }

        /// <summary>
        /// オペレーションパターンを取得または設定します。
        /// </summary>
        public Operation OperationPattern
        {
            get
            {
                return this.m_operationPattern;
            }
            set
            {
                this.m_operationPattern = value;
            }
        }

        /// <summary>
        /// 補間動作を取得または設定します。
        /// </summary>
        public SupplementMode SupplementAction
        {
            get
            {
                return this.m_supplementMode;
            }
            set
            {
                this.m_supplementMode = value;
            }
        }

        /// <summary>
        /// 制御方式を取得または設定します。
        /// </summary>
        public ControlSystem ControlMethod
        {
            get
            {
                return this.m_controlMethod;
            }
            set
            {
                this.m_controlMethod = value;
            }
        }

        /// <summary>
        /// 移動距離と補助点を取得または設定します。
        /// </summary>
        public MovesAuxiliary MovesAuxiliary
        {
            get
            {
                return m_movesAuxiliary;
            }
            set
            {
                // Assigning replaces the owned instance with the given reference, so the caller
                // and this entry then share one MovesAuxiliary until Clone separates them.
                m_movesAuxiliary = value;
            }
        }

        /// <summary>
        /// 速度選択を取得または設定します。
        /// </summary>
        public AxisParameter.SpeedUpDownPattern SpeedUpDownPattern
        {
            get
            {
                return this.m_speedUpDownPattern;
            }
            set
            {
                this.m_speedUpDownPattern = value;
            }
        }

        /// <summary>
        /// 加速時間を取得または設定します。
        /// </summary>
        public int SpeedUpTime
        {
            get
            {
                return this.m_numSpeedUpTime;
            }
            set
            {
                this.m_numSpeedUpTime = value;
            }
        }

        /// <summary>
        /// 減速時間を取得または設定します。
        /// </summary>
        public int SpeedDownTime
        {
            get
            {
                return this.m_numSpeedDownTime;
            }
            set
            {
                this.m_numSpeedDownTime = value;
            }
        }

        /// <summary>
        /// 目標速度を取得または設定します。
        /// </summary>
        public int TargetSpeed
        {
            get
            {
                return this.m_numTargetSpeed;
            }
            set
            {
                this.m_numTargetSpeed = value;
            }
        }

        /// <summary>
        /// 保留時間を取得または設定します。
        /// </summary>
        public int DwellTime
        {
            get
            {
                return this.m_numDwellTime;
            }
            set
            {
                this.m_numDwellTime = value;
            }
        }

        /// <summary>
        /// 補助出力を取得または設定します。
        /// </summary>
        public int AuxiliaryOutput
        {
            get
            {
                return this.m_numAuxiliaryOutput;
            }
            set
            {
                this.m_numAuxiliaryOutput = value;
            }
        }

        /// <summary>
        /// コメントを取得または設定します。
        /// </summary>
        public string Comment
        {
            get
            {
                return this.m_strComment;
            }
            set
            {
                // Null is stored as an empty string, which also covers a null value delivered
                // through Initialize.
                if (value == null)
                    this.m_strComment = string.Empty;
                else
                    this.m_strComment = value;
            }
        }
        #endregion
        
        #region メソッド
        /// <summary>
        /// 複製を作成します。
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone copies the value fields and the comment reference as they are, but
            // the MovesAuxiliary reference would still point at this entry's object.
            Positioning objDst = (Positioning)this.MemberwiseClone();
            // Replacing it with a clone gives the copy its own MoveDistance and AuxiliaryPoint;
            // without this step, editing the copy's move distance would change the original's too.
            objDst.MovesAuxiliary = (MovesAuxiliary)this.MovesAuxiliary.Clone();
            return objDst;
        }
        #endregion

        #region 内部メソッド
        /// <summary>
        /// 初期化を行います。
        /// </summary>
        private void Initialize()
        {
            // Each setting follows the same pattern: seed a local with a placeholder, pass it by
            // ref with its key, and assign the property only when the returned flag is true. When
            // the flag is false the field keeps its default, for example OperationPattern stays
            // EndPoint (0) and ControlMethod stays Increment (0).
            Operation iOperationPattern = (Operation)(-1);
            bool bSuccess = CommonFunc.GetInitialValue<Operation>(OPERATION_PATTERN_KEY, ref iOperationPattern);

            if (bSuccess)
            {
                this.OperationPattern = iOperationPattern;
            }

            // On failure SupplementAction stays 0, which reads as None and SynthesisSpeed alike.
            SupplementMode iSupplementMode = (SupplementMode)(-1);
            bSuccess = CommonFunc.GetInitialValue<SupplementMode>(SUPPLEMENT_ACTION_KEY, ref iSupplementMode);

            if (bSuccess)
            {
                this.SupplementAction = iSupplementMode;
            }

            ControlSystem iControlMethod = (ControlSystem)(-1);
            bSuccess = CommonFunc.GetInitialValue<ControlSystem>(CONTROL_METHOD_KEY, ref iControlMethod);

            if (bSuccess)
            {
                this.ControlMethod = iControlMethod;
            }

            int numMoveDistance = 0;
            bSuccess = CommonFunc.GetInitialValue<int>(MOVE_DISTANCE_KEY, ref numMoveDistance);

            if (bSuccess)
            {
                // This goes through the MovesAuxiliary setter, so a value other than the current 0
                // raises that object's change notification.
                this.MovesAuxiliary.MoveDistance = numMoveDistance;
            }

            int numAuxiliaryPoint = 0;
            bSuccess = CommonFunc.GetInitialValue<int>(AUXILIARY_POINT_KEY, ref numAuxiliaryPoint);

             if (bSuccess)
            {
                this.MovesAuxiliary.AuxiliaryPoint = numAuxiliaryPoint;
            }

            // SpeedUpDownPattern is an AxisParameter enum seeded with the same -1 placeholder as
            // the enums above.
            AxisParameter.SpeedUpDownPattern iSpeedUpDownPattern = (AxisParameter.SpeedUpDownPattern)(-1);
            bSuccess = CommonFunc.GetInitialValue<AxisParameter.SpeedUpDownPattern>(SPEED_UP_DOWN_PATTERN_KEY, ref iSpeedUpDownPattern);

            if (bSuccess)
            {
                this.SpeedUpDownPattern = iSpeedUpDownPattern;
            }

            // One int local serves the five integer settings; it is reset to 0 before each lookup,
            // so every key starts from the same input as the first.
            int numData = 0;
            bSuccess = CommonFunc.GetInitialValue<int>(SPEED_UP_TIME_KEY, ref numData);

            if (bSuccess)
            {
                this.SpeedUpTime = numData;
            }

            numData = 0;
            bSuccess = CommonFunc.GetInitialValue<int>(SPEED_DOWN_TIME_KEY, ref numData);

            if (bSuccess)
            {
                this.SpeedDownTime = numData;
            }

            numData = 0;
            bSuccess = CommonFunc.GetInitialValue<int>(TARGET_SPEED_KEY, ref numData);

            if (bSuccess)
            {
                this.TargetSpeed = numData;
            }

            numData = 0;
            bSuccess = CommonFunc.GetInitialValue<int>(DWELL_TIME_KEY, ref numData);

            if (bSuccess)
            {
                this.DwellTime = numData;
            }

            numData = 0;
            bSuccess = CommonFunc.GetInitialValue<int>(AUXILIARY_OUTPUT_KEY, ref numData);

            if (bSuccess)
            {
                this.AuxiliaryOutput = numData;
            }

            string strData = string.Empty;
            // Assigning through Comment rather than the field keeps the non-null rule if the
            // lookup yields null.
            bSuccess = CommonFunc.GetInitialValue<string>(COMMENT, ref strData);

            if (bSuccess)
            {
                this.Comment = strData;
            }
        }
        #endregion  
    }
}

/*
 * Holds one positioning table row for display and editing, filled from an Axis's positioning entry
 * by Init. Move distances, auxiliary points and target speed are stored as raw integers and
 * exposed as decimals scaled by a magnification chosen from the axis unit setting. That unit
 * setting is found by matching No against App.Doc.AxisList, so No must be set before any scaled
 * property is read or written. Entry 0 of MovesAuxiliarys is the main axis and later entries are
 * supplement axes. Scaled setters divide by the magnification, truncate to int, and ignore results
 * outside the int range.
 */
using System.Collections.Generic;
using System.Linq;
using CMIntegrator.Models;
using static CMIntegrator.Models.AxisParameter;
using static CMIntegrator.Models.Positioning;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// ポジショニングデータバインド
    /// </summary>
    public class PositioningBind : Model
    {
        #region フィールド

        /// <summary>
        /// NO
        /// </summary>
        private int m_numNo = 0;

        /// <summary>
        /// テーブル番号
        /// </summary>
        private int m_numTableNo = 0;

        /// <summary>
        /// 動作パターン
        /// </summary>
        private Operation m_operationPattern;

        /// <summary>
        /// 補助機能
        /// </summary>
        private SupplementMode m_supplementMode;

        /// <summary>
        /// 速度制御方式
        /// </summary>
        private ControlSystem m_controlMethod;

        /// <summary>
        /// 速度切替パターン
        /// </summary>
        private SpeedUpDownPattern m_speedUpDownPattern;

        /// <summary>
        /// 加速時間
        /// </summary>
        private int m_numSpeedUpTime = 0;

        /// <summary>
        /// 減速時間
        /// </summary>
        private int m_numSpeedDownTime = 0;

        /// <summary>
        /// 目標速度
        /// </summary>
        private int m_numTargetSpeed = 0;

        /// <summary>
        /// ドゥエル時間
        /// </summary>
        private int m_numDwellTime = 0;

        /// <summary>
        /// 移動・補助データ
        /// </summary>
        private List<MovesAuxiliaryBind> m_movesAuxiliaryList = new List<MovesAuxiliaryBind>();

        /// <summary>
        /// 補助出力
        /// </summary>
        private int m_numAuxiliaryOutput = 0;

        /// <summary>
        /// コメント
        /// </summary>
        private string m_strComment = string.Empty;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PositioningBind()
        {
            // Reading MovesAuxiliarys pads the empty list first, so index 0 already exists when it
            // is replaced here; No is still 0 at this point.
            var move = new MovesAuxiliaryBind(0);
            this.MovesAuxiliarys[0] = move;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="axis">ポジショニング情報</param>
        /// <param name="tableIndex">テーブルindex</param>
        public PositioningBind(Axis axis, int tableIndex)
        {
            // The first entry is built from the table's MovesAuxiliary object, but Init then
            // overwrites its No, MoveDistance and AuxiliaryPoint, so Init decides the final
            // values.
            var move = new MovesAuxiliaryBind(axis.Positioning.Positionings[tableIndex].MovesAuxiliary);
            this.MovesAuxiliarys[0] = move;
            this.Init(axis, tableIndex);
        }

        #region データバインドプロパティ

        /// <summary>
        /// NO
        /// </summary>
        public int No
        {
            get { return this.m_numNo; }
            set { m_numNo = value; }
        }

        /// <summary>
        /// テーブル番号
        /// </summary>
        public int TableNo
        {
            get { return this.m_numTableNo; }
            set { m_numTableNo = value; }
        }

        /// <summary>
        /// 動作パターン
        /// </summary>
        public Operation OperationPattern
        {
            get { return this.m_operationPattern; }
            set { m_operationPattern = value; }
        }

        /// <summary>
        /// 補助機能
        /// </summary>
        public SupplementMode SupplementAction
        {
            get { return this.m_supplementMode; }
            set { m_supplementMode = value; }
        }

        /// <summary>
        /// 速度制御方式
        /// </summary>
        public ControlSystem ControlMethod
        {
            get { return this.m_controlMethod; }
            set { m_controlMethod = value; }
        }

        /// <summary>
        /// 移動・補助データ
        /// </summary>
        public List<MovesAuxiliaryBind> MovesAuxiliarys
        {
            get
            {
                // Each get tops the list up to App.MAX_SUPPLEMENT_AXIS entries, so the getter
                // changes state. A list assigned through the setter with fewer entries is padded
                // with -1 entries on the next read. A longer list is returned untrimmed.
                var count = m_movesAuxiliaryList.Count;
                for (; count < App.MAX_SUPPLEMENT_AXIS; count++)
                {
                    if (count == 0)
                    {
                        // 先頭はIndexとNoが同じにしておく
                        m_movesAuxiliaryList.Add(new MovesAuxiliaryBind(this.No));
                    }
                    else
                    {
                        // 2軸目以降はNoを-1で初期化する
                        m_movesAuxiliaryList.Add(new MovesAuxiliaryBind(-1));
                    }
                }
                return this.m_movesAuxiliaryList;
            }
            // The assigned list is stored as is; padding happens only on the next get.
            set { m_movesAuxiliaryList = value; }
        }

        /// <summary>
        /// 速度切替パターン
        /// </summary>
        public SpeedUpDownPattern SpeedUpDownPattern
        {
            get { return this.m_speedUpDownPattern; }
            set { m_speedUpDownPattern = value; }
        }

        /// <summary>
        /// 加速時間
        /// </summary>
        public int SpeedUpTime
        {
            get { return this.m_numSpeedUpTime; }
            set { m_numSpeedUpTime = value; }
        }
        
        /// <summary>
        /// 減速時間
        /// </summary>
        public int SpeedDownTime
        {
            get { return this.m_numSpeedDownTime; }
            set { m_numSpeedDownTime = value; }
        }

        /// <summary>
        /// 単位
        /// </summary>
        public AxisUnitSetting UnitSetting
        {
            get
            {
                // Uses the first axis whose No equals this row's No. If none matches, Pulse is
                // returned, which gives a magnification of 1 in both scaling tables, so raw values
                // pass through unchanged.
                var axis = App.Doc.AxisList.FirstOrDefault(x => x.No == this.No);
                if (axis != null)
                {
                    return (axis as Axis).Parameter.UnitSetting;
                }
                else
                {
                    return AxisUnitSetting.Pulse;
                }
            }
        }

        /// <summary>
        /// 移動量1
        /// </summary>
        public decimal MoveDistance1
        {
            // MoveDistance1 to MoveDistance4 map to list indexes 0 to 3. Index 3 works only if
            // MovesAuxiliarys has at least four entries.
            get { return this.GetMoveDistance(0); }
            set { this.SetMoveDistance(0, value); }
        }

        /// <summary>
        /// 移動量2
        /// </summary>
        public decimal MoveDistance2
        {
            get { return this.GetMoveDistance(1); }
            set { this.SetMoveDistance(1, value); }
        }

        /// <summary>
        /// 移動量3
        /// </summary>
        public decimal MoveDistance3
        {
            get { return this.GetMoveDistance(2); }
            set { this.SetMoveDistance(2, value); }
        }

        /// <summary>
        /// 移動量4
        /// </summary>
        public decimal MoveDistance4
        {
            get { return this.GetMoveDistance(3); }
            set { this.SetMoveDistance(3, value); }
        }

        /// <summary>
        /// 補助ポイント1
        /// </summary>
        public decimal AuxiliaryPoint1
        {
            // AuxiliaryPoint1 to AuxiliaryPoint4 use the same index mapping as the move distances
            // and the same move magnification.
            get { return this.GetAuxiliaryPoint(0); }
            set { this.SetAuxiliaryPoint(0, value); }
        }

        /// <summary>
        /// 補助ポイント2
        /// </summary>
        public decimal AuxiliaryPoint2
        {
            get { return this.GetAuxiliaryPoint(1); }
            set { this.SetAuxiliaryPoint(1, value); }
        }

        /// <summary>
        /// 補助ポイント3
        /// </summary>
        public decimal AuxiliaryPoint3
        {
            get { return this.GetAuxiliaryPoint(2); }
            set { this.SetAuxiliaryPoint(2, value); }
        }

        /// <summary>
        /// 補助ポイント4
        /// </summary>
        public decimal AuxiliaryPoint4
        {
            get { return this.GetAuxiliaryPoint(3); }
            set { this.SetAuxiliaryPoint(3, value); }
        }

        /// <summary>
        /// 目標速度
        /// </summary>
        public decimal TargetSpeed
        {
            // Example: with an Inch axis the speed magnification is 0.001, so a stored 12345 reads
            // as 12.345.
            get { return this.m_numTargetSpeed * this.GetSpeedMagnification(); }
            set
            {
                // Example: 12.3456 / 0.001 = 12345.6, and the int cast truncates toward zero to
                // 12345. A quotient outside the int range leaves the stored speed unchanged
                // without any error.
                var quotient = value / this.GetSpeedMagnification();
                if (quotient < int.MinValue || int.MaxValue < quotient) return;
                NumTargetSpeed = (int)quotient;
            }
        }

        /// <summary>
        /// 目標速度(整数)
        /// </summary>
        public int NumTargetSpeed
        {
            get { return this.m_numTargetSpeed; }
            set {
                if (value > 0)
                {
                    m_numTargetSpeed = value;
                }
                else
                {
                    m_numTargetSpeed = value;
                }
            }
        }
        /// <summary>
        /// ドゥエル時間
        /// </summary>
        public int DwellTime
        {
            get { return this.m_numDwellTime; }
            set { m_numDwellTime = value; }
        }

        /// <summary>
        /// 補助出力
        /// </summary>
        public int AuxiliaryOutput
        {
            get { return this.m_numAuxiliaryOutput; }
            set { m_numAuxiliaryOutput = value; }
        }

        /// <summary>
        /// コメント
        /// </summary>
        public string Comment
        {
            get { return this.m_strComment; }
            set { m_strComment = value; }
        }

        #endregion

        /// <summary>
        /// ポジショニング情報を初期化する
        /// </summary>
        /// <param name="axis">ポジショニング情報</param>
        /// <param name="tableIndex">テーブルindex</param>
        public void Init(Axis axis, int tableIndex)
        {
            // No is copied first, so UnitSetting and the magnifications resolve to this row's axis
            // from here on. The target speed is copied through NumTargetSpeed, so the raw integer
            // is stored without scaling.
            var pos = axis.Positioning.Positionings[tableIndex];
            this.No = pos.No;
            this.TableNo = pos.TableNo;
            this.Comment = pos.Comment;
            this.AuxiliaryOutput = pos.AuxiliaryOutput;
            this.ControlMethod = pos.ControlMethod;
            this.DwellTime = pos.DwellTime;
            this.OperationPattern = pos.OperationPattern;
            this.SpeedDownTime = pos.SpeedDownTime;
            this.SpeedUpDownPattern = pos.SpeedUpDownPattern;
            this.SpeedUpTime = pos.SpeedUpTime;
            this.SupplementAction = pos.SupplementAction;
            NumTargetSpeed = pos.TargetSpeed;
            var ma = pos.MovesAuxiliary;
            // The first entry always takes the axis's own No, then the main table entry's distance
            // and auxiliary point.
            var masb = MovesAuxiliarys[0];
            masb.No = axis.No;
            masb.MoveDistance = ma.MoveDistance;
            masb.AuxiliaryPoint = ma.AuxiliaryPoint;
            for (var index = 1; index < MovesAuxiliarys.Count; index++)
            {
                AxisPositioning supplement = null;
                // Slot index (starting at 1) uses supplement axis index - 1 when that axis exists.
                // Its table is read at m_numTableNo - 1, so TableNo is treated as 1-based here:
                // TableNo 3 reads Positionings[2]. The main axis is read by tableIndex instead.
                if (axis.Positioning.SupplementAxes.Count >= index)
                {
                    supplement = axis.Positioning.SupplementAxes[index - 1];
                    MovesAuxiliarys[index].No = supplement.No;
                    MovesAuxiliarys[index].MoveDistance = supplement.Positionings[m_numTableNo - 1].MovesAuxiliary.MoveDistance;
                    MovesAuxiliarys[index].AuxiliaryPoint = supplement.Positionings[m_numTableNo - 1].MovesAuxiliary.AuxiliaryPoint;
                }
                else
                {
                    // Slots without a supplement axis are reset to No 0 with zero values. This
                    // differs from the -1 that the MovesAuxiliarys getter uses when it pads.
                    MovesAuxiliarys[index].No = 0;
                    MovesAuxiliarys[index].MoveDistance = 0;
                    MovesAuxiliarys[index].AuxiliaryPoint = 0;
                }
            }
        }
        /// <summary>
        /// 指定した値を移動量に設定する
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="value">値</param>
        public void SetIntegerMoveDistance(int index, int value)
        {
            // Stores the raw integer without applying the move magnification, unlike the
            // MoveDistance1 to MoveDistance4 setters.
            var num = value;
            MovesAuxiliarys[index].MoveDistance = num;
        }

        /// <summary>
        /// 指定した位置のデータを取得する
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>データ</returns>
        private decimal GetMoveDistance(int index)
        {
            // Example: with Um units the magnification is 0.1, so a raw 1234 reads as 123.4.
            var mag = this.GetMoveMagnification();
            return this.MovesAuxiliarys[index].MoveDistance * mag;
        }

        /// <summary>
        /// 指定した位置の値を設定する
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="value">値</param>
        private void SetMoveDistance(int index, decimal value)
        {
            var num = 0;
            var mag = this.GetMoveMagnification();
            // Example: with Inch units the magnification is 0.00001, so 1.234567 / 0.00001 =
            // 123456.7, which truncates to 123456. Values whose quotient does not fit in an int
            // are dropped silently.
            var quotient = value / mag;
            if (quotient < int.MinValue || int.MaxValue < quotient) return;
            num = (int)quotient;

            // Skips the assignment when the raw value is unchanged, so rewriting the same number
            // does not touch the entry.
            if (MovesAuxiliarys[index].MoveDistance == num) return;

            MovesAuxiliarys[index].MoveDistance = num;
        }

        /// <summary>
        /// 指定した位置のデータを取得する
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>データ</returns>
        private decimal GetAuxiliaryPoint(int index)
        {
            var mag = this.GetMoveMagnification();
            return this.MovesAuxiliarys[index].AuxiliaryPoint * mag;
        }

        /// <summary>
        /// 指定した位置の値を設定する
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="value">値</param>
        private void SetAuxiliaryPoint(int index, decimal value)
        {
            var num = 0;
            var mag = this.GetMoveMagnification();

            // 桁数チェック(区切りを除いた値が整数にならなければ、そのまま戻る)
            var valueStr = value.ToString().Replace(".", string.Empty);
            int numForNonInteger = 0;
            if (!int.TryParse(valueStr, out numForNonInteger)) return;

            // After the digit check, the value goes through the same divide, range check and
            // truncate as SetMoveDistance. There is no unchanged-value check here, so the entry is
            // assigned every time.
            var quotient = value / mag;
            if (quotient < int.MinValue || int.MaxValue < quotient) return;
            num = (int)quotient;

            MovesAuxiliarys[index].AuxiliaryPoint = num;
        }

        /// <summary>
        /// 移動量と補助ポイントの倍率を取得する
        /// </summary>
        private decimal GetMoveMagnification()
        {
            // Decimal factors keep the scaling exact. Example: with Inch units a raw 100000 reads
            // as 1.00000, and with Inch2 units a raw 10000 reads as 1.0000. Units not listed use
            // 1.
            decimal mag = 1;
            switch (UnitSetting)
            {
                case AxisUnitSetting.Um:
                case AxisUnitSetting.Degree:
                    mag = 0.1m;
                    break;
                case AxisUnitSetting.Pulse:
                case AxisUnitSetting.Um2:
                case AxisUnitSetting.Degree2:
                    mag = 1;
                    break;
                case AxisUnitSetting.Inch:
                    mag = 0.00001m;
                    break;
                case AxisUnitSetting.Inch2:
                    mag = 0.0001m;
                    break;
                default:
                    mag = 1;
                    break;
            }

            return mag;
        }

        /// <summary>
        /// 速度の倍率を取得する
        /// </summary>
        private decimal GetSpeedMagnification()
        {
            // This table differs from the move table: Um uses 0.1 for distances but 1 for speed,
            // and Degree uses 0.1 for distances but 0.001 for speed. Units not listed use 1.
            decimal mag = 1;
            switch (UnitSetting)
            {
                case AxisUnitSetting.Pulse:
                case AxisUnitSetting.Um:
                case AxisUnitSetting.Um2:
                    mag = 1;
                    break;
                case AxisUnitSetting.Inch:
                case AxisUnitSetting.Inch2:
                case AxisUnitSetting.Degree:
                case AxisUnitSetting.Degree2:
                    mag = 0.001m;
                    break;
                default:
                    mag = 1.0m;
                    break;
            }

            return mag;
        }
    }
}

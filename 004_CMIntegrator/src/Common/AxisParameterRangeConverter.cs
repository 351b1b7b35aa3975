/*
 * Supplies a WPF multi-binding with input limits for axis parameter fields. Convert takes an
 * AxisParameter in values[0] and a field name as the parameter, and returns either a
 * ValueConstraint or an edit mask string. The bounds are the field's raw range divided by a unit
 * ratio read from that axis. The constructor registers each field through AddRange, which fills
 * the raw-range and ratio-type tables and creates one constraint per axis plus one paste
 * constraint shared by all axes. Convert rewrites the per-axis constraint in place, so the getters
 * hand out the same objects, and UpdatePasteRangeByInputRange copies an axis's current limits into
 * the paste constraint.
 */
using Infragistics.Windows.Editors;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace CMIntegrator.Common
{
    public class AxisParameterRangeConverter : IMultiValueConverter
    {
        /// <summary>
        /// Chooses the divisor Convert applies to a field's raw range. Speed, Move and MoveDistance
        /// read the matching ConversionRatio property of the axis, DividedBy10 uses a fixed 10, and
        /// NotConvert uses 1.
        /// </summary>
        public enum ConvertType
        {
            Speed = 0,
            Move = 1,
            MoveDistance = 2,
            DividedBy10 = 3,
            NotConvert = -1,
        }

        /// <summary>
        /// Raw, unconverted bounds of a field as registered, both ends inclusive.
        /// </summary>
        public struct TRange
        {
            public double minInclusive;
            public double maxInclusive;
        }
        /// <summary>
        /// One constraint per field for paste input, shared across all axes. Convert returns it
        /// when no axis is bound, and UpdatePasteRangeByInputRange overwrites its bounds with those
        /// of whichever axis was synced last.
        /// </summary>
        Dictionary<string, ValueConstraint> onPasteRanges = new Dictionary<string, ValueConstraint>();
        /// <summary>
        /// Slot i belongs to the axis number at position i of CommonConst.AXIS_NO, and each slot
        /// keeps its own constraint per field, so axes with different ratios hold separate limits.
        /// </summary>
        Dictionary<string, ValueConstraint>[] currentRangesDictionaries = new Dictionary<string, ValueConstraint>[CommonConst.AXIS_NO.Length];
        /// <summary>
        /// Keyed by the same names as convertTypes; Convert needs a name in both tables before it
        /// computes anything.
        /// </summary>
        Dictionary<string, TRange> defaultRanges = new Dictionary<string, TRange>();
        Dictionary<string, ConvertType> convertTypes = new Dictionary<string, ConvertType>();
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AxisParameterRangeConverter()
        {
            // Each name may be registered only once, because Dictionary.Add throws on a duplicate
            // key and would abort construction.
            AddRange("MoveDistanceDisp", 1.0, 32767000, ConvertType.MoveDistance);
            AddRange("SoftLimitMaxDisp", -(double)Int32.MaxValue - 1, Int32.MaxValue, ConvertType.Move);
            AddRange("SoftLimitMinDisp", -(double)Int32.MaxValue - 1, Int32.MaxValue, ConvertType.Move);
            AddRange("MoveDistanceCheck1word", 0, UInt16.MaxValue, ConvertType.NotConvert);
            AddRange("MoveDistanceCheck2word", 0, Int32.MaxValue, ConvertType.NotConvert);
            AddRange("ActualSpeedJudgementValue1word", 0, 5000, ConvertType.NotConvert);
            AddRange("ActualSpeedJudgementValue2wordRpmDividedBy10", 0, 65000, ConvertType.DividedBy10);
            AddRange("ActualSpeedJudgementValue2wordCommandUnitPerSecond", 0, Int32.MaxValue, ConvertType.Speed);
            AddRange("OriginReturnTargetSpeedDisp", 1, Int32.MaxValue, ConvertType.Speed);
            AddRange("OriginReturnCreepSpeedDisp", 1, Int32.MaxValue, ConvertType.Speed);
            AddRange("JogTargetSpeedDisp", 1, Int32.MaxValue, ConvertType.Speed);
            AddRange("InchingMoveDistanceDisp", 1, Int32.MaxValue, ConvertType.Move);
            AddRange("JPointTargetSpeedDisp", 1, Int32.MaxValue, ConvertType.Speed);
            AddRange("SpeedLimitDisp", 0, UInt32.MaxValue, ConvertType.Speed);
            AddRange("CompletionWidthDisp", 0.0, Int32.MaxValue, ConvertType.NotConvert);

            // Rebuilt by every construction from the registered keys only, so the virtual names
            // MoveDistanceCheckPulse and ActualSpeedJudgementValueDisp, which Convert remaps,
            // never appear in it.
            RangeConvertedFieldNames = defaultRanges.Keys.ToList();
        }

        public static List<string> RangeConvertedFieldNames { get; set; }
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null while App.Doc is null, before any field lookup.
            if (App.Doc == null)
            {
                return null;
            }
            int convertRatio = 1;
            // The field name comes from the binding's converter parameter; a null parameter makes
            // ToString throw here.
            string fieldName = parameter.ToString();
            if (values[0] != null && values[0] is CMIntegrator.Models.AxisParameter)
            {
                switch (fieldName)
                {
                    // Virtual name resolved per axis. MonitorValueSize 0 selects the 1word entry
                    // (0 to UInt16.MaxValue), and any other size selects the 2word entry (0 to
                    // Int32.MaxValue).
                    case "MoveDistanceCheckPulse":
                        if ((int)(values[0] as CMIntegrator.Models.AxisParameter).MonitorValueSize == 0)
                        {
                            fieldName = "MoveDistanceCheck1word";
                        }
                        else
                        {
                            fieldName = "MoveDistanceCheck2word";
                        }
                        break;
                    // MonitorValueSize 0 selects the 0..5000 entry whatever the unit. Otherwise
                    // ActualSpeedJudgementValueUnit 0 selects the entry divided by 10, and any
                    // other unit selects the entry scaled by the axis Speed ratio.
                    case "ActualSpeedJudgementValueDisp":
                        if ((int)(values[0] as CMIntegrator.Models.AxisParameter).MonitorValueSize == 0)
                        {
                            fieldName = "ActualSpeedJudgementValue1word";
                        }
                        else if ((int)(values[0] as CMIntegrator.Models.AxisParameter).ActualSpeedJudgementValueUnit == 0)
                        {
                            fieldName = "ActualSpeedJudgementValue2wordRpmDividedBy10";
                        }
                        else
                        {
                            fieldName = "ActualSpeedJudgementValue2wordCommandUnitPerSecond";
                        }
                        break;
                }
            }
            int axisNo = 0;
            // Unregistered names end here with null, including the virtual names when values[0] is
            // not an AxisParameter.
            if (!this.defaultRanges.ContainsKey(fieldName) || !this.convertTypes.ContainsKey(fieldName))
            {
                //暫定ここで値を抜ける

                return null;
            }
            // With no axis bound there is no ratio to apply. A String target gets a fixed wide
            // mask, and a ValueConstraint target gets the shared paste constraint; that lookup
            // cannot miss, because AddRange gives onPasteRanges the same keys checked above.
            if (values[0] == null)
            {
                switch (targetType.Name)
                {
                    case "String":
                        return "-nnnnnnnnnn.nnnnn";
                    case "ValueConstraint":
                        return onPasteRanges[fieldName];
                }
                return null;
            }

            // An exact type match, unlike the is test above, so an instance of a derived type
            // falls through to null.
            if (values[0].GetType() == typeof(CMIntegrator.Models.AxisParameter))
            {
                var ap = (CMIntegrator.Models.AxisParameter)values[0];

                axisNo = ap.No;
                // Worked example: for ActualSpeedJudgementValue2wordRpmDividedBy10 the ratio is
                // 10, so the raw 0..65000 becomes 0..6500, and the mask gets (int)Math.Log10(10) =
                // 1 decimal place.
                switch (this.convertTypes[fieldName])
                {
                    case ConvertType.Speed:
                        convertRatio = ap.ConversionRatioSpeed;
                        break;
                    case ConvertType.Move:
                        convertRatio = ap.ConversionRatioMove;
                        break;
                    case ConvertType.MoveDistance:
                        convertRatio = ap.ConversionRatioMoveDistance;
                        break;
                    case ConvertType.DividedBy10:
                        convertRatio = 10;
                        break;
                    case ConvertType.NotConvert:
                        convertRatio = 1;
                        break;
                }
            }
            else
            {
                return null;
            }

            var range = defaultRanges[fieldName];
            switch (targetType.Name)
            {
                case "ValueConstraint":
                    // ap.No must be one of CommonConst.AXIS_NO. The stored constraint is mutated
                    // and returned as the same instance, so later GetOnInputValueConstraint calls
                    // for this axis see these converted bounds.
                    var valueConstraint = this.currentRangesDictionaries[Array.IndexOf(CommonConst.AXIS_NO, (short)axisNo)][fieldName];
                    valueConstraint.MinInclusive = range.minInclusive / convertRatio;
                    valueConstraint.MaxInclusive = range.maxInclusive / convertRatio;
                    return valueConstraint;
                case "String":
                    // The decimal count is the truncated base-10 log of the ratio, so the number
                    // of fraction digits in the mask follows the divisor when the divisor is a
                    // power of ten.
                    return CommonFunc.MakeMask(
                        range.minInclusive / convertRatio,
                        range.maxInclusive / convertRatio,
                        (int)Math.Log10(convertRatio));
            }
            return null;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Always returns null, so the binding is one-way.
            return null;
        }
        /// <summary>
        /// OnPaste時のInputBox用制約オブジェクトの取得
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public ValueConstraint GetOnPaseteValueConstraint(string fieldName)
        {
            // Returns null for a name that was never passed to AddRange.
            if (this.onPasteRanges.ContainsKey(fieldName))
            {
                return this.onPasteRanges[fieldName];
            }
            return null;
        }
        /// <summary>
        /// OnInput時のInputBox用制約オブジェクト取得
        /// </summary>
        /// <param name="axisNo"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public ValueConstraint GetOnInputValueConstraint(int axisNo, string fieldName)
        {
            // Returns null when the axis number is not in CommonConst.AXIS_NO or the field is not
            // registered.
            int i = Array.IndexOf(CommonConst.AXIS_NO, (short)axisNo);
            if (i != -1 && this.currentRangesDictionaries[i].ContainsKey(fieldName))
            {
                return this.currentRangesDictionaries[i][fieldName];
            }
            return null;
        }
        /// <summary>
        /// OnPaste時のInputBoxに貼り付け可能な値の制約を編集時の制約と同期する
        /// </summary>
        /// <param name="axisNo"></param>
        /// <param name="fieldName"></param>
        public void UpdatePasteRangeByInputRange(int axisNo, string fieldName)
        {
            var onPaste = GetOnPaseteValueConstraint(fieldName);
            var onInput = GetOnInputValueConstraint(axisNo, fieldName);
            // Copies only when both constraints exist. Because the paste constraint is shared,
            // calling this for another axis replaces the bounds set for the previous axis.
            if ((null != onPaste) && (null != onInput))
            {
                onPaste.MinInclusive = onInput.MinInclusive;
                onPaste.MaxInclusive = onInput.MaxInclusive;
            }
        }

        /// <summary>
        /// InputBoxに収めようとする上限と下限を追加する
        /// </summary>
        /// <param name="key"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="type"></param>
        private void AddRange(string key, double min, double max, ConvertType type)
        {
            // Stores the raw bounds and ratio type, then seeds every per-axis constraint and the
            // paste constraint with the same unconverted bounds and Decimal validation; Convert
            // divides them by the axis ratio later.
            TRange tmp = new TRange();
            tmp.minInclusive = min;
            tmp.maxInclusive = max;
            this.defaultRanges.Add(key, tmp);
            this.convertTypes.Add(key, type);

            for (int i = 0; i < this.currentRangesDictionaries.Length; i++)
            {
                // Per-axis dictionaries are created on the first registration, and every later
                // AddRange call adds to them.
                if (null == this.currentRangesDictionaries[i])
                {
                    this.currentRangesDictionaries[i] = new Dictionary<string, ValueConstraint>();
                }
                var valueConstraint = new ValueConstraint();
                valueConstraint.MinInclusive = min;
                valueConstraint.MaxInclusive = max;
                valueConstraint.ValidateAsType = ValidateAsType.Decimal;
                this.currentRangesDictionaries[i].Add(key, valueConstraint);
            }
            var validePaste = new ValueConstraint();
            validePaste.MinInclusive = min;
            validePaste.MaxInclusive = max;
            validePaste.ValidateAsType = ValidateAsType.Decimal;
            this.onPasteRanges.Add(key, validePaste);
        }
    }
}

// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The limits an editor checks before it takes a value (CMIntegrator's range converter and the grids set them).
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Controls;

namespace Infragistics.Windows.Editors
{
    /// <summary>
    /// How the limits of a ValueConstraint compare a value.
    /// </summary>
    public enum ValidateAsType
    {
        /// <summary>As the value's own type (numbers as double).</summary>
        Unknown = 0,

        /// <summary>As decimal numbers.</summary>
        Decimal,
    }

    /// <summary>
    /// Limits and rules that a value must keep to be taken by an editor.
    /// </summary>
    public class ValueConstraint
    {
        private readonly Collection<ValidationRule> m_validationRules = new Collection<ValidationRule>();

        /// <summary>Smallest value allowed (null: none).</summary>
        public object MinInclusive { get; set; }

        /// <summary>Largest value allowed (null: none).</summary>
        public object MaxInclusive { get; set; }

        /// <summary>The value must be greater than this (null: none).</summary>
        public object MinExclusive { get; set; }

        /// <summary>The value must be less than this (null: none).</summary>
        public object MaxExclusive { get; set; }

        /// <summary>How the limits compare a value.</summary>
        public ValidateAsType ValidateAsType { get; set; }

        /// <summary>Further rules, each checked after the limits.</summary>
        public Collection<ValidationRule> ValidationRules
        {
            get { return m_validationRules; }
        }

        /// <summary>
        /// Checks p_value against the limits and the rules.
        /// </summary>
        /// <param name="p_value">Value to check</param>
        /// <param name="p_culture">Culture of the rules</param>
        /// <param name="p_errorMessage">Why the value is refused, empty when it is taken</param>
        /// <returns>true when the value is taken</returns>
        public bool Validate(object p_value, CultureInfo p_culture, out string p_errorMessage)
        {
            p_errorMessage = string.Empty;

            if (p_value != null && !(p_value is string && ((string)p_value).Length == 0))
            {
                if (!CheckLimit(p_value, MinInclusive, c => c >= 0, "LMSG_ValueConstraint_MinInclusive", "The value must be {0} or more.", out p_errorMessage) ||
                    !CheckLimit(p_value, MaxInclusive, c => c <= 0, "LMSG_ValueConstraint_MaxInclusive", "The value must be {0} or less.", out p_errorMessage) ||
                    !CheckLimit(p_value, MinExclusive, c => c > 0, "LMSG_ValueConstraint_MinExclusive", "The value must be more than {0}.", out p_errorMessage) ||
                    !CheckLimit(p_value, MaxExclusive, c => c < 0, "LMSG_ValueConstraint_MaxExclusive", "The value must be less than {0}.", out p_errorMessage))
                {
                    return false;
                }
            }

            foreach (ValidationRule rule in m_validationRules)
            {
                ValidationResult result = rule.Validate(p_value, p_culture ?? CultureInfo.CurrentCulture);
                if (result != null && !result.IsValid)
                {
                    p_errorMessage = result.ErrorContent != null
                        ? result.ErrorContent.ToString()
                        : Infragistics.Windows.Editors.Resources.Customizer.GetCustomizedString("LMSG_ValueConstraint_InvalidValue", "The value is not valid.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares p_value with one limit.
        /// </summary>
        private bool CheckLimit(object p_value, object p_limit, Func<int, bool> p_isInside, string p_messageName, string p_defaultMessage, out string p_errorMessage)
        {
            p_errorMessage = string.Empty;
            if (p_limit == null)
            {
                return true;
            }

            int comparison;
            if (!TryCompare(p_value, p_limit, out comparison))
            {
                p_errorMessage = Infragistics.Windows.Editors.Resources.Customizer.GetCustomizedString("LMSG_ValueConstraint_CannotConvert", "The value cannot be converted.");
                return false;
            }

            if (p_isInside(comparison))
            {
                return true;
            }

            p_errorMessage = FormatMessage(Infragistics.Windows.Editors.Resources.Customizer.GetCustomizedString(p_messageName, p_defaultMessage), p_limit);
            return false;
        }

        /// <summary>
        /// Compares a value with a limit as ValidateAsType says.
        /// </summary>
        private bool TryCompare(object p_value, object p_limit, out int p_comparison)
        {
            p_comparison = 0;
            if (ValidateAsType == ValidateAsType.Decimal)
            {
                decimal value, limit;
                if (!TryToDecimal(p_value, out value) || !TryToDecimal(p_limit, out limit))
                {
                    return false;
                }

                p_comparison = value.CompareTo(limit);
                return true;
            }

            double dValue, dLimit;
            if (TryToDouble(p_value, out dValue) && TryToDouble(p_limit, out dLimit))
            {
                p_comparison = dValue.CompareTo(dLimit);
                return true;
            }

            IComparable comparable = p_value as IComparable;
            if (comparable == null)
            {
                return false;
            }

            try
            {
                p_comparison = comparable.CompareTo(Convert.ChangeType(p_limit, p_value.GetType(), CultureInfo.InvariantCulture));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool TryToDecimal(object p_value, out decimal p_result)
        {
            p_result = 0;
            string text = p_value as string;
            if (text != null)
            {
                return decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out p_result) ||
                       decimal.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out p_result);
            }

            try
            {
                p_result = Convert.ToDecimal(p_value, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                // double beyond the decimal range: compare it as the nearest decimal limit
                double d;
                if (TryToDouble(p_value, out d) && !double.IsNaN(d))
                {
                    p_result = d > 0 ? decimal.MaxValue : decimal.MinValue;
                    return true;
                }

                return false;
            }
        }

        private static bool TryToDouble(object p_value, out double p_result)
        {
            p_result = 0;
            string text = p_value as string;
            if (text != null)
            {
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out p_result) ||
                       double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out p_result);
            }

            if (!(p_value is IConvertible) || p_value is bool || p_value is char || p_value is DateTime)
            {
                return false;
            }

            try
            {
                p_result = Convert.ToDouble(p_value, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string FormatMessage(string p_format, object p_limit)
        {
            try
            {
                return string.Format(CultureInfo.CurrentCulture, p_format, p_limit);
            }
            catch (FormatException)
            {
                return p_format;
            }
        }
    }
}

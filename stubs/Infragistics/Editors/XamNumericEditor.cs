// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// Editor of numbers, with a mask such as "-nnnnnnnnnn.nnn" (CommonFunc.MakeMask) limiting its digits.
using System;
using System.Globalization;
using System.Windows;

namespace Infragistics.Windows.Editors
{
    /// <summary>
    /// Editor of a number.
    /// </summary>
    public class XamNumericEditor : ValueEditor
    {
        /// <summary>
        /// The mask of the number: '-' first allows a sign, each 'n' one digit, '.' the decimal point.
        /// </summary>
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(
            "Mask", typeof(string), typeof(XamNumericEditor), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Creates the editor, its text right-aligned.
        /// </summary>
        public XamNumericEditor()
        {
            this.DisplayTextBlock.TextAlignment = TextAlignment.Right;
        }

        /// <summary>The mask of the number.</summary>
        public string Mask
        {
            get { return (string)this.GetValue(MaskProperty); }
            set { this.SetValue(MaskProperty, value); }
        }

        /// <summary>
        /// Converts the text to a number (double where no type is known).
        /// </summary>
        internal override bool TryGetEditedValue(out object p_value, out string p_errorMessage)
        {
            if (this.ValueType == null && this.Value == null)
            {
                this.ValueType = typeof(double);
            }

            return base.TryGetEditedValue(out p_value, out p_errorMessage);
        }

        /// <summary>
        /// Checks the typed number against the mask: sign, digits before and after the decimal point.
        /// </summary>
        internal override bool CheckText(string p_text, out string p_errorMessage)
        {
            return CheckMask(this.Mask, p_text, out p_errorMessage);
        }

        /// <summary>
        /// Checks a number typed or pasted against a mask.
        /// </summary>
        internal static bool CheckMask(string p_mask, string p_text, out string p_errorMessage)
        {
            p_errorMessage = string.Empty;
            string text = (p_text ?? string.Empty).Trim();
            if (string.IsNullOrEmpty(p_mask) || text.Length == 0)
            {
                return true;
            }

            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            bool maskSigned = p_mask.StartsWith("-", StringComparison.Ordinal);
            int maskDot = p_mask.IndexOf('.');
            int maskIntegerDigits = CountDigits(maskDot < 0 ? p_mask : p_mask.Substring(0, maskDot));
            int maskFractionDigits = maskDot < 0 ? 0 : CountDigits(p_mask.Substring(maskDot + 1));

            if (text.StartsWith("-", StringComparison.Ordinal) || text.StartsWith("+", StringComparison.Ordinal))
            {
                if (text[0] == '-' && !maskSigned)
                {
                    return MaskError(out p_errorMessage);
                }

                text = text.Substring(1);
            }

            int dot = text.IndexOf(decimalSeparator, StringComparison.Ordinal);
            if (dot < 0 && decimalSeparator != ".")
            {
                dot = text.IndexOf('.');
            }

            string integerPart = dot < 0 ? text : text.Substring(0, dot);
            string fractionPart = dot < 0 ? string.Empty : text.Substring(dot + 1);

            if (!IsDigits(integerPart) || !IsDigits(fractionPart) ||
                integerPart.TrimStart('0').Length > maskIntegerDigits ||
                fractionPart.TrimEnd('0').Length > maskFractionDigits)
            {
                return MaskError(out p_errorMessage);
            }

            return true;
        }

        private static bool MaskError(out string p_errorMessage)
        {
            p_errorMessage = Infragistics.Windows.Editors.Resources.Customizer.GetCustomizedString(
                "MaskValidationErrorInputDoesNotMatchMask", "The value does not match the mask.");
            return false;
        }

        private static int CountDigits(string p_mask)
        {
            int count = 0;
            foreach (char ch in p_mask)
            {
                if (ch == 'n' || ch == '#' || ch == '9')
                {
                    count++;
                }
            }

            return count;
        }

        private static bool IsDigits(string p_text)
        {
            foreach (char ch in p_text)
            {
                if (!char.IsDigit(ch))
                {
                    return false;
                }
            }

            return true;
        }
    }
}

// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// Conversion of edited or pasted values to the type of the bound property.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Windows
{
    /// <summary>
    /// Converts values between the text a person types and the type of a data item's property.
    /// </summary>
    internal static class ValueConversion
    {
        /// <summary>
        /// Converts p_value to p_type.
        /// </summary>
        /// <returns>true when converted</returns>
        public static bool TryConvert(object p_value, Type p_type, CultureInfo p_culture, out object p_result)
        {
            p_result = p_value;
            if (p_type == null || p_type == typeof(object))
            {
                return true;
            }

            Type underlying = Nullable.GetUnderlyingType(p_type);
            bool isNullable = underlying != null || !p_type.IsValueType;
            Type target = underlying ?? p_type;

            string text = p_value as string;
            if (p_value == null || (text != null && text.Length == 0 && target != typeof(string)))
            {
                p_result = null;
                return isNullable;
            }

            if (target.IsInstanceOfType(p_value))
            {
                p_result = p_value;
                return true;
            }

            try
            {
                if (target.IsEnum)
                {
                    if (text != null)
                    {
                        p_result = Enum.Parse(target, text.Trim(), true);
                        return true;
                    }

                    p_result = Enum.ToObject(target, p_value);
                    return true;
                }

                if (text != null && IsNumeric(target))
                {
                    text = text.Trim();
                }

                if (p_value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    p_result = Convert.ChangeType(text ?? p_value, target, p_culture ?? CultureInfo.CurrentCulture);
                    return true;
                }

                TypeConverter converter = TypeDescriptor.GetConverter(target);
                if (converter != null && converter.CanConvertFrom(p_value.GetType()))
                {
                    p_result = converter.ConvertFrom(null, p_culture ?? CultureInfo.CurrentCulture, p_value);
                    return true;
                }
            }
            catch (Exception)
            {
                // not convertible: fall through
            }

            p_result = p_value;
            return false;
        }

        /// <summary>
        /// Whether p_type is a number type.
        /// </summary>
        public static bool IsNumeric(Type p_type)
        {
            if (p_type == null)
            {
                return false;
            }

            Type type = Nullable.GetUnderlyingType(p_type) ?? p_type;
            if (type.IsEnum)
            {
                return false;
            }

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The text of a value as a person reads it.
        /// </summary>
        public static string ToText(object p_value, CultureInfo p_culture)
        {
            if (p_value == null)
            {
                return string.Empty;
            }

            IFormattable formattable = p_value as IFormattable;
            if (formattable != null && !(p_value is Enum))
            {
                return formattable.ToString(null, p_culture ?? CultureInfo.CurrentCulture);
            }

            return p_value.ToString();
        }
    }
}

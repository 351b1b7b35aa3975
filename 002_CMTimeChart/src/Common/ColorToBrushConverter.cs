using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace CMTimeChart.Common
{
    /// <summary>
    /// 色(System.Windows.Media.Color)とブラシの変換
    /// </summary>
    public class ColorToBrushConverter : IValueConverter
    {
        #region IValueConverter
        /// <summary>
        /// 色をブラシにする
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color)
            {
                return new SolidColorBrush((Color)value);
            }
            return null;
        }

        /// <summary>
        /// ブラシを色にする
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush brush = value as SolidColorBrush;
            if (brush != null)
            {
                return brush.Color;
            }
            return null;
        }
        #endregion

        #region Method
        /// <summary>
        /// WPFの色をWindows Formsの色(色の設定ダイアログ)にする
        /// </summary>
        /// <param name="p_Color">WPFの色</param>
        /// <returns>Windows Formsの色</returns>
        public static System.Drawing.Color Media2DrawColor(Color p_Color)
        {
            return System.Drawing.Color.FromArgb(p_Color.A, p_Color.R, p_Color.G, p_Color.B);
        }
        #endregion
    }
}

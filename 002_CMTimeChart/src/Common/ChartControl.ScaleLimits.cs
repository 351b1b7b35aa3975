/*
 * Clamped scale arithmetic for the chart: one helper raises a scale value by a step without
 * passing the largest value of the device's data type, and the other lowers one without passing
 * the smallest. Both take dynamic operands, so the comparisons and sums are resolved at run time
 * from the numeric types actually passed in.
 */
using System;
using System.Windows;
using CMTimeChart.Models;

namespace CMTimeChart.Common
{
    /// <summary>
    /// チャートのDrawing OverlayImage系を制御するクラスです。
    /// 下方向への依存関係を定義して下さい。（上位の参照を禁止する）
    /// </summary>
    public partial class ChartControl
    {
        /// <summary>
        /// Adds p_Varidation to p_ScaleMinValue, stopping at the data type's maximum; a negative
        /// step or a type outside the switch returns the value unchanged.
        /// </summary>
        private static object addWithLimit(LoggingDevice.EnumDeviceType p_DataType, dynamic p_ScaleMinValue, dynamic p_Varidation)
        {
            if (p_Varidation < 0)
            {
                return p_ScaleMinValue;
            }

            dynamic tmpLimitMax = 0;

            switch (p_DataType)
            {
                case LoggingDevice.EnumDeviceType.U16:
                    tmpLimitMax = ushort.MaxValue;
                    break;
                case LoggingDevice.EnumDeviceType.I16:
                    tmpLimitMax = Int16.MaxValue;
                    break;
                case LoggingDevice.EnumDeviceType.U32:
                    tmpLimitMax = UInt32.MaxValue;
                    break;
                case LoggingDevice.EnumDeviceType.I32:
                    tmpLimitMax = Int32.MaxValue;
                    break;
                case LoggingDevice.EnumDeviceType.BIT:
                    tmpLimitMax = 1;
                    break;
                default:
                    return p_ScaleMinValue;
            }

            // Comparing against the limit minus the step avoids forming a sum that could pass the
            // limit. Example for U16: 65000 > 65535 - 1000 = 64535, so 65535 is returned.
            if (p_ScaleMinValue > tmpLimitMax - p_Varidation)
            {
                return tmpLimitMax;
            }

            return p_ScaleMinValue + p_Varidation;
        }

        /// <summary>
        /// Mirror of addWithLimit: subtracts the step, stopping at the data type's minimum.
        /// </summary>
        private static object subWithLimit(LoggingDevice.EnumDeviceType p_DataType, dynamic p_ScaleMaxValue, dynamic p_Varidation)
        {
            if (p_Varidation < 0)
            {
                return p_ScaleMaxValue;
            }

            dynamic tmpLimitMin = 0;

            switch (p_DataType)
            {
                case LoggingDevice.EnumDeviceType.U16:
                    tmpLimitMin = ushort.MinValue;
                    break;
                case LoggingDevice.EnumDeviceType.I16:
                    tmpLimitMin = Int16.MinValue;
                    break;
                case LoggingDevice.EnumDeviceType.U32:
                    tmpLimitMin = UInt32.MinValue;
                    break;
                case LoggingDevice.EnumDeviceType.I32:
                    tmpLimitMin = Int32.MinValue;
                    break;
                case LoggingDevice.EnumDeviceType.BIT:
                    tmpLimitMin = 0;
                    break;
                default:
                    return p_ScaleMaxValue;
            }

            // Example for I16: -32000 < -32768 + 1000 = -31768, so -32768 is returned instead of
            // -33000.
            if (p_ScaleMaxValue < tmpLimitMin + p_Varidation)
            {
                return tmpLimitMin;
            }

            return p_ScaleMaxValue - p_Varidation;
        }
    }
}

/*
 * Backs a small dialog that edits one numeric setting of a single axis, chosen by DataType. The
 * constructor calls setCaptions, which fills the title, prompt, allowed range, decimal permission
 * and starting text from the AxisMonitor. While the user types, the IDataErrorInfo indexer checks
 * the text against that range. On OK, ExecuteOK parses and range-checks the value, converting some
 * types to UM units first. It then either notifies OnOkAndClose subscribers or passes the value to
 * sendData, which runs MewtocolManager axis checks and writes the parameter. The dialog is closed
 * through the Livet messenger.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Livet.Messaging.Windows;
using CMIntegrator.Models;
using CMIntegrator.Common;
using CMIntegrator.Properties;



namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// Combines the AxisViewModelBase OK/exit commands with WPF IDataErrorInfo so that the bound
    /// input box can show range errors as the user types.
    /// </summary>
    public class ToolOperationInputViewModel : AxisViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Fixed limits per setting; setCaptions copies the speed magnification, repeat count,
        /// table number and inching ones into m_validateMin and m_validateMax, while origin,
        /// present value and JOG ranges come from the AxisMonitor instead.
        /// </summary>
        private const int ORIGIN_COORDINATE_MINVALUE = Int32.MinValue;
        private const int ORIGIN_COORDINATE_MAXVALUE = Int32.MaxValue;
        private const int PRESENT_VALUE_MINVALUE = Int32.MinValue;
        private const int PRESENT_VALUE_MAXVALUE = Int32.MaxValue;
        private const int JOG_TARGET_SPEED_MINVALUE = 1;
        private const int JOG_TARGET_SPEED_MAXVALUE = Int32.MaxValue;
        private const int REPEAT_COUNT_MINVALUE = 0;
        private const int REPEAT_COUNT_MAXVALUE = 255;
        private const int TABLE_NO_MINVALUE = 1;
        private const int SPEEDMAGNIFICATION_MINVALUE = 0;
        private const int SPEEDMAGNIFICATION_MAXVALUE = 500;
        private const int INCHING_MOVE_DISTANCE_MINVALUE = 1;
        private const int INCHING_MOVE_DISTANCE_MAXVALUE = Int32.MaxValue;
        private const string SPEED_MAGNIFICATION_UNIT = " %";

        /// <summary>
        /// Selects which axis value the dialog edits; setCaptions, ExecuteOK and sendData each
        /// switch on it, so a new member needs a case in all three.
        /// </summary>
        public enum DataType
        {
            OriginCoordinate,   // 原点座標
            PresentValue,       // 現在値
            JOGTargetSpeed,     // JOG動作目標速度
            StartTableNo,       // 開始制御条件テーブルNo
            TeachingTableNo,    // 教示制御条件テーブルNo
            SpeedMagnification, // 速度倍率
            InchingMoveDistance,// インチング移動量
            RepeatCount         // 　位置決め繰り返し回数
        };

        /// <summary>
        /// Source of the current value, the unit code, the range getters and the unit conversions,
        /// and the target for TeachingTableNo; every DataType path dereferences it.
        /// </summary>
        private AxisMonitor m_axisMonitor;

        /// <summary>
        /// Raised by ExecuteOK only for TeachingTableNo, RepeatCount and StartTableNo, after the
        /// range check passes and before the close message.
        /// </summary>
        public event EventHandler OnOkAndClose;

        private string m_strTitleCaption = Resources.DM4003_01_00040;
        private string m_strEncourageCaption = Resources.DM4003_01_00110;

        /// <summary>
        /// Allowed range in the units the user types in (display units), used by RangeCaption, the
        /// indexer and the error messages; before setCaptions runs it is 0 to 1000.
        /// </summary>
        private double m_validateMin;
        private double m_validateMax = 1000;
        private DataType m_inputDataType;
        /// <summary>
        /// Chooses double or int parsing in the indexer; setCaptions sets it false for every
        /// fixed-range type and takes it from the AxisMonitor for the three converted types.
        /// </summary>
        private bool m_AllowDecimal = true;
        /// <summary>
        /// Format used to print the range; only the three Get...InputRange calls overwrite it by
        /// ref, so the other types print with "0".
        /// </summary>
        private string m_RangeFormatString = "0";

        /// <summary>
        /// Raw text typed by the user, two-way bound through LocalInputString; setCaptions seeds it
        /// with the current axis value.
        /// </summary>
        private string m_strLocalInputString;

        /// <summary>
        /// Leaves m_axisMonitor null and does not run setCaptions, so the captions keep their
        /// resource defaults, the range stays 0 to 1000 and the DataType defaults to
        /// OriginCoordinate.
        /// </summary>
        public ToolOperationInputViewModel()
        {
        }

        /// <summary>
        /// Both fields must be set before setCaptions, because it reads the unit code and current
        /// values from the axis for the chosen type.
        /// </summary>
        public ToolOperationInputViewModel(AxisMonitor axisMonitor, DataType inputDataType)
        {
            m_axisMonitor = axisMonitor;
            m_inputDataType = inputDataType;

            setCaptions();
        }

        /// <summary>
        /// Replacing the axis here raises change notification but does not rerun setCaptions, so
        /// the range and starting text stay those of the previous axis or the defaults.
        /// </summary>
        public AxisMonitor AxisMonitor
        {
            get
            {
                return m_axisMonitor;
            }
            set
            {
                if (m_axisMonitor == value)
                    return;
                m_axisMonitor = value;
                RaisePropertyChanged("AxisMonitor");
            }
        }

        /// <summary>
        /// Setter skips equal values, so the PropertyChanged event and the validation it triggers
        /// only fire on a real change.
        /// </summary>
        public string LocalInputString
        {
            get
            {
                return this.m_strLocalInputString;
            }
            set
            {
                if (this.m_strLocalInputString == value)
                    return;
                this.m_strLocalInputString = value;
                RaisePropertyChanged("LocalInputString");
            }
        }

        public string TitleCaption { get { return m_strTitleCaption; } }

        public string EncourageCaption { get { return m_strEncourageCaption; } }

        /// <summary>
        /// Joins a prefix, the minimum, a separator and the maximum; for SpeedMagnification with
        /// format "0" it reads prefix, 0, separator, 500.
        /// </summary>
        public string RangeCaption { get { return Resources.DM4003_01_00100 + m_validateMin.ToString(m_RangeFormatString) + " " + Resources.CM0000_00_00250 + " " + m_validateMax.ToString(m_RangeFormatString); } }

        public double ValidateMin { get { return m_validateMin; } }

        public double ValidateMax { get { return m_validateMax; } }


        public bool AllowDecimal
        {
            get
            {
                return this.m_AllowDecimal;
            }
            set
            {
                if (this.m_AllowDecimal == value)
                    return;
                this.m_AllowDecimal = value;
                RaisePropertyChanged("AllowDecimal");
            }
        }

        /// <summary>
        /// Must be assigned by the view before OK is pressed, since ExecuteOK calls Focus on it
        /// without a null check.
        /// </summary>
        public TextBox InputTextBox { get; set; }

        /// <summary>
        /// Fills every caption, range and starting value for m_inputDataType; a DataType without a
        /// case keeps the defaults. Values are written to fields directly, except AllowDecimal, so
        /// only that one raises PropertyChanged here.
        /// </summary>
        private void setCaptions()
        {
            double RateChange = 0;
            bool bAllowDecimal = false;
            string strDisplayFormat = string.Empty;

            switch (m_inputDataType)
            {
                case DataType.OriginCoordinate:
                    // The range getter fills max before min, plus the RateChange shown in the
                    // prompt, the decimal flag and the range format, all by ref and in display
                    // units for the given UnitCode.
                    m_axisMonitor.GetOriginCoordinateInputRange(m_axisMonitor.UnitCode, ref m_validateMax, ref m_validateMin, ref RateChange, ref bAllowDecimal, ref m_RangeFormatString);
                    m_strTitleCaption = Resources.DM4003_01_00070 + m_axisMonitor.Name;
                    // UnitCode 0 picks a different prompt format from every other unit code; the
                    // same split is made for present value and JOG speed.
                    if (m_axisMonitor.UnitCode == 0)
                        strDisplayFormat = Resources.DM4003_01_00130;
                    else
                        strDisplayFormat = Resources.DM4003_01_00210;
                    // The prompt gets the short unit name and RateChange, which prints with up to
                    // ten decimals, so 0.001 shows as "0.001" and 1 shows as "1".
                    m_strEncourageCaption = String.Format(strDisplayFormat,
                        Common.CommonFunc.getUnitNameShortByOuterCD(m_axisMonitor.UnitCode),
                        RateChange.ToString("0.##########"));
                    AllowDecimal = bAllowDecimal;
                    // The stored origin is held in UM units and converted to the display unit, so
                    // the starting text matches the range the user sees.
                    m_strLocalInputString = m_axisMonitor.ConvertOriginCoordinateFromUM(m_axisMonitor.OriginCoordinate, m_axisMonitor.UnitCode);
                    break;
                case DataType.PresentValue:
                    m_axisMonitor.GetConversionValueInputRange(m_axisMonitor.UnitCode, ref m_validateMax, ref m_validateMin, ref RateChange, ref bAllowDecimal, ref m_RangeFormatString);
                    m_strTitleCaption = Resources.DM4003_01_00080 + m_axisMonitor.Name;
                    if (m_axisMonitor.UnitCode == 0)
                        strDisplayFormat = Resources.DM4003_01_00140;
                    else
                        strDisplayFormat = Resources.DM4003_01_00200;
                    m_strEncourageCaption = String.Format(strDisplayFormat,
                        Common.CommonFunc.getUnitNameShortByOuterCD(m_axisMonitor.UnitCode),
                        RateChange.ToString("0.##########"));
                    AllowDecimal = bAllowDecimal;
                    m_strLocalInputString = m_axisMonitor.ConvertConversionValueFromUM(m_axisMonitor.ConversionValue, m_axisMonitor.UnitCode);
                    break;
                case DataType.JOGTargetSpeed:
                    m_axisMonitor.GetJOGTargetSpeedInputRange(m_axisMonitor.UnitCode, ref m_validateMax, ref m_validateMin, ref RateChange, ref bAllowDecimal, ref m_RangeFormatString);
                    m_strTitleCaption = Resources.DM4003_01_00030 + m_axisMonitor.Name;
                    if (m_axisMonitor.UnitCode == 0)
                        strDisplayFormat = Resources.DM4003_01_00160;
                    else
                        strDisplayFormat = Resources.DM4003_01_00220;
                    m_strEncourageCaption = String.Format(strDisplayFormat,
                        Common.CommonFunc.getUnitNameShortByOuterCD(m_axisMonitor.UnitCode),
                        RateChange.ToString("0.##########"));
                    AllowDecimal = bAllowDecimal;
                    m_strLocalInputString = m_axisMonitor.ConvertJOGTargetSpeedFromUM(m_axisMonitor.JOGTargetSpeed, m_axisMonitor.UnitCode);
                    break;
                // The remaining types use fixed integer ranges and show the stored value as is,
                // with no unit conversion.
                case DataType.SpeedMagnification:
                    m_strTitleCaption = Resources.DM4003_01_00090 + m_axisMonitor.Name;
                    m_strEncourageCaption = Resources.DM4003_01_00150;
                    m_validateMin = SPEEDMAGNIFICATION_MINVALUE;
                    m_validateMax = SPEEDMAGNIFICATION_MAXVALUE;
                    AllowDecimal = false;
                    m_strLocalInputString = m_axisMonitor.SpeedMagnification.ToString();
                    break;
                case DataType.RepeatCount:
                    m_strTitleCaption = Resources.DM4003_01_00180 + m_axisMonitor.Name;
                    m_strEncourageCaption = Resources.DM4003_01_00190;
                    m_validateMin = REPEAT_COUNT_MINVALUE;
                    m_validateMax = REPEAT_COUNT_MAXVALUE;
                    AllowDecimal = false;
                    m_strLocalInputString = m_axisMonitor.PositioningRepeatCount.ToString();
                    break;
                case DataType.StartTableNo:
                    m_strTitleCaption = Resources.DM4003_01_00060 + m_axisMonitor.Name;
                    m_strEncourageCaption = Resources.DM4003_01_00120;
                    m_validateMin = TABLE_NO_MINVALUE;
                    // Table numbers run from 1 up to the application-wide table count.
                    m_validateMax = App.MAX_TABLE_COUNT;
                    AllowDecimal = false;
                    m_strLocalInputString = m_axisMonitor.StartTableNo.ToString();
                    break;
                case DataType.TeachingTableNo:
                    m_strTitleCaption = Resources.DM4003_01_00050 + m_axisMonitor.Name;
                    m_strEncourageCaption = Resources.DM4003_01_00120;
                    m_validateMin = TABLE_NO_MINVALUE;
                    m_validateMax = App.MAX_TABLE_COUNT;
                    AllowDecimal = false;
                    m_strLocalInputString = m_axisMonitor.TeachingTableNo.ToString();
                    break;
                case DataType.InchingMoveDistance:
                    m_strTitleCaption = Resources.DM5001_04_01340 + m_axisMonitor.Name;
                    m_strEncourageCaption = Resources.DM4003_01_00170;
                    m_validateMin = INCHING_MOVE_DISTANCE_MINVALUE;
                    m_validateMax = INCHING_MOVE_DISTANCE_MAXVALUE;
                    AllowDecimal = false;
                    m_strLocalInputString = m_axisMonitor.InchingMoveDistance.ToString();
                    break;
            }
        }

        /// <summary>
        /// Gives code outside the view model a public way to run the base exit action.
        /// </summary>
        public void ExecuteExitForOuter()
        {
            base.ExecuteExit();
        }
        /// <summary>
        /// Validates the typed text and either notifies subscribers or writes the value through
        /// sendData. Converted types are compared in UM units, all others in display units. Any
        /// parse or range failure shows the range message and leaves the dialog open.
        /// </summary>
        protected override void ExecuteOK()
        {
            string strValue = this.m_strLocalInputString;

            // Range as integers for the final check; the three converted types replace these with
            // UM-unit bounds below.
            int iMax = (int)m_validateMax;
            int iMin = (int)m_validateMin;

            // Moves focus to the input box before the text is read; this needs InputTextBox to be
            // set.
            InputTextBox.Focus();


            int iTmp;
             decimal dTmp = 0;
            switch (m_inputDataType)
            {
                case DataType.OriginCoordinate:
                    // Origin input may contain decimals in the display unit, so it is parsed as
                    // decimal and then converted to UM units.
                    if (Decimal.TryParse(m_strLocalInputString, out dTmp))
                    {
                        Decimal dTmp2 = (m_axisMonitor.ConvertOriginCoordinateToUM(dTmp, m_axisMonitor.UnitCode));
                        // Rounds the converted value to a whole number by formatting with "0"
                        // (1234.4 gives 1234); if the result lies outside the int range, TryParse
                        // fails and the range message is shown.
                        if (int.TryParse(dTmp2.ToString("0"),out iTmp))
                        {
                            strValue = iTmp.ToString();
                            // The bounds go through the same conversion, so the later check
                            // compares UM value against UM limits.
                            iMax = (int)m_axisMonitor.ConvertOriginCoordinateToUM((decimal)m_validateMax, m_axisMonitor.UnitCode);
                            iMin = (int)m_axisMonitor.ConvertOriginCoordinateToUM((decimal)m_validateMin, m_axisMonitor.UnitCode);
                        }
                        else
                        {
                            // The message still quotes the display-unit range, because that is
                            // what the user typed against.
                            MessageBox.Show(string.Format(Resources.DM4003_04_00010, m_validateMin.ToString(m_RangeFormatString), m_validateMax.ToString(m_RangeFormatString)),
                              m_strTitleCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Resources.DM4003_04_00010, m_validateMin.ToString(m_RangeFormatString), m_validateMax.ToString(m_RangeFormatString)),
                              m_strTitleCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }

                    break;
                case DataType.PresentValue:
                    // Same parse, convert, round and range-rebase sequence as the origin case,
                    // using the present-value conversions.
                    if (Decimal.TryParse(m_strLocalInputString, out dTmp))
                    {
                        Decimal dTmp2 = (m_axisMonitor.ConvertConversionValueToUM(dTmp, m_axisMonitor.UnitCode));
                        if (int.TryParse(dTmp2.ToString("0"),out iTmp))
                        {
                            strValue = iTmp.ToString();
                            iMax = (int)m_axisMonitor.ConvertConversionValueToUM((decimal)m_validateMax, m_axisMonitor.UnitCode);
                            iMin = (int)m_axisMonitor.ConvertConversionValueToUM((decimal)m_validateMin, m_axisMonitor.UnitCode);
                        }
                        else
                        {
                            MessageBox.Show(string.Format(Resources.DM4003_04_00010, m_validateMin.ToString(m_RangeFormatString), m_validateMax.ToString(m_RangeFormatString)),
                              m_strTitleCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Resources.DM4003_04_00010, m_validateMin.ToString(m_RangeFormatString), m_validateMax.ToString(m_RangeFormatString)),
                              m_strTitleCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    break;
                case DataType.JOGTargetSpeed:
                    // Same sequence again, using the JOG speed conversions and ranges.
                    if (Decimal.TryParse(m_strLocalInputString, out dTmp))
                    {
                        Decimal dTmp2 = (m_axisMonitor.ConvertJOGTargetSpeedToUM(dTmp, m_axisMonitor.UnitCode));
                        if (int.TryParse(dTmp2.ToString("0"),out iTmp))
                        {
                            strValue = iTmp.ToString();
                            iMax = (int)m_axisMonitor.ConvertJOGTargetSpeedToUM((decimal)m_validateMax, m_axisMonitor.UnitCode);
                            iMin = (int)m_axisMonitor.ConvertJOGTargetSpeedToUM((decimal)m_validateMin, m_axisMonitor.UnitCode);
                        }
                        else
                        {
                            MessageBox.Show(string.Format(Resources.DM4003_04_00010, m_validateMin.ToString(m_RangeFormatString), m_validateMax.ToString(m_RangeFormatString)),
                              m_strTitleCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Resources.DM4003_04_00010, m_validateMin.ToString(m_RangeFormatString), m_validateMax.ToString(m_RangeFormatString)),
                              m_strTitleCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    break;
            }

            // Final inclusive check. For RepeatCount (0 to 255), "255" passes, while "256" or
            // "1.5" fails int parsing or the range and shows the message.
            if (int.TryParse(strValue, out iTmp) &&
                iMin <= iTmp &&
                iMax >= iTmp)
            {
                // For these three types, OnOkAndClose subscribers are notified and a close message
                // is raised before sendData runs.
                if (m_inputDataType == DataType.TeachingTableNo)
                {
                    if (null != OnOkAndClose)
                        OnOkAndClose(this, EventArgs.Empty);
                    this.Messenger.Raise(new WindowActionMessage(WindowAction.Close));
                }

                if (m_inputDataType == DataType.RepeatCount)
                {
                    if (null != OnOkAndClose)
                        OnOkAndClose(this, EventArgs.Empty);
                    this.Messenger.Raise(new WindowActionMessage(WindowAction.Close));
                }

                if (m_inputDataType == DataType.StartTableNo)
                {
                    if (null != OnOkAndClose)
                        OnOkAndClose(this, EventArgs.Empty);
                    this.Messenger.Raise(new WindowActionMessage(WindowAction.Close));
                }

                // Hands the integer to sendData for the axis write; a true result closes the
                // dialog.
                if (sendData(iTmp))
                {
                    this.Messenger.Raise(new WindowActionMessage(WindowAction.Close));
                }
            
                else
                {
                    MessageBox.Show(Resources.DM4003_03_00010,
                        m_strTitleCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

            }
            else
            {
                MessageBox.Show(String.Format(Resources.DM4003_04_00010, m_validateMin.ToString(m_RangeFormatString), m_validateMax.ToString(m_RangeFormatString)),
                    m_strTitleCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Object-level error is always empty; only the LocalInputString column is validated.
        /// </summary>
        public string Error
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// Validation hook WPF queries per bound property; any name other than LocalInputString and
        /// any empty text return no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName != "LocalInputString")
                    return String.Empty;

                if (string.IsNullOrEmpty(m_strLocalInputString))
                    return string.Empty;

                // Decimal entry is checked as a double against the display-unit range, so 12.5
                // passes a 0 to 100 range while "abc" fails.
                if (AllowDecimal)
                {
                    double dTmp = 0;
                    if (!double.TryParse(m_strLocalInputString, out dTmp) ||
                        dTmp < m_validateMin ||
                        dTmp > m_validateMax)
                        return String.Format(Resources.DM4003_04_00010, m_validateMin, m_validateMax);
                }
                else
                {
                    // Integer-only entry rejects any decimal point, so with a 1 to 255 range "3.0"
                    // is reported even though it is numerically valid.
                    int iTmp = 0;
                    if (!int.TryParse(m_strLocalInputString, out iTmp) ||
                        iTmp < m_validateMin ||
                        iTmp > m_validateMax)
                        return String.Format(Resources.DM4003_04_00010, m_validateMin, m_validateMax);
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Performs the device-side write for the chosen DataType, usually after
        /// MewToolOperationPreCheck, and shows its own messages on a blocked or failed write. The
        /// pre-check fills the axis state and three flags by ref; each type checks a different
        /// subset of them.
        /// </summary>
        private bool sendData(int sendValue)
        {
            bool isOriginReturn = false;
            bool isAlarm = false;
            bool isError = false;
            ushort ushAxisState = 0;

            switch (m_inputDataType)
            {
                case DataType.OriginCoordinate:
                    ushAxisState = 0;
                    // A nonzero pre-check result exits the dialog without writing. Otherwise the
                    // isOriginReturn, isAlarm and isError flags are checked in that order, and
                    // each blocks the write with its own message.
                    if (CMIntegrator.Common.MewtocolManager.MewToolOperationPreCheck(m_axisMonitor.No, ref ushAxisState, ref isOriginReturn, ref isAlarm, ref isError) != 0)
                    {
                        ExecuteExit();
                    }
                    else if (isOriginReturn)
                    {
                        MessageBox.Show(Resources.DM4003_03_00110, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else if (isAlarm)
                    {
                        MessageBox.Show(Resources.DM4003_03_00120, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else if (isError)
                    {
                        MessageBox.Show(Resources.DM4003_03_00130, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else if (CMIntegrator.Common.MewtocolManager.MewCommMemWriteAxisParameterItem(m_axisMonitor.No, CMIntegrator.Common.MewtocolManager.WRITE_ITEM.ORIGIN_COORDINATE, sendValue) != 0)
                    {
                        MessageBox.Show(Resources.DM4003_03_00010, m_strTitleCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    break;
                case DataType.PresentValue:
                    ushAxisState = 0;
                    // Present value is only handled when the pre-check returns 0; a nonzero result
                    // falls through silently with no message.
                    if (CMIntegrator.Common.MewtocolManager.MewToolOperationPreCheck(m_axisMonitor.No, ref ushAxisState, ref isOriginReturn, ref isAlarm, ref isError) == 0)
                    {
                        if (isOriginReturn)
                        {
                            MessageBox.Show(Resources.DM4003_03_00110, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        else if (isAlarm)
                        {
                            MessageBox.Show(Resources.DM4003_03_00120, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        else if (isError)
                        {
                            MessageBox.Show(Resources.DM4003_03_00130, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        } 
                        else
                        {
                            // Writes the present value and then asks the device to refresh the
                            // current value; the write result is not inspected here.
                            CMIntegrator.Common.MewtocolManager.MewCommMemWriteAxisParameterItem(m_axisMonitor.No, CMIntegrator.Common.MewtocolManager.WRITE_ITEM.PRESENT_VALUE, sendValue);
                            CMIntegrator.Common.MewtocolManager.MewRequestUpdateCurrentValue(m_axisMonitor.No);
                        }
                    }
                    break;
                case DataType.JOGTargetSpeed:
                    ushAxisState = 0;
                    // JOG speed checks only isAlarm before writing and sends the value as uint,
                    // which fits because the lower bound is positive.
                    if (CMIntegrator.Common.MewtocolManager.MewToolOperationPreCheck(m_axisMonitor.No, ref ushAxisState, ref isOriginReturn, ref isAlarm, ref isError) == 0)
                    {
                        if (isAlarm)
                        {
                            MessageBox.Show(Resources.DM4003_03_00120, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        else if (CMIntegrator.Common.MewtocolManager.MewCommMemWriteAxisParameterItem(m_axisMonitor.No, CMIntegrator.Common.MewtocolManager.WRITE_ITEM.JOG_TARGETSPEED, (uint)sendValue) != 0)
                        {
                            MessageBox.Show(Resources.DM4003_03_00010, m_strTitleCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                    break;
                case DataType.SpeedMagnification:
                    ushAxisState = 0;
                     // Speed magnification checks isOriginReturn and isAlarm but not isError, and
                     // sends the value as ushort, which holds the 0 to 500 range.
                     if (CMIntegrator.Common.MewtocolManager.MewToolOperationPreCheck(m_axisMonitor.No, ref ushAxisState, ref isOriginReturn, ref isAlarm, ref isError) == 0)
                    {
                        if (isOriginReturn)
                        {
                            MessageBox.Show(Resources.DM4003_03_00110, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        else if (isAlarm)
                        {
                            MessageBox.Show(Resources.DM4003_03_00120, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        else if (CMIntegrator.Common.MewtocolManager.MewCommMemWriteAxisParameterItem(m_axisMonitor.No, CMIntegrator.Common.MewtocolManager.WRITE_ITEM.SPEEDMAGNIFICATION, (ushort)sendValue) != 0)
                        {
                            MessageBox.Show(Resources.DM4003_03_00010, m_strTitleCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }

                    }
                    break;
                case DataType.TeachingTableNo:
                    // Teaching table number is stored on the AxisMonitor only, with no device
                    // write.
                    m_axisMonitor.TeachingTableNo = sendValue;
                    break;
                case DataType.InchingMoveDistance:
                    ushAxisState = 0;
                    // Inching distance checks only isAlarm and sends the value as uint, which fits
                    // because the range starts at 1.
                    if (CMIntegrator.Common.MewtocolManager.MewToolOperationPreCheck(m_axisMonitor.No, ref ushAxisState, ref isOriginReturn, ref isAlarm, ref isError) == 0)
                    {
                        if (isAlarm)
                        {
                            MessageBox.Show(Resources.DM4003_03_00120, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        else if (CMIntegrator.Common.MewtocolManager.MewCommMemWriteAxisParameterItem(m_axisMonitor.No, CMIntegrator.Common.MewtocolManager.WRITE_ITEM.INCHING_MOVEMENT_AMOUNT, (uint)sendValue) != 0)
                        {
                            MessageBox.Show(Resources.DM4003_03_00010, m_strTitleCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                    break;
                // Repeat count writes nothing here; its only outcome in ExecuteOK is the
                // OnOkAndClose notification and the close.
                case DataType.RepeatCount:
                    break;
                default:
                    break;
            }
            // Write failures are reported by the message boxes above, and the method then returns
            // true.
            return true;
        }
    }
}

/*
 * Holds the chart's display settings: the X axis grid and time unit, the Y axis grid counts, the
 * panel, grid, scale, cursor and message colors, the cursor T trigger number and the logging
 * device. Each setter stores a changed value and raises PropertyChanged by name, and ignores an
 * unchanged one. The *_Limit properties publish the input ranges for these settings, but no setter
 * clamps to them. YAxisMaxGridCount is the one setting with side effects, because
 * YAxisViewGridCount_MaxLimit is derived from it and the settings dialog's device list also reacts
 * to it. Clone copies every setting into a new instance.
 */
using System.Windows;
using Livet;
using CMTimeChart.Common;
using CMIntegrator.Common;

namespace CMTimeChart.Models
{
    public class DisplaySetting : NotificationObject
    {
        /// <summary>
        /// Selects the X axis unit: one sampling-count unit and five elapsed-time units; the field
        /// default below is ElapsedTime_MS.
        /// </summary>
        public enum UnitTypes
        {
            SamplingNumber,
            ElapsedTime_US,
            ElapsedTime_MS,
            ElapsedTime_S,
            ElapsedTime_M,
            ElapsedTime_H,
        }

        /// <summary>
        /// The logging device in use; Clone assigns it to the copy as is, without cloning it.
        /// </summary>
        private LoggingDevice m_LoggingDevice;
        private ushort m_CursorTTargetTriggerNo;
        /// <summary>
        /// The defaults sit inside their published ranges: 5 within 1..100, 10 within 10..1000, and
        /// 50 for both Y counts, where the view count's upper limit equals the max count.
        /// </summary>
        private int m_XAxisGridDataCount = 5;
        private int m_XAxisViewGridCount = 10;
        private UnitTypes m_XAxisUnitType = UnitTypes.ElapsedTime_MS;
        private int m_XAxisUnitValue = 1;
        private int m_YAxisMaxGridCount = 50;
        private int m_YAxisViewGridCount = 50;
        /// <summary>
        /// The default colors are built from packed uint literals through
        /// CommonFunc.ConvUintToColor when the instance is constructed, so every new instance
        /// starts with the same palette.
        /// </summary>
        private System.Windows.Media.Color m_BackgroundColor =
            CommonFunc.ConvUintToColor(0xFF778899u);
        private System.Windows.Media.Color m_ChartPanelColor =
            CommonFunc.ConvUintToColor(0xFF202020u);
        private System.Windows.Media.Color m_GridLineColor =
            CommonFunc.ConvUintToColor(0xFFB4B4B4u);
        private System.Windows.Media.Color m_XScaleLineColor =
            CommonFunc.ConvUintToColor(0xFFFFFFFFu);
        private System.Windows.Media.Color m_CursorALineColor =
            CommonFunc.ConvUintToColor(0xFFFF00FFu);
        private System.Windows.Media.Color m_CursorBLineColor =
            CommonFunc.ConvUintToColor(0xFF8080FFu);
        private System.Windows.Media.Color m_CursorTLineColor =
            CommonFunc.ConvUintToColor(0xFFFFFFFFu);
        private System.Windows.Media.Color m_MessageColor =
            CommonFunc.ConvUintToColor(0xFFFFFFFFu);

        /// <summary>
        /// 使用ロガー
        /// </summary>
        public LoggingDevice LoggingDevice
        {
            get { return m_LoggingDevice; }
            set
            {
                if (m_LoggingDevice == value)
                    return;
                m_LoggingDevice = value;
                RaisePropertyChanged("LoggingDevice");
            }
        }

        #region 軸カテゴリレベルの表示項目
        /// <summary>
        /// 軸の目盛り1つ当たりのグリッド数
        /// </summary>
        public int XAxisGridDataCount
        {
            get { return m_XAxisGridDataCount; }
            set
            {
                // There is no range check here; a value outside
                // XAxisGridDataCount_MinLimit..MaxLimit is stored as given.
                if (m_XAxisGridDataCount == value)
                    return;
                m_XAxisGridDataCount = value;
                RaisePropertyChanged("XAxisGridDataCount");
            }
        }

        /// <summary>
        /// Ｘ軸目盛り数
        /// </summary>
        public int XAxisViewGridCount
        {
            get { return m_XAxisViewGridCount; }
            set
            {
                if (m_XAxisViewGridCount == value)
                    return;
                m_XAxisViewGridCount = value;
                RaisePropertyChanged("XAxisViewGridCount");
            }
        }

        /// <summary>
        /// Ｘ軸時間単位
        /// </summary>
        public UnitTypes XAxisUnitType
        {
            get { return m_XAxisUnitType; }
            set
            {
                // Changing the unit leaves XAxisUnitValue and the grid counts unchanged.
                if (m_XAxisUnitType == value)
                    return;
                m_XAxisUnitType = value;
                RaisePropertyChanged("XAxisUnitType");
            }
        }

        /// <summary>
        /// Ｘ軸目盛り幅
        /// </summary>
        public int XAxisUnitValue
        {
            get { return m_XAxisUnitValue; }
            set
            {
                // XAxisUnitValue has no limit property among those below, and its setter accepts
                // any int, including zero or a negative value.
                if (m_XAxisUnitValue == value)
                    return;
                m_XAxisUnitValue = value;
                RaisePropertyChanged("XAxisUnitValue");
            }
        }
        #endregion

        #region 値軸カテゴリレベルの表示項目
        /// <summary>
        /// 軸の最大段数
        /// </summary>
        public int YAxisMaxGridCount
        {
            get { return m_YAxisMaxGridCount; }
            set
            {
                if (m_YAxisMaxGridCount == value)
                    return;
                m_YAxisMaxGridCount = value;
                RaisePropertyChanged("YAxisMaxGridCount");
                // YAxisViewGridCount_MaxLimit returns this property and has no field or setter of
                // its own, so this extra notification is the only way its bindings learn that the
                // limit moved.
                RaisePropertyChanged("YAxisViewGridCount_MaxLimit");

                // When App.Doc.DispSetDialogVM is null, the device list is skipped and only this
                // object's own notifications are raised.
                ViewModels.DispSetDialogViewModel VM = App.Doc.DispSetDialogVM;
                // 軸の最大段数が変更された場合は目盛数と最大段数の整合性チェックを再実施
                if (VM != null)
                {
                    // Raising ScaleMaxGrid_MaxLimit on each device entry makes that entry's
                    // bindings read the limit again; the foreach casts every entry to
                    // DeviceListViewLoggingDevice.
                    foreach (DeviceListViewLoggingDevice DevListVM in VM.WordBitDeviceList)
                        DevListVM.RaisePropertyChangedForOuter("ScaleMaxGrid_MaxLimit");
                }
            }
        }

        /// <summary>
        /// Y軸目盛り数
        /// </summary>
        public int YAxisViewGridCount
        {
            get { return m_YAxisViewGridCount; }
            set
            {
                // Lowering YAxisMaxGridCount does not touch this value. With the defaults, setting
                // the max to 30 makes the limit 30, while YAxisViewGridCount stays at 50 until
                // something else assigns it.
                if (m_YAxisViewGridCount == value)
                    return;
                m_YAxisViewGridCount = value;
                RaisePropertyChanged("YAxisViewGridCount");
            }
        }
        #endregion

        #region 背景色カテゴリレベルの表示項目
        /// <summary>
        /// 全体背景色
        /// </summary>
        public System.Windows.Media.Color BackgroundColor
        {
            get { return m_BackgroundColor; }
            set
            {
                // Color is compared by value, so assigning an equal color built elsewhere raises
                // no event.
                if (m_BackgroundColor == value)
                    return;
                m_BackgroundColor = value;
                RaisePropertyChanged("BackgroundColor");
            }
        }

        /// <summary>
        /// グラフ表示背景
        /// </summary>
        public System.Windows.Media.Color ChartPanelColor
        {
            get { return m_ChartPanelColor; }
            set
            {
                if (m_ChartPanelColor == value)
                    return;
                m_ChartPanelColor = value;
                RaisePropertyChanged("ChartPanelColor");
            }
        }
        #endregion

        #region 書式カテゴリレベルの表示項目
        /// <summary>
        /// グリッド線色
        /// </summary>
        public System.Windows.Media.Color GridLineColor
        {
            get { return m_GridLineColor; }
            set
            {
                if (m_GridLineColor == value)
                    return;
                m_GridLineColor = value;
                RaisePropertyChanged("GridLineColor");
            }
        }

        /// <summary>
        /// X軸線色
        /// </summary>
        public System.Windows.Media.Color XScaleLineColor
        {
            get { return m_XScaleLineColor; }
            set
            {
                if (m_XScaleLineColor == value)
                    return;
                m_XScaleLineColor = value;
                RaisePropertyChanged("XScaleLineColor");
            }
        }

        /// <summary>
        /// カーソルA線色
        /// </summary>
        public System.Windows.Media.Color CursorALineColor
        {
            get { return m_CursorALineColor; }
            set
            {
                if (m_CursorALineColor == value)
                    return;
                m_CursorALineColor = value;
                RaisePropertyChanged("CursorALineColor");
            }
        }

        /// <summary>
        /// カーソルB線色
        /// </summary>
        public System.Windows.Media.Color CursorBLineColor
        {
            get { return m_CursorBLineColor; }
            set
            {
                if (m_CursorBLineColor == value)
                    return;
                m_CursorBLineColor = value;
                RaisePropertyChanged("CursorBLineColor");
            }
        }

        /// <summary>
        /// カーソルT線色
        /// </summary>
        public System.Windows.Media.Color CursorTLineColor
        {
            get { return m_CursorTLineColor; }
            set
            {
                if (m_CursorTLineColor == value)
                    return;
                m_CursorTLineColor = value;
                RaisePropertyChanged("CursorTLineColor");
            }
        }

        /// <summary>
        /// メッセージ線色
        /// </summary>
        public System.Windows.Media.Color MessageColor
        {
            get { return m_MessageColor; }
            set
            {
                if (m_MessageColor == value)
                    return;
                m_MessageColor = value;
                RaisePropertyChanged("MessageColor");
            }
        }
        #endregion

        #region 値設定変更(MVVM)
        /// <summary>
        ///  軸の目盛り数の設定（上限値）
        /// </summary>
        public long XAxisViewGridCount_MaxLimit
        {
            // The fixed limits are constants returned on every read, and they never raise change
            // notifications.
            get { return 1000L; }
        }

        /// <summary>
        ///  軸の目盛り数の設定（下限値）
        /// </summary>
        public long XAxisViewGridCount_MinLimit
        {
            get { return 10L; }
        }

        /// <summary>
        ///  軸の目盛り幅の設定（上限値）
        /// </summary>
        public long XAxisGridDataCount_MaxLimit
        {
            get { return 100L; }
        }

        /// <summary>
        ///  軸の目盛り幅の設定（下限値）
        /// </summary>
        public long XAxisGridDataCount_MinLimit
        {
            get { return 1L; }
        }

        /// <summary>
        ///  軸の目盛り数の設定（上限値）
        /// </summary>
        public long YAxisViewGridCount_MaxLimit
        {
            // This is the only limit that is not a constant: it widens YAxisMaxGridCount to long,
            // so with the default of 50 the Y view count may range from 10 up to 50.
            get { return YAxisMaxGridCount; }
        }

        /// <summary>
        ///  軸の目盛り数の設定（下限値）
        /// </summary>
        public long YAxisViewGridCount_MinLimit
        {
            // The Y view count and the Y max count share a lower limit of 10, so with
            // YAxisMaxGridCount at its minimum the view count range narrows to exactly 10.
            get { return 10L; }
        }

        /// <summary>
        ///  軸の最大段数の設定（上限値）
        /// </summary>
        public long YAxisMaxGridCount_MaxLimit
        {
            get { return 100000L; }
        }

        /// <summary>
        ///  軸の最大段数の設定（下限値）
        /// </summary>
        public long YAxisMaxGridCount_MinLimit
        {
            get { return 10L; }
        }

        /// <summary>
        /// 時間軸のカーソルTの目標値を表示するトリガー項目
        /// </summary>
        public ushort CursorTTargetTriggerNo
        {
            // Trigger numbers are ushort, so they run from 0 to 65535; the default is 0.
            get { return m_CursorTTargetTriggerNo; }
            set
            {
                if (m_CursorTTargetTriggerNo == value)
                    return;
                m_CursorTTargetTriggerNo = value;
                RaisePropertyChanged("CursorTTargetTriggerNo");
            }
        }

        #endregion

        /// <summary>
        /// このインスタンスの複製を作成します。
        /// </summary>
        public object Clone()
        {
            // Properties are assigned through their setters in the order listed, so the copy
            // raises its own notifications. A value equal to the new instance's default hits the
            // early return. When the source's YAxisMaxGridCount differs from 50, cloning also runs
            // that setter's dialog device-list notification.
            DisplaySetting objCloneObj =
                new DisplaySetting
                {
                    LoggingDevice = this.LoggingDevice,
                    XAxisGridDataCount = this.XAxisGridDataCount,
                    XAxisViewGridCount = this.XAxisViewGridCount,
                    XAxisUnitType = this.XAxisUnitType,
                    XAxisUnitValue = this.XAxisUnitValue,
                    YAxisMaxGridCount = this.YAxisMaxGridCount,
                    YAxisViewGridCount = this.YAxisViewGridCount,
                    BackgroundColor = this.BackgroundColor,
                    ChartPanelColor = this.ChartPanelColor,
                    GridLineColor = this.GridLineColor,
                    XScaleLineColor = this.XScaleLineColor,
                    CursorALineColor = this.CursorALineColor,
                    CursorBLineColor = this.CursorBLineColor,
                    CursorTLineColor = this.CursorTLineColor,
                    MessageColor = this.MessageColor,
                    CursorTTargetTriggerNo = this.CursorTTargetTriggerNo,
                };

            // The result is typed object, so callers must cast it back to DisplaySetting.
            return objCloneObj;
        }
    }
}

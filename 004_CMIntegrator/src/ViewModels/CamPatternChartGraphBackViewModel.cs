/*
 * Holds background values shared by a cam pattern chart: pixel points for the axis minimum, center
 * and maximum, grid visibility and a magnification factor. Each of these raises PropertyChanged
 * only when the new value differs from the stored one. Width and Height are stored without any
 * notification, and VisiblScrollBar always reports Disabled.
 */
using System.Windows;
using System.Windows.Controls;


namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// カムパターングラフ 背景表示共通情報のビューモデル
    /// </summary>
    public class CamPatternChartGraphBackViewModel : ViewModelBase
    {
        /// <summary>
        /// Y軸表示中央部の横軸に沿った上下位置(ピクセル単位、座標)
        /// </summary>
        private Point m_yAxisCenter;
        public Point YAxisCenter
        {
            get { return m_yAxisCenter; }
            set
            {
                // Point equality compares X and Y exactly, so assigning an equal point raises
                // nothing. The other Point properties follow the same rule.
                if (m_yAxisCenter == value)
                    return;
                m_yAxisCenter = value;
                RaisePropertyChanged("YAxisCenter");
            }
        }
        /// <summary>
        /// Y軸最小値のY座標(ピクセル単位、座標)
        /// </summary>
        private Point m_yAxisMin;
        public Point YAxisMin
        {
            get { return m_yAxisMin; }
            set
            {
                if (m_yAxisMin == value)
                    return;
                m_yAxisMin = value;
                RaisePropertyChanged("YAxisMin");
            }
        }

        /// <summary>
        /// X軸最大値のY座標(ピクセル単位、座標)
        /// </summary>
        private Point m_xAxisMax;
        public Point XAxisMax
        {
            get { return m_xAxisMax; }
            set
            {
                if (m_xAxisMax == value)
                    return;
                m_xAxisMax = value;
                RaisePropertyChanged("XAxisMax");
            }
        }

        /// <summary>
        /// X軸表示中央部の横軸に沿った距離(ピクセル単位、座標)
        /// </summary>
        private Point m_xAxisCenter;
        public Point XAxisCenter
        {
            get { return m_xAxisCenter; }
            set
            {
                if (m_xAxisCenter == value)
                    return;
                m_xAxisCenter = value;
                RaisePropertyChanged("XAxisCenter");
            }
        }

        /// <summary>
        /// X軸最小値のY座標(ピクセル単位、座標)
        /// </summary>
        private Point m_xAxisMin;
        public Point XAxisMin
        {
            get { return m_xAxisMin; }
            set
            {
                if (m_xAxisMin == value)
                    return;
                m_xAxisMin = value;
                RaisePropertyChanged("XAxisMin");
            }
        }

        /// <summary>
        /// グリッド線の可視属性をあらわします。
        /// </summary>
        private Visibility m_visibleGrid;
        /// <summary>
        /// The field starts at default(Visibility), which is Visible, so the grid shows until
        /// something sets it otherwise.
        /// </summary>
        public Visibility VisibleGrid
        {
            get { return m_visibleGrid; }
            set
            {
                if (m_visibleGrid == value)
                    return;
                m_visibleGrid = value;
                RaisePropertyChanged("VisibleGrid");
            }
        }

        /// <summary>
        /// グラフの倍率を与えます。
        /// </summary>
        private double m_maginification = 1.0;
        /// <summary>
        /// 外部に公開して、グラフの倍率を参照・更新する場合のプロパティ
        /// </summary>
        public double Magnification
        {
            get { return m_maginification; }
            set
            {
                // The comparison is an exact double equality, so any difference, however small,
                // raises a notification. The starting value is 1.0.
                if (m_maginification == value)
                    return;
                m_maginification = value;
                RaisePropertyChanged("Magnification");
            }
        }

        /// <summary>
        /// グラフの幅を与えます。
        /// </summary>
        private double m_width;
        public double Width
        {
            get { return m_width; }
            set
            {
                // No RaisePropertyChanged here, so a binding on Width does not see later
                // assignments; Height behaves the same way.
                if (m_width == value)
                    return;
                m_width = value;
            }
        }

        /// <summary>
        /// グラフの高さを与えます。
        /// </summary>
        private double m_height;
        public double Height
        {
            get { return m_height; }
            set
            {
                if (m_height == value)
                    return;
                m_height = value;
            }
        }

        /// <summary>
        /// Getter only, with a fixed value, so any scroll bar bound to it stays disabled.
        /// </summary>
        public ScrollBarVisibility VisiblScrollBar
        {
            get { return ScrollBarVisibility.Disabled; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CamPatternChartGraphBackViewModel()
        {
        }
    }
}

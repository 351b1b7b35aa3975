using System;
using System.Collections.Generic;

using CMIntegrator.Models;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// カムパターン区間調整の1点(調整列の1行)の設定情報
    /// </summary>
    public class AdjustmentBind : Model
    {
        #region 定数

        /// <summary>調整値の下限(%)</summary>
        private const double ADJUSTMENT_MIN = -100.0;

        /// <summary>調整値の上限(%)</summary>
        private const double ADJUSTMENT_MAX = 100.0;

        /// <summary>調整値の表示桁(小数点以下)</summary>
        private const int ADJUSTMENT_DIGITS = 7;

        /// <summary>通常の文字色</summary>
        private const string FORE_COLOR_NORMAL = "Black";

        /// <summary>範囲外の文字色</summary>
        private const string FORE_COLOR_ERROR = "Red";

        #endregion

        #region フィールド

        /// <summary>カムパターングラフ制御ビューモデル</summary>
        private CamPatternChartGraphViewModel m_graphViewModel;

        /// <summary>位相(%)</summary>
        private double m_phase;

        /// <summary>位相点番号</summary>
        private int m_phasePoint;

        /// <summary>調整値(変位 %)</summary>
        private double m_adjustment;

        /// <summary>調整値の文字色</summary>
        private string m_foreColor = FORE_COLOR_NORMAL;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 調整列の1点を生成する
        /// </summary>
        /// <param name="p_graphViewModel">カムパターングラフ制御ビューモデル</param>
        /// <param name="p_phase">位相(%)</param>
        /// <param name="p_phasePoint">位相点番号</param>
        /// <param name="p_adjustment">調整値(変位 %)</param>
        public AdjustmentBind(CamPatternChartGraphViewModel p_graphViewModel, double p_phase, int p_phasePoint, double p_adjustment)
        {
            m_graphViewModel = p_graphViewModel;
            m_phase = p_phase;
            m_phasePoint = p_phasePoint;
            m_adjustment = p_adjustment;
        }

        #endregion

        #region 画面表示用データ

        /// <summary>位相(%)</summary>
        public double Phase
        {
            get
            {
                return m_phase;
            }
        }

        /// <summary>位相点番号</summary>
        public int PhasePoint
        {
            get
            {
                return m_phasePoint;
            }
        }

        /// <summary>
        /// 調整値(変位 %)
        /// カムの補正位置データと異なる値が設定された場合は、カムの補正位置データへ登録し、
        /// 区間の補正データを有効にしてグラフを更新する。
        /// </summary>
        public double Adjustment
        {
            get
            {
                return m_adjustment;
            }
            set
            {
                if (m_adjustment == value)
                    return;

                m_adjustment = value;
                RaisePropertyChanged("Adjustment");

                if (m_graphViewModel == null || m_graphViewModel.Cam == null)
                    return;

                // カムの補正位置データと同じ値(補正クリア後の再表示など)はカムへ登録しない
                if (Math.Round(m_graphViewModel.Cam.GetPosAdjustDataDouble(m_phasePoint), ADJUSTMENT_DIGITS, MidpointRounding.AwayFromZero) == value)
                    return;

                // 補正位置データへ登録し、区間の補正データを有効にする
                m_graphViewModel.Cam.RegistPositionDataFromString((ushort)m_phasePoint, value.ToString());
                m_graphViewModel.Cam.SetAdjustFlg(m_graphViewModel.SectionNumber, 1);
                m_graphViewModel.Cam.MakeAllDifferentialCurves();

                // グラフ更新
                m_graphViewModel.UpdateDrawGraphData();
            }
        }

        /// <summary>調整値の文字色</summary>
        public string ForeColor
        {
            get
            {
                return m_foreColor;
            }
            set
            {
                m_foreColor = value;
                RaisePropertyChanged("ForeColor");
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 調整値の文字色を更新する
        /// 編集開始時は黒、編集終了時はカム曲線の計算値から補正された値が範囲(-100～100%)外なら赤、それ以外を黒にする。
        /// </summary>
        /// <param name="p_isEditStart">true:編集開始 false:編集終了</param>
        public void UpdateForegroundColor(bool p_isEditStart)
        {
            // 編集を開始した場合、文字色を黒で出力
            if (p_isEditStart)
            {
                ForeColor = FORE_COLOR_NORMAL;
                return;
            }

            if (IsOutOfRangeAdjustment())
            {
                ForeColor = FORE_COLOR_ERROR;
            }
            else
            {
                ForeColor = FORE_COLOR_NORMAL;
            }
        }

        /// <summary>
        /// 補正された調整値が範囲外かどうか
        /// </summary>
        /// <returns>true:範囲外</returns>
        private bool IsOutOfRangeAdjustment()
        {
            if (m_adjustment >= ADJUSTMENT_MIN && m_adjustment <= ADJUSTMENT_MAX)
            {
                return false;
            }

            // カム曲線の計算値のままの点は補正値として扱わない
            if (m_graphViewModel != null && m_graphViewModel.Cam != null)
            {
                List<double> calc = m_graphViewModel.Cam.GetCalcArray();
                if (calc != null && m_phasePoint >= 0 && m_phasePoint < calc.Count &&
                    Math.Round(calc[m_phasePoint], ADJUSTMENT_DIGITS, MidpointRounding.AwayFromZero) == m_adjustment)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}

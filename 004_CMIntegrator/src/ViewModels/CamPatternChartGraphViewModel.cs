/*
 * Builds the drawing data for one cam pattern chart from a CCam and the chart's Width and Height.
 * It produces frozen StreamGeometry polylines for the Adjust, Velocity, Accel and Lively arrays, a
 * rectangle for the displayed section, 11 grid lines per direction, and a marker for an adjustment
 * reference point. The edit methods UpdateStartPhase, UpdateDisplacement and UpdateCurveType
 * change the cam, clear the adjustment flags of the sections they affect, recompute the curve and
 * redraw the lines. SuspendLayout makes every drawing method except UpdateAdjustmentPoint return
 * early until ResumeLayout, which redraws everything by default. The section and adjustment
 * methods use m_cam directly, so Cam must be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Livet;
using CMIntegrator.Common;
using System.ComponentModel.Design;

using CMIntegrator.Views;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// カムパターングラフのビューモデル
    /// </summary>
    public class CamPatternChartGraphViewModel : ViewModel
    {
        /// <summary>
        /// Default line brushes: blue, green, red and cyan. These four setters raise
        /// PropertyChanged on every assignment, even for the same brush, unlike
        /// AdjustmentPointColor.
        /// </summary>
        private SolidColorBrush m_adjustLlineColor = new SolidColorBrush(Color.FromRgb(0, 0, 255));
        public SolidColorBrush AdjustLineColor
        {
            get { return m_adjustLlineColor; }
            set
            {
                m_adjustLlineColor = value;
                RaisePropertyChanged("AdjustLineColor");
            }
        }
        private SolidColorBrush m_velocityLlineColor = new SolidColorBrush(Color.FromRgb(34, 177, 76));
        public SolidColorBrush VelocityLineColor
        {
            get { return m_velocityLlineColor; }
            set
            {
                m_velocityLlineColor = value;
                RaisePropertyChanged("VelocityLineColor");
            }
        }
        private SolidColorBrush m_accelLlineColor = new SolidColorBrush(Color.FromRgb(255, 0, 0));
        public SolidColorBrush AccelLineColor
        {
            get { return m_accelLlineColor; }
            set
            {
                m_accelLlineColor = value;
                RaisePropertyChanged("AccelLineColor");
            }
        }
        private SolidColorBrush m_livelyLineColor = new SolidColorBrush(Color.FromRgb(0, 227, 227));
        public SolidColorBrush LivelyLineColor
        {
            get { return m_livelyLineColor; }
            set
            {
                m_livelyLineColor = value;
                RaisePropertyChanged("LivelyLineColor");
            }
        }
        private SolidColorBrush m_adjustmentPointColor = new SolidColorBrush(Color.FromRgb(255, 0, 255));
        public SolidColorBrush AdjustmentPointColor
        {
            get { return m_adjustmentPointColor; }
            set
            {
                if (m_adjustmentPointColor == value)
                    return;
                m_adjustmentPointColor = value;
                RaisePropertyChanged("AdjustmentPointColor");
            }
        }
        /// <summary>
        /// 補正値ライン
        /// </summary>
        private StreamGeometry m_adjustGeometry = new StreamGeometry();
        /// <summary>
        /// The geometry setters notify on every assignment. The update methods always assign a new
        /// frozen geometry, so each redraw is announced.
        /// </summary>
        public StreamGeometry AdjustGeometry
        {
            get { return m_adjustGeometry; }
            set
            {
                m_adjustGeometry = value;
                RaisePropertyChanged("AdjustGeometry");
            }
        }

        /// <summary>
        /// 速度ライン
        /// </summary>
        private StreamGeometry m_velocityGeometry = new StreamGeometry();
        public StreamGeometry VelocityGeometry
        {
            get { return m_velocityGeometry; }
            set
            {
                m_velocityGeometry = value;
                RaisePropertyChanged("VelocityGeometry");
            }
        }

        /// <summary>
        /// 加速度ライン
        /// </summary>
        private StreamGeometry m_accelGeometry = new StreamGeometry();
        public StreamGeometry AccelGeometry
        {
            get { return m_accelGeometry; }
            set
            {
                m_accelGeometry = value;
                RaisePropertyChanged("AccelGeometry");
            }
        }

        /// <summary>
        /// 躍度ライン
        /// </summary>
        private StreamGeometry m_livelyGeometry = new StreamGeometry();
        public StreamGeometry LivelyGeometry
        {
            get { return m_livelyGeometry; }
            set
            {
                m_livelyGeometry = value;
                RaisePropertyChanged("LivelyGeometry");
            }
        }

        #region Geometry
        /// <summary>
        /// 現在のセクション線
        /// </summary>
        private StreamGeometry m_selectedSectionGeometry = new StreamGeometry();
        public StreamGeometry SelectedSectionGeometry
        {
            get { return m_selectedSectionGeometry; }
            set
            {
                if (m_selectedSectionGeometry == value)
                    return;
                m_selectedSectionGeometry = value;
                RaisePropertyChanged("SelectedSectionGeometry");
            }
        }
        #endregion

        #region Adjust
        /// <summary>
        /// 補正値を表示するかしないかの可視属性をあらわします。
        /// </summary>
        private Visibility m_visibleAdjust;
        /// <summary>
        /// This starts at default(Visibility), which is Visible. The velocity, accel and lively
        /// lines and the adjustment point start Hidden.
        /// </summary>
        public Visibility VisibleAdjust
        {
            get { return m_visibleAdjust; }
            set
            {
                if (m_visibleAdjust == value)
                    return;
                m_visibleAdjust = value;
                RaisePropertyChanged("VisibleAdjust");
            }
        }

        /// <summary>
        /// 速度を表示するかしないかの可視属性をあらわします。
        /// </summary>
        private Visibility m_visibleVelocity = Visibility.Hidden;
        public Visibility VisibleVelocity
        {
            get { return m_visibleVelocity; }
            set
            {
                if (m_visibleVelocity == value)
                    return;
                m_visibleVelocity = value;
                RaisePropertyChanged("VisibleVelocity");
            }
        }

        /// <summary>
        /// 加速度を表示するかしないかの可視属性をあらわします。
        /// </summary>
        private Visibility m_visibleAccel = Visibility.Hidden;
        public Visibility VisibleAccel
        {
            get { return m_visibleAccel; }
            set
            {
                if (m_visibleAccel == value)
                    return;
                m_visibleAccel = value;
                RaisePropertyChanged("VisibleAccel");
            }
        }

        /// <summary>
        /// 躍度を表示するかしないかの可視属性をあらわします。
        /// </summary>
        private Visibility m_visibleLively = Visibility.Hidden;
        public Visibility VisibleLively
        {
            get { return m_visibleLively; }
            set
            {
                if (m_visibleLively == value)
                    return;
                m_visibleLively = value;
                RaisePropertyChanged("VisibleLively");
            }
        }

        /// <summary>
        /// 補正基準片の表示可否を設定用
        /// </summary>
        private Visibility m_visibleAdjustmentPoint = Visibility.Hidden;
        public Visibility VisibleAdjustmentPoint
        {
            get { return m_visibleAdjustmentPoint; }
            set
            {
                if (m_visibleAdjustmentPoint == value)
                    return;
                m_visibleAdjustmentPoint = value;
                RaisePropertyChanged("VisibleAdjustmentPoint");
            }
        }

        /// <summary>
        /// 補正基準点
        /// </summary>
        private Point m_adjustmentPoint;
        public Point AdjustmentPoint
        {
            get { return m_adjustmentPoint; }
            set
            {
                if (m_adjustmentPoint == value)
                    return;
                m_adjustmentPoint = value;
                // Only AdjustmentPointTopLeft is announced, because that derived property is
                // computed from this point.
                RaisePropertyChanged("AdjustmentPointTopLeft");
            }
        }

        /// <summary>
        /// 補正基準点の描画サイズ
        /// </summary>
        private double m_adjustmentPointSize = 6;
        public double AdjustmentPointSize
        {
            get { return m_adjustmentPointSize; }
            set
            {
                if (m_adjustmentPointSize == value)
                    return;
                m_adjustmentPointSize = value;
                RaisePropertyChanged("AdjustmentPointSize");
            }
        }

        /// <summary>
        /// 補正基準点の左上座標
        /// </summary>
        public Point AdjustmentPointTopLeft
        {
            get
            {
                // Centers a square marker of side m_adjustmentPointSize on the point. For example,
                // the point (50, 40) with size 6 gives the top left (47, 37).
                return new Point(
                    m_adjustmentPoint.X - m_adjustmentPointSize /2.0,
                    m_adjustmentPoint.Y - m_adjustmentPointSize / 2.0);
            }
        }
        #endregion

        /// <summary>
        /// カムパターングラフ幅
        /// </summary>
        private double m_width = 200;
        public double Width
        {
            get { return m_width; }
            set
            {
                if (m_width == value)
                    return;
                m_width = value;
                RaisePropertyChanged("Width");
                // GridWidth is derived from m_width, so it is announced together with Width.
                RaisePropertyChanged("GridWidth");
            }
        }

        /// <summary>
        /// グリッド幅
        /// </summary>
        public double GridWidth
        {
            get
            {
                // The grid area is two pixels larger than the graph, for example a width of 200
                // gives 202; GridHeight does the same with the height.
                return m_width + 2;
            }
        }

        /// <summary>
        /// カムパターングラフの高さ
        /// </summary>
        private double m_height = 100;
        public double Height
        {
            get { return m_height; }
            set
            {
                if (m_height == value)
                    return;
                m_height = value;
                RaisePropertyChanged("Height");


                RaisePropertyChanged("GridHeight");
            }
        }

        /// <summary>
        /// グリッド高さ
        /// </summary>
        public double GridHeight
        {
            get
            {
                return m_height + 2;
            }
        }

        /// <summary>
        /// Assigning a cam neither notifies nor redraws. Drawing happens only when one of the
        /// update methods runs.
        /// </summary>
        private CCam m_cam;
        public CCam Cam
        {
            get { return m_cam; }
            set
            {
                if (m_cam == value)
                    return;
                m_cam = value;
            }
        }
        /// <summary>
        /// 表示中のセクション番号
        /// </summary>
        private int m_sectionNumber;
        /// <summary>
        /// Read-only. It changes only when UpdateSectionRectangle(int) completes, and the
        /// parameterless overload redraws this section.
        /// </summary>
        public int SectionNumber
        {
            get { return m_sectionNumber; }
        }

        #region Grid

        private List<List<Point>> m_horizontalGridPoints;
        /// <summary>
        /// 横軸グリッド線の座標
        /// </summary>
        public List<List<Point>> HorizontalGridPoints
        {
            get { return m_horizontalGridPoints; }
            set
            {
                if (m_horizontalGridPoints == value)
                    return;
                m_horizontalGridPoints = value;
                RaisePropertyChanged("HorizontalGridPoints");
            }
        }

        private List<List<Point>> m_verticalGridPoints;
        /// <summary>
        /// 縦軸グリッド線の座標
        /// </summary>
        public List<List<Point>> VerticalGridPoints
        {
            get { return m_verticalGridPoints; }
            set
            {
                if (m_verticalGridPoints == value)
                    return;
                m_verticalGridPoints = value;
                RaisePropertyChanged("VerticalGridPoints");
            }
        }

        /// <summary>
        /// The phase point is remembered by UpdateAdjustmentPoint(int) and reused by the
        /// parameterless overload. It starts at 0.
        /// </summary>
        private int m_phasePointForAdjustment = 0;
        #endregion
        #region CommandHandler

        /// <summary>
        /// CommandHandler初期化
        /// </summary>
        public void Initialize()
        {
        }
        #endregion

        #region method
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CamPatternChartGraphViewModel()
        {
        }

        /// <summary>
        /// グラフの描画データを更新する処理
        /// </summary>
        public void UpdateDrawGraphData()
        {
            if (!m_enableLayout)
            {
                return;
            }
            // Only the four lines are rebuilt, from the arrays as last computed, because
            // UpdateCamCurve is not called here. The grid and the section rectangle are left as
            // they are.
            if (this.m_cam != null)
            {
            //カムオブジェクトが作成されているか確認
            AdjustGeometry = ConvertCamDataToGeometry(m_cam.GetAdjustArray());
            VelocityGeometry = ConvertCamDataToGeometry(m_cam.GetVelocityArray());
            AccelGeometry = ConvertCamDataToGeometry(m_cam.GetAccelArray());
            LivelyGeometry = ConvertCamDataToGeometry(m_cam.GetLivelyArray());
            }
        }

        /// <summary>
        /// カム波形の描画データを更新する処理
        /// カム曲線作成 → 曲線描画 → グリッド更新 → セクション描画
        /// </summary>
        public void UpdateDrawAllData()
        {
            if (!m_enableLayout)
            {
                return;
            }
            if (this.m_cam != null)
            //カムオブジェクトが作成されているか確認
            {
                // The curve is recomputed first so the four arrays read next reflect the current
                // cam settings.
                m_cam.UpdateCamCurve();

                AdjustGeometry = ConvertCamDataToGeometry(m_cam.GetAdjustArray());
                VelocityGeometry = ConvertCamDataToGeometry(m_cam.GetVelocityArray());
                AccelGeometry = ConvertCamDataToGeometry(m_cam.GetAccelArray());
                LivelyGeometry = ConvertCamDataToGeometry(m_cam.GetLivelyArray());

                UpdateGrid();

                //とりあえず、常に更新することにした
                UpdateSectionRectangle();
            }
            else
            {
                // Without a cam only the grid is redrawn, since the section rectangle needs m_cam.
                UpdateGrid();
            }
        }

        /// <summary>
        /// セクション矩形を描く処理
        /// </summary>
        public void UpdateSectionRectangle()
        {
            UpdateSectionRectangle(m_sectionNumber);
        }

        /// <summary>
        /// セクション矩形を描く処理
        /// 引数:p_section(描くセクション番号)
        /// </summary>
        public void UpdateSectionRectangle(int p_section)
        {
            if (!m_enableLayout)
            {
                return;
            }
            StreamGeometry rectGeometry = new StreamGeometry();
            rectGeometry.FillRule = FillRule.EvenOdd;

            // Section phases are percentages from 0 to 100, converted to fractions of the width.
            // Equal start and end values mean the rectangle spans the whole width. An end of 0 is
            // treated as the right edge, 1.0.
            double section_start_parcent = m_cam.GetSectionStartPhaseParcent(p_section) / 100;
            double section_end_parcent = m_cam.GetSectionEndPhaseParcent(p_section) / 100;

            if (section_start_parcent == section_end_parcent)
            {
                section_start_parcent = 0.0;
                section_end_parcent = 1.0;
            }
            else if (section_end_parcent == 0)
            {
                section_end_parcent = 1.0;
            }


            // The right edge is pulled in by one pixel so the rectangle does not overlap the
            // neighbouring area, except when the section reaches the right edge. For example, with
            // width 200, start 0.25 and end 0.5, x runs from 50 to 99.
            int flg_approximation = 1;
            if (section_end_parcent == 1.0)
            {
                flg_approximation = 0;
            }

            using (StreamGeometryContext gc = rectGeometry.Open())
            {
                // A section whose end comes before its start wraps past the right edge, so it is
                // drawn as two figures. For example, with width 200, start 0.8 and end 0.2, the
                // figures cover 160 to 200 and 0 to 39.
                if (section_end_parcent < section_start_parcent)
                {
                    //2つに分ける
                    gc.BeginFigure(new Point(((int)(m_width * section_start_parcent)), 0), true, true);
                    gc.LineTo(new Point((int)(m_width), 0), true, true);
                    gc.LineTo(new Point((int)(m_width), ((int)m_height)), true, true);
                    gc.LineTo(new Point(((int)(m_width * section_start_parcent)), m_height), true, true);

                    gc.BeginFigure(new Point(0, 0), true, true);
                    gc.LineTo(new Point((((int)(m_width * section_end_parcent) - 1)), 0), true, true);
                    gc.LineTo(new Point((((int)(m_width * section_end_parcent) - 1)), (int)(m_height)), true, true);
                    gc.LineTo(new Point(0, (int)(m_height)), true, true);
                }
                else
                {
                    gc.BeginFigure(new Point(((int)(m_width * section_start_parcent)), 0), true, true);
                    //透かしに重ならないように-(-1)
                    gc.LineTo(new Point((((int)(m_width * section_end_parcent) - flg_approximation)), 0), true, true);
                    gc.LineTo(new Point((((int)(m_width * section_end_parcent) - flg_approximation)), (int)(m_height)), true, true);
                    gc.LineTo(new Point(((int)(m_width * section_start_parcent)), (int)(m_height)), true, true);
                }
            }

            // The geometry is frozen before publishing it, so it cannot be changed after the view
            // picks it up.
            rectGeometry.Freeze();
            SelectedSectionGeometry = rectGeometry;
            // This is stored only after a successful draw. A suspended layout returns early and
            // leaves the previous section number in place.
            m_sectionNumber = p_section;
        }

        /// <summary>
        /// カム表示域のグリッド更新
        /// </summary>
        public void UpdateGrid()
        {
            if (!m_enableLayout)
            {
                return;
            }
            #region slow
            // Eleven lines per direction sit at 0%, 10%, up to 100% of the size, truncated to
            // whole pixels. For example, a height of 100 puts horizontal lines at y = 0, 10, ...,
            // 100.
            int COUNT_OF_GRID = 11;
            List<List<Point>> pointsOfPhaseGridX = new List<List<Point>>();
            List<List<Point>> pointsOfPhaseGridY = new List<List<Point>>();
            for (int i = 0; i < COUNT_OF_GRID; i++)
            {
                //水平グリッド線 Y:縦
                pointsOfPhaseGridY.Add(new List<Point>() { 
                    new Point(0, (int)(i * m_height / 10)), 
                    new Point((int)m_width, (int)(i * m_height / 10)) }
                );

                //垂直グリッド線 X:横
                pointsOfPhaseGridX.Add(new List<Point>() { 
                    new Point((int)(i * m_width / 10), 0), 
                    new Point((int)(i * m_width / 10), (int)m_height) }
                );
            }
            #endregion

            // Lines of constant y are horizontal grid lines, and lines of constant x are vertical
            // ones.
            HorizontalGridPoints = pointsOfPhaseGridY;
            VerticalGridPoints = pointsOfPhaseGridX;
        }

        /// <summary>
        /// 補正点の位置を更新する
        /// </summary>
        public void UpdateAdjustmentPoint()
        {
            // This reuses the last phase point stored by the overload below, and does not check
            // the layout flag.
            Point adjustmentPoint = this.GetAdjustmentPoint(m_phasePointForAdjustment);
            AdjustmentPoint = adjustmentPoint;
            // Scrolls the CamPatternChartGridView of whichever pattern is selected in App.Doc's
            // CamPatternSettingVML to the new marker position.
            App.Doc.CamPatternView.CamPatternSettingVML.CamPatternList[App.Doc.CamPatternView.CamPatternSettingVML.SelectedIndex].CamPatternChartGridView.ScrollToPoint(adjustmentPoint.X, adjustmentPoint.Y);
        }

        /// <summary>
        /// 補正点の位置を更新する
        /// </summary>
        public void UpdateAdjustmentPoint(int p_phasePoint)
        {
            Point adjustmentPoint = this.GetAdjustmentPoint(p_phasePoint);
            AdjustmentPoint = adjustmentPoint;
            App.Doc.CamPatternView.CamPatternSettingVML.CamPatternList[App.Doc.CamPatternView.CamPatternSettingVML.SelectedIndex].CamPatternChartGridView.ScrollToPoint(adjustmentPoint.X, adjustmentPoint.Y);
            // The phase point is stored after the move, so a later parameterless call puts the
            // marker at the same phase.
            m_phasePointForAdjustment = p_phasePoint;
        }

        /// <summary>
        /// 相対フェーズが変更された場合の処理
        /// ・セクションを結ぶ繋ぎ目の補正値をリセットする
        /// ・カム曲線計算
        /// ・カム曲線描画
        /// 
        /// 引数:p_sectionIndex(相対フェーズを変更したセクション番号)
        /// </summary>
        public void UpdateStartPhase(int p_sectionNumber)
        {
            // Clears the adjustment flag of the changed section and of the one before it, wrapping
            // at section 0. For example, with 4 sections, changing 0 clears 0 and 3.
            m_cam.SetAdjustFlg(p_sectionNumber, 0);
            if (p_sectionNumber == 0)
            {
                int max_section_number = m_cam.GetSectionNum() - 1;
                m_cam.SetAdjustFlg(max_section_number, 0);
            }
            else
            {
                m_cam.SetAdjustFlg(p_sectionNumber - 1, 0);
            }

            // The curve is recomputed even while layout is suspended. Only the drawing in
            // UpdateDrawGraphData is skipped.
            m_cam.UpdateCamCurve();
            UpdateDrawGraphData();
        }

        /// <summary>
        /// 移動量設定変更
        /// ・セクションを結ぶ繋ぎ目の補正値をリセット
        /// ・カム曲線計算
        /// ・カム曲線描画
        /// 　
        /// 引数:p_sectionIndex(移動量を変更したセクション番号)
        /// 　　 p_displacement(変更した移動量)
        /// </summary>
        public void UpdateDisplacement(int p_sectionNumber, string p_displacement)
        {
            // CCam parses the displacement from the string form.
            m_cam.RegistDisplacementFromString(p_sectionNumber, p_displacement);

            // Clears this section and the next one. The last section has no next section here, so
            // nothing wraps. For example, with 4 sections, changing 3 clears only 3.
            m_cam.SetAdjustFlg(p_sectionNumber, 0);
            if (p_sectionNumber != m_cam.GetSectionNum() - 1)
            {
                m_cam.SetAdjustFlg(p_sectionNumber + 1, 0);
            }
            m_cam.UpdateCamCurve();
            UpdateDrawGraphData();
        }

        /// <summary>
        /// カーブ変更
        /// ・セクションの補正値をリセット
        /// ・カム曲線計算
        /// ・カム曲線描画
        /// 　
        /// 引数:p_sectionIndex(カーブ形状を変更したセクション番号)
        /// </summary>
        public void UpdateCurveType(int p_sectionNumber, int p_curveType)
        {
            // The curve type is stored through RegistItemComboIndex, and only this section's
            // adjustment flag is cleared.
            m_cam.RegistItemComboIndex(4, p_sectionNumber, p_curveType);

            m_cam.SetAdjustFlg(p_sectionNumber, 0);
            m_cam.UpdateCamCurve();
            UpdateDrawGraphData();
        }

        /// <summary>
        /// カムデータクラスのリストをカム曲線の幾何情報に変換
        /// </summary>
        /// <param name="p_camDataList">カムデータクラスのリスト</param>
        /// <returns>カム曲線</returns>
        private StreamGeometry ConvertCamDataToGeometry(List<double> p_camDataList)
        {
            StreamGeometry geometry = new StreamGeometry();

            // A value v maps to y = height/2 − v·0.01·height/2. With Height 100, v = 100 gives 0
            // (top), 0 gives 50 (middle), 50 gives 25, and −100 gives 100.
            double height = this.Height / 2.0;
            double heightRatio = 0.01 * height;

            using (StreamGeometryContext gc = geometry.Open())
            {
                int numberOfValue = p_camDataList.Count();
                int[] indexArray = new int[numberOfValue];

                List<int> indexList = new List<int>();

                for (int index = 0; index < numberOfValue; index++)
                {
                    indexList.Add(index);
                }

                // 位相がMinusの場合
                if (0 < this.Cam.PhaseShift)
                {

                    // A positive PhaseShift rotates the order of the indices: the last PhaseShift
                    // indices come first. For example, 5 values with shift 2 give [3, 4, 0, 1, 2].
                    // Zero or a negative shift keeps the original order. A shift larger than the
                    // count makes Array.Copy throw.
                    Array.Copy(indexList.ToArray(), numberOfValue - this.Cam.PhaseShift, indexArray, 0, this.Cam.PhaseShift);
                    Array.Copy(indexList.ToArray(), 0, indexArray, this.Cam.PhaseShift, numberOfValue - this.Cam.PhaseShift);
                }
                else
                {
                    Array.Copy(indexList.ToArray(), indexArray, numberOfValue);
                }


                double xPrevious;
                double yPrevious;
                double xCurrent;
                double yCurrent;

                xPrevious = 0;
                // Reading indexArray[0] needs at least one value, so an empty array throws here.
                yPrevious = -p_camDataList[indexArray[0]] * heightRatio + height;
                // An unfilled, open figure, so the points form a polyline rather than a shape.
                gc.BeginFigure(new Point(xPrevious, yPrevious), false, false);

                double x0 = xPrevious;
                double y0 = yPrevious;

                for (int index = 1; index < numberOfValue; index++)
                {
                    double width = this.Width;
                    // x is spread evenly across the width, index/(N−1)·Width. For example, 361
                    // values on a width of 200 are about 0.56 px apart. A point is skipped when it
                    // is within 0.5 px of the last drawn point in both x and y, which also means
                    // the final point can be left out.
                    xCurrent = ((double)index / (numberOfValue - 1)) * width;
                    yCurrent = -p_camDataList[indexArray[index]] * heightRatio + height;

                    if(Math.Abs(xCurrent - x0) < 0.5 && Math.Abs(yCurrent - y0) < 0.5)
                    {
                        continue;
                    }

                    gc.LineTo(new Point(xCurrent, yCurrent), true, true);
                    x0 = xCurrent;
                    y0 = yCurrent;
                }
            }

            geometry.Freeze();
            return geometry;
        }

        /// <summary>
        /// グラフ位相座標の補正値から補正点の座標取得
        /// </summary>
        /// <param name="p_phasePoint">位相点数</param>
        /// <returns>補正基準点の座標</returns>
        private Point GetAdjustmentPoint(int p_phasePoint)
        {
            // The same index rotation as in ConvertCamDataToGeometry is rebuilt here, so the
            // marker lands on the drawn adjustment line.
            List<double> adjustValue = m_cam.GetAdjustArray();
            int numberOfValue = adjustValue.Count();
            int[] indexArray = new int[numberOfValue];
            List<int> indexList = new List<int>();

            for (int index = 0; index < numberOfValue; index++)
            {
                indexList.Add(index);
            }

            // 位相がMinusの場合
            if (0 < this.Cam.PhaseShift)
            {

                Array.Copy(indexList.ToArray(), numberOfValue - this.Cam.PhaseShift, indexArray, 0, this.Cam.PhaseShift);
                Array.Copy(indexList.ToArray(), 0, indexArray, this.Cam.PhaseShift, numberOfValue - this.Cam.PhaseShift);
            }
            else
            {
                Array.Copy(indexList.ToArray(), indexArray, numberOfValue);
            }


            double height = this.Height / 2.0;
            double heightRatio = 0.01 * height;
           

            // PhaseShiftを加算し、描画用の値に変換
            p_phasePoint += this.Cam.PhaseShift;

            // MaxCountを上回った場合は、差分を取る。
            if (adjustValue.Count() <= p_phasePoint)
            {
                p_phasePoint -= adjustValue.Count();
            }
            double xCurrent;
            double yCurrent;
            double width = this.Width;

            xCurrent = (double)p_phasePoint / (numberOfValue - 1) * width;
            yCurrent = -adjustValue[indexArray[p_phasePoint]] * heightRatio + height;
            return new Point(xCurrent, yCurrent);
        }

        /// <summary>
        /// Starts true, so drawing is enabled until SuspendLayout is called.
        /// </summary>
        bool m_enableLayout = true;
        public void SuspendLayout()
        {
            m_enableLayout = false;
        }

        /// <summary>
        /// Pass false to re-enable drawing without an immediate full redraw.
        /// </summary>
        public void ResumeLayout(bool redraw = true)
        {
            m_enableLayout = true;
            if (redraw)
            {
                UpdateDrawAllData();
            }
        }
        #endregion
    }
}

/*
 * Represents one cam tab. Each instance owns its own background chart view, takes the graph view
 * model from that view's Series1 DataContext, and keeps its cam on that graph view model rather
 * than in a field here. The two parameterised constructors build either a fresh cam at a given
 * resolution or one from an existing cam, and both copy the four visibility switches into the
 * graph view model. GetPhases reads the cam section by section into the phase table rows used by
 * the list view model.
 */
using CMIntegrator.Common;
using CMIntegrator.ViewModels;
using CMIntegrator.Views;
using Livet;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// カムパターンタブViewModel
    /// </summary>
    public class CamPatternViewModel : ViewModel
    {
        /// <summary>
        /// カムパターングリッドビュー
        /// </summary>
        private CamPatternChartGraphBackView m_camPatternChartGraphBackV = null;

        /// <summary>
        /// カムパターングリッドビューモデル
        /// </summary>
        private CamPatternChartGraphViewModel m_viewModel = null;

        /// <summary>
        ///カム番号
        /// </summary>
        private int m_camNumber = 0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CamPatternViewModel()
        {
            // Only the view is created here. GraphViewModel stays null, so Cam, which reads
            // through it, needs one of the other constructors.
            m_camPatternChartGraphBackV = new CamPatternChartGraphBackView();
        }

        public CamPatternViewModel(ushort p_resolution,
            Visibility p_visibleAdjust, Visibility p_visibleVelocity,
            Visibility p_visibleAccel, Visibility p_visibleLively)
        {
            // 固有グラフ
            m_camPatternChartGraphBackV = new CamPatternChartGraphBackView();
            // The graph view model is the DataContext of the view's Series1, the same object the
            // list view model reaches when it propagates visibility changes.
            m_viewModel = m_camPatternChartGraphBackV.Series1.DataContext as CamPatternChartGraphViewModel;
            m_viewModel.VisibleAdjust = p_visibleAdjust;
            m_viewModel.VisibleVelocity = p_visibleVelocity;
            m_viewModel.VisibleAccel = p_visibleAccel;
            m_viewModel.VisibleLively = p_visibleLively;

            // Creates a new cam at the given resolution and computes its curve before first
            // display.
            Cam = new CCam(p_resolution);
            Cam.UpdateCamCurve();
        }

        public CamPatternViewModel(CCam p_cam,
            Visibility p_visibleAdjust, Visibility p_visibleVelocity,
            Visibility p_visibleAccel, Visibility p_visibleLively)
        {
            // 固有グラフ
            m_camPatternChartGraphBackV = new CamPatternChartGraphBackView();

            m_viewModel = m_camPatternChartGraphBackV.Series1.DataContext as CamPatternChartGraphViewModel;
            m_viewModel.VisibleAdjust = p_visibleAdjust;
            m_viewModel.VisibleVelocity = p_visibleVelocity;
            m_viewModel.VisibleAccel = p_visibleAccel; 
            m_viewModel.VisibleLively = p_visibleLively;
            
            // Built from the given cam with new CCam(p_cam). Unlike the other constructor,
            // UpdateCamCurve is not called here.
            Cam = new CCam(p_cam);
        }
        /// <summary>
        /// タブ名
        /// </summary>
        public string Name
        {
            // The tab caption is a resource format filled with the cam number.
            get { return string.Format(Properties.Resources.CM6004_00_00210, m_camNumber); }
        }

        /// <summary>
        /// カムパターングリッドビュー
        /// </summary>
        public CamPatternChartGraphBackView CamPatternChartGridView
        {
            get { return m_camPatternChartGraphBackV; }
        }

        /// <summary>
        ///カムパターングリッドビューモデル
        /// </summary>
        public CamPatternChartGraphViewModel GraphViewModel
        {
            get { return m_viewModel; }
        }

        /// <summary>
        /// カム番号
        /// </summary>
        public int CamNumber
        {
            get { return m_camNumber; }
            set
            {
                // No change notification is raised here, including for Name.
                if (m_camNumber == value)
                {
                    return;
                }
                m_camNumber = value;
            }
        }

        /// <summary>
        /// カムナンバー列番号
        /// </summary>
        public int Column { get; set; }
        /// <summary>
        /// カムナンバー行番号
        /// </summary>
        public int Row { get; set; }
        /// <summary>
        /// 動的カムカーブ作成・更新クラス
        /// </summary>
        public CCam Cam
        {
            // The cam is stored on the graph view model, so getting and setting it both go through
            // m_viewModel.
            get { return m_viewModel.Cam; }
            set
            {
                if (m_viewModel.Cam == value)
                {
                    return;
                }
                m_viewModel.Cam = value;
            }
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// 位相設定リストを作成する
        /// </summary>
        public ObservableCollection<PhasesBind> GetPhases()
        {
            ObservableCollection<PhasesBind> phases = new ObservableCollection<PhasesBind>();
            try
            {
                // 動的カム作成に失敗した場合
                // 位相設定表は初期値のままになる
                int secNum = Cam.GetSectionNum();
                // One row per section, with No counting from 1, so three sections give rows 1, 2,
                // 3. If a cam call throws, the rows added before it are kept and returned.
                for (int i = 0; i < secNum; i++)
                {
                    double startPhase = Cam.GetSectionStartPhaseParcent(i); 
                    double endPhase = Cam.GetSectionEndPhaseParcent(i);               
                    double displacement = Cam.GetSectionDisplacementDouble(i);
                    // The curve index is cast through ushort into the curve enum.
                    int curveType = Cam.GetLineIndex(i);

                    phases.Add(new PhasesBind()
                    {
                        No = i + 1,
                        StartPhase = startPhase,
                        EndPhase = endPhase,
                        Displacement = displacement,
                        CurveTypePattern = (CCam.ENUM_CURVE_INDEX)(ushort)curveType
                    });
                }
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
            return phases;
        }
    }
}

/*
 * Keeps the ordered list of cam pattern tabs and the selection among them, and pushes list-wide
 * settings into every tab. Each tab holds a cam and a graph view model. Resolution, the four
 * visibility switches and the magnification are copied into every tab whenever they change, and
 * new tabs are built with the current values. Adding, copying, renumbering and deleting sort the
 * list by cam number and then mirror the change through commands on the tab view model held in
 * CamPatternVM, so that must be assigned before those calls. A selection change is followed by
 * tabCamPattern_SelectionChangedAction, which rebuilds the phase table from the selected cam and
 * refreshes colours, the adjust count and button states, while the Can* methods gate commands on
 * the main frame showing this view.
 */
using Infragistics.Windows.DockManager;
using Livet;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using CMIntegrator.Common;
using CMIntegrator.Views;
using CMIntegrator.Properties;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// Most setters here return early on an unchanged value, so repeated assignments do no work and
    /// raise no notification.
    /// </summary>
    public class CamPatternSettingViewModelList : ViewModel
    {
        /// <summary>
        /// The tab view model is assigned from outside and stays null until then. Tab insert,
        /// delete and change, cell selection and the graph hand-off all go through its commands, so
        /// those paths need it set.
        /// </summary>
        private CamPatternSettingViewModel m_camPatternVM = null;
        // 動的カムパターンチャート関連
        private CamPatternChartGraphBackViewModel m_camPatternChartGraphBackVM = null;

        /// <summary>
        /// Index into Magnifications. The default 0 selects the 1.0 (100%) entry, and valid values
        /// run from 0 to 9.
        /// </summary>
        private int m_maginificationID = 0;

        private bool m_isEnableMagnification = true;

        public CamPatternSettingViewModelList()
        {
            // The chart background view model exists from construction, so AddNewCam, DeleteCam,
            // AddNewCams and InitializeCam can toggle its grid without a null check.
            this.CamPatternChartGraphBackVM = new CamPatternChartGraphBackViewModel();
        }

        /// <summary>
        /// カムパターンタブViewModel
        /// </summary>
        public CamPatternSettingViewModel CamPatternVM
        {
            get { return this.m_camPatternVM; }

            set
            {
                if (this.m_camPatternVM == value)
                {
                    return;
                }
                this.m_camPatternVM = value;
            }
        }

        /// <summary>
        /// 動的カムパターンチャート関連
        /// </summary>
        public CamPatternChartGraphBackViewModel CamPatternChartGraphBackVM
        {
            get { return this.m_camPatternChartGraphBackVM; }

            set
            {
                if (this.m_camPatternChartGraphBackVM == value)
                {
                    return;
                }
                this.m_camPatternChartGraphBackVM = value;
            }
        }

        /// <summary>
        /// -1 means no tab is selected. The Selected* getters treat any index outside 0..Count-1 as
        /// no selection.
        /// </summary>
        int m_selectedIndex = -1;
        public int SelectedIndex
        {
            get { return this.m_selectedIndex; }
            set
            {
                if (m_selectedIndex == value) { return; }
                m_selectedIndex = value;
                // Setting the index only raises the notification; it does not call
                // tabCamPattern_SelectionChangedAction itself.
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 一つ前に表示していたカムパターン
        /// </summary>
        public int SelectedPrevIndex { get; set; }

        /// <summary>
        /// Every method here that adds or renumbers tabs sorts this list ascending by CamNumber,
        /// and the index found after sorting is the one passed to the tab commands.
        /// </summary>
        List<CamPatternViewModel> m_camPatternList = new List<CamPatternViewModel>();
        public List<CamPatternViewModel> CamPatternList
        {
            get { return this.m_camPatternList; }
            set
            {
                if (this.m_camPatternList == value) { return; }
                this.m_camPatternList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Default 1024. New tabs created with a fresh cam use this value.
        /// </summary>
        ushort m_resolution = 1024;
        /// <summary>
        /// カム分解能
        /// </summary>
        public ushort Resolution
        {
            get { return this.m_resolution; }
            set
            {
                if (this.m_resolution == value) { return; }
                this.m_resolution = value;

                // Every existing cam is resampled to the new resolution and its graph redrawn
                // before listeners are notified.
                foreach (CamPatternViewModel tab in m_camPatternList)
                {
                    tab.Cam.ChangeResolution(this.m_resolution);
                    tab.GraphViewModel.UpdateDrawGraphData();
                }

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// CanCamAdd and CanCamCopy allow another tab only while the count is below this limit, so
        /// with 256 tabs both return false.
        /// </summary>
        int m_maxCams = 256;
        /// <summary>
        /// カムタブ最大数
        /// </summary>
        public int MaxCams
        {
            get { return this.m_maxCams; }
            set
            {
                if (this.m_maxCams == value) { return; }
                this.m_maxCams = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The same 1000 is restored by UpdateSettableAdjustCount when no cam is selected.
        /// </summary>
        int m_adjustSettableCount = 1000; //上下限閾値調整可能回数
        /// <summary>
        /// 上下限閾値調整可能回数
        /// </summary>
        public int AdjustSettableCount
        {
            get { return this.m_adjustSettableCount; }
            set
            {
                if (this.m_adjustSettableCount == value) { return; }
                this.m_adjustSettableCount = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Hidden by default. The value is passed into each new tab's graph view model, and on
        /// change into every existing tab.
        /// </summary>
        Visibility m_visibleAdjust = Visibility.Hidden;
        /// <summary>
        /// 上下限閾値表示/非表示
        /// </summary>
        public Visibility VisibleAdjust
        {
            get { return this.m_visibleAdjust; }
            set
            {
                if (this.m_visibleAdjust == value) { return; }
                this.m_visibleAdjust = value;
                // The notification is raised first. Then each tab's graph view model, found as the
                // DataContext of its view's Series1, receives the same value.
                RaisePropertyChanged();

                // カムパターンにも表示/非表示を設定
                foreach (CamPatternViewModel tab in m_camPatternList)
                {
                    (tab.CamPatternChartGridView.Series1.DataContext as CamPatternChartGraphViewModel).VisibleAdjust = value;
                }
            }
        }

        /// <summary>
        /// Same propagation as VisibleAdjust, applied to the target velocity trace of every tab.
        /// </summary>
        Visibility m_visibleVelocity = Visibility.Hidden;
        /// <summary>
        /// 目標速度表示/非表示
        /// </summary>
        public Visibility VisibleVelocity
        {
            get { return this.m_visibleVelocity; }
            set
            {
                if (this.m_visibleVelocity == value) { return; }
                this.m_visibleVelocity = value;
                RaisePropertyChanged();

                // カムパターンにも表示/非表示を設定
                foreach (CamPatternViewModel tab in m_camPatternList)
                {
                    (tab.CamPatternChartGridView.Series1.DataContext as CamPatternChartGraphViewModel).VisibleVelocity = value;
                }
            }
        }

        /// <summary>
        /// Same propagation as VisibleAdjust, applied to the target acceleration trace of every
        /// tab.
        /// </summary>
        Visibility m_visibleAccel = Visibility.Hidden;
        /// <summary>
        /// 目標加速度表示/非表示
        /// </summary>
        public Visibility VisibleAccel
        {
            get { return this.m_visibleAccel; }
            set
            {
                if (this.m_visibleAccel == value) { return; }
                this.m_visibleAccel = value;
                RaisePropertyChanged();

                // カムパターンにも表示/非表示を設定
                foreach (CamPatternViewModel tab in m_camPatternList)
                {
                    (tab.CamPatternChartGridView.Series1.DataContext as CamPatternChartGraphViewModel).VisibleAccel = value;
                }
            }
        }

        /// <summary>
        /// Same propagation as VisibleAdjust, applied to the LIVELY data of every tab.
        /// </summary>
        Visibility m_visibleLively = Visibility.Hidden;
        /// <summary>
        /// LIVELYデータ表示/非表示
        /// </summary>
        public Visibility VisibleLively
        {
            get { return this.m_visibleLively; }
            set
            {
                if (this.m_visibleLively == value) { return; }
                this.m_visibleLively = value;
                RaisePropertyChanged();

                // カムパターンにも表示/非表示を設定
                foreach (CamPatternViewModel tab in m_camPatternList)
                {
                    (tab.CamPatternChartGridView.Series1.DataContext as CamPatternChartGraphViewModel).VisibleLively = value;
                }
            }
        }

        /// <summary>
        /// Rows of the phase table for the selected cam, rebuilt by UpdatePhases. An empty
        /// collection is assigned when nothing is selected.
        /// </summary>
        ObservableCollection<PhasesBind> m_phases = new ObservableCollection<PhasesBind>();
        public ObservableCollection<PhasesBind> Phases
        {
            get { return this.m_phases; }
            set
            {
                if (this.m_phases == value) { return; }
                this.m_phases = null;
                this.m_phases = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// カーブタイプリスト
        /// DynamicResourceがBinding元と上手くいかない
        /// </summary>
        public Dictionary<string, CCam.ENUM_CURVE_INDEX> CurveTypeItems
        {
            get
            {
                // A new dictionary is built on every read, mapping each localized label to one of
                // the 20 curve indexes 0 through 19. Two resources with the same text would make
                // the initializer throw on the duplicate key.
                Dictionary<string, CCam.ENUM_CURVE_INDEX> curveTypeItems = new Dictionary<string, CCam.ENUM_CURVE_INDEX>()
                {
                    {Resources.CM6004_00_00060, (CCam.ENUM_CURVE_INDEX)0},
                    {Resources.CM6004_00_00050, (CCam.ENUM_CURVE_INDEX)1},
                    {Resources.CM6004_00_00040, (CCam.ENUM_CURVE_INDEX)2},
                    {Resources.CM6004_00_00020, (CCam.ENUM_CURVE_INDEX)3},
                    {Resources.CM6004_00_00100, (CCam.ENUM_CURVE_INDEX)4},
                    {Resources.CM6004_00_00090, (CCam.ENUM_CURVE_INDEX)5},
                    {Resources.CM6004_00_00110, (CCam.ENUM_CURVE_INDEX)6},
                    {Resources.CM6004_00_00070, (CCam.ENUM_CURVE_INDEX)7},
                    {Resources.CM6004_00_00080, (CCam.ENUM_CURVE_INDEX)8},
                    {Resources.CM6004_00_00030, (CCam.ENUM_CURVE_INDEX)9},
                    {Resources.CM6004_00_00120, (CCam.ENUM_CURVE_INDEX)10},
                    {Resources.CM6004_00_00130, (CCam.ENUM_CURVE_INDEX)11},
                    {Resources.CM6004_00_00160, (CCam.ENUM_CURVE_INDEX)12},
                    {Resources.CM6004_00_00180, (CCam.ENUM_CURVE_INDEX)13},
                    {Resources.CM6004_00_00170, (CCam.ENUM_CURVE_INDEX)14},
                    {Resources.CM6004_00_00150, (CCam.ENUM_CURVE_INDEX)15},
                    {Resources.CM6004_00_00140, (CCam.ENUM_CURVE_INDEX)16},
                    {Resources.CM6004_00_00190, (CCam.ENUM_CURVE_INDEX)17},
                    {Resources.CM6004_00_00200, (CCam.ENUM_CURVE_INDEX)18},
                    {Resources.CM6004_00_00010, (CCam.ENUM_CURVE_INDEX)19}
                };
                return curveTypeItems;
            }
        }

        /// <summary>
        /// Default size is 200 by 100. These are plain bindable values with no other effect in this
        /// class.
        /// </summary>
        double m_width = 200;
        public double Width
        {
            get { return m_width; }
            set
            {
                if (m_width == value) { return; }
                m_width = value;
                RaisePropertyChanged();
            }
        }
        double m_height = 100;
        public double Height
        {
            get { return m_height; }
            set
            {
                if (m_height == value) { return; }
                m_height = value;
                RaisePropertyChanged();
            }
        }

        public CamPatternChartGraphViewModel SelectedGraphViewModel
        {
            // Indexes without a range check, so callers need SelectedIndex inside the list; with
            // -1 the lookup throws.
            get { return CamPatternList[SelectedIndex].GraphViewModel; }
        }

        public CCam SelectedCam
        {
            get
            {
                // Returns null when nothing valid is selected, which UpdateSettableAdjustCount and
                // CanSectionInsert test for.
                if (0 <= SelectedIndex && SelectedIndex < CamPatternList.Count)
                {
                    return CamPatternList[SelectedIndex].Cam;
                }
                return null;
            }
            set
            {
                // Replaces the selected tab's cam, then reruns the selection action so the phase
                // table, colours and graph hand-off reflect the new cam. This needs a valid
                // selection.
                CamPatternList[SelectedIndex].Cam = value;
                tabCamPattern_SelectionChangedAction();
            }
        }

        public int SelectedCamNumber
        {
            get
            {
                if (SelectedIndex < 0 || CamPatternList.Count <= SelectedIndex)
                {
                    // 0 stands for no selection here, while SelectedRow and SelectedColumn use -1.
                    return 0;
                }
                return CamPatternList[SelectedIndex].CamNumber;
            }
        }
        public int SelectedRow
        {
            get
            {
                if (0 <= SelectedIndex && SelectedIndex < CamPatternList.Count)
                {
                    return CamPatternList[SelectedIndex].Row;
                }
                return -1;
            }
        }
        public int SelectedColumn
        {
            get
            {
                if (0 <= SelectedIndex && SelectedIndex < CamPatternList.Count)
                {
                    return CamPatternList[SelectedIndex].Column;
                }
                return -1;
            }
        }

        public Visibility IsVisibleComboMaginification
        {
            get
            {
                // Always returns Hidden.
                return Visibility.Hidden;
            }
        }

        public ObservableCollection<KeyValuePair<string, double>> Magnifications
        {
            get
            {
                // A new collection is built on every read. Entry k is labelled (k+1)*100% with
                // value k+1, so index 2 holds "300%" and 3.0.
                return new ObservableCollection<KeyValuePair<string, double>>()
                {
                    new KeyValuePair<string, double>("100%", 1.0d),
                    new KeyValuePair<string, double>("200%", 2.0d),
                    new KeyValuePair<string, double>("300%", 3.0d),
                    new KeyValuePair<string, double>("400%", 4.0d),
                    new KeyValuePair<string, double>("500%", 5.0d),
                    new KeyValuePair<string, double>("600%", 6.0d),
                    new KeyValuePair<string, double>("700%", 7.0d),
                    new KeyValuePair<string, double>("800%", 8.0d),
                    new KeyValuePair<string, double>("900%", 9.0d),
                    new KeyValuePair<string, double>("1000%", 10.0d)
                };
            }
        }

        public int MagnificationID
        {
            get { return this.m_maginificationID; }

            set
            {
                if (this.m_maginificationID == value)
                {
                    return;
                }
                // After storing, each tab's background view model (its view's DataContext) gets
                // the factor and its canvas grid is resized to it. For example, ID 2 sends 3.0 to
                // every tab. IDs outside 0..9 throw on the lookup.
                this.m_maginificationID = value;

                // CamPatternTabに倍率を設定
                foreach (CamPatternViewModel tab in m_camPatternList)
                {
                    (tab.CamPatternChartGridView.DataContext as CamPatternChartGraphBackViewModel).Magnification = this.Magnifications[this.m_maginificationID].Value;
                    tab.CamPatternChartGridView.ChangeCanvasGridSize(this.Magnifications[this.m_maginificationID].Value);
                }
                
                RaisePropertyChanged ();
            }
        }

         public double Magnification
        {
            get
            {
                // Reads through the current ID, giving 1.0 at the default 0.
                return this.Magnifications[m_maginificationID].Value;
            }

            set
            {
                // Only a value matching exactly one entry is accepted. 3.0 finds "300%" at index 2
                // and sets MagnificationID to 2, while 2.5 matches nothing and leaves the setting
                // unchanged.
                var list = this.Magnifications.Where(p => p.Value == value);
                if (list != null && list.Count() != 1)
                {
                    return;
                }
                var kvp = list.ElementAt(0);
                int index = this.Magnifications.IndexOf(kvp);
                this.MagnificationID = index;
            }
        }

        public bool IsEnableMagnification
        {
            get
            {
                return false;
            }

            set
            {
                if (this.m_isEnableMagnification == value)
                {
                    return;
                }
                this.m_isEnableMagnification = value;
                RaisePropertyChanged ();
            }
        }
        public void Initialize()
        {
        }

        /// <summary>
        /// カムパターン設定画面が表示されているか
        /// </summary>
        public bool IsCamPatternSettingViewVisible()
        {
            // Returns false while the application document or its main frame does not exist yet,
            // so the Can* checks return false before the main frame is created rather than
            // touching it.
            if (App.Doc == null || App.Doc.MainFrame == null)
            {
                return false;
            }

            // The main frame's DataContext is cast to MainFrameViewModel. Only an exactly Visible
            // cam pattern view counts; both Hidden and Collapsed make this false.
            if ((App.Doc.MainFrame.DataContext as MainFrameViewModel).CamPatternViewVisibility != Visibility.Visible)
            {
                return false;
            }
            return true;
        }

        public bool CanCamAdd()
        {
            // Every Can* method first requires the view to be visible, then applies its own count
            // or selection rule.
            if (!IsCamPatternSettingViewVisible())
            {
                return false;
            }

            // With MaxCams 256, adding stays enabled up to 255 tabs and is disabled at 256.
            if (MaxCams <= CamPatternList.Count())
            {
                return false;
            }
            return true;
        }
        public bool CanCamDelete()
        {
            if (!IsCamPatternSettingViewVisible())
            {
                return false;
            }

            // Deleting needs at least one tab. CanCamNumberChange reuses this same rule.
            if (CamPatternList.Count() <= 0)
            {
                return false;
            }
            return true;
        }
        public bool CanCamCopy()
        {
            if (!IsCamPatternSettingViewVisible())
            {
                return false;
            }

            // Copying needs a source tab and room for one more: with MaxCams 256, counts 1 to 255
            // pass.
            if (0 < CamPatternList.Count() && CamPatternList.Count() < MaxCams)
            {
                return true;
            }
            return false;
        }
        public bool CanCamNumberChange()
        {
            return CanCamDelete();
        }
        public bool CanSectionInsert()
        {
            if (!IsCamPatternSettingViewVisible())
            {
                return false;
            }

            // Needs a selected cam with fewer than 20 sections, so inserting can reach at most 20
            // sections, matching the 1-to-20 section numbers used below.
            if (0 < m_camPatternList.Count() && SelectedCam != null && SelectedCam.GetSectionNum() < 20)
            {
                return true;
            }
            return false;
        }
        public bool CanSectionDelete()
        {
            if (!IsCamPatternSettingViewVisible())
            {
                return false;
            }

            // Needs a non-negative selection, at least one section and a selected tab whose Row is
            // not 0. The conditions are tested left to right and stop at the first false one.
            if (0 <= SelectedIndex && 0 < m_camPatternList.Count() && 0 < SelectedCam.GetSectionNum() && m_camPatternList[SelectedIndex].Row != 0)
            {
                return true;
            }
            return false;
        }
        public bool CanSectionShift()
        {
            if (!IsCamPatternSettingViewVisible())
            {
                return false;
            }

            // Shifting only needs at least one tab, not a selection.
            if (0 < m_camPatternList.Count())
            {
                return true;
            }
            return false;
        }
        public bool CanSectionAdjust()
        {
            if (!IsCamPatternSettingViewVisible())
            {
                return false;
            }

            // Adjusting likewise only needs at least one tab.
            if (0 < CamPatternList.Count())
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Handles a selection change. With a selection it brings the pane forward and rebuilds
        /// everything that depends on the selected tab; otherwise it clears the phase table and
        /// detaches the graph.
        /// </summary>
        public void tabCamPattern_SelectionChangedAction()
        {
            if (0 <= SelectedIndex)
            {
                // カムパターン設定画面を選択する
                ContentPane contentpaneCamPattern = App.Doc.MainFrame.contentpaneCamPattern;
                // The cam pattern pane is activated only when it is not already the active pane.
                if (!contentpaneCamPattern.IsActivePane) contentpaneCamPattern.Activate();
                // 選択中のCAMTABに変更する
                CamPatternViewModel camPatternTab = CamPatternList[SelectedIndex];

                // The index is recorded as previous before rebuilding, so SelectedPrevIndex equals
                // SelectedIndex after this runs.
                SelectedPrevIndex = SelectedIndex;
                // Phases must be rebuilt before colouring, because
                // UpdateAllCurveTypeForegroundColor walks Phases by section number.
                UpdatePhases ();
                UpdateAllCurveTypeForegroundColor ();
                // Selects the grid cell at the tab's stored Row and Column.
                CamPatternVM.SelectCellCommand.Execute(
                    new Tuple<int, int>(camPatternTab.Row, camPatternTab.Column), null);
                // The delete confirmation text is formatted with the selected cam number.
                CamPatternVM.CamDeleteDialogText = string.Format(Resources.DM6004_02_00010, SelectedCamNumber);

                // Hands the selected graph view model to the tab view model. This and the
                // following steps need SelectedIndex inside the list.
                CamPatternVM.SetGraphViewmodelCommand.Execute(SelectedGraphViewModel, null);
                
                // CAMTAB操作
                UpdateSettableAdjustCount();
                // Button enabled states are re-evaluated after all the state above has been
                // updated.
                CamPatternVM.RaiseCanExecuteButtons();
            }
            else
            {
                // No selection: an empty phase table is set and a null graph view model is passed
                // on.
                Phases = new ObservableCollection<PhasesBind>();
                CamPatternVM.SetGraphViewmodelCommand.Execute(null, null);
            }
        }

        /// <summary>
        /// 位相設定更新
        /// </summary>
        public void UpdatePhases()
        {
            // Builds a new collection from the selected cam and gives every row a reference back
            // to this object before it replaces Phases.
            var phases = CamPatternList[SelectedIndex].GetPhases();
            foreach (var phase in phases)
            {
                phase.CamPatternSettingVML = this;
            }
            this.Phases = phases;
        }

        /// <summary>
        /// グラフ部再計算
        /// </summary>
        public void UpdateDrawData()
        {
            // Recomputes only the selected tab's graph.
            SelectedGraphViewModel.UpdateDrawGraphData();
        }

        /// <summary>
        /// No.(セクション番号)で指定した開始位相を設定する
        /// </summary>
        /// <param name="p_sectionNumber">セクション番号(1 to 20)</param>
        public void UpdateStartPhase(int p_sectionNumber)
        {
            // Order: rebuild Phases from the cam, reselect the cell, then update the graph at the
            // zero-based section (section 1 becomes 0). The adjust count and colours are then
            // refreshed from the result.
            UpdatePhases();
            CamPatternVM.SelectCellCommand.Execute(new Tuple<int, int>(SelectedRow, SelectedColumn), null);
            SelectedGraphViewModel.UpdateStartPhase(p_sectionNumber - 1);
            UpdateSettableAdjustCount();
            UpdateAllCurveTypeForegroundColor();
        }

        /// <summary>
        /// カーブタイプを更新する
        /// </summary>
        public void UpdateCurveType(int p_sectionNumber)
        {
            // Reads the curve chosen in Phases row p_sectionNumber-1 and passes it as ushort; for
            // section 3 that is Phases[2] and graph section 2.
            SelectedGraphViewModel.UpdateCurveType(p_sectionNumber - 1, (ushort)Phases[p_sectionNumber - 1].CurveTypePattern);
            UpdateSettableAdjustCount();
            UpdateAllCurveTypeForegroundColor();
        }

        /// <summary>
        /// No.(セクション番号)で指定した変位を設定する
        /// </summary>
        /// <param name="p_sectionNumber">セクション番号(1 to 20)</param>
        public void UpdateDisplacement(int p_sectionNumber)
        {
            // Passes the displacement as text via ToString. Unlike UpdateStartPhase, Phases are
            // not rebuilt here.
            SelectedGraphViewModel.UpdateDisplacement(p_sectionNumber - 1, Phases[p_sectionNumber - 1].Displacement.ToString());
            UpdateSettableAdjustCount();
            UpdateAllCurveTypeForegroundColor();
        }

        #region カムナンバー関連

        /// <summary>
        /// 新規でカムナンバーを追加
        /// </summary>
        public void AddNewCam(int p_camNumber)
        {
            // Any failure, including a null CamPatternVM, goes to CommonFunc.ProcException, and
            // steps that already ran stay in place.
            try
            {
                // 新規カムパターンを作成
                CamPatternViewModel camPatternTab = new CamPatternViewModel(
                    this.Resolution,
                    VisibleAdjust,
                    VisibleVelocity,
                    VisibleAccel,
                    VisibleLively)
                {
                    CamNumber = p_camNumber
                };
                // The new tab is appended, the list is sorted by number and the tab located. Cam
                // numbers 1, 3, 5 plus 4 sort to 1, 3, 4, 5 and give index 2. If the number
                // already exists, FindIndex returns the first tab with it.
                m_camPatternList.Add(camPatternTab);
                // カムナンバー順にソートする
                m_camPatternList.Sort((a, b) => { return a.CamNumber - b.CamNumber; });
                // 挿入場所を検索する
                int index = m_camPatternList.FindIndex(p => p.CamNumber == p_camNumber);
                // カムタブを追加する
                CamPatternVM.InsertTabCommand.Execute(new Tuple<CamPatternViewModel, int>(camPatternTab, index), null);
                // Previous and current index both point at the new tab. The SelectedIndex
                // notification is raised only if the index differs from before.
                SelectedPrevIndex = index;
                SelectedIndex = index;

                // カムパターングラフの背景を非表示にする
                m_camPatternChartGraphBackVM.VisibleGrid = Visibility.Hidden;
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
        }

        /// <summary>
        /// カムパターンを削除
        /// </summary>
        public void DeleteCam()
        {
            try
            {
                // カムパターンタブが存在しない場合何もしない
                if (CamPatternList.Count() <= 0)
                {
                    return;
                }

                // 選択インデックスを保存
                int oldIndex = m_selectedIndex;
                // リストから削除
                m_camPatternList.RemoveAt(SelectedIndex);
                // カムパターンタブViewModelから、カムパターンタブを削除
                CamPatternVM.DeleteTabCommand.Execute(SelectedIndex, null);
                
                // Removal from the list and from the tab view model both use SelectedIndex, which
                // is unchanged between the two calls. Reselection keeps the same index if a tab
                // still occupies it, else picks the new last tab, else sets -1 with the
                // magnification back to 100%. With three tabs, deleting index 2 selects 1, and
                // deleting index 0 keeps 0.
                if (oldIndex < CamPatternList.Count())
                {
                    SelectedPrevIndex = oldIndex;
                    SelectedIndex = oldIndex;
                }
                else if (0 < CamPatternList.Count())
                {
                    int newIndex = CamPatternList.Count() - 1;
                    SelectedPrevIndex = newIndex;
                    SelectedIndex = newIndex;
                }
                else
                {
                    SelectedPrevIndex = -1;
                    SelectedIndex = -1;
                    MagnificationID = 0;

                    // With no tabs left the background grid is shown again, the reverse of
                    // AddNewCam and AddNewCams hiding it.
                    m_camPatternChartGraphBackVM.VisibleGrid = Visibility.Visible;
                }
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
        }

        /// <summary>
        /// 選択しているカムをコピーする
        /// </summary>
        public void CopyCam(int p_srcCamNumber, int p_destCamNumber)
        {
            // The new tab wraps the currently selected cam through CamPatternViewModel's
            // cam-taking constructor and gets p_destCamNumber. Sorting, locating and inserting
            // then follow AddNewCam.
            try
            {
                // カムパターンタブの情報をコピーして新規カムパターンタブを作成
                CamPatternViewModel camPatternTab = new CamPatternViewModel(SelectedCam,
                    VisibleAdjust,
                    VisibleVelocity,
                    VisibleAccel,
                    VisibleLively)
                {
                    CamNumber = p_destCamNumber
                };
                m_camPatternList.Add(camPatternTab);
                // カムナンバー順のソートする
                m_camPatternList.Sort((a, b) => { return a.CamNumber - b.CamNumber; });
                // 挿入場所を検索する
                int index = m_camPatternList.FindIndex(p => p.CamNumber == p_destCamNumber);
                // カムタブを追加する
                CamPatternVM.InsertTabCommand.Execute(new Tuple<CamPatternViewModel, int>(camPatternTab, index), null);
                SelectedPrevIndex = index;
                SelectedIndex = index;
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
        }

        /// <summary>
        /// カムナンバーを変更する
        /// </summary>
        public void ChangeCamNumber(int p_changeCamNumber)
        {
            // Renumbers the selected tab in place, re-sorts, and tells the tab view model to move
            // it from the old index to the new one. Numbers 2, 4, 6 with index 0 changed to 5 sort
            // to 4, 5, 6 and give newIndex 1.
            try
            {
                // 変更中のカムを保存
                CamPatternViewModel camPatternTab = CamPatternList[m_selectedIndex];
                // カムナンバーを変更
                camPatternTab.CamNumber = p_changeCamNumber;
                // カムナンバー順のソートする
                m_camPatternList.Sort((a, b) => { return a.CamNumber - b.CamNumber; });
                // 変更後の場所を検索する
                int newIndex = m_camPatternList.FindIndex(p => p.CamNumber == p_changeCamNumber);
                // カムタブを変更する
                CamPatternVM.ChangeTabCommand.Execute(new Tuple<int, CamPatternViewModel, int>(m_selectedIndex, camPatternTab, newIndex), null);
                // The selection is moved only after the command, so ChangeTabCommand receives the
                // old m_selectedIndex.
                SelectedPrevIndex = newIndex;
                SelectedIndex = newIndex;
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
        }

        #endregion

        /// <summary>
        /// Copies the selected cam's remaining adjust count into AdjustSettableCount and returns
        /// true. A negative count returns false and leaves the old value. With no cam selected it
        /// resets to 1000 and returns true.
        /// </summary>
        public bool UpdateSettableAdjustCount()
        {
            if (this.SelectedCam != null)
            {
                int adjustCount = this.SelectedCam.GetAdjusttSettableCount();
                if (adjustCount >= 0)
                {
                    this.AdjustSettableCount = adjustCount;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                this.AdjustSettableCount = 1000;
                return true;
            }
        }

        /// <summary>
        /// 位相設定のカーブタイプの更新をおこなう
        /// </summary>
        /// <param name="p_sectionNumber">位相のNo(行数)</param>
        /// <param name="p_isEditStart">位相に従属する開始か終了かどちらから変更したか true:開始から変更した false:終了から変更した</param>
        public void UpdateCurveTypeForegroundColor(int p_sectionNumber, bool p_isEditStart)
        {
            // Searches a copy of the current phases by No. p_sectionNumber must match a row's No,
            // because the result of Find is used directly.
            List<PhasesBind> list = new List<PhasesBind>(this.m_phases);
            PhasesBind phase = list.Find(p => p.No == p_sectionNumber);

            //開始位相を編集した場合、カーブタイプの文字色を黒で出力
            if (p_isEditStart)
            {
                phase.ForeColor = "Black";
                return;
            }

            //終了下限閾値が下限閾値と同位相に設定されているか判別し設定されていれば文字色を赤色、それ以外を黒色にする
            if (this.SelectedCam.IsDiffPositionDoubleForSection(p_sectionNumber - 1))
            {
                // The cam is queried with the zero-based section, p_sectionNumber - 1.
                phase.ForeColor = "Red";
            }

            else
            {
                phase.ForeColor = "Black";
            }
        }

        /// <summary>
        /// 位相設定の全カーブタイプの更新をおこなう
        /// </summary>
        public void UpdateAllCurveTypeForegroundColor()
        {
            // Runs sections 1 through Count with p_isEditStart false, so every row goes through
            // the cam check. This relies on GetPhases numbering rows 1 to Count.
            for (int index = 1; index <= this.Phases.Count(); index++)
            {
                this.UpdateCurveTypeForegroundColor(index, false);
            }
        }

        /// <summary>
        /// カムパターンタブを一括作成する。
        /// </summary>
        public void AddNewCams(List<int> p_camNumbers)
        {
            // Returns without changes for a null or empty list or any number below 1. Otherwise
            // the existing tabs are discarded and replaced.
            if (p_camNumbers == null || p_camNumbers.Count() == 0 ||
                p_camNumbers.Exists(p => p < 1))
            {
                return;
            }

            m_camPatternList.Clear();

            foreach (int currentCamNumber in p_camNumbers)
            {
                CamPatternViewModel camPatternTab = new CamPatternViewModel(
                    this.Resolution,
                    VisibleAdjust,
                    VisibleVelocity,
                    VisibleAccel,
                    VisibleLively)
                {
                    CamNumber = currentCamNumber
                };
                m_camPatternList.Add(camPatternTab);
            }
            // カムナンバー順にソートする
            m_camPatternList.Sort((a, b) => { return a.CamNumber - b.CamNumber; });

            // The whole sorted list goes to the main frame at once instead of through
            // InsertTabCommand, and the selection is not changed here. Input 5, 2, 9 yields tabs
            // 2, 5, 9.
            App.Doc.MainFrame.AddCamPatternTabs(m_camPatternList);

            // カムパターングラフの背景を非表示にする
            m_camPatternChartGraphBackVM.VisibleGrid = Visibility.Hidden;
        }

        /// <summary>
        /// カムの初期化
        /// </summary>
        /// <param name="p_targetCamIndexes">初期化対象のカムインデックス</param>
        public void InitializeCam(List<int> p_targetCamIndexes)
        {
            // 選択中のインデックスを保存
            int tmpSelectedIndex = SelectedIndex;
            // カムを初期化
            foreach (int camIndex in p_targetCamIndexes)
            {
                // Indexes at or beyond the count are skipped. Each valid one is replaced, in the
                // same list that CamPatternList returns, by a fresh cam at the current resolution
                // and visibilities that keeps its cam number, so the order by number is unchanged.
                if (CamPatternList.Count() > camIndex)
                {
                    int camNumber = CamPatternList[camIndex].CamNumber;
                    //カムナンバー  一旦保持しておく

                    // カムパターンタブから削除
                    m_camPatternList.RemoveAt(camIndex);
                    // カムパターンタブViewModelから、カムパターンタブを削除
                    CamPatternVM.DeleteTabCommand.Execute(camIndex, null);

                    // 新規カムパターン
                    CamPatternViewModel camPatternTab = new CamPatternViewModel(
                        this.Resolution,
                        VisibleAdjust,
                        VisibleVelocity,
                        VisibleAccel,
                        VisibleLively)
                    {
                        CamNumber = camNumber
                    };

                    // カムパターンタブに挿入
                    CamPatternList.Insert(camIndex, camPatternTab);
                }
            }

            // After replacing, all tabs are handed to the main frame again, and the saved
            // selection index is restored with SelectedPrevIndex set to the same value.
            App.Doc.MainFrame.AddCamPatternTabs(m_camPatternList);

            // カムパターングラフの背景を非表示にする
            m_camPatternChartGraphBackVM.VisibleGrid = Visibility.Hidden;

            // 選択中のインデックスを復元
            SelectedPrevIndex = tmpSelectedIndex;
            SelectedIndex = tmpSelectedIndex;
        }
    }
}

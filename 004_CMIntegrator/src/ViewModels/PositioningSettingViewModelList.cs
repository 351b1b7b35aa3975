/*
 * Drives the positioning settings grid for one axis at a time, switching the shown axis through a
 * row of tabs. Assigning PositioningSettingView triggers Initialize, which orders the document's
 * axes into AxisList, and the AxisList setter mirrors them into AxisHeaderList for the tabs. Each
 * tab switch goes through UpdateDataGrid, which binds the selected axis to the one shared
 * PositioningSettingViewModel and rewrites the grid's numeric limits, input masks and combo box
 * sources to match that axis's unit setting. Property change handlers keep the header selection
 * flags and the status bar unit in step with the axes. The view must be assigned before
 * SelectedTableNo or UpdateDataGrid is used, since both reach into it.
 */
namespace CMIntegrator.ViewModels
{
    #region Using ディレクティブ
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using CMIntegrator.Common;
    using CMIntegrator.Models;
    using CMIntegrator.ViewModels;
    using CMIntegrator.Views;
    using Infragistics.Windows.DataPresenter;
    using Livet.EventListeners;
    using System.ComponentModel;
    #endregion

    public class PositioningSettingViewModelList : AxisViewModelBase
    {
        #region コンスタント宣言

        /// <summary>
        /// 動作パターンの行番号
        /// </summary>
        private const int OPERATION_PATTERN_INDEX = 1;

        /// <summary>
        /// 補間動作の行番号
        /// </summary>
        private const int SUPPLEMENT_ACTION_INDEX = 2;

        /// <summary>
        /// 第1目的地の行番号
        /// </summary>
        private const int MOVE_DISTANCE1_INDEX = 4;

        /// <summary>
        /// 第４目的地の行番号
        /// </summary>
        private const int AUXILIARY_POINT4_INDEX = 11;

        /// <summary>
        /// 目標速度の行番号
        /// </summary>
        private const int TARGET_SPEED_INDEX = 15;

        #endregion

        #region メンバ変数
        /// <summary>
        /// One view model serves every axis; only its Axis is swapped on a tab switch, so the
        /// grid's DataContext stays the same once the view is attached.
        /// </summary>
        private PositioningSettingViewModel m_viewmodel = new PositioningSettingViewModel();
        private PositioningSettingView m_viewpositioning;

        private int m_numSelectedAxisNo;
        private int m_numSelectedTableNo;
        private AxisList m_axisList = new AxisList();
        private List<AxisHeader> m_axisHeaderList = new List<AxisHeader>();
        /// <summary>
        /// -1 means no tab is selected. UpdateDataGrid does nothing while the index is negative,
        /// and axis_PropertyChanged can set it back to -1 when no axis stays selected.
        /// </summary>
        private int m_numSelectedIndex = -1;

        private List<PropertyChangedEventListener> m_listnerList = new List<PropertyChangedEventListener>();
        #endregion

        #region プロパティ
        public PositioningSettingViewModelList()
        {
        }

        public AxisList AxisList
        {
            get
            {
                return m_axisList;
            }
            set
            {
                // 再設定なし
                if (m_axisList == value)
                {
                    // 再設定なし
                    return;
                }

                // Assigned before the loop so the headers are built from the new list. Headers are
                // rebuilt in full, one per axis in the same order, so header index i always
                // matches AxisList[i]; SelectedIndex indexes both lists.
                m_axisList = value;
                List<AxisHeader> headerList = new List<AxisHeader>();
                foreach (Axis axis in this.m_axisList)
                {
                    AxisHeader header = new AxisHeader();
                    header.Name = axis.SupplementGroupName;
                    header.No = axis.No;
                    header.IsSelected = axis.IsSelected;
                    header.IsSupplementSubAxis = axis.Positioning.IsSupplementSubAxis;
                    header.IsEncorderAxis = axis.IsEncorderAxis;
                    header.ShowUpdatedMark();
                    headerList.Add(header);
                }

                this.AxisHeaderList = headerList;
            }
        }

        public List<AxisHeader> AxisHeaderList
        {
            get
            {
                return m_axisHeaderList;
            }

            set
            {
                // 再設定なし
                if (m_axisHeaderList == value)
                {
                    // 再設定なし
                    return;
                }

                m_axisHeaderList = value;
                this.RaisePropertyChanged("AxisHeaderList");
            }
        }

        public PositioningSettingView PositioningSettingView
        {
            get
            {
                return m_viewpositioning;
            }

            set
            {
                this.m_viewpositioning = value;
                // NaN width and height are WPF's Auto, so the view sizes itself to its container.
                this.m_viewpositioning.Width = double.NaN;
                this.m_viewpositioning.Height = double.NaN;

                // Without a document the view is only stored; nothing is registered or loaded and
                // its DataContext stays unset.
                if (App.Doc != null)
                {
                    App.Doc.PositioningSettingView = this;

                    // Initialize must fill AxisList before the first axis is bound. The index is
                    // then set straight to 0, bypassing the SelectedIndex setter and its
                    // notification, before the grid is refreshed for that axis.
                    this.Initialize();

                    this.m_viewmodel.Axis = this.AxisList[0];
                    this.m_viewpositioning.DataContext = this.m_viewmodel;
                    this.m_numSelectedIndex = 0;
                    this.tabControl_SelectionChangedAction();
                    // Marks the first tab here as well, because UpdateDataGrid returns early when
                    // the grid has no records and would then leave the flag unset.
                    this.m_axisHeaderList[this.m_numSelectedIndex].IsSelectedTab = true;
                }
            }
        }

        public PositioningSettingViewModel PositioningSettingViewModel
        {
            get { return this.m_viewmodel; }
        }

        public int SelectedIndex
        {
            get
            {
                return m_numSelectedIndex;
            }

            set
            {
                // 再設定なし
                if (m_numSelectedIndex == value)
                {
                    // 再設定なし
                    return;
                }

                m_numSelectedIndex = value;
                this.RaisePropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// Index of the tab that was marked before the current switch. It starts at 0, so on the
        /// first UpdateDataGrid both indexes are 0: header 0 is cleared and then set again.
        /// </summary>
        public int SelectedPrevIndex
        {
            set;
            get;
        }

        public int SelectedAxisNo
        {
            get { return m_numSelectedAxisNo; }

            set
            {
                m_numSelectedAxisNo = value;

                RaisePropertyChanged("SelectedAxisNo");
                // Maps an axis number to its position in AxisList, for example numbers [5, 2, 7]
                // with SelectedAxisNo = 7 give index 2. FirstOrDefault yields 0 when no axis has
                // that number, so an unknown number selects the first tab. SelectedAxisNo notifies
                // on every assignment, even an unchanged one.
                this.SelectedIndex = AxisList.Select((x, i) => i).FirstOrDefault(x => AxisList[x].No == m_numSelectedAxisNo);
            }
        }

        public int SelectedTableNo
        {
            get { return m_numSelectedTableNo; }

            set
            {
                // The change notification fires only on a real change, but the view scrolls on
                // every assignment, so setting the same table number again still brings it into
                // view.
                bool isChanged = this.m_numSelectedTableNo != value;

                m_numSelectedTableNo = value;
                if (isChanged)
                {
                    RaisePropertyChanged("SelectedTableNo");
                }
                this.m_viewpositioning.ScrollToTableNo(m_numSelectedTableNo);
            }
        }

        #endregion

        #region メソッド
        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize()
        {
            // Axes in a supplement group come first, ordered by group number and then axis number,
            // followed by the ungrouped axes ordered by axis number. For example A (no 3, group
            // 1), B (no 1, group 2) and C (no 2, no group) give A, B, C. The casts assume every
            // entry is an Axis.
            List<AxisBase> supplementList = App.Doc.AxisList.Where(x => (x as Axis).SupplementGroup != null)
                .OrderBy(x => (x as Axis).SupplementGroup.No)
                .ThenBy(x => x.No).ToList();
            List<AxisBase> allAxisList = App.Doc.AxisList.Where(x => (x as Axis).SupplementGroup == null)
                .OrderBy(x => x.No).ToList();

            supplementList.AddRange(allAxisList);
            this.AxisList = new AxisList(supplementList);

            // Runs after AxisList has been replaced, so the handlers attach to the rebuilt list
            // rather than to one from an earlier Initialize.
            RemoveListerHandler();
            AddListerHandler(m_axisList);
        }

        public void tabControl_SelectionChangedAction()
        {
            this.UpdateDataGrid(true);
        }

        /// <summary>
        /// タブの切り替え
        /// </summary>
        public void UpdateDataGrid(bool isInitializeActiveCell)
        {
            // A negative index means there is no tab to show. An empty grid is left alone because
            // UpdateInputRange and UpdateComboBoxItems both read Records[0].
            if (this.SelectedIndex >= 0)
            {
                if (this.m_viewpositioning.xamDataGrid.Records.Count == 0)
                {
                    return;
                }
                MainFrame document = App.Doc.MainFrame;

                // The active pane is captured before the grid refresh so it can be restored
                // afterwards.
                string activePaneName = string.Empty;
                if (document != null)
                {
                    activePaneName = document.GetActivePaneName();
                }

                Axis axis = this.AxisList[this.SelectedIndex] as Axis;
                this.m_viewmodel.Axis = axis;

                // The axis unit setting drives the cell ranges and masks, and the same value is
                // shown in the status bar.
                this.UpdateInputRange(axis.Parameter.UnitSetting);
                this.UpdateComboBoxItems();
                App.Doc.StatusBarInfo.UnitSetting = axis.Parameter.UnitSetting;

                // The previous tab is cleared before the current one is set, so when both indexes
                // are equal the current tab still ends up marked.
                this.AxisHeaderList[this.SelectedPrevIndex].IsSelectedTab = false;
                this.AxisHeaderList[this.SelectedIndex].IsSelectedTab = true;

                this.SelectedPrevIndex = this.SelectedIndex;
                this.m_viewpositioning.xamDataGrid.SettingDisplay();


                // Re-activates the pane that was active before the refresh. It skips the
                // positioning pane itself and the case where no pane name was read.
                if (document != null && activePaneName != "contentpanePositioning" && activePaneName != string.Empty)
                {
                    document.ActivatePane(activePaneName);
                }
            }
        }

        /// <summary>
        /// 入力桁数、数値範囲を切り替える
        /// </summary>
        public void UpdateInputRange(Models.AxisParameter.AxisUnitSetting p_unitSetting)
        {
            // 絶対位置指令
            DataRecord dataRecord1 = this.m_viewpositioning.xamDataGrid.Records[0] as DataRecord;
            // Every branch below, default included, overwrites these starting values.
            double maxValue = double.MinValue;
            double minValue = double.MaxValue;
            double maxValue2 = double.MinValue;
            double minValue2 = double.MaxValue;
            string mask = string.Empty;

            // One range and one mask apply to all eight destination cells. For Inch the limits are
            // -21474.83648 to 21474.83647, with mask "-nnnnn.nnnnn" for five integer and five
            // decimal digits.
            switch (p_unitSetting)
            {
                case Models.AxisParameter.AxisUnitSetting.Um:
                case Models.AxisParameter.AxisUnitSetting.Degree:
                    maxValue = 214748364.7;
                    minValue = -214748364.8;
                    maxValue2 = 214748364.7;
                    minValue2 = -214748364.8;
                    mask = "-nnnnnnnnn.n";
                    break;
                case Models.AxisParameter.AxisUnitSetting.Pulse:
                case Models.AxisParameter.AxisUnitSetting.Um2:
                case Models.AxisParameter.AxisUnitSetting.Degree2:
                    maxValue = 2147483647;
                    minValue = -2147483648;
                    maxValue2 = 2147483647;
                    minValue2 = -2147483648;
                    mask = "-nnnnnnnnnn";
                    break;
                case Models.AxisParameter.AxisUnitSetting.Inch:
                    maxValue = 21474.83647;
                    minValue = -21474.83648;
                    maxValue2 = 21474.83647;
                    minValue2 = -21474.83648;
                    mask = "-nnnnn.nnnnn";
                    break;
                case Models.AxisParameter.AxisUnitSetting.Inch2:
                    maxValue = 214748.3647;
                    minValue = -214748.3648;
                    maxValue2 = 214748.3647;
                    minValue2 = -214748.3648;
                    mask = "-nnnnnn.nnnn";
                    break;
                default:
                    maxValue = 2147483647;
                    minValue = -2147483648;
                    maxValue2 = 2147483647;
                    minValue2 = -2147483648;
                    mask = "-nnnnnnnnnn";
                    break;
            }

            // Walks the cells in pairs, 4, 6, 8 and 10 each with the cell after it, so cells 4 to
            // 11 inclusive all get the same limits and mask.
            for (int index = MOVE_DISTANCE1_INDEX; index <= AUXILIARY_POINT4_INDEX; index += 2)
            {
                dataRecord1.Cells[index].Field.ValueConstraint.MaxInclusive = maxValue;
                dataRecord1.Cells[index].Field.ValueConstraint.MinInclusive = minValue;
                ((MaskedTextField)(dataRecord1.Cells[index].Field as NumericField)).Mask = mask;

                dataRecord1.Cells[index + 1].Field.ValueConstraint.MaxInclusive = maxValue2;
                dataRecord1.Cells[index + 1].Field.ValueConstraint.MinInclusive = minValue2;
                ((MaskedTextField)(dataRecord1.Cells[index + 1].Field as NumericField)).Mask = mask;
            }

            double maxValue3 = double.MinValue;
            double minValue3 = double.MaxValue;
            string mask2 = string.Empty;

            // Target speed allows only positive values. Pulse, Um and Um2 take whole numbers from
            // 1, while Inch, Inch2, Degree and Degree2 take three decimal places from 0.001.
            switch (p_unitSetting)
            {
                case Models.AxisParameter.AxisUnitSetting.Pulse:
                case Models.AxisParameter.AxisUnitSetting.Um:
                case Models.AxisParameter.AxisUnitSetting.Um2:
                    maxValue3 = 2147483647;
                    minValue3 = 1;
                    mask2 = "nnnnnnnnnn";
                    break;
                case Models.AxisParameter.AxisUnitSetting.Inch:
                case Models.AxisParameter.AxisUnitSetting.Inch2:
                case Models.AxisParameter.AxisUnitSetting.Degree:
                case Models.AxisParameter.AxisUnitSetting.Degree2:
                    maxValue3 = 2147483.647;
                    minValue3 = 0.001;
                    mask2 = "nnnnnnn.nnn";
                    break;
                default:
                    maxValue3 = 2147483647;
                    minValue3 = 1;
                    mask2 = "nnnnnnnnnn";
                    break;
            }

            dataRecord1.Cells[TARGET_SPEED_INDEX].Field.ValueConstraint.MaxInclusive = maxValue3;
            dataRecord1.Cells[TARGET_SPEED_INDEX].Field.ValueConstraint.MinInclusive = minValue3;
            ((MaskedTextField)(dataRecord1.Cells[TARGET_SPEED_INDEX].Field as NumericField)).Mask = mask2;
        }

        /// <summary>
        /// オブジェクトを破棄します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Runs after base disposal and detaches the listeners registered through
            // AddListerHandler.
            this.RemoveListerHandler();
        }

        protected override void AddListerHandler(AxisBaseList list)
        {
            base.AddListerHandler(list);

            // Besides the base handlers, each axis's Parameter gets a listener, so unit setting
            // changes reach AxisParameter_PropertyChanged.
            foreach (var axis in list)
            {
                var listener = new PropertyChangedEventListener(((Axis)axis).Parameter);
                listener.RegisterHandler(this.AxisParameter_PropertyChanged);
            }
        }

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">発生した変更通知</param>
        protected override void axis_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only selection changes are handled here. The header for the changed axis is found by
            // axis number.
            if (e.PropertyName != "IsSelected")
            {
                return;
            }

            bool[] selectedList = new bool[this.m_axisList.Count];
            int nextIndex = -1;

            Axis axis = (Axis)sender;

            foreach (var header in this.m_axisHeaderList)
            {
                // 選択を解除
                if (header.No == axis.No)
                {
                    header.IsSelected = axis.IsSelected;
                    // Stops if this axis is not the visible tab or if it was selected rather than
                    // cleared. Only clearing the visible tab moves the selection elsewhere.
                    if (!header.IsSelectedTab || header.IsSelected)
                    {
                        break;
                    }

                    for(int index = 0; index < this.m_axisList.Count; ++index)
                    {
                        selectedList[index] = this.m_axisHeaderList[index].IsSelected;
                    }

                    // 次の選択軸を検索
                    nextIndex = Array.IndexOf(selectedList, true, this.SelectedIndex);

                    // 後方に軸が無い場合は前方を検索
                    if (nextIndex < 0 && Array.LastIndexOf(selectedList, true) >= 0)
                    {
                        nextIndex = Array.LastIndexOf(selectedList, true);
                    }

                    // Stays -1 when no axis is selected at all, which leaves UpdateDataGrid with
                    // nothing to show.
                    this.SelectedIndex = nextIndex;

                    break;
                }
            }
        }


        private void AxisParameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "UnitSetting")
            {
                return;
            }

            var param = (AxisParameter)sender;
            // The status bar follows only the axis on screen, matched by axis number. Changes to
            // other axes, and changes made while no tab is selected, are ignored.
            if (this.SelectedIndex < 0)
            {
                return;
            }
            var axis = this.AxisList[this.SelectedIndex];
            if (axis.No == param.No)
            {
                App.Doc.StatusBarInfo.UnitSetting = axis.Parameter.UnitSetting;
            }
        }

        /// <summary>
        /// 軸種別形態に応じてコンボボックスのアイテム配置を切り替える
        /// </summary>
        private void UpdateComboBoxItems()
        {
            DataRecord dataRecord1 = this.m_viewpositioning.xamDataGrid.Records[0] as DataRecord;
            (dataRecord1.Cells[OPERATION_PATTERN_INDEX].Field as ComboBoxField).ItemsSource = this.m_viewmodel.OperationItems;
            // Supplement action items are assigned only in supplement mode; otherwise the field
            // keeps whatever source it had before.
            if (this.m_viewmodel.IsSupplementMode)
            {
                (dataRecord1.Cells[SUPPLEMENT_ACTION_INDEX].Field as ComboBoxField).ItemsSource = this.m_viewmodel.SupplementModeItems;
            }
        }
        #endregion
    }
}

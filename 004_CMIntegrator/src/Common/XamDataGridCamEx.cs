/*
 * Extends the data grid so that cam start-phase edits are checked and stored, and curve-type cells
 * are recoloured while they are edited. When a start-phase edit ends, OnEditModeEnding passes the
 * typed text to the Cam of the graph view model. A negative result shows a message and cancels the
 * edit; otherwise the cell shows the phase percent that the Cam reports. OnEditModeStarting finds
 * the setting view model through the parent Grid and highlights the edited row's curve type, and
 * OnEditModeEnded flags the document as edited and recolours every row. GraphViewModel must be set
 * before an edit ends, because its Cam is read without a null check.
 */
using System;
using System.Windows;

using CMIntegrator.ViewModels;

using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using System.Windows.Controls;

namespace CMIntegrator.Common
{
    public class XamDataGridCamEx : XamDataGridCamExBase
    {
        static XamDataGridCamEx()
        {
            // Points the default style key at XamDataGrid so that this subclass uses the standard
            // grid template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XamDataGridCamEx),
            new FrameworkPropertyMetadata(typeof(XamDataGrid)));
        }

        #region フィールド

        private const string START_PHASE = "StartPhase";        
        private const string CURVE_TYPE_PATTERN = "CurveTypePattern";

        CamPatternChartGraphViewModel m_graphViewModel;
        /// <summary>
        /// Filled on the first curve-type edit whose parent Grid carries a
        /// CamPatternSettingViewModel, and kept for the grid's lifetime.
        /// </summary>
        CamPatternSettingViewModel m_settingViewModel;
        #endregion

        #region プロパティ

        /// <summary>
        /// CAMパターングラフビューモデル取得、設定
        /// </summary>
        public CamPatternChartGraphViewModel GraphViewModel
        {
            get { return this.m_graphViewModel; }
            set { this.m_graphViewModel = value; }
        }

        #endregion

        /// <summary>
        /// 編集終了時に呼び出されるメソッド。
        /// </summary>
        protected override void OnEditModeEnding(EditModeEndingEventArgs args)
        {
            if (this.m_graphViewModel.Cam != null)
            {
                // Skips endings that a property change raises, so the text is checked only when
                // the edit really finishes.
                if (args.Reason != EditModeEndingReason.PropertyChanged)
                {
                    if (args.Cell.Field.Name == START_PHASE)
                    {
                        // A row whose first cell reads "1" is stored as section 0 through the
                        // first-section method; any other row uses its data item index.
                        if (args.Cell.Record.Cells[0].Value.ToString() == "1")
                        {
                            // A negative return value means the Cam rejected the text.
                            if (this.m_graphViewModel.Cam.RegistStartPhaseOfFirstSectionFromString(0, args.Editor.Text) < 0)
                            {
                                MessageBox.Show(Properties.Resources.DM5001_03_00010,
                                                "Control Motion Integrator",
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Exclamation);
                                // Cancelling stops the edit from ending with the rejected text.
                                args.Cancel = true;
                            }
                            else
                            {
                                // Replaces the typed text with the percent the Cam now holds, so
                                // the cell shows the stored value.
                                args.Editor.Value = this.m_graphViewModel.Cam.GetSectionStartPhaseParcent(0);
                            }
                        }
                        else
                        {
                            if (this.m_graphViewModel.Cam.RegistStartPhaseFromString(args.Cell.Record.DataItemIndex, args.Editor.Text) < 0)
                            {
                                MessageBox.Show(Properties.Resources.DM5001_03_00010,
                                                "Control Motion Integrator",
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Exclamation);
                                args.Cancel = true;
                            }
                            else
                            {
                                args.Editor.Value = this.m_graphViewModel.Cam.GetSectionStartPhaseParcent(args.Cell.Record.DataItemIndex);
                            }
                        }
                    }
                }
            }

            // Runs after the checks so the base sees the replaced value or the cancel flag.
            base.OnEditModeEnding(args);
        }
       

        protected override void OnEditModeStarting(EditModeStartingEventArgs args)
        {
            base.OnEditModeStarting(args);

            if (this.m_settingViewModel == null && args.Cell.Field.Name == CURVE_TYPE_PATTERN)
            {
                var parentGrid = this.Parent as Grid;
                if (parentGrid == null || parentGrid.DataContext == null)
                {
                    return;
                }

                var vm = parentGrid.DataContext as CamPatternSettingViewModel;
                if (vm == null)
                {
                    return;
                }

                this.m_settingViewModel = vm;
            }

            // Once cached, the model is used for edits in every field, not only curve-type edits.
            if (this.m_settingViewModel != null)
            {
                // The first cell holds the row number, which is passed as the index to colour.
                var index = Convert.ToInt32(args.Cell.Record.Cells[0].Value);
                this.m_settingViewModel.CamPatternSettingVML.UpdateCurveTypeForegroundColor(index, true);                
            }
        }

        protected override void OnEditModeEnded(EditModeEndedEventArgs args)
        {
            base.OnEditModeEnded(args);

            // Only accepted changes mark the document as edited; cancelled edits leave the flag as
            // it was.
            if (args.ChangesAccepted)
            {
                App.Doc.IsEdit = true;
            }

            if (this.m_settingViewModel != null && args.Cell.Field.Name == CURVE_TYPE_PATTERN)
            {
                var index = Convert.ToInt32(args.Cell.Record.Cells[0].Value);

                // Resets the colour of every row, undoing the highlight set when the edit started.
                this.m_settingViewModel.CamPatternSettingVML.UpdateAllCurveTypeForegroundColor();
            }
        }
    }
}

/*
 * Specializes the cam grid for section adjustment by keeping a chart view model and a
 * section-adjust view model in step with the grid. Selection changes and committed edits send the
 * record's second cell value ("NO") to UpdateAdjustmentPoint on the chart. The start and end of
 * editing switch the row's foreground colour through the adjust view model, which is taken on the
 * first edit from the DataContext of the parent Grid. A paste suspends chart layout in
 * OnClipboardPasting and resumes it in OnPasteCommandEnd. The first InitializeRecord with no
 * active cell activates the first cell of the first record, once only.
 */
using CMIntegrator.ViewModels;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CMIntegrator.Common
{
    /// <summary>
    /// 区間調整 XamDataGrid拡張処理
    /// </summary>
    public class XamDataGridCamSectionAdjust : XamDataGridCamExBase
    {
        /// <summary>カムパターン変位データ グラフ用ビューモデル</summary>
        private CamPatternChartGraphViewModel m_graphViewModel;
        /// <summary>カムパターン区間調整 ビューモデル</summary>
        private CamPatternSectionAdjustViewModel m_adjustViewModel;

        private bool m_isFirstInitializeRecord = true;

        static XamDataGridCamSectionAdjust()
        {
            // Maps the default style key to XamDataGrid so this grid uses the base grid's theme
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XamDataGridCamSectionAdjust), new FrameworkPropertyMetadata(typeof(XamDataGrid)));
        }

        public XamDataGridCamSectionAdjust()
        {
        }

        /// <summary>
        /// Paste and edit-end paths use this without a null check, so it needs to be assigned
        /// before those run.
        /// </summary>
        public CamPatternChartGraphViewModel GraphViewModel
        {
            get { return m_graphViewModel; }
            set { m_graphViewModel = value; }
        }

        /// <summary>
        /// Errors from the conversion or the chart update are passed to CommonFunc.ProcException
        /// instead of escaping the selection event.
        /// </summary>
        protected override void OnSelectedItemsChanged(Infragistics.Windows.DataPresenter.Events.SelectedItemsChangedEventArgs args)
        {
            base.OnSelectedItemsChanged(args);

            try
            {
                if (this.ActiveCell != null)
                {
                    // Cells[1] holds the row's "NO" value, which must convert to an unsigned
                    // 16-bit number.
                    ushort selectedNo = Convert.ToUInt16(this.ActiveCell.Record.Cells[1].Value);   // NO
                    m_graphViewModel.UpdateAdjustmentPoint(selectedNo);  // グラフ更新
                }
            }
            catch (Exception excep)
            {
                CommonFunc.ProcException(excep, true);
            }
        }

        /// <summary>
        /// Sets the initial focus only once. The flag keeps later record initializations from
        /// moving the active cell back to the top.
        /// </summary>
        protected override void OnInitializeRecord(InitializeRecordEventArgs args)
        {
            base.OnInitializeRecord(args);

            if (this.ActiveCell == null && m_isFirstInitializeRecord)
            {
                this.SelectedItems.Cells.Clear();
                this.ActiveCell = (this.Records[0] as DataRecord).Cells[0];

                // フォーカス初期化済み
                m_isFirstInitializeRecord = false;
            }
        }

        /// <summary>
        /// The base call runs first, so the original value is captured before the row's colour
        /// changes. The adjust view model is looked up only when the parent is a Grid whose
        /// DataContext is a CamPatternSectionAdjustViewModel.
        /// </summary>
        protected override void OnEditModeStarting(EditModeStartingEventArgs args)
        {
            base.OnEditModeStarting(args);

            if (m_adjustViewModel == null)
            {
                Grid parent = Parent as Grid;
                if (parent == null || parent.DataContext == null) return;
                CamPatternSectionAdjustViewModel tmpViewModel = parent.DataContext as CamPatternSectionAdjustViewModel;
                if (tmpViewModel == null) return;
                m_adjustViewModel = tmpViewModel;
            }

            if (m_adjustViewModel != null)
            {
                int bakupSelectedIndex = Convert.ToInt32(args.Cell.Record.Cells[1].Value);   // NO
                m_adjustViewModel.UpdateForegroundColor(bakupSelectedIndex, true);
            }
        }

        /// <summary>
        /// Restores the row colour and redraws the chart's adjustment point. Nothing happens if no
        /// edit has yet found the adjust view model.
        /// </summary>
        protected override void OnEditModeEnded(EditModeEndedEventArgs args)
        {
            base.OnEditModeEnded(args);

            if (m_adjustViewModel != null)
            {
                int bakupSelectedIndex = Convert.ToInt32(args.Cell.Record.Cells[1].Value);   // NO
                m_adjustViewModel.UpdateForegroundColor(bakupSelectedIndex, false);
                m_graphViewModel.UpdateAdjustmentPoint(bakupSelectedIndex);  // グラフ更新
            }
        }

        /// <summary>
        /// When focus is about to move to a Button named "CancelButton", the adjust view model's
        /// ExitCommand is executed before focus leaves the grid.
        /// </summary>
        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs args)
        {
            if (m_adjustViewModel != null && args.NewFocus != null && args.NewFocus is Button && ((Button)args.NewFocus).Name == "CancelButton")
            {
                // キャンセルボタンが押された場合は終了する(遅延終了する)
                m_adjustViewModel.ExitCommand.Execute();
            }

            base.OnPreviewLostKeyboardFocus(args);
        }

        /// <summary>
        /// Chart layout is suspended before the base paste preparation and is resumed in
        /// OnPasteCommandEnd.
        /// </summary>
        protected override void OnClipboardPasting(ClipboardPastingEventArgs args)
        {
            // 再描画(再集計処理)を抑止する
            m_graphViewModel.SuspendLayout();
            base.OnClipboardPasting(args);
        }

        /// <summary>
        /// The base end-of-paste work runs first, then the chart resumes layout with true and
        /// redraws once for the whole paste.
        /// </summary>
        protected override void OnPasteCommandEnd()
        {
            base.OnPasteCommandEnd();
            
            //　再描画(再集計処理)を行います
            m_graphViewModel.ResumeLayout(true);
        }
    }
}

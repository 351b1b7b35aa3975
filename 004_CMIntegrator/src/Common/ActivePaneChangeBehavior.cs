/*
 * Keeps a docked settings pane in step with keyboard focus and visibility for the UserControl it
 * is attached to. On attach it subscribes to focus and visibility events. When the pane first
 * becomes visible, it hooks the parent ContentPane's Closed event so that closing the pane
 * detaches every handler. Gaining focus updates the status bar fields on App.Doc.StatusBarInfo,
 * and gaining or losing it makes the main frame view model re-evaluate select-all. Becoming
 * visible activates a starting cell in the grid of known view types when that grid has no active
 * cell yet.
 */
using CMIntegrator.ViewModels;
using CMIntegrator.Views;
using Infragistics.Windows.DataPresenter;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace CMIntegrator.Common
{
    /// <summary>
    /// パネルのフォーカスが移った場合、最初に編集可能なセルを修正可能状態にする。
    /// </summary>
    public class ActivePaneChangeBehavior : Behavior<UserControl>
    {
        #region Field
        /// <summary>  メインフレームViewModel</summary>
        private MainFrameViewModel m_mainFrameViewModel;

        /// <summary> フォーカス有状態</summary>
        private bool m_isFocused = false;
        #endregion

        #region Protected Overrides Method
        /// <summary>
        /// イベントハンドラの登録を行う
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // Two of these handlers stay until detach; IsVisibleChangedAtOnce removes itself after
            // the first change to visible.
            AssociatedObject.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(GotKeyboardFocus);
            AssociatedObject.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(LostKeyboardFocus);
            AssociatedObject.IsVisibleChanged += IsVisibleChanged;
            AssociatedObject.IsVisibleChanged += IsVisibleChangedAtOnce;
        }

        /// <summary>
        /// イベントハンドラの登録を削除
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Removing a handler that is not subscribed is a no-op, so reaching this through both
            // ContentPane_Closed and a normal detach is harmless.
            RemoveEventHandllers();
        }
        #endregion


        #region Private Method
        /// <summary>
        /// 初回表示時を1度見するイベントハンドラ
        /// </summary>
        private void IsVisibleChangedAtOnce(object sender, DependencyPropertyChangedEventArgs e)
        {
            // 非表示状態への変更ではイベントは処理不要
            if (!(bool)e.NewValue)
            {
                // Only a change to visible matters; the handler stays subscribed until the pane is
                // actually shown.
                return;
            }

            // 画面が閉じられたときにもイベントハンドラを外す
            if ((AssociatedObject.Parent as Infragistics.Windows.DockManager.ContentPane) is Infragistics.Windows.DockManager.ContentPane &&
                (AssociatedObject.Parent as Infragistics.Windows.DockManager.ContentPane).CloseAction == Infragistics.Windows.DockManager.PaneCloseAction.RemovePane)
            {
                (AssociatedObject.Parent as Infragistics.Windows.DockManager.ContentPane).Closed += ContentPane_Closed;
            }

            // 初回表示時を1度見するイベントハンドラを削除
            AssociatedObject.IsVisibleChanged -= IsVisibleChangedAtOnce;
        }

        /// <summary>
        /// 画面が閉じられたイベントハンドラ
        /// </summary>
        private void ContentPane_Closed(object sender, Infragistics.Windows.DockManager.Events.PaneClosedEventArgs e)
        {
            // イベントハンドラの削除を行うメソッド呼び出し
            OnDetaching();

            // イベントハンドラを外す
            (sender as Infragistics.Windows.DockManager.ContentPane).Closed -= ContentPane_Closed;
        }

        /// <summary>
        /// イベントハンドラの削除
        /// </summary>
        private void RemoveEventHandllers()
        {
            // A new delegate to the same target and method compares equal, so it removes the one
            // added in OnAttached.
            AssociatedObject.GotKeyboardFocus -= new KeyboardFocusChangedEventHandler(GotKeyboardFocus);
            AssociatedObject.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(LostKeyboardFocus);
            AssociatedObject.IsVisibleChanged -= IsVisibleChanged;
            AssociatedObject.IsVisibleChanged -= IsVisibleChangedAtOnce;
        }

        #region EventHandler

        /// <summary>
        /// フォーカス取得
        /// </summary>
        private void GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // フォーカスが設定済みの場合はイベント処理不要
            if (m_isFocused)
            {
                // Focus moving between child controls bubbles up here again, so the flag keeps
                // repeated got events from being handled twice.
                return;
            }

            // The view model is fetched lazily from the main frame's DataContext, because it may
            // not be set when the behavior attaches.
            if (m_mainFrameViewModel == null)
            {
                m_mainFrameViewModel = App.Doc.MainFrame.DataContext as MainFrameViewModel;
                if (m_mainFrameViewModel == null)
                {
                    // Returning before m_isFocused is set means the next focus event tries the
                    // lookup again.
                    return;
                }
            }
            // Status bar fields are set before the select-all refresh, for every view type.
            ChangeDisplayStatusBarContent(sender);

            // メインフレームViewModelへ処理を移譲する
            if (sender is PositioningSettingViewList)
            {
                // On focus gain only the positioning list asks for select-all to be re-evaluated,
                // but loss below always asks.
                m_mainFrameViewModel.RaiseCanExecuteSelectAll();
            }

            m_isFocused = true;
        }

       /// <summary>
        /// フォーカス喪失
        /// </summary>
        private void LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // フォーカス該当していない場合はイベント処理不要
            if (!m_isFocused)
            {
                // Ignores a lost event with no matching got event, for example one that came
                // before the view model was available.
                return;
            }

            if (m_mainFrameViewModel == null)
            {
                m_mainFrameViewModel = App.Doc.MainFrame.DataContext as MainFrameViewModel;
                if (m_mainFrameViewModel == null)
                {
                    return;
                }
            }

            // メインフレームViewModelへ処理を移譲する
            m_mainFrameViewModel.RaiseCanExecuteSelectAll();

            // Resetting the flag lets the next GotKeyboardFocus run its handling again.
            m_isFocused = false;
        }

        /// <summary>
        /// 表示/非表示変更
        /// </summary>
        private void IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The type check guards SetActiveCell; the block below casts NewValue directly.
            if (e.NewValue is bool && (bool)e.NewValue)
            {
                // Runs on every change to visible, but each branch only sets a cell when the grid
                // has no active cell, so a returning pane keeps its last position.
                SetActiveCell(sender);
            }

            // 画面が閉じられたときにもイベントハンドラを外す
            if((bool)e.NewValue && (AssociatedObject.Parent as Infragistics.Windows.DockManager.ContentPane) is Infragistics.Windows.DockManager.ContentPane &&
                (AssociatedObject.Parent as Infragistics.Windows.DockManager.ContentPane).CloseAction == Infragistics.Windows.DockManager.PaneCloseAction.RemovePane)
            {
                (AssociatedObject.Parent as Infragistics.Windows.DockManager.ContentPane).Closed -= ContentPane_Closed;
                (AssociatedObject.Parent as Infragistics.Windows.DockManager.ContentPane).Closed += ContentPane_Closed;
            }
        }

        #endregion

        /// <summary>
        /// 編集可能 - フォーカスを最初のAxisのセルに設定する
        /// </summary>
        private void SetActiveCell(object sender)
        {
            // The positioning list and the cam pattern view take no cell action; their branches
            // only stop them from reaching the later cases.
            if (sender is PositioningSettingViewList)
            {
            }
            else if (sender is AxisParameterSettingView)
            {
                // For the axis parameter grid the starting cell is the Comment column of the top
                // row.
                AxisParameterSettingView settingView = sender as AxisParameterSettingView;

                // 前回のアクティブセルがなければ最上行のComment/コメントセルを修正開始状態にする
                if (settingView.xamGrid.ActiveCell == null)
                {
                    // Records[0] may not be a DataRecord (for example a group row), in which case
                    // nothing is activated.
                    var record = settingView.xamGrid.Records[0] as DataRecord;
                    if (record != null)
                    {
                        settingView.xamGrid.ActiveCell = record.Cells["Comment"];
                    }
                }
            }
            else if (sender is SpeedControlView)
            {
                SpeedControlView settingView = sender as SpeedControlView;
                // Speed and torque grids check that at least one record exists before reading
                // Records[0].
                if (settingView.xamGrid.ActiveCell == null && 0 < settingView.xamGrid.Records.Count)
                {
                    var record = settingView.xamGrid.Records[0] as DataRecord;
                    if (record != null)
                    {
                        // Starting column for the speed grid.
                        settingView.xamGrid.ActiveCell = record.Cells["SpeedLimitFlag"];
                    }
                }
            }
            else if (sender is TorqueControlView)
            {
                TorqueControlView settingView = sender as TorqueControlView;
                if (settingView.xamGrid.ActiveCell == null && 0 < settingView.xamGrid.Records.Count)
                {
                    var record = settingView.xamGrid.Records[0] as DataRecord;
                    if (record != null)
                    {
                        // Starting column for the torque grid.
                        settingView.xamGrid.ActiveCell = record.Cells["TorqueLimitFlag"];
                    }
                }
            }
            else if (sender is McCommonSettingView)
            {
                McCommonSettingView settingView = sender as McCommonSettingView;
                if (settingView.xamGrid.ActiveCell == null)
                {
                    var record = settingView.xamGrid.Records[0] as DataRecord;
                    if (record != null)
                    {
                        // Starting column for the common settings grid.
                        settingView.xamGrid.ActiveCell = record.Cells["NodeAddressDiscrimination"];
                    }
                }

            }
            else if (sender is CamPatternSettingView)
            {
            }
            else if (sender is SynchronismParameterSettingView)
            {
                // This view exposes its grid as xamDataGrid rather than xamGrid.
                SynchronismParameterSettingView settingView = sender as SynchronismParameterSettingView;
                if (settingView.xamDataGrid.ActiveCell == null && settingView.xamDataGrid.Records.Count > 0)
                {
                    var record = settingView.xamDataGrid.Records[0] as DataRecord;
                    if (record != null)
                    {
                        // Starting column for the synchronism grid.
                        settingView.xamDataGrid.ActiveCell = record.Cells["MasterAxisNo"];
                    }
                }
                else if (settingView.xamDataGrid.ActiveCell == null && settingView.xamDataGrid.Records.Count == 0)
                {
                    // 同期制御の7車種にはRecordが0件で存在するので、Record登録完了のイベントが発行されてから初期化を行う。
                    settingView.xamDataGrid.InitializeRecord += XamDataGrid_InitializeRecord;
                }
            }
        }

        /// <summary>
        /// One-shot handler: when the first record is initialized it activates MasterAxisNo, then
        /// unsubscribes so later records leave the cell alone.
        /// </summary>
        private void XamDataGrid_InitializeRecord(object sender, EventArgs e)
        {
            XamDataGridEx xamDataGrid = sender as XamDataGridEx;
            var record = xamDataGrid.Records[0] as DataRecord;
            if (record != null)
            {
                xamDataGrid.ActiveCell = record.Cells["MasterAxisNo"];
            }
            // Unsubscribing here also stops a second visible change from stacking duplicate
            // activations.
            xamDataGrid.InitializeRecord -= XamDataGrid_InitializeRecord;
        }

      /// <summary>
        /// フォーカスを取得したパネルに応じたステータスバーの内容を表示する
        /// </summary>
        /// <param name="sender"></param>
        private void ChangeDisplayStatusBarContent(object sender)
        {
            // Positioning shows both status bar fields, speed control shows only speed, and every
            // other view collapses both.
            if (sender is PositioningSettingViewList)
            {
                App.Doc.StatusBarInfo.PositionUnitVisibility = Visibility.Visible;
                App.Doc.StatusBarInfo.PositionSpeedVisibility = Visibility.Visible;
            }
            else if (sender is SpeedControlView)
            {
                App.Doc.StatusBarInfo.PositionUnitVisibility = Visibility.Collapsed;
                App.Doc.StatusBarInfo.PositionSpeedVisibility = Visibility.Visible;
            }
            else
            {
                App.Doc.StatusBarInfo.PositionUnitVisibility = Visibility.Collapsed;
                App.Doc.StatusBarInfo.PositionSpeedVisibility = Visibility.Collapsed;
            }
        }
        #endregion
    }
}

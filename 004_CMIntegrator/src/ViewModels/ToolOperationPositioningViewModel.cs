/*
 * A view model for a tool-operation positioning screen: it exposes a shared list of axis monitors
 * and a selected axis, and sends clear, synchronization, start/stop and parameter-write requests
 * for that axis through MewtocolManager. Each command that talks to the device first stops the
 * parent window view model's background worker and pumps the message loop until the worker is
 * idle. It then runs its checks and request, and restarts the worker. The list, the selection, a
 * re-entrancy flag and the instance used for message boxes are static, so every instance shares
 * them. Initialize must run before any handler shows a warning. Value inputs go through modal
 * ToolOperationInputViewModel dialogs, and the closing handler refuses to close while any axis
 * reports busy.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Input;
using Livet.Commands;
using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Views;

namespace CMIntegrator.ViewModels
{
	public class ToolOperationPositioningViewModel : AxisViewModelBase
	{
		/// <summary>
		/// Assigned in Initialize; every handler shows its warnings through this instance, so the
		/// most recently initialized instance owns all message boxes, and it is null until
		/// Initialize runs.
		/// </summary>
		private static ToolOperationPositioningViewModel m_ViewModel;
		/// <summary>
		/// Static re-entrancy guard shared by ErrorClear, WarningClear, ChangeSynchronization and
		/// ExecuteOperation; Initialize resets it.
		/// </summary>
		private static bool m_IsProcessing = false;
        /// <summary>
        /// Static, so every instance sees the same list; the constructor also publishes it to
        /// App.Doc.
        /// </summary>
        private static AxisMonitorList m_axislist = new AxisMonitorList();	// 軸モニタリストクラス
		/// <summary>
		/// Static selection shared by all instances; while it is null, every command body skips its
		/// work.
		/// </summary>
		private static AxisMonitor activeItem;
		/// <summary>
		/// Holds the dialog view model only while its modal window is open, so CloseInputView can
		/// close it from outside; it is reset to null once ShowDialog returns.
		/// </summary>
		private ToolOperationInputViewModel m_InputVM;
        /// <summary>
        /// The handlers cast this to ToolOperationWindowViewModel, so it must be set to that type
        /// before any device command or the closing handler runs.
        /// </summary>
        private ViewModelBase relationViewModel;	// 保持するViewModel

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ToolOperationPositioningViewModel()
        {
            // The shared list is registered with the base class before it is published, so each
            // new instance repeats this registration on the same static list.
            AddListerHandler(m_axislist);
            // With no document, the view model still works, but the list and this instance are not
            // published to App.Doc.
            if (App.Doc != null)
            {
                App.Doc.AxisMonitors = m_axislist;
                App.Doc.ToolOperationPositioning = this;
            }
        }

        #region イベント通知プロパティ
        /// <summary>
        /// 親を保持するViewModel
        /// </summary>
        public ViewModelBase RelationViewModel
        {
            get { return relationViewModel; }
            set
            {
                // Assigning the same object again does nothing; the previously assigned object is
                // not unsubscribed here.
                if (relationViewModel != value)
                {
                    relationViewModel = value;
                    if (relationViewModel != null)
                    {
                        // プロパティ変更イベント
                        relationViewModel.PropertyChanged -= RelationViewModel_PropertyChanged;
                        // Removing the handler before adding it means an object that was assigned
                        // earlier and is assigned again ends up with the handler attached only
                        // once.
                        relationViewModel.PropertyChanged += RelationViewModel_PropertyChanged;
                    }
                    // Raised for any change, including a change to null, so that bindings re-read
                    // the shared list after the parent changes.
                    RaisePropertyChanged("AxisMonitors");
                }
            }
        }

		/// <summary>
		/// 軸リスト
		/// </summary>
		public AxisMonitorList AxisMonitors
		{
			get { return m_axislist; }
				// The setter replaces the static list for every instance and raises no
				// PropertyChanged, so bindings only pick up the new list when AxisMonitors is
				// raised elsewhere.
				set
				{
					if (m_axislist == value)
						return;
					m_axislist = value;
				}
		}
		/// <summary>
		/// 軸リスト(アクティブ文字列プロパティ)
		/// </summary>
		public AxisMonitor ActiveItem
		{
			get { return activeItem; }
            set
            {
                // A reference comparison, so reselecting the same AxisMonitor raises no
                // notification.
                if (activeItem == value)
                    return;
                activeItem = value;
                RaisePropertyChanged("ActiveItem");
            }
		}
		#endregion
		
		#region ErrorClearCommand
        /// <summary>
        /// ハンドラ、コマンドにバインドするデリゲートをここで定義します。
        /// (コマンドプロパティはXMLファイル参照)
        /// </summary>
		private ListenerCommand<string> errorClearCommand;

        /// <summary>
        /// コマンドの初期化
        /// </summary>
		public ListenerCommand<string> ErrorClearCommand
		{
			// Created on first read; every later read returns the same command instance.
			get
			{
				if (errorClearCommand == null)
				{
					errorClearCommand = new ListenerCommand<string>(ErrorClear, CanErrorClearCommand);
				}
				return errorClearCommand;
			}
		}

        /// <summary>
        /// コマンドの実行条件
        /// </summary>
        /// <returns>実行可否情報</returns>
		public bool CanErrorClearCommand()
		{
			// The command is always enabled; the real gating happens inside ErrorClear through
			// activeItem and m_IsProcessing.
			return true;
		}

        /// <summary>
        /// コマンドの実行内容
        /// </summary>
        /// <param name="parameter">パラメータ</param>
		public void ErrorClear(string parameter)
		{
			// The DoEvents loops below pump UI messages, so a second click can arrive mid-command;
			// this check makes that nested call return at once.
			if (m_IsProcessing)
			{
				return;
			}
			m_IsProcessing = true;
			if (activeItem != null)
			{
				// A null relationViewModel fails on the next member access, and any type other
				// than ToolOperationWindowViewModel throws on this cast.
				ToolOperationWindowViewModel windowViewModel = (ToolOperationWindowViewModel)relationViewModel;
				Mouse.OverrideCursor = Cursors.Wait;
				if (windowViewModel.Worker != null)
				{
					// CancelAsync only requests a stop; the loop below is what actually waits for
					// the worker to finish.
					windowViewModel.Worker.CancelAsync();
				}
				// This busy-waits on the UI thread while DoEvents keeps the window responsive and
				// lets the worker's completion be processed, until the parent's IsWorkerBusy turns
				// false.
				while (windowViewModel.IsWorkerBusy)
				{
					System.Windows.Forms.Application.DoEvents();
				}
				// If the parent dropped its worker during the wait, nothing is sent to the device
				// and the method returns.
				if (windowViewModel.Worker == null)
				{
					return;
				}
				// A nonzero result means the request failed, but both branches wait again and
				// restart the worker in the same way, so polling resumes whatever the outcome.
				if (MewtocolManager.MewErrorClearOnly(activeItem.No) != 0)
				{
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					// This call comes after the wait because a BackgroundWorker throws if
					// RunWorkerAsync is called while it is still busy.
					windowViewModel.Worker.RunWorkerAsync();
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
				}
				else
				{
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					windowViewModel.Worker.RunWorkerAsync();
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
				}
				// The flag is cleared only after the worker has been restarted and the cursor
				// restored.
				m_IsProcessing = false;
			}
			else
			{
				// With no axis selected, nothing is sent and the guard is released.
				m_IsProcessing = false;
			}
		}
		#endregion

		#region WarningClearCommand
        /// <summary>
        /// ハンドラ、コマンドにバインドするデリゲートをここで定義します。
        /// (コマンドプロパティはXMLファイル参照)
        /// </summary>
		private ListenerCommand<string> warningClearCommand;

        /// <summary>
        /// コマンドの初期化
        /// </summary>
		public ListenerCommand<string> WarningClearCommand
		{
			get
			{
				if (warningClearCommand == null)
				{
					warningClearCommand = new ListenerCommand<string>(WarningClear, CanWarningClearCommand);
				}
				return warningClearCommand;
			}
		}

        /// <summary>
        /// コマンドの実行条件
        /// </summary>
        /// <returns>実行可否情報</returns>
		public bool CanWarningClearCommand()
		{
			return true;
		}

        /// <summary>
        /// コマンドの実行内容
        /// </summary>
        /// <param name="parameter">パラメータ</param>
		public void WarningClear(string parameter)
		{
			// The same pause, request and restart sequence as ErrorClear, except that
			// MewWarningClearOnly is sent.
			if (m_IsProcessing)
			{
				return;
			}
			m_IsProcessing = true;
			if (activeItem != null)
			{
				ToolOperationWindowViewModel windowViewModel = (ToolOperationWindowViewModel)relationViewModel;
				Mouse.OverrideCursor = Cursors.Wait;
				if (windowViewModel.Worker != null)
				{
					windowViewModel.Worker.CancelAsync();
				}
				while (windowViewModel.IsWorkerBusy)
				{
					System.Windows.Forms.Application.DoEvents();
				}
				if (windowViewModel.Worker == null)
				{
					return;
				}
				// The warning-clear result is handled like the error-clear result: either branch
				// restarts the worker.
				if (MewtocolManager.MewWarningClearOnly(activeItem.No) != 0)
				{
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					windowViewModel.Worker.RunWorkerAsync();
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
				}
				else
				{
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					windowViewModel.Worker.RunWorkerAsync();
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
				}
				m_IsProcessing = false;
			}
			else
			{
				m_IsProcessing = false;
			}
		}

		#endregion

		#region ChangeSynchronizationCommand
        /// <summary>
        /// ハンドラ、コマンドにバインドするデリゲートをここで定義します。
        /// (コマンドプロパティはXMLファイル参照)
        /// </summary>
		private ListenerCommand<string> changeSynchronizationCommand;

        /// <summary>
        /// コマンドの初期化
        /// </summary>
		public ListenerCommand<string> ChangeSynchronizationCommand
		{
			get
			{
				if (changeSynchronizationCommand == null)
				{
					changeSynchronizationCommand = new ListenerCommand<string>(ChangeSynchronization, CanChangeSynchronizationCommand);
				}
				return changeSynchronizationCommand;
			}
		}

        /// <summary>
        /// コマンドの実行条件
        /// </summary>
        /// <returns>実行可否情報</returns>
		public bool CanChangeSynchronizationCommand()
		{
			return true;
		}

        /// <summary>
        /// コマンドの実行内容
        /// </summary>
        /// <param name="parameter">パラメータ</param>
		public void ChangeSynchronization(string parameter)
		{
			// The checks run in this order: the precheck call, the QR-code status, busy, then the
			// master-reference and error-axis checks (only when the status differs from the
			// resource string), then master axis 0, then the axis being its own master. Only then
			// is the toggle request sent.
			if (m_IsProcessing)
			{
				return;
			}
			m_IsProcessing = true;
			if (activeItem != null)
			{
				// Reused for each device call below; each nonzero value aborts after the worker
				// restarts.
				int ret = 0;
				ToolOperationWindowViewModel windowViewModel = (ToolOperationWindowViewModel)relationViewModel;
				Mouse.OverrideCursor = Cursors.Wait;
				if (windowViewModel.Worker != null)
				{
					windowViewModel.Worker.CancelAsync();
				}
				while (windowViewModel.IsWorkerBusy)
				{
					System.Windows.Forms.Application.DoEvents();
				}
				if (windowViewModel.Worker == null)
				{
					return;
				}
				// Copied once, so that the checks and the request below all target the same axis
				// even if DoEvents processes a selection change.
				AxisMonitor am = activeItem;

				// 機能が有効か判定
				bool isQRCodeStatus = false;
				bool isBusy = false;
				bool isMasterReference = false;
				ushort masterAxisNo = 0;
				// The precheck fills masterAxisNo and three flags through ref. A nonzero return
				// aborts without any message.
				ret = MewtocolManager.MewToolOperationPreCheck(am.No, ref masterAxisNo, ref isQRCodeStatus, ref isBusy, ref isMasterReference);
				if (ret != 0)
				{
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					windowViewModel.Worker.RunWorkerAsync();
					m_IsProcessing = false;
					return;
				}
				if (isQRCodeStatus)
				{
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					windowViewModel.Worker.RunWorkerAsync();
					// Every rejection path restarts the worker before showing its modal warning,
					// so polling continues while the message box is open.
					m_ViewModel.ShowMessageBox(Properties.Resources.DM4003_03_00190, "Control Motion Integrator", MessageBoxImage.Warning);
					m_IsProcessing = false;
					return;
				}
				if (isBusy)
				{
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					windowViewModel.Worker.RunWorkerAsync();
					m_ViewModel.ShowMessageBox(Properties.Resources.DM4003_03_00060, "Control Motion Integrator", MessageBoxImage.Warning);
					m_IsProcessing = false;
					return;
				}
				// This compares display text with the resource string CM0000_00_00280, so it
				// matches only if SynchronizationStatus holds exactly that string.
				if (am.SynchronizationStatus != Properties.Resources.CM0000_00_00280)
				{
					if (isMasterReference)
					{
						Mouse.OverrideCursor = null;		// カーソル形状を戻す
						while (windowViewModel.IsWorkerBusy)
						{
							System.Windows.Forms.Application.DoEvents();
						}
						if (windowViewModel.Worker == null)
						{
							return;
						}
						windowViewModel.Worker.RunWorkerAsync();
						m_ViewModel.ShowMessageBox(Properties.Resources.DM4003_03_00070, "Control Motion Integrator", MessageBoxImage.Warning);
						m_IsProcessing = false;
						return;
					}
					bool isErrorAxis = false;
					// This extra error-axis query is made only when the status differs from the
					// resource string, and a nonzero result aborts silently.
					ret = MewtocolManager.MewIsErrorAxisOnly(am.No, ref isErrorAxis);
					if (ret != 0)
					{
						Mouse.OverrideCursor = null;		// カーソル形状を戻す
						while (windowViewModel.IsWorkerBusy)
						{
							System.Windows.Forms.Application.DoEvents();
						}
						if (windowViewModel.Worker == null)
						{
							return;
						}
						windowViewModel.Worker.RunWorkerAsync();
						m_IsProcessing = false;
						return;
					}
					if (isErrorAxis)
					{
						Mouse.OverrideCursor = null;		// カーソル形状を戻す
						while (windowViewModel.IsWorkerBusy)
						{
							System.Windows.Forms.Application.DoEvents();
						}
						if (windowViewModel.Worker == null)
						{
							return;
						}
						windowViewModel.Worker.RunWorkerAsync();
						m_ViewModel.ShowMessageBox(Properties.Resources.DM4003_03_00230, "Control Motion Integrator", MessageBoxImage.Warning);
						m_IsProcessing = false;
						return;
					}
				}
				// An axis whose SynchronizationMasterAxisNo is 0 is rejected with warning
				// DM4003_03_00080.
				if (am.SynchronizationMasterAxisNo == 0)
				{
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					windowViewModel.Worker.RunWorkerAsync();
					m_ViewModel.ShowMessageBox(Properties.Resources.DM4003_03_00080, "Control Motion Integrator", MessageBoxImage.Warning);
					m_IsProcessing = false;
					return;
				}
				// For example, axis 3 with master axis 3 is refused here, while axis 3 with master
				// axis 1 continues to the request.
				if (am.SynchronizationMasterAxisNo == am.No)			// 同期マスタ軸から変更不可能
				{
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					windowViewModel.Worker.RunWorkerAsync();
					m_ViewModel.ShowMessageBox(Properties.Resources.DM4003_03_00090 + "\n" +
												Properties.Resources.DM4003_03_00100, "Control Motion Integrator", MessageBoxImage.Warning);
					m_IsProcessing = false;
					return;
				}
				// Toggles the state: a status equal to the resource string sends
				// ReleasedSynchronizationOn and any other status sends ReleasedSynchronizationOff.
				// Both use masterAxisNo from the precheck, not the value stored on the monitor.
				if (am.SynchronizationStatus == Properties.Resources.CM0000_00_00280)
				{
					ret = MewtocolManager.MewRequestToolOperation(am.No, MewtocolManager.ToolOperationRequest.ReleasedSynchronizationOn, masterAxisNo, false);
				}
				else
				{
					ret = MewtocolManager.MewRequestToolOperation(am.No, MewtocolManager.ToolOperationRequest.ReleasedSynchronizationOff, masterAxisNo, false);
				}
				if (ret != 0)
				{
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					windowViewModel.Worker.RunWorkerAsync();
					m_IsProcessing = false;
					return;
				}
				// On success, the worker is restarted first, then the guard is cleared and the
				// cursor restored.
				while (windowViewModel.IsWorkerBusy)
				{
					System.Windows.Forms.Application.DoEvents();
				}
				if (windowViewModel.Worker == null)
				{
					return;
				}
				windowViewModel.Worker.RunWorkerAsync();
				m_IsProcessing = false;
				Mouse.OverrideCursor = null;		// カーソル形状を戻す
			}
			else
			{
				m_IsProcessing = false;
			}
		}
		#endregion

		#region UpdatePresentCommand
        /// <summary>
        /// ハンドラ、コマンドにバインドするデリゲートをここで定義します。
        /// (コマンドプロパティはXMLファイル参照)
        /// </summary>
		private ListenerCommand<string> updatePresentCommand;

        /// <summary>
        /// コマンドの初期化
        /// </summary>
		public ListenerCommand<string> UpdatePresentCommand
		{
			get
			{
				if (updatePresentCommand == null)
				{
					updatePresentCommand = new ListenerCommand<string>(ExecuteUpdatePresent, CanUpdatePresentCommand);
				}
				return updatePresentCommand;
			}
		}

        /// <summary>
        /// コマンドの実行条件
        /// </summary>
        /// <returns>実行可否情報</returns>
		public bool CanUpdatePresentCommand()
		{
			// The command is always enabled; ExecuteUpdatePresent itself checks for a selected
			// axis.
			return true;
		}

        /// <summary>
        /// コマンドの実行内容
        /// </summary>
        /// <param name="parameter">パラメータ</param>
		public void ExecuteUpdatePresent(string parameter)
		{
			// This command skips the m_IsProcessing guard and the worker pause, and attaches no
			// OkAndClose handler, so nothing here acts on what the dialog returns.
			if (activeItem != null)
			{
				m_InputVM = new ToolOperationInputViewModel(activeItem, ToolOperationInputViewModel.DataType.PresentValue);
				ShowWindow(ViewModelBase.ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");
				// ShowDialog blocks until the dialog closes; clearing m_InputVM afterwards makes
				// CloseInputView a no-op.
				m_InputVM = null;
			}
		}
		#endregion
		#region ChangeStartTableNoCommand
        /// <summary>
        /// ハンドラ、コマンドにバインドするデリゲートをここで定義します。
        /// (コマンドプロパティはXMLファイル参照)
        /// </summary>
		private ListenerCommand<string> changeStartTableNoCommand;

        /// <summary>
        /// コマンドの初期化
        /// </summary>
		public ListenerCommand<string> ChangeStartTableNoCommand
		{
			get
			{
				if (changeStartTableNoCommand == null)
				{
					changeStartTableNoCommand = new ListenerCommand<string>(ExecuteChangeStartTableNo, CanChangeStartTableNoCommand);
				}
				return changeStartTableNoCommand;
			}
		}

        /// <summary>
        /// コマンドの実行条件
        /// </summary>
        /// <returns>実行可否情報</returns>
		public bool CanChangeStartTableNoCommand()
		{
			return true;
		}

        /// <summary>
        /// コマンドの実行内容
        /// </summary>
        /// <param name="parameter">パラメータ</param>
		public void ExecuteChangeStartTableNo(string parameter)
		{
			if (activeItem != null)
			{
				m_InputVM = new ToolOperationInputViewModel(activeItem, ToolOperationInputViewModel.DataType.StartTableNo);
				// The handler is attached before the modal dialog opens and removes itself when it
				// runs, so one confirmation triggers at most one write.
				m_InputVM.OnOkAndClose += new EventHandler(changeStartTableNo);
				ShowWindow(ViewModelBase.ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");
				m_InputVM = null;
			}
		}

		// データの更新ハンドラ
		private void changeStartTableNo(object sender, EventArgs e)
		{
			// The sender must be the dialog view model, since its LocalInputString supplies the
			// value below.
			ToolOperationInputViewModel viewmodel = (ToolOperationInputViewModel)sender;
			viewmodel.OnOkAndClose -= new EventHandler(changeStartTableNo);
			AxisMonitor am = activeItem;

			// 機能が有効か判定
			bool isQRCodeStatus = false;
			bool isBusy = false;
			bool isMasterReference = false;
			ushort masterAxisNo = 0;
			// Unlike the other device commands, this handler neither pauses nor restarts the
			// worker. A failed precheck returns silently.
			if (MewtocolManager.MewToolOperationPreCheck(am.No, ref masterAxisNo, ref isQRCodeStatus, ref isBusy, ref isMasterReference) != 0)
			{
				Mouse.OverrideCursor = null;		// カーソル形状を戻す
				return;
			}

			if( isBusy )
			{
				Mouse.OverrideCursor = null;		// カーソル形状を戻す
				m_ViewModel.ShowMessageBox(Properties.Resources.DM4003_03_00120, "Control Motion Integrator", MessageBoxImage.Warning);
				return;
			}

			// int.Parse throws on non-numeric or out-of-range text, and the unchecked UInt16 cast
			// wraps larger values, for example 70000 becomes 4464 and -1 becomes 65535.
			int tableno = int.Parse(viewmodel.LocalInputString);
			// With group 0, only this axis is written. Otherwise, every axis in the list with the
			// same group number, this one included, gets the same start table number; for example,
			// axes 1, 2 and 4 in group 2 give three writes.
			if (am.InterpolationGroupNo == 0)
			{
				MewtocolManager.MewCommMemWriteAxisParameterItem(am.No, MewtocolManager.WRITE_ITEM.START_TABLENO, (UInt16)tableno);
			}
			else
			{
				foreach (AxisMonitor am1 in AxisMonitors)
				{
					if (am1.InterpolationGroupNo == am.InterpolationGroupNo)
					{
						MewtocolManager.MewCommMemWriteAxisParameterItem(am1.No, MewtocolManager.WRITE_ITEM.START_TABLENO, (UInt16)tableno);
					}
				}
			}
		}
		#endregion
		#region ChangeRepeatCountCommand
        /// <summary>
        /// ハンドラ、コマンドにバインドするデリゲートをここで定義します。
        /// (コマンドプロパティはXMLファイル参照)
        /// </summary>
		private ListenerCommand<string> changeRepeatCountCommand;

        /// <summary>
        /// コマンドの初期化
        /// </summary>
		public ListenerCommand<string> ChangeRepeatCountCommand
		{
			get
			{
				if (changeRepeatCountCommand == null)
				{
					changeRepeatCountCommand = new ListenerCommand<string>(ExecuteChangeRepeatCount, CanChangeRepeatCountCommand);
				}
				return changeRepeatCountCommand;
			}
		}

        /// <summary>
        /// コマンドの実行条件
        /// </summary>
        /// <returns>実行可否情報</returns>
		public bool CanChangeRepeatCountCommand()
		{
			return true;
		}

        /// <summary>
        /// コマンドの実行内容
        /// </summary>
        /// <param name="parameter">パラメータ</param>
		public void ExecuteChangeRepeatCount(string parameter)
		{
			if (activeItem != null)
			{
				m_InputVM = new ToolOperationInputViewModel(activeItem, ToolOperationInputViewModel.DataType.RepeatCount);
				m_InputVM.OnOkAndClose += new EventHandler(changeRepeatCount);
				ShowWindow(ViewModelBase.ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");
				m_InputVM = null;
			}
		}

		// データの更新ハンドラ
		private void changeRepeatCount(object sender, EventArgs e)
		{
			// This follows the same sequence as changeStartTableNo, but it writes only the
			// selected axis, even when that axis belongs to an interpolation group.
			ToolOperationInputViewModel viewmodel = (ToolOperationInputViewModel)sender;
			viewmodel.OnOkAndClose -= new EventHandler(changeRepeatCount);
			AxisMonitor am = activeItem;

			// 機能が有効か判定
			bool isQRCodeStatus = false;
			bool isBusy = false;
			bool isMasterReference = false;
			ushort masterAxisNo = 0;
			if (MewtocolManager.MewToolOperationPreCheck(am.No, ref masterAxisNo, ref isQRCodeStatus, ref isBusy, ref isMasterReference) != 0)
			{
				Mouse.OverrideCursor = null;		// カーソル形状を戻す
				return;
			}

			if( isBusy )
			{
				Mouse.OverrideCursor = null;		// カーソル形状を戻す
				m_ViewModel.ShowMessageBox(Properties.Resources.DM4003_03_00120, "Control Motion Integrator", MessageBoxImage.Warning);
				return;
			}

			// Parsed and cast the same way as the start table number, so out-of-range text throws
			// and large values wrap.
			int repeatcount = int.Parse(viewmodel.LocalInputString);
			// A nonzero write result shows DM4003_03_00010 with DM4003_01_00180 as the caption.
			if (MewtocolManager.MewCommMemWriteAxisParameterItem(am.No, MewtocolManager.WRITE_ITEM.REPEAT_COUNT, (UInt16)repeatcount) != 0)
			{
				m_ViewModel.ShowMessageBox(Properties.Resources.DM4003_03_00010, Properties.Resources.DM4003_01_00180, MessageBoxImage.Warning);
			}
		}
		#endregion
		#region OperationCommand
        /// <summary>
        /// ハンドラ、コマンドにバインドするデリゲートをここで定義します。
        /// (コマンドプロパティはXMLファイル参照)
        /// </summary>
		private ListenerCommand<string> operationCommand;

        /// <summary>
        /// コマンドの初期化
        /// </summary>
		public ListenerCommand<string> OperationCommand
		{
			get
			{
				if (operationCommand == null)
				{
					operationCommand = new ListenerCommand<string>(ExecuteOperation, CanOperationCommand);
				}
				return operationCommand;
			}
		}

        /// <summary>
        /// コマンドの実行条件
        /// </summary>
        /// <returns>実行可否情報</returns>
		public bool CanOperationCommand()
		{
			return true;
		}

        /// <summary>
        /// コマンドの実行内容
        /// </summary>
        /// <param name="parameter">パラメータ</param>
		public void ExecuteOperation(string parameter)
		{
			// Acts as a start/stop toggle: a running axis gets a deceleration-stop request and an
			// idle axis gets a positioning-start request.
			if (m_IsProcessing)
			{
				return;
			}
			m_IsProcessing = true;
			if (activeItem != null)
			{
				// Starts at -1 but is overwritten by the precheck before any test.
				int ret = -1;
				ToolOperationWindowViewModel windowViewModel = (ToolOperationWindowViewModel)relationViewModel;
				Mouse.OverrideCursor = Cursors.Wait;
				if (windowViewModel.Worker != null)
				{
					windowViewModel.Worker.CancelAsync();
				}
				while (windowViewModel.IsWorkerBusy)
				{
					System.Windows.Forms.Application.DoEvents();
				}
				if (windowViewModel.Worker == null)
				{
					return;
				}
				AxisMonitor am = activeItem;

				// 機能が有効か判定
				bool isQRCodeStatus = false;
				bool isBusy = false;
				bool isMasterReference = false;
				ushort masterAxisNo = 0;
				ret = MewtocolManager.MewToolOperationPreCheck(am.No, ref masterAxisNo, ref isQRCodeStatus, ref isBusy, ref isMasterReference);
				if (ret != 0)
				{
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					windowViewModel.Worker.RunWorkerAsync();
					m_IsProcessing = false;
					return;
				}

				if (isQRCodeStatus)
				{
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					windowViewModel.Worker.RunWorkerAsync();
					m_ViewModel.ShowMessageBox(Properties.Resources.DM4003_03_00140, "Control Motion Integrator", MessageBoxImage.Warning);
					m_IsProcessing = false;
					return;
				}
				if (isBusy)
				{
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					windowViewModel.Worker.RunWorkerAsync();
					m_ViewModel.ShowMessageBox(Properties.Resources.DM4003_03_00150, "Control Motion Integrator", MessageBoxImage.Warning);
					m_IsProcessing = false;
					return;
				}
				
				// 運転に対して同期マスタ軸の指定を行うか判定
				int TargetAxisNo;
				// Requests go to the group's InterpolationMasterAxisNo when the axis is grouped.
				// For example, axis 5 in group 1 with master 3 sends the request to axis 3, while
				// an ungrouped axis 5 targets itself.
				if (am.InterpolationGroupNo == 0)
				{
					TargetAxisNo = am.No;
				}
				else
				{
					TargetAxisNo = am.InterpolationMasterAxisNo;
				}

				if (am.IsStart)		// 運転中
				{
					// 位置決め運転の減速停止要求
					ret = MewtocolManager.MewRequestToolOperation(TargetAxisNo,
							 MewtocolManager.ToolOperationRequest.DecelerationStopforPositioningStart, masterAxisNo, false);
					// A result of -9 is accepted alongside 0; any other nonzero result aborts
					// silently after the worker restarts.
					if (ret != 0 && ret != -9)
					{
						Mouse.OverrideCursor = null;		// カーソル形状を戻す
						while (windowViewModel.IsWorkerBusy)
						{
							System.Windows.Forms.Application.DoEvents();
						}
						if (windowViewModel.Worker == null)
						{
							return;
						}
						windowViewModel.Worker.RunWorkerAsync();
						m_IsProcessing = false;
						return;
					}
					// Set both before and after the restart, always to true; this branch leaves
					// IsStart unchanged.
					am.IsDecelerationStopRequesting = true;
					while (windowViewModel.IsWorkerBusy)
					{
						System.Windows.Forms.Application.DoEvents();
					}
					if (windowViewModel.Worker == null)
					{
						return;
					}
					windowViewModel.Worker.RunWorkerAsync();
					am.IsDecelerationStopRequesting = true;
					m_IsProcessing = false;
					Mouse.OverrideCursor = null;		// カーソル形状を戻す
					return;
				}
				else
				{
					// isMasterReference blocks only starting, never the stop request in the branch
					// above.
					if (isMasterReference)
					{
						Mouse.OverrideCursor = null;		// カーソル形状を戻す
						while (windowViewModel.IsWorkerBusy)
						{
							System.Windows.Forms.Application.DoEvents();
						}
						if (windowViewModel.Worker == null)
						{
							return;
						}
						windowViewModel.Worker.RunWorkerAsync();
						m_ViewModel.ShowMessageBox(Properties.Resources.DM4003_03_00160, "Control Motion Integrator", MessageBoxImage.Warning);
						m_IsProcessing = false;
						return;
					}
					// 位置決め運転開始の要求
					ret = MewtocolManager.MewRequestToolOperation(TargetAxisNo,
							 MewtocolManager.ToolOperationRequest.PositioningStart, masterAxisNo, false);
					if (ret != 0 && ret != -9)
					{
						Mouse.OverrideCursor = null;		// カーソル形状を戻す
						while (windowViewModel.IsWorkerBusy)
						{
							System.Windows.Forms.Application.DoEvents();
						}
						if (windowViewModel.Worker == null)
						{
							return;
						}
						windowViewModel.Worker.RunWorkerAsync();
						m_IsProcessing = false;
						return;
					}
				}
				// This is reached only by a successful start request, since the stop branch
				// returns earlier.
				while (windowViewModel.IsWorkerBusy)
				{
					System.Windows.Forms.Application.DoEvents();
				}
				if (windowViewModel.Worker == null)
				{
					return;
				}
				windowViewModel.Worker.RunWorkerAsync();
				// Set locally, so the next click on this command takes the stop branch even before
				// the worker's polling refreshes the monitor.
				am.IsStart = true;		// 進行中
				m_IsProcessing = false;
				Mouse.OverrideCursor = null;		// カーソル形状を戻す
			}
			else
			{
				m_IsProcessing = false;
			}
		}
		#endregion
		#region ChangeSpeedMagnificationCommand
        /// <summary>
        /// ハンドラ、コマンドにバインドするデリゲートをここで定義します。
        /// (コマンドプロパティはXMLファイル参照)
        /// </summary>
		private ListenerCommand<string> changeSpeedMagnificationCommand;

        /// <summary>
        /// コマンドの初期化
        /// </summary>
		public ListenerCommand<string> ChangeSpeedMagnificationCommand
		{
			get
			{
				if (changeSpeedMagnificationCommand == null)
				{
					changeSpeedMagnificationCommand = new ListenerCommand<string>(ChangeSpeedMagnification, CanChangeSpeedMagnificationCommand);
				}
				return changeSpeedMagnificationCommand;
			}		
		}

        /// <summary>
        /// コマンドの実行条件
        /// </summary>
        /// <returns>実行可否情報</returns>
		public bool CanChangeSpeedMagnificationCommand()
		{
			return true;
		}

        /// <summary>
        /// コマンドの実行内容
        /// </summary>
        /// <param name="parameter">パラメータ</param>
		public void ChangeSpeedMagnification(string parameter)
		{
			// Like ExecuteUpdatePresent, this opens the dialog without the guard, without pausing
			// the worker and without an OkAndClose handler here.
			if (activeItem != null)
			{
				m_InputVM = new ToolOperationInputViewModel(activeItem, ToolOperationInputViewModel.DataType.SpeedMagnification);
				ShowWindow(ViewModelBase.ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");
				m_InputVM = null;
			}
		}
		#endregion

		#region ハンドラ、コマンド実装
        /// <summary>
        /// ビューモデルの初期化
        /// </summary>
        public override void Initialize()
		{
			// Handlers in every instance show warnings through this one, so the instance that ran
			// Initialize last owns the message boxes.
			m_ViewModel = this;
            // Clears the guard, so a command left mid-way by an early return does not block a
            // newly initialized screen.
            m_IsProcessing = false;
		}

		/// <summary>
		/// ウィンドウが閉じるときに発生するイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="cancelEventArgs"></param>
		public void eventClosing(object sender, CancelEventArgs cancelEventArgs)
		{
			// Runs on window close with the same worker pause; the same cast precondition on
			// relationViewModel applies.
			ToolOperationWindowViewModel windowViewModel = (ToolOperationWindowViewModel)relationViewModel;
			if (windowViewModel.Worker != null)
			{
				windowViewModel.Worker.CancelAsync();
			}
			while (windowViewModel.IsWorkerBusy)
			{
				System.Windows.Forms.Application.DoEvents();
			}
			if (windowViewModel.Worker == null)
			{
				return;
			}

			bool isPlus = false, isMinus = false, isZero = false, isBusy = false;
			ushort masterAxisNo = 0;
			// Axis number 0 is passed, and only the return code and isBusy are used; the plus,
			// minus and zero flags are ignored here. A failed check lets the close proceed.
			if (MewtocolManager.MewToolOperationPreCheckWithAllAxisBusyCheck(0, ref masterAxisNo, ref isPlus, ref isMinus, ref isZero, ref isBusy) != 0)
			{
				while (windowViewModel.IsWorkerBusy)
				{
					System.Windows.Forms.Application.DoEvents();
				}
				if (windowViewModel.Worker == null)
				{
					return;
				}
				windowViewModel.Worker.RunWorkerAsync();
				return;
			}
			if (isBusy)
			{
				while (windowViewModel.IsWorkerBusy)
				{
					System.Windows.Forms.Application.DoEvents();
				}
				if (windowViewModel.Worker == null)
				{
					return;
				}
				windowViewModel.Worker.RunWorkerAsync();
				m_ViewModel.ShowMessageBox(Properties.Resources.DM4003_03_00040 + "\n" + Properties.Resources.DM4003_03_00050, "Control Motion Integrator", MessageBoxImage.Warning);
				// Setting Cancel keeps the window open while any axis reports busy; the worker was
				// already restarted above.
				cancelEventArgs.Cancel = true;
				return;
			}

			while (windowViewModel.IsWorkerBusy)
			{
				System.Windows.Forms.Application.DoEvents();
			}
			if (windowViewModel.Worker == null)
			{
				return;
			}
			// The worker is restarted even when the close goes ahead.
			windowViewModel.Worker.RunWorkerAsync();
		}

        /// <summary>
        /// 入力アシストウィンドウ閉じる
        /// </summary>
        public void CloseInputView() 
        {
            // Any exception from closing the dialog is swallowed, so callers of CloseInputView
            // never see one.
            try
            {
                // Non-null only while a dialog opened by this instance is still showing.
                if (m_InputVM != null)
                {
                    m_InputVM.ExecuteExitForOuter();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        /// <param name="disposing">用途不明</param>
        protected override void Dispose(bool disposing)
		{
            // RelationViewModel must be non-null here. Removing the handler stops the parent's
            // event from keeping this view model reachable.
            RelationViewModel.PropertyChanged -= RelationViewModel_PropertyChanged;
			base.Dispose(disposing);
		}

        /// <summary>
        /// プロパティ値変更イベント発生時に通知する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void RelationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only AxisMonitors changes are forwarded, re-raised on this view model so its
            // bindings re-read the shared list.
            if (e.PropertyName == "AxisMonitors")
            {
                RaisePropertyChanged("AxisMonitors");
            }
        }
		#endregion
	}
}

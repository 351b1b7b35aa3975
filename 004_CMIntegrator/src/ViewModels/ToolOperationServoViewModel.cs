using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Livet.Commands;
using CMIntegrator.Common;
using CMIntegrator.Models;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// 動作試験(ツール操作サーボON/OFFタブ)ビューモデルクラス
    /// </summary>
    public class ToolOperationServoViewModel : AxisViewModelBase
    {
        #region フィールド

        //処理中かどうか(誤動作防止対応)
        private static bool m_IsProcessing = false;
        //軸情報リスト
        private static AxisMonitorList m_axislist = new AxisMonitorList();
        //選択行アイテムを保持
        private static AxisMonitor activeItem;
        //全軸選択
        private bool m_isAllSelectAxes = false;
        //全軸選択の反映中かどうか
        private bool m_isSettingAllSelect = false;

        /// <summary>
        /// リレー画面ビューモデル
        /// </summary>
        private ViewModelBase relationViewModel;

        #endregion

        #region コマンド
        private ListenerCommand<string> errorClearCommand;//エラークリアコマンド
        private ListenerCommand<string> warningClearCommand;//ワーニングクリアコマンド
        private ListenerCommand<string> servoOnCommand;//サーボONコマンド
        private ListenerCommand<string> servoOffCommand;//サーボOFFコマンド
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ToolOperationServoViewModel()
        {
            //イベント設定
            AddListerHandler(m_axislist);

            if (App.Doc != null)
            {
                App.Doc.AxisMonitors = m_axislist;
            }
        }

        #endregion

        #region バインディングプロパティ

        /// <summary>
        /// リレー画面のビューモデルを取得、設定。
        /// </summary>
        public ViewModelBase RelationViewModel
        {
            get { return relationViewModel; }
            set
            {
                if (relationViewModel == value)
                {
                    return;
                }
                relationViewModel = value;
                if (relationViewModel != null)
                {
                    // プロパティ変更イベント
                    relationViewModel.PropertyChanged -= RelationViewModel_PropertyChanged;
                    relationViewModel.PropertyChanged += RelationViewModel_PropertyChanged;
                }
                RaisePropertyChanged("AxisMonitors");
            }
        }

        /// <summary>
        /// 軸情報リストを取得、設定。
        /// </summary>
        public AxisMonitorList AxisMonitors
        {
            get { return m_axislist; }
            set
            {
                if (m_axislist == value)
                {
                    return;
                }
                m_axislist = value;
                CheckAllSelectAxies();
            }
        }

        /// <summary>
        /// 選択行アイテムを取得、設定。
        /// </summary>
        public AxisMonitor ActiveItem
        {
            get { return activeItem; }
            set
            {
                if (activeItem == value)
                {
                    return;
                }
                activeItem = value;
                RaisePropertyChanged("ActiveItem");
            }
        }

        /// <summary>
        /// 全軸選択を取得、設定。
        /// 設定すると、サーボを切り替えられる全ての軸(仮想軸以外)の切替要求を同じ状態にする。
        /// </summary>
        public bool IsAllSelectAxes
        {
            get { return m_isAllSelectAxes; }
            set
            {
                if (m_isAllSelectAxes == value)
                {
                    return;
                }
                m_isAllSelectAxes = value;
                RaisePropertyChanged("IsAllSelectAxes");

                if (m_axislist == null)
                {
                    return;
                }

                m_isSettingAllSelect = true;
                try
                {
                    foreach (AxisMonitor axis in GetServoAxes())
                    {
                        axis.IsServoSwitchRequest = value;
                    }
                }
                finally
                {
                    m_isSettingAllSelect = false;
                }
            }
        }

        /// <summary>
        /// エラークリアコマンドを取得。
        /// </summary>
        public ListenerCommand<string> ErrorClearCommand
        {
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
        /// ワーニングクリアコマンドを取得。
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
        /// サーボONコマンドを取得。
        /// </summary>
        public ListenerCommand<string> ServoOnCommand
        {
            get
            {
                if (servoOnCommand == null)
                {
                    servoOnCommand = new ListenerCommand<string>(ServoOn, CanServoOnCommand);
                }
                return servoOnCommand;
            }
        }

        /// <summary>
        /// サーボOFFコマンドを取得。
        /// </summary>
        public ListenerCommand<string> ServoOffCommand
        {
            get
            {
                if (servoOffCommand == null)
                {
                    servoOffCommand = new ListenerCommand<string>(ServoOff, CanServoOffCommand);
                }
                return servoOffCommand;
            }
        }

        #endregion

        #region helperメソッド

        /// <summary>
        /// ViewModel初期化処理
        /// </summary>
        public override void Initialize()
        {
            m_IsProcessing = false;//誤動作防止対応

            CheckAllSelectAxies();
        }

        /// <summary>
        /// 全軸選択の状態を、各軸のサーボ切替要求に合わせる。
        /// (軸のサーボ切替要求が変わったときに軸モニタから呼ばれる)
        /// </summary>
        public void CheckAllSelectAxies()
        {
            if (m_isSettingAllSelect)
            {
                return;
            }

            List<AxisMonitor> servoAxes = GetServoAxes();
            bool isAllSelect = servoAxes.Count > 0 && servoAxes.All(x => x.IsServoSwitchRequest);
            if (m_isAllSelectAxes == isAllSelect)
            {
                return;
            }
            m_isAllSelectAxes = isAllSelect;
            RaisePropertyChanged("IsAllSelectAxes");
        }

        /// <summary>
        /// エラークリアコマンドが実行可能かどうかを取得します。
        /// </summary>
        public bool CanErrorClearCommand()
        {
            return true;
        }

        /// <summary>
        /// エラークリアコマンドイベント
        /// </summary>
        public void ErrorClear(string parameter)
        {
            //処理中
            if (m_IsProcessing)
            {
                return;
            }
            m_IsProcessing = true;

            if (activeItem != null)
            {
                ToolOperationWindowViewModel windowViewModel = (ToolOperationWindowViewModel)relationViewModel;

                //画面がWait状態になるようにする
                Mouse.OverrideCursor = Cursors.Wait;

                if (!StopWorker(windowViewModel))
                {
                    return;
                }

                MewtocolManager.MewErrorClearOnly(activeItem.No);

                if (!RestartWorker(windowViewModel))
                {
                    return;
                }

                //画面をWait状態解除
                Mouse.OverrideCursor = null;
            }
            m_IsProcessing = false;//誤動作防止対応
        }

        /// <summary>
        /// ワーニングクリアコマンドが実行可能かどうかを取得します。
        /// </summary>
        public bool CanWarningClearCommand()
        {
            return true;
        }

        /// <summary>
        /// ワーニングクリアコマンドイベント
        /// </summary>
        public void WarningClear(string parameter)
        {
            //処理中
            if (m_IsProcessing)
            {
                return;
            }
            m_IsProcessing = true;

            if (activeItem != null)
            {
                ToolOperationWindowViewModel windowViewModel = (ToolOperationWindowViewModel)relationViewModel;

                //画面がWait状態になるようにする
                Mouse.OverrideCursor = Cursors.Wait;

                if (!StopWorker(windowViewModel))
                {
                    return;
                }

                MewtocolManager.MewWarningClearOnly(activeItem.No);

                if (!RestartWorker(windowViewModel))
                {
                    return;
                }

                //画面をWait状態解除
                Mouse.OverrideCursor = null;
            }
            m_IsProcessing = false;//誤動作防止対応
        }

        /// <summary>
        /// サーボONコマンドが実行可能かどうかを取得します。
        /// </summary>
        public bool CanServoOnCommand()
        {
            return true;
        }

        /// <summary>
        /// サーボONコマンドイベント
        /// </summary>
        public void ServoOn(string parameter)
        {
            SwitchServo(true);
        }

        /// <summary>
        /// サーボOFFコマンドが実行可能かどうかを取得します。
        /// </summary>
        public bool CanServoOffCommand()
        {
            return true;
        }

        /// <summary>
        /// サーボOFFコマンドイベント
        /// </summary>
        public void ServoOff(string parameter)
        {
            SwitchServo(false);
        }

        /// <summary>
        /// DataModelによって使用されているリソースを解放します。
        /// </summary>
        /// <param name="disposing">マネージオブジェクトの破棄とアンマネージオブジェクトの破棄を行う場合はtrue、アンマネージオブジェクトのみの破棄を行う場合はfalse。</param>
        protected override void Dispose(bool disposing)
        {
            if (relationViewModel != null)
            {
                relationViewModel.PropertyChanged -= RelationViewModel_PropertyChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// サーボ切替要求のある軸のサーボをON/OFFする。
        /// 未接続の軸、動作中の軸、READYでない軸は切り替えない。
        /// </summary>
        /// <param name="p_isServoOn">true:サーボON、false:サーボOFF</param>
        private void SwitchServo(bool p_isServoOn)
        {
            //処理中
            if (m_IsProcessing)
            {
                return;
            }
            m_IsProcessing = true;

            List<int> targetAxes = GetServoAxes().Where(x => x.IsServoSwitchRequest).Select(x => x.No).ToList();
            if (targetAxes.Count == 0)
            {
                m_IsProcessing = false;
                return;
            }

            ToolOperationWindowViewModel windowViewModel = (ToolOperationWindowViewModel)relationViewModel;

            //画面がWait状態になるようにする
            Mouse.OverrideCursor = Cursors.Wait;

            if (!StopWorker(windowViewModel))
            {
                return;
            }

            bool isFRomWriting = false;
            List<MewtocolManager.TTOOLOPERATIONPRECHECK> resultList = new List<MewtocolManager.TTOOLOPERATIONPRECHECK>();
            string errorMessage = string.Empty;
            if (MewtocolManager.MewToolOperationPreCheckServoSwitchAnyAxes(targetAxes, ref isFRomWriting, ref resultList) == 0)
            {
                if (isFRomWriting)
                {
                    //FROM書込み中
                    errorMessage = Properties.Resources.DM4003_03_00140;
                }
                else if (MewtocolManager.MewRequestToolOperationAnyAxesServoSwitch(resultList, p_isServoOn) != 0)
                {
                    //書込み失敗
                    errorMessage = Properties.Resources.DM4003_03_00010;
                }
            }

            if (!RestartWorker(windowViewModel))
            {
                return;
            }

            //画面をWait状態解除
            Mouse.OverrideCursor = null;
            m_IsProcessing = false;//誤動作防止対応

            if (!string.IsNullOrEmpty(errorMessage))
            {
                this.ShowMessageBox(errorMessage, "Control Motion Integrator", MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// サーボを切り替えられる軸(仮想軸以外)の一覧を取得する。
        /// </summary>
        private List<AxisMonitor> GetServoAxes()
        {
            if (m_axislist == null)
            {
                return new List<AxisMonitor>();
            }
            return m_axislist.OfType<AxisMonitor>().Where(x => !x.IsVirtualAxis).ToList();
        }

        /// <summary>
        /// モニタデータ取得スレッドを止めて、止まるまで待つ。
        /// </summary>
        /// <returns>スレッドがあればtrue(ウィンドウが閉じられていればfalse)</returns>
        private static bool StopWorker(ToolOperationWindowViewModel p_windowViewModel)
        {
            //手動再取得処理のバックグラウンドワーカーが完了するまで待つ
            if (p_windowViewModel.Worker != null)
            {
                p_windowViewModel.Worker.CancelAsync();
            }
            while (p_windowViewModel.IsWorkerBusy)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            return p_windowViewModel.Worker != null;
        }

        /// <summary>
        /// モニタデータ取得スレッドを再開する。
        /// </summary>
        /// <returns>スレッドがあればtrue(ウィンドウが閉じられていればfalse)</returns>
        private static bool RestartWorker(ToolOperationWindowViewModel p_windowViewModel)
        {
            while (p_windowViewModel.IsWorkerBusy)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            if (p_windowViewModel.Worker == null)
            {
                return false;
            }
            p_windowViewModel.Worker.RunWorkerAsync();
            return true;
        }

        /// <summary>
        /// リレー画面ビューモデルのプロパティ変更通知。
        /// </summary>
        private void RelationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "AxisMonitors")
            {
                return;
            }

            this.RaisePropertyChanged("AxisMonitors");
        }

        #endregion
    }
}

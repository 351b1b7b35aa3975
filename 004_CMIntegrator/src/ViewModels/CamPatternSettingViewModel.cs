using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Livet.Commands;
using Livet.Messaging;

using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Properties;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// カムパターン設定画面のViewModel
    /// (カムパターンのタブ、位相設定表、グラフの表示切替と、カムの追加・削除・コピー・番号変更、
    ///  分解能の変更、区間の挿入・調整の各ダイアログ)
    /// </summary>
    public class CamPatternSettingViewModel : ViewModelBase
    {
        #region 定数定義

        /// <summary>
        /// カム番号の上限(カム番号は 1 ～ 256)
        /// </summary>
        private const int MAX_CAM_NUMBER = 256;

        /// <summary>
        /// カム追加ダイアログのメッセージキー
        /// </summary>
        public const string MESSAGE_KEY_CAM_ADD = "ShowCamPatternCamAdd";

        /// <summary>
        /// カムコピーダイアログのメッセージキー
        /// </summary>
        public const string MESSAGE_KEY_CAM_COPY = "ShowCamPatternCamCopy";

        /// <summary>
        /// カム番号変更ダイアログのメッセージキー
        /// </summary>
        public const string MESSAGE_KEY_CAM_CHANGE_NUMBER = "ShowCamPatternCamChangeNumber";

        /// <summary>
        /// カム削除確認のメッセージキー
        /// </summary>
        public const string MESSAGE_KEY_CAM_DELETE = "ConfirmCamPatternCamDelete";

        /// <summary>
        /// 分解能ダイアログのメッセージキー
        /// </summary>
        public const string MESSAGE_KEY_RESOLUTION = "ShowCamPatternResolution";

        /// <summary>
        /// 区間挿入ダイアログのメッセージキー
        /// </summary>
        public const string MESSAGE_KEY_SECTION_INSERT = "ShowCamPatternSectionInsert";

        /// <summary>
        /// 区間調整ダイアログのメッセージキー
        /// </summary>
        public const string MESSAGE_KEY_SECTION_ADJUST = "ShowCamPatternSectionAdjust";

        #endregion

        #region フィールド

        /// <summary>
        /// カムパターン設定ビューモデルリスト(カムパターンの一覧と選択中のカム)
        /// </summary>
        private CamPatternSettingViewModelList m_camPatternSettingVML;

        /// <summary>
        /// カム削除確認の文言
        /// </summary>
        private string m_camDeleteDialogText = string.Empty;

        /// <summary>ビューへの要求：カムタブの挿入</summary>
        private readonly ViewCommand m_cmdInsertTab = new ViewCommand();

        /// <summary>ビューへの要求：カムタブの削除</summary>
        private readonly ViewCommand m_cmdDeleteTab = new ViewCommand();

        /// <summary>ビューへの要求：カムタブの移動(カム番号変更)</summary>
        private readonly ViewCommand m_cmdChangeTab = new ViewCommand();

        /// <summary>ビューへの要求：位相設定表のセル選択</summary>
        private readonly ViewCommand m_cmdSelectCell = new ViewCommand();

        /// <summary>ビューへの要求：位相設定表が編集するグラフのビューモデルの設定</summary>
        private readonly ViewCommand m_cmdSetGraphViewmodel = new ViewCommand();

        private ViewModelCommand m_cmdResolution;
        private ViewModelCommand m_cmdCamAdd;
        private ViewModelCommand m_cmdCamDelete;
        private ViewModelCommand m_cmdCamCopy;
        private ViewModelCommand m_cmdCamNumberChange;
        private ViewModelCommand m_cmdSectionInsert;
        private ViewModelCommand m_cmdSectionAdjust;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CamPatternSettingViewModel()
        {
            m_camPatternSettingVML = new CamPatternSettingViewModelList();
            m_camPatternSettingVML.CamPatternVM = this;

            // カム曲線(補正後の変位)は初めから表示する
            m_camPatternSettingVML.VisibleAdjust = Visibility.Visible;

            if (App.Doc != null)
            {
                App.Doc.CamPatternView = this;
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// カムパターン設定ビューモデルリスト
        /// </summary>
        public CamPatternSettingViewModelList CamPatternSettingVML
        {
            get { return m_camPatternSettingVML; }
        }

        /// <summary>
        /// カム削除確認の文言(選択中のカム番号入り)
        /// </summary>
        public string CamDeleteDialogText
        {
            get { return m_camDeleteDialogText; }
            set
            {
                if (m_camDeleteDialogText == value)
                {
                    return;
                }
                m_camDeleteDialogText = value;
                RaisePropertyChanged("CamDeleteDialogText");
            }
        }

        /// <summary>
        /// 補正後のカム曲線を表示するか
        /// </summary>
        public bool IsVisibleAdjust
        {
            get { return m_camPatternSettingVML.VisibleAdjust == Visibility.Visible; }
            set
            {
                m_camPatternSettingVML.VisibleAdjust = value ? Visibility.Visible : Visibility.Hidden;
                RaisePropertyChanged("IsVisibleAdjust");
            }
        }

        /// <summary>
        /// 速度曲線を表示するか
        /// </summary>
        public bool IsVisibleVelocity
        {
            get { return m_camPatternSettingVML.VisibleVelocity == Visibility.Visible; }
            set
            {
                m_camPatternSettingVML.VisibleVelocity = value ? Visibility.Visible : Visibility.Hidden;
                RaisePropertyChanged("IsVisibleVelocity");
            }
        }

        /// <summary>
        /// 加速度曲線を表示するか
        /// </summary>
        public bool IsVisibleAccel
        {
            get { return m_camPatternSettingVML.VisibleAccel == Visibility.Visible; }
            set
            {
                m_camPatternSettingVML.VisibleAccel = value ? Visibility.Visible : Visibility.Hidden;
                RaisePropertyChanged("IsVisibleAccel");
            }
        }

        /// <summary>
        /// 躍度(LIVELY)曲線を表示するか
        /// </summary>
        public bool IsVisibleLively
        {
            get { return m_camPatternSettingVML.VisibleLively == Visibility.Visible; }
            set
            {
                m_camPatternSettingVML.VisibleLively = value ? Visibility.Visible : Visibility.Hidden;
                RaisePropertyChanged("IsVisibleLively");
            }
        }

        #endregion

        #region ビューへの要求コマンド

        /// <summary>
        /// カムタブを挿入する(パラメータ: Tuple&lt;CamPatternViewModel, 挿入位置&gt;)
        /// </summary>
        public ViewCommand InsertTabCommand
        {
            get { return m_cmdInsertTab; }
        }

        /// <summary>
        /// カムタブを削除する(パラメータ: タブの位置)
        /// </summary>
        public ViewCommand DeleteTabCommand
        {
            get { return m_cmdDeleteTab; }
        }

        /// <summary>
        /// カムタブを移す(パラメータ: Tuple&lt;元の位置, CamPatternViewModel, 新しい位置&gt;)
        /// </summary>
        public ViewCommand ChangeTabCommand
        {
            get { return m_cmdChangeTab; }
        }

        /// <summary>
        /// 位相設定表のセルを選択する(パラメータ: Tuple&lt;行, 列&gt;)
        /// </summary>
        public ViewCommand SelectCellCommand
        {
            get { return m_cmdSelectCell; }
        }

        /// <summary>
        /// 位相設定表が編集するグラフのビューモデルを設定する(パラメータ: CamPatternChartGraphViewModel、無ければ null)
        /// </summary>
        public ViewCommand SetGraphViewmodelCommand
        {
            get { return m_cmdSetGraphViewmodel; }
        }

        #endregion

        #region ボタンのコマンド

        /// <summary>
        /// 分解能変更
        /// </summary>
        public ViewModelCommand ResolutionCommand
        {
            get
            {
                if (m_cmdResolution == null)
                {
                    m_cmdResolution = new ViewModelCommand(this.ExecuteResolution, this.CanExecuteResolution);
                }
                return m_cmdResolution;
            }
        }

        /// <summary>
        /// カム追加
        /// </summary>
        public ViewModelCommand CamAddCommand
        {
            get
            {
                if (m_cmdCamAdd == null)
                {
                    m_cmdCamAdd = new ViewModelCommand(this.ExecuteCamAdd, m_camPatternSettingVML.CanCamAdd);
                }
                return m_cmdCamAdd;
            }
        }

        /// <summary>
        /// カム削除
        /// </summary>
        public ViewModelCommand CamDeleteCommand
        {
            get
            {
                if (m_cmdCamDelete == null)
                {
                    m_cmdCamDelete = new ViewModelCommand(this.ExecuteCamDelete, m_camPatternSettingVML.CanCamDelete);
                }
                return m_cmdCamDelete;
            }
        }

        /// <summary>
        /// カムコピー
        /// </summary>
        public ViewModelCommand CamCopyCommand
        {
            get
            {
                if (m_cmdCamCopy == null)
                {
                    m_cmdCamCopy = new ViewModelCommand(this.ExecuteCamCopy, m_camPatternSettingVML.CanCamCopy);
                }
                return m_cmdCamCopy;
            }
        }

        /// <summary>
        /// カム番号変更
        /// </summary>
        public ViewModelCommand CamNumberChangeCommand
        {
            get
            {
                if (m_cmdCamNumberChange == null)
                {
                    m_cmdCamNumberChange = new ViewModelCommand(this.ExecuteCamNumberChange, m_camPatternSettingVML.CanCamNumberChange);
                }
                return m_cmdCamNumberChange;
            }
        }

        /// <summary>
        /// 区間挿入
        /// </summary>
        public ViewModelCommand SectionInsertCommand
        {
            get
            {
                if (m_cmdSectionInsert == null)
                {
                    m_cmdSectionInsert = new ViewModelCommand(this.ExecuteSectionInsert, m_camPatternSettingVML.CanSectionInsert);
                }
                return m_cmdSectionInsert;
            }
        }

        /// <summary>
        /// 区間調整
        /// </summary>
        public ViewModelCommand SectionAdjustCommand
        {
            get
            {
                if (m_cmdSectionAdjust == null)
                {
                    m_cmdSectionAdjust = new ViewModelCommand(this.ExecuteSectionAdjust, m_camPatternSettingVML.CanSectionAdjust);
                }
                return m_cmdSectionAdjust;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// カムパターンを初期化する(カムパターン無し、グラフ背景のみの表示に戻す)
        /// 分解能と最大カム数はそのまま(プロジェクトから読んだ値を保つ)
        /// </summary>
        public override void Initialize()
        {
            // タブを後ろから削除
            for (int index = m_camPatternSettingVML.CamPatternList.Count - 1; index >= 0; index--)
            {
                m_cmdDeleteTab.Execute(index, null);
            }
            m_camPatternSettingVML.CamPatternList.Clear();

            m_camPatternSettingVML.SelectedPrevIndex = -1;
            m_camPatternSettingVML.SelectedIndex = -1;
            m_camPatternSettingVML.tabCamPattern_SelectionChangedAction();
            m_camPatternSettingVML.UpdateSettableAdjustCount();
            m_camPatternSettingVML.CamPatternChartGraphBackVM.VisibleGrid = Visibility.Visible;

            this.CamDeleteDialogText = string.Empty;
            this.RaiseCanExecuteButtons();
        }

        /// <summary>
        /// ボタンの実行可否を更新する
        /// </summary>
        public void RaiseCanExecuteButtons()
        {
            this.ResolutionCommand.RaiseCanExecuteChanged();
            this.CamAddCommand.RaiseCanExecuteChanged();
            this.CamDeleteCommand.RaiseCanExecuteChanged();
            this.CamCopyCommand.RaiseCanExecuteChanged();
            this.CamNumberChangeCommand.RaiseCanExecuteChanged();
            this.SectionInsertCommand.RaiseCanExecuteChanged();
            this.SectionAdjustCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// 使われていないカム番号の一覧
        /// </summary>
        private List<int> GetUnusedCamNumbers()
        {
            List<int> usedNumbers = m_camPatternSettingVML.CamPatternList.Select(x => x.CamNumber).ToList();
            return Enumerable.Range(1, MAX_CAM_NUMBER).Where(x => !usedNumbers.Contains(x)).ToList();
        }

        /// <summary>
        /// カムパターンが編集されたことを記録する
        /// </summary>
        private void SetEdited()
        {
            if (App.Doc == null)
            {
                return;
            }

            App.Doc.IsEdit = true;
            if (App.Doc.Initial != null)
            {
                App.Doc.Initial.CamPatternSettingChangedState = InitialDatas.ChangedState.ChangedFromInitial;
            }
        }

        /// <summary>
        /// 選択中のカムの位相設定表とグラフを表示し直す
        /// </summary>
        private void UpdateSelectedCam()
        {
            if (0 <= m_camPatternSettingVML.SelectedIndex)
            {
                m_camPatternSettingVML.SelectedGraphViewModel.UpdateDrawAllData();
                m_camPatternSettingVML.tabCamPattern_SelectionChangedAction();
            }
        }

        #endregion

        #region コマンドの処理

        #region 分解能

        /// <summary>
        /// 分解能ダイアログを表示し、選ばれた分解能に変更する
        /// </summary>
        private void ExecuteResolution()
        {
            try
            {
                CamPatternResolutionViewModel viewModel = new CamPatternResolutionViewModel();
                viewModel.ID = CommonConst.RESOLUTION_DICTIONARY.FirstOrDefault(x => x.Value == m_camPatternSettingVML.Resolution).Key;
                viewModel.CurrentCamCount = m_camPatternSettingVML.CamPatternList.Count;
                viewModel.MaxAxis = App.MAX_AXIS;

                this.Messenger.Raise(new TransitionMessage(viewModel, MESSAGE_KEY_RESOLUTION));

                if (!viewModel.Result)
                {
                    return;
                }

                ushort resolution;
                if (!CommonConst.RESOLUTION_DICTIONARY.TryGetValue(viewModel.ID, out resolution) ||
                    resolution == m_camPatternSettingVML.Resolution)
                {
                    return;
                }

                // 全カムの分解能を変更する
                m_camPatternSettingVML.Resolution = resolution;
                m_camPatternSettingVML.MaxCams = viewModel.MaxCams;
                this.SetEdited();

                this.UpdateSelectedCam();
                this.RaiseCanExecuteButtons();
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
        }

        /// <summary>
        /// 分解能を変更できるか
        /// </summary>
        private bool CanExecuteResolution()
        {
            return m_camPatternSettingVML.IsCamPatternSettingViewVisible();
        }

        #endregion

        #region カム追加・削除・コピー・番号変更

        /// <summary>
        /// カム追加ダイアログを表示し、選ばれた番号のカムを追加する
        /// </summary>
        private void ExecuteCamAdd()
        {
            try
            {
                CamPatternCamAddViewModel viewModel = new CamPatternCamAddViewModel();
                viewModel.AddableCamNumbers = this.GetUnusedCamNumbers();

                this.Messenger.Raise(new TransitionMessage(viewModel, MESSAGE_KEY_CAM_ADD));

                if (!viewModel.Result)
                {
                    return;
                }

                m_camPatternSettingVML.AddNewCam(viewModel.AddCamNumber);
                this.SetEdited();
                this.RaiseCanExecuteButtons();
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
        }

        /// <summary>
        /// 削除を確認し、選択中のカムを削除する
        /// </summary>
        private void ExecuteCamDelete()
        {
            try
            {
                ConfirmationMessage message = new ConfirmationMessage(this.CamDeleteDialogText,
                    CommonConst.ERROR_TITLE_MSG_CMINTEGRATOR,
                    MessageBoxImage.Question,
                    MessageBoxButton.YesNo,
                    MESSAGE_KEY_CAM_DELETE);

                this.Messenger.Raise(message);

                if (message.Response != true)
                {
                    return;
                }

                m_camPatternSettingVML.DeleteCam();
                this.SetEdited();
                this.RaiseCanExecuteButtons();
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
        }

        /// <summary>
        /// カムコピーダイアログを表示し、選択中のカムを選ばれた番号へコピーする
        /// </summary>
        private void ExecuteCamCopy()
        {
            try
            {
                CamPatternCamCopyViewModel viewModel = new CamPatternCamCopyViewModel();
                viewModel.SrcCamNumber = m_camPatternSettingVML.SelectedCamNumber;
                viewModel.CopyableCamNumbers = this.GetUnusedCamNumbers();

                this.Messenger.Raise(new TransitionMessage(viewModel, MESSAGE_KEY_CAM_COPY));

                if (!viewModel.Result)
                {
                    return;
                }

                m_camPatternSettingVML.CopyCam(viewModel.SrcCamNumber, viewModel.DestCamNumber);
                this.SetEdited();
                this.RaiseCanExecuteButtons();
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
        }

        /// <summary>
        /// カム番号変更ダイアログを表示し、選択中のカムの番号を変更する
        /// </summary>
        private void ExecuteCamNumberChange()
        {
            try
            {
                CamPatternCamChangeNumberViewModel viewModel = new CamPatternCamChangeNumberViewModel();
                viewModel.ChangeableCamNumbers = this.GetUnusedCamNumbers();

                this.Messenger.Raise(new TransitionMessage(viewModel, MESSAGE_KEY_CAM_CHANGE_NUMBER));

                if (!viewModel.Result)
                {
                    return;
                }

                m_camPatternSettingVML.ChangeCamNumber(viewModel.ChangeCamNumber);
                this.CamDeleteDialogText = string.Format(Resources.DM6004_02_00010, m_camPatternSettingVML.SelectedCamNumber);
                this.SetEdited();
                this.RaiseCanExecuteButtons();
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
        }

        #endregion

        #region 区間挿入・調整

        /// <summary>
        /// 区間挿入ダイアログを表示し、選択中のカムに区間を挿入する
        /// </summary>
        private void ExecuteSectionInsert()
        {
            try
            {
                if (m_camPatternSettingVML.SelectedCam == null)
                {
                    return;
                }

                CamPatternSectionInsertViewModel viewModel = new CamPatternSectionInsertViewModel();
                viewModel.Cam = m_camPatternSettingVML.SelectedCam;

                this.Messenger.Raise(new TransitionMessage(viewModel, MESSAGE_KEY_SECTION_INSERT));

                if (!viewModel.Result)
                {
                    return;
                }

                // 挿入した区間を選択して表示し直す
                m_camPatternSettingVML.CamPatternList[m_camPatternSettingVML.SelectedIndex].Row = viewModel.InsertedSectionNumber;
                this.SetEdited();
                this.UpdateSelectedCam();
                this.RaiseCanExecuteButtons();
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
        }

        /// <summary>
        /// 区間調整ダイアログを表示する(選択中の区間の補正位置データを編集する)
        /// </summary>
        private void ExecuteSectionAdjust()
        {
            try
            {
                int selectedIndex = m_camPatternSettingVML.SelectedIndex;
                if (m_camPatternSettingVML.SelectedCam == null)
                {
                    return;
                }

                CamPatternChartGraphViewModel graphViewModel = m_camPatternSettingVML.SelectedGraphViewModel;
                CCam cam = m_camPatternSettingVML.SelectedCam;

                // 編集前の状態を控える(キャンセルで戻す)
                CCam backup = new CCam(cam);

                CamPatternSectionAdjustViewModel viewModel = new CamPatternSectionAdjustViewModel();
                viewModel.GraphViewModel = graphViewModel;

                // 調整中の点をグラフに示す
                graphViewModel.VisibleAdjustmentPoint = Visibility.Visible;
                this.Messenger.Raise(new TransitionMessage(viewModel, MESSAGE_KEY_SECTION_ADJUST));
                graphViewModel.VisibleAdjustmentPoint = Visibility.Hidden;

                if (viewModel.Result)
                {
                    this.SetEdited();
                }
                else
                {
                    m_camPatternSettingVML.CamPatternList[selectedIndex].Cam = backup;
                }

                this.UpdateSelectedCam();
                m_camPatternSettingVML.UpdateSettableAdjustCount();
                this.RaiseCanExecuteButtons();
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
        }

        #endregion

        #endregion

        #region 内部クラス

        /// <summary>
        /// ビューへの操作要求コマンド
        /// (ビューモデルからタブや表の操作を頼む。ビューが Requested を受けて処理する)
        /// </summary>
        public sealed class ViewCommand : ICommand
        {
            /// <summary>
            /// 操作が要求された(パラメータは要求の内容)
            /// </summary>
            public event EventHandler<ViewCommandEventArgs> Requested;

            /// <summary>
            /// 常に実行できる
            /// </summary>
            event EventHandler ICommand.CanExecuteChanged
            {
                add { }
                remove { }
            }

            /// <summary>
            /// 常に実行できる
            /// </summary>
            public bool CanExecute(object p_parameter)
            {
                return true;
            }

            /// <summary>
            /// 操作を要求する
            /// </summary>
            /// <param name="p_parameter">要求の内容</param>
            public void Execute(object p_parameter)
            {
                this.Execute(p_parameter, null);
            }

            /// <summary>
            /// 操作を要求する
            /// </summary>
            /// <param name="p_parameter">要求の内容</param>
            /// <param name="p_target">要求先(使わない。受けるのは Requested を購読しているビュー)</param>
            public void Execute(object p_parameter, IInputElement p_target)
            {
                EventHandler<ViewCommandEventArgs> handler = this.Requested;
                if (handler != null)
                {
                    handler(this, new ViewCommandEventArgs(p_parameter));
                }
            }
        }

        /// <summary>
        /// ビューへの操作要求の内容
        /// </summary>
        public sealed class ViewCommandEventArgs : EventArgs
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="p_parameter">要求の内容</param>
            public ViewCommandEventArgs(object p_parameter)
            {
                this.Parameter = p_parameter;
            }

            /// <summary>
            /// 要求の内容
            /// </summary>
            public object Parameter { get; private set; }
        }

        #endregion
    }
}

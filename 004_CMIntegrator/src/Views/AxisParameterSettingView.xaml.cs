using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

using Infragistics.Windows.DataPresenter;

using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// AxisParameterSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class AxisParameterSettingView : UserControl
    {
        #region フィールド
        /// <summary>
        /// 表示中のビューモデル
        /// </summary>
        private AxisParameterSettingViewModel m_viewModel;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// (DataContext のビューモデルは XAML で作る)
        /// </summary>
        public AxisParameterSettingView()
        {
            InitializeComponent();

            this.DataContextChanged += this.AxisParameterSettingView_DataContextChanged;
            // ビューモデルは XAML で作られ、InitializeComponent の中で設定済み
            this.AxisParameterSettingView_DataContextChanged(this, new DependencyPropertyChangedEventArgs());
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 選択肢の列にビューモデルの選択肢を設定する
        /// </summary>
        private void SetComboBoxItems()
        {
            this.SetItems("UnitSetting", m_viewModel.AxisCoordinateUnitItems);
            this.SetItems("CwCcwDirectionSetting", m_viewModel.CwCcwDirectionPatternItems);
            this.SetItems("LimitSwitch", m_viewModel.EnabledDisabledItems);
            this.SetItems("LimitSwitchConnection", m_viewModel.LimitSwitchConnectionPatternItems);
            this.SetItems("LimitPlusLogic", m_viewModel.SwitchLogicItems);
            this.SetItems("LimitMinusLogic", m_viewModel.SwitchLogicItems);
            this.SetItems("SoftLimitPositioningEnabled", m_viewModel.EnabledDisabledItems);
            this.SetItems("SoftLimitOriginReturnEnabled", m_viewModel.EnabledDisabledItems);
            this.SetItems("SoftLimitJogEnabled", m_viewModel.EnabledDisabledItems);
            this.SetItems("AuxiliaryOutput", m_viewModel.AuxiliaryOutputModeItems);
            this.SetItems("MoveDistanceCheckOperation", m_viewModel.CheckOperationItems);
            this.SetItems("TorqueJudgementFlag", m_viewModel.JudgementPatternItems);
            this.SetItems("ActualSpeedJudgementFlag", m_viewModel.JudgementPatternItems);
            this.SetItems("ActualSpeedJudgementValueUnit", m_viewModel.JudgementValueUnitItems);
            this.SetItems("OriginReturnCode", m_viewModel.ReturnCodeItems);
            this.SetItems("NearOriginLogic", m_viewModel.SwitchLogicItems);
            this.SetItems("OriginReturnDirection", m_viewModel.ReturnDirectionItems);
            this.SetItems("JogSpeedUpDownPattern", m_viewModel.SpeedUpDownPatternItems);
            this.SetItems("JPointOperationSetting", m_viewModel.SpeedUpDownPatternItems);
        }

        /// <summary>
        /// 指定した選択肢の列に選択肢を設定する
        /// </summary>
        /// <param name="p_fieldName">列名</param>
        /// <param name="p_items">選択肢</param>
        private void SetItems(string p_fieldName, IEnumerable p_items)
        {
            ComboBoxField field = this.xamGrid.FieldLayouts[0].Fields[p_fieldName] as ComboBoxField;
            if (field != null)
            {
                field.ItemsSource = p_items;
            }
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// ビューモデルが設定された時のイベントハンドラ
        /// </summary>
        private void AxisParameterSettingView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (m_viewModel != null)
            {
                m_viewModel.AxisSelectChange -= this.viewmodel_AxisSelectChange;
            }

            m_viewModel = this.DataContext as AxisParameterSettingViewModel;
            if (m_viewModel == null)
            {
                return;
            }

            m_viewModel.AxisSelectChange += this.viewmodel_AxisSelectChange;
            this.SetComboBoxItems();
        }

        /// <summary>
        /// 軸の選択状態が変わった時に表示を更新する
        /// </summary>
        private void viewmodel_AxisSelectChange(object sender, EventArgs e)
        {
            this.xamGrid.UpdateGrid();
        }
        #endregion
    }
}

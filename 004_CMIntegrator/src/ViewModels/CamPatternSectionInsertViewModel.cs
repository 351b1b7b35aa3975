/*
 * Inserts a new section into a cam at a phase the user enters as text. Assigning Cam fills the
 * displayed allowed-range text. IDataErrorInfo flags StartPhase while it is unparsable or out of
 * range. ExecuteOK validates again, converts the phase to a resolution point with the cam's phase
 * shift removed, and rejects a point where a section already exists. It then inserts a new section
 * after the first section whose insertable range contains the point and records its number in
 * InsertedSectionNumber.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using CMIntegrator.Common;
using CMIntegrator.Properties;
using System.Windows.Controls;


namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// カムパターン　カム区間挿入
    /// </summary>
    public class CamPatternSectionInsertViewModel : ViewModelBase, IDataErrorInfo
    {
        #region  Fields
        
        /// <summary>
        /// DialogResult
        /// </summary>
        private bool m_result;
        
        /// <summary>
        /// 指定可能入力範囲フォーマット
        /// </summary>
        private static readonly string INPUT_RANGE_FORMAT = Resources.DM6004_01_00010;

        /// <summary>
        /// カム
        /// </summary>
        private CCam m_cam;

        /// <summary>
        /// 指定可能入力範囲
        /// </summary>
        private string m_inputRange = string.Empty;

        /// <summary>
        /// 開始位相
        /// </summary>
        private string m_startPhase = string.Empty;

        #endregion  --Fields--

        #region  Constructors

        /// <summary>
        /// 新しいInstanceのInitialize
        /// </summary>
        public CamPatternSectionInsertViewModel()
        {
        }

        #endregion  --Constructors--

        #region  Properties

        /// <summary>
        /// DialogResult
        /// </summary>
        public bool Result
        {
            get
            {
                return this.m_result;
            }
            set
            {
                this.m_result = value;
            }
        }

        /// <summary>
        /// 指定可能入力範囲
        /// </summary>
        public string InputRange
        {
            get
            {
                return this.m_inputRange;
            }
            set
            {
                if (this.m_inputRange != value)
                {
                    this.m_inputRange = value;
                    this.RaisePropertyChanged("InputRange");
                }
            }
        }

        /// <summary>
        /// カム
        /// </summary>
        public CCam Cam
        {
            get
            {
                return m_cam;
            }
            set
            {
                // The value is dereferenced right away, so null is not allowed. InputRange is
                // recomputed on every assignment.
                m_cam = value;

                string startParcent = string.Empty;
                string endParcent = string.Empty;
                m_cam.GetInsertSectionPhaseRangeParcentString(out startParcent, out endParcent);
                // The resource string is used as a format string, with {0} as the start percent
                // and {1} as the end percent.
                this.InputRange = string.Format(INPUT_RANGE_FORMAT, startParcent, endParcent);
            }
        }

        /// <summary>
        /// 開始位相
        /// </summary>
        public string StartPhase
        {
            get
            {
                return this.m_startPhase;
            }
            set
            {
                if (this.m_startPhase != value)
                {
                    this.m_startPhase = value;
                    this.RaisePropertyChanged("StartPhase");
                }
            }
        }

        /// <summary>
        /// フォーカスを移動させるコマンド(Trigger用)
        /// </summary>
        public RoutedCommand SetFocusCommand{ get; set; }

        /// <summary>
        /// 挿入で作成した区間の区間番号
        /// </summary>
        public int InsertedSectionNumber { get; private set; }

        /// <summary>
        /// 開始位相用InputTextBox
        /// </summary>
        public TextBox InputTextBox{ get; set; }

        #endregion  --Properties--


        #region  IDataErrorInfo

        /// <summary>
        /// 現在のオブジェクト全体のエラーメッセージ。
        /// このコンテキストでは、通常はサポートされません。
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// オブジェクトの指定したプロパティのエラーメッセージ。
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "StartPhase":
                        // Only StartPhase is validated. Unparsable text fails before Cam is used,
                        // but any numeric text needs Cam to be set.
                        if (!ValidateInputRange())
                        {
                            return Resources.DM6004_03_00010;
                        }
                        break;
                }
                return string.Empty;
            }
        }

        #endregion


        #region  ExecuteCommands

        #region  OK

        /// <summary>
        /// InputTextBox must be assigned before OK runs, or Focus throws.
        /// </summary>
        protected override void ExecuteOK()
        {
            //入力ミス検出を行うため、テキストボックスにフォーカスを戻す。
            InputTextBox.Focus();

            //入力チェック
            if (!ValidateInputRange())
            {
                // The check is repeated here because OK can be pressed while a binding error is
                // still showing.
                ShowMessageBox(Resources.DM6004_03_00010, CommonConst.ERROR_TITLE_MSG_CMINTEGRATOR, MessageBoxImage.Warning);
                return;
            }

            //カム区間挿入
            double phase = Convert.ToDouble(this.StartPhase);
            ushort phaseSetting = Cam.ConvPhaseDoubleToUshort(phase);
            ushort resolution = Convert.ToUInt16(Cam.GetResolution());
            // The calculation is done in int and wrapped into 0..resolution-1. For example,
            // resolution 1024, point 5 and shift 10 give (5-10+1024)%1024 = 1019.
            phaseSetting = (ushort)((phaseSetting - Cam.PhaseShift + resolution) % resolution);
            if (Cam.CheckSectionExist(phaseSetting))
            {
                ShowMessageBox(Resources.DM6004_01_00020, CommonConst.ERROR_TITLE_MSG_CMINTEGRATOR, MessageBoxImage.Warning);
                return;
            }

            //任意位相設定する区間を求める
            bool result = false;
            int num = Cam.GetSectionNum();
            // Sections are scanned in order and the first one whose inclusive insertable range
            // contains the point is used.
            for (int sectionNumber = 0; sectionNumber < num; sectionNumber++)
            {
                ushort startInsPhase = 0, endInsPhase = 0;
                Cam.GetInsertSectionPhaseRangePoint(sectionNumber, out startInsPhase, out endInsPhase);
                if (startInsPhase <= phaseSetting && phaseSetting <= endInsPhase)
                {
                    //位相入力が指定した区間にある場合該当区間の軸設置調整をクリアする
                    Cam.SetAdjustFlg(sectionNumber, 0);

                    //挿入を行う（任意位相を含んだ区間の次にある区間番号へ区間を挿入する）
                    InsertedSectionNumber = sectionNumber + CommonConst.PLUS_1;

                    // The new section takes the next index. For example, a point inside section 2
                    // creates section 3, which the caller can read from InsertedSectionNumber
                    // after the dialog closes.
                    Cam.InsertSectionPhaseShort(InsertedSectionNumber, phaseSetting);
                    result = true;
                    break;
                }
            }
            if (!result)
            {
                // If no section contains the point, the same message as for invalid input is shown
                // and the dialog stays open.
                ShowMessageBox(Resources.DM6004_03_00010, CommonConst.ERROR_TITLE_MSG_CMINTEGRATOR, MessageBoxImage.Warning);
                return;
            }
            this.Result = true;
            this.ExecuteExit();
        }

        #endregion  --OK--
        #endregion  --ExecuteCommands--


        #region  Private

        private bool ValidateInputRange()
        {
            double startValue = 0;
            if (!double.TryParse(this.StartPhase, out startValue))
            {
                return false;
            }

            double startPhase = 0;
            double endPhase = 0;
            Cam.GetShiftPhaseRangeDouble(out startPhase, out endPhase);
            // The lower bound checked is 0, and the returned startPhase is not compared. The upper
            // bound allows 0.0005 of slack: with endPhase 100, the value 100.0004 passes and
            // 100.001 fails.
            if (startValue < 0 || endPhase + 0.0005 < startValue)
            {
                return false;
            }
            return true;
        }

        #endregion  --Private--

    }
}

/*
 * Shows and edits the per-point position adjustments of one section of the cam held by a chart
 * graph view model. Assigning GraphViewModel builds one AdjustmentBind row for each data point of
 * that section. The clear command, after a yes confirmation, resets the section's adjust flag and
 * recomputes the cam curve. It then redraws the graph and refreshes the existing rows in place.
 * UpdateForegroundColor marks a single row by its phase point, and OK sets Result and closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Livet.Commands;
using Livet.Messaging;
using CMIntegrator.Common;
using CMIntegrator.Properties;
using System.Windows;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// カムパターン　カムプロファイル調整
    /// </summary>
    public class CamPatternSectionAdjustViewModel :  ViewModelBase
    {
        #region  Fields
        
        /// <summary>
        /// ユーザ結果
        /// </summary>
        private bool m_result;

        /// <summary>
        /// グラフ制御ビューモデル
        /// </summary>
        private CamPatternChartGraphViewModel m_graphViewModel;

        /// <summary>
        /// 軸設置調整をクリアコマンド
        /// </summary>
        private ListenerCommand<ConfirmationMessage> m_cmdClearAdjust;

        /// <summary>
        /// 調整列
        /// </summary>
        private ObservableCollection<AdjustmentBind> m_adjustments = new ObservableCollection<AdjustmentBind>();


        #endregion  --Fields--

        #region  Properties

        /// <summary>
        /// ユーザ結果を取得or設定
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
        /// 調整列バインド：プロパティ
        /// </summary>
        public ObservableCollection<AdjustmentBind> Adjustments
        {
            get
            {
                return this.m_adjustments;
            }
            set
            {
                if (this.m_adjustments != value)
                {
                    this.m_adjustments = value;
                    this.RaisePropertyChanged("Adjustments");
                }
            }
        }

        /// <summary>
        /// グラフ制御ビューモデル
        /// </summary>
        public CamPatternChartGraphViewModel GraphViewModel
        {
            get
            {
                return this.m_graphViewModel;
            }
            set
            {
                this.m_graphViewModel = value;
                // Rows are rebuilt immediately on assignment, so the assigned view model must
                // already expose a usable Cam and SectionNumber. There is no null check.
                CreateAdjustments();
            }
        }

        /// <summary>
        /// 確認ダイヤログメッセージ：タイトル
        /// </summary>
        public string ConfirmDailogTitle
        {
            get
            {
                return CommonConst.ERROR_TITLE_MSG_CMINTEGRATOR;
            }
        }

        /// <summary>
        /// 軸設置調整をクリアコマンド：プロパティ
        /// </summary>
        public ListenerCommand<ConfirmationMessage> ClearAdjustCommand
        {
            get
            {
                if (this.m_cmdClearAdjust == null)
                {
                    // The command is created lazily on first read and then cached, so every
                    // binding gets the same instance.
                    this.m_cmdClearAdjust = new ListenerCommand<ConfirmationMessage>(this.ExecuteClearAdjust, this.CanExecuteClearAdjust);
                }
                return this.m_cmdClearAdjust;
            }
        }

        #endregion  --Properties--


        /// <summary>
        /// 軸設置調整をクリアコマンドの実行可能状態の判定を行います。
        /// </summary>
        public bool CanExecuteClearAdjust()
        {
            return true;
        }

        /// <summary>
        /// 軸設置調整をクリアコマンドの実行処理を行います。
        /// </summary>
        /// <param name="message">確認メッセージ</param>
        public void ExecuteClearAdjust(ConfirmationMessage message)
        {
            try
            {
                // Only an explicit yes proceeds. A missing response or a no leaves the cam
                // untouched.
                if (message.Response.HasValue)
                {
                    if (message.Response.Value)
                    {
                        // The curve must be recomputed after the flag changes and before the graph
                        // and rows read adjustment data, or they would show stale values.
                        m_graphViewModel.Cam.SetAdjustFlg(m_graphViewModel.SectionNumber, 0);
                        m_graphViewModel.Cam.UpdateCamCurve();

                        //調整グラフ表示
                        m_graphViewModel.UpdateDrawGraphData();

                        //調整列表示
                        uint sectionDataNum = m_graphViewModel.Cam.GetSectionDataNum(m_graphViewModel.SectionNumber);
                        ushort sectionStartPhasePoint = m_graphViewModel.Cam.GetSectionStartPhasePoint(m_graphViewModel.SectionNumber);
                        {
                            for (int i = 0; i < sectionDataNum; i++)
                            {
                                // Rows are updated by position: row i corresponds to phase point
                                // start+i, the same order CreateAdjustments used. The list
                                // therefore needs at least sectionDataNum rows built for this same
                                // section. Rounding matches creation: 7 digits, away from zero.
                                m_adjustments[i].Adjustment = Math.Round(m_graphViewModel.Cam.GetPosAdjustDataDouble(i + sectionStartPhasePoint), 7, MidpointRounding.AwayFromZero);
                            }
                        }
                        //先頭位置
                        m_graphViewModel.UpdateAdjustmentPoint();

                        //調整列表示
                        this.RaisePropertyChanged("Adjustments");

                    }
                }
            }
            catch(Exception ex)
            {
                // Any failure in the steps above is passed to ProcException with true and is not
                // rethrown. Steps already done, such as the cleared flag, stay applied.
                CommonFunc.ProcException(ex, true);
            }
        }

        public void UpdateForegroundColor(int p_phasePoint, bool p_isEditStart)
        {
            //調整列正常表示
            List<AdjustmentBind> adjustmentsReplaced = new List<AdjustmentBind>(m_adjustments);
            // The search runs on a copy. The caller must pass a phase point that exists among the
            // rows, because Find returns null otherwise and the chained call throws.
            adjustmentsReplaced.Find(delegate(AdjustmentBind p)
            {
                return p.PhasePoint == p_phasePoint;
            }).UpdateForegroundColor(p_isEditStart);

        }

        #region  ExecuteCommands

        #region  OK

        protected override void ExecuteOK()
        {
            this.Result = true;
            this.ExecuteExit();
        }

        #endregion  --OK--

        #endregion  --ExecuteCommands--


        #region  Dispose

        protected override void Dispose(bool disposing)
        {
            // After disposal the Adjustments property returns null.
            this.m_adjustments = null;
            base.Dispose(disposing);

        }

        #endregion


        /// <summary>
        /// 調整列作成
        /// </summary>
        private void CreateAdjustments()
        {
            ObservableCollection<AdjustmentBind> newAdjustments = new ObservableCollection<AdjustmentBind>();

            uint sectionDataNum = m_graphViewModel.Cam.GetSectionDataNum(m_graphViewModel.SectionNumber);
            // For example, a section starting at 100 with 3 points and PhaseShift 10 gives rows
            // for points 100 to 102, with percentages taken from 110 to 112. Each row keeps the
            // unshifted point, and the shifted point exists only for the displayed percent. The
            // ushort cast wraps values above 65535.
            ushort sectionStartPhasePoint = m_graphViewModel.Cam.GetSectionStartPhasePoint(m_graphViewModel.SectionNumber);

            //調整列初期値設定
            for (int i = sectionStartPhasePoint; i < (sectionStartPhasePoint + sectionDataNum); i++)
            {
                //データ点のフェーズポイントを計算する
                ushort newPhasePoint = (ushort)(i + m_graphViewModel.Cam.PhaseShift);
                //位相をパーセントに変換
                double parcentValue = m_graphViewModel.Cam.ConvPhasePointToParcent(newPhasePoint);
                //調整列に登録
                AdjustmentBind adjustment = new AdjustmentBind(this.m_graphViewModel, Math.Round(parcentValue, 7, MidpointRounding.AwayFromZero),
                    i, Math.Round(m_graphViewModel.Cam.GetPosAdjustDataDouble(i), 7, MidpointRounding.AwayFromZero));
                newAdjustments.Add(adjustment);
            }
            // A new instance always differs from the old one, so this assignment always raises
            // Adjustments.
            this.Adjustments = newAdjustments;
        }
    }
}

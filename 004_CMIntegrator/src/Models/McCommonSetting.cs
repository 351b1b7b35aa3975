namespace CMIntegrator.Models
{
    /// <summary>
    /// MC共通設定(機械共通パラメータ)クラス
    /// ユニット全体で1つの設定値を保持する。
    /// </summary>
    public class McCommonSetting : Model
    {
        #region 定数

        /// <summary>PDOエラー判定カウント閾値の初期値</summary>
        private const int DEFAULT_PDO_ERR_DECISION_COUNT_THRESHOLD = 3;

        /// <summary>全スレーブ参加待ち時間の初期値(s)</summary>
        private const int DEFAULT_ALL_PARTICIPATION_WAITING_TIME = 60;

        /// <summary>ツール操作監視時間の初期値(s) ※MewtocolManagerのタイムアウト初期値と同じ</summary>
        private const int DEFAULT_TOOLOPERATION_MONITOR_TIME = 30;

        #endregion

        #region フィールド

        /// <summary>PDOエラー判定カウント閾値</summary>
        private int m_numPdoErrDecisionCountThreshold = DEFAULT_PDO_ERR_DECISION_COUNT_THRESHOLD;

        /// <summary>全スレーブ参加待ち時間</summary>
        private int m_numAllParticipationWaitingTime = DEFAULT_ALL_PARTICIPATION_WAITING_TIME;

        /// <summary>エラー発生時の動作</summary>
        private ErrorOperation m_erroroccurOperation = ErrorOperation.AxisOperationContinue;

        /// <summary>減速停止時の動作</summary>
        private StopOperation m_delayStopOperation = StopOperation.DelayStop;

        /// <summary>RUN→PROG時の動作</summary>
        private PrgAction m_runPrgAction = PrgAction.ContinueOperation;

        /// <summary>CPUユニットへの異常通知</summary>
        private NotifyAbnormality m_notifyAbnormalityToCpuUnit = NotifyAbnormality.NotNotified;

        /// <summary>補間動作制御:P点動作</summary>
        private InterpolationOperationControl m_interpolationOperationControlPPointOperation = InterpolationOperationControl.AllowDirectionDeviation;

        /// <summary>モニタ値サイズ</summary>
        private ValueWordSize m_monitorValueSize = ValueWordSize.SizeIs1word;

        /// <summary>ツール操作監視時間</summary>
        private int m_numTooloperationMonitorTime = DEFAULT_TOOLOPERATION_MONITOR_TIME;

        /// <summary>ツール操作監視時間(退避値)</summary>
        private int m_numTooloperationMonitorTimeRestore = DEFAULT_TOOLOPERATION_MONITOR_TIME;

        /// <summary>ノードアドレス判別</summary>
        private EnumNodeAddressDiscrimination m_nodeAddressDiscrimination = EnumNodeAddressDiscrimination.FollowStationAddressSetting;

        /// <summary>EtherCAT通信周期</summary>
        private Commcycle m_etherCatCommcycle = Commcycle.cycle1000;

        /// <summary>版数確認</summary>
        private RevisionCheck m_revisioncheck = RevisionCheck.Disabled;

        /// <summary>EtherCAT通信監視(パケット要求監視)</summary>
        private EnabledDisabled m_ecpacketReqflg = EnabledDisabled.Disabled;

        /// <summary>EtherCAT通信監視(パケットモニタ実行)</summary>
        private ExecuteUnExecute m_ecpacketMonitorRun = ExecuteUnExecute.UnExecute;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// MC共通設定の生成
        /// </summary>
        public McCommonSetting()
        {
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// PDOエラー判定カウント閾値
        /// </summary>
        public int PdoErrDecisionCountThreshold
        {
            get
            {
                return this.m_numPdoErrDecisionCountThreshold;
            }
            set
            {
                if (this.m_numPdoErrDecisionCountThreshold == value)
                    return;

                this.m_numPdoErrDecisionCountThreshold = value;
                this.RaisePropertyChanged("PdoErrDecisionCountThreshold");
            }
        }

        /// <summary>
        /// 全スレーブ参加待ち時間(s)
        /// </summary>
        public int AllParticipationWaitingTime
        {
            get
            {
                return this.m_numAllParticipationWaitingTime;
            }
            set
            {
                if (this.m_numAllParticipationWaitingTime == value)
                    return;

                this.m_numAllParticipationWaitingTime = value;
                this.RaisePropertyChanged("AllParticipationWaitingTime");
            }
        }

        /// <summary>
        /// エラー発生時の動作
        /// </summary>
        public ErrorOperation ErroroccurOperation
        {
            get
            {
                return this.m_erroroccurOperation;
            }
            set
            {
                if (this.m_erroroccurOperation == value)
                    return;

                this.m_erroroccurOperation = value;
                this.RaisePropertyChanged("ErroroccurOperation");
            }
        }

        /// <summary>
        /// 減速停止時の動作
        /// </summary>
        public StopOperation DelayStopOperation
        {
            get
            {
                return this.m_delayStopOperation;
            }
            set
            {
                if (this.m_delayStopOperation == value)
                    return;

                this.m_delayStopOperation = value;
                this.RaisePropertyChanged("DelayStopOperation");
            }
        }

        /// <summary>
        /// CPUユニットがRUN→PROGモードに切り替わった時の動作
        /// </summary>
        public PrgAction RunPrgAction
        {
            get
            {
                return this.m_runPrgAction;
            }
            set
            {
                if (this.m_runPrgAction == value)
                    return;

                this.m_runPrgAction = value;
                this.RaisePropertyChanged("RunPrgAction");
            }
        }

        /// <summary>
        /// CPUユニットへの異常通知
        /// </summary>
        public NotifyAbnormality NotifyAbnormalityToCpuUnit
        {
            get
            {
                return this.m_notifyAbnormalityToCpuUnit;
            }
            set
            {
                if (this.m_notifyAbnormalityToCpuUnit == value)
                    return;

                this.m_notifyAbnormalityToCpuUnit = value;
                this.RaisePropertyChanged("NotifyAbnormalityToCpuUnit");
            }
        }

        /// <summary>
        /// 補間動作制御:P点動作
        /// </summary>
        public InterpolationOperationControl InterpolationOperationControlPPointOperation
        {
            get
            {
                return this.m_interpolationOperationControlPPointOperation;
            }
            set
            {
                if (this.m_interpolationOperationControlPPointOperation == value)
                    return;

                this.m_interpolationOperationControlPPointOperation = value;
                this.RaisePropertyChanged("InterpolationOperationControlPPointOperation");
            }
        }

        /// <summary>
        /// モニタ値サイズ
        /// 変更時は各軸パラメータのモニタ値サイズ依存項目(移動量チェック値・実速度判定値)を更新する。
        /// </summary>
        public ValueWordSize MonitorValueSize
        {
            get
            {
                return this.m_monitorValueSize;
            }
            set
            {
                if (this.m_monitorValueSize == value)
                    return;

                this.m_monitorValueSize = value;
                this.RaisePropertyChanged("MonitorValueSize");

                // 軸パラメータへMc共通設定の変更を反映する
                this.UpdateAxisParameterMonitorValueSize();
            }
        }

        /// <summary>
        /// ツール操作監視時間(s)
        /// </summary>
        public int TooloperationMonitorTime
        {
            get
            {
                return this.m_numTooloperationMonitorTime;
            }
            set
            {
                if (this.m_numTooloperationMonitorTime == value)
                    return;

                this.m_numTooloperationMonitorTime = value;
                this.RaisePropertyChanged("TooloperationMonitorTime");
            }
        }

        /// <summary>
        /// ツール操作監視時間の退避値(s)
        /// EtherCAT診断モード中に延長した監視時間を、終了時に元へ戻すために保持する。
        /// </summary>
        public int TooloperationMonitorTimeRestore
        {
            get
            {
                return this.m_numTooloperationMonitorTimeRestore;
            }
            set
            {
                this.m_numTooloperationMonitorTimeRestore = value;
            }
        }

        /// <summary>
        /// ノードアドレス判別
        /// </summary>
        public EnumNodeAddressDiscrimination NodeAddressDiscrimination
        {
            get
            {
                return this.m_nodeAddressDiscrimination;
            }
            set
            {
                if (this.m_nodeAddressDiscrimination == value)
                    return;

                this.m_nodeAddressDiscrimination = value;
                this.RaisePropertyChanged("NodeAddressDiscrimination");
            }
        }

        /// <summary>
        /// EtherCAT通信周期(μs)
        /// </summary>
        public Commcycle EtherCatCommcycle
        {
            get
            {
                return this.m_etherCatCommcycle;
            }
            set
            {
                if (this.m_etherCatCommcycle == value)
                    return;

                this.m_etherCatCommcycle = value;
                this.RaisePropertyChanged("EtherCatCommcycle");
            }
        }

        /// <summary>
        /// 版数確認
        /// </summary>
        public RevisionCheck Revisioncheck
        {
            get
            {
                return this.m_revisioncheck;
            }
            set
            {
                if (this.m_revisioncheck == value)
                    return;

                this.m_revisioncheck = value;
                this.RaisePropertyChanged("Revisioncheck");
            }
        }

        /// <summary>
        /// EtherCAT通信監視(パケット要求監視)
        /// </summary>
        public EnabledDisabled EcpacketReqflg
        {
            get
            {
                return this.m_ecpacketReqflg;
            }
            set
            {
                if (this.m_ecpacketReqflg == value)
                    return;

                this.m_ecpacketReqflg = value;
                this.RaisePropertyChanged("EcpacketReqflg");
            }
        }

        /// <summary>
        /// EtherCAT通信監視(パケットモニタ実行)
        /// </summary>
        public ExecuteUnExecute EcpacketMonitorRun
        {
            get
            {
                return this.m_ecpacketMonitorRun;
            }
            set
            {
                if (this.m_ecpacketMonitorRun == value)
                    return;

                this.m_ecpacketMonitorRun = value;
                this.RaisePropertyChanged("EcpacketMonitorRun");
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 設定値を初期値に戻す。
        /// 選択項目はユニットのメモリ初期値(0)に当たる選択肢、数値項目は既定値とする。
        /// </summary>
        public void InitializeParameter()
        {
            this.PdoErrDecisionCountThreshold = DEFAULT_PDO_ERR_DECISION_COUNT_THRESHOLD;
            this.AllParticipationWaitingTime = DEFAULT_ALL_PARTICIPATION_WAITING_TIME;
            this.ErroroccurOperation = ErrorOperation.AxisOperationContinue;
            this.DelayStopOperation = StopOperation.DelayStop;
            this.RunPrgAction = PrgAction.ContinueOperation;
            this.NotifyAbnormalityToCpuUnit = NotifyAbnormality.NotNotified;
            this.InterpolationOperationControlPPointOperation = InterpolationOperationControl.AllowDirectionDeviation;
            this.MonitorValueSize = ValueWordSize.SizeIs1word;
            this.TooloperationMonitorTime = DEFAULT_TOOLOPERATION_MONITOR_TIME;
            this.TooloperationMonitorTimeRestore = DEFAULT_TOOLOPERATION_MONITOR_TIME;
            this.NodeAddressDiscrimination = EnumNodeAddressDiscrimination.FollowStationAddressSetting;
            this.EtherCatCommcycle = Commcycle.cycle1000;
            this.Revisioncheck = RevisionCheck.Disabled;
            this.EcpacketReqflg = EnabledDisabled.Disabled;
            this.EcpacketMonitorRun = ExecuteUnExecute.UnExecute;
        }

        /// <summary>
        /// 全軸の軸パラメータにモニタ値サイズの変更を通知する
        /// (ドキュメント未生成時は何もしない)
        /// </summary>
        private void UpdateAxisParameterMonitorValueSize()
        {
            if (App.Doc == null || App.Doc.AxisList == null || App.Doc.McCommon != this)
            {
                return;
            }

            for (int axisIndex = 0; axisIndex < App.Doc.AxisList.Count; axisIndex++)
            {
                Axis axis = App.Doc.AxisList[axisIndex];
                if (axis != null && axis.Parameter != null)
                {
                    axis.Parameter.UpdateMonitorValueSize();
                }
            }
        }

        #endregion

        #region 列挙型

        /// <summary>
        /// EtherCAT通信周期(値はμs)
        /// </summary>
        public enum Commcycle
        {
            /// <summary>500μs</summary>
            cycle500 = 500,
            /// <summary>1ms</summary>
            cycle1000 = 1000,
            /// <summary>2ms</summary>
            cycle2000 = 2000,
            /// <summary>4ms</summary>
            cycle4000 = 4000,
        }

        /// <summary>
        /// エラー発生時の動作
        /// </summary>
        public enum ErrorOperation
        {
            /// <summary>軸動作継続</summary>
            AxisOperationContinue = 0,
            /// <summary>全軸停止</summary>
            StopAllaxe = 1,
        }

        /// <summary>
        /// 無効/有効
        /// </summary>
        public enum EnabledDisabled
        {
            /// <summary>無効</summary>
            Disabled = 0,
            /// <summary>有効</summary>
            Enabled = 1,
        }

        /// <summary>
        /// 実行/非実行
        /// </summary>
        public enum ExecuteUnExecute
        {
            /// <summary>停止(非実行)</summary>
            UnExecute = 0,
            /// <summary>実行</summary>
            Execute = 1,
        }

        /// <summary>
        /// 禁止/許可
        /// </summary>
        public enum PermitBan
        {
            /// <summary>禁止</summary>
            Ban = 0,
            /// <summary>許可</summary>
            Permit = 1,
        }

        /// <summary>
        /// 版数確認
        /// </summary>
        public enum RevisionCheck
        {
            /// <summary>無効</summary>
            Disabled = 0,
            /// <summary>全軸共通設定:以上</summary>
            AllAxesCommonSettings_GreaterEqual = 1,
            /// <summary>全軸共通設定:等しい</summary>
            AllAxesCommonSettings_Equal = 2,
            /// <summary>全軸共通設定:以下</summary>
            AllAxesCommonSettings_LesserEqual = 3,
            /// <summary>個別軸設定に従う</summary>
            IndividualAxisSetting = 4,
        }

        /// <summary>
        /// RUN→PROG時の動作
        /// </summary>
        public enum PrgAction
        {
            /// <summary>動作継続</summary>
            ContinueOperation = 0,
            /// <summary>減速停止</summary>
            DelayStop = 1,
            /// <summary>即時停止</summary>
            ImmediateStop = 2,
        }

        /// <summary>
        /// 異常の通知
        /// </summary>
        public enum NotifyAbnormality
        {
            /// <summary>通知しない</summary>
            NotNotified = 0,
            /// <summary>通知する</summary>
            ToNotify = 1,
        }

        /// <summary>
        /// 補間動作制御
        /// </summary>
        public enum InterpolationOperationControl
        {
            /// <summary>方向のずれを許可する</summary>
            AllowDirectionDeviation = 0,
            /// <summary>方向のずれを許可しない</summary>
            DisallowDirectionDeviation = 1,
        }

        /// <summary>
        /// モニタ値サイズ
        /// </summary>
        public enum ValueWordSize
        {
            /// <summary>1ワード</summary>
            SizeIs1word = 0,
            /// <summary>2ワード</summary>
            SizeIs2word = 1,
            /// <summary>1ワード(ハーフワード) ※SizeIs1wordと同値</summary>
            HalfWord = SizeIs1word,
            /// <summary>1ワード(拡張単位なし) ※SizeIs1wordと同値:実速度判定値を単位変換なしで扱い、単位選択を無効とする</summary>
            Expansion = SizeIs1word,
        }

        /// <summary>
        /// ノードアドレス判別
        /// </summary>
        public enum EnumNodeAddressDiscrimination
        {
            /// <summary>局アドレス設定に従う</summary>
            FollowStationAddressSetting = 0,
            /// <summary>スレーブの設定に従う</summary>
            FollowSettingOfSlave = 1,
        }

        /// <summary>
        /// パラメータ(RUN FB)の動作
        /// </summary>
        public enum RunOperation
        {
            /// <summary>全軸共通</summary>
            AllAxesCommon = 0,
            /// <summary>個別軸</summary>
            IndividualAxis = 1,
        }

        /// <summary>
        /// パラメータ(STOP)の動作
        /// </summary>
        public enum StopOperation
        {
            /// <summary>減速停止</summary>
            DelayStop = 0,
            /// <summary>瞬時停止</summary>
            MomentStop = 1,
        }

        /// <summary>
        /// AMPパラメータセット有無(PR157)
        /// </summary>
        public enum AmpParaSetExist
        {
            /// <summary>パラメータ設定なし</summary>
            ParameterSettingNo = 0,
            /// <summary>パラメータ設定あり</summary>
            ParameterSettingYes = 1,
        }

        #endregion
    }
}

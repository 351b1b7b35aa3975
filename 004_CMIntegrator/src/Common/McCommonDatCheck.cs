using System;

using CMIntegrator.Models;
using CMIntegrator.Properties;

namespace CMIntegrator.Common
{
    /// <summary>
    /// McParam.dat(機械共通パラメータ)検査クラス
    /// </summary>
    public class McCommonDatCheck
    {
        #region "パブリックメンバ"

        #region "メソッド"

        /// <summary>
        /// 機械共通パラメータの整合性をチェックする
        /// </summary>
        /// <param name="p_errorParamID">エラー項目ID</param>
        /// <param name="p_isEnableFirmDiffCheck">
        ///     ファームウェアバージョンによるデータ有効・無効チェックを行う場合:true、行わない場合:false
        /// </param>
        /// <returns>0：整合性あり、-1：整合性なし</returns>
        public int CheckConsistency(out int p_errorParamID, bool p_isEnableFirmDiffCheck)
        {
            int retVal = 0;
            p_errorParamID = -1;

            try
            {
                McCommonSetting mcCommon = App.Doc.McCommon;

                foreach (McCommonParamItemID id in Enum.GetValues(typeof(McCommonParamItemID)))
                {
                    if (IsEnableParam(id))
                    {
                        bool isFirmDiffError = false;
                        if (CheckParameterItem(mcCommon, id, p_isEnableFirmDiffCheck, out isFirmDiffError) != 0)
                        {
                            p_errorParamID = (int)id;
                            SetErrMessage(id, p_isEnableFirmDiffCheck && isFirmDiffError);
                            retVal = -1;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
                retVal = -1;
            }

            return retVal;
        }

        #endregion "メソッド"

        /// <summary>
        /// エラーメッセージを取得
        /// </summary>
        public string ErrMessage
        {
            get
            {
                return m_ErrMessage;
            }
        }

        #endregion "パブリックメンバ"

        #region "プライベートメンバ"

        #region "メンバフィールド"

        private string m_ErrMessage = string.Empty; // エラーメッセージ

        #endregion "メンバフィールド"

        #region "メンバ定義"

        /// <summary>
        /// 指定の設定項目をチェックする
        /// </summary>
        /// <param name="p_mcCommon">機械共通パラメータ</param>
        /// <param name="p_paramID">項目ID</param>
        /// <param name="p_isEnableFirmDiffCheck">ファームウェアバージョンによるチェックを行うか</param>
        /// <param name="p_isFirmDiffError">ファームウェアバージョンによる範囲でエラーとなった場合:true</param>
        /// <returns>0：正常、-1：異常</returns>
        private int CheckParameterItem(McCommonSetting p_mcCommon, McCommonParamItemID p_paramID, bool p_isEnableFirmDiffCheck, out bool p_isFirmDiffError)
        {
            int retVal = -1;
            p_isFirmDiffError = false;

            try
            {
                CommonConst.ItemType itemType = GetItemType(p_paramID);
                if (itemType == CommonConst.ItemType.ItemTypeNon || itemType == CommonConst.ItemType.ItemTypeSelNon)
                {
                    return 0;
                }

                object item = GetItemValue(p_paramID, p_mcCommon);
                if (IsItemRange(p_paramID, itemType, item, p_isEnableFirmDiffCheck, out p_isFirmDiffError))
                {
                    retVal = 0;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
                retVal = -1;
            }

            return retVal;
        }

        /// <summary>
        /// 指定IDの設定項目が有効かどうか判断する
        /// （全項目が共通かするものは不要）
        /// </summary>
        /// <param name="p_paramID">項目ID</param>
        /// <returns>True：有効、Flase：無効</returns>
        private bool IsEnableParam(McCommonParamItemID p_paramID)
        {
            bool retVal = false;
            try
            {
                switch (p_paramID)
                {
                    default:
                        retVal = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
            return retVal;
        }

        /// <summary>
        /// 指定項目のデータ種別を取得する
        /// </summary>
        /// <param name="p_paramID">対象項目ID</param>
        /// <returns>ItemTypeの種別</returns>
        private CommonConst.ItemType GetItemType(McCommonParamItemID p_paramID)
        {
            CommonConst.ItemType retVal = CommonConst.ItemType.ItemTypeNon;
            try
            {
                switch (p_paramID)
                {
                    case McCommonParamItemID.PdoErrDecisionCountThreshold:
                    case McCommonParamItemID.AllParticipationWaitingTime:
                    case McCommonParamItemID.TooloperationMonitorTime:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case McCommonParamItemID.ErroroccurOperation:
                    case McCommonParamItemID.DelayStopOperation:
                    case McCommonParamItemID.RunPrgAction:
                    case McCommonParamItemID.NotifyAbnormalityToCpuUnit:
                    case McCommonParamItemID.InterpolationOperationControlPPointOperation:
                    case McCommonParamItemID.MonitorValueSize:
                    case McCommonParamItemID.NodeAddressDiscrimination:
                    case McCommonParamItemID.EtherCatCommcycle:
                    case McCommonParamItemID.Revisioncheck:
                    case McCommonParamItemID.EcpacketReqflg:
                    case McCommonParamItemID.EcpacketMonitorRun:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    default:
                        retVal = CommonConst.ItemType.ItemTypeNon;
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// 指定項目の値を取得する
        /// </summary>
        /// <param name="p_paramID">対象項目ID</param>
        /// <param name="p_mcCommon">機械共通パラメータ</param>
        /// <returns>値</returns>
        private object GetItemValue(McCommonParamItemID p_paramID, McCommonSetting p_mcCommon)
        {
            object itemValue = null;
            try
            {
                switch (p_paramID)
                {
                    case McCommonParamItemID.PdoErrDecisionCountThreshold:
                        itemValue = p_mcCommon.PdoErrDecisionCountThreshold;
                        break;

                    case McCommonParamItemID.AllParticipationWaitingTime:
                        itemValue = p_mcCommon.AllParticipationWaitingTime;
                        break;

                    case McCommonParamItemID.ErroroccurOperation:
                        itemValue = p_mcCommon.ErroroccurOperation;
                        break;

                    case McCommonParamItemID.DelayStopOperation:
                        itemValue = p_mcCommon.DelayStopOperation;
                        break;

                    case McCommonParamItemID.RunPrgAction:
                        itemValue = p_mcCommon.RunPrgAction;
                        break;

                    case McCommonParamItemID.NotifyAbnormalityToCpuUnit:
                        itemValue = p_mcCommon.NotifyAbnormalityToCpuUnit;
                        break;

                    case McCommonParamItemID.InterpolationOperationControlPPointOperation:
                        itemValue = p_mcCommon.InterpolationOperationControlPPointOperation;
                        break;

                    case McCommonParamItemID.MonitorValueSize:
                        itemValue = p_mcCommon.MonitorValueSize;
                        break;

                    case McCommonParamItemID.TooloperationMonitorTime:
                        itemValue = p_mcCommon.TooloperationMonitorTime;
                        break;

                    case McCommonParamItemID.NodeAddressDiscrimination:
                        itemValue = p_mcCommon.NodeAddressDiscrimination;
                        break;

                    case McCommonParamItemID.EtherCatCommcycle:
                        itemValue = p_mcCommon.EtherCatCommcycle;
                        break;

                    case McCommonParamItemID.Revisioncheck:
                        itemValue = p_mcCommon.Revisioncheck;
                        break;

                    case McCommonParamItemID.EcpacketReqflg:
                        itemValue = p_mcCommon.EcpacketReqflg;
                        break;

                    case McCommonParamItemID.EcpacketMonitorRun:
                        itemValue = p_mcCommon.EcpacketMonitorRun;
                        break;

                    default:
                        itemValue = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }

            return itemValue;
        }

        /// <summary>
        /// 指定項目の値が範囲内か判断する
        /// </summary>
        /// <param name="p_paramID">対象項目ID</param>
        /// <param name="p_itemType">項目の種別</param>
        /// <param name="p_value">値</param>
        /// <param name="p_isEnableFirmDiffCheck">ファームウェアバージョンによるチェックを行うか</param>
        /// <param name="p_isFirmDiffError">ファームウェアバージョンによる範囲でエラーとなった場合:true</param>
        /// <returns>True：範囲内、False：範囲外</returns>
        private bool IsItemRange(McCommonParamItemID p_paramID, CommonConst.ItemType p_itemType, object p_value, bool p_isEnableFirmDiffCheck, out bool p_isFirmDiffError)
        {
            bool retVal = true;
            p_isFirmDiffError = false;

            try
            {
                object min = null;
                object max = null;
                if (!GetItemRange(p_paramID, out min, out max))
                {
                    return false;
                }

                switch (p_itemType)
                {
                    case CommonConst.ItemType.ItemTypeSelect:
                        retVal = IsIncludeValueInSelectableElements(p_paramID, p_value);
                        if (retVal && p_isEnableFirmDiffCheck)
                        {
                            // ファームウェアバージョンで選択できない値
                            if (!IsSupportedByFirmVersion(p_paramID, p_value))
                            {
                                retVal = false;
                                p_isFirmDiffError = true;
                            }
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeDecInt:
                        if ((int)p_value < (int)min || (int)max < (int)p_value)
                        {
                            retVal = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeNon:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// 指定項目のデータ範囲を取得する
        /// （数値項目はユニットのメモリ上1ワードのデータ）
        /// </summary>
        /// <param name="p_paramID">対象項目ID</param>
        /// <param name="p_min">最小値</param>
        /// <param name="p_max">最大値</param>
        /// <returns>True：取得できた、False：取得できない</returns>
        private bool GetItemRange(McCommonParamItemID p_paramID, out object p_min, out object p_max)
        {
            p_min = null;
            p_max = null;
            bool retVal = true;

            try
            {
                switch (p_paramID)
                {
                    case McCommonParamItemID.PdoErrDecisionCountThreshold:
                        p_min = 0;
                        p_max = (int)UInt16.MaxValue;
                        break;

                    case McCommonParamItemID.AllParticipationWaitingTime:
                        p_min = 0;
                        p_max = (int)UInt16.MaxValue;
                        break;

                    case McCommonParamItemID.TooloperationMonitorTime:
                        // 0では監視時間が最低となりツール操作が成立しないため1以上
                        p_min = 1;
                        p_max = (int)UInt16.MaxValue;
                        break;

                    case McCommonParamItemID.ErroroccurOperation:
                    case McCommonParamItemID.DelayStopOperation:
                    case McCommonParamItemID.RunPrgAction:
                    case McCommonParamItemID.NotifyAbnormalityToCpuUnit:
                    case McCommonParamItemID.InterpolationOperationControlPPointOperation:
                    case McCommonParamItemID.MonitorValueSize:
                    case McCommonParamItemID.NodeAddressDiscrimination:
                    case McCommonParamItemID.EtherCatCommcycle:
                    case McCommonParamItemID.Revisioncheck:
                    case McCommonParamItemID.EcpacketReqflg:
                    case McCommonParamItemID.EcpacketMonitorRun:
                        // 選択項目は選択肢でチェック
                        break;

                    default:
                        retVal = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// 選択項目の値が選択肢に含まれているかどうかを判断する
        /// </summary>
        /// <param name="p_paramID">対象項目ID</param>
        /// <param name="p_value">値</param>
        /// <returns>True：含まれる、False：含まれない</returns>
        private bool IsIncludeValueInSelectableElements(McCommonParamItemID p_paramID, object p_value)
        {
            bool retVal = false;
            switch (p_paramID)
            {
                case McCommonParamItemID.ErroroccurOperation:
                    retVal = Enum.IsDefined(typeof(McCommonSetting.ErrorOperation), p_value);
                    break;

                case McCommonParamItemID.DelayStopOperation:
                    retVal = Enum.IsDefined(typeof(McCommonSetting.StopOperation), p_value);
                    break;

                case McCommonParamItemID.RunPrgAction:
                    retVal = Enum.IsDefined(typeof(McCommonSetting.PrgAction), p_value);
                    break;

                case McCommonParamItemID.NotifyAbnormalityToCpuUnit:
                    retVal = Enum.IsDefined(typeof(McCommonSetting.NotifyAbnormality), p_value);
                    break;

                case McCommonParamItemID.InterpolationOperationControlPPointOperation:
                    retVal = Enum.IsDefined(typeof(McCommonSetting.InterpolationOperationControl), p_value);
                    break;

                case McCommonParamItemID.MonitorValueSize:
                    retVal = Enum.IsDefined(typeof(McCommonSetting.ValueWordSize), p_value);
                    break;

                case McCommonParamItemID.NodeAddressDiscrimination:
                    retVal = Enum.IsDefined(typeof(McCommonSetting.EnumNodeAddressDiscrimination), p_value);
                    break;

                case McCommonParamItemID.EtherCatCommcycle:
                    retVal = Enum.IsDefined(typeof(McCommonSetting.Commcycle), p_value);
                    break;

                case McCommonParamItemID.Revisioncheck:
                    retVal = Enum.IsDefined(typeof(McCommonSetting.RevisionCheck), p_value);
                    break;

                case McCommonParamItemID.EcpacketReqflg:
                    retVal = Enum.IsDefined(typeof(McCommonSetting.EnabledDisabled), p_value);
                    break;

                case McCommonParamItemID.EcpacketMonitorRun:
                    retVal = Enum.IsDefined(typeof(McCommonSetting.ExecuteUnExecute), p_value);
                    break;

                default:
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// 選択値が接続先ユニットのファームウェアバージョンで使用できるかを判断する
        /// （FIRM Ver.1はシステム動作設定データのビット14・15を持たないため、モニタ値サイズは1ワードのみ）
        /// </summary>
        /// <param name="p_paramID">対象項目ID</param>
        /// <param name="p_value">値</param>
        /// <returns>True：使用できる、False：使用できない</returns>
        private bool IsSupportedByFirmVersion(McCommonParamItemID p_paramID, object p_value)
        {
            bool retVal = true;
            switch (p_paramID)
            {
                case McCommonParamItemID.MonitorValueSize:
                    if (App.FIRM_VERSION_CMI == FIRM_VERSION_1 &&
                        (McCommonSetting.ValueWordSize)p_value != McCommonSetting.ValueWordSize.SizeIs1word)
                    {
                        retVal = false;
                    }
                    break;

                default:
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// エラーメッセージを設定する（最初のエラーのみ）
        /// </summary>
        /// <param name="p_paramID">エラー項目ID</param>
        /// <param name="p_isFirmDiffError">ファームウェアバージョンによるエラーの場合:true</param>
        private void SetErrMessage(McCommonParamItemID p_paramID, bool p_isFirmDiffError)
        {
            if (!string.IsNullOrEmpty(m_ErrMessage))
            {
                return;
            }

            string itemName = string.Empty;
            switch (p_paramID)
            {
                case McCommonParamItemID.PdoErrDecisionCountThreshold:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME01;
                    break;

                case McCommonParamItemID.AllParticipationWaitingTime:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME02;
                    break;

                case McCommonParamItemID.ErroroccurOperation:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME03;
                    break;

                case McCommonParamItemID.DelayStopOperation:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME04;
                    break;

                case McCommonParamItemID.RunPrgAction:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME05;
                    break;

                case McCommonParamItemID.NotifyAbnormalityToCpuUnit:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME06;
                    break;

                case McCommonParamItemID.InterpolationOperationControlPPointOperation:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME07;
                    break;

                case McCommonParamItemID.MonitorValueSize:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME08;
                    break;

                case McCommonParamItemID.TooloperationMonitorTime:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME09;
                    break;

                case McCommonParamItemID.NodeAddressDiscrimination:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME10;
                    break;

                case McCommonParamItemID.EtherCatCommcycle:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME11;
                    break;

                case McCommonParamItemID.Revisioncheck:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME12;
                    break;

                case McCommonParamItemID.EcpacketReqflg:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME13;
                    break;

                case McCommonParamItemID.EcpacketMonitorRun:
                    itemName = TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME14;
                    break;
            }

            string firmVerString = string.Empty;
            if (p_isFirmDiffError)
            {
                string firmInfo = "Ver." + CommonFunc.ConvHexStr(App.FIRM_VERSION, 4).ToUpper();
                firmVerString = string.Format(Resources.DM5001_04_01770, firmInfo) + "\n";
            }

            m_ErrMessage = firmVerString + TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME15 + " - " + itemName + TMcCommonParamItemName.IDS_MCCOMMON_PARAM_ITEMNAME00;
        }

        #endregion "メンバ定義"

        #region "ユーザ定義型"

        /// <summary>
        /// FIRM Ver.1 (0100H)
        /// </summary>
        private const ushort FIRM_VERSION_1 = 0x0100;

        /// <summary>
        /// 機械共通パラメータ項目名
        /// </summary>
        public struct TMcCommonParamItemName
        {
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME00 = Resources.DM0000_04_00060;  // エラーメッセージ末尾文言
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME01 = Resources.XM6008_00_00100;  // PDOエラー判定カウント閾値
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME02 = Resources.XM6008_00_00010;  // 全スレーブ参加待ち時間
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME03 = Resources.XM6008_00_00070;  // エラー発生時の動作
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME04 = Resources.XM6008_00_00020;  // 減速停止時の動作
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME05 = Resources.DM5001_04_01530;  // RUN→PROG時の動作
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME06 = Resources.DM5001_04_01670;  // CPUユニットへの異常通知
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME07 = Resources.DM5001_04_01680;  // 補間動作制御:P点動作
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME08 = Resources.DM5001_04_01750;  // モニタ値サイズ
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME09 = Resources.XM6008_00_00110;  // ツール操作監視時間
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME10 = Resources.CM6008_00_00300;  // ノードアドレス判別
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME11 = Resources.XM6008_00_00040;  // EtherCAT通信周期
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME12 = Resources.XM6008_00_00080;  // 版数確認
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME13 = Resources.XM6008_00_00030;  // EtherCAT通信監視(パケット要求監視)
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME14 = Resources.XM6008_00_00060;  // EtherCAT通信監視(パケットモニタ実行)
            public static readonly string IDS_MCCOMMON_PARAM_ITEMNAME15 = Resources.CM0001_00_00010;  // MC共通設定
        }

        /// <summary>
        /// 機械共通パラメータ項目ID（MC共通設定画面・CSV出力の並び）
        /// </summary>
        public enum McCommonParamItemID : int
        {
            PdoErrDecisionCountThreshold = 0,                   /* PDOエラー判定カウント閾値 */
            AllParticipationWaitingTime,                        /* 全スレーブ参加待ち時間 */
            ErroroccurOperation,                                /* エラー発生時の動作 */
            DelayStopOperation,                                 /* 減速停止時の動作 */
            RunPrgAction,                                       /* RUN→PROG時の動作 */
            NotifyAbnormalityToCpuUnit,                         /* CPUユニットへの異常通知 */
            InterpolationOperationControlPPointOperation,       /* 補間動作制御:P点動作 */
            MonitorValueSize,                                   /* モニタ値サイズ */
            TooloperationMonitorTime,                           /* ツール操作監視時間 */
            NodeAddressDiscrimination,                          /* ノードアドレス判別 */
            EtherCatCommcycle,                                  /* EtherCAT通信周期 */
            Revisioncheck,                                      /* 版数確認 */
            EcpacketReqflg,                                     /* EtherCAT通信監視(パケット要求監視) */
            EcpacketMonitorRun,                                 /* EtherCAT通信監視(パケットモニタ実行) */
        }

        #endregion "ユーザ定義型"

        #endregion "プライベートメンバ"
    }
}

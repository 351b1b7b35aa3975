using System;
using System.Collections.Generic;

using CMIntegrator.Models;
using CMIntegrator.Properties;
using EcViewModel;

namespace CMIntegrator.Common
{
    /// <summary>
    /// EtherCAT設定(ネットワーク構成)データチェッククラス
    /// EtherCAT設定画面(MainDialogViewModel)の軸番号割付けが、軸設定の使用軸と整合しているかを検査する。
    /// </summary>
    public class EatherCatDatCheck
    {
        #region [Field]

        /// <summary>
        /// エラーメッセージ格納用
        /// </summary>
        private string m_ErrorMessage = string.Empty;

        #endregion

        #region [Property]

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage
        {
            get { return m_ErrorMessage; }
        }

        #endregion

        #region [Action]

        /// <summary>
        /// EtherCAT設定データのチェック
        /// （プロジェクト保存時と同じ軸番号割付けのチェックを行う）
        /// </summary>
        /// <param name="p_isEnableFirmDiffCheck">
        ///     ファームウェアバージョンによるデータ有効・無効チェックを行う場合:true、行わない場合:false
        ///     （EtherCAT設定にファームウェアバージョンで変わる項目はない）
        /// </param>
        /// <returns>結果状態(0:正常終了、-1:異常終了)</returns>
        public int Check(bool p_isEnableFirmDiffCheck)
        {
            try
            {
                MainDialogViewModel settingEtherCat = App.Doc.SettingEtherCatDialog;

                // EtherCAT設定画面が作成されていない場合はチェック対象なし
                if (settingEtherCat == null)
                {
                    return 0;
                }

                // 軸使用／未使用情報を格納(仮想軸以外が使用軸)
                List<int> usedAxisNoList = new List<int>();
                for (int axisIndex = 0; axisIndex < App.Doc.AxisList.Count; axisIndex++)
                {
                    Axis axis = App.Doc.AxisList[axisIndex];
                    if (!axis.IsVirtual)
                    {
                        usedAxisNoList.Add(axis.No);
                    }
                }
                settingEtherCat.UsedAxisList = usedAxisNoList;

                // 多軸スレーブで未使用軸に軸番号が割り付けられていないか
                bool flgExistAssignNoUseAxisNoForMultiAxesSlave;
                List<UInt16> asignNoUseAxisNoItemListForChangeUnUsed;
                string errorStrForAssignNoUseAxisNoForMultiAxesSlave;
                settingEtherCat.CheckExistAssignNoUseAxisNoForMultiAxesSlave(out flgExistAssignNoUseAxisNoForMultiAxesSlave, out asignNoUseAxisNoItemListForChangeUnUsed, out errorStrForAssignNoUseAxisNoForMultiAxesSlave);
                if (flgExistAssignNoUseAxisNoForMultiAxesSlave)
                {
                    SetErrMessage(Resources.DM1001_03_00060, errorStrForAssignNoUseAxisNoForMultiAxesSlave);
                    return -1;
                }

                // 軸番号未割り付け使用軸の存在チェック
                bool flgExistNoAssingAxisNo;
                string errorStrForNoAssingAxisNo;
                settingEtherCat.CheckExistNoAssingAxisNo(out flgExistNoAssingAxisNo, out errorStrForNoAssingAxisNo);
                if (flgExistNoAssingAxisNo)
                {
                    SetErrMessage(Resources.DM1001_03_00070, errorStrForNoAssingAxisNo);
                    return -1;
                }

                // 複数の使用軸に同じ軸番号が設定されていないかチェック
                bool flgExistDuplicateUsedAxisNo;
                List<UInt16> changeUnUsedAxisNoList;
                string errorStrForDuplicateUsedAxisNo;
                settingEtherCat.CheckExistDuplicateUsedAxisNo(out flgExistDuplicateUsedAxisNo, out changeUnUsedAxisNoList, out errorStrForDuplicateUsedAxisNo);
                if (flgExistDuplicateUsedAxisNo)
                {
                    SetErrMessage(Resources.DM1001_03_00080, errorStrForDuplicateUsedAxisNo);
                    return -1;
                }

                // 多軸動作軸使用構成ミスマッチのチェック
                bool flgExistMismatchAxisTypeForMultiAxesSlave;
                List<UInt16> changeUnUsedIndexList;
                string errorStrForMismatchAxisType;
                settingEtherCat.CheckExistMismatchAxisTypeForMultiAxesSlave(out flgExistMismatchAxisTypeForMultiAxesSlave, out changeUnUsedIndexList, out errorStrForMismatchAxisType);
                if (flgExistMismatchAxisTypeForMultiAxesSlave)
                {
                    SetErrMessage(Resources.DM1001_03_00050, errorStrForMismatchAxisType);
                    return -1;
                }

                // 正常終了
                return 0;
            }
            catch (Exception ex)
            {
                // 異常終了
                CommonFunc.ProcException(ex, true);
                return -1;
            }
        }

        /// <summary>
        /// エラーメッセージ設定（最初のエラーのみ）
        /// </summary>
        /// <param name="p_message">エラー内容</param>
        /// <param name="p_detail">エラー詳細(対象の軸・スレーブ)</param>
        private void SetErrMessage(string p_message, string p_detail)
        {
            if (string.IsNullOrEmpty(m_ErrorMessage))
            {
                m_ErrorMessage = p_message + "\r\r" + p_detail;
            }
        }

        #endregion
    }
}

using System;
using System.Globalization;
using System.Reflection;

using CMIntegrator.Properties;

namespace CMIntegrator.Common
{
    /// <summary>
    /// ガイダンスID
    /// グリッドごとのガイダンスIDの列挙型(値はフィールド物理名と同名)と、
    /// アクティブセルのガイダンス(案内情報)の取得
    /// </summary>
    public static class GuidanceId
    {
        #region 定数定義

        /// <summary>
        /// ガイダンスのリソース名の接頭辞(リソース名は "Guidance_{列挙型名}_{ガイダンスID}")
        /// </summary>
        private const string RESOURCE_KEY_PREFIX = "Guidance";

        /// <summary>
        /// リソース名の区切り文字
        /// </summary>
        private const string RESOURCE_KEY_SEPARATOR = "_";

        #endregion

        #region ガイダンスID

        /// <summary>
        /// MC共通設定グリッドのガイダンスID
        /// </summary>
        public enum McCommonSetting
        {
            /// <summary>PDO受信エラー判定カウンタ値</summary>
            PdoErrDecisionCountThreshold,
            /// <summary>全軸参加待ち時間</summary>
            AllParticipationWaitingTime,
            /// <summary>エラー発生時の動作</summary>
            ErroroccurOperation,
            /// <summary>減速停止時の動作</summary>
            DelayStopOperation,
            /// <summary>CPUユニットRUN時の動作</summary>
            RunPrgAction,
            /// <summary>CPUユニットへの異常通知</summary>
            NotifyAbnormalityToCpuUnit,
            /// <summary>補間動作中のPポイント動作</summary>
            InterpolationOperationControlPPointOperation,
            /// <summary>モニタ値の出力サイズ</summary>
            MonitorValueSize,
            /// <summary>ツール操作の監視時間</summary>
            TooloperationMonitorTime,
            /// <summary>ノードアドレスの判別</summary>
            NodeAddressDiscrimination,
            /// <summary>EtherCAT通信周期</summary>
            EtherCatCommcycle,
            /// <summary>リビジョンチェック</summary>
            Revisioncheck,
            /// <summary>PDO受信要求</summary>
            EcpacketReqflg,
            /// <summary>PDO受信のタイムアウト監視</summary>
            EcpacketMonitorRun,
        }

        #endregion

        #region メソッド

        /// <summary>
        /// フィールド物理名からガイダンスIDを取得する。
        /// 該当するIDが無い場合はnullを返す。
        /// </summary>
        /// <param name="p_guidanceIdType">ガイダンスIDの列挙型</param>
        /// <param name="p_fieldName">フィールド物理名</param>
        /// <returns>ガイダンスID</returns>
        public static Enum GetGuidanceID(Type p_guidanceIdType, string p_fieldName)
        {
            if (p_guidanceIdType == null || p_guidanceIdType.IsEnum == false || string.IsNullOrEmpty(p_fieldName))
            {
                return null;
            }

            if (Enum.IsDefined(p_guidanceIdType, p_fieldName) == false)
            {
                return null;
            }

            return (Enum)Enum.Parse(p_guidanceIdType, p_fieldName);
        }

        /// <summary>
        /// ガイダンスIDと対象セルの値から案内情報を取得する。
        /// 案内情報の文字列に {0} があれば、対象セルの値に置き換える。
        /// 案内情報が無い場合は空文字を返す。
        /// </summary>
        /// <param name="p_guidanceId">ガイダンスID</param>
        /// <param name="p_dataItem">対象セルのデータ(レコードのデータアイテム)</param>
        /// <returns>案内情報</returns>
        public static string GetGaidanceMessage(Enum p_guidanceId, object p_dataItem)
        {
            if (p_guidanceId == null)
            {
                return string.Empty;
            }

            string fieldName = p_guidanceId.ToString();
            string key = RESOURCE_KEY_PREFIX + RESOURCE_KEY_SEPARATOR + p_guidanceId.GetType().Name + RESOURCE_KEY_SEPARATOR + fieldName;
            string message = Resources.ResourceManager.GetString(key, Resources.Culture);
            if (string.IsNullOrEmpty(message))
            {
                return string.Empty;
            }

            // 対象セルの値
            object value = null;
            if (p_dataItem != null)
            {
                PropertyInfo property = p_dataItem.GetType().GetProperty(fieldName);
                if (property != null)
                {
                    value = property.GetValue(p_dataItem, null);
                }
            }

            try
            {
                return string.Format(CultureInfo.CurrentCulture, message, value);
            }
            catch (FormatException)
            {
                return message;
            }
        }

        #endregion
    }
}

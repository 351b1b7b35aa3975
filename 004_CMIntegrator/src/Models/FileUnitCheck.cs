/*
 * Holds five option flags for import file creation, one each for axis, parameter, positioning,
 * synchronous control and cam data. All five start true. The setters only store the value, with no
 * change notification, so bound views are not told about changes made in code.
 */
using System.Windows;

using CMIntegrator.Common;

namespace CMIntegrator.Models
{
    /// <summary>
    /// 取込みファイル作成単位機能のオプションクラス
    /// </summary>
    public class FileUnitCheck : Model
    {
        #region フィールド

        /// <summary>
        /// Each flag starts true, so a new instance reports all five as set.
        /// </summary>
        bool m_bolConsistentAxis = true;
        bool m_bolConsistentParameter = true;
        bool m_bolConsistentPosition = true;
        bool m_bolConsistentSync = true;
        bool m_bolConsistentCam = true;

        #endregion

        #region コンストラクタ

        public FileUnitCheck()
        {

        }

        #endregion

        #region プロパティ

        /// <summary>工程と軸設定の情報が一致する</summary>
        public bool ConsistentAxis
        {
            get
            {
                return m_bolConsistentAxis;
            }
            set
            {
                // No equality check or notification here; the other four setters behave the same
                // way.
                m_bolConsistentAxis = value;
            }
        }

        /// <summary>プロジェクト毎のパラメーターの情報が一致する</summary>
        public bool ConsistentParameter
        {
            get
            {
                return m_bolConsistentParameter;
            }
            set
            {
                m_bolConsistentParameter = value;
            }
        }

        /// <summary>位置決めの情報が一致する</summary>
        public bool ConsistentPosition
        {
            get
            {
                return m_bolConsistentPosition;
            }
            set
            {
                m_bolConsistentPosition = value;
            }
        }

        /// <summary>同期制御の情報が一致する</summary>
        public bool ConsistentSync
        {
            get
            {
                return m_bolConsistentSync;
            }
            set
            {
                m_bolConsistentSync = value;
            }
        }

        /// <summary>カム制御のファイル情報が一致する</summary>
        public bool ConsistentCam
        {
            get
            {
                return m_bolConsistentCam;
            }
            set
            {
                m_bolConsistentCam = value;
            }
        }

        #endregion
    }
}

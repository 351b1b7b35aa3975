/*
 * Describes one axis row of the axis-type screen: its number, whether it is virtual, whether the
 * process uses it and whether it is an encoder axis. AxisList.SetAxisType and SetAxisTypeEdit read
 * AxisNo, IsUseAxis and IsEncordor from these rows. IsEncordor is the only property here that
 * raises a change notification.
 */
using System;
using System.Windows;

using Livet;

namespace CMIntegrator.Models
{
    /// <summary>
    /// [#55] 64軸対応　'16.12.20
    /// 画面表示用クラス
    /// </summary>
    public class AxisTypeSetting : NotificationObject
    {
        #region フィールド

        bool m_IsEncordor;

        #endregion

        #region プロパティ

        /// <summary>仮想軸かどうか</summary>
        public bool IsVirtualAxis { get; set; }
        /// <summary>AxisNo</summary>
        public int AxisNo { get; set; }
        /// <summary>AxisName</summary>
        public string AxisName {
            // Formats the number with at least two digits: 5 gives "05", 12 gives "12", 103 gives
            // "103".
            get { return AxisNo.ToString("00"); }
        }

        /// <summary>工程使用有無</summary>
        public Boolean IsUseAxis { get; set; }

        /// <summary>エンコーダ軸かどうか</summary>
        public bool IsEncordor 
        { 
            get 
            {
                return m_IsEncordor;
            } 
            set 
            {
                // An unchanged value returns early, so no notification is raised.
                if (m_IsEncordor == value)
                {
                    return;
                }                

                m_IsEncordor = value;
                RaisePropertyChanged("IsEncordor");

                if (m_IsEncordor == true)
                {
                    var name = AxisName;
                    if (IsVirtualAxis == true)
                    {
                        name = "仮想" + name;
                    }
                }
                else
                {
                    var name = AxisName;
                    if (IsVirtualAxis == true)
                    {
                        name = "仮想" + name;
                    }
                }
            }
        }

        #endregion
    }
}

/*
 * Holds process-wide static state that the models and views read directly: the loaded Document in
 * Doc, a 64-entry command-state buffer, a status-monitor wait value, and the model code plus the
 * axis and synchronism-table limits. Most limits come in pairs, one plain and one with an _EDIT
 * suffix; AxisUseSetting, for example, reads KISYU_CD_EDIT and MAX_AXIS_EDIT. MAX_TABLE_COUNT is a
 * plain mutable field set to 64. Axis copies it when an axis is built, so changing it later does
 * not alter axes that already exist.
 */
using System.Net.Sockets;

using System.Resources;
using System.Windows;
using System.Windows.Controls;

using System.Xml.Serialization;
using System.Management;
using System.Windows.Forms;
using Microsoft.Win32;



using EcResources;

using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.ViewModels;
using CMIntegrator.Views;

namespace CMIntegrator
{
    public partial class App : System.Windows.Application
    {
        #region 定数定義
        private static string LOCK_FILEPATH = string.Empty;
        #endregion


        #region 変数

        /// <summary>
        /// ドキュメント
        /// </summary>
        public static Document Doc;

        //ECongine DLL通信完情報取得用
        public static ushort[] NodeCmdState = new ushort[64];

        public static int STATUS_MONITOR_WRITE_WAIT = 0;

        #endregion

        #region プロパティ

        //#0000 CANopenDrive対応
        // [#55] 64軸対応　'16.12.20
        /// <summary>
        /// 機種情報（機種コード）
        /// </summary>
        public static short KISYU_CD
        {
            get;
            set;
        }

        /// <summary>
        /// 機種情報（機種コード）
        /// </summary>
        public static short KISYU_CD_EDIT
        {
            // AxisUseSetting's constructor copies this value into its SelectModel and passes it to
            // CommonFunc.InitialKisyuInfo; like every auto-property here it reads 0 until
            // assigned.
            get;
            set;
        }

        /// <summary>
        /// 最大テーブル数
        /// </summary>
        public static int MAX_TABLE_COUNT = 64;

        /// <summary>
        /// 最大局数
        /// </summary>
        public static int MAX_AXIS
        {
            get;
            set;
        }

        /// <summary>
        /// 最大局数
        /// </summary>
        public static int MAX_AXIS_EDIT
        {
            // AxisUseSetting reads this after InitialKisyuInfo runs: 16 hides both the 32- and
            // 64-axis selector buttons, 32 hides only the 64 one, and any other value hides none.
            get;
            set;
        }

        /// <summary>
        /// 同期電子ギア_子軸テーブル数
        /// </summary>
        public static int MAX_TABLE_SLAVESYNC_GEAR
        {
            get;
            set;
        }

        /// <summary>
        /// 同期電子ギア_親軸テーブル数
        /// </summary>
        public static int MAX_TABLE_MASTERSYNC_GEAR
        {
            get;
            set;
        }

        /// <summary>
        /// 同期CAM_子軸テーブル数
        /// </summary>
        public static int MAX_TABLE_SLAVESYNC_CAM
        {
            get;
            set;
        }

        /// <summary>
        /// 同期CAM_親軸テーブル数
        /// </summary>
        public static int MAX_TABLE_MASTERSYNC_CAM
        {
            get;
            set;
        }

        /// <summary>
        /// 同期電子ギア_子軸テーブル数
        /// </summary>
        public static int USE_TABLE_SLAVESYNC_GEAR
        {
            get;
            set;
        }

        /// <summary>
        /// 同期電子ギア_親軸テーブル数
        /// </summary>
        public static int USE_TABLE_MASTERSYNC_GEAR
        {
            get;
            set;
        }

        /// <summary>
        /// 同期CAM_子軸テーブル数
        /// </summary>
        public static int USE_TABLE_SLAVESYNC_CAM
        {
            get;
            set;
        }

        /// <summary>
        /// 同期CAM_親軸テーブル数
        /// </summary>
        public static int USE_TABLE_MASTERSYNC_CAM
        {
            get;
            set;
        }
        #endregion
    }
}

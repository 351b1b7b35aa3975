using System.Collections.Generic;
using System.Linq;

using EcViewModel.TreeVM;

using CMIntegrator.Common;
using CMIntegrator.Properties;

namespace CMIntegrator.Models
{
    /// <summary>
    /// ツリーメニュークラス
    /// (プロジェクトの各設定項目、軸毎の同期制御・位置決め設定、EtherCATのデバイス構成をツリーで表す)
    /// </summary>
    public class TreeMenu : MenuBase
    {
        #region メニュー種別

        /// <summary>
        /// メニュー種別列挙型
        /// </summary>
        public enum MenuCommand
        {
            None, //!< なし(見出し)
            AxisChange, //!< システム構成設定
            SettingEtherCat, //!< EtherCAT設定
            McCommonSetting, //!< 共通設定
            AxisParameterSetting, //!< 軸パラメータ設定
            SynchronizationParameterSetting, //!< シーケンシャル制御パラメータ設定(実軸)
            SynchronizationParameterSettingVirtual, //!< シーケンシャル制御パラメータ設定(仮想軸)
            CamPatternSetting, //!< カムパターン設定
            PositioningSetting, //!< 位置決めパラメータ設定(軸毎の動作設定)
            TorqueControl, //!< トルク制御設定
        }

        #endregion

        #region 定数定義

        /// <summary>
        /// 軸メニュー名の書式(軸名:コメント)
        /// </summary>
        private const string AXIS_MENU_NAME_FORMAT = "{0}:{1}";

        #endregion

        #region メンバ

        private MenuCommand m_cmdMenu; //!< 項目種別
        private int m_numAxisNo; //!< 軸番号
        private bool m_bolExpanded; //!< 展開状態
        private bool m_bolSelected; //!< 選択状態
        private bool m_bolMultiSelected; //!< 複数選択状態

        private TreeMenu m_menuEtherCat; //!< EtherCAT設定の項目
        private TreeMenu m_menuSynchronism; //!< シーケンシャル制御パラメータ設定の見出し
        private TreeMenu m_menuPositioning; //!< 位置決めパラメータ設定(軸毎の動作設定)の見出し

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ(ツリーのルート)
        /// </summary>
        public TreeMenu()
        {
        }

        /// <summary>
        /// ツリーメニュー作成用
        /// </summary>
        /// <param name="parent">親メニュー</param>
        /// <param name="strName">メニュー名</param>
        /// <param name="command">コマンド名</param>
        public TreeMenu(TreeMenu parent, string strName, MenuCommand command)
            : base(parent, strName, IconManager.IconKeys.NONE)
        {
            m_cmdMenu = command;
        }

        /// <summary>
        /// 軸毎のツリーメニュー作成用
        /// </summary>
        /// <param name="parent">親メニュー</param>
        /// <param name="strName">メニュー名</param>
        /// <param name="command">コマンド名</param>
        /// <param name="axisNo">軸番号</param>
        public TreeMenu(TreeMenu parent, string strName, MenuCommand command, int axisNo)
            : this(parent, strName, command)
        {
            m_numAxisNo = axisNo;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 項目種別プロパティ
        /// </summary>
        public MenuCommand CommandInfo
        {
            get
            {
                return m_cmdMenu;
            }
            set
            {
                if (m_cmdMenu == value)
                    return;

                m_cmdMenu = value;
                RaisePropertyChanged("CommandInfo");
            }
        }

        /// <summary>
        /// 軸番号(軸毎の項目以外は 0)
        /// </summary>
        public int AxisNo
        {
            get
            {
                return m_numAxisNo;
            }
            set
            {
                if (m_numAxisNo == value)
                    return;

                m_numAxisNo = value;
                RaisePropertyChanged("AxisNo");
            }
        }

        /// <summary>
        /// 展開状態
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return m_bolExpanded;
            }
            set
            {
                if (m_bolExpanded == value)
                    return;

                m_bolExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// 選択状態(ツリーで選択されている項目)
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_bolSelected;
            }
            set
            {
                if (m_bolSelected == value)
                    return;

                m_bolSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// 複数選択状態(Ctrl、Shift での選択も含めて選択されている項目)
        /// </summary>
        public bool IsMultiSelected
        {
            get
            {
                return m_bolMultiSelected;
            }
            set
            {
                if (m_bolMultiSelected == value)
                    return;

                m_bolMultiSelected = value;
                RaisePropertyChanged("IsMultiSelected");
            }
        }

        /// <summary>
        /// この項目以下で選択されている最も深い項目(無ければ null)
        /// (隠れたルートは選択されたままなので、子の選択を先に見る。
        ///  折りたたまれた項目の下の選択は画面に無く、クリックされた項目ではないので見ない)
        /// </summary>
        public TreeMenu SelectedMenu
        {
            get
            {
                foreach (TreeMenu child in this.Children)
                {
                    TreeMenu selected = child.IsExpanded ? child.SelectedMenu : (child.IsSelected ? child : null);
                    if (selected != null)
                    {
                        return selected;
                    }
                }

                return this.IsSelected ? this : null;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// ツリーメニューを作る
        /// (ユニット、その下に各設定項目、シーケンシャル制御と位置決めの軸毎の項目、EtherCATのデバイス構成)
        /// </summary>
        public void CreateTreeMenu()
        {
            this.Children.Clear();

            // ユニット
            string kisyuName = string.Empty;
            string kisyuDesc = string.Empty;
            CommonFunc.InitialKisyuName(App.KISYU_CD, out kisyuName, out kisyuDesc);

            TreeMenu unit = new TreeMenu(this, kisyuName, MenuCommand.None);
            this.Children.Add(unit);

            // システム構成設定
            unit.Children.Add(new TreeMenu(unit, Resources.MM0000_00_00032, MenuCommand.AxisChange));

            // EtherCAT設定
            m_menuEtherCat = new TreeMenu(unit, Resources.MM0000_00_00040, MenuCommand.SettingEtherCat);
            unit.Children.Add(m_menuEtherCat);

            // 共通設定
            unit.Children.Add(new TreeMenu(unit, Resources.MM0000_00_00039, MenuCommand.McCommonSetting));

            // 軸パラメータ設定
            unit.Children.Add(new TreeMenu(unit, Resources.MM0000_00_00033, MenuCommand.AxisParameterSetting));

            // シーケンシャル制御パラメータ設定(軸毎)
            m_menuSynchronism = new TreeMenu(unit, Resources.MM0000_00_00034, MenuCommand.None);
            unit.Children.Add(m_menuSynchronism);

            // カムパターン設定
            unit.Children.Add(new TreeMenu(unit, Resources.MM0000_00_00035, MenuCommand.CamPatternSetting));

            // 位置決めパラメータ設定(軸毎の動作設定)
            m_menuPositioning = new TreeMenu(unit, Resources.MM0000_00_00036, MenuCommand.None);
            unit.Children.Add(m_menuPositioning);

            // トルク制御設定
            unit.Children.Add(new TreeMenu(unit, Resources.MM0000_00_00038, MenuCommand.TorqueControl));

            this.UpdateEtherCat();
            this.UpdateSynchronismTree();
            this.CreateTreeMenuAxis();
        }

        /// <summary>
        /// [軸毎の動作設定](位置決めパラメータ設定の軸毎の項目)を作り直す
        /// 補間グループはメイン軸の項目にまとめる
        /// </summary>
        public void CreateTreeMenuAxis()
        {
            if (m_menuPositioning == null)
            {
                return;
            }

            m_menuPositioning.Children.Clear();

            if (App.Doc == null || App.Doc.AxisList == null)
            {
                return;
            }

            // 補間グループの軸(グループ番号順)の後に、単軸(軸番号順)を並べる
            List<Axis> axes = App.Doc.AxisList.OfType<Axis>()
                .OrderBy(x => x.SupplementGroup == null)
                .ThenBy(x => x.SupplementGroup != null ? x.SupplementGroup.No : 0)
                .ThenBy(x => x.No)
                .ToList();

            foreach (Axis axis in axes)
            {
                if (axis.Positioning != null && axis.Positioning.IsSupplementSubAxis)
                {
                    // 補間のサブ軸はメイン軸の項目で設定する
                    continue;
                }

                string name = axis.IsSupplementMode ? axis.SupplementGroupName : GetAxisMenuName(axis);
                m_menuPositioning.Children.Add(new TreeMenu(m_menuPositioning, name, MenuCommand.PositioningSetting, axis.No));
            }
        }

        /// <summary>
        /// シーケンシャル制御パラメータ設定の軸毎の項目を作り直す
        /// マスタ軸の下にスレーブ軸を並べる
        /// </summary>
        public void UpdateSynchronismTree()
        {
            if (m_menuSynchronism == null)
            {
                return;
            }

            m_menuSynchronism.Children.Clear();

            if (App.Doc == null || App.Doc.AxisList == null)
            {
                return;
            }

            List<Axis> axes = App.Doc.AxisList.OfType<Axis>().OrderBy(x => x.No).ToList();

            // マスタ軸の無い軸を頂点にする
            foreach (Axis axis in axes.Where(x => !HasMasterAxis(x, axes)))
            {
                m_menuSynchronism.Children.Add(CreateSynchronismMenu(m_menuSynchronism, axis, axes));
            }
        }

        /// <summary>
        /// EtherCAT設定の項目の下のデバイス構成(マスタ、スレーブ)を作り直す
        /// </summary>
        public void UpdateEtherCat()
        {
            if (m_menuEtherCat == null)
            {
                return;
            }

            m_menuEtherCat.Children.Clear();

            if (App.Doc == null || App.Doc.SettingEtherCatDialog == null || App.Doc.SettingEtherCatDialog.TopMaster == null)
            {
                return;
            }

            TreeMenu master = new TreeMenu(m_menuEtherCat, App.Doc.SettingEtherCatDialog.TopMaster.DispDeviceName, MenuCommand.SettingEtherCat);
            foreach (SlaveViewModel slave in App.Doc.SettingEtherCatDialog.TopMaster.Children)
            {
                TreeMenu slaveMenu = new TreeMenu(master, slave.DispSlaveName, MenuCommand.SettingEtherCat);
                foreach (SlaveViewModel subSlave in slave.Children)
                {
                    slaveMenu.Children.Add(new TreeMenu(slaveMenu, subSlave.DispSlaveName, MenuCommand.SettingEtherCat));
                }
                master.Children.Add(slaveMenu);
            }
            m_menuEtherCat.Children.Add(master);
        }

        /// <summary>
        /// この項目以下をすべて展開する、または折りたたむ
        /// </summary>
        /// <param name="isExpanded">true:展開 false:折りたたみ</param>
        public void ExpandAll(bool isExpanded)
        {
            foreach (TreeMenu child in this.Children)
            {
                ExpandSelectedSub(child, isExpanded);
            }
        }

        /// <summary>
        /// 選択項目とその下の項目を展開する、または折りたたむ
        /// </summary>
        /// <param name="selected">選択項目</param>
        /// <param name="isExpanded">true:展開 false:折りたたみ</param>
        public void ExpandSelectedSub(TreeMenu selected, bool isExpanded)
        {
            if (selected == null)
            {
                return;
            }

            selected.IsExpanded = isExpanded;
            foreach (TreeMenu child in selected.Children)
            {
                ExpandSelectedSub(child, isExpanded);
            }
        }

        /// <summary>
        /// 軸の項目名(軸名:コメント)
        /// </summary>
        /// <param name="axis">軸</param>
        /// <returns>項目名</returns>
        private static string GetAxisMenuName(Axis axis)
        {
            string axisName;
            if (axis.No > CommonConst.VIRTUALAXIS_NO_START)
            {
                axisName = string.Format(Resources.CM6003_00_00090, axis.No - CommonConst.VIRTUALAXIS_NO_START);
            }
            else
            {
                axisName = string.Format(Resources.CM0000_00_00230, axis.No);
            }

            return string.Format(AXIS_MENU_NAME_FORMAT, axisName, axis.Comment);
        }

        /// <summary>
        /// 軸一覧の中にマスタ軸があるか
        /// </summary>
        /// <param name="axis">軸</param>
        /// <param name="axes">軸一覧</param>
        /// <returns>マスタ軸があれば true</returns>
        private static bool HasMasterAxis(Axis axis, List<Axis> axes)
        {
            if (axis.SynchronismParameter == null)
            {
                return false;
            }

            int masterAxisNo = axis.SynchronismParameter.MasterAxisNo;
            return (masterAxisNo != axis.No && axes.Any(x => x.No == masterAxisNo));
        }

        /// <summary>
        /// 軸のシーケンシャル制御パラメータ設定の項目を、スレーブ軸の項目を子にして作る
        /// </summary>
        /// <param name="parent">親メニュー</param>
        /// <param name="axis">軸</param>
        /// <param name="axes">軸一覧</param>
        /// <returns>軸の項目</returns>
        private static TreeMenu CreateSynchronismMenu(TreeMenu parent, Axis axis, List<Axis> axes)
        {
            MenuCommand command = (axis.No > CommonConst.VIRTUALAXIS_NO_START)
                                ? MenuCommand.SynchronizationParameterSettingVirtual
                                : MenuCommand.SynchronizationParameterSetting;

            TreeMenu menu = new TreeMenu(parent, GetAxisMenuName(axis), command, axis.No);

            foreach (Axis slave in axes.Where(x => x.No != axis.No && x.SynchronismParameter != null && x.SynchronismParameter.MasterAxisNo == axis.No))
            {
                menu.Children.Add(CreateSynchronismMenu(menu, slave, axes));
            }

            return menu;
        }

        #endregion
    }
}

/*
 * Backs the dialog where the user picks a controller model and ticks the real and virtual axes in
 * use, then turns those ticks into additions to and removals from App.Doc.AxisListEdit. When the
 * view is rendered, Initialize seeds the check boxes and a preEditChecks snapshot from the
 * existing axis list and rebuilds the shared AxisType_RealAxes and AxisType_VirtualAxes lists. A
 * model change through SelectModel clears the boxes the model lacks, and chkAxis keeps the block
 * and all group boxes in step with the single-axis boxes. The OK command validates the ticks,
 * commits the model code, diffs the boxes against the snapshot to edit the axis list and sets
 * Result to 0; Dispose falls back to App.KISYU_CD's model info whenever Result is not 0. The axis
 * type command resizes the two shared type lists to the model before opening its own dialog, and
 * setEncorderMark adds the "*" to encoder box labels that the OK check reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using Livet.Commands;
using System.Windows.Input;
using CMIntegrator.Common;
using CMIntegrator.Models;
using System.Windows;
using System.ComponentModel;
using Microsoft.Win32;

namespace CMIntegrator.ViewModels
{
    public class AxisUseSettingViewViewModel : AxisViewModelBase, IWizardDialog, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Check box indexes of the group boxes, which chkAxis switches on: 0x60 to 0x63 (96 to 99)
        /// cover real axes in blocks of sixteen, 0x64 and 0x65 (100, 101) cover virtual axes 1 to
        /// 16 and 17 to 32, and 0x66 (102) is the box covering everything.
        /// </summary>
        struct TAXIS_GROUP_ADRESS{
            public const int AXIS_01_16         = 0x60;
            public const int AXIS_17_32         = 0x61;
            public const int AXIS_33_48         = 0x62;
            public const int AXIS_49_64         = 0x63;
            public const int AXIS_VIRTUAL_01_16 = 0x64;
            public const int AXIS_VIRTUAL_17_32 = 0x65;
            public const int AXIS_ALL = 0x66;
        };

        /// <summary>
        /// 初期化完了フラグ
        /// </summary>
        private bool isEndInit;

        /// <summary>
        /// Indexed by fixed position: 0 to 63 are real axes 1 to 64, 64 to 95 are virtual axes 1 to
        /// 32, 96 to 101 are the block group boxes and 102 is the all box, so every method here
        /// expects at least 103 entries.
        /// </summary>
        private ObservableCollection<CheckBox> m_CheckBoxs = new ObservableCollection<CheckBox>();

        /// <summary>
        /// Holds the selected model code and the two block visibilities that SelectModel,
        /// AxisSelect32Visible and AxisSelect64Visible pass through to; the constructor places it
        /// in m_AxisUseSettingList.
        /// </summary>
        private AxisUseSetting m_AxisUseSetting = new AxisUseSetting();

        /// <summary>
        /// シリアライズクラスのリスト
        /// </summary>
        private AxisBaseList m_AxisUseSettingList = new AxisBaseList();

        /// <summary>
        /// 仮想軸チェックボックスの表示名
        /// </summary>
        private string m_virtualAxisCheckBoxName = string.Empty;

        /// <summary>
        /// Fallback label for the virtual axis box, also used when App.MAX_VIRTUAL_AXIS is 16 or
        /// 32.
        /// </summary>
        private static readonly string VIRTUAL_AXIS_CHECKBOX_NAME_01_16 = "01 - 1_6";
        private static readonly string VIRTUAL_AXIS_CHECKBOX_NAME_01_08 = "01 - 0_8";

        /// <summary>
        /// Keyed by App.MAX_VIRTUAL_AXIS; any count other than 32, 16 and 8 falls back to the first
        /// label in GetVirtualAxisCheckBoxName.
        /// </summary>
        private readonly Dictionary<int, string> VIRTUALAXIS_CHECKBOX_NAME_DICTIONARY = new Dictionary<int, string>
        {
            {32, VIRTUAL_AXIS_CHECKBOX_NAME_01_16}, 
            {16, VIRTUAL_AXIS_CHECKBOX_NAME_01_16},
            {8, VIRTUAL_AXIS_CHECKBOX_NAME_01_08}
        };

        /// <summary>
        /// Stays non-zero unless ExecuteOK runs to its end; Dispose treats any non-zero value as
        /// "not confirmed" and restores the committed model's info.
        /// </summary>
        private int m_result = 2;

        /// <summary>
        /// 編集前のチェック状態
        /// </summary>
        private bool[] preEditChecks = new bool[96];

        /// <summary>
        /// When App.Doc is null the instance stays bare: no list registration, no label and no
        /// SetAxisTypeCommnad, which then stays null. Otherwise it registers m_AxisUseSetting
        /// through AddListerHandler, picks the virtual box label for the current virtual axis count
        /// and creates the command. Any exception goes to CommonFunc.ProcException.
        /// </summary>
        public AxisUseSettingViewViewModel()
        {
            // DesignData用
            if (App.Doc == null)
            {
                return;
            }

            try
            {
                m_AxisUseSettingList.Add(m_AxisUseSetting);

                AddListerHandler(m_AxisUseSettingList);

                // 仮想軸チェックボックスの表示名定義
                VirtualAxisCheckBoxName = GetVirtualAxisCheckBoxName();

                // コマンド定義
                SetAxisTypeCommnad = new ViewModelCommand(ExecuteSetAxisType, CanExecuteSetAxisType);
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }

        /// <summary>
        /// Runs ExecuteSetAxisType; CanExecuteSetAxisType never blocks it.
        /// </summary>
        public ICommand SetAxisTypeCommnad
        {
            get;
            private set;
        }


        /// <summary>
        /// チェックボックスコレクションの取得
        /// </summary>
        public ObservableCollection<System.Windows.Controls.CheckBox> CheckBoxs
        {
            // Returns the live collection, so the view and this class work on the same box
            // objects; see the index layout on m_CheckBoxs.
            get { return m_CheckBoxs; }
        }

        /// <summary>
        /// 機種選択リスト
        /// </summary>
        public ObservableCollection<KeyValuePair<string, short>> SelectModelItems
        {
            // Builds a new collection on every read by reflecting over the public static members
            // of CommonConst.TKISYU_CD. Each member is read as a short model code and paired with
            // a "code(name)" label filled in by CommonFunc.InitialKisyuName.
            get
            {
                ObservableCollection<KeyValuePair<string, short>> list = new ObservableCollection<KeyValuePair<string, short>>();

                Type type = typeof(CommonConst.TKISYU_CD);
                CommonConst.TKISYU_CD kisyuCodes = new CommonConst.TKISYU_CD();
                System.Reflection.MemberInfo[] ms = type.GetMembers(
                    System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.Static);

                foreach (var m in ms)
                {
                    // GetField on each member name expects every public static member to be a
                    // field holding a short; for a static field the kisyuCodes instance passed to
                    // GetValue is ignored.
                    short kisyu = (short)type.GetField(m.Name).GetValue(kisyuCodes);
                    string strCode = string.Empty;
                    string strName = string.Empty;
                    CommonFunc.InitialKisyuName(kisyu, out strCode, out strName);

                    list.Add(new KeyValuePair<string, short>(string.Format("{0}({1})",
                        strCode,
                        strName),
                        kisyu));
                }

                return list;
            }

        }

        /// <summary>
        /// Visible when App.MAX_AXIS_EDIT is 32 or 64 and collapsed at 16, as set in
        /// axis_PropertyChanged; setting it raises no change notification here.
        /// </summary>
        public System.Windows.Visibility AxisSelect32Visible
        {
            get { return m_AxisUseSetting.AxisSelect32Visible; }
            set { m_AxisUseSetting.AxisSelect32Visible = value; }
        }

        /// <summary>
        /// Visible only when App.MAX_AXIS_EDIT is 64, collapsed at 16 and 32.
        /// </summary>
        public System.Windows.Visibility AxisSelect64Visible
        {
            get { return m_AxisUseSetting.AxisSelect64Visible; }
            set { m_AxisUseSetting.AxisSelect64Visible = value; }
        }

        /// <summary>
        /// 機種コードを取得、設定
        /// </summary>
        public Int16 SelectModel
        {
            get { return m_AxisUseSetting.SelectModel; }
            // InitialKisyuInfo runs before ResetEditData, which reads App.MAX_AXIS_EDIT and
            // App.MAX_VIRTUAL_AXIS to decide which boxes to clear. The stored code changes only
            // after that, and the change is then announced.
            set 
            {
                // 軸数表示の保持
                CommonFunc.InitialKisyuInfo(value, true);

                m_AxisUseSetting.SelectModel = value;

                // チェックボックスリセット
                ResetEditData();

                RaisePropertyChanged("SelectModel"); //バインディング先に変更を通知

                // Non-forced mode: boxes that ResetEditData just unticked keep their encoder flag
                // and their current label.
                setEncorderMark();
            }
        }


        /// <summary>
        /// 仮想軸チェックボックスの表示名取得、設定
        /// </summary>
        public string VirtualAxisCheckBoxName
        {
            get { return m_virtualAxisCheckBoxName; }
            set
            {
                m_virtualAxisCheckBoxName = value;

                // Raised on every assignment, including the one in the constructor and the one on
                // each model switch in axis_PropertyChanged.
                RaisePropertyChanged("VirtualAxisCheckBoxName");
            }
        }

        /// <summary>
        /// Read from App.KISYU_CHANGEABLE on each access; no change notification is raised for it.
        /// </summary>
        public bool KisyuChangeable
        {
            get 
            {
                return App.KISYU_CHANGEABLE;
            }
        }

        /// <summary>
        /// 軸使用設定ダイアログの結果取得
        /// </summary>
        public int Result
        {
            // 0 after a completed OK, otherwise still the initial 2.
            get { return m_result; }
            private set
            {
                m_result = value;
            }
        }

        /// <summary>
        /// 軸チェックボックス用のメソッド
        /// </summary>
        /// <param name="p_numId"></param>
        /// <param name="p_bolChecksts"></param>
        public void chkAxis(int p_numId, bool p_bolChecksts)
        {
            // Sets the clicked box to the given state. For a group index (96 to 102) it also sets
            // every box that the group covers. It then refreshes the block box for the clicked
            // area, the all box and the encoder labels. Any exception, including an index past the
            // end of the collection, goes to CommonFunc.ProcException.
            try
            {
                // チェック制御
                m_CheckBoxs[p_numId].IsChecked = p_bolChecksts;  // 自身

                // Indexes below 96 are single axes and match no case, so only the box itself
                // changes.
                switch (p_numId)
                {
                    // 01-16
                    case TAXIS_GROUP_ADRESS.AXIS_01_16:
                        for (short k = 0; k < 16; k++)
                        {
                            m_CheckBoxs[k].IsChecked = p_bolChecksts;
                        }

                        break;

                    // 17-32
                    case TAXIS_GROUP_ADRESS.AXIS_17_32:
                        for (short k = 16; k < 32; k++)
                        {
                            m_CheckBoxs[k].IsChecked = p_bolChecksts;
                        }
                        break;

                    // 33-48
                    case TAXIS_GROUP_ADRESS.AXIS_33_48:
                        for (short k = 32; k < 48; k++)
                        {
                            m_CheckBoxs[k].IsChecked = p_bolChecksts;
                        }
                        break;

                    // 49-64
                    case TAXIS_GROUP_ADRESS.AXIS_49_64:
                        for (short k = 48; k < 64; k++)
                        {
                            m_CheckBoxs[k].IsChecked = p_bolChecksts;
                        }
                        break;

                    // 01-16
                    case TAXIS_GROUP_ADRESS.AXIS_VIRTUAL_01_16:
                        // 仮想軸最大数に合わせる
                        if (App.MAX_AXIS_EDIT == 16)
                        {
                            // This case tests App.MAX_AXIS_EDIT, not the virtual count: with a
                            // 16-axis model only boxes 64 to 71 (virtual 1 to 8) follow the group,
                            // otherwise boxes 64 to 79 do.
                            for (short k = 64; k < 64 + 8; k++)
                            {
                                m_CheckBoxs[k].IsChecked = p_bolChecksts;
                            }
                        }
                        else
                        {
                            for (short k = 64; k < 64 + 16; k++)
                            {
                                m_CheckBoxs[k].IsChecked = p_bolChecksts;
                            }
                        }
                        break;

                    // 17-32
                    case TAXIS_GROUP_ADRESS.AXIS_VIRTUAL_17_32:
                        // Boxes 80 to 95 are virtual axes 17 to 32.
                        for (short k = 64 + 16; k < 64 + 32; k++)
                        {
                            m_CheckBoxs[k].IsChecked = p_bolChecksts;
                        }
                        break;

                    // 全部
                    case TAXIS_GROUP_ADRESS.AXIS_ALL:
                        // The all box first sets the real boxes and real block boxes the model
                        // has; for example, 32 axes gives boxes 0 to 31 plus 96 and 97. A
                        // MAX_AXIS_EDIT other than 16, 32 or 64 changes no real box.
                        switch (App.MAX_AXIS_EDIT)
                        {
                            // 01-32
                            case 32:
                                // 実軸01-32
                                for (short k = 0; k < 32; k++)
                                {
                                    m_CheckBoxs[k].IsChecked = p_bolChecksts;
                                }

                                // 仮想軸 - 16/32
                                m_CheckBoxs[96].IsChecked = p_bolChecksts;
                                m_CheckBoxs[97].IsChecked = p_bolChecksts;

                                break;

                            // 01-64
                            case 64:
                                // 実軸01-64
                                for (short k = 0; k < 64; k++)
                                {
                                    m_CheckBoxs[k].IsChecked = p_bolChecksts;
                                }

                                // 仮想軸 - 16/32
                                m_CheckBoxs[96].IsChecked = p_bolChecksts;
                                m_CheckBoxs[97].IsChecked = p_bolChecksts;
                                m_CheckBoxs[98].IsChecked = p_bolChecksts;
                                m_CheckBoxs[99].IsChecked = p_bolChecksts;
                                
                                break;
                            // 01-16
                            case 16:
                                // 実軸01-16
                                for (short k = 0; k < 16; k++)
                                {
                                    m_CheckBoxs[k].IsChecked = p_bolChecksts;
                                }

                                // 仮想軸
                                m_CheckBoxs[96].IsChecked = p_bolChecksts;
                                
                                break;
                        }

                        // 仮想軸最大数に合わせる
                        switch (App.MAX_VIRTUAL_AXIS)
                        {
                            case 16:
                                // 仮想軸16
                                for (short k = 64; k < 64 + 16; k++)
                                {
                                    m_CheckBoxs[k].IsChecked = p_bolChecksts;
                                }

                                // 仮想軸 - 16
                                m_CheckBoxs[100].IsChecked = p_bolChecksts;
                                break;

                            // With 8 virtual axes box 100 is set on every pass of the loop, ending
                            // in the same state as setting it once.
                            case 8: //CSP+
                                // 仮想軸8
                                for (short k = 64; k < 64 + 8; k++)
                                {
                                    m_CheckBoxs[k].IsChecked = p_bolChecksts;
                                    m_CheckBoxs[100].IsChecked = p_bolChecksts;
                                }
                                break;

                            case 32:
                                // 仮想軸32
                                for (short k = 64; k < 64 + 32; k++)
                                {
                                    m_CheckBoxs[k].IsChecked = p_bolChecksts;
                                }

                                // 仮想軸 - 16
                                m_CheckBoxs[100].IsChecked = p_bolChecksts;
                                // 仮想軸 - 32
                                m_CheckBoxs[101].IsChecked = p_bolChecksts;
                                break;
                        }

                        break;
                }

                // エリア01-16のチェック判定
                if (p_numId < 16)
                {
                    CheckAxis0116Status();
                }
                else if (p_numId < 32)
                {
                    CheckAxis1732Status();
                }
                else if (p_numId < 48)
                {
                    CheckAxis3348Status();
                }
                else if (p_numId < 64)
                {
                    CheckAxis4964Status();
                }
                else if (p_numId < 80)
                {
                    CheckAxisVirtual0116Status();
                }
                else if (p_numId < 96)
                {
                    CheckAxisVirtual1732Status();
                }

                // 全チェックして全部のFlgの判定を行う
                CheckAxisAllStatus();
                // Non-forced mode: a box that was just unticked keeps its encoder flag and "*"
                // label, and only ticked boxes are relabelled.
                setEncorderMark();

            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e);
            }
        }

        #region "ViewModel Event"
        /// <summary>
        /// Seeding from the document happens here rather than in the constructor.
        /// AxisUseSettingView_ContentRenderedAction returns early unless an open window of the
        /// application already has this instance as its DataContext.
        /// </summary>
        public override void Initialize()
        {    
            AxisUseSettingView_ContentRenderedAction();
        }
        #endregion

        #region "Initial Method"
        /// <summary>
        /// 初期値整理
        /// </summary>
        public void InitializeAxisDisplay()
        {
            // Diffs the first 96 boxes against preEditChecks. Boxes ticked now but not at seeding
            // become new Axis entries, and boxes ticked at seeding but not now have their axis
            // removed. The list is replaced by a copy sorted by No at the end. ExecuteOK calls it
            // after committing the model code.
            try
            {
                // ユーザ編集の取得
                var axes = (from box in m_CheckBoxs.Take(96).Select((x, i) => i)
                           where
                           this.preEditChecks[box] == false &&
                           m_CheckBoxs[box].IsChecked == true
                           select box).ToList();

                // Select((x, i) => i) turns each box into its index, so both queries yield box
                // indexes. A box whose IsChecked is null fails both "== true" and "== false" and
                // so is neither added nor removed.
                var axesUnUsed = (from box in m_CheckBoxs.Take(96).Select((x, i) => i)
                                 where
                                 this.preEditChecks[box] == true &&
                                 m_CheckBoxs[box].IsChecked == false
                                 select box).ToList();

                foreach (var aux in axes)
                {
                    // 初期化軸番号取得 - チェックボックスの軸番号と画面の実軸番号は異なるため
                    int currNo = CommonConst.AXIS_NO[aux];
                    string axesName = string.Empty;
                    bool isVirtual = false;

                    // 仮想軸かどうかの判定
                    if (currNo <= 64)
                    {
                        // Numbers up to 64 are real axes named with their own number. Larger
                        // numbers are virtual axes named with the number less 100, so 101 is named
                        // 1 and gets IsVirtual true.
                        axesName = string.Format(Properties.Resources.CM0000_00_00230, currNo.ToString());
                        isVirtual = false;
                    }
                    else
                    {
                        axesName = string.Format(Properties.Resources.CM0000_00_00220, (currNo - 100).ToString());
                        isVirtual = true;
                    }

                    // リスト新規作成の場合
                    if (App.IsCreating)
                    {
                        // Insertion order does not matter here because the whole list is re-sorted
                        // by No after both loops.
                        App.Doc.AxisListEdit.Add(new Models.Axis(currNo, axesName)
                        {
                            IsVirtual = isVirtual
                        });
                    }
                    else
                    {
                        // 追加実行
                        App.Doc.AxisListEdit.Add(new Models.Axis(currNo, axesName)
                        {
                            IsVirtual = isVirtual
                        });
                    }
                }

                foreach (var aux in axesUnUsed)
                {
                    // 初期化軸番号取得 - チェックボックスの軸番号と画面の実軸番号は異なるため
                    int currNo = CommonConst.AXIS_NO[aux];

                    Axis axInstance = null;
                    // Looks up the axis with that number, passes it to ClearSupplementAxisNo and
                    // removes it from the list. It then empties the removed axis's positionings,
                    // first clearing each positioning's MovesAuxiliary.
                    App.Doc.AxisListEdit.GetMainAxis(currNo, out axInstance);
                    App.Doc.AxisListEdit.ClearSupplementAxisNo(axInstance);
                    App.Doc.AxisListEdit.Remove(axInstance);

                    foreach (var positioning in axInstance.Positioning.Positionings)
                    {
                        positioning.MovesAuxiliary.Clear();
                    }
                    axInstance.Positioning.Positionings.Clear();
                }
                //NOTE:軸リストを軸番号順に並び変える
                App.Doc.AxisListEdit = new AxisList(
                        App.Doc.AxisListEdit.OrderBy(x => x.No).ToList());

            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }
        #endregion

        #region "Check Method"
        /// <summary>
        /// 軸のステータスをチェック01-16
        /// </summary>
        public void CheckAxis0116Status()
        {
            // Box 96 is ticked only when boxes 0 to 15 are all ticked; a null state in any of them
            // counts as not ticked.
            try
            {
                // チェックボックスが無い時
                if (m_CheckBoxs.Count == 0)
                {
                    m_CheckBoxs[96].IsChecked = false;
                }

                // 1-16チェック
                if (m_CheckBoxs.Take(16).All(x => x.IsChecked == true) == true)
                {
                    m_CheckBoxs[96].IsChecked = true;
                }
                else
                {
                    m_CheckBoxs[96].IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }

        /// <summary>
        /// 軸のステータスをチェック17-32
        /// </summary>
        public void CheckAxis1732Status()
        {
            // Box 97 follows boxes 16 to 31 by the same all-ticked rule.
            try
            {
                // チェックボックスが無い時
                if (m_CheckBoxs.Count == 0)
                {
                    m_CheckBoxs[97].IsChecked = false;
                }

                // 17-32チェック
                if (m_CheckBoxs.Skip(16).Take(16).All(x => x.IsChecked == true) == true)
                {
                    m_CheckBoxs[97].IsChecked = true;
                }
                else
                {
                    m_CheckBoxs[97].IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }

        /// <summary>
        /// 軸のステータスをチェック33-48
        /// </summary>
        public void CheckAxis3348Status()
        {
            // Box 98 follows boxes 32 to 47 by the same all-ticked rule.
            try
            {
                // チェックボックスが無い時
                if (m_CheckBoxs.Count == 0)
                {
                    m_CheckBoxs[98].IsChecked = false;
                }

                // 33-48チェック
                if (m_CheckBoxs.Skip(32).Take(16).All(x => x.IsChecked == true) == true)
                {
                    m_CheckBoxs[98].IsChecked = true;
                }
                else
                {
                    m_CheckBoxs[98].IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }

        /// <summary>
        /// 軸のステータスをチェック
        /// </summary>
        public void CheckAxis4964Status()
        {
            // Box 99 follows boxes 48 to 63 by the same all-ticked rule.
            try
            {
                // チェックボックスが無い時
                if (m_CheckBoxs.Count == 0)
                {
                    m_CheckBoxs[99].IsChecked = false;
                }

                // 49-64チェック
                if (m_CheckBoxs.Skip(48).Take(16).All(x => x.IsChecked == true) == true)
                {
                    m_CheckBoxs[99].IsChecked = true;
                }
                else
                {
                    m_CheckBoxs[99].IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }

        /// <summary>
        /// 仮想軸のステータスをチェック
        /// </summary>
        public void CheckAxisVirtual0116Status()
        {
            // Box 100 follows the first 8 virtual boxes (64 to 71) when App.MAX_VIRTUAL_AXIS is 8,
            // and the first 16 (64 to 79) otherwise; loopCnt is computed before the try block.
            int loopCnt = 16;
            if (App.MAX_VIRTUAL_AXIS == 8)  //CSP+
            {
                loopCnt = 8;
            }

            try
            {
                // チェックボックスが無い時
                if (m_CheckBoxs.Count == 0)
                {
                    m_CheckBoxs[100].IsChecked = false;
                }

                // 仮想軸01-16チェック
                if (m_CheckBoxs.Skip(64).Take(loopCnt).All(x => x.IsChecked == true) == true)
                {
                    m_CheckBoxs[100].IsChecked = true;
                }
                else
                {
                    m_CheckBoxs[100].IsChecked = false;
                }

            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }

        /// <summary>
        /// 仮想軸のステータスをチェック
        /// </summary>
        public void CheckAxisVirtual1732Status()
        {
            // Box 101 follows virtual boxes 80 to 95 by the same all-ticked rule.
            try
            {
                // チェックボックスが無い時
                if (m_CheckBoxs.Count == 0)
                {
                    m_CheckBoxs[101].IsChecked = false;
                }

                // 仮想軸17-32チェック
                if (m_CheckBoxs.Skip(80).Take(16).All(x => x.IsChecked == true) == true)
                {
                    m_CheckBoxs[101].IsChecked = true;
                }
                else
                {
                    m_CheckBoxs[101].IsChecked = false;
                }

            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }

        /// <summary>
        /// 全部のステータスをチェック
        /// </summary>
        public void CheckAxisAllStatus()
        {
            try
            {
                // Box 102 is ticked when every visible block box among 96 to 101 is ticked, so
                // blocks hidden for the current model are ignored. If none is visible, All over
                // the empty sequence gives true.
                m_CheckBoxs[102].IsChecked = m_CheckBoxs.Skip(96).Take(6).Where(x => x.IsVisible).All(x => x.IsChecked == true);
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }
        #endregion

        #region "Overrides Method"

        /// <summary>
        /// OKコマンドを実装する
        /// </summary>
        protected override void ExecuteOK()
        {
            // The edited model code is committed and its info initialised, then the boxes are
            // diffed into the axis list, and then SetAxisTypeEdit updates each axis's real or
            // virtual typing. Result becomes 0 before ExecuteExit, so Dispose does not restore
            // App.KISYU_CD's info. An exception stops the sequence where it was thrown and leaves
            // Result unchanged.
            try
            {
                // 設定値を現在の機種設定に反映する
                App.KISYU_CD_EDIT = this.SelectModel;

                // 画面編集で扱う軸数情報を初期化する。
                CommonFunc.InitialKisyuInfo(App.KISYU_CD_EDIT, true);

                // リストの初期化操作
                // * リストはコンストラクタで生成されており、本メソッドは追加操作を行うなだけであり、
                // * 追加時に既に追加されているのであれば、スルーする。
                InitializeAxisDisplay();

                // 仮想軸か実軸かのパラメータを設定する。初期から存在する項目も存在するため、チェックが必要。
                App.Doc.AxisListEdit.SetAxisTypeEdit();

                Result = 0;

                ExecuteExit();
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }

        /// <summary>
        /// OkCommandのCan実行メソッド
        /// </summary>
        protected override bool CanExecuteOK()
        {
            // Returns true without checks until the render handler has finished seeding
            // (isEndInit). After that, each failing rule shows a message box and returns false: no
            // box ticked among 0 to 95, no real box ticked among 0 to 63, or exactly one box
            // ticked with a label carrying "*". Any exception yields false.
            bool returnValue = false;

            try
            {
                if (!isEndInit)
                {
                    return true;
                }

                // 入力チェック機能
                // 軸を最低1軸選択する。
                if (m_CheckBoxs.Where((x, i) => i < 96).All(x => x.IsChecked == false))
                {
                    MessageBox.Show(Properties.Resources.DM6002_01_00010, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                // 実軸を最低1軸選択する。
                if (m_CheckBoxs.Take(64).All(x => x.IsChecked == false))
                {
                    MessageBox.Show(Properties.Resources.DM6002_01_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                // 選択された軸がエンコーダ軸１軸のみの場合
                if (m_CheckBoxs.Where((x, i) => i < 96).Where(x => x.IsChecked == true).Count() == 1 &&
                    m_CheckBoxs.Where((x, i) => i < 96).Where(x => x.IsChecked == true).FirstOrDefault().Content.ToString().IndexOf("*") != -1)
                {
                    MessageBox.Show(Properties.Resources.DM6002_01_00030, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                returnValue = true;

            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }

            return returnValue;
        }

        /// <summary>
        /// 属性変更を監視する
        /// </summary>
        protected override void axis_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // For "SelectModel", the block visibilities follow App.MAX_AXIS_EDIT (16, 32 or 64;
            // other values leave them unchanged) and the virtual label is picked again. Any other
            // property name is raised again on this view model, trimmed.
            try
            {
                // 機種選択が切り替えられたら、必要な軸番号のみを有効化する
                if (e.PropertyName == "SelectModel")
                {
                    switch (App.MAX_AXIS_EDIT)
                    {
                        // 1-16軸
                        case 16:
                            AxisSelect32Visible = Visibility.Collapsed;
                            AxisSelect64Visible = Visibility.Collapsed;
                            break;
                        // 1-32軸
                        case 32:
                            AxisSelect32Visible = Visibility.Visible;
                            AxisSelect64Visible = Visibility.Collapsed;
                            break;
                        // 1-64軸
                        case 64:
                            AxisSelect32Visible = Visibility.Visible;
                            AxisSelect64Visible = Visibility.Visible;
                            break;
                    }
                    // 仮想軸チェックボックスの名称切り替え
                    VirtualAxisCheckBoxName = GetVirtualAxisCheckBoxName();
                }
                else
                {
                    RaisePropertyChanged(e.PropertyName.ToString().Trim());
                }

            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }

            // 軸属性用チェック
            CheckAxis0116Status();
            CheckAxis1732Status();
            CheckAxis3348Status();
            CheckAxis4964Status();
            CheckAxisVirtual0116Status();
            CheckAxisVirtual1732Status();
            CheckAxisAllStatus();
        }

        protected override void Dispose(bool disposing)
        {
            // OKが押されたものでないかの場合
            if (m_result != 0)
            {
                // Closed without a completed OK: model info is re-initialised from the committed
                // App.KISYU_CD, passing false where the edit path passes true.
                CommonFunc.InitialKisyuInfo(App.KISYU_CD, false);
            }

            base.Dispose(disposing);

        }

        #endregion

        #region "private Method"
        /// <summary>
        /// 仮想軸チェックボックスの表示名取得
        /// </summary>
        private string GetVirtualAxisCheckBoxName()
        {
            // With no document, and with any virtual axis count missing from the dictionary, the
            // first label is returned.
            if (App.Doc == null)
            {
                return VIRTUAL_AXIS_CHECKBOX_NAME_01_16;
            }

            string returnValue = string.Empty ;
            bool existFlg = VIRTUALAXIS_CHECKBOX_NAME_DICTIONARY.TryGetValue(App.MAX_VIRTUAL_AXIS, out returnValue);

            if (existFlg)
            {
                return returnValue;
            }
            else
            {
                return VIRTUAL_AXIS_CHECKBOX_NAME_01_16;
            }
        }

        /// <summary>
        /// チェックボックスをリセットする
        /// </summary>
        private void ResetEditData()
        {
            // Unticks the boxes the selected model lacks. For example, App.MAX_AXIS_EDIT 32 clears
            // real boxes 32 to 63 and block boxes 98 and 99, and App.MAX_VIRTUAL_AXIS 8 clears
            // virtual boxes 72 to 95 and block box 101. A 64-axis or 32-virtual model clears
            // nothing in its part, and boxes 96, 100 and 102 are not touched here.
            try
            {
                // 実軸（64軸）
                // 機種に合わない軸チェックボックスをすべて無効化
                for (int i = App.MAX_AXIS_EDIT; i < 64; i++)
                {
                    m_CheckBoxs[i].IsChecked = false;
                }

                // 仮想軸（32軸）
                // 機種に合わない軸チェックボックスをすべて無効化
                for (int i = App.MAX_VIRTUAL_AXIS + 64; i < 96; i++)
                {
                    m_CheckBoxs[i].IsChecked = false;
                }

                // 軸数で画面データを分岐する。
                switch (App.MAX_AXIS_EDIT)
                {
                    // 1-16軸
                    case 16:
                        m_CheckBoxs[97].IsChecked = false;
                        m_CheckBoxs[98].IsChecked = false;
                        m_CheckBoxs[99].IsChecked = false;
                        break;

                    // 1-32軸
                    case 32:
                        m_CheckBoxs[98].IsChecked = false;
                        m_CheckBoxs[99].IsChecked = false;
                        break;
                }

                // 軸数で画面データを分岐する。
                switch (App.MAX_VIRTUAL_AXIS)
                {
                    // 1-08軸/CSP+
                    case 8:
                        m_CheckBoxs[101].IsChecked = false;
                        break;
                    // 1-16軸
                    case 16:
                        m_CheckBoxs[101].IsChecked = false;
                        break;
                }
    
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }

        private void AxisUseSettingView_ContentRenderedAction()
        {
            int axisNo = 0;
            
            // ビューでイベントが発生したかを判定
            bool isValidView = false;
            // Seeding continues only if some open window has this instance as its DataContext and
            // the document already has an axis list.
            foreach (var window in Application.Current.Windows)
            {
                // 指定したウィンドウが、自分自身のViewでなければ次へ
                if (((Window)window).DataContext != this)
                {
                    continue;
                }

                isValidView = true;
                break;
            }

            // 軸リストが作成されていない場合は実行しない
            if (!isValidView || App.Doc.AxisListEdit == null)
            {
                return;
            }

            try
            {
                // 軸種別設定リストの初期化
                if (App.Doc.AxisType_RealAxes != null)
                {
                    // Both type lists are cleared, or created, and refilled from the axis list, so
                    // entries from an earlier opening do not carry over.
                    App.Doc.AxisType_RealAxes.Clear();
                }
                else
                {
                    App.Doc.AxisType_RealAxes = new List<AxisTypeSetting>();
                }

                if (App.Doc.AxisType_VirtualAxes != null)
                {
                    App.Doc.AxisType_VirtualAxes.Clear();
                }
                else
                {
                    App.Doc.AxisType_VirtualAxes = new List<AxisTypeSetting>();
                }

                for (int i = 0; i < App.Doc.AxisListEdit.Count; i++)
                {
                    // 軸番号取得
                    axisNo = App.Doc.AxisListEdit[i].No;
                    
                    // Numbers up to 100 are treated as real axes. Box axisNo - 1 is ticked,
                    // preEditChecks records the tick for the later diff, and a type entry is built
                    // whose use flag is false for supplement-mode axes and whose encoder flag
                    // comes from AxisType.
                    if (axisNo < 101)
                    {
                        // チェックボックスにチェック
                        m_CheckBoxs[axisNo - 1].IsChecked = true;
                        this.preEditChecks[axisNo - 1] = true;

                        // 実軸の場合
                        AxisTypeSetting axSet = new AxisTypeSetting();

                        
                        axSet.AxisNo = axisNo;
                        axSet.IsVirtualAxis = false;
                        axSet.IsUseAxis = App.Doc.AxisListEdit[i].IsSupplementMode ? false : true;
                        axSet.IsEncordor = (App.Doc.AxisListEdit[i].AxisType == CommonConst.SlaveType.Encordor);
                        
                        // リストに新規作成
                        App.Doc.AxisType_RealAxes.Add(axSet);
                    }
                    else
                    {
                        // 仮想軸の場合
                        // 受付情報変換
                        axisNo -= 36; // (100 - 64)
                        
                        // チェックボックスにチェック
                        m_CheckBoxs[axisNo - 1].IsChecked = true;  //NOTE:軸リスト
                        // Virtual numbers above 100 were shifted down by 36 onto the box range;
                        // for example, axis 101 becomes 65 and ticks box 64. Its type entry stores
                        // 65 - 64 = 1, because the virtual type list counts from 1.
                        this.preEditChecks[axisNo - 1] = true;

                        AxisTypeSetting axSet = new AxisTypeSetting();
                        axSet.AxisNo = axisNo - 64;  //NOTE:軸使用設定ウィンドウ
                        axSet.IsVirtualAxis = true;                        
                        axSet.IsUseAxis = App.Doc.AxisListEdit[i].IsSupplementMode ? false : true;
                        axSet.IsEncordor = (App.Doc.AxisListEdit[i].AxisType == CommonConst.SlaveType.Encordor);
                        
                        App.Doc.AxisType_VirtualAxes.Add(axSet);
                    }
                }
                
                //NOTE:コンボボックスで選択している機種に更新
                this.SelectModel = App.KISYU_CD_EDIT;

                // 全チェックの状態で更新
                CheckAxis0116Status();
                CheckAxis1732Status();
                CheckAxis3348Status();
                CheckAxis4964Status();
                CheckAxisVirtual0116Status();
                CheckAxisVirtual1732Status();
                CheckAxisAllStatus();

                setEncorderMark(false);

                // Set last, after SelectModel has cleared out-of-range boxes and the group boxes
                // are recomputed; if anything above throws, CanExecuteOK keeps skipping its
                // checks.
                isEndInit = true;

            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }

        }

        private void ExecuteSetAxisType()
        {
            // Real and virtual axis counts per model: 16EC gives 16 and 8, 32EC gives 32 and 16,
            // and 64EC gives 64 and 32. Any other model leaves both at 0, which empties both type
            // lists below.
            int HighSpeed = 0;
            int LowSpeed = 0;

            switch (this.SelectModel)
            {
                case CommonConst.TKISYU_CD.AFP7MC16EC:
                    HighSpeed = 16;
                    LowSpeed = 8;

                    break;

                case CommonConst.TKISYU_CD.AFP7MC32EC:
                    HighSpeed = 32;
                    LowSpeed = 16;

                    break;

                case CommonConst.TKISYU_CD.AFP7MC64EC:
                    HighSpeed = 64;
                    LowSpeed = 32;

                    break;

                default:
                    break;

            }
            // Records the model code that the type lists are about to be sized for.
            App.KISYU_CD_EDIT_USESETTING = this.SelectModel;

            if (App.Doc.AxisType_RealAxes == null)
            {
                App.Doc.AxisType_RealAxes = new List<AxisTypeSetting>();
            }

            // Trims by list position, not by AxisNo: with 40 entries and a 32-axis model, every
            // entry after the 32nd in list order is dropped before the rebuild.
            int diffNum = App.Doc.AxisType_RealAxes.Count - HighSpeed;
            if (diffNum > 0)
            {
                App.Doc.AxisType_RealAxes.RemoveRange(HighSpeed, diffNum);
            }
            // The surviving settings are copied so the shared list can be cleared and refilled in
            // axis number order.
            var temp = new List<AxisTypeSetting>();
            foreach (var m in App.Doc.AxisType_RealAxes)
            {
                AxisTypeSetting setting = new AxisTypeSetting();
                setting.AxisNo = m.AxisNo;
                setting.IsEncordor = m.IsEncordor;
                setting.IsUseAxis = m.IsUseAxis;
                setting.IsVirtualAxis = m.IsVirtualAxis;

                temp.Add(setting);
            }
            App.Doc.AxisType_RealAxes.Clear();

            // Builds exactly one entry per real axis 1 to HighSpeed. An existing entry keeps its
            // encoder flag, and a missing one gets false. Use follows the tick of box i, except
            // that an axis in the edit list that is in supplement mode is forced to unused.
            for (int i = 0; i < HighSpeed; i++)
            {
                var item = temp.FirstOrDefault(x => x.AxisNo == i + 1);

                if (item != null && item.AxisNo != 0)
                {
                    var setting = new AxisTypeSetting();
                    setting.IsVirtualAxis = false;
                    setting.AxisNo = item.AxisNo;
                    setting.IsEncordor = item.IsEncordor;
                    if (App.Doc.AxisListEdit.Where(x => x.No == i + 1).FirstOrDefault() != null)
                    {
                        Axis axis = (Axis)App.Doc.AxisListEdit.Where(x => x.No == i + 1).FirstOrDefault();

                        setting.IsUseAxis = (axis != null && axis.IsSupplementMode) ? false : m_CheckBoxs[i].IsChecked.Value;
                    }
                    else
                    {
                        setting.IsUseAxis = m_CheckBoxs[i].IsChecked.Value;
                    }
                    App.Doc.AxisType_RealAxes.Add(setting);
                }
                else
                {
                    var setting = new AxisTypeSetting();
                    setting.IsVirtualAxis = false;
                    setting.AxisNo = i + 1;
                    setting.IsUseAxis = m_CheckBoxs[i].IsChecked.Value;
                    setting.IsEncordor = false;

                    App.Doc.AxisType_RealAxes.Add(setting);
                }


            }

            temp = null;

            if (App.Doc.AxisType_VirtualAxes == null)
            {
                App.Doc.AxisType_VirtualAxes = new List<AxisTypeSetting>();
            }
            // The same trim and rebuild for virtual axes 1 to LowSpeed, reading boxes from 64 on
            // and matching edit-list axes by number 100 + n; for example, virtual 1 is matched to
            // axis 101.
            diffNum = App.Doc.AxisType_VirtualAxes.Count - LowSpeed;
            if (diffNum > 0)
            {
                
                App.Doc.AxisType_VirtualAxes.RemoveRange(LowSpeed, diffNum);

            }
            temp = new List<AxisTypeSetting>();
            foreach (var m in App.Doc.AxisType_VirtualAxes)
            {
                AxisTypeSetting setting = new AxisTypeSetting();
                setting.AxisNo = m.AxisNo;
                setting.IsEncordor = m.IsEncordor;
                setting.IsUseAxis = m.IsUseAxis;
                setting.IsVirtualAxis = m.IsVirtualAxis;

                temp.Add(setting);
            }
            App.Doc.AxisType_VirtualAxes.Clear();
            for (int i = 0; i < LowSpeed; i++)
            {
                var item = temp.FirstOrDefault(x => x.AxisNo == i + 1);

                if (item != null && item.AxisNo != 0)
                {
                    var setting = new AxisTypeSetting();
                    setting.IsVirtualAxis = true;
                    setting.AxisNo = item.AxisNo;
                    setting.IsEncordor = item.IsEncordor;
                    if (App.Doc.AxisListEdit.Where(x => x.No == 100 + i + 1).FirstOrDefault() != null)
                    {
                        Axis axis = (Axis)App.Doc.AxisListEdit.Where(x => x.No == 100 + i + 1).FirstOrDefault();

                        setting.IsUseAxis = (axis != null && axis.IsSupplementMode) ? false : m_CheckBoxs[i + 64].IsChecked.Value;
                    }
                    else
                    {
                        setting.IsUseAxis = m_CheckBoxs[i + 64].IsChecked.Value;
                    }
                    App.Doc.AxisType_VirtualAxes.Add(setting);
                }
                else
                {
                    var setting = new AxisTypeSetting();
                    setting.IsVirtualAxis = true;
                    setting.AxisNo = i + 1;
                    setting.IsUseAxis = m_CheckBoxs[i + 64].IsChecked.Value;
                    setting.IsEncordor = false;

                    App.Doc.AxisType_VirtualAxes.Add(setting);
                }
            }
            temp = null;

            // Opens the axis type dialog in ShowDialog mode, then relabels the boxes from the type
            // lists in non-forced mode.
            AxisTypeSettingViewModel vm = new AxisTypeSettingViewModel();
            ShowWindow(ShowWindowMode.ShowDialog, vm, "ShowAxisTypeSetting");

            setEncorderMark();
        }


        /// <summary>
        /// Always true, so the command is never disabled.
        /// </summary>
        private bool CanExecuteSetAxisType()
        {
            return true;
        }

        /// <summary>
        /// エンコーダー軸表示チェンジ
        /// </summary>
        private void SetEncordorMark()
        {
            // Labels every box that has a type entry with its two-digit number, adding "*" for an
            // encoder axis; for example, real axis 5 becomes "05*". Real entries map to box AxisNo
            // - 1 and virtual entries to AxisNo - 1 + 64, regardless of tick state.
            try
            {
                if (App.Doc.AxisType_RealAxes != null)
                {
                    foreach (var axisType in App.Doc.AxisType_RealAxes)
                    {
                        if (axisType.IsEncordor)
                        {
                            CheckBoxs[axisType.AxisNo - 1].Content = axisType.AxisNo.ToString("00") + "*";
                        }
                        else
                        {
                            CheckBoxs[axisType.AxisNo - 1].Content = axisType.AxisNo.ToString("00");
                        }
                    }
                }

                if (App.Doc.AxisType_VirtualAxes != null)
                {
                    foreach (var axisType in App.Doc.AxisType_VirtualAxes)
                    {
                        if (axisType.IsEncordor)
                        {
                            CheckBoxs[axisType.AxisNo - 1 + 64].Content = axisType.AxisNo.ToString("00") + "*";
                        }
                        else
                        {
                            CheckBoxs[axisType.AxisNo - 1 + 64].Content = axisType.AxisNo.ToString("00");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }

        //エンコーダー軸表示チェンジ
        private void setEncorderMark(bool p_forceResetUnuseAxisIsEncordor = false)
        {
            // Walks all 96 axis boxes and looks up the matching type entry by number; boxes with
            // no entry, or whose list is null, are left as they are. A ticked box gets "NN" or
            // "NN*" according to its encoder flag. An unticked box changes only when
            // p_forceResetUnuseAxisIsEncordor is true, which also clears that entry's encoder flag
            // in the shared list.
            try
            {

                for (int i = 0; i < 96; i++)
                {

                    if (i < 64)
                    {
                        //実軸
                        int axisNo = i + 1;

                        if (App.Doc.AxisType_RealAxes != null)
                        {
                            AxisTypeSetting axisType = App.Doc.AxisType_RealAxes.Find(p => p.AxisNo == axisNo);

                            if (axisType != null)
                            {
                                //未使用軸は強制リセット時のみOFF

                                if (CheckBoxs[axisNo - 1].IsChecked.Value==false)
                                {
                                    if (p_forceResetUnuseAxisIsEncordor)
                                    {
                                        axisType.IsEncordor = false;
                                        CheckBoxs[axisNo - 1].Content = axisNo.ToString("00");
                                    }
                                }
                                else
                                {
                                    if (axisType.IsEncordor)
                                    {
                                        CheckBoxs[axisNo - 1].Content = axisNo.ToString("00") + "*";
                                    }
                                    else
                                    {
                                        CheckBoxs[axisNo - 1].Content = axisNo.ToString("00");
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        //仮想軸
                        int axisNo = i - 64 + 1;

                        // Virtual boxes 64 to 95 map to virtual type numbers 1 to 32, so the box
                        // index axisNo - 1 + 64 used below equals i.
                        if (App.Doc.AxisType_VirtualAxes != null)
                        {
                            AxisTypeSetting axisType = App.Doc.AxisType_VirtualAxes.Find(p => p.AxisNo == axisNo);

                            if (axisType != null)
                            {
                                //未使用軸は強制リセット時のみOFF

                                if (CheckBoxs[axisNo - 1 + 64].IsChecked.Value == false)
                                {
                                    if (p_forceResetUnuseAxisIsEncordor)
                                    {
                                        axisType.IsEncordor = false;

                                        CheckBoxs[axisNo - 1 + 64].Content = axisNo.ToString("00");
                                    }
                                }
                                else
                                {
                                    if (axisType.IsEncordor)
                                    {
                                        CheckBoxs[axisNo - 1 + 64].Content = axisNo.ToString("00") + "*";
                                    }
                                    else
                                    {
                                        CheckBoxs[axisNo - 1 + 64].Content = axisNo.ToString("00");
                                    }
                                }

                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
        }
        #endregion
    }
}

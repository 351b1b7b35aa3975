/*
 * Backs the slot selection dialog. InitializeComboItems asks the controller, through
 * MewtocolManager, for the selectable slots and their model codes, then fills one of two lists: a
 * labelled slot list, or a plain numbered list of 64 raw slots if the query fails.
 * IsEnableSelectRawSlotNo picks the active list, and IsEnableSelectSlot always returns its
 * inverse, so only one list is usable at a time. ExecuteOK writes the chosen slot number and model
 * code into the static App.SLOT_NO and App.SLOT_KISYU_CD, then sets Result to true before closing;
 * for a raw slot it first reads the model code over a short connection. InitializeComboItems has
 * to run before ExecuteOK, because ExecuteOK indexes the model code list that it fills.
 */
using CMIntegrator.Views;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using CMIntegrator.Common;
using System.Windows;
using CMIntegrator.Properties;
using System;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// スロット選択ボックスのViewModel
    /// </summary>
    public class SlotSelectViewViewModel :ViewModelBase
    {
        /// <summary>
        /// 選択スロット番号
        /// </summary>
        private int m_selectSlotNo;

        /// <summary>
        /// スロット選択結果
        /// </summary>
        private bool m_result;

        /// <summary>
        /// スロットリスト
        /// </summary>
        private ObservableCollection<KeyValuePair<string, int>> m_slotNoList
            = new ObservableCollection<KeyValuePair<string, int>>();

        /// <summary>
        /// 生スロット番号の選択が有効になっているか否か
        /// スロット情報が取得できない場合、Trueとする
        /// </summary>
        private bool m_isEnableSelectRawSlotNo;

        /// <summary>
        /// スロットの一覧
        /// </summary>
        private ObservableCollection<KeyValuePair<string, int>> m_selectRawSlotNoList
            = new ObservableCollection<KeyValuePair<string, int>>();

        /// <summary>
        /// 選択する生スロット
        /// </summary>
        private int m_selectRawSlotNo = (int)App.SLOT_NO - 1;

        /// <summary>
        /// コントローラから取得したスロットの型式
        /// </summary>
        private List<short> m_modelNumbers;

        /// <summary>
        /// Leaves every list empty, so InitializeComboItems has to be called before the dialog has
        /// anything to offer.
        /// </summary>
        public SlotSelectViewViewModel()
        {

        }

        /// <summary>
        /// 生スロット番号の選択が有効になっているか否かを取得または設定する
        /// スロット情報が取得できない場合、Trueに設定した状態で画面を表示する
        /// </summary>
        public bool IsEnableSelectRawSlotNo
        {
            get
            {
                return m_isEnableSelectRawSlotNo;
            }
            set
            {
                // An equal value returns early, so no PropertyChanged is raised for it.
                if (m_isEnableSelectRawSlotNo == value)
                {
                    return;
                }

                m_isEnableSelectRawSlotNo = value;
                this.RaisePropertyChanged("IsEnableSelectRawSlotNo");
            }
        }

        /// <summary>
        /// スロットの選択が有効になっているか否か
        /// スロット情報が取得できない場合、Falseとする
        /// </summary>
        public bool IsEnableSelectSlot
        {
            get
            {
                // Computed from the raw flag, not stored, so the labelled slot list and the raw
                // slot list are never enabled together.
                return (!m_isEnableSelectRawSlotNo);
            }
        }

        /// <summary>
        /// スロット選択ウィンドウ
        /// </summary>
        public static CMIntegrator.Views.SlotSelectView SlotSelectWindow { get; set; }

        /// <summary>
        /// Each entry pairs a display label with the controller's slot number. ExecuteOK reads this
        /// list and m_modelNumbers at the same index.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, int>> SlotNoList
        {
            get
            {
                return m_slotNoList;
            }
        }
        /// <summary>
        /// 生スロットのリスト
        /// </summary>
        public ObservableCollection<KeyValuePair<string, int>> InputSlotNoList
        {
            // Filled only when the slot query fails, with entries 1 to 64 whose label and value
            // are the same number.
            get { return m_selectRawSlotNoList; }
        }
        /// <summary>
        /// Holds a position in SlotNoList, where -1 means nothing is chosen. The setter raises
        /// PropertyChanged even when the value is unchanged.
        /// </summary>
        public int SelectSlot
        {
            get
            {
                return m_selectSlotNo;
            }

            set
            { 
                m_selectSlotNo = value;

                // スロット選択
                this.RaisePropertyChanged("SelectSlot");
            }
        }

        /// <summary>
        /// 選択する生スロット
        /// </summary>
        public int SelectRawSlotNo
        {
            get
            {
                return m_selectRawSlotNo;
            }
            set
            {
                if (m_selectRawSlotNo == value)
                {
                    return;
                }

                m_selectRawSlotNo = value;

                // 生スロット番号選択
                this.RaisePropertyChanged("SelectRawSlotNo");
            }
        }

        /// <summary>
        ///スロット番号情報
        /// </summary>
        public int SlotNumber
        {
            // Returns the same field as SelectSlot, so this is the position in SlotNoList, not the
            // value stored at that position.
            get { return m_selectSlotNo; }
        }

        /// <summary>
        ///スロット番号選択結果
        /// </summary>
        public bool Result
        {
            // Stays false unless ExecuteOK reaches its end, so a caller can tell OK apart from any
            // other close.
            get { return m_result; }
        }

        /// <summary>
        /// コントローラー認識スロットリストを初期設定
        /// </summary>
        public bool InitializeComboItems()
        {
            List<SlotInformation> slotInfo = null;
            int result;

            try
            {
                // コントローラー認識スロット情報取得
                result = MewtocolManager.GetSelectableSlotInfomations(out slotInfo, out m_modelNumbers);

                // タイムアウト
                if (result == 9)
                {
                    // クローズ時はcatchされリソース破棄されます。
                    this.ExecuteExit();
                    // A false return here means the dialog has already been asked to close and no
                    // message was shown.
                    return false;
                }

                // Any other non-zero code switches to raw selection. An error message is shown,
                // the raw combo is enabled and it gets 64 numbered choices.
                if (result != 0)
                {
                    MessageBox.Show(Resources.DM4004_05_00030, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Error);
                    IsEnableSelectRawSlotNo = true;
                    // Label and value match, e.g. i = 5 adds ("5", 5).
                    for (int i = 1; i <= 64; ++i)
                    {
                        m_selectRawSlotNoList.Add(new KeyValuePair<string, int>(i.ToString(), i));
                    }
                }
                else if (slotInfo == null || slotInfo.Count == 0)
                {
                    // A successful query that returns no slots, or a null list, shows a warning
                    // and closes the dialog.
                    MessageBox.Show(Resources.DM4004_05_00010 + "\n" + Resources.DM4004_05_00020
                        , "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // クローズ時はcatchされリソース破棄されます。
                    this.ExecuteExit();
                    return false;
                }

                // スロットのコンボボックスを有効にしていない場合には、スロットのリストを初期化する
                if (!IsEnableSelectRawSlotNo)
                {
                    // Both codes are overwritten by CommonFunc.InitialKisyuName through its out
                    // parameters on each pass.
                    string strCommandCode = string.Empty;
                    string strOptionBoardCode = string.Empty;
                    // Starts on the first entry, and a listed slot equal to App.SLOT_NO replaces
                    // that with its position. Example: slots 1, 3, 5 with App.SLOT_NO 3 end with
                    // SelectSlot 1.
                    SelectSlot = 0;
                    for (int i = 0; i < slotInfo.Count; i++)
                    {

                        // 機種のコード
                        CommonFunc.InitialKisyuName((short)slotInfo[i].ModelCode, out strCommandCode, out strOptionBoardCode);

                        // スロット番号
                        int number = slotInfo[i].SlotNumber;

                        // The label comes from the resource format CM4004_00_00010, filled with
                        // the slot number and both codes. The value keeps the bare number for
                        // ExecuteOK.
                        m_slotNoList.Add(new KeyValuePair<string, int>(
                            string.Format(Resources.CM4004_00_00010
                            , number, strCommandCode, strOptionBoardCode)
                            , number));

                        if (number == App.SLOT_NO)
                        {
                            SelectSlot = i;
                        }
                    }
                }
                else
                {
                    // Uses App.SLOT_NO minus one, the same offset that m_selectRawSlotNo starts
                    // with, which matches a list beginning at 1 (slot 3 gives 2).
                    SelectSlot = (int)App.SLOT_NO - 1;
                }

                return true;       //処理成功
            }
            catch (Exception ex)
            {
                // Exceptions go to CommonFunc.ProcException, and the caller receives false.
                CommonFunc.ProcException(ex, true);
                return false;       //処理失敗
            }
        }

        /// <summary>
        /// Commits the choice to App. In slot-list mode it copies the value and model code at the
        /// selected index. In raw mode it first checks the slot on the controller.
        /// </summary>
        protected override void ExecuteOK()
        {
            try
            {
                if (IsEnableSelectSlot)
                {
                    // スロット未選択時（エラー：OK時）
                    if (m_selectSlotNo == -1)
                    {
                        // With nothing chosen, an error is shown and the dialog stays open, with
                        // Result still false.
                        MessageBox.Show(Resources.DM4004_05_00040, "Control Motion Integrator"
                        , MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    //スロット情報取得
                    App.SLOT_KISYU_CD = m_modelNumbers[m_selectSlotNo];

                    // スロット番号を取得する
                    App.SLOT_NO = (uint)m_slotNoList[m_selectSlotNo].Value;
                }
                else
                {
                    // スロット未選択時（エラー：OK時）
                    if (m_selectRawSlotNo == -1)
                    {
                        MessageBox.Show(Resources.DM4004_05_00040, "Control Motion Integrator"
                        , MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    short[] kisyu_cd = null;
                    // The previous slot number is kept so it can be restored if the chosen raw
                    // slot does not return a valid model code.
                    uint orgSC = App.SLOT_NO;
                    
                    // App.SLOT_NO is switched to the chosen raw slot before communication is
                    // opened and KISYU_CD is read.
                    App.SLOT_NO = (uint)m_selectRawSlotNoList[m_selectRawSlotNo].Value;
                    MewtocolManager.MewComStart(false);
                    // A zero return counts as a successful read. A non-zero return, or a first
                    // code that IsValidModelCode rejects, restores the old slot, closes
                    // communication and keeps the dialog open.
                    if (MewtocolManager.MewCommMemReadItemOnly(MewtocolManager.READ_ITEM.KISYU_CD, out kisyu_cd) == 0)
                    {
                        if (!CommonFunc.IsValidModelCode(kisyu_cd[0]))
                        {
                            MessageBox.Show(CMIntegrator.Properties.Resources.DM4004_05_00040, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Error);
                            App.SLOT_NO = orgSC;
                            MewtocolManager.MewComClose();
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(CMIntegrator.Properties.Resources.DM4004_05_00040, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Error);
                        App.SLOT_NO = orgSC;
                        MewtocolManager.MewComClose();
                        return;
                    }
                    // Communication is also closed on the success path, before the read code is
                    // stored.
                    MewtocolManager.MewComClose();
                    App.SLOT_KISYU_CD = kisyu_cd[0];
                }


                // Result becomes true only here, after App has been updated.
                m_result = true;

                base.ExecuteExit();
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
        }

        /// <summary>
        /// OK is always enabled; the checks for a valid selection are inside ExecuteOK.
        /// </summary>
        protected override bool CanExecuteOK()
        {
            return true;
        }
    }
}

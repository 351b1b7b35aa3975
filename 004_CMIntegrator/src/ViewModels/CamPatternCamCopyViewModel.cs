/*
 * Backs the cam data copy dialog. The caller sets SrcCamNumber and fills CopyableCamNumbers. The
 * view lists the copy targets through SelectDestCamNumberItems and binds the selected position to
 * ID. On OK, the chosen entry's number is written to DestCamNumber, Result becomes true and the
 * dialog exits. SrcCamNumber is only stored and announced here, and ExecuteOK does not change it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


using CMIntegrator.Models;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// カムデータコピー画面viewmodel
    /// </summary>
    public class CamPatternCamCopyViewModel : ViewModelBase
    {
        /// <summary>
        /// 実行結果
        /// <remarks>
        /// true:Ok
        /// false:Cancel, x
        /// </remarks>
        /// </summary>
        private bool m_result;
        public bool Result
        {
            get { return m_result; }
            set { m_result = value; }
        }

        /// <summary>
        /// ボックスで選択されたインデックス
        /// </summary>
        private int m_id;
        public int ID
        {
            get { return m_id; }
            set
            {
                if (m_id == value)
                    return;
                m_id = value;
                RaisePropertyChanged("ID");
            }
        }

        /// <summary>
        /// 使用されていないカム一覧画面で、左のリストにスクロールバーを表示したときに
        /// 押下したボタンのカム番号
        /// </summary>
        private int m_srcCamNumber;
        public int SrcCamNumber
        {
            get { return m_srcCamNumber; }
            set
            {
                if (m_srcCamNumber == value)
                    return;
                m_srcCamNumber = value;
                RaisePropertyChanged("SrcCamNumber");
            }
        }

        /// <summary>
        /// ボックスに表示されている、コピー先のカム番号
        /// </summary>
        private int m_destCamNumber;
        /// <summary>
        /// Unlike the add and change dialogs, the destination has a public setter that raises
        /// PropertyChanged. ExecuteOK overwrites it with the selected number.
        /// </summary>
        public int DestCamNumber
        {
            get { return m_destCamNumber; }
            set
            {
                if (m_destCamNumber == value)
                    return;
                m_destCamNumber = value;
                RaisePropertyChanged("DestCamNumber");
            }
        }

        /// <summary>
        /// コピー可能なカム番号のリスト
        /// </summary>
        private List<int> m_copyableCamNumbers = new List<int>();
        /// <summary>
        /// Assigning a new list raises no notification, so the bound SelectDestCamNumberItems is
        /// not re-read because of this setter alone.
        /// </summary>
        public List<int> CopyableCamNumbers
        {
            get { return m_copyableCamNumbers; }
            set
            {
                if (m_copyableCamNumbers == value)
                    return;
                m_copyableCamNumbers = value;
            }
        }

        /// <summary>
        /// ボックスに表示するコピー先のカム番号の表示用アイテム
        /// </summary>
        public ObservableCollection<KeyValuePair<string, int>> SelectDestCamNumberItems
        {
            get
            {
                // Each read creates a new collection that pairs the number text with its position.
                // For example, [2, 5] gives ("2", 0) and ("5", 1). The position is what ID refers
                // to.
                ObservableCollection<KeyValuePair<string, int>> selectSectionItems = new ObservableCollection<KeyValuePair<string, int>>();
                int numberOfItem = CopyableCamNumbers.Count();
                for (int index = 0; numberOfItem > index; index++)
                {
                    selectSectionItems.Add(new KeyValuePair<string, int>(CopyableCamNumbers[index].ToString(), index));
                }
                return selectSectionItems;
            }
        }

        #region OKボタンクリック
        /// <summary>
        /// OKボタンクリック時の処理
        /// </summary>
        protected override void ExecuteOK()
        {
            Result = true;
            // The key text at position ID is parsed back to an int. With [2, 5] and ID 0,
            // DestCamNumber becomes 2. An ID beyond the list makes the indexer throw.
            DestCamNumber = Convert.ToInt32(SelectDestCamNumberItems[ID].Key);
            this.ExecuteExit();
        }
        #endregion
    }
}

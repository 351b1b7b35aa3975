/*
 * Backs the add-cam dialog. The caller fills AddableCamNumbers, and the view binds its selection
 * box to SelectAddCamNumberItems and the chosen index to ID. On OK, ExecuteOK maps that index back
 * to a cam number in AddCamNumber and sets Result to true before exiting. Result keeps its current
 * value, false by default, unless OK runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


using CMIntegrator.Models;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// カム追加画面viewmodel
    /// </summary>
    public class CamPatternCamAddViewModel : ViewModelBase
    {
        /// <summary>
        /// 実行結果
        /// <remarks>
        /// true:Okボタンクリック
        /// false:Cancelボタンクリック, ×ボタンクリック
        /// </remarks>
        /// </summary>
        private bool m_result;
        public bool Result
        {
            get { return m_result; }
            set { m_result = value; }
        }

        /// <summary>
        /// 追加するカムの番号
        /// </summary>
        private int m_addCamNumber;
        public int AddCamNumber
        {
            get { return m_addCamNumber; }
            private set
            {
                if (m_addCamNumber == value)
                    return;
                m_addCamNumber = value;
            }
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
        /// 追加することが可能なカム番号のリスト
        /// </summary>
        private List<int> m_addableCamNumbers = new List<int>();
        /// <summary>
        /// Assigning a new list raises no PropertyChanged, so SelectAddCamNumberItems, which is
        /// built from this list, is not re-announced to bindings.
        /// </summary>
        public List<int> AddableCamNumbers
        {
            get { return m_addableCamNumbers; }
            set
            {
                if ( m_addableCamNumbers == value)
                    return;
                m_addableCamNumbers = value;
            }
        }

        /// <summary>
        /// ボックスに表示する、追加するカムの番号の表示用アイテム
        /// </summary>
        public ObservableCollection<KeyValuePair<string, int>> SelectAddCamNumberItems
        {
            get
            {
                // A new collection is built on every read, so each key is the cam number as text
                // and each value is its position. For example, the list [3, 7] gives ("3", 0) and
                // ("7", 1).
                ObservableCollection<KeyValuePair<string, int>> selectSectionItems = new ObservableCollection<KeyValuePair<string, int>>();
                int numberOfItem = AddableCamNumbers.Count();
                for (int index = 0; numberOfItem > index; index++)
                {
                    selectSectionItems.Add(new KeyValuePair<string, int>(AddableCamNumbers[index].ToString(), index));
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
            // ID is used as a position in the rebuilt items, and the text key is parsed back to an
            // int. With [3, 7] and ID 1, AddCamNumber becomes 7. An ID outside the list range
            // makes the indexer throw.
            AddCamNumber = Convert.ToInt32(SelectAddCamNumberItems[ID].Key);
            this.ExecuteExit();
        }
        #endregion
    }
}

/*
 * Backs the dialog that changes a cam waveform number. The caller supplies ChangeableCamNumbers,
 * the view shows them through SelectChangeCamNumberItems and binds the chosen position to ID. The
 * OK handler turns that position back into ChangeCamNumber, sets Result to true and exits. On
 * cancel or close, Result is not touched by this class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


using CMIntegrator.Models;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// カム波形Noを変更するビューのビューモデル
    /// </summary>
    public class CamPatternCamChangeNumberViewModel : ViewModelBase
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
        /// 変更するカム番号
        /// </summary>
        private int m_changeCamNumber;
        public int ChangeCamNumber
        {
            get { return m_changeCamNumber; }
            private set
            {
                if (m_changeCamNumber == value)
                    return;
                m_changeCamNumber = value;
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
        /// 更新することが可能なカム番号のリスト
        /// </summary>
        private List<int> m_changeableCamNumbers = new List<int>();
        /// <summary>
        /// Replacing the list does not notify, so the derived SelectChangeCamNumberItems is not
        /// re-announced to bindings when this changes.
        /// </summary>
        public List<int> ChangeableCamNumbers
        {
            get { return m_changeableCamNumbers; }
            set
            {
                if (m_changeableCamNumbers == value)
                    return;
                m_changeableCamNumbers = value;
            }
        }

        /// <summary>
        /// 表示用に更新することが可能なカム番号を作る
        /// </summary>
        public ObservableCollection<KeyValuePair<string, int>> SelectChangeCamNumberItems
        {
            get
            {
                // The collection is rebuilt on every get. Each entry pairs the number's text with
                // its index, for example [1, 4, 9] becomes ("1", 0), ("4", 1), ("9", 2).
                ObservableCollection<KeyValuePair<string, int>> selectSectionItems = new ObservableCollection<KeyValuePair<string, int>>();
                int numberOfItem = ChangeableCamNumbers.Count();
                for (int index = 0; numberOfItem > index; index++)
                {
                    selectSectionItems.Add(new KeyValuePair<string, int>(ChangeableCamNumbers[index].ToString(), index));
                }
                return selectSectionItems;
            }
        }
        /// <summary>
        /// OKボタンクリック時の処理
        /// </summary>
        protected override void ExecuteOK()
        {
            Result = true;
            // The selected position ID picks an entry from a freshly built collection, and its
            // text key is converted back. With [1, 4, 9] and ID 2 the result is 9. If ID is out of
            // range, the indexer throws before Result reaches the caller through ExecuteExit.
            ChangeCamNumber = Convert.ToInt32(SelectChangeCamNumberItems[ID].Key);
            this.ExecuteExit();
        }
    }
}

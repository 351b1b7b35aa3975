/*
 * Keeps a stored value for each edited cell of a view model so that a cell can be reported as
 * unchanged, changed, or changed and then returned, and keeps track of which view models have
 * pending edits. Each cell is keyed by a data type taken from the view model's ToString, an id
 * read from the view model, and the field and record indexes. SetInitialData stores values, and
 * the first time a view model's type and id appear it records the view model and raises
 * EditedViewModelFirstTime. ReleaseInitial and RelaseAllInitial drop a view model's cells and
 * raise RelasedViewModelInitial. The cam pattern screen reports its state separately through
 * CamPatternSettingChangedState, which raises the same two events.
 */
using System;
using CMIntegrator.Common;
using CMIntegrator.ViewModels;
using System.Linq;
using System.Collections.Generic;

namespace CMIntegrator.Models
{
    /// <summary>
    /// パラメータ初期値とEdit後のパラメータを格納する辞書
    /// </summary>
    public class InitialDatas : Livet.NotificationObject
    {
        /// <summary>
        /// Backing field for CamPatternSettingChangedState; it starts as NoChangeFromInitial, the
        /// enum's default value.
        /// </summary>
        private ChangedState camPatternChangedState;

        /// <summary>
        /// 辞書のkey
        /// </summary>
        private struct TInitialDataKey
        {
            /// <summary>
            /// Because this is a struct, keys compare by all four field values, so keys with equal
            /// fields find the same dictionary entry.
            /// </summary>
            public CommonConst.CheckDataID viewModelType;//ViewModelの種類
            public int viewModelId;                 //ViewModelのid
            public int fieldIndex;                  //フィールドインデックス
            public int recordIndex;                 //レコードインデックス
        }

        /// <summary>
        /// Pairs a data type with an id to name one edited view model; it keys
        /// savedInitialViewModelDictionary and selects which cell entries a release removes.
        /// </summary>
        private struct TViewModelIdentification
        {
            public CommonConst.CheckDataID viewModelType;//ViewModelの種類
            public int viewModelId;                 //ViewModelのid
        }

        /// <summary>
        /// パラメータ初期値とEdit後のパラメータを格納する辞書
        /// </summary>
        private Dictionary<TInitialDataKey, object> initialDictionary = new Dictionary<TInitialDataKey, object>();
        /// <summary>
        /// Holds one view model for each type and id with pending edits; its keys decide
        /// GetViewModelChangedState and which cells a release drops.
        /// </summary>
        private Dictionary<TViewModelIdentification, ViewModelBase> savedInitialViewModelDictionary = new Dictionary<TViewModelIdentification, ViewModelBase>();

        /// <summary>
        /// Raised when the first cell of a type and id is stored, and by the cam state setter for
        /// ChangedFromInitial or ReturnedAfterChanging.
        /// </summary>
        public event EventHandler<EditedViewModelEventArgs> EditedViewModelFirstTime;  //初回編集時
        /// <summary>
        /// Raised after a view model's entries are released, and when the cam state is set to
        /// NoChangeFromInitial.
        /// </summary>
        public event EventHandler<EditedViewModelEventArgs> RelasedViewModelInitial;   //編集情報解放時

        /// <summary>
        /// CamPatternSettingControl用
        /// </summary>
        public enum ChangedState
        {
            /// <summary>
            /// No stored value exists for the cell.
            /// </summary>
            NoChangeFromInitial,//変更されていない
            /// <summary>
            /// A stored value exists and differs from the current value.
            /// </summary>
            ChangedFromInitial,//変更されている

            /// <summary>
            /// A stored value exists and equals the current value.
            /// </summary>
            ReturnedAfterChanging,//変更後にもとに戻された
        }

        public ChangedState CamPatternSettingChangedState
        {
            get
            {
                return camPatternChangedState;
            }
            set
            {
                // Setting the same state again does nothing, so the events fire only when the
                // state actually changes.
                if (CamPatternSettingChangedState == value)
                {
                    return;
                }

                camPatternChangedState = value;

                // The event args name the current cam pattern view and its selected cam number,
                // both read from App.Doc when the state is set.
                var editedCam = new EditedViewModelEventArgs();
                editedCam.ViewModel = App.Doc.CamPatternView;
                editedCam.ViewModelId = App.Doc.CamPatternView.CamPatternSettingVML.SelectedCamNumber;

                switch (camPatternChangedState)
                {
                    case ChangedState.NoChangeFromInitial:
                        {
                            if (RelasedViewModelInitial != null)
                            {
                                RelasedViewModelInitial(this, editedCam);
                            }
                        }
                        break;

                    // 初期状態以外の時にイベントを発行
                    case ChangedState.ChangedFromInitial:
                    // Both non-initial states raise EditedViewModelFirstTime, so a cell that has
                    // gone back to its stored value still counts as edited.
                    case ChangedState.ReturnedAfterChanging:
                        {
                            if (EditedViewModelFirstTime != null)
                            {
                                EditedViewModelFirstTime(this, editedCam);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 初期値保持と初回更新(変更時に呼ばれる)
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="fieldIndex"></param>
        /// <param name="recordIndex"></param>
        /// <param name="setValue"></param>
        public void SetInitialData(ViewModelBase viewModel, int fieldIndex, int recordIndex, object setValue)
        {
            // The ToString result must match one of the full type names in
            // ConvertViewModelStringToViewModelType; any other view model produces no key and the
            // call is ignored.
            string viewModelToString = viewModel.ToString();
            int viewModelId = GetViewModelId(viewModel); 

            TInitialDataKey key = new TInitialDataKey();
            if (GenerateKey(viewModelToString, viewModelId, fieldIndex, recordIndex, out key) == false)
            {
                return;
            }

            //初期値に上書き代入
            if (initialDictionary.ContainsKey(key))
            {
                // Each call replaces the stored value, so later comparisons use the value passed
                // most recently for this cell.
                initialDictionary[key] = setValue;
            }
            else
            {
                // This is the first value for the cell; AddSavedViewModelList registers the view
                // model and raises the event only if its type and id are new.
                initialDictionary.Add(key, setValue);
                //ここで記録を初回だけ行うようにする
                AddSavedViewModelList(viewModel, key.viewModelType, key.viewModelId);
            }
        }
        /// <summary>
        /// 初期値の有無判定と比較
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="fieldIndex"></param>
        /// <param name="recordIndex"></param>
        /// <param name="currentValue"></param>
        /// <returns></returns>
        public ChangedState GetCellChangedState(ViewModelBase viewModel, int fieldIndex, int recordIndex, object currentValue)
        {
            //まだ初期値が無ければ変更なし
            if (IsContains(viewModel, fieldIndex, recordIndex) == false)
            {
                // Also covers view models that produce no key.
                return ChangedState.NoChangeFromInitial;
            }

            //初期値を見て
            if (IsChengedFromInitial(viewModel, fieldIndex, recordIndex, currentValue))
            {
                // E.g. with 10 stored, a current value of 12 gives ChangedFromInitial and a
                // current value of 10 gives ReturnedAfterChanging.
                return ChangedState.ChangedFromInitial;
            }

            return ChangedState.ReturnedAfterChanging;
        }

        /// <summary>
        /// ビューモデルの変更状態を取得
        /// タブに表示用
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        public ChangedState GetViewModelChangedState(ViewModelBase viewModel)
        {
            // Only NoChangeFromInitial or ChangedFromInitial can result, because only the presence
            // of the view model's type and id is checked.
            if(IsContainsViewModel(viewModel) == false)
            {
                return ChangedState.NoChangeFromInitial;
            }

            return ChangedState.ChangedFromInitial;
        }

        /// <summary>
        /// 編集中情報をリリースする
        /// 
        /// </summary>
        public void RelaseAllInitial()
        {
            // The keys are copied first because ReleaseInitial removes dictionary entries, and
            // removing from a dictionary while enumerating it throws.
            System.Collections.Generic.List<TViewModelIdentification> TViewModelList = new List<TViewModelIdentification>();
            TViewModelList.AddRange(savedInitialViewModelDictionary.Keys);

            foreach (TViewModelIdentification keyValue in TViewModelList)
            {
                ReleaseInitial(keyValue);
            }
            //ここでneedsave false通知の代わりをする
            CamPatternSettingChangedState = ChangedState.NoChangeFromInitial;
        }

        /// <summary>
        /// 編集中情報をリリースする
        /// 
        /// </summary>
        /// <param name="viewModelType"></param>
        /// <param name="viewModelId"></param>
        public void ReleaseInitial(CommonConst.CheckDataID viewModelType, int viewModelId)
        {
            // Serves callers that have a type and id instead of a view model; a pair that is not
            // registered is ignored.
            TViewModelIdentification releaseKey = new TViewModelIdentification();
            releaseKey.viewModelType = viewModelType;
            releaseKey.viewModelId = viewModelId;
            ReleaseInitial(releaseKey);
        }

        /// <summary>
        /// リストの更新
        /// 表示ビューモデルを更新する(ただしkey(ViewId)は維持する)
        /// </summary>
        /// <param name="viewModel"></param>
        public void ChangeRelatedViewModel(ViewModelBase viewModel)
        {
            string viewModelToString = viewModel.ToString();
            // The id is read from the new view model, so it must yield the id of the entry being
            // replaced, e.g. the same selected cam number.
            int viewModelId = GetViewModelId(viewModel);

            CommonConst.CheckDataID viewModelType;
            if (ConvertViewModelStringToViewModelType(viewModelToString, out viewModelType) == false)
            {
                return;
            }

            TViewModelIdentification key = new TViewModelIdentification();
            key.viewModelType = viewModelType;
            key.viewModelId = viewModelId;

            // Only an existing entry is replaced: nothing is added, no cell values change and no
            // event is raised.
            if (savedInitialViewModelDictionary.Keys.Contains(key))
            {
                savedInitialViewModelDictionary[key] = viewModel;
            }
        }

        /// <summary>
        /// ViewModel文字列をViewModelタイプへと変換
        /// </summary>
        /// <param name="viewModelToString"></param>
        /// <param name="viewModelType"></param>
        /// <returns></returns>
        private bool ConvertViewModelStringToViewModelType(string viewModelToString, out CommonConst.CheckDataID viewModelType)
        {
            bool isConverted = true;

            // An out parameter must be set on every path; this value has meaning only when the
            // method returns true.
            viewModelType = CommonConst.CheckDataID.SyncGroupData;
            // Expects full namespace-qualified type names; any other string makes the method
            // return false.
            switch (viewModelToString)
            {
                case "CMIntegrator.ViewModels.AxisParameterSettingViewModel":
                    viewModelType = CommonConst.CheckDataID.PraData;
                    break;
                case "CMIntegrator.ViewModels.SynchronismParameterSettingViewModel":
                    viewModelType = CommonConst.CheckDataID.SyncData;
                    break;
                case "CMIntegrator.ViewModels.CamPatternSettingViewModel":
                    viewModelType = CommonConst.CheckDataID.CamData;

                    break;
                case "CMIntegrator.ViewModels.PositioningSettingViewModel":
                    viewModelType = CommonConst.CheckDataID.PosData;
                    break;
                case "CMIntegrator.ViewModels.McCommonSettingViewModel":
                    viewModelType = CommonConst.CheckDataID.McCommonData;
                    break;
                default:
                    //ありえない
                    isConverted = false;
                    break;
            }
            return isConverted;
        }

        /// <summary>
        /// ViewModelからIDを取得
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        private int GetViewModelId(ViewModelBase viewModel)
        {
            // Synchronism view models use the No of their first synchronism parameter, positioning
            // ones their axis number, and cam ones the selected cam number.
            if (viewModel is SynchronismParameterSettingViewModel)
            {
                return (viewModel as SynchronismParameterSettingViewModel).SynchronismParameters[0].No;
            }
            if (viewModel is PositioningSettingViewModel)
            {
                return ((viewModel as PositioningSettingViewModel).Axis).No;
            }
            if (viewModel is CamPatternSettingViewModel)
            {
                return (viewModel as CamPatternSettingViewModel).CamPatternSettingVML.SelectedCamNumber;
            }

            // All other types get -1, so axis parameter and common settings each keep a single
            // entry for their type.
            return -1;
        }

        /// <summary>
        /// 初期値から変更されているかどうか
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="fieldIndex"></param>
        /// <param name="recordIndex"></param>
        /// <param name="currentValue"></param>
        /// <returns></returns>
        private bool IsChengedFromInitial(ViewModelBase viewModel, int fieldIndex, int recordIndex, object currentValue)
        {
            string viewModelToString = viewModel.ToString();
            int viewModelId = GetViewModelId(viewModel);

            TInitialDataKey key = new TInitialDataKey();
            if (GenerateKey(viewModelToString, viewModelId, fieldIndex, recordIndex, out key) == false)
            {
                return false;
            }

            //存在しているかどうか
            if (initialDictionary.ContainsKey(key) == false)
            {
                return false;
            }

            // The comparison uses the stored object's Equals, so boxed values match only when both
            // type and value agree; e.g. an int 5 does not equal a long 5.
            if (initialDictionary[key].Equals(currentValue))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Contains
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="fieldIndex"></param>
        /// <param name="recordIndex"></param>
        /// <returns></returns>
        private bool IsContains(ViewModelBase viewModel, int fieldIndex, int recordIndex)
        {
            // The key is built the same way as in SetInitialData, so lookups find what was stored.
            string viewModelToString = viewModel.ToString();
            int viewModelId = GetViewModelId(viewModel);

            TInitialDataKey key = new TInitialDataKey();
            if (GenerateKey(viewModelToString, viewModelId, fieldIndex, recordIndex, out key) == false)
            {
                return false;
            }

            //存在しているかどうか
            if (initialDictionary.ContainsKey(key) == false)
            {
                return false;
            }
            return true;

        }
        /// <summary>
        /// 違う形式のContains処理
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        private bool IsContainsViewModel(ViewModelBase viewModel)
        {
            string viewModelToString = viewModel.ToString();
            int viewModelId = GetViewModelId(viewModel);
            CommonConst.CheckDataID viewModelType;
            if (ConvertViewModelStringToViewModelType(viewModelToString, out viewModelType) == false)
            {
                return false;
            }

            TViewModelIdentification key = new TViewModelIdentification();
            key.viewModelType = viewModelType;
            key.viewModelId = viewModelId;
            // This is the type-and-id check behind GetViewModelChangedState; field and record
            // indexes play no part.
            return savedInitialViewModelDictionary.Keys.Contains(key);
        }

        /// <summary>
        /// 初期値とモデルの比較キーの生成
        /// </summary>
        /// <param name="fieldIndex"></param>
        /// <param name="recordIndex"></param>
        private bool GenerateKey(string viewModelToString, int viewModelId, int fieldIndex, int recordIndex, out TInitialDataKey generatedKey)
        {
            // Defaults are filled in first because the out parameter must be set even when the
            // conversion fails.
            generatedKey = new TInitialDataKey();
            generatedKey.viewModelType = CommonConst.CheckDataID.SyncGroupData;
            generatedKey.viewModelId = 0;
            generatedKey.fieldIndex = 0;
            generatedKey.recordIndex = 0;

            //ViewModelの文字列を変換する
            CommonConst.CheckDataID viewModelType;
            if (ConvertViewModelStringToViewModelType(viewModelToString, out viewModelType) == false)
            {
                return false;
            }

            generatedKey.viewModelType = viewModelType;
            generatedKey.viewModelId = viewModelId;
            generatedKey.fieldIndex = fieldIndex;
            generatedKey.recordIndex = recordIndex;
            return true;
        }

        /// <summary>
        /// 辞書に未登録なら追加
        /// </summary>
        /// <param name="viewModel"></param>
        private void AddSavedViewModelList(ViewModelBase viewModel, CommonConst.CheckDataID viewModelType, int viewModelId)
        {
            TViewModelIdentification key = new TViewModelIdentification();
            key.viewModelType = viewModelType;
            key.viewModelId = viewModelId;
            // The guard makes the first-edit event fire once for each type and id until that pair
            // is released.
            if (savedInitialViewModelDictionary.Keys.Contains(key) == false)
            {
                savedInitialViewModelDictionary.Add(key, viewModel);

                var editedViewModel = new EditedViewModelEventArgs();
                editedViewModel.ViewModel = viewModel;
                editedViewModel.ViewModelId = viewModelId;

                if (EditedViewModelFirstTime != null)
                {
                    EditedViewModelFirstTime(this, editedViewModel);
                }
            }
        }
        /// <summary>
        /// 編集中情報をリリースする
        /// </summary>
        /// <param name="releaseViewModel"></param>
        private void ReleaseInitial(TViewModelIdentification releaseViewModel)
        {
            if (savedInitialViewModelDictionary.Keys.Contains(releaseViewModel) == false)
            {
                return;
            }

            // The view model is read before its entry is removed so it can be passed in the
            // released event.
            ViewModelBase viewModel = savedInitialViewModelDictionary[releaseViewModel];

            savedInitialViewModelDictionary.Remove(releaseViewModel);
            // ToList collects the matching keys before any removal, since removing entries while
            // the query enumerates the dictionary would throw; every field and record of this type
            // and id is dropped.
            List<TInitialDataKey> removeKeyList
                = initialDictionary.Keys.Where(x => x.viewModelType == releaseViewModel.viewModelType).Where(x => x.viewModelId == releaseViewModel.viewModelId).ToList();

            for (int i = 0; i < removeKeyList.Count; i++)
            {
                initialDictionary.Remove(removeKeyList[i]);
            }

            var cancelEdited = new EditedViewModelEventArgs();
            cancelEdited.ViewModel = viewModel;
            cancelEdited.ViewModelId = releaseViewModel.viewModelId;

            if (RelasedViewModelInitial != null)
            {
                RelasedViewModelInitial(this, cancelEdited);
            }
        }

    }
}

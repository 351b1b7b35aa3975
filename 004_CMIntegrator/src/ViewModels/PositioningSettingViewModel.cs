/*
 * Shows one axis's positioning table for editing in an Infragistics data grid and serves the
 * search and replace window for that grid. Setting Axis writes the edited rows in Positionings
 * back into the outgoing axis model, stores that axis's active cell and scroll offsets by axis
 * number, then switches axis and calls Initialize. Initialize refills the 1000-row bind list,
 * restores the stored grid position and registers Search and Replace with the search window. For
 * matching, search and replace turn enum cell values into the option dictionaries' display keys,
 * and they turn replacement text back into enum values.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Properties;

using Infragistics.Windows.DataPresenter;


namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// 軸ごとのポジショニング設定ビューモデルクラス。
    /// </summary>
    public class PositioningSettingViewModel : UserControlViewModel
    {
        #region 定数定義

        /// <summary>
        /// 動作パターン一覧(単軸用)
        /// </summary>
        private static readonly Dictionary<string, Positioning.Operation> OPERATION_ITEMS_SINGLE =
            new Dictionary<string, Positioning.Operation>
            {
                { Resources.CM6005_00_00280, Positioning.Operation.EndPoint },
                { Resources.CM6005_00_00240, Positioning.Operation.ContinuationPoint },
                { Resources.CM6005_00_00360, Positioning.Operation.PassPoint },
                { Resources.CM6005_00_00320, Positioning.Operation.SpeedPoint },
            };

        /// <summary>
        /// 動作パターン一覧(補助軸用)
        /// </summary>
        private static readonly Dictionary<string, Positioning.Operation> OPERATION_ITEMS_SUPPLEMENT =
            new Dictionary<string, Positioning.Operation>
            {
                { Resources.CM6005_00_00280, Positioning.Operation.EndPoint },
                { Resources.CM6005_00_00240, Positioning.Operation.ContinuationPoint },
                { Resources.CM6005_00_00360, Positioning.Operation.PassPoint },
            };

        /// <summary>
        /// 補助機能モード一覧(2軸補間)
        /// </summary>
        private static readonly Dictionary<string, Positioning.SupplementMode> SUPPLEMENT_MODE2 =
            new Dictionary<string, Positioning.SupplementMode>
            {
                { Resources.CM6005_00_00180, Positioning.SupplementMode.None },
                { Resources.CM6005_00_00200, Positioning.SupplementMode.LongAxisSpeed },
                { Resources.CM6005_00_00370, Positioning.SupplementMode.ArcCW },
                { Resources.CM6005_00_00390, Positioning.SupplementMode.ArcCCW },
                { Resources.CM6005_00_00400, Positioning.SupplementMode.ArcPassPoint },
            };

        /// <summary>
        /// 補助機能モード一覧(3軸補間)
        /// </summary>
        private static readonly Dictionary<string, Positioning.SupplementMode> SUPPLEMENT_MODE3 =
            new Dictionary<string, Positioning.SupplementMode>
            {
                { Resources.CM6005_00_00180, Positioning.SupplementMode.None },
                { Resources.CM6005_00_00200, Positioning.SupplementMode.LongAxisSpeed },
                { Resources.CM6005_00_00220, Positioning.SupplementMode.HelixCW_X },
                { Resources.CM6005_00_00230, Positioning.SupplementMode.HelixCCW_X },
                { Resources.CM6005_00_00250, Positioning.SupplementMode.HelixCW_Y },
                { Resources.CM6005_00_00260, Positioning.SupplementMode.HelixCCW_Y },
                { Resources.CM6005_00_00290, Positioning.SupplementMode.HelixCW_Z },
                { Resources.CM6005_00_00300, Positioning.SupplementMode.HelixCCW_Z },
                { Resources.CM6005_00_00330, Positioning.SupplementMode.HelixPassPoint_X },
                { Resources.CM6005_00_00340, Positioning.SupplementMode.HelixPassPoint_Y },
                { Resources.CM6005_00_00350, Positioning.SupplementMode.HelixPassPoint_Z },
            };

        /// <summary>
        /// 補助機能モード一覧(4軸補間)
        /// </summary>
        private static readonly Dictionary<string, Positioning.SupplementMode> SUPPLEMENT_MODE4 =
            new Dictionary<string, Positioning.SupplementMode>
            {
                { Resources.CM6005_00_00180, Positioning.SupplementMode.None },
                { Resources.CM6005_00_00200, Positioning.SupplementMode.LongAxisSpeed },
            };

        #endregion

        #region フィールド

        /// <summary>
        /// 対象の軸情報
        /// </summary>
        private Axis m_axis;

        /// <summary>
        /// 表示されているか
        /// </summary>
        private bool m_bolSelected;

        /// <summary>
        /// 補助機能モードか
        /// </summary>
        private bool m_bolSupplementMode;

        /// <summary>
        /// 補助機能モードの補助軸か
        /// </summary>
        private bool m_bolSupplementSubAxis;

        /// <summary>
        /// エンコーダ選択されているか
        /// </summary>
        private bool m_bolEncordorAxis;

        /// <summary>
        /// 対象の軸のポジショニング情報
        /// </summary>
        private IList<PositioningBind> m_positionings = new List<PositioningBind>();

        /// <summary>
        /// アクティブセル
        /// </summary>
        private Cell m_cellActive;

        /// <summary>
        /// 検索用列を初期化するか
        /// </summary>
        private bool m_bSearchColumnInit;

        /// <summary>
        /// ソート可否(カレント行を移動する際の判定用)。
        /// </summary>
        private bool m_AllowSort;

        /// <summary>
        /// アクティブセルの位置。
        /// </summary>
        private Dictionary<int, TActiveCellPosition> activeCellPositionDictionary = new Dictionary<int, TActiveCellPosition>();

        #endregion

        #region enum定義

        /// <summary>
        /// 検索・置換・全置換専用
        /// </summary>
        private enum SearchMode
        {
            /// <summary>
            /// 検索
            /// </summary>
            Search,

            /// <summary>
            /// 置換
            /// </summary>
            Replace,

            /// <summary>
            /// 全置換
            /// </summary>
            ReplaceAll
        }

        #endregion

        #region 構造体定義

        /// <summary>
        /// アクティブセルの位置。
        /// </summary>
        public struct TActiveCellPosition
        {
            /// <summary>
            /// 軸番号。
            /// </summary>
            public int axisNo;

            /// <summary>
            /// 行番号。
            /// </summary>
            public int recordIndex;

            /// <summary>
            /// 列番号。
            /// </summary>
            public int fieldIndex;

            /// <summary>
            /// 垂直スクロール位置。
            /// </summary>
            public double verticalScroll;

            /// <summary>
            /// 水平スクロール位置。
            /// </summary>
            public double horizontalScroll;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 対象の軸情報
        /// </summary>
        public Axis Axis
        {
            get
            {
                return m_axis;
            }

            // The order matters here. The outgoing axis's edits are written back and its grid
            // position is saved before m_axis is replaced, because Initialize then overwrites the
            // bind rows from the new axis. Setting m_bSearchColumnInit first makes the next
            // non-null ActiveCell rebuild the search column list for the new grid.
            set
            {
                // 列を検索用に作り直します
                m_bSearchColumnInit = true;

                // 変わる前にやることがあったら。アクティブセル等を保存している
                if (m_axis != null && this.ActiveCell != null)
                {
                    // The grid position is saved only while a grid is attached to this view model;
                    // the row write-back loop below runs either way.
                    if (this.XamDataGridInView != null)
                    {
                        // The entry is keyed by axis number, so switching back to the same axis
                        // later restores the same record, field and scroll offsets. A later save
                        // for that axis replaces the earlier entry.
                        TActiveCellPosition activeCellPosition;
                        activeCellPosition.axisNo = m_axis.No;
                        activeCellPosition.fieldIndex = this.ActiveCell.Field.Index;
                        activeCellPosition.recordIndex = this.ActiveCell.Record.Index;
                        // Both offsets are read from the grid's scroll owner at the moment of the
                        // switch, so they describe the view as the user left it.
                        activeCellPosition.horizontalScroll = this.XamDataGridInView.ScrollInfo.ScrollOwner.HorizontalOffset;
                        activeCellPosition.verticalScroll = this.XamDataGridInView.ScrollInfo.ScrollOwner.VerticalOffset;
                        this.activeCellPositionDictionary[this.m_axis.No] = activeCellPosition;
                    }

                    // The loop runs over the model's row count and reads the bind list with the
                    // same index i. It relies on Positionings holding at least that many rows,
                    // which Initialize provides by keeping the list at 1000 entries.
                    for (int i = 0; i < m_axis.Positioning.Positionings.Count; i++)
                    {
                        PositioningBind positioningBind = this.m_positionings[i];
                        Models.Positioning positioning = this.m_axis.Positioning.Positionings[i];

                        // Every editable column of bind row i is copied onto model row i, so edits
                        // made in the grid reach the axis model only when the axis is switched.
                        positioning.No = positioningBind.No;
                        positioning.TableNo = positioningBind.TableNo;
                        positioning.Comment = positioningBind.Comment;
                        positioning.AuxiliaryOutput = positioningBind.AuxiliaryOutput;
                        positioning.ControlMethod = positioningBind.ControlMethod;
                        positioning.DwellTime = positioningBind.DwellTime;
                        positioning.OperationPattern = positioningBind.OperationPattern;
                        positioning.SpeedDownTime = positioningBind.SpeedDownTime;
                        positioning.SpeedUpDownPattern = positioningBind.SpeedUpDownPattern;
                        positioning.SpeedUpTime = positioningBind.SpeedUpTime;
                        positioning.SupplementAction = positioningBind.SupplementAction;
                        positioning.TargetSpeed = positioningBind.NumTargetSpeed;
                        // Element 0 of MovesAuxiliarys holds this axis's own move distance and
                        // auxiliary point. Elements from 1 upward belong to the supplement axes,
                        // in SupplementAxes order.
                        positioning.MovesAuxiliary.MoveDistance = positioningBind.MovesAuxiliarys[0].MoveDistance;
                        positioning.MovesAuxiliary.AuxiliaryPoint = positioningBind.MovesAuxiliarys[0].AuxiliaryPoint;

                        // 補助モード全軸
                        if (m_axis.IsSupplementMode && !m_axis.Positioning.IsSupplementSubAxis)
                        {
                            // Only the main axis of a supplement group writes the other axes'
                            // values. Supplement axis j takes its data from MovesAuxiliarys[j +
                            // 1]; for example, with two supplement axes, elements 1 and 2 go to
                            // row i of SupplementAxes[0] and SupplementAxes[1].
                            for (int j = 0; j < m_axis.Positioning.SupplementAxes.Count; j++)
                            {
                                AxisPositioning axisPositioning = m_axis.Positioning.SupplementAxes[j];
                                axisPositioning.Positionings[i].MovesAuxiliary.MoveDistance = positioningBind.MovesAuxiliarys[j + 1].MoveDistance;
                                axisPositioning.Positionings[i].MovesAuxiliary.AuxiliaryPoint = positioningBind.MovesAuxiliarys[j + 1].AuxiliaryPoint;
                            }
                        }
                    }
                }

                // Initialize reads all of its state from the new axis, so it must run after this
                // assignment.
                m_axis = value;
                Initialize();
            }
        }

        /// <summary>
        /// 表示されているか
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_bolSelected;
            }

            // This setter and the IsSupplementMode, IsSupplementSubAxis and IsEncorderAxis setters
            // only store the value and raise no property-change notification, unlike ActiveCell
            // and AllowSort.
            set
            {
                if (m_bolSelected == value)
                {
                    return;
                }

                m_bolSelected = value;
            }
        }

        /// <summary>
        /// 補助機能モードか
        /// </summary>
        public bool IsSupplementMode
        {
            get
            {
                return m_bolSupplementMode;
            }

            set
            {
                if (m_bolSupplementMode == value)
                {
                    return;
                }

                m_bolSupplementMode = value;
            }
        }

        /// <summary>
        /// 補助機能モードの補助軸か
        /// </summary>
        public bool IsSupplementSubAxis
        {
            get
            {
                return m_bolSupplementSubAxis;
            }

            set
            {
                if (m_bolSupplementSubAxis == value)
                {
                    return;
                }

                m_bolSupplementSubAxis = value;
            }
        }

        /// <summary>
        /// エンコーダ選択されているか
        /// </summary>
        public bool IsEncorderAxis
        {
            get
            {
                return m_bolEncordorAxis;
            }

            set
            {
                if (m_bolEncordorAxis == value)
                {
                    return;
                }

                m_bolEncordorAxis = value;
            }
        }

        /// <summary>
        /// 補助軸の名称
        /// </summary>
        public string SupplementName
        {
            get
            {
                // Reads straight from m_axis, so the name follows whichever axis is currently set.
                return m_axis.SupplementGroupName;
            }
        }

        /// <summary>
        /// 対して多軸の位置のコレクション
        /// </summary>
        public IList<PositioningBind> Positionings
        {
            get
            {
                return m_positionings;
            }

            // Assigning a list here bypasses Initialize. The Axis setter and Initialize both index
            // into whatever list is assigned.
            set
            {
                m_positionings = value;
            }
        }

        /// <summary>
        /// アクティブセル
        /// </summary>
        public Cell ActiveCell
        {
            get
            {
                return m_cellActive;
            }

            // SearchSub moves to a match by assigning this property. Each successful search step
            // therefore raises an ActiveCell change and reaches InitializeSarchWindowColumns,
            // which only does work right after an axis switch.
            set
            {
                if (m_cellActive == value)
                {
                    return;
                }

                m_cellActive = value;
                RaisePropertyChanged("ActiveCell");

                if (m_cellActive != null)
                {
                    // Rebuilding the columns needs a cell to reach the grid's field layout, so it
                    // is skipped when the active cell is cleared.
                    this.InitializeSarchWindowColumns();
                }
            }
        }

        /// <summary>
        /// 動作パターン一覧
        /// </summary>
        public Dictionary<string, Positioning.Operation> OperationItems
        {
            get
            {
                // Axes in supplement mode get the three-item list without SpeedPoint; all other
                // axes get all four operations.
                if (IsSupplementMode)
                {
                    return OPERATION_ITEMS_SUPPLEMENT;
                }

                return OPERATION_ITEMS_SINGLE;
            }
        }

        /// <summary>
        /// 補間機能モード一覧
        /// </summary>
        public Dictionary<string, Positioning.SupplementMode> SupplementModeItems
        {
            get
            {
                if (IsSupplementMode)
                {
                    // 4軸補間
                    if (m_axis.SupplementGroup.FreeAxisCount == 0)
                    {
                        return SUPPLEMENT_MODE4;
                    }
                    // 3軸補間
                    else if (m_axis.SupplementGroup.FreeAxisCount == 1)
                    {
                        return SUPPLEMENT_MODE3;
                    }
                    // 2軸補間
                    else if (m_axis.SupplementGroup.FreeAxisCount == 2)
                    {
                        return SUPPLEMENT_MODE2;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// 制御方式一覧
        /// </summary>
        public Dictionary<string, Positioning.ControlSystem> ControlSystemItems
        {
            get
            {
                // A new dictionary is built on every read. The search code reads the grid field's
                // ItemsSource rather than this property, so it works with whichever instance the
                // grid holds.
                return new Dictionary<string, Positioning.ControlSystem>
                {
                    { Resources.CM6005_00_00310, Positioning.ControlSystem.Increment },
                    { Resources.CM6005_00_00210, Positioning.ControlSystem.Absolute },
                };
            }
        }

        /// <summary>
        /// 加減速パターン(台形・S字)一覧
        /// </summary>
        public Dictionary<string, AxisParameter.SpeedUpDownPattern> SpeedUpDownPatternItems
        {
            get
            {
                // As with ControlSystemItems, each read returns a fresh two-entry dictionary that
                // maps display text to the acceleration pattern.
                return new Dictionary<string, AxisParameter.SpeedUpDownPattern>
                {
                    { Resources.CM6005_00_00170, AxisParameter.SpeedUpDownPattern.StraightLine },
                    { Resources.CM6005_00_00190, AxisParameter.SpeedUpDownPattern.S_Shaped },
                };
            }
        }

        /// <summary>
        /// ソートの可否(カレント行を移動する際の判定用)。
        /// </summary>
        public bool AllowSort
        {
            get
            {
                return this.m_AllowSort;
            }

            set
            {
                if (this.m_AllowSort == value)
                {
                    return;
                }

                // The notification is raised only when the value actually changes.
                this.m_AllowSort = value;
                this.RaisePropertyChanged("AllowSort");
            }
        }

        /// <summary>
        /// 全選択コマンド
        /// </summary>
        public ICommand SelectAllCommand { get; private set; }

        /// <summary>
        /// このビューモデルに対してビューで表示されている XamDatagrid。
        /// </summary>
        public XamDataGridPositioning XamDataGridInView { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PositioningSettingViewModel()
        {
            // This constructor assigns the field directly and skips the Axis setter. Initialize
            // does not run, so Positionings stays empty until an axis is set.
            m_axis = new Axis(1, Resources.CM6005_00_00270);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="axis">対象の軸情報</param>
        public PositioningSettingViewModel(Axis axis)
        {
            // This goes through the setter. With m_axis still null nothing is written back, and
            // Initialize then fills the bind list from the given axis.
            this.Axis = axis;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 初期化---子クラスにはこの初期化メソッドを使ないでください
        /// </summary>
        public override void Initialize()
        {
            // The four flags are copied from the axis so that OperationItems and
            // SupplementModeItems answer for the current axis.
            IsSelected = m_axis.IsSelected;
            IsSupplementMode = m_axis.IsSupplementMode;
            IsSupplementSubAxis = m_axis.Positioning.IsSupplementSubAxis;
            IsEncorderAxis = m_axis.IsEncorderAxis;

            // positionを1000個に限定
            if (this.Positionings.Count != 1000)
            {
                // Any count other than exactly 1000 empties the list so the next block rebuilds
                // it. For example, a 3-row list is cleared and refilled with 1000 new binds, while
                // an existing 1000-row list keeps its objects and is only re-initialised.
                this.Positionings.Clear();
            }

            if (this.Positionings == null || this.Positionings.Count == 0)
            {
                for (int i = 0; i < 1000; i++)
                {
                    PositioningBind bind = new PositioningBind();
                    this.Positionings.Add(bind);
                }
            }

            for (int i = 0; i < this.m_axis.Positioning.Positionings.Count; i++)
            {
                // Only the first model-count rows are loaded from the axis. Bind rows past that
                // count keep whatever state they already had.
                this.Positionings[i].Init(this.m_axis, i);
            }

            // アクティブな行位置を再現する。
            if (this.XamDataGridInView != null)
            {
                // A position saved by the Axis setter for this axis number is restored if there is
                // one.
                if (this.activeCellPositionDictionary.ContainsKey(this.m_axis.No))
                {
                    TActiveCellPosition activeCellPosition = this.activeCellPositionDictionary[this.m_axis.No];
                    this.XamDataGridInView.InitActiveCell(activeCellPosition.recordIndex, activeCellPosition.fieldIndex, activeCellPosition.verticalScroll, activeCellPosition.horizontalScroll);
                }
                else
                {
                    // With no saved position, the grid starts at record 0, field index 1, with
                    // both scroll offsets at 0.
                    this.XamDataGridInView.InitActiveCell(0, 1, 0, 0);
                }

                // Visible cells are refreshed because the bind rows were re-initialised in place
                // rather than replaced.
                this.XamDataGridInView.RefreshVisibleCells();
            }

            //検索ボックス初期化
            InitializeSarchWindow();
        }

        /// <summary>
        /// オブジェクトの破棄処理
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄するならばtrue</param>
        protected override void Dispose(bool disposing)
        {
            // The list reference is dropped before base disposal, so Positionings returns null
            // afterwards.
            m_positionings = null;
            base.Dispose(disposing);
        }

        #region 検索系Func

        /// <summary>
        /// 指定した文字列を検索する。
        /// </summary>
        /// <param name="strSearch">検索文字列。</param>
        /// <param name="strColumn">検索を行うカラム名称。</param>
        /// <param name="ignoreCase">大文字/小文字を区別するか。</param>
        /// <param name="perfectMatching">部分一致/完全一致の区別。</param>
        /// <returns>検索対象が見つかれば、trueを返す。</returns>
        private bool Search(string strSearch, string strColumn, bool ignoreCase, bool perfectMatching)
        {
            // Search mode starts at the row after the active cell, so repeated calls step through
            // successive matches.
            return this.SearchSub(SearchMode.Search, strSearch, strColumn, ignoreCase, perfectMatching);
        }

        /// <summary>
        /// 指定した文字列を置換する。
        /// </summary>
        /// <param name="strSearch">検索文字列。</param>
        /// <param name="strReplace">置換文字列。</param>
        /// <param name="strColumn">検索を行うカラム名称。</param>
        /// <param name="ignoreCase">大文字/小文字を区別するか。</param>
        /// <param name="perfectMatching">部分一致/完全一致の区別。</param>
        /// <param name="replaceAll">すべて置換。</param>
        /// <returns>検索対象が見つかれば、trueを返す。</returns>
        private bool Replace(string strSearch, string strReplace, string strColumn, bool ignoreCase, bool perfectMatching, bool replaceAll)
        {
            // Without an active cell there is no grid to reach, so nothing is replaced.
            if (this.ActiveCell == null)
            {
                return false;
            }

            bool bResult = false;

            // Replace-all walks every record in the named column regardless of where the active
            // cell is, and it does not move the active cell. bResult is never set on this path, so
            // it returns false.
            if (replaceAll)
            {
                int fieldIndex = this.GetFieldIndex(strColumn);

                if (fieldIndex >= 0)
                {
                    foreach (Record record in this.ActiveCell.DataPresenter.Records)
                    {
                        // Cells are picked by the column's position in FieldLayouts[0], as
                        // returned by GetFieldIndex.
                        Cell cell = ((DataRecord)record).Cells[fieldIndex];
                        Field field = cell.Field;

                        // 置換対象のデータか。
                        if (this.CheckString(field, cell, strSearch, ignoreCase, perfectMatching))
                        {
                            this.SetFieldValue(field, cell, strSearch, strReplace);
                        }
                    }
                }
            }
            else
            {
                // 現在のセルから置換を行う。見つからなければ、登録先頭から置換を行う。
                bResult = this.SearchSub(SearchMode.Replace, strSearch, strColumn, ignoreCase, perfectMatching);
                // For a single replace, SearchSub in Replace mode starts at the active cell's own
                // row, so a match there is replaced first. The following Search then looks from
                // the next row, and its result is what is returned. Example: with matches in rows
                // 2 and 5 and row 2 active, row 2 is replaced, the active cell moves to row 5 and
                // true is returned; if row 5 had no match, false would be returned.
                if (bResult)
                {
                    this.SetFieldValue(this.ActiveCell.Field, this.ActiveCell, strSearch, strReplace);
                    bResult = this.Search(strSearch, strColumn, ignoreCase, perfectMatching);
                }
            }

            return bResult;
        }

        /// <summary>
        /// 指定した文字列を検索する。
        /// </summary>
        /// <param name="mode">検索/置換。</param>
        /// <param name="strSearch">検索文字列。</param>
        /// <param name="strColumn">検索を行うカラム名称。</param>
        /// <param name="ignoreCase">大文字/小文字を区別するか。</param>
        /// <param name="perfectMatching">部分一致/完全一致の区別。</param>
        /// <returns>検索対象が見つかれば、trueを返す。</returns>
        private bool SearchSub(SearchMode mode, string strSearch, string strColumn, bool ignoreCase, bool perfectMatching)
        {
            if (this.ActiveCell == null)
            {
                return false;
            }

            int iStartIndex = 0;

            if (this.ActiveCell != null)
            {
                // The start row depends on the mode. Replace includes the current row, ReplaceAll
                // starts at 0, and Search starts one row further on. With active record 4, Replace
                // scans from 4 and Search scans from 5.
                if (mode == SearchMode.Replace)
                {
                    iStartIndex = this.ActiveCell.Record.Index;
                }
                else if (mode == SearchMode.ReplaceAll)
                {
                    iStartIndex = 0;
                }
                else
                {
                    iStartIndex = this.ActiveCell.Record.Index + 1;
                }
            }

            int iColumnIndex = this.GetFieldIndex(strColumn);

            // An unknown column name returns false before any record is read.
            if (iColumnIndex < 0)
            {
                return false;
            }

            bool bResult = false;
            DataRecord record;
            Field field;
            Cell cell;

            // The scan runs forward to the last record only. Rows before the start row are not
            // checked, so reaching the end returns false.
            for (int i = iStartIndex; i < this.ActiveCell.DataPresenter.Records.Count; i++)
            {
                record = (DataRecord)this.ActiveCell.DataPresenter.Records[i];
                // The field comes from the first field layout by index, and the same index selects
                // the cell that becomes the active cell.
                field = this.ActiveCell.DataPresenter.FieldLayouts[0].Fields[iColumnIndex];
                cell = record.Cells[field];

                bResult = this.CheckString(field, cell, strSearch, ignoreCase, perfectMatching);

                if (bResult)
                {
                    // The existing cell selection is cleared before the active cell moves to the
                    // match.
                    this.ActiveCell.DataPresenter.SelectedItems.Cells.Clear();
                    this.ActiveCell = record.Cells[iColumnIndex];

                    break;
                }
            }

            return bResult;
        }

        /// <summary>
        /// 文字列比較
        /// </summary>
        /// <param name="field">比較するセルの列情報。</param>
        /// <param name="cell">比較セル。</param>
        /// <param name="strSearch">比較文字列。</param>
        /// <param name="ignoreCase">大文字/小文字を区別するか。</param>
        /// <param name="perfectMatching">部分一致/完全一致の区別。</param>
        /// <returns>一致すれば、trueを返す。</returns>
        private bool CheckString(Field field, Cell cell, string strSearch, bool ignoreCase, bool perfectMatching)
        {
            bool bResult = false;
            string strMatching = string.Empty;

            // When ignoreCase is false, both strings are upper-cased before comparing, so matching
            // ignores case; when it is true, they are compared as they are. Example: searching
            // "abs" against cell text "ABS" with ignoreCase false compares "ABS" with "ABS" and
            // matches.
            if (!ignoreCase)
            {
                strSearch = strSearch.ToUpper();
            }

            //コンボボックスの場合には、名前をセットさせる
            if (field.GetType() == typeof(ComboBoxField))
            {
                //文言選択肢の場合
                ComboBoxField cbField = (ComboBoxField)field;

                // Combo columns hold enum values, so they are compared by their display text taken
                // from the field's dictionary.
                strMatching = this.GetComboBoxFieldValue(cbField, cell);
            }
            else
            {
                // コンボボックス以外
                strMatching = cell.Value.ToString();
            }

            if (strMatching == null)
            {
                strMatching = string.Empty;
            }

            if (!ignoreCase)
            {
                strMatching = strMatching.ToUpper();
            }

            // Perfect matching needs the whole text to be equal. Partial matching accepts any
            // occurrence, so "10" matches "1000", and an empty search string matches every cell
            // because IndexOf returns 0 for it.
            if (perfectMatching)
            {
                // 完全一致
                bResult = strMatching.Equals(strSearch);
            }
            else
            {
                // 部分一致
                bResult = strMatching.IndexOf(strSearch) >= 0;
            }

            return bResult;
        }

        /// <summary>
        /// 検索カラムのインデックスを取得する。
        /// </summary>
        /// <param name="strColumnName">検索カラム名称。</param>
        /// <returns>指定列名の列インデックス。見つからない場合は-1を返す。</returns>
        private int GetFieldIndex(string strColumnName)
        {
            int iResult = -1;

            // Each field's Label is compared with the given name, and the first equal label wins;
            // -1 means no match. This needs a non-null ActiveCell, because the layout is reached
            // through it.
            for (int i = 0; i < this.ActiveCell.DataPresenter.FieldLayouts[0].Fields.Count; i++)
            {
                if (this.ActiveCell.DataPresenter.FieldLayouts[0].Fields[i].Label.Equals(strColumnName))
                {
                    iResult = i;
                    break;
                }
            }

            return iResult;
        }

        /// <summary>
        /// コンボボックス値を取得する
        /// </summary>
        /// <param name="field">フィールド</param>
        /// <param name="cell">フィールド情報</param>
        /// <returns>文字列</returns>
        private string GetComboBoxFieldValue(ComboBoxField field, Cell cell)
        {
            string strValue = string.Empty;

            // Each branch is a reverse lookup that returns the dictionary key whose value equals
            // the cell's enum. An unknown field name, or a value with no key, gives an empty
            // string. The cast requires ItemsSource to be exactly that dictionary type.
            if (field.Name == "OperationPattern")
            {
                Dictionary<string, Positioning.Operation> dic = (Dictionary<string, Positioning.Operation>)field.ItemsSource;

                foreach (string key in dic.Keys)
                {
                    if (dic[key] == (Positioning.Operation)cell.Value)
                    {
                        return key;
                    }
                }
            }
            else if (field.Name == "SupplementAction")
            {
                Dictionary<string, Positioning.SupplementMode> dic = (Dictionary<string, Positioning.SupplementMode>)field.ItemsSource;

                foreach (string key in dic.Keys)
                {
                    if (dic[key] == (Positioning.SupplementMode)cell.Value)
                    {
                        return key;
                    }
                }
            }
            else if (field.Name == "ControlMethod")
            {
                Dictionary<string, Positioning.ControlSystem> dic = (Dictionary<string, Positioning.ControlSystem>)field.ItemsSource;

                foreach (string key in dic.Keys)
                {
                    if (dic[key] == (Positioning.ControlSystem)cell.Value)
                    {
                        return key;
                    }
                }
            }
            else if (field.Name == "SpeedUpDownPattern")
            {
                Dictionary<string, AxisParameter.SpeedUpDownPattern> dic = (Dictionary<string, AxisParameter.SpeedUpDownPattern>)field.ItemsSource;

                foreach (string key in dic.Keys)
                {
                    if (dic[key] == (AxisParameter.SpeedUpDownPattern)cell.Value)
                    {
                        return key;
                    }
                }
            }

            return strValue;
        }

        /// <summary>
        /// 指定セルに値を設定をする。
        /// </summary>
        /// <param name="field">設定するセルの列情報。</param>
        /// <param name="cell">設定セル。</param>
        /// <param name="strSearch">検索文字列。</param>
        /// <param name="strValue">設定する値。</param>
        private void SetFieldValue(Field field, Cell cell, string strSearch, string strValue)
        {
            //コンボボックスの場合には、名前をセットさせる
            if (field.GetType() == typeof(ComboBoxField))
            {
                //文言選択肢の場合
                ComboBoxField cbField = (ComboBoxField)field;

                // On combo columns strSearch is not used. The replacement text must exactly equal
                // a key of the field's dictionary, and otherwise the cell is left unchanged.
                if (field.Name == "OperationPattern")
                {
                    Dictionary<string, Positioning.Operation> dic = (Dictionary<string, Positioning.Operation>)cbField.ItemsSource;

                    if (dic.ContainsKey(strValue))
                    {
                        cell.Value = dic[strValue];
                    }
                }
                else if (field.Name == "SupplementAction")
                {
                    Dictionary<string, Positioning.SupplementMode> dic = (Dictionary<string, Positioning.SupplementMode>)cbField.ItemsSource;

                    if (dic.ContainsKey(strValue))
                    {
                        cell.Value = dic[strValue];
                    }
                }
                else if (field.Name == "ControlMethod")
                {
                    Dictionary<string, Positioning.ControlSystem> dic = (Dictionary<string, Positioning.ControlSystem>)cbField.ItemsSource;

                    if (dic.ContainsKey(strValue))
                    {
                        cell.Value = dic[strValue];
                    }
                }
                else if (field.Name == "SpeedUpDownPattern")
                {
                    Dictionary<string, AxisParameter.SpeedUpDownPattern> dic = (Dictionary<string, AxisParameter.SpeedUpDownPattern>)cbField.ItemsSource;

                    if (dic.ContainsKey(strValue))
                    {
                        cell.Value = dic[strValue];
                    }
                }
            }
            else if (field.GetType() == typeof(NumericField) || field.BindingType == BindingType.Number)
            {
                // 数値フィールドの場合
                string strMatching = cell.Value.ToString();

                // Numeric example: cell 1200, search "2", replacement "5" gives "1500", which is
                // stored as 1500. If the result does not parse as an int, such as "1x00", the cell
                // keeps its value. With an empty search string the text is left as it was.
                if (strSearch != string.Empty)
                {
                    strMatching = strMatching.Replace(strSearch, strValue);
                }

                int value;
                if (int.TryParse(strMatching, out value))
                {
                    cell.Value = int.Parse(strMatching);
                }
            }
            else
            {
                string strMatching = cell.Value.ToString();

                // Text columns replace every occurrence of the search string. With an empty search
                // string the whole value becomes strValue.
                if (strSearch != string.Empty)
                {
                    strMatching = strMatching.Replace(strSearch, strValue);
                }
                else
                {
                    strMatching = strValue;
                }

                cell.Value = strMatching;
            }
        }
        #endregion

        #region 検索窓初期化
        /// <summary>
        /// 検索窓初期化
        /// </summary>
        private void InitializeSarchWindow()
        {
            // The delegates are assigned only when a slot is empty, so a handler that is already
            // registered is not replaced by this instance.
            SearchWindowViewModel svm = App.Doc.SearchWindowView;

            if (svm.Search == null)
            {
                svm.Search = Search;
            }

            if (svm.Replace == null)
            {
                svm.Replace = Replace;
            }
        }

        /// <summary>
        /// 検索窓列情報を初期化する
        /// </summary>
        private void InitializeSarchWindowColumns()
        {
            //切替時のみ実施
            if (!m_bSearchColumnInit) return;

            // The list is cleared before it is refilled, so it shows only the current grid's
            // columns.
            SearchWindowViewModel svm = App.Doc.SearchWindowView;
            svm.Columns.Clear();    //列情報一度クリア

            //列情報を詰め込む
            foreach (Field fieldLoop in ActiveCell.DataPresenter.FieldLayouts[0].Fields)
            {
                // A field is skipped only if it is not a combo box, is not numeric, and does not
                // have AllowEdit set to true. For example, a read-only text column is dropped,
                // while a numeric column is kept even when it is not editable.
                if (fieldLoop.GetType() != typeof(ComboBoxField) && fieldLoop.BindingType != BindingType.Number && !(fieldLoop.AllowEdit == true))
                    continue;   //常時操作可能かつコンボボックスか数値のみ取得

                if (fieldLoop.Visibility == System.Windows.Visibility.Visible)
                {
                    // Only visible fields are offered, listed by their label text.
                    svm.Columns.Add(fieldLoop.Label.ToString());
                }
            }

            // After the list is built, the selected search column is reset to a fixed resource
            // label and the flag is cleared. Later ActiveCell changes then leave the list alone
            // until the next axis switch.
            svm.SearchColumn = Resources.XM6002_00_00410;
            m_bSearchColumnInit = false;
        }
        #endregion
        #endregion
    }
}

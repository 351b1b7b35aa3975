/*
 * Extends the XamDataGrid so that it behaves more like a spreadsheet. Typed keys and text open the
 * cell editor directly, and Enter, Tab, Home and End move the active cell within the grid edges or
 * within a cached multi-cell selection. Ctrl+wheel scales the grid, and dragging the right edge of
 * the first label resizes the label column. RestoreSelectedCells mirrors the grid's selection into
 * m_listCell, so that OnEditModeEnding can write a committed value into every other selected cell
 * of the same field. Before an edit or a paste, cell values that still equal the document's
 * initial data are captured, and AddCellValueToInitialDatas stores them in App.Doc.Initial and
 * sets App.Doc.IsEdit once they really change. Copy and paste turn record selections into cell
 * selections, reformat decimal text, and make disabled destination fields read-only until
 * OnPasteCommandEnd restores them. The handlers attached to this grid and to its window are
 * removed again in Dispose, which runs when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using System.Windows.Automation;

using System.Windows.Input;
using System.ComponentModel;

using Reflection = System.Reflection;

using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Controls.Events;

using CMIntegrator.Models;
using INTEG = CMIntegrator.ViewModels;
using USR = CMIntegrator.Properties;

namespace CMIntegrator.Common
{
    /// <summary>
    /// ドット入力に対応したXamDataGridクラス
    /// </summary>
    public class XamDataGridEx : XamDataGrid, IDisposable
    {
        #region Enum&Structs
        /// <summary>
        /// データグリッドタイプ
        /// </summary>
        public enum DataGridExTypes
        {
            /// <summary>
            /// 直接編集可能なデータグリッド
            /// </summary>
            AllowDirectEdit = 0,

            /// <summary>
            /// 直接編集不可能なデータグリッド
            /// </summary>
            DisAllowDirectEdit,
        }

        /// <summary>
        /// コンテキストメニューの種類
        /// </summary>
        public enum ContextMenuType
        {
            /// <summary>
            /// コンテキストメニューが未設定
            /// </summary>
            None = 0,

            /// <summary>
            /// 複数の軸へのコピー&ペーストが出来るメニュー
            /// </summary>
            MultipleAxesCopy,
        }

        /// <summary>
        /// コンテキストメニューの各メニューとの対応型
        /// </summary>
        public enum ContextMenuCommandType
        {
            /// <summary>
            /// 未設定
            /// </summary>
            None = 0,

            /// <summary>
            /// 軸ごとにコピー
            /// </summary>
            SingleAxisCopy,

            /// <summary>
            /// アイテムごとにコピー
            /// </summary>
            SingleItemCopy,
        }

        /// <summary>
        /// 言語ごとの列幅の補正値
        /// </summary>
        private struct TLanguageColumnWidthOffset
        {
            /// <summary>
            /// SetLanguageWidth adds these offsets to InitialColumnWidth for the matching
            /// App.Reg_Language name. Only English widens the first field, by 55 units; every other
            /// listed language adds 0, so for those languages the configured width is used as it
            /// is.
            /// </summary>
            public const double ENGLISH = 55;
            public const double JAPANESE = 0;
            public const double CHINESE_S = 0;
            public const double CHINESE_T = 0;
            public const double KOREAN = 0;
            public const double SPANISH = 0;
            public const double ITALIAN = 0;
            public const double GERMAN = 0;
            public const double FRENCH = 0;
            public const double THAI = 0;
        }

        /// <summary>
        /// キー
        /// </summary>
        private enum KeyType
        {
            /// <summary>
            /// Chooses which modifier pair IsKeyDown tests. Each value counts either the left or
            /// the right key of that pair, so Shift means LeftShift or RightShift.
            /// </summary>
            Shift,
            Ctrl,
            Alt,
        }

        /// <summary>
        /// 方向を示す
        /// </summary>
        private enum Direction
        {
            /// <summary>
            /// Used only by MoveNextCell, which walks the cached selection list in this direction
            /// and wraps around: Next goes from the last cell to the first, and Prev goes from the
            /// first cell to the last.
            /// </summary>
            Next,   //右・下
            Prev,   //左・上
        }

        /// <summary>
        /// Grid makes MoveToHome and MoveToEnd target the first or last row or record of the whole
        /// grid. Row keeps the active cell's own row (horizontal orientation) or record (vertical
        /// orientation) and moves only along it.
        /// </summary>
        private enum TargetArea
        {
            Grid,
            Row,
        }

        /// <summary>
        /// 初期値を設定したセルの位置
        /// </summary>
        protected struct TCellPosition
        {
            /// <summary>
            /// Used as the key of initialCellValueDictionary. Because it is a struct of two ints,
            /// equality is by value, so the same field and record indices always find the same
            /// entry, even when the Cell objects differ.
            /// </summary>
            public int fieldIndex;
            public int recordIndex;
        }

        protected struct TLabelWidthMaterial
        {
            public double maxWidth;
            public int targetFieldIndex;
        }
        #endregion

        #region Member
        /// <summary>ドラッグ選択の開始セル</summary>
        private Cell m_cellFirstSelected;

        /// <summary>一連の選択動作を行っているリスト</summary>
        private List<Cell> m_listCell = new List<Cell>();

        /// <summary>一連の選択動作を行っているリスト</summary>
        protected List<Cell> SelectedCells => m_listCell;

        /// <summary>ガイダンスViewModel</summary>
        private INTEG.GuidanceViewModel m_viewmodelGuidance;

        /// <summary>選択がセットされたかどうか</summary>
        private bool m_isChanegedSelection;

        /// <summary>初期選択セルの選択が行われたかどうか</summary>
        private bool m_isSelectedInitialCell;

        /// <summary>選択中のセルからダブルクリックで編集開始</summary>
        private bool m_isEditStartDoubleClick;

        /// <summary>選択中のセルからタブキー入力で編集開始</summary>
        private bool m_isEditStartTabKey;

        /// <summary>列幅を調整できるかどうか</summary>
        private bool canChangeLabelWidth;

        /// <summary>変更操作前のX座標</summary>
        private double preLabelX;

        /// <summary>列幅を変更中かどうか</summary>
        private bool isLabelWidthChanging;

        /// <summary>このデータグリッドが属しているウィンドウ</summary>
        private Window attachedWindow;

        /// <summary>列幅をセットしたかどうか</summary>
        private bool isSettedLabelWidth;

        /// <summary>セルを編集中かどうか</summary>
        private bool isEditingCell;

        /// <summary>直前まで選択されていたセル</summary>
        private Cell previousActiveCell;

        /// <summary>ドラッグ開始ができるかどうか</summary>
        private bool canDrag;

        /// <summary>ドラッグ中かどうか</summary>
        private bool isDrag;

        /// <summary>データグリッド外へのスクロールをキャンセルしたかどうか</summary>
        private bool lastScrollBarMoveCancel;

        /// <summary>最後に横スクロールした際の値</summary>
        private double lastHorizontalScrollOffset = -1;

        /// <summary>最後に横スクロールした際の、スクロール範囲外にあるインデックス</summary>
        private int lastNotFixIndexOffset = -1;

        /// <summary>最後に横スクロールした際の、スクロール範囲外にあるインデックス</summary>
        protected int LastNotFixIndexOffset
        {
            get { return lastNotFixIndexOffset; }
            // Assigning a new value first runs UpdateDisallowEditRecord, which re-enables every
            // realised checkbox editor and then disables those of the new record. Assigning the
            // same value returns early and skips that pass over all records. -1 means that no
            // record sticks out of the view.
            set
            {
                if (lastNotFixIndexOffset == value)
                { return; }

                UpdateDisallowEditRecord(value);
                lastNotFixIndexOffset = value;
            }
        }

        /// <summary>変更されたセルとその値のディクショナリ</summary>
        private Dictionary<TCellPosition, object> initialCellValueDictionary = new Dictionary<TCellPosition, object>();

        /// <summary>データグリッドの種類</summary>
        private DataGridExTypes dataGridExType;

        /// <summary>AllowEditの状態を変更したレコード</summary>
        private List<Field> allowEditChangedFieldList = new List<Field>();

        /// <summary>コンテキストメニュー表示が許可されているかどうか</summary>
        private bool isAllowContextMenuOpen = true;

        /// <summary>ペーストエラーダイアログ表示を許可されているかどうか</summary>
        private bool isShowPastingErrorDialog = true;

        /// <summary>紐づいた入力範囲(InputRangeRelation)属性を持つ列名リスト</summary>
        private List<string> changeOtherEnabledPropertyNames;
        #endregion

        #region Property
        /// <summary>拡大・縮小を許可するか</summary>
        [Category("拡張設定"), Description("拡大・縮小を許可するか設定します。")]
        public bool ScalingEnabled { get; set; }

        /// <summary>最大拡大値</summary>
        [Category("拡張設定"), Description("最大拡大値を設定します。")]
        public double MaximumScale { get; set; }

        /// <summary>最小縮小値</summary>
        [Category("拡張設定"), Description("最小縮小値を設定します。")]
        public double MinimumScale { get; set; }

        /// <summary>自動展開モード</summary>
        [Category("拡張設定"), Description("自動展開モードを設定します。")]
        public bool IsAutoExpand { get; set; }

        /// <summary>初期選択セルインデックス</summary>
        [Category("拡張設定"), Description("初期選択セルインデックスを設定します。")]
        public int InitialSelectionCellIndex { get; set; }

        /// <summary>セルの更新完了時にバインド先を更新するか</summary>
        [Category("拡張設定"), Description("セルの更新が完了したときに、バインド先のVMのプロパティを更新するかどうかを設定します。")]
        public bool IsUpdateBindingOnCellEdited { get; set; }

        /// <summary>ガイダンスViewModel</summary>
        [Category("拡張設定"), Description("ガイダンスViewModelを設定します。")]
        public INTEG.GuidanceViewModel Guidance
        {
            get { return this.m_viewmodelGuidance; }
            set { this.m_viewmodelGuidance = value; }
        }

        /// <summary>ガイダンスIDタイプ</summary>
        [Category("拡張設定"), Description("ガイダンスIDタイプを設定します。")]
        public Type GuidanceIdType
        {
            get;
            set;
        }

        /// <summary>全選択を許可するか</summary>
        [Category("拡張設定"), Description("全選択を許可するか設定します。")]
        public bool SelectAllEnabled { get; set; }

        /// <summary>CTRLキー押下での追加選択を許可するか</summary>
        [Category("拡張設定"), Description("Ctrlキー押下での追加選択を許可するか設定します。")]
        public bool AllowSelectWithCtrl { get; set; }

        /// <summary>セル変更時にドキュメントの更新フラグを立てるか</summary>
        [Category("拡張設定"), Description("セル変更時にドキュメントの更新フラグを立てるか設定します。")]
        public bool IsEditFlagOn { get; set; }

        /// <summary>ドラッグ&ドロップによる列幅の変更機能を無効にするかどうか</summary>
        [Category("拡張設定"), Description("ドラッグ&ドロップによる列幅の変更機能を無効にするかどうか設定します。(行と列が入れ替わっている場合のみ)")]
        public bool IsDisabledLabelResize { get; set; }

        /// <summary>データグリッドの種類</summary>
        [Category("拡張設定"), Description("データグリッドの種類を指定します。デフォルトは、AllowDirectEdit(直接編集可能なデータグリッド)です。")]
        public DataGridExTypes DataGridExType
        {
            get { return this.dataGridExType; }
            set { this.dataGridExType = value; }
        }

        /// <summary>表示するコンテキストメニューの種類を指定します</summary>
        [Category("拡張設定"), Description("表示するコンテキストメニューの種類を指定します")]
        public ContextMenuType EnabledContextMenuType { get; set; }

        /// <summary>コピー操作のバリデーションエラーを無効化するかどうか</summary>
        public bool IsDisabledClipboardOperationError { get; set; }

        /// <summary>各列の初期幅</summary>
        private double initialColumnWidth;

        /// <summary>各列の初期幅</summary>
        public double InitialColumnWidth
        {
            // SetLanguageWidth returns at once while this is 0, so the per-language offsets are
            // applied only after a width has been set here.
            get { return this.initialColumnWidth; }
            set { this.initialColumnWidth = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Points the default style key at XamDataGrid, so this subclass uses the base grid's theme
        /// template and needs no style of its own.
        /// </summary>
        static XamDataGridEx()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XamDataGridEx),
                new FrameworkPropertyMetadata(typeof(XamDataGrid)));
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public XamDataGridEx()
        {
            // デフォルト値を設定
            this.ScalingEnabled = true;
            // OnPreviewMouseWheel changes the scale by 0.1 per Ctrl+wheel event and rejects any
            // step that would leave this range. For example, at 2.5 one more step would give 2.6,
            // so it is ignored.
            this.MaximumScale = 2.5;
            this.MinimumScale = 0.5;
            // Replaces the transform with a ScaleTransform that keeps the current X and Y scale.
            // OnPreviewMouseWheel reads M11/M22 from it, and GetOveredCell and the label resize
            // use it to convert sizes to screen units.
            this.LayoutTransform = new ScaleTransform(this.LayoutTransform.Value.M11, this.LayoutTransform.Value.M22);

            this.SelectAllEnabled = false;
            // -1 means there is no initial selection cell. OnInitializeRecord activates a starting
            // cell only when this is 0 or more. Several handlers treat a positive value as the
            // first column (vertical) or row (horizontal) that navigation and selection may reach.
            this.InitialSelectionCellIndex = -1;
            this.AllowSelectWithCtrl = false;
            this.IsAutoExpand = false;

            // While this is true, OnCellChanged_UpdateBindingOnCellEdited writes each combo and
            // checkbox change to the record at once instead of waiting for editing to end.
            this.IsUpdateBindingOnCellEdited = true;
            this.IsEditFlagOn = false;

            this.FontSize = 11;
            // Dispose removes each handler attached here one by one, so any handler added here
            // needs a matching removal there.
            this.CellChanged += this.OnCellChanged_UpdateBindingOnCellEdited;
            this.EditModeStarting += this.OnEditModeStarting_CancelEdit;
            this.ClipboardOperationError += this.OnClipboardOperationError;
            // Handlers of one event run in the order they were attached: the cancel-and-prepare
            // handler runs before the value conversion for every paste.
            this.ClipboardPasting += this.OnClipboardPasting_CancelPaste;
            this.ClipboardPasting += this.OnClipboardPasting_ValueConvert;
            this.ClipboardCopying += this.OnClipboardCopying_SwitchingValue;

            // The handlers are attached when the flag is false at construction.
            // XamDataGridEx_MouseMove reads IsDisabledLabelResize again on every move, so setting
            // the flag later still turns resizing off.
            if (!this.IsDisabledLabelResize)
            {
                this.MouseMove += this.XamDataGridEx_MouseMove;
                this.MouseLeave += this.XamDataGridEx_MouseLeave;
            }

            // Runs before each grid command. For Copy and Paste it turns record selections into
            // cells and re-arms the paste error dialog, and for every command it forgets which
            // fields the last paste made read-only.
            this.ExecutingCommand += this.OnExecutingCommand_PrepatationCopyAndPaste;
        }
        #endregion


        #region IDisposable
        /// <summary>
        /// Removes the handlers attached in the constructor, in OnGotFocus and in
        /// OnRecordsInViewChanged; the window's Closed handler is removed by ActiveWindow_Closed
        /// itself. Removing a delegate that was never attached does nothing, so calling this twice
        /// is harmless. Being virtual lets derived grids release their own subscriptions too.
        /// </summary>
        public virtual void Dispose()
        {
            this.CellChanged -= this.OnCellChanged_UpdateBindingOnCellEdited;
            this.EditModeStarting -= this.OnEditModeStarting_CancelEdit;
            this.MouseMove -= this.XamDataGridEx_MouseMove;
            this.MouseLeave -= this.XamDataGridEx_MouseLeave;
            this.ClipboardOperationError -= this.OnClipboardOperationError;
            this.ClipboardPasting -= this.OnClipboardPasting_CancelPaste;
            this.ClipboardPasting -= this.OnClipboardPasting_ValueConvert;
            this.ClipboardCopying -= this.OnClipboardCopying_SwitchingValue;
            this.ExecutingCommand -= this.OnExecutingCommand_PrepatationCopyAndPaste;

            if (this.attachedWindow != null)
            {
                this.attachedWindow.PreviewMouseLeftButtonUp -= this.ActiveWindow_PreviewMouseLeftButtonUp;
                this.attachedWindow.MouseLeave -= this.ActiveWindow_MouseLeave;
            }

            // The scroll handlers were attached only to a GridViewPanelFlat and its ScrollOwner,
            // so other scroll panels need no detaching.
            GridViewPanelFlat gridViewPanelFlat = this.ScrollInfo as GridViewPanelFlat;
            if (gridViewPanelFlat != null)
            {
                gridViewPanelFlat.RequestBringIntoView -= this.OnRequestBringIntoView_NotFixScrollCancel;
                if (gridViewPanelFlat.ScrollOwner != null)
                { gridViewPanelFlat.ScrollOwner.ScrollChanged -= this.OnScrollChanged_OutSideScrollCancel; }
            }

            // Each MenuItem_Click handler is detached before the items are dropped, so the menu
            // items built in OnInitialized no longer reference this grid.
            if (this.ContextMenu != null)
            {
                foreach (MenuItem item in this.ContextMenu.Items)
                {
                    item.Click -= this.MenuItem_Click;
                }

                this.ContextMenu.Items.Clear();
                this.ContextMenu = null;
            }

            // Drops the view model. OnPropertyChanged ignores a null DataContext, so
            // changeOtherEnabledPropertyNames keeps its last list.
            this.DataContext = null;
        }

        /// <summary>
        /// XamDataGrid列の表示が崩れたときに、実行する
        /// </summary>
        public void UpdateGrid()
        {
            // Saves the horizontal offset, scrolls to the right end, forces a redraw and a
            // synchronous layout pass, and then restores the saved offset, so the position the
            // user sees does not change. ScrollOwner must exist whenever ScrollInfo does.
            if (ScrollInfo == null) { return; }

            double horizontalOffset = ScrollInfo.HorizontalOffset;
            ScrollInfo.ScrollOwner.ScrollToRightEnd();

            InvalidateVisual();
            UpdateLayout();

            ScrollInfo.SetHorizontalOffset(horizontalOffset);
        }
        #endregion

        #region 各機能処理

        /// <summary>
        /// カスタムガイダンスメッセージ取得処理
        /// </summary>
        public void ShowGuidance()
        {
            // Without a guidance view model or the enum type used to look up IDs, the guidance
            // text is left exactly as it is.
            if (this.Guidance == null || this.GuidanceIdType == null)
            { return; }

            // When there is no active record, data item, active cell or record, the text is
            // cleared, so the message for the previously active cell does not linger. DataContext
            // must be a ViewModelBase for this assignment.
            if (this.ActiveRecord == null || this.ActiveRecord.DataPresenter == null
                || this.ActiveRecord.DataPresenter.ActiveDataItem == null
                || this.ActiveCell == null || this.Records.Count == 0)
            {
                (this.DataContext as ViewModels.ViewModelBase).GuidanceInformation = string.Empty;
                return;
            }

            // 見出し(今はガイダンスに使わない)
            string label = (string)this.ActiveCell.Field.Label;

            // IDをプロパティ名から取得
            string propertyName = this.ActiveCell.Field.Name;
            // The ID is looked up by the active field's property name within GuidanceIdType, and
            // the message is built from that ID and the active data item.
            Enum guidanceId = GuidanceId.GetGuidanceID(this.GuidanceIdType, propertyName);

            // ガイダンスを表示
            (this.DataContext as ViewModels.ViewModelBase).GuidanceInformation
                = GuidanceId.GetGaidanceMessage(guidanceId, this.ActiveDataItem);
        }

        /// <summary>
        /// 全選択
        /// </summary>
        public void SelectAll()
        {
            // SelectAllRecords returns early unless SelectAllEnabled is set, but the grid takes
            // focus either way, so later keyboard shortcuts reach it.
            SelectAllRecords();
            this.Focus();
        }

        /// <summary>
        /// 表示されているセルを、強制的にリフレッシュする
        /// </summary>
        public void RefreshVisibleCells()
        {
            // A record counts as visible when at least one of its cells has a realised
            // CellValuePresenter. The cast assumes that every top-level record is a DataRecord.
            // Every field of each such record is then refreshed, so values written straight into
            // data items appear on screen.
            List<Record> dataRecords = this.Records
                                            .Where(x => {
                                                return (x as DataRecord).Cells.Any(y =>
                                                {
                                                    return Infragistics.Windows.DataPresenter.CellValuePresenter.FromCell(y) != null;
                                                });
                                            })
                                            .ToList();

            for (int i = 0; i < dataRecords.Count; i++)
            {
                DataRecord dataRecord = dataRecords[i] as DataRecord;

                for (int j = 0; j < dataRecord.FieldLayout.Fields.Count; j++)
                {
                    dataRecord.RefreshCellValue(dataRecord.FieldLayout.Fields[j]);
                }
            }
        }

        /// <summary>
        /// 全てを選択する
        /// </summary>
        protected virtual void SelectAllRecords()
        {
            if (this.SelectAllEnabled == false)
            { return; }

            // Replaces the record selection with all top-level records. It then adds, from every
            // field layout, each visible field whose AllowEdit is not explicitly false; null
            // counts as editable.
            this.SelectedItems.Records.Clear();
            this.SelectedItems.Records.AddRange(this.Records.ToArray());

            List<Field> fields = new List<Field>();
            foreach (FieldLayout fieldLayout in this.FieldLayouts)
            {
                foreach (Field field in fieldLayout.Fields)
                {
                    if (field.AllowEdit != false && field.Visibility == Visibility.Visible)
                    {
                        fields.Add(field);
                    }
                }
            }

            this.SelectedItems.Fields.AddRange(fields.ToArray());

            // 初期選択セルをアクティブセルにする
            int targetCellIndex = 0;
            // The active cell goes to the first record's cell at InitialSelectionCellIndex when
            // that index is above 0, and to cell 0 otherwise. For example, an index of 2 activates
            // Records[0].Cells[2]. At least one record must exist.
            if (0 < this.InitialSelectionCellIndex)
            {
                targetCellIndex = this.InitialSelectionCellIndex;
            }
            this.ActiveCell = (this.Records[0] as DataRecord).Cells[targetCellIndex];
        }

        /// <summary>
        /// 選択中セルをクリアする
        /// </summary>
        protected void ClearSelectCells()
        {
            // Clears the cached multi-cell list as well as the grid's cell, record and field
            // selections, so a following MoveNextCell sees at most one cell and falls back to the
            // plain up/down commands.
            this.m_listCell.Clear();
            this.SelectedItems.Cells.Clear();
            this.SelectedItems.Records.Clear();
            this.SelectedItems.Fields.Clear();
        }

        /// <summary>
        /// プロパティが更新された時に行う処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // A new non-null DataContext that implements IXamDataGridInformation provides the
            // field names used by the paste handler. Otherwise the previous list stays, and only a
            // missing list is replaced by an empty one, so later Contains calls don't meet null.
            if (e.Property.Name == "DataContext"
                && e.NewValue != null)
            {
                if (this.DataContext is INTEG.IXamDataGridInformation)
                {
                    this.changeOtherEnabledPropertyNames = (this.DataContext as INTEG.IXamDataGridInformation).ChangeOtherEnabledPropertyNames;
                }
                if (this.changeOtherEnabledPropertyNames == null)
                {
                    this.changeOtherEnabledPropertyNames = new List<string>();
                }
            }
        }

        /// <summary>
        /// キーボードフォーカスを当てた際に行う処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Guidance is refreshed whenever keyboard focus enters the grid, not only when
            // OnCellActivated sees a new active cell.
            base.OnGotKeyboardFocus(e);
            this.ShowGuidance();
        }

        /// <summary>
        /// フォーカスを当てた際に行う処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            // 所属するウィンドウのイベントを登録する
            if (this.attachedWindow == null)
            {
                // The owning window is found on first focus rather than at construction, when the
                // grid may not yet be in a window. Each subscription is removed before it is
                // added, so repeated registration can't attach a handler twice.
                Window attachedWindow = Window.GetWindow(this);
                if (attachedWindow != null)
                {
                    this.attachedWindow = attachedWindow;
                    this.attachedWindow.Closed -= this.ActiveWindow_Closed;
                    this.attachedWindow.Closed += this.ActiveWindow_Closed;

                    this.attachedWindow.PreviewMouseLeftButtonUp -= this.ActiveWindow_PreviewMouseLeftButtonUp;
                    this.attachedWindow.PreviewMouseLeftButtonUp += this.ActiveWindow_PreviewMouseLeftButtonUp;

                    this.attachedWindow.MouseLeave -= this.ActiveWindow_MouseLeave;
                    this.attachedWindow.MouseLeave += this.ActiveWindow_MouseLeave;
                }
            }
        }

        /// <summary>
        /// 初期化後に行う処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // 各コンテキストメニューの設定
            if (this.EnabledContextMenuType == ContextMenuType.MultipleAxesCopy)
            {
                // EnabledContextMenuType is read only here, after initialization, so a value set
                // in markup is already applied. Each item carries its ContextMenuCommandType in
                // CommandParameter, and OnContextMenuOpening and MenuItem_Click switch on that
                // value.
                ContextMenu cm = new ContextMenu();
                MenuItem menuItem = new MenuItem();
                menuItem.Header = USR.Resources.CM0000_00_00400;
                menuItem.Click += this.MenuItem_Click;
                menuItem.CommandParameter = ContextMenuCommandType.SingleAxisCopy;
                cm.Items.Add(menuItem);

                menuItem = new MenuItem();
                menuItem.Header = USR.Resources.CM0000_00_00410;
                menuItem.Click += this.MenuItem_Click;
                menuItem.CommandParameter = ContextMenuCommandType.SingleItemCopy;
                cm.Items.Add(menuItem);

                this.ContextMenu = cm;
            }
        }

        /// <summary>
        /// レコード初期化時に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnInitializeRecord(InitializeRecordEventArgs args)
        {
            base.OnInitializeRecord(args);
            // With IsAutoExpand, each record that has children expands its child collection as
            // soon as it is initialized, whether it is an expandable-field record or a data
            // record.
            if (args.Record != null &&
                args.Record.HasChildren &&
                this.IsAutoExpand)
            {
                if (args.Record is ExpandableFieldRecord)
                {
                    (args.Record as ExpandableFieldRecord).ChildRecords.ExpandAll(false);
                }
                else if (args.Record is DataRecord)
                {
                    (args.Record as DataRecord).ChildRecords.ExpandAll(false);
                }
            }

            ////////////////////////////
            // 初期選択セルを設定する
            ////////////////////////////
            if (this.m_isSelectedInitialCell == false &&
                this.Records != null &&
                this.ActiveCell == null &&
                0 < this.Records.Count() &&
                0 <= this.InitialSelectionCellIndex &&
                this.InitialSelectionCellIndex <= this.Records.Count() )
            {
                // The first record's cell at InitialSelectionCellIndex becomes active at most once
                // after each field-layout initialization, because OnFieldLayoutInitialized resets
                // the flag, and only while no cell is active yet.
                DataRecord rec1st = this.Records[0] as DataRecord;
                if (rec1st != null)
                {
                    this.ActiveCell = rec1st.Cells[this.InitialSelectionCellIndex];
                    this.m_isSelectedInitialCell = true;
                }
            }

            ////////////////////////////
            // 列幅を調整
            ////////////////////////////
            if (this.isSettedLabelWidth == false &&
                this.ViewSettings.Orientation == Orientation.Horizontal &&
                App.Doc != null)
            {
                // Label widths are fitted to their text once, only in horizontal orientation and
                // only after a document exists; the flag stops later records from measuring again.
                this.SetAdjustedLabelWidth();
                this.isSettedLabelWidth = true;
            }

            ////////////////////////////
            // 言語に応じて幅を調整する
            ////////////////////////////
            SetLanguageWidth(args);
        }

        /// <summary>
        /// フィールドレイアウト初期化時に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnFieldLayoutInitialized(FieldLayoutInitializedEventArgs args)
        {
            // Reset before base runs, so the initial-cell selection in OnInitializeRecord fires
            // again for the records of the new layout.
            this.m_isSelectedInitialCell = false;
            base.OnFieldLayoutInitialized(args);

            foreach (FieldLayout fieldLayout in this.FieldLayouts)
            {
                foreach (Field field in fieldLayout.Fields)
                {
                    // The exact type is compared, so subclasses of TextField are left out. Only
                    // text fields that already have a ValueConstraint get the byte-count rule
                    // added.
                    if (field.GetType() == typeof(TextField) && field.ValueConstraint != null)
                    {
                        field.ValueConstraint.ValidationRules.Add(new ValidationRuleByteCount());
                    }
                }
            }

        }

        /// <summary>
        /// PreviewKeyDown時に行う処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Every check below applies only while the active cell is not being edited. During
            // editing, keys go straight to base and on to the editor.
            if (this.ActiveCell != null && this.ActiveCell.IsInEditMode == false)
            {
                ////////////////////////////
                // Delete Key
                ////////////////////////////
                if (e.Key == Key.Delete)
                {
                    // Delete and, below, Ctrl+X are swallowed outside edit mode, so neither of
                    // them removes cell contents from a selection.
                    e.Handled = true;
                    return;
                }

                if (e.Key == Key.X && this.IsKeyDown(KeyType.Ctrl))
                {
                    e.Handled = true;
                    return;
                }

                ////////////////////////////////////////
                // 複数選択機能の為、選択したセルを解除
                ////////////////////////////////////////
                if (this.AllowSelectWithCtrl == false)
                {
                    // Without AllowSelectWithCtrl, Ctrl+arrow drops the cached list and the grid's
                    // selection before the grid moves the active cell.
                    if (e.Key == Key.Left
                        || e.Key == Key.Right
                        || e.Key == Key.Up
                        || e.Key == Key.Down
                        )
                    {
                        if (this.IsKeyDown(KeyType.Ctrl))
                        {
                            this.ClearSelectCells();
                        }
                    }
                }

                ////////////////////////////
                // EditStart by IME key
                ////////////////////////////
                if (this.ActiveCell.Field.GetType() == typeof(TextField) ||
                    this.ActiveCell.Field.GetType() == typeof(ComboBoxField))
                {
                    // IME conversion keys arrive as ImeProcessedKey. For text and combo fields
                    // they restore the cached selection and open the editor, so the composition
                    // goes into the cell.
                    if (e.ImeProcessedKey == Key.ImeConvert ||
                        e.ImeProcessedKey == Key.OemCopy ||
                        e.ImeProcessedKey == Key.OemAuto ||
                        e.ImeProcessedKey == Key.OemEnlw)
                    {
                        this.RestoreSelectedCells();
                        CellValuePresenter.FromCell(this.ActiveCell)?.Editor?.StartEditMode();
                    }
                }

                ////////////////////////////////////////////////////
                // ユニット：TabKey,Shift+TabKey,Enter,Shift+Enterで
                // データグリッドが閉じてしまう不具合を対策
                ////////////////////////////////////////////////////
                int targetCellIndex = 0;
                // This is the first column (vertical) or row (horizontal) that is not a header. It
                // is 0 when InitialSelectionCellIndex is -1.
                if (0 <= this.InitialSelectionCellIndex)
                {
                    targetCellIndex = this.InitialSelectionCellIndex;
                }

                if (this.ViewSettings.Orientation == Orientation.Vertical)
                {
                    // In vertical orientation, Right or Tab on the last generated column is
                    // swallowed, and so are Left or Shift+Tab on the first selectable column, so
                    // navigation stops at the grid edge.
                    if (this.FieldLayouts[0].TotalColumnsGenerated - 1 == this.ActiveCell.Field.ActualPosition.Column)
                    {
                        if (e.Key == Key.Right ||
                            (e.Key == Key.Tab && !this.IsKeyDown(KeyType.Shift)))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                    else if (targetCellIndex == this.ActiveCell.Field.ActualPosition.Column)
                    {
                        if (e.Key == Key.Left ||
                            (e.Key == Key.Tab && this.IsKeyDown(KeyType.Shift)))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
                else
                {
                    // In horizontal orientation the same is done with rows: Down or Enter is
                    // swallowed on the last row, and Up is swallowed on the first selectable row.
                    // For example, with InitialSelectionCellIndex 1 and the active cell on row 1,
                    // Up is ignored.
                    if (this.FieldLayouts[0].TotalRowsGenerated - 1 == this.ActiveCell.Field.ActualPosition.Row)
                    {
                        if (e.Key == Key.Down ||
                            (e.Key == Key.Return && !this.IsKeyDown(KeyType.Shift)))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                    else if (targetCellIndex == this.ActiveCell.Field.ActualPosition.Row)
                    {
                        if (e.Key == Key.Up)
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }

                ////////////////////////////
                // チェックボックス
                ////////////////////////////
                if (this.ActiveCell.Field.GetType() == typeof(CheckBoxField) &&
                    this.ActiveCell.Record.Index != this.LastNotFixIndexOffset)
                {
                    // Space, including Space passed through the IME, toggles a checkbox cell
                    // directly, and a null value stays null. The record at LastNotFixIndexOffset
                    // is excluded because only part of it fits in the view and its checkbox
                    // editors are disabled.
                    if (e.Key == Key.Space ||
                        (e.Key == Key.ImeProcessed && e.ImeProcessedKey == Key.Space))
                    {
                        if ((this.ActiveCell.Value as bool?).HasValue)
                        {
                            if ((this.ActiveCell.Value as bool?) == true)
                            {
                                this.ActiveCell.Value = false;
                            }
                            else
                            {
                                this.ActiveCell.Value = true;
                            }
                        }
                    }
                }
            }

            // Base runs for every key that was not swallowed above, including a Space that has
            // just toggled a checkbox.
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// 選択アイテムが変更される時に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnSelectedItemsChanging(SelectedItemsChangingEventArgs args)
        {
            // Applies only when both records and cells can be selected. A new selection without
            // cells is a record or field selection, and it is turned into a first selected cell
            // that also becomes the active cell.
            if (this.SelectedDataItemsScope == SelectedDataItemsScope.RecordsOrCells)
            {
                if (args.NewSelection.Cells.Count == 0)
                {
                    // 2016.7.21 エンドタスク変更要求No.37-417
                    if (this.DataGridExType == DataGridExTypes.AllowDirectEdit
                        && this.ViewSettings.Orientation == Orientation.Horizontal)
                    {
                        // ドラッグ中の範囲外への選択セル変更をキャンセルする
                        if (args.Type.Name == "DataRecord" && this.m_cellFirstSelected != null)
                        {
                            // During a horizontal drag, a new record selection that spans several
                            // records or a different record is cancelled, which keeps the drag
                            // inside the record where it started. If no record is selected yet,
                            // that starting record is selected instead.
                            int firstSelectedRecordIndex = this.m_cellFirstSelected.Record.Index;
                            if (this.isDrag &&
                                this.ViewSettings.Orientation == Orientation.Horizontal &&
                                0 < args.NewSelection.Records.Count)
                            {
                                if (1 < args.NewSelection.Records.Count || firstSelectedRecordIndex != args.NewSelection.Records[0].Index)
                                {
                                    // 現在ドラッグ中の場合は、選択しているセルがあれば、キャンセルする
                                    if (this.SelectedItems.Records.Count == 0)
                                    {
                                        this.SelectedItems.Cells.Clear();
                                        this.SelectedItems.Records.Clear();
                                        this.SelectedItems.Records.Add(this.Records[firstSelectedRecordIndex]);
                                    }
                                    args.Cancel = true;
                                }
                            }
                        }
                    }

                    // An empty selection forgets the drag start cell, so later drag checks don't
                    // compare against a stale record.
                    if (args.NewSelection.Fields.Count == 0 && args.NewSelection.Records.Count == 0)
                    {
                        this.m_cellFirstSelected = null;
                    }
                    else
                    {
                        if (args.Type.Name == "DataRecord")
                        {
                            // Selecting a record makes its cell at InitialSelectionCellIndex, or
                            // cell 0 when the index is 0 or less, both the start cell and the
                            // active cell. For example, with an index of 2 the first newly
                            // selected record's cell 2 is activated.
                            int selectCellIndex = 0;
                            if (0 < this.InitialSelectionCellIndex)
                            {
                                selectCellIndex = this.InitialSelectionCellIndex;
                            }

                            Cell firstSelectedCell = (args.NewSelection.Records[0] as DataRecord).Cells[selectCellIndex];
                            this.m_cellFirstSelected = firstSelectedCell;
                            this.ActiveCell = firstSelectedCell;
                        }
                        else if (args.Type.Name.EndsWith("Field"))
                        {
                            // A field selection whose first field matches by name one of the first
                            // InitialSelectionCellIndex fields of the first layout, the header
                            // fields, is cancelled. Only the first newly selected field is
                            // checked.
                            if (0 < this.InitialSelectionCellIndex)
                            {
                                for (int i = 0; i < this.InitialSelectionCellIndex; i++)
                                {
                                    if (this.FieldLayouts[0].Fields[i].Name == args.NewSelection.Fields[0].Name)
                                    {
                                        args.Cancel = true;
                                        return;
                                    }
                                }
                            }

                            // Otherwise the first record's cell in the selected field's column
                            // becomes the start cell and the active cell.
                            Cell firstSelectedCell = (this.Records[0] as DataRecord).Cells[args.NewSelection.Fields[0].Column];
                            this.m_cellFirstSelected = firstSelectedCell;
                            this.ActiveCell = firstSelectedCell;
                        }
                    }
                }
                else if (args.NewSelection.Cells.Count == 1)
                {
                    // A single selected cell becomes the start cell that drag restrictions and
                    // MoveNextCell refer to.
                    this.m_cellFirstSelected = args.NewSelection.Cells[0];
                }
            }

            base.OnSelectedItemsChanging(args);
        }

        /// <summary>
        /// 選択アイテムが変更された時に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnSelectedItemsChanged(SelectedItemsChangedEventArgs args)
        {
            base.OnSelectedItemsChanged(args);
            // Marks the cached list as stale. RestoreSelectedCells rebuilds m_listCell only while
            // this is true, and clears it again; OnEditModeStarting also clears it.
            this.m_isChanegedSelection = true;
        }

        /// <summary>
        /// キー入力時に行う処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // セーブ抑止
            if (e.Key == Key.S && this.IsKeyDown(KeyType.Ctrl))
            { return; }
            // タブ切り替え抑止
            if (e.Key == Key.Tab && this.IsKeyDown(KeyType.Ctrl))
            { return; }

            // Ctrl+S and Ctrl+Tab return before base and without setting Handled, so the grid
            // itself never acts on them.
            if (this.ActiveCell != null)
            {
                ////////////////////////////
                // Edit Mode
                ////////////////////////////
                if (this.ActiveCell.IsInEditMode == false)
                {
                    ////////////////////////////
                    // Shift複数選択中に操作禁止
                    ////////////////////////////
                    if (this.DataGridExType == DataGridExTypes.AllowDirectEdit )
                    {
                        // In a horizontal direct-edit grid with a selection, Page Up, Page Down,
                        // Left and Right are swallowed while Shift is held.
                        if(this.IsKeyDown(KeyType.Shift) &&
                           this.ViewSettings.Orientation == Orientation.Horizontal &&
                           0 < this.SelectedItems.Count())
                        {
                            switch ( e.Key )
                            {
                                // 複数選択中のスクロールを禁止
                                case Key.Prior:
                                case Key.Next:

                                // 値入力時の複数選択を防止（複数セルをいっきに変更してしまうため）
                                case Key.Left:
                                case Key.Right:
                                {
                                    e.Handled = true;
                                    return;
                                }
                            }
                        }
                    }

                    ////////////////////////////
                    // Edit Start on
                    ////////////////////////////
                    //Shift等押下状態だと、選択状態が解除されてしまうので
                    //F2の場合のみ選択状態を復元するように修正
                    if(e.Key == Key.F2)
                    {
                        // F2 restores the cached selection before base opens the editor, so that
                        // OnEditModeEnding can copy the value into the other selected cells.
                        this.RestoreSelectedCells();
                    }

                    ////////////////////////////
                    // Ctrl + A Key
                    ////////////////////////////
                    if (e.Key == Key.A && this.IsKeyDown(KeyType.Ctrl))
                    {
                        // 全選択
                        this.SelectAllRecords();

                        // Marked handled even when SelectAllEnabled is false and nothing was
                        // selected, so the base grid's Ctrl+A never runs.
                        e.Handled = true;
                        return;
                    }

                    ////////////////////////////
                    // Enter & Shift + Enter Key
                    ////////////////////////////
                    if (e.Key == Key.Return && false == this.IsKeyDown(KeyType.Shift))
                    {
                            // Enter moves through the cached selection when it holds more than one
                            // cell, and otherwise moves one cell down. For example, with three
                            // cells and the second one active, Enter activates the third, and from
                            // the third it wraps to the first.
                            this.RestoreSelectedCells();
                            if (this.m_listCell.Count() <= 1)
                            {
                                this.ExecuteCommand(DataPresenterCommands.CellBelow);
                            }
                            else
                            {
                                this.MoveNextCell(Direction.Next);
                            }

                            e.Handled = true;
                            return;
                    }
                    else if (e.Key == Key.Return && this.IsKeyDown(KeyType.Shift))
                    {
                        // With at most one cached cell, Shift+Enter moves up. Vertical grids
                        // always move; horizontal grids move only when InitialSelectionCellIndex
                        // is above 0 and the active row lies below it, and otherwise nothing
                        // moves. The cell selection is cleared after the move.
                        if (this.m_listCell.Count() <= 1)
                        {
                            if (this.ViewSettings.Orientation == Orientation.Vertical)
                            {
                                this.ExecuteCommand(DataPresenterCommands.CellAbove);
                                this.SelectedItems.Cells.Clear();
                            }
                            else if(0 < this.InitialSelectionCellIndex)
                            {
                                if (this.InitialSelectionCellIndex < this.ActiveCell.Field.ActualPosition.Row)
                                {
                                    this.ExecuteCommand(DataPresenterCommands.CellAbove);
                                    this.SelectedItems.Cells.Clear();
                                }
                            }
                        }
                        else
                        {
                            // With several cached cells, Shift+Enter steps backwards through them
                            // and wraps from the first cell to the last.
                            RestoreSelectedCells();
                            this.MoveNextCell(Direction.Prev);
                        }

                        e.Handled = true;
                        return;
                    }

                    ////////////////////////////
                    // Home Key
                    ////////////////////////////
                    if (e.Key == Key.Home && this.IsKeyDown(KeyType.Ctrl))
                    {
                        // Ctrl+Home targets the whole grid and plain Home the active row or
                        // record. Both clear every selection before moving.
                        this.MoveToHome(TargetArea.Grid);
                        e.Handled = true;
                        return;
                    }
                    else if (e.Key == Key.Home && this.IsKeyDown(KeyType.Ctrl) == false)
                    {
                        if (this.ActiveCell != null)
                        {
                            this.MoveToHome(TargetArea.Row);
                            e.Handled = true;
                            return;
                        }
                    }


                    ////////////////////////////
                    // End Key
                    ////////////////////////////
                    if (e.Key == Key.End && this.IsKeyDown(KeyType.Ctrl))
                    {
                        // Ctrl+End and End mirror Home, going to the last cell of the grid or of
                        // the active row or record.
                        this.MoveToEnd(TargetArea.Grid);
                        e.Handled = true;
                        return;
                    }
                    else if (e.Key == Key.End && this.IsKeyDown(KeyType.Ctrl) == false)
                    {
                        if (this.ActiveCell != null)
                        {
                            this.MoveToEnd(TargetArea.Row);
                            e.Handled = true;
                            return;
                        }
                    }


                    // Tab and Shift+Tab move right and left only in horizontal orientation.
                    // Vertical grids pass Tab on to base after OnPreviewKeyDown has stopped it at
                    // the edges.
                    if (this.ViewSettings.Orientation != Orientation.Vertical)
                    {
                        ////////////////////////////
                        // Tab & Shift + Tab Key
                        ////////////////////////////
                        if (e.Key == Key.Tab && false == this.IsKeyDown(KeyType.Shift))
                        {
                            this.ExecuteCommand(DataPresenterCommands.CellRight);
                            e.Handled = true;
                            return;
                        }
                        else if (e.Key == Key.Tab && this.IsKeyDown(KeyType.Shift))
                        {
                            this.ExecuteCommand(DataPresenterCommands.CellLeft);
                            this.SelectedItems.Cells.Clear();
                            e.Handled = true;
                            return;
                        }
                    }


                    ////////////////////////////
                    // Data Input Start
                    ////////////////////////////
                    if (this.ActiveCell.Field.GetType() == typeof(NumericField))
                    {
                        // For numeric fields, digits on either key row, the period or decimal key
                        // and the minus or subtract key start editing when no modifier is held.
                        // The event then still goes on to base.
                        if ((Key.NumPad0 <= e.Key && e.Key <= Key.NumPad9 ||
                            Key.D0 <= e.Key && e.Key <= Key.D9 ||
                            e.Key == Key.OemPeriod ||
                            e.Key == Key.Decimal ||
                            e.Key == Key.OemMinus ||
                            e.Key == Key.Subtract) && this.IsKeyDown(KeyType.Shift) == false && this.IsKeyDown(KeyType.Ctrl) == false && this.IsKeyDown(KeyType.Alt) == false)
                        {
                            this.RestoreSelectedCells();

                            CellValuePresenter.FromCell(this.ActiveCell)?.Editor?.StartEditMode();
                        }
                    }
                    else if ((this.ActiveCell.Field.GetType() == typeof(TextField)
                              || this.ActiveCell.Field.GetType() == typeof(ComboBoxField)) &&
                             ((Key.NumPad0 <= e.Key && e.Key <= Key.Divide) ||
                              (Key.D0 <= e.Key && e.Key <= Key.Z) ||
                              (Key.Oem1 <= e.Key && e.Key <= Key.Oem102) ||
                              e.Key == Key.Space) &&
                             (this.IsKeyDown(KeyType.Ctrl) == false && this.IsKeyDown(KeyType.Alt) == false))
                    {
                        // Text and combo fields start editing on any numpad, digit, letter, OEM
                        // punctuation or Space key without Ctrl or Alt. Shift is allowed, so
                        // capitals and symbols also start an edit.
                        this.RestoreSelectedCells();
                        CellValuePresenter.FromCell(this.ActiveCell)?.Editor?.StartEditMode();
                    }
                }
                //IME入力中に[TAB]で編集終了にすると入力中の文字が連騰TABの入力となってしまう
                //またデータグリッド電位のTABによる編集も機能していない
                //Nativeからの移行時にはNativeに実装されていた以下の処理が見つからなかったの、とりあえずの対処として
                //IME入力中も[TAB],[Shift]+[TAB]を使用した移動ができるようTABが押された(フォーカスした)時は編集中にする(TAB押下時にコミット、やり直し不可である)
                //また[CRTL]+[TAB]でタブが変わってしまうためこちらは以前対策したものが機能してなく、この位置に移動しこちらは機能しているものを応用
                else if (e.Key == Key.Tab)
                {
                    // Tab pressed while a cell is already being edited sets this flag.
                    // OnExecutingCommand then cancels commands and re-activates the cell, and
                    // OnEditModeStarting, OnEditModeValidationError and OnEditModeEnded clear the
                    // flag again.
                    this.m_isEditStartTabKey = true;
                }
            }

            else
            {
                ////////////////////////////
                // Home Key
                ////////////////////////////
                if (e.Key == Key.Home && this.IsKeyDown(KeyType.Ctrl))
                {
                    // Without an active cell, only Ctrl+Home and Ctrl+End are acted on, moving to
                    // the start or end of the whole grid.
                    this.MoveToHome(TargetArea.Grid);
                    e.Handled = true;
                    return;
                }

                ////////////////////////////
                // End Key
                ////////////////////////////
                if (e.Key == Key.End && this.IsKeyDown(KeyType.Ctrl))
                {
                    this.MoveToEnd(TargetArea.Grid);
                    e.Handled = true;
                    return;
                }
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Mouse Hook Preivew
        /// ※ Purpose of process SettingTab offset.
        /// </summary>
        /// <param name="e">Event parameter</param>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            // With scaling disabled the method returns before base.OnPreviewMouseWheel, whether or
            // not Ctrl is held.
            if (!this.ScalingEnabled) { return; }

            bool isScaled = false;
            // IF CTRL is Pressed Then
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // Each Ctrl+wheel event moves both scales by 0.1 whatever the size of Delta. A
                // step past MaximumScale or MinimumScale is discarded, and the transform stays
                // unchanged.
                double m11 = this.LayoutTransform.Value.M11;
                double m22 = this.LayoutTransform.Value.M22;

                if (e.Delta > 0)
                {
                    m11 += 0.1;
                    m22 += 0.1;

                    if (m11 <= this.MaximumScale && m22 <= this.MaximumScale)
                    {
                        this.LayoutTransform = new ScaleTransform(m11, m22);
                        isScaled = true;
                    }
                }
                else
                {

                    m11 -= 0.1;
                    m22 -= 0.1;

                    if (m11 >= this.MinimumScale && m22 >= this.MinimumScale)
                    {
                        this.LayoutTransform = new ScaleTransform(m11, m22);
                        isScaled = true;
                    }
                }

                // A new scale changes how many records fit, so the record that sticks out and the
                // horizontal offset to restore are recomputed. ScrollInfo and its ScrollOwner must
                // exist at this point.
                if (isScaled && this.ViewSettings.Orientation == Orientation.Horizontal)
                {
                    this.LastNotFixIndexOffset = this.GetNotFitRecordIndex();
                    this.lastHorizontalScrollOffset = this.ScrollInfo.ScrollOwner.HorizontalOffset;
                }
            }

            base.OnPreviewMouseWheel(e);
        }

        /// <summary>
        /// 編集開始時に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnEditModeStarting(EditModeStartingEventArgs args)
        {
            // Checkbox editors don't count as editing, so
            // OnRequestBringIntoView_NotFixScrollCancel can still restore the scroll position
            // while a checkbox is in use.
            if (!(args.Editor is XamCheckEditor))
            {
                this.isEditingCell = true;
            }

            ////////////////////////////
            // Edit Start by Mouse click.
            ////////////////////////////
            if (this.m_isEditStartDoubleClick)
            {
                // An edit started by double-click restores the cached selection, so the committed
                // value can later be copied into every selected cell of the same field.
                this.RestoreSelectedCells();
                this.m_isEditStartDoubleClick = false;
            }

            // Validation用イベント
            if (this.m_isEditStartTabKey)
            {
                // An edit started right after Tab is cancelled and marked handled, and both flags
                // are reset; the value capture below still runs.
                args.Cancel = true;
                args.Handled = true;
                this.m_isEditStartTabKey = false;
                this.isEditingCell = false;
            }

            //
            // BackUp cell values before validation operated.
            // [memo] Validation operated for next edit activating cell.
            //
            this.SelectedItems.Cells.AddRange(m_listCell.ToArray());
            // Cleared after the cached cells have been put back into the grid's cell selection, so
            // the cache is kept as it is until the user changes the selection again.
            this.m_isChanegedSelection = false;
            // The cell being edited is added even when it isn't part of the cached selection.
            List<Cell> cellList = new List<Cell>();
            cellList.AddRange(this.m_listCell);
            if (cellList.Contains(args.Cell) == false)
            {
                cellList.Add(args.Cell);
            }

            // Only cells whose value still equals the document's initial data are captured, keyed
            // by field and record index. AddCellValueToInitialDatas later stores the pre-edit
            // value for them. Cells that have already changed from the initial data keep their
            // recorded initial value.
            this.initialCellValueDictionary.Clear();

            foreach (Cell cell in cellList)
            {
                Models.InitialDatas.ChangedState changedStatus = Models.InitialDatas.ChangedState.NoChangeFromInitial;
                if (App.Doc.Initial.GetCellChangedState(this.DataContext as INTEG.ViewModelBase, cell.Field.Index, cell.Record.Index, cell.Value) == changedStatus)
                {
                    TCellPosition position;
                    position.fieldIndex = cell.Field.Index;
                    position.recordIndex = cell.Record.Index;

                    this.initialCellValueDictionary.Add(position, cell.Value);
                }
            }

            base.OnEditModeStarting(args);
        }

        /// <summary>
        /// 編集終了時に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnEditModeEnding(EditModeEndingEventArgs args)
        {
            try
            {
                // When the edit is accepted, the editor's value is set by reflection on the
                // data-item property named after the field, for each other cached cell with the
                // same field index. A cell whose value changes because of this gets its captured
                // initial value stored. Any failure, such as a missing property or a mismatched
                // value type, is swallowed, and the active cell's edit still ends.
                if (args.AcceptChanges)
                {
                    // 選択している同じ列のセルにも、編集した値を反映する
                    var cells = this.m_listCell.Where(x => x != args.Cell)
                                    .Where(x => x.Field.Index == args.Cell.Field.Index );

                    foreach (Cell cell in cells)
                    {
                        var oldValue = cell.Value; // 未変更なら取得しておいたオリジナル値と同じになる

                        cell.Record.DataItem.GetType().GetProperty(cell.Field.Name).SetValue(cell.Record.DataItem, args.Editor.Value, null);

                        if (object.Equals(oldValue, cell.Value) == false)
                        {
                            this.AddCellValueToInitialDatas(cell);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // 値の更新失敗は無視する
            }

            base.OnEditModeEnding(args);
        }

        /// <summary>
        /// 編集終了時に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnEditModeEnded(EditModeEndedEventArgs args)
        {
            base.OnEditModeEnded(args);
            // Visible cells are refreshed after every edit, so values written straight into other
            // data items in OnEditModeEnding appear on screen.
            this.RefreshVisibleCells();

            //Enter押下時に次のセルへ移動する(グリッドの一番下以外)
            if (args.Reason == EditModeEndingReason.EnterKeyPressed)
            {
                // After Enter the active cell moves on, as with the Enter key in OnKeyDown. On the
                // last row of a horizontal grid it stays where it is.
                if (this.ViewSettings.Orientation == Orientation.Horizontal)
                {
                    if (this.FieldLayouts[0].TotalRowsGenerated - 1 == this.ActiveCell.Field.ActualPosition.Row)
                    {
                        return;
                    }
                }

                this.MoveNextCell(Direction.Next);
            }

            // Resets the Tab and editing flags so the next edit starts clean.
            this.m_isEditStartTabKey = false;
            this.isEditingCell = false;
        }

        /// <summary>
        /// Commandを実行する時に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnExecutingCommand(ExecutingCommandEventArgs args)
        {
            // Validation用イベント
            if (this.m_isEditStartTabKey)
            {
                // While the Tab flag is set, every command is cancelled. Setting ActiveCell to
                // null and back re-activates the same cell instead of moving. The flag stays set
                // until an edit start, a validation error or an edit end clears it.
                args.Cancel = true;
                args.Handled = true;

                Cell cell = this.ActiveCell;
                this.ActiveCell = null;
                this.ActiveCell = cell;
                return;
            }

            base.OnExecutingCommand(args);
        }

        /// <summary>
        /// 左マウスボタンが離されたときに行う処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // チェックボックス列では、エディタ上でマウスアップした場合に値を切り替える
            base.OnMouseLeftButtonUp(e);

            ////////////////////////////
            // ドラッグ後
            ////////////////////////////
            if (this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                // Releasing the left button ends any drag, so the next mouse move doesn't set
                // isDrag.
                this.canDrag = false;
                this.isDrag = false;
            }

            Cell cell = this.ActiveCell;
            if (cell != null && cell.Field.GetType() == typeof(CheckBoxField))
            {
                // A checkbox is toggled only when the pointer is directly over its editor, and not
                // in the record that only partly fits in the view. A null value stays null. The
                // active cell's presenter must be realised here.
                if (Mouse.DirectlyOver == CellValuePresenter.FromCell(this.ActiveCell).Editor &&
                    this.ActiveCell.Record.Index != this.LastNotFixIndexOffset)
                {
                    if ((this.ActiveCell.Value as bool?).HasValue)
                    {
                        if ((this.ActiveCell.Value as bool?) == true)
                        {
                            this.ActiveCell.Value = false;
                        }
                        else
                        {
                            this.ActiveCell.Value = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 左マウスボタンが下げられた時に行う処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // In direct-edit grids, Shift+click is ignored completely, base included, so the
            // grid's extend-selection handling never runs.
            if (this.DataGridExType == DataGridExTypes.AllowDirectEdit &&
                IsKeyDown(KeyType.Shift)) { return; }

            base.OnMouseLeftButtonDown(e);

            // Finds the clicked cell by screen position through GetOveredCell rather than from the
            // event source.
            Cell draggedCell = this.GetOveredCell(e);

            ////////////////////////////
            // ドラッグ
            ////////////////////////////
            if (draggedCell != null && draggedCell.Field.IsFixed == false && this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                // A click on a non-fixed cell arms a drag and deactivates the previously active
                // cell, either through its presenter or, when no presenter is realised, through
                // the cell itself.
                this.canDrag = true;

                if (this.previousActiveCell != null)
                {
                    CellValuePresenter cellPresenter = CellValuePresenter.FromCell(this.previousActiveCell);
                    if (cellPresenter != null)
                    {
                        cellPresenter.IsActive = false;
                    }
                    else
                    {
                        this.previousActiveCell.IsActive = false;
                    }
                }
            }
            else if (draggedCell != null && this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                // Fixed cells also arm a drag but leave the previously active cell as it is.
                this.canDrag = true;
            }
        }

        /// <summary>
        /// マウスポインタが移動した時に行う処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // ドラッグ中かをフラグで管理する
            if (this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                // During a horizontal drag, moving over a cell whose click action resolves to
                // SelectCell is swallowed before base, so the selection is not extended onto it.
                if (this.ViewSettings.Orientation == Orientation.Horizontal &&
                    this.isDrag)
                {
                    Point pointScreen = this.PointToScreen(
                                            e.MouseDevice.GetPosition(this));

                    Cell overedCell = this.GetOveredCell(pointScreen);
                    if (overedCell != null && overedCell.Field.CellClickActionResolved == CellClickAction.SelectCell)
                    {
                        e.Handled = true;
                        return;
                    }
                }

                // The first move after a button-down that armed a drag turns it into a drag.
                // OnMouseLeftButtonUp and OnMouseRightButtonUp reset it.
                if (this.canDrag)
                {
                    this.isDrag = true;
                }
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// 右マウスボタンが離された時に行う処理
        /// </summary>
        /// <param name="e">引数</param>
#pragma warning disable CA1502, IdentifierTypo, CA1062
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            // The context menu is blocked by default and allowed only when the right-click lands
            // on a non-fixed cell. While the left button is still down, nothing further happens.
            this.isAllowContextMenuOpen = false;
            if (e.LeftButton == MouseButtonState.Pressed)
            { return; }

            ////////////////////////////
            // ドラッグ後
            ////////////////////////////
            this.isDrag = false;

            // Clears the cell and record selections and activates the clicked cell, so the context
            // menu acts on it; field selections are left unchanged.
            Cell cell = this.GetOveredCell(e);
            if (cell != null && cell.Field.IsFixed == false)
            {
                this.SelectedItems.Cells.Clear();
                this.SelectedItems.Records.Clear();

                cell.IsActive = true;
                this.isAllowContextMenuOpen = true;
            }
        }
#pragma warning restore CA1502, IdentifierTypo, CA1062

        /// <summary>
        /// セルがアクティブでなくなるときに行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnCellDeactivating(CellDeactivatingEventArgs args)
        {
            if (this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                // Remembers the cell being left. OnCellActivating and OnMouseLeftButtonDown use it
                // to restore or deactivate that cell.
                this.previousActiveCell = this.ActiveCell;
            }
            base.OnCellDeactivating(args);
        }

        /// <summary>
        /// セルがアクティブになる前に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnCellActivating(CellActivatingEventArgs args)
        {
            if (this.ViewSettings.Orientation == Orientation.Horizontal &&
                this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                // During a horizontal drag, activating a cell in another record is marked handled
                // and the previous cell becomes active again, which keeps the drag inside one
                // record. Outside a drag, the previous cell is deactivated explicitly, through its
                // presenter when one exists.
                if (this.previousActiveCell != null && this.isDrag && 
                    this.previousActiveCell.Record.Index != args.Cell.Record.Index)
                {
                    args.Handled = true;
                    this.ActiveCell = this.previousActiveCell;

                    if (args.Cell.Field.Index == 1)
                    {
                        // アクティベート解除のはずだが、
                        // アクティベートまたは編集中にならないと、アクティベートされた状態になってしまう
                        this.ActiveCell.IsActive = false;
                    }
                }
                else if (this.previousActiveCell != null)
                {
                    CellValuePresenter cellPresenter = CellValuePresenter.FromCell(this.previousActiveCell);
                    if (cellPresenter != null)
                    {
                        cellPresenter.IsActive = false;
                    }
                    else
                    {
                        this.previousActiveCell.IsActive = false;
                    }
                }
            }

            base.OnCellActivating(args);
        }

        /// <summary>
        /// セルがアクティブになった時に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnCellActivated(CellActivatedEventArgs args)
        {
            base.OnCellActivated(args);
            this.ShowGuidance();
        }

        /// <summary>
        /// セルが変更された時に行う処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">変更セル</param>
        protected void OnCellChanged_UpdateBindingOnCellEdited(object sender, CellChangedEventArgs e)
        {
            // For combo and checkbox editors, each change is written to the record immediately;
            // other editors commit when editing ends.
            if (this.IsUpdateBindingOnCellEdited == true)
            {
                // 選択肢項目が未選択の場合に選択肢対象が不明となって例外となるため、対象項目の場合にバインドを行う
                if (e.Editor is XamComboEditor || e.Editor is XamCheckEditor)
                {
                    e.Cell.Record.SetCellValue(e.Cell.Field, e.Editor.Value, true);
                }
            }
        }

        /// <summary>
        /// 左マウスボタン押下前時に行う処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            Cell cell = this.GetOveredCell(e);
            if (cell != null)
            {
                // Clicks on disabled cells without an editor are swallowed before any selection or
                // resize logic runs. A hit cell is assumed to have a realised presenter.
                if (cell.IsEnabled == false &&
                    CellValuePresenter.FromCell(cell).Editor == null)
                {
                    e.Handled = true;
                    return;
                }
            }

            ////////////////////////////////////////////////////////////////
            // STEP:2
            // ドラッグ中セルが選択状態化で編集不可モードのときに、ドラッグ完了し、
            // 一度他の場所をクリックしてから、途中再選択で再度選択状態にしてから、ドラッグ
            // すると、2度選択状態を変更しても選択解除状態が解除されないため、
            // 選択フィールド単位の場合は、初回クリック時に選択解除するような処理を付与する。
            ////////////////////////////////////////////////////////////////
            if (!(this is XamDataGridSupplementGroup) &&
                (this.SelectedItems.Fields.Count == 0))
            {
                // Unless a field selection exists, each click drops the cached and grid selections
                // first; XamDataGridSupplementGroup instances are excluded.
                this.ClearSelectCells();
            }

            // When XamDataGridEx_MouseMove has found the pointer on the label edge, the click
            // starts a label resize. The screen X is stored, and the window's button-up handler
            // finishes the resize.
            if(this.canChangeLabelWidth)
            {
                Point pointMouse = e.GetPosition(this);
                this.preLabelX = this.PointToScreen(pointMouse).X;
                this.isLabelWidthChanging = true;
                e.Handled = true;
            }
            else
            {	
                // Otherwise, when header rows are configured, a click on the first field's label
                // selects all records. The label is recognised as a TextBlock with the same text,
                // or as a LabelPresenter's Border whose field label matches.
                if (0 < this.InitialSelectionCellIndex)
                {
                    // レコードヘッダーが押された時
                    IInputElement hitElement = this.InputHitTest( e.GetPosition(this) );
                    if(hitElement != null)
                    {
                        string targetText = this.FieldLayouts[0].Fields[0].Label.ToString();

                        // TextBlockをレコードヘッダーとする時
                        if (hitElement.GetType() == typeof(TextBlock) &&
                            (hitElement as TextBlock).Text == targetText)
                        {
                            this.SelectAllRecords();
                            e.Handled = true;
                        }
                        // Borderをレコードヘッダーとする時
                        else if (hitElement.GetType() == typeof(Border) &&
                                 (hitElement as Border).TemplatedParent is LabelPresenter)
                        {
                            LabelPresenter labelPresenter = (hitElement as Border).TemplatedParent as LabelPresenter;
                            if( labelPresenter != null && labelPresenter.Field.Label.ToString() == targetText)
                            {
                                this.SelectAllRecords();
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// テキスト入力時に行う処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);

            // Text typed outside edit mode on a TextField opens the editor and sets its text to
            // the typed characters, so the first character is kept. If OnKeyDown has already
            // started editing, this branch is skipped.
            this.RestoreSelectedCells();
            if(this.ActiveCell != null && this.ActiveCell.IsInEditMode == false &&
               this.ActiveCell.Field.GetType() == typeof(TextField))
            {
                CellValuePresenter presenter = CellValuePresenter.FromCell(this.ActiveCell);
                if (presenter != null && presenter.Editor != null)
                {
                    presenter.Editor.StartEditMode();
                    presenter.Editor.Text = e.Text;
                }
            }
        }

        /// <summary>
        /// ダブルクリック時に行う処理
        /// </summary>
        /// <param name="e">引数</param>
#pragma warning disable CA1502
        protected override void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
        {
            // Right-button double-clicks are swallowed before base.
            if (e.ChangedButton == MouseButton.Right)
            {
                e.Handled = true;
                return;
            }

            base.OnPreviewMouseDoubleClick(e);

            if (this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                ////////////////////////////
                // Edit Start on
                ////////////////////////////
                if(e.Source is ValueEditor &&
                    (e.Source as ValueEditor).IsEnabled)
                {
                    // A double-click on an enabled editor flags the edit start, so
                    // OnEditModeStarting restores the cached selection.
                    this.m_isEditStartDoubleClick = true;
                }
            }
            else if (this.DataGridExType == DataGridExTypes.DisAllowDirectEdit)
            {
                // In grids that don't allow direct editing, a double-click only clears the cell
                // selection.
                this.SelectedItems.Cells.Clear();
            }
        }
#pragma warning restore CA1502

        /// <summary>
        /// 編集のバリデーションエラーが存在する時に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnEditModeValidationError(EditModeValidationErrorEventArgs args)
        {
            // Validation用イベント:エラー時にダイアログボックスを出す
            if (this.m_isEditStartTabKey)
            {
                // カスタムされたメッセージが表示されるが、一度タブを押すと、閉じれる)
                this.m_isEditStartTabKey = false;
                // After a Tab-triggered edit, the error is handled with an empty message and the
                // flag is cleared; base is skipped, so the grid's own error handling does not run.
                args.Handled = true;
                args.ErrorMessage = string.Empty;
                return;
            }

            base.OnEditModeValidationError(args);
        }

        /// <summary>
        /// 操作開始前に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnClipboardPasting(ClipboardPastingEventArgs args)
        {
            base.OnClipboardPasting(args);

            // Rebuilt for each paste. It captures values that still equal the initial data for
            // every selected cell and for the active cell, so that OnCellUpdated can store the
            // pre-paste value of each cell the paste changes.
            this.initialCellValueDictionary.Clear();

            List<Cell> cellList = new List<Cell>();
            foreach (Cell cell in this.SelectedItems.Cells)
            {
                cellList.Add(cell);
            }

            if (this.ActiveCell != null && cellList.Contains(this.ActiveCell) == false)
            {
                cellList.Add(this.ActiveCell);
            }

            foreach (Cell cell in cellList)
            {
                Models.InitialDatas.ChangedState changedStatus = Models.InitialDatas.ChangedState.NoChangeFromInitial;
                if (App.Doc.Initial.GetCellChangedState(this.DataContext as INTEG.ViewModelBase, cell.Field.Index, cell.Record.Index, cell.Value) == changedStatus)
                {
                    TCellPosition position;
                    position.fieldIndex = cell.Field.Index;
                    position.recordIndex = cell.Record.Index;

                    this.initialCellValueDictionary.Add(position, cell.Value);
                }
            }
        }

        /// <summary>
        /// セルの更新が終了したときに行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnCellUpdated(CellUpdatedEventArgs args)
        {
            base.OnCellUpdated(args);

            // Each committed cell update stores the cell's captured initial value once the cell
            // differs from it.
            this.AddCellValueToInitialDatas(args.Cell);

            // UnitSetting changes refresh the paste ranges of the row, except while
            // OnClipboardPasting_CancelPaste has set the record's Tag to put back a temporary
            // value.
            if (args.Field.Name == "UnitSetting" && args.Record.Tag == null)
            {
                // 貼り付けコンバーターの単位を更新
                this.UpdateAxisParameterRecordRange(args.Cell.Record);
            }
        }

        /// <summary>
        /// ビューセルが変更された時に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnRecordsInViewChanged(RecordsInViewChangedEventArgs args)
        {
            base.OnRecordsInViewChanged(args);

            // Attached here because the panel and its ScrollOwner exist only once records are
            // shown. Each handler is removed before it is added, so repeated view changes attach
            // it only once.
            if (this.ScrollInfo != null && this.ViewSettings.Orientation == Orientation.Horizontal)
            {
                GridViewPanelFlat gridViewPanelFlat = this.ScrollInfo as GridViewPanelFlat;

                // 固定列外へのスクロールを抑止するイベントを登録する
                gridViewPanelFlat.RequestBringIntoView -= this.OnRequestBringIntoView_NotFixScrollCancel;
                gridViewPanelFlat.RequestBringIntoView += this.OnRequestBringIntoView_NotFixScrollCancel;

                // ドラッグ中のデータグリッド外へのスクロールを抑止するイベントを登録する
                if (this.DataGridExType == DataGridExTypes.AllowDirectEdit)
                {
                    gridViewPanelFlat.ScrollOwner.ScrollChanged -= this.OnScrollChanged_OutSideScrollCancel;
                    gridViewPanelFlat.ScrollOwner.ScrollChanged += this.OnScrollChanged_OutSideScrollCancel;
                }
            }

            // Stores the record that sticks out and the offset that
            // OnRequestBringIntoView_NotFixScrollCancel scrolls back to. ScrollInfo and
            // ScrollOwner must be set here.
            this.LastNotFixIndexOffset = this.GetNotFitRecordIndex();
            this.lastHorizontalScrollOffset = this.ScrollInfo.ScrollOwner.HorizontalOffset;
        }

        /// <summary>
        /// 描画サイズ変更時に行う処理
        /// </summary>
        /// <param name="info">描画情報</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo info)
        {
            base.OnRenderSizeChanged(info);
            // Resizing changes which record sticks out, so the same values are recomputed once the
            // scroll owner exists.
            if (this.ScrollInfo == null || this.ScrollInfo.ScrollOwner == null) { return; }

            this.LastNotFixIndexOffset = this.GetNotFitRecordIndex();
            this.lastHorizontalScrollOffset = this.ScrollInfo.ScrollOwner.HorizontalOffset;
        }

        /// <summary>
        /// コマンドが実行された時に行う処理
        /// </summary>
        /// <param name="args">引数</param>
        protected override void OnExecutedCommand(ExecutedCommandEventArgs args)
        {
            base.OnExecutedCommand(args);

            // ペーストコマンドが終了したときに、ペースト用に変更した状態を元に戻す
            if (args.Command.Name == "Paste")
            {
                // After a Paste completes, the fields made read-only for it are re-enabled, the
                // cell selection is cleared and the error dialog is allowed again.
                this.OnPasteCommandEnd();
            }
        }

        /// <summary>
        /// コンテキストメニューを開くときに行う処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // 右クリックでセルがアクティブにならなかった場合は開かない
            if (!this.isAllowContextMenuOpen)
            {
                // Handled stops the menu from opening, but the loop below still sets the enabled
                // state of the items.
                e.Handled = true;
            }

            if (this.ContextMenu == null) { return; }

            foreach (MenuItem menuItem in this.ContextMenu.Items)
            {
                // Items without a ContextMenuCommandType parameter are left untouched.
                if (!(menuItem.CommandParameter is ContextMenuCommandType)) { continue; }

                ContextMenuCommandType cmdType = (ContextMenuCommandType)menuItem.CommandParameter;

                CellValuePresenter cellPresenter = null;
                switch (cmdType)
                {
                    case ContextMenuCommandType.SingleAxisCopy:
                        // Axis copy needs an active cell, more than one record and a realised
                        // presenter. Item copy additionally needs the presenter and its editor to
                        // be enabled. Without an active cell the menu is suppressed.
                        if (this.ActiveCell == null)
                        {
                            e.Handled = true;
                            continue;
                        }

                        cellPresenter = CellValuePresenter.FromCell(this.ActiveCell);
                        if (this.Records.Count <= 1 || cellPresenter == null)
                        {
                            menuItem.IsEnabled = false;
                            continue;
                        }

                        menuItem.IsEnabled = true;
                        break;
                    case ContextMenuCommandType.SingleItemCopy:
                        if (this.ActiveCell == null)
                        {
                            e.Handled = true;
                            break;
                        }

                        cellPresenter = CellValuePresenter.FromCell(this.ActiveCell);
                        if (this.Records.Count <= 1 ||
                            cellPresenter == null ||
                            cellPresenter.IsEnabled == false ||
                            cellPresenter.Editor == null ||
                            cellPresenter.Editor.IsEnabled == false)
                        {
                            menuItem.IsEnabled = false;
                            break;
                        }

                        menuItem.IsEnabled = true;
                        break;
                }
            }

            base.OnContextMenuOpening(e);
        }

        /// <summary>
        /// ウィンドウ外部で左マウスボタンが離されたときに行う処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        protected void ActiveWindow_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Runs for any left-button release in the owning window, so a resize finishes even
            // after the pointer has left the grid. Without a resize in progress, it only resets
            // the cursor.
            if (!this.isLabelWidthChanging)
            {
                Mouse.OverrideCursor = null;
                return;
            }

            // データグリッドのスケールに合わせて、計算時に、スケールを掛けなおす
            // (ドラッグスケール時には、掛けないと、実際のドラッグ量と合わなくなる
            Point pointMouse = e.GetPosition(this);
            // The pointer's travel is in screen units, so the label width is multiplied by M11
            // first and divided back afterwards. For example, at scale 1.5, a label of 100 and a
            // drag of 30 give 150 + 30 = 180, and 180 / 1.5 = 120.
            double moveDistance = this.PointToScreen(pointMouse).X - this.preLabelX;
            double width = this.FieldLayouts[0].Fields[0].LabelWidthResolved * LayoutTransform.Value.M11;
            width += moveDistance;

            // When the second field has an empty name, it sits inside the first label. A new width
            // narrower than that field's label width ends the resize without change; for example,
            // at scale 1 with Fields[1] at 40, a width of 35 is rejected.
            if (this.FieldLayouts[0].Fields[1].Name == string.Empty)
            {
                // 不完全なドラッグ操作防止
                if (width - (this.FieldLayouts[0].Fields[1].Settings.LabelWidth * LayoutTransform.Value.M11) < 0)
                {
                    Mouse.OverrideCursor = null;
                    this.isLabelWidthChanging = false;
                    return; // 列非表示時のLabelWidthResolvedが、表示階層をマイナスのように、機能しないことを防止する為戻る
                }
            }

            // データグリッドのスケールに合わせて、計算時に、掛けたスケールを割る
            width /= LayoutTransform.Value.M11;

            // The first label never gets narrower than 10 units.
            if (width < 10)
            {
                width = 10;
            }
            this.FieldLayouts[0].Fields[0].Settings.LabelWidth = width;

            if (this.FieldLayouts[0].Fields[1].Name == string.Empty)
            {
                // Fields[2] takes the remainder. For example, 120 minus Fields[1]'s 40 gives 80.
                // This requires at least three fields.
                this.FieldLayouts[0].Fields[2].Settings.LabelWidth = width - this.FieldLayouts[0].Fields[1].Settings.LabelWidth;
            }

            this.preLabelX = 0;
            Mouse.OverrideCursor = null;
            this.isLabelWidthChanging = false;
        }

        /// <summary>
        /// ウィンドウからカーソルが離れた時に行う処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        protected void ActiveWindow_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the window cancels a resize in progress without applying it.
            this.preLabelX = 0;
            Mouse.OverrideCursor = null;
            this.isLabelWidthChanging = false;
        }

        /// <summary>
        /// ウィンドウが閉じたときに行う処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        private void ActiveWindow_Closed(object sender, EventArgs e)
        {
            // ウィンドウを閉じたときに、Disposeを呼ばないと、リークの原因になる
            this.Dispose();
            (sender as Window).Closed -= this.ActiveWindow_Closed;
        }

        /// <summary>
        /// スクロールに関する値が変更された時に行う処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        private void OnScrollChanged_OutSideScrollCancel(object sender, ScrollChangedEventArgs e)
        {
            // if GridViewPanelFlat is not mouse over, Can't scroll any offset.
            if (this.ViewSettings.Orientation == Orientation.Horizontal &&
                this.ScrollInfo.ScrollOwner.IsMouseOver == false &&
                this.isDrag)
            {
                // 横スクロールのドラッグ用
                if (this.lastScrollBarMoveCancel == false)
                {
                    // スクロール前の位置に戻す
                    this.ScrollInfo.ScrollOwner.ScrollToHorizontalOffset(e.HorizontalOffset - e.HorizontalChange);
                    // While a horizontal drag has the pointer outside the scroll viewer, a scroll
                    // is undone by scrolling back by HorizontalChange; for example, an offset of
                    // 300 after a change of +50 returns to 250. That undo raises another
                    // ScrollChanged, which the alternating flag marks handled and lets through.
                    this.lastScrollBarMoveCancel = true;
                }
                else
                {
                    e.Handled = true;
                    this.lastScrollBarMoveCancel = false;
                }
            }
        }

        /// <summary>
        /// KeydownのためのCommand処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        private void OnExecutingCommand_PrepatationCopyAndPaste(object sender, ExecutingCommandEventArgs e)
        {
            // コピペ時には、Cellベースに選択状態を行単位でも列単位でもすべてのケースでできるようにセレクションの変換を行う
            if (e.Command.Name == "Copy" || e.Command.Name == "Paste")
            {
                // Copy and Paste work on cells, so record selections are first expanded into their
                // editable visible cells and the record selection is dropped.
                this.ConvertSelectedRecordToCell();
            }

            // ペースト時には、エラーダイアログを表示できるようにする
            if (e.Command.Name == "Paste")
            {
                // Each paste starts with the error dialog allowed. OnClipboardOperationError turns
                // it off after the first dialog.
                this.isShowPastingErrorDialog = true;
            }

            // 編集可否を変更した列のリストをクリアする
            this.allowEditChangedFieldList.Clear();
        }

        /// <summary>
        /// レコードが表示される時に行う処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        private void OnRequestBringIntoView_NotFixScrollCancel(object sender, RequestBringIntoViewEventArgs e)
        {
            // Skipped without a document and for the synchronism parameter view model.
            if (App.Doc == null)
            { return; }

            if (this.DataContext is INTEG.SynchronismParameterSettingViewModel)
            { return; }

            this.GetCellsInView();

            // 実質固定列がない場合は、抑止する必要がない
            if (this.LastNotFixIndexOffset <= 0)
            {
                // A value of 0 or below, including -1 for no sticking-out record, returns without
                // touching the scroll position.
                return;
            }

            // はみ出ているレコードがアクティブな場合は、横スクロール位置を元に戻す
            if (this.ActiveRecord.Index == this.LastNotFixIndexOffset && isEditingCell == false)
            {
                // When the active record is the one that sticks out and no non-checkbox edit is
                // running, the offset saved at the last view change, scale change or resize is
                // restored.
                this.ScrollInfo.ScrollOwner.ScrollToHorizontalOffset(this.lastHorizontalScrollOffset);
            }
        }

        /// <summary>
        /// 編集モードが開始される時に行う処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        private void OnEditModeStarting_CancelEdit(object sender, EditModeStartingEventArgs e)
        {
            // Cancels an edit when the cell's presenter or its editor is disabled. The presenter
            // and its editor must be realised when this event is raised.
            CellValuePresenter cellPresenter
            = CellValuePresenter.FromCell(e.Cell);

            if (cellPresenter.Editor.IsEnabled == false
                ||
                cellPresenter.IsEnabled == false
                )
            { e.Cancel = true; }
        }

        /// <summary>
        /// コピー終了時に値の扱いを変更する処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        private void OnClipboardCopying_SwitchingValue(object sender, ClipboardCopyingEventArgs e)
        {
            // The first AxisParameterRangeConverter found in this grid's own resources is used. A
            // grid without one copies its values unchanged.
            AxisParameterRangeConverter convert = null;
            foreach (object resource in this.Resources.Values)
            {
                if (resource is AxisParameterRangeConverter)
                {
                    convert = resource as AxisParameterRangeConverter;
                    break;
                }
            }

            if (convert == null)
            {
                return;
            }

            DataPresenterBase dataPresenter = sender as DataPresenterBase;

            // コピー可能な列を作成
            List<Field> copyableFields = new List<Field>();
            // Only NumericField columns of the default layout with neither a mask nor a value
            // constraint are reformatted. The sender must be a DataPresenterBase.
            for (int i = 0; i < dataPresenter.DefaultFieldLayout.Fields.Count; i++)
            {
                NumericField field = dataPresenter.DefaultFieldLayout.Fields[i] as NumericField;
                if (field != null && field.Mask == null && field.ValueConstraint == null)
                {
                    copyableFields.Add(field);
                }
            }

            // コピー可能な列に変換した列番号を作成する
            List<int> copyableFieldIndices = new List<int>();
            for (int i = 0; i < copyableFields.Count; i++)
            {
                // Fields outside the copied block give a negative source index and are dropped.
                int actualIndex = e.GetSourceFieldIndex(copyableFields[i]);
                if (0 <= actualIndex)
                {
                    copyableFieldIndices.Add(actualIndex);
                }
            }

            // コピーする記録値
            for (int i = 0; i < e.RecordCount; i++)
            {
                for (int j = 0; j < copyableFieldIndices.Count; j++)
                {
                    CellValueHolder holder = e.Values[i, copyableFieldIndices[j]];
                    Cell cell = e.GetSourceCell(i, copyableFieldIndices[j]);
                    // The converter formats the record's value as display text, and its decimal
                    // places decide how many digits the copied text gets. The current thread
                    // culture is passed.
                    string convertText = convert.Convert(new object[] { cell.Record.DataItem, null }, typeof(string), cell.Field.Name, System.Threading.Thread.CurrentThread.CurrentCulture).ToString();
                    // Every copied holder of these fields is switched to display text. Only values
                    // whose converted text splits into exactly two parts at '.' are padded.
                    string[] inputData = convertText.Split('.');
                    if (holder != null)
                    {
                        // 表示値で渡すようにする
                        holder.IsDisplayText = true;

                        // 目安入力対象の場合は、0を補うようにデータを編集しておく
                        if (inputData.Length == 2)
                        {
                            // 目安入力対象の場合の記録値
                            string value = holder.Value.ToString();
                            // Pads the copied value with zeros up to the converted text's decimal
                            // places. For example, with converter text 12.500, the value 3 becomes
                            // "3." plus three zeros, 3.000, and 3.5 becomes 3.500. A value with as
                            // many or more decimals is kept as it is.
                            string[] dataValue = value.Split('.');

                            int complementCount = 0;

                            // 整数の場合
                            if (dataValue.Length == 1 && inputData[1] != null)
                            {
                                // 小数値を持っていなかったら自分で小数点を入れて、後ろに0を入れないとつかえない
                                value = value + ".";
                                complementCount = inputData[1].Length;
                            }
                            else if (dataValue.Length == 2 && inputData[1].Length > dataValue[1].Length)
                            {
                                // 0を挿入しなくてはいけないケタ数を取得
                                complementCount = inputData[1].Length - dataValue[1].Length;
                            }

                            for (int k = 0; k < complementCount; k++)
                            {
                                value += "0";
                            }

                            // コピーする値を更新する
                            holder.Value = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// コピー操作のエラー発生時に行う処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        private void OnClipboardOperationError(object sender, ClipboardOperationErrorEventArgs e)
        {
            // クリップボードを開けないエラー(CLIPBRD_E_CANT_OPEN)は表示しない
            System.Runtime.InteropServices.COMException ce = e.Exception as System.Runtime.InteropServices.COMException;
            // COM errors with this error code are handled and show no message, but handling
            // continues with the checks below.
            if (ce != null && ce.ErrorCode == -2147221040)
            {
                e.Handled = true;
                e.DisplayErrorMessage = false;
            }

            // 抑止設定の場合は、エラーメッセージを表示しない
            if (this.IsDisabledClipboardOperationError)
            {
                // This setting suppresses every message, including the paste dialog.
                e.DisplayErrorMessage = false;
                return;
            }

            // ペースト時のエラーは、確認ダイアログを表示する
            if (e.Operation == ClipboardOperation.Paste)
            {
                // For paste errors, the grid's own message is replaced by a Yes/No dialog. No
                // stops the paste and restores the read-only fields at once. Yes lets the paste
                // continue and queues OnPasteCommandEnd at Background priority, so the restore
                // runs after the remaining paste work.
                e.DisplayErrorMessage = false;

                if (this.isShowPastingErrorDialog)
                {
                    if (MessageBox.Show(
                            USR.Resources.DM6009_03_00010
                            + Environment.NewLine
                            + Environment.NewLine
                            + USR.Resources.DM6009_03_00020
                            , "Control Motion Integrator"
                            , MessageBoxButton.YesNo, MessageBoxImage.Exclamation
                        ) == MessageBoxResult.No
                    )
                    {
                        e.Action = ClipboardErrorAction.Stop;
                        this.OnPasteCommandEnd();
                    }
                    else
                    {
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                        {
                            this.OnPasteCommandEnd();
                        }), System.Windows.Threading.DispatcherPriority.Background);
                    }

                    // Set false so that further errors in the same paste show no dialog. The next
                    // Paste command allows it again.
                    this.isShowPastingErrorDialog = false;
                }
            }
        }

        /// <summary>
        /// 貼り付け開始時に行う処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        private void OnClipboardPasting_CancelPaste(object sender, ClipboardPastingEventArgs e)
        {
            // A paste needs an active cell to target.
            if (this.ActiveCell == null)
            {
                e.Cancel = true;
                return;
            }

            // １セルのみの場合
            if (e.Values.Count() == 1)
            {
                // 2013.12.17 固定行・列で単一セルペーストした場合はキャンセルする
                CellValuePresenter valuePresenter;
                // A single value reaches the active cell only when its presenter and editor are
                // enabled. The cell's paste range is updated in either case. The presenter must be
                // realised.
                valuePresenter = CellValuePresenter.FromCell(this.ActiveCell);
                if(valuePresenter.IsEnabled==false ||
                    (valuePresenter.Editor!=null && valuePresenter.Editor.IsEnabled==false))
                {
                    e.Cancel = true;
                }

                this.UpdateAxisParameterCellRange(this.ActiveCell);
                return;
            }

            ////////////////////////////////////////////////////////////////
            // 選択が行のみ選択の場合は、行のみに、列のみ選択の場合は
            // 列のみにペーストする
            ////////////////////////////////////////////////////////////////
            if (this.SelectedItems.Cells.Count == 0 &&
                (this.SelectedItems.Fields.Count > 0
                | this.SelectedItems.Records.Count > 0))
            {
                // Pure record or field selections pass through unchanged. With nothing selected at
                // all, the paste is cancelled.
                return;
            }
            ////////////////////////////
            // セルのみの場合
            ////////////////////////////
            else if (this.SelectedItems.Cells.Count == 0)
            {
                // 選択セルを持たない場合は、ペーストを行わないこととする
                e.Cancel = true;
                return;
            }

            // ペースト前の値を保持する
            Dictionary<Cell, object> checker = new Dictionary<Cell, object>();

            // ペースト開始位置を取得する
            int basisFieldIndex = int.MaxValue;
            // The paste origin is the smallest field index and the smallest record index among the
            // selected cells, even when they come from different cells. For example, the cells
            // (field 3, record 5) and (field 2, record 7) give origin field 2, record 5.
            int basisRecordIndex = int.MaxValue;
            foreach (Cell cell in this.SelectedItems.Cells)
            {
                if (cell.Field.Index < basisFieldIndex)
                { basisFieldIndex = cell.Field.Index; }

                if (cell.Record.Index < basisRecordIndex)
                { basisRecordIndex = cell.Record.Index; }
            }

            // The origin record's cells in the span the clipboard block covers: FieldCount fields
            // starting at the origin field.
            List<Cell> selectedCell
                = (this.Records[basisRecordIndex] as DataRecord).Cells.Where(
                            x => x.Field.Index >= basisFieldIndex
                                && x.Field.Index < basisFieldIndex + e.Values.FieldCount
                        ).ToList();

            // Within that span, enabled cells of fields listed in changeOtherEnabledPropertyNames
            // first get the clipboard's value, read from the holder's non-public OriginalValue
            // property, so the destination checks below see it. Each old value is kept in checker.
            // The list must have been set from a non-null DataContext.
            List<Cell> copyableCells =
                (this.Records[basisRecordIndex] as DataRecord).Cells
                    .Where(x => this.changeOtherEnabledPropertyNames.Contains(x.Field.Name)
                                && selectedCell.Contains(x)
                          ).ToList();
            foreach (Cell copyableCell in copyableCells)
            {
                CellValuePresenter valuePresenter;
                valuePresenter = CellValuePresenter.FromCell(copyableCell);
                if (valuePresenter.IsEnabled == true && (valuePresenter.Editor == null || valuePresenter.Editor.IsEnabled == true ))
                {
                    Reflection.PropertyInfo oValuePropInfo = e.Values[copyableCell].GetType().GetProperty("OriginalValue",
                                    Reflection.BindingFlags.NonPublic | Reflection.BindingFlags.Instance
                                    | Reflection.BindingFlags.GetField | Reflection.BindingFlags.SetField);

                    if (oValuePropInfo != null)
                    {
                        checker.Add(copyableCell, copyableCell.Value);

                        copyableCell.Value
                                    = oValuePropInfo.GetValue(e.Values[copyableCell], null);
                    }
                }
            }

            // ペースト先に編集不可のセルがある場合は、その列を一時的に編集不可にする
            int valueIndex = 0;
            // For each value index, the fields from the origin up to that index that use an
            // alternate binding or are hidden are counted and skipped to find the destination. For
            // example, with origin 2, index 1 and field 3 hidden, the destination is field 4.
            while (valueIndex < e.Values.Count())
            {
                int exileCount = (this.FieldLayouts[0].Fields.Where(
                                x => x.Index >= basisFieldIndex && x.Index <= basisFieldIndex + valueIndex
                                    && (x.BindingType == BindingType.UseAlternateBinding || x.Visibility != Visibility.Visible)
                            ).Count());

                Cell destCell = (this.Records[basisRecordIndex] as DataRecord).Cells.Where(
                            x => x.Field.Index == (basisFieldIndex + valueIndex + exileCount)
                            ).FirstOrDefault();

                if (destCell != null)
                {
                    CellValuePresenter destCellPresenter = CellValuePresenter.FromCell(destCell);

                    // A disabled destination, or one whose editor is disabled, makes its whole
                    // field read-only, and the field is remembered so that OnPasteCommandEnd can
                    // set AllowEdit back to true. Fields that were already read-only are not
                    // listed and stay read-only.
                    if(destCell.IsEnabled == false ||
                        (destCellPresenter != null && destCellPresenter.Editor != null && destCellPresenter.Editor.IsEnabled == false))
                    {
                        if (destCell.Field.AllowEdit != false)
                        {
                            destCell.Field.AllowEdit = false;
                            this.allowEditChangedFieldList.Add(destCell.Field);
                        }
                    }
                }
                valueIndex++;
            }

            //////////////////////////////
            // 一時的に変更したセルの値を、入力範囲を更新せずに元に戻す
            //////////////////////////////
            foreach(Cell copyableCell in checker.Keys)
            {
                ((Record)copyableCell.Record).Tag = "Don't Update Input Range.";
                // The temporary values are put back while the record's Tag is set, which
                // OnCellUpdated checks; the Tag is cleared again afterwards.
                Object oValue = checker[copyableCell];
                copyableCell.Value = oValue;
                ((Record)copyableCell.Record).Tag = null;
            }
        }

        /// <summary>
        /// 貼り付け開始時に行う値変換処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        private void OnClipboardPasting_ValueConvert(object sender, ClipboardPastingEventArgs e)
        {
            // 目安入力で記録データに見合わない値がコピーされるので、見合う形に整形する
            foreach (CellValueHolder holder in e.Values)
            {
                // Display-text values that parse as decimals and contain '.' lose trailing zeros
                // and a trailing '.', scanning back from the end. For example, 3.500 becomes 3.5,
                // 3.000 becomes 3, and 3.05 stays. This undoes the padding added by
                // OnClipboardCopying_SwitchingValue.
                if (holder != null)
                {
                    // 最後の「.0」または「.000...」までを削る
                    string value = holder.Value.ToString();
                    string convert = string.Empty;

                    decimal convertValue = default(decimal);
                    if (decimal.TryParse(value, out convertValue) &&
                        value.Contains(".") &&
                        holder.IsDisplayText == true)
                    {
                        for (int i = value.Length; i > 0; i--)
                        {
                            if (value[i - 1] == '.')
                            {
                                convert = value.Substring(0, i - 1);
                                break;
                            }
                            else if (value[i - 1] != '0')
                            {
                                convert = value.Substring(0, i);
                                break;
                            }
                        }

                        holder.Value = convert;
                    }
                }
            }
        }

        /// <summary>
        /// マウスポインタが移動した時に行う処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        private void XamDataGridEx_MouseMove(object sender, MouseEventArgs e)
        {
            // Label resizing is offered only in horizontal orientation.
            if (this.ViewSettings.Orientation == Orientation.Vertical || this.IsDisabledLabelResize)
            {
                return;
            }

            double labelWidth = this.FieldLayouts[0].Fields[0].LabelWidthResolved;
            double labelHeight = this.FieldLayouts[0].Fields[0].LabelHeightResolved;
            double x = e.MouseDevice.GetPosition(this).X;
            double y = e.MouseDevice.GetPosition(this).Y;

            // Coordinates are in the grid's own unscaled space. The cursor changes within 5 units
            // of the first label's right edge and inside its height; for example, with width 120
            // and height 24, x must lie between 115 and 125 and y in (0, 24].
            if (x > labelWidth - 5 && x < labelWidth + 5 && y > 0 && y <= labelHeight)
            {
                Mouse.OverrideCursor = Cursors.SizeWE;
                this.canChangeLabelWidth = true;
            }
            else
            {
                // During a resize, the cursor and the flag stay as they are until the button is
                // released.
                if (this.isLabelWidthChanging == false)
                {
                    Mouse.OverrideCursor = null;
                    this.canChangeLabelWidth = false;
                }
            }
        }

        /// <summary>
        /// マウスポインタが範囲外に外れた時に行う処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        private void XamDataGridEx_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the grid clears the resize cursor unless a resize is in progress.
            if (this.isLabelWidthChanging == false)
            {
                Mouse.OverrideCursor = null;
                this.canChangeLabelWidth = false;
            }
        }

        /// <summary>
        /// メニューアイテムがクリックされたときに行う処理
        /// </summary>
        /// <param name="sender">変更の契機</param>
        /// <param name="e">引数</param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (!(e.Source is MenuItem)) { return; }

            MenuItem menuItem = e.Source as MenuItem;
            if (!(menuItem.CommandParameter is ContextMenuCommandType)) { return; }

            ContextMenuCommandType cmdType = (ContextMenuCommandType)menuItem.CommandParameter;

            Axis targetAxis = null;
            // The active record's data item must be an AxisBase. Its No is looked up in
            // App.Doc.AxisList, and a missing entry, or one that is not an Axis, ends the click
            // without action.
            int axisNo = (this.ActiveCell.Record.DataItem as Models.AxisBase).No;
            targetAxis = App.Doc.AxisList.FirstOrDefault(x => x.No == axisNo) as Axis;
            if (targetAxis == null) { return; }

            INTEG.MainFrameViewModel mainFrameViewModel
                = App.Doc.MainFrame.DataContext as INTEG.MainFrameViewModel;

            // Axis copy passes no cell to ShowMultipleAxesCopying, while item copy passes the
            // active cell.
            switch (cmdType)
            {
                case ContextMenuCommandType.SingleAxisCopy:
                    mainFrameViewModel.ShowMultipleAxesCopying(this, targetAxis, null);
                    break;
                case ContextMenuCommandType.SingleItemCopy:
                    mainFrameViewModel.ShowMultipleAxesCopying(this, targetAxis, this.ActiveCell);
                    break;
            }

        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 選択セルを復元する
        /// (既行選択中に、Shift+Return等を使用すると、選択状態が解除されてしまうため、継続した選択状態を保つ為の特殊処理専用メソッド)
        /// </summary>
        private void RestoreSelectedCells()
        {
            // Rebuilds m_listCell only when the selection has changed since the last rebuild.
            // Otherwise the cached list is kept, so a multi-cell selection survives keys that
            // clear the grid's selection.
            if (this.m_isChanegedSelection == false)
            {
                return;
            }

            this.m_listCell.Clear();

            // Selected cells are added as they are. Each selected field adds that column's cell
            // from every top-level record, and each selected record adds its visible cells from
            // InitialSelectionCellIndex onward, or from 0 when the index is negative.
            foreach (Cell cell in this.SelectedItems.Cells)
            {
                this.m_listCell.Add(cell);
            }

            foreach (Field field in this.SelectedItems.Fields)
            {
                foreach (Record rec in this.Records)
                {
                    DataRecord dataRecord = (DataRecord)rec;
                    Cell cell = dataRecord.Cells[field.Column];

                    this.m_listCell.Add(cell);
                }
            }

            foreach (Record rec in this.SelectedItems.Records)
            {
                DataRecord dataRecord = (DataRecord)rec;

                int targetCellIndex = 0; // ドラッグ選択開始場所
                if (0 <= this.InitialSelectionCellIndex)
                {
                    targetCellIndex = this.InitialSelectionCellIndex;
                }

                for (int i = targetCellIndex; i < dataRecord.Cells.Count(); i++)
                {
                    Cell cell = dataRecord.Cells[i];

                    // 非表示のセルは処理しない
                    if (cell.Field.Visibility != Visibility.Visible) { continue; }

                    this.m_listCell.Add(cell);
                }
            }

            // Vertical lists are sorted column first by the key column × 10000 + data item index.
            // For example, column 2, record 5 gives 20005 and comes before column 3, record 0 at
            // 30000; this ordering holds only for fewer than 10000 records. Horizontal lists keep
            // the order in which cells were added.
            if (this.ViewSettings.Orientation == Orientation.Vertical)
            {
                this.m_listCell.Sort(
                    (a, b) =>
                    {
                        int aPos = a.Field.ActualPosition.Column * 10000 + a.Record.DataItemIndex;
                        int bPos = b.Field.ActualPosition.Column * 10000 + b.Record.DataItemIndex;
                        return aPos - bPos;
                    }
                );
            }

            this.m_isChanegedSelection = false;
        }

        /// <summary>
        /// 次のセルに選択状態を移動する
        /// (既行選択中に、Shift+Return等を使用すると、選択状態が解除されてしまうため、継続した選択状態を保つ為の特殊処理専用メソッド)
        /// </summary>
        /// <param name="p_direction">方向</param>
        private void MoveNextCell(Direction p_direction)
        {
            // With at most one cached cell, the grid's own down and up commands are used.
            int selectionCount = this.m_listCell.Count();

            // 選択セルが1つ以下の時は、通常のコマンドで移動する
            if (selectionCount <= 1)
            {
                if (p_direction == Direction.Next)
                {
                    this.ExecuteCommand(DataPresenterCommands.CellBelow);
                }
                else
                {
                    this.ExecuteCommand(DataPresenterCommands.CellAbove);
                }

                return;
            }

            // An active cell that isn't in the list counts as off the end, so Next goes to the
            // first cell and Prev to the last. For example, with 4 cells, Next from index 3 goes
            // to 0, and Prev from 0 goes to 3.
            int activeCellIndex = m_listCell.IndexOf(this.ActiveCell);
            int nextIndex = -1;

            if (p_direction == Direction.Next)
            {
                // 最終・検出外の場合は、最初のリストに移動する
                if (activeCellIndex == selectionCount - 1 || activeCellIndex == -1)
                {
                    nextIndex = 0;
                }
                else
                {
                    nextIndex = activeCellIndex + 1;
                }
            }
            else
            {
                // 始点・検出外の場合は、最終のリストに移動する
                if (activeCellIndex == 0 || activeCellIndex == -1)
                {
                    nextIndex = selectionCount - 1;
                }
                else
                {
                    nextIndex = activeCellIndex - 1;
                }
            }

            this.ActiveCell = m_listCell[nextIndex];
            // The new cell also becomes the start cell for drag and selection checks.
            this.m_cellFirstSelected = m_listCell[nextIndex];
        }

        /// <summary>
        /// ホームキーが押されたときに、予め定義したセル枠にアクティブセルを移動する処理
        /// </summary>
        /// <param name="p_targetArea">グリッド全体・行</param>
        private void MoveToHome(TargetArea p_targetArea)
        {
            this.ClearSelectCells();

            // In record-only selection mode, Home activates and selects the first record.
            if (this.SelectedDataItemsScope == SelectedDataItemsScope.RecordsOnly)
            {
                this.ActiveRecord = this.Records[0];
                this.SelectedItems.Records.Add(this.Records[0]);
            }
            else
            {
                // With InitialSelectionCellIndex at 0 or more, vertical grids go to the visible
                // cell at that column, in the first record for Grid or in the active record for
                // Row.
                if (0 <= this.InitialSelectionCellIndex)
                {
                    if (this.ViewSettings.Orientation == Orientation.Vertical)
                    {
                        int targetRow = 0;
                        if (p_targetArea == TargetArea.Row)
                        {
                            targetRow = this.ActiveCell.Record.DataItemIndex;
                        }

                        List<Cell> cells = (this.Records[targetRow] as DataRecord).Cells.ToList();
                        this.ActiveCell = cells.Find(p => p.Field.ActualPosition.Column == this.InitialSelectionCellIndex
                                                        && p.Field.Visibility == Visibility.Visible);
                    }
                    else
                    {
                        // 初期選択セルのindexが、Column番号ではなくRow番号の意味を持つようにした為、
                        // オリジナルではAcutualPositoin.Columnで判定しているが、Rowで判定するように変更する。
                        int targetRow = this.InitialSelectionCellIndex;
                        // Horizontal grids treat the index as a row and take the first record's
                        // cells on that row (Grid) or on the active cell's row (Row). With several
                        // cells, the one with the highest column wins after a descending sort;
                        // with none, the active cell is cleared.
                        if (p_targetArea == TargetArea.Row)
                        {
                            targetRow = this.ActiveCell.Field.ActualPosition.Row;
                        }

                        // End/Ctrl+End 実行判定用のため、並び順は考慮しない
                        List<Cell> cells = (this.Records[0] as DataRecord).Cells.ToList().FindAll(p => p.Field.ActualPosition.Row == targetRow);
                        if (cells.Count() == 1)
                        {
                            this.ActiveCell = cells[0];
                        }
                        else if (1 < cells.Count())
                        {
                            // 並び順の降順で並び替え
                            cells.Sort(
                                (a, b) =>
                                {
                                    return b.Field.ActualPosition.Column - a.Field.ActualPosition.Column;
                                }
                            );

                            this.ActiveCell = cells[0];
                        }
                        else
                        {
                            this.ActiveCell = null;
                        }
                    }
                }
                else
                {
                    // With a negative InitialSelectionCellIndex, Home goes to the first cell of
                    // the first record.
                    this.ActiveCell = (this.Records[0] as DataRecord).Cells[0];
                }
            }
        }

        /// <summary>
        /// エンドキーが押されたときに、予め定義したセル枠にアクティブセルを移動する処理
        /// </summary>
        /// <param name="p_targetArea">グリッド全体・行</param>
        private void MoveToEnd(TargetArea p_targetArea)
        {
            this.ClearSelectCells();
            if (this.SelectedDataItemsScope == SelectedDataItemsScope.RecordsOnly)
            {
                // In record-only mode, End selects the last record and descends through expanded
                // children with GetLastRecord.
                Record record = this.GetLastRecord(this.Records[this.Records.Count - 1]);
                this.ActiveRecord = record;
                this.SelectedItems.Records.Add(record);
            }
            else
            {
                if (this.ViewSettings.Orientation == Orientation.Vertical)
                {
                    // Vertical grids scroll fully right and activate the cell at the last
                    // generated column, in the last record for Grid or in the active record for
                    // Row. If no cell is at that column, ActiveCell becomes null.
                    int targetRow = this.Records.Count - 1;
                    if (p_targetArea == TargetArea.Row)
                    {
                        targetRow = this.ActiveCell.Record.DataItemIndex;
                    }

                    List<Cell> cells = (this.Records[targetRow] as DataRecord).Cells.ToList();
                    this.ScrollInfo.ScrollOwner.ScrollToHorizontalOffset(
                                this.ScrollInfo.ScrollOwner.ScrollableWidth);

                    Cell cell = cells.Find(p => p.Field.ActualPosition.Column == this.FieldLayouts[0].TotalColumnsGenerated - 1);
                    this.ActiveCell = cell;
                }
                else
                {
                    // 初期選択セルのindexが、Column番号ではなくRow番号の意味を持つようにした為、
                    // オリジナルではAcutualPositoin.Columnで判定しているが、Rowで判定するように変更する。
                    int targetRow = this.FieldLayouts[0].TotalRowsGenerated - 1;
                    // Horizontal grids take the last cell in list order on the last generated row
                    // (Grid), or on the active row (Row), of the last record.
                    if (p_targetArea == TargetArea.Row)
                    {
                        targetRow = this.ActiveCell.Field.ActualPosition.Row;
                    }

                    Cell cell = (this.Records[this.Records.Count - 1] as DataRecord).Cells.ToList().FindLast(p => p.Field.ActualPosition.Row == targetRow);
                    this.ActiveCell = cell;
                }
            }
        }

        /// <summary>
        /// 最終行を取得する
        /// </summary>
        /// <param name="record">対象レコード</param>
        /// <returns>最終行</returns>
        private Record GetLastRecord(Record record)
        {
            // Follows the last expandable child and its last record recursively while records are
            // expanded. An expanded record with children must be a DataRecord whose child
            // collections are non-empty.
            if (record.HasChildren && record.IsExpanded)
            {
                DataRecord dataRecord = (DataRecord)record;
                ExpandableFieldRecord child = dataRecord.ChildRecords[dataRecord.ChildRecords.Count - 1];
                return GetLastRecord(child.ChildRecords[child.ChildRecords.Count - 1]);
            }

            return record;
        }

        /// <summary>
        /// キーが押されていることを判定する
        /// </summary>
        /// <param name="p_keyType">キーの種類</param>
        /// <returns>押していればtrue、押されていなければfalse</returns>
        private bool IsKeyDown(KeyType p_keyType)
        {
            // Reads the live keyboard state rather than the event's modifiers, so the result
            // reflects the keys held at the moment of the call.
            bool isKeyDown = false;

            switch (p_keyType)
            {
                case KeyType.Shift:
                    isKeyDown = ((Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) == KeyStates.Down
                                   || (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) == KeyStates.Down);
                    break;
                case KeyType.Ctrl:
                    isKeyDown = ((Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down) == KeyStates.Down
                                    || (Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down) == KeyStates.Down);
                    break;
                case KeyType.Alt:
                    isKeyDown = ((Keyboard.GetKeyStates(Key.LeftAlt) & KeyStates.Down) == KeyStates.Down
                                    || (Keyboard.GetKeyStates(Key.RightAlt) & KeyStates.Down) == KeyStates.Down);
                    break;
                default:
                    // Do nothing.
                    break;
            }

            return isKeyDown;
        }

        /// <summary>
        /// ラベルの列幅を整形する
        /// </summary>
        private void SetAdjustedLabelWidth()
        {
            // For each column spanned by the first field, measures the label text of every field
            // in that column with the grid's font and keeps the widest. The lowest-index field
            // with ColumnSpan 1 in that column gets that width plus 30; for example, labels of 80
            // and 95 give 125. Every column index needs such a field.
            IList<double> maxLabelWidth = new List<double>();
            IList<int> maxPosition = new List<int>();
            Typeface typeFace = new Typeface(
                                this.FontFamily,
                                this.FontStyle,
                                this.FontWeight,
                                this.FontStretch);

            for (int colIndex = 0; colIndex < this.FieldLayouts[0].Fields[0].ColumnSpan; colIndex++)
            {
                maxLabelWidth.Add(this.FieldLayouts[0].Fields.Where(w => w.Column == colIndex)
                                        .Select(
                                              s => new FormattedText(
                                                  s.Label.ToString(),
                                                  CultureInfo.CurrentCulture,
                                                  FlowDirection.LeftToRight,
                                                  typeFace,
                                                  this.FontSize,
                                                  Brushes.WhiteSmoke
                                              ).Width
                                        ).Max());

                maxPosition.Add(this.FieldLayouts[0].Fields.Where(w => w.Column == colIndex && w.ColumnSpan == 1)
                                        .Select(s => s.Index)
                                        .Min());
            }

            int maxIndex = 0;
            foreach (double width in maxLabelWidth)
            {
                this.FieldLayouts[0].Fields[maxPosition[maxIndex]].Settings.LabelWidth = width + 30;
                maxIndex++;
            }
        }

        /// <summary>
        /// 今セルが横スクロールにおいてはみ出ているか判定するメソッド
        /// </summary>
        /// <returns>該当なしの場合は-1、該当ありの場合はレコードの配列番号(ヘッダーレコードを除く)</returns>
        private int GetNotFitRecordIndex()
        {
            // Returns -1 without a document, in vertical orientation, or when no records are in
            // view.
            if (App.Doc == null || this.ViewSettings.Orientation == Orientation.Vertical)
            { return -1; }

            List<VisibleDataBlock> cellsInView = this.GetCellsInView();
            if (cellsInView.Count == 0 || cellsInView[0].Records.Count <= 0 || cellsInView[0].Records[0].Index <= -1)
            { return -1; }

            GridViewPanelFlat view = this.ScrollInfo as GridViewPanelFlat;
            double gridWidth = 0;
            // 表示されている先頭レコードから列幅を積算し、
            // データグリッド幅に収まらないレコードの番号を返す
            int noFitIndex = cellsInView[0].Records[0].Index - 1;
            // Starting from the label width, adds the first-cell width of each record from the
            // first visible one until the total reaches the panel width; the record that crosses
            // it is returned. For example, with label 100, records 150 wide and a panel of 500,
            // the totals are 250, 400 and 550, so the third visible record is returned. If all the
            // remaining records fit, the result is -1.
            gridWidth = this.Records[0].FieldLayout.Fields[0].LabelWidthResolved;
            while (gridWidth < view.ActualWidth && noFitIndex < this.Records.Count - 1)
            {
                noFitIndex++;
                CellValuePresenter firstColCellPresenter = CellValuePresenter.FromCell(
                        (this.Records[noFitIndex] as DataRecord).Cells[0]
                );

                // Records without a realised presenter, or with a width of 0, fall back to the
                // field's resolved cell width.
                if (firstColCellPresenter == null || firstColCellPresenter.ActualWidth == 0)
                {
                    gridWidth += this.Records[noFitIndex].FieldLayout.Fields[0].CellWidthResolved;
                }
                else
                {
                    gridWidth += firstColCellPresenter.ActualWidth;
                }
            }

            if (gridWidth <= view.ActualWidth || noFitIndex <= -1)
            {
                return -1; // なし
            }

            return noFitIndex;
        }

        /// <summary>
        /// 行単位の選択をセル単位の選択に変換する(コピー・ペースト時のエラーを制御するために必要)
        /// </summary>
        private void ConvertSelectedRecordToCell()
        {
            // Nothing is converted without selected records.
            if (this.SelectedItems == null || this.SelectedItems.Records.Count == 0)
            { return; }

            // Each selected record adds its visible cells whose field is editable and whose
            // CellClickAction setting is not SelectCell. The record selection is then cleared, so
            // Copy and Paste work on cells only.
            foreach (Record rec in this.SelectedItems.Records)
            {
                DataRecord dataRecord = (DataRecord)rec;
                foreach (Cell cell in dataRecord.Cells
                                            .Where(x => {
                                                return x.Field.Settings.CellClickAction != CellClickAction.SelectCell &&
                                                             x.Field.Visibility == Visibility.Visible && x.Field.AllowEdit != false;
                                            }))
                {
                    this.SelectedItems.Cells.Add(cell);
                }
            }

            this.SelectedItems.Records.Clear();
        }

        /// <summary>
        /// 初期値辞書に値を変更したセルの値を保存する
        /// </summary>
        /// <param name="updatedCell">値を変更したセル</param>
        private void AddCellValueToInitialDatas(Cell updatedCell)
        {
            TCellPosition position;
            position.fieldIndex = updatedCell.Field.Index;
            position.recordIndex = updatedCell.Record.Index;

            // Only cells captured before the edit or paste, and whose value now differs, are
            // recorded. The captured value becomes the document's initial data for this view
            // model, field and record, and the document is marked edited. The entry stays, so a
            // later change before the next capture stores the same captured value again.
            if (this.initialCellValueDictionary.ContainsKey(position) &&
                    object.Equals(this.initialCellValueDictionary[position], updatedCell.Value) == false)
            {
                App.Doc.Initial.SetInitialData(
                                this.DataContext as INTEG.ViewModelBase,
                                position.fieldIndex,
                                position.recordIndex,
                                this.initialCellValueDictionary[position]
                               );

                App.Doc.IsEdit = true;
            }
        }

        /// <summary>
        /// 編集禁止行に関するEditor制御用メソッド
        /// </summary>
        /// <param name="newLastFixIndex">最も更新したレコード番号</param>
        private void UpdateDisallowEditRecord(int newLastFixIndex)
        {
            // First re-enables every realised checkbox editor in all records, then disables those
            // of the record at newLastFixIndex; -1 leaves them all enabled. Cells without a
            // realised presenter are skipped. Every record must be a DataRecord.
            for (int index = 0; index < this.Records.Count; index++)
            {
                foreach (Cell cell in (this.Records[index] as DataRecord).Cells.Where(
                                             x => x.Field is CheckBoxField))
                {
                    CellValuePresenter cellPresenter = CellValuePresenter.FromCell(cell);
                    if (cellPresenter != null && cell.Field is CheckBoxField)
                    {
                        cellPresenter.Editor.IsEnabled = true;
                    }
                }
            }

            if (newLastFixIndex >= 0)
            {
                foreach (Cell cell in (this.Records[newLastFixIndex] as DataRecord).Cells.Where(
                                             x => x.Field is CheckBoxField))
                {
                    CellValuePresenter cellPresenter = CellValuePresenter.FromCell(cell);
                    if (cellPresenter != null && cell.Field is CheckBoxField)
                    {
                        cellPresenter.Editor.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// カーソル位置に存在するセルを戻す
        /// </summary>
        /// <param name="mouseEvent">マウスイベント</param>
        /// <returns>該当するセル</returns>
        private Cell GetOveredCell(MouseButtonEventArgs mouseEvent)
        {
            // Converts the pointer to screen coordinates, so it can be compared with the
            // PointToScreen positions of cell presenters, which already include the layout scale.
            Point point = this.PointToScreen(mouseEvent.MouseDevice.GetPosition(this));

            return this.GetOveredCell(point);
        }

        /// <summary>
        /// カーソル位置に存在するセルを戻す
        /// </summary>
        /// <param name="mouseClickPoint">クリック地点</param>
        /// <returns>該当するセル</returns>
        private Cell GetOveredCell(Point mouseClickPoint)
        {
            // Only the first visible data block is searched; without one, null is returned.
            List<VisibleDataBlock> cellsInView = this.GetCellsInView();

            if (cellsInView == null || cellsInView.Count == 0)
            {
                return null;
            }

            List<DataRecord> records = cellsInView[0].Records;
            List<Field> visibleFields = cellsInView[0].Fields;
            foreach (DataRecord dataRecord in records)
            {
                // For each visible record, the first bound or named cell in a visible field gives
                // the record's band: its X extent in horizontal orientation, where records are
                // columns, or its Y extent in vertical orientation. ActualWidth and ActualHeight
                // are multiplied by the scale, because PointToScreen includes the transform but
                // they do not.
                CellValuePresenter cellPresenter = CellValuePresenter.FromCell(dataRecord.Cells
                                                    .Where(x => (false == x.IsUnbound || x.Field.Name != string.Empty) && visibleFields.Contains(x.Field))
                                                    .FirstOrDefault());

                Point cellPoint = cellPresenter.PointToScreen(new Point(0, 0));
                double startCoordinate, endCoordinate, checkCoordinate;
                if (this.ViewSettings.Orientation == Orientation.Horizontal)
                {
                    startCoordinate = cellPoint.X;
                    endCoordinate = cellPoint.X + cellPresenter.ActualWidth * this.LayoutTransform.Value.M11;
                    checkCoordinate = mouseClickPoint.X;
                }
                else
                {
                    startCoordinate = cellPoint.Y;
                    endCoordinate = cellPoint.Y + cellPresenter.ActualHeight * this.LayoutTransform.Value.M22;
                    checkCoordinate = mouseClickPoint.Y;
                }

                if (startCoordinate > checkCoordinate || endCoordinate < checkCoordinate)
                {
                    continue;
                }

                // Within the matching record, cells are tested on the other axis. Horizontal grids
                // use the band cell's height and vertical grids each cell's own width. The first
                // cell containing the point is returned.
                foreach (Cell cell in dataRecord.Cells
                                    .Where(x => (false == x.IsUnbound || x.Field.Name != string.Empty) && visibleFields.Contains(x.Field)))
                {
                    CellValuePresenter cellValuePresenter = CellValuePresenter.FromCell(cell);
                    if (cellValuePresenter == null)
                    { continue; }

                    Point valuePresenterPoint = cellValuePresenter.PointToScreen(new Point(0, 0));
                    double valueStartCoordinate, valueEndCoordinate, valueCheckCoordinate;
                    if (this.ViewSettings.Orientation == Orientation.Horizontal)
                    {
                        valueStartCoordinate = valuePresenterPoint.Y;
                        valueEndCoordinate = valuePresenterPoint.Y + cellPresenter.ActualHeight * this.LayoutTransform.Value.M22;
                        valueCheckCoordinate = mouseClickPoint.Y;
                    }
                    else
                    {
                        valueStartCoordinate = valuePresenterPoint.X;
                        valueEndCoordinate = valuePresenterPoint.X + cellValuePresenter.ActualWidth * this.LayoutTransform.Value.M11;
                        valueCheckCoordinate = mouseClickPoint.X;
                    }

                    if (valueStartCoordinate > valueCheckCoordinate || valueEndCoordinate < valueCheckCoordinate)
                    {
                        continue;
                    }

                    return cell;
                }
            }

            return null;
        }

        /// <summary>
        /// ペースト操作を終了する際に、処理する内容
        /// </summary>
        private void OnPasteCommandEnd()
        {
            // ペースト時に編集不可にした列を元に戻す
            for (int i = 0; i < this.allowEditChangedFieldList.Count; i++)
            {
                // Every field made read-only during the paste gets AllowEdit true again. The list
                // itself is cleared when the next command starts, so calling this twice for one
                // paste only repeats the same assignments.
                this.allowEditChangedFieldList[i].AllowEdit = true;
            }

            this.SelectedItems.Cells.Clear();

            // 次のペーストでエラーダイアログを表示できるようにする
            this.isShowPastingErrorDialog = true;
        }

        /// <summary>
        /// 演算パラメータ単位コンバーター情報を更新する処理
        /// </summary>
        /// <param name="record">更新した項目行</param>
        private void UpdateAxisParameterRecordRange(DataRecord record)
        {
            // Applies only to the axis parameter settings view model; each cell of the record is
            // passed to UpdateAxisParameterCellRange.
            if (this.DataContext is INTEG.AxisParameterSettingViewModel == false)
            {
                return;
            }

            foreach (Cell cell in record.Cells)
            {
                this.UpdateAxisParameterCellRange(cell);
            }
        }

        /// <summary>
        /// 演算パラメータ単位コンバーター情報を更新する処理
        /// </summary>
        /// <param name="cell">ペースト入力したセル</param>
        private void UpdateAxisParameterCellRange(Cell cell)
        {

            if (this.DataContext is INTEG.AxisParameterSettingViewModel == false)
            {
                return;
            }

            // Only numeric fields whose names appear in RangeConvertedFieldNames qualify.
            if (AxisParameterRangeConverter.RangeConvertedFieldNames.Contains(cell.Field.Name) == false)
            {
                return;
            }

            if (cell.Field is NumericField == false)
            {
                return;
            }

            AxisParameterRangeConverter converter = null;
            NumericField field = cell.Field as NumericField;
            // The converter is found through the first setter of the field's editor style, which
            // must hold a MultiBinding with an AxisParameterRangeConverter. Any other setup leaves
            // the range unchanged.
            if (field.EditorStyle != null && field.EditorStyle.Setters != null && field.EditorStyle.Setters.Count > 0)
            {
                object resorce = (field.EditorStyle.Setters[0] as Setter).Value;
                if (resorce == null || resorce is System.Windows.Data.MultiBinding == false)
                {
                    return;
                }

                System.Windows.Data.MultiBinding multibinding = resorce as System.Windows.Data.MultiBinding;
                if (multibinding.Converter is AxisParameterRangeConverter)
                {
                    converter = multibinding.Converter as AxisParameterRangeConverter;
                }
            }

            if (converter != null)
            {
                // The data item must be an AxisParameter; its No and the field name select the
                // range to update.
                converter.UpdatePasteRangeByInputRange((cell.Record.DataItem as AxisParameter).No, cell.Field.Name);
            }
        }

        /// <summary>
        /// 言語に応じ、列幅を調整する
        /// </summary>
        /// <param name="args"></param>
        private void SetLanguageWidth(InitializeRecordEventArgs args)
        {
            // A zero InitialColumnWidth leaves every width alone.
            if (this.initialColumnWidth == 0)
            {
                return;
            }

            // The first field's width becomes InitialColumnWidth plus the language offset; for
            // example, 100 becomes 155 in English and stays 100 in Japanese. An unknown language
            // name leaves the width unchanged. This runs for each initialized record and sets the
            // same width each time.
            string languageCode = App.Reg_Language;
            switch (languageCode)
            {
                case "English":
                    args.Record.FieldLayout.Fields[0].Width = new FieldLength(this.initialColumnWidth + TLanguageColumnWidthOffset.ENGLISH);
                    break;
                case "Japanese":
                    args.Record.FieldLayout.Fields[0].Width = new FieldLength(this.initialColumnWidth + TLanguageColumnWidthOffset.JAPANESE);
                    break;
                case "Chinese_s":
                    args.Record.FieldLayout.Fields[0].Width = new FieldLength(this.initialColumnWidth + TLanguageColumnWidthOffset.CHINESE_S);
                    break;
                case "Chinese_t":
                    args.Record.FieldLayout.Fields[0].Width = new FieldLength(this.initialColumnWidth + TLanguageColumnWidthOffset.CHINESE_T);
                    break;
                case "Korean":
                    args.Record.FieldLayout.Fields[0].Width = new FieldLength(this.initialColumnWidth + TLanguageColumnWidthOffset.KOREAN);
                    break;
                case "Spanish":
                    args.Record.FieldLayout.Fields[0].Width = new FieldLength(this.initialColumnWidth + TLanguageColumnWidthOffset.SPANISH);
                    break;
                case "Italian":
                    args.Record.FieldLayout.Fields[0].Width = new FieldLength(this.initialColumnWidth + TLanguageColumnWidthOffset.ITALIAN);
                    break;
                case "German":
                    args.Record.FieldLayout.Fields[0].Width = new FieldLength(this.initialColumnWidth + TLanguageColumnWidthOffset.GERMAN);
                    break;
                case "French":
                    args.Record.FieldLayout.Fields[0].Width = new FieldLength(this.initialColumnWidth + TLanguageColumnWidthOffset.FRENCH);
                    break;
                case "Thai":
                    args.Record.FieldLayout.Fields[0].Width = new FieldLength(this.initialColumnWidth + TLanguageColumnWidthOffset.THAI);
                    break;
                default:
                    break;
            }
        }
        #endregion

    }
}

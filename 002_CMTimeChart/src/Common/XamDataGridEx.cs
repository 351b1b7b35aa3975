/*
 * Extends the Infragistics XamDataGrid with custom keyboard navigation, editing of several
 * selected cells at once, paste guards, Ctrl+wheel zoom, resizing of the label column and
 * device-list menu actions. The constructor subscribes handlers to the grid's own events, and
 * Dispose removes them again; the On* overrides add behaviour around their base calls. When a
 * selection change has set m_isChanegedSelection, RestoreSelectedCells copies the selection into
 * m_listCell, and Enter navigation, edit start and OnEditModeEnding use that list. In horizontal
 * orientation, GetNotFitRecordIndex finds the record clipped at the right edge,
 * LastNotFixIndexOffset disables its check boxes, and scroll handlers move the view back to
 * lastHorizontalScrollOffset. A paste passes through OnExecutingCommand_PrepatationCopyAndPaste,
 * the two ClipboardPasting handlers and OnPasteCommandEnd, which turns AllowEdit back on for
 * fields the paste guard switched off.
 */
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;
using CMTimeChart.Models;
using CMIntegrator.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CMTimeChart.Common
{
    /// <summary>
    /// XamDataGridクラス
    /// </summary>
    public class XamDataGridEx : XamDataGrid, IDisposable
    {
        #region Enums

        /// <summary>
        /// コンテクストメニュー種別
        /// </summary>
        public enum ContextMenuType
        {
            /// <summary>指定なし</summary>
            None,
            /// <summary>複数軸コピー</summary>
            MultipleAxesCopy,
            /// <summary>機器リスト</summary>
            ForDeviceList,
        }

        /// <summary>
        /// コンテクストメニュー各種コマンド
        /// </summary>
        public enum ContextMenuCommandType
        {
            /// <summary>未設定</summary>
            None,
            /// <summary>軸内コピー</summary>
            SingleAxisCopy,
            /// <summary>値のみコピー</summary>
            SingleItemCopy,
            /// <summary>機器削除</summary>
            RemoveDevice,
            /// <summary>機器登録</summary>
            RegistDevice
        }

        /// <summary>
        /// データグリッドX種類
        /// </summary>
        public enum DataGridExTypes
        {
            /// <summary>直接編集可能</summary>
            AllowDirectEdit,
            /// <summary>直接編集不可能</summary>
            DisAllowDirectEdit,
        }
        #endregion

        #region Consts

        /// <summary>
        /// 言語によって初期ラベル幅を調整するための言語ごとのオフセット値
        /// </summary>
        private struct TLanguageColumnWidthOffset
        {
            /// <summary>
            /// SetLanguageWidth adds this to InitialColumnWidth to get the first field's width when
            /// App.Reg_Language is "English". For example, an InitialColumnWidth of 120 gives a
            /// width of 175, while every other language listed here adds 0 and keeps 120.
            /// </summary>
            public const double ENGLISH = 55.0;
            public const double JAPANESE = 0.0;
            public const double CHINESE_S = 0.0;
            public const double CHINESE_T = 0.0;
            public const double KOREAN = 0.0;
            public const double SPANISH = 0.0;
            public const double ITALIAN = 0.0;
            public const double GERMAN = 0.0;
            public const double FRENCH = 0.0;
            public const double THAI = 0.0;
        };

        /// <summary>
        /// カラム幅 (日本語)
        /// </summary>
        private enum ColumnsWidthJa_JP
        {
            TriggerNo = 100,
            Value_T = 82,
            Value_A = 82,
            Value_B = 82,
            Value_B_A = 100 + 2,
            MaxValue = 90,
            MinValue = 90
        };

        /// <summary>
        /// カラム幅 (英語)
        /// </summary>
        private enum ColumnsWidthEn_US
        {
            /// <summary>
            /// SetLanguageColumnsWidthEn_US casts each member to double and assigns it as a fixed
            /// FieldLength to the field of the same meaning in the device-list layout. This table
            /// also serves as the fallback for any language other than Japanese and Chinese_s.
            /// Value_B_A evaluates to 102.
            /// </summary>
            TriggerNo = 100,
            Value_T = 82,
            Value_A = 82,
            Value_B = 82,
            Value_B_A = 100 + 2,
            MaxValue = 90,
            MinValue = 90
        };

        /// <summary>
        /// カラム幅 (簡体字)
        /// </summary>
        private enum ColumnsWidthZh_CN
        {
            TriggerNo = 100,
            Value_T = 82,
            Value_A = 82,
            Value_B = 82,
            Value_B_A = 100 + 2,
            MaxValue = 90,
            MinValue = 90
        };
        #endregion

        #region Property Fields
        [Category("拡張設定")]
        [Description("セル変更時にドキュメントの更新フラグを立てるか設定します。")]
        public bool IsEditFlagOn { get; set; }

        //------------------------------------
        // 拡張プロパティ
        //------------------------------------
        #region プロパティ

        [Category("拡張設定")]
        [Description("拡大・縮小を許可するか設定します。")]
        public bool ScalingEnabled { get; set; }
        /// <summary>
        /// OnPreviewMouseWheel adds 0.1 to the current scale and compares the result with this
        /// upper bound. A step that would go past it is dropped, so the scale stays where it was.
        /// The constructor sets it to 2.5.
        /// </summary>
        [Category("拡張設定")]
        [Description("最大拡大値を設定します。")]
        public double MaximumScale { get; set; }
        /// <summary>
        /// This is the lower bound for Ctrl+wheel zoom. A step of -0.1 that would fall below it is
        /// ignored. The constructor sets it to 0.5.
        /// </summary>
        [Category("拡張設定")]
        [Description("最小縮小値を設定します。")]
        public double MinimumScale { get; set; }
        /// <summary>
        /// When true, OnInitializeRecord expands the child records of every record that has
        /// children as soon as the grid initializes that record.
        /// </summary>
        [Category("拡張設定")]
        [Description("自動展開モードを設定します。")]
        public bool IsAutoExpand { get; set; }
        /// <summary>
        /// The constructor sets this to -1. It is used as the index of the cell first activated in
        /// record 0, as the first navigable column or row for arrow and Home keys, and as the first
        /// cell index taken from a selected record. A value above 0 also turns a click on the first
        /// field's header into select-all.
        /// </summary>
        [Category("拡張設定")]
        [Description("初期選択セルインデックスを設定します。")]
        public int InitialSelectionCellIndex { get; set; }
        /// <summary>
        /// When true, each value change from a combo or check editor is written into the record
        /// immediately by OnCellChanged_UpdateBindingOnCellEdited, before editing ends.
        /// </summary>
        [Category("拡張設定")]
        [Description("セルの更新が完了したときに、バインド先のVMのプロパティを更新するかどうかを設定します。")]
        public bool IsUpdateBindingOnCellEdited { get; set; }

        [Category("拡張設定")]
        [Description("ガイダンスIDタイプを設定します。")]
        public Type GuidanceIdType { get; set; }
        /// <summary>
        /// SelectAllRecords checks this flag first. With the constructor's default of false,
        /// Ctrl+A, SelectAll() and a header click change nothing.
        /// </summary>
        [Category("拡張設定")]
        [Description("全選択を許可するか設定します。")]
        public bool SelectAllEnabled { get; set; }
        /// <summary>
        /// When false, Ctrl+arrow keys clear the cached list and every grid selection in
        /// OnPreviewKeyDown before the grid moves the active cell.
        /// </summary>
        [Category("拡張設定")]
        [Description("Ctrlキー押下での追加選択を許可するか設定します。")]
        public bool AllowSelectWithCtrl { get; set; }
        /// <summary>
        /// XamDataGridEx_MouseMove returns at once while this is true, so the resize cursor never
        /// appears and canChangeLabelWidth stays unchanged.
        /// </summary>
        [Category("拡張設定")]
        [Description("ドラッグ&ドロップによる列幅の変更機能を無効にするかどうか設定します。(行と列が入れ替わっている場合のみ)")]
        public bool IsDisabledLabelResize { get; set; }


        /// <summary>データグリッドX 種類</summary>
        [Category("拡張設定")]
        [Description("データグリッドの種類を指定します。デフォルトは、AllowDirectEdit(直接編集可能なデータグリッド)です。")]
        public DataGridExTypes DataGridExType
        {
            // DataGridExType defaults to AllowDirectEdit, the enum's zero value. That type turns
            // on drag tracking, clears the previous active cell's presenter state and starts
            // editing on double-click. DisAllowDirectEdit combined with ForDeviceList turns a
            // double-click into device registration instead.
            get
            {
                return this.dataGridExType;
            }
            set
            {
                this.dataGridExType = value;
            }
        }

        /// <summary>
        /// OnInitialized reads this once to build the context menu, so the value has to be in place
        /// before initialization, as with a XAML attribute. ForDeviceList also lets the Delete key
        /// through, always allows the right-click menu and changes what a double-click does.
        /// </summary>
        [Category("拡張設定")]
        [Description("表示するコンテキストメニューの種類を指定します")]
        public ContextMenuType EnabledContextMenuType { get; set; }

        /// <summary>
        /// When true, OnClipboardOperationError turns off the grid's error message and returns
        /// before the custom paste dialog is shown.
        /// </summary>
        public bool IsDisabledClipboardOperationError { get; set; }

        /// <summary>
        /// A value of 0, the default, makes SetLanguageWidth leave the first field's width
        /// unchanged. Any other value is the base width, and the language offset is added to it.
        /// </summary>
        public double InitialColumnWidth
        {
            get
            {
                return this.initialColumnWidth;
            }
            set
            {
                this.initialColumnWidth = value;
            }
        }

        /// <summary>
        /// Derived classes get the same list instance that RestoreSelectedCells fills. Its contents
        /// match the grid selection only after a rebuild has run.
        /// </summary>
        protected List<Cell> SelectedCells
        {
            get { return this.m_listCell; }
        }

        /// <summary>
        /// A value of -1 means no record is clipped at the right edge. Otherwise it is the index of
        /// the partly visible record whose check boxes are disabled and which the bring-into-view
        /// handler keeps out of view.
        /// </summary>
        protected int LastNotFixIndexOffset
        {
            get
            {
                return this.lastNotFixIndexOffset;
            }

            set
            {
                // The early return prevents re-enabling and re-disabling every check box editor
                // when the index has not changed. The update runs before the field is stored
                // because UpdateDisallowEditRecord receives the new index as its argument.
                if (this.lastNotFixIndexOffset == value) { return; }
                this.UpdateDisallowEditRecord(value);
                this.lastNotFixIndexOffset = value;
            }
        }

        #endregion

        #region Private Fields 全ビューでの共通フィールド

        /// <summary>データグリッドの種類</summary>
        private DataGridExTypes dataGridExType;


        #endregion

        #region Private Fields 各ビューによって異なるフィールド

        #region DeviceListView DataGridBit or DataGridWord

        private Cell m_cellFirstSelected;

        /// <summary>選択セルリストの変更が行われたかどうか</summary>
        private bool m_isChanegedSelection = false;
        /// <summary>セルを検出するためのリスト</summary>
        private List<Cell> m_listCell = new List<Cell>();

        /// <summary>初期セルを選択させたかどうか</summary>
        private bool m_isSelectedInitialCell = false;

        /// <summary>直近側端グリッドの水平方向のオフセット値を保持する</summary>
        private double lastHorizontalScrollOffset = -1;

        /// <summary>バインド元データを編集できなくする最後部の非固定行位置インデックスを保持する</summary>
        private int lastNotFixIndexOffset = -1;

        /// <summary>DoubleClickによるセルの編集を許可するかどうか</summary>
        private bool m_isEditStartDoubleClick = false;

        /// <summary>Enterキーでの移動先を初期位置にするか</summary>
        private bool m_isEditStartTabKey = false;

        /// <summary>ラベル幅がドラッグ可能か</summary>
        private bool canChangeLabelWidth = false;

        /// <summary>直前のラベル幅</summary>
        private double preLabelX = 0.0;

        /// <summary>ラベル幅がドラッグ中か</summary>
        private bool isLabelWidthChanging = false;

        /// <summary>ラベル幅をシステムから受け取的デフォルト値に調整するかどうか</summary>
        private bool isSettedLabelWidth = false;

        /// <summary>現在値が同値だった時の場合、OnEditModeStartingで同値の値を入力させるようにしているが、
        /// その際にOnBeginEditで、入力していいかチェックさせているのでbooleanフラグをたてている
        /// (場合によって、ブール型を数値型に変換するEditorも出てくるので、flagを立てない限りなにもしないコーディングにしています。)
        /// </summary>
        private bool isEditingCell = false;

        #endregion

        #region PlotGraphView DataGridTrend

        /// <summary>ドラッグ直前に編集中状態のセルを保持する</summary>
        private Cell previousActiveCell;

        /// <summary>ドラッグ可能か</summary>
        private bool canDrag = false;

        /// <summary>ドラッグ中か</summary>
        private bool isDrag = false;

        /// <summary>バインド元データを編集できなくするセルのプロパティ名</summary>
        private List<string> changeOtherEnabledPropertyNames = null;

        /// <summary>範囲選択スクロールを行う/行わないのフラグ</summary>
        private bool lastScrollBarMoveCancel = false;

        #endregion

        private double initialColumnWidth = 0.0;

        /// <summary>貼り付け前のセルの値を保持する</summary>
        private Dictionary<TCellPosition, object> initialCellValueDictionary = new Dictionary<TCellPosition, object>();

        /// <summary>
        /// OnClipboardPasting_CancelPaste adds each field whose AllowEdit it switched to false.
        /// OnPasteCommandEnd sets those fields back to true, and the executing-command handler
        /// empties the list before every grid command.
        /// </summary>
        private List<Field> allowEditChangedFieldList = new List<Field>();

        /// <summary>コンテクストメニューを開くことができるかどうか</summary>
        private bool isAllowContextMenuOpen = true;

        /// <summary>OffsetedTimeChartViewで、貼り付けできません、のダイアログを
        /// セルの領域数分出力してしまうので回避するフラグ</summary>
        private bool isShowPastingErrorDialog = true;

        #endregion

        #region Private Fields

        /// <summary>
        /// Holds the cell under the pointer at the last left or right button release, or null when
        /// the release was outside any cell. The context menu, double-click device registration and
        /// the bring-into-view handler read it later.
        /// </summary>
        Cell m_OveredCellOnMouseButtonUp = null;

        #endregion

        #region Constructor

        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static XamDataGridEx()
        {
            // Pointing the default style key at XamDataGrid makes this subclass use the base
            // grid's theme style, so it needs no template of its own.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XamDataGridEx), new FrameworkPropertyMetadata(typeof(XamDataGrid)));
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XamDataGridEx()
        {
            this.ScalingEnabled = true;
            this.MaximumScale = 2.5;
            this.MinimumScale = 0.5;
            // Rebuilds LayoutTransform as a ScaleTransform from the current matrix's scale
            // factors, which start at 1 and 1. The zoom code then only has to read M11 and M22 and
            // replace the transform.
            this.LayoutTransform = new ScaleTransform(this.LayoutTransform.Value.M11, this.LayoutTransform.Value.M22);
            this.SelectAllEnabled = false;
            this.InitialSelectionCellIndex = -1;
            this.AllowSelectWithCtrl = false;
            this.IsAutoExpand = false;
            this.IsUpdateBindingOnCellEdited = true;
            this.IsEditFlagOn = false;
            this.FontSize = 11.0;

            // Both ClipboardPasting handlers are subscribed in order, so CancelPaste runs before
            // ValueConvert. Dispose removes these same handlers, and a new delegate works for
            // removal because delegates compare equal by target and method.
            base.CellChanged += OnCellChanged_UpdateBindingOnCellEdited;
            base.EditModeStarting += OnEditModeStarting_CancelEdit;
            base.ClipboardOperationError += OnClipboardOperationError;
            base.ClipboardPasting += OnClipboardPasting_CancelPaste;
            base.ClipboardPasting += OnClipboardPasting_ValueConvert;
            base.ClipboardCopying += OnClipboardCopying_SwitchingValue;

            if (!this.IsDisabledLabelResize)
            {
                this.MouseMove += new System.Windows.Input.MouseEventHandler(this.XamDataGridEx_MouseMove);
                this.MouseLeave += new System.Windows.Input.MouseEventHandler(this.XamDataGridEx_MouseLeave);
            }

            // Before Copy or Paste runs, this handler turns a record selection into a cell
            // selection, so clipboard commands act on cells.
            base.ExecutingCommand += OnExecutingCommand_PrepatationCopyAndPaste;
        }

        #endregion

        #region Structures

        /// <summary>
        /// バインド元データを編集できなくセルの位置を保持するための構造体
        /// </summary>
        protected struct TCellPosition
        {
            /// <summary>フィールドのインデックス</summary>
            public int fieldIndex;

            /// <summary>レコードのインデックス</summary>
            public int recordIndex;
        };

        protected struct TLabelWidthMaterial
        {
            public double maxWidth;
            public int targetFieldIndex;
        };
        #endregion

        #region Enums
        /// <summary>セル移動方向の列挙型</summary>
        private enum Direction { Next, Prev }

        /// <summary>対象の列挙型</summary>
        private enum KeyType { Shift, Ctrl, Alt }

        /// <summary>対象の列挙型</summary>
        private enum TargetArea { Grid, Row }

        #endregion

        #endregion

        #region Private Methods

        #region 自動化時にしかコールされないメソッド
        /// <summary>
        /// プロパティを設定する
        /// </summary>
        /// <param name="p_DevicePrimaryKey"></param>
        public void SelectRowByDevicePrimaryKey(UInt16 p_DevicePrimaryKey)
        {
            // Each top-level record's DataItem is cast to LoggingDevice, so every item has to be
            // that type. A matching record becomes active and selected, with its second cell
            // active. Every other record is deactivated and deselected. If several records match,
            // each one is selected and ActiveCell ends on the last.
            foreach (DataRecord rowDevice in this.Records)
            {
                if (((LoggingDevice)rowDevice.DataItem).DevicePrimaryKey == p_DevicePrimaryKey)
                {
                    rowDevice.IsActive = true;
                    this.ActiveCell = rowDevice.Cells[1];
                    rowDevice.IsSelected = true;
                }
                else
                {
                    rowDevice.IsActive = false;
                    rowDevice.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// セルの選択を解除
        /// </summary>
        public void DeSelectAllRecords()
        {
            // Clears IsSelected on top-level records only. Cell and field selections, the active
            // cell and the cached list are left as they are.
            foreach (DataRecord record in this.Records)
            {
                record.IsSelected = false;
            }
        }
        #endregion
        #region Protected Methods

        #region Dispose系メソッド
        /// <summary>
        /// Dispose実装
        /// <para>下位クラスで情報を開放しなければならない場合は、下位クラスでオーバーライドしてください。</para>
        /// </summary>
        public virtual void Dispose()
        {
            #region イベントハンドラの破棄

            // Removes the handlers added in the constructor and the scroll handlers that
            // OnRecordsInViewChanged attached. Derived classes that override this method must call
            // it to get this cleanup.
            base.CellChanged -= OnCellChanged_UpdateBindingOnCellEdited;
            base.EditModeStarting -= OnEditModeStarting_CancelEdit;

            this.MouseMove -= new System.Windows.Input.MouseEventHandler(this.XamDataGridEx_MouseMove);
            this.MouseLeave -= new System.Windows.Input.MouseEventHandler(this.XamDataGridEx_MouseLeave);

            base.ClipboardOperationError -= OnClipboardOperationError;
            base.ClipboardPasting -= OnClipboardPasting_CancelPaste;
            base.ClipboardPasting -= OnClipboardPasting_ValueConvert;
            base.ClipboardCopying -= OnClipboardCopying_SwitchingValue;
            base.ExecutingCommand -= OnExecutingCommand_PrepatationCopyAndPaste;
            // The cast returns null when the scroll panel is not a GridViewPanelFlat. In that case
            // OnRecordsInViewChanged could not have attached the scroll handlers.
            var gridView = this.ScrollInfo as GridViewPanelFlat;
            if (gridView != null)
            {
                gridView.RequestBringIntoView -= OnRequestBringIntoView_NotFixScrollCancel;
                if (gridView.ScrollOwner != null) gridView.ScrollOwner.ScrollChanged -= OnScrollChanged_OutSideScrollCancel;
            }

            // Each menu item is detached from MenuItem_Click, then the menu is dropped. With
            // ContextMenu null, OnContextMenuOpening returns before touching any items.
            if (this.ContextMenu != null)
            {
                foreach (object item in this.ContextMenu.Items)
                {
                    ((MenuItem)item).Click -= MenuItem_Click;
                }

                this.ContextMenu.Items.Clear();
                this.ContextMenu = null;
            }
            #endregion

            #region バインドの破棄

            // Clearing DataContext releases the binding to the view model and its data.
            this.DataContext = null;

            #endregion
        }
        #endregion

        #region Private Methods

        /// <summary>XamDataGridの外観を再生成する</summary>
        public void UpdateGrid()
        {
            // The method needs the scroll panel; before the grid has one, it does nothing.
            if (this.ScrollInfo == null)
            {
                return;
            }
            double hOffset = this.ScrollInfo.HorizontalOffset;

            // Scrolling to the right end before InvalidateVisual and UpdateLayout runs layout with
            // the far edge in view. The saved offset is put back afterwards, so the visible scroll
            // position ends where it started.
            this.ScrollInfo.ScrollOwner.ScrollToRightEnd();

            this.InvalidateVisual();
            this.UpdateLayout();

            this.ScrollInfo.SetHorizontalOffset(hOffset);
        }

        /// <summary>
        /// ヘルプを表示する
        /// </summary>
        public void ShowGuidance()
        {
        }

        /// <summary>
        /// 全てのレコードを選択する
        /// </summary>
        public void SelectAll()
        {
            // When SelectAllEnabled is false, SelectAllRecords returns without doing anything, but
            // the grid still takes focus.
            this.SelectAllRecords();
            this.Focus();
        }

        /// <summary>CellValuePresenterが生成されているCell情報全てを更新する</summary>
        public void RefreshVisibleCells()
        {
            // Keeps only the records in which at least one cell has a realized CellValuePresenter,
            // meaning it is on screen. Every field of those records is then refreshed.
            // OnEditModeEnded calls this so that values written by reflection appear in the grid.
            var records = this.Records.Where(x => ((DataRecord)x).Cells.Any(y => CellValuePresenter.FromCell(y) != null)).ToList();
            for (int i = 0; i < records.Count; i++)
            {
                var record = records[i] as DataRecord;
                for (int j = 0; j < record.FieldLayout.Fields.Count; j++)
                {
                    record.RefreshCellValue(record.FieldLayout.Fields[j]);
                }
            }
        }

        /// <summary>
        /// 全ての行を選択状態にする
        /// </summary>
        protected virtual void SelectAllRecords()
        {
            // Needs at least one record, because the active cell is taken from Records[0].
            if (!this.SelectAllEnabled) { return; }

            // Replaces the record selection with every top-level record.
            this.SelectedItems.Records.Clear();
            this.SelectedItems.Records.AddRange(this.Records.ToArray());

            // Disable編集以外のフィールドを取得
            List<Field> fields = new List<Field>();
            foreach (FieldLayout layout in this.FieldLayouts)
            {
                foreach (Field f in layout.Fields)
                {
                    // AllowEdit is nullable, so a field with null counts as editable. Only visible
                    // fields whose AllowEdit is not false join the field selection.
                    if (f.AllowEdit != false && f.Visibility == System.Windows.Visibility.Visible) { fields.Add(f); }
                }
            }

            this.SelectedItems.Fields.AddRange(fields.ToArray());

            int cellIndex = 0;
            // With an InitialSelectionCellIndex of -1 or 0, cell 0 of the first record becomes
            // active. With 2, the third cell does.
            if (0 < this.InitialSelectionCellIndex) { cellIndex = this.InitialSelectionCellIndex; }
            // 初期位置セルに移動する                
            this.ActiveCell = (this.Records[0] as DataRecord).Cells[cellIndex];
        }

        /// <summary>
        /// 選択状態のセルのリストを空にする。
        /// </summary>
        protected void ClearSelectCells()
        {
            // The m_isChanegedSelection flag is left alone. The next RestoreSelectedCells
            // therefore rebuilds only after a later selection change marks the cache stale.
            m_listCell.Clear();
            this.SelectedItems.Cells.Clear();
            this.SelectedItems.Records.Clear();
            this.SelectedItems.Fields.Clear();
        }
        #endregion

        #region Virtual Methods

        /// <summary>
        /// プロパティ変更イベント
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The paste guard calls Contains on this list, so it must exist before a multi-cell
            // paste. It is created empty the first time a non-null DataContext arrives.
            if (e.Property.Name == "DataContext" && e.NewValue != null)
            {
                if (this.changeOtherEnabledPropertyNames == null) { this.changeOtherEnabledPropertyNames = new List<string>(); }
            }
        }

        /// <summary>
        /// キーボードからフォーカスされた時
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            this.ShowGuidance();
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
        }

        protected void XamDataGridEx_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the grid becomes hidden, the label-resize drag flag is cleared so a resize in
            // progress does not continue once the grid is shown again.
            if (!(bool)e.NewValue) { this.isLabelWidthChanging = false; }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // 選択解除
            this.DeSelectAllRecords();
            // Leaving focus drops record selection plus the active cell, record and data item. The
            // grid shows no highlight until the user returns.
            this.ActiveCell = null;
            this.ActiveRecord = null;
            this.ActiveDataItem = null;
            base.OnLostFocus(e);
        }
        #region Control Events



        /// <summary>
        /// 初期化イベント
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInitialized(System.EventArgs e)
        {
            // Builds the menu only when EnabledContextMenuType is not None. Each item's
            // CommandParameter holds a ContextMenuCommandType, which MenuItem_Click and
            // OnContextMenuOpening switch on. Headers come from resource strings.
            base.OnInitialized(e);

            if (this.EnabledContextMenuType != ContextMenuType.None)
            {
                ContextMenu contextMenu = new ContextMenu();
                MenuItem menuItem;
                switch (this.EnabledContextMenuType)
                {
                    case ContextMenuType.MultipleAxesCopy:
                        menuItem = new MenuItem();
                        menuItem.Header = Properties.Resources.TC1000_00_01730; //軸内コピー
                        menuItem.Click += MenuItem_Click;
                        menuItem.CommandParameter = ContextMenuCommandType.SingleAxisCopy;
                        contextMenu.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Properties.Resources.TC1000_00_01740; //値のみコピー
                        menuItem.Click += MenuItem_Click;
                        menuItem.CommandParameter = ContextMenuCommandType.SingleItemCopy;
                        contextMenu.Items.Add(menuItem);
                        break;
                    // Device-list items start enabled. Each time the menu opens,
                    // OnContextMenuOpening disables the remove item when no cell was under the
                    // pointer.
                    case ContextMenuType.ForDeviceList:
                        menuItem = new MenuItem();
                        menuItem.Header = Properties.Resources.TC0100_00_01630; // 機器の登録を解除
                        menuItem.Click += MenuItem_Click;
                        menuItem.CommandParameter = ContextMenuCommandType.RemoveDevice;
                        menuItem.IsEnabled = true;
                        contextMenu.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Properties.Resources.TC0100_00_02190; // 機器の登録
                        menuItem.Click += MenuItem_Click;
                        menuItem.CommandParameter = ContextMenuCommandType.RegistDevice;
                        menuItem.IsEnabled = true;
                        contextMenu.Items.Add(menuItem);
                        break;
                    case ContextMenuType.None:
                        break;
                }

                // The menu is assigned once. Dispose detaches the item handlers and clears it.
                this.ContextMenu = contextMenu;
            }
        }


        /// <summary>
        /// レコード初期化イベント
        /// </summary>
        /// <param name="args"></param>
        protected override void OnInitializeRecord(InitializeRecordEventArgs args)
        {
            // The grid calls this for every record it initializes. The expansion and width steps
            // run for each record, while the initial-cell and label-fit steps are guarded by
            // flags.
            base.OnInitializeRecord(args);

            // アイテム初期化時にツリーを展開する
            if (args.Record != null && args.Record.HasChildren && this.IsAutoExpand)
            {
                // ExpandableFieldRecord and DataRecord each expose ChildRecords separately, so the
                // code tests both types.
                if (args.Record is ExpandableFieldRecord) { ((ExpandableFieldRecord)args.Record).ChildRecords.ExpandAll(false); }
                else if (args.Record is DataRecord) { ((DataRecord)args.Record).ChildRecords.ExpandAll(false); }
            }

            // 初期選択行が見つかった時

            if (!this.m_isSelectedInitialCell && this.Records != null && this.ActiveCell == null && 0 < this.Records.Count())
            {
                // An InitialSelectionCellIndex of -1 skips this step. Otherwise the cell at that
                // index in the first record becomes active, provided no cell is active yet. The
                // flag stops later records from moving it, until OnFieldLayoutInitialized resets
                // the flag.
                if (0 <= InitialSelectionCellIndex && InitialSelectionCellIndex <= this.Records.Count())
                {
                    var record = this.Records[0] as DataRecord;
                    if (record != null)
                    {
                        // 初期セル位置にカーソルを移動
                        this.ActiveCell = record.Cells[InitialSelectionCellIndex];

                        this.m_isSelectedInitialCell = true;
                    }
                }
            }

            //終了状態に復帰した場合の事を考慮して、レコード初期化でやります
            if (!this.isSettedLabelWidth && this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal && App.Doc != null)
            {
                // Label widths are fitted to the label text once per control instance, in
                // horizontal orientation, and only after App.Doc exists. isSettedLabelWidth is
                // never reset.
                this.SetAdjustedLabelWidth();
                this.isSettedLabelWidth = true;
            }

            // Language-based widths are assigned again for every initialized record. The
            // assignments write the same values each time.
            this.SetLanguageWidth(args);
            this.SetLanguageColumnsWidth(args);
        }

        /// <summary>
        /// レコード生成時
        /// </summary>
        /// <param name="args"></param>
        protected override void OnFieldLayoutInitialized(FieldLayoutInitializedEventArgs args)
        {
            // Resetting the flag before the base call lets the first record of a new field layout
            // receive the initial active cell again.
            this.m_isSelectedInitialCell = false;

            base.OnFieldLayoutInitialized(args);

            foreach (FieldLayout layout in this.FieldLayouts)
            {
                foreach (Field field in layout.Fields)
                {
                    // The exact type comparison leaves out types derived from TextField. Fields
                    // without a ValueConstraint get no byte-count rule.
                    if (field.GetType() == typeof(TextField))
                    {
                        //全てのフィールドに、バイトカウント上限のバリデーションを作成して設定しておく
                        if (field.ValueConstraint != null)
                        {
                            field.ValueConstraint.ValidationRules.Add(new ValidationRuleByteCount());
                        }
                    }
                }
            }

        }
        #endregion

        #region  XamGridEventProcess

        /// <summary>
        /// Previewイベント:PreviewKeyDownイベント
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // These key rules apply only while an active cell exists and is not in edit mode. Each
            // branch that sets Handled returns before the base handler, so the grid never sees
            // that key.
            if (this.ActiveCell != null && !this.ActiveCell.IsInEditMode)
            {
                #region 行削除
                // Delete is swallowed in every grid except the device list, where OnKeyDown
                // removes the device instead.
                if (e.Key == Key.Delete)
                {
                    if (EnabledContextMenuType != ContextMenuType.ForDeviceList)
                    {
                        e.Handled = true;
                        return;
                    }
                }
                #endregion

                #region 切り取り
                else if (e.Key == Key.X && this.IsKeyDown(KeyType.Ctrl))
                {
                    // Ctrl+X is swallowed so cells cannot be cleared by cutting.
                    e.Handled = true;
                    return;
                }
                #endregion

                #region 全てのセルを選択状態から移動する先のセルの選択状態を解除する
                // With AllowSelectWithCtrl off, Ctrl+arrow first empties m_listCell and every grid
                // selection. The move then starts from a single cell.
                if (!this.AllowSelectWithCtrl)
                {
                    if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down)
                    {
                        if (this.IsKeyDown(KeyType.Ctrl))
                        {
                            this.ClearSelectCells();
                        }
                    }
                }
                #endregion

                #region IMEが入力されたら、値を変更させる

                if (this.ActiveCell.Field.GetType() == typeof(TextField) || this.ActiveCell.Field.GetType() == typeof(ComboBoxField))
                {
                    // These IME-processed keys restore the cached selection and then start editing
                    // the active text or combo cell. Input through the IME can therefore edit the
                    // same selected cells as direct typing.
                    if (e.ImeProcessedKey == Key.ImeConvert || e.ImeProcessedKey == Key.OemCopy || e.ImeProcessedKey == Key.OemAuto || e.ImeProcessedKey == Key.OemEnlw)
                    {
                        this.RestoreSelectedCells();

                        CellValuePresenter.FromCell(this.ActiveCell)?.Editor?.StartEditMode();
                    }
                }

                #endregion

                #region 軸移動の制限

                // initialX is the first navigable column or row. An InitialSelectionCellIndex of
                // -1 counts as 0.
                int initialX = 0 <= this.InitialSelectionCellIndex ? this.InitialSelectionCellIndex : 0;

                // In vertical orientation, fields are columns. Right or Tab on the last generated
                // column and Left or Shift+Tab on column initialX are swallowed. For example, with
                // 5 generated columns, Right on column 4 does nothing.
                if (this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Vertical)
                {
                    // 選択軸が最終軸のとき
                    if (this.FieldLayouts[0].TotalColumnsGenerated - 1 == this.ActiveCell.Field.ActualPosition.Column)
                    {
                        // Shift is read from the current keyboard state through IsKeyDown rather
                        // than from the event's modifiers.
                        if (e.Key == Key.Right || (e.Key == Key.Tab && !this.IsKeyDown(KeyType.Shift)))
                        {
                            e.Handled = true;
                            return;
                        }
                    }

                    // 選択軸が初期軸のとき
                    else if (initialX == this.ActiveCell.Field.ActualPosition.Column)
                    {
                        if (e.Key == Key.Left || (e.Key == Key.Tab && this.IsKeyDown(KeyType.Shift)))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
                else
                {
                    // 選択軸が最終軸のとき
                    if (this.FieldLayouts[0].TotalRowsGenerated - 1 == this.ActiveCell.Field.ActualPosition.Row)
                    {
                        // In horizontal orientation, fields stack as rows. Down or Enter on the
                        // last generated row and Up on row initialX are swallowed. Shift+Tab is
                        // not limited here.
                        if (e.Key == Key.Down || (e.Key == Key.Return && !this.IsKeyDown(KeyType.Shift)))
                        {
                            e.Handled = true;
                            return;
                        }
                    }

                    // 選択軸が初期軸のとき
                    else if (initialX == this.ActiveCell.Field.ActualPosition.Row)
                    {
                        if (e.Key == Key.Up)
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }

                #endregion

                #region 「固定フィールド」に該当する行はスペースキー押下でcheckが実行されない
                // Space toggles a check-box cell's value directly, except in the record at
                // LastNotFixIndexOffset, whose check-box editors UpdateDisallowEditRecord has
                // disabled. A null value is left unchanged. The same toggle applies to an
                // IME-processed Space.
                if (this.ActiveCell.Field.GetType() == typeof(CheckBoxField) && this.ActiveCell.Record.Index != this.LastNotFixIndexOffset)
                {
                    if (e.Key == Key.Space || (e.Key == Key.ImeProcessed && e.ImeProcessedKey == Key.Space))
                    {
                        if (this.ActiveCell.Value as bool? != null)
                        {
                            if (this.ActiveCell.Value as bool? == true)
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
                #endregion
            }

            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// 選択アイテム変更中イベント
        /// </summary>
        /// <param name="args"></param>
        protected override void OnSelectedItemsChanging(SelectedItemsChangingEventArgs args)
        {
            base.OnSelectedItemsChanging(args);
        }

        /// <summary>
        /// 選択アイテム変更が完了したイベント
        /// </summary>
        /// <param name="args"></param>
        protected override void OnSelectedItemsChanged(SelectedItemsChangedEventArgs args)
        {
            // Any finished selection change marks m_listCell as stale, so the next
            // RestoreSelectedCells rebuilds it from SelectedItems.
            base.OnSelectedItemsChanged(args);

            if (this.EnabledContextMenuType == ContextMenuType.ForDeviceList && this.ActiveRecord != null)
            {
                // BaseType equal to LoggingDevice matches only items whose class derives directly
                // from LoggingDevice. A plain LoggingDevice instance, or a deeper subclass, does
                // not match.
                if (((Records[this.ActiveRecord.Index] as DataRecord).DataItem).GetType().BaseType == typeof(LoggingDevice))
                {
                    // 一度グラフの選択を外さないと、別のデバイスを選択したときにエラーが発生する
                    App.Doc.MainFrame.ChartView.SeriesPropertyChanged -= ChartControl.ChartView_SeriesPropertyChanged;
                    // The chart's series-change handler is detached before SeriesSelect and
                    // reattached afterwards, so it does not run for the selection made here.
                    var item = (Records[this.ActiveRecord.Index] as DataRecord).DataItem as LoggingDevice;
                    // Selecting a word device clears the bit-device grid's records, and selecting
                    // a bit device clears the word-device grid's. Only one of the two grids then
                    // shows a selection.
                    if (item.DeviceType != LoggingDevice.EnumDeviceType.BIT)
                    {
                        App.Doc.DeviceListVM.XamDataGridInViewForBitDevice.DeSelectAllRecords();
                    }
                    else
                    {
                        App.Doc.DeviceListVM.XamDataGridInViewForWordDevice.DeSelectAllRecords();
                    }
                    ChartControl.SeriesSelect(item.DevicePrimaryKey);
                    App.Doc.MainFrame.ChartView.SeriesPropertyChanged += ChartControl.ChartView_SeriesPropertyChanged;
                }
            }
            // Setting the flag after the device-list step means even the selection change made by
            // SeriesSelect leaves the cache marked stale.
            this.m_isChanegedSelection = true;
        }

        /// <summary>KeyShortcut用</summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            #region 範囲選択時の実行を無効にしているもの

            // These Shift and Ctrl combinations with A, B, C and T return before base.OnKeyDown,
            // so the grid skips them. Handled stays false, so the key keeps routing to ancestor
            // elements.
            if (e.Key == Key.A && this.IsKeyDown(KeyType.Shift)) { return; }

            if (e.Key == Key.B && this.IsKeyDown(KeyType.Shift)) { return; }

            if (e.Key == Key.C && this.IsKeyDown(KeyType.Shift)) { return; }

            if (e.Key == Key.A && this.IsKeyDown(KeyType.Ctrl)) { return; }

            if (e.Key == Key.B && this.IsKeyDown(KeyType.Ctrl)) { return; }

            if (e.Key == Key.T && this.IsKeyDown(KeyType.Ctrl)) { return; }

            if (e.Key == Key.A && this.IsKeyDown(KeyType.Shift) && this.IsKeyDown(KeyType.Ctrl)) { return; }

            if (e.Key == Key.B && this.IsKeyDown(KeyType.Shift) && this.IsKeyDown(KeyType.Ctrl)) { return; }

            if (e.Key == Key.T && this.IsKeyDown(KeyType.Shift) && this.IsKeyDown(KeyType.Ctrl)) { return; }

            #endregion

            // Ctrl+S and Ctrl+Tab also skip the grid without being handled, which leaves them free
            // for handlers further up the tree.
            if (e.Key == Key.S && this.IsKeyDown(KeyType.Ctrl))
            {
                return;
            }

            if (e.Key == Key.Tab && this.IsKeyDown(KeyType.Ctrl))
            {
                return;
            }

            if (this.ActiveCell != null)
            {
                if (!this.ActiveCell.IsInEditMode)
                {
                    // 編集ステータスでなければ
                    //　Shift + PageUp, PageDown, Left, Right操作は
                    //　状態的に何もない筈ので無効化する
                    if (this.DataGridExType == DataGridExTypes.AllowDirectEdit)
                    {
                        // In a horizontal direct-edit grid that has a selection, Shift with
                        // PageUp, PageDown, Left or Right is swallowed while no cell is being
                        // edited.
                        if (this.IsKeyDown(KeyType.Shift))
                        {
                            if (this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal)
                            {
                                if (this.SelectedItems.Count() > 0)
                                {
                                    switch (e.Key)
                                    {
                                        case Key.PageUp:

                                        case Key.PageDown:

                                        case Key.Left:

                                        case Key.Right:
                                            e.Handled = true;
                                            return;
                                    }
                                }
                            }
                        }
                    }

                    // F2 refreshes m_listCell first, so the edit that F2 starts can add the whole
                    // selection back in OnEditModeStarting.
                    if (e.Key == Key.F2)
                    {
                        // キーボードFキー2で編集する時に復元する
                        this.RestoreSelectedCells();
                    }

                    // 全選択実行
                    if (e.Key == Key.A && this.IsKeyDown(KeyType.Ctrl))
                    {
                        // Ctrl+A goes through SelectAllRecords, which does nothing unless
                        // SelectAllEnabled is set. The key is marked handled either way.
                        this.SelectAllRecords();
                        e.Handled = true;
                        return;
                    }

                    // Enterキー押下
                    else if (e.Key == Key.Return && !this.IsKeyDown(KeyType.Shift))
                    {
                        // Enter rebuilds the cached list first. With zero or one cached cell it
                        // moves down with CellBelow; with more, it steps forward through the
                        // selection and wraps around.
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
                    // Enter+Shiftキー押下
                    else if (e.Key == Key.Return && this.IsKeyDown(KeyType.Shift))
                    {
                        // With at most one cached cell, Shift+Enter moves up in vertical
                        // orientation. In horizontal orientation it moves up only when
                        // InitialSelectionCellIndex is above 0 and the active row is below it:
                        // with index 1, row 3 moves to row 2, while row 1 stays. Clearing
                        // SelectedItems.Cells drops the cell selection the command leaves behind.
                        if (this.m_listCell.Count() <= 1)
                        {
                            if (this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Vertical)
                            {
                                this.ExecuteCommand(DataPresenterCommands.CellAbove);
                                this.SelectedItems.Cells.Clear();
                            }
                            else
                            {
                                if (0 < this.InitialSelectionCellIndex)
                                {
                                    if (this.InitialSelectionCellIndex < this.ActiveCell.Field.ActualPosition.Row)
                                    {
                                        this.ExecuteCommand(DataPresenterCommands.CellAbove);
                                        this.SelectedItems.Cells.Clear();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With several cached cells, Shift+Enter steps backwards through the
                            // selection and wraps to its last cell.
                            this.RestoreSelectedCells();

                            this.MoveNextCell(Direction.Prev);

                        }
                        e.Handled = true;
                        return;
                    }
                    // Home + Ctrlキー押下
                    else if (e.Key == Key.Home && this.IsKeyDown(KeyType.Ctrl))
                    {
                        // Ctrl+Home goes to the first navigable cell of the whole grid, and Home
                        // alone to the first one in the current row or record.
                        this.MoveToHome(TargetArea.Grid);
                        e.Handled = true;
                        return;
                    }
                    // Homeキー押下
                    else if (e.Key == Key.Home && !this.IsKeyDown(KeyType.Ctrl))
                    {
                        if (this.ActiveCell != null)
                        {
                            this.MoveToHome(TargetArea.Row);
                            e.Handled = true;
                            return;
                        }
                    }
                    // End + Ctrlキー押下
                    else if (e.Key == Key.End && this.IsKeyDown(KeyType.Ctrl))
                    {
                        this.MoveToEnd(TargetArea.Grid);
                        e.Handled = true;
                        return;
                    }
                    // Endキー押下
                    else if (e.Key == Key.End && !this.IsKeyDown(KeyType.Ctrl))
                    {
                        if (this.ActiveCell != null)
                        {
                            this.MoveToEnd(TargetArea.Row);
                            e.Handled = true;
                            return;
                        }
                    }

                    // In horizontal orientation, Tab moves right and Shift+Tab moves left with the
                    // grid's commands. Vertical grids leave Tab to the base handler.
                    if (this.ViewSettings.Orientation != System.Windows.Controls.Orientation.Vertical)
                    {
                        // Tabキー押下
                        if (e.Key == Key.Tab && !this.IsKeyDown(KeyType.Shift))
                        {
                            this.ExecuteCommand(DataPresenterCommands.CellRight);
                            e.Handled = true;
                            return;
                        }
                        // Tab + Shiftキー押下
                        else if (e.Key == Key.Tab && this.IsKeyDown(KeyType.Shift))
                        {
                            this.ExecuteCommand(DataPresenterCommands.CellLeft);
                            this.SelectedItems.Cells.Clear();
                            e.Handled = true;
                            return;
                        }
                    }

                    // Number keys, the decimal point and minus start editing a NumericField, but
                    // only with no Shift, Ctrl or Alt held. The exact type check leaves out
                    // NumericField subclasses.
                    if (this.ActiveCell.Field.GetType() == typeof(NumericField))
                    {
                        if (
                            (Key.D0 <= e.Key && e.Key <= Key.D9
                             || Key.NumPad0 <= e.Key && e.Key <= Key.NumPad9
                             || e.Key == Key.OemPeriod || e.Key == Key.Decimal || e.Key == Key.OemMinus || e.Key == Key.Subtract)
                            && !this.IsKeyDown(KeyType.Shift) && !this.IsKeyDown(KeyType.Ctrl) && !this.IsKeyDown(KeyType.Alt)
                            )
                        {
                            this.RestoreSelectedCells();

                            CellValuePresenter.FromCell(this.ActiveCell)?.Editor?.StartEditMode();
                        }
                    }
                    else if ((this.ActiveCell.Field.GetType() == typeof(TextField)
                            || this.ActiveCell.Field.GetType() == typeof(ComboBoxField))
                            && (Key.D0 <= e.Key && e.Key <= Key.Z
                                || Key.NumPad0 <= e.Key && e.Key <= Key.Divide
                                || Key.Oem1 <= e.Key && e.Key <= Key.OemBackslash
                                || e.Key == Key.Space)
                                && !this.IsKeyDown(KeyType.Ctrl) && !this.IsKeyDown(KeyType.Alt)
                                )
                    {
                        // Letters, digits, OEM punctuation and Space start editing text and combo
                        // cells after the selection is restored. For a TextField, OnTextInput then
                        // replaces the editor text with the typed characters.
                        this.RestoreSelectedCells();

                        CellValuePresenter.FromCell(this.ActiveCell)?.Editor?.StartEditMode();
                    }
                }
                else
                {
                    // Tabキー押下
                    if (e.Key == Key.Tab)
                    {
                        // Tab during editing sets m_isEditStartTabKey. OnExecutingCommand then
                        // cancels the next grid command, OnEditModeStarting cancels the next edit
                        // start, and a validation error is swallowed. OnEditModeEnded clears the
                        // flag, as do the edit-start and validation-error paths.
                        this.m_isEditStartTabKey = true;
                    }
                }
            }
            else
            {
                // Home + Ctrlキー押下
                if (e.Key == Key.Home && this.IsKeyDown(KeyType.Ctrl))
                {
                    // With no active cell, only Ctrl+Home and Ctrl+End are handled.
                    this.MoveToHome(TargetArea.Grid);
                    e.Handled = true;
                    return;
                }

                // End + Ctrlキー押下
                if (e.Key == Key.End && this.IsKeyDown(KeyType.Ctrl))
                {
                    this.MoveToEnd(TargetArea.Grid);
                    e.Handled = true;
                    return;
                }
            }

            #region 機器一覧の専用機能
            // In the device list, Delete asks the data source to remove the active record's
            // device, identified by trigger number, device index and type. This requires
            // DataSource to be a DeviceListViewLoggingDeviceList. The base handler still runs
            // afterwards.
            if (this.ActiveRecord != null)
            {
                if (EnabledContextMenuType == ContextMenuType.ForDeviceList)
                {
                    // (DEL)キー
                    if (e.Key == Key.Delete)
                    {
                        var LoggingDevice = (Records[ActiveRecord.Index] as DataRecord).DataItem as LoggingDevice;
                        var TriggerNo = LoggingDevice.TriggerNo;
                        var DeviceNo = LoggingDevice.DeviceIndexNo;
                        var DeviceType = LoggingDevice.DeviceType;
                        (this.DataSource as DeviceListViewLoggingDeviceList).RemoveDevice(TriggerNo, DeviceNo, DeviceType);
                    }
                }
            }
            #endregion
            // Keys not returned above reach the grid's own handling.
            base.OnKeyDown(e);
        }

        protected override void OnPreviewMouseWheel(System.Windows.Input.MouseWheelEventArgs e)
        {
            // With scaling disabled, the override returns before calling the base implementation.
            if (!this.ScalingEnabled) { return; }
            // doFlag records whether a zoom step was accepted, so offsets are saved only after a
            // real scale change.
            bool doFlag = false;
            // Ctrlキーが押下されている場合はCtrl + Wheelイベントを行う
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // Every wheel notch changes the scale by 0.1 in either direction, whatever the
                // size of Delta. From 1.0, one notch up gives 1.1. Horizontal and vertical scale
                // move together.
                double hScale = this.LayoutTransform.Value.M11;
                double vScale = this.LayoutTransform.Value.M22;

                // Wheel上
                if (e.Delta > 0)
                {
                    hScale += 0.1;
                    vScale += 0.1;
                    if (hScale <= MaximumScale && vScale <= this.MaximumScale)
                    {
                        this.LayoutTransform = new System.Windows.Media.ScaleTransform(hScale, vScale);
                        doFlag = true;
                    }
                }
                // Wheel下
                else
                {
                    hScale -= 0.1;
                    vScale -= 0.1;
                    if (hScale >= MinimumScale && vScale >= this.MinimumScale)
                    {
                        this.LayoutTransform = new System.Windows.Media.ScaleTransform(hScale, vScale);
                        doFlag = true;
                    }
                }

                // In horizontal orientation, the clipped-record index and the horizontal offset
                // are saved after the transform is replaced. Layout has not rerun yet at that
                // point, so both values come from the layout before the new scale.
                if (doFlag)
                {
                    if (this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal)
                    {
                        //グリッドの表示を拡大、縮小する直前に、表示されている最後部の非固定列の位置を保持しておく
                        this.LastNotFixIndexOffset = this.GetNotFitRecordIndex();

                        //グリッドの表示を拡大、縮小させたとき、グリッドの表示の変更が終わった後、右側に
                        //スクロールしていた場合、左端の位置にスクロールさせるようにします。
                        this.lastHorizontalScrollOffset = this.ScrollInfo.ScrollOwner.HorizontalOffset;

                    }
                }
            }

            base.OnPreviewMouseWheel(e);
        }

        /// <summary>
        /// OnEditModeStartingを呼び出す前にOnCellActivatingが呼び出される
        /// その際に選択補間ハイライト表示を消して、OnEditModeStarting時には選択補間ハイライト表示を出している
        /// 選択状態の維持ができるのは、OnEditModeStartingしかない
        /// </summary>
        /// <param name="args"></param>
        protected override void OnEditModeStarting(EditModeStartingEventArgs args)
        {
            //チェックボックス以外の編集開始時に編集中フラグを立てる
            if (!(args.Editor is XamCheckEditor)) { this.isEditingCell = true; }

            // The double-click handler set this flag. Restoring the selection here lets an edit
            // started by double-click apply to every selected cell.
            if (this.m_isEditStartDoubleClick)
            {
                this.RestoreSelectedCells();
                this.m_isEditStartDoubleClick = false;
            }

            // Tabキーで移動している時にセルを編集するとき
            if (this.m_isEditStartTabKey)
            {
                // An edit start caused by Tab is cancelled, and the editing flag set just above is
                // cleared again.
                args.Cancel = true;
                args.Handled = true;
                this.m_isEditStartTabKey = false;
                this.isEditingCell = false;
            }

            // The cached cells are added back to SelectedItems.Cells so they stay highlighted
            // while one cell is edited. Clearing the flag afterwards keeps m_listCell as the cache
            // for this edit.
            this.SelectedItems.Cells.AddRange(this.m_listCell.ToArray());
            this.m_isChanegedSelection = false;

            List<Cell> listCells = new List<Cell>();
            listCells.AddRange(this.m_listCell);
            if (!listCells.Contains(args.Cell))
            {
                listCells.Add(args.Cell);
            }

            base.OnEditModeStarting(args);
        }



        /// <summary>
        /// 入力が終了した瞬間のイベント
        /// </summary>
        /// <param name="args"></param>
        protected override void OnEditModeEnding(EditModeEndingEventArgs args)
        {
            // When the change is accepted, the editor's value is written to every other cached
            // cell in the same field. Each write sets the data item's property whose name matches
            // the field name, through reflection. For example, with three selected cells in one
            // field, editing one to 5 sets the property on the other two items to 5. Any exception
            // ends the loop, and the edit still finishes.
            try
            {
                if (args.AcceptChanges)
                {
                    // 選択状態の編集中のセルを取得
                    var selectedCells = this.m_listCell.Where(x => x != args.Cell).Where(x => x.Field.Index == args.Cell.Field.Index);
                    foreach (var c in selectedCells)
                    {
                        //選択状態で入力を開始すると同じ値のCheckBoxでもValueは常に合っていないのでデータの内容だけを更新しています
                        c.Record.DataItem.GetType().GetProperty(c.Field.Name).SetValue(c.Record.DataItem, args.Editor.Value, null);
                    }
                }
            }
            catch (System.Exception) { }
            base.OnEditModeEnding(args);
        }

        protected override void OnEditModeEnded(EditModeEndedEventArgs args)
        {
            // The grid learns nothing from the reflection writes in OnEditModeEnding, so the
            // visible cells are refreshed to show them. Both edit flags are then cleared.
            base.OnEditModeEnded(args);

            // 表示中のセルを更新
            this.RefreshVisibleCells();

            // 編集が終了したら、Tabキー押下は無効
            this.m_isEditStartTabKey = false;

            this.isEditingCell = false;
        }

        /// <summary>
        /// コマンド実行中
        /// </summary>
        /// <param name="args"></param>
        protected override void OnExecutingCommand(ExecutingCommandEventArgs args)
        {
            // While the Tab flag is set, the command is cancelled. Setting ActiveCell to null and
            // then back forces the same cell to activate again, so Tab on a label still leaves the
            // next editable cell selected.
            if (this.m_isEditStartTabKey)
            {
                args.Cancel = true;
                args.Handled = true;

                // カレントセルの初期化を行うことでアクティブセルを決定し、
                // ラベル上でのTabキー押下でも次の編集セルを選択状態にする
                Cell cell = this.ActiveCell;
                this.ActiveCell = null;
                this.ActiveCell = cell;
                return;
            }
            base.OnExecutingCommand(args);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // The cell is recorded after the base handler runs. Without any button-down, the
            // bring-into-view handler can use this cell.
            this.m_OveredCellOnMouseButtonUp = this.GetOveredCell(e);
            if (this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                this.canDrag = false;
                this.isDrag = false;
            }

            // Clicking directly on a check-box cell's editor toggles the value. As with Space, the
            // record at LastNotFixIndexOffset is skipped, and a null value stays unchanged.
            if (this.ActiveCell != null && this.ActiveCell.Field.GetType() == typeof(CheckBoxField) &&
                Mouse.DirectlyOver == CellValuePresenter.FromCell(this.ActiveCell).Editor)
            {
                if (this.ActiveCell.Record.Index != this.LastNotFixIndexOffset)
                {
                    if (this.ActiveCell.Value as bool? != null)
                    {
                        if (this.ActiveCell.Value as bool? == true)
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

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // In a direct-edit grid, a Shift+click returns before the base handler, so the grid
            // gets no press and no drag tracking starts.
            if (this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                //範囲選択時、ドラッグ不可能にする
                if (this.IsKeyDown(KeyType.Shift)) { return; }
            }
            base.OnMouseLeftButtonDown(e);

            //ドラッグ可能だったら、ドラッグをオンにする処理
            Cell overedCell = this.GetOveredCell(e);
            // A press on a non-fixed cell allows dragging and clears the active state of the
            // previously active cell. It uses the presenter when one is realized, and the cell
            // otherwise. A press on a fixed cell only allows dragging.
            if (overedCell != null && !overedCell.Field.IsFixed && this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                canDrag = true;
                if (previousActiveCell != null)
                {
                    var cell = CellValuePresenter.FromCell(previousActiveCell);
                    if (cell != null)
                    {
                        cell.IsActive = false;
                    }
                    else
                    {
                        previousActiveCell.IsActive = false;
                    }
                }
            }
            else if (overedCell != null && this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                //デバイスの選択変更したり、チャートビューでの選択軸を切り替えられるようにする
                canDrag = true;
            }
        }

        #region canDragをfalseにする匿名処理の代替
        /// <summary>
        /// ドラッグ時の処理を実施
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // During a horizontal drag, moves over cells whose click action is SelectCell are
            // handled and kept from the base grid, so its drag selection does not extend over
            // them.
            if (this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                if (this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal && this.isDrag)
                {
                    var mousePoint = PointToScreen(e.MouseDevice.GetPosition(this));
                    var nearCell = this.GetOveredCell(mousePoint);
                    if (nearCell != null && nearCell.Field.CellClickActionResolved == CellClickAction.SelectCell)
                    {
                        e.Handled = true;
                        return;
                    }
                }

                // The first move after a press that allowed dragging turns on isDrag, which
                // OnCellActivating and the scroll handler then read.
                if (canDrag)
                {
                    isDrag = true;
                }
            }

            base.OnMouseMove(e);
        }
        #endregion
        /// <summary>
        /// マウスの右ボタンが離されたタイミング
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseRightButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            this.m_OveredCellOnMouseButtonUp = this.GetOveredCell(e);
            // The menu is blocked by default. It stays blocked when the left button is still held
            // during a right-button release.
            this.isAllowContextMenuOpen = false;
            if (e.LeftButton == MouseButtonState.Pressed) { return; }

            //ドラッグ中のときにコンテクストメニューを表示したい時に不要な操作を無くす
            this.isDrag = false;

            // デバイスリスト用のコンテキストメニューはバインドする
            if (this.EnabledContextMenuType == ContextMenuType.ForDeviceList)
            {
                this.isAllowContextMenuOpen = true;
                return;
            }

            // Outside the device list, the menu opens only over a non-fixed cell. Selections are
            // cleared first, so the cell becomes the only active target for the menu's copy items.
            var payload = this.m_OveredCellOnMouseButtonUp;
            if (payload != null && !payload.Field.IsFixed)
            {
                this.SelectedItems.Cells.Clear();
                this.SelectedItems.Records.Clear();
                // コンテクストメニューを開くときに、いまいるセルをactiveにする
                payload.IsActive = true;
                this.isAllowContextMenuOpen = true;
            }
        }

        protected override void OnCellDeactivating(CellDeactivatingEventArgs args)
        {
            // The cell losing activation is remembered, so OnCellActivating and
            // OnMouseLeftButtonDown can restore or clear its active state.
            if (this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                this.previousActiveCell = this.ActiveCell;
            }
            base.OnCellDeactivating(args);
        }

        /// <summary>
        /// 他のセルが編集中でもActiveになった瞬間(キーボード移動時や
        /// クリックして状態がErrorでない場合)に呼ばれる
        /// </summary>
        /// <param name="args"></param>
        protected override void OnCellActivating(CellActivatingEventArgs args)
        {
            if (this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal)
            {
                if (this.DataGridExType == DataGridExTypes.AllowDirectEdit)
                {
                    // While dragging horizontally into another record, the activation is marked
                    // handled and ActiveCell goes back to the previous cell, which keeps
                    // activation within one record. When the target field index is 1, that
                    // restored cell is then deactivated.
                    if (this.previousActiveCell != null && this.isDrag && this.previousActiveCell.Record.Index != args.Cell.Record.Index)
                    {
                        args.Handled = true;
                        this.ActiveCell = this.previousActiveCell;
                        if (args.Cell.Field.Index == 1)
                        {
                            this.ActiveCell.IsActive = false;
                        }
                    }
                    else if (this.previousActiveCell != null)
                    {
                        // In every other horizontal direct-edit case, the previous cell's active
                        // state is cleared, on its presenter if one is realized.
                        var cell = CellValuePresenter.FromCell(this.previousActiveCell);
                        if (cell != null)
                        {
                            cell.IsActive = false;
                        }
                        else
                        {
                            this.previousActiveCell.IsActive = false;
                        }
                    }
                }
            }
            base.OnCellActivating(args);
        }

        /// <summary>
        /// 他のセルが編集中でもActiveになった瞬間(キーボード移動時や
        /// クリックして状態がErrorでない場合)のあとに呼ばれる
        /// </summary>
        /// <param name="args">イベント引数</param>
        protected override void OnCellActivated(CellActivatedEventArgs args)
        {
            base.OnCellActivated(args);

            ShowGuidance();
        }

        /// <summary>
        /// セル変更時のイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        protected void OnCellChanged_UpdateBindingOnCellEdited(object sender, CellChangedEventArgs e)
        {
            // Combo and check editors commit each change at once through SetCellValue. Other
            // editors still commit when editing ends.
            if (this.IsUpdateBindingOnCellEdited)
            {
                // The active record is marked selected after any cell change, so ActiveRecord has
                // to be set when a change arrives.
                if (e.Editor is XamComboEditor || e.Editor is XamCheckEditor)
                {
                    e.Cell.Record.SetCellValue(e.Cell.Field, e.Editor.Value, true);
                }
            }
            // 変更したらレコードを選択状態にする
            this.ActiveRecord.IsSelected = true;
        }
        #endregion
        #region PrivatePreviewEventProcess
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            // 無効なセル要素を選択できなくする
            var cell = this.GetOveredCell(e);
            if (cell != null)
            {
                // Clicks on a disabled cell that has no editor are swallowed, so it cannot become
                // active.
                if (cell.IsEnabled == false && CellValuePresenter.FromCell(cell).Editor == null)
                {
                    e.Handled = true;
                    return;
                }
            }

            // When InitialSelectionCellIndex is above 0, clicking the first field's header selects
            // everything.
            if (0 < this.InitialSelectionCellIndex)
            {
                var hitElement = this.InputHitTest(e.GetPosition(this)) as IInputElement;
                if (hitElement != null)
                {
                    // The header is recognized by comparing label text. The hit element may be the
                    // header's TextBlock, or a Border whose templated parent is a LabelPresenter
                    // with the same label, so any field with the same label text also matches.
                    string headerText = this.FieldLayouts[0].Fields[0].Label.ToString();
                    if (hitElement.GetType() == typeof(TextBlock) && (hitElement as TextBlock).Text == headerText)
                    {
                        SelectAllRecords();
                        e.Handled = true;
                        return;
                    }
                    if (hitElement.GetType() == typeof(Border))
                    {
                        LabelPresenter lp = (hitElement as Border).TemplatedParent as LabelPresenter;
                        if (lp != null && lp.Field.Label.ToString() == headerText)
                        {
                            SelectAllRecords();
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// テキスト入力イベント
        /// XamLabelなどの1行テキスト項目のフィールドをアクティブセルにしたときに、入力された文字で値が上書きされ編集開始される
        /// </summary>
        /// <param name="e">TextInputEventArgs</param>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            this.RestoreSelectedCells();
            // Text typed on an active TextField that is not being edited starts edit mode with the
            // selection restored.
            if (this.ActiveCell != null && !this.ActiveCell.IsInEditMode && this.ActiveCell.Field.GetType() == typeof(TextField))
            {
                CellValuePresenter presenter = CellValuePresenter.FromCell(this.ActiveCell);
                if (presenter != null && presenter.Editor != null)
                {
                    presenter.Editor.StartEditMode();
                    // The typed text replaces the old value. Typing "7" on a cell holding "123"
                    // leaves "7" in the editor.
                    presenter.Editor.Text = e.Text;
                }
            }
        }

        #endregion
        #region PreviewEventProcess

        /// <summary>
        /// Double-clicks with the right button, or on a scroll bar, are swallowed before the base
        /// handler.
        /// </summary>
        protected override void OnPreviewMouseDoubleClick(System.Windows.Input.MouseButtonEventArgs e)
        {
            // 右クリック防止
            if (e.ChangedButton == System.Windows.Input.MouseButton.Right)
            {
                e.Handled = true;
                return;
            }

            // スクロールバー上でのダブルクリックは無効
            if (CommonFunc.FindParent(e.OriginalSource as DependencyObject, "ScrollBar") != null)
            {
                e.Handled = true;
                return;
            }
            base.OnPreviewMouseDoubleClick(e);

            // In a direct-edit grid, a double-click on an enabled ValueEditor sets a flag that
            // OnEditModeStarting uses to restore the multi-cell selection.
            if (this.DataGridExType == DataGridExTypes.AllowDirectEdit)
            {
                // ダブルクリック編集開始
                var valueEditor = e.Source as ValueEditor;
                if (valueEditor != null && valueEditor.IsEnabled)
                {
                    this.m_isEditStartDoubleClick = true;
                }
            }
            else if (this.DataGridExType == DataGridExTypes.DisAllowDirectEdit && this.EnabledContextMenuType == ContextMenuType.ForDeviceList)
            {
                //ダブルクリック 機器の移動 + 機器を何も登録されていない行以外をダブルクリックしたときに移動させる
                if (this.m_OveredCellOnMouseButtonUp == null)
                {
                    // A double-click away from any cell opens registration of a new device. The
                    // count passed is the total of word/dword and bit devices over every trigger
                    // condition: three triggers with 4 word and 2 bit devices each give 18. The
                    // cast to ushort keeps only the low 16 bits of that total.
                    int allDeviceNum = 0;
                    foreach (var listData in App.Doc.TriggerConditionDataList)
                    {
                        allDeviceNum += listData.DeviceListForWordAndDword.Count();
                        allDeviceNum += listData.DeviceListForBit.Count();
                    }
                    App.Doc.MainFrameVM.ExecuteDeviceRegist(null, (ushort)allDeviceNum, App.Doc.DeviceListVM.TriggerNo);
                }
                else
                {
                    // A double-click on a device row opens the registration dialog for that row's
                    // device. It needs an active record.
                    if (ActiveRecord == null)
                    {
                        return;
                    }
                    var item = (Records[ActiveRecord.Index] as DataRecord).DataItem as LoggingDevice;
                    // The item is cast with as, so the row's data has to be a LoggingDevice.
                    App.Doc.MainFrameVM.ExecuteDeviceRegist(item, item.DeviceIndexNo);
                }
            }
        }

        #endregion
        #region XamGridEvents

        /// <summary>
        /// エディタ値入力エラー発生時のイベント
        /// </summary>
        /// <param name="args"></param>
        protected override void OnEditModeValidationError(EditModeValidationErrorEventArgs args)
        {
            // Tabキー押下時のエラー
            if (this.m_isEditStartTabKey)
            {
                // A validation error during a Tab move is swallowed with an empty message and no
                // base call, and the flag is cleared.
                this.m_isEditStartTabKey = false;
                args.Handled = true;
                args.ErrorMessage = string.Empty;
                return;
            }

            base.OnEditModeValidationError(args);
        }

        /// <summary>
        /// クリップボード貼り付け処理開始直前のイベント
        /// </summary>
        /// <param name="args">イベント引数</param>
        protected override void OnClipboardPasting(ClipboardPastingEventArgs args)
        {
            base.OnClipboardPasting(args);

            this.initialCellValueDictionary.Clear();
            List<Cell> listCells = new List<Cell>();
            foreach (Cell cell in this.SelectedItems.Cells)
            {
                listCells.Add(cell);
            }
            if (this.ActiveCell != null && !listCells.Contains(this.ActiveCell))
            {
                listCells.Add(this.ActiveCell);
            }
        }

        /// <summary>
        /// グリッドを全スクロールしたときの表示固定領域の変更イベント
        /// </summary>
        /// <param name="args"></param>
        protected override void OnRecordsInViewChanged(RecordsInViewChangedEventArgs args)
        {
            // Handlers are attached here because the scroll panel is available once records are in
            // view. Detaching before attaching keeps a single subscription even though this
            // override runs many times.
            base.OnRecordsInViewChanged(args);

            if (this.ScrollInfo != null && this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal)
            {
                var gridView = this.ScrollInfo as GridViewPanelFlat;

                // In horizontal orientation, ScrollInfo is taken to be a GridViewPanelFlat here,
                // without a null check.
                gridView.RequestBringIntoView -= OnRequestBringIntoView_NotFixScrollCancel;
                gridView.RequestBringIntoView += OnRequestBringIntoView_NotFixScrollCancel;

                if (this.DataGridExType == DataGridExTypes.AllowDirectEdit)
                {
                    gridView.ScrollOwner.ScrollChanged -= OnScrollChanged_OutSideScrollCancel;
                    gridView.ScrollOwner.ScrollChanged += OnScrollChanged_OutSideScrollCancel;
                }
            }

            // The clipped record and the offset are saved whenever the set of records in view
            // changes. The bring-into-view handler scrolls back to this offset.
            this.LastNotFixIndexOffset = this.GetNotFitRecordIndex();

            //
            // グリッドを横スクロールするときに、最終行まで表示されていなくても表示領域の最右部まで
            // スクロールするのを防止
            //
            // 列状態では全スクロールする前の状態にする
            this.lastHorizontalScrollOffset = this.ScrollInfo.ScrollOwner.HorizontalOffset;
        }

        /// <summary>
        /// Both values are taken before the base call, so they reflect the layout at the old size.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo info)
        {
            //グリッドの表示サイズが変わる直前に、表示されている最後部の非固定列の位置を保持しておく
            this.LastNotFixIndexOffset = this.GetNotFitRecordIndex();

            //グリッドの表示を拡大、縮小させたとき、グリッドの表示の変更が終わった後、右側に
            //スクロールしていた場合、左端の位置にスクロールさせるようにします。
            if (this.ScrollInfo != null && this.ScrollInfo.ScrollOwner != null)
            {
                this.lastHorizontalScrollOffset = this.ScrollInfo.ScrollOwner.HorizontalOffset;
            }

            base.OnRenderSizeChanged(info);
        }

        /// <summary>
        /// コマンド実行終了イベント(コピー or 貼り付けが行われたは分かるが
        /// 貼り付けられたかまではできないので貼り付けが使用不可な場合でも終了コマンドが
        /// 呼ばれる)
        /// </summary>
        /// <param name="args">イベント引数</param>
        protected override void OnExecutedCommand(ExecutedCommandEventArgs args)
        {
            // After any Paste command, even one that pasted nothing, AllowEdit is restored and the
            // cell selection is cleared.
            base.OnExecutedCommand(args);
            if (args.Command.Name == "Paste")
            {
                this.OnPasteCommandEnd();
            }
        }

        /// <summary>
        /// コンテクストメニューが開くイベント
        /// </summary>
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // A blocked menu is marked handled, but the item states are still updated and the base
            // method still runs.
            if (!this.isAllowContextMenuOpen) { e.Handled = true; }

            //メニューの表示状態を結果表示状態による条件で変更
            if (this.ContextMenu == null) { return; }

            foreach (MenuItem payload in this.ContextMenu.Items)
            {
                if (payload.CommandParameter is ContextMenuCommandType)
                {
                    ContextMenuCommandType commandType = (ContextMenuCommandType)payload.CommandParameter;
                    CellValuePresenter presenter = null;
                    switch (commandType)
                    {
                        case ContextMenuCommandType.RemoveDevice:
                            // Remove is enabled only when a cell was under the pointer at the last
                            // release. That cell also becomes the active cell, which
                            // MenuItem_Click reads.
                            if (this.m_OveredCellOnMouseButtonUp != null)
                            {
                                this.ActiveCell = this.m_OveredCellOnMouseButtonUp;
                                payload.IsEnabled = true;
                            }
                            else
                            {
                                payload.IsEnabled = false;
                            }
                            break;
                        case ContextMenuCommandType.RegistDevice:

                            payload.IsEnabled = true;
                            break;
                        case ContextMenuCommandType.SingleAxisCopy:
                            // With no active cell, the event is marked handled, which suppresses
                            // the menu. Axis copy needs more than one record and a realized
                            // presenter.
                            if (this.ActiveCell == null) { e.Handled = true; break; }
                            presenter = CellValuePresenter.FromCell(this.ActiveCell);
                            if (this.Records.Count <= 1 || presenter == null)
                            {
                                payload.IsEnabled = false;
                            }
                            else
                            {
                                payload.IsEnabled = true;
                            }
                            break;
                        case ContextMenuCommandType.SingleItemCopy:
                            if (this.ActiveCell == null) { e.Handled = true; break; }
                            presenter = CellValuePresenter.FromCell(this.ActiveCell);
                            // Value-only copy also needs the presenter and its editor to exist and
                            // be enabled.
                            if (this.Records.Count <= 1 || presenter == null || !presenter.IsEnabled || presenter.Editor == null || !presenter.Editor.IsEnabled)
                            {
                                payload.IsEnabled = false;
                            }
                            else
                            {
                                payload.IsEnabled = true;
                            }
                            break;
                        default:
                            continue;
                    }
                }
            }
            base.OnContextMenuOpening(e);
        }

        #endregion

        #endregion

        #region LabelResize Event
        /// <summary>
        /// Ending a resize needs isLabelWidthChanging. Without it, the override cursor is just
        /// cleared.
        /// </summary>
        protected void ActiveWindow_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!this.isLabelWidthChanging)
            {
                Mouse.OverrideCursor = null;
                return;
            }

            // The horizontal movement since preLabelX is measured in screen coordinates.
            Point mousePoint = e.GetPosition(this);
            double overfSet = this.PointToScreen(mousePoint).X - this.preLabelX;
            // The label width is converted to screen units by multiplying by the scale, and the
            // movement is added. For example, width 100 at scale 1.5 is 150; a 30-pixel drag gives
            // 180.
            double nowWidth = this.FieldLayouts[0].Fields[0].LabelWidthResolved * this.LayoutTransform.Value.M11 + overfSet;

            // When the second field has an empty name, the new width may not drop below that
            // field's label width. If it would, the resize is abandoned.
            if (this.FieldLayouts[0].Fields[1].Name == string.Empty)
            {
                if (nowWidth - this.FieldLayouts[0].Fields[1].Settings.LabelWidth * this.LayoutTransform.Value.M11 < 0)
                {
                    Mouse.OverrideCursor = null;
                    this.isLabelWidthChanging = false;
                    return;
                }
            }
            // The result is divided by the scale, giving 120 in the example above, with a floor of
            // 10.
            nowWidth /= this.LayoutTransform.Value.M11;
            if (nowWidth < 10)
            {
                nowWidth = 10;
            }
            this.FieldLayouts[0].Fields[0].Settings.LabelWidth = nowWidth;

            if (this.FieldLayouts[0].Fields[1].Name == string.Empty)
            {

                // With an unnamed second field, the third field's label gets the remainder. A
                // first label of 120 and a second of 40 leave 80.
                this.FieldLayouts[0].Fields[2].Settings.LabelWidth = nowWidth - this.FieldLayouts[0].Fields[1].Settings.LabelWidth;
            }

            this.preLabelX = 0.0;
            Mouse.OverrideCursor = null;

            this.isLabelWidthChanging = false;
        }

        /// <summary>
        /// Leaving the window resets the start position, the cursor and the drag flag, so a resize
        /// cannot finish with a stale start point.
        /// </summary>
        protected void ActiveWindow_MouseLeave(object sender, MouseEventArgs e)
        {

            this.preLabelX = 0.0;
            Mouse.OverrideCursor = null;
            this.isLabelWidthChanging = false;
        }
        #endregion

        #region private Event

        /// <summary>
        /// 閉じるが押下されたイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ActiveWindow_Closed(object sender, EventArgs e)
        {
            // Dispose runs before the handler detaches itself from the window, so sender must be a
            // Window.
            this.Dispose();

            ((Window)sender).Closed -= ActiveWindow_Closed;
        }

        /// <summary>
        /// ShiftAllInitializeされたスクロールバー上にマウスがない場合は、スクロールさせないようにしている。
        /// そのドラッグ中のスクロールは行うがマウス移動すると、不意にスクロールが発生してしまうので、
        /// そのフラグをはじめスクロールが始まったあとではなく、Previewスクロール開始直前に入れてしまって
        /// 止めている
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnScrollChanged_OutSideScrollCancel(object sender, ScrollChangedEventArgs e)
        {
            // This acts only during a horizontal drag with the pointer outside the scroll owner.
            // The first scroll change is undone by scrolling back by HorizontalChange: an offset
            // moved from 200 to 260 goes back to 200.
            if (this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal &&
                !this.ScrollInfo.ScrollOwner.IsMouseOver &&
                this.isDrag)
            {
                if (!this.lastScrollBarMoveCancel)
                {
                    // The scroll back raises ScrollChanged again. The toggle makes that second
                    // event be marked handled, and resets the toggle instead of reverting again.
                    this.ScrollInfo.ScrollOwner.ScrollToHorizontalOffset(e.HorizontalOffset - e.HorizontalChange);

                    this.lastScrollBarMoveCancel = true;
                }
                else
                {
                    e.Handled = true;
                    this.lastScrollBarMoveCancel = false;
                }
            }
        }

        #region CopyAndPaste

        /// <summary>
        /// コピー完了イベントハンドラ
        /// Grid内の行選択をセル選択に変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnExecutingCommand_PrepatationCopyAndPaste(object sender, Infragistics.Windows.Controls.Events.ExecutingCommandEventArgs e)
        {
            // Copy and Paste act on cells, so record selections are converted first. Paste also
            // re-arms the one-time paste error dialog.
            if (e.Command.Name == "Copy" || e.Command.Name == "Paste")
            {
                this.ConvertSelectedRecordToCell();
            }
            if (e.Command.Name == "Paste")
            {
                this.isShowPastingErrorDialog = true;
            }
            // The list is emptied before every command, not only before clipboard commands.
            this.allowEditChangedFieldList.Clear();
        }
        #endregion

        /// <summary>
        /// グリッド内での行選択時のスクロールを防ぐ
        /// 参考:https://infragistics.com/support/forums/t/230962.aspx
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRequestBringIntoView_NotFixScrollCancel(object sender, RequestBringIntoViewEventArgs e)
        {
            // 初期化が終了していない場合はDoNothing
            if (App.Doc == null) { return; }
            base.GetCellsInView();

            // 列数が足りなくて、グリッドの表示の最右部より右側がグレーの表示なら強制的に列状態なので
            // ラベル固定行移動のさせないためのガードする
            if (this.LastNotFixIndexOffset <= 0) { return; }
            // Nothing is done while the clipped-record index is 0 or -1.
            if (this.ActiveRecord != null)
            {
                // ラベル固定行への移動は無効にする
                if (this.ActiveRecord.Index == this.LastNotFixIndexOffset && !this.isEditingCell)
                {
                    // When the active record is the clipped one and no cell is being edited, the
                    // view scrolls back to the saved offset. This cancels the scroll the grid made
                    // to bring that record into view.
                    this.ScrollInfo.ScrollOwner.ScrollToHorizontalOffset(this.lastHorizontalScrollOffset);
                }
            }
            else if (this.m_OveredCellOnMouseButtonUp != null)
            {
                // 範囲コピー時、コピー範囲が固定ラベル行と重なった時も移動させないようにする
                this.ActiveRecord = this.m_OveredCellOnMouseButtonUp.Record;
                // With no active record, the record of the last released cell becomes active and
                // gets the same check.
                if (this.ActiveRecord.Index == this.LastNotFixIndexOffset && !this.isEditingCell)
                {
                    this.ScrollInfo.ScrollOwner.ScrollToHorizontalOffset(this.lastHorizontalScrollOffset);
                }
            }
        }
        #endregion

        #region Event

        /// <summary>
        /// 無効なセルの編集開始をキャンセルする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEditModeStarting_CancelEdit(object sender, Infragistics.Windows.DataPresenter.Events.EditModeStartingEventArgs e)
        {
            // A cell whose presenter or editor is disabled cannot enter edit mode. The cell must
            // have a realized presenter with an editor.
            var cvp = CellValuePresenter.FromCell(e.Cell);
            if (cvp.Editor.IsEnabled == false || cvp.IsEnabled == false)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// クリップボードにコピーが行われる直前の任意値変換イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void OnClipboardCopying_SwitchingValue(object sender, ClipboardCopyingEventArgs e)
        {
        }

        /// <summary>
        /// クリップボード操作時のエラー通知イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void OnClipboardOperationError(object sender, ClipboardOperationErrorEventArgs e)
        {
            // A COM exception with the error code named in the trailing comment is handled without
            // a message, and the checks below still run.
            COMException ce = e.Exception as COMException;
            if (ce != null)
            {
                if (ce.ErrorCode == unchecked((int)0x800401D0)) // CLIPBRD_E_CANT_OPEN
                {
                    e.Handled = true;
                    e.DisplayErrorMessage = false;
                }
            }
            // With the suppression flag set, no error message appears, neither the grid's nor the
            // custom paste dialog.
            if (this.IsDisabledClipboardOperationError) { e.DisplayErrorMessage = false; return; }

            // Paste errors replace the grid's message with one Yes/No dialog per paste.
            // isShowPastingErrorDialog stops later per-cell errors in the same paste from
            // prompting again.
            if (e.Operation == ClipboardOperation.Paste)
            {
                // 編集できないセルにペーストを行った際にエラーメッセージを表示しない
                e.DisplayErrorMessage = false;

                // 貼り付けが失敗した際に表示するメッセージ
                if (this.isShowPastingErrorDialog)
                {
                    // Answering No stops the paste and restores the changed fields at once.
                    if (MessageBox.Show(Properties.Resources.TC1000_00_02060 + Environment.NewLine + Environment.NewLine
                                        + Properties.Resources.TC1000_00_02070, "CMTimeChart", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.No)
                    {
                        e.Action = ClipboardErrorAction.Stop;
                        this.OnPasteCommandEnd();
                    }
                    else
                    {
                        // Answering Yes lets the paste continue. The restore is posted at
                        // Background priority, so it runs after the rest of the paste has been
                        // dispatched.
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(() => { this.OnPasteCommandEnd(); }), System.Windows.Threading.DispatcherPriority.Background);
                    }
                    isShowPastingErrorDialog = false;
                }
            }

        }

        /// <summary>
        /// クリップボード貼り付け時の確認イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void OnClipboardPasting_CancelPaste(object sender, ClipboardPastingEventArgs e)
        {
            //アクティブセルがNULLの時がある
            if (this.ActiveCell == null)
            {
                // A paste without an active cell is cancelled.
                e.Cancel = true;
                return;
            }

            //入力できないセルへのペーストを防ぐ
            else if (e.Values.Count() == 1)
            {
                // 1つのみ選択されている時
                var cvp = CellValuePresenter.FromCell(this.ActiveCell);
                // When a single value is pasted, it is refused if the active cell's presenter or
                // editor is disabled.
                if (cvp.IsEnabled == false || (cvp.Editor != null && cvp.Editor.IsEnabled == false))
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                // 複数選択されているとき
                // 選択アイテムが存在しない場合はペーストを無効
                if (this.SelectedItems.Cells.Count == 0 && (this.SelectedItems.Fields.Count > 0 | this.SelectedItems.Records.Count > 0))
                {
                    return;
                }
                else if (this.SelectedItems.Cells.Count == 0)
                {
                    e.Cancel = true;
                    return;
                }

                // ペーストしてくる値を選択されているセルに貼り付ける
                // 貼り付け先カラムを作成
                Dictionary<Cell, object> selectedValueMap = new Dictionary<Cell, object>();

                // レイアウトの最小インデックスを取得
                int basisFieldIndex = int.MaxValue;
                // The base position is the smallest field index and the smallest record index
                // among the selected cells. Cells at field 3 / record 5 and field 2 / record 7
                // give field 2 and record 5, a corner that may not itself be selected.
                int basisRecordIndex = int.MaxValue;
                foreach (Cell cell in this.SelectedItems.Cells)
                {
                    if (cell.Field.Index < basisFieldIndex)
                    {
                        basisFieldIndex = cell.Field.Index;
                    }
                    if (cell.Record.Index < basisRecordIndex)
                    {
                        basisRecordIndex = cell.Record.Index;
                    }
                }

                // These are the cells of the base record that the pasted columns cover, from the
                // base field through base + FieldCount - 1.
                List<Cell> selectedCell = (from cell in (this.Records[basisRecordIndex] as DataRecord).Cells where cell.Field.Index >= basisFieldIndex && cell.Field.Index < basisFieldIndex + e.Values.FieldCount select cell).ToList();

                // 選択されているセルの値を退避
                foreach (Cell cell in from cell in (this.Records[basisRecordIndex] as DataRecord).Cells where this.changeOtherEnabledPropertyNames.Contains(cell.Field.Name) where selectedCell.Contains(cell) select cell)
                {

                    // For covered cells whose field name is listed in
                    // changeOtherEnabledPropertyNames and that are enabled, the current value is
                    // saved. The cell then briefly takes the incoming value, read through the
                    // holder's non-public OriginalValue property.
                    var cellValuePresenter = CellValuePresenter.FromCell(cell);
                    if (cellValuePresenter.IsEnabled)
                    {
                        if (cellValuePresenter.Editor == null || cellValuePresenter.Editor.IsEnabled)
                        {
                            // Reflection is used because OriginalValue is not public. When the
                            // property is missing, the cell is skipped.
                            PropertyInfo property = e.Values[cell].GetType().GetProperty("OriginalValue", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.SetField);
                            if (property != null)
                            {
                                selectedValueMap.Add(cell, cell.Value);
                                cell.Value = property.GetValue(e.Values[cell], null);
                            }
                        }
                    }
                }

                // ペーストを行うセルの入力を許可しない
                for (int valueIndex = 0; valueIndex < e.Values.Count(); valueIndex++)
                {
                    // 非バインド、非表示のフィールドは除外する
                    var exileCount = this.FieldLayouts[0].Fields.Where((x) => x.Index >= basisFieldIndex && x.Index <= basisFieldIndex + valueIndex).Where((x) => (x.BindingType == BindingType.Unbound || x.Visibility != System.Windows.Visibility.Visible)).Count();
                    // The target field index skips unbound or hidden fields in the range. With
                    // base 2 and value index 1 and field 3 hidden, one field is skipped, giving
                    // field 4. Only the base record's cells are examined.
                    Cell cell = (from x in (this.Records[basisRecordIndex] as DataRecord).Cells where x.Field.Index == basisFieldIndex + valueIndex + exileCount select x).FirstOrDefault();
                    if (cell != null)
                    {
                        var cellValuePresenter = CellValuePresenter.FromCell(cell);
                        // A disabled target cell has its field's AllowEdit set to false, so the
                        // grid skips that field during the paste. The field is recorded so that
                        // OnPasteCommandEnd can undo the change.
                        if (cell.IsEnabled == false || (cellValuePresenter != null && cellValuePresenter.Editor != null && cellValuePresenter.Editor.IsEnabled == false))
                        {
                            if (cell.Field.AllowEdit != false)
                            {
                                cell.Field.AllowEdit = false;
                                this.allowEditChangedFieldList.Add(cell.Field);
                            }
                        }
                    }
                }

                // 退避した値を再度入力
                foreach (Cell cell in selectedValueMap.Keys)
                {
                    // The saved values are written back. Record.Tag holds the marker string only
                    // while each write happens and is cleared afterwards.
                    cell.Record.Tag = "Don't Update Input Range.";
                    object value = selectedValueMap[cell];
                    cell.Value = value;
                    cell.Record.Tag = null;
                }
            }
        }

        /// <summary>
        /// クリップボード貼り付け時の値変換イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void OnClipboardPasting_ValueConvert(object sender, ClipboardPastingEventArgs e)
        {
            // 小数点以下の"0"を除去する
            foreach (CellValueHolder valueHolder in e.Values)
            {
                // Null holders are skipped.
                if (valueHolder != null)
                {
                    string value = valueHolder.Value.ToString();
                    string newValue = string.Empty;

                    // 小数点以下の"0"の場合は除去
                    decimal cValue;
                    // Only display-text values that parse as decimal and contain a "." are
                    // changed. "100" stays as it is.
                    if (decimal.TryParse(value, out cValue) && value.Contains(".") && valueHolder.IsDisplayText)
                    {
                        // The value is scanned from the end: trailing zeros are dropped, and a
                        // bare point goes too. "12.500" becomes "12.5", "3.000" becomes "3" and
                        // "10.0" becomes "10".
                        for (int i = value.Length; i > 0; i--)
                        {
                            if (value[i - 1] == '.')
                            {
                                newValue = value.Substring(0, i - 1);
                                break;
                            }
                            if (value[i - 1].Equals('0'))
                            {
                                continue;
                            }
                            else
                            {
                                newValue = value.Substring(0, i);
                                break;
                            }
                        }

                        valueHolder.Value = newValue;
                    }

                }
            }
        }

        /// <summary>
        /// ラベルにカーソルが入った時のイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void XamDataGridEx_MouseMove(object sender, MouseEventArgs e)
        {
            // The resize cursor applies to horizontal grids only, and not when resizing is
            // disabled.
            if (this.IsDisabledLabelResize || this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Vertical)
            {
                return;
            }

            // The hot zone is 5 units either side of the first field's label width, within the
            // label height. A width of 120 gives 115 < X < 125.
            var item = this.FieldLayouts[0].Fields[0];
            double itemMaxWidth = item.LabelWidthResolved;
            double itemLabelHeight = item.LabelHeightResolved;
            double X = e.MouseDevice.GetPosition(this).X;
            double line = e.MouseDevice.GetPosition(this).Y;
            // Outside the zone, the cursor is reset unless a resize drag is in progress.
            if (X > itemMaxWidth - 5
                && X < itemMaxWidth + 5
                && line > 0
                && line <= itemLabelHeight)
            {
                Mouse.OverrideCursor = Cursors.SizeWE;
                this.canChangeLabelWidth = true;
            }
            else if (!this.isLabelWidthChanging)
            {
                Mouse.OverrideCursor = null;
                canChangeLabelWidth = false;
            }
        }

        /// <summary>
        /// ラベルからカーソルが出た時のイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void XamDataGridEx_MouseLeave(object sender, MouseEventArgs e)
        {
            // The cursor and flag stay as they are during a resize drag, so the drag survives the
            // pointer leaving the grid.
            if (!this.isLabelWidthChanging)
            {
                Mouse.OverrideCursor = null;
                this.canChangeLabelWidth = false;
            }
        }

        /// <summary>
        /// コンテキストメニューイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Items that are not menu items, or that carry no ContextMenuCommandType, are ignored.
            if (e.Source is MenuItem == false) { return; }
            // MenuItemのパラメータをもとに処理を分岐する
            MenuItem menuItem = e.Source as MenuItem;
            if (menuItem.CommandParameter is ContextMenuCommandType == false) { return; }

            // Only Remove and Register are handled here. The copy commands fall through the switch
            // without action.
            ContextMenuCommandType commandType = (ContextMenuCommandType)menuItem.CommandParameter;
            var mainVM = App.Doc.MainFrame.DataContext;
            switch (commandType)
            {
                // 機器の一覧の解除
                case ContextMenuCommandType.RemoveDevice:

                    // The active cell was set by OnContextMenuOpening from the cell under the
                    // pointer. Its record's item has to be a DeviceListViewLoggingDevice.
                    UInt16 TriggerNo = (this.ActiveCell.Record.DataItem as DeviceListViewLoggingDevice).TriggerNo;
                    UInt16 DeviceNo = (this.ActiveCell.Record.DataItem as DeviceListViewLoggingDevice).DeviceIndexNo;
                    LoggingDevice.EnumDeviceType DeviceType = (this.ActiveCell.Record.DataItem as DeviceListViewLoggingDevice).DeviceType;
                    (this.DataSource as DeviceListViewLoggingDeviceList).RemoveDevice(TriggerNo, DeviceNo, DeviceType);
                    break;
                // 機器の一覧の登録
                case ContextMenuCommandType.RegistDevice:
                    // Registration counts devices the same way the double-click path does, over
                    // every trigger condition's word/dword and bit lists.
                    int allDeviceNum = 0;
                    foreach (var listData in App.Doc.TriggerConditionDataList)
                    {
                        allDeviceNum += listData.DeviceListForWordAndDword.Count();
                        allDeviceNum += listData.DeviceListForBit.Count();

                    }

                    App.Doc.MainFrameVM.ExecuteDeviceRegist(null, (ushort)allDeviceNum, App.Doc.DeviceListVM.TriggerNo);
                    break;
            }
        }
        #endregion

        #region Cell Event

        /// <summary>
        /// 表示中のアクティブ選択状態のセル情報をList型に格納する。
        /// </summary>
        private void RestoreSelectedCells()
        {
            // 選択状態が更新されていなければリストも更新しない
            if (!this.m_isChanegedSelection) { return; }

            // The list is rebuilt only when a selection change marked it stale, from the selected
            // cells, fields and records in that order. A cell covered by more than one of these is
            // added once for each.
            this.m_listCell.Clear();

            // セルの選択状態
            foreach (Cell activeCell in this.SelectedItems.Cells)
            {
                this.m_listCell.Add(activeCell);
            }

            // 列の選択状態
            foreach (Field selectedField in this.SelectedItems.Fields)
            {
                // For a selected field, the cell at index selectedField.Column is taken from every
                // top-level record.
                foreach (var activeCell in this.Records.Select(r => (r as DataRecord).Cells[selectedField.Column]))
                {
                    this.m_listCell.Add(activeCell);
                }
            }

            // 行の選択状態
            foreach (Record selectedRecord in this.SelectedItems.Records)
            {
                DataRecord dataRecord = selectedRecord as DataRecord;

                // For a selected record, visible cells from InitialSelectionCellIndex onward are
                // added, or from 0 when that index is -1.
                int startIndex = 0;
                if (0 <= this.InitialSelectionCellIndex)
                {
                    startIndex = this.InitialSelectionCellIndex;
                }

                for (int i = startIndex; i < dataRecord.Cells.Count(); i++)
                {
                    Cell cell = dataRecord.Cells[i];
                    if (cell.Field.Visibility == System.Windows.Visibility.Visible)
                    {
                        this.m_listCell.Add(cell);
                    }
                }
            }

            // 並べ替え
            if (this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Vertical)
            {
                // In vertical orientation, cells are ordered column-major by column * 10000 +
                // DataItemIndex. Column 2 / item 5 (20005) sorts before column 3 / item 0 (30000).
                // Horizontal grids keep the insertion order.
                this.m_listCell.Sort((a, b) =>
                {
                    int xa = a.Field.ActualPosition.Column * 10000 + a.Record.DataItemIndex;
                    int xb = b.Field.ActualPosition.Column * 10000 + b.Record.DataItemIndex;
                    return xa - xb;
                });
            }
            // The cache counts as current until OnSelectedItemsChanged marks it stale again.
            this.m_isChanegedSelection = false;
        }

        /// <summary>
        /// 次のセルへ移動する
        /// </summary>
        private void MoveNextCell(Direction p_direction)
        {
            // With zero or one cached cell, the move falls back to the grid's CellBelow or
            // CellAbove.
            int listCount = this.m_listCell.Count();

            if (listCount <= 1)
            {
                if (p_direction == Direction.Next) { this.ExecuteCommand(DataPresenterCommands.CellBelow);}
                else { this.ExecuteCommand(DataPresenterCommands.CellAbove); }
                
                return;
            }

            // An active cell that is not in the list gives index -1. It then moves to the first
            // cell going forward, or the last going back.
            int currentIndex = this.m_listCell.IndexOf(this.ActiveCell);
            int targetIndex = -1;

            if (p_direction == Direction.Next)
            {
                // The list wraps around: with 4 cells, Next from index 3 goes to 0, and Prev from
                // 0 goes to 3.
                if (currentIndex == listCount - 1 || currentIndex == -1)
                {
                    targetIndex = 0;
                }
                else
                {
                    targetIndex = currentIndex + 1;
                }
            }
            else
            {
                if (currentIndex == 0 || currentIndex == -1)
                {
                    targetIndex = listCount - 1;
                }
                else
                {
                    targetIndex = currentIndex - 1;
                }
            }

            this.ActiveCell = this.m_listCell[targetIndex];
            this.m_cellFirstSelected = this.m_listCell[targetIndex];
        }

        /// <summary>
        /// 先頭のセルへ移動する
        /// </summary>
        /// <param name="p_targetArea">移動先</param>
        private void MoveToHome(TargetArea p_targetArea)
        {
            // Any selection is cleared before moving. In RecordsOnly scope, the first record
            // becomes active and selected.
            this.ClearSelectCells();

            if (this.SelectedDataItemsScope == SelectedDataItemsScope.RecordsOnly)
            {
                this.ActiveRecord = this.Records[0];
                this.SelectedItems.Records.Add(this.Records[0]);
                return;
            }

            // 縦グリッド
            if (0 <= this.InitialSelectionCellIndex)
            {
                // In vertical orientation, the target is the visible cell in column
                // InitialSelectionCellIndex, in record 0 for the grid or in the current record for
                // the row. When no cell is found, ActiveCell ends null.
                if (this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Vertical)
                {
                    int targetRow = 0;
                    if( p_targetArea == TargetArea.Row) { targetRow = this.ActiveCell.Record.DataItemIndex; }

                    List<Cell> row = (this.Records[targetRow] as DataRecord).Cells.ToList();

                    this.ActiveCell = row.Find(p => p.Field.ActualPosition.Column == this.InitialSelectionCellIndex && p.Field.Visibility == System.Windows.Visibility.Visible);
                    return;
                }
                else
                {
                    // In horizontal orientation, the target row is InitialSelectionCellIndex for
                    // the grid, or the active field's row. Cells of the first record in that row
                    // are candidates.
                    int targetRow = this.InitialSelectionCellIndex;
                    if ( p_targetArea == TargetArea.Row) { targetRow = this.ActiveCell.Field.ActualPosition.Row; }

                    // 対象行のセルを検索対象にする
                    List<Cell> targetCells = (this.Records[0] as DataRecord).Cells.ToList().FindAll(p => p.Field.ActualPosition.Row == targetRow);
                    // With several candidates, the one with the highest column position is chosen.
                    if (targetCells.Count() == 1)
                    {
                        this.ActiveCell = targetCells[0];
                        return;
                    }
                    else if (1 < targetCells.Count())
                    {
                        // 列ポジション降順
                        targetCells.Sort((a, b) => b.Field.ActualPosition.Column - a.Field.ActualPosition.Column);
                        this.ActiveCell = targetCells[0];
                        return;
                    }
                }
                // When no candidate exists, no cell is active.
                this.ActiveCell = null;
            }
            else
            {
                // With InitialSelectionCellIndex at -1, the first cell of the first record becomes
                // active.
                this.ActiveCell = (this.Records[0] as DataRecord).Cells[0];
            }
        }

        /// <summary>
        /// 末尾のセルへ移動する
        /// </summary>
        /// <param name="p_targetArea">移動先</param>
        private void MoveToEnd(TargetArea p_targetArea)
        {
            this.ClearSelectCells();

            if (this.SelectedDataItemsScope == SelectedDataItemsScope.RecordsOnly)
            {
                // In RecordsOnly scope, the deepest expanded last record is activated and
                // selected.
                var lastRecord = this.GetLastRecord(this.Records[this.Records.Count - 1]);
                this.ActiveRecord = lastRecord;
                this.SelectedItems.Records.Add(lastRecord);
                return;
            }

            // In vertical orientation, the view scrolls fully right before the cell in the last
            // generated column is activated.
            if (this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Vertical)
            {
                int targetRow = this.Records.Count - 1;
                if ( p_targetArea == TargetArea.Row) {targetRow = this.ActiveCell.Record.DataItemIndex;}

                List<Cell> row = (this.Records[targetRow] as DataRecord).Cells.ToList();

                // ScrollableWidth is the largest possible horizontal offset, so this scrolls to
                // the far right.
                double offset = this.ScrollInfo.ScrollOwner.ScrollableWidth;
                this.ScrollInfo.ScrollOwner.ScrollToHorizontalOffset(offset);
                Cell lastCell = row.Find(p => p.Field.ActualPosition.Column == this.FieldLayouts[0].TotalColumnsGenerated - 1);
               
                this.ActiveCell = lastCell;
            }
            else
            {
                // In horizontal orientation, the target row is the last generated row for the
                // grid, or the active field's row.
                int targetRow = this.FieldLayouts[0].TotalRowsGenerated - 1;
                if ( p_targetArea == TargetArea.Row) { targetRow = this.ActiveCell.Field.ActualPosition.Row; }

                // The cell is taken from the last record, and FindLast picks the last cell on that
                // row.
                List<Cell> row = (this.Records[this.Records.Count - 1] as DataRecord).Cells.ToList();


                Cell lastCell = row.FindLast(p => p.Field.ActualPosition.Row == targetRow);
                this.ActiveCell = lastCell;
            }
        }

        /// <summary>
        /// ツリーの最下位に存在する末尾のレコードを返す
        /// </summary>
        /// <param name="record">レコード</param>
        /// <returns>末尾のレコード</returns>
        private Record GetLastRecord(Record record)
        {
            // A record without children, or a collapsed one, is returned as it is.
            if (!record.HasChildren || !record.IsExpanded) { return record; }

            var parent = record as DataRecord;
            // The search takes the last child, then the last entry of that child's ChildRecords,
            // and recurses from there.
            var lastChild = parent.ChildRecords[parent.ChildRecords.Count - 1];
            return this.GetLastRecord(lastChild.ChildRecords[lastChild.ChildRecords.Count - 1]);
        }

        /// <summary>
        /// 任意のキーが押されているかを戻す
        /// </summary>
        /// <param name="p_keyType">キーコード</param>
        /// <returns>true:押下状態, false:非押下状態</returns>
        private bool IsKeyDown(KeyType p_keyType)
        {
            // Both the left and right key count; the right Ctrl alone is enough for Ctrl. The
            // state is read from the keyboard at call time, not from an event.
            var appsDown = false;
            var ctrlDow = false;

            switch (p_keyType)
            {
                case KeyType.Shift:
                    appsDown = (Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) == KeyStates.Down || (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) == KeyStates.Down;
                    return appsDown;

                case KeyType.Ctrl:
                    ctrlDow = (Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down) == KeyStates.Down || (Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down) == KeyStates.Down;
                    return ctrlDow;

                case KeyType.Alt:
                    ctrlDow = (Keyboard.GetKeyStates(Key.LeftAlt) & KeyStates.Down) == KeyStates.Down || (Keyboard.GetKeyStates(Key.RightAlt) & KeyStates.Down) == KeyStates.Down;
                    return ctrlDow;

                default:
                    return false;
            }
        }
        #endregion

        /// <summary>
        /// View表示時のラベル幅を調整
        /// </summary>
        private void SetAdjustedLabelWidth()
        {
            IList<double> labelTextMaxWidth = new List<double>();
            IList<int> recordIndex = new List<int>();
            Typeface typeFace = new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch);

            // There is one pass for each column that the first field spans.
            for (int colIndex = 0; colIndex < this.FieldLayouts[0].Fields[0].ColumnSpan; colIndex++)
            {
                // Each pass measures the label text of every field in that column with the grid's
                // current font and keeps the widest. At least one field has to match, or Max
                // throws.
                labelTextMaxWidth.Add(this.FieldLayouts[0].Fields.Where((w) => w.Column == colIndex).Select((s) => new FormattedText(s.Label.ToString(), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeFace, this.FontSize, Brushes.WhiteSmoke).Width).Max());
                // The target is the lowest-index field in that column with ColumnSpan 1. If there
                // is none, Min throws.
                recordIndex.Add(this.FieldLayouts[0].Fields.Where((w) => w.Column == colIndex && w.ColumnSpan == 1).Select((s) => s.Index).Min());
            }

            //マージン分の10*3=30を足し込み
            int i = 0;
            foreach (double width in labelTextMaxWidth)
            {
                // A 30-unit margin is added: a widest label of 84.2 gives a label width of 114.2.
                this.FieldLayouts[0].Fields[recordIndex[i]].Settings.LabelWidth = width + 30;
                i++;
            }
        }

        /// <summary>
        /// グリッドビューの描均されてない最後部の非固定列位置インデックスを取得する
        /// </summary>
        private int GetNotFitRecordIndex()
        {
            // The method returns -1 for vertical grids, before App.Doc exists, and when nothing is
            // in view.
            if (App.Doc == null || this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Vertical) { return -1; }

            //ctrl + Wheelで拡大縮小させたときに、ラベル行の移動を阻止できないことへの対応
            //ここで描均されてる行が観測するための機能を使用するためのListを作成する
            List<VisibleDataBlock> xamDataGridViewRecordList = this.GetCellsInView();

            // An empty first block, or a first visible record with a negative index, also gives
            // -1.
            if (xamDataGridViewRecordList.Count == 0 ||
                xamDataGridViewRecordList[0].Records.Count <= 0 ||
                xamDataGridViewRecordList[0].Records[0].Index <= -1)
            {
                return -1;
            }

            // ScrollInfo is taken to be a GridViewPanelFlat here.
            GridViewPanelFlat gp = this.ScrollInfo as GridViewPanelFlat;
            //グリッドの横幅完成を示す変数
            double gridWidth = 0;
            //グリッドのレコードIndex値
            var index = xamDataGridViewRecordList[0].Records[0].Index - 1;
            //ラベルの横幅を足し込む
            gridWidth = this.Records[0].FieldLayout.Fields[0].LabelWidthResolved;

            //Grid幅 < GridのActualWidthの比較

            while (gridWidth < gp.ActualWidth && index < this.Records.Count - 1)
            {
                //gridのレコードIndexを増加させて行う
                index++;
                // Record widths are added, starting from the label width and the record before the
                // first visible one, until the total reaches the panel width or the last record.
                var cvPresenter = CellValuePresenter.FromCell((this.Records[index] as DataRecord).Cells[0]);
                if (cvPresenter == null || cvPresenter.ActualWidth == 0d)
                {
                    // An unrealized presenter, or one with zero width, counts as the first field's
                    // resolved cell width.
                    gridWidth += this.Records[index].FieldLayout.Fields[0].CellWidthResolved;
                }
                else
                {
                    //ラベル部 + コネクタ部の動的な幅をプラスする
                    gridWidth += cvPresenter.ActualWidth;
                }
            }

            // When everything fits, the method returns -1. Otherwise it returns the record that
            // crosses the right edge. With a 120 label, a 500 panel, records 100 wide and first
            // visible index 3, the totals 220, 320, 420 and 520 stop at record 6.
            if (gridWidth <= gp.ActualWidth || index <= -1)
            {
                return -1;
            }
            return index;
        }

        /// <summary>
        /// XamDataGrid内のセルを選択状態にする
        /// </summary>
        private void ConvertSelectedRecordToCell()
        {

            // 行が選択されていない場合は何もしない
            if (this.SelectedItems == null || this.SelectedItems.Records.Count == 0)
            {
                return;
            }

            // Each selected record contributes its visible cells whose click action is not
            // SelectCell and whose AllowEdit is not false. Record selection is cleared afterwards
            // so Copy and Paste act on the cells.
            foreach (var record in this.SelectedItems.Records)
            {
                foreach (var cell in ((DataRecord)record).Cells.Where(x => x.Field.Settings.CellClickAction != CellClickAction.SelectCell && x.Field.Visibility == System.Windows.Visibility.Visible && x.Field.AllowEdit != false))
                {
                    this.SelectedItems.Cells.Add(cell);
                }
            }
            this.SelectedItems.Records.Clear();
        }

        /// <summary>
        /// プロパティ値編集時に対象スペックが保持するセルの変更前の値を記録する。
        /// </summary>
        /// <param name="updatedCell">編集が終了したセル</param>
        private void AddCellValueToInitialDatas(Cell updatedCell)
        {
        }

        /// <summary>
        /// バインド元データを編集できなくするレコードを更新する
        /// </summary>
        /// <param name="newLastFixIndex">新しい、バインド元データを編集できなくする最後部の非固定行位置インデックス</param>
        private void UpdateDisallowEditRecord(int newLastFixIndex)
        {
            // First, every realized check-box editor in all records is enabled again. Cells
            // without a presenter are skipped and keep whatever state they are realized with.
            for (int i = 0; i < this.Records.Count; i++)
            {
                foreach (Cell cell in (this.Records[i] as DataRecord).Cells.Where(x => x.Field is CheckBoxField))
                {
                    CellValuePresenter pres = CellValuePresenter.FromCell(cell);
                    if (pres != null && cell.Field is CheckBoxField)
                    {
                        pres.Editor.IsEnabled = true;
                    }
                }
            }

            // Then the check-box editors of the record at the new index are disabled. With -1 they
            // all stay enabled.
            if (0 <= newLastFixIndex)
            {
                foreach (Cell cell in (this.Records[newLastFixIndex] as DataRecord).Cells.Where(x => x.Field is CheckBoxField))
                {
                    CellValuePresenter pres = CellValuePresenter.FromCell(cell);
                    if (pres != null && cell.Field is CheckBoxField)
                    {
                        pres.Editor.IsEnabled = false;
                    }
                }
            }
        }

        #region MouseOveredCellFunction

        /// <summary>
        /// マウス位置にあるセルを取得する
        /// </summary>
        /// <param name="mouseEvent"></param>
        /// <returns></returns>
        private Cell GetOveredCell(MouseButtonEventArgs mouseEvent)
        {
            // The point is converted to screen coordinates because every presenter is located with
            // PointToScreen, which includes the layout transform.
            var mousePoint = PointToScreen(mouseEvent.MouseDevice.GetPosition(this));

            return GetOveredCell(mousePoint);
        }
        private Cell GetOveredCell(Point mouseClickPoint)
        {
            // Only the first visible data block is searched, and the result is null when no block
            // is in view.
            var visibleBlockDatas = this.GetCellsInView();
            if (visibleBlockDatas == null || visibleBlockDatas.Count == 0) { return null; }

            var visibleDataRecords = visibleBlockDatas[0].Records;
            var visibleFields = visibleBlockDatas[0].Fields;

            foreach (var dataRecord in visibleDataRecords)
            {
                // Each record's position comes from its first visible cell that is bound or has a
                // named field.
                var filedLayOutPoint = CellValuePresenter.FromCell(dataRecord.Cells.Where(x => (!x.IsUnbound || x.Field.Name != string.Empty) && visibleFields.Contains(x.Field)).FirstOrDefault());
                var myFiledLayOutPoint = filedLayOutPoint.PointToScreen(new Point(0.0, 0.0));
                double LocationCompart;
                double LocationCompartEnd;
                double mouseClickedPointYOrXY;
                // In horizontal orientation, records are vertical strips. The record whose scaled
                // width contains the pointer's X is found first, then the cell containing Y.
                if (this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal)
                {

                    LocationCompart = myFiledLayOutPoint.X;
                    LocationCompartEnd = myFiledLayOutPoint.X + filedLayOutPoint.ActualWidth * this.LayoutTransform.Value.M11;
                    mouseClickedPointYOrXY = mouseClickPoint.X;
                }

                else
                {
                    LocationCompart = myFiledLayOutPoint.Y;
                    LocationCompartEnd = myFiledLayOutPoint.Y + filedLayOutPoint.ActualHeight * this.LayoutTransform.Value.M22;
                    mouseClickedPointYOrXY = mouseClickPoint.Y;
                }
                // Unscaled sizes are multiplied by the scale to match the screen-space start
                // point. A width of 80 at scale 1.5 covers 120 pixels.
                if (LocationCompart <= mouseClickedPointYOrXY && LocationCompartEnd >= mouseClickedPointYOrXY)
                {
                    foreach (var cell in dataRecord.Cells.Where(x => (!x.IsUnbound || x.Field.Name != string.Empty) && visibleFields.Contains(x.Field)))
                    {
                        var presenter = CellValuePresenter.FromCell(cell);
                        if (presenter != null)
                        {
                            var point = presenter.PointToScreen(new Point(0.0, 0.0));
                            double LayOutLloc;
                            double LayOutEnd;
                            double mouseLoc;
                            if (this.ViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal)
                            {
                                LayOutLloc = point.Y;
                                // Every cell's height is taken from that first presenter, while
                                // vertical grids use each cell's own width.
                                LayOutEnd = point.Y + filedLayOutPoint.ActualHeight * this.LayoutTransform.Value.M22;
                                mouseLoc = mouseClickPoint.Y;
                            }
                            else
                            {
                                LayOutLloc = point.X;
                                LayOutEnd = point.X + presenter.ActualWidth * this.LayoutTransform.Value.M11;
                                mouseLoc = mouseClickPoint.X;
                            }
                            // The first cell whose span contains the pointer is returned. If no
                            // cell matches, the result is null.
                            if (LayOutLloc <= mouseLoc && LayOutEnd >= mouseLoc)
                            {
                                return cell;
                            }
                        }
                    }
                }
            }
            return null;
        }
        #endregion
        /// <summary>
        /// 貼り付け時の一時的な値変更を戻す処理完了時のイベント
        /// 貼り付け完了と同時に貼り付しなかった行も戻すことができる
        /// セルの編集モードが有効かどうかで入力できるかどうか識別している
        /// </summary>
        private void OnPasteCommandEnd()
        {
            // Every field switched off by the paste guard becomes editable again. The list itself
            // is emptied at the next executing command.
            foreach (var field in this.allowEditChangedFieldList)
            {
                field.AllowEdit = true;
            }
            // The pasted range's highlight is cleared, and the error dialog is allowed again for
            // the next paste.
            this.SelectedItems.Cells.Clear();
            this.isShowPastingErrorDialog = true;
        }

        private void SetLanguageWidth(InitializeRecordEventArgs args)
        {
            // When InitialColumnWidth is 0, the grid's own width is kept.
            if (this.initialColumnWidth == 0)
            {
                return;
            }

            // The language string picks the offset. Any unlisted value leaves the width unchanged.
            // For example, "Japanese" with 150 gives 150.
            switch (App.Reg_Language)
            {
                case "Japanese":
                    args.Record.FieldLayout.Fields[0].Width = new FieldLength(this.initialColumnWidth + TLanguageColumnWidthOffset.JAPANESE);
                    break;
                case "English":
                    args.Record.FieldLayout.Fields[0].Width = new FieldLength(this.initialColumnWidth + TLanguageColumnWidthOffset.ENGLISH);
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

        private void SetLanguageColumnsWidth(InitializeRecordEventArgs args)
        {
            // Any language other than Japanese and Chinese_s, including unrecognized values, uses
            // the En_US widths.
            switch (App.Reg_Language)
            {
                case "Japanese":
                    this.SetLanguageColumnsWidthJa_JP(args);
                    break;
                case "English":
                    this.SetLanguageColumnsWidthEn_US(args);
                    break;
                case "Chinese_s":
                    this.SetLanguageColumnsWidthZh_CN(args);
                    break;
                default:
                    this.SetLanguageColumnsWidthEn_US(args);
                    break;
            }
        }

        private void SetLanguageColumnsWidthJa_JP(InitializeRecordEventArgs args)
        {
        }

        private void SetLanguageColumnsWidthEn_US(InitializeRecordEventArgs args)
        {
            // Widths apply only to the layout whose Description matches this string. Every named
            // field has to exist in that layout, or the field indexer throws.
            if (args.Record.FieldLayout.Description == "DeviceListViewLoggingDevice")
            {
                args.Record.FieldLayout.Fields["DisplayTriggerNo"].Width = new FieldLength((double)ColumnsWidthEn_US.TriggerNo);
                args.Record.FieldLayout.Fields["Value_T"].Width = new FieldLength((double)ColumnsWidthEn_US.Value_T);
                args.Record.FieldLayout.Fields["Value_A"].Width = new FieldLength((double)ColumnsWidthEn_US.Value_A);
                args.Record.FieldLayout.Fields["Value_B"].Width = new FieldLength((double)ColumnsWidthEn_US.Value_B);
                args.Record.FieldLayout.Fields["Value_B_A"].Width = new FieldLength((double)ColumnsWidthEn_US.Value_B_A);
                args.Record.FieldLayout.Fields["MaxValue"].Width = new FieldLength((double)ColumnsWidthEn_US.MaxValue);
                args.Record.FieldLayout.Fields["MinValue"].Width = new FieldLength((double)ColumnsWidthEn_US.MinValue);
            }
        }

        private void SetLanguageColumnsWidthZh_CN(InitializeRecordEventArgs args)
        {
        }

        #endregion
        #endregion
    }
}

/*
 * Extends the Infragistics XamDataGrid with spreadsheet-style behaviour: Ctrl+wheel zoom, number
 * keys that start editing, Enter moving up or down a row, arrow keys held at the grid edges, and
 * guidance text pushed to the view model when a cell is activated. Edits and pastes are tracked
 * against App.Doc.Initial so that the first change to a cell records its original value and sets
 * App.Doc.IsEdit. A paste passes through the ExecutingCommand handler, then OnClipboardPasting,
 * then the ClipboardPasting handlers, then ClipboardOperationError on failure, and ends in
 * OnPasteCommandEnd, which moves the active cell down by clipdataCount rows. These steps share the
 * instance fields isShowPastingErrorDialog, initialValue, clipdataCount and
 * allowEditChangedFieldList, so their order matters. A right-click on the non-fixed "Adjustment"
 * field decides whether the optional Paste context menu may open.
 */
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using CMIntegrator.Properties;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using CMIntegrator.Models;
using CMIntegrator.ViewModels;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Linq;

namespace CMIntegrator.Common
{
    /// <summary>
    /// カスタムイベント を含む、ベースXamDataGrid処理クラス
    /// </summary>
    public class XamDataGridCamExBase : XamDataGrid
    {
        /// <summary>カムパターン変位データ ビューモデル</summary>
        private GuidanceViewModel m_viewmodelGuidance;

        /// <summary>Tab Key押下有無</summary>
        private bool m_isEditStartTabKey                 = false;
        /// <summary>
        /// Makes the paste-error dialog appear at most once per paste. It is set true when a Paste
        /// command starts and when a paste ends, and set false after the first dialog.
        /// </summary>
        private bool isShowPastingErrorDialog            = true;
        /// <summary>
        /// Set by OnMouseRightButtonUp and read by OnContextMenuOpening. The menu may open only
        /// after a right-click on a non-fixed "Adjustment" cell.
        /// </summary>
        private bool isAllowContextMenuOpen              = true;
        /// <summary>
        /// Holds a cell's value from before an edit or paste, but only while App.Doc.Initial
        /// reports that cell as unchanged from its initial data. OnCellUpdated consumes it and
        /// resets it to null.
        /// </summary>
        private object initialValue;
        /// <summary>
        /// The number of rows OnPasteCommandEnd moves the active cell down after a paste. It is
        /// computed in OnClipboardPasting, can be overridden on a paste error, and is reset to 0
        /// after the Paste command executes.
        /// </summary>
        private int clipdataCount = 0;

        /// <summary>編集可不可状態変更したフィールド一覧</summary>
        private List<Field> allowEditChangedFieldList   = new List<Field>();

        static XamDataGridCamExBase()
        {
            // Maps the default style key to XamDataGrid so this subclass uses the base grid's
            // theme style and template instead of looking up a style of its own.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XamDataGridCamExBase), new FrameworkPropertyMetadata(typeof(XamDataGrid)));
        }

        public XamDataGridCamExBase()
        {
            // 拡大縮小設定
            ScalingEnabled = true;
            // Zoom limits for Ctrl+wheel scaling. With steps of 0.1 from a scale of 1.0, the grid
            // can zoom between these factors.
            MaximumScale = 2.5;
            MinimumScale = 0.5;

            // イベント追加
            this.EditModeStarting           += new EventHandler<EditModeStartingEventArgs>(OnEditModeStarting_CancelEdit);

            // The ClipboardPasting handlers run in the order they are added, so the values are
            // converted before the read-only check can cancel the paste.
            this.ClipboardOperationError    += new EventHandler<Infragistics.Windows.DataPresenter.Events.ClipboardOperationErrorEventArgs>(OnClipboardOperationError);
            this.ExecutingCommand           += new EventHandler<Infragistics.Windows.Controls.Events.ExecutingCommandEventArgs>(OnExecutingCommand_PrepatationCopyAndPaste);
            this.ClipboardPasting           += new EventHandler<ClipboardPastingEventArgs>(OnClipboardPasting_ValueConvert);
            this.ClipboardPasting           += new EventHandler<ClipboardPastingEventArgs>(OnClipboardPasting_CancelPaste);
        }

        #region パブリックプロパティ
        public bool ScalingEnabled
        {
            get;
            set;
        }

        public double MaximumScale
        {
            get;
            set;
        }

        public double MinimumScale
        {
            get;
            set;
        }

        public GuidanceViewModel Guidance
        {
            get
            {
                return this.m_viewmodelGuidance;
            }
            set
            {
                this.m_viewmodelGuidance = value;
            }
        }

        public Type GuidanceIdType
        {
            get;
            set;
        }

        public bool IsDisabledClipboardOperationError
        {
            get;
            set;
        }

        public enum ContextMenuCommandType
        {
            None,
            Paste
        }

        public enum ContextMenuType
        {
            None,
            Paste
        }
        #region 表示するコンテキストメニューの種類
        [System.ComponentModel.Category("拡張設定")]
        [System.ComponentModel.Description("表示するコンテキストメニューの種類を指定します")]
        public ContextMenuType EnabledContextMenuType
        {
            get;
            set;
        }
        #endregion
        #endregion

        #region 解放処理
        /// <summary>
        /// イベントを解除、各ObjectEntity、ViewModelの参照を解除する
        /// </summary>
        public virtual void Dispose()
        {
            // イベントを解除
            this.EditModeStarting           -= new EventHandler<EditModeStartingEventArgs>(OnEditModeStarting_CancelEdit);

            // Each detach builds a new delegate over the same method and target. Delegate equality
            // makes it remove the handler added in the constructor.
            this.ClipboardOperationError    -= new EventHandler<Infragistics.Windows.DataPresenter.Events.ClipboardOperationErrorEventArgs>(this.OnClipboardOperationError);
            this.ClipboardPasting           -= new EventHandler<ClipboardPastingEventArgs>(OnClipboardPasting_CancelPaste);
            this.ClipboardPasting           -= new EventHandler<ClipboardPastingEventArgs>(OnClipboardPasting_ValueConvert);
            this.ExecutingCommand           -= new EventHandler<Infragistics.Windows.Controls.Events.ExecutingCommandEventArgs>(this.OnExecutingCommand_PrepatationCopyAndPaste);

            // ScrollInfoオブジェクトを取得（遅延生成）
            var scrollInfo = this.ScrollInfo;

            // Unhooks MenuItem_Click from every item and drops the menu, so the items no longer
            // reference this grid.
            ContextMenu contextMenu = this.ContextMenu;
            if (contextMenu != null)
            {
                foreach (MenuItem item in this.ContextMenu.Items)
                {
                    item.Click -= new RoutedEventHandler(MenuItem_Click);
                }

                this.ContextMenu.Items.Clear();
                this.ContextMenu = null;
            }

            // DataContextをNullにして、削除する。
            DataContext = null;
        }
        #endregion

        #region 案内情報セット
        /// <summary>
        /// 案内情報をViewModelへセットする
        /// </summary>
        public void ShowGuidance()
        {
            // Guidance is shown only when a view model and an enum type for guidance IDs have both
            // been supplied.
            if (this.Guidance == null || GuidanceIdType == null)
            {
                return;
            }

            // With no active record, data item or cell, or with no records at all, the guidance
            // text is cleared instead of looked up.
            if (this.ActiveRecord == null ||
                this.ActiveRecord.DataPresenter == null ||
                this.ActiveRecord.DataPresenter.ActiveDataItem == null ||
                this.ActiveCell == null ||
                this.Records.Count == 0)
            {
                (this.DataContext as ViewModelBase).GuidanceInformation = string.Empty;
                return;
            }

            // The field name selects the guidance enum value. The label is read but not used
            // afterwards.
            var fieldLabel = this.ActiveCell.Field.Label as string; // フィールド表示名
            var fieldName = this.ActiveCell.Field.Name as string;   // フィールド物理名

            // @@@②: Enum値取得処理をする。
            System.Enum tmpEnum = GuidanceId.GetGuidanceID(GuidanceIdType, fieldName);

            // @@@③: 対象セルの値と指定したEnumから案内情報を取得する
            var message = GuidanceId.GetGaidanceMessage(tmpEnum, this.ActiveDataItem);

            // @@@④: 案内情報  案内情報に値をセットする
            (this.DataContext as ViewModelBase).GuidanceInformation = message;

        }
        #endregion

        /// <summary>
        /// Swallows Left on the first column and Right on the last column, using the column count
        /// of FieldLayouts[0], so navigation stays inside the grid. While a cell is being edited,
        /// or when there is no active cell, a Tab press is flagged for OnExecutingCommand instead.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (this.ActiveCell != null && !this.ActiveCell.IsInEditMode)
            {
                if (e.Key == Key.Left)
                {
                    if (this.ActiveCell.Field.ActualPosition.Column == 0)
                    {
                        e.Handled = true;
                        return;
                    }
                }
                if (e.Key == Key.Right)
                {
                    if (this.FieldLayouts[0].TotalColumnsGenerated - 1 == this.ActiveCell.Field.ActualPosition.Column)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            else if (e.Key == Key.Tab)
            {
                // Tabキー押下フラグ：ON
                m_isEditStartTabKey = true;
            }

            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Runs after the base handling, so this key press has already been processed by the grid
        /// when these extra actions are chosen.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (this.ActiveCell == null)
            {
                return;
            }

            // Digits on the main row and the number pad, the period or decimal key, and the minus
            // or subtract key put a non-editing active cell straight into edit mode.
            if (this.ActiveCell.IsInEditMode == false &&
                ((Key.D0 <= e.Key && e.Key <= Key.D9) ||
                 (Key.NumPad0 <= e.Key && e.Key <= Key.NumPad9) ||
                e.Key == Key.OemPeriod || e.Key == Key.Decimal || e.Key == Key.OemMinus || e.Key == Key.Subtract))
            {


                // 数字が入力されたら、そのまま編集モードに入る

                CellValuePresenter editor = CellValuePresenter.FromCell(ActiveCell);
                if (editor != null && editor.Editor != null)
                {
                    editor.Editor.StartEditMode();
                }
            }
            // 編集モードでないとき、Enterキー押下したら、セルを移動する
            else if (this.ActiveCell.IsInEditMode == false &&
                       e.Key == Key.Enter &&
                       (Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) != KeyStates.Down &&
                       (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) != KeyStates.Down)
            {
                // Cellへフォーカスします。
                this.ExecuteCommand(DataPresenterCommands.CellBelow);
            }
            else if (this.ActiveCell.IsInEditMode == false && e.Key == Key.Enter)
            {
                // シフトキーが押されていたら、ひとつ前のセルへ
                if ((Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) == KeyStates.Down ||
                    (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) == KeyStates.Down)
                {
                    this.ExecuteCommand(DataPresenterCommands.CellAbove);
                }
            }
        }

        /// <summary>
        /// When ScalingEnabled is false, the method returns before the base wheel handling runs.
        /// </summary>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            if (!ScalingEnabled) return;

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // Starts from the current layout scale, held in M11 and M22. For example, at 1.0
                // one notch up gives 1.1. A step that would cross MaximumScale or MinimumScale
                // leaves the transform unchanged.
                double newXScale = this.LayoutTransform.Value.M11;
                double newYScale = this.LayoutTransform.Value.M22;
                // A positive Delta zooms in and any other value zooms out. The base wheel handling
                // still runs afterwards, including while Ctrl is held.
                if (e.Delta > 0)
                {
                    // 拡大
                    newXScale += 0.1;
                    newYScale += 0.1;
                    if (newXScale <= MaximumScale && newYScale <= MaximumScale)
                    {
                        LayoutTransform = new ScaleTransform(newXScale, newYScale);
                    }
                }
                else
                {
                    // 縮小
                    newXScale -= 0.1;
                    newYScale -= 0.1;
                    if (newXScale >= MinimumScale && newYScale >= MinimumScale)
                    {
                        LayoutTransform = new ScaleTransform(newXScale, newYScale);
                    }
                }
            }

            base.OnPreviewMouseWheel(e);

        }

        /// <summary>
        /// Runs after the base activation, so ActiveCell already refers to the new cell when
        /// ShowGuidance reads it.
        /// </summary>
        protected override void OnCellActivated(CellActivatedEventArgs args)
        {
            base.OnCellActivated(args);

            // 案内情報更新
            this.ShowGuidance();
        }
        /// <summary>
        /// Consumes the Tab flag set in OnPreviewKeyDown. The next command is cancelled, and the
        /// same record and column are re-activated instead.
        /// </summary>
        protected override void OnExecutingCommand(Infragistics.Windows.Controls.Events.ExecutingCommandEventArgs args)
        {
            // With no active cell, this override returns before the base command handling runs.
            if (this.ActiveCell == null) return;

            // TabKey押下を検知しEditモードにならないように制御
            if (m_isEditStartTabKey)
            {
                // Cancel together with Handled stops the grid from carrying out the command that
                // the Tab key triggered.
                args.Cancel = true;
                args.Handled = true;

                // TabKey押下処理
                DataRecord moveRecord = this.ActiveCell.Record;
                // Clearing ActiveCell and then assigning the same column's cell in the same record
                // re-activates that cell without running the cancelled command.
                int moveCellIndex   = this.ActiveCell.Field.ActualPosition.Column;

                // アクティブセル初期化
                this.ActiveCell     = null;

                /* アクティブセルセット */
                // アクティブセルからIndex分移動してセット
                Cell moveCell       = moveRecord.Cells[moveCellIndex];
                this.ActiveCell     = moveCell;

                // Tabキー押下フラグ：OFF
                m_isEditStartTabKey = false;
            }

            base.OnExecutingCommand(args);
        }

        /// <summary>
        /// Before the paste, this captures the active cell's untouched value for OnCellUpdated and
        /// works out how many rows the paste covers.
        /// </summary>
        protected override void OnClipboardPasting(ClipboardPastingEventArgs args)
        {
            base.OnClipboardPasting(args);
            // Only the active cell's value is captured here, and only if it still matches its
            // initial data.
            initialValue = null;
            if (this.ActiveCell != null && App.Doc.Initial.GetCellChangedState(this.DataContext as ViewModelBase, this.ActiveCell.Field.Index, this.ActiveCell.Record.Index, this.ActiveCell.Value) == Models.InitialDatas.ChangedState.NoChangeFromInitial)
            {
                initialValue = this.ActiveCell.Value;
            }

            // Clipboard text is read line by line and parsed with Double.TryParse in the current
            // culture. If the first line is numeric, every record of the paste is counted.
            int numCount = 0;
            int strCount = 0;
            if (args.DataObject == null)
                return;
            // 数字のみカウント
            StringReader reader = new StringReader(args.DataObject.GetData(DataFormats.Text).ToString());
            // Counts leading numeric lines and stops at the first non-numeric line or at the end.
            // Only whether the count is zero is used afterwards.
            while (true)
            {
                string line = reader.ReadLine();
                double value;
                if (line == null || !Double.TryParse(line, out value))
                    break;
                numCount++;
            }
            // When the first line is not numeric, the leading non-numeric lines are counted and
            // taken out of the record count. For example, the text "abc", "1", "2" with
            // RecordCount 3 gives strCount 1 and clipdataCount 2.
            if (numCount == 0)
            {
                // 文字列のみカウント
                reader = new StringReader(args.DataObject.GetData(DataFormats.Text).ToString());
                while (true)
                {
                    string line = reader.ReadLine();
                    double value;
                    if (line == null || Double.TryParse(line, out value))
                        break;
                    strCount++;
                }
                // If the text lines are at least as many as the records, the full RecordCount is
                // kept, so the count never drops to zero or below.
                if (args.RecordCount <= strCount)
                {
                    clipdataCount = args.RecordCount;
                }
                else
                {
                    clipdataCount = args.RecordCount - strCount;
                }
            }
            else
            {
                clipdataCount = args.RecordCount;
            }
        }

        #region 編集不可 
        /// <summary>
        /// 編集開始すると判断された時のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント情報</param>
        protected void OnEditModeStarting_CancelEdit(object sender, EditModeStartingEventArgs e)
        {
            // セル取得
            CellValuePresenter presenter = CellValuePresenter.FromCell(e.Cell);

            // Editing is refused when either the cell presenter or its editor is disabled.
            if (!presenter.Editor.IsEnabled || !presenter.IsEnabled)
            {
                // 編集モード中止
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Cancels a paste whose active cell's editor is disabled or read-only, or whose presenter
        /// is disabled. Otherwise it shows the wait cursor, which OnPasteCommandEnd clears.
        /// </summary>
        protected void OnClipboardPasting_CancelPaste(object sender, ClipboardPastingEventArgs e)
        {
            // セル取得
            CellValuePresenter presenter = CellValuePresenter.FromCell(this.ActiveCell);

            // 貼り付け禁止状態判定
            if (presenter != null && (!presenter.Editor.IsEnabled || presenter.Editor.IsReadOnly || !presenter.IsEnabled))
            {
                // 貼り付け中止
                e.Cancel = true;
                return;
            }

            // Set only when the paste goes ahead. OnPasteCommandEnd resets the cursor to null.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        #endregion
        #region 編集して確定した時のイベントハンドラ
        /// <summary>
        /// 編集開始時に初期値を保持する
        /// </summary>
        /// <param name="args">イベント情報</param>
        protected override void OnEditModeStarting(EditModeStartingEventArgs args)
        {
            // The value is kept only for a cell that App.Doc.Initial reports as unchanged. A cell
            // that was already edited therefore keeps the initial data recorded for it the first
            // time.
            initialValue = null;
            if (App.Doc.Initial.GetCellChangedState(this.DataContext as ViewModelBase, args.Cell.Field.Index, args.Cell.Record.Index, args.Cell.Value) == Models.InitialDatas.ChangedState.NoChangeFromInitial)
            {
                initialValue = args.Cell.Value;
            }

            base.OnEditModeStarting(args);
        }
        /// <summary>
        /// Records the captured original value in App.Doc.Initial and marks the document edited
        /// only when the committed value differs from it. The capture is then cleared so the next
        /// update starts fresh.
        /// </summary>
        protected override void OnCellUpdated(CellUpdatedEventArgs args)
        {
            base.OnCellUpdated(args);
            // object.Equals treats two nulls as equal and compares boxed values by value.
            // Re-entering the same value therefore records nothing.
            if (initialValue != null && !object.Equals(initialValue, args.Cell.Value))
            {
                App.Doc.Initial.SetInitialData(this.DataContext as ViewModelBase, args.Cell.Field.Index, args.Cell.Record.Index, initialValue);
                App.Doc.IsEdit = true;
            }
            initialValue = null;
        }
        #endregion

        /// <summary>
        /// Only the command named "Paste" triggers the end-of-paste work. clipdataCount is zeroed
        /// after OnPasteCommandEnd has used it.
        /// </summary>
        protected override void OnExecutedCommand(Infragistics.Windows.Controls.Events.ExecutedCommandEventArgs args)
        {
            base.OnExecutedCommand(args);

            if (args.Command.Name == "Paste")
            {
                // 貼り付けコマンド終了後、次の処理へ
                OnPasteCommandEnd();

                // ペースト数を初期化
                clipdataCount = 0;
            }
        }
        /// <summary>
        /// Ends a paste. It restores AllowEdit on the listed fields, clears the cell selection,
        /// re-arms the error dialog, moves the active cell and clears the wait cursor. Subclasses
        /// extend it after calling base.
        /// </summary>
        protected virtual void OnPasteCommandEnd()
        {
            // Sets AllowEdit back to true for every field recorded in allowEditChangedFieldList.
            // The ExecutingCommand handler empties that list before each command.
            for (int i = 0; i < this.allowEditChangedFieldList.Count; i++)
            {
                this.allowEditChangedFieldList[i].AllowEdit = true;
            }

            // 対象セル範囲をクリアする
            this.SelectedItems.Cells.Clear();
            isShowPastingErrorDialog = true;

            if (this.ActiveCell != null)
            {
                // Moves the active cell clipdataCount rows down in the same field and clamps it to
                // the last record. For example, from row 5 with a count of 3 in 20 records it goes
                // to row 8. From row 18 it goes to row 19, the last one.
                if (this.ActiveCell.Record.Index + clipdataCount >= this.Records.Count)
                {
                    this.ActiveCell = (this.Records[this.Records.Count - 1] as DataRecord).Cells[this.ActiveCell.Field.Name];
                }
                else
                {
                    this.ActiveCell = (this.Records[this.ActiveCell.Record.Index + clipdataCount] as DataRecord).Cells[this.ActiveCell.Field.Name];
                }
            }

            // Clears the wait cursor set in OnClipboardPasting_CancelPaste.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// A COMException with this specific error code is marked handled with no message. Unless
        /// IsDisabledClipboardOperationError is set, a paste error shows one Yes/No dialog per
        /// paste and then schedules OnPasteCommandEnd.
        /// </summary>
        private void OnClipboardOperationError(object sender, Infragistics.Windows.DataPresenter.Events.ClipboardOperationErrorEventArgs e)
        {
            // 編集不可項目だったらエラーを表示しない（フィールド内容変更禁止）
            COMException excep  = e.Exception as COMException;
            // Matches on the exact HRESULT carried by the exception.
            if (excep != null && excep.ErrorCode == -2147221040)
            {
                e.Handled               = true;
                e.DisplayErrorMessage   = false;
            }

            // エラー表示を無効にしている場合は以降の処理をしない
            if (this.IsDisabledClipboardOperationError)
            {
                e.DisplayErrorMessage = false;
                return;
            }

            // The grid's own error message is replaced by this dialog. Errors from other clipboard
            // operations fall through with their default display.
            if (e.Operation == ClipboardOperation.Paste)
            {
                e.DisplayErrorMessage = false;
                if (isShowPastingErrorDialog)
                {
                    if (MessageBox.Show(Properties.Resources.DM6009_03_00010 + Environment.NewLine + Environment.NewLine + Properties.Resources.DM6009_03_00020, "Control Motion Integrator", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.No)
                    {
                        e.Action = ClipboardErrorAction.Stop;

                        // Answering No stops the paste. For format errors and empty clipboard
                        // data, the active cell does not move. Otherwise it moves to the record
                        // that failed: with the active row at 3 and the error at record 7,
                        // clipdataCount becomes 4.
                        if (e.Error == ClipboardError.IncompatibleFormat || e.Error == ClipboardError.NoCopiedData)
                        {
                            clipdataCount = 0;
                        }
                        else
                        {
                            if (e.Record == null || this.ActiveCell.Record == null)
                            {
                                clipdataCount = 0;
                            }
                            else
                            {
                                clipdataCount = e.Record.Index - this.ActiveCell.Record.Index;
                            }
                        }

                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                        {
                            // 優先度を「Background」にすると、クリアされた後の選択範囲で処理できるようになる
                            // 貼り付けコマンド終了後、次の処理へ
                            OnPasteCommandEnd();
                        }), System.Windows.Threading.DispatcherPriority.Background);
                    }
                    else
                    {
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                        {
                            // 優先度を「Background」にすると、クリアされた後の選択範囲で処理できるようになる
                            // 貼り付けコマンド終了後、次の処理へ
                            OnPasteCommandEnd();
                        }), System.Windows.Threading.DispatcherPriority.Background);
                    }

                    // Later errors in the same paste are silent, until a new Paste command or
                    // OnPasteCommandEnd sets the flag true again.
                    isShowPastingErrorDialog = false;
                }
            }
        }

        /// <summary>
        /// Builds the context menu after the base initialization, so the EnabledContextMenuType
        /// value set in XAML is already applied. With None, no menu is created.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // 表示するコンテキストメニューの種類に応じたメニューアイテムを構成する
            switch (this.EnabledContextMenuType)
            {
                case ContextMenuType.Paste:
                    // 編集モード中ではないテキストなどの場合のみ表示
                    ContextMenu cm = new ContextMenu();
                    MenuItem pasteItem = new MenuItem();
                    pasteItem.Header = Properties.Resources.MM0000_00_00067;
                    pasteItem.InputGestureText = "Ctrl + V";
                    // The ApplicationCommands.Paste command object is also stored as
                    // CommandParameter. OnContextMenuOpening relies on this, because it only
                    // toggles items whose parameter is an ICommand.
                    pasteItem.CommandParameter = ApplicationCommands.Paste;
                    pasteItem.Command = ApplicationCommands.Paste;
                    cm.Items.Add(pasteItem);

                    this.ContextMenu = cm;
                    break;
            }
        }

        /// <summary>
        /// Returns early unless the clicked item's CommandParameter is a ContextMenuCommandType. It
        /// then looks up the Axis in App.Doc.AxisList whose No matches the active record's
        /// AxisBase.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (!(e.Source is MenuItem)) return;
            MenuItem clickedItem = e.Source as MenuItem;
            if (!(clickedItem.CommandParameter is ContextMenuCommandType)) return;

            ContextMenuCommandType cmdType = (ContextMenuCommandType)clickedItem.CommandParameter;

            int axisNo = (this.ActiveCell.Record.DataItem as AxisBase).No;
            object axisData = App.Doc.AxisList.FirstOrDefault(x => x.No == axisNo);

            if (!(axisData is Axis)) return;

            MainFrameViewModel mainFrameViewModel = App.Doc.MainFrame.DataContext as MainFrameViewModel;
        }



        /// <summary>
        /// Decides whether the context menu may open. It clears the permission first and grants it
        /// only for a right-click without the left button held on a non-fixed "Adjustment" cell.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            isAllowContextMenuOpen = false;
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                return;
            }
            Cell overedCell = GetOveredCell(e);

            if (overedCell == null) return;

            // A right-click outside the current selection makes the clicked cell the only active
            // and selected cell. This way the menu acts on the cell under the pointer.
            if (!overedCell.Field.IsFixed && overedCell.Field.Name == "Adjustment")
            {
                if (!overedCell.IsActive && !overedCell.IsSelected &&
                    !this.SelectedItems.Fields.Contains(overedCell.Field) && !this.SelectedItems.Records.Contains(overedCell.Record))
                {
                    this.SelectedItems.Cells.Clear();
                    this.SelectedItems.Records.Clear();
                    overedCell.IsActive     = true;
                    overedCell.IsSelected   = true;
                }

                isAllowContextMenuOpen = true;
            }
        }

        /// <summary>
        /// Converts the mouse position to screen coordinates, because the hit test compares it with
        /// the PointToScreen origins of the cell presenters.
        /// </summary>
        private Cell GetOveredCell(MouseButtonEventArgs mouseEvent)
        {
            Point absoluteClickPoint = this.PointToScreen(mouseEvent.MouseDevice.GetPosition(this));
            return this.GetOveredCell(absoluteClickPoint);
        }

        /// <summary>
        /// Hit-tests in two steps over the first block of cells in view. It finds the record whose
        /// first cell's span contains the click along the record axis, then the cell in that record
        /// whose span contains it along the other axis. It returns null when nothing matches.
        /// </summary>
        private Cell GetOveredCell(Point mouseClickPoint)
        {
            var visibleBlocks = this.GetCellsInView();
            if (visibleBlocks == null || visibleBlocks.Count == 0)
            {
                return null;
            }
            // Only the first block returned by GetCellsInView is searched.
            var dataRecords      = visibleBlocks[0].Records;
            var visibleFields    = visibleBlocks[0].Fields;

            foreach (var tmpRecord in dataRecords)
            {
                // Skips unbound cells with an empty field name and cells whose field is not among
                // the visible fields.
                CellValuePresenter firstCellPresenter = CellValuePresenter.FromCell(tmpRecord.Cells.FirstOrDefault(x => (!x.IsUnbound || x.Field.Name != string.Empty) && visibleFields.Contains(x.Field)));
                Point firstCellPoint = firstCellPresenter.PointToScreen(new Point(0, 0));

                double cellscreenBeginPoint;
                double cellscreenEndPoint;
                double cursorClickPoint;

                // 行列方向切替対応
                if (ViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal)
                {
                    cellscreenBeginPoint = firstCellPoint.X;
                    // ActualWidth and ActualHeight are measured before the layout transform, so
                    // they are multiplied by the scale to match screen coordinates. For example, a
                    // width of 80 at zoom 1.5 covers 120 screen units.
                    cellscreenEndPoint   = firstCellPoint.X + firstCellPresenter.ActualWidth * this.LayoutTransform.Value.M11;
                    cursorClickPoint     = mouseClickPoint.X;
                }
                else
                {
                    cellscreenBeginPoint = firstCellPoint.Y;
                    cellscreenEndPoint   = firstCellPoint.Y + firstCellPresenter.ActualHeight * this.LayoutTransform.Value.M22;
                    cursorClickPoint     = mouseClickPoint.Y;
                }

                // Records whose span excludes the click are skipped. The end points are inclusive.
                if (cellscreenBeginPoint > cursorClickPoint || cellscreenEndPoint < cursorClickPoint) continue;

                foreach (var tmpCell in tmpRecord.Cells.Where(x => (!x.IsUnbound || x.Field.Name != string.Empty) && visibleFields.Contains(x.Field)))
                {
                    var tmpCellPresenter = CellValuePresenter.FromCell(tmpCell);
                    if (tmpCellPresenter == null) continue;

                    Point tmpCellPoint = tmpCellPresenter.PointToScreen(new Point(0, 0));

                    double tmpcellscreenBeginPoint;
                    double tmpcellscreenEndPoint;
                    double tmpcursorClickPoint;

                    // 行列方向切替対応
                    if (ViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal)
                    {
                        tmpcellscreenBeginPoint = tmpCellPoint.Y;
                        tmpcellscreenEndPoint   = tmpCellPoint.Y + firstCellPresenter.ActualHeight * this.LayoutTransform.Value.M22;
                        tmpcursorClickPoint     = mouseClickPoint.Y;
                    }
                    else
                    {
                        tmpcellscreenBeginPoint = tmpCellPoint.X;
                        tmpcellscreenEndPoint   = tmpCellPoint.X + tmpCellPresenter.ActualWidth * this.LayoutTransform.Value.M11;
                        tmpcursorClickPoint     = mouseClickPoint.X;
                    }

                    // The first cell whose span contains the click is returned, and it is not
                    // checked against the record axis again.
                    if (!(tmpcellscreenBeginPoint > tmpcursorClickPoint || tmpcellscreenEndPoint < tmpcursorClickPoint))
                        return tmpCell;
                }
            }
            return null;
        }

        /// <summary>
        /// When the right-click did not grant permission, the event is marked handled but the
        /// method keeps running. It also suppresses the menu when the active cell is a non-fixed
        /// field other than "Adjustment".
        /// </summary>
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            if (!isAllowContextMenuOpen)
            {
                e.Handled = true;
            }
            // コンテキストメニューが無い場合は何もしない
            if (this.ContextMenu == null)
            {
                return;
            }

            // アクティブセルが固定ではなく調整フィールド以外の場合は表示しない
            if (this.ActiveCell != null &&
                !this.ActiveCell.Field.IsFixed &&
                this.ActiveCell.Field.Name != "Adjustment")
            {
                e.Handled = true;

                return;
            }

            // 現在のクリップボードを取得してContextMenuのCommandに対して、現在コピーされている物のみ有効化
            foreach (MenuItem item in this.ContextMenu.Items)
            {
                // An item is enabled only when the clipboard holds data in text format, and
                // disabled when there is no clipboard data object at all.
                if (item.CommandParameter is ICommand)
                {
                    IDataObject clipboardData = System.Windows.Clipboard.GetDataObject();

                    if (clipboardData != null)
                    {
                        if (!clipboardData.GetDataPresent(System.Windows.DataFormats.Text))
                        {
                            item.IsEnabled = false;
                        }
                        else
                        {
                            item.IsEnabled = true;
                        }
                    }
                    else
                    {
                        item.IsEnabled = false;
                    }
                }
            }

            base.OnContextMenuOpening(e);
        }

        /// <summary>
        /// Runs before every command. A Paste command re-arms the error dialog, and the list of
        /// fields whose AllowEdit gets restored is emptied for any command.
        /// </summary>
        private void OnExecutingCommand_PrepatationCopyAndPaste(object sender, Infragistics.Windows.Controls.Events.ExecutingCommandEventArgs e)
        {
            if (e.Command.Name == "Paste")
            {
                this.isShowPastingErrorDialog = true;
            }

            this.allowEditChangedFieldList.Clear();
        }

        /// <summary>
        /// Normalizes pasted values. Trailing whitespace is removed, and display-text values that
        /// parse as numbers are rounded to seven decimals with midpoints away from zero.
        /// </summary>
        private void OnClipboardPasting_ValueConvert(object sender, ClipboardPastingEventArgs e)
        {
            foreach (CellValueHolder valueHolder in e.Values)
            {
                if (valueHolder != null)
                {
                    string originalText = valueHolder.Value.ToString();
                    string convertedText = string.Empty;
                    

                    // 数値を桁超え切り捨てと共に、有効数字で四捨五入
                    double currentValue = 0d;
                    if (Double.TryParse(originalText.TrimEnd(), out currentValue) && valueHolder.IsDisplayText)
                    {
                        // For example, "1.23456789" becomes "1.2345679" and "5" becomes
                        // "5.0000000". Values that do not parse, or are not display text, keep
                        // only the trimmed text.
                        convertedText = Math.Round(currentValue, 7, MidpointRounding.AwayFromZero).ToString("0.0000000");
                        valueHolder.Value = convertedText;
                    }
                    else
                    {
                        // 上記以外の場合はそのまま
                        valueHolder.Value = originalText.TrimEnd();
                    }

                }
            }
        }
    }
}

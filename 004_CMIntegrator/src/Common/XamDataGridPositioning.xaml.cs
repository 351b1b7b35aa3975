/*
 * Extends the Infragistics-based grid used for positioning settings with three jobs: choosing the
 * first active cell, relabelling and hiding the move-distance and auxiliary-output columns from
 * the first positioning entry, and sizing every column from a per-language width table. Each time
 * a record is initialized, the grid calls InitActiveCell while no cell is active, then reapplies
 * the width table chosen by App.Reg_Language to the record's shared field layout. InitActiveCell
 * stores vertical and horizontal scroll offsets in two private fields, and SettingDisplay later
 * passes them to the scroll owner, so a caller that wants its scroll position restored must call
 * InitActiveCell before SettingDisplay. When a field layout is initialized, numeric fields that
 * already have an edit type are switched to int editing with a numeric editor.
 */
using System;
using System.Linq;
using System.Windows;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Editors;
using Infragistics.Windows.DataPresenter.Events;
using CMIntegrator.Common;

namespace CMIntegrator.Common
{
    /// <summary>
    /// 位置決め设定表示、編集用独自DataGrid
    /// </summary>
    public class XamDataGridPositioning : XamDataGridEx
    {
        #region [ カラム名定数 ]

        /// <summary> 付帯操作 </summary>
        private const string GRUOP_ACTION = "SupplementAction";
        /// <summary> 移動距離1 </summary>
        private const string MOVE_DISTANCE1 = "MoveDistance1";
        /// <summary> 辅助出力1 </summary>
        private const string AUXILIARY_POINT1 = "AuxiliaryPoint1";
        /// <summary> 移動距離2 </summary>
        private const string MOVE_DISTANCE2 = "MoveDistance2";
        /// <summary> 辅助出力2 </summary>
        private const string AUXILIARY_POINT2 = "AuxiliaryPoint2";
        /// <summary> 移動距離3 </summary>
        private const string MOVE_DISTANCE3 = "MoveDistance3";
        /// <summary> 辅助出力3 </summary>
        private const string AUXILIARY_POINT3 = "AuxiliaryPoint3";
        /// <summary> 移動距離4 </summary>
        private const string MOVE_DISTANCE4 = "MoveDistance4";
        /// <summary> 辅助出力4 </summary>
        private const string AUXILIARY_POINT4 = "AuxiliaryPoint4";

        #endregion

        #region [ カラム幅定義 ]


        /// <summary>
        /// カラム幅定义（英文）
        /// </summary>
        private enum ColumnsWidthen_US : int
        {
            /// <summary> 表番号 </summary>
            TableNo = 110,
            /// <summary> 動作パターン </summary>
            OperationPattern = 170,
            /// <summary> 付帯操作 </summary>
            SupplementAction = 220,
            /// <summary> 制御方法 </summary>
            ControlMethod = 120,
            /// <summary> 移動距離、辅助出力各組み合わせ </summary>
            MovesAuxiliary = 260,
            /// <summary> 加減速形態 </summary>
            SpeedUpDownPattern = 240,
            /// <summary> 加速時間 </summary>
            SpeedUpTime = 170,
            /// <summary> 減速時間 </summary>
            SpeedDownTime = 170,
            /// <summary> 目標速度 </summary>
            TargetSpeed = 110,
            /// <summary> 停留時間 </summary>
            DwellTime = 120,
            /// <summary> 辅助出力 </summary>
            AuxiliaryOutput = 130,
            /// <summary> コメント</summary>
            Comment = 200
        }

        /// <summary>
        /// カラム幅定义（中文）
        /// </summary>
        private enum ColumnsWidthzh_CN : int
        {
            /// <summary> 表番号 </summary>
            TableNo = 100,
            /// <summary> 動作パターン </summary>
            OperationPattern = 100,
            /// <summary> 付帯操作 </summary>
            SupplementAction = 150,
            /// <summary> 制御方法 </summary>
            ControlMethod = 100,
            /// <summary> 移動距離、辅助出力各組み合わせ </summary>
            MovesAuxiliary = 130,
            /// <summary> 加減速形態 </summary>
            SpeedUpDownPattern = 90,
            /// <summary> 加速時間 </summary>
            SpeedUpTime = 100,
            /// <summary> 減速時間 </summary>
            SpeedDownTime = 100,
            /// <summary> 目標速度 </summary>
            TargetSpeed = 70,
            /// <summary> 停留時間 </summary>
            DwellTime = 100,
            /// <summary> 辅助出力 </summary>
            AuxiliaryOutput = 70,
            /// <summary> コメント</summary>
            Comment = 200
        }

        /// <summary>
        /// カラム幅定义（繁体）
        /// </summary>
        private enum ColumnsWidthzh_TW : int
        {
            /// <summary> 表番号 </summary>
            TableNo = 100,
            /// <summary> 動作パターン </summary>
            OperationPattern = 100,
            /// <summary> 付帯操作 </summary>
            SupplementAction = 150,
            /// <summary> 制御方法 </summary>
            ControlMethod = 100,
            /// <summary> 移動距離、辅助出力各組み合わせ </summary>
            MovesAuxiliary = 130,
            /// <summary> 加減速形態 </summary>
            SpeedUpDownPattern = 90,
            /// <summary> 加速時間 </summary>
            SpeedUpTime = 100,
            /// <summary> 減速時間 </summary>
            SpeedDownTime = 100,
            /// <summary> 目標速度 </summary>
            TargetSpeed = 70,
            /// <summary> 停留時間 </summary>
            DwellTime = 100,
            /// <summary> 辅助出力 </summary>
            AuxiliaryOutput = 70,
            /// <summary> コメント</summary>
            Comment = 200
        }


        /// <summary>
        /// カラム幅定义（韩文）
        /// </summary>
        private enum ColumnsWidthko_KR : int
        {
            /// <summary> 表番号 </summary>
            TableNo = 100,
            /// <summary> 動作パターン </summary>
            OperationPattern = 170,
            /// <summary> 付帯操作 </summary>
            SupplementAction = 220,
            /// <summary> 制御方法 </summary>
            ControlMethod = 120,
            /// <summary> 移動距離、辅助出力各組み合わせ </summary>
            MovesAuxiliary = 260,
            /// <summary> 加減速形態 </summary>
            SpeedUpDownPattern = 230,
            /// <summary> 加速時間 </summary>
            SpeedUpTime = 170,
            /// <summary> 減速時間 </summary>
            SpeedDownTime = 170,
            /// <summary> 目標速度 </summary>
            TargetSpeed = 110,
            /// <summary> 停留時間 </summary>
            DwellTime = 120,
            /// <summary> 辅助出力 </summary>
            AuxiliaryOutput = 130,
            /// <summary> コメント</summary>
            Comment = 200
        }

        /// <summary>
        /// カラム幅定义（スペイン語）
        /// </summary>
        private enum ColumnsWidthes_ES : int
        {
            /// <summary> 表番号 </summary>
            TableNo = 100,
            /// <summary> 動作パターン </summary>
            OperationPattern = 170,
            /// <summary> 付帯操作 </summary>
            SupplementAction = 220,
            /// <summary> 制御方法 </summary>
            ControlMethod = 120,
            /// <summary> 移動距離、辅助出力各組み合わせ </summary>
            MovesAuxiliary = 260,
            /// <summary> 加減速形態 </summary>
            SpeedUpDownPattern = 230,
            /// <summary> 加速時間 </summary>
            SpeedUpTime = 170,
            /// <summary> 減速時間 </summary>
            SpeedDownTime = 170,
            /// <summary> 目標速度 </summary>
            TargetSpeed = 110,
            /// <summary> 停留時間 </summary>
            DwellTime = 120,
            /// <summary> 辅助出力 </summary>
            AuxiliaryOutput = 130,
            /// <summary> コメント</summary>
            Comment = 200
        }

        /// <summary>
        /// カラム幅定义（イタリア語）
        /// </summary>
        private enum ColumnsWidthit_IT : int
        {
            /// <summary> 表番号 </summary>
            TableNo = 100,
            /// <summary> 動作パターン </summary>
            OperationPattern = 170,
            /// <summary> 付帯操作 </summary>
            SupplementAction = 220,
            /// <summary> 制御方法 </summary>
            ControlMethod = 120,
            /// <summary> 移動距離、辅助出力各組み合わせ </summary>
            MovesAuxiliary = 260,
            /// <summary> 加減速形態 </summary>
            SpeedUpDownPattern = 230,
            /// <summary> 加速時間 </summary>
            SpeedUpTime = 170,
            /// <summary> 減速時間 </summary>
            SpeedDownTime = 170,
            /// <summary> 目標速度 </summary>
            TargetSpeed = 110,
            /// <summary> 停留時間 </summary>
            DwellTime = 120,
            /// <summary> 辅助出力 </summary>
            AuxiliaryOutput = 130,
            /// <summary> コメント</summary>
            Comment = 200
        }

        /// <summary>
        /// カラム幅定义（ドイツ語）
        /// </summary>
        private enum ColumnsWidthde_DE : int
        {
            /// <summary> 表番号 </summary>
            TableNo = 100,
            /// <summary> 動作パターン </summary>
            OperationPattern = 170,
            /// <summary> 付帯操作 </summary>
            SupplementAction = 220,
            /// <summary> 制御方法 </summary>
            ControlMethod = 120,
            /// <summary> 移動距離、辅助出力各組み合わせ </summary>
            MovesAuxiliary = 260,
            /// <summary> 加減速形態 </summary>
            SpeedUpDownPattern = 230,
            /// <summary> 加速時間 </summary>
            SpeedUpTime = 170,
            /// <summary> 減速時間 </summary>
            SpeedDownTime = 170,
            /// <summary> 目標速度 </summary>
            TargetSpeed = 110,
            /// <summary> 停留時間 </summary>
            DwellTime = 120,
            /// <summary> 辅助出力 </summary>
            AuxiliaryOutput = 130,
            /// <summary> コメント</summary>
            Comment = 200
        }

        /// <summary>
        /// カラム幅定义（フランス語）
        /// </summary>
        private enum ColumnsWidthfr_FR : int
        {
            /// <summary> 表番号 </summary>
            TableNo = 100,
            /// <summary> 動作パターン </summary>
            OperationPattern = 170,
            /// <summary> 付帯操作 </summary>
            SupplementAction = 220,
            /// <summary> 制御方法 </summary>
            ControlMethod = 120,
            /// <summary> 移動距離、辅助出力各組み合わせ </summary>
            MovesAuxiliary = 260,
            /// <summary> 加減速形態 </summary>
            SpeedUpDownPattern = 230,
            /// <summary> 加速時間 </summary>
            SpeedUpTime = 170,
            /// <summary> 減速時間 </summary>
            SpeedDownTime = 170,
            /// <summary> 目標速度 </summary>
            TargetSpeed = 110,
            /// <summary> 停留時間 </summary>
            DwellTime = 120,
            /// <summary> 辅助出力 </summary>
            AuxiliaryOutput = 130,
            /// <summary> コメント</summary>
            Comment = 200
        }

        /// <summary>
        /// カラム幅定义（タイ話）
        /// </summary>
        private enum ColumnsWidthth_TH : int
        {
            /// <summary> 表番号 </summary>
            TableNo = 100,
            /// <summary> 動作パターン </summary>
            OperationPattern = 170,
            /// <summary> 付帯操作 </summary>
            SupplementAction = 220,
            /// <summary> 制御方法 </summary>
            ControlMethod = 120,
            /// <summary> 移動距離、辅助出力各組み合わせ </summary>
            MovesAuxiliary = 260,
            /// <summary> 加減速形態 </summary>
            SpeedUpDownPattern = 230,
            /// <summary> 加速時間 </summary>
            SpeedUpTime = 170,
            /// <summary> 減速時間 </summary>
            SpeedDownTime = 170,
            /// <summary> 目標速度 </summary>
            TargetSpeed = 110,
            /// <summary> 停留時間 </summary>
            DwellTime = 120,
            /// <summary> 辅助出力 </summary>
            AuxiliaryOutput = 130,
            /// <summary> コメント</summary>
            Comment = 200
        }

        /// <summary>
        /// カラム幅定义（日文）
        /// </summary>
        private enum ColumnsWidthJa_JP : int
        {
            /// <summary> 表番号 </summary>
            TableNo = 100,
            /// <summary> 動作パターン </summary>
            OperationPattern = 110,
            /// <summary> 付帯操作 </summary>
            SupplementAction = 220,
            /// <summary> 制御方法 </summary>
            ControlMethod = 140,
            /// <summary> 移動距離、辅助出力各組み合わせ </summary>
            MovesAuxiliary = 130,
            /// <summary> 加減速形態 </summary>
            SpeedUpDownPattern = 90,
            /// <summary> 加速時間 </summary>
            SpeedUpTime = 100,
            /// <summary> 減速時間 </summary>
            SpeedDownTime = 100,
            /// <summary> 目標速度 </summary>
            TargetSpeed = 100,
            /// <summary> 停留時間 </summary>
            DwellTime = 140,
            /// <summary> 辅助出力 </summary>
            AuxiliaryOutput = 100,
            /// <summary> コメント</summary>
            Comment = 200
        }

        #endregion

        #region スクロールバーのオフセット機能
        /// <summary> リストの開始位置への垂直オフセット値 </summary>
        private double restoreVerticalScrollOffset;
        /// <summary> リストの開始位置への水平オフセット値 </summary>
        private double restoreHorizontalScrollOffset;
        #endregion

        /// <summary>
        /// クラスメソッド
        /// </summary>
        static XamDataGridPositioning()
        {
            // Note: We need to creating default style for XamDataGrid.
            // We should instead of WpfToolkit:DataGrid.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XamDataGridPositioning),
                new FrameworkPropertyMetadata(typeof(XamDataGrid)));
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XamDataGridPositioning()
            : base()
        {
        }

        #region [ メソッド ]

        /// <summary>
        /// アクティブセルを初期化する処理
        /// </summary>
        /// <param name="recordIndex">レコード位置</param>
        /// <param name="fieldIndex">カラム位置</param>
        /// <param name="verticalScroll">垂直スクロールバー位置</param>
        /// <param name="horizontalScroll">水平スクロールバー位置</param>
        public void InitActiveCell(int recordIndex = 0, int fieldIndex = 1, double verticalScroll = 0, double horizontalScroll = 0)
        {
            //リストの開始位置への垂直オフセット値をクリア
            this.restoreVerticalScrollOffset = 0;
            //リストの開始位置への水平オフセット値をクリア
            this.restoreHorizontalScrollOffset = 0;

            // レコードが選択済みになっている場合、解除する
            this.ClearSelectCells();

            // レコードがなければ終了
            if (this.Records == null || this.Records.Count == 0)
            {
                // With no records there is nothing to activate, and both offsets were just reset
                // to zero, so a following SettingDisplay scrolls the list back to its top-left
                // corner.
                return;
            }

            // Stays null unless both the record index and the field index match, and a null here
            // sends control to the first-record fallback below.
            Cell cell = null;

            // 指定レコードのレコード位置
            DataRecord dataRecord = this.Records.FirstOrDefault(x => x.Index == recordIndex) as DataRecord;
            // The search matches each record's Index property rather than a list position, and the
            // as-cast gives null for any match that is not a DataRecord; either miss leaves cell
            // null. Example: InitActiveCell(3, 2) on a grid holding records with indexes 0 to 2
            // finds nothing, so record 0, field position 1 becomes active instead.
            if (dataRecord != null)
            {
                // 指定位置のセルを取得
                cell = dataRecord.Cells.FirstOrDefault(x => x.Field.Index == fieldIndex);
            }

            // 指定位置のセルが存在
            if (cell != null)
            {
                // Making this cell active sets the grid's active cell, which in turn stops
                // OnInitializeRecord from calling this method again for later records, because
                // that override only initializes while ActiveCell is null.
                cell.IsActive = true;

                // The offsets are stored only on this success path, so a failed lookup never
                // scrolls to a position that was captured for a different cell; SettingDisplay
                // applies whatever is stored here.
                this.restoreVerticalScrollOffset = verticalScroll;
                // Example: InitActiveCell(5, 3, 240, 80) that finds its cell leaves 240 and 80 in
                // the two fields, and the next SettingDisplay scrolls the list to vertical offset
                // 240 and horizontal offset 80 after adjusting the columns.
                this.restoreHorizontalScrollOffset = horizontalScroll;
            }
            else
            {
                // 指定位置のセルが存在しない
                DataRecord record = this.Records[0] as DataRecord;

                // 1レコード目の2カラム目の表番号をアクティブにする
                this.ActiveCell = record.Cells[1];
            }
        }

        /// <summary>
        /// 設定値の表示制御を行う
        /// </summary>
        public void SettingDisplay()
        {
            // SettingDisplay requires the DataContext to be a PositioningSettingViewModel; the
            // direct cast throws InvalidCastException for any other non-null type, and the view
            // model must hold at least one positioning entry for the indexer on the next line.
            var viewModel = (ViewModels.PositioningSettingViewModel)this.DataContext;
            // Only the first positioning entry decides the headers and visibility, because a
            // Field's Label and Visibility belong to the field layout that all rows share, not to
            // single records, so one entry's pair numbers govern every row.
            var data = viewModel.Positionings[0];

            // 対象のカラム名リストを準備
            var targets = new string[]
            {
                GRUOP_ACTION,
                MOVE_DISTANCE1,
                AUXILIARY_POINT1,
                MOVE_DISTANCE2,
                AUXILIARY_POINT2,
                MOVE_DISTANCE3,
                AUXILIARY_POINT3,
                MOVE_DISTANCE4,
                AUXILIARY_POINT4
            };

            // 対象カラムのみを抽出
            foreach (Field field in this.FieldLayouts[0].Fields.Where(x => targets.Contains(x.Name)))
            {
                // カラムの名称毎に処理を分け
                switch (field.Name)
                {
                    // 付帯動作
                    case GRUOP_ACTION:
                        // The supplementary-action column depends only on the view model's mode
                        // flag; its label is left as the layout defines it.
                        if (viewModel.IsSupplementMode)
                        {
                            // Shown only while supplement mode is on.
                            field.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // Collapsed removes the column from the layout entirely, so the
                            // remaining columns close up instead of leaving an empty gap as Hidden
                            // would.
                            field.Visibility = Visibility.Collapsed;
                        }

                        // Each case changes only its own field; columns outside the target list
                        // never reach this switch and keep their existing label and visibility.
                        break;

                    // 移動距離1
                    case MOVE_DISTANCE1:
                        // No1～No99
                        if (data.No < 100)
                        {
                            // Pair 1 takes its number from the positioning entry itself. Example:
                            // No 57 passes 57 into the CM6005_00_00010 format; No 130 goes to the
                            // else branch and passes 130 - 100 = 30 into CM6005_00_00030. A No of
                            // exactly 100 also takes the else branch and is passed as 0.
                            field.Label = string.Format(Properties.Resources.CM6005_00_00010, data.No);
                        }
                        else
                        {
                            // No101～No199
                            field.Label = string.Format(Properties.Resources.CM6005_00_00030, data.No - 100);
                        }

                        // Move distance 1 is the only target column whose visibility this switch
                        // never changes, so it stays however the layout defines it in both modes;
                        // only its header text is refreshed.
                        break;

                    // 辅助出力1
                    case AUXILIARY_POINT1:
                        // Auxiliary output 1 is gated by the supplement mode flag, unlike
                        // auxiliary outputs 2 to 4 further down, whose visibility depends only on
                        // their pair number.
                        if (viewModel.IsSupplementMode)
                        {
                            // The header is refreshed only while the column is shown; a collapsed
                            // column keeps its previous label until supplement mode is on during a
                            // later SettingDisplay call.
                            field.Visibility = Visibility.Visible;

                            // No1～No99
                            if (data.No < 100)
                            {
                                // Same number split as move distance 1, but with its own pair of
                                // format resources: No 57 gives 57 through CM6005_00_00020, and No
                                // 130 gives 30 through CM6005_00_00040.
                                field.Label = string.Format(Properties.Resources.CM6005_00_00020, data.No);
                            }
                            else
                            {
                                // No101～No199
                                field.Label = string.Format(Properties.Resources.CM6005_00_00040, data.No - 100);
                            }
                        }
                        else
                        {
                            // Collapsing leaves the label untouched.
                            field.Visibility = Visibility.Collapsed;
                        }

                        break;

                    // Pairs 2 to 4 read MovesAuxiliarys at indexes 1, 2 and 3, so the list needs
                    // an element at each index whose columns exist in the layout; index 0 is not
                    // read here because pair 1 uses the entry's own No.
                    case MOVE_DISTANCE2:
                        // データの移動距離の有無
                        if (data.MovesAuxiliarys[1].No > 0)
                        {
                            // A positive No marks the pair as present, and zero or a negative
                            // value collapses it. Example: MovesAuxiliarys[1].No = 0 hides
                            // MoveDistance2 here and AuxiliaryPoint2 in the next case, since both
                            // cases test the same value.
                            if (data.MovesAuxiliarys[1].No < 100)
                            {
                                // Example: No 42 passes 42 through CM6005_00_00050, while No 142
                                // passes 142 - 100 = 42 through CM6005_00_00070, so both ranges
                                // reuse the same small numbers and differ only in the format text.
                                field.Label = string.Format(Properties.Resources.CM6005_00_00050, data.MovesAuxiliarys[1].No);
                            }
                            else
                            {
                                // The subtraction keeps the displayed number within 0 to 99 for
                                // values from 100 to 199; a value of 250 would be shown as 150.
                                field.Label = string.Format(Properties.Resources.CM6005_00_00070, data.MovesAuxiliarys[1].No - 100);
                            }

                            // Unlike auxiliary output 1, this pair ignores IsSupplementMode: a
                            // positive number shows the column in either mode.
                            field.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // The label is left unchanged when collapsing, just as for pair 1.
                            field.Visibility = Visibility.Collapsed;
                        }

                        break;

                    // Uses the same presence test as MOVE_DISTANCE2, so both columns of pair 2 are
                    // shown or collapsed together within one call.
                    case AUXILIARY_POINT2:
                        // データの辅助出力の有無
                        if (data.MovesAuxiliarys[1].No > 0)
                        {
                            if (data.MovesAuxiliarys[1].No < 100)
                            {
                                // Example: No 42 passes 42 through CM6005_00_00060, and No 142
                                // passes 42 through CM6005_00_00080.
                                field.Label = string.Format(Properties.Resources.CM6005_00_00060, data.MovesAuxiliarys[1].No);
                            }
                            else
                            {
                                field.Label = string.Format(Properties.Resources.CM6005_00_00080, data.MovesAuxiliarys[1].No - 100);
                            }

                            // Shown regardless of the supplement mode flag, as long as the pair
                            // number is positive.
                            field.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            field.Visibility = Visibility.Collapsed;
                        }

                        break;

                    // Pair 3 repeats the pair-2 logic against MovesAuxiliarys[2] with its own
                    // format resources.
                    case MOVE_DISTANCE3:
                        // データの移動距離の有無
                        if (data.MovesAuxiliarys[2].No > 0)
                        {
                            if (data.MovesAuxiliarys[2].No < 100)
                            {
                                // Example: No 7 passes 7 through CM6005_00_00090, and No 107
                                // passes 7 through CM6005_00_00110.
                                field.Label = string.Format(Properties.Resources.CM6005_00_00090, data.MovesAuxiliarys[2].No);
                            }
                            else
                            {
                                field.Label = string.Format(Properties.Resources.CM6005_00_00110, data.MovesAuxiliarys[2].No - 100);
                            }

                            // Visible as soon as pair 3 has a positive number, independent of pair
                            // 2; with pair 2 at 0 and pair 3 at 5, MoveDistance2 is collapsed
                            // while MoveDistance3 is shown.
                            field.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            field.Visibility = Visibility.Collapsed;
                        }

                        break;

                    // 辅助出力3
                    case AUXILIARY_POINT3:
                        // データの辅助出力の有無
                        if (data.MovesAuxiliarys[2].No > 0)
                        {
                            // Tests the same MovesAuxiliarys[2].No as MOVE_DISTANCE3, keeping pair
                            // 3's two columns in step.
                            if (data.MovesAuxiliarys[2].No < 100)
                            {
                                // Example: No 7 passes 7 through CM6005_00_00100, and No 107
                                // passes 7 through CM6005_00_00120.
                                field.Label = string.Format(Properties.Resources.CM6005_00_00100, data.MovesAuxiliarys[2].No);
                            }
                            else
                            {
                                field.Label = string.Format(Properties.Resources.CM6005_00_00120, data.MovesAuxiliarys[2].No - 100);
                            }

                            field.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            field.Visibility = Visibility.Collapsed;
                        }

                        break;

                    // 移動距離4
                    case MOVE_DISTANCE4:
                        // データの移動距離の有無
                        if (data.MovesAuxiliarys[3].No > 0)
                        {
                            // Pair 4 reads MovesAuxiliarys[3], the highest index this method
                            // touches.
                            if (data.MovesAuxiliarys[3].No < 100)
                            {
                                // Example: No 99 passes 99 through CM6005_00_00130, and No 199
                                // passes 99 through CM6005_00_00150.
                                field.Label = string.Format(Properties.Resources.CM6005_00_00130, data.MovesAuxiliarys[3].No);
                            }
                            else
                            {
                                field.Label = string.Format(Properties.Resources.CM6005_00_00150, data.MovesAuxiliarys[3].No - 100);
                            }

                            field.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // Collapsed when pair 4's number is zero or below, whatever the lower
                            // pairs hold.
                            field.Visibility = Visibility.Collapsed;
                        }

                        break;

                    // 辅助出力4
                    case AUXILIARY_POINT4:
                        // データの辅助出力の有無
                        if (data.MovesAuxiliarys[3].No > 0)
                        {
                            // Shares MOVE_DISTANCE4's presence test, so pair 4's columns appear
                            // and disappear together.
                            if (data.MovesAuxiliarys[3].No < 100)
                            {
                                // Example: No 99 passes 99 through CM6005_00_00140, and No 199
                                // passes 99 through CM6005_00_00160.
                                field.Label = string.Format(Properties.Resources.CM6005_00_00140, data.MovesAuxiliarys[3].No);
                            }
                            else
                            {
                                field.Label = string.Format(Properties.Resources.CM6005_00_00160, data.MovesAuxiliarys[3].No - 100);
                            }

                            field.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            field.Visibility = Visibility.Collapsed;
                        }

                        break;
                }
            }

            // リストが存在するか
            if (this.ScrollInfo!=null)
            {
                //リストの位置をずらす
                this.ScrollInfo.ScrollOwner.ScrollToVerticalOffset(this.restoreVerticalScrollOffset);
                // Both offsets come from the most recent InitActiveCell: zero after an empty grid
                // or a failed cell lookup, the supplied values after a successful one, and zero as
                // the field default if it was never called. This runs after the column changes, so
                // the request is made against the new set of visible columns.
                this.ScrollInfo.ScrollOwner.ScrollToHorizontalOffset(this.restoreHorizontalScrollOffset);
            }

        }

        #endregion

        #region [ オーバーロード ]

        /// <summary>
        /// 数値列を全て整数で表示する対応
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFieldLayoutInitialized(FieldLayoutInitializedEventArgs e)
        {
            // The base handler runs first so its own initialization of the layout is complete
            // before the field settings below are overwritten.
            base.OnFieldLayoutInitialized(e);

            // フィールド設定の初期化完了すると、対象カラムを整数で表示するようにしておく
            foreach (FieldLayout layout in this.FieldLayouts)
            {
                // Every layout in the grid is walked, not only the one named in the event, so
                // layouts initialized earlier are revisited and receive the same assignments
                // again. Only fields whose EditAsType is already set are considered; a numeric
                // field with a null EditAsType keeps its settings.
                foreach (Infragistics.Windows.DataPresenter.Field field in layout.Fields)
                {
                    // フィールドの無いものは処理を抜ける
                    if (field == null ||
                        field.Settings.EditAsType == null ||
                        field.Settings.EditAsType == null) continue;

                    // 数値カラムのみ対象
                    if (field.BindingType == BindingType.Number)
                    {
                        // int 型に変更
                        field.Settings.EditAsType = typeof(int);

                        // 常時編集枠XamNumericEditor表示コントロールにすることで、扱い型も int に変更しても表示には変化を与えない対応する
                        field.Settings.EditorType = typeof(XamNumericEditor);
                    }
                }
            }
        }

        /// <summary>
        /// 初期化するレコード
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInitializeRecord(InitializeRecordEventArgs e)
        {
            // 元の処理を呼び出し
            base.OnInitializeRecord(e);

            // OnInitializeRecord runs for each record, so this check calls InitActiveCell with its
            // defaults (record index 0, field position 1, zero offsets) only until some cell is
            // active; later records then neither clear the selection nor reset the stored offsets.
            if (this.ActiveCell == null)
            {
                // アクティブセルを初期化する処理
                this.InitActiveCell();
            }

            // フィールド幅を言語毎に設定する処理
            SetLanguageColumnsWidth(e);
        }

        #endregion


        #region フィールド幅を設定する処理

        /// <summary>
        /// フィールド幅を言語毎に設定する処理
        /// </summary>
        /// <param name="e">初期化するレコードのイベント引数</param>
        private void SetLanguageColumnsWidth(InitializeRecordEventArgs e)
        {
            // The language key is matched as an exact, case-sensitive string; any other value,
            // null included, goes to the default branch and gets the English widths. The widths
            // are written to e.Record.FieldLayout, which the records of a layout share, so the
            // same values are written again for every initialized record.
            switch (App.Reg_Language)
            {
                //日本語
                case "Japanese":
                    // Japanese widths: the twelve entries sum to 2440 units with all columns
                    // visible, the smallest of the tables apart from the Chinese ones at 2220.
                    SetLanguageColumnsWidthJa_JP(e);
                    break;

                // 英語
                case "English":
                    // English is also the default branch, so its table has to name every field the
                    // other tables size.
                    SetLanguageColumnsWidthen_US(e);
                    break;


                // 中国語（簡体字）
                case "Chinese_s":
                    // Simplified Chinese uses the narrowest widths, for example TargetSpeed and
                    // AuxiliaryOutput at 70, summing to 2220 units with every column visible.
                    SetLanguageColumnsWidthzh_CN(e);
                    break;

                // 中国語（繁体字）
                case "Chinese_t":
                    // Traditional Chinese uses the same numbers as simplified Chinese but through
                    // its own enum, so either table can be changed without affecting the other.
                    SetLanguageColumnsWidthzh_TW(e);
                    break;

                // 韓国語
                case "Korean":
                    // Korean matches English except TableNo at 100 instead of 110 and
                    // SpeedUpDownPattern at 230 instead of 240, giving 3820 units instead of 3840.
                    SetLanguageColumnsWidthko_KR(e);
                    break;

                // スペイン語
                case "Spanish":
                    // Spanish uses exactly the Korean values.
                    SetLanguageColumnsWidthes_ES(e);
                    break;

                // イタリア語
                case "Italian":
                    // Italian uses exactly the Korean values.
                    SetLanguageColumnsWidthit_IT(e);
                    break;


                // ドイツ語
                case "German":
                    // German uses exactly the Korean values.
                    SetLanguageColumnsWidthde_DE(e);
                    break;

                // フランス語
                case "French":
                    // French uses exactly the Korean values.
                    SetLanguageColumnsWidthfr_FR(e);
                    break;

                // タイ語
                case "Thai":
                    // Thai uses exactly the Korean values.
                    SetLanguageColumnsWidthth_TH(e);
                    break;

                // Any key not listed above lands here; a lowercase "english" does not match
                // "English" but still receives the English widths through this branch.
                default:
                    SetLanguageColumnsWidthen_US(e);
                    break;
            }

        }

        /// <summary>
        /// フィールド幅を設定する処理（日本語）
        /// </summary>
        /// <param name="e">初期化するレコードのイベント引数</param>
        private void SetLanguageColumnsWidthJa_JP(InitializeRecordEventArgs e)
        {
            // 表番号カラム幅
            e.Record.FieldLayout.Fields["TableNo"].Width = new FieldLength((double)ColumnsWidthJa_JP.TableNo);

            // 動作パターンカラム幅
            e.Record.FieldLayout.Fields["OperationPattern"].Width = new FieldLength((double)ColumnsWidthJa_JP.OperationPattern);

            // 付帯操作カラム幅
            e.Record.FieldLayout.Fields[GRUOP_ACTION].Width = new FieldLength((double)ColumnsWidthJa_JP.SupplementAction);

            // 制御方法カラム幅
            e.Record.FieldLayout.Fields["ControlMethod"].Width = new FieldLength((double)ColumnsWidthJa_JP.ControlMethod);

            // 移動距離1,辅助出力1の全組み合わせカラム幅
            e.Record.FieldLayout.Fields[MOVE_DISTANCE1].Width = new FieldLength((double)ColumnsWidthJa_JP.MovesAuxiliary);
            // AuxiliaryPoint1 gets the move-distance width too; all eight pair columns share the
            // single MovesAuxiliary value, 130 units each and 1040 together in the Japanese table.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT1].Width = new FieldLength((double)ColumnsWidthJa_JP.MovesAuxiliary);
            // Widths are set even for columns that SettingDisplay may collapse, so a collapsed
            // column that is shown later already has this width.
            e.Record.FieldLayout.Fields[MOVE_DISTANCE2].Width = new FieldLength((double)ColumnsWidthJa_JP.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT2].Width = new FieldLength((double)ColumnsWidthJa_JP.MovesAuxiliary);
            // The cast goes through the enum's int value, so MovesAuxiliary becomes a FieldLength
            // of 130.0.
            e.Record.FieldLayout.Fields[MOVE_DISTANCE3].Width = new FieldLength((double)ColumnsWidthJa_JP.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT3].Width = new FieldLength((double)ColumnsWidthJa_JP.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE4].Width = new FieldLength((double)ColumnsWidthJa_JP.MovesAuxiliary);
            // Pair 4's auxiliary column closes the run of eight; adding or removing a pair means
            // adding or removing two lines here and in every other language method.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT4].Width = new FieldLength((double)ColumnsWidthJa_JP.MovesAuxiliary);

            // 加減速形態カラム幅
            e.Record.FieldLayout.Fields["SpeedUpDownPattern"].Width = new FieldLength((double)ColumnsWidthJa_JP.SpeedUpDownPattern);

            // 加速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedUpTime"].Width = new FieldLength((double)ColumnsWidthJa_JP.SpeedUpTime);

            // 減速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedDownTime"].Width = new FieldLength((double)ColumnsWidthJa_JP.SpeedDownTime);

            // 目標速度カラム幅
            e.Record.FieldLayout.Fields["TargetSpeed"].Width = new FieldLength((double)ColumnsWidthJa_JP.TargetSpeed);

            // 停留時間カラム幅
            e.Record.FieldLayout.Fields["DwellTime"].Width = new FieldLength((double)ColumnsWidthJa_JP.DwellTime);

            // 辅助出力カラム幅
            e.Record.FieldLayout.Fields["AuxiliaryOutput"].Width = new FieldLength((double)ColumnsWidthJa_JP.AuxiliaryOutput);

            // コメントのカラム幅
            e.Record.FieldLayout.Fields["Comment"].Width = new FieldLength((double)ColumnsWidthJa_JP.Comment);
        }
        /// <summary>
        /// フィールド幅を設定する処理（英語）
        /// </summary>
        /// <param name="e">初期化するレコードのイベント引数</param>

        private void SetLanguageColumnsWidthen_US(InitializeRecordEventArgs e)
        {
            // 表番号カラム幅
            e.Record.FieldLayout.Fields["TableNo"].Width = new FieldLength((double)ColumnsWidthen_US.TableNo);

            // 動作パターンカラム幅
            e.Record.FieldLayout.Fields["OperationPattern"].Width = new FieldLength((double)ColumnsWidthen_US.OperationPattern);

            // 付帯操作カラム幅
            e.Record.FieldLayout.Fields[GRUOP_ACTION].Width = new FieldLength((double)ColumnsWidthen_US.SupplementAction);

            // 制御方法カラム幅
            e.Record.FieldLayout.Fields["ControlMethod"].Width = new FieldLength((double)ColumnsWidthen_US.ControlMethod);

            // 移動距離1,辅助出力1の全組み合わせカラム幅
            e.Record.FieldLayout.Fields[MOVE_DISTANCE1].Width = new FieldLength((double)ColumnsWidthen_US.MovesAuxiliary);
            // English pairs are 260 units each, twice the Japanese width, so the eight pair
            // columns take 2080 of the table's 3840 units when all are visible.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT1].Width = new FieldLength((double)ColumnsWidthen_US.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE2].Width = new FieldLength((double)ColumnsWidthen_US.MovesAuxiliary);
            // Collapsing pair 2 in SettingDisplay hides 2 × 260 = 520 of these units in the
            // English layout.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT2].Width = new FieldLength((double)ColumnsWidthen_US.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE3].Width = new FieldLength((double)ColumnsWidthen_US.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT3].Width = new FieldLength((double)ColumnsWidthen_US.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE4].Width = new FieldLength((double)ColumnsWidthen_US.MovesAuxiliary);
            // With every pair column visible, the English table sums to 3840 units; collapsing
            // pairs 2 to 4 leaves 3840 - 6 × 260 = 2280.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT4].Width = new FieldLength((double)ColumnsWidthen_US.MovesAuxiliary);

            // 加減速形態カラム幅
            e.Record.FieldLayout.Fields["SpeedUpDownPattern"].Width = new FieldLength((double)ColumnsWidthen_US.SpeedUpDownPattern);

            // 加速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedUpTime"].Width = new FieldLength((double)ColumnsWidthen_US.SpeedUpTime);

            // 減速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedDownTime"].Width = new FieldLength((double)ColumnsWidthen_US.SpeedDownTime);

            // 目標速度カラム幅
            e.Record.FieldLayout.Fields["TargetSpeed"].Width = new FieldLength((double)ColumnsWidthen_US.TargetSpeed);

            // 停留時間カラム幅
            e.Record.FieldLayout.Fields["DwellTime"].Width = new FieldLength((double)ColumnsWidthen_US.DwellTime);

            // 辅助出力カラム幅
            e.Record.FieldLayout.Fields["AuxiliaryOutput"].Width = new FieldLength((double)ColumnsWidthen_US.AuxiliaryOutput);

            // コメントのカラム幅
            e.Record.FieldLayout.Fields["Comment"].Width = new FieldLength((double)ColumnsWidthen_US.Comment);
        }
        /// <summary>
        /// フィールド幅を設定する処理（中国語簡体）
        /// </summary>
        /// <param name="e">初期化するレコードのイベント引数</param>

        private void SetLanguageColumnsWidthzh_CN(InitializeRecordEventArgs e)
        {
            // 表番号カラム幅
            e.Record.FieldLayout.Fields["TableNo"].Width = new FieldLength((double)ColumnsWidthzh_CN.TableNo);

            // 動作パターンカラム幅
            e.Record.FieldLayout.Fields["OperationPattern"].Width = new FieldLength((double)ColumnsWidthzh_CN.OperationPattern);

            // 付帯操作カラム幅
            e.Record.FieldLayout.Fields[GRUOP_ACTION].Width = new FieldLength((double)ColumnsWidthzh_CN.SupplementAction);

            // 制御方法カラム幅
            e.Record.FieldLayout.Fields["ControlMethod"].Width = new FieldLength((double)ColumnsWidthzh_CN.ControlMethod);

            // 移動距離1,辅助出力1の全組み合わせカラム幅
            e.Record.FieldLayout.Fields[MOVE_DISTANCE1].Width = new FieldLength((double)ColumnsWidthzh_CN.MovesAuxiliary);
            // Simplified Chinese pairs are 130 units each, 1040 across all eight columns.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT1].Width = new FieldLength((double)ColumnsWidthzh_CN.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE2].Width = new FieldLength((double)ColumnsWidthzh_CN.MovesAuxiliary);
            // Collapsing pair 2 here hides 2 × 130 = 260 units.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT2].Width = new FieldLength((double)ColumnsWidthzh_CN.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE3].Width = new FieldLength((double)ColumnsWidthzh_CN.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT3].Width = new FieldLength((double)ColumnsWidthzh_CN.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE4].Width = new FieldLength((double)ColumnsWidthzh_CN.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT4].Width = new FieldLength((double)ColumnsWidthzh_CN.MovesAuxiliary);

            // 加減速形態カラム幅
            e.Record.FieldLayout.Fields["SpeedUpDownPattern"].Width = new FieldLength((double)ColumnsWidthzh_CN.SpeedUpDownPattern);

            // 加速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedUpTime"].Width = new FieldLength((double)ColumnsWidthzh_CN.SpeedUpTime);

            // 減速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedDownTime"].Width = new FieldLength((double)ColumnsWidthzh_CN.SpeedDownTime);

            // 目標速度カラム幅
            e.Record.FieldLayout.Fields["TargetSpeed"].Width = new FieldLength((double)ColumnsWidthzh_CN.TargetSpeed);

            // 停留時間カラム幅
            e.Record.FieldLayout.Fields["DwellTime"].Width = new FieldLength((double)ColumnsWidthzh_CN.DwellTime);

            // 辅助出力カラム幅
            e.Record.FieldLayout.Fields["AuxiliaryOutput"].Width = new FieldLength((double)ColumnsWidthzh_CN.AuxiliaryOutput);

            // コメントのカラム幅
            e.Record.FieldLayout.Fields["Comment"].Width = new FieldLength((double)ColumnsWidthzh_CN.Comment);
        }
        /// <summary>
        /// フィールド幅を設定する処理（中国語繁体）
        /// </summary>
        /// <param name="e">初期化するレコードのイベント引数</param>

        private void SetLanguageColumnsWidthzh_TW(InitializeRecordEventArgs e)
        {
            // 表番号カラム幅
            e.Record.FieldLayout.Fields["TableNo"].Width = new FieldLength((double)ColumnsWidthzh_TW.TableNo);

            // 動作パターンカラム幅
            e.Record.FieldLayout.Fields["OperationPattern"].Width = new FieldLength((double)ColumnsWidthzh_TW.OperationPattern);

            // 付帯操作カラム幅
            e.Record.FieldLayout.Fields[GRUOP_ACTION].Width = new FieldLength((double)ColumnsWidthzh_TW.SupplementAction);

            // 制御方法カラム幅
            e.Record.FieldLayout.Fields["ControlMethod"].Width = new FieldLength((double)ColumnsWidthzh_TW.ControlMethod);

            // 移動距離1,辅助出力1の全組み合わせカラム幅
            e.Record.FieldLayout.Fields[MOVE_DISTANCE1].Width = new FieldLength((double)ColumnsWidthzh_TW.MovesAuxiliary);
            // Traditional Chinese pairs are also 130 units each, 1040 across all eight columns.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT1].Width = new FieldLength((double)ColumnsWidthzh_TW.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE2].Width = new FieldLength((double)ColumnsWidthzh_TW.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT2].Width = new FieldLength((double)ColumnsWidthzh_TW.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE3].Width = new FieldLength((double)ColumnsWidthzh_TW.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT3].Width = new FieldLength((double)ColumnsWidthzh_TW.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE4].Width = new FieldLength((double)ColumnsWidthzh_TW.MovesAuxiliary);
            // With pairs 2 to 4 collapsed, the traditional Chinese layout drops from 2220 to 2220
            // - 6 × 130 = 1440 units.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT4].Width = new FieldLength((double)ColumnsWidthzh_TW.MovesAuxiliary);

            // 加減速形態カラム幅
            e.Record.FieldLayout.Fields["SpeedUpDownPattern"].Width = new FieldLength((double)ColumnsWidthzh_TW.SpeedUpDownPattern);

            // 加速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedUpTime"].Width = new FieldLength((double)ColumnsWidthzh_TW.SpeedUpTime);

            // 減速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedDownTime"].Width = new FieldLength((double)ColumnsWidthzh_TW.SpeedDownTime);

            // 目標速度カラム幅
            e.Record.FieldLayout.Fields["TargetSpeed"].Width = new FieldLength((double)ColumnsWidthzh_TW.TargetSpeed);

            // 停留時間カラム幅
            e.Record.FieldLayout.Fields["DwellTime"].Width = new FieldLength((double)ColumnsWidthzh_TW.DwellTime);

            // 辅助出力カラム幅
            e.Record.FieldLayout.Fields["AuxiliaryOutput"].Width = new FieldLength((double)ColumnsWidthzh_TW.AuxiliaryOutput);

            // コメントのカラム幅
            e.Record.FieldLayout.Fields["Comment"].Width = new FieldLength((double)ColumnsWidthzh_TW.Comment);
        }
        /// <summary>
        /// フィールド幅を設定する処理（韩文）
        /// </summary>
        /// <param name="e">初期化するレコードのイベント引数</param>

        private void SetLanguageColumnsWidthko_KR(InitializeRecordEventArgs e)
        {
            // 表番号カラム幅
            e.Record.FieldLayout.Fields["TableNo"].Width = new FieldLength((double)ColumnsWidthko_KR.TableNo);

            // 動作パターンカラム幅
            e.Record.FieldLayout.Fields["OperationPattern"].Width = new FieldLength((double)ColumnsWidthko_KR.OperationPattern);

            // 付帯操作カラム幅
            e.Record.FieldLayout.Fields[GRUOP_ACTION].Width = new FieldLength((double)ColumnsWidthko_KR.SupplementAction);

            // 制御方法カラム幅
            e.Record.FieldLayout.Fields["ControlMethod"].Width = new FieldLength((double)ColumnsWidthko_KR.ControlMethod);

            // 移動距離1,辅助出力1の全組み合わせカラム幅
            e.Record.FieldLayout.Fields[MOVE_DISTANCE1].Width = new FieldLength((double)ColumnsWidthko_KR.MovesAuxiliary);
            // Korean pairs are 260 units each, the same as English, 2080 across all eight columns.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT1].Width = new FieldLength((double)ColumnsWidthko_KR.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE2].Width = new FieldLength((double)ColumnsWidthko_KR.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT2].Width = new FieldLength((double)ColumnsWidthko_KR.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE3].Width = new FieldLength((double)ColumnsWidthko_KR.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT3].Width = new FieldLength((double)ColumnsWidthko_KR.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE4].Width = new FieldLength((double)ColumnsWidthko_KR.MovesAuxiliary);
            // All eight pair columns of the Korean table together take 2080 of its 3820 units.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT4].Width = new FieldLength((double)ColumnsWidthko_KR.MovesAuxiliary);

            // 加減速形態カラム幅
            e.Record.FieldLayout.Fields["SpeedUpDownPattern"].Width = new FieldLength((double)ColumnsWidthko_KR.SpeedUpDownPattern);

            // 加速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedUpTime"].Width = new FieldLength((double)ColumnsWidthko_KR.SpeedUpTime);

            // 減速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedDownTime"].Width = new FieldLength((double)ColumnsWidthko_KR.SpeedDownTime);

            // 目標速度カラム幅
            e.Record.FieldLayout.Fields["TargetSpeed"].Width = new FieldLength((double)ColumnsWidthko_KR.TargetSpeed);

            // 停留時間カラム幅
            e.Record.FieldLayout.Fields["DwellTime"].Width = new FieldLength((double)ColumnsWidthko_KR.DwellTime);

            // 辅助出力カラム幅
            e.Record.FieldLayout.Fields["AuxiliaryOutput"].Width = new FieldLength((double)ColumnsWidthko_KR.AuxiliaryOutput);

            // コメントのカラム幅
            e.Record.FieldLayout.Fields["Comment"].Width = new FieldLength((double)ColumnsWidthko_KR.Comment);
        }
        /// <summary>
        /// フィールド幅を設定する処理（スペイン語）
        /// </summary>
        /// <param name="e">初期化するレコードのイベント引数</param>

        private void SetLanguageColumnsWidthes_ES(InitializeRecordEventArgs e)
        {
            // 表番号カラム幅
            e.Record.FieldLayout.Fields["TableNo"].Width = new FieldLength((double)ColumnsWidthes_ES.TableNo);

            // 動作パターンカラム幅
            e.Record.FieldLayout.Fields["OperationPattern"].Width = new FieldLength((double)ColumnsWidthes_ES.OperationPattern);

            // 付帯操作カラム幅
            e.Record.FieldLayout.Fields[GRUOP_ACTION].Width = new FieldLength((double)ColumnsWidthes_ES.SupplementAction);

            // 制御方法カラム幅
            e.Record.FieldLayout.Fields["ControlMethod"].Width = new FieldLength((double)ColumnsWidthes_ES.ControlMethod);

            // 移動距離1,辅助出力1の全組み合わせカラム幅
            e.Record.FieldLayout.Fields[MOVE_DISTANCE1].Width = new FieldLength((double)ColumnsWidthes_ES.MovesAuxiliary);
            // Spanish pairs are 260 units each, 2080 across all eight columns.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT1].Width = new FieldLength((double)ColumnsWidthes_ES.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE2].Width = new FieldLength((double)ColumnsWidthes_ES.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT2].Width = new FieldLength((double)ColumnsWidthes_ES.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE3].Width = new FieldLength((double)ColumnsWidthes_ES.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT3].Width = new FieldLength((double)ColumnsWidthes_ES.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE4].Width = new FieldLength((double)ColumnsWidthes_ES.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT4].Width = new FieldLength((double)ColumnsWidthes_ES.MovesAuxiliary);

            // 加減速形態カラム幅
            e.Record.FieldLayout.Fields["SpeedUpDownPattern"].Width = new FieldLength((double)ColumnsWidthes_ES.SpeedUpDownPattern);

            // 加速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedUpTime"].Width = new FieldLength((double)ColumnsWidthes_ES.SpeedUpTime);

            // 減速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedDownTime"].Width = new FieldLength((double)ColumnsWidthes_ES.SpeedDownTime);

            // 目標速度カラム幅
            e.Record.FieldLayout.Fields["TargetSpeed"].Width = new FieldLength((double)ColumnsWidthes_ES.TargetSpeed);

            // 停留時間カラム幅
            e.Record.FieldLayout.Fields["DwellTime"].Width = new FieldLength((double)ColumnsWidthes_ES.DwellTime);

            // 辅助出力カラム幅
            e.Record.FieldLayout.Fields["AuxiliaryOutput"].Width = new FieldLength((double)ColumnsWidthes_ES.AuxiliaryOutput);

            // コメントのカラム幅
            e.Record.FieldLayout.Fields["Comment"].Width = new FieldLength((double)ColumnsWidthes_ES.Comment);
        }
        /// <summary>
        /// フィールド幅を設定する処理（イタリア語）
        /// </summary>
        /// <param name="e">初期化するレコードのイベント引数</param>

        private void SetLanguageColumnsWidthit_IT(InitializeRecordEventArgs e)
        {
            // 表番号カラム幅
            e.Record.FieldLayout.Fields["TableNo"].Width = new FieldLength((double)ColumnsWidthit_IT.TableNo);

            // 動作パターンカラム幅
            e.Record.FieldLayout.Fields["OperationPattern"].Width = new FieldLength((double)ColumnsWidthit_IT.OperationPattern);

            // 付帯操作カラム幅
            e.Record.FieldLayout.Fields[GRUOP_ACTION].Width = new FieldLength((double)ColumnsWidthit_IT.SupplementAction);

            // 制御方法カラム幅
            e.Record.FieldLayout.Fields["ControlMethod"].Width = new FieldLength((double)ColumnsWidthit_IT.ControlMethod);

            // 移動距離1,辅助出力1の全組み合わせカラム幅
            e.Record.FieldLayout.Fields[MOVE_DISTANCE1].Width = new FieldLength((double)ColumnsWidthit_IT.MovesAuxiliary);
            // Italian pairs are 260 units each, 2080 across all eight columns.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT1].Width = new FieldLength((double)ColumnsWidthit_IT.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE2].Width = new FieldLength((double)ColumnsWidthit_IT.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT2].Width = new FieldLength((double)ColumnsWidthit_IT.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE3].Width = new FieldLength((double)ColumnsWidthit_IT.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT3].Width = new FieldLength((double)ColumnsWidthit_IT.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE4].Width = new FieldLength((double)ColumnsWidthit_IT.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT4].Width = new FieldLength((double)ColumnsWidthit_IT.MovesAuxiliary);

            // 加減速形態カラム幅
            e.Record.FieldLayout.Fields["SpeedUpDownPattern"].Width = new FieldLength((double)ColumnsWidthit_IT.SpeedUpDownPattern);

            // 加速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedUpTime"].Width = new FieldLength((double)ColumnsWidthit_IT.SpeedUpTime);

            // 減速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedDownTime"].Width = new FieldLength((double)ColumnsWidthit_IT.SpeedDownTime);

            // 目標速度カラム幅
            e.Record.FieldLayout.Fields["TargetSpeed"].Width = new FieldLength((double)ColumnsWidthit_IT.TargetSpeed);

            // 停留時間カラム幅
            e.Record.FieldLayout.Fields["DwellTime"].Width = new FieldLength((double)ColumnsWidthit_IT.DwellTime);

            // 辅助出力カラム幅
            e.Record.FieldLayout.Fields["AuxiliaryOutput"].Width = new FieldLength((double)ColumnsWidthit_IT.AuxiliaryOutput);

            // コメントのカラム幅
            e.Record.FieldLayout.Fields["Comment"].Width = new FieldLength((double)ColumnsWidthit_IT.Comment);
        }
        /// <summary>
        /// フィールド幅を設定する処理（ドイツ語）
        /// </summary>
        /// <param name="e">初期化するレコードのイベント引数</param>
        private void SetLanguageColumnsWidthde_DE(InitializeRecordEventArgs e)
        {
            // 表番号カラム幅
            e.Record.FieldLayout.Fields["TableNo"].Width = new FieldLength((double)ColumnsWidthde_DE.TableNo);

            // 動作パターンカラム幅
            e.Record.FieldLayout.Fields["OperationPattern"].Width = new FieldLength((double)ColumnsWidthde_DE.OperationPattern);

            // 付帯操作カラム幅
            e.Record.FieldLayout.Fields[GRUOP_ACTION].Width = new FieldLength((double)ColumnsWidthde_DE.SupplementAction);

            // 制御方法カラム幅
            e.Record.FieldLayout.Fields["ControlMethod"].Width = new FieldLength((double)ColumnsWidthde_DE.ControlMethod);

            // 移動距離1,辅助出力1の全組み合わせカラム幅
            e.Record.FieldLayout.Fields[MOVE_DISTANCE1].Width = new FieldLength((double)ColumnsWidthde_DE.MovesAuxiliary);
            // German pairs are 260 units each, 2080 across all eight columns.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT1].Width = new FieldLength((double)ColumnsWidthde_DE.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE2].Width = new FieldLength((double)ColumnsWidthde_DE.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT2].Width = new FieldLength((double)ColumnsWidthde_DE.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE3].Width = new FieldLength((double)ColumnsWidthde_DE.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT3].Width = new FieldLength((double)ColumnsWidthde_DE.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE4].Width = new FieldLength((double)ColumnsWidthde_DE.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT4].Width = new FieldLength((double)ColumnsWidthde_DE.MovesAuxiliary);

            // 加減速形態カラム幅
            e.Record.FieldLayout.Fields["SpeedUpDownPattern"].Width = new FieldLength((double)ColumnsWidthde_DE.SpeedUpDownPattern);

            // 加速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedUpTime"].Width = new FieldLength((double)ColumnsWidthde_DE.SpeedUpTime);

            // 減速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedDownTime"].Width = new FieldLength((double)ColumnsWidthde_DE.SpeedDownTime);

            // 目標速度カラム幅
            e.Record.FieldLayout.Fields["TargetSpeed"].Width = new FieldLength((double)ColumnsWidthde_DE.TargetSpeed);

            // 停留時間カラム幅
            e.Record.FieldLayout.Fields["DwellTime"].Width = new FieldLength((double)ColumnsWidthde_DE.DwellTime);

            // 辅助出力カラム幅
            e.Record.FieldLayout.Fields["AuxiliaryOutput"].Width = new FieldLength((double)ColumnsWidthde_DE.AuxiliaryOutput);

            // コメントのカラム幅
            e.Record.FieldLayout.Fields["Comment"].Width = new FieldLength((double)ColumnsWidthde_DE.Comment);
        }
        /// <summary>
        /// フィールド幅を設定する処理（フランス語）
        /// </summary>
        /// <param name="e">初期化するレコードのイベント引数</param>

        private void SetLanguageColumnsWidthfr_FR(InitializeRecordEventArgs e)
        {
            // 表番号カラム幅
            e.Record.FieldLayout.Fields["TableNo"].Width = new FieldLength((double)ColumnsWidthfr_FR.TableNo);

            // 動作パターンカラム幅
            e.Record.FieldLayout.Fields["OperationPattern"].Width = new FieldLength((double)ColumnsWidthfr_FR.OperationPattern);

            // 付帯操作カラム幅
            e.Record.FieldLayout.Fields[GRUOP_ACTION].Width = new FieldLength((double)ColumnsWidthfr_FR.SupplementAction);

            // 制御方法カラム幅
            e.Record.FieldLayout.Fields["ControlMethod"].Width = new FieldLength((double)ColumnsWidthfr_FR.ControlMethod);

            // 移動距離1,辅助出力1の全組み合わせカラム幅
            e.Record.FieldLayout.Fields[MOVE_DISTANCE1].Width = new FieldLength((double)ColumnsWidthfr_FR.MovesAuxiliary);
            // French pairs are 260 units each, 2080 across all eight columns.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT1].Width = new FieldLength((double)ColumnsWidthfr_FR.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE2].Width = new FieldLength((double)ColumnsWidthfr_FR.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT2].Width = new FieldLength((double)ColumnsWidthfr_FR.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE3].Width = new FieldLength((double)ColumnsWidthfr_FR.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT3].Width = new FieldLength((double)ColumnsWidthfr_FR.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE4].Width = new FieldLength((double)ColumnsWidthfr_FR.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT4].Width = new FieldLength((double)ColumnsWidthfr_FR.MovesAuxiliary);

            // 加減速形態カラム幅
            e.Record.FieldLayout.Fields["SpeedUpDownPattern"].Width = new FieldLength((double)ColumnsWidthfr_FR.SpeedUpDownPattern);

            // 加速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedUpTime"].Width = new FieldLength((double)ColumnsWidthfr_FR.SpeedUpTime);

            // 減速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedDownTime"].Width = new FieldLength((double)ColumnsWidthfr_FR.SpeedDownTime);

            // 目標速度カラム幅
            e.Record.FieldLayout.Fields["TargetSpeed"].Width = new FieldLength((double)ColumnsWidthfr_FR.TargetSpeed);

            // 停留時間カラム幅
            e.Record.FieldLayout.Fields["DwellTime"].Width = new FieldLength((double)ColumnsWidthfr_FR.DwellTime);

            // 辅助出力カラム幅
            e.Record.FieldLayout.Fields["AuxiliaryOutput"].Width = new FieldLength((double)ColumnsWidthfr_FR.AuxiliaryOutput);

            // コメントのカラム幅
            e.Record.FieldLayout.Fields["Comment"].Width = new FieldLength((double)ColumnsWidthfr_FR.Comment);
        }
        /// <summary>
        /// フィールド幅を設定する処理（タイ語）
        /// </summary>
        /// <param name="e">初期化するレコードのイベント引数</param>

        private void SetLanguageColumnsWidthth_TH(InitializeRecordEventArgs e)
        {
            // 表番号カラム幅
            e.Record.FieldLayout.Fields["TableNo"].Width = new FieldLength((double)ColumnsWidthth_TH.TableNo);

            // 動作パターンカラム幅
            e.Record.FieldLayout.Fields["OperationPattern"].Width = new FieldLength((double)ColumnsWidthth_TH.OperationPattern);

            // 付帯操作カラム幅
            e.Record.FieldLayout.Fields[GRUOP_ACTION].Width = new FieldLength((double)ColumnsWidthth_TH.SupplementAction);

            // 制御方法カラム幅
            e.Record.FieldLayout.Fields["ControlMethod"].Width = new FieldLength((double)ColumnsWidthth_TH.ControlMethod);

            // 移動距離1,辅助出力1の全組み合わせカラム幅
            e.Record.FieldLayout.Fields[MOVE_DISTANCE1].Width = new FieldLength((double)ColumnsWidthth_TH.MovesAuxiliary);
            // Thai pairs are 260 units each, 2080 across all eight columns.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT1].Width = new FieldLength((double)ColumnsWidthth_TH.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE2].Width = new FieldLength((double)ColumnsWidthth_TH.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT2].Width = new FieldLength((double)ColumnsWidthth_TH.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE3].Width = new FieldLength((double)ColumnsWidthth_TH.MovesAuxiliary);
            e.Record.FieldLayout.Fields[AUXILIARY_POINT3].Width = new FieldLength((double)ColumnsWidthth_TH.MovesAuxiliary);
            e.Record.FieldLayout.Fields[MOVE_DISTANCE4].Width = new FieldLength((double)ColumnsWidthth_TH.MovesAuxiliary);
            // As in every language method, the eight pair assignments use one shared enum value,
            // so changing MovesAuxiliary in ColumnsWidthth_TH resizes all of them at once.
            e.Record.FieldLayout.Fields[AUXILIARY_POINT4].Width = new FieldLength((double)ColumnsWidthth_TH.MovesAuxiliary);

            // 加減速形態カラム幅
            e.Record.FieldLayout.Fields["SpeedUpDownPattern"].Width = new FieldLength((double)ColumnsWidthth_TH.SpeedUpDownPattern);

            // 加速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedUpTime"].Width = new FieldLength((double)ColumnsWidthth_TH.SpeedUpTime);

            // 減速時間カラム幅
            e.Record.FieldLayout.Fields["SpeedDownTime"].Width = new FieldLength((double)ColumnsWidthth_TH.SpeedDownTime);

            // 目標速度カラム幅
            e.Record.FieldLayout.Fields["TargetSpeed"].Width = new FieldLength((double)ColumnsWidthth_TH.TargetSpeed);

            // 停留時間カラム幅
            e.Record.FieldLayout.Fields["DwellTime"].Width = new FieldLength((double)ColumnsWidthth_TH.DwellTime);

            // 辅助出力カラム幅
            e.Record.FieldLayout.Fields["AuxiliaryOutput"].Width = new FieldLength((double)ColumnsWidthth_TH.AuxiliaryOutput);

            // コメントのカラム幅
            e.Record.FieldLayout.Fields["Comment"].Width = new FieldLength((double)ColumnsWidthth_TH.Comment);
        }
        #endregion
    }
}

/*
 * Extends the grid to show supplement groups with their axes as child rows, and lets selected axes
 * be dragged onto a group. A left press captures the selected Axis items into m_dragAxes and
 * records the start point. Moving past the system drag distance starts a Link drag that carries
 * them as an AxisList. A drop checks that list against the data source and the group's free slots
 * before placing each axis into an empty slot. When ContextMenuEnabled is set, Loaded builds a
 * menu whose opening handler stores the group and axis under the pointer for the clear commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using CMIntegrator.Models;
using Control = System.Windows.Forms.Control;
using Keys = System.Windows.Forms.Keys;

namespace CMIntegrator.Common {
    /// <summary>
    /// 補間グループと軸を表示するグリッドです。
    /// </summary>
    public class XamDataGridSupplementGroup : XamDataGridEx {
        /// <summary>
        /// Built only in the Loaded handler when ContextMenuEnabled is true. The item order
        /// matters, because the opening handler enables items by index 0 and 1.
        /// </summary>
        private ContextMenu m_menu = null;
        /// <summary>
        /// Axis and group under the pointer when the context menu last opened. The clear commands
        /// act on them and then reset both to null.
        /// </summary>
        private Axis m_axis = null;
        private SupplementGroup m_grp = null;
        /// <summary>
        /// Axes captured by GetSelection as the drag payload. They are emptied whenever
        /// ClearSelection runs.
        /// </summary>
        private AxisList m_dragAxes = new AxisList();
        /// <summary>
        /// (-1,-1) means no drag is armed. OnMouseMove treats only an X greater than zero as an
        /// armed press.
        /// </summary>
        private Point m_posStart = new Point( -1, -1 );

        #region constructor

        /// <summary>
        /// Points the default style key at XamDataGrid, so this subclass uses the base grid's style
        /// instead of looking up one of its own.
        /// </summary>
        static XamDataGridSupplementGroup() {
            DefaultStyleKeyProperty.OverrideMetadata( typeof( XamDataGridSupplementGroup ), new FrameworkPropertyMetadata( typeof( XamDataGrid ) ) );
        }

        public XamDataGridSupplementGroup()
            : base() {
            // Menu creation waits for Loaded, so ContextMenuEnabled set in markup is already
            // applied when it is read.
            this.Loaded += new RoutedEventHandler( XamDataGridSupplementGroup_Loaded );
        }

        #endregion

        #region public property
        /// <summary>
        /// コンテキストメニューを有効にするか判定します
        /// </summary>
        [CategoryAttribute( "拡張設定" )]
        [DescriptionAttribute( "コンテキストメニューを有効にするか設定します。" )]
        public bool ContextMenuEnabled { get; set; }

        #endregion

        #region Override
        /// <summary>
        /// インスタンスを破棄する際に、オーバーライドして、削除前の処理を行います
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            // Unhooks both handlers. Removing the opening handler does nothing when Loaded never
            // added it.
            this.Loaded -= new RoutedEventHandler( XamDataGridSupplementGroup_Loaded );
            this.ContextMenuOpening -= new ContextMenuEventHandler( XamDataGridSupplementGroup_ContextMenuOpening );
        }

        /// <summary>
        /// OnPreviewMouseLeystButtonDownで選択されたすべての項目をクリア判定にします。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseLeftButtonDown( System.Windows.Input.MouseButtonEventArgs e ) {
            base.OnPreviewMouseLeftButtonDown( e );
            // After base handling, any selected records are re-captured into m_dragAxes before the
            // press is examined.
            if( 0 < base.SelectedItems.Records.Count ) {
                GetSelection();
            }

            // マウス下のセルが選択状態であるか
            bool isSelected = false;
            // Finds the row under the pointer. The press counts as on a selected axis only when
            // that row holds an Axis whose No matches one of the captured axes.
            DataRecordPresenter drp = (DataRecordPresenter)Infragistics.Windows.Utilities.GetAncestorFromType( e.OriginalSource as DependencyObject, typeof( DataRecordPresenter ), false );
            if( drp != null && drp.DataRecord.GetType() != typeof( HeaderRecord ) && drp.DataRecord.DataItem.GetType() == typeof( Axis ) ) {
                foreach( Axis axis in m_dragAxes ) {
                    Axis target = (Axis)drp.DataRecord.DataItem;
                    if( axis.No == target.No ) {
                        isSelected = true;
                        break;
                    }
                }
            }

            // 選択していないセルの場合、選択解除を行う
            if( !isSelected && (Control.ModifierKeys & Keys.Control) != Keys.Control && (Control.ModifierKeys & Keys.Shift) != Keys.Shift ) {
                ClearSelection();
            }

            // 選択が成立している場合
            if( m_dragAxes.Count > 0 ) {
                // The start point is recorded only when axes were captured; this arms OnMouseMove
                // for a drag.
                m_posStart = e.GetPosition( null );
            }
        }
        /// <summary>
        /// OnMouseMoveでドラック移動の判定を行います
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove( System.Windows.Input.MouseEventArgs e ) {
            // When no press is armed, the move goes to the base grid. Once armed, base handling is
            // skipped for the move.
            if( m_posStart.X > 0 ) {
                Point posMove = e.GetPosition( null );
                Vector diff = m_posStart - posMove;
                // The drag starts only while the left button is still down. For example, with a
                // minimum horizontal drag distance of 4, moving from X=100 to X=105 (|diff| = 5)
                // starts the drag, but moving to X=103 does not.
                if( e.LeftButton == System.Windows.Input.MouseButtonState.Pressed
                && (Math.Abs( diff.X ) > System.Windows.SystemParameters.MinimumHorizontalDragDistance
                    || Math.Abs( diff.Y ) > System.Windows.SystemParameters.MinimumVerticalDragDistance) ) {
                    if( m_dragAxes.Count == 0 ) {
                        return;       // 一つも選択されていないので終了
                    }
                    System.Windows.DataObject data = new System.Windows.DataObject( typeof( AxisList ), m_dragAxes );
                    // DoDragDrop blocks until the drag ends. Afterwards the selection, the
                    // captured axes and the active record are cleared, so the next press starts
                    // fresh.
                    System.Windows.DragDrop.DoDragDrop( this, data, System.Windows.DragDropEffects.Link );
                    ClearSelection();
                    this.ActiveRecord = null;
                }
            } else {
                base.OnMouseMove( e );
            }
        }

        /// <summary>
        /// ドラック開始要素に入ったときの処理を行います
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragEnter( System.Windows.DragEventArgs e ) {
            base.OnDragEnter( e );

            // Data that is not an AxisList gets no effect. Hovering a header row is also refused,
            // while pointing outside any row leaves the effect as the base set it.
            if( !e.Data.GetDataPresent( typeof( AxisList ) ) ) {
                e.Effects = System.Windows.DragDropEffects.None;
            }

            DataRecordPresenter drp = (DataRecordPresenter)Infragistics.Windows.Utilities.GetAncestorFromType( e.OriginalSource as DependencyObject, typeof( DataRecordPresenter ), false );
            if( drp == null ) {
                return;
            }

            if( drp.DataRecord.GetType() == typeof( HeaderRecord ) ) {
                e.Effects = System.Windows.DragDropEffects.None;
            }
        }

        protected override void OnDragOver( System.Windows.DragEventArgs e ) {
            // Applies the same rules as OnDragEnter again on each move, so the feedback follows
            // the row now under the pointer.
            base.OnDragOver( e );

            if( !e.Data.GetDataPresent( typeof( AxisList ) ) ) {
                e.Effects = System.Windows.DragDropEffects.None;
            }

            DataRecordPresenter drp = (DataRecordPresenter)Infragistics.Windows.Utilities.GetAncestorFromType( e.OriginalSource as DependencyObject, typeof( DataRecordPresenter ), false );
            if( drp == null ) {
                return;
            }

            if( drp.DataRecord.GetType() == typeof( HeaderRecord ) ) {
                e.Effects = System.Windows.DragDropEffects.None;
            }
        }

        protected override void OnDrop( System.Windows.DragEventArgs e ) {
            base.OnDrop( e );

            Stopwatch stopwatch = new Stopwatch();

            stopwatch.Start();
            try {
                // Acts only when some effect is allowed and the data holds an AxisList.
                if( System.Windows.DragDropEffects.None != e.AllowedEffects ) {
                    if( e.Data.GetDataPresent( typeof( AxisList ) ) ) {
                        AxisList list = (AxisList)e.Data.GetData( typeof( AxisList ) );
                        // The target group comes from the row under the pointer. A group row gives
                        // itself and an axis row gives its parent group. A header row or empty
                        // space gives null, and the drop is ignored.
                        DataRecordPresenter drp = (DataRecordPresenter)Infragistics.Windows.Utilities.GetAncestorFromType( e.OriginalSource as DependencyObject, typeof( DataRecordPresenter ), false );
                        SupplementGroup grp = GetSupplementGroupFromDataRecordPresenter( drp );
                        if( grp == null ) {
                            return;
                        }

                        // 補間軸登録可能座標であるか
                        AxisList notApplicableAxes = ((SupplementGroupList)this.DataSource).CheckSupplementAxis( list );
                        notApplicableAxes.SortByNo();
                        if( notApplicableAxes.Count > 0 ) {
                            String stringAxes = String.Empty;
                            foreach( Axis axis in notApplicableAxes ) {
                                stringAxes += axis.Name + ",";
                            }
                            stringAxes = stringAxes.Substring( 0, stringAxes.Length - 1 );  // カンマ削除
                            MessageBox.Show( stringAxes + Properties.Resources.DM6001_02_00010, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning );
                            return;
                        }

                        // 補間軸に空きがあるかチェックする
                        if( grp.FreeAxisCount < list.Count ) {
                            MessageBox.Show( String.Format( Properties.Resources.DM6001_03_00010, 3 ), "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning );
                            return;
                        }

                        // Each axis fills the first slot whose No is negative, which is how an
                        // empty slot is detected. The axis is linked to the group before it is
                        // stored, and the slots are then sorted by No.
                        foreach( Axis axis in list ) {
                            for( int jj = 0; jj < grp.AxisList.Count; jj++ ) {
                                if( grp.AxisList[jj].No < 0 ) {
                                    axis.SupplementGroup = grp;
                                    grp.AxisList[jj] = axis;
                                    break;
                                }
                            }
                        }
                        grp.AxisList.SortByNo();
                    }
                }
            }
            catch( Exception ) {
            }
        }


        protected override void OnKeyDown( KeyEventArgs e ) {
            // Without Ctrl, Space is swallowed when the active item is among the selected items,
            // so the base grid never sees it. In every other case Space falls through to the base.
            if( e.Key == Key.Space ) {
                if( (Control.ModifierKeys & Keys.Control) == 0
                    && this.SelectedDataItems != null
                    && ((object[])this.SelectedDataItems).Any( x => x == this.ActiveDataItem as AxisBase ) ) {
                    return;     // スペースキーを入力させない
                }
            } else if( e.Key == Key.F2 ) {
                // F2 starts editing the Comment cell of the active axis, but only if that axis has
                // a name. F2 is always marked handled, so the base grid never processes it, even
                // when no edit starts.
                if( this.ActiveRecord != null && this.ActiveDataItem is Axis && (this.ActiveDataItem as Axis).Name != String.Empty ) {
                    DataRecord record = this.ActiveRecord as DataRecord;
                    Cell cell = record.Cells.FirstOrDefault( x => x.Field.Name == "Comment" );
                    if( cell != null ) {
                        CellValuePresenter presenter = CellValuePresenter.FromCell( cell );
                        presenter.Editor.StartEditMode();
                    }
                }
                e.Handled = true;
                return;
            }
            base.OnKeyDown( e );
        }

        /// <summary>
        /// Overrides without calling the base, so the grid's own handling of this event is skipped.
        /// </summary>
        protected override void OnContextMenuOpening( ContextMenuEventArgs e ) {
        }

        protected override void OnEditModeStarting( EditModeStartingEventArgs args ) {
            // Only Axis rows with a non-empty name can be edited. Group rows and unnamed axes are
            // cancelled and marked handled.
            if( !(args.Cell.Record.DataItem is Axis) ) {
                args.Handled = true;
                args.Cancel = true;
                return;
            }

            // 軸名称が空の場合、入力させない
            if( (args.Cell.Record.DataItem as Axis).Name == String.Empty ) {
                args.Handled = true;
                args.Cancel = true;
                return;
            }
            // Clearing the selection before an accepted edit also drops the captured drag axes and
            // disarms any drag.
            this.ClearSelection();
            base.OnEditModeStarting( args );
        }

        protected override void OnEditModeEnded( EditModeEndedEventArgs args ) {
            // After an edit, the edited row becomes the only selected row and is re-captured as
            // the drag set, and the active cell is released. An active record must exist at this
            // point.
            base.OnEditModeEnded( args );
            this.ClearSelection();
            this.ActiveRecord.IsSelected = true;
            this.GetSelection();
            this.ActiveCell = null;
        }
        #endregion

        #region private method
        /// <summary>
        /// コンテキストメニューが有効な場合、メニューを作成します
        /// </summary>
        private void XamDataGridSupplementGroup_Loaded( object sender, System.Windows.RoutedEventArgs e ) {
            // Items are added in a fixed order: clear, clear all, expand all, collapse all. Clicks
            // are routed by the Name strings set here.
            if( ContextMenuEnabled ) {
                m_menu = new ContextMenu();

                MenuItem menu = new MenuItem();
                menu.Header = Properties.Resources.MM0000_00_00047;
                menu.Name = "ClearMenu";
                menu.Click += new RoutedEventHandler( MenuItem_Click );
                m_menu.Items.Add( menu );

                menu = new MenuItem();
                menu.Header = Properties.Resources.MM0000_00_00050;
                menu.Name = "AllClearMenu";
                menu.Click += new RoutedEventHandler( MenuItem_Click );
                m_menu.Items.Add( menu );

                menu = new MenuItem();
                menu.Header = Properties.Resources.MM0000_00_00048;
                menu.Name = "AllExpandMenu";
                menu.Click += new RoutedEventHandler( MenuItem_Click );
                m_menu.Items.Add( menu );

                menu = new MenuItem();
                menu.Header = Properties.Resources.MM0000_00_00049;
                menu.Name = "AllCollapseMenu";
                menu.Click += new RoutedEventHandler( MenuItem_Click );
                m_menu.Items.Add( menu );

                this.ContextMenu = m_menu;

                this.ContextMenuOpening += new ContextMenuEventHandler( XamDataGridSupplementGroup_ContextMenuOpening );
            }
        }

        void XamDataGridSupplementGroup_ContextMenuOpening( object sender, ContextMenuEventArgs e ) {
            DataRecordPresenter drp = (DataRecordPresenter)Infragistics.Windows.Utilities.GetAncestorFromType( e.OriginalSource as DependencyObject, typeof( DataRecordPresenter ), false );
            // m_axis is filled through the out parameter and stays null unless the row under the
            // pointer is an axis.
            SupplementGroup grp = GetSupplementGroupFromDataRecordPresenter( drp, out m_axis );

            // Clear all (index 1) is disabled when no group is found, or when the group's
            // FreeAxisCount equals App.MAX_SUPPLEMENT_AXIS.
            if( grp == null || grp.FreeAxisCount == App.MAX_SUPPLEMENT_AXIS ) {
                ((MenuItem)m_menu.Items[1]).IsEnabled = false;
            } else {
                ((MenuItem)m_menu.Items[1]).IsEnabled = true;
            }

            // Clear (index 0) needs an axis whose No is positive. A group row, or an axis with a
            // No of 0 or less, disables it.
            if( m_axis == null || m_axis.No <= 0 ) {
                ((MenuItem)m_menu.Items[0]).IsEnabled = false;
            } else {
                ((MenuItem)m_menu.Items[0]).IsEnabled = true;
            }
            m_grp = grp;
        }

        /// <summary>
        /// クリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click( object sender, RoutedEventArgs e ) {
            try {
                // Dispatches on the Name set in the Loaded handler. An exception from any command
                // goes to CommonFunc.ProcException instead of leaving the click handler.
                switch( ((MenuItem)sender).Name ) {
                    case "ClearMenu":
                        ClearSupplementAxis();
                        break;
                    case "AllClearMenu":
                        ClearAllSupplementAxis();
                        break;
                    case "AllExpandMenu":
                        ExpandAllSupplementGroup( true );
                        break;
                    case "AllCollapseMenu":
                        ExpandAllSupplementGroup( false );
                        break;
                }
            } catch( Exception exc ) {
                CommonFunc.ProcException( exc, true );
            }
        }

        /// <summary>
        /// 選択している軸の補間をクリアします
        /// </summary>
        private void ClearSupplementAxis() {
            // Relies on m_axis and m_grp from the last menu opening. Both are reset to null
            // afterwards and the active record is cleared.
            m_axis.ClearSupplement();
            m_grp.AxisList.Remove( m_axis );
            var axislist = m_grp.AxisList;
            m_axis = null;
            m_grp = null;
            this.ActiveRecord = null;
        }

        /// <summary>
        /// 補間グループ下にたまっている軸の補間情報を削除して空の状態にします
        /// </summary>
        private void ClearAllSupplementAxis() {
            // Each axis's supplement data is cleared before the list is emptied, because after
            // Clear the axes can no longer be reached through the group.
            foreach( AxisBase axis in m_grp.AxisList ) {
                ((Axis)axis).ClearSupplement();
            }
            m_grp.AxisList.Clear();
            var list = m_grp.AxisList;
            m_axis = null;
            m_grp = null;
            this.ActiveRecord = null;
        }

        /// <summary>
        /// 補完グループが保持する軸情報のノードをすべてExpand、もしくはCollapseさせる
        /// </summary>
        /// <param name="isExpand">true:Expand, false:Collapse</param>
        private void ExpandAllSupplementGroup( bool isExpand ) {
            // Only top-level records are visited, and only those with children change. Each group
            // row expands or collapses, and rows without children are left alone.
            foreach( Record record in this.Records ) {
                if( record.HasChildren ) {
                    record.IsExpanded = isExpand;
                }
            }
        }

        /// <summary>
        /// 選択状態をクリアしてドラック情報もクリアします
        /// </summary>
        private void ClearSelection() {
            // Resets the drag start to the (-1,-1) sentinel and empties the captured axes and
            // every grid selection collection, which disarms any pending drag.
            m_posStart = new Point( -1, -1 );
            m_dragAxes.Clear();
            this.SelectedItems.Cells.Clear();
            this.SelectedItems.Records.Clear();
            this.SelectedItems.Fields.Clear();
            this.SelectedCells.Clear();
            this.SelectedDataItems = null;
        }

        /// <summary>
        /// 独自編集用。
        /// 軸データであった場合、DragAxesであった場合に取得を行います
        /// </summary>
        private void GetSelection() {
            // ドラッパブルであるかチェック
            m_dragAxes.Clear();
            // The selection is captured as axes only when the first selected data item is an Axis.
            // Otherwise m_dragAxes stays empty.
            if( this.SelectedDataItems != null && ((Object[])this.SelectedDataItems)[0].GetType() == typeof( Axis ) ) {
                foreach( Axis axis in (Object[])this.SelectedDataItems ) {
                    m_dragAxes.Add( axis );
                }
            }
        }

        /// <summary>
        /// Overload for callers that need only the group; the axis that is found is thrown away.
        /// </summary>
        private SupplementGroup GetSupplementGroupFromDataRecordPresenter( DataRecordPresenter presenter ) {
            Axis axis = null;
            return GetSupplementGroupFromDataRecordPresenter( presenter, out axis );
        }

        /// <summary>
        /// A group row gives that group and a null axis. An axis row gives the axis and its parent
        /// record's group. A null presenter, a header row or any other item type gives null for
        /// both.
        /// </summary>
        private SupplementGroup GetSupplementGroupFromDataRecordPresenter( DataRecordPresenter presenter, out Axis axis ) {
            SupplementGroup grp = null;
            axis = null;
            if( presenter != null && presenter.DataRecord.GetType() != typeof( HeaderRecord ) ) {
                if( presenter.DataRecord.DataItem.GetType() == typeof( SupplementGroup ) ) {
                    grp = (SupplementGroup)presenter.DataRecord.DataItem;
                } else if( presenter.DataRecord.DataItem.GetType() == typeof( Axis ) ) {
                    axis = (Axis)presenter.DataRecord.DataItem;
                    grp = (SupplementGroup)presenter.DataRecord.ParentDataRecord.DataItem;
                }
            }
            return grp;
        }
        #endregion
    }
}

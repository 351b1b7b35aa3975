/*
 * Translates keyboard and mouse input on the tree view into commands on the TreeMenuControl of the
 * MainFrameViewModel in DataContext. Ctrl+C and Ctrl+V run the copy and paste commands. Left
 * clicks change the multi-selection: Ctrl toggles one item, Shift selects a range, and a plain
 * click resets to one item. Each click then refreshes which context menu entries are enabled. Each
 * change of the TreeView's own selection is recorded as the last selected menu.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CMIntegrator.ViewModels;
using Livet.Commands;
using CMIntegrator.Models;

namespace CMIntegrator.Views
{
    /// <summary>
    /// TreeMenuView.xaml の相互作用ロジック
    /// </summary>
    public partial class TreeMenuView : UserControl
    {
        public TreeMenuView()
        {
            this.InitializeComponent();

            // Passing true makes the handler run even after a child element has already marked the
            // click as handled.
            this.treeview.AddHandler(TreeView.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.Treeview_MouseLeftButtonDown), true);
            this.treeview.SelectedItemChanged += this.treeview_SelectedItemChanged;
        }

        /// <summary>
        /// キーが押された時発生するイベント
        /// </summary>
        /// <param name="e"><see cref="KeyEventArgs"/>インスタンス</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            var viewModel = (this.DataContext as MainFrameViewModel).TreeMenuControl;
            ViewModelCommand command = null;

            // Only Control alone matches, so Ctrl+Shift+C selects no command.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.C)
                {
                    command = viewModel.CopyFromTreeMenuItem;
                }
                else if (e.Key == Key.V)
                {
                    command = viewModel.PasteToTreeMenuItem;
                }
            }

            // The key is consumed only when a command was chosen and can run; in every other case
            // it goes on to the base handling.
            if (command != null && command.CanExecute)
            {
                command.Execute();
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// TreeViewのマウスの左ボタンが押されたときのイベント
        /// TreeViewのMouseLeftButtonDownイベントは子要素のマウスイベントイベントを親要素が受け取れないため、AddHandlerにて登録するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Treeview_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeView thisTreeview = sender as TreeView;
            // Clicks that are not directly on a TextBlock or Border, or that happen while nothing
            // is selected, change nothing.
            if (!(e.MouseDevice.DirectlyOver is TextBlock || e.MouseDevice.DirectlyOver is Border) || thisTreeview.SelectedItem == null) return;

            var viewModel = (this.DataContext as MainFrameViewModel).TreeMenuControl;
            var treeMenu = thisTreeview.SelectedItem as TreeMenu;
            // This needs Control alone; Ctrl+Shift falls through to the Shift branch.
            if(Keyboard.Modifiers == ModifierKeys.Control)
            {
                viewModel.ToggleSelectedTreeMenu.Execute(treeMenu);
            }
            else if((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                // With Ctrl+Shift the current selection is kept and the range is added to it; with
                // Shift alone the selection is cleared first.
                if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
                {
                    viewModel.InitializeSelectedTreeMenu.Execute();
                }
                viewModel.RangeSelectTreeMenus.Execute(treeMenu);
            }
            else
            {
                viewModel.InitializeSelectedTreeMenu.Execute();
                // After the reset, the item is toggled on only if it does not still report
                // IsMultiSelected, so the toggle cannot turn it off.
                if (!treeMenu.IsMultiSelected)
                {
                    viewModel.ToggleSelectedTreeMenu.Execute(treeMenu);
                }
            }
            // This runs after every branch, so the context menu always reflects the new selection.
            viewModel.UpdateContextMenuEnabled.Execute();
        }

        /// <summary>
        /// メニューの選択リストが変更されたときのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeview_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeView thisTreeview = sender as TreeView;

            var viewModel = (this.DataContext as MainFrameViewModel).TreeMenuControl;
            // If the selected item is not a TreeMenu, or nothing is selected, null is passed on.
            var treeMenu = thisTreeview.SelectedItem as TreeMenu;

            viewModel.SetLastSelectedMenu.Execute(treeMenu);
        }
    }
}

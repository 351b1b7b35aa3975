/*
 * Converts a tree item into a boolean that tells whether it is the last container in its parent
 * ItemsControl, for use in one-way bindings. The reverse conversion always returns false.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace CMIntegrator.Common {
    public class TreeViewLineConverter : IValueConverter {
        #region IValueConverterの実装

        /// <summary>
        /// Itemが収まっているItemsControlの最後の要素であるかを返します。
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture ) {
            // The value must be a TreeViewItem, or the cast throws. The item's container index is
            // compared with Items.Count - 1, so with three items only index 2 gives true.
            var target = (TreeViewItem)value;
            var parent = ItemsControl.ItemsControlFromItemContainer( target );
            return (parent.ItemContainerGenerator.IndexFromContainer( target ) == parent.Items.Count - 1);
        }

        /// <summary>
        /// IValueConverterの実装メソッドですが、使用されません。
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture ) {
            return false;
        }

        #endregion
    }
}

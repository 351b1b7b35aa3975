using System.Collections.Generic;
using CMIntegrator.Common;
using CMIntegrator.Models;
using Infragistics.Windows.DataPresenter;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// XamDataGridを使った一覧の共通インターフェース
    /// </summary>
    public interface IXamDataGridInformation
    {
        /// <summary>
        /// 直前にコピーした軸情報及びItem情報を
        /// 指定した軸に適用する。
        /// </summary>
        /// <param name="xamDataGrid">XamDataGridEx</param>
        /// <param name="sourceAxis">コピー元の軸</param>
        /// <param name="targetAxisNo">コピー先の軸No.</param>
        /// <returns>コピーに成功したらtrue</returns>
        bool AxisCopy(XamDataGridEx xamDataGrid, Axis sourceAxis, int targetAxisNo);

        /// <summary>
        /// 直前にコピーした軸情報及びItem情報を
        /// 指定したItemに適用する。
        /// </summary>
        /// <param name="xamDataGrid">XamDataGridEx</param>
        /// <param name="sourceAxis">コピー元の軸</param>
        /// <param name="sourceCell">コピー元のItem</param>
        /// <param name="targetAxisNo">コピー先の軸No.</param>
        /// <returns>コピーに成功したらtrue</returns>
        bool ItemCopy(XamDataGridEx xamDataGrid, Axis sourceAxis, Cell sourceCell, int targetAxisNo);

        /// <summary>
        /// 有効/無効切り替え指定するItem名リストを取得または設定する
        /// </summary>
        List<string> ChangeOtherEnabledPropertyNames { get; set; }
    }
}

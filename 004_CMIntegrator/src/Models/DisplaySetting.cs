/*
 * Holds display settings: a unit-visibility flag that raises change notifications, and a
 * synchronized observable list of the axes to show. InitializeAxisDisplay fills that list with
 * App.MAX_AXIS entries, each numbered from 1 and marked visible.
 */
using Livet;
using CMIntegrator.Properties;

namespace CMIntegrator.Models
{
    /// <summary>
    /// 表示設定クラス
    /// </summary>
    public class DisplaySetting : Model
    {
        #region コンストラクタ
        /// <summary>
        /// 表示設定の初期化
        /// </summary>
        public DisplaySetting()
            : base()
        {
        }
        #endregion

        #region メンバ
        /// <summary>
        /// 単位表示関連
        /// </summary>
        private bool m_bolUnitDisplay = false;
        /// <summary>
        /// 軸表示関連
        /// </summary>
        private ObservableSynchronizedCollection<AxisBase> m_listAxisDisplay =
            new ObservableSynchronizedCollection<AxisBase>();
        #endregion

        #region プロパティ
        /// <summary>
        /// 単位の表示/非表示
        /// </summary>
        public bool UnitDisplay
        {
            get
            {
                return this.m_bolUnitDisplay;
            }
            set
            {
                // Returning early on an unchanged value means PropertyChanged fires only on a real
                // change.
                if (this.m_bolUnitDisplay == value)
                    return;

                this.m_bolUnitDisplay = value;
                RaisePropertyChanged("UnitDisplay");
            }
        }

        /// <summary>
        /// 軸情報リスト
        /// </summary>
        public ObservableSynchronizedCollection<AxisBase> AxisDisplay
        {
            // There is no setter, so the collection instance stays fixed and callers change only
            // its contents.
            get
            { return this.m_listAxisDisplay; }
        }
        #endregion

        #region 外部アクセスメソッド

        /// <summary>
        /// 初期化(表示する軸情報)
        /// </summary>
        public void InitializeAxisDisplay()
        {
            // Entries are appended without clearing first, so a second call doubles the list. The
            // third pass, for example, creates axis number 3 and passes "3" into the resource
            // format string for its name.
            for (int axcnt = 0; axcnt < App.MAX_AXIS; axcnt++)
            {
                //初期は表示/非表示=表示
                m_listAxisDisplay.Add(new AxisBase(axcnt + 1,
                                                    string.Format(Resources.CM0000_00_00230,
                                                                  (axcnt + 1).ToString()), true));
            }
        }
        #endregion
    }
}

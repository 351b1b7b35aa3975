/*
 * Holds the view state for the process axis-use setting: the selected model code and the
 * visibility of the 32- and 64-axis selector buttons. The constructor takes the model from
 * App.KISYU_CD_EDIT and runs CommonFunc.InitialKisyuInfo for it. It then hides selectors according
 * to App.MAX_AXIS_EDIT.
 */
using CMIntegrator.Common;

namespace CMIntegrator.Models
{
    /// <summary>
    /// 工程使用軸設定の一つ。
    /// </summary>
    public class AxisUseSetting : Models.AxisBase
    {
        #region フィールド

        short m_numSelectModel;
        #endregion

        #region コンストラクタ

        public AxisUseSetting()
        {
            this.SelectModel = App.KISYU_CD_EDIT;
            
            //[#57] 機種情報の最大軸数で画面生成
            CommonFunc.InitialKisyuInfo(this.SelectModel, true);

            // The Visibility fields start as Visible, the enum's zero value. A count of 16 hides
            // both selectors, 32 hides the 64 one, and any other count leaves both shown. The
            // fields are set directly here, so no notification fires.
            switch (App.MAX_AXIS_EDIT)
            {
                case 16:
                    m_visAxisSelect64 = System.Windows.Visibility.Collapsed;
                    m_visAxisSelect32 = System.Windows.Visibility.Collapsed;
                    break;

                case 32:
                    m_visAxisSelect64 = System.Windows.Visibility.Collapsed;
                    break;

                default:
                    break;
            }
        }

        #endregion

        #region プロパティ
        //[#57]
        System.Windows.Visibility m_visAxisSelect32;
        /// <summary>本工程使用設定情報 選択用ボタン表示可否</summary>
        public System.Windows.Visibility AxisSelect32Visible
        {
            get 
            {
                return m_visAxisSelect32;
            }
            set 
            {
                // These setters notify even when the value is unchanged.
                m_visAxisSelect32 = value;
                RaisePropertyChanged("AxisSelect32Visible");
            }
        }

        //[#57]
        System.Windows.Visibility m_visAxisSelect64;
        /// <summary>本工程使用設定情報 選択用ボタン表示可否</summary>
        public System.Windows.Visibility AxisSelect64Visible
        {
            get { return m_visAxisSelect64; }
            set { m_visAxisSelect64 = value;
                RaisePropertyChanged("AxisSelect64Visible");
            }
        }

        /// <summary>DLL通信用機種情報</summary>
        public short SelectModel
        {
            get { return m_numSelectModel; }
            set { m_numSelectModel = value;
                RaisePropertyChanged("SelectModel"); }
        }

        #endregion
    }
}

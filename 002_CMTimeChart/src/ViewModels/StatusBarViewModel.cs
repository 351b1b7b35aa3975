/*
 * Exposes a StatusBarInfo to the status bar view and forwards its change notifications so that
 * bound text refreshes when the model changes. A listener registered in the constructor calls
 * m_info_PropertyChanged, which re-raises most names unchanged and turns a unit-setting change
 * into two position notifications. Dispose releases that listener.
 */
using CMTimeChart.Models;

using Livet.EventListeners;
using System.ComponentModel;

namespace CMTimeChart.ViewModels
{
    public class StatusBarViewModel : Livet.ViewModel
    {

        private PropertyChangedEventListener m_listner;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StatusBarViewModel(StatusBarInfo info)
        {
            // The passed info replaces the instance created by the field initializer, because
            // initializers run before the constructor body.
            m_info = info;
            m_listner = new PropertyChangedEventListener(m_info);
            m_listner.RegisterHandler(m_info_PropertyChanged);

        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Dispose時の処理
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄する場合はtrue</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            m_listner.Dispose();
        }

        #region Property

        public string Tips
        {
            get
            {
                return m_info.Tips;
            }
        }


        private StatusBarInfo m_info = new StatusBarInfo();

        public string KeyLock
        {
            get
            {
                // The value is padded with one space on each side, so X becomes " X ".
                return string.Format(" {0} ", m_info.KeyLock); 
            }
        }

        #endregion


        /// <summary>
        /// プロパティ値が変更時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_info_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // Names pass through unchanged, so a StatusBarInfo property reaches the view only
            // through a property of the same name.
            if (e.PropertyName != "UnitSetting")
            {
                RaisePropertyChanged(e.PropertyName);
            }
            else
            {
                // PositionUnit/Speed Display
                RaisePropertyChanged("PositionUnit");
                RaisePropertyChanged("PositionSpeed");
            }
        }
    }
}

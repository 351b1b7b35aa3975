/*
 * Holds the startup window's title, which notifies bindings only when the text actually changes.
 * It also has four command properties that are assigned from outside; this view model creates none
 * of them itself, so each command stays null until its creator sets it.
 */
using System.Windows.Input;

namespace CMIntegrator.ViewModels
{
     /// <summary>
    /// CMIntegrator起動時に表示されるスタートアップウィンドウのViewModel
    /// </summary>
    public class StartUpWindowViewModel: ViewModelBase
    {
        /// <summary>
        /// タイトルウィンドウのタイトルメッセージ
        /// </summary> 
        private string m_title = "Control Motion Integrator";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StartUpWindowViewModel()
        {
        }

        /// <summary>
        /// タイトルメッセージ文字列を取得または設定する
        /// </summary>
        public string Title
        {
            get
            {
                return m_title;
            }
            set
            {
                // 現在の値と同じだったら何もしない
                if (m_title == value)
                {
                    return;
                }

                m_title = value;              

                // プロパティ変更を通知
                this.RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// 潜在ModelのCreateNewプロパティ
        /// </summary>
        public ICommand CreateNewCommand{ get; set; }

        /// <summary>
        /// 潜在ModelのOpenFileプロパティ
        /// </summary>
        public ICommand OpenFileCommand{ get; set; }

         /// <summary>
        /// 潜在ModelのUploadUnitCommandプロパティ
        /// </summary>
        public ICommand UploadUnitCommand{ get; set; }

         /// <summary>
        /// 潜在ModelのExitApplicationプロパティ
        /// </summary>
        public ICommand ExitApplicationCommand{ get; set; }
    }
}

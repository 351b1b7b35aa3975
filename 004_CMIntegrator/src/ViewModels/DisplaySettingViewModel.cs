/*
 * Creates a DisplaySetting with its axis display initialized and, when App.Doc exists, publishes
 * that same instance as App.Doc.DisplaySetting so both refer to one object; Initialize does
 * nothing.
 */
using System.Runtime.CompilerServices;
using System.Windows;

using Livet;

using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Properties;
using CMIntegrator.Views;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// 表示設定のViewModel
    /// </summary>
    public class DisplaySettingViewModel : ViewModel
    {
        #region プロパティの宣言

        public DisplaySetting Settings { get; private set; }

       

        #endregion

        #region コンストラクタ宣言

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DisplaySettingViewModel()
        {
            this.Settings = new DisplaySetting();
            // Initialization happens before publishing, so App.Doc never receives an uninitialized
            // setting.
            Settings.InitializeAxisDisplay();
            if (App.Doc != null)
            {
                App.Doc.DisplaySetting = Settings;
            }
        }

        #endregion

        #region メソッドの定義

        /// <summary>
        /// 初期化の処理
        /// </summary>
        public void Initialize()
        {
        }


        #endregion

    }
}

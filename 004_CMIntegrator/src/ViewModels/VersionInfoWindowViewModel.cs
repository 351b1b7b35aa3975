using System;

using CMIntegrator.Common;

namespace CMIntegrator.ViewModels
{
    public class VersionInfoWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// タイトル
        /// </summary>
        private string m_strTitle = "Application Name";

        /// <summary>
        /// バージョン
        /// </summary>
        private string m_strVersion = "0.0.0.0";

        /// <summary>
        /// Copyright
        /// </summary>
        private string m_strCopyright = "Copyright";

        /// <summary>
        /// 利用許諾情報
        /// </summary>
        private string m_strUserInfo = "Owner\nOrganization\nProductID";


        /// <summary>
        /// コンストラクタ
        /// バージョン情報の取得および、設定を行う。
        /// </summary>
        public VersionInfoWindowViewModel()
        {
            // The early return leaves all four placeholder values as the displayed text.
            if (App.Doc == null)
            {
                return;
            }

            // 現在実行中のアセンブリの情報を取得する
            System.Reflection.Assembly.GetExecutingAssembly();
            // Each lookup returns the attribute of that type applied to the executing assembly,
            // cast to its concrete type so its property can be read below.
            var asmTitle = (System.Reflection.AssemblyTitleAttribute)System.Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyTitleAttribute));
            var asmVersion = (System.Reflection.AssemblyFileVersionAttribute)System.Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyFileVersionAttribute));
            var asmCopyright = (System.Reflection.AssemblyCopyrightAttribute)System.Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyCopyrightAttribute));

            // バージョン情報の設定
            this.m_strTitle     = asmTitle.Title;
            this.m_strVersion   = string.Format("Version {0}", asmVersion.Version);
            this.m_strCopyright = asmCopyright.Copyright; 

            // レジストリから利用許諾情報を取得する
            RegistryManager l_objMgr = new RegistryManager();
            string l_strUserInfo = null;

            // Whatever string ReadUserInfo writes to the out parameter replaces the default user
            // info.
            l_objMgr.ReadUserInfo(out l_strUserInfo);
            this.m_strUserInfo = l_strUserInfo;
        }


        /// <summary>
        /// タイトル プロパティ
        /// </summary>
        public string Title
        {
            get { return this.m_strTitle; }
        }


        /// <summary>
        /// バージョン プロパティ
        /// </summary>
        public string Version
        {
            get { return this.m_strVersion; }
        }


        /// <summary>
        /// Copyright プロパティ
        /// </summary>
        public string Copyright
        {
            get { return this.m_strCopyright; }
        }


        /// <summary>
        /// 利用許諾情報 プロパティ
        /// </summary>
        public string UserInfo
        {
            get { return this.m_strUserInfo; }
        }

        #region 終了コマンド

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK does the same as the exit command: it asks the view to close the window.
        /// </summary>
        protected override void ExecuteOK()
        {
            base.ExecuteExit();
        }

        #endregion
    }
}

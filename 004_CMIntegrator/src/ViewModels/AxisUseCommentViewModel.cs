/*
 * Wizard step for axis use comments. It exposes the document's AxisListEdit as AxisList and
 * records how the step was left in Result: the value starts at 2 and becomes 0 on OK or 3 on Back
 * before ExecuteExit closes the step.
 */
using CMIntegrator.Models;
using CMIntegrator.Properties;
using System;

namespace CMIntegrator.ViewModels
{

    /// <summary>
    /// 軸使用コメントのViewModel
    /// </summary>
    public class AxisUseCommentViewModel : AxisViewModelBase, IWizardDialog
    {

        /// <summary>
        /// 軸管理
        /// </summary>
        private AxisList m_axisList;

        /// <summary>
        /// ウィザード内遷移結果
        /// </summary>
        private int m_result = 2;

        /// <summary>
        /// 軸管理
        /// </summary>
        public AxisList AxisList
        {
            get
            {

                return m_axisList;
            }
        }
        /// <summary>
        /// ウィザード内遷移結果
        /// </summary>
        public int Result
        {
            get
            {
                return m_result;
            }

            private set
            {
                m_result = value;
            }
        }

        public AxisUseCommentViewModel()
            : base()
        {
            // Without a document, AxisList stays null.
            if (App.Doc == null)
            {
                return;
            }

            this.m_axisList = App.Doc.AxisListEdit;
        }

        protected override void Dispose(bool disposing)
        {

            // Listeners are removed before base disposal so the axes no longer call back into this
            // instance.
            this.RemoveListerHandler();
            base.Dispose(disposing);
        }

        protected override void ExecuteOK()
        {

            // Result is set before exiting, so it already reads 0 even if ExecuteExit throws; any
            // exception is swallowed.
            try
            {
                m_result = 0;
                base.ExecuteExit();
            }
            catch (System.Exception)
            {
            }
        }
        protected override bool CanExecuteOK()
        {

            return true;
        }

        protected override bool CanExecuteExit()
        {

            return true;
        }

        /// <summary>
        /// 戻るボタンのコマンドを実行する。
        /// </summary>
        protected override void ExecuteBack()
        {
            // Back uses the same exit path as OK and differs only in the recorded Result.
            m_result = 3;
            base.ExecuteExit();
        }

        /// <summary>
        /// 戻るボタンのコマンドを実行できるか
        /// </summary>
        /// <returns>実行できるならばtrue、そうでないならばfalse</returns>
        protected override bool CanExecuteBack()
        {

            return true;
        }
    }
}

/*
 * Holds the outcome of comparing a project file with unit data for a result dialog. The
 * three-argument constructor picks the check mode from a flag, stores the display text and turns
 * each of the project's six difference results into a read-only consistency flag.
 * ConsistentSummary combines those flags. Nothing changes after construction, so no change
 * notification is raised.
 */
using CMIntegrator.Common;
using CMIntegrator.Properties;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// ファイル・ユニット間のチェック結果ダイアログのViewModel
    /// </summary>
    public class FileUnitCheckWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// チェックのタイプ
        /// </summary>
        public enum CheckMode
        {
            /// <summary>
            /// 開いているファイルと読み込んだユニットの比較
            /// </summary>
            CheckFile,

            /// <summary>
            /// ファイル保存/ユニット読出後の相互同一チェック結果表示
            /// </summary>
            CheckUnit
        }

        /// <summary>
        /// 選択されているチェックモード
        /// </summary>
        private CheckMode m_selectedCheckMode;

        /// <summary>
        /// システム共通設定のチェック可否フラグ
        /// </summary>
        private bool m_bolConsistentMcCommonSettings;

        /// <summary>
        /// 軸情報のチェック可否フラグ
        /// </summary>
        private bool m_bolConsistentAxis;

        /// <summary>
        /// パラメータのチェック可否フラグ
        /// </summary>
        private bool m_bolConsistentParameter;

        /// <summary>
        /// 位置決めのチェック可否フラグ
        /// </summary>
        private bool m_bolConsistentPosition;

        /// <summary>
        /// 同期のチェック可否フラグ
        /// </summary>
        private bool m_bolConsistentSync;

        /// <summary>
        /// カムのチェック可否フラグ
        /// </summary>
        private bool m_bolConsistentCam;

        /// <summary>
        /// ダイアログに表示する文字列
        /// </summary>
        private string m_strTarget = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FileUnitCheckWindowViewModel()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="strName">ダイアログに表示する文字列</param>
        /// <param name="isFileCheck">チェック対象が「ファイル」「ユニット」のどちらか</param>
        /// <param name="p_projectFile">ユニット情報クラス</param>
        public FileUnitCheckWindowViewModel(string strName,bool isFileCheck, ProjectFileDataClass p_projectFile)
        {
            // チェックモードを初期化
            if (isFileCheck)
            {
                // A true isFileCheck gives CheckFile and false gives CheckUnit. The parameterless
                // constructor leaves the enum default, CheckFile, with all flags false and an
                // empty target.
                m_selectedCheckMode = CheckMode.CheckFile;
            }
            else
            {
                m_selectedCheckMode = CheckMode.CheckUnit;
            }

            // ダイアログに表示する文字列を初期化
            m_strTarget = strName;

            // 不一致チェックフラグを初期化
            m_bolConsistentMcCommonSettings = (!p_projectFile.ExistDifferenceCompareResult_McCommonSettings);
            // Each flag is the negation of the project's difference result, so true means that
            // category matched. p_projectFile is dereferenced here and must not be null.
            m_bolConsistentAxis = (!p_projectFile.ExistDifferenceCompareResult_AxisInfo);
            m_bolConsistentParameter = (!p_projectFile.ExistDifferenceCompareResult_Parameter);
            m_bolConsistentPosition = (!p_projectFile.ExistDifferenceCompareResult_Positioning);
            m_bolConsistentSync = (!p_projectFile.ExistDifferenceCompareResult_Synchronization);
            m_bolConsistentCam = (!p_projectFile.ExistDifferenceCompareResult_CamPattern);
        }

        /// <summary>
        /// 選択されているチェックモード
        /// </summary>
        public CheckMode SelectedCheckMode
        {
            get
            {
                // Fixed at construction; nothing in this class changes it afterwards.
                return m_selectedCheckMode;
            }
        }

        /// <summary>
        /// ダイアログに表示する文字列
        /// </summary>
        public string Target
        {
            get
            {
                // Set only by the three-argument constructor; otherwise it stays an empty string.
                return m_strTarget;
            }
        }

        /// <summary>
        /// システム共通設定のチェック可否フラグ
        /// </summary>
        public bool ConsistentMcCommonSettings
        {
            get
            {
                return m_bolConsistentMcCommonSettings;
            }
        }

        /// <summary>
        /// 軸情報のチェック可否フラグ
        /// </summary>
        public bool ConsistentAxis
        {
            get
            {
                return m_bolConsistentAxis;
            }
        }

        /// <summary>
        /// パラメータのチェック可否フラグ
        /// </summary>
        public bool ConsistentParameter
        {
            get
            {
                return m_bolConsistentParameter;
            }
        }

        /// <summary>
        /// 位置決めのチェック可否フラグ
        /// </summary>
        public bool ConsistentPosition
        {
            get
            {
                return m_bolConsistentPosition;
            }
        }

        /// <summary>
        /// 同期のチェック可否フラグ
        /// </summary>
        public bool ConsistentSync
        {
            get
            {
                return m_bolConsistentSync;
            }
        }

        /// <summary>
        /// カムのチェック可否フラグ
        /// </summary>
        public bool ConsistentCam
        {
            get
            {
                return m_bolConsistentCam;
            }
        }

        /// <summary>
        /// サマリーのチェック可否フラグ
        /// </summary>
        public bool ConsistentSummary
        {
            get
            {
                // True only when all six categories match; a single difference, for example only
                // in the cam pattern, makes the summary false.
                if (m_bolConsistentMcCommonSettings && m_bolConsistentAxis && m_bolConsistentParameter && m_bolConsistentPosition && m_bolConsistentSync && m_bolConsistentCam)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// ウィンドウが閉じられたときに呼ばれる
        /// </summary>
        /// <param name="disposing">メモリ開放中フラグ</param>
        protected override void Dispose(bool disposing)
        {
            // Adds no cleanup of its own beyond the base disposal.
            base.Dispose(disposing);
        }
    }
}

/*
 * Holds the state of a find and replace window and passes each request to the search and replace
 * functions assigned from outside through the Search and Replace delegates. Mode switches between
 * search and replace, changing the title and showing or hiding the replace inputs. Each executed
 * search or replace adds the strings it used to the combo box history lists. It shows a not found
 * message when the delegate reports no match or no delegate is set. A replace press made while
 * still in search mode only switches to replace mode, so it takes a second press to replace.
 */
namespace CMIntegrator.ViewModels
{
    #region Using ディレクティブ
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Livet.Commands;
    #endregion

    /// <summary>
    /// 検索、置換のViewModel
    /// </summary>
    public class SearchWindowViewModel : ViewModelBase
    {
        #region 変数

        /// <summary>
        /// 検索処理
        /// </summary>
        /// <param name="strSearch">検索条件</param>
        /// <param name="strColumn">検索対象の項目</param>
        /// <param name="ignoreCase">true:大文字小文字を区別しない、false:大文字小文字を区別する</param>
        /// <param name="perfectMatching">true:完全一致検索、false:全検索</param>
        public delegate bool SearchDelegate(string strSearch, string strColumn, bool ignoreCase, bool perfectMatching);

        /// <summary>
        /// 置換処理
        /// </summary>
        /// <param name="strSearch">置換対象の文字列</param>
        /// <param name="strReplace">置換文字列</param>
        /// <param name="strColumn">検索対象の項目</param>
        /// <param name="ignoreCase">true:大文字小文字を区別しない、false:大文字小文字を区別する</param>
        /// <param name="perfectMatching">true:完全一致検索、false:全検索</param>
        /// <param name="replaceAll">true:全置換、false:置換</param>
        public delegate bool ReplaceDelegate(string strSearch, string strReplace, string strColumn, bool ignoreCase, bool perfectMatching, bool replaceAll);

        /// <summary>
        /// 検索・置換モード
        /// </summary>
        public enum SearchMode
        {
            Search,
            Replace,
        };
        /// <summary>
        /// Defaults to Search, the first enum value, which matches the initial title. The mode
        /// constructor's setter returns early when given Search, so the title stays as initialized.
        /// </summary>
        private SearchMode m_mode;
        private string m_strTitle = Properties.Resources.DM6005_01_00010;
        private string m_strSearch = string.Empty;
        private string m_strReplace = string.Empty;
        private string m_strColumn = string.Empty;
        /// <summary>
        /// History lists for the combo boxes; this class only ever appends to them.
        /// </summary>
        private ObservableCollection<string> m_columns = new ObservableCollection<string>();
        private ObservableCollection<string> m_searchList = new ObservableCollection<string>();
        private ObservableCollection<string> m_replaceList = new ObservableCollection<string>();
        private bool m_bolIgnoreCase;
        private ICommand m_cmdSearch;
        private ICommand m_cmdReplace;
        private ICommand m_cmdReplaceAll;

        private bool m_bolPerfectMatching;

        #endregion

        #region プロパティ

        /// <summary>
        /// 検索・置換ウィンドウのタイトル
        /// </summary>
        public string Title
        {
            get
            {
                return m_strTitle;
            }
            set
            {
                if (m_strTitle == value)
                {
                    return;
                }
                m_strTitle = value;
                RaisePropertyChanged("Title");
            }
        }
        /// <summary>
        /// 検索文字列
        /// </summary>
        public string SearchString
        {
            get
            {
                return this.m_strSearch;
            }
            set
            {
                if (this.m_strSearch == value)
                {
                    return;
                }
                this.m_strSearch = value;
                this.RaisePropertyChanged("SearchString");
            }
        }
        /// <summary>
        /// 置換文字列
        /// </summary>
        public string ReplaceString
        {
            get
            {
                return this.m_strReplace;
            }
            set
            {
                if (this.m_strReplace == value)
                {
                    return;
                }
                this.m_strReplace = value;
                this.RaisePropertyChanged("ReplaceString");
            }
        }

        /// <summary>
        /// 検索列
        /// </summary>
        public string SearchColumn
        {
            get
            {
                return m_strColumn;
            }
            set
            {
                if (m_strColumn == value)
                {
                    return;
                }
                m_strColumn = value;
                this.RaisePropertyChanged("SearchColumn");
            }
        }

        /// <summary>
        /// 置換動作モードを設定する
        /// </summary>
        public SearchMode Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                if (m_mode == value)
                {
                    return;
                }

                m_mode = value;
                this.RaisePropertyChanged("SearchMode");

                // タイトルの切り替え
                if (m_mode == SearchMode.Search)
                {
                    // The title follows the mode on every change, and its own setter raises the
                    // title notification.
                    this.Title = Properties.Resources.DM6005_01_00010;
                }
                else
                {
                    this.Title = Properties.Resources.DM6005_01_00030;
                }

                // ReplaceVisibility has no backing field and is computed from Mode, so it needs
                // this explicit notification.
                this.RaisePropertyChanged("ReplaceVisibility");
            }
        }

        /// <summary>
        /// 置換部分の表示切替
        /// </summary>
        public System.Windows.Visibility ReplaceVisibility
        {
            get
            {
                if (this.Mode == SearchMode.Search)
                {
                    // Hidden, unlike Collapsed, still reserves the replace controls' layout space
                    // while they are invisible.
                    return Visibility.Hidden;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 大文字小文字判定を設定する
        /// true:大文字小文字を区別しない
        /// false:大文字小文字を区別する
        /// </summary>
        public bool IgnoreCase
        {
            get
            {
                return this.m_bolIgnoreCase;
            }
            set
            {
                if (this.m_bolIgnoreCase == value)
                {
                    return;
                }
                this.m_bolIgnoreCase = value;
                this.RaisePropertyChanged("IgnoreCase");
            }
        }

        /// <summary>
        /// 完全一致検索、全検索を設定する
        /// true:完全一致検索
        /// false:全検索
        /// </summary>
        public bool IsPerfectMatching
        {
            get
            {
                return this.m_bolPerfectMatching;
            }
            set
            {
                if (this.m_bolPerfectMatching == value)
                {
                    return;
                }
                this.m_bolPerfectMatching = value;
                this.RaisePropertyChanged("PerfectMatching");
            }
        }

        /// <summary>
        /// 検索列コンボボックスのアイテムを設定する
        /// </summary>
        public ObservableCollection<string> Columns
        {
            get
            {
                return m_columns;
            }
        }

        /// <summary>
        /// 検索文字列コンボボックスのアイテムを設定する
        /// </summary>
        public ObservableCollection<string> SearchList
        {
            get
            {
                return this.m_searchList;
            }
        }

        /// <summary>
        /// 置換文字列コンボボックスのアイテムを設定する
        /// </summary>
        public ObservableCollection<string> ReplaceList
        {
            get
            {
                return this.m_replaceList;
            }
        }

        /// <summary>
        /// ViewModelに持たせる検索処理
        /// </summary>
        public SearchDelegate Search { get; set; }

        /// <summary>
        /// ViewModelに持たせる置換処理
        /// </summary>
        public ReplaceDelegate Replace { get; set; }

        /// <summary>
        /// 検索ボタンのコマンド
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                if (this.m_cmdSearch == null)
                {
                    // Built once on first read. CanExecuteSearch always allows it.
                    this.m_cmdSearch = new ViewModelCommand(this.ExecuteSearch, this.CanExecuteSearch);
                }
                return (m_cmdSearch);
            }
        }

        /// <summary>
        /// 置換ボタンのコマンド
        /// </summary>
        public ICommand ReplaceCommand
        {
            get
            {
                if (this.m_cmdReplace == null)
                {
                    this.IsReplaceAll = true;
                    // ListenerCommand<bool> binds to the ExecuteReplace(bool) overload, so the
                    // replace-all flag comes from the command parameter the view supplies. This
                    // command and ReplaceAllCommand are built the same way, so any difference
                    // between them comes from that parameter.
                    this.m_cmdReplace = new ListenerCommand<bool>(this.ExecuteReplace, this.CanExecuteReplace);
                }
                return (m_cmdReplace);
            }
        }

        /// <summary>
        /// 全置換ボタンのコマンド
        /// </summary>
        public ICommand ReplaceAllCommand
        {
            get
            {
                if (this.m_cmdReplaceAll == null)
                {
                    this.m_cmdReplaceAll = new ListenerCommand<bool>(this.ExecuteReplace, this.CanExecuteReplace);
                }
                return this.m_cmdReplaceAll;
            }
        }

        /// <summary>
        /// 置換か、全置換か
        /// </summary>
        public bool IsReplaceAll
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// 検索モードで起動する
        /// </summary>
        public SearchWindowViewModel()
        {
            // 検索モードで起動する
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mode">検索モード or 置換モードを指定</param>
        public SearchWindowViewModel(SearchMode mode)
        {
            // Goes through the Mode setter, so Replace also sets the replace title and makes the
            // replace inputs visible.
            this.Mode = mode;
        }

        #region ヘルパーメソッド

        /// <summary>
        /// 検索処理
        /// 一致文字列が無い場合はエラーメッセージを表示する。
        /// </summary>
        private void ExecuteSearch()
        {
            bool result = false;
            // With no delegate assigned, result stays false and the not found message appears.
            if (Search != null)
            {
                result = Search(this.SearchString, this.SearchColumn, this.IgnoreCase, this.IsPerfectMatching);
            }

            // The search string joins the history even when nothing matched. Contains uses ordinal
            // string equality, so entries that differ only in case are kept as separate items.
            if (!this.SearchList.Contains(this.SearchString))
            {
                this.SearchList.Add(this.SearchString);
            }

            if (!result)
            {
                MessageBox.Show(Properties.Resources.DM6005_01_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// 検索実行判定
        /// </summary>
        /// <returns>検索可:true</returns>
        private bool CanExecuteSearch()
        {
            // Always true, so this check never disables the button; an empty search string is
            // passed to the delegate unchanged.
            return true;
        }

        private void ExecuteReplace()
        {
            this.ExecuteReplace(false);
        }

        /// <summary>
        /// 置換処理
        /// 検索モードの場合は置換モードに切り替える。
        /// 一致文字列が無い場合はエラーメッセージを表示する。
        /// </summary>
        private void ExecuteReplace(bool allReplace)
        {
            // In search mode a replace press only switches modes and returns. The first press
            // reveals the replace inputs without replacing anything.
            if (this.Mode == SearchWindowViewModel.SearchMode.Search)
            {
                this.Mode = SearchWindowViewModel.SearchMode.Replace;
                return;
            }

            bool result = false;
            if (Replace != null)
            {
                // allReplace is passed through unchanged, leaving the choice between one match and
                // all matches to the delegate.
                result = Replace(this.SearchString, this.ReplaceString, this.SearchColumn, this.IgnoreCase, this.IsPerfectMatching, allReplace);
            }

            if (!this.SearchList.Contains(this.SearchString))
            {
                this.SearchList.Add(this.SearchString);
            }

            // Both strings, empty ones included, go into history before the result is checked.
            if (!this.ReplaceList.Contains(this.ReplaceString))
            {
                this.ReplaceList.Add(this.ReplaceString);
            }

            if (!result)
            {
                MessageBox.Show(Properties.Resources.DM6005_01_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// 置換実行判定
        /// </summary>
        /// <returns>検索可:true</returns>
        private bool CanExecuteReplace()
        {
            return true;
        }
        #endregion
    }
}

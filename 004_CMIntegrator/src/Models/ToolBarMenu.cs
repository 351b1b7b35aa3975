/*
 * Models a toolbar as a tree on the MainMenu base: a root holds category nodes tagged with a
 * ToolBarType, and each category holds command buttons that carry a command, an icon, tooltip text
 * and a shortcut label. CreateMenu builds a fixed tree, FromXMLFile loads one from XML instead,
 * and GetToolBarMenu finds a category by its type. Band, BandIndex, Type and Visibility raise
 * change notifications only when the value really changes. IsChecked is a bool view over
 * Visibility, so a check mark and the toolbar's shown state stay in step, and hiding a toolbar
 * asks the main frame's view model to refresh its toolbar check commands.
 */
using CMIntegrator.Properties;
using System;
using System.Windows;

namespace CMIntegrator.Models
{
    public class ToolBarMenu : MainMenu
    {
        #region Define

        /// <summary>
        /// Categories built in CreateMenu use File through Help; nodes made with the command
        /// constructor or the parameterless one keep the Child default, and GetToolBarMenu matches
        /// that value like any other.
        /// </summary>
        public enum ToolBarType
        {
            Parent = 0,
            Child = 1,
            File = 2,
            Edit = 3,
            Display = 4, 
            Online = 5,
            Debug = 6,
            Parameter = 7,
            Option = 8,
            Tool = 9,
            Help = 10,
            Other = 11
        }

        #endregion

        #region 内部変数

        private int m_numBand;
        private int m_numBandIndex;
        /// <summary>
        /// Starts as default(Visibility), which is Visible, so a new node reports IsChecked as true
        /// until it is hidden.
        /// </summary>
        private Visibility m_visibility;
        /// <summary>
        /// Command buttons never set a type, so they keep this Child default.
        /// </summary>
        private ToolBarType m_toolbarType = ToolBarType.Child;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ToolBarMenu()
        {
        }
        /// <summary>
        /// Used for category nodes: the given type is what GetToolBarMenu later searches for.
        /// </summary>
        public ToolBarMenu(ToolBarMenu parent, string strName, ToolBarType type)
            : base(parent, strName)
        {
            m_toolbarType = type;
        }

        /// <summary>
        /// Used for command buttons; Type is left at Child.
        /// </summary>
        public ToolBarMenu(ToolBarMenu parent, string strName, MainMenu.MenuCommand command, CMIntegrator.Common.IconManager.IconKeys iconKey) :
            base(parent, strName, command, iconKey)
        {
        }
        #endregion

        #region プロパティ

        public int Band
        {
            get { return m_numBand; }
            set
            {
                // The equality check keeps bindings from receiving notifications when a value is
                // written back unchanged; Type and Visibility follow the same pattern.
                if (m_numBand == value)
                    return;
                m_numBand = value;
                RaisePropertyChanged("Band");
            }
        }

        /// <summary>
        /// メニュー番号
        /// </summary>
        public int BandIndex
        {
            get { return m_numBandIndex; }
            set
            {
                if (m_numBandIndex == value)
                    return;
                m_numBandIndex = value;
                RaisePropertyChanged("BandIndex");
            }
        }


        public ToolBarType Type
        {
            get { return m_toolbarType; }
            set
            {
                if (m_toolbarType == value)
                    return;

                m_toolbarType = value;
                RaisePropertyChanged("Type");
            }
        }


        public Visibility Visibility
        {
            get { return this.m_visibility; }
            set
            {
                if (this.m_visibility == value)
                    return;
                m_visibility = value;
                RaisePropertyChanged("Visibility");

                // Only hiding triggers the refresh, and only once the main frame exists, so
                // visibility changes made before the frame is created skip it.
                if (App.Doc.MainFrame != null && m_visibility != Visibility.Visible)
                {
                    (App.Doc.MainFrame.DataContext as CMIntegrator.ViewModels.MainFrameViewModel).UpdateMenuCommandToolBarCheck();
                }
            }
        }

        /// <summary>
        /// The setter goes through Visibility, so the Visibility notification and the main-frame
        /// refresh happen there, and IsChecked is then announced even when nothing changed.
        /// </summary>
        public bool IsChecked
        {
            get { return this.Visibility == System.Windows.Visibility.Visible; }
            set
            {
                if (value)
                {
                    this.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    // Collapsed rather than Hidden, so in WPF the hidden toolbar also gives up its
                    // layout space.
                    this.Visibility = System.Windows.Visibility.Collapsed;
                }
                RaisePropertyChanged("IsChecked");
            }

        }

        /// <summary>
        /// Builds the tooltip text from the name, an optional shortcut in parentheses and the tip
        /// text on the next line; for example, a Name of "Save" with ShortcutKey "Ctrl+S" gives
        /// "Save(Ctrl+S)" followed by a new line and the tip text.
        /// </summary>
        public string ToolBarTip
        {
            get
            {
                string strResult = string.Empty;
                // Covers both null and empty, so buttons whose shortcut is never set and buttons
                // whose shortcut is set to "" both leave out the parentheses.
                if (string.IsNullOrEmpty(ShortcutKey))
                {
                    strResult = this.Name + Environment.NewLine + this.Tips;
                }
                else
                {
                    strResult = this.Name + string.Format("({0})", this.ShortcutKey) + Environment.NewLine + this.Tips;
                }

                return strResult;
            }
        }
        #endregion

        #region Static

        /// <summary>
        /// MainMenuXMLファイル読込
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public static ToolBarMenu FromXMLFile(string filename)
        {
            // LoadXMLFile is given typeof(ToolBarMenu), and its result is cast back; a result of
            // any other type would throw InvalidCastException here.
            return (ToolBarMenu)LoadXMLFile(filename, typeof(ToolBarMenu));
        }
        #endregion

        #region メソッド

        /// <summary>
        /// Menu Item作成
        /// </summary>
        public override void CreateMenu()
        {
            //ファイル
            ToolBarMenu fileMenu = new ToolBarMenu(this, Properties.Resources.MM0000_00_00001, ToolBarMenu.ToolBarType.File);
            // The root's direct children are the categories, and each command button is added to
            // its category's Children.
            this.Children.Add(fileMenu);

            ToolBarMenu newFile = new ToolBarMenu(this, Properties.Resources.MM0000_00_00002,
                  MenuCommand.CreateNew, Common.IconManager.IconKeys.NEW_FILE);
            newFile.Tips = Properties.Resources.TM0000_00_00001;
            newFile.ShortcutKey = "Ctrl+N";
            fileMenu.Children.Add(newFile);

            ToolBarMenu openFile = new ToolBarMenu(this, Properties.Resources.MM0000_00_00003,
                  MenuCommand.Import, Common.IconManager.IconKeys.OPEN_FILE);
            openFile.Tips = Properties.Resources.TM0000_00_00002;
            openFile.ShortcutKey = "Ctrl+O";
            fileMenu.Children.Add(openFile);

            ToolBarMenu overSave = new ToolBarMenu(this, Properties.Resources.MM0000_00_00004,
                  MenuCommand.OverwriteSave, Common.IconManager.IconKeys.SAVE_FILE);
            overSave.Tips = Properties.Resources.TM0000_00_00003;
            overSave.ShortcutKey = "Ctrl+S";
            fileMenu.Children.Add(overSave);



            ToolBarMenu plcUpload = new ToolBarMenu(this, Properties.Resources.MM0000_00_00006,
                  MenuCommand.Upload, Common.IconManager.IconKeys.UPLOAD_PLC);
            plcUpload.Tips = Properties.Resources.TM0000_00_00005;
            // An empty shortcut makes ToolBarTip use the branch without parentheses.
            plcUpload.ShortcutKey = "";
            fileMenu.Children.Add(plcUpload);

            ToolBarMenu plcDownload = new ToolBarMenu(this, Properties.Resources.MM0000_00_00007,
                  MenuCommand.Download, Common.IconManager.IconKeys.DOWNLOAD_PLC);
            plcDownload.Tips = Properties.Resources.TM0000_00_00006;
            plcDownload.ShortcutKey = "";
            fileMenu.Children.Add(plcDownload);


            //編集
            ToolBarMenu editMenu = new ToolBarMenu(this, Properties.Resources.MM0000_00_00009, ToolBarMenu.ToolBarType.Edit);
            this.Children.Add(editMenu);

            ToolBarMenu copy = new ToolBarMenu(this, Properties.Resources.MM0000_00_00010,
                  MenuCommand.Copy, Common.IconManager.IconKeys.COPY_OBJECT);
            copy.Tips = Properties.Resources.TM0000_00_00008;
            copy.ShortcutKey = "Ctrl+C";
            editMenu.Children.Add(copy);

            ToolBarMenu paste = new ToolBarMenu(this, Properties.Resources.MM0000_00_00011,
                  MenuCommand.Paste, Common.IconManager.IconKeys.PASTE_OBJECT);
            paste.Tips = Properties.Resources.TM0000_00_00009;
            paste.ShortcutKey = "Ctrl+V";
            editMenu.Children.Add(paste);


            //オンライン
            ToolBarMenu onlineMenu = new ToolBarMenu(this, Properties.Resources.MM0000_00_00019, ToolBarMenu.ToolBarType.Online);
            this.Children.Add(onlineMenu);

            ToolBarMenu dataMonitor = new ToolBarMenu(this, Properties.Resources.MM0000_00_00023,
                  MenuCommand.DataMonitor, Common.IconManager.IconKeys.DATA_MONITOR);
            dataMonitor.Tips = Properties.Resources.TM0000_00_00019;
            // No ShortcutKey is assigned here, so this button keeps whatever value the base class
            // starts with.
            onlineMenu.Children.Add(dataMonitor);

            ToolBarMenu toolOperation = new ToolBarMenu(this, Properties.Resources.MM0000_00_00025,
                  MenuCommand.ToolOperation, Common.IconManager.IconKeys.TOOL_OPERATION);
            toolOperation.Tips = Properties.Resources.TM0000_00_00021;
            onlineMenu.Children.Add(toolOperation);



            //デバッグ
            ToolBarMenu debugMenu = new ToolBarMenu(this, Properties.Resources.MM0000_00_00026, ToolBarMenu.ToolBarType.Debug);
            this.Children.Add(debugMenu);

            ToolBarMenu paramCheck = new ToolBarMenu(this, Properties.Resources.MM0000_00_00027,
                  MenuCommand.ParamAndDataCheck, Common.IconManager.IconKeys.PARAMETER_CHECK);
            paramCheck.Tips = Properties.Resources.TM0000_00_00022;
            debugMenu.Children.Add(paramCheck);

            //パラメータ
            ToolBarMenu parameterMenu = new ToolBarMenu(this, Properties.Resources.MM0000_00_00031, ToolBarMenu.ToolBarType.Parameter);
            this.Children.Add(parameterMenu);

            ToolBarMenu axis = new ToolBarMenu(this, Properties.Resources.MM0000_00_00033,
                  MenuCommand.AxisParameter, Common.IconManager.IconKeys.AXIS_PARAMETER);
            axis.Tips = Properties.Resources.TM0000_00_00026;
            axis.ShortcutKey = "Ctrl+Q";
            parameterMenu.Children.Add(axis);

            ToolBarMenu pattern = new ToolBarMenu(this, Properties.Resources.MM0000_00_00035,
                  MenuCommand.CamPattern, Common.IconManager.IconKeys.CAM_PATTERN);
            pattern.Tips = Properties.Resources.TM0000_00_00028;
            pattern.ShortcutKey = "Ctrl+B";
            parameterMenu.Children.Add(pattern);


            //ヘルプ
            ToolBarMenu helpMenu = new ToolBarMenu(this, Properties.Resources.MM0000_00_00041, ToolBarMenu.ToolBarType.Help);
            this.Children.Add(helpMenu);

            ToolBarMenu version = new ToolBarMenu(this, Properties.Resources.MM0000_00_00046,
                  MenuCommand.VersionInformation, Common.IconManager.IconKeys.VERSION_INFORMATION);
            version.Tips = Properties.Resources.TM0000_00_00035;
            version.RaisePropertyChanged("ToolBarToolTip");
            helpMenu.Children.Add(version);
        }

        /// <summary>
        /// Searches depth-first in order: each child is tested for a match before its own subtree
        /// is searched, and menuTarget itself is never tested. It returns null when nothing
        /// matches. For example, looking for Edit from the root: File does not match, the search
        /// under File finds only Child nodes and returns null, then Edit matches and is returned.
        /// </summary>
        public ToolBarMenu GetToolBarMenu(ToolBarMenu.ToolBarType type, ToolBarMenu menuTarget)
        {
            ToolBarMenu targetMenu = null;
            // foreach casts every child to ToolBarMenu, so a child of another MainMenu type would
            // throw InvalidCastException.
            foreach (ToolBarMenu menu in menuTarget.Children)
            {
                if (menu.Type == type)
                {
                    targetMenu = menu;
                    break;
                }

                // A null from the subtree is simply overwritten by the next sibling's result, so
                // the loop only stops early on a real match.
                targetMenu = GetToolBarMenu(type, menu);
                if (targetMenu != null)
                    break;
            }

            return targetMenu;
        }

        #endregion
   }
}

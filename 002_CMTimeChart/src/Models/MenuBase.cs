/*
 * Base node of the menu tree: it holds a name, a read-only parent link, a children collection
 * created on first read, a tooltip, an icon key with its resolved image, and an ICommand. The
 * image is looked up again through App.Icons whenever IconKey or IsFullColorIcon changes; the
 * image itself is left out of XML and only the key is written, under the element name Icon. When
 * the attached command is the Copy or Paste application command, changes in whether it can execute
 * switch IsFullColorIcon and so swap the icon image. The parameterless constructor serves the XML
 * serializer and records the current culture name.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using CMTimeChart.Common;
using CMIntegrator.Common;
using CMIntegrator.Models;
using System.Windows;

namespace CMTimeChart.Models {
    /// <summary>
    /// メニュー基底クラス
    /// </summary>
    public class MenuBase : Model {

        #region メンバ


        private string m_strName; //!< メニュー名
        /// <summary>
        /// Set only by the constructors and exposed without a setter, so a node created by the XML
        /// serializer keeps a null Parent.
        /// </summary>
        private MenuBase m_parent; //!< 親メニュー
        private ObservableCollection<MenuBase> m_children; //!< 子項目
        private BitmapImage m_icon; //!< アイコン
        private ICommand m_command; //!< コマンド
        /// <summary>
        /// Constructors write this field directly and load the image themselves instead of going
        /// through the IconKey setter.
        /// </summary>
        private IconManager.IconKeys iconKey;
        /// <summary>
        /// Starts true, matching the constructors, which always request the full-colour image.
        /// </summary>
        private bool isFullColorIcon = true;
        private string m_strTips = string.Empty;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// ※XMLシリアライザで実体が作られるとき
        /// 　　Nameはインスタンス作成後に設定されるため、
        /// 　　Nameを引数に設定できない。
        /// </summary>
        public MenuBase() {
            // Every constructor chains here, so every node records the culture of the thread that
            // created it.
            CultureName = Thread.CurrentThread.CurrentCulture.Name;
        }

        /// <summary>
        /// ボタンメニュー用
        /// </summary>
        /// <param name="parent">親メニュー</param>
        /// <param name="strName">メニュー名</param>
        /// <param name="iconKey">アイコンキー</param>
        public MenuBase(MenuBase parent, string strName, IconManager.IconKeys iconKey)
            : this() {
            m_parent = parent;
            m_strName = strName;
            this.iconKey = iconKey;
            // Always loads the full-colour image, consistent with isFullColorIcon's initial value.
            Icon = App.Icons.GetIconImage(iconKey, true);
        }
        /// <summary>
        /// 　ツールチップ付きメニュー用
        /// </summary>
        /// <param name="parent">親メニュー</param>
        /// <param name="strName">メニュー名</param>
        public MenuBase(MenuBase parent, string strName, IconManager.IconKeys iconKey, string strTips)
            : this() {
            m_parent = parent;
            m_strName = strName;
            m_strTips = strTips;
            this.iconKey = iconKey;
            Icon = App.Icons.GetIconImage(iconKey, true);
        }


        #endregion

        #region プロパティ
        /// <summary>
        /// メニュー名プロパティ
        /// </summary>
        public string Name {
            get {
                return m_strName;
            }
            set {
                if (m_strName == value)
                    return;

                m_strName = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// 親メニュープロパティ
        /// </summary>
        public MenuBase Parent {
            get {
                return m_parent;
            }
        }
        /// <summary>
        /// 子項目プロパティ
        /// </summary>
        public ObservableCollection<MenuBase> Children {
            get {
                // Created on first read, so callers can Add to Children without checking for null.
                if (m_children == null)
                    m_children = new ObservableCollection<MenuBase>();

                return m_children;
            }
            set {
                // Assigned without notification; a null here is replaced by a fresh empty
                // collection on the next read.
                m_children = value;
            }
        }

        /// <summary>
        /// アイコンプロパティ
        /// </summary>
        [XmlIgnore]
        public BitmapImage Icon {
            get {
                return m_icon;
            }
            set {
                if (m_icon == value)
                    return;

                m_icon = value;
                RaisePropertyChanged("Icon");
            }
        }

        /// <summary>
        /// Serialized under the element name Icon because the Icon image property is excluded;
        /// deserializing through this setter reloads the image.
        /// </summary>
        [XmlElement("Icon")]
        public IconManager.IconKeys IconKey {
            get { return iconKey; }
            set {
                if (iconKey == value)
                    return;
                iconKey = value;
                // The image follows the current colour setting, so a key set after IsFullColorIcon
                // turned false loads the non-full-colour image.
                Icon = App.Icons.GetIconImage(value, IsFullColorIcon);
            }
        }

        public bool IsFullColorIcon {
            get { return isFullColorIcon; }
            set {
                if (isFullColorIcon == value)
                    return;
                isFullColorIcon = value;
                // Reloads the image for the same key, swapping between full-colour and
                // non-full-colour versions.
                Icon = App.Icons.GetIconImage(IconKey, IsFullColorIcon);
            }
        }
        /// <summary>
        /// プロセスプロパティ
        /// </summary>
        [XmlIgnore]
        public ICommand Command {
            get {
                return m_command;
            }
            set {
                if (m_command == value) return;

                m_command = value;
                RaisePropertyChanged("Command");
                if (m_command != null) {
                    // Removing before adding keeps a single subscription when a command returns,
                    // e.g. Paste then another command then Paste again: the first handler on Paste
                    // was never removed, so the -= stops a second one.
                    m_command.CanExecuteChanged-=ICommand_CanExecuteChanged;
                    m_command.CanExecuteChanged+=ICommand_CanExecuteChanged;
                }
            }
        }
        /// <summary>
        /// ツールチップ
        /// </summary>
        public string Tips {
            get { return m_strTips; }
            set {
                if (m_strTips == value)
                    return;
                m_strTips = value;
                RaisePropertyChanged("Tips");
            }
        }

        /// <summary>
        /// Plain auto-property without notification; the parameterless constructor fills it.
        /// </summary>
        public string CultureName { get; set; }
        #endregion

        /// <summary>
        /// 文字列表記取得
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString() {
            // Produces text such as "MainMenu : " followed by the menu name.
            return this.GetType().Name + " : " + this.Name;
        }

        /// <summary>
        /// Reacts only when Command is exactly the Paste or Copy application command; any other
        /// command's CanExecuteChanged leaves the icon unchanged.
        /// </summary>
        private void ICommand_CanExecuteChanged(object sender, EventArgs e) {
            if(Command== ApplicationCommands.Paste) {
                // CanExecute is asked against the element focused within App.Doc.MainFrame; false
                // switches the icon to its non-full-colour image and true switches it back.
                IsFullColorIcon = ApplicationCommands.Paste.CanExecute(string.Empty, FocusManager.GetFocusedElement(App.Doc.MainFrame));
            }else if(Command == ApplicationCommands.Copy){
                IsFullColorIcon = ApplicationCommands.Copy.CanExecute(string.Empty, FocusManager.GetFocusedElement(App.Doc.MainFrame));
            }
        }
    }
}

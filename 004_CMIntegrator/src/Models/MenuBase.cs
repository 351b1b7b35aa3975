/*
 * A node in a menu tree that raises change notifications for its name, icon, command and tips, and
 * keeps its icon image matched to an icon key and a full-colour flag. The icon key is what gets
 * written as the "Icon" XML element, while the image and the command are left out of XML
 * serialization. Setting IconKey or IsFullColorIcon reloads the image through App.Icons. A Copy or
 * Paste command switches the colour flag whenever its ability to execute changes.
 */
using System.Xml.Serialization;
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Windows.Input;

namespace CMIntegrator.Models
{
    public class MenuBase : Model
    {
        string m_strName;
        /// <summary>
        /// Has no setter, so only the parameterized constructors assign it; a node built through
        /// the parameterless constructor keeps a null parent.
        /// </summary>
        private MenuBase m_parent;
        private ObservableCollection<MenuBase> m_children;
        private BitmapImage m_icon;
        ICommand m_command;
        private Common.IconManager.IconKeys iconKey;
        private bool isFullColorIcon = true;
        string m_strTips = string.Empty;

        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                if (m_strName == value)
                    return;

                m_strName = value;
                RaisePropertyChanged("Name");
            }
        }

        public MenuBase Parent
        {
            get
            {
                return m_parent;
            }
        }

        public ObservableCollection<MenuBase> Children
        {
            get
            {
                // Created lazily, so the getter returns an empty collection rather than null, even
                // after null has been assigned.
                if (m_children == null)
                    m_children = new ObservableCollection<MenuBase>();
                return m_children;
            }
            set
            {
                m_children = value;
            }
        }

        [XmlIgnore]
        public BitmapImage Icon
        {
            get
            {
                return m_icon;
            }
            set
            {
                if (m_icon == value)
                    return;
                m_icon = value;
                RaisePropertyChanged("Icon");
            }
        }

        [XmlElement("Icon")]
        public Common.IconManager.IconKeys IconKey
        {
            get
            {
                return iconKey;
            }
            set
            {
                if (iconKey == value)
                    return;
                iconKey = value;
                // Reloads the image using the current colour flag, so the picture reflects both
                // the key and the flag.
                Icon = App.Icons.GetIconImage(value, IsFullColorIcon);
            }
        }

        public bool IsFullColorIcon
        {
            get { return isFullColorIcon; }
            set 
            {
                if (isFullColorIcon == value)
                    return;
                isFullColorIcon = value;
                // Reloads the image for the same key with the new flag.
                Icon = App.Icons.GetIconImage(IconKey, IsFullColorIcon);
            }
        }
        [XmlIgnore]
        public ICommand Command
        {
            get
            {
                return m_command;
            }
            set
            {
                if (m_command == value)
                    return;
                m_command = value;
                RaisePropertyChanged("Command");
                if (m_command != null)
                {
                    // Removing before adding keeps this node to one subscription on the command,
                    // even if the same command is assigned again later.
                    m_command.CanExecuteChanged -= ICommand_CanExecuteChanged;
                    m_command.CanExecuteChanged += ICommand_CanExecuteChanged;
                }
            }
        }

        void ICommand_CanExecuteChanged(object sender, EventArgs e)
        {
            // Only Paste and Copy are handled. The colour flag becomes whether the command can run
            // against the element focused within the main frame, and that flag then reloads the
            // icon.
            if (Command == ApplicationCommands.Paste)
            {
                IsFullColorIcon = ApplicationCommands.Paste.CanExecute(string.Empty, FocusManager.GetFocusedElement(App.Doc.MainFrame));
            }
            else if (Command == ApplicationCommands.Copy)
            {
                IsFullColorIcon = ApplicationCommands.Copy.CanExecute(string.Empty, FocusManager.GetFocusedElement(App.Doc.MainFrame));
            }
        }

        public string Tips
        {
            get { return m_strTips; }
            set 
            {
                if (m_strTips == value)
                    return;
                m_strTips = value;
                RaisePropertyChanged("Tips");
            }
        }

        public string CultureName
        {
            get; set;
        }
        public MenuBase()
        {
            // The culture is taken from the thread that creates the node, at construction time.
            CultureName = Thread.CurrentThread.CurrentCulture.Name; 
        }
        public MenuBase(MenuBase parent, string strName, Common.IconManager.IconKeys iconKey)
            : this()
        {
            this.m_parent = parent;
            this.m_strName = strName;
            this.iconKey = iconKey;
            // Fields are assigned directly, so Name and IconKey raise no notification here; the
            // image always starts in full colour.
            Icon = App.Icons.GetIconImage(iconKey, true);
        }
        public MenuBase(MenuBase parent, string strName, Common.IconManager.IconKeys iconKey, string strTips)
            : this()
        {
            this.m_parent = parent;
            this.m_strName = strName;
            this.m_strTips = strTips;
            this.iconKey = iconKey;
            Icon = App.Icons.GetIconImage(iconKey, true);
        }

        public override string ToString()
        {
            // A MenuBase named "Open" gives "MenuBase : Open".
            return this.GetType().Name + " : " + this.Name;
        }
  }
}

// Stand-in for the EtherCAT configurator library (EcViewModel.TreeVM; not served here): written from its callers in CMIntegrator.
namespace EcViewModel.TreeVM
{
    /// <summary>
    /// Root of the device tree ("I/O devices"): its children are the master devices, theirs the slaves.
    /// </summary>
    public class IoDevicesViewModel : TreeViewSubItemViewModel
    {
        /// <summary>The configurator that holds the tree.</summary>
        private readonly MainDialogViewModel m_owner;

        /// <summary>Set when devices or axis assignments changed since it was last cleared.</summary>
        private bool m_configurationChanged;

        /// <summary>
        /// Makes the root of a configurator's tree.
        /// </summary>
        /// <param name="p_owner">the configurator</param>
        public IoDevicesViewModel(MainDialogViewModel p_owner)
        {
            m_owner = p_owner;
        }

        /// <summary>
        /// The configurator that holds the tree (read through Owner of any item of the tree).
        /// </summary>
        internal MainDialogViewModel TreeOwner
        {
            get { return m_owner; }
        }

        /// <summary>
        /// "I/O devices".
        /// </summary>
        public override string DisplayName
        {
            get { return "I/O devices"; }
        }

        /// <summary>
        /// Set when devices or axis assignments changed since it was last cleared (the program clears it).
        /// </summary>
        public bool ConfigurationChanged
        {
            get { return m_configurationChanged; }
            set
            {
                if (m_configurationChanged != value)
                {
                    m_configurationChanged = value;
                    RaisePropertyChanged("ConfigurationChanged");
                }
            }
        }
    }
}

// Stand-in for the EtherCAT configurator library (EcView; not served here): written from its callers in CMIntegrator.
using System;
using System.Linq;
using System.Windows;
using EcViewModel;
using EcViewModel.TreeVM;

namespace EcView
{
    /// <summary>
    /// The setup dialog: lists the slaves of the top master (with the further axes of multi-axis slaves) and lets their
    /// names and axis numbers be edited, slaves and axes be added and removed.
    /// </summary>
    public partial class MainDialog : Window
    {
        /// <summary>First station address given to a new slave.</summary>
        private const ushort FIRST_STATION_ADDRESS = 1001;

        /// <summary>The configurator shown.</summary>
        private readonly MainDialogViewModel m_viewModel;

        /// <summary>
        /// Makes the dialog of a new, empty configurator.
        /// </summary>
        public MainDialog()
            : this(new MainDialogViewModel())
        {
        }

        /// <summary>
        /// Makes the dialog of a configurator.
        /// </summary>
        /// <param name="p_viewModel">the configurator</param>
        public MainDialog(MainDialogViewModel p_viewModel)
        {
            InitializeComponent();
            m_viewModel = p_viewModel;
            DataContext = m_viewModel;
            columnNodeAddressDiscrimination.ItemsSource = Enum.GetValues(typeof(SlaveViewModel.EnumNodeAddressDiscrimination));
            columnNodeAddressDiscrimination.IsReadOnly = !m_viewModel.IsSlaveForNodeAddressDiscriminationIsFollowSetting;
            bool hasMaster = m_viewModel.TopMaster != null;
            buttonAddSlave.IsEnabled = hasMaster;
            buttonAddAxis.IsEnabled = hasMaster;
            buttonRemove.IsEnabled = hasMaster;
            RefreshSlaves();
        }

        /// <summary>
        /// The configurator shown.
        /// </summary>
        public MainDialogViewModel ViewModel
        {
            get { return m_viewModel; }
        }

        /// <summary>
        /// Lists the slaves anew.
        /// </summary>
        private void RefreshSlaves()
        {
            gridSlaves.ItemsSource = m_viewModel.GetSlaveItems();
        }

        /// <summary>
        /// The next free station address.
        /// </summary>
        private ushort NextStationAddress()
        {
            var items = m_viewModel.GetSlaveItems();
            return items.Count == 0 ? FIRST_STATION_ADDRESS : (ushort)Math.Max(FIRST_STATION_ADDRESS, items.Max(x => x.PhysAddr) + 1);
        }

        /// <summary>
        /// Adds a slave.
        /// </summary>
        private void ButtonAddSlave_Click(object sender, RoutedEventArgs e)
        {
            SlaveViewModel slave = m_viewModel.AddSlave(NextStationAddress(), string.Empty);
            RefreshSlaves();
            gridSlaves.SelectedItem = slave;
        }

        /// <summary>
        /// Adds a further axis to the selected slave (it becomes a multi-axis slave).
        /// </summary>
        private void ButtonAddAxis_Click(object sender, RoutedEventArgs e)
        {
            SlaveViewModel selected = gridSlaves.SelectedItem as SlaveViewModel;
            if (selected == null)
            {
                return;
            }
            SlaveViewModel parent = selected.Parent as SlaveViewModel ?? selected;
            SlaveViewModel axis = m_viewModel.AddSlave(NextStationAddress(), parent.SlaveName, parent);
            RefreshSlaves();
            gridSlaves.SelectedItem = axis;
        }

        /// <summary>
        /// Removes the selected slave or axis.
        /// </summary>
        private void ButtonRemove_Click(object sender, RoutedEventArgs e)
        {
            if (m_viewModel.RemoveSlave(gridSlaves.SelectedItem as SlaveViewModel))
            {
                RefreshSlaves();
            }
        }

        /// <summary>
        /// Closes the dialog.
        /// </summary>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

// Stand-in for the EtherCAT configurator library (EcViewModel.TreeVM; not served here): written from its callers in CMIntegrator.
namespace EcViewModel.TreeVM
{
    /// <summary>
    /// Kind of an axis as the configurator numbers it (the same numbers as the program's axis kinds: 0 servo, 1 encoder).
    /// </summary>
    public enum EnumAxisType
    {
        /// <summary>A normal (servo) axis.</summary>
        NORMAL = 0,

        /// <summary>An encoder axis.</summary>
        ENCODER = 1,
    }
}

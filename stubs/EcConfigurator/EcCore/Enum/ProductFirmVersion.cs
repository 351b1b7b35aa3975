// Stand-in for the EtherCAT configurator library (EcCore.Enum; not served here): written from its callers in CMIntegrator.
namespace EcCore.Enum
{
    /// <summary>
    /// Firmware versions of the motion-control unit, as the unit reports them (high byte major, low byte minor).
    /// </summary>
    public enum ProductFirmVersion : ushort
    {
        /// <summary>Version 1.0 (0x0100).</summary>
        ProductFirmVersion_Version1_0 = 0x0100,
    }
}

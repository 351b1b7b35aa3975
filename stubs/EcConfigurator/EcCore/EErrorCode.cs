// Stand-in for the EtherCAT configurator library (EcCore; not served here): written from its callers in CMIntegrator.
namespace EcCore
{
    /// <summary>
    /// Result codes of the configurator's functions.
    /// </summary>
    public enum EErrorCode
    {
        /// <summary>No error.</summary>
        EC_OK = 0,
    }
}

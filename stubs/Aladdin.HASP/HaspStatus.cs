// Stand-in for the Sentinel HASP licence key API (Aladdin.HASP; not served here): written from its caller in CMIntegrator.
namespace Aladdin.HASP
{
    /// <summary>
    /// Answer of a call to the licence key.
    /// </summary>
    public enum HaspStatus
    {
        /// <summary>The call succeeded (the key is present and grants the feature).</summary>
        StatusOk = 0,

        /// <summary>No licence key was found.</summary>
        HaspNotFound = 7,
    }
}

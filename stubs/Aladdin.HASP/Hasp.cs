// Stand-in for the Sentinel HASP licence key API (Aladdin.HASP; not served here): written from its caller in CMIntegrator.
// No key is ever found: Login answers HaspNotFound, never StatusOk, so the licence check of the caller stays in force.
namespace Aladdin.HASP
{
    /// <summary>
    /// A session with a licence key for one feature. This stand-in finds no key.
    /// </summary>
    public class Hasp
    {


        /// <summary>
        /// Makes a session for a feature; nothing is asked of the key yet.
        /// </summary>
        /// <param name="p_feature">the feature to log in to</param>
        public Hasp(HaspFeature p_feature)
        {
        }




        /// <summary>
        /// Sets the folder of the key's runtime library (not used: no key is looked for).
        /// </summary>
        /// <param name="p_path">folder of the runtime library</param>
        /// <returns>StatusOk: the path is taken</returns>
        public HaspStatus SetLibPath(string p_path)
        {
            return HaspStatus.StatusOk;
        }

        /// <summary>
        /// Logs in to the key with the vendor code. No key is present: the answer is always HaspNotFound.
        /// </summary>
        /// <param name="p_vendorCode">the vendor code</param>
        /// <returns>HaspNotFound</returns>
        public HaspStatus Login(string p_vendorCode)
        {
            return HaspStatus.HaspNotFound;
        }
    }
}

// Stand-in for the Sentinel HASP licence key API (Aladdin.HASP; not served here): written from its caller in CMIntegrator.
// No key is ever found: Login answers HaspNotFound, never StatusOk, so the licence check of the caller stays in force.
namespace Aladdin.HASP
{
    /// <summary>
    /// A session with a licence key for one feature. This stand-in finds no key.
    /// </summary>
    public class Hasp
    {
        /// <summary>The feature the session asks for.</summary>
        private readonly HaspFeature m_feature;

        /// <summary>Folder of the key's runtime library, as set by SetLibPath.</summary>
        private string m_libPath = string.Empty;

        /// <summary>
        /// Makes a session for a feature; nothing is asked of the key yet.
        /// </summary>
        /// <param name="p_feature">the feature to log in to</param>
        public Hasp(HaspFeature p_feature)
        {
            m_feature = p_feature;
        }

        /// <summary>
        /// The feature the session asks for.
        /// </summary>
        public HaspFeature Feature
        {
            get { return m_feature; }
        }

        /// <summary>
        /// Folder of the key's runtime library, as set by SetLibPath.
        /// </summary>
        public string LibPath
        {
            get { return m_libPath; }
        }

        /// <summary>
        /// Always false: no key is found, so no session is ever open.
        /// </summary>
        public bool IsLoggedIn
        {
            get { return false; }
        }

        /// <summary>
        /// Sets the folder of the key's runtime library (only remembered here).
        /// </summary>
        /// <param name="p_path">folder of the runtime library</param>
        /// <returns>StatusOk: the path is taken</returns>
        public HaspStatus SetLibPath(string p_path)
        {
            m_libPath = p_path ?? string.Empty;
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

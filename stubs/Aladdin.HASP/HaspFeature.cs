// Stand-in for the Sentinel HASP licence key API (Aladdin.HASP; not served here): written from its caller in CMIntegrator.
namespace Aladdin.HASP
{
    /// <summary>
    /// A feature (licensed function) of a licence key.
    /// </summary>
    public class HaspFeature
    {
        /// <summary>
        /// The default feature of a key.
        /// </summary>
        public static HaspFeature Default
        {
            get { return new HaspFeature(); }
        }
    }
}

// Stand-in for the Sentinel HASP licence key API (Aladdin.HASP; not served here): written from its caller in CMIntegrator.
namespace Aladdin.HASP
{
    /// <summary>
    /// A feature (licensed function) of a licence key.
    /// </summary>
    public class HaspFeature
    {
        /// <summary>Number of the feature.</summary>
        private readonly int m_featureId;

        /// <summary>
        /// Makes a feature of the given number.
        /// </summary>
        /// <param name="p_featureId">number of the feature</param>
        private HaspFeature(int p_featureId)
        {
            m_featureId = p_featureId;
        }

        /// <summary>
        /// The default feature of a key (number 0).
        /// </summary>
        public static HaspFeature Default
        {
            get { return new HaspFeature(0); }
        }

        /// <summary>
        /// Number of the feature.
        /// </summary>
        public int FeatureId
        {
            get { return m_featureId; }
        }
    }
}

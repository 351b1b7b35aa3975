// Stand-in for the EtherCAT configurator library (EcCore; not served here): written from its callers in CMIntegrator.
using System;

namespace EcCore
{
    /// <summary>
    /// Where the configurator finds its own files.
    /// </summary>
    public static class EcDefaultFileIo
    {
        /// <summary>
        /// The install folder: the folder of the running program, where the EMI folder lies.
        /// </summary>
        /// <returns>the folder, without a trailing separator</returns>
        public static string GetInstallDir()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }
    }
}

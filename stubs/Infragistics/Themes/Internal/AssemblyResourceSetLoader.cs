// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (RibbonAssemblyResourceSetLoader). An assembly's loader registers the theme resource sets that the assembly holds.
using System.Collections.Generic;

namespace Infragistics.Windows.Themes.Internal
{
    /// <summary>
    /// Registers the resource sets of an assembly, for one grouping or all.
    /// </summary>
    public abstract class AssemblyResourceSetLoader
    {
        private static readonly List<ResourceSetLocator> s_resourceSets = new List<ResourceSetLocator>();
        private static readonly object s_lock = new object();

        /// <summary>
        /// Registers the assembly's resource sets of the grouping p_groupingName (null: all of them).
        /// </summary>
        public void RegisterResourceSets(string p_groupingName)
        {
            this.OnRegisterResourceSets(p_groupingName);
        }

        /// <summary>
        /// Registers, with RegisterResourceSet, each resource set of the grouping (null: every grouping) that the assembly holds.
        /// </summary>
        protected abstract void OnRegisterResourceSets(string groupingName);

        /// <summary>
        /// Registers one resource set (once: a set of the same theme, grouping and path is not registered again).
        /// </summary>
        public static void RegisterResourceSet(ResourceSetLocator p_locator)
        {
            CoreUtilities.ValidateNotNull(p_locator, "p_locator");
            lock (s_lock)
            {
                foreach (ResourceSetLocator registered in s_resourceSets)
                {
                    if (registered.Assembly == p_locator.Assembly && registered.Theme == p_locator.Theme &&
                        registered.Grouping == p_locator.Grouping && registered.ResourcePath == p_locator.ResourcePath)
                    {
                        return;
                    }
                }

                s_resourceSets.Add(p_locator);
            }
        }
    }
}

/*
 * Registers the ribbon's resource sets when the ribbon grouping, or every grouping, is requested.
 * The override receives a grouping name. Each registration passes the static Location of a
 * RibbonResourceSet closed over one theme's Locator type.
 */
namespace Infragistics.Windows.Themes.Internal
{
	using Infragistics.Themes;

	public class RibbonAssemblyResourceSetLoader : Infragistics.Windows.Themes.Internal.AssemblyResourceSetLoader
	{
		/// <summary>
		/// The grouping name selects which sets are wanted. A null name counts as a request for all
		/// groupings, so the ribbon sets are registered in that case too.
		/// </summary>
		protected override void OnRegisterResourceSets( string groupingName )
		{
			// Any other grouping name returns with nothing registered. The comparison is an exact,
			// case-sensitive string match, so "ribbon" would not match.
			if ( null == groupingName || "Ribbon" == groupingName )
			{
				// Seventeen registrations follow, one per Locator type. Each Location is read from
				// the generic RibbonResourceSet type for that Locator.
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonGeneric.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonOnyx.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonAero.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonRoyale.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonRoyaleStrong.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonLunaNormal.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonLunaOlive.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonLunaSilver.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonOffice2k7Blue.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonOffice2k7Black.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonOffice2k7Silver.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonScenic.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonOffice2010Blue.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonOffice2013.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonAldaVan.Locator>.Location );
				AssemblyResourceSetLoader.RegisterResourceSet( RibbonResourceSet<RibbonMetro.Locator>.Location );
                AssemblyResourceSetLoader.RegisterResourceSet(RibbonResourceSet<RibbonMetroDark.Locator>.Location);
			}
		}
	}
}

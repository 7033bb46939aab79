/*
 * Turns a tile server display name into a BruTile-backed provider tagged with its
 * TileServerSource. The name is compared exactly (ordinal, case-sensitive) against the resource
 * strings in order, and the first match wins. Each provider gets a file tile cache under the
 * user's application data folder, in TileCache and then a folder named after the provider, with a
 * 30-day expiry. An unmatched name raises ArgumentException. A null name fails at the first Equals
 * call.
 */
namespace DotSpatial.Plugins.WebMap
{
	using System;
	using System.IO;
	using BruTile;
	using BruTile.Cache;
	using BruTile.Predefined;
	using BruTile.Web;

	using GALMETRA.DataManagement.MapManager.Properties;

	/// <summary>
	/// The service provider factory.
	/// </summary>
	public static class ServiceProviderFactory
	{
		/// <summary>
		/// Create an instance of <see cref="ServiceProvider" /> by name.
		/// </summary>
		/// <param name="name">
		/// The name of the instance.
		/// </param>
		/// <returns>
		/// Returns the instance of <see cref="ServiceProvider" />.
		/// </returns>
		/// <exception cref="ArgumentException">The exception parameter.</exception>
		public static ServiceProvider Create( string name )
		{
			// A factory rather than an instance, so a cache directory is only set up for the
			// branch that matches. A name that throws never creates one.
			Func<ITileCache<byte[]>> cache = () => new FileCache(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TileCache", name), string.Empty, TimeSpan.FromDays(30));

			if ( name.Equals( GALMETRA.DataManagement.MapManager.Properties.Resources.TileServerOpenStreet ) ) {
				// Uses BruTile's default known source, with no source argument.
				return new BrutileServiceProvider( name, KnownTileSources.Create(), cache() ) {
					Source = GALMETRA.DataManagement.MapManager.Data.TileServerSource.OpenStreet
				};
			}
			else if ( name.Equals( GALMETRA.DataManagement.MapManager.Properties.Resources.TileServerBingStreet ) ) {
				return new BrutileServiceProvider( name, KnownTileSources.Create( KnownTileSource.BingRoads ), cache() ) {
					Source = GALMETRA.DataManagement.MapManager.Data.TileServerSource.BingStreet
				};
			}
			else if ( name.Equals( GALMETRA.DataManagement.MapManager.Properties.Resources.TileServerBingAerial ) ) {
				return new BrutileServiceProvider( name, KnownTileSources.Create( KnownTileSource.BingAerial ), cache() ) {
					Source = GALMETRA.DataManagement.MapManager.Data.TileServerSource.BingAerial
				};
			}
			else if ( name.Equals( GALMETRA.DataManagement.MapManager.Properties.Resources.TileServerOpenStreetToner ) ) {
				return new BrutileServiceProvider( name, KnownTileSources.Create( KnownTileSource.StamenToner ), cache() ) {
					Source = GALMETRA.DataManagement.MapManager.Data.TileServerSource.OpenStreetToner
				};
			}
			else if ( name.Equals( GALMETRA.DataManagement.MapManager.Properties.Resources.TileServerOpenStreetTopoMap ) ) {
				// The schema covers zoom levels 0 through 18. In the URL template, {s} takes one
				// of the given server names, which spreads requests across hosts, and {z}, {x} and
				// {y} take the tile index. OpenStreetMap attribution is attached.
				return new BrutileServiceProvider(name, new HttpTileSource(new GlobalSphericalMercator(0, 18), "https://{s}.tile.opentopomap.org/{z}/{x}/{y}.png", new[] { "a", "b", "c" }, name: name, attribution: OpenStreetMapAttribution), cache()) {
					Source = GALMETRA.DataManagement.MapManager.Data.TileServerSource.OpenStreetTopoMap
				};
			}
			else if ( name.Equals( GALMETRA.DataManagement.MapManager.Properties.Resources.TileServerOpenStreetHumanitarian ) ) {
				// The same template scheme as above, but with two server names.
				return new BrutileServiceProvider(name, new HttpTileSource(new GlobalSphericalMercator(0, 18), "https://{s}.tile.openstreetmap.fr/hot/{z}/{x}/{y}.png", new[] { "a", "b" }, name: name, attribution: OpenStreetMapAttribution), cache()) {
					Source = GALMETRA.DataManagement.MapManager.Data.TileServerSource.OpenStreetHumanitarian
				};
			}
			else if ( name.Equals( GALMETRA.DataManagement.MapManager.Properties.Resources.TileServerOpenStreetBlackWhite ) ) {
				// No server list is given because this template has no {s} placeholder.
				return new BrutileServiceProvider(name, new HttpTileSource(new GlobalSphericalMercator(0, 18), "https://tiles.wmflabs.org/bw-mapnik/{z}/{x}/{y}.png", name: name, attribution: OpenStreetMapAttribution), cache()) {
					Source = GALMETRA.DataManagement.MapManager.Data.TileServerSource.OpenStreetBW
				};
			}
			else if ( name.Equals( GALMETRA.DataManagement.MapManager.Properties.Resources.TileServerOpenStreetNoLabels ) ) {
				return new BrutileServiceProvider(name, new HttpTileSource(new GlobalSphericalMercator(0, 18), "https://tiles.wmflabs.org/osm-no-labels/{z}/{x}/{y}.png", name: name, attribution: OpenStreetMapAttribution), cache()) {
					Source = GALMETRA.DataManagement.MapManager.Data.TileServerSource.OpenStreetNoLabels
				};
			}

			// Reached only when none of the resource names matched.
			throw new ArgumentException( $"No tile server with the name '{name}'" );
		}

		/// <summary>
		/// The open street map attribution.
		/// </summary>
		private static readonly Attribution OpenStreetMapAttribution = new Attribution( "© OpenStreetMap contributors", "https://www.openstreetmap.org/copyright" );
	}
}

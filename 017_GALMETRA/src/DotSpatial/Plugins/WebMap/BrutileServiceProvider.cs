namespace DotSpatial.Plugins.WebMap
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Threading.Tasks;
	using BruTile;
	using BruTile.Cache;
	using NetTopologySuite.Geometries;

	/// <summary>
	/// A web service provider whose tiles come from a BruTile tile source, kept in a tile cache.
	/// A tile that cannot be fetched (no network, no server) is drawn as the error it met.
	/// </summary>
	public class BrutileServiceProvider : ServiceProvider
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BrutileServiceProvider"/> class.
		/// </summary>
		/// <param name="name">The web service provider name.</param>
		/// <param name="tileSource">Where the tiles come from.</param>
		/// <param name="tileCache">Where fetched tiles are kept.</param>
		public BrutileServiceProvider( string name, ITileSource tileSource, ITileCache<byte[]> tileCache )
			: base( name )
		{
			this.TileSource = tileSource;
			this.TileCache = tileCache;
		}

		/// <summary>
		/// Gets the tile source.
		/// </summary>
		public ITileSource TileSource { get; private set; }

		/// <summary>
		/// Gets the tile cache.
		/// </summary>
		public ITileCache<byte[]> TileCache { get; private set; }

		/// <summary>
		/// Gets the attribution of the tile source.
		/// </summary>
		public override string Attribution
		{
			get { return this.TileSource?.Attribution?.Text; }
		}

		/// <summary>
		/// Gets the tile (column x, row y) at the zoom level, from the cache or else from the tile
		/// source (and then caches it).
		/// </summary>
		public override async Task<Bitmap> GetBitmap( int x, int y, Envelope envelope, int zoom )
		{
			try {
				var index = new TileIndex( x, y, zoom.ToString( CultureInfo.InvariantCulture ) );
				byte[] bytes = this.TileCache?.Find( index );
				if ( bytes == null ) {
					bytes = await Task.Run( () => this.TileSource.GetTile( new TileInfo { Index = index } ) );
					if ( bytes == null ) {
						return null;
					}
					this.TileCache?.Add( index, bytes );
				}

				using ( var stream = new MemoryStream( bytes ) ) {
					using ( var image = new Bitmap( stream ) ) {
						return new Bitmap( image );
					}
				}
			}
			catch ( Exception ex ) {
				return ExceptionToBitmap( ex, 256, 256 );
			}
		}
	}
}

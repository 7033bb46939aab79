namespace DotSpatial.Plugins.WebMap.Tiling {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Threading.Tasks;

	using NetTopologySuite.Geometries;

	using GALMETRA.DataManagement.MapManager.Properties;

	/// <summary>
	/// The tile manager.
	/// </summary>
	public class TileManager
	{
		/// <summary>
		/// The service provider.
		/// </summary>
		private readonly ServiceProvider _serviceProvider;

		/// <summary>
		/// Gets the attributions.
		/// </summary>
		public string Attribution
		{
			get { return _serviceProvider.Attribution; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TileManager"/> class.
		/// </summary>
		/// <param name="serviceProvider">
		/// The service provider.
		/// </param>
		public TileManager( ServiceProvider serviceProvider )
		{
			_serviceProvider = serviceProvider;
		}

		/// <summary>
		/// Gets the tiles.
		/// </summary>
		/// <param name="envelope">
		/// Boundary of the show map.
		/// </param>
		/// <param name="bounds">
		/// The bounds.
		/// </param>
		/// <param name="bw">
		/// The background worker.
		/// </param>
		/// <returns>
		/// Returns the tile.
		/// </returns>
		public Tiles GetTiles( Envelope envelope, Rectangle bounds, BackgroundWorker bw )
		{
			// The envelope is treated as longitude and latitude in degrees. Top-left takes MaxY
			// because tile rows count downward from the north.
			Coordinate topLeft = new Coordinate( envelope.MinX, envelope.MaxY );
			Coordinate btmRight = new Coordinate( envelope.MaxX, envelope.MinY );

			// 85.05112878 degrees is the Web Mercator latitude limit. Beyond it the tile indices
			// would fall outside the tile grid.
			topLeft.Y = TileCalculator.Clip( topLeft.Y, -85.05112878, 85.05112878 );
			topLeft.X = TileCalculator.Clip( topLeft.X, -180d, 180d );
			btmRight.Y = TileCalculator.Clip( btmRight.Y, -85.05112878, 85.05112878 );
			btmRight.X = TileCalculator.Clip( btmRight.X, -180d, 180d );

			int zoom = TileCalculator.DetermineZoomLevel( envelope, bounds );

			NetTopologySuite.Geometries.Point topLeftTileXY = TileCalculator.LatLongToTileXy( topLeft, zoom );
			NetTopologySuite.Geometries.Point btmRightTileXY = TileCalculator.LatLongToTileXy( btmRight, zoom );

			// The array spans the tile indices inclusively and is indexed [x, y]. For example,
			// tiles x 10..12 and y 5..6 give a 3 by 2 matrix.
			Bitmap[,] tileMatrix = new Bitmap[ (int) ( btmRightTileXY.X - topLeftTileXY.X ) + 1, (int) ( btmRightTileXY.Y - topLeftTileXY.Y ) + 1 ];

			// A value of -1 sets no limit on parallelism.
			var po = new ParallelOptions { MaxDegreeOfParallelism = -1 };
			Parallel.For( (int) topLeftTileXY.Y, (int) btmRightTileXY.Y + 1, po, ( y, loopState ) => {
				Parallel.For( (int) topLeftTileXY.X, (int) btmRightTileXY.X + 1, po, ( x, loopState2 ) => {
					// Cancellation stops both loops. Cells for tiles not yet fetched stay null.
					if ( bw.CancellationPending ) {
						loopState.Stop();
						loopState2.Stop();
						return;
					}

					Envelope tileEnvelope = TileManager.GetTileEnvelope( x, y, zoom );
					// Each iteration writes only its own cell, so no lock is needed. The async
					// fetch is waited on synchronously.
					tileMatrix[ x - (int) topLeftTileXY.X, y - (int) topLeftTileXY.Y ] = GetTile( x, y, tileEnvelope, zoom ).GetAwaiter().GetResult();
				} );
			} );

			// The corner tile envelopes are returned, not the requested envelope, so the caller
			// can place the whole tile grid.
			return new Tiles( tileMatrix, TileManager.GetTileEnvelope( (int) topLeftTileXY.X, (int) topLeftTileXY.Y, zoom ), TileManager.GetTileEnvelope( (int) btmRightTileXY.X, (int) btmRightTileXY.Y, zoom ) );
		}

		/// <summary>
		/// Gets the tiles envelope.
		/// </summary>
		/// <param name="x">
		/// The x coordinate.
		/// </param>
		/// <param name="y">
		/// The y coordinate.
		/// </param>
		/// <param name="zoom">
		/// The zoom factor.
		/// </param>
		/// <returns>
		/// Returns the tiles envelope.
		/// </returns>
		private static Envelope GetTileEnvelope( int x, int y, int zoom )
		{
			// The tile's corner pixels are converted to latitude and longitude at this zoom.
			NetTopologySuite.Geometries.Point topLeftPixelXY = TileCalculator.TileXyToTopLeftPixelXy( x, y );
			Coordinate topLeftLatLon = TileCalculator.PixelXyToLatLong( (int) topLeftPixelXY.X, (int) topLeftPixelXY.Y, zoom );

			NetTopologySuite.Geometries.Point bottomRightPixelXY = TileCalculator.TileXyToBottomRightPixelXy( x, y );
			Coordinate bottomRightLatLon = TileCalculator.PixelXyToLatLong( (int) bottomRightPixelXY.X, (int) bottomRightPixelXY.Y, zoom );

			return new Envelope( topLeftLatLon, bottomRightLatLon );
		}

		/// <summary>
		/// Gets the tiles.
		/// </summary>
		/// <param name="x">
		/// The x coordinate.
		/// </param>
		/// <param name="y">
		/// The y coordinate.
		/// </param>
		/// <param name="envelope">
		/// Boundary of the show map.
		/// </param>
		/// <param name="zoom">
		/// The zoom factor.
		/// </param>
		/// <returns>
		/// Returns the tile.
		/// </returns>
		private async Task<Bitmap> GetTile( int x, int y, Envelope envelope, int zoom )
		{
			Bitmap tile;
			try {
				// Any exception or a null result gives the nodata image, so a finished fetch never
				// leaves a null tile.
				tile = await _serviceProvider.GetBitmap( x, y, envelope, zoom ) ?? GALMETRA.DataManagement.MapManager.Properties.Resources.nodata;
			}
			catch ( Exception ) {
				tile = GALMETRA.DataManagement.MapManager.Properties.Resources.nodata;
			}

			return tile;
		}
	}
}

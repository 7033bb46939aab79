namespace DotSpatial.Plugins.WebMap.Tiling
{
	using System.Drawing;

	using NetTopologySuite.Geometries;

	/// <summary>
	/// The tiles class.
	/// </summary>
	public class Tiles
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Tiles"/> class.
		/// </summary>
		/// <param name="bitmaps">
		/// The 2 dimensional array of bitmaps.
		/// </param>
		/// <param name="topLeftTile">
		/// The top left tile envelope.
		/// </param>
		/// <param name="bottomRightTile">
		/// The bottom Right tile envelope.
		/// </param>
		public Tiles( Bitmap[ , ] bitmaps, Envelope topLeftTile, Envelope bottomRightTile )
		{
			// Bitmaps are indexed [column, row] starting at the top-left tile. The grid extends
			// from the top-left corner of TopLeftTile to the bottom-right corner of
			// BottomRightTile. Cells may be null if loading was cancelled.
			this.BottomRightTile = bottomRightTile;
			this.TopLeftTile = topLeftTile;
			this.Bitmaps = bitmaps;
		}

		/// <summary>
		/// Gets the tile bitmaps.
		/// </summary>
		public Bitmap[ , ] Bitmaps { get; private set; }

		/// <summary>
		/// Gets the bottom right tile envelope.
		/// </summary>
		public Envelope BottomRightTile { get; private set; }

		/// <summary>
		/// Gets the top left tile envelope.
		/// </summary>
		public Envelope TopLeftTile { get; private set; }
	}
}

namespace DotSpatial.Plugins.WebMap
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Drawing.Text;
	using System.IO;
	using System.Threading.Tasks;
	using BruTile;
	using BruTile.Predefined;
	using NetTopologySuite.Geometries;

	/// <summary>
	/// The service provider class.
	/// </summary>
	public class ServiceProvider
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceProvider"/> class.
		/// </summary>
		/// <param name="name">The web service provider name.</param>
		/// <exception cref="ArgumentNullException">name.</exception>
		public ServiceProvider( string name )
		{
			// Name cannot be null because ToString returns it and the factory matches providers by
			// it.
			if ( name == null ) {
				throw new ArgumentNullException( "name" );
			}

			this.Name = name;
		}

		/// <summary>
		/// Gets the function to configure the web service provider.
		/// </summary>
		public Func<bool> Configure { get; protected set; }

		/// <summary>
		/// Gets the web service provider name.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the provider needs configuration.
		/// </summary>
		public virtual bool NeedConfigure { get; protected set; }

		/// <summary>
		/// Gets the attribution.
		/// </summary>
		public virtual string Attribution { get; }

		/// <summary>
		/// Gets or sets the tile server source.
		/// </summary>
		public GALMETRA.DataManagement.MapManager.Data.TileServerSource Source { get; set; }

		/// <summary>
		/// Gets the bitmap or image based on the websevice provider.
		/// </summary>
		/// <param name="x">
		/// The 1st parameter of the bitmap.
		/// </param>
		/// <param name="y">
		/// The 2nd parameter of the bitmap.
		/// </param>
		/// <param name="envelope">
		/// The envelope.
		/// </param>
		/// <param name="zoom">
		/// The zoom factor.
		/// </param>
		/// <returns>
		/// Returns the bitmap for the given parameters.
		/// </returns>
		public virtual async Task<Bitmap> GetBitmap( int x, int y, Envelope envelope, int zoom )
		{
			// Subclasses override this. TileManager.GetTile replaces a null result with the nodata
			// image, so returning null here is not an error.
			return null;
		}

		/// <summary>
		/// Converts to an instance of <see cref="string" /> based on the web service provider name.
		/// </summary>
		/// <returns>
		/// Returns the instance of <see cref="string" />.
		/// </returns>
		public override string ToString()
		{
			return this.Name;
		}

		/// <summary>
		/// Converts exception to bitmap.
		/// </summary>
		/// <param name="ex">
		/// The exception to convert.
		/// </param>
		/// <param name="width">
		/// The width of the bitmap.
		/// </param>
		/// <param name="height">
		/// The height of the bitmap.
		/// </param>
		/// <returns>
		/// Returns the converted exception.
		/// </returns>
		protected static Bitmap ExceptionToBitmap( Exception ex, int width, int height )
		{
			// The message is drawn across the whole tile rectangle and wraps inside it. Text that
			// does not fit in the height is clipped.
			using ( var bitmap = new Bitmap( width, height ) ) {
				using ( Graphics graphics = Graphics.FromImage( bitmap ) ) {
					graphics.DrawString( ex.Message, new Font( FontFamily.GenericSansSerif, 14 ), new SolidBrush( Color.Black ), new RectangleF( 0, 0, width, height ) );
				}

				// The drawn bitmap is saved as PNG and read back into a new Bitmap, which is what
				// the caller receives.
				using ( var stream = new MemoryStream() ) {
					bitmap.Save( stream, ImageFormat.Png );
					return new Bitmap( stream );
				}
			}
		}
	}
}

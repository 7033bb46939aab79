/*
 * Declares the option sets the scene viewer picks from for lines, symbols, shape files, elevation
 * sources and surface fill.
 */
namespace GALMETRA.DataManagement.SceneViewerModule
{
	public enum LineStyle
	{
		Dashed = 0,
		Solid = 1
	}

	public enum ShapeFileType
	{
		Point = 0,
		Polyline = 1,
		Polygon = 2
	}

	public enum SymbolStyle
	{
		Circle = 0,
		Square = 1
	}

    public enum ElevationSource
    {
        /// <summary>
        /// The members after Constant count up from zero, so TopOfScene is 4, and reordering them
        /// changes every value.
        /// </summary>
        Constant = 0x00,
        FromSource,
        FromSurface,
        BottomOfScene,
        TopOfScene
    }

    public enum SurfaceFillStyle
    {
        ColorMap,
        CustomColor,
    }

    
}

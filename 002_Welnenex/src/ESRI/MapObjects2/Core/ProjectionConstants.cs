/*
 * Gives each projection kind a named integer code, so callers can choose a projection by name and
 * still pass a plain int across COM. The values are fixed codes rather than positions: each value
 * from 43001 to 43051 is used exactly once, so reordering members changes nothing, but editing a
 * value changes what every caller sends.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.MapObjects2.Core
{
	/// <summary>
	/// The fixed GUID gives the enum a stable identity in an exported type library, so changing it
	/// would make COM clients built against it no longer match this type.
	/// </summary>
	[Guid("9B0F9E64-DDCF-11D1-AF16-006097DA3688")]
	public enum ProjectionConstants
	{
		/// <summary>
		/// Members are listed roughly by name, not by value; for example Albers is 43007, while
		/// PlateCarree further down is 43001.
		/// </summary>
		moProjection_Albers = 43007,
		moProjection_AzimuthalEquidistant = 43032,
		moProjection_Behrmann = 43017,
		moProjection_Bonne = 43024,
		moProjection_Cassini = 43028,
		moProjection_EckertI = 43015,
		moProjection_EckertII = 43014,
		moProjection_EckertIII = 43013,
		moProjection_EckertIV = 43012,
		moProjection_EckertV = 43011,
		moProjection_EckertVI = 43010,
		moProjection_EquidistantConic = 43027,
		moProjection_EquidistantCylindrical = 43002,
		moProjection_GallStereographic = 43016,
		moProjection_GaussKruger = 43005,
		moProjection_Hotine = 43025,
		moProjection_LambertConformalConic = 43020,
		moProjection_Loximuthal = 43023,
		moProjection_Mercator = 43004,
		moProjection_MillerCylindrical = 43003,
		moProjection_Mollweide = 43009,
		moProjection_PlateCarree = 43001,
		moProjection_Polyconic = 43021,
		moProjection_QuarticAuthalic = 43022,
		moProjection_Robinson = 43030,
		moProjection_Sinusoidal = 43008,
		moProjection_Stereographic = 43026,
		moProjection_TransverseMercator = 43006,
		moProjection_TwoPointEquidistant = 43031,
		moProjection_VanDerGrintenI = 43029,
		moProjection_WinkelI = 43018,
		moProjection_WinkelII = 43019,
		/// <summary>
		/// From here the codes run 43033 to 43051 and fill the range after the block above, so a
		/// new member needs a fresh value, because a repeated one would make two names share one
		/// code.
		/// </summary>
		moProjection_Aitoff = 43043,
		moProjection_CrasterParabolic = 43046,
		moProjection_CylindricalEqualArea = 43034,
		moProjection_DoubleStereographic = 43038,
		moProjection_FlatPolarQuartic = 43045,
		moProjection_Gnomonic = 43047,
		moProjection_HammerAitoff = 43044,
		moProjection_HotineObliqueMercatorAzimuthCenter = 43037,
		moProjection_HotineObliqueMercatorAzimuthNaturalOrigin = 43036,
		moProjection_HotineObliqueMercatorTwoPointCenter = 43035,
		moProjection_Krovak = 43039,
		moProjection_LambertAzimuthalEqualArea = 43033,
		moProjection_NewZealandMapGrid = 43040,
		moProjection_Orthographic = 43041,
		moProjection_StereographicNorthPole = 43050,
		moProjection_StereographicSouthPole = 43051,
		moProjection_Times = 43048,
		moProjection_VerticalNearSidePerspective = 43049,
		moProjection_WinkelTripel = 43042
	}
}

/*
 * Gives each reference spheroid a named integer code for use across COM. The codes fall into
 * groups: 7001 to 7036 fully used, plus 7041 and 7044; 40001 to 40008; and three larger values.
 * The codes are not in declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.MapObjects2.Core
{
	/// <summary>
	/// As with the other constant enums, this GUID is the type's identity in the type library and
	/// must stay the same for existing COM clients.
	/// </summary>
	[Guid("9B0F9E61-DDCF-11D1-AF16-006097DA3688")]
	public enum SpheroidConstants
	{
		moSpheroid_Airy1830 = 7001,
		moSpheroid_ModifiedAiry = 7002,
		moSpheroid_ATS1977 = 7041,
		moSpheroid_Australian = 7003,
		moSpheroid_Bessel1841 = 7004,
		moSpheroid_ModifiedBessel = 7005,
		moSpheroid_BesselNamibia = 7006,
		moSpheroid_Clarke1858 = 7007,
		moSpheroid_Clarke1866 = 7008,
		moSpheroid_Clarke1866Michigan = 7009,
		moSpheroid_Clarke1880 = 7034,
		moSpheroid_Clarke1880Arc = 7013,
		moSpheroid_Clarke1880Benoit = 7010,
		moSpheroid_Clarke1880IGN = 7011,
		moSpheroid_Clarke1880RGS = 7012,
		moSpheroid_Clarke1880SGA = 7014,
		moSpheroid_Everest1830 = 7015,
		moSpheroid_Everest1967 = 7016,
		moSpheroid_Everest1975 = 7017,
		moSpheroid_ModifiedEverest = 7018,
		moSpheroid_ModifiedEverest1969 = 40006,
		moSpheroid_Fischer1960 = 40002,
		moSpheroid_Fischer1968 = 40003,
		moSpheroid_ModifiedFischer = 40004,
		moSpheroid_GEM10C = 7031,
		moSpheroid_GRS1967 = 7036,
		moSpheroid_GRS1980 = 7019,
		moSpheroid_Helmert1906 = 7020,
		moSpheroid_Hough1960 = 40005,
		moSpheroid_Indonesian = 7021,
		moSpheroid_International1924 = 7022,
		moSpheroid_International1967 = 7023,
		moSpheroid_Krasovsky1940 = 7024,
		moSpheroid_NWL10D = 7026,
		moSpheroid_NWL9D = 7025,
		moSpheroid_OSU1986F = 7032,
		moSpheroid_OSU1991A = 7033,
		moSpheroid_Plessis1817 = 7027,
		moSpheroid_AuthalicSphere = 7035,
		moSpheroid_AuthoalicSphereArcInfo = 40008,
		moSpheroid_Struve1860 = 7028,
		moSpheroid_Walbeck = 40007,
		moSpheroid_WarOffice = 7029,
		moSpheroid_WGS1966 = 40001,
		/// <summary>
		/// This value and the two other six-digit ones lie outside both the 7000s and 40000s
		/// groups, so any range check on spheroid codes has to allow for them.
		/// </summary>
		moSpheroid_WGS1972 = 107026,
		moSpheroid_WGS1984 = 7030,
		moSpheroid_EverestDefinition1962 = 7044,
		moSpheroid_GRS1967Truncated = 107036,
		moSpheroid_EverestAdjustment1937 = 507015
	}
}

using System.Runtime.InteropServices;

namespace ESRI.MapObjects2.Core
{
    /// <summary>
    /// Specifies the supported prime meridian types for MapObjects.
    /// </summary>
    [Guid("9B0F9E63-DDCF-11D1-AF16-006097DA3688")]
    [TypeIdentifier("9bd6a640-ce75-11d1-af04-204c4f4f5020", "ESRI.MapObjects2.Core.PrimeMeridianConstants")]
    public enum PrimeMeridianConstants
    {
        /// <summary>
        /// Codes are numeric ids from the component, shown in decimal with hex after; listing order
        /// is alphabetical, not by value.
        /// </summary>
        moPrimeM_Athens = 8912, // 0x000022D0
        moPrimeM_Bern = 8907, // 0x000022CB
        moPrimeM_Bogota = 8904, // 0x000022C8
        moPrimeM_Brussels = 8910, // 0x000022CE
        moPrimeM_Ferro = 8909, // 0x000022CD
        /// <summary>
        /// Greenwich has the lowest code, 8901; codes run up to 8913 with none missing in between.
        /// </summary>
        moPrimeM_Greenwich = 8901, // 0x000022C5
        moPrimeM_Jakarta = 8908, // 0x000022CC
        moPrimeM_Lisbon = 8902, // 0x000022C6
        moPrimeM_Madrid = 8905, // 0x000022C9
        moPrimeM_Paris = 8903, // 0x000022C7
        moPrimeM_Rome = 8906, // 0x000022CA
        moPrimeM_Stockholm = 8911, // 0x000022CF
        moPrimeM_Oslo = 8913, // 0x000022D1
    }
}

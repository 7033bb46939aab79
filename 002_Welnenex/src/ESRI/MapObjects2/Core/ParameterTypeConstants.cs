/*
 * Lists the codes used as the parameter key for SetParameter and GetParameter; each member's value
 * is the number sent over COM, so the values, not the names or their order, must stay fixed.
 */
using System.Runtime.InteropServices;

namespace ESRI.MapObjects2.Core
{
    /// <summary>
    /// Specifies the type of parameter that is being set using the IMoProjCoordSys.SetParameter method.
    /// </summary>
    [Guid("9B0F9E66-DDCF-11D1-AF16-006097DA3688")]
    [TypeIdentifier("9bd6a640-ce75-11d1-af04-204c4f4f5020", "ESRI.MapObjects2.Core.ParameterTypeConstants")]
    public enum ParameterTypeConstants
    {
        moParm_Azimuth = 3094,
        moParm_CentralMeridian = 3088,
        moParm_CentralParallel = 3089,
        moParm_Dataset = 103078,
        moParm_FalseEasting = 3082,
        moParm_FalseNorthing = 3083,
        moParm_FirstPointLatitude = 36081,
        moParm_SecondPointLatitude = 36082,
        moParm_OriginLatitude = 3081,
        moParm_FirstPointLongitude = 36083,
        moParm_SecondPointLongitude = 36084,
        moParm_OriginLongitude = 3080,
        moParm_DeltaScale = 36077,
        moParm_ScaleFactor = 3093,
        moParm_StandardParallel1 = 3078,
        moParm_StandardParallel2 = 3079,
        /// <summary>
        /// The Rotation and Delta members alternate by axis, but their values do not follow that
        /// order, so each name keeps its own fixed code and must never be renumbered by position.
        /// </summary>
        moParm_RotationX = 36074,
        moParm_DeltaX = 36071,
        moParm_RotationY = 36075,
        moParm_DeltaY = 36072,
        moParm_RotationZ = 36076,
        moParm_DeltaZ = 36073,
        moParm_Height = 100005,
        moParm_LatitudeOfCenter = 100022,
        moParm_LongitudeOfCenter = 100012,
        moParm_PseudoStandardParallel1 = 100027,
        moParm_XYPlaneRotation = 100039,
        moParm_XScale = 100037,
        moParm_YScale = 100038,
    }
}

using System;

namespace GALMETRA.V3D.Backbone
{
    /// <summary>
    /// Special colour slots kept apart from the normal colour map; the member order fixes the
    /// underlying values.
    /// </summary>
    [Serializable]
    public enum SpecialColor
    {
        NoColor,
        InvalidRangeColor,      //No color between lowpoint&highpoints 
        NullRangeColor,         //No color between a&b
        OutOfRangeLowColor,     //No accurate color between a&b
        OutOfRangeHighColor,    //No accurate color between a&b
        InvalidValueColor,      //no accurate color between cellmin&cellMax, -infinity&a and/or b&infinity
        /// <summary>
        /// The SpecialColor1 to SpecialColor5 slots are looked up in a colour map of additional
        /// ranges.
        /// </summary>
        SpecialColor1,          /* None of the above, extra color - lookup in a colormap of "additional" ranges! */
        SpecialColor2,          /* eg. [minbar&0[ SpecialColor1(iso-linete og [0&1], SpecialColor2 [1&2] */
        SpecialColor3,
        SpecialColor4,
        SpecialColor5
    }
}

/*
 * Bit flags telling how to format something; Hide and Disable can combine, so Hide | Disable
 * equals 3.
 */
using System;

namespace GALMETRA.DataManagement.StationManager {
    [Flags]
    public enum FormatOptions
    {
        None = 0,
        Hide = 1,
        Disable = 2
    }
}

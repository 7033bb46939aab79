/*
 * The flags combine, so Hide | Disable equals 3.
 */
using System;

namespace GALMETRA.DataManagement.Core.WinForms
{
    [Flags]
    public enum FormatOptions { None = 0, Hide = 1, Disable = 2 }
}

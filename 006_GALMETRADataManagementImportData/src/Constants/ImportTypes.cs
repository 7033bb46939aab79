namespace GALMETRA.DataManagement.ImportData.Constants
{
    /// <summary>
    /// The numbers are given explicitly; changing one alters the meaning of any value already
    /// stored as a number.
    /// </summary>
    public enum ImportTypes
    {
        LAS = 0,
        MON = 1,
        EDD = 2,
        Mobile = 3,
        Images = 4,
        General = 5,
        Samples = 6 // don't add a new value here. Rather put it after the last one defined.
    }
}

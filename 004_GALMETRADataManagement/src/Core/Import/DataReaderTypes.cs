namespace GALMETRA.DataManagement.Core.Import
{
    /// <summary>
    /// Constants that identify supported import file formats (EIM, Data Logger etc).
    /// </summary>
    public enum DataReaderTypes
    {
        /// <summary>
        /// Source is internal memory
        /// </summary>
        InMemory = 0,
        /// <summary>
        /// EIM or DAL files formatted like the MDB
        /// </summary>
        ExcelReader,
        /// <summary>
        /// Members after ExcelReader take consecutive values; Unknown is last.
        /// </summary>
        MSAccessReader,
        SQLServerReader,
        TextReader,
        DbaseReader,
        WellLogReader,
        DiverLogReader,
        EddReader,
        MobileReader,
        Unknown
    }
}

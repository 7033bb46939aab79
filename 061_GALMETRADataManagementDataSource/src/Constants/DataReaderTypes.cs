using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.DataSourceReader.Constants
{
    /// <summary>
    /// List of Data Reader Types
    /// </summary>
    public enum DataReaderTypes : int
    {
        /// <summary>
        /// Excel Workbook Reader
        /// </summary>
        ExcelReader = 0,
        /// <summary>
        /// Access Database Reader
        /// </summary>
        MSAccessReader = 1,
        /// <summary>
        /// SQL Server Database Reader
        /// </summary>
        SQLServerReader = 2,
        /// <summary>
        /// ASCII Text File Reader
        /// </summary>
        TextReader = 3,
        /// <summary>
        /// DBase Reader
        /// </summary>
        DbaseReader = 4,
        /// <summary>
        /// Well Log Reader
        /// </summary>
        WellLogReader = 5,
        /// <summary>
        /// Diver Log Reader
        /// </summary>
        DiverLogReader = 6,
        /// <summary>
        /// EDD File Reader
        /// </summary>
        EddReader = 7,
        /// <summary>
        /// Mobile Reader
        /// </summary>
        MobileReader = 8,
        /// <summary>
        /// Unknown File Type
        /// </summary>
        Unknown = 9,
    }
}

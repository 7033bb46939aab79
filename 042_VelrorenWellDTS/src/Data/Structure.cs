/*
 * Holds the import package table's name and column names as string constants; KnownTables uses
 * TableName for its lookup.
 */
namespace Velroren.WellDTS.Data {

    /// <summary>
    /// Structure class
    /// </summary>
    public class Structure : GALMETRA.DataManagement.Core.Data.Structure{
        public Structure() {
        }

        /// <summary>
        /// Structure for the import package table
        /// </summary>
        public class WellDTSImport{
            public const string TableName			= "WellDTS_Import";
            /// <summary>
            /// These column names are the same strings KnownFields passes as literal keys.
            /// </summary>
            public const string Id					= "Id";
            public const string Name				= "Name";
            public const string Description			= "Description";
            public const string XML					= "XML";
            public const string Project				= "Project";
            public const string DSType				= "DSType";
        }
    }
}

/*
 * Holds the table and column names of the symbol tables as const strings, which KnownTables and
 * KnownFields pass to their lookups. Renaming a constant changes which stored table or column
 * those lookups target.
 */
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using System.Data.SqlClient;

namespace GALMETRA.DataManagement.Chemistry.Data
{
    public class Structure : GALMETRA.DataManagement.Core.Data.Structure
    {
        public Structure()
        { }

        public struct Symbol
        {
            public const string TableName = "SYS_Symbol";
            public const string Id = "Id";
            public const string Label = "Label";
            public const string Value1 = "Value1";
            public const string Value2 = "Value2";
            public const string GroupId = "Group_Id";
            public const string Shape = "Shape";
            /// <summary>
            /// The stored column name differs from the constant name: Size maps to SymbolSize.
            /// </summary>
            public const string Size = "SymbolSize";
            /// <summary>
            /// Fill color is stored in the column SymbolColor.
            /// </summary>
            public const string FillColor = "SymbolColor";
            public const string OutlineColor = "OutlineColor";
            public const string OutlineThickness = "OutlineThickness";
            public const string LineColor = "LineColor";
            public const string LineThickness = "LineThickness";
            public const string LineStyle = "LineStyle";
        }

        public struct SymbolGroup
        {
            public const string TableName = "SYS_SymbolGroup";
            public const string Id = "Id";
            public const string Name = "Name";
            public const string Active = "Active";
            public const string ParameterId = "ParameterId";
        }

        /// <summary>
        /// No Id column is declared here, only the sample and symbol id pair.
        /// </summary>
        public struct SymbolSample
        {
            public const string TableName = "SYS_SymbolSample";
            public const string Sample_Id = "Sample_Id";
            public const string Symbol_Id = "Symbol_Id";
        }
    }
}

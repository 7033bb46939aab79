/*
 * Gives typed access to the columns of the three symbol tables. Each property looks up its Field
 * by indexing the Table from KnownTables with a column-name constant from Structure. The lookup
 * runs again on every read, so nothing is cached here and each result is whatever the table
 * returns at that moment. The nested static classes group the fields by table, and the class
 * extends the core KnownFields.
 */
using System.Data.SqlClient;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.Data
{
    public class KnownFields : GALMETRA.DataManagement.Core.Data.KnownFields
    {
        public KnownFields()
        { }

        /// <summary>
        /// FillColor resolves to the column named SymbolColor and Size to SymbolSize, because the
        /// properties follow the Symbol class names while the constants hold the stored column
        /// names.
        /// </summary>
        public static class Symbol
        {
            public static Field Id { get { return KnownTables.Symbol[Structure.Symbol.Id]; } }
            public static Field GroupId { get { return KnownTables.Symbol[Structure.Symbol.GroupId]; } }
            public static Field Label { get { return KnownTables.Symbol[Structure.Symbol.Label]; } }
            public static Field Value1 { get { return KnownTables.Symbol[Structure.Symbol.Value1]; } }
            public static Field Value2 { get { return KnownTables.Symbol[Structure.Symbol.Value2]; } }
            public static Field FillColor { get { return KnownTables.Symbol[Structure.Symbol.FillColor]; } }
            public static Field Shape { get { return KnownTables.Symbol[Structure.Symbol.Shape]; } }
            public static Field OutlineColor { get { return KnownTables.Symbol[Structure.Symbol.OutlineColor]; } }
            public static Field OutlineThickness { get { return KnownTables.Symbol[Structure.Symbol.OutlineThickness]; } }
            public static Field Size { get { return KnownTables.Symbol[Structure.Symbol.Size]; } }
            public static Field LineColor { get { return KnownTables.Symbol[Structure.Symbol.LineColor]; } }
            public static Field LineStyle { get { return KnownTables.Symbol[Structure.Symbol.LineStyle]; } }
            public static Field LineThickness { get { return KnownTables.Symbol[Structure.Symbol.LineThickness]; } }
        }

        public static class SymbolGroup
        {
            public static Field Id { get { return KnownTables.SymbolGroup[Structure.SymbolGroup.Id]; } }
            public static Field Name { get { return KnownTables.SymbolGroup[Structure.SymbolGroup.Name]; } }
            public static Field Active { get { return KnownTables.SymbolGroup[Structure.SymbolGroup.Active]; } }
            public static Field ParameterId { get { return KnownTables.SymbolGroup[Structure.SymbolGroup.ParameterId]; } }
        }

        /// <summary>
        /// Link table with only two fields, pairing a symbol id with a sample id.
        /// </summary>
        public static class SymbolSample
        {
            /// <summary>
            /// The property names drop the underscore that the Structure constant names keep.
            /// </summary>
            public static Field SymbolId { get { return KnownTables.SymbolSample[Structure.SymbolSample.Symbol_Id]; } }
            public static Field SampleId { get { return KnownTables.SymbolSample[Structure.SymbolSample.Sample_Id]; } }
        }

    }
}

/*
 * Exposes the WellDTS_Import table and its columns as library Table and Field objects. Each
 * WellDTSImport property looks its field up by name in KnownTables.WellDTSImport on every access,
 * and that table is itself fetched through GetTable with the name from Structure.
 */
namespace Velroren.WellDTS.Data {
    using GALMETRA.DataManagement.Data;

	/// <summary>
	/// Known fields class.
	/// </summary>
	public class KnownFields : GALMETRA.DataManagement.Core.Data.KnownFields {
        public KnownFields() {
        }

        public static class WellDTSImport {
            public static Field Id{get{return KnownTables.WellDTSImport["Id"];}}
            public static Field Name{get{return KnownTables.WellDTSImport["Name"];}}
            public static Field Description{get{return KnownTables.WellDTSImport["Description"];}}
            public static Field XML{get{return KnownTables.WellDTSImport["XML"];}}
            public static Field Project{get{return KnownTables.WellDTSImport["Project"];}}
            public static Field DSType{get{return KnownTables.WellDTSImport["DSType"];}}
        }
	}

	/// <summary>
	/// Known tables class.
	/// </summary>
	public class KnownTables : GALMETRA.DataManagement.Core.Data.KnownTables{
		/// <summary>
		/// The table is looked up again on each read rather than cached here.
		/// </summary>
		public static Table WellDTSImport		{get{return GetTable(Structure.WellDTSImport.TableName);}}
	}
}

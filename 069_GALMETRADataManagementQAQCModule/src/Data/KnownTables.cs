/*
 * Resolves the two QAQC tables by name through the core table registry, so that KnownFields and
 * the queries can address them.
 */
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
namespace GALMETRA.DataManagement.QAQCModule.Data
{
	public class KnownTables : GALMETRA.DataManagement.Core.Data.KnownTables
	{
        /// <summary>
        /// Looked up on every access from the table-name constant in Structure.
        /// </summary>
        public static Table QAQCTemplate
        {
            get { return GALMETRA.DataManagement.Core.Data.KnownTables.GetTable(Structure.QAQCTemplate.TableName); }
        }



        public static Table RefMethod
        {
            get { return GALMETRA.DataManagement.Core.Data.KnownTables.GetTable(Structure.RefMethod.TableName); }
        }
    }
}

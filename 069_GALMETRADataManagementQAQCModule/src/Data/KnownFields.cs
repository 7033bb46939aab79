/*
 * Exposes the columns of the QAQC template and reference-method tables as Field objects. Each one
 * is looked up by column name from the Table objects in KnownTables, using the name constants in
 * Structure.
 */
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Data;
namespace GALMETRA.DataManagement.QAQCModule.Data
{
    /// <summary>
    /// Inherits the core field catalogue, and the nested classes add the QAQC-specific columns to
    /// it.
    /// </summary>
    public class KnownFields : GALMETRA.DataManagement.Core.Data.KnownFields
    {
        #region QAQC_Template
        /// <summary>
        /// Columns of the per-project template table. Each getter re-evaluates
        /// KnownTables.QAQCTemplate and indexes it by column name on every access, so no Field is
        /// held in this class.
        /// </summary>
        public static class QAQCTemplate
        {
            public static Field Id
            {
                get { return KnownTables.QAQCTemplate[Structure.QAQCTemplate.Id]; }
            }

            public static Field Project
            {
                get { return KnownTables.QAQCTemplate[Structure.QAQCTemplate.Project]; }
            }

            public static Field Name
            {
                get { return KnownTables.QAQCTemplate[Structure.QAQCTemplate.Name]; }
            }

            public static Field Template
            {
                get { return KnownTables.QAQCTemplate[Structure.QAQCTemplate.Template]; }
            }

            public static Field Type
            {
                get { return KnownTables.QAQCTemplate[Structure.QAQCTemplate.Type]; }
            }
        }
        #endregion


        #region RefMethod
        /// <summary>
        /// Columns of the table that pairs method names with chemical names plus MDL and
        /// HoldingTime values. QAQCSQLRunner reads this table into XML and rebuilds it row by row.
        /// </summary>
        public static class RefMethod
        {
            public static Field Id
            {
                get { return KnownTables.RefMethod[Structure.RefMethod.Id]; }
            }

            public static Field ChemicalName
            {
                get { return KnownTables.RefMethod[Structure.RefMethod.ChemicalName]; }
            }
            public static Field HoldingTime
            {
                get { return KnownTables.RefMethod[Structure.RefMethod.HoldingTime]; }
            }
            public static Field MDL
            {
                get { return KnownTables.RefMethod[Structure.RefMethod.MDL]; }
            }
            public static Field MethodName
            {
                get { return KnownTables.RefMethod[Structure.RefMethod.MethodName]; }
            }
        }
        #endregion
    }
}

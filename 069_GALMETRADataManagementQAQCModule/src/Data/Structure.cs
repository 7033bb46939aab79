/*
 * Declares the database table and column names of the QAQC template and reference-method tables as
 * string constants, which KnownTables and KnownFields turn into Table and Field objects.
 */
using System;

using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
namespace GALMETRA.DataManagement.QAQCModule.Data
{
    public class Structure : GALMETRA.DataManagement.Core.Data.Structure
    {

        /// <summary>
        /// These names are used both to build Field lookups and to index DataRow results, so they
        /// must match the database schema exactly.
        /// </summary>
        public struct QAQCTemplate
        {
			public const string TableName = "QAQCTemplate";
            public const string Id = "ID";
            public const string Project = "Project";
            public const string Name = "Name";
            public const string Type = "type";
            public const string Template = "template";
        }

        public struct RefMethod
        {
            public const string TableName = "REF_Method";
            public const string Id = "ID";
            public const string MethodName = "MethodName";
            public const string ChemicalName = "ChemicalName";
            public const string MDL = "MDL";
            public const string HoldingTime = "HoldingTime";
        }
    }
}

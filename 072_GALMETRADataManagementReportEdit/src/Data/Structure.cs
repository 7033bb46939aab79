/*
 * Column and table name constants for the report table and the template table, used by KnownTables
 * and KnownFields to look up schema objects. Both structs share the ID, Project, Name, Type,
 * Description and zlib names. The body column is "Report" in one table and "report" in the other,
 * and only the template table has report_default.
 */
using System;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.ReportEditor.Data
{
    class Structure : GALMETRA.DataManagement.Core.Data.Structure
    {
        public struct Report
        {
            public const string TableName = "treport";
            public const string Id = "ID";
            public const string Project = "Project";
            public const string Name = "Name";
            public const string Data = "Report";
            public const string Type = "Type";
            public const string XML = "XML";
            public const string Description = "Description";
            public const string zlib = "zlib";
        }

        public struct ReportTemplate
        {
            public const string TableName = "ttemplate";
            public const string Id = "ID";
            public const string Project = "Project";
            public const string Report_Default = "report_default";
            public const string Name = "Name";
            public const string Report = "report";
            public const string Type = "Type";
            public const string Description = "Description";
            public const string Zlib = "zlib";
        }
    }
}

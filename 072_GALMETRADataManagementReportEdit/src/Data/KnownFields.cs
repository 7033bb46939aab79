/*
 * Resolves report and template columns to Field objects for the query builder used by
 * ReportManager. Each property looks up its table through KnownTables and indexes it by a column
 * name from Structure, so the lookup runs again on every access. The template Id, Name, ProjectId
 * and Type entries reuse the Structure.Report names, which hold the same strings as the
 * ReportTemplate ones.
 */
using System;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.ReportEditor.Data
{
    class KnownFields : GALMETRA.DataManagement.Core.Data.KnownFields
    {
        static public class Report
        {
            static public Field Id { get { return KnownTables.Report[Structure.Report.Id]; } }
            static public Field ProjectId { get { return KnownTables.Report[Structure.Report.Project]; } }
            static public Field Name { get { return KnownTables.Report[Structure.Report.Name]; } }
            static public Field Data { get { return KnownTables.Report[Structure.Report.Data]; } }
            static public Field Type { get { return KnownTables.Report[Structure.Report.Type]; } }
            static public Field ZLib { get { return KnownTables.Report[Structure.Report.zlib]; } }
        }

        static public class ReportTemplate
        {
            static public Field Id { get { return KnownTables.ReportTemplate[Structure.Report.Id]; } }
            static public Field Name { get { return KnownTables.ReportTemplate[Structure.Report.Name]; } }
            static public Field ProjectId { get { return KnownTables.ReportTemplate[Structure.Report.Project]; } }
            /// <summary>
            /// Here the body maps to the lowercase "report" column, whereas Report.Data maps to
            /// "Report"; ZLib and ReportDefault also use template-specific names.
            /// </summary>
            static public Field Data { get { return KnownTables.ReportTemplate[Structure.ReportTemplate.Report]; } }
            static public Field Type { get { return KnownTables.ReportTemplate[Structure.Report.Type]; } }
            static public Field ZLib { get { return KnownTables.ReportTemplate[Structure.ReportTemplate.Zlib]; } }
            static public Field ReportDefault { get { return KnownTables.ReportTemplate[Structure.ReportTemplate.Report_Default]; } }
        }
    }
}

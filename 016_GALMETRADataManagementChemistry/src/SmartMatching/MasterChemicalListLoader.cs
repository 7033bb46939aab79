/*
 * Loads the master chemicals list as MasterParameter entries from the path set in the parameter
 * service. The file is a zip archive; its data.xml entry is read into a DataSet and the Parameter
 * table is mapped row by row. Results are cached per path under a lock. Repeated Load calls for
 * the same path reuse one list until Invalidate clears it or the configured path changes. A
 * missing path, entry or table, or a read error, all come back as an empty list rather than an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Xml;
using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.Chemistry.SmartMatching
{
    public static class MasterChemicalListLoader
    {
        private const string DataEntryName = "data.xml";
        private const string ParameterTable = "Parameter";

        private static readonly object Gate = new object();
        private static string _cachedPath;
        private static IReadOnlyList<MasterParameter> _cached;

        public static IReadOnlyList<MasterParameter> Load()
        {
            string path = ChemistryServices.Parameter.MasterChemicalListPath;
            // This early exit returns a fresh empty array and leaves any cached list and path
            // untouched.
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                return Array.Empty<MasterParameter>();

            lock (Gate)
            {
                // Paths compare case-insensitively, so paths that differ only in letter case share
                // one cache entry.
                if (_cached != null && string.Equals(_cachedPath, path, StringComparison.OrdinalIgnoreCase))
                    return _cached;

                // A failed read still caches its empty list. After the file is fixed, a retry
                // needs Invalidate or a path change.
                _cached = Read(path);
                _cachedPath = path;
                return _cached;
            }
        }

        /// <summary>
        /// Clears both fields together under the same lock, so the next Load rereads the file.
        /// </summary>
        public static void Invalidate()
        {
            lock (Gate)
            {
                _cached = null;
                _cachedPath = null;
            }
        }

        private static IReadOnlyList<MasterParameter> Read(string path)
        {
            var masters = new List<MasterParameter>();
            // Any exception from opening, unzipping or parsing is caught and turned into an empty
            // list.
            try
            {
                DataTable table = ReadParameterTable(path);
                if (table == null)
                    return masters;

                foreach (DataRow row in table.Rows)
                {
                    // ShortName becomes the entry's Name and is required, so rows where it is
                    // blank or missing are skipped. Every other column may be absent and then maps
                    // to null.
                    string shortName = AsString(row, "ShortName");
                    if (string.IsNullOrWhiteSpace(shortName))
                        continue;

                    masters.Add(new MasterParameter
                    {
                        Name = shortName,
                        DisplayName = AsString(row, "Name"),
                        Description = AsString(row, "Description"),
                        Formula = AsString(row, "Formula"),
                        CASRegistryNumber = AsString(row, "CAS"),
                        UnitName = AsString(row, "Unit"),
                        FormulaWeight = AsDouble(row, "FormulaWeight")
                    });
                }
            }
            catch
            {
                return new List<MasterParameter>();
            }

            return masters;
        }

        private static DataTable ReadParameterTable(string path)
        {
            using (var stream = File.OpenRead(path))
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read))
            {
                ZipArchiveEntry entry = archive.GetEntry(DataEntryName);
                if (entry == null)
                    return null;

                var ds = new DataSet();
                using (Stream entryStream = entry.Open())
                using (XmlReader reader = XmlReader.Create(entryStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    // XmlReadMode.Auto uses a schema in the XML if there is one and otherwise
                    // infers tables and columns from the elements present.
                    ds.ReadXml(reader, XmlReadMode.Auto);
                }

                // Returns null when data.xml has no Parameter table; Read turns that into an empty
                // list.
                return ds.Tables.Contains(ParameterTable) ? ds.Tables[ParameterTable] : null;
            }
        }

        private static string AsString(DataRow row, string column)
        {
            if (!row.Table.Columns.Contains(column))
                return null;

            object value = row[column];
            // DBNull and null both map to null; any other value is converted with ToString and
            // trimmed.
            return value == DBNull.Value ? null : value?.ToString()?.Trim();
        }

        private static double? AsDouble(DataRow row, string column)
        {
            if (!row.Table.Columns.Contains(column))
                return null;

            // Float plus AllowThousands accepts a sign, exponent, decimal point and thousands
            // separators in invariant form. For example, "1,234.5" gives 1234.5 and "1.2E3" gives
            // 1200.
            object value = row[column];
            if (value == DBNull.Value || value == null)
                return null;

            // Parsed with the invariant culture; text that does not parse yields null.
            return double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double d) ? d : (double?)null;
        }
    }
}

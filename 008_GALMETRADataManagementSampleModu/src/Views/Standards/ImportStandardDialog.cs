/*
 * Dialog that collects a new standard's name and a limits file, then on acceptance parses the file
 * into the DataTable that callers read from WaterQualityStandardDataSource. Accept checks that the
 * name is non-empty and unused and that the file exists, and only then reads it. ReadTable picks
 * the separator from the header line, and Split handles quoted fields. The resulting columns are
 * whatever the header names, all typed as text.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.SampleModule.Views.Standards
{
    /// <summary>
    /// Asks for the name of a new water quality standard and the text file (comma or tab
    /// separated, a header row first) that holds its limits; OK reads the file into
    /// WaterQualityStandardDataSource, one column per header.
    /// </summary>
    public class ImportStandardDialog : SampleDialog
    {
        private readonly TextBox textBoxName = new TextBox();
        private readonly TextBox textBoxFile = new TextBox();
        private readonly Button buttonBrowse = new Button { Text = "Browse..." };

        public ImportStandardDialog() : base("Import Water Quality Standard")
        {
            AddRow("Standard name:", textBoxName);
            AddRow("File:", textBoxFile);
            AddRow(null, buttonBrowse);
            // Browse only fills the path box; the file is read on acceptance.
            buttonBrowse.Click += (s, e) =>
            {
                using (var dialog = new OpenFileDialog { Filter = "Text files (*.csv;*.txt)|*.csv;*.txt|All files (*.*)|*.*" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        textBoxFile.Text = dialog.FileName;
                    }
                }
            };
        }

        public string WaterQualityStandardName => textBoxName.Text.Trim();

        public DataTable WaterQualityStandardDataSource { get; private set; }

        /// <summary>The path of the file to import (the Browse button fills it).</summary>
        public string FileName
        {
            get { return textBoxFile.Text; }
            set { textBoxFile.Text = value; }
        }

        protected override bool Accept()
        {
            // The name is trimmed before checking, so a name made only of spaces counts as empty.
            if (WaterQualityStandardName.Length == 0 || ChemistryServices.Samples.WaterQualityStandardNameExists(WaterQualityStandardName))
            {
                Messaging.ShowInformationMessage("Enter a name that no standard has yet.");
                return false;
            }
            if (!File.Exists(FileName))
            {
                Messaging.ShowInformationMessage("Choose the file to import.");
                return false;
            }
            // WaterQualityStandardDataSource is set only here, after both checks have passed.
            WaterQualityStandardDataSource = ReadTable(FileName);
            return true;
        }

        /// <summary>The rows of a delimited text file; fields may be quoted ("a, b" and "" for a quote).</summary>
        internal static DataTable ReadTable(string path)
        {
            // Blank and whitespace-only lines are dropped everywhere, so the first non-blank line
            // is the header; an empty file gives a table without columns.
            string[] lines = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).ToArray();
            var table = new DataTable();
            if (lines.Length == 0)
            {
                return table;
            }
            // A tab anywhere in the header makes the whole file tab-separated, otherwise
            // comma-separated; the data lines use the same separator.
            char separator = lines[0].Contains('\t') ? '\t' : ',';
            foreach (string header in Split(lines[0], separator))
            {
                // Header names are trimmed; each becomes a text column, so names must be unique
                // within the header.
                table.Columns.Add(header.Trim());
            }
            foreach (string line in lines.Skip(1))
            {
                List<string> fields = Split(line, separator);
                // Fields beyond the header's count are dropped, and a short line leaves its
                // remaining columns empty.
                table.Rows.Add(fields.Take(table.Columns.Count).Cast<object>().ToArray());
            }
            return table;
        }

        /// <summary>
        /// Example: a,"b, c","x ""y""" splits into a, then b, c as one field, then x "y". Quotes
        /// only toggle quoting and are not kept; spaces are kept as they are.
        /// </summary>
        private static List<string> Split(string line, char separator)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                // Inside quotes a doubled quote is one literal quote, and the index skips the
                // second one.
                if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    // Any other quote toggles quoting and is dropped.
                    quoted = !quoted;
                }
                else if (c == separator && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            // The last field is always added, so an empty line yields one empty field and a
            // trailing separator yields a trailing empty field.
            fields.Add(field.ToString());
            return fields;
        }
    }
}

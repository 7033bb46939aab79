using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.SampleModule.Views.Standards
{
    /// <summary>
    /// Maps each field of an import to one of the file's columns. A required field must get a
    /// column; the blank entry leaves an optional one unmapped. A column of the same name is
    /// proposed.
    /// </summary>
    public class StringMappingForm : SampleDialog
    {
        private readonly Dictionary<string, bool> m_fields;
        private readonly Dictionary<string, ComboBox> m_boxes = new Dictionary<string, ComboBox>();

        public StringMappingForm(Dictionary<string, bool> fields, List<string> columns) : base("Map Columns")
        {
            m_fields = fields;
            foreach (KeyValuePair<string, bool> field in fields)
            {
                var box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                box.Items.AddRange(columns.Cast<object>().ToArray());
                box.SelectedItem = columns.FirstOrDefault(c => string.Equals(c, field.Key, System.StringComparison.OrdinalIgnoreCase)) ?? columns.FirstOrDefault();
                m_boxes[field.Key] = AddRow(field.Key + (field.Value ? " *" : "") + ":", box);
            }
        }

        /// <summary>Field name to column name; a blank column for an unmapped field.</summary>
        public Dictionary<string, string> Mapping { get; private set; }

        protected override bool Accept()
        {
            var mapping = m_boxes.ToDictionary(b => b.Key, b => (string)b.Value.SelectedItem ?? string.Empty);
            string missing = m_fields.Where(f => f.Value && mapping[f.Key].Length == 0).Select(f => f.Key).FirstOrDefault();
            if (missing != null)
            {
                Messaging.ShowInformationMessage("Choose the column of " + missing + ".");
                return false;
            }
            Mapping = mapping;
            return true;
        }
    }
}

/*
 * Asks where to save point features as a shapefile and which of the given field names, if any,
 * holds their elevation. The combo box lists a placeholder first and then the fields, and
 * ElevationField turns the placeholder into null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// Where to save point features as a shapefile, and which numeric field (if any) gives their
    /// elevation (Z).
    /// </summary>
    public class ExportShapeFileForm : MapDialog
    {
        private const string NoElevation = "(none)";
        private readonly ComboBox comboBoxElevation = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
        private readonly TextBox textBoxFile = new TextBox { Width = 300 };

        public ExportShapeFileForm(List<string> fieldNames)
            : base("Export Shape File")
        {
            AddFileRow("File:", textBoxFile, () => "Shape file (*.shp)|*.shp");
            AddRow("Elevation field:", comboBoxElevation);
            // OK closes the dialog only when the file box holds a path.
            AddButtons(textBoxFile);

            comboBoxElevation.Items.Add(NoElevation);
            foreach (string field in fieldNames)
            {
                comboBoxElevation.Items.Add(field);
            }
            // Selecting the placeholder at index 0 starts with no elevation, and it still works
            // when fieldNames is empty.
            comboBoxElevation.SelectedIndex = 0;
        }

        public string FilePath
        {
            get { return textBoxFile.Text; }
            set { textBoxFile.Text = value; }
        }

        /// <summary>The field holding the elevation, or null for none.</summary>
        public string ElevationField
        {
            // Index 0 is the placeholder and -1 means nothing is selected, so both read as null.
            get { return comboBoxElevation.SelectedIndex > 0 ? (string)comboBoxElevation.SelectedItem : null; }
            set { comboBoxElevation.SelectedItem = value ?? NoElevation; }
        }
    }
}

/*
 * A dialog that collects the feature type and the shapefile path of a new, empty layer. The caller
 * reads FeatureType and FilePath after it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DotSpatial.Data;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// A new, empty shapefile layer: the kind of features it holds and its file.
    /// </summary>
    public class NewLayerForm : MapDialog
    {
        private readonly ComboBox comboBoxType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        private readonly TextBox textBoxFile = new TextBox { Width = 300 };

        public NewLayerForm()
            : base("New Layer")
        {
            AddRow("Features:", comboBoxType);
            AddFileRow("File:", textBoxFile, () => "Shape file (*.shp)|*.shp");
            AddButtons(textBoxFile);

            // The combo box holds the FeatureType values themselves, so the FeatureType getter can
            // cast the selected item straight back. Index 0 makes Point the default.
            comboBoxType.Items.AddRange(new object[] { FeatureType.Point, FeatureType.Line, FeatureType.Polygon });
            comboBoxType.SelectedIndex = 0;
        }

        public FeatureType FeatureType
        {
            // The cast needs an item to be selected, and the constructor's default index provides
            // one.
            get { return (FeatureType)comboBoxType.SelectedItem; }
            set { comboBoxType.SelectedItem = value; }
        }

        public string FilePath
        {
            get { return textBoxFile.Text; }
            set { textBoxFile.Text = value; }
        }
    }
}

/*
 * Builds a grid file by interpolating point features from one layer, using either each point's
 * geometry Z or a numeric attribute as the value. Field, radio and polygon events call
 * UpdateInterpolExtents, which refills m_points, computes the X/Y/value bounds, optionally swaps
 * in a polygon layer's X/Y extent, and writes those bounds into the shared
 * m_interpolationSettings. On Create, CreateSurface reads the current GUI settings, resolves the
 * output path and a temporary input path, and writes m_points to that text file in a plain or
 * kriging layout. It then runs the interpolator and deletes the temporary file. The points must
 * therefore have been gathered by an earlier UpdateInterpolExtents before CreateSurface runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Symbology;
using NetTopologySuite.Geometries;
using GALMETRA.Common;
using GALMETRA.Interpolation;
using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.MapManager
{
    public partial class CreateGridForm : Form
    {
        /// <summary>
        /// Passes interpolator progress messages to the application's verbose log.
        /// </summary>
        private class InterpolatorLogger : IInterpolatorLogger
        {
            #region IInterpolatorLogger Members

            public void Log(string message)
            {
                Logger.LogVerbose(message);
            }

            #endregion
        }

        #region Private Structs

        /// <summary>
        /// One sample for interpolation; Z holds whichever value was chosen, geometry Z or
        /// attribute, not necessarily elevation.
        /// </summary>
        private struct Point3D
        {
            public double X, Y, Z;
        }

        #endregion

        #region Private Variables

        private IFeatureLayer m_layer;

        private string m_gridFilePath;
        /// <summary>
        /// Rebuilt on every UpdateInterpolExtents call and read later by the data-file writers.
        /// </summary>
        private List<Point3D> m_points = new List<Point3D>();
        private InterpolatorType m_interpolationMethod;
        /// <summary>
        /// Replaced by the interpolator control's object whenever UpdateInterpoSettingsFromGUI
        /// runs, so the bounds and file paths must be written after that call.
        /// </summary>
        private InterpolationSettings m_interpolationSettings;

        /// <summary>
        /// Item order matches comboBoxPolygons, so a combo index can index this list directly.
        /// </summary>
        private List<IFeatureLayer> m_polygons = new List<IFeatureLayer>();
        /// <summary>
        /// Null unless the boundary checkbox is checked; while set, its extent replaces the points'
        /// X/Y bounds.
        /// </summary>
        private IFeatureLayer m_boundaryLayer;

        #endregion

        #region Properties

        private string FieldName
        {
            // Returns the displayed text, which may be the placeholder added when the layer has no
            // numeric columns.
            get { return this.comboBoxField.SelectedItem.ToString(); }
        }

        /// <summary>
        /// Stays null unless interpolation finished successfully.
        /// </summary>
        public string OutputFile { get; private set; }

        #endregion

        #region Constructor, Destructor

        public CreateGridForm(IFeatureLayer layer, List<IFeatureLayer> polygons)
        {
            // Event handlers are wired inside InitializeComponent, so the checked and
            // selected-index assignments below already raise their handlers.
            this.InitializeComponent();

            m_layer = layer;
            // Hides the trimming and restriction properties, which this form does not use.
            Hashtable visibleAttributes = new Hashtable();
            visibleAttributes.Add("MaxTrimming", false);
            visibleAttributes.Add("MinTrimming", false);
            visibleAttributes.Add("RealMax", false);
            visibleAttributes.Add("RealMin", false);
            visibleAttributes.Add("RestrictToMax", false);
            visibleAttributes.Add("RestrictToMin", false);
            this.visualInterpolator.SetVisibleAttribute(visibleAttributes);
            // Starts from inverse-distance defaults, matching the designer's initial method.
            m_interpolationSettings = InverseDistanceInterpolationSettings.getDefaultInterpolationSettings();
            this.visualInterpolator.InterpolationMethod = m_interpolationMethod;
            this.visualInterpolator.InterpolationSettings = m_interpolationSettings;

            this.GetNumericFields();
            // Selecting Z raises RadioButtonZ_CheckedChanged, which gathers the points and bounds
            // immediately.
            this.radioButtonZ.Checked = m_layer.Extent.HasZ;
            // Falls back to attribute mode only if GetNumericFields found a numeric column;
            // otherwise that button was disabled.
            if (!this.radioButtonZ.Checked && this.radioButtonAttribute.Enabled)
                this.radioButtonAttribute.Checked = true;

            // With no polygon layers, a placeholder item is shown and the boundary option is
            // switched off.
            if ((polygons == null) || (polygons.Count == 0))
            {
                this.comboBoxPolygons.Items.Add(Properties.Resources.NoPolygonLayers);
                this.checkBoxUseBoundary.Enabled = false;
                this.checkBoxUseBoundary.Checked = false;
            } else
            {
                m_polygons = polygons;
                foreach (IFeatureLayer l in m_polygons)
                {
                    comboBoxPolygons.Items.Add(l.LegendText);
                }
                // Raises ComboBoxPolygons_SelectedIndexChanged; the boundary checkbox is still
                // unchecked here, so the boundary stays null.
                comboBoxPolygons.SelectedIndex = 0;
            }

            // Default output is <project folder>\Map\Grids\<layer legend>.grd; the folder is
            // created if it is missing.
            this.textBoxName.Text = System.IO.Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "Map", "Grids", m_layer.LegendText + ".grd");
            if (!Directory.Exists(Path.GetDirectoryName(this.textBoxName.Text)))
                Directory.CreateDirectory(Path.GetDirectoryName(this.textBoxName.Text));

            visualInterpolator.SetLogger(new InterpolatorLogger());
        } //CreateGridForm

        #endregion

        /// <summary>
        /// Fills the field list with Int32, Double and Single columns only and preselects a column
        /// named "Elevation" (case-insensitive) when one exists.
        /// </summary>
        private void GetNumericFields()
        {
            try
            {
                foreach (DataColumn col in m_layer.DataSet.DataTable.Columns)
                {
                    if ((col.DataType == typeof(System.Int32)) || (col.DataType == typeof(System.Double)) || (col.DataType == typeof(System.Single)))
                    {
                        comboBoxField.Items.Add(col.ColumnName);
                        if (col.ColumnName.Equals("Elevation", StringComparison.InvariantCultureIgnoreCase))
                            comboBoxField.SelectedIndex = comboBoxField.Items.Count - 1;
                    }
                }

                // With no numeric columns, a placeholder is selected and attribute mode is
                // disabled.
                if (comboBoxField.Items.Count == 0)
                {
                    comboBoxField.Items.Add(Properties.Resources.NoNumericAttributes);
                    comboBoxField.SelectedIndex = 0;
                    this.radioButtonAttribute.Enabled = false;
                } else
                {
                    // Numeric columns exist but none is "Elevation", so the first one is chosen.
                    if (comboBoxField.SelectedIndex < 0)
                        comboBoxField.SelectedIndex = 0;
                }
            } catch (Exception e)
            {
                Messaging.LogAndShowErrorMessage(e);
            }
        }

        #region CalcStaticsPoints()
        /// <summary>
        /// CalcStaticsPoints - Calculates the statistics for the selected field
        /// </summary>
        private void CalcStaticsPoints(ref double minX, ref double minY, ref double maxX, ref double maxY, ref double minZ, ref double maxZ)
        {
            // Starts from the extreme sentinels, so any real coordinate replaces them; if no
            // feature qualifies, the mins stay at double.MaxValue and the maxes at
            // double.MinValue.
            m_points.Clear();
            minX = double.MaxValue;
            minY = double.MaxValue;
            minZ = double.MaxValue;
            maxX = double.MinValue;
            maxY = double.MinValue;
            maxZ = double.MinValue;

            string fieldName = comboBoxField.SelectedItem.ToString();
            // False when the placeholder item is selected; then every feature is taken without a
            // null check.
            bool hasField = m_layer.DataSet.DataTable.Columns.Contains(fieldName);
            //iterrate through the data
            foreach (IFeature drRow in m_layer.DataSet.Features)
            {
                // Features whose selected attribute is DBNull are skipped in both Z and attribute
                // mode.
                if (!hasField || drRow.DataRow[fieldName] != System.DBNull.Value)
                {
                    // Only the first coordinate of the first sub-geometry is used as the sample
                    // location.
                    Coordinate c = drRow.Geometry.GetGeometryN(0).Coordinate;
                    double z = c.Z;
                    if (this.radioButtonAttribute.Checked)
                        z = System.Convert.ToDouble(drRow.DataRow[fieldName]);
                    // Example: points (1,2) value 5 and (4,0) value 3 give X 1..4, Y 0..2 and
                    // values 3..5. A NaN Z propagates through Math.Min and Math.Max, which
                    // ButtonCreate_Click later rejects.
                    minX = Math.Min(minX, c.X);
                    minY = Math.Min(minY, c.Y);
                    minZ = Math.Min(minZ, z);
                    maxX = Math.Max(maxX, c.X);
                    maxY = Math.Max(maxY, c.Y);
                    maxZ = Math.Max(maxZ, z);

                    Point3D point;
                    point.X = c.X;
                    point.Y = c.Y;
                    point.Z = z;
                    m_points.Add(point);
                }
            }

        } // CalcStaticsPoints()
        #endregion

        /// <summary>
        /// Recomputes the points and bounds, then publishes them both to the interpolator's
        /// description and to its settings.
        /// </summary>
        private void UpdateInterpolExtents()
        {
            double minX = 0, minY = 0, minZ = 0, maxX = 0, maxY = 0, maxZ = 0;
            CalcStaticsPoints(ref minX, ref minY, ref maxX, ref maxY, ref minZ, ref maxZ);
            // Only the X/Y window is taken from the polygon layer; the value range always comes
            // from the points.
            if (this.checkBoxUseBoundary.Checked && (m_boundaryLayer != null))
            {
                minX = m_boundaryLayer.Extent.MinX;
                maxX = m_boundaryLayer.Extent.MaxX;
                minY = m_boundaryLayer.Extent.MinY;
                maxY = m_boundaryLayer.Extent.MaxY;
            }

            // Values are formatted with the invariant culture so decimal separators do not depend
            // on the user's locale.
            Hashtable htExtraAttributes = new Hashtable();
            htExtraAttributes.Add("MinX", minX.ToString(CultureInfo.InvariantCulture));
            htExtraAttributes.Add("MinY", minY.ToString(CultureInfo.InvariantCulture));
            htExtraAttributes.Add("MinValue", minZ.ToString(CultureInfo.InvariantCulture));
            htExtraAttributes.Add("MaxX", maxX.ToString(CultureInfo.InvariantCulture));
            htExtraAttributes.Add("MaxY", maxY.ToString(CultureInfo.InvariantCulture));
            htExtraAttributes.Add("MaxValue", maxZ.ToString(CultureInfo.InvariantCulture));
            this.visualInterpolator.SetExtraDescriptionAttribute(htExtraAttributes);
            // Fetches the control's current settings object first, so the bounds below land in the
            // object the control will use.
            UpdateInterpoSettingsFromGUI();
            // The settings store these bounds as floats, so very large coordinates lose precision.
            m_interpolationSettings.MinValue = (float)minZ;
            m_interpolationSettings.MaxValue = (float)maxZ;
            m_interpolationSettings.MinX = (float)minX;
            m_interpolationSettings.MaxX = (float)maxX;
            m_interpolationSettings.MinY = (float)minY;
            m_interpolationSettings.MaxY = (float)maxY;
            this.visualInterpolator.InterpolationSettings = m_interpolationSettings;
        }

        /// <summary>
        /// Commits pending edits in the control, then copies its method and settings; returns false
        /// after showing the error if that fails.
        /// </summary>
        private bool UpdateInterpoSettingsFromGUI()
        {
            try
            {
                this.visualInterpolator.ApplyVisualChanges();
                m_interpolationMethod = this.visualInterpolator.InterpolationMethod;
                m_interpolationSettings = this.visualInterpolator.InterpolationSettings;
                return true;
            } catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return false;
            }
        }

        /// <summary>
        /// Resolves the grid path from the text box and returns false if the user declines to
        /// overwrite or the existing file cannot be deleted.
        /// </summary>
        private bool SetInputOutputFiles()
        {
            m_gridFilePath = this.textBoxName.Text.Trim();
            if (File.Exists(m_gridFilePath))
            {
                if (Messaging.ShowYesNoMessage(string.Format(Properties.Resources.PromptToOverwriteGridFile, Path.GetFileName(m_gridFilePath)),false) != DialogResult.Yes)
                    return false;
                try
                {
                    // Only an IOException is handled here; other errors propagate to
                    // CreateSurface's handlers.
                    File.Delete(m_gridFilePath);
                } catch (IOException)
                {
                    Messaging.ShowInformationMessage(Properties.Resources.CannotOverwriteGridFile);
                    return false;
                }
            }

            string tempFolder = Core.IO.FilesAndFolders.TemporaryFolderPath;
            // Example: a grid path of ...\Grids\wells.grd gives a temporary input file <temp
            // folder>\wells.TXT.
            m_interpolationSettings.InputFile = Path.Combine(tempFolder, Path.GetFileNameWithoutExtension(m_gridFilePath) + ".TXT");
            m_interpolationSettings.OutputFile = m_gridFilePath;

            this.visualInterpolator.InterpolationSettings = m_interpolationSettings;
            return true;
        } //SetInputOutputFiles()

        /// <summary>
        /// Creates the surface using the interpolation engine.
        /// </summary>
        /// <returns>True or False.</returns>
        private bool CreateSurface()
        {
            try
            {
                Logger.LogVerbose("Creating surface...");
                // Order matters: settings are read from the GUI first, then the file paths are set
                // on them, then the data file is written for the interpolator to read.
                if (!UpdateInterpoSettingsFromGUI())
                    return false;
                if (!SetInputOutputFiles())
                    return false;

                CreateDataFile(m_interpolationMethod, m_interpolationSettings.InputFile);
                if (!this.visualInterpolator.Interpolate())
                    throw new System.Exception(Properties.Resources.InterpolWrapper_ErrorGridFile);

                // Assigned only after a successful run, so callers that see DialogResult.OK can
                // rely on it.
                OutputFile = m_interpolationSettings.OutputFile;

                // The temporary input file is removed only on success.
                if (File.Exists(m_interpolationSettings.InputFile))
                    File.Delete(m_interpolationSettings.InputFile);

                return true;
            } catch (InterpolationException ex)
            {
                // Interpolation errors are reported with their own error string.
                Common.Messaging.LogAndShowErrorMessage(ex, ex.GetErrorString());
                return false;
            } catch (System.Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
                return false;
            }
        }

        /// <summary>
        /// Overwrites strFile as ASCII text; kriging gets a header plus deduplicated rows, while
        /// every other method gets raw rows.
        /// </summary>
        private void CreateDataFile(InterpolatorType method, string strFile)
        {
            try
            {
                using (StreamWriter fstream = new StreamWriter(strFile, false, System.Text.Encoding.ASCII))
                {
                    if (method == InterpolatorType.Kriging)
                        WriteDataKriging(fstream);
                    else
                        WriteData(fstream);
                }
            } catch (Exception err)
            {
                throw (err);
            }
        }

        /// <summary>
        /// The header needs the row count before the rows are written, so deduplicated rows first
        /// go to a temporary file and are then copied after the header.
        /// </summary>
        private void WriteDataKriging(StreamWriter fstream)
        {
            HashSet<string> xySet = new HashSet<string>();
            int count = 0;
            string path = Path.Combine(Core.IO.FilesAndFolders.TemporaryFolderPath, "noDuplicates.txt");
            using (StreamWriter tempStream = new StreamWriter(path))
                count = WriteDataKriging(tempStream, xySet);

            //write header
            WriteKrigingHeader(fstream, count);

            //from tempfile copy to other file
            using (System.IO.StreamReader sr1 = new StreamReader(path))
            {
                string line;
                line = sr1.ReadLine();
                while (line != null)
                {
                    fstream.WriteLine(line);
                    line = sr1.ReadLine();
                }
                line = sr1.ReadLine();
            }
        }

        /// <summary>
        /// Writes a comment line with the point count, the number of columns (4), and one
        /// identifier per column.
        /// </summary>
        private void WriteKrigingHeader(StreamWriter fstream, int count)
        {
            //<comment line>
            fstream.WriteLine("Irregularly spaced " + count.ToString() + " points");
            //<number of variables per line>
            fstream.WriteLine("4");
            //<variate identifier>
            fstream.WriteLine("Xlocation");
            //<variate identifier>
            fstream.WriteLine("Ylocation");
            //<variate identifier>
            fstream.WriteLine("Primary");
            //<variate identifier>
            fstream.WriteLine("Secondary");
        }

        /// <summary>
        /// Writes x, y and the value twice (as primary and secondary) for each distinct location
        /// and returns how many rows were written.
        /// </summary>
        private int WriteDataKriging(StreamWriter tempStream, HashSet<string> xySet)
        {
            int i;
            double x, y, value;
            Point3D point;
            int colNo = -1;
            // Case-sensitive: a field named exactly "X" or "Y" takes the coordinate as its value;
            // "Elevation" or any other name uses the stored Z.
            if (FieldName.Equals("X"))
                colNo = 0;
            if (FieldName.Equals("Y"))
                colNo = 1;
            if (FieldName.Equals("Elevation"))
                colNo = 2;

            int total = m_points.Count;
            int celements = 0;
            for (i = 0; i < total; i++)
            {
                point = m_points[i];
                x = point.X;
                y = point.Y;
                // Locations are keyed by their invariant text, so points (1,2), (1,2) and (3,4)
                // produce two rows and a return value of 2; the first value seen for a location
                // wins.
                string xyKey = x.ToString(CultureInfo.InvariantCulture) + ":" + y.ToString(CultureInfo.InvariantCulture);
                if (!xySet.Contains(xyKey)) //no kriging with duplicates!
                {
                    xySet.Add(xyKey);
                    celements++;
                    switch (colNo)
                    {
                        case 0:
                            value = x;
                            break;
                        case 1:
                            value = y;
                            break;
                        case 2:
                        default:
                            value = point.Z;
                            break;
                    }

                    tempStream.WriteLine(x.ToString(CultureInfo.InvariantCulture) + "\t" + y.ToString(CultureInfo.InvariantCulture) + "\t" + value.ToString(CultureInfo.InvariantCulture) + "\t" + value.ToString(CultureInfo.InvariantCulture));
                }
            }
            return celements;
        }

        /// <summary>
        /// One tab-separated x, y, value line per point with no header; duplicate locations are
        /// kept.
        /// </summary>
        private void WriteData(StreamWriter fstream)
        {
            foreach (Point3D point in m_points)
                fstream.WriteLine(point.X.ToString(CultureInfo.InvariantCulture) + "\t" + point.Y.ToString(CultureInfo.InvariantCulture) + "\t" + point.Z.ToString(CultureInfo.InvariantCulture));
        }

        #region Events

        /// <summary>
        /// When kriging is chosen, suggests both search radii as the larger of the extent's width
        /// and height, but only while both radii are still 100.
        /// </summary>
        private void VisualInterpolator_OnInterpolationMethodChanged(InterpolatorType method, Type callerType)
        {
            try
            {
                if (method == InterpolatorType.Kriging)
                {
                    KrigingInterpolationSettings krigingSettings = this.visualInterpolator.InterpolationSettings as KrigingInterpolationSettings;
                    // Example: X 0..250 and Y 0..400 give a suggested radius of 400.
                    double diff = Math.Max(krigingSettings.MaxX - krigingSettings.MinX, krigingSettings.MaxY - krigingSettings.MinY);
                    double radius = diff;
                    if (krigingSettings.MaxRadius == 100d && krigingSettings.MinRadius == 100d)
                    {
                        Hashtable extraDescAttr = new Hashtable();
                        extraDescAttr.Add("MinRadius", radius.ToString(CultureInfo.InvariantCulture));
                        extraDescAttr.Add("MaxRadius", diff.ToString(CultureInfo.InvariantCulture));
                        // Only the displayed description is changed here; the settings keep their
                        // radii until the properties-changed handler runs.
                        this.visualInterpolator.SetExtraDescriptionAttribute(extraDescAttr);
                    }
                }
            } catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        } //VisualInterpolator_OnInterpolationMethodChanged

        /// <summary>
        /// Refreshes the cached settings after any property edit and, for kriging with both radii
        /// still 100, writes the suggested radius into the settings.
        /// </summary>
        private void VisualInterpolator_PropertiesHaveChanged_Event(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                UpdateInterpoSettingsFromGUI();
                if (m_interpolationMethod == InterpolatorType.Kriging)
                {
                    double diff = Math.Max(m_interpolationSettings.MaxX - m_interpolationSettings.MinX, m_interpolationSettings.MaxY - m_interpolationSettings.MinY);
                    // Rounded and clamped to at least 1; for example, a 0.3 by 0.2 extent rounds
                    // to 0 and becomes 1.
                    diff = Math.Round(diff);
                    if (diff <= 0)
                        diff = 1;
                    double radius = diff;

                    KrigingInterpolationSettings krigingSettings = m_interpolationSettings as KrigingInterpolationSettings;
                    if (krigingSettings.MaxRadius == 100d && krigingSettings.MinRadius == 100d)
                    {
                        Hashtable extraDescAttr = new Hashtable();
                        extraDescAttr.Add("MinRadius", radius.ToString(CultureInfo.InvariantCulture));
                        extraDescAttr.Add("MaxRadius", diff.ToString(CultureInfo.InvariantCulture));
                        this.visualInterpolator.SetExtraDescriptionAttribute(extraDescAttr);
                        // Once written, the radii usually differ from 100, so this suggestion is
                        // applied only once.
                        krigingSettings.MaxRadius = diff;
                        krigingSettings.MinRadius = radius;
                        this.visualInterpolator.InterpolationSettings = krigingSettings;
                    }
                }
            } catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonCreate_Click(object sender, EventArgs e)
        {
            // NaN bounds come from NaN Z values in the sampled points; creation is refused instead
            // of running with an undefined range.
            if (double.IsNaN(m_interpolationSettings.MaxValue) || double.IsNaN(m_interpolationSettings.MinValue))
            {
                Messaging.ShowInformationMessage(Properties.Resources.InvalidInterpolationRange);
                return;
            }

            // Setting DialogResult closes the dialog only on success; on failure the form stays
            // open for another try.
            if (this.CreateSurface())
                this.DialogResult = DialogResult.OK;
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // The overwrite prompt is disabled here because SetInputOutputFiles asks before
                // deleting an existing grid.
                using (SaveFileDialog dlg = new SaveFileDialog() { Filter = "Grid file (*.grd)|*.grd", FileName = this.textBoxName.Text, OverwritePrompt = false })
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        m_gridFilePath = dlg.FileName;
                        this.textBoxName.Text = m_gridFilePath;
                    }
            } catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxField_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // In Z mode the values do not come from the field, so the extents are recomputed
                // only in attribute mode.
                if (!this.radioButtonAttribute.Checked)
                    return;

                this.UpdateInterpolExtents();
            } catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonZ_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Reacts only when this button becomes checked, so unchecking does not trigger a
                // second recompute.
                if (this.radioButtonZ.Checked)
                {
                    this.comboBoxField.Enabled = this.radioButtonAttribute.Checked;
                    this.UpdateInterpolExtents();
                }
            } catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonAttribute_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Enables or disables the field list in both directions, but recomputes only when
                // this mode becomes active.
                this.comboBoxField.Enabled = this.radioButtonAttribute.Checked;
                if (this.radioButtonAttribute.Checked)
                    this.UpdateInterpolExtents();
            } catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxUseBoundary_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.comboBoxPolygons.Enabled = this.checkBoxUseBoundary.Checked;
                // Reuses the polygon handler to set or clear the boundary layer and recompute the
                // extents.
                this.ComboBoxPolygons_SelectedIndexChanged(sender, e);
            } catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxPolygons_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The combo index maps directly to m_polygons; the checkbox is disabled when that
                // list is empty.
                if (this.checkBoxUseBoundary.Checked)
                    m_boundaryLayer = m_polygons[comboBoxPolygons.SelectedIndex];
                else
                    m_boundaryLayer = null;
                this.UpdateInterpolExtents();
            } catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CreateGridForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Cancels the dialog at load time only when neither value source is available.
                if (this.radioButtonZ.Enabled || this.radioButtonAttribute.Enabled)
                    return;

                Messaging.ShowInformationMessage(Properties.Resources.NoInterpolationFields);
                this.DialogResult = DialogResult.Cancel;
            } catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion
    }
}

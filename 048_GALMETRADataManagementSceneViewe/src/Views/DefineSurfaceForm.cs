/*
 * Dialog that collects what is needed to build an interpolated surface: which scene cross sections
 * to use, the output folder and base name, the grid extents and size from the embedded grid-size
 * control, and the interpolation method. The caller passes the scene name and cross sections to
 * the constructor and must set XSExtents, and SceneExtents if that option can be picked, before
 * the form loads. On Load the form fills the checkbox tree from the cross sections and selects the
 * cross-section extent option, which pushes those bounds into the grid control. When the user
 * presses OK, FormClosing checks the inputs and keeps the form open on problems. Afterwards the
 * caller reads the public getters; InterpolationSettings gathers extents, grid counts, points and
 * method from the current control state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.SceneViewerModule.Geometries;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Common;
using GALMETRA.DataManagement.SceneViewerModule.Surfaces;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    public partial class DefineSurfaceForm : Form
    {
        /// <summary>
        /// Cross sections given by the caller; the tree is built from them on Load, not in the
        /// constructor.
        /// </summary>
        private List<CrossSectionGeometry> m_crossSections;
        private string m_sceneName;

        /// <summary>
        /// Scans only the top-level tree nodes and keeps those that are checked; the "as" cast puts
        /// null in the list for a node whose Tag is not a CrossSectionGeometry.
        /// </summary>
        public List<CrossSectionGeometry> SelectedCrossSections
        {
            get
            {
                var selectedCrossSections = new List<CrossSectionGeometry>();
                foreach (var node in this.ultraTreeSceneCrossSections.Nodes)
                {
                    if (node.CheckedState == CheckState.Checked)
                    {
                        selectedCrossSections.Add(node.Tag as CrossSectionGeometry);
                    }
                }

                return selectedCrossSections;
            }
        }

        /// <summary>
        /// Builds a new collection on every read, calling the cross-section viewer service once for
        /// each checked cross section and adding one X, Y, elevation point per station.
        /// </summary>
        public Point3DCollection SelectedPoints
        {
            get
            {
                var allPoints = new Point3DCollection();
                foreach (var crossSection in SelectedCrossSections)
                {
                    var stations = ModuleServices.CrossSections.ViewerService.GetCrossSectionData(crossSection.CrossSectionFile, out var _);

                    foreach (ICrossSectionStation station in stations.Stations)
                    {
                        allPoints.AddPoint(station.Station.X.Value, station.Station.Y.Value, station.Station.Elevation.Value);
                    }
                }
                return allPoints;
            }
        }

        /// <summary>
        /// Compared against comboBoxExtentOptions.SelectedIndex, so this order must match the order
        /// of the four combo items.
        /// </summary>
        private enum ExtentsOptionsIndex
        {
            XS,
            Polygon,
            Scene,
            UserDefined
        }

        public Extents XSExtents { get; set; }
        public Extents SceneExtents { get; set; }
        public Extents PolygonExtents { get; set; }

        /// <summary>
        /// Returns a new Extents read from the grid control's current bounds on each access.
        /// </summary>
        public Extents SurfaceExtents
        {
            get
            {
                return new Extents() { MinX = this.gridSizeControl.MinX, MaxX = this.gridSizeControl.MaxX, MinY = this.gridSizeControl.MinY, MaxY = this.gridSizeControl.MaxY };
            }
        }

        public int NumberOfRows { get { return this.gridSizeControl.NumberOfRows; } }
        public int NumberOfColumns { get { return this.gridSizeControl.NumberOfColumns; } }
        public string FileBaseName { get { return this.textBoxSurfaceBaseName.Text; } }
        public string SurfacesFolder { get { return this.textBoxSurfaceFolder.Text; } }

        public InterpolationSettings InterpolationSettings
        {
            get
            {
                // Reading this property reloads SelectedPoints through the service each time, and
                // the method is cast straight from the combo index, so the combo items must follow
                // InterpolatorType's numbering.
                return new InterpolationSettings() { Extents = SurfaceExtents, NumberOfCols = NumberOfColumns, NumberOfRows = NumberOfRows, SourcePoints = SelectedPoints, InterpolationType = (GALMETRA.Interpolation.InterpolatorType)comboBoxInterpolationMethods.SelectedIndex };
            }
        }

        public DefineSurfaceForm(string sceneName, List<CrossSectionGeometry> crossSections)
        {
            InitializeComponent();
            this.m_crossSections = crossSections;
            this.m_sceneName = sceneName;
        }

        #region Event Handlers

        /// <summary>
        /// The order matters: the extent option is selected before InitializeControl so the grid
        /// control ends with the cross-section bounds and the values passed here.
        /// </summary>
        private void DefineSurfaceForm_Load(object sender, EventArgs e)
        {
            try
            {
                //Initialize cross sections
                if (this.m_crossSections == null)
                {
                    // With no cross sections the rest of the setup is skipped, leaving the name,
                    // folder, extents and method unset.
                    return;
                }

                foreach (CrossSectionGeometry crossSection in this.m_crossSections)
                {
                    var node = new Infragistics.Win.UltraWinTree.UltraTreeNode(crossSection.Id.ToString(), crossSection.Caption) { Tag = crossSection };
                    node.LeftImages.Add(Properties.Resources.cross_section_16);
                    // Cross sections visible in the scene start checked, so the default selection
                    // follows the scene.
                    node.CheckedState = crossSection.Visible ? CheckState.Checked : CheckState.Unchecked;
                    ultraTreeSceneCrossSections.Nodes.Add(node);
                }

                //Initialize surface file name
                this.textBoxSurfaceBaseName.Text = this.m_sceneName + " - " + Properties.Resources.Surface + "_";

                //Initialize surface folder
                this.textBoxSurfaceFolder.Text = Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "Scene", "Surfaces");

                //Initialize selection to xs extents
                comboBoxExtentOptions.SelectedIndex = 0;

                // Setting SelectedIndex above fires ComboBoxExtentOptions_SelectedIndexChanged,
                // which applies XSExtents through SetExtents before these calls.
                gridSizeControl.HideRotation();

                //Deactivate user defined by default
                gridSizeControl.GridExtentsEnabled = false;

                //Initialize extents
                if (XSExtents != null)
                {
                    this.gridSizeControl.InitializeControl(0, 20, 20, this.XSExtents.MinX, this.XSExtents.MaxX, this.XSExtents.MinY, this.XSExtents.MaxY, 1);
                }
                else
                {
                    // Caught below and shown to the user, so the form still opens but without an
                    // interpolation method selected.
                    throw new InvalidOperationException("XS extents were not initialized.");
                }

                this.comboBoxInterpolationMethods.SelectedIndex = 1;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void DefineSurfaceForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Validation runs only for an OK close; Cancel or the window close box skips it.
                if (this.DialogResult == DialogResult.OK)
                {
                    var sb = new StringBuilder();

                    //Check how many cross sections were selected
                    if (!EnoughCrossSectionsSelected())
                    {
                        sb.AppendLine(Properties.Resources.SelectMoreThanOneCrossSection);
                    }

                    //Check if a surface base name was provided
                    if (String.IsNullOrWhiteSpace(this.textBoxSurfaceBaseName.Text))
                    {
                        sb.AppendLine(Properties.Resources.InformSurfaceBaseName);
                    }

                    //Check if a surface folder was provided
                    if (String.IsNullOrWhiteSpace(this.textBoxSurfaceFolder.Text))
                    {
                        sb.AppendLine(Properties.Resources.InformSurfaceFolder);
                    }

                    if (sb.Length > 0)
                    {
                        // All problems are shown in one message under a common heading, and the
                        // close is cancelled so the user can correct them.
                        sb.Insert(0, Properties.Resources.FixIssues + Environment.NewLine);
                        Messaging.ShowInformationMessage(sb.ToString());
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // If validation itself throws, the error is shown but e.Cancel stays false, so the
                // form closes.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                using (var fbDialog = new FolderBrowserDialog())
                {
                        // The folder text changes only when the dialog is confirmed, so cancelling
                        // keeps the previous path.
                        if (fbDialog.ShowDialog() == DialogResult.OK)
                        {
                            this.textBoxSurfaceFolder.Text = fbDialog.SelectedPath;
                        }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxExtentOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Each change first returns to the locked state with the polygon controls hidden,
                // so only the chosen case turns things back on.
                gridSizeControl.GridExtentsEnabled = false;
                this.textBoxPolygon.Visible = false;
                this.buttonSelectPolygon.Visible = false;

                switch (this.comboBoxExtentOptions.SelectedIndex)
                {
                    case (int)ExtentsOptionsIndex.XS:
                        if (XSExtents == null)
                        {
                            throw new InvalidOperationException("Cross section extents propety was not initialized");
                        }
                        SetExtents(XSExtents);
                        break;
                    case (int)ExtentsOptionsIndex.Polygon:
                        this.textBoxPolygon.Visible = true;
                        this.buttonSelectPolygon.Visible = true;
                        // PolygonExtents may be null, in which case SetExtents leaves the current
                        // bounds unchanged.
                        SetExtents(PolygonExtents);
                        break;
                    case (int)ExtentsOptionsIndex.Scene:
                        if (SceneExtents == null)
                        {
                            throw new InvalidOperationException("Scene extents propety was not initialized");
                        }
                        SetExtents(SceneExtents);
                        break;
                    case (int)ExtentsOptionsIndex.UserDefined:
                        gridSizeControl.GridExtentsEnabled = true;
                        break;
                    default:
                        break;
                }
                // Final state: bounds are editable only for the user-defined option, which is
                // index 3. If a case above throws, this line is skipped and editing stays off.
                gridSizeControl.GridExtentsEnabled = this.comboBoxExtentOptions.SelectedIndex == 3;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonSelectPolygon_Click(object sender, EventArgs e)
        {
            try
            {
                Messaging.ShowInformationMessage("Under Construction");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonInterpolationSettings_Click(object sender, EventArgs e)
        {
            try
            {
                SurfaceInterpolator.ShowSettingsDialog(InterpolationSettings);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// A null argument is ignored. The control's CalculateGridHeightAndWidth runs once, after
        /// all four bounds are written.
        /// </summary>
        private void SetExtents(Extents extents)
        {
            if (extents == null)
            {
                return;
            }
            gridSizeControl.MinX = extents.MinX;
            gridSizeControl.MaxX = extents.MaxX;
            gridSizeControl.MinY = extents.MinY;
            gridSizeControl.MaxY = extents.MaxY;

            gridSizeControl.CalculateGridHeightAndWidth();
        }

        /// <summary>
        /// Stops scanning once a second checked top-level node is found, so at least two cross
        /// sections are required.
        /// </summary>
        private bool EnoughCrossSectionsSelected()
        {
            int nSelected = 0;
            foreach (var node in ultraTreeSceneCrossSections.Nodes)
            {
                if (node.CheckedState == CheckState.Checked)
                {
                    nSelected++;
                }

                if (nSelected > 1)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}

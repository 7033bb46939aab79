/*
 * Lets the user choose how a ContourableGeometry gets its elevation: from its own source, from a
 * constant value, or by draping it over one of the geometry's available surfaces. The constructor
 * copies the geometry's current settings into the controls. The radio-button handler enables only
 * the input that belongs to the checked option. OK writes the constant, the selected surface and
 * the chosen source back to the geometry, calls ApplyElevation, and then sets DialogResult. The
 * geometry is held in m_geometry from construction onward and is changed only by the OK handler.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.SceneViewerModule.Geometries;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    /// <summary>
    /// Elevation selection form for <see cref="ContourableGeometry"/>s.
    /// </summary>
    public partial class ElevationForm : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="geometry">The geometry for which the elevation parameters are being set.</param>
        public ElevationForm(ContourableGeometry geometry)
        {
            InitializeComponent();
            m_geometry = geometry;
            // The source option can only be picked when the geometry reports that it supports
            // source elevation.
            radioButtonUseSource.Enabled = m_geometry.SupportsSourceElevation;
            // The range is widened to the full decimal span before Value is assigned, because
            // NumericUpDown throws when a value falls outside Minimum..Maximum. Assigning a
            // different Value raises ValueChanged, and that handler sets DecimalPlaces to match
            // the value.
            numericUpDownElevation.Minimum = decimal.MinValue;
            numericUpDownElevation.Maximum = decimal.MaxValue;
            numericUpDownElevation.Value = (decimal) m_geometry.ConstantElevationValue;
            // At most one of the three radio buttons is checked here; if the geometry's
            // ElevationSource matches none of them, none is checked and OK keeps the existing
            // source.
            radioButtonUseSource.Checked = (m_geometry.ElevationSource == ElevationSource.FromSource);
            radioButtonConstant.Checked = (m_geometry.ElevationSource == ElevationSource.Constant);
            radioButtonDrape.Checked = (m_geometry.ElevationSource == ElevationSource.FromSurface);

            // Each surface object itself is added to the list, so SelectedItem can later be cast
            // back to SurfaceGeometry. A surface is selected when its SourceFilePath matches the
            // draped surface's path, ignoring case. If several surfaces match, the last one stays
            // selected.
            foreach(SurfaceGeometry surface in m_geometry.AvailableSurfaces)
            {
                listBoxSurfaces.Items.Add(surface);
                if (m_geometry.DrapedSurface != null && surface.SourceFilePath.Equals(m_geometry.DrapedSurface.SourceFilePath, 
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    listBoxSurfaces.SelectedItem = surface;
                }
            }
            // When there are no surfaces, the drape option is disabled and a placeholder string is
            // added instead. The placeholder is not a SurfaceGeometry, so the "as" casts later
            // yield null for it. When there are surfaces but none matched, the first one is
            // selected.
            if (listBoxSurfaces.Items.Count == 0)
            {
                radioButtonDrape.Enabled = false;
                listBoxSurfaces.Items.Add(Properties.Resources.NoSurfacesForDraping);
            }
            else if (listBoxSurfaces.SelectedIndex < 0)
            {
                listBoxSurfaces.SelectedIndex = 0;
            }
        }

        #region OVERRIDE
        /// <summary>
        /// Disposes the components container, which holds the button strip manager created with it
        /// in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region PROPERTIES

        /// <summary>
        /// Returns if the surface option has been selected or not.
        /// </summary>
        public bool SurfaceSelected
        {
            get
            {
                return (radioButtonDrape.Checked);
            }
        }

        /// <summary>
        /// Gets the user-specified constant elevation.
        /// </summary>
        public double ConstantElevation
        {
            get
            {
                return Convert.ToDouble(numericUpDownElevation.Value);
            }
        }

        /// <summary>
        /// Gets the selected surface to use for draping.
        /// </summary>
        public SurfaceGeometry SelectedSurface
        {
            get
            {
                // Yields null when nothing is selected or when the list holds only the no-surfaces
                // placeholder.
                return (listBoxSurfaces.SelectedItem as SurfaceGeometry);
            }
        }

        #endregion

        /// <summary>
        /// Sets DecimalPlaces to the number of digits after the separator in the current value's
        /// text, so the value is shown without rounding. For example, 12.375 formats as "12.375":
        /// the separator is at index 2 and the length is 6, so 6 - 2 - 1 = 3 places. A value of 40
        /// has no separator and gets 0. Both the formatting and the separator come from the current
        /// culture.
        /// </summary>
        private void SetDecimalPlaces()
        {
            string decimalPortion = numericUpDownElevation.Value.ToString();
            int indexOfSeparator = decimalPortion.IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            if (indexOfSeparator > -1)
            {
                numericUpDownElevation.DecimalPlaces = (decimalPortion.Length - indexOfSeparator) - 1;
            }
            else
            {
                numericUpDownElevation.DecimalPlaces = 0;
            } 
        }

        /// <summary>
        /// Only the use-source and constant buttons are wired to this handler. Checking drape
        /// unchecks whichever of them was checked, which fires this handler and updates the enabled
        /// state.
        /// </summary>
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                numericUpDownElevation.Enabled = radioButtonConstant.Checked;
                listBoxSurfaces.Enabled = radioButtonDrape.Checked;
            }
            catch(Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The constant and the surface are written whatever option is checked, so both values are
        /// kept even when they go unused. ElevationSource changes only if one of the radio buttons
        /// is checked. Because ApplyElevation runs before DialogResult is set, an exception from it
        /// is shown to the user and the form stays open.
        /// </summary>
        private void DialogButtonStripManager1_OkClicked(object sender, EventArgs e)
        {
            try
            {
                m_geometry.ConstantElevationValue = Convert.ToDouble(numericUpDownElevation.Value);
                m_geometry.DrapedSurface = (listBoxSurfaces.SelectedItem as SurfaceGeometry);
                if (radioButtonUseSource.Checked)
                {
                    m_geometry.ElevationSource = ElevationSource.FromSource;
                }
                else if(radioButtonConstant.Checked)
                {
                    m_geometry.ElevationSource = ElevationSource.Constant;
                }
                else if (radioButtonDrape.Checked)
                {
                    m_geometry.ElevationSource = ElevationSource.FromSurface;
                }

                m_geometry.ApplyElevation();
                this.DialogResult = DialogResult.OK;
            }
            catch(Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Leaves the geometry untouched; setting DialogResult closes a modally shown form.
        /// </summary>
        private void DialogButtonStripManager1_CancelClicked(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
            }
            catch(Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Set once in the constructor, which also reads it to fill the controls; only the OK
        /// handler writes to it.
        /// </summary>
        private GALMETRA.DataManagement.SceneViewerModule.Geometries.ContourableGeometry m_geometry;

        private void NumericUpDownElevation_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                this.SetDecimalPlaces();
            }
            catch(Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

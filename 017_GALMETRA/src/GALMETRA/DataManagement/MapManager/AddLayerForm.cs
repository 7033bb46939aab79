/*
 * Lets the user pick one kind of map layer and hands it to the IMapViewer given to the
 * constructor. Checking a radio button leads to UpdateControls, which shows the sample-set picker,
 * the query picker or the tile-server panel to match the checked option. The Load handler fills
 * the tile-server list, builds the query tree and hides options whose services are unavailable.
 * Add calls one viewer method for the checked option and sets no DialogResult, while Close sets
 * Cancel. Every event handler catches exceptions and reports them through
 * Messaging.LogAndShowErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.MapManager.Properties;

namespace GALMETRA.DataManagement.MapManager
{
    // The 007 namespace GALMETRA.DataManagement.Resources would hide this module's resources.
    using Resources = GALMETRA.DataManagement.MapManager.Properties.Resources;

    public partial class AddLayerForm : Form
    {
        /// <summary>
        /// Target of every Add call; set once in the constructor and never replaced.
        /// </summary>
        private IMapViewer m_mapViewer;

        public AddLayerForm(IMapViewer mapViewer)
        {
            m_mapViewer = mapViewer;
            InitializeComponent();
            // Runs after InitializeComponent because the radio button does not exist before it;
            // the tile-server option stays hidden unless the override setting enables it.
            radioButtonTileServer.Visible = GALMETRA.DataManagement.Core.OverrideSettings.TileServerFeatureEnabled;
        }

        private void ButtonClose_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Setting DialogResult on a form shown modally closes it with Cancel.
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonStationGroup_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // CheckedChanged fires on both the button being unchecked and the one being
                // checked; returning on the unchecked side leaves the refresh to the newly checked
                // button's handler.
                if (!radioButtonStationGroup.Checked)
                {
                    return;
                }
                UpdateControls();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonQuery_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Visibility is set before the early return, so unchecking Query hides the picker
                // here whichever order the two CheckedChanged events arrive in.
                queryPicker.Visible = radioButtonQuery.Checked;
                if (!radioButtonQuery.Checked)
                {
                    return;
                }
                UpdateControls();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonShapeFile_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (!radioButtonShapeFile.Checked)
                {
                    return;
                }
                UpdateControls();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonImage_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (!radioButtonImage.Checked)
                {
                    return;
                }
                UpdateControls();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonSurface_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (!radioButtonSurface.Checked)
                {
                    return;
                }
                UpdateControls();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonTileServer_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (!radioButtonTileServer.Checked)
                {
                    return;
                }
                UpdateControls();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonCrossSection_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (!radioButtonCrossSection.Checked)
                {
                    return;
                }
                UpdateControls();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UpdateControls()
        {
            // Hides every optional panel first and then shows at most one of them. Shape file,
            // image, surface and cross-section options show none. Example: moving from Query to
            // Tile server hides queryPicker and sampleSetPicker and shows panelTileServer.
            queryPicker.Visible = false;
            sampleSetPicker.Visible = false;
            panelTileServer.Visible = radioButtonTileServer.Checked;
            if (radioButtonStationGroup.Checked)
            {
                sampleSetPicker.Visible = true;
                // The designer docks the pickers differently; Fill makes the visible one take the
                // space left between the radio buttons and the bottom note.
                sampleSetPicker.Dock = DockStyle.Fill;
            }
            else if (radioButtonQuery.Checked)
            {
                queryPicker.Visible = true;
                queryPicker.Dock = DockStyle.Fill;
            }
        }

        private void NewLayerForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The entries are resource strings, and the chosen string itself is what
                // ButtonAdd_Click passes to AddTileLayer.
                comboBoxServers.Items.AddRange(new object[]
                {
                    Resources.TileServerOpenStreet,
                    Resources.TileServerOpenStreetTopoMap,
                    Resources.TileServerOpenStreetToner,
                    Resources.TileServerOpenStreetBlackWhite,
                    Resources.TileServerOpenStreetNoLabels,
                    Resources.TileServerOpenStreetHumanitarian,
                    Resources.TileServerBingStreet,
                    Resources.TileServerBingAerial
                });
                // Setting the index raises SelectedIndexChanged, so the custom-server panel gets
                // its visibility from the first entry; this needs the list filled just above.
                comboBoxServers.SelectedIndex = 0;
                LoadQueries();
                radioButtonCrossSection.Visible = GALMETRA.DataManagement.Core.Services.ModuleServices.CrossSections.ViewerAvailable;
                // Without the chemistry feature, only the option's label changes; the picker keeps
                // its designer settings.
                if (!GALMETRA.DataManagement.Core.Licensing.Instance.ChemistryFeatureAvailable())
                {
                    radioButtonStationGroup.Text = Resources.StationGroup;
                }
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void LoadQueries()
        {
            // With no query editor, the Query option is hidden and the tree is not built.
            if (!GALMETRA.DataManagement.Core.Services.BaseServices.Queries.EditorAvailable)
            {
                radioButtonQuery.Visible = false;
                return;
            }
            var queries = GALMETRA.DataManagement.Core.Services.BaseServices.Queries.GetQueriesList();
            List<string> requiredFields = new List<string>();
            // Keeps the names of designed queries whose design displays both the station X and the
            // station Y field, then passes those names with true to BuildTree.
            foreach (GALMETRA.DataManagement.Core.IQueryRecord queryRecord in queries)
            {
                if (queryRecord.IsDesigned &&
                    queryRecord.Design.FieldIsDisplayed(GALMETRA.DataManagement.Core.Data.KnownFields.Station.X) &&
                    queryRecord.Design.FieldIsDisplayed(GALMETRA.DataManagement.Core.Data.KnownFields.Station.Y))
                {
                    requiredFields.Add(queryRecord.Name);
                }
            }
            queryPicker.BuildTree(true, requiredFields);
        }

        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Radio buttons in one container exclude each other, so at most one of these calls
                // runs per click, although Station group stands outside the else-if chain.
                if (radioButtonStationGroup.Checked)
                {
                    m_mapViewer.AddStationGroup(sampleSetPicker.SelectedSampleSet, null);
                }
                if (radioButtonQuery.Checked)
                {
                    // The as cast gives null when QueryRecord is not an IQueryRecord, and null is
                    // then what AddQuery receives.
                    m_mapViewer.AddQuery(queryPicker.Query.QueryRecord as GALMETRA.DataManagement.Core.IQueryRecord, null);
                }
                else if (radioButtonShapeFile.Checked)
                {
                    m_mapViewer.AddFeatureLayer();
                }
                else if (radioButtonImage.Checked)
                {
                    m_mapViewer.AddImageLayer();
                }
                else if (radioButtonSurface.Checked)
                {
                    m_mapViewer.AddColorShadeLayer(null);
                }
                else if (radioButtonTileServer.Checked)
                {
                    // SelectedItem was set to index 0 on load, so this uses the display text of
                    // whichever server entry is selected.
                    m_mapViewer.AddTileLayer(comboBoxServers.SelectedItem.ToString(), null);
                }
                else if (radioButtonCrossSection.Checked)
                {
                    m_mapViewer.AddCrossSection(null);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxServers_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The custom-server panel is shown only when the selected text equals the
                // TileServerCustom resource string.
                panelCustomServer.Visible = (comboBoxServers.SelectedItem.ToString().Equals(Resources.TileServerCustom));
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

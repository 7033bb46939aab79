/*
 * Provides a wizard step where the user chooses how imported image files are tied to stations and
 * where they are stored, checks that choice, and passes the work to ConfigureImagesPresenter. Two
 * scenario radio buttons switch between two configuration group boxes that share one location: the
 * front one is the visible panel. The presenter is only created in OnLoad, so PerformValidation,
 * StartAction and the browse handler expect the control to have loaded. The file list travels
 * through Parameters["ImagePathList"], and validation may replace it before StartAction reads it.
 * The control also resolves ambiguous station matches by showing a picker dialog.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.ImportData.Properties;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.ImportData.Views
{
    public partial class ConfigureImages : WizardUserControl, IConfigureImages, IStationDisambiguator
    {

        #region Attributes
        /// <summary>
        /// Null until OnLoad runs; disposed together with the designer components in Dispose.
        /// </summary>
        ConfigureImagesPresenter _presenter;
        #endregion

        #region Constructor
        
        public ConfigureImages()
        {
            InitializeComponent();
            radioButtonPerImageName.Checked = true; //Default
            // Both configuration group boxes sit at the same point, so bringing one to the front
            // is what shows it; the per-name panel goes first to match the default scenario.
            groupBoxConfigOnePicturePerStation.BringToFront();
            // SelectedValue then returns each station's ID, which StartAction converts to an int;
            // the list shows the Name.
            comboBoxStations.ValueMember = "ID";
            comboBoxStations.DisplayMember = "Name";
        }

        #endregion

        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            _presenter = new ConfigureImagesPresenter();
            // The view is assigned before OnViewReady so the presenter can already call back into
            // this control.
            _presenter.View = this;
            _presenter.OnViewReady();
            // Calling the base last raises the Load event only after the presenter exists.
            base.OnLoad(e);
        }

        public override string Title
        {
            get
            {
                return labelSteps.Text;
            }
        }

        public override void UpdateView() 
        {
            base.UpdateView();
        }
        
        public override void StartAction()
        {
            // Stays false when per-station mode has no selected station, so FinishAction still
            // runs but reports failure.
            bool IsResultSuccessful = false;
            var FilePathlist = Parameters["ImagePathList"] as List<string>;

            if (IsPerSelectedStation)
            {
                if (comboBoxStations.SelectedIndex >=0)
                {
                    int selectedStationID = Convert.ToInt32(comboBoxStations.SelectedValue);
                    IsResultSuccessful = _presenter.ImportImagesOfStation(selectedStationID, FilePathlist);
                }
            }
            else if (IsPerImageName)
            {
                IsResultSuccessful = _presenter.ImportImagesPerFileName(FilePathlist);
            }

            if (IsResultSuccessful)
            {
                // The count is taken from the list validation may have rewritten, e.g. three files
                // left after validation gives a count of 3.
                Messaging.ShowInformationMessage(string.Format(Resources.ImageSuccessfullyImported, FilePathlist.Count));
            }
            FinishAction(IsResultSuccessful);
        }

        /// <summary>
        /// Check if the required Parameters are set
        /// </summary>
        /// <returns>True if all the parameters are set</returns>
        public override bool PerformValidation()
        {
            // The as-cast gives null both when no files were chosen and when the entry is not a
            // List<string>.
            var filepathlist = Parameters["ImagePathList"] as List<string>;
            if (filepathlist == null)
            {
                Messaging.ShowWarningMessage(Resources.SelectFilesBeforeProceeding);
                return false;
            }

            if (IsPerImageName)
            {
                if (string.IsNullOrWhiteSpace(textBoxField.Text))
                {
                    Messaging.ShowWarningMessage(Resources.FieldNotSelected);
                    return false;
                }

                string errorMessage;
                // The list is passed by ref and may come back changed; this control goes in as the
                // IStationDisambiguator so the presenter can ask the user to pick between
                // ambiguous stations.
                if (!_presenter.IsValidFileName(ref filepathlist, out errorMessage, this))
                {
                    Messaging.ShowErrorMessage(errorMessage);
                    return false;
                }
                else
                    Parameters["ImagePathList"] = filepathlist;

            }
            else if (IsPerSelectedStation)
            {
                if (comboBoxStations.SelectedIndex < 0)
                {
                    Messaging.ShowErrorMessage(Resources.NoStationSelected);
                    return false;
                }

                // The browse handler writes the same URI into both text boxes, so this checks the
                // same selection as the per-name branch.
                if (string.IsNullOrWhiteSpace(textBoxTable.Text))
                {
                    Messaging.ShowWarningMessage(Resources.FieldNotSelected);
                    return false;
                }

            }

            //All Good!
            return true;
        }
        #endregion

        #region Events
        /// <summary>
        /// Handles both browse buttons. An empty URI leaves the earlier selection and its warnings
        /// as they were.
        /// </summary>
        private void ButtonSelectField_Click(object sender, EventArgs e)
        {
            try
            {
                string FieldUri = _presenter.PromptUserForField();

                if (string.IsNullOrWhiteSpace(FieldUri))
                    return;

                // clear
                labelWarning.Text = "";
                labelObeservation.Text = "";

                // update labels
                textBoxField.Text = FieldUri;
                textBoxTable.Text = textBoxField.Text;

                if (!string.IsNullOrWhiteSpace(textBoxField.Text))
                {
                    // Both warning labels get the same text, so the message stays correct
                    // whichever panel is in front.
                    if (_presenter.IsStationTableSelected)
                    {
                        labelWarning.Text = Resources.StationTableSelected;
                        labelObeservation.Text = Resources.StationTableSelected;
                    }
                    else
                    {
                        labelWarning.Text = Resources.OneRowPerImage;
                        labelObeservation.Text = Resources.OneRowPerImage;
                    }
                }
            }
            catch (ArgumentException ax)
            {
                // Argument errors show their own message; any other exception goes through the
                // logging path.
                Messaging.ShowErrorMessage(ax, ax.Message);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonOnePicturePerStation_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                groupBoxConfigOnePicturePerStation.BringToFront();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonMultiplePictureOneStation_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                groupBoxConfigurationMultipleImagesOneStation.BringToFront();

                // The station list is loaded the first time this panel is shown; after that only
                // the refresh button reloads it.
                if (comboBoxStations.DataSource == null)
                {
                    //Only call refresh if the data source is empty
                    ButtonRefresh_Click(sender, e);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                var rootStationGroup = BaseServices.Stations.AllStationsGroup;
                // Replacing the DataSource rebinds the combo box, so its current selection may
                // change.
                comboBoxStations.DataSource = BaseServices.Stations.GetGroupStationsData(rootStationGroup, false); 
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }

        }
        #endregion

        #region Properties
        /// <summary>
        /// These radio buttons share a container, so setting one to true unchecks its partner.
        /// </summary>
        public bool IsImportUsingStationID
        {
            get
            {
                return radioButtonByStationID.Checked;
            }
            set
            {
                radioButtonByStationID.Checked = value;
            }
        }

        public bool IsImportUsingStationName
        {
            get
            {
                return radioButtonStationName.Checked;
            }
            set
            {
                radioButtonStationName.Checked = value;
            }
        }
        public bool IsPerSelectedStation
        {
            get
            {
                return radioButtonMultiplePictureOneStation.Checked;
            }
            set
            {
                radioButtonMultiplePictureOneStation.Checked = value;
            }
        }

        public bool IsPerImageName
        {
            get
            {
                return radioButtonPerImageName.Checked;
            }
            set
            {
                radioButtonPerImageName.Checked = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns the station the user picked, or null when the dialog ends with anything other
        /// than OK; the form is disposed either way.
        /// </summary>
        public IStation GetUnambiguousStation(List<IStation> ambiguousStations)
        {
            using (var picker = new AmbiguousDataPickerForm())
            {
                picker.SetDataSource(ambiguousStations);
                if (picker.ShowDialog() == DialogResult.OK)
                {
                    return picker.GetSelectedRow<IStation>();
                }
            }
            return null;
        }
        
    }
}
#pragma warning restore 1591

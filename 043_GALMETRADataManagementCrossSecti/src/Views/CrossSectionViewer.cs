/*
 * Hosts the cross-section editor: it loads a cross section into a drawing panel, a topology panel
 * and an interpretation combo box, and turns toolbar clicks, shortcut keys and the mouse wheel
 * into calls on the drawing panel. Selections raised by the panels are routed to one of four side
 * editors, and only one of them is shown at a time. Any edit calls MakeDirty, which sets a shared
 * flag. That flag adds the asterisk to the title and triggers the save prompts on close and before
 * printing. OpenCrossSection must run before any handler that reads m_data, because the
 * constructor leaves it unset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using GALMETRA.DataManagement.CrossSectionViewer.Services;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.CrossSectionViewer.Views.Editors;
using GALMETRA.DataManagement.WellProfiles.Services;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Interface;
using PrintReady;
using GALMETRA.Common.Controls;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    public partial class CrossSectionViewer : UserControl, ICrossSectionViewer, ILocationTracker, ICanCloseView
    {
        #region Private variables

        /// <summary>
        /// View data for the open cross section. Its SourceData holds stations, interpretations and
        /// intersections, and it is the same object given to crossSectionPanel.SourceData, so
        /// changes made through either reference are seen by both.
        /// </summary>
        CrossSectionViewData m_data;
        /// <summary>
        /// Dirty flag. When true, UpdateTitle appends "*", and CanCloseView and the PowerPoint
        /// export ask before going on. SaveCrossSection and a "No" answer in CanCloseView are the
        /// only places that clear it.
        /// </summary>
        bool m_hasChanges;
        /// <summary>
        /// Name shown in the title and written to CurrentCrossSection.Name on the next save. A
        /// rename changes only this field, so the stored name stays as it was until
        /// SaveCrossSection runs.
        /// </summary>
        string m_newName;

        /// <summary>
        /// Toolbar buttons that select an exclusive interaction mode. UpdateToolButtons keeps at
        /// most one of them checked.
        /// </summary>
        List<ToolStripButton> m_toolButtons;
        /// <summary>
        /// Editors that can occupy the left panel. ActivateEditor hides every entry here except the
        /// one being shown.
        /// </summary>
        List<Control> m_editorPanels;
        
        SimpleObjectEditor m_objectEditor;
        PolygonEditor m_polygonEditor;
        WellEditor m_wellEditor;
        IntersectionEditor m_intersectionEditor;

        CrossSectionViewerPresenter m_presenter;

        #endregion

        #region Public properties

        /// <summary>
        /// The cross section being edited. For a legacy file this is the converted object returned
        /// by the presenter, not the argument that was passed to OpenCrossSection.
        /// </summary>
        public ICrossSection CurrentCrossSection { get; private set; }

        /// <summary>
        /// The interpretation chosen in the combo box. The "as" cast yields null when nothing is
        /// selected.
        /// </summary>
        IInterpretation SelectedInterpretation
        {
            get
            {
                return this.comboBoxInterpretation.SelectedItem as IInterpretation;
            }
        }

        public bool ShowIntersections
        {
            get { return this.crossSectionPanel.ShowIntersections; }
            set { this.crossSectionPanel.ShowIntersections = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The steps run in a fixed order. InitializeComponent creates the controls that the
        /// tool-button list refers to, and the editors and presenter are built last so that they
        /// receive a fully wired viewer.
        /// </summary>
        public CrossSectionViewer()
        {
            InitializeComponent();
            // The wheel handler is attached to the whole user control, so each event is mapped
            // into panel coordinates before zooming.
            this.MouseWheel += new MouseEventHandler(CrossSectionViewer_MouseWheel);
            // Gives the panel a back-reference to this viewer.
            this.crossSectionPanel.ParentViewer = this;
            this.m_toolButtons = new List<ToolStripButton>() 
            { 
                buttonPickMode, 
                buttonInsertNode,
                buttonAddEdge,
                buttonDeleteNode,
                buttonMergePolygons,
                buttonPan,
                buttonZoomTo
            };
            LoadEditors();
            this.m_presenter = new CrossSectionViewerPresenter(this);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates each editor once, passing this viewer to it. None is added to panelEditor here;
        /// ActivateEditor adds each one the first time it is shown.
        /// </summary>
        private void LoadEditors()
        {
            m_objectEditor = new SimpleObjectEditor(this);
            m_polygonEditor = new PolygonEditor(this);
            m_wellEditor = new WellEditor(this);
            this.m_intersectionEditor = new IntersectionEditor(this);
            this.m_editorPanels = new List<Control>() { m_objectEditor, m_polygonEditor, m_wellEditor, this.m_intersectionEditor };
        }

        /// <summary>
        /// Zooms at the cursor. A positive wheel delta calls ZoomTo at that point, and zero or a
        /// negative delta calls ZoomFrom.
        /// </summary>
        void CrossSectionViewer_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                // e.Location is relative to this control, so it goes through screen coordinates to
                // reach panel client coordinates. For example, with the panel 242 px from this
                // control's left edge, a wheel event at X 300 becomes panel X 58.
                Point screenPoint = this.PointToScreen(e.Location);
                Point clientPoint = this.crossSectionPanel.PointToClient(screenPoint);

                // Wheel events outside the panel's bounds are ignored, so scrolling over the
                // toolbar or the editor panel does not zoom.
                if (clientPoint.X < 0 || clientPoint.X > this.crossSectionPanel.Width ||
                    clientPoint.Y < 0 || clientPoint.Y > this.crossSectionPanel.Height)
                {
                    return;
                }

                if (e.Delta > 0)
                {
                    this.crossSectionPanel.ZoomTo(clientPoint);
                }
                else
                {
                    this.crossSectionPanel.ZoomFrom(clientPoint);
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Loads a cross section into every part of the view and sets the initial mode and vertical
        /// exaggeration. The data must contain at least one interpretation, because index 0 is
        /// selected without a check and an empty list would throw.
        /// </summary>
        public void OpenCrossSection(ICrossSection crossSection)
        {
            if (crossSection is ICrossSectionFile) // Opening legacy file
            {
                this.CurrentCrossSection = m_presenter.ConvertLegacyCrossSectionFile(crossSection);
            }
            else
            {
                this.CurrentCrossSection = crossSection;
            }

            // A cross section that has never been saved starts dirty, so closing it prompts for a
            // save.
            if (this.CurrentCrossSection.IsNew)
            {
                m_hasChanges = true;
            }

            m_newName = this.CurrentCrossSection.Name;
            this.UpdateTitle();

            // The panel and topology panel must have m_data before the interpretation list is
            // filled, because selecting index 0 runs ComboBoxInterpretation_SelectedIndexChanged,
            // and that handler uses crossSectionPanel.SourceData.
            m_data = m_presenter.GetCrossSectionData(crossSection);
            this.crossSectionPanel.SourceData = m_data;
            // The axes as the project settings give them (the service reloads open viewers on save).
            ReloadViewerSettings(true);
            this.topologyPanel.Data = m_data.SourceData;
            topologyPanel.UpdateData();
            this.comboBoxInterpretation.Items.Clear();
            this.comboBoxInterpretation.Items.AddRange(m_data.SourceData.Interpretations.ToArray());
            comboBoxInterpretation.SelectedIndex = 0;
            // Checks the pick button directly instead of going through UpdateToolButtons; the
            // other mode buttons are not unchecked here.
            this.buttonPickMode.Checked = true;
            this.crossSectionPanel.EnterPickMode();

            // The computed exaggeration is clamped to the spinner's range of 0.1 to 100. For
            // example, an automatic value of 250 becomes 100, and 0.05 becomes 0.1.
            decimal autoVerticalExaggeration = Convert.ToDecimal(this.crossSectionPanel.CalculateAutoExaggeration());
            upDownExaggeration.Value = Convert.ToDecimal(Math.Max(Math.Min(autoVerticalExaggeration, upDownExaggeration.Maximum), upDownExaggeration.Minimum));
        }

        /// <summary>
        /// Writes the title to the parent control as "&lt;cross section label&gt; - &lt;name&gt;",
        /// with "*" added when there are unsaved changes. The viewer must already have a Parent.
        /// </summary>
        public void UpdateTitle()
        {
            this.Parent.Text = string.Format("{0} - {1}", Properties.Resources.CrossSection, m_newName);

            if (m_hasChanges)
            {
                this.Parent.Text += "*";
            }
        }

        /// <summary>
        /// Returns the names of every interpretation except the one selected, and this list is
        /// passed to InterpretationForm. An interpretation whose name equals the selected one's
        /// name is still included, because the comparison is by reference.
        /// </summary>
        public List<string> GetInterpretationNames()
        {
            List<string> names = new List<string>();

            foreach (IInterpretation interpretation in m_data.SourceData.Interpretations)
            {
                if (interpretation != SelectedInterpretation)
                {
                    names.Add(interpretation.Name);
                }
            }

            return names;
        }
        #endregion

        #region ICanCloseView Members

        /// <summary>
        /// Returns true when the view may close. Yes saves first, No discards the changes by
        /// clearing the flag, and Cancel, or any other result, keeps the view open.
        /// </summary>
        public bool CanCloseView()
        {
            if (!m_hasChanges)
            {
                return true;
            }

            DialogResult result = Messaging.ShowYesNoCancelMessage(
                string.Format(
                    Properties.Resources.SaveChangesConfirmation, m_newName), false);

            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                SaveCrossSection();
                return true;
            }
            else if (result == DialogResult.No)
            {
                m_hasChanges = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A cross section that has never been saved first offers the rename dialog. If that dialog
        /// is cancelled, the current m_newName is kept and the save still goes ahead.
        /// </summary>
        private void SaveCrossSection()
        {
            if (this.CurrentCrossSection.IsNew)
            {
                string newName = string.Empty;

                if (RenameCrossSection(out newName))
                {
                    m_newName = newName;
                }
            }

            this.CurrentCrossSection.Name = m_newName;
            // The name must be assigned before this call so that the service stores the pending
            // rename along with the data.
            CrossSectionService.Instance.SaveCrossSection(this.CurrentCrossSection, m_data.SourceData);
            m_hasChanges = false;
            UpdateTitle();
        }

        /// <summary>
        /// Shows the name dialog and returns true only when it closes with OK. newName is filled in
        /// even when the dialog is cancelled, so callers use it only on a true result. Any
        /// exception is logged and treated as cancelled.
        /// </summary>
        private bool RenameCrossSection(out string newName)
        {
            newName = null;

            try
            {
                List<string> restrictedNames = new List<string>();

                // Collects the names of all other stored cross sections as forbidden values. The
                // current stored name is left out, so keeping the same name passes validation.
                foreach (ICrossSection crossSection in CrossSectionService.Instance.GetCrossSections())
                {
                    if (!crossSection.Name.Equals(this.CurrentCrossSection.Name))
                    {
                        restrictedNames.Add(crossSection.Name);
                    }
                }

                using (InputBox dialog = new InputBox(CoreServices.Help))
                {
                    dialog.Text = Properties.Resources.inputBoxTitleForRenameCrossSection;
                    dialog.DescriptionText = Properties.Resources.inputBoxDescriptionText;
                    dialog.ValueRequiredErrorMessage = Properties.Resources.errMsgNameCannotBeEmpty;
                    dialog.RestrictedValuesErrorMessage = Properties.Resources.errMsgNameAlreadyExists;
                    dialog.RestrictedValues = restrictedNames;
                    dialog.HelpTopicName = "Cross_Section_Editor.htm";
                    dialog.TextMaxLength = 50;
                    dialog.Value = m_newName;
                    dialog.ShowDialog();
                    newName = dialog.Value;
                    return dialog.DialogResult == DialogResult.OK;
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
                return false;
            }
        }

        /// <summary>
        /// Called after any edit. It sets the dirty flag and refreshes the title so that the
        /// asterisk appears.
        /// </summary>
        public void MakeDirty()
        {
            m_hasChanges = true;
            UpdateTitle();
        }

        public void RefreshView()
        {
            this.crossSectionPanel.Invalidate();
        }

        #endregion

        #region Events

        /// <summary>
        /// Asks for confirmation, then runs automatic interpretation on the selected
        /// interpretation, passing the flags true and false, and repaints.
        /// </summary>
        private void ToolStripButtonGenerate_Click(object sender, EventArgs e)
        {
            try
            {
                if (Messaging.ShowYesNoMessage(Properties.Resources.ConfirmAutoGeneration, false) != DialogResult.Yes)
                {
                    return;
                }

                if (this.crossSectionPanel.SourceData != null)
                {
                    this.crossSectionPanel.SourceData.AutoInterpret(this.SelectedInterpretation, true, false);
                }

                this.crossSectionPanel.Invalidate();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonShowLines_Click(object sender, EventArgs e)
        {
            try
            {
                this.crossSectionPanel.ShowLines = !this.crossSectionPanel.ShowLines;
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonShowWells_Click(object sender, EventArgs e)
        {
            try
            {
                this.crossSectionPanel.ShowWells = !this.crossSectionPanel.ShowWells;
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Opens the station picker with the current stations. On OK the station list is rebuilt
        /// from the picker's result, and then the section line and the view data are recomputed.
        /// </summary>
        private void ToolStripButtonStations_Click(object sender, EventArgs e)
        {
            try
            {
                using (var selectedStationsForm = new SelectedStationsForm())
                {
                    List<Core.IStation> stations = new List<Core.IStation>();

                    foreach (ICrossSectionStation station in m_data.SourceData.Stations)
                    {
                        stations.Add(station.Station);
                    }

                    selectedStationsForm.SelectedStations = stations;

                    if (selectedStationsForm.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    // The list is cleared and refilled through AddStation, so the order the picker
                    // returns becomes the station order. Stations the picker keeps are added again
                    // through AddStation, not carried over as they were.
                    m_data.SourceData.Stations.Clear();

                    foreach (Core.IStation station in selectedStationsForm.SelectedStations)
                    {
                        m_data.SourceData.AddStation(station);
                    }

                    // The line is updated before the general Update, so the data is recomputed
                    // against the new station path.
                    m_data.UpdateCrossSectionLine();
                    m_data.Update();
                }

                this.crossSectionPanel.Invalidate();
                this.topologyPanel.UpdateData();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonDeleteNode_Click(object sender, EventArgs e)
        {
            try
            {
                if (UpdateToolButtons(this.buttonDeleteNode))
                {
                    this.crossSectionPanel.EnterDeleteNodeMode();
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonNewInterpretation_Click(object sender, EventArgs e)
        {
            try
            {
                this.CreateNewInterpretation();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Refuses to delete the last interpretation, because the rest of the view always expects
        /// one to be selected. After a confirmed delete the combo box is rebuilt and index 0 is
        /// selected, which makes that interpretation active through the SelectedIndexChanged
        /// handler.
        /// </summary>
        private void ButtonDeleteInterpretation_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_data.SourceData.Interpretations.Count() <= 1)
                {
                    Messaging.ShowInformationMessage(Properties.Resources.CannotDeleteLastInterpretation);
                    return;
                }

                if (Messaging.ShowYesNoMessage(
                    string.Format(
                    Properties.Resources.ConfirmDeleteInterpretation, this.comboBoxInterpretation.Text), false)
                    == System.Windows.Forms.DialogResult.Yes)
                {
                    this.crossSectionPanel.SourceData.SourceData.DeleteInterpretation(SelectedInterpretation);
                    this.comboBoxInterpretation.Items.Clear();
                    this.comboBoxInterpretation.Items.AddRange(m_data.SourceData.Interpretations.ToArray());
                    this.comboBoxInterpretation.SelectedIndex = 0;
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Switches the active interpretation on the data and on the panel, then recomputes
        /// intersections for it.
        /// </summary>
        private void ComboBoxInterpretation_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The polygon editor is hidden because the polygon it shows belongs to the
                // interpretation being left.
                this.m_polygonEditor.Visible = false;
                this.crossSectionPanel.SourceData.ActiveInterpretation = SelectedInterpretation;
                this.crossSectionPanel.SetActiveInterpretation(this.SelectedInterpretation);
                this.crossSectionPanel.SourceData.UpdateIntersections();
                this.crossSectionPanel.Invalidate();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Runs once the control is loaded. It collapses the lower split pane that holds the
        /// problems panel, and sets KeyPreview on the hosting form. ParentForm must not be null at
        /// this point.
        /// </summary>
        private void CrossSectionViewer_Load(object sender, EventArgs e)
        {
            try
            {
                this.splitContainer.Panel2Collapsed = true;
                this.ParentForm.KeyPreview = true;
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Exports the panel to the chosen file. The active station id is saved before the try
        /// block and restored in finally, so the highlight comes back after a success, a cancel or
        /// an error.
        /// </summary>
        private void ButtonExportToImage_Click(object sender, EventArgs e)
        {
            int currentActiveStation = this.crossSectionPanel.ActiveStationId;

            try
            {
                if (this.crossSectionPanel.SourceData == null)
                {
                    return;
                }

                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // Setting the id to -1 removes the active-station state from the exported image.
                this.crossSectionPanel.ActiveStationId = -1;

                // The extension chooses the format, ignoring case. ".EMF" is written as a vector
                // metafile, and any other extension, including ".bmp", goes to the bitmap writer.
                if (Path.GetExtension(saveFileDialog.FileName).Equals(".emf", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.crossSectionPanel.DrawToVectorFile(saveFileDialog.FileName);
                }
                else
                {
                    this.crossSectionPanel.DrawToBitmapFile(saveFileDialog.FileName);
                }

                Messaging.ShowLinkInfoMessageBox(string.Format(Properties.Resources.ImageSavedSuccessfully,
                                  Path.GetFileName(saveFileDialog.FileName)),
                    saveFileDialog.FileName,
                    "", CustomMessageBox.LinkType.CustomImage,
                    Properties.Resources.SaveAsImage, this.ParentForm);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
            finally
            {
                this.crossSectionPanel.ActiveStationId = currentActiveStation;
            }
        }

        /// <summary>
        /// A null polygon means the selection was cleared, so the polygon editor is hidden instead
        /// of being filled.
        /// </summary>
        private void CrossSectionPanel_PolygonSelected(object sender, PolygonSelectedEventArgs e)
        {
            try
            {
                if (e.Polygon == null)
                {
                    m_polygonEditor.Visible = false;
                    return;
                }

                this.m_polygonEditor.SetPolygon(e.Polygon, e.Interpretation);
                ActivateEditor(this.m_polygonEditor);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonAddPolygon_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Marks the view dirty and repaints after a property value changes.
        /// </summary>
        private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                this.MakeDirty();
                this.crossSectionPanel.Invalidate();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Applies the edit dialog's result to the selected interpretation. Textures from the
        /// dialog are added only when the interpretation has no ListId.
        /// </summary>
        private void ButtonEditInterpretation_Click(object sender, EventArgs e)
        {
            try
            {

                using (var interpretationForm = new InterpretationForm(SelectedInterpretation, GetInterpretationNames()))
                {
                    if (interpretationForm.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    SelectedInterpretation.Name = interpretationForm.InterpretationName;

                    if (SelectedInterpretation.ListId ==null)
                    {
                        foreach (Texture texture in interpretationForm.GetTextures())
                        {
                            SelectedInterpretation.AddTexture(texture);
                        }
                    }

                    // After the rebuild, the last item in the list is selected, whichever
                    // interpretation was the one edited.
                    this.comboBoxInterpretation.Items.Clear();
                    this.comboBoxInterpretation.Items.AddRange(m_data.SourceData.Interpretations.ToArray());
                    this.comboBoxInterpretation.SelectedIndex =
                        m_data.SourceData.Interpretations.Count() - 1;
                    this.MakeDirty();
                }
                
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ToolStripButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveCrossSection();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Stores a new name only when the dialog returns OK and the name differs from the saved
        /// name of CurrentCrossSection. The name is applied on the next save.
        /// </summary>
        private void ButtonRename_Click(object sender, EventArgs e)
        {
            try
            {
                string newName = string.Empty;

                if (!RenameCrossSection(out newName))
                {
                    return;
                }

                if (this.CurrentCrossSection.Name.Equals(newName))
                {
                    return;
                }

                m_newName = newName;
                MakeDirty();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Forwards the station chosen in the topology panel to the presenter.
        /// </summary>
        private void TopologyPanel_StationSelected(object sender, StationSelectedEventArgs e)
        {
            try
            {
                m_presenter.SelectStation(e.Station);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Highlights a station in both panels and opens the well editor on it. The call does
        /// nothing when station is null or when no station in this cross section has the same Id.
        /// </summary>
        public void SetActiveStation(Core.IStation station)
        {
            if (station == null)
            {
                return;
            }

            var crossSectionStation = m_data.SourceData.Stations.Where(item=>item.Station.Id.Equals(station.Id)).FirstOrDefault();

            if (crossSectionStation == null)
            {
                return;
            }

            this.crossSectionPanel.ActiveStationId = station.Id;
            this.topologyPanel.SetSelectedStation(station);
            m_wellEditor.SetStationList(m_data.SourceData.Stations, station);
            this.ActivateEditor(m_wellEditor);
            this.crossSectionPanel.Invalidate();
        }

        /// <summary>
        /// Any answer other than Yes to the save prompt, including No, cancels the export. So the
        /// PowerPoint form is opened only when the data is saved.
        /// </summary>
        private void ButtonPrintToPowerPoint_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_hasChanges)
                {
                    var result = Messaging.ShowYesNoCancelMessage(String.Format(Properties.Resources.SaveChangesConfirmation, m_newName), false);

                    if (result == DialogResult.Yes)
                    {
                        SaveCrossSection();
                    }
                    else
                    {
                        return;
                    }
                }

                // The image creator copies the panel's size, scaling, zoom and offsets, so the
                // output is rendered with the same framing the user sees on screen.
                ImageCreator imageCreator = new ImageCreator(this.crossSectionPanel.Width, this.crossSectionPanel.Height);
                imageCreator.AutoScale = this.crossSectionPanel.AutoScale;
                imageCreator.VerticalExaggeration = this.crossSectionPanel.VerticalExaggeration;
                imageCreator.Zoom = this.crossSectionPanel.Zoom;
                imageCreator.XOffset = this.crossSectionPanel.XOffset;
                imageCreator.YOffset = this.crossSectionPanel.YOffset;

                using (var form = new PrintToPowerPointForm(imageCreator, this.CurrentCrossSection))
                {
                    form.ShowDialog();    
                }               
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Reloads each station's well-profile template from the service and recomputes the labels
        /// and intersections.
        /// </summary>
        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (CrossSectionStation station in m_data.SourceData.Stations)
                {
                    // The anchor column is remembered by its index, not by reference, so the same
                    // position can be chosen again after the reload. With no profile or no anchor
                    // the index is 0.
                    int anchorColumnIndex = 0;

                    if (station.WellProfile != null && station.AnchorColumn != null)
                    {
                        anchorColumnIndex = station.WellProfile.Columns.IndexOf(station.AnchorColumn);
                    }

                    station.WellProfileTemplate = station.WellProfileTemplate == null ? null :
                        WellProfileService.Instance.GetTemplate(station.WellProfileTemplate.Id);

                    // The column is chosen again only when the index is in range. IndexOf returns
                    // -1 when the anchor is not in the columns, and in that case the anchor is
                    // left unchanged. For example, if index 2 was saved and three or more columns
                    // exist, Columns[2] becomes the anchor.
                    if (station.WellProfile != null && anchorColumnIndex >= 0 &&
                        anchorColumnIndex < station.WellProfile.Columns.Count)
                    {
                        station.AnchorColumn = station.WellProfile.Columns[anchorColumnIndex];
                    }

                    station.Label.UpdateValue();
                }

                m_data.UpdateIntersections();
                this.crossSectionPanel.Invalidate();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Sets the Id to -1 before calling SaveCrossSection.
        /// </summary>
        private void ButtonSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                CurrentCrossSection.Id = -1;
                SaveCrossSection();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Copies the active interpretation's geometry into a new interpretation. The copy runs
        /// only if CreateNewInterpretation changed the active interpretation; a cancelled dialog or
        /// an empty texture list leaves it unchanged, so nothing is copied.
        /// </summary>
        private void ButtonCopyInterpretation_Click(object sender, EventArgs e)
        {
            try
            {
                IInterpretation oldInterpretation = this.m_data.ActiveInterpretation;
                this.CreateNewInterpretation(oldInterpretation);

                if (oldInterpretation != this.m_data.ActiveInterpretation)
                {
                    // Maps each old node to a new node at the same X and Y, so edges and polygons
                    // can be rebuilt on the new nodes. Every node used by an edge or a polygon
                    // must appear in oldInterpretation.Nodes.
                    Dictionary<INode, INode> dictionary = new Dictionary<INode, INode>();

                    foreach (var node in oldInterpretation.Nodes)
                    {
                        dictionary.Add(node, new Node() { X = node.X, Y = node.Y });
                        this.m_data.ActiveInterpretation.AddNode(dictionary[node]);
                    }

                    foreach (var edge in oldInterpretation.Edges)
                    {
                        this.m_data.ActiveInterpretation.AddEdge(dictionary[edge.N1], dictionary[edge.N2]);
                    }

                    foreach (var polygon in oldInterpretation.Polygons)
                    {
                        List<INode> nodes = new List<INode>();

                        foreach (var node in polygon.Nodes)
                        {
                            nodes.Add(dictionary[node]);
                        }

                        // Each copied polygon gets the texture with id -1 by default. It keeps its
                        // original texture id only when both interpretations use the same ListId;
                        // with different lists, the old id may not exist in the new one.
                        ITexture texture = this.m_data.ActiveInterpretation.GetTextureById(-1);

                        if (oldInterpretation.ListId == this.m_data.ActiveInterpretation.ListId)
                        {
                            texture = this.m_data.ActiveInterpretation.GetTextureById(polygon.Texture.Id);
                        }

                        this.m_data.ActiveInterpretation.AddPolygon(nodes, texture);

                    }

                    this.crossSectionPanel.Invalidate();
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Opens the new-interpretation dialog, prefilled from copyFrom when one is given. It does
        /// nothing when the dialog is cancelled or returns no textures.
        /// </summary>
        private void CreateNewInterpretation(IInterpretation copyFrom = null)
        {
            using (var interpretationForm = new InterpretationForm(this.GetInterpretationNames()))
            {
                if (copyFrom != null)
                {
                    // The copied name is the source name, a space and the copy label, so the
                    // default name differs from the source name.
                    interpretationForm.InterpretationName = copyFrom.Name + " " + Properties.Resources.CopyLabel;
                    interpretationForm.LoadCustomTextures(copyFrom);
                    interpretationForm.SelectedListId = copyFrom.ListId;
                }

                if (interpretationForm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                List<Texture> textures = interpretationForm.GetTextures();

                if (textures.Count == 0)
                {
                    return;
                }

                // Textures are added one by one only when no ListId was chosen.
                IInterpretation interpretation = m_data.SourceData.AddInterpretation(interpretationForm.InterpretationName,interpretationForm.SelectedListId);

                if (interpretation.ListId == null)
                {
                    foreach (Texture texture in textures)
                    {
                        interpretation.AddTexture(texture);
                    }
                }

                this.comboBoxInterpretation.Items.Clear();
                this.comboBoxInterpretation.Items.AddRange(m_data.SourceData.Interpretations.ToArray());
                // Selecting the last item raises SelectedIndexChanged, which makes that item
                // active. ButtonCopyInterpretation_Click depends on this change to know that an
                // interpretation was created.
                this.comboBoxInterpretation.SelectedIndex = m_data.SourceData.Interpretations.Count() - 1;
            }
        }

        /// <summary>
        /// Passes the spinner's decimal value to the panel as a float.
        /// </summary>
        private void UpDownExaggeration_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                this.crossSectionPanel.VerticalExaggeration = Convert.ToSingle(upDownExaggeration.Value);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// With fit-to-screen on, the panel controls the exaggeration: the spinner is disabled and
        /// set to the panel's value. With it off, the spinner is enabled again.
        /// </summary>
        private void ButtonAutoScale_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.crossSectionPanel.AutoScale = buttonAutoScale.Checked;
                upDownExaggeration.Enabled = !this.crossSectionPanel.AutoScale;

                if (this.crossSectionPanel.AutoScale)
                {
                    upDownExaggeration.Value = Convert.ToDecimal(this.crossSectionPanel.VerticalExaggeration);
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// While auto-scale is on, each resize copies the panel's exaggeration into the spinner,
        /// clamped to 0.1 to 100. For example, 0.05 is shown as 0.1.
        /// </summary>
        private void CrossSectionPanel_Resize(object sender, EventArgs e)
        {
            try
            {
                if (this.crossSectionPanel.AutoScale)
                {
                    upDownExaggeration.Enabled = false;

                    upDownExaggeration.Value = Math.Max(upDownExaggeration.Minimum, 
                        Math.Min(upDownExaggeration.Maximum, Convert.ToDecimal(this.crossSectionPanel.VerticalExaggeration)));
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonResetZoom_Click(object sender, EventArgs e)
        {
            try
            {
                this.crossSectionPanel.ResetZoom();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Each click multiplies the zoom by 1.1. The factors for zooming in and out are not
        /// inverses: one zoom in followed by one zoom out gives 1.1 × 0.9 = 0.99.
        /// </summary>
        private void ButtonZoomIn_Click(object sender, EventArgs e)
        {
            try
            {
                this.crossSectionPanel.Zoom *= 1.1f;
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonZoomOut_Click(object sender, EventArgs e)
        {
            try
            {
                this.crossSectionPanel.Zoom *= 0.9f;
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Shows the selected node in the generic object editor. A null node leaves the current
        /// editor unchanged.
        /// </summary>
        private void CrossSectionPanel_NodeSelected(object sender, NodeSelectedEventArgs e)
        {
            try
            {
                if (e.Node == null)
                {
                    return;
                }

                this.m_objectEditor.SetTitle(Properties.Resources.NodeLabel);
                this.m_objectEditor.ShowObject(e.Node);
                ActivateEditor(this.m_objectEditor);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void CrossSectionPanel_EdgeSelected(object sender, EdgeSelectedEventArgs e)
        {
            try
            {
                if (e.Edge == null)
                {
                    return;
                }

                this.m_objectEditor.SetTitle(Properties.Resources.EdgeLabel);
                this.m_objectEditor.ShowObject(e.Edge);
                ActivateEditor(this.m_objectEditor);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Does nothing when there are no stations. Otherwise the well editor gets the full list
        /// with no preselected station.
        /// </summary>
        private void ButtonStationSettings_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_data.SourceData.Stations.Count == 0)
                {
                    return;
                }

                this.m_wellEditor.SetStationList(this.m_data.SourceData.Stations);
                this.ActivateEditor(this.m_wellEditor);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonIntersectionSettings_Click(object sender, EventArgs e)
        {
            try
            {
                this.m_intersectionEditor.SetIntersectionList(this.m_data.SourceData.Intersections);
                this.ActivateEditor(this.m_intersectionEditor);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Reuses the generic object editor to show the panel's grid settings.
        /// </summary>
        private void ButtonGridSettings_Click(object sender, EventArgs e)
        {
            try
            {
                this.m_objectEditor.SetTitle(Properties.Resources.GridSettingsLabel);
                this.m_objectEditor.ShowObject(this.crossSectionPanel.GridSettings);
                this.ActivateEditor(this.m_objectEditor);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// The mode handlers below share one pattern: the panel changes mode only when
        /// UpdateToolButtons reports that the clicked button has just become checked.
        /// </summary>
        private void ButtonPickMode_Click(object sender, EventArgs e)
        {
            try
            {
                if (UpdateToolButtons(this.buttonPickMode))
                {
                    this.crossSectionPanel.EnterPickMode();
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonInsertNode_Click(object sender, EventArgs e)
        {
            try
            {
                if (UpdateToolButtons(this.buttonInsertNode))
                {
                    this.crossSectionPanel.EnterNodeInsertMode();
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonAddEdge_Click(object sender, EventArgs e)
        {
            try
            {
                if (UpdateToolButtons(this.buttonAddEdge))
                {
                    crossSectionPanel.EnterEdgeInsertMode();
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonMergePolygons_Click(object sender, EventArgs e)
        {
            try
            {
                if (UpdateToolButtons(this.buttonMergePolygons))
                {
                    crossSectionPanel.EnterMergePolygonMode();
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonPan_Click(object sender, EventArgs e)
        {
            try
            {
                if (UpdateToolButtons(this.buttonPan))
                {
                    crossSectionPanel.EnterPanMode();
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonZoomTo_Click(object sender, EventArgs e)
        {
            try
            {
                if (UpdateToolButtons(this.buttonZoomTo))
                {
                    crossSectionPanel.EnterZoomToBoxMode();
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Shows the cursor position in the status bar. The label starts hidden and becomes visible
        /// on the first update.
        /// </summary>
        void ILocationTracker.LocationChanged(float x, float y)
        {
            toolStripStatusLabelLocation.Visible = true;
            toolStripStatusLabelLocation.Text = string.Format("{0}, {1}", x, y);
        }

        #endregion

        #region Private methods for events

        /// <summary>
        /// The mode buttons use CheckOnClick, so by the time Click runs, Checked has already been
        /// toggled. An unchecked state means the button was already on when clicked: it is checked
        /// again and false is returned, so the mode does not change. A checked state means it was
        /// just turned on: every other mode button is unchecked and true is returned.
        /// </summary>
        private bool UpdateToolButtons(ToolStripButton activeButton)
        {
            if (!activeButton.Checked)
            {
                activeButton.Checked = true;
                return false;
            }

            foreach (ToolStripButton button in m_toolButtons)
            {
                if (button != activeButton)
                {
                    button.Checked = false;
                }
            }

            return true;
        }

        /// <summary>
        /// Shows one editor in the left panel and hides the others. Editors are added to
        /// panelEditor the first time they are shown.
        /// </summary>
        private void ActivateEditor(Control activeEditor)
        {
            foreach (Control editor in m_editorPanels)
            {
                if (editor != activeEditor)
                {
                    editor.Visible = false;
                }
            }

            if (!this.panelEditor.Controls.Contains(activeEditor))
            {
                this.panelEditor.Controls.Add(activeEditor);
                // In WinForms, the control at the front of the z-order is docked last. So a
                // Fill-docked editor at the front takes only the space left by the topology panel,
                // the splitter and the settings strip.
                activeEditor.BringToFront();
            }
            
            activeEditor.Visible = true;
            activeEditor.Dock = DockStyle.Fill;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Handles the shortcut keys for the editor. A property grid, or a focused
        /// IKeyboardListener that handles the key itself, returns false so that the key is not used
        /// as a shortcut.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (this.ActiveControl is PropertyGrid)
            {
                return false;
            }

            if (this.ActiveControl is IKeyboardListener && (this.ActiveControl as IKeyboardListener).HandleKeyPress())
            {
                return false;
            }

            if (keyData == Keys.P)
            {
                this.buttonPickMode.Checked = true;
                this.ButtonPickMode_Click(this, null);
                return true;
            }

            if (keyData == Keys.I)
            {
                this.buttonInsertNode.Checked = true;
                this.ButtonInsertNode_Click(this, null);
                return true;
            }

            if (keyData == Keys.Add)
            {
                this.ButtonZoomIn_Click(this, null);
                return true;
            }

            // Both the main-keyboard minus and the keypad minus zoom out. For zooming in, only the
            // keypad plus is matched.
            if (keyData == Keys.OemMinus || keyData == Keys.Subtract)
            {
                this.ButtonZoomOut_Click(this, null);
                return true;
            }

            // Each arrow key pans by 10 in one direction. Left and Up pass +10, and Right and Down
            // pass -10.
            if (keyData == Keys.Left)
            {
                this.crossSectionPanel.Pan(10f, 0f);
                return true;
            }

            if (keyData == Keys.Right)
            {
                this.crossSectionPanel.Pan(-10f, 0f);
                return true;
            }

            if (keyData == Keys.Up)
            {
                this.crossSectionPanel.Pan(0f, 10f);
                return true;
            }

            if (keyData == Keys.Down)
            {
                this.crossSectionPanel.Pan(0f, -10f);
                return true;
            }

            if (keyData == Keys.Home)
            {
                this.ButtonResetZoom_Click(this, null);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        /// <summary>
        /// Reuses the generic object editor to show the panel's axes settings.
        /// </summary>
        private void ButtonAxesSettings_Click(object sender, EventArgs e)
        {
            try
            {
                this.m_objectEditor.SetTitle(Properties.Resources.AxesLabelSettings);
                this.m_objectEditor.ShowObject(this.crossSectionPanel.AxesSettings);
                this.ActivateEditor(this.m_objectEditor);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// After the confirmation prompt, clears the selected interpretation on the panel's data,
        /// passing true, then repaints.
        /// </summary>
        private void ButtonClearInterpretation_Click(object sender, EventArgs e)
        {
            try
            {
                if (Messaging.ShowYesNoMessage(Properties.Resources.ConfirmAutoGeneration, false) != DialogResult.Yes)
                {
                    return;
                }

                if (this.crossSectionPanel.SourceData != null)
                {
                    this.crossSectionPanel.SourceData.ClearInterpretation(this.SelectedInterpretation, true);
                }

                this.crossSectionPanel.Invalidate();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }
    }
}

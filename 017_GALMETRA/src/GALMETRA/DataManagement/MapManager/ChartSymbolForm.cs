/*
 * Edits how a map layer draws a small chart at each station callout: the plot type and its
 * parameters, general and axis settings, the callout border and size, and which stations show a
 * chart. The constructor fills the controls from the layer and lists each station ID once from the
 * layer data. The Load handler clones the layer's plot into PlotTemplate and selects its type, and
 * that selection runs ChangePlotType through the combo's change handler. ChangePlotType rebuilds
 * the parameter control, axis list and custom-settings tab, and keeps each type's serialized
 * custom settings so switching back restores them. Apply checks the parameters, copies the
 * controls into the template, gives the layer a clone, writes callout and station visibility, then
 * asks the callout source to refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.MapManager.Properties;
using GALMETRA.DataManagement.MapManager.Views.MapManager;
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.DataManagement.PlotModule.Plots;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;

namespace GALMETRA.DataManagement.MapManager {
// The 007 namespace GALMETRA.DataManagement.Resources would hide this module's resources.
using Resources = GALMETRA.DataManagement.MapManager.Properties.Resources;

#pragma warning disable S3871
    /// <summary>
    /// Dialog bound to one PlotCalloutLayer and the ICalloutSource that supplies its data and plot
    /// source; every change reaches the layer only through Apply.
    /// </summary>
    public class ChartSymbolForm : Form {

        #region Fields
        /// <summary>
        /// Serialized custom settings per plot type. Load seeds it with the layer's own plot, and
        /// ChangePlotType refreshes the outgoing type's entry before switching, so returning to a
        /// type brings its settings back.
        /// </summary>
        private readonly Dictionary<PlotType, string> m_storedSettings = new Dictionary<PlotType, string>();
        /// <summary>
        /// The type combo holds only display names, so this maps each combo index to its PlotType;
        /// it is filled in the same order the names are added.
        /// </summary>
        private readonly Dictionary<int, PlotType> m_plotTypeIndex = new Dictionary<int, PlotType>();
        /// <summary>
        /// One parameter per attribute column of the callout source, handed to each new parameter
        /// control; left empty when sample features are shown.
        /// </summary>
        private readonly List<IParameter> m_dataParameters = new List<IParameter>();
        /// <summary>
        /// Working axes for the current plot type. The axis editor and HideText act on these
        /// entries, and Apply copies clones of them into the template.
        /// </summary>
        private readonly List<PlotAxis> m_axes = new List<PlotAxis>();
        private PlotCalloutLayer m_layer;
        private ICalloutSource m_calloutSource;
        private CustomSettingsControl m_settingsControl;
        /// <summary>
        /// Set once in the constructor; when true, the column parameter list, the parameter
        /// clearing on type change and the symbol-group combo are all skipped.
        /// </summary>
        private bool m_showSampleFeatures;
        /// <summary>
        /// Created by the plot template in ChangePlotType and replaced on every type change; null
        /// until the first one, which handlers that use it check for.
        /// </summary>
        private ParameterControl m_parameterControl;

        private IContainer components;
        private Button buttonClose;
        private Button buttonApply;
        private Panel panelButtons;
        private NumericUpDown upDownSize;
        private Label labelSize;
        private Button buttonOk;
        private TabControl tabControl;
        private TabPage tabPageDataSource;
        private TabPage tabPageLocation;
        private ToolStrip toolStripPlotType;
        private ToolStripLabel toolStripLabel1;
        private ToolStripComboBox comboBoxType;
        private TabPage tabPagePlotType;
        private TabPage tabPageGeneral;
        private TabPage tabPageAxes;
        private AxisSettingsControl axisSettingsControl;
        private GeneralSettings generalSettings;
        private Panel panel1;
        private ComboBox comboBoxAxes;
        private Label label1;
        private Button buttonHideAllText;
        private Panel panelParameterControl;
        private Label label3;
        private CheckBox checkBoxGlobalAxes;
        private NumericUpDown upDownPadding;
        private Label label4;
        private NumericUpDown upDownBorderThickness;
        private Label label5;
        private Panel panelBorderColor;
        private CheckBox checkBoxShowBorder;
        private Panel panel2;
        private CheckedListBox listBoxStations;
        private ToolStrip toolStripStations;
        private ToolStripLabel toolStripLabel2;
        private ToolStripButton buttonAllStations;
        private ToolStripButton buttonNoStations;
        private Label labelSelection;
        private Button buttonSelection;
        private ToolStripSeparator symbolsSeparator;
        private ToolStripLabel labelSymbols;
        private ToolStripComboBox comboBoxSymbolGroups;
        private SplitContainer splitContainer;
        private Panel panelSelection;
        private Label label2;
        private CalloutSettingsControl calloutSettingsControl;
        private ToolStripButton buttonShowAll;
        private ToolStripSeparator toolStripSeparator1;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Fills all controls from the layer but leaves choosing the plot type to the Load handler,
        /// so ChangePlotType runs only once the form is loading.
        /// </summary>
        public ChartSymbolForm(PlotCalloutLayer layer, ICalloutSource calloutSource) {
            InitializeComponent();
            m_layer = layer;
            m_calloutSource = calloutSource;

            checkBoxGlobalAxes.Checked = layer.ApplyGlobalPlotExtents;

            // Sample features need both the licensed chemistry feature and a station-group layer
            // as the source.
            m_showSampleFeatures = Licensing.Instance.ChemistryFeatureAvailable() && m_calloutSource is StationGroupLayer;

            var plotTypes = Plot.GetAllPlotTypes();
            var plotIndex = 0;
            // Example: with types A, B, C and a layer plot of type B, the map becomes 0→A, 1→B,
            // 2→C and plotIndex ends at 1. With no matching type, plotIndex stays 0.
            foreach (var type in plotTypes) {
                m_plotTypeIndex.Add(comboBoxType.Items.Count, type);
                if (layer.Plot != null && layer.Plot.PlotType == type) {
                    plotIndex = comboBoxType.Items.Count;
                }
                comboBoxType.Items.Add(type.GetName());
            }

            // Setting SelectedIndex here fires ComboBoxType_SelectedIndexChanged. Because
            // PlotTemplate already has the layer's type, ChangePlotType keeps it rather than
            // making a default, and restores its custom settings from m_storedSettings.
            Load += (s, e) => {
                if (layer.Plot != null) {
                    PlotTemplate = layer.Plot.Clone();
                    PlotTemplate.CustomSettings = layer.Plot.CustomSettings;
                    m_storedSettings.Add(PlotTemplate.PlotType, layer.Plot.CustomSettings);
                    comboBoxType.SelectedIndex = plotIndex;
                }

                // A layer with no plot leaves the combo at -1, so the first type is chosen;
                // ChangePlotType then builds that type's default plot and resets text settings.
                if(comboBoxType.SelectedIndex < 0) {
                    comboBoxType.SelectedIndex = 0;
                }
                // Restoring symbol group from the plot.
                if( layer.Plot?.Settings?.SymbolGroup != null ) {
                    // Runs after ChangePlotType so a parameter control exists to receive the group
                    // as well as the combo.
                    this.SymbolGroup = layer.Plot.Settings.SymbolGroup;
                }
            };

            // Mono fills a combo from its data source only through a binding context, which the
            // combo hosted in the tool strip does not reach: it takes the form's.
            comboBoxSymbolGroups.ComboBox.BindingContext = BindingContext;
            comboBoxSymbolGroups.ComboBox.DataSource = Core.Services.ChemicalServices.Symbols.GetGroups();
            // No parameter control exists yet, so the change handler this raises returns at once.
            comboBoxSymbolGroups.SelectedIndex = 0;
            // The designer limits size to 20–400, border thickness to 1–10 and padding to 0–20; a
            // layer value outside these makes the NumericUpDown setter throw.
            upDownSize.Value = m_layer.PlotSize;
            checkBoxShowBorder.Checked = m_layer.CalloutSettings.ShowBorder;
            // The border colour is kept on the layer as an ARGB integer; Apply writes it back with
            // ToArgb.
            panelBorderColor.BackColor = Color.FromArgb(m_layer.CalloutSettings.BorderColor);
            upDownBorderThickness.Value = m_layer.CalloutSettings.BorderThickness;

            if (m_layer.Plot?.Settings != null) {
                upDownPadding.Value = m_layer.Plot.Settings.Padding;
            }

            calloutSettingsControl.SetValues(m_layer.CalloutSettings);

            // Must run before the first ChangePlotType, which hands m_dataParameters to the new
            // parameter control.
            RebuildParameterList();

            // Data can hold several rows per station. Example: rows with IDs 5, 5, 7 give two list
            // entries, 5 and 7, each named from its first row and checked if its ID is a key of
            // VisibleStations.
            var includedIds = new HashSet<int>();
            foreach (DataRow row in m_layer.Data.Rows) {
                int id = Convert.ToInt32(row["ID"]);
                if (!includedIds.Contains(id)) {
                    includedIds.Add(id);
                    string name = row["Name"].ToString();
                    listBoxStations.Items.Add(new Station { Id = id, Name = name });
                    if (m_layer.CalloutSettings.VisibleStations.ContainsKey(id)) {
                        listBoxStations.SetItemChecked(listBoxStations.Items.Count - 1, true);
                    }
                }
            }
            buttonShowAll.Checked = m_layer.CalloutSettings.ShowAllLocations;
            // Brings the manual station controls in line with the restored show-all state.
            UpdateVisibilityControls();
        }
        #endregion Constructors
        #region Properties
        /// <summary>
        /// The working plot the controls edit; the layer receives a clone of it on each Apply.
        /// </summary>
        public Plot PlotTemplate { get; private set; }
        #endregion Properties
        #region Methods
        /// <summary>
        /// Returns false without changing the layer when any parameter slot has no assignment;
        /// otherwise writes everything and returns true. With no template, the layer's plot is set
        /// to null.
        /// </summary>
        private bool Apply() {
            if (PlotTemplate != null) {
                // Ensure all required parameters are filled in
                foreach (var p in PlotTemplate.DataSettings.Parameters) {
                    // Example: a plot needing two slots with only the first filled shows the
                    // unassigned-parameters message and stops here.
                    if (p.Parameters.Count == 0) {
                        Messaging.ShowInformationMessage(Resources.UnassignedPlotParameters);
                        return false;
                    }
                }
                PlotTemplate.Settings.CopyFrom(generalSettings);
                // Legends are always switched off for chart symbols, whatever the general settings
                // hold.
                PlotTemplate.Settings.ShowLegend = false;
                // We capture the symbol group that will be in effect for the plot before applying settings, so it has access to those details.
               
                PlotTemplate.Settings.SymbolGroup = this.m_parameterControl.SymbolGroup;

                PlotTemplate.Settings.Padding = Convert.ToInt32(upDownPadding.Value);
                PlotTemplate.DataSettings.DataSource = m_calloutSource.PlotSource;

                // Only a sample set, not a station group, passes its ID on to the data settings.
                if (m_calloutSource is StationGroupLayer sampleSetLayer && !sampleSetLayer.StationGroup.IsStationGroup) {
                    PlotTemplate.DataSettings.SampleSetId = sampleSetLayer.StationGroup.Id;
                }
                // We also set the symbol group directly on the plot here
                PlotTemplate.Settings.SymbolGroup = this.SymbolGroup;
                if (m_settingsControl != null) {
                    PlotTemplate.CustomSettings = m_settingsControl.GetSettings().Serialize();
                }
            }

            // The template's axes are replaced by clones of m_axes, so the template and the form's
            // working list do not share entries.
            if (PlotTemplate?.Settings?.Axes != null) {
                PlotTemplate.Settings.Axes.Clear();
                var axes = new List<PlotAxis>();
                if (m_axes != null) {
                    foreach (var axis in m_axes) {
                        axes.Add(axis.Clone());
                    }
                }

                PlotTemplate.Settings.Axes = axes;
            }

            m_layer.PlotSize = Convert.ToInt32(upDownSize.Value);
            m_layer.CalloutSettings.ShowBorder = checkBoxShowBorder.Checked;
            m_layer.CalloutSettings.BorderColor = panelBorderColor.BackColor.ToArgb();
            m_layer.CalloutSettings.BorderThickness = Convert.ToInt32(upDownBorderThickness.Value);
            // The layer gets a clone of the template; the symbol group and title are then copied
            // onto it explicitly.
            var appliedPlot = PlotTemplate?.Clone();
            if (appliedPlot != null) {
                appliedPlot.Settings.SymbolGroup = PlotTemplate.Settings.SymbolGroup;
                appliedPlot.Title = PlotTemplate.Title;
            }
            m_layer.Plot = appliedPlot;
            m_layer.ApplyGlobalPlotExtents = checkBoxGlobalAxes.Checked;

            calloutSettingsControl.ApplySettings(m_layer.CalloutSettings);

            m_layer.CalloutSettings.ShowAllLocations = buttonShowAll.Checked;
            // Visibility is rebuilt from the checked list each time; stations left unchecked are
            // dropped from VisibleStations.
            m_layer.CalloutSettings.VisibleStations.Clear();
            var ids = new HashSet<int>();
            foreach (Station s in listBoxStations.CheckedItems) {
                ids.Add(s.Id);
            }
            m_layer.UpdateVisibleStations(ids);

            // Tells the source to redraw with the new plot and callout settings.
            m_calloutSource.UpdateLayerData();
            return true;
        }

        /// <summary>
        /// Builds one QueryParameter per attribute column, using the column index as its ID and the
        /// column name, with Tag set to the DataType converted from the column's CLR type. Example:
        /// columns Name (string) and Depth (double) give parameters 0 and 1.
        /// </summary>
        private void RebuildParameterList() {
            if (m_showSampleFeatures) {
                return;
            }

            m_dataParameters.Clear();
            for (int i = 0; i < m_calloutSource.Attributes.Columns.Count; i++) {
                var type = DataType.String.ConvertFromCSharpType(m_calloutSource.Attributes.Columns[i].DataType);
                m_dataParameters.Add(new QueryParameter(i, m_calloutSource.Attributes.Columns[i].ColumnName) { Tag = type });
            }
        }

        /// <summary>
        /// With show-all on, the stations list and its check/uncheck/selection buttons are
        /// disabled, although Apply still reads the checked items.
        /// </summary>
        private void UpdateVisibilityControls() {
            buttonAllStations.Enabled = !buttonShowAll.Checked;
            buttonNoStations.Enabled = !buttonShowAll.Checked;
            listBoxStations.Enabled = !buttonShowAll.Checked;
            buttonSelection.Enabled = !buttonShowAll.Checked;
        }

        /// <summary>
        /// Apply's result is ignored here: on failed validation the user sees the message and the
        /// dialog stays open.
        /// </summary>
        private void ButtonApply_Click(object sender, EventArgs e) {
            try {
                Apply();
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Swaps the working template to plotType and rebuilds every control that depends on it;
        /// the outgoing type's custom settings are saved first.
        /// </summary>
        private void ChangePlotType(PlotType plotType) {
            bool resetSettings = false;

            // The settings control still belongs to the outgoing type at this point, so its
            // serialized state is filed under that type.
            if (PlotTemplate != null && m_settingsControl != null) {
                if (!m_storedSettings.ContainsKey(PlotTemplate.PlotType)) {
                    m_storedSettings.Add(PlotTemplate.PlotType, m_settingsControl.GetSettings().Serialize());
                } else {
                    m_storedSettings[PlotTemplate.PlotType] = m_settingsControl.GetSettings().Serialize();
                }
            }
            // A new default plot is made only for a real type change, or when there is none yet;
            // resetSettings then triggers the text reset at the end.
            if (PlotTemplate == null || plotType != PlotTemplate.PlotType) {
                PlotTemplate = Plot.GetDefault(plotType);
                resetSettings = true;
            }

            // Stored settings win; otherwise, for column data, every parameter slot is emptied so
            // the previous type's columns are not carried over.
            if (m_storedSettings.ContainsKey(plotType)) {
                PlotTemplate.CustomSettings = m_storedSettings[plotType];
            } else if (!m_showSampleFeatures) {
                // We want to clear out characteristics for non-sample features if switching plot type.
                foreach (var p in PlotTemplate.DataSettings.Parameters) {
                    p.Parameters.Clear();
                    p.Parameter = string.Empty;
                }
            }
            labelSize.Visible = true;
            upDownSize.Visible = true;
            // Refresh whether or not to show the symbols
            bool showSymbols = plotType.SupportsGrouping() && !m_showSampleFeatures;
            symbolsSeparator.Visible = showSymbols;
            labelSymbols.Visible = showSymbols;
            comboBoxSymbolGroups.Visible = showSymbols;

            // Only one parameter control is hosted at a time; the panel is emptied before the new
            // one is added.
            panelParameterControl.Controls.Clear();
            var parameterControl = PlotTemplate.GetParameterControl();
            m_parameterControl = parameterControl;
            // Grouping options stay hidden while parameters load and are enabled afterwards from
            // GroupedSeries.
            parameterControl.ShowGroupingOptions = false;
            parameterControl.ShowLabels = false;
            parameterControl.Dock = DockStyle.Fill;
            if (!m_showSampleFeatures) {
                parameterControl.SetParameterList(m_dataParameters);
            }
            panelParameterControl.Controls.Add(parameterControl);
            parameterControl.PlotType = PlotTemplate.PlotType;
            parameterControl.AxesOptions = PlotTemplate.GetAxesOptions();
            parameterControl.Axes = PlotTemplate.Settings.Axes;
            parameterControl.MinimumParameterCount = PlotTemplate.MinimumNumberOfParameters;
            parameterControl.MaximumParameterCount = PlotTemplate.MaximumNumberOfParameters;
            // Example: a type with minimum 3 and maximum 3 locks the parameter count; 1 and 5 lets
            // the user add or remove slots.
            parameterControl.ParameterCountLocked = (PlotTemplate.MaximumNumberOfParameters == PlotTemplate.MinimumNumberOfParameters);
            // We do this after the maximum parameter counts are set, in case the plot has more parameters than the count, and symbols are disabled.
            parameterControl.Parameters = PlotTemplate.DataSettings.Parameters;
            
            parameterControl.ShowGroupingOptions = PlotTemplate.GroupedSeries;
            // We save the most recently used grouping settings in the Plot object.
            parameterControl.GroupingSetting = PlotTemplate.DataSettings.GroupingSettings;
            
            parameterControl.SymbolGroup = PlotTemplate.Settings.SymbolGroup;
            parameterControl.Visible = true;

            generalSettings.ActivePlotType = plotType;
            generalSettings.Title = PlotTemplate.Title;
            // Loads the general-settings control from the template; Apply copies it back the other
            // way.
            generalSettings.CopyFrom(PlotTemplate.Settings);
            // Clear all axes from the list and the combo box
            m_axes.Clear();
            comboBoxAxes.Items.Clear();
            // Add the axes that apply to this type of plot
            if (PlotTemplate.Settings.Axes != null) {
                // The working axis list is refilled from the template, so axis edits made under an
                // earlier type are not carried over.
                m_axes.AddRange(PlotTemplate.Settings.Axes.ToArray());
                // Don't display orientation axes in the list to not confuse the user
                foreach (var axis in m_axes) {
                    // 013's plots have no north arrow (orientation) axis style any more: every
                    // axis is listed.
                    comboBoxAxes.Items.Add(axis);
                }
            }
            // Make sure the combo box has an item selected
            if (comboBoxAxes.Items.Count > 0) {
                // Selecting the first axis fires ComboBoxAxes_SelectedIndexChanged, which loads it
                // into the axis editor.
                comboBoxAxes.SelectedIndex = 0;
            }
            tabPagePlotType.Controls.Clear();
            // Types without a custom control lose the type tab; when one comes back, the tab is
            // re-added at the end of the tab list.
            m_settingsControl = PlotTemplate.GetCustomControl();
            if (m_settingsControl == null) {
                if (tabControl.TabPages.Contains(tabPagePlotType)) {
                    tabControl.TabPages.Remove(tabPagePlotType);
                }
            } else {
                m_settingsControl.Dock = DockStyle.Fill;
                // The custom control reads its starting state from the template's data settings.
                m_settingsControl.LoadSettings(PlotTemplate.DataSettings);
                tabPagePlotType.Controls.Add(m_settingsControl);
                tabPagePlotType.Text = plotType.GetName();
                if (!tabControl.TabPages.Contains(tabPagePlotType)) {
                    tabControl.TabPages.Add(tabPagePlotType);
                }
                // 013 has no wind compass rose plot, whose parameter changes its page followed.
            }
            // Hide the text in this plot
            if (resetSettings) {
                // Only a freshly made default plot gets this: an 8-point title font, a transparent
                // background for Pie, padding 1 and all text hidden. Apply later overwrites
                // padding from upDownPadding.
                generalSettings.TitleFont = new Font(generalSettings.TitleFont.FontFamily, 8);
                if (PlotTemplate is Pie) {
                    generalSettings.BackgroundColor = Color.Transparent;
                }

                PlotTemplate.Settings.Padding = 1;

                HideText();
            }
        }
        #endregion Methods

        /// <summary>
        /// Reads from the parameter control when it manages symbols, otherwise from the toolbar
        /// combo.
        /// </summary>
        private SymbolGroup SymbolGroup {
            get {
                if( this.m_parameterControl != null && this.m_parameterControl.ManagesSymbols ) {
                    return this.m_parameterControl.SymbolGroup;
                }
                else {
                    return comboBoxSymbolGroups.SelectedItem as SymbolGroup;
                }
            }
            set {
                // A null group is ignored, leaving both the control and the combo as they were.
                if( value == null ) {
                    return;
                }
                if( this.m_parameterControl != null ) {
                    this.m_parameterControl.SymbolGroup = value;
                }
                // The combo holds its own group objects, so they are matched by Id; with no match
                // the combo selection is left unchanged.
                foreach( SymbolGroup group in comboBoxSymbolGroups.Items ) {
                    if( group.Id == value.Id ) {
                        comboBoxSymbolGroups.SelectedItem = group;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The dialog closes with OK only when Apply succeeds; a failed check or an exception
        /// leaves it open.
        /// </summary>
        private void ButtonOk_Click(object sender, EventArgs e) {
            try {
                if (Apply()) {
                    DialogResult = DialogResult.OK;
                }
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxType_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                ChangePlotType(m_plotTypeIndex[comboBoxType.SelectedIndex]);
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxAxes_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                UpdateAxisGrid();
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Loads the selected axis into the editor; nothing happens when no axis is selected.
        /// </summary>
        private void UpdateAxisGrid() {
            var axis = comboBoxAxes.SelectedItem as PlotAxis;
            if (axis == null) {
                return;
            }

            axisSettingsControl.SetAxis(axis);
        }

        private void TabControl_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                // Reloads the axis editor each time the axes tab is shown.
                if (tabControl.SelectedTab == tabPageAxes) {
                    UpdateAxisGrid();
                }
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonHideAllText_Click(object sender, EventArgs e) {
            try {
                HideText();
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Changes only the general-settings control and the working axes; the template sees this
        /// on the next Apply.
        /// </summary>
        private void HideText() {
            generalSettings.ShowTitle = false;
            foreach (var axis in m_axes) {
                axis.TickLabels.Show = false;
                axis.AxisTitle.Show = false;
            }
        }

        private void PanelBorderColor_Click(object sender, EventArgs e) {
            try {
                panelBorderColor.ChangeColor();
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Passes the new combo choice to the current parameter control; ignored before one exists.
        /// </summary>
        private void ComboBoxSymbolGroups_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                if( this.m_parameterControl == null ) {
                    return;
                }
                this.m_parameterControl.SymbolGroup = comboBoxSymbolGroups.SelectedItem as SymbolGroup;
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAllStations_Click(object sender, EventArgs e) {
            try {
                for (int i = 0; i < listBoxStations.Items.Count; i++) {
                    listBoxStations.SetItemChecked(i, true);
                }
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonNoStations_Click(object sender, EventArgs e) {
            try {
                for (int i = 0; i < listBoxStations.Items.Count; i++) {
                    listBoxStations.SetItemChecked(i, false);
                }
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Checks exactly the stations whose IDs the layer reports as selected and unchecks all the
        /// rest.
        /// </summary>
        private void ButtonSelection_Click(object sender, EventArgs e) {
            try {
                var ids = m_layer.GetSelectedStations();
                for (int i = 0; i < listBoxStations.Items.Count; i++) {
                    bool check = ids.Contains(((Station)listBoxStations.Items[i]).Id);
                    listBoxStations.SetItemChecked(i, check);
                }
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// CheckOnClick has already flipped Checked when this runs, so the controls follow the new
        /// state.
        /// </summary>
        private void ButtonShowAll_Click(object sender, EventArgs e) {
            try {
                UpdateVisibilityControls();
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout. buttonClose closes with DialogResult.OK without calling Apply, and
        /// buttonOk and buttonApply go through Apply.
        /// </summary>
        private void InitializeComponent() {
            var resources = new ComponentResourceManager(typeof(ChartSymbolForm));
            buttonClose = new Button();
            buttonApply = new Button();
            panelButtons = new Panel();
            buttonOk = new Button();
            upDownSize = new NumericUpDown();
            labelSize = new Label();
            tabControl = new TabControl();
            tabPageDataSource = new TabPage();
            splitContainer = new SplitContainer();
            panel2 = new Panel();
            listBoxStations = new CheckedListBox();
            toolStripStations = new ToolStrip();
            toolStripLabel2 = new ToolStripLabel();
            buttonShowAll = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            buttonAllStations = new ToolStripButton();
            buttonNoStations = new ToolStripButton();
            panelSelection = new Panel();
            labelSelection = new Label();
            buttonSelection = new Button();
            panelParameterControl = new Panel();
            toolStripPlotType = new ToolStrip();
            toolStripLabel1 = new ToolStripLabel();
            comboBoxType = new ToolStripComboBox();
            symbolsSeparator = new ToolStripSeparator();
            labelSymbols = new ToolStripLabel();
            comboBoxSymbolGroups = new ToolStripComboBox();
            tabPageGeneral = new TabPage();
            generalSettings = new GeneralSettings();
            tabPageAxes = new TabPage();
            axisSettingsControl = new AxisSettingsControl();
            panel1 = new Panel();
            label3 = new Label();
            checkBoxGlobalAxes = new CheckBox();
            comboBoxAxes = new ComboBox();
            tabPageLocation = new TabPage();
            label2 = new Label();
            calloutSettingsControl = new CalloutSettingsControl();
            upDownBorderThickness = new NumericUpDown();
            label5 = new Label();
            panelBorderColor = new Panel();
            checkBoxShowBorder = new CheckBox();
            upDownPadding = new NumericUpDown();
            label4 = new Label();
            label1 = new Label();
            buttonHideAllText = new Button();
            tabPagePlotType = new TabPage();
            panelButtons.SuspendLayout();
            ((ISupportInitialize)upDownSize).BeginInit();
            tabControl.SuspendLayout();
            tabPageDataSource.SuspendLayout();
            ((ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            panel2.SuspendLayout();
            toolStripStations.SuspendLayout();
            panelSelection.SuspendLayout();
            toolStripPlotType.SuspendLayout();
            tabPageGeneral.SuspendLayout();
            tabPageAxes.SuspendLayout();
            panel1.SuspendLayout();
            tabPageLocation.SuspendLayout();
            ((ISupportInitialize)upDownBorderThickness).BeginInit();
            ((ISupportInitialize)upDownPadding).BeginInit();
            SuspendLayout();
            // 
            // buttonClose
            // 
            resources.ApplyResources(buttonClose, "buttonClose");
            buttonClose.DialogResult = DialogResult.OK;
            buttonClose.Name = "buttonClose";
            buttonClose.UseVisualStyleBackColor = true;
            // 
            // buttonApply
            // 
            resources.ApplyResources(buttonApply, "buttonApply");
            buttonApply.Name = "buttonApply";
            buttonApply.UseVisualStyleBackColor = true;
            buttonApply.Click += ButtonApply_Click;
            // 
            // panelButtons
            // 
            panelButtons.Controls.Add(buttonOk);
            panelButtons.Controls.Add(buttonApply);
            panelButtons.Controls.Add(buttonClose);
            resources.ApplyResources(panelButtons, "panelButtons");
            panelButtons.Name = "panelButtons";
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Name = "buttonOk";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += ButtonOk_Click;
            // 
            // upDownSize
            // 
            resources.ApplyResources(upDownSize, "upDownSize");
            upDownSize.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
            upDownSize.Minimum = new decimal(new int[] { 20, 0, 0, 0 });
            upDownSize.Name = "upDownSize";
            upDownSize.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // labelSize
            // 
            resources.ApplyResources(labelSize, "labelSize");
            labelSize.Name = "labelSize";
            // 
            // tabControl
            // 
            tabControl.Controls.Add(tabPageDataSource);
            tabControl.Controls.Add(tabPageGeneral);
            tabControl.Controls.Add(tabPageAxes);
            tabControl.Controls.Add(tabPageLocation);
            tabControl.Controls.Add(tabPagePlotType);
            resources.ApplyResources(tabControl, "tabControl");
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.SelectedIndexChanged += TabControl_SelectedIndexChanged;
            // 
            // tabPageDataSource
            // 
            tabPageDataSource.Controls.Add(splitContainer);
            resources.ApplyResources(tabPageDataSource, "tabPageDataSource");
            tabPageDataSource.Name = "tabPageDataSource";
            tabPageDataSource.UseVisualStyleBackColor = true;
            // 
            // splitContainer
            // 
            resources.ApplyResources(splitContainer, "splitContainer");
            splitContainer.Name = "splitContainer";
            splitContainer.Panel1.Controls.Add(panel2);
            splitContainer.Panel1.Controls.Add(panelSelection);
            splitContainer.Panel2.Controls.Add(panelParameterControl);
            splitContainer.Panel2.Controls.Add(toolStripPlotType);
            // 
            // panel2
            // 
            panel2.Controls.Add(listBoxStations);
            panel2.Controls.Add(toolStripStations);
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            // 
            // listBoxStations
            // 
            listBoxStations.CheckOnClick = true;
            resources.ApplyResources(listBoxStations, "listBoxStations");
            listBoxStations.FormattingEnabled = true;
            listBoxStations.Name = "listBoxStations";
            // 
            // toolStripStations
            // 
            toolStripStations.GripStyle = ToolStripGripStyle.Hidden;
            toolStripStations.Items.AddRange(new ToolStripItem[] {
                toolStripLabel2,
                buttonShowAll,
                toolStripSeparator1,
                buttonAllStations,
                buttonNoStations});
            resources.ApplyResources(toolStripStations, "toolStripStations");
            toolStripStations.Name = "toolStripStations";
            // 
            // toolStripLabel2
            // 
            toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(toolStripLabel2, "toolStripLabel2");
            // 
            // buttonShowAll
            // 
            buttonShowAll.CheckOnClick = true;
            buttonShowAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            buttonShowAll.Image = Resources.lock_checkbox_checked_16;
            resources.ApplyResources(buttonShowAll, "buttonShowAll");
            buttonShowAll.Name = "buttonShowAll";
            buttonShowAll.Click += ButtonShowAll_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // buttonAllStations
            // 
            buttonAllStations.DisplayStyle = ToolStripItemDisplayStyle.Image;
            buttonAllStations.Image = Resources.checkbox_16;
            resources.ApplyResources(buttonAllStations, "buttonAllStations");
            buttonAllStations.Name = "buttonAllStations";
            buttonAllStations.Click += ButtonAllStations_Click;
            // 
            // buttonNoStations
            // 
            buttonNoStations.DisplayStyle = ToolStripItemDisplayStyle.Image;
            buttonNoStations.Image = Resources.checkbox_unchecked_16;
            resources.ApplyResources(buttonNoStations, "buttonNoStations");
            buttonNoStations.Name = "buttonNoStations";
            buttonNoStations.Click += ButtonNoStations_Click;
            // 
            // panelSelection
            // 
            panelSelection.Controls.Add(labelSelection);
            panelSelection.Controls.Add(buttonSelection);
            resources.ApplyResources(panelSelection, "panelSelection");
            panelSelection.Name = "panelSelection";
            // 
            // labelSelection
            // 
            labelSelection.AutoEllipsis = true;
            resources.ApplyResources(labelSelection, "labelSelection");
            labelSelection.Name = "labelSelection";
            // 
            // buttonSelection
            // 
            resources.ApplyResources(buttonSelection, "buttonSelection");
            buttonSelection.Name = "buttonSelection";
            buttonSelection.UseVisualStyleBackColor = true;
            buttonSelection.Click += ButtonSelection_Click;
            // 
            // panelParameterControl
            // 
            resources.ApplyResources(panelParameterControl, "panelParameterControl");
            panelParameterControl.Name = "panelParameterControl";
            // 
            // toolStripPlotType
            // 
            toolStripPlotType.GripStyle = ToolStripGripStyle.Hidden;
            toolStripPlotType.Items.AddRange(new ToolStripItem[] {
                toolStripLabel1,
                comboBoxType,
                symbolsSeparator,
                labelSymbols,
                comboBoxSymbolGroups});
            resources.ApplyResources(toolStripPlotType, "toolStripPlotType");
            toolStripPlotType.Name = "toolStripPlotType";
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(toolStripLabel1, "toolStripLabel1");
            // 
            // comboBoxType
            // 
            comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxType.Name = "comboBoxType";
            resources.ApplyResources(comboBoxType, "comboBoxType");
            comboBoxType.SelectedIndexChanged += ComboBoxType_SelectedIndexChanged;
            // 
            // symbolsSeparator
            // 
            symbolsSeparator.Name = "symbolsSeparator";
            resources.ApplyResources(symbolsSeparator, "symbolsSeparator");
            // 
            // labelSymbols
            // 
            labelSymbols.Name = "labelSymbols";
            resources.ApplyResources(labelSymbols, "labelSymbols");
            // 
            // comboBoxSymbolGroups
            // 
            comboBoxSymbolGroups.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSymbolGroups.Name = "comboBoxSymbolGroups";
            resources.ApplyResources(comboBoxSymbolGroups, "comboBoxSymbolGroups");
            comboBoxSymbolGroups.SelectedIndexChanged += ComboBoxSymbolGroups_SelectedIndexChanged;
            // 
            // tabPageGeneral
            // 
            tabPageGeneral.Controls.Add(generalSettings);
            resources.ApplyResources(tabPageGeneral, "tabPageGeneral");
            tabPageGeneral.Name = "tabPageGeneral";
            tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // generalSettings
            // 
            generalSettings.ActivePlotType = PlotType.Pie;
            generalSettings.AutoTitle = false;
            generalSettings.BackgroundColor = Color.Transparent;
            resources.ApplyResources(generalSettings, "generalSettings");
            generalSettings.LineColor = Color.Transparent;
            generalSettings.Name = "generalSettings";
            generalSettings.ShowTitle = false;
            generalSettings.SizingMode = SizingMode.Square;
            generalSettings.Title = "";
            generalSettings.TitleAlignment = StringAlignment.Center;
            generalSettings.TitleColor = Color.Transparent;
            generalSettings.TitleFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            generalSettings.TitleRotation = 0;
            // 
            // tabPageAxes
            // 
            tabPageAxes.Controls.Add(axisSettingsControl);
            tabPageAxes.Controls.Add(panel1);
            resources.ApplyResources(tabPageAxes, "tabPageAxes");
            tabPageAxes.Name = "tabPageAxes";
            tabPageAxes.UseVisualStyleBackColor = true;
            // 
            // axisSettingsControl
            // 
            resources.ApplyResources(axisSettingsControl, "axisSettingsControl");
            axisSettingsControl.Name = "axisSettingsControl";
            // 
            // panel1
            // 
            panel1.Controls.Add(label3);
            panel1.Controls.Add(checkBoxGlobalAxes);
            panel1.Controls.Add(comboBoxAxes);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // label3
            // 
            label3.AutoEllipsis = true;
            resources.ApplyResources(label3, "label3");
            label3.ForeColor = Color.FromArgb(64, 64, 64);
            label3.Name = "label3";
            // 
            // checkBoxGlobalAxes
            // 
            resources.ApplyResources(checkBoxGlobalAxes, "checkBoxGlobalAxes");
            checkBoxGlobalAxes.Name = "checkBoxGlobalAxes";
            checkBoxGlobalAxes.UseVisualStyleBackColor = true;
            // 
            // comboBoxAxes
            // 
            comboBoxAxes.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxAxes.FormattingEnabled = true;
            resources.ApplyResources(comboBoxAxes, "comboBoxAxes");
            comboBoxAxes.Name = "comboBoxAxes";
            comboBoxAxes.SelectedIndexChanged += ComboBoxAxes_SelectedIndexChanged;
            // 
            // tabPageLocation
            // 
            resources.ApplyResources(tabPageLocation, "tabPageLocation");
            tabPageLocation.Controls.Add(label2);
            tabPageLocation.Controls.Add(calloutSettingsControl);
            tabPageLocation.Controls.Add(upDownBorderThickness);
            tabPageLocation.Controls.Add(label5);
            tabPageLocation.Controls.Add(panelBorderColor);
            tabPageLocation.Controls.Add(checkBoxShowBorder);
            tabPageLocation.Controls.Add(upDownPadding);
            tabPageLocation.Controls.Add(label4);
            tabPageLocation.Controls.Add(label1);
            tabPageLocation.Controls.Add(upDownSize);
            tabPageLocation.Controls.Add(buttonHideAllText);
            tabPageLocation.Controls.Add(labelSize);
            tabPageLocation.Name = "tabPageLocation";
            tabPageLocation.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // calloutSettingsControl
            // 
            resources.ApplyResources(calloutSettingsControl, "calloutSettingsControl");
            calloutSettingsControl.Name = "calloutSettingsControl";
            // 
            // upDownBorderThickness
            // 
            resources.ApplyResources(upDownBorderThickness, "upDownBorderThickness");
            upDownBorderThickness.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            upDownBorderThickness.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            upDownBorderThickness.Name = "upDownBorderThickness";
            upDownBorderThickness.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // panelBorderColor
            // 
            panelBorderColor.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(panelBorderColor, "panelBorderColor");
            panelBorderColor.Name = "panelBorderColor";
            panelBorderColor.Click += PanelBorderColor_Click;
            // 
            // checkBoxShowBorder
            // 
            resources.ApplyResources(checkBoxShowBorder, "checkBoxShowBorder");
            checkBoxShowBorder.Name = "checkBoxShowBorder";
            checkBoxShowBorder.UseVisualStyleBackColor = true;
            // 
            // upDownPadding
            // 
            resources.ApplyResources(upDownPadding, "upDownPadding");
            upDownPadding.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            upDownPadding.Name = "upDownPadding";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // buttonHideAllText
            // 
            resources.ApplyResources(buttonHideAllText, "buttonHideAllText");
            buttonHideAllText.Name = "buttonHideAllText";
            buttonHideAllText.UseVisualStyleBackColor = true;
            buttonHideAllText.Click += ButtonHideAllText_Click;
            // 
            // tabPagePlotType
            // 
            resources.ApplyResources(tabPagePlotType, "tabPagePlotType");
            tabPagePlotType.Name = "tabPagePlotType";
            tabPagePlotType.UseVisualStyleBackColor = true;
            // 
            // ChartSymbolForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabControl);
            Controls.Add(panelButtons);
            Name = "ChartSymbolForm";
            panelButtons.ResumeLayout(false);
            ((ISupportInitialize)upDownSize).EndInit();
            tabControl.ResumeLayout(false);
            tabPageDataSource.ResumeLayout(false);
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            toolStripStations.ResumeLayout(false);
            toolStripStations.PerformLayout();
            panelSelection.ResumeLayout(false);
            toolStripPlotType.ResumeLayout(false);
            toolStripPlotType.PerformLayout();
            tabPageGeneral.ResumeLayout(false);
            tabPageAxes.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            tabPageLocation.ResumeLayout(false);
            tabPageLocation.PerformLayout();
            ((ISupportInitialize)upDownBorderThickness).EndInit();
            ((ISupportInitialize)upDownPadding).EndInit();
            ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Entry in the stations list; ToString returns Name, so the CheckedListBox shows the name
        /// while Apply and the selection handler read Id.
        /// </summary>
        private struct Station {
            public int Id { get; set; }
            public string Name { get; set; }
            public override string ToString() {
                return Name;
            }
        }
    }
}

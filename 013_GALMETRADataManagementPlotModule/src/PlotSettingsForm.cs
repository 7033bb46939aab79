/*
 * Edits a plot's settings through working copies. Setting Plot copies its style and data settings
 * into m_style and m_data and rebuilds only the tab pages the plot type supports; the pages edit
 * those copies alone. ApplyChanges validates the data page, copies the page values into the
 * copies, then copies those into the plot and raises OnChangeSettings. OK, Apply, Save as default
 * and Generate all go through it. The Themes page works on m_style, so switching to it applies the
 * style pages and leaving it reloads them. Every handler runs inside Run, which logs and shows any
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.PlotModule.Data;
using GALMETRA.DataManagement.PlotModule.Plots;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// The settings dialog of the active plot in a plot view. Its pages edit copies of the plot's
    /// settings: the data (source, parameters, grouping), the general style (title, background,
    /// sizing), each axis, the legend, the reference lines, the sample labels, the symbols, the plot
    /// type's own settings and the themes. Apply and OK copy them into the plot and raise
    /// OnChangeSettings, so the view refills and redraws it; Cancel leaves the plot as it was.
    /// Generate makes one plot per station, sample, set or symbol of the chosen source
    /// (OnPlotCreated); Save as default keeps the settings for new plots of the type.
    /// </summary>
    public class PlotSettingsForm : Form
    {
        /// <summary>
        /// Signature of OnPlotCreated; the PlotEventArgs carry each generated plot and whether it
        /// is the last one.
        /// </summary>
        public delegate void CreatePlotHandler(object sender, PlotEventArgs e);

        /// <summary>
        /// Raised after the settings were copied into the plot.
        /// </summary>
        public event EventHandler OnChangeSettings;

        /// <summary>
        /// Raised for each plot Generate makes.
        /// </summary>
        public event CreatePlotHandler OnPlotCreated;

        private readonly IPlotView m_view;
        private readonly TabControl tabControl = new TabControl { Dock = DockStyle.Fill };
        private readonly TabPage tabPageData = new TabPage("Data");
        private readonly TabPage tabPageGeneral = new TabPage("General");
        private readonly TabPage tabPageAxes = new TabPage("Axes");
        private readonly TabPage tabPageLegend = new TabPage("Legend");
        private readonly TabPage tabPageLines = new TabPage("Lines");
        private readonly TabPage tabPageLabels = new TabPage("Labels");
        private readonly TabPage tabPageSymbols = new TabPage("Symbols");
        /// <summary>
        /// Has no caption of its own; LoadPlot names it after the plot when the plot type supplies
        /// a custom control.
        /// </summary>
        private readonly TabPage tabPageCustom = new TabPage();
        private readonly TabPage tabPageThemes = new TabPage("Themes");

        private readonly DataSettingsControl dataSettingsControl = new DataSettingsControl { Dock = DockStyle.Fill };
        /// <summary>
        /// Holds GenerateItem entries, so the selected item carries the GenerateType that Generate
        /// receives.
        /// </summary>
        private readonly ComboBox comboBoxGenerate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
        private readonly Button buttonGenerate = new Button { Text = "Generate", AutoSize = true };

        private readonly CheckBox checkBoxShowTitle = new CheckBox { Text = "Show title", AutoSize = true };
        private readonly CheckBox checkBoxAutoTitle = new CheckBox { Text = "Automatic title", AutoSize = true };
        private readonly TextBox textBoxTitle = new TextBox { Width = 300 };
        private readonly ComboBox comboBoxTitleAlignment = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private readonly Label labelTitleFont = new Label { AutoSize = true, BorderStyle = BorderStyle.FixedSingle, Padding = new Padding(3) };
        /// <summary>
        /// Each swatch's BackColor is the color value itself: LoadGeneralPage sets it and
        /// ApplyGeneralPage reads it back.
        /// </summary>
        private readonly Panel panelTitleColor = NewSwatch();
        private readonly Panel panelBackgroundColor = NewSwatch();
        private readonly Panel panelLineColor = NewSwatch();
        private readonly ComboBox comboBoxSizing = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        /// <summary>
        /// Range 0 to 200. LoadGeneralPage clamps the stored padding into it, since
        /// NumericUpDown.Value throws outside its range.
        /// </summary>
        private readonly NumericUpDown upDownPadding = new NumericUpDown { Minimum = 0, Maximum = 200, Width = 60 };

        /// <summary>
        /// Holds the same PlotAxis objects as m_style.Axes, not copies, and shows each by its Name.
        /// </summary>
        private readonly ListBox listBoxAxes = new ListBox { Dock = DockStyle.Left, Width = 150, IntegralHeight = false, DisplayMember = "Name" };
        private readonly AxisSettingsControl axisSettingsControl = new AxisSettingsControl { Dock = DockStyle.Fill };
        private readonly LegendSettingsControl legendSettingsControl = new LegendSettingsControl { Dock = DockStyle.Fill };
        private readonly Views.PlotSettings.LineSettings lineSettings = new Views.PlotSettings.LineSettings { Dock = DockStyle.Fill };
        private readonly AnnotationSettings annotationSettings = new AnnotationSettings { Dock = DockStyle.Fill };
        private readonly SymbolsControl symbolsControl = new SymbolsControl { Dock = DockStyle.Top };
        private readonly ThemeSettings themeSettings = new ThemeSettings { Dock = DockStyle.Fill };

        /// <summary>
        /// The plot being edited; null until the Plot property is set, which ApplyChanges and the
        /// tab handler check for.
        /// </summary>
        private Plot m_plot;
        /// <summary>
        /// Working copies of the plot's style and data settings. The pages read from and write to
        /// these, and ApplyChanges copies them into the plot.
        /// </summary>
        private IPlotStyle m_style;
        private IPlotDataSettings m_data;
        /// <summary>
        /// The plot type's own settings page, or null; replaced and disposed on each LoadPlot.
        /// </summary>
        private CustomSettingsControl m_customControl;
        /// <summary>
        /// The tab selected before the current one, so the tab handler can tell that the user just
        /// left the Themes page.
        /// </summary>
        private TabPage m_lastTab;

        public PlotSettingsForm(IPlotView view)
        {
            m_view = view;
            Text = Resources.PlotSettingsTitle;
            ClientSize = new Size(720, 620);
            MinimumSize = new Size(600, 480);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;

            var generate = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, Padding = new Padding(3) };
            generate.Controls.AddRange(new Control[] { comboBoxGenerate, buttonGenerate });
            comboBoxGenerate.Items.AddRange(new object[]
            {
                new GenerateItem(GenerateType.EachStationGroup, Resources.GeneratePlotsPerStationGroup),
                new GenerateItem(GenerateType.EachSampleSet, Resources.GeneratePlotsPerSampleSet),
                new GenerateItem(GenerateType.StationInGroup, Resources.GeneratePlotsPerStation),
                new GenerateItem(GenerateType.SampleInSet, Resources.GeneratePlotsPerSample),
                new GenerateItem(GenerateType.Symbol, Resources.GeneratePlotsPerSymbol)
            });
            // Keeps an entry selected, so the cast in the Generate handler does not meet a null
            // item.
            comboBoxGenerate.SelectedIndex = 0;
            buttonGenerate.Click += (s, e) => Run(() => Generate(((GenerateItem)comboBoxGenerate.SelectedItem).Type));
            tabPageData.Controls.Add(dataSettingsControl);
            tabPageData.Controls.Add(generate);

            BuildGeneralPage();

            tabPageAxes.Controls.Add(axisSettingsControl);
            tabPageAxes.Controls.Add(listBoxAxes);
            axisSettingsControl.AutoScroll = true;
            // The pattern test skips the null selection left when LoadStylePages clears the list.
            listBoxAxes.SelectedIndexChanged += (s, e) => Run(() =>
            {
                if (listBoxAxes.SelectedItem is PlotAxis axis)
                    axisSettingsControl.SetAxis(axis);
            });

            tabPageLegend.Controls.Add(legendSettingsControl);
            tabPageLines.Controls.Add(lineSettings);
            tabPageLabels.Controls.Add(annotationSettings);
            tabPageSymbols.Controls.Add(symbolsControl);
            tabPageThemes.Controls.Add(themeSettings);
            // Routed through Run like every handler here, so an exception while applying or
            // reloading the style pages is shown instead of escaping the event.
            tabControl.SelectedIndexChanged += (s, e) => Run(() => TabControl_SelectedIndexChanged(s, e));
            tabPageCustom.AutoScroll = true;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 38, Padding = new Padding(3) };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttonOk = new Button { Text = "OK" };
            var buttonApply = new Button { Text = "Apply" };
            var buttonDefault = new Button { Text = "Save as default", AutoSize = true };
            // OK closes the dialog only when ApplyChanges succeeds; a failed check keeps it open
            // with its message shown.
            buttonOk.Click += (s, e) => Run(() =>
            {
                if (ApplyChanges())
                    DialogResult = DialogResult.OK;
            });
            // Apply copies the settings and raises OnChangeSettings but leaves the dialog open.
            buttonApply.Click += (s, e) => Run(() => ApplyChanges());
            buttonDefault.Click += (s, e) => Run(SaveAsDefault);
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOk, buttonApply, buttonDefault });

            Controls.Add(tabControl);
            Controls.Add(buttons);
            // Cancel copies nothing back, so only earlier Apply presses reach the plot.
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// True when the user left the dialog for the symbol editor (from the symbols page); the
        /// view then opens it.
        /// </summary>
        public bool ShowSymbolEditor { get; set; }

        /// <summary>
        /// The plot whose settings are shown; setting it loads copies of its settings into the pages.
        /// </summary>
        public Plot Plot
        {
            get { return m_plot; }
            set
            {
                m_plot = value;
                // Both flags are cleared so a symbol editor request from an earlier showing does
                // not carry over.
                ShowSymbolEditor = false;
                symbolsControl.ShowSymbolEditor = false;
                // A null plot keeps the pages as they were and loads nothing.
                if (m_plot != null)
                    LoadPlot();
            }
        }

        private void LoadPlot()
        {
            // Fresh copies for each plot, so the pages' edits reach the plot only through
            // ApplyChanges.
            m_style = new PlotStyle();
            m_style.CopyFrom(m_plot.Settings);
            // SymbolGroup is assigned explicitly after CopyFrom, matching what ApplyChanges does
            // on the way back.
            m_style.SymbolGroup = m_plot.Settings.SymbolGroup;
            m_data = new PlotDataSettings();
            m_data.CopyFrom(m_plot.DataSettings);

            // Reset before the tabs are cleared, so any tab change raised while the pages are
            // rebuilt is not taken as leaving the Themes page. The tab set is rebuilt from
            // nothing, so only pages this plot supports appear.
            m_lastTab = null;
            tabControl.TabPages.Clear();

            // Data: the plot type decides the sources offered, then its parameter page is shown.
            dataSettingsControl.PlotType = m_plot.PlotType;
            dataSettingsControl.SetParameterControl(m_plot.GetParameterControl());
            dataSettingsControl.DataSource = m_data.DataSource;
            dataSettingsControl.SampleSetId = m_data.SampleSetId;
            dataSettingsControl.StationGroupId = m_data.StationGroupId;
            dataSettingsControl.StationId = m_data.StationId;
            dataSettingsControl.SampleId = m_data.SampleId;
            dataSettingsControl.SymbolId = m_data.SymbolId;
            dataSettingsControl.QueryId = m_data.QueryId;
            // The parameter rows first: the counts, the axes and the grouping work on them.
            dataSettingsControl.Axes = m_style.Axes;
            dataSettingsControl.AxesOptions = m_plot.GetAxesOptions();
            dataSettingsControl.Parameters = m_data.Parameters;
            dataSettingsControl.MinimumParameterCount = m_plot.MinimumNumberOfParameters;
            dataSettingsControl.MaximumParameterCount = m_plot.MaximumNumberOfParameters;
            // Locked when both bounds agree: with a minimum and maximum of 3, exactly three
            // parameter rows are kept.
            dataSettingsControl.ParameterCountLocked = m_plot.MinimumNumberOfParameters == m_plot.MaximumNumberOfParameters;
            dataSettingsControl.GroupingSetting = m_data.GroupingSettings;
            dataSettingsControl.ShowGroupingOptions = m_plot.PlotType.SupportsGrouping();
            dataSettingsControl.SymbolGroup = m_style.SymbolGroup;
            tabControl.TabPages.Add(tabPageData);

            // Must run before the Axes test below, since it refills listBoxAxes from the new
            // style.
            LoadStylePages();
            tabControl.TabPages.Add(tabPageGeneral);
            if (listBoxAxes.Items.Count > 0)
                tabControl.TabPages.Add(tabPageAxes);
            if (m_plot.SupportsLegend)
                tabControl.TabPages.Add(tabPageLegend);

            // The Lines page appears only when the plot supports lines and names at least one axis
            // they can follow; a null list counts as none.
            var lineAxes = m_plot.SupportedLineAxes;
            if (m_plot.SupportsLines && lineAxes != null && lineAxes.Count > 0)
            {
                var x = m_style.Axes.FirstOrDefault();
                // The lines are cloned so the page edits copies. The first axis supplies the type
                // and range, or Numeric from 0 to 1 when the style has no axes.
                lineSettings.SetLines(m_plot.Lines.Select(l => l.Clone()).ToList(), x?.DataType ?? AxisType.Numeric, x?.Min ?? 0, x?.Max ?? 1, lineAxes, m_plot);
                tabControl.TabPages.Add(tabPageLines);
            }

            if (m_plot.SupportsLabels)
            {
                annotationSettings.SetLabelSettings(m_plot.Labels);
                annotationSettings.UpdateSourceParameters(m_data.Parameters.ToList(), m_data.LabelParameters);
                tabControl.TabPages.Add(tabPageLabels);
            }

            if (m_plot.SupportsSymbols)
                tabControl.TabPages.Add(tabPageSymbols);

            if (m_customControl != null)
            {
                // The previous plot's custom page is removed and disposed before the new plot is
                // asked for one, so at most one is hosted.
                tabPageCustom.Controls.Remove(m_customControl);
                m_customControl.Dispose();
            }
            m_customControl = m_plot.GetCustomControl();
            if (m_customControl != null)
            {
                m_customControl.Dock = DockStyle.Top;
                tabPageCustom.Text = m_plot.Name;
                tabPageCustom.Controls.Add(m_customControl);
                // Loads from m_data, the working copy, like the other pages.
                m_customControl.LoadSettings(m_data);
                tabControl.TabPages.Add(tabPageCustom);
            }

            themeSettings.CurrentPlot = m_plot;
            // The theme page works on m_style, so a theme applied there changes the working style,
            // which the tab handler then reloads into the pages.
            themeSettings.Host = m_style;
            tabControl.TabPages.Add(tabPageThemes);
        }

        /// <summary>
        /// Copies the pages into the plot and tells the view. False (nothing copied) when the
        /// data page is not complete: no source picked, or a parameter slot left empty.
        /// </summary>
        public bool ApplyChanges()
        {
            // Nothing to apply before Plot is set.
            if (m_plot == null)
                return false;
            // The checks come first, so a refused apply copies nothing into the working copies or
            // the plot.
            if (!ValidateSource() || !dataSettingsControl.ValidateParameters())
                return false;

            m_data.DataSource = dataSettingsControl.DataSource;
            m_data.SampleSetId = dataSettingsControl.SampleSetId;
            m_data.StationGroupId = dataSettingsControl.StationGroupId;
            m_data.StationId = dataSettingsControl.StationId;
            m_data.SampleId = dataSettingsControl.SampleId;
            m_data.SymbolId = dataSettingsControl.SymbolId;
            m_data.QueryId = dataSettingsControl.QueryId;
            // A null grouping from the control keeps the current grouping.
            if (dataSettingsControl.GroupingSetting != null)
                m_data.GroupingSettings = dataSettingsControl.GroupingSetting;
            m_data.Parameters = dataSettingsControl.Parameters;
            // Run only after the new parameters are stored in m_data.
            dataSettingsControl.UpdateAutoAxesLabels();
            dataSettingsControl.AfterParametersUpdated();
            // A null symbol group from the data page keeps the current one.
            m_style.SymbolGroup = dataSettingsControl.SymbolGroup ?? m_style.SymbolGroup;

            // A theme just applied on the Themes page is shown on the style pages first.
            if (tabControl.SelectedTab == tabPageThemes)
                LoadStylePages();
            ApplyStylePages();
            // Lines and labels are taken only when this plot has those pages, so pages last filled
            // for another plot type are never read.
            if (tabControl.TabPages.Contains(tabPageLines))
                m_plot.Lines = lineSettings.GetLines();
            if (tabControl.TabPages.Contains(tabPageLabels))
                m_plot.Labels = annotationSettings.GetLabelSettings();
            if (m_customControl != null)
                m_plot.CustomSettings = m_customControl.GetSettings().Serialize();

            // The plot takes copies, so the pages go on editing their own.
            m_plot.DataSettings.CopyFrom(m_data);
            m_plot.Settings.CopyFrom(m_style);
            m_plot.Settings.SymbolGroup = m_style.SymbolGroup;

            // Raised only after the plot holds the new settings, so the view redraws from them.
            OnChangeSettings?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// A source that needs a pick (set, group, station, sample, symbol or query) must have one.
        /// </summary>
        private bool ValidateSource()
        {
            bool missing;
            // An id of zero or below means nothing is picked: a SampleSet source with SampleSetId
            // -1 counts as missing. The sources under default need no pick.
            switch (dataSettingsControl.DataSource)
            {
                case PlotDataSource.SampleSet:
                    missing = dataSettingsControl.SampleSetId <= 0;
                    break;
                case PlotDataSource.StationGroup:
                    missing = dataSettingsControl.StationGroupId <= 0;
                    break;
                case PlotDataSource.Station:
                    missing = dataSettingsControl.StationId <= 0;
                    break;
                case PlotDataSource.Sample:
                    missing = dataSettingsControl.SampleId <= 0;
                    break;
                case PlotDataSource.Symbol:
                    missing = dataSettingsControl.SymbolId <= 0;
                    break;
                case PlotDataSource.Query:
                    missing = dataSettingsControl.QueryId <= 0;
                    break;
                default:
                    missing = false;
                    break;
            }
            if (missing)
            {
                // Switches to the data page so the message points at the field to fill.
                tabControl.SelectedTab = tabPageData;
                Messaging.ShowInformationMessage(Resources.DataSourceNotSelected);
            }
            return !missing;
        }

        /// <summary>
        /// After a confirmation, keeps the plot's settings as the default of its type in the project.
        /// </summary>
        private void SaveAsDefault()
        {
            // Stops unless the user answers Yes to the prompt naming the plot.
            if (Messaging.ShowYesNoMessage(string.Format(Resources.NewPlotDefaultPrompt, m_plot.Name), false) != DialogResult.Yes)
                return;
            // Saved only when the settings apply, so the default matches what the plot now holds.
            if (ApplyChanges())
                PlotService.SavePlotDefault(m_plot);
        }

        /// <summary>
        /// Makes one plot with these settings per station group, sample set, station of the group,
        /// sample of the set or symbol in use, each raised by OnPlotCreated.
        /// </summary>
        private void Generate(GenerateType type)
        {
            // Applying first makes each clone carry the current page settings, and a failed check
            // stops generation.
            if (!ApplyChanges())
                return;
            // When the current source is a query, a message is shown and no plot is made.
            if (dataSettingsControl.DataSource == PlotDataSource.Query)
            {
                Messaging.ShowInformationMessage(Resources.CannotGenerateQueryBasedPlots);
                return;
            }

            // Each entry pairs a source kind with the id of one group, set, station, sample or
            // symbol. An empty list means nothing is generated and the dialog stays open.
            var sources = new List<Tuple<PlotDataSource, int>>();
            switch (type)
            {
                case GenerateType.EachStationGroup:
                    foreach (var group in BaseServices.Stations.GetAllStationGroups(false))
                        sources.Add(Tuple.Create(PlotDataSource.StationGroup, group.Id));
                    if (sources.Count == 0)
                        Messaging.ShowInformationMessage(Resources.NoUserDefinedStationGroups);
                    break;
                case GenerateType.EachSampleSet:
                    foreach (var set in Chemistry.Services.ChemistryServices.Samples.GetSampleSets())
                        sources.Add(Tuple.Create(PlotDataSource.SampleSet, set.Id));
                    if (sources.Count == 0)
                        Messaging.ShowInformationMessage(Resources.NoSampleSets);
                    break;
                case GenerateType.StationInGroup:
                    // Uses the station group just applied from the data page; with none, a message
                    // is shown and the list stays empty.
                    var stationGroup = BaseServices.Stations.GetStationGroupById(m_data.StationGroupId);
                    if (stationGroup == null)
                    {
                        Messaging.ShowInformationMessage(Resources.NoStationGroups);
                        break;
                    }
                    foreach (var station in BaseServices.Stations.GetGroupStations(stationGroup, false))
                        sources.Add(Tuple.Create(PlotDataSource.Station, station.Id));
                    if (sources.Count == 0)
                        Messaging.ShowInformationMessage(Resources.NoStationsInGroup);
                    break;
                case GenerateType.SampleInSet:
                    // Uses the sample set just applied from the data page; with none, a message is
                    // shown and the list stays empty.
                    var sampleSet = Chemistry.Services.ChemistryServices.Samples.GetSampleSet(m_data.SampleSetId);
                    if (sampleSet == null)
                    {
                        Messaging.ShowInformationMessage(Resources.NoSampleSetSelected);
                        break;
                    }
                    foreach (var sample in Chemistry.Services.ChemistryServices.Samples.GetSetSamples(sampleSet))
                        sources.Add(Tuple.Create(PlotDataSource.Sample, sample.Id));
                    if (sources.Count == 0)
                        Messaging.ShowInformationMessage(Resources.NoSamplesInSet);
                    break;
                case GenerateType.Symbol:
                    foreach (var symbol in ChemicalServices.Symbols.GetSymbolsInUse())
                        sources.Add(Tuple.Create(PlotDataSource.Symbol, symbol.Id));
                    if (sources.Count == 0)
                        Messaging.ShowInformationMessage(Resources.NoSymbols);
                    break;
            }

            // Each clone gets one source: the matching id is set and the other four become -1. For
            // example, a StationGroup entry with id 7 gives StationGroupId 7, and SampleSetId,
            // StationId, SampleId and SymbolId -1.
            for (int i = 0; i < sources.Count; i++)
            {
                var plot = m_plot.Clone();
                // The title is copied explicitly after Clone.
                plot.Title = m_plot.Title;
                var data = plot.DataSettings;
                data.DataSource = sources[i].Item1;
                data.StationGroupId = sources[i].Item1 == PlotDataSource.StationGroup ? sources[i].Item2 : -1;
                data.SampleSetId = sources[i].Item1 == PlotDataSource.SampleSet ? sources[i].Item2 : -1;
                data.StationId = sources[i].Item1 == PlotDataSource.Station ? sources[i].Item2 : -1;
                data.SampleId = sources[i].Item1 == PlotDataSource.Sample ? sources[i].Item2 : -1;
                data.SymbolId = sources[i].Item1 == PlotDataSource.Symbol ? sources[i].Item2 : -1;
                // The flag is true only for the last plot: with three groups, only i = 2 is
                // flagged.
                OnPlotCreated?.Invoke(this, new PlotEventArgs(plot, i == sources.Count - 1));
            }
            // The dialog closes only when at least one plot was made.
            if (sources.Count > 0)
                DialogResult = DialogResult.OK;
        }

        private void BuildGeneralPage()
        {
            // The order Left, Center, Right matches StringAlignment Near, Center, Far (0, 1, 2),
            // because the index is cast to and from that enum. For example, Center is index 1.
            comboBoxTitleAlignment.Items.AddRange(new object[] { Resources.AlignmentLeft, Resources.AlignmentCenter, Resources.AlignmentRight });
            // The combo holds boxed SizingMode values, so LoadGeneralPage can select by value and
            // ApplyGeneralPage can test the item's type.
            foreach (var mode in Enum.GetValues(typeof(SizingMode)))
                comboBoxSizing.Items.Add(mode);
            var buttonTitleFont = new Button { Text = "Font...", AutoSize = true };
            buttonTitleFont.Click += (s, e) => Run(() =>
            {
                using (var dialog = new FontDialog { Font = labelTitleFont.Font })
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                        SetTitleFont(dialog.Font);
                }
            });
            // An automatic title disables the title box, and ApplyGeneralPage then leaves the
            // plot's title alone.
            checkBoxAutoTitle.CheckedChanged += (s, e) => textBoxTitle.Enabled = !checkBoxAutoTitle.Checked;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8), AutoScroll = true };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Adds one row of the two-column table: a caption label, then its control. An empty
            // caption leaves the first column blank.
            void Row(string caption, Control control)
            {
                table.Controls.Add(new Label { Text = caption, AutoSize = true, Margin = new Padding(3, 7, 3, 3) });
                table.Controls.Add(control);
            }
            Row("", checkBoxShowTitle);
            Row("", checkBoxAutoTitle);
            Row("Title", textBoxTitle);
            Row("Alignment", comboBoxTitleAlignment);
            var font = new FlowLayoutPanel { AutoSize = true };
            font.Controls.AddRange(new Control[] { labelTitleFont, buttonTitleFont });
            Row("Title font", font);
            Row("Title color", panelTitleColor);
            Row("Background color", panelBackgroundColor);
            Row("Border color", panelLineColor);
            Row("Sizing", comboBoxSizing);
            Row("Padding", upDownPadding);
            tabPageGeneral.Controls.Add(table);
        }

        /// <summary>
        /// Fills the style pages (general, axes, legend, symbols) from the working style.
        /// </summary>
        private void LoadStylePages()
        {
            LoadGeneralPage();

            // Rebuilt from the current style, so after a theme is applied the list shows that
            // style's axes. Selecting the first axis raises SelectedIndexChanged, which shows it
            // in the axis control.
            listBoxAxes.Items.Clear();
            foreach (var axis in m_style.Axes)
                listBoxAxes.Items.Add(axis);
            if (listBoxAxes.Items.Count > 0)
                listBoxAxes.SelectedIndex = 0;

            // Filled only when the plot supports a legend; otherwise the control keeps earlier
            // values and its page is not added.
            if (m_plot.SupportsLegend)
            {
                legendSettingsControl.ShowLegend = m_style.ShowLegend;
                legendSettingsControl.LegendLocation = m_style.LegendLocation;
                legendSettingsControl.LegendAnchor = m_style.LegendAnchor;
                legendSettingsControl.LegendHorizontalPosition = m_style.LegendHorizontalPosition;
                legendSettingsControl.LegendVerticalPosition = m_style.LegendVerticalPosition;
                legendSettingsControl.LegendFont = m_style.LegendFont;
                legendSettingsControl.LegendColumns = m_style.LegendColumns;
                legendSettingsControl.ActualSymbolSize = m_style.ActualSymbolSizeInLegend;
                legendSettingsControl.TextColor = m_style.LegendTextColor;
                legendSettingsControl.BackgroundColor = m_style.LegendBackgroundColor;
                legendSettingsControl.OutlineColor = m_style.LegendOutlineColor;
                legendSettingsControl.OutlineThickness = m_style.LegendOutlineThickness;
            }

            if (m_plot.SupportsSymbols)
            {
                symbolsControl.SpecifySymbols = m_style.SpecifySymbols;
                symbolsControl.SpecifiedSymbolGroup = m_style.SpecifiedSymbolGroupId;
            }
        }

        /// <summary>
        /// Copies the style pages into the working style (the axes page edits its axes in place).
        /// </summary>
        private void ApplyStylePages()
        {
            ApplyGeneralPage();

            // The legend and symbols controls are read only when their pages are present for this
            // plot, mirroring the Supports checks in LoadStylePages.
            if (tabControl.TabPages.Contains(tabPageLegend))
            {
                m_style.ShowLegend = legendSettingsControl.ShowLegend;
                m_style.LegendLocation = legendSettingsControl.LegendLocation;
                m_style.LegendAnchor = legendSettingsControl.LegendAnchor;
                m_style.LegendHorizontalPosition = legendSettingsControl.LegendHorizontalPosition;
                m_style.LegendVerticalPosition = legendSettingsControl.LegendVerticalPosition;
                m_style.LegendFont = legendSettingsControl.LegendFont;
                m_style.LegendColumns = legendSettingsControl.LegendColumns;
                m_style.ActualSymbolSizeInLegend = legendSettingsControl.ActualSymbolSize;
                m_style.LegendTextColor = legendSettingsControl.TextColor;
                m_style.LegendBackgroundColor = legendSettingsControl.BackgroundColor;
                m_style.LegendOutlineColor = legendSettingsControl.OutlineColor;
                m_style.LegendOutlineThickness = legendSettingsControl.OutlineThickness;
            }
            if (tabControl.TabPages.Contains(tabPageSymbols))
            {
                m_style.SpecifySymbols = symbolsControl.SpecifySymbols;
                m_style.SpecifiedSymbolGroupId = symbolsControl.SpecifiedSymbolGroup;
            }
        }

        /// <summary>
        /// The Themes page saves and applies the working style: on the way in it takes the style
        /// pages as they stand; on the way out the pages show the theme applied there.
        /// </summary>
        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tab changes while no plot is set are ignored.
            if (m_plot == null)
                return;
            // Entering Themes first stores the pages in m_style, so a theme is saved from what the
            // user sees. Leaving it reloads the pages from m_style, which may now hold an applied
            // theme. For example, Legend to Themes applies the pages; Themes to Axes reloads them.
            if (tabControl.SelectedTab == tabPageThemes)
                ApplyStylePages();
            else if (m_lastTab == tabPageThemes)
                LoadStylePages();
            // Recorded after the checks so the next change compares against this tab.
            m_lastTab = tabControl.SelectedTab;
        }

        private void LoadGeneralPage()
        {
            checkBoxShowTitle.Checked = m_style.ShowTitle;
            checkBoxAutoTitle.Checked = m_style.AutoTitle;
            // The title text comes from the plot, not the style.
            textBoxTitle.Text = m_plot.Title;
            textBoxTitle.Enabled = !m_style.AutoTitle;
            comboBoxTitleAlignment.SelectedIndex = (int)m_style.TitleAlignment;
            SetTitleFont(m_style.TitleFont);
            panelTitleColor.BackColor = m_style.TitleColor;
            panelBackgroundColor.BackColor = m_style.BackgroundColor;
            panelLineColor.BackColor = m_style.LineColor;
            comboBoxSizing.SelectedItem = m_style.SizingMode;
            // Sizing cannot be changed for plot types limited to square sizing.
            comboBoxSizing.Enabled = !m_plot.PlotType.SquareSizingOnly();
            // Clamped into 0 to 200: a stored 250 shows 200, and -5 shows 0.
            upDownPadding.Value = Math.Max(upDownPadding.Minimum, Math.Min(upDownPadding.Maximum, m_style.Padding));
        }

        private void ApplyGeneralPage()
        {
            m_style.ShowTitle = checkBoxShowTitle.Checked;
            m_style.AutoTitle = checkBoxAutoTitle.Checked;
            // An automatic title keeps the plot's current title.
            if (!m_style.AutoTitle)
                m_plot.Title = textBoxTitle.Text;
            m_style.TitleAlignment = (StringAlignment)comboBoxTitleAlignment.SelectedIndex;
            m_style.TitleFont = labelTitleFont.Font;
            m_style.TitleColor = panelTitleColor.BackColor;
            m_style.BackgroundColor = panelBackgroundColor.BackColor;
            m_style.LineColor = panelLineColor.BackColor;
            // Left unchanged when nothing is selected, since the pattern test fails on null.
            if (comboBoxSizing.SelectedItem is SizingMode mode)
                m_style.SizingMode = mode;
            // A whole number, because the up-down keeps its default of no decimal places.
            m_style.Padding = Convert.ToInt32(upDownPadding.Value);
        }

        private void SetTitleFont(Font font)
        {
            // A null font leaves the label as it was.
            if (font == null)
                return;
            labelTitleFont.Font = font;
            // The label previews the font and names it, for example "Arial 12pt".
            labelTitleFont.Text = font.Name + " " + font.SizeInPoints + "pt";
        }

        private static Panel NewSwatch()
        {
            // Each swatch's click handler captures its own panel, so the color dialog starts from
            // and writes back only that panel's color.
            var panel = new Panel { Size = new Size(48, 20), BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand };
            panel.Click += (s, e) => Run(() =>
            {
                using (var dialog = new Infragistics.UltraColorDialog { Color = panel.BackColor, StartPosition = FormStartPosition.CenterParent })
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                        panel.BackColor = dialog.Color;
                }
            });
            return panel;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The symbols page closes the dialog when the user goes to the symbol editor.
            ShowSymbolEditor = symbolsControl.ShowSymbolEditor;
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Logs and shows any exception from a handler instead of letting it escape the event.
        /// </summary>
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private class GenerateItem
        {
            public GenerateItem(GenerateType type, string text)
            {
                Type = type;
                Text = text;
            }

            public GenerateType Type { get; }

            public string Text { get; }

            /// <summary>
            /// The combo box displays the caption through ToString.
            /// </summary>
            public override string ToString() => Text;
        }
    }
}

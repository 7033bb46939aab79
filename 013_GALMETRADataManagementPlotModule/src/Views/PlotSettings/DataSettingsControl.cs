/*
 * A WinForms user control for choosing where plot data comes from: a sample set or station group,
 * a station, a sample, a saved query or a symbol. It also hosts a swappable ParameterControl for
 * the plotted parameters. Choosing a source through the drop-down or a picker dialog updates
 * m_plotDataSource, shows the matching panels and source label, and for queries runs the query to
 * turn its columns into QueryParameter entries for the hosted control. Most public members forward
 * to the hosted control, so SetParameterControl is expected before they are used. Setting PlotType
 * refills the drop-down and resets every stored id to -1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms.Query;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.PlotModule.Plots;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
	public class DataSettingsControl : UserControl
	{
		/// <summary>
		/// Hosted parameter editor, placed in panelParameters; null until SetParameterControl is
		/// called.
		/// </summary>
		ParameterControl m_parameterControl;
		/// <summary>
		/// Current source kind. It can differ from the drop-down entry, because a station group is
		/// reached through the sample set entry.
		/// </summary>
		PlotDataSource m_plotDataSource;
		/// <summary>
		/// Selected object ids; -1 means nothing has been chosen for that source kind.
		/// </summary>
		int m_sampleSetId = -1;
		int m_stationGroupId = -1;
		int m_sampleId = -1;
		int m_stationId = -1;
		int m_queryId = -1;

		/// <summary>
		/// Passed to the hosted control and checked with SupportsGrouping to decide whether the
		/// series field panel may show.
		/// </summary>
		PlotType m_activePlotType = PlotType.Scatter;

		private IContainer components;
		private Panel panelSource;
		private Panel panelParameters;
		private Label label1;
		private Label label2;
		private UltraCombo comboBoxSymbols;
		private Label labelSelectedSource;
		private Button buttonSourcePicker;
		private ComboBox comboBoxDataSource;
		private Panel panelSymbolPicker;
		private Panel panelSourcePicker;
		private Panel panel1;
		private Panel panelSeriesField;
		private Button buttonSeries;
		private Label labelSeriesField;
		private ComboBox comboBoxSymbolGroups;
		private Label label3;

		[Browsable(false)]
		public int SampleSetId
		{
			get { return m_sampleSetId; }
			// The id is always stored. The label is refreshed only at runtime while SampleSet is
			// the active source, and an unknown id leaves the label as it was.
			set
			{
				m_sampleSetId = value;
				if (this.IsDesignerHosted() || DataSource != PlotDataSource.SampleSet)
					return;

				var sampleSet = ChemistryServices.Samples.GetSampleSet(m_sampleSetId);

				if (sampleSet != null)
					labelSelectedSource.Text = sampleSet.Name;
			}
		}

		[Browsable(false)]
		public int StationGroupId
		{
			get { return m_stationGroupId; }
			set
			{
				// Unlike the other id setters, this one refreshes the label whatever the current
				// DataSource is, as long as it is not in the designer.
				m_stationGroupId = value;

				if (this.IsDesignerHosted())
					return;

				var stationGroup = BaseServices.Stations.GetStationGroupById(m_stationGroupId);
				if (stationGroup != null)
					labelSelectedSource.Text = stationGroup.Name;
			}
		}

		[Browsable(false)]
		public int StationId
		{
			get { return m_stationId; }
			set
			{
				m_stationId = value;
				if (this.IsDesignerHosted() || DataSource != PlotDataSource.Station)
					return;

				var station = BaseServices.Stations.GetStationById(m_stationId, true);

				if (station != null)
					labelSelectedSource.Text = station.Name;
			}
		}

		[Browsable(false)]
		public int SampleId
		{
			get { return m_sampleId; }
			set
			{
				m_sampleId = value;
				if (this.IsDesignerHosted() || DataSource != PlotDataSource.Sample)
					return;

				var sample = ChemistryServices.Samples.GetSample(m_sampleId);

				if (sample != null)
					labelSelectedSource.Text = sample.Name;
			}
		}

		[Browsable(false)]
		public int SymbolId
		{
			get
			{
				// With no selected row this returns -1; otherwise the combo's Value, which is the
				// Id column once LoadSymbolDropDowns sets ValueMember.
				if (comboBoxSymbols.SelectedRow == null)
					return -1;
				return Convert.ToInt32(comboBoxSymbols.Value);
			}

			set { comboBoxSymbols.Value = value; }
		}

		[Browsable(false)]
		public int QueryId
		{
			get { return m_queryId; }
			set
			{
				m_queryId = value;
				if (this.IsDesignerHosted() || DataSource != PlotDataSource.Query)
					return;

				var query = BaseServices.Queries.GetQuery(m_queryId);

				if (query != null)
					labelSelectedSource.Text = query.Name;
			}
		}

		[Browsable(false)]
		public SymbolGroup SymbolGroup
		{
			get
			{
				// When the hosted control manages symbols, its group takes precedence over the
				// local combo box.
				if (m_parameterControl != null && m_parameterControl.ManagesSymbols)
					return m_parameterControl.SymbolGroup;
				return comboBoxSymbolGroups.SelectedItem as SymbolGroup;
			}
			set
			{
				// A null value is ignored. The combo item is matched by Id, so a group object from
				// elsewhere selects the list's own instance; no match leaves the selection
				// unchanged.
				if (value == null)
					return;
				if (m_parameterControl != null)
					m_parameterControl.SymbolGroup = value;
				foreach (SymbolGroup group in comboBoxSymbolGroups.Items)
				{
					if (group.Id != value.Id)
						continue;

					comboBoxSymbolGroups.SelectedItem = group;
					break;
				}
			}
		}

		[Browsable(false)]
		public PlotDataSource DataSource
		{
			get { return m_plotDataSource; }
			set
			{
				m_plotDataSource = value;

				// The field is updated even in the designer or before the drop-down is filled, so
				// a later LoadDataSourceDropDown can preselect it.
				if (this.IsDesignerHosted())
					return;


				var dataSource = value;

				// Until PlotType has filled the drop-down, only the field is stored.
				if (comboBoxDataSource.Items.Count == 0)
					return;

				// There is no separate lookup for StationGroup; it searches for the SampleSet
				// entry while m_plotDataSource keeps StationGroup for now.
				if (value == PlotDataSource.StationGroup)
					dataSource = PlotDataSource.SampleSet;

				bool foundSource = false;

				foreach (PlotSource item in comboBoxDataSource.Items)
				{
					if (item.Type != dataSource)
						continue;

					// If this changes the index, SelectedIndexChanged fires and overwrites
					// m_plotDataSource with the item's type. UpdateUIFromPlotSource then switches
					// SampleSet back to StationGroup when SampleSetId is not positive.
					comboBoxDataSource.SelectedItem = item;
					foundSource = true;
					break;
				}

				// If the requested type is not offered for this plot type, the first entry is used
				// and the UI is rebuilt for it.
				if (comboBoxDataSource.SelectedItem == null || !foundSource)
				{
					comboBoxDataSource.SelectedIndex = 0;

					m_plotDataSource = (comboBoxDataSource.SelectedItem as PlotSource).Type;

					UpdateUIFromPlotSource();
				}
			}
		}

		/// <summary>
		/// Empties every parameter slot's selection, name and label, then lets the hosted control
		/// refresh. It is used after a new query is picked, because the old column-based selections
		/// no longer match.
		/// </summary>
		void ClearParameters()
		{
			foreach (var parameter in m_parameterControl.Parameters)
			{
				parameter.Parameters.Clear();
				parameter.Parameter = String.Empty;
				parameter.Label = string.Empty;
			}
			m_parameterControl.AfterParametersUpdated();
		}

		[Browsable(false)]
		public List<PlotAxis> Axes
		{
			// Reads through m_parameterControl without a null check, so it needs
			// SetParameterControl to have run first; the same holds for AxesOptions and the count
			// getters.
			get { return m_parameterControl.Axes; }
			set
			{
				if (m_parameterControl != null)
					m_parameterControl.Axes = value;
			}
		}

		[Browsable(false)]
		public Dictionary<string, List<string>> AxesOptions
		{
			get { return m_parameterControl.AxesOptions; }
			set { m_parameterControl.AxesOptions = value; }
		}

		[Browsable(false)]
		public BindingList<PlotParameter> Parameters
		{
			get { return m_parameterControl?.Parameters; }
			set
			{
				if (m_parameterControl != null)
					m_parameterControl.Parameters = value;
			}
		}

		[Browsable(false)]
		public GroupingSettings GroupingSetting
		{
			get { return m_parameterControl?.GroupingSetting; }
			set
			{
				if (m_parameterControl != null)
					m_parameterControl.GroupingSetting = value;
			}
		}

		[Browsable(false)]
		public bool ParameterCountLocked
		{
			set
			{
				if (m_parameterControl != null)
					m_parameterControl.ParameterCountLocked = value;
			}
		}

		[Browsable(false)]
		public int MinimumParameterCount
		{
			get { return m_parameterControl.MinimumParameterCount; }
			set
			{
				if (m_parameterControl != null)
					m_parameterControl.MinimumParameterCount = value;
			}
		}

		[Browsable(false)]
		public int MaximumParameterCount
		{
			get { return m_parameterControl.MaximumParameterCount; }
			set
			{
				if (m_parameterControl != null)
					m_parameterControl.MaximumParameterCount = value;
			}
		}

		[Browsable(false)]
		public bool ShowGroupingOptions
		{
			get
			{
				if (m_parameterControl == null)
					return false;
				return m_parameterControl.ShowGroupingOptions;
			}
			set
			{
				if (m_parameterControl != null)
				{
					// The series field panel exists only for query sources. It is hidden when the
					// hosted control shows its own grouping options or the plot type cannot group.
					if (DataSource == PlotDataSource.Query)
						panelSeriesField.Visible = !value && m_activePlotType.SupportsGrouping();
					m_parameterControl.ShowGroupingOptions = value;
				}
			}
		}

		[Browsable(false)]
		public List<IParameter> ParameterList => m_parameterControl?.ParameterList;

		/// <summary>
		/// Write-only. Each assignment rebuilds the source drop-down, which clears all selected
		/// ids.
		/// </summary>
		public PlotType PlotType
		{
			set
			{
				m_activePlotType = value;

				if (m_parameterControl != null)
					m_parameterControl.PlotType = value;

				LoadDataSourceDropDown(value);
			}
		}

		public DataSettingsControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Swaps the hosted parameter editor. The previous one is removed from the panel but not
		/// disposed here. The new control must be non-null, since it is configured unconditionally
		/// below.
		/// </summary>
		public void SetParameterControl(ParameterControl control)
		{
			if (m_parameterControl != null && panelParameters.Controls.Contains(m_parameterControl))
			{
				panelParameters.Controls.Remove(m_parameterControl);
			}

			m_parameterControl = control;
			if (m_parameterControl != null)
			{
				m_parameterControl.Enabled = true;
				// Syncs the new control with the current source kind before it is shown.
				m_parameterControl.DataSourceChanged(DataSource);
			}

			m_parameterControl.PlotType = m_activePlotType;

			panelParameters.Controls.Add(m_parameterControl);
			m_parameterControl.Dock = DockStyle.Fill;
			m_parameterControl.BringToFront();

			// For query sources, the control stays disabled if the stored query no longer exists;
			// otherwise its column list is rebuilt.
			if (m_plotDataSource == PlotDataSource.Query)
			{
				if (BaseServices.Queries.GetQuery(QueryId) == null)
				{
					m_parameterControl.Enabled = false;
					return;
				}

				UpdateParameterList();
			}
		}

		public void UpdateAutoAxesLabels()
		{
			m_parameterControl.UpdateAutoAxesLabels();
		}

		public void AfterParametersUpdated()
		{
			m_parameterControl.AfterParametersUpdated();
		}

		public bool ValidateParameters()
		{
			return m_parameterControl.ValidateParameters();
		}

		/// <summary>
		/// Rebuilds the source entries offered for a plot type. It clears the old entries first,
		/// then resets ids through the property setters, so labels refresh only for ids that
		/// resolve.
		/// </summary>
		void LoadDataSourceDropDown(PlotType plotType)
		{
			comboBoxDataSource.Items.Clear();

			StationGroupId = -1;
			SampleSetId = -1;
			StationId = -1;
			SampleId = -1;
			SymbolId = -1;
			QueryId = -1;
			// Whether the query editor is available is passed in along with the plot type to
			// decide which sources are listed.
			var availableSources =
				PlotSource.GetAllSources(plotType, BaseServices.Queries.EditorAvailable);

			foreach (var source in availableSources)
			{

				comboBoxDataSource.Items.Add(source);

				// Reselects the entry for the current source kind. That raises
				// SelectedIndexChanged, which refreshes panels and labels.
				if (source.Type == m_plotDataSource)
					comboBoxDataSource.SelectedItem = source;
			}
		}

		/// <summary>
		/// Binds the symbols in use with only the Label column visible and the header hidden. It
		/// keeps the current symbol if present, otherwise selects the first row, then selects the
		/// first symbol group.
		/// </summary>
		void LoadSymbolDropDowns()
		{

			comboBoxSymbols.DataSource = ChemicalServices.Symbols.GetSymbolsInUse();

			comboBoxSymbols.ValueMember = "Id";
			comboBoxSymbols.DisplayMember = "Label";

			var columns = comboBoxSymbols.DisplayLayout.Bands[0].Columns;
			foreach (var column in columns)
			{
				column.Hidden = true;
			}
			columns["Label"].Hidden = false;

			comboBoxSymbols.DisplayLayout.Bands[0].HeaderVisible = false;

			comboBoxSymbols.Value = SymbolId;

			if (comboBoxSymbols.SelectedRow == null && comboBoxSymbols.Rows.Count > 0)
				comboBoxSymbols.SelectedRow = comboBoxSymbols.Rows[0];

			comboBoxSymbolGroups.DataSource = ChemicalServices.Symbols.GetGroups();
			comboBoxSymbolGroups.SelectedIndex = 0;


		}

		private void DataSettingsControl_Load(object sender, EventArgs e)
		{
			try
			{
				if (this.IsDesignerHosted())
					return;

				// Entries are PlotSource objects: Text is displayed and Type is the value. Skipped
				// in the designer, where services are not used.
				comboBoxDataSource.ValueMember = "Type";
				comboBoxDataSource.DisplayMember = "Text";


				LoadSymbolDropDowns();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}

		}

		private void ComboBoxSymbols_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			try
			{
				// Shows each symbol's Preview value as an image in the only visible column, Label.
				e.Row.Cells["Label"].Appearance.Image = e.Row.Cells["Preview"].Value;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ButtonSourcePicker_Click(object sender, EventArgs e)
		{
			try
			{
				// The list is cleared before any dialog opens, so even a cancelled pick leaves the
				// hosted control without a list.
				m_parameterControl.SetParameterList(null);

				if (DataSource == PlotDataSource.SampleSet || DataSource == PlotDataSource.StationGroup)
				{
					using (var sampleSetForm = new Chemistry.Design.SampleSetPickerForm())
					{
						// Station groups are listed with sample sets; IsStationGroup on the result
						// decides which id and source kind are stored.
						sampleSetForm.IncludeStationGroups = true;
						if (sampleSetForm.ShowDialog() != DialogResult.OK)
							return;

						if (sampleSetForm.SelectedSampleSet.IsStationGroup)
						{
							StationGroupId = sampleSetForm.SelectedSampleSet.Id;
							m_plotDataSource = PlotDataSource.StationGroup;
						}
						else
						{
							SampleSetId = sampleSetForm.SelectedSampleSet.Id;

							m_plotDataSource = PlotDataSource.SampleSet;
						}

						labelSelectedSource.Text = sampleSetForm.SelectedSampleSet.Name;
					}
				}
				else if (DataSource == PlotDataSource.Station)
				{
					using (var stationForm = new Core.StationPicker(true))
					{
						if (stationForm.ShowDialog() != DialogResult.OK)
							return;

						// Only the first selected station is used.
						var station = stationForm.SelectedStations.First();
						StationId = station.Id;
						labelSelectedSource.Text = station.Name;
					}
				}
				else if (DataSource == PlotDataSource.Sample)
				{
					using (var sampleForm = new Chemistry.Design.SamplePickerForm(true))
					{
						if (sampleForm.ShowDialog() != DialogResult.OK)
							return;

						var sample = sampleForm.SelectedSample;
						SampleId = sample.Id;
						labelSelectedSource.Text = sample.Name;
					}
				}
				else if (DataSource == PlotDataSource.Query)
				{
					using (var form = new QueryPickerForm(true, null))
					{
						if (form.ShowDialog() != DialogResult.OK)
							return;

						// The field is written directly, bypassing the QueryId setter's lookup,
						// because the label comes from the picked query.
						m_queryId = form.Query.Id;
						labelSelectedSource.Text = form.Query.Name;

						// The query is executed to learn its columns. Column i becomes
						// QueryParameter(i, name), tagged with the DataType converted from the
						// column's CLR type; for example, the third column gives index 2.
						var queryResults = BaseServices.Queries.ExecuteQuery(form.Query.QueryRecord);

						List<IParameter> queryParameters = new List<IParameter>();

						for (int i = 0; i < queryResults.Columns.Count; i++)
						{
							DataType type = DataType.Double.ConvertFromCSharpType(queryResults.Columns[i].DataType);

							queryParameters.Add(new QueryParameter(i, queryResults.Columns[i].ColumnName)
							{
								Tag = type
							});
						}

						m_parameterControl.SetParameterList(queryParameters);
						m_parameterControl.Enabled = true;

						labelSeriesField.Text = Properties.Resources.None;
						// A grouping column index from the previous query is reset to -1, since it
						// may not exist in the new result.
						if (GroupingSetting.GroupType == SeriesGrouping.Parameter)
							GroupingSetting.GroupingParameter = -1;

						ClearParameters();

					}
				}

			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Does something only for query sources. A missing query yields an empty list, which is
		/// still handed to the hosted control.
		/// </summary>
		public void UpdateParameterList()
		{
			if (DataSource == PlotDataSource.Query)
			{
				var query = BaseServices.Queries.GetQuery(QueryId);

				List<IParameter> queryParameters = new List<IParameter>();

				if (query != null)
				{
					var queryResults = BaseServices.Queries.ExecuteQuery(query);

					for (int i = 0; i < queryResults.Columns.Count; i++)
					{
						DataType type = DataType.Double.ConvertFromCSharpType(queryResults.Columns[i].DataType);
						queryParameters.Add(new QueryParameter(i, queryResults.Columns[i].ColumnName)
						{
							Tag = type
						});
					}
				}

				if (m_parameterControl != null)
				{
					m_parameterControl.SetParameterList(queryParameters);
				}

				// A null GroupingSetting makes the lifted comparison false. The label is set only
				// when the index is within range: GroupingParameter 3 with three columns (0–2) is
				// skipped.
				if (GroupingSetting?.GroupingParameter > -1 && queryParameters.Count > GroupingSetting.GroupingParameter)
				{
					labelSeriesField.Text = queryParameters[GroupingSetting.GroupingParameter].Name;
				}


			}
		}



		private void ComboBoxDataSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Records the chosen entry's type, then rebuilds panels, labels and parameters for
				// it.
				var sourceItem = comboBoxDataSource.SelectedItem as PlotSource;
				m_plotDataSource = sourceItem.Type;
				UpdateUIFromPlotSource();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Applies the current source kind to the UI. It enables the hosted control, picks the
		/// visible panels, resolves the stored id to a label (or NoPlotSourceSelected), and drops
		/// parameters from the other family.
		/// </summary>
		void UpdateUIFromPlotSource()
		{
			if (m_parameterControl != null)
			{
				m_parameterControl.Enabled = true;
				m_parameterControl.DataSourceChanged(DataSource);
			}


			switch (DataSource)
			{
				case PlotDataSource.Symbol:
					panelSourcePicker.Visible = false;
					panelSymbolPicker.Visible = true;
					panelSeriesField.Visible = false;
					break;
				case PlotDataSource.Query:
					// Evaluated before the query lookup below, using the hosted control's grouping
					// flag (false when there is none).
					panelSeriesField.Visible = !ShowGroupingOptions && m_activePlotType.SupportsGrouping();
					panelSourcePicker.Visible = true;
					panelSymbolPicker.Visible = false;
					break;
				case PlotDataSource.SampleSet:
				case PlotDataSource.Sample:
				case PlotDataSource.Station:
					panelSourcePicker.Visible = true;
					panelSymbolPicker.Visible = false;
					panelSeriesField.Visible = false;
					break;
				default:
					panelSourcePicker.Visible = false;
					panelSymbolPicker.Visible = false;
					panelSeriesField.Visible = false;
					break;
			}

			if (DataSource == PlotDataSource.Query)
			{
				var query = BaseServices.Queries.GetQuery(QueryId);
				if (query == null)
				{
					if (m_parameterControl != null)
					{
						m_parameterControl.Enabled = false;
					}
					labelSelectedSource.Text = Properties.Resources.NoPlotSourceSelected;
				}
				else
				{
					labelSelectedSource.Text = query.Name;
					labelSeriesField.Text = Properties.Resources.None;
					UpdateParameterList();
				}
			}
			else if (DataSource == PlotDataSource.SampleSet)
			{
				// The sample set entry also stands for station groups. For example, SampleSetId -1
				// with StationGroupId 5 switches the kind to StationGroup and shows group 5's
				// name.
				if (SampleSetId > 0)
				{
					var sampleSet = ChemistryServices.Samples.GetSampleSet(SampleSetId);
					if (sampleSet == null)
					{
						labelSelectedSource.Text = Properties.Resources.NoPlotSourceSelected;
					}
					else
					{
						labelSelectedSource.Text = sampleSet.Name;
					}
				}
				else
				{
					m_plotDataSource = PlotDataSource.StationGroup;
					var stationGroup = BaseServices.Stations.GetStationGroupById(StationGroupId);
					if (stationGroup == null)
					{
						labelSelectedSource.Text = Properties.Resources.NoPlotSourceSelected;
					}
					else
					{
						labelSelectedSource.Text = stationGroup.Name;
					}
				}

			}
			else if (DataSource == PlotDataSource.Station)
			{
				var station = BaseServices.Stations.GetStationById(StationId, true);
				if (station == null)
				{
					labelSelectedSource.Text = Properties.Resources.NoPlotSourceSelected;
				}
				else
				{
					labelSelectedSource.Text = station.Name;
				}
			}
			else if (DataSource == PlotDataSource.Sample)
			{
				var sample = ChemistryServices.Samples.GetSample(SampleId);
				if (sample == null)
				{
					labelSelectedSource.Text = Properties.Resources.NoPlotSourceSelected;
				}
				else
				{
					labelSelectedSource.Text = sample.Name;
				}
			}

			// Always runs last, after m_plotDataSource may have been adjusted above.
			ClearInvalidParameters();
		}

		/// <summary>
		/// Query columns and data parameters cannot be mixed. Any slot holding one entry of the
		/// wrong family for the current source is cleared completely.
		/// </summary>
		private void ClearInvalidParameters()
		{
			if (Parameters == null)
				return;

			foreach (var parameter in Parameters)
			{
				foreach (var param in parameter.Parameters)
				{
					//If the new data source is not a query, remove all query parameters
					//If the new data source is a query, remove all data parameters
					if ((param is QueryParameter && DataSource != PlotDataSource.Query) ||
					    (!(param is QueryParameter) && DataSource == PlotDataSource.Query))
					{
						parameter.Parameters.Clear();
						parameter.Parameter = String.Empty;
						break;
					}
				}
			}

			m_parameterControl.AfterParametersUpdated();
		}



		/// <summary>
		/// Picks a single query column for series grouping. Its Id is stored and later used by
		/// UpdateParameterList as an index into the column list.
		/// </summary>
		private void ButtonSeries_Click(object sender, EventArgs e)
		{
			try
			{
				// Nothing happens until a query has supplied a parameter list.
				if (m_parameterControl?.ParameterList == null)
					return;

				using (var form = new QueryParameterPickerForm(m_parameterControl.ParameterList, true))
				{
					form.MultiSelect = false;

					if (form.ShowDialog() != DialogResult.OK)
						return;

					var selectedParameter = form.GetSelectedParameters().FirstOrDefault();

					// Confirming with nothing selected clears grouping back to -1 and shows None.
					if (selectedParameter == null)
					{
						GroupingSetting.GroupingParameter = -1;
						labelSeriesField.Text = Properties.Resources.None;
					}
					else
					{
						GroupingSetting.GroupingParameter = selectedParameter.Id;
						labelSeriesField.Text = selectedParameter.Name;
					}

				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}

		}

		/// <summary>
		/// Disposes designer components created by InitializeComponent before the base control
		/// releases its handles.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the child panels, combos, labels and buttons, applies sizes and text from the
		/// resource file, and wires the click, selection, row-initialise and Load handlers while
		/// layout is suspended.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(DataSettingsControl));
			panelSource = new Panel();
			panelSymbolPicker = new Panel();
			comboBoxSymbols = new UltraCombo();
			panelSeriesField = new Panel();
			comboBoxSymbolGroups = new ComboBox();
			label3 = new Label();
			buttonSeries = new Button();
			labelSeriesField = new Label();
			panelSourcePicker = new Panel();
			buttonSourcePicker = new Button();
			labelSelectedSource = new Label();
			panel1 = new Panel();
			comboBoxDataSource = new ComboBox();
			label1 = new Label();
			panelParameters = new Panel();
			label2 = new Label();
			panelSource.SuspendLayout();
			panelSymbolPicker.SuspendLayout();
			((ISupportInitialize)comboBoxSymbols).BeginInit();
			panelSeriesField.SuspendLayout();
			panelSourcePicker.SuspendLayout();
			panel1.SuspendLayout();
			SuspendLayout();
			//
			// panelSource
			//
			resources.ApplyResources(panelSource, "panelSource");
			panelSource.Controls.Add(panelSymbolPicker);
			panelSource.Controls.Add(panelSeriesField);
			panelSource.Controls.Add(panelSourcePicker);
			panelSource.Controls.Add(panel1);
			panelSource.Controls.Add(label1);
			panelSource.Name = "panelSource";
			//
			// panelSymbolPicker
			//
			panelSymbolPicker.Controls.Add(comboBoxSymbols);
			resources.ApplyResources(panelSymbolPicker, "panelSymbolPicker");
			panelSymbolPicker.Name = "panelSymbolPicker";
			//
			// comboBoxSymbols
			//
			comboBoxSymbols.DropDownStyle = UltraComboStyle.DropDownList;
			resources.ApplyResources(comboBoxSymbols, "comboBoxSymbols");
			comboBoxSymbols.Name = "comboBoxSymbols";
			comboBoxSymbols.InitializeRow += new InitializeRowEventHandler(ComboBoxSymbols_InitializeRow);
			//
			// panelSeriesField
			//
			panelSeriesField.Controls.Add(comboBoxSymbolGroups);
			panelSeriesField.Controls.Add(label3);
			panelSeriesField.Controls.Add(buttonSeries);
			panelSeriesField.Controls.Add(labelSeriesField);
			resources.ApplyResources(panelSeriesField, "panelSeriesField");
			panelSeriesField.Name = "panelSeriesField";
			//
			// comboBoxSymbolGroups
			//
			comboBoxSymbolGroups.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxSymbolGroups.FormattingEnabled = true;
			resources.ApplyResources(comboBoxSymbolGroups, "comboBoxSymbolGroups");
			comboBoxSymbolGroups.Name = "comboBoxSymbolGroups";
			//
			// label3
			//
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			//
			// buttonSeries
			//
			resources.ApplyResources(buttonSeries, "buttonSeries");
			buttonSeries.Name = "buttonSeries";
			buttonSeries.UseVisualStyleBackColor = true;
			buttonSeries.Click += new EventHandler(ButtonSeries_Click);
			//
			// labelSeriesField
			//
			resources.ApplyResources(labelSeriesField, "labelSeriesField");
			labelSeriesField.Name = "labelSeriesField";
			//
			// panelSourcePicker
			//
			panelSourcePicker.Controls.Add(buttonSourcePicker);
			panelSourcePicker.Controls.Add(labelSelectedSource);
			resources.ApplyResources(panelSourcePicker, "panelSourcePicker");
			panelSourcePicker.Name = "panelSourcePicker";
			//
			// buttonSourcePicker
			//
			resources.ApplyResources(buttonSourcePicker, "buttonSourcePicker");
			buttonSourcePicker.Name = "buttonSourcePicker";
			buttonSourcePicker.UseVisualStyleBackColor = true;
			buttonSourcePicker.Click += new EventHandler(ButtonSourcePicker_Click);
			//
			// labelSelectedSource
			//
			resources.ApplyResources(labelSelectedSource, "labelSelectedSource");
			labelSelectedSource.Name = "labelSelectedSource";
			//
			// panel1
			//
			panel1.Controls.Add(comboBoxDataSource);
			resources.ApplyResources(panel1, "panel1");
			panel1.Name = "panel1";
			//
			// comboBoxDataSource
			//
			comboBoxDataSource.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxDataSource.FormattingEnabled = true;
			resources.ApplyResources(comboBoxDataSource, "comboBoxDataSource");
			comboBoxDataSource.Name = "comboBoxDataSource";
			comboBoxDataSource.SelectedIndexChanged += new EventHandler(ComboBoxDataSource_SelectedIndexChanged);
			//
			// label1
			//
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			//
			// panelParameters
			//
			resources.ApplyResources(panelParameters, "panelParameters");
			panelParameters.Name = "panelParameters";
			//
			// label2
			//
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			//
			// DataSettingsControl
			//
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(panelParameters);
			Controls.Add(label2);
			Controls.Add(panelSource);
			Name = "DataSettingsControl";
			Load += new EventHandler(DataSettingsControl_Load);
			panelSource.ResumeLayout(false);
			panelSource.PerformLayout();
			panelSymbolPicker.ResumeLayout(false);
			panelSymbolPicker.PerformLayout();
			((ISupportInitialize)comboBoxSymbols).EndInit();
			panelSeriesField.ResumeLayout(false);
			panelSeriesField.PerformLayout();
			panelSourcePicker.ResumeLayout(false);
			panelSourcePicker.PerformLayout();
			panel1.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

	}
}

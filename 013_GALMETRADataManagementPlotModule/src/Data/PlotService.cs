/*
 * A static service that opens plot windows and the symbol editor in the shell, keeps track of open
 * plot forms, and stores plot collections, plots, per-type plot defaults and themes in project
 * tables through the query executer. GetPlotData picks where a plot's data comes from: cached
 * direct-injection data, a saved query, or two sample queries filtered by the plot's data source
 * and wrapped in an iterator. m_views gains an entry whenever a plot window opens and loses it in
 * Form_FormClosed. New-name generation and RenamePlotCollection both read m_views.
 * SavePlotCollection writes the collection row first, then each plot in order, then deletes that
 * collection's plot rows that were not just saved, and finally raises PlotCollectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Chemistry;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.PlotModule.Plots;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.PlotModule.Views;
using CoreFields = GALMETRA.DataManagement.Core.Data.KnownFields;
using CoreTables = GALMETRA.DataManagement.Core.Data.KnownTables;

namespace GALMETRA.DataManagement.PlotModule.Data
{
	public class PlotService
	{
		/// <summary>
		/// Maps each open plot window's form to its view. The form titles count as taken names when
		/// a new collection is named, and RenamePlotCollection uses this map to retitle an open
		/// window.
		/// </summary>
		private static Dictionary<Form, PlotView> m_views = new Dictionary<Form, PlotView>();

		/// <summary>
		/// Form hosting the symbol editor, set only when ShowSymbolEditor creates a new tab.
		/// </summary>
		private static Form m_symbolEditorForm = null;

		/// <summary>
		/// The symbol editor view. CloseSymbolEditor clears it, and ShowSymbolEditor calls it
		/// directly when a group is passed.
		/// </summary>
		private static SymbolEditorView m_symbolEditor = null;

		/// <summary>
		/// Raised with the affected collection as sender after a save, after a delete that removed
		/// at least one row, and after a rename.
		/// </summary>
		public static event EventHandler PlotCollectionChanged;

		public static void ShowSymbolEditor(SymbolGroup groupToEdit = null)
		{
			// A new view and form are created only when the shell cannot select an existing
			// "SymbolEditor" tab. Otherwise the existing tab and the stored view are reused.
			if (!CoreServices.Shell.SelectTab("SymbolEditor"))
			{
				m_symbolEditor = new SymbolEditorView();
				m_symbolEditorForm = CoreServices.Shell.CreateModuleForm(m_symbolEditor, "SymbolEditor", Resources.SymbolEditorTitle, true, AnonymousUsageAPI.Module.SymbolEditor);
			}
			// A given group is selected whether the tab was just created or reused.
			if (groupToEdit != null)
			{
				m_symbolEditor.SelectSymbolGroup(groupToEdit);
			}
		}

		public static void CloseSymbolEditor()
		{
			// The view reference is cleared before the form is closed. The form field itself is
			// not reset here.
			m_symbolEditor = null;
			Form symbolEditorForm = m_symbolEditorForm;
			if (symbolEditorForm != null)
			{
				symbolEditorForm.Close();
			}
		}

		public static IPlotView OpenNewPlotWindow(IFolder folder = null)
		{
			// Nothing opens and null is returned when the required-parameter check fails.
			if (!ChemistryServices.Parameter.EnforceRequiredParameters())
			{
				return null;
			}
			// Names of saved collections and titles of open windows are both counted as taken, so
			// the new name clashes with neither. GetUniqueValue compares ignoring case.
			List<string> nameList = (from c in GetPlotCollections()
				select c.Name).ToList();
			foreach (Form key in m_views.Keys)
			{
				nameList.Add(key.Text);
			}
			string name = nameList.GetUniqueValue(Resources.PlotCollection, StringComparison.InvariantCultureIgnoreCase);
			PlotCollection plotCollection = new PlotCollection();
			plotCollection.Name = name;
			// Without a folder, FolderId keeps the new collection's default.
			if (folder != null)
			{
				plotCollection.FolderId = folder.Id;
			}
			PlotView plotView = new PlotView(plotCollection);
			// The unique name is used both as the form's key and as its title.
			Form form = CoreServices.Shell.CreateModuleForm(plotView, name, name, false, AnonymousUsageAPI.Module.Plot);
			// The form is registered before FormClosed is hooked, so the handler can always find
			// it in the map.
			m_views.Add(form, plotView);
			form.FormClosed += Form_FormClosed;
			form.Activate();
			AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.Plot, "Create", null);
			return plotView;
		}

		public static void OpenPlot(IPlotCollection collection)
		{
			// A window opens only for a non-null collection that passes the required-parameter
			// check and has no tab under its name yet. If such a tab exists, SelectTab only brings
			// it forward, and nothing is registered or reported.
			if (collection != null && ChemistryServices.Parameter.EnforceRequiredParameters() && !CoreServices.Shell.SelectTab(collection.Name))
			{
				PlotView plotView = new PlotView(collection);
				Form form = CoreServices.Shell.CreateModuleForm(plotView, collection.Name, collection.Name, false, AnonymousUsageAPI.Module.Plot);
				form.Activate();
				m_views.Add(form, plotView);
				form.FormClosed += Form_FormClosed;
				AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.Plot, "Open", null);
			}
		}

		/// <summary>
		/// Removes a closed plot form from m_views and disposes it. Any exception is logged and
		/// shown to the user instead of being propagated into the form's close handling.
		/// </summary>
		private static void Form_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				if (sender is Form key)
				{
					if (m_views.ContainsKey(key))
					{
						m_views.Remove(key);
					}
					key.Dispose();
				}
			}
			catch (Exception ex)
			{
				ex.LogAndShowErrorMessage();
			}
		}

		public static Plot GetPlotDefault(PlotType type)
		{
			// Looks up the stored template for this plot type in the current project. The query
			// returns one scalar, the serialized settings text.
			Query selectQuery = Query.Select(KnownFields.PlotTemplate.Data).Where(Condition.Equal(KnownFields.PlotTemplate.Project, CoreServices.Project.CurrentProject.Id), Condition.Equal(KnownFields.PlotTemplate.Type, (int)type));
			object obj = CoreServices.QueryExecuter.ExecuteScalar(selectQuery);
			// A null or DBNull scalar means no default has been saved for this type, so null is
			// returned.
			if (obj == DBNull.Value || obj == null)
			{
				return null;
			}
			return PlotSettings.Deserialize(obj.ToString(), type).ToPlot(true);
		}

		/// <summary>
		/// Uses the same template lookup as GetPlotDefault, but copies the settings onto an
		/// existing plot and does nothing when no template is stored.
		/// </summary>
		public static void ApplyDefault(PlotType type, Plot plot)
		{
			Query selectQuery = Query.Select(KnownFields.PlotTemplate.Data).Where(Condition.Equal(KnownFields.PlotTemplate.Project, CoreServices.Project.CurrentProject.Id), Condition.Equal(KnownFields.PlotTemplate.Type, (int)type));
			object obj = CoreServices.QueryExecuter.ExecuteScalar(selectQuery);
			if (obj != DBNull.Value && obj != null)
			{
				PlotSettings.Deserialize(obj.ToString(), type).ToPlot(plot, true);
			}
		}

		public static void SavePlotDefault(IPlot plot)
		{
			// Acts as an upsert: GetPlotDefault decides whether a template row exists for this
			// type and project. To decide, it deserializes the stored row.
			string settingsData = PlotSettings.FromPlot(plot).Serialize();
			Field[] fields = new Field[3]
			{
				KnownFields.PlotTemplate.Type,
				KnownFields.PlotTemplate.Data,
				KnownFields.PlotTemplate.Project
			};
			if (GetPlotDefault(plot.PlotType) == null)
			{
				// Insert values follow the field array order: type as int, serialized data,
				// project id.
				CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(fields, (int)plot.PlotType, settingsData, CoreServices.Project.CurrentProject.Id));
			}
			else
			{
				CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(KnownFields.PlotTemplate.Data, settingsData).Where(Condition.Equal(KnownFields.PlotTemplate.Project, CoreServices.Project.CurrentProject.Id), Condition.Equal(KnownFields.PlotTemplate.Type, (int)plot.PlotType)));
			}
		}

		private static PlotDataIterator GetSamplePlotData(Plot plot)
		{
			// With SpecifySymbols set, the plot's chosen symbol group is passed on. Otherwise the
			// default of -1 keeps each sample's stored symbol.
			if (plot.Settings.SpecifySymbols)
			{
				return GetSamplePlotData(plot.DataSettings, plot.Settings, plot.Settings.SpecifiedSymbolGroupId);
			}
			return GetSamplePlotData(plot.DataSettings, plot.Settings);
		}

		/// <summary>
		/// Builds two queries. selectQuery returns one row per sample: its id, a symbol, and sample
		/// or station parameter columns aliased by parameter id. analysisQuery returns one row per
		/// non-null analysis value. Both are sorted by sample id, and the iterator receives column
		/// positions 0–3, which match analysisQuery's select order.
		/// </summary>
		public static PlotSampleDataIterator GetSamplePlotData(IPlotDataSettings plotDataSettings, IAxisProvider axisProvider, int symbolGroupId = -1)
		{
			Dictionary<int, IParameter> parameters = new Dictionary<int, IParameter>();
			Dictionary<int, IUnitItem> targetUnits = new Dictionary<int, IUnitItem>();
			bool hasCalculatedParameter = false;
			bool hasStationParameter = false;
			string sample_X_id = null;
			string sample_Y_id = null;
			Query symbolQuery = null;
			SelectQuery selectQuery = Query.Select(CoreFields.Sample.Id, CoreFields.Sample.Symbol);
			// Only a valid group id other than the active group's replaces the Symbol column. In
			// that case column 1 of the group's symbol query is selected, and the query is
			// left-joined on its column 0 further down. If the group is not found, the stored
			// symbol is kept.
			if (symbolGroupId > -1 && symbolGroupId != ChemicalServices.Symbols.GetActiveSymbolGroup().Id)
			{
				SymbolGroup symbolGroup = ChemicalServices.Symbols.GetGroup(symbolGroupId);
				if (symbolGroup != null)
				{
					symbolQuery = ChemicalServices.Symbols.GetSymbolQuery(symbolGroup);
					selectQuery = Query.Select(CoreFields.Sample.Id, symbolQuery[1]);
				}
			}
			// Gives each parameter the axis it is plotted on, with the first occurrence winning.
			// Supplementary and label parameters get a null axis, so no unit conversion is ever
			// recorded for them.
			Dictionary<IParameter, PlotAxis> parameterAxes = new Dictionary<IParameter, PlotAxis>();
			foreach (PlotParameter plotParameter in plotDataSettings.Parameters)
			{
				foreach (IParameter parameter in plotParameter.Parameters)
				{
					if (!parameterAxes.ContainsKey(parameter))
					{
						parameterAxes.Add(parameter, axisProvider.GetAxis(plotParameter.Axis));
					}
				}
			}
			foreach (IParameter supplementaryParameter in plotDataSettings.SupplementaryParameters)
			{
				if (!parameterAxes.ContainsKey(supplementaryParameter))
				{
					parameterAxes.Add(supplementaryParameter, null);
				}
			}
			foreach (IParameter labelParameter in plotDataSettings.LabelParameters)
			{
				if (!parameterAxes.ContainsKey(labelParameter))
				{
					parameterAxes.Add(labelParameter, null);
				}
			}
			// Parameters are de-duplicated again by Id, so two instances with the same Id produce
			// one column.
			foreach (IParameter key in parameterAxes.Keys)
			{
				if (parameters.ContainsKey(key.Id))
				{
					continue;
				}
				parameters.Add(key.Id, key);
				// Calculated parameters get no column. They set the flag that later removes the
				// parameter-id filter from analysisQuery. A target unit is recorded only when the
				// parameter's axis has a different unit.
				if (key.Type == ParameterType.Calculated)
				{
					hasCalculatedParameter = true;
					PlotAxis plotAxis = parameterAxes[key];
					if (plotAxis != null && plotAxis.Unit != key.Unit)
					{
						targetUnits.Add(key.Id, plotAxis.Unit);
					}
				}
				else if (key.Type == ParameterType.Sample)
				{
					// Each sample parameter becomes a sample-table column named by its id; for
					// example, parameter 12 becomes column "12".
					selectQuery.Select(CoreTables.Sample[key.InternalName].As(key.Id.ToString()));
				}
				else
				{
					// Types other than calculated, sample and station add no column, but they stay
					// in the parameters dictionary passed to the iterator.
					if (key.Type != ParameterType.Station)
					{
						continue;
					}
					Field stationField = CoreTables.Station[key.InternalName];
					selectQuery.Select(stationField.As(key.Id.ToString()));
					// The aliases of station X and Y are kept for coordinate conversion. That
					// conversion runs only when both are requested.
					if (stationField == CoreFields.Station.X)
					{
						sample_X_id = key.Id.ToString();
					}
					if (stationField == CoreFields.Station.Y)
					{
						sample_Y_id = key.Id.ToString();
					}
					// Requesting any station parameter makes the sample query inner-join Station
					// below.
					hasStationParameter = true;
				}
			}
			NonDetectSettings nonDetectSettings = ChemicalServices.Samples.GetNonDetectSettings();
			// The fourth column is whichever analysis field the non-detect settings name. Rows
			// whose value is null are excluded.
			Query analysisQuery = Query.Select(CoreFields.Sample.Id, CoreFields.SampleAnalysis.ParameterId, CoreFields.SampleAnalysis.Value, CoreTables.SampleAnalysis[nonDetectSettings.AnalysisField]).InnerJoin(CoreTables.Sample, CoreTables.SampleAnalysis, Condition.Equal(CoreFields.Sample.Id, CoreFields.SampleAnalysis.SampleId)).Where(Condition.NotNull(CoreFields.SampleAnalysis.Value));
			if (hasStationParameter)
			{
				selectQuery.InnerJoin(CoreTables.Sample, CoreTables.Station, Condition.Equal(CoreFields.Sample.StationId, CoreFields.Station.Id));
			}
			if (symbolQuery != null)
			{
				selectQuery.LeftJoin(CoreFields.Sample.Id, symbolQuery, symbolQuery[0]);
			}
			// Each data source adds the same filter to both queries, except DirectInjection.
			// ActiveSampleSet throws when no sample set is active.
			if (plotDataSettings.DataSource == PlotDataSource.ActiveSampleSet)
			{
				IStationGroup activeSampleSet = ChemistryServices.Samples.ActiveSampleSet;
				if (activeSampleSet == null)
				{
					throw new Exception("There is no active sample set");
				}
				analysisQuery.Where(Condition.In(CoreFields.Sample.Id, activeSampleSet.ToSampleQuery()));
				selectQuery.Where(Condition.In(CoreFields.Sample.Id, activeSampleSet.ToSampleQuery()));
			}
			else if (plotDataSettings.DataSource == PlotDataSource.ActiveSamples)
			{
				List<object> list = new List<object>();
				foreach (ISample selectedSample in ChemistryServices.Samples.SelectedSamples)
				{
					list.Add(selectedSample.Id);
				}
				analysisQuery.Where(Condition.In(CoreFields.Sample.Id, list));
				selectQuery.Where(Condition.In(CoreFields.Sample.Id, list));
			}
			else if (plotDataSettings.DataSource == PlotDataSource.ActiveStation)
			{
				int activeStationId = BaseServices.Stations.ActiveStation.Id;
				analysisQuery.Where(Condition.Equal(CoreFields.Sample.StationId, activeStationId));
				selectQuery.Where(Condition.Equal(CoreFields.Sample.StationId, activeStationId));
			}
			else if (plotDataSettings.DataSource == PlotDataSource.SampleSet || plotDataSettings.DataSource == PlotDataSource.StationSamples)
			{
				// A positive SampleSetId chooses the sample set. Otherwise StationGroupId is
				// passed to GetSampleSet.
				IStationGroup stationGroup = ((plotDataSettings.SampleSetId > 0) ? ChemistryServices.Samples.GetSampleSet(plotDataSettings.SampleSetId) : ChemistryServices.Samples.GetSampleSet(plotDataSettings.StationGroupId));
				analysisQuery.Where(Condition.In(CoreFields.Sample.Id, stationGroup.ToSampleQuery()));
				selectQuery.Where(Condition.In(CoreFields.Sample.Id, stationGroup.ToSampleQuery()));
			}
			else if (plotDataSettings.DataSource == PlotDataSource.StationGroup)
			{
				// Station groups filter by station id instead of sample id.
				IStationGroup stationGroupById = BaseServices.Stations.GetStationGroupById(plotDataSettings.StationGroupId);
				analysisQuery.Where(Condition.In(CoreFields.Sample.StationId, stationGroupById.ToStationQuery()));
				selectQuery.Where(Condition.In(CoreFields.Sample.StationId, stationGroupById.ToStationQuery()));
			}
			else if (plotDataSettings.DataSource == PlotDataSource.Station || plotDataSettings.DataSource == PlotDataSource.StationSamples)
			{
				analysisQuery.Where(Condition.Equal(CoreFields.Sample.StationId, plotDataSettings.StationId));
				selectQuery.Where(Condition.Equal(CoreFields.Sample.StationId, plotDataSettings.StationId));
			}
			else if (plotDataSettings.DataSource == PlotDataSource.Sample)
			{
				analysisQuery.Where(Condition.Equal(CoreFields.Sample.Id, plotDataSettings.SampleId));
				selectQuery.Where(Condition.Equal(CoreFields.Sample.Id, plotDataSettings.SampleId));
			}
			else if (plotDataSettings.DataSource == PlotDataSource.Symbol)
			{
				analysisQuery.Where(Condition.Equal(CoreFields.Sample.Symbol, plotDataSettings.SymbolId));
				selectQuery.Where(Condition.Equal(CoreFields.Sample.Symbol, plotDataSettings.SymbolId));
			}
			else if (plotDataSettings.DataSource == PlotDataSource.DirectInjection)
			{
				// Here the sample filter is added to analysisQuery first. selectQuery gets Name
				// and every visible, exposed sample field except Id, Symbol and Name, then station
				// name, X and Y, and its own filter in the branch below.
				analysisQuery.Where(Condition.In(CoreFields.Sample.Id, plotDataSettings.DirectInjectionData.SampleFilter));
				selectQuery.Select(CoreFields.Sample.Name);
				foreach (Field visibleField in CoreTables.Sample.Fields)
				{
					if (visibleField != CoreFields.Sample.Id && visibleField != CoreFields.Sample.Symbol && visibleField != CoreFields.Sample.Name && visibleField.Visible && visibleField.Exposed)
					{
						selectQuery.Select(visibleField);
					}
				}
				// When the station join already exists because of a station parameter, it is not
				// added a second time.
				if (hasStationParameter)
				{
					selectQuery.Select(CoreFields.Station.Name.As(CoreFields.Station.Name.Alias), CoreFields.Station.X, CoreFields.Station.Y).Where(Condition.In(CoreFields.Sample.Id, plotDataSettings.DirectInjectionData.SampleFilter));
				}
				else
				{
					selectQuery.Select(CoreFields.Station.Name.As(CoreFields.Station.Name.Alias), CoreFields.Station.X, CoreFields.Station.Y).InnerJoin(CoreTables.Sample, CoreTables.Station, Condition.Equal(CoreFields.Sample.StationId, CoreFields.Station.Id)).Where(Condition.In(CoreFields.Sample.Id, plotDataSettings.DirectInjectionData.SampleFilter));
				}
			}
			// The parameter-id filter is applied only when no calculated parameter is present and
			// at least one parameter exists. With a calculated parameter, every non-null analysis
			// row in the data source is fetched.
			if (!hasCalculatedParameter && parameters.Count > 0)
			{
				object[] parameterIds = new object[parameters.Count];
				for (int index = 0; index < parameterIds.Length; index++)
				{
					parameterIds[index] = parameters.Keys.ElementAt(index);
				}
				analysisQuery.Where(Condition.In(CoreFields.SampleAnalysis.ParameterId, parameterIds));
			}
			analysisQuery.OrderByAscending(CoreFields.Sample.Id);
			selectQuery.OrderByAscending(CoreFields.Sample.Id);
			DataTable analysisTable = CoreServices.QueryExecuter.ExecuteDataTable(analysisQuery);
			DataTable sampleTable = CoreServices.QueryExecuter.ExecuteDataTable(selectQuery);
			// The conversion works in place on the two sample-table columns named by the X and Y
			// parameter ids.
			if (sample_X_id != null && sample_Y_id != null)
			{
				CoreServices.Projection.ConvertLatLongToProjectCoordinateSystem(sampleTable, sample_X_id, sample_Y_id);
			}
			// ReadOnly is cleared on every column of both tables, so their values, including
			// converted coordinates, can be assigned after this method returns.
			foreach (DataColumn column in analysisTable.Columns)
			{
				column.ReadOnly = false;
			}
			foreach (DataColumn column2 in sampleTable.Columns)
			{
				column2.ReadOnly = false;
			}
			// The analysis-table positions passed are 0 sample id, 1 parameter id, 2 value and 3
			// non-detect field.
			return new PlotSampleDataIterator(analysisTable, sampleTable, parameters, targetUnits, 0, 1, 2, 3);
		}

		public static PlotDataIterator GetPlotData(Plot plot)
		{
			IPlotDataSettings dataSettings = plot.DataSettings;
			// Direct-injection data is used as is only while it is not Dirty. Every column
			// parameter is then given the first axis's unit as its target unit.
			if (dataSettings.DirectInjectionData != null && !dataSettings.DirectInjectionData.Dirty)
			{
				Dictionary<int, IUnitItem> dictionary = new Dictionary<int, IUnitItem>();
				foreach (int key in dataSettings.DirectInjectionData.ColumnParameters.Keys)
				{
					dictionary.Add(dataSettings.DirectInjectionData.ColumnParameters[key].Id, plot.Settings.Axes[0].Unit);
				}
				return new DataTableIterator(dataSettings.DirectInjectionData.Data, dataSettings.DirectInjectionData.ColumnParameters, dictionary, dataSettings.DirectInjectionData.TargetId);
			}
			// A Query data source runs the saved query and builds one parameter per result column,
			// keyed by column index.
			if (dataSettings.DataSource == PlotDataSource.Query)
			{
				IQueryRecord queryRecord = BaseServices.Queries.GetQuery(dataSettings.QueryId);
				Dictionary<int, IParameter> queryParameters = new Dictionary<int, IParameter>();
				DataTable dataTable = BaseServices.Queries.ExecuteQuery(queryRecord);
				BaseServices.Projection.ConvertToDisplayCoordForTable(dataTable, -1, -1);
				for (int j = 0; j < dataTable.Columns.Count; j++)
				{
					// DataType.String is only the value the extension is called on. The column's
					// .NET type decides the result; for example, column 0 "Name" becomes
					// QueryParameter(0, "Name") tagged with the converted type.
					DataType type = DataType.String;
					type = type.ConvertFromCSharpType(dataTable.Columns[j].DataType);
					queryParameters.Add(j, new QueryParameter(j, dataTable.Columns[j].ColumnName)
					{
						Tag = type
					});
				}
				return new PlotQueryDataIterator(dataTable, queryParameters);
			}
			// Any other source falls through to the sample queries.
			return GetSamplePlotData(plot);
		}

		public static List<PlotTheme> GetPlotThemes()
		{
			// Loads themes for the current project only.
			DataTable dataTable = CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(KnownTables.PlotTheme).Where(Condition.Equal(KnownFields.PlotTheme.Project, CoreServices.Project.CurrentProject.Id)));
			List<PlotTheme> list = new List<PlotTheme>();
			foreach (DataRow row in dataTable.Rows)
			{
				PlotTheme plotTheme = PlotTheme.Deserialize(row["Data"].ToString());
				// Name and Id come from the row and overwrite whatever the deserialized data held.
				plotTheme.Name = row["Name"].ToString();
				plotTheme.Id = Convert.ToInt32(row["Id"]);
				list.Add(plotTheme);
			}
			return list;
		}

		public static int AddPlotTheme(string themeName, IPlotStyle theme)
		{
			string themeData = PlotTheme.FromPlot(theme).Serialize();
			Field[] fields = new Field[3]
			{
				KnownFields.PlotTheme.Name,
				KnownFields.PlotTheme.Data,
				KnownFields.PlotTheme.Project
			};
			// Returns what ExecuteNonQuery reports, not the new theme's Id.
			return CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(fields, themeName, themeData, CoreServices.Project.CurrentProject.Id));
		}

		public static int DeletePlotTheme(int plotThemeId)
		{
			// Deletes by theme Id alone, with no project condition.
			return CoreServices.QueryExecuter.ExecuteNonQuery(Query.DeleteFrom(KnownTables.PlotTheme).Where(Condition.Equal(KnownFields.PlotTheme.Id, plotThemeId)));
		}

		public static int UpdatePlotTheme(int plotThemeId, IPlotStyle plot)
		{
			string themeData = PlotTheme.FromPlot(plot).Serialize();
			return CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(KnownFields.PlotTheme.Data, themeData).Where(Condition.Equal(KnownFields.PlotTheme.Id, plotThemeId)));
		}

		public static IPlotCollection GetPlotCollection(int plotCollectionId)
		{
			PlotCollection plotCollection = new PlotCollection();
			DataTable dataTable = CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(KnownTables.PlotCollection).Where(Condition.Equal(KnownFields.PlotCollection.Id, plotCollectionId)));
			// Returns null when no collection row has this Id.
			if (dataTable == null || dataTable.Rows.Count <= 0)
			{
				return null;
			}
			DataRow dataRow = dataTable.Rows[0];
			plotCollection.Id = Convert.ToInt32(dataRow["Id"]);
			plotCollection.Name = dataRow["Name"].ToString();
			if (dataRow["FolderId"] != DBNull.Value)
			{
				plotCollection.FolderId = Convert.ToInt32(dataRow["FolderId"]);
			}
			PlotCollectionSettings.Deserialize(dataRow["Data"].ToString()).ApplyTo(plotCollection);
			// Plots are loaded in ascending Order, the 1-based sequence that SavePlotCollection
			// writes.
			DataTable plotTable = CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(KnownTables.Plot).Where(Condition.Equal(KnownFields.Plot.CollectionId, plotCollectionId)).OrderByAscending(KnownFields.Plot.Order));
			foreach (DataRow row in plotTable.Rows)
			{
				try
				{
					// Plots are deserialized without applying a theme. Each plot is added before
					// validation, so one that fails validation with an ordinary exception stays in
					// the collection while the failure is logged.
					Plot plot = PlotSettings.Deserialize(row["Data"].ToString()).ToPlot(applyTheme: false);
					plot.Id = Convert.ToInt32(row["Id"]);
					plotCollection.Plots.Add(plot);
					Plot.ValidatePlotSettings(plot);
				}
				catch (InvalidEditionException)
				{
					// InvalidEditionException is rethrown and aborts loading the whole collection.
					throw;
				}
				catch (Exception ex)
				{
					Logger.LogException(ex, "Failed to retrieve plot for plot collection " + plotCollection?.Name);
				}
			}
			return plotCollection;
		}

		public static IEnumerable<IPlotCollection> GetPlotCollections()
		{
			List<IPlotCollection> list = new List<IPlotCollection>();
			// Only Id, Name and FolderId are filled in. Settings and plots are loaded by
			// GetPlotCollection.
			foreach (DataRow row in CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(KnownTables.PlotCollection).Where(Condition.Equal(KnownFields.PlotCollection.Project, CoreServices.Project.CurrentProject.Id))).Rows)
			{
				PlotCollection plotCollection = new PlotCollection();
				plotCollection.Id = Convert.ToInt32(row["Id"]);
				plotCollection.Name = row["Name"].ToString();
				if (row["FolderId"] != DBNull.Value)
				{
					plotCollection.FolderId = Convert.ToInt32(row["FolderId"]);
				}
				list.Add(plotCollection);
			}
			return list;
		}

		public static void SavePlotCollection(IPlotCollection plotCollection)
		{
			string settingsData = PlotCollectionSettings.FromPlotCollection(plotCollection).Serialize();
			object collectionId = null;
			// A FolderId whose folder row no longer exists is cleared before saving, so the
			// collection is stored without a folder.
			int? folderId = plotCollection.FolderId;
			if (folderId.HasValue)
			{
				Query selectQuery = Query.Select(CoreFields.Folder.Id).Where(Condition.Equal(CoreFields.Folder.Id, plotCollection.FolderId.Value));
				object existingFolderId = CoreServices.QueryExecuter.ExecuteScalar(selectQuery);
				if (existingFolderId == null || Convert.ToInt32(existingFolderId) <= 0)
				{
					plotCollection.FolderId = null;
				}
			}
			// An Id above zero means the row exists and is updated. Otherwise a new row is
			// inserted.
			if (plotCollection.Id > 0)
			{
				Query query = Query.Update(new Field[3]
				{
					KnownFields.PlotCollection.Data,
					KnownFields.PlotCollection.Name,
					KnownFields.PlotCollection.FolderId
				}, new object[] { settingsData, plotCollection.Name, plotCollection.FolderId }).Where(Condition.Equal(KnownFields.PlotCollection.Id, plotCollection.Id));
				CoreServices.QueryExecuter.ExecuteNonQuery(query);
			}
			else
			{
				int id = CoreServices.Project.CurrentProject.Id;
				CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new Field[4]
				{
					KnownFields.PlotCollection.Name,
					KnownFields.PlotCollection.Project,
					KnownFields.PlotCollection.Data,
					KnownFields.PlotCollection.FolderId
				}, plotCollection.Name, id, settingsData, plotCollection.FolderId));
				// The new Id is read back by project and name, so this relies on names being
				// unique within a project. OpenNewPlotWindow and RenamePlotCollection keep them
				// unique.
				collectionId = CoreServices.QueryExecuter.ExecuteScalar(Query.Select(KnownFields.PlotCollection.Id).Where(Condition.Equal(KnownFields.PlotCollection.Project, id), Condition.Equal(KnownFields.PlotCollection.Name, plotCollection.Name)));
				if (collectionId != null)
				{
					plotCollection.Id = Convert.ToInt32(collectionId);
				}
				// Every plot of a newly inserted collection is given Id -1, so SavePlot inserts it
				// as a new row.
				foreach (Plot plot in plotCollection.Plots)
				{
					plot.Id = -1;
				}
			}
			List<object> savedPlotIds = new List<object>();
			// Plots get Order values 1, 2, 3… in list order; SavePlot assigns new Ids before they
			// are collected.
			int order = 1;
			foreach (IPlot plot in plotCollection.Plots)
			{
				SavePlot(plot, plotCollection, order++);
				savedPlotIds.Add(plot.Id);
			}
			// Rows of this collection whose Id was not just saved are deleted. When the collection
			// has no plots, all of its plot rows are deleted.
			Query deleteQuery = Query.DeleteFrom(KnownTables.Plot);
			if (savedPlotIds.Count > 0)
			{
				deleteQuery.Where(Condition.NotIn(KnownFields.Plot.Id, savedPlotIds));
			}
			CoreServices.QueryExecuter.ExecuteNonQuery(deleteQuery.Where(Condition.Equal(KnownFields.Plot.CollectionId, plotCollection.Id)));
			PlotCollectionChanged?.Invoke(plotCollection, new EventArgs());
		}

		/// <summary>
		/// Updates data and order for a plot with a positive Id. Otherwise it inserts a row and
		/// takes the largest Plot.Id in the table as the new plot's Id.
		/// </summary>
		private static void SavePlot(IPlot plot, IPlotCollection plotCollection, int order)
		{
			string settingsData = PlotSettings.FromPlot(plot).Serialize();
			if (plot.Id > 0)
			{
				Query updateQuery = Query.Update(new Field[2]
				{
					KnownFields.Plot.Data,
					KnownFields.Plot.Order
				}, new object[] { settingsData, order }).Where(Condition.Equal(KnownFields.Plot.Id, plot.Id));
				CoreServices.QueryExecuter.ExecuteNonQuery(updateQuery);
				return;
			}
			CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new Field[3]
			{
				KnownFields.Plot.CollectionId,
				KnownFields.Plot.Data,
				KnownFields.Plot.Order
			}, plotCollection.Id, settingsData, order));
			object plotId = CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Max(KnownFields.Plot.Id)));
			if (plotId != null)
			{
				plot.Id = Convert.ToInt32(plotId);
			}
		}

		public static int DeletePlotCollection(IPlotCollection plotCollection)
		{
			// Only the collection row is deleted here. The event fires only when at least one row
			// was removed.
			int deletedRowCount = CoreServices.QueryExecuter.ExecuteNonQuery(Query.DeleteFrom(KnownTables.PlotCollection).Where(Condition.Equal(KnownFields.PlotCollection.Id, plotCollection.Id)));
			if (deletedRowCount > 0)
			{
				PlotCollectionChanged?.Invoke(plotCollection, new EventArgs());
			}
			return deletedRowCount;
		}

		public static bool RenamePlotCollection(IPlotCollection plotCollection)
		{
			// Returns false without a dialog for a null collection or a blank name.
			if (plotCollection == null || string.IsNullOrWhiteSpace(plotCollection.Name))
			{
				return false;
			}
			using (InputBox inputBox = new InputBox(CoreServices.Help))
			{
				inputBox.ValueRequired = true;
				inputBox.ValueRequiredErrorMessage = Resources.NameCannotBeEmpty;
				inputBox.RestrictedValuesErrorMessage = Resources.PlotCollectionNameAlreadyExists;
				// Other collection names are forbidden, compared ignoring case. The current name
				// is excluded from that list, so the user can keep it or change only its letter
				// case.
				inputBox.RestrictedValues = GetPlotCollections().Select(i => i.Name).Where(s => !s.Equals(plotCollection.Name, StringComparison.CurrentCultureIgnoreCase)).ToList();
				inputBox.Text = Resources.inputBoxTitleForRename;
				inputBox.DescriptionText = Resources.inputBoxDescriptionText;
				inputBox.Value = plotCollection.Name;
				inputBox.HelpTopicName = "about_interface.htm#projecttree";
				inputBox.TextMaxLength = 50;
				if (inputBox.ShowDialog() != DialogResult.OK)
				{
					return false;
				}
				// An unchanged value counts as cancelled. The comparison is case-sensitive, so
				// "Plots" to "plots" is saved as a rename.
				if (inputBox.Value.Equals(plotCollection.Name, StringComparison.CurrentCulture))
				{
					return false;
				}
				// The database row is updated first, then the object's name, then the first open
				// window showing this collection, and the event fires last.
				Query query = Query.Update(KnownFields.PlotCollection.Name, inputBox.Value).Where(Condition.Equal(KnownFields.PlotCollection.Id, plotCollection.Id));
				CoreServices.QueryExecuter.ExecuteNonQuery(query);
				plotCollection.Name = inputBox.Value;
				foreach (Form key in m_views.Keys)
				{
					if (m_views[key].PlotCollectionId == plotCollection.Id)
					{
						key.Text = plotCollection.Name;
						m_views[key].PlotCollectionName = plotCollection.Name;
						break;
					}
				}
				PlotCollectionChanged?.Invoke(plotCollection, new EventArgs());
			}
			return true;
		}
	}
}

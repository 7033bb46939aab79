/*
 * Holds flat, JSON-serializable snapshots of plot collections, plots, axes, reference lines and
 * themes, and converts them to and from the live plot objects. Static FromPlot, FromPlotLine and
 * FromPlotCollection methods copy a live object into plain properties, Serialize and Deserialize
 * go through Newtonsoft.Json, and ToPlot, ToPlotLine, Apply and ApplyTo write the values back.
 * Colors are held as ARGB integers and several enums as plain ints, which are turned back with
 * Color.FromArgb or casts on restore. PlotSettings.ToPlot is the main restore path: it sets the
 * data source, grouping and display settings, then rebuilds axes with their parameters, lines,
 * label parameters and theme, and finishes with the plot's own AfterSettingsRestored hook.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.PlotModule.Plots;
using Newtonsoft.Json;

namespace GALMETRA.DataManagement.PlotModule.Data
{
    /// <summary>
    /// Grid size and layout of a plot collection; Columns maps to HorizontalPlots and Rows to
    /// VerticalPlots.
    /// </summary>
    class PlotCollectionSettings
    {
        public int Columns { get; set; }

        public int Rows { get; set; }

        public Core.Reporting.Layout Layout { get; set; }

        /// <summary>
        /// Copies only the grid dimensions and layout; the plots in the collection are not part of
        /// this snapshot.
        /// </summary>
        public static PlotCollectionSettings FromPlotCollection(IPlotCollection plotCollection)
        {
            return new PlotCollectionSettings()
            {
                Columns = plotCollection.HorizontalPlots,
                Rows = plotCollection.VerticalPlots,
                Layout = plotCollection.Layout
            };
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Returns whatever Json.NET produces: malformed JSON throws, and a JSON null literal
        /// yields null.
        /// </summary>
        public static PlotCollectionSettings Deserialize(string jsonData)
        {
            return JsonConvert.DeserializeObject<PlotCollectionSettings>(jsonData);
        }

        /// <summary>
        /// Overwrites the collection's grid and layout with the stored values as they are, with no
        /// range check, so a stored zero reaches the collection unchanged.
        /// </summary>
        public void ApplyTo(IPlotCollection plotCollection)
        {
            plotCollection.HorizontalPlots = this.Columns;
            plotCollection.VerticalPlots = this.Rows;
            plotCollection.Layout = this.Layout;
        }
    }

    /// <summary>
    /// Persisted state of one plot: type, title, data source, series grouping, symbol options, axes
    /// with their parameter groups, reference lines, label parameters, legend options and theme.
    /// </summary>
    class PlotSettings
    {
       
        public PlotType PlotType { get; set; }

        public bool ShowTitle { get; set; }
        public string Title { get; set; }
        public bool AutoTitle { get; set; }
        public StringAlignment TitleAlignment { get; set; } = StringAlignment.Center;


        /// <summary>
        /// Opaque string copied to and from the plot's CustomSettings without being read here.
        /// </summary>
        public string CustomSettings { get; set; }

        /// <summary>
        /// Id of the record chosen by DataSourceType; depending on that type it holds a sample,
        /// station, sample set, station group, symbol or query id.
        /// </summary>
        public int DataSource { get; set; }

        public PlotDataSource DataSourceType { get; set; }

        public SeriesGrouping SeriesGrouping { get; set; }

        public bool SingleParameterSeries { get; set; }

        public bool AggregateSeries { get; set; }

        public int GroupingParameter { get; set; }

        /// <summary>
        /// Holds -1 when the plot had no symbol group; ToPlot passes the value straight to the
        /// symbol group lookup.
        /// </summary>
        public int SymbolGroupId { get; set; }

        public int GroupCategories { get; set; }

        public bool ShowEmptyCategories { get; set; }

        public SizingMode SizingMode { get; set; }

        public bool SpecifySymbols { get; set; }


        public int SpecifiedSymbolGroupId { get; set; }

        /// <summary>
        /// Parameters are saved inside the axis they are plotted on, not in a separate list, so
        /// restoring them depends on finding that axis again by name.
        /// </summary>
        public List<AxisSettings> Axes { get; set; } = new List<AxisSettings>();

        public PlotTheme Theme { get; set; } = new PlotTheme();

        /// <summary>
        /// Initial values here remain in effect when the JSON lacks the property, since Json.NET
        /// only sets members present in the data.
        /// </summary>
        public int LegendColumns { get; set; } = 1;

        public bool ActualSymbolSizeInLegend { get; set; } = true;

        public int Padding { get; set; } = 10;

        public bool ShowLegend { get; set; } = true;

        public List<LineSettings> Lines { get; set; } = new List<LineSettings>();

        /// <summary>
        /// Builds a snapshot from a live plot. The single DataSource id is picked by source type: a
        /// Station source stores StationId, SampleSet and StationSamples both store SampleSetId,
        /// and a type not matched below, such as Sample, keeps SampleId. Axes are captured first
        /// and indexed by name so each parameter group can be filed under the axis it belongs to.
        /// </summary>
        public static PlotSettings FromPlot(IPlot plot)
        {
            // Starts from SampleId; the branches below replace it for the other source types.
            int dataSource = plot.DataSettings.SampleId;
            if (plot.DataSettings.DataSource == PlotDataSource.Station)
            {
                dataSource = plot.DataSettings.StationId;
            }
            else if (plot.DataSettings.DataSource == PlotDataSource.SampleSet ||
                     plot.DataSettings.DataSource == PlotDataSource.StationSamples)
            {
                dataSource = plot.DataSettings.SampleSetId;
            }
            else if (plot.DataSettings.DataSource == PlotDataSource.StationGroup)
            {
                dataSource = plot.DataSettings.StationGroupId;
            }
            else if (plot.DataSettings.DataSource == PlotDataSource.Symbol)
            {
                dataSource = plot.DataSettings.SymbolId;
            }
            else if (plot.DataSettings.DataSource == PlotDataSource.Query)
            {
                dataSource = plot.DataSettings.QueryId;
            }

            var settings = new PlotSettings()
            {
                PlotType = plot.PlotType,
                ShowTitle = plot.Settings.ShowTitle,
                Title = plot.Title,
                AutoTitle = plot.Settings.AutoTitle,
                TitleAlignment = plot.Settings.TitleAlignment,
                DataSourceType = plot.DataSettings.DataSource,
                DataSource = dataSource,
                SeriesGrouping = plot.DataSettings.GroupingSettings.GroupType,
                GroupCategories = plot.DataSettings.GroupingSettings.Categories,
                ShowEmptyCategories = plot.DataSettings.GroupingSettings.ShowEmptyCategories,
                SingleParameterSeries = plot.DataSettings.GroupingSettings.SingleParameter,
                AggregateSeries = plot.DataSettings.GroupingSettings.ValuesAggregated,
                GroupingParameter = plot.DataSettings.GroupingSettings.GroupingParameter,
                SymbolGroupId = plot.Settings.SymbolGroup == null ? -1 : plot.Settings.SymbolGroup.Id,
                LegendColumns = plot.Settings.LegendColumns,
                ActualSymbolSizeInLegend = plot.Settings.ActualSymbolSizeInLegend,
                Padding = plot.Settings.Padding,
                ShowLegend = plot.Settings.ShowLegend,
                SizingMode = plot.Settings.SizingMode,
                LabelSettings = plot.Labels,
                SpecifiedSymbolGroupId = plot.Settings.SpecifiedSymbolGroupId,
                SpecifySymbols = plot.Settings.SpecifySymbols
            };

            settings.CustomSettings = plot.CustomSettings;

            // Name-to-settings map used only to attach parameter groups to their axis;
            // Dictionary.Add throws ArgumentException if two axes share a name.
            Dictionary<string, AxisSettings> axes = new Dictionary<string, AxisSettings>();
            foreach (var axis in plot.Settings.Axes)
            {
                var s = AxisSettings.FromPlot(axis);
                axes.Add(s.Name, s);
                settings.Axes.Add(s);
            }

            // Each plotted parameter entry becomes a ParameterGroup of name, type and id triples
            // plus its label.
            foreach (var p in plot.DataSettings.Parameters)
            {
                var pg = new ParameterGroup();

                foreach (var parameter in p.Parameters)
                {
                    pg.Parameters.Add(new Parameter()
                    {
                        Name = parameter.InternalName,
                        Type = (int)parameter.Type,
                        Id = parameter.Id
                    });
                }

                pg.Label = p.Label;

                // A group with no axis name is built but not attached anywhere, so it is not
                // saved; an axis name missing from the map throws KeyNotFoundException.
                if (!string.IsNullOrWhiteSpace(p.Axis))
                {
                    axes[p.Axis].Parameters.Add(pg);
                }
            }

            // Label parameters are stored as a flat list on the plot settings, not per axis.
            foreach (var p in plot.DataSettings.LabelParameters)
            {
                settings.LabelParameters.Add(new Parameter()
                {
                    Name = p.InternalName,
                    Type = (int)p.Type,
                    Id = p.Id
                });
            }

            foreach (var line in plot.Lines)
            {
                settings.Lines.Add(LineSettings.FromPlotLine(line));
            }

            // Replaces the default theme created by the property initializer; PlotTheme.FromPlot
            // reads axis values from the first axis, so the plot needs at least one axis here.
            settings.Theme = PlotTheme.FromPlot(plot.Settings);

            return settings;
        }

        /// <summary>
        /// Creates a fresh plot of the stored PlotType and fills it; applyTheme decides whether the
        /// theme's axis colors, grid styles and fonts are written to the axes as well.
        /// </summary>
        public Plot ToPlot(bool applyTheme = true)
        {
            return ToPlot(Plot.GetNew(PlotType), applyTheme);
        }

        /// <summary>
        /// Writes this snapshot into an existing plot and returns that same plot. Data source and
        /// grouping are set first, then general display settings, then axes with their parameters,
        /// lines, label parameters and theme; the minimum-parameter check and AfterSettingsRestored
        /// come last so they see the complete restored state.
        /// </summary>
        public Plot ToPlot(Plot plot, bool applyTheme)
        {
            plot.DataSettings.DataSource = DataSourceType;
            DataTable queryTable = null;

            // Routes the single stored id back to the property matching the source type; for a
            // Query source the query is also run so its result columns can supply data types for
            // the query parameters below.
            switch (DataSourceType)
            {
                case PlotDataSource.StationSamples:
                case PlotDataSource.SampleSet:
                    plot.DataSettings.SampleSetId = DataSource;
                    break;
                case PlotDataSource.StationGroup:
                    plot.DataSettings.StationGroupId = DataSource;
                    break;
                case PlotDataSource.Station:
                    plot.DataSettings.StationId = DataSource;
                    break;
                case PlotDataSource.Sample:
                    plot.DataSettings.SampleId = DataSource;
                    break;
                case PlotDataSource.Symbol:
                    plot.DataSettings.SymbolId = DataSource;
                    break;
                case PlotDataSource.Query:
                    plot.DataSettings.QueryId = DataSource;
                    var query = Core.Services.BaseServices.Queries.GetQuery(DataSource);
                    // The executed table is used only to read column data types when building
                    // query parameters.
                    queryTable = Core.Services.BaseServices.Queries.ExecuteQuery(query);
                    break;
            }

            

            plot.DataSettings.GroupingSettings.GroupType = SeriesGrouping;
            plot.DataSettings.GroupingSettings.GroupingParameter = GroupingParameter;
            plot.DataSettings.GroupingSettings.Categories = GroupCategories;
            plot.DataSettings.GroupingSettings.ShowEmptyCategories = ShowEmptyCategories;
            plot.DataSettings.GroupingSettings.SingleParameter = SingleParameterSeries;
            plot.DataSettings.GroupingSettings.ValuesAggregated = AggregateSeries;
            plot.Title = this.Title;

            // Looked up from the stored id, which is -1 when no group was saved; whatever the
            // lookup returns is assigned as is.
            plot.Settings.SymbolGroup = ChemicalServices.Symbols.GetGroup(SymbolGroupId);
            plot.Settings.AutoTitle = AutoTitle;
            plot.Settings.ShowTitle = ShowTitle;
            plot.Settings.TitleAlignment = TitleAlignment;
            plot.Settings.LegendColumns = LegendColumns;
            plot.Settings.ActualSymbolSizeInLegend = ActualSymbolSizeInLegend;
            plot.Settings.ShowLegend = ShowLegend;
            plot.Settings.SizingMode = SizingMode;
            plot.Settings.Padding = Padding;
            plot.Labels = LabelSettings;
            plot.Settings.SpecifySymbols = SpecifySymbols;
            plot.Settings.SpecifiedSymbolGroupId = SpecifiedSymbolGroupId;

            // Parameters are rebuilt entirely from the axis settings, so the plot's existing ones
            // are discarded first.
            plot.DataSettings.Parameters.Clear();
            // A stored axis is restored only if the plot has an axis with the same name; otherwise
            // it is skipped together with all its parameter groups.
            foreach (var s in Axes)
            {
                GALMETRA.DataManagement.PlotModule.Plots.PlotAxis plotAxis = null;
                foreach (var axis in plot.Settings.Axes)
                {
                    // Exact, case-sensitive comparison through string.Equals; the first matching
                    // axis wins.
                    if (axis.Name.Equals(s.Name))
                    {
                        plotAxis = axis;
                        break;
                    }
                }

                if (plotAxis != null)
                {
                    // Axis formatting is written before its parameters are added, and
                    // ApplyParameterSettings then runs once per added parameter.
                    s.ToPlot(plotAxis);

                    if (s.Parameters.Count != 0)
                    {
                        foreach (var pg in s.Parameters)
                        {
                            // One PlotParameter per stored group, tied to the axis by its name.
                            PlotParameter p = new PlotParameter(s.Name);
                            foreach (var par in pg.Parameters)
                            {
                                IParameter parameter = null;
                                // For a Query source, par.Id is used as a result column index; the
                                // column's type is converted and set as the parameter's Tag when
                                // the index is below the column count. Example: Id 2 with a
                                // 5-column table reads Columns[2].DataType, while Id 5 leaves Tag
                                // unset.
                                if (DataSourceType == PlotDataSource.Query)
                                {
                                    parameter = new QueryParameter(par.Id, par.Name);
                                    if (queryTable != null && par.Id < queryTable.Columns.Count)
                                    {
                                        parameter.Tag = GALMETRA.DataManagement.Data.DataType.String.ConvertFromCSharpType(queryTable.Columns[par.Id].DataType);
                                    }


                                }
                                else
                                {
                                    // Other sources resolve the parameter by internal name and
                                    // type; a lookup that returns null is skipped below.
                                    parameter = KnownParameters.GetParameter(par.Name, (ParameterType)par.Type);
                                }

                                if (parameter != null)
                                {
                                    p.Parameters.Add(parameter);

                                    // Parameter holds the resolved names joined by plus signs, so
                                    // resolving A and then B gives "A+B".
                                    if (string.IsNullOrWhiteSpace(p.Parameter))
                                    {
                                        p.Parameter = parameter.Name;
                                    }
                                    else
                                    {
                                        p.Parameter += "+" + parameter.Name;
                                    }
                                }
                            }

                            // A group whose stored parameters all failed to resolve is dropped; a
                            // group that was saved with no parameters at all is still added with
                            // its label.
                            if (p.Parameters.Count == 0 && pg.Parameters.Count != 0)
                            {
                                continue;
                            }

                            p.Label = pg.Label;
                            plot.DataSettings.Parameters.Add(p);
                            plotAxis.ApplyParameterSettings(p);

                        }


                    }
                }
            }

            // Reference lines are replaced wholesale by the stored ones, in stored order.
            plot.Lines.Clear();

            foreach (var line in Lines)
            {
                plot.Lines.Add(line.ToPlotLine());
            }

            // Label parameters replace any existing ones, and any unresolved lookup is skipped.
            plot.DataSettings.LabelParameters.Clear();
            foreach (var p in LabelParameters)
            {
                var labelParameter = KnownParameters.GetParameter(p.Name, (ParameterType)p.Type);
                if (labelParameter != null)
                {
                    plot.DataSettings.LabelParameters.Add(labelParameter);
                }
            }

            // Theme is null only if the JSON set it to null; the plot's current style is then left
            // untouched.
            if (Theme != null)
            {
                Theme.Apply(plot.Settings, applyTheme);
            }

            plot.CustomSettings = CustomSettings;
            // If too few parameter groups survived, for example one where
            // MinimumNumberOfParameters is 2, the plot resets its parameters rather than keeping
            // an incomplete set.
            if (plot.DataSettings.Parameters.Count < plot.MinimumNumberOfParameters)
            {
                plot.ResetParameters();
            }

            // Called last so the plot can react to everything restored above, including the
            // parameter reset.
            plot.AfterSettingsRestored();

            return plot;
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Keeps whatever PlotType the JSON contains.
        /// </summary>
        public static PlotSettings Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<PlotSettings>(json);
        }

        /// <summary>
        /// Forces the given PlotType over the stored one; a JSON null literal makes settings null
        /// and the assignment then throws NullReferenceException.
        /// </summary>
        public static PlotSettings Deserialize(string json, PlotType type)
        {
            var settings = JsonConvert.DeserializeObject<PlotSettings>(json);
            settings.PlotType = type;
            return settings;
        }

        /// <summary>
        /// Serialized like the other public properties; FromPlot and ToPlot assign it directly from
        /// and to the plot's Labels with no conversion.
        /// </summary>
        public LabelSettings LabelSettings { get; set; } = new LabelSettings();
        /// <summary>
        /// Resolved in ToPlot through KnownParameters by name and type for every source type,
        /// including queries; unresolved entries are dropped.
        /// </summary>
        public List<Parameter> LabelParameters { get; set; } = new List<Parameter>();
    }

    /// <summary>
    /// Persisted formatting of one plot axis plus the parameter groups plotted on it, matched back
    /// to a live axis by Name.
    /// </summary>
    class AxisSettings
    {
        public string Name { get; set; }

        public string Text { get; set; }

        public bool AppendUnit { get; set; }

        public bool AutoTitle { get; set; }

        public bool ShowTitle { get; set; }

        /// <summary>
        /// A null font is replaced by SystemFonts.DefaultFont when written back to an axis.
        /// </summary>
        public Font TitleFont { get; set; }

        /// <summary>
        /// ARGB value taken from the axis title's ColorHolder and written back the same way.
        /// </summary>
        public int TitleColor { get; set; }

        public float Min { get; set; }

        public float Max { get; set; }

        /// <summary>
        /// Unit id, turned back into a unit item through UnitManager.GetUnitItem on restore.
        /// </summary>
        public int Unit { get; set; }

        public bool AutoSize { get; set; }

        /// <summary>
        /// AxisType stored as an int and cast back in ToPlot.
        /// </summary>
        public int DataType { get; set; }

        public bool Logarithmic { get; set; }

        public bool ShowTicksLabels { get; set; }

        public string Format { get; set; }

        public Font TickFont { get; set; }

        public int TickLabelColor { get; set; }

        public int LabelRotation { get; set; }

        public bool ShowMinorTicks { get; set; }

        public float MinorTickInterval { get; set; }

        public float MinorTickThickness { get; set; }

        public float MinorTickLength { get; set; }

        /// <summary>
        /// TickLocation stored as an int and cast back in ToPlot.
        /// </summary>
        public int MinorTickLocation { get; set; }

        public DateComponent MinorTickGrandularity { get; set; }

        public bool ShowMajorTicks { get; set; }

        public float MajorTickInterval { get; set; }

        public float MajorTickThickness { get; set; }

        public float MajorTickLength { get; set; }

        public int MajorTickLocation { get; set; }

        public DateComponent MajorTickGrandularity { get; set; }

        public bool ShowMajorLines { get; set; }

        public float MajorLineThickness { get; set; }

        public DashStyle MajorLineStyle { get; set; }

        public int MajorLineColor { get; set; }

        public bool ShowMinorLines { get; set; }

        public float MinorLineThickness { get; set; }

        public DashStyle MinorLineStyle { get; set; }

        public int MinorLineColor { get; set; }

        /// <summary>
        /// Axis line color as ARGB, black when the JSON does not set it.
        /// </summary>
        public int Color { get; set; } = System.Drawing.Color.Black.ToArgb();

        /// <summary>
        /// Filled by PlotSettings.FromPlot; AxisSettings.FromPlot leaves it empty.
        /// </summary>
        public List<ParameterGroup> Parameters { get; set; } = new List<ParameterGroup>();

        /// <summary>
        /// Copies formatting only; Parameters is not touched here.
        /// </summary>
        public static AxisSettings FromPlot(PlotAxis axis)
        {
            return new AxisSettings()
            {
                Name = axis.Name,
                Unit = axis.UnitId,
                Min = axis.Min,
                Max = axis.Max,
                AutoSize = axis.Auto,
                DataType = (int)axis.DataType,
                Color = axis.ColorHolder,
                Text = axis.AxisTitle.Text,
                AppendUnit = axis.AxisTitle.AppendUnit,
                AutoTitle = axis.AxisTitle.Auto,
                Logarithmic = axis.Logarithmic,

                ShowTitle = axis.AxisTitle.Show,
                TitleFont = axis.AxisTitle.Font,
                TitleColor = axis.AxisTitle.ColorHolder,

                ShowTicksLabels = axis.TickLabels.Show,
                Format = axis.TickLabels.Format,
                TickFont = axis.TickLabels.Font,
                TickLabelColor = axis.TickLabels.ColorHolder,
                LabelRotation = axis.TickLabels.Rotation,

                ShowMinorTicks = axis.MinorTickMarks.Show,
                MinorTickInterval = axis.MinorTickMarks.Interval,
                MinorTickThickness = axis.MinorTickMarks.Thickness,
                MinorTickLength = axis.MinorTickMarks.Length,
                MinorTickLocation = (int)axis.MinorTickMarks.Location,
                MinorTickGrandularity = axis.MinorTickMarks.Granularity,

                ShowMajorTicks = axis.MajorTickMarks.Show,
                MajorTickInterval = axis.MajorTickMarks.Interval,
                MajorTickThickness = axis.MajorTickMarks.Thickness,
                MajorTickLength = axis.MajorTickMarks.Length,
                MajorTickLocation = (int)axis.MajorTickMarks.Location,
                MajorTickGrandularity = axis.MajorTickMarks.Granularity,

                ShowMajorLines = axis.MajorGridLines.Show,
                MajorLineColor = axis.MajorGridLines.ColorHolder,
                MajorLineStyle = axis.MajorGridLines.Style,
                MajorLineThickness = axis.MajorGridLines.Thickness,

                ShowMinorLines = axis.MinorGridLines.Show,
                MinorLineColor = axis.MinorGridLines.ColorHolder,
                MinorLineStyle = axis.MinorGridLines.Style,
                MinorLineThickness = axis.MinorGridLines.Thickness
            };
        }

        /// <summary>
        /// Writes every stored field back onto the axis. The int-valued enums are cast back without
        /// range checks, so an out-of-range value is passed through as an undefined enum value.
        /// </summary>
        public void ToPlot(PlotAxis axis)
        {
            axis.Auto = this.AutoSize;
            axis.Min = this.Min;
            axis.Max = this.Max;
            axis.DataType = (AxisType)this.DataType;
            axis.Unit = GALMETRA.DataManagement.Data.UnitManager.GetUnitItem(Unit);
            axis.Logarithmic = this.Logarithmic;
            axis.ColorHolder = Color;

            axis.AxisTitle.Text = Text;
            axis.AxisTitle.AppendUnit = AppendUnit;
            axis.AxisTitle.Show = ShowTitle;
            axis.AxisTitle.Auto = AutoTitle;
            // Ensures the title font assigned here is never null.
            if (TitleFont == null)
            {
                axis.AxisTitle.Font = SystemFonts.DefaultFont;
            }
            else
            {
                axis.AxisTitle.Font = TitleFont;
            }

            axis.AxisTitle.ColorHolder = TitleColor;
            axis.TickLabels.Show = ShowTicksLabels;
            axis.TickLabels.Format = Format;
            // Same fallback as the title font, for tick labels.
            if (TickFont == null)
            {
                axis.TickLabels.Font = SystemFonts.DefaultFont;
            }
            else
            {
                axis.TickLabels.Font = TickFont;
            }

            axis.TickLabels.ColorHolder = TickLabelColor;
            axis.TickLabels.Rotation = LabelRotation;
            axis.MinorTickMarks.Show = ShowMinorTicks;
            axis.MinorTickMarks.Interval = MinorTickInterval;
            axis.MinorTickMarks.Length = MinorTickLength;
            axis.MinorTickMarks.Location = (TickLocation)MinorTickLocation;
            axis.MinorTickMarks.Thickness = MinorTickThickness;
            axis.MinorTickMarks.Granularity = MinorTickGrandularity;
            axis.MajorTickMarks.Show = ShowMajorTicks;
            axis.MajorTickMarks.Interval = MajorTickInterval;
            axis.MajorTickMarks.Length = MajorTickLength;
            axis.MajorTickMarks.Location = (TickLocation)MajorTickLocation;
            axis.MajorTickMarks.Thickness = MajorTickThickness;
            axis.MajorTickMarks.Granularity = MajorTickGrandularity;
            axis.MajorGridLines.Show = ShowMajorLines;
            axis.MajorGridLines.ColorHolder = MajorLineColor;
            axis.MajorGridLines.Style = MajorLineStyle;
            axis.MajorGridLines.Thickness = MajorLineThickness;
            axis.MinorGridLines.Show = ShowMinorLines;
            axis.MinorGridLines.ColorHolder = MinorLineColor;
            axis.MinorGridLines.Style = MinorLineStyle;
            axis.MinorGridLines.Thickness = MinorLineThickness;
            // Flag set only after all fields have been written.
            axis.SettingsRestored = true;
        }
    }

    /// <summary>
    /// One plotted series entry: a label and the parameters combined in it.
    /// </summary>
    class ParameterGroup
    {
        public string Label { get; set; }

        public List<Parameter> Parameters { get; set; } = new List<Parameter>();
    }

    /// <summary>
    /// Name, type and id of one parameter; for query sources Id is a result column index, otherwise
    /// Name and Type identify a known parameter.
    /// </summary>
    class Parameter
    {
        public string Name { get; set; }

        public int Type { get; set; }

        public int Id { get; set; }
    }

    /// <summary>
    /// Persisted form of a PlotLine, with colors as ARGB integers and some properties renamed: Name
    /// is the line's Label, Type its Equation, and LowerCutoff and UpperCutoff its LowerX and
    /// UpperX.
    /// </summary>
    class LineSettings
    {
        public string Name { get; set; }

        public bool Visible { get; set; }

        public LineEquation Type { get; set; }

        public string Axis { get; set; }

        public DashStyle Style { get; set; }

        public float Thickness { get; set; }

        public float Param1 { get; set; }

        public float Param2 { get; set; }

        public float Param3 { get; set; }

        public bool UseLowerCutoff { get; set; }

        public bool UseUpperCutoff { get; set; }

        public float LowerCutoff { get; set; }

        public float UpperCutoff { get; set; }

        public DateComponent DateComponent { get; set; }

        public int Color { get; set; }

        public bool ShowLabel { get; set; }

        public string LabelText { get; set; }

        public int LabelColor { get; set; }

        public Font LabelFont { get; set; }

        public AnchorPoint LabelAnchor { get; set; }

        public float LabelLineDistance { get; set; }

        /// <summary>
        /// Builds a new PlotLine; a color stored as 0 becomes Color.FromArgb(0), which has zero
        /// alpha and so is fully transparent.
        /// </summary>
        public PlotLine ToPlotLine()
        {
            return new PlotLine()
            {
                Label = Name,
                Visible = Visible,
                Equation = Type,
                Axis = Axis,
                Param1 = Param1,
                Param2 = Param2,
                Param3 = Param3,
                DateComponent = DateComponent,
                LineStyle = Style,
                LineColor = System.Drawing.Color.FromArgb(Color),
                LineThickness = Thickness,
                UseLowerCutoff = UseLowerCutoff,
                UseUpperCutoff = UseUpperCutoff,
                LowerX = LowerCutoff,
                UpperX = UpperCutoff,
                ShowLabel = ShowLabel,
                LabelText = LabelText,
                LabelColor = System.Drawing.Color.FromArgb(LabelColor),
                LabelFont = LabelFont,
                LabelAnchor = LabelAnchor,
                LabelLineDistance = LabelLineDistance
            };
        }

        /// <summary>
        /// Inverse of ToPlotLine; colors go through ToArgb here and FromArgb there, so ARGB values
        /// round-trip.
        /// </summary>
        public static LineSettings FromPlotLine(PlotLine line)
        {
            return new LineSettings()
            {
                Name = line.Label,
                Visible = line.Visible,
                Type = line.Equation,
                Axis = line.Axis,
                Param1 = line.Param1,
                Param2 = line.Param2,
                Param3 = line.Param3,
                DateComponent = line.DateComponent,
                Style = line.LineStyle,
                Color = line.LineColor.ToArgb(),
                Thickness = line.LineThickness,
                UseLowerCutoff = line.UseLowerCutoff,
                UseUpperCutoff = line.UseUpperCutoff,
                LowerCutoff = line.LowerX,
                UpperCutoff = line.UpperX,
                ShowLabel = line.ShowLabel,
                LabelText = line.LabelText,
                LabelColor = line.LabelColor.ToArgb(),
                LabelFont = line.LabelFont,
                LabelAnchor = line.LabelAnchor,
                LabelLineDistance = line.LabelLineDistance
            };
        }
    }

    /// <summary>
    /// Named set of colors, fonts, grid styles and legend placement that can be saved, read from a
    /// plot style and applied to one. Defaults give black text on white with dark-gray and gray
    /// dashed grid lines.
    /// </summary>
    public class PlotTheme
    {
        /// <summary>
        /// Set to -1 by GetDefault for the built-in default theme.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }

        // Text
        public int TitleColor { get; set; } = Color.Black.ToArgb();

        public int AxisTextColor { get; set; } = Color.Black.ToArgb();

        public int TickTextColor { get; set; } = Color.Black.ToArgb();

        public int LegendTextColor { get; set; } = Color.Black.ToArgb();

        public int LegendBackgroundColor { get; set; } = Color.White.ToArgb();

        public int LegendOutlineColor { get; set; } = Color.Black.ToArgb();

        public int AnnotationTextColor { get; set; } = Color.Black.ToArgb();

        // Backgrounds
        public int BackGroundColor { get; set; } = Color.White.ToArgb();

        public int LineColor { get; set; } = Color.Black.ToArgb();

        public int MajorGridLineColor { get; set; } = Color.DarkGray.ToArgb();

        public int MinorGridLineColor { get; set; } = Color.Gray.ToArgb();

        public int AnnotationBoxColor { get; set; } = Color.White.ToArgb();

        // Axis
        public int AxisColor { get; set; } = Color.Black.ToArgb();

        // Font Style
        public Font TitleFont { get; set; } = SystemFonts.DefaultFont;

        public Font AxisFont { get; set; } = SystemFonts.DefaultFont;

        public Font TickFont { get; set; } = SystemFonts.DefaultFont;

        public Font LegendFont { get; set; } = SystemFonts.DefaultFont;

        public Font AnnotationFont { get; set; } = SystemFonts.DefaultFont;

        // General
        public DashStyle MajorGridLineStyle { get; set; } = DashStyle.Dash;

        public DashStyle MinorGridLineStyle { get; set; } = DashStyle.Dash;

        public float MajorGridLineThickness { get; set; } = 1.0f;

        public float MinorGridLineThickness { get; set; } = 1.0f;

        public float LegendOutlineThickness { get; set; } = 1.0f;

        public int Padding { get; set; } = 5;

        public LegendLocation LegendLocation { get; set; } = LegendLocation.Right;

        public AnchorPoint LegendAnchor { get; set; }

        public float LegendHorizontalPosition { get; set; }

        public float LegendVerticalPosition { get; set; }

        /// <summary>
        /// Plot-level colors, legend placement and title and legend fonts are always written; axis
        /// colors, grid styles and fonts are written only when applyToAxes is true, and then the
        /// same values go onto every axis.
        /// </summary>
        public void Apply(IPlotStyle plot, bool applyToAxes)
        {
            plot.BackgroundColor = Color.FromArgb(BackGroundColor);
            plot.LineColor = Color.FromArgb(LineColor);
            plot.TitleColor = Color.FromArgb(TitleColor);
            plot.LegendTextColor = Color.FromArgb(LegendTextColor);
            plot.LegendBackgroundColor = Color.FromArgb(LegendBackgroundColor);
            plot.LegendOutlineColor = Color.FromArgb(LegendOutlineColor);
            plot.LegendOutlineThickness = LegendOutlineThickness;
            plot.LegendLocation = LegendLocation;
            plot.LegendAnchor = LegendAnchor;
            plot.LegendHorizontalPosition = LegendHorizontalPosition;
            plot.LegendVerticalPosition = LegendVerticalPosition;

            plot.TitleFont = TitleFont;

            plot.LegendFont = LegendFont;

            // Returning here leaves each axis with the formatting it already has.
            if (!applyToAxes)
            {
                return;
            }
            foreach (var axis in plot.Axes)
            {
                axis.Color = Color.FromArgb(AxisColor);
                axis.AxisTitle.Color = Color.FromArgb(AxisTextColor);
                axis.TickLabels.Color = Color.FromArgb(TickTextColor);
                axis.MajorGridLines.Color = Color.FromArgb(MajorGridLineColor);
                axis.MajorGridLines.Style = MajorGridLineStyle;
                axis.MinorGridLines.Color = Color.FromArgb(MinorGridLineColor);
                axis.MinorGridLines.Style = MinorGridLineStyle;
                axis.AxisTitle.Font = AxisFont;
                axis.TickLabels.Font = TickFont;
            }
        }

        /// <summary>
        /// Reads plot-level values from the style and every axis-related value from Axes[0] only,
        /// so differences between axes are lost and an empty Axes collection throws.
        /// </summary>
        public static PlotTheme FromPlot(IPlotStyle plot)
        {
            return new PlotTheme()
            {
                BackGroundColor = plot.BackgroundColor.ToArgb(),
                LineColor = plot.LineColor.ToArgb(),
                AxisColor = plot.Axes[0].Color.ToArgb(),
                AxisTextColor = plot.Axes[0].AxisTitle.Color.ToArgb(),
                TitleColor = plot.TitleColor.ToArgb(),
                TickTextColor = plot.Axes[0].TickLabels.Color.ToArgb(),
                MajorGridLineColor = plot.Axes[0].MajorGridLines.Color.ToArgb(),
                MajorGridLineStyle = plot.Axes[0].MajorGridLines.Style,
                MajorGridLineThickness = plot.Axes[0].MajorGridLines.Thickness,
                MinorGridLineColor = plot.Axes[0].MinorGridLines.Color.ToArgb(),
                MinorGridLineStyle = plot.Axes[0].MinorGridLines.Style,
                MinorGridLineThickness = plot.Axes[0].MinorGridLines.Thickness,
                LegendTextColor = plot.LegendTextColor.ToArgb(),
                LegendBackgroundColor = plot.LegendBackgroundColor.ToArgb(),
                LegendOutlineColor = plot.LegendOutlineColor.ToArgb(),
                LegendOutlineThickness = plot.LegendOutlineThickness,
                LegendLocation = plot.LegendLocation,
                LegendAnchor = plot.LegendAnchor,
                LegendHorizontalPosition = plot.LegendHorizontalPosition,
                LegendVerticalPosition = plot.LegendVerticalPosition,
                TitleFont = plot.TitleFont,
                TickFont = plot.Axes[0].TickLabels.Font,
                LegendFont = plot.LegendFont,
                AxisFont = plot.Axes[0].AxisTitle.Font
            };
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static PlotTheme Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<PlotTheme>(json);
        }

        /// <summary>
        /// Unsaved built-in theme named from the module's resources, with Id -1 and all other
        /// values at their defaults.
        /// </summary>
        public static PlotTheme GetDefault()
        {
            return new PlotTheme()
            {
                Name = PlotModule.Properties.Resources.DefaultTheme,
                Id = -1
            };
        }

        /// <summary>
        /// Display text is the theme Name, which is null when no name was set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}

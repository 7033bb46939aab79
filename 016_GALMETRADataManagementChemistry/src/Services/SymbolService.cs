/*
 * Keeps plot symbols and symbol groups in project tables and assigns symbols to samples by
 * matching sample, station or measured values against each symbol's range or text. Most methods
 * build queries with Query and Condition and run them through the inherited QueryExecuter. A
 * dictionary caches symbols by id, and two more fields cache the default symbol and the active
 * plot symbol. ApplySymbolGroup marks one group active, resets every sample's symbol and then
 * chooses one of five update routines by parameter type and field type. OnProjectClosed drops all
 * three caches, so the next calls reload from the newly opened project.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Chemistry.Constants;
using CoreFields = GALMETRA.DataManagement.Core.Data.KnownFields;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    /// <summary>
    /// Service for symbol data, built on DataServiceBase so that every database call goes through
    /// the QueryExecuter given to the constructor.
    /// </summary>
    internal class SymbolService : GALMETRA.DataManagement.Core.Services.DataServiceBase, ISymbolService
    {
        /// <summary>
        /// Symbol cache keyed by symbol id. It is null until first filled. It holds the active
        /// group's symbols plus any symbol fetched one at a time by GetSpecificSymbol.
        /// </summary>
        private Dictionary<int, Symbol> m_symbols;
        /// <summary>
        /// Cached symbol with id 1, loaded by GetDefaultSymbol and replaced when the default
        /// group's symbols are updated.
        /// </summary>
        private Symbol m_default;
        /// <summary>
        /// Cached active plot symbol, read lazily from a JSON project property and replaced by
        /// SaveActiveSymbol.
        /// </summary>
        private ActiveSymbol m_activeSymbol;

        /// <summary>
        /// In this class it is raised only by SaveActiveSymbol, after the new active symbol is
        /// stored and cached.
        /// </summary>
        public event EventHandler SymbolsUpdated;

        public SymbolService(IQueryExecuter queryExecuter) : base(queryExecuter)
        {
        }

        #region Private Methods

        /// <summary>
        /// Inserts one random symbol per tuple into the group, giving each one a shape from
        /// Shapes.GetAll in turn. The three tuple items are passed in order to Symbol.Random.
        /// </summary>
        private void AddSymbols(SymbolGroup group, IList<Tuple<string, string, string>> values)
        {
            if (group == null || values == null) { throw new ArgumentNullException("Neither parameter group or values can be null when adding symbols"); }

            var shapes = Shapes.GetAll();

            for (int i = 0; i < values.Count; ++i)
            {
                // The modulo cycles through the shapes. With 3 shapes and 5 values, the symbols
                // get shapes 0, 1, 2, 0, 1.
                var shape = shapes[i % shapes.Count];
                var curSymbolValue = values[i];
                AddSymbol(Symbol.Random(shape, curSymbolValue.Item1, curSymbolValue.Item2, curSymbolValue.Item3), group.Id);
            }
        }

        /// <summary>
        /// Rebuilds the cache from the active group's symbol rows. Clearing the existing dictionary
        /// rather than replacing it keeps the same instance.
        /// </summary>
        private void RepopulateSymbols()
        {
            if (m_symbols == null)
            {
                m_symbols = new Dictionary<int, Symbol>();
            }
            else
            {
                m_symbols.Clear();
            }

            var table = GetActiveGroupSymbols();

            foreach (DataRow row in table.Rows)
            {
                var symbol = DataRowToSymbol(row);
                // Rows that DataRowToSymbol could not convert come back null and are skipped, so
                // the cache can hold fewer symbols than the table has rows.
                if (symbol != null)
                {
                    m_symbols.Add(symbol.Id, symbol);
                }
            }
        }

        /// <summary>
        /// Leaves at most the given group active. The first update has no condition, so it clears
        /// the flag on every group before the second update sets it on the one whose id matches. If
        /// no group has that id, none is active afterwards.
        /// </summary>
        private void SetActiveSymbolGroup(SymbolGroup group)
        {
            //first deactive all active symbol groups
            var deactivateQuery = Query.Update(KnownFields.SymbolGroup.Active, false);
            QueryExecuter.ExecuteNonQuery(deactivateQuery);

            var activateQuery = Query.Update(KnownFields.SymbolGroup.Active, true)
                         .Where(Condition.Equal(KnownFields.SymbolGroup.Id, group.Id));
            QueryExecuter.ExecuteNonQuery(activateQuery);
        }

        /// <summary>
        /// Maps a symbol row to a Symbol. Colors are stored as ARGB integers, the same form
        /// AddSymbol writes with ToArgb, so a color survives the round trip. Any missing column or
        /// failed conversion is logged and gives null, and callers skip null.
        /// </summary>
        private Symbol DataRowToSymbol(DataRow row)
        {
            try
            {
                return new Symbol()
                {
                    Id = Convert.ToInt32(row["Id"]),
                    Label = row["Label"].ToString(),
                    Value1 = row["Value1"].ToString(),
                    Value2 = row["Value2"].ToString(),
                    Shape = row["Shape"].ToString(),
                    FillColor = Color.FromArgb(Convert.ToInt32(row["SymbolColor"])),
                    OutlineColor = Color.FromArgb(Convert.ToInt32(row["OutlineColor"])),
                    OutlineThickness = Convert.ToSingle(row["OutlineThickness"]),
                    Size = Convert.ToInt32(row["SymbolSize"]),
                    LineColor = Color.FromArgb(Convert.ToInt32(row["LineColor"])),
                    LineStyle = Convert.ToInt32(row["LineStyle"]),
                    LineThickness = Convert.ToSingle(row["LineThickness"]),
                };
            }
            catch (Exception exc)
            {
                Logger.LogException(exc, "Failed to convert data row to symbol");
                return null;
            }
        }

        /// <summary>
        /// Writes one symbol row under the given group. The symbol's own Id is not among the
        /// inserted fields, so it has no effect on the stored row.
        /// </summary>
        private void AddSymbol(Symbol symbol, int groupId)
        {
            var insert = Query.Insert(new Field[] { KnownFields.Symbol.GroupId, KnownFields.Symbol.Label, KnownFields.Symbol.Value1, KnownFields.Symbol.Value2,
                      KnownFields.Symbol.FillColor, KnownFields.Symbol.Shape, KnownFields.Symbol.Size, KnownFields.Symbol.OutlineColor,
                      KnownFields.Symbol.OutlineThickness, KnownFields.Symbol.LineColor, KnownFields.Symbol.LineStyle, KnownFields.Symbol.LineThickness },
                      new object[] { groupId, symbol.Label, symbol.Value1, symbol.Value2, symbol.FillColor.ToArgb(), symbol.Shape, symbol.Size,
                              symbol.OutlineColor.ToArgb(), symbol.OutlineThickness, symbol.LineColor.ToArgb(), symbol.LineStyle, symbol.LineThickness });
            QueryExecuter.ExecuteNonQuery(insert);
        }

        /// <summary>
        /// Makes sure group 1 exists, inserting it under the default group name from resources if
        /// it is absent, and then inserts symbol 1 in that group. Both the symbol's label and
        /// Value1 use the group name, Value2 is null, the fill is dark grey (40, 40, 40), the shape
        /// is "A", the size is 10, and the outline and line are black with thickness 1.
        /// GetDefaultSymbol and GetGroups call it only after finding no symbol with id 1.
        /// </summary>
        private void AddDefaultSymbol()
        {
            //symbol group not there
            var query = Query.SelectAllFrom(KnownTables.SymbolGroup)
                             .Where(Condition.Equal(KnownFields.SymbolGroup.Id, 1));
            var table = QueryExecuter.ExecuteDataTable(query);
            if (table.Rows.Count == 0)
            {
                query = Query.Insert(true, new Field[] { KnownFields.SymbolGroup.Id, KnownFields.SymbolGroup.Name },
                             new object[] { 1, Resources.DefaultSymbolGroup });
                QueryExecuter.ExecuteNonQuery(query);
            }

            //symbol
            query = Query.Insert(true, new Field[] { KnownFields.Symbol.Id, KnownFields.Symbol.GroupId, KnownFields.Symbol.Label, KnownFields.Symbol.Value1, KnownFields.Symbol.Value2, 
                                 KnownFields.Symbol.FillColor, KnownFields.Symbol.Shape, KnownFields.Symbol.Size, KnownFields.Symbol.OutlineColor, 
                                 KnownFields.Symbol.OutlineThickness, KnownFields.Symbol.LineColor, KnownFields.Symbol.LineStyle, KnownFields.Symbol.LineThickness },
                             new object[] { 1, 1, Resources.DefaultSymbolGroup, Resources.DefaultSymbolGroup, null, Color.FromArgb(40, 40, 40).ToArgb(), "A", 10, 
                                     Color.Black.ToArgb(), 1f, Color.Black.ToArgb(), 0, 1f });
            QueryExecuter.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Gives a symbol to every sample whose date field lies in the symbol's range. Value1 is
        /// the lower bound and Value2 the upper bound, both inclusive, and either one may be
        /// missing for an open range. Symbols are applied in list order, so where ranges overlap
        /// the later symbol wins. With ranges 2020-01-01..2020-06-30 and 2020-06-30..2020-12-31, a
        /// sample dated 2020-06-30 ends with the second symbol.
        /// </summary>
        private void ApplyDateTimeSampleParameterSymbols(List<Symbol> symbols, Field field)
        {
            foreach (var symbol in symbols)
            {
                DateTime lowerRange;
                DateTime upperRange;

                if (DateTime.TryParse(symbol.Value1, out lowerRange)
                    && DateTime.TryParse(symbol.Value2, out upperRange))
                {
                    var query = Query.Update(CoreFields.Sample.Symbol, symbol.Id)
                                     .Where(Condition.And(
                                         Condition.GreaterOrEqual(field, lowerRange),
                                         Condition.LessOrEqual(field, upperRange)));
                    QueryExecuter.ExecuteNonQuery(query);
                }
                else if (DateTime.TryParse(symbol.Value1, out lowerRange))
                {
                    var query = Query.Update(CoreFields.Sample.Symbol, symbol.Id)
                                     .Where(Condition.GreaterOrEqual(field, lowerRange));
                    QueryExecuter.ExecuteNonQuery(query);
                }
                else if (DateTime.TryParse(symbol.Value2, out upperRange))
                {
                    var query = Query.Update(CoreFields.Sample.Symbol, symbol.Id)
                                     .Where(Condition.LessOrEqual(field, upperRange));
                    QueryExecuter.ExecuteNonQuery(query);
                }
                else
                {
                    // When neither bound parses, no sample changes and the samples keep their
                    // current symbol, normally the default set by ApplySymbolGroup.
                    Logger.LogWarning(string.Format("Symbol '{0}-{1}' has invalid values ({2} and {3}", symbol.Id, symbol.Label, symbol.Value1, symbol.Value2));
                }
            }
        }

        /// <summary>
        /// Matches a sample text field exactly against each symbol. The value compared is Value1,
        /// or the Label when Value1 is null or whitespace.
        /// </summary>
        private void ApplyStringSampleParameterSymbols(List<Symbol> symbols, Field field)
        {
            foreach (var symbol in symbols)
            {
                string value = string.IsNullOrWhiteSpace(symbol.Value1) ? symbol.Label : symbol.Value1;
                // When both Value1 and Label are blank, the symbol is given to samples whose field
                // is null or an empty string. Because this check uses IsNullOrEmpty, a
                // whitespace-only Label is still compared literally.
                if (string.IsNullOrEmpty(value))
                {
                    var query = Query.Update(CoreFields.Sample.Symbol, symbol.Id)
                                     .Where(Condition.Or(
                                                Condition.Null(field),
                                                Condition.Equal(field, "")));
                    QueryExecuter.ExecuteNonQuery(query);
                }
                else
                {
                    var query = Query.Update(CoreFields.Sample.Symbol, symbol.Id)
                                     .Where(Condition.Equal(field, value));
                    QueryExecuter.ExecuteNonQuery(query);
                }
            }
        }

        /// <summary>
        /// Works like the sample date version, but it selects the ids of stations whose field lies
        /// in the range and updates every sample whose StationId is among them. Both bounds are
        /// inclusive, and a missing bound leaves that side open.
        /// </summary>
        private void ApplyDateTimeStationParameterSymbols(List<Symbol> symbols, Field field)
        {
            foreach (var symbol in symbols)
            {
                DateTime lowerRange;
                DateTime upperRange;
                if (DateTime.TryParse(symbol.Value1, out lowerRange) && DateTime.TryParse(symbol.Value2, out upperRange))
                {
                    var query = Query.Update(CoreFields.Sample.Symbol, symbol.Id)
                                     .Where(Condition.In(CoreFields.Sample.StationId,
                                                Query.Select(CoreFields.Station.Id)
                                                     .Where(Condition.And(
                                                                Condition.GreaterOrEqual(field, lowerRange),
                                                                Condition.LessOrEqual(field, upperRange)))));
                    QueryExecuter.ExecuteNonQuery(query);
                }
                else if (!DateTime.TryParse(symbol.Value1, out lowerRange) && DateTime.TryParse(symbol.Value2, out upperRange))
                {
                    var query = Query.Update(CoreFields.Sample.Symbol, symbol.Id)
                                     .Where(Condition.In(CoreFields.Sample.StationId,
                                                Query.Select(CoreFields.Station.Id)
                                                     .Where(Condition.LessOrEqual(field, upperRange))));
                    QueryExecuter.ExecuteNonQuery(query);
                }
                else if (DateTime.TryParse(symbol.Value1, out lowerRange) && !DateTime.TryParse(symbol.Value2, out upperRange))
                {
                    var query = Query.Update(CoreFields.Sample.Symbol, symbol.Id)
                                     .Where(Condition.In(CoreFields.Sample.StationId,
                                                Query.Select(CoreFields.Station.Id)
                                                     .Where(Condition.GreaterOrEqual(field, lowerRange))));
                    QueryExecuter.ExecuteNonQuery(query);
                }
                else
                {
                    // Reached only when neither Value1 nor Value2 parses as a date.
                    Logger.LogWarning(string.Format("Symbol '{0}-{1}' has invalid values ({2} and {3}", symbol.Id, symbol.Label, symbol.Value1, symbol.Value2));
                }
            }
        }

        /// <summary>
        /// Text match on a station field: each symbol is given to the samples of stations whose
        /// field equals Value1, or the Label when Value1 is blank. If both are blank, it goes to
        /// the samples of stations whose field is null or empty.
        /// </summary>
        private void ApplyStringStationParameterSymbols(List<Symbol> symbols, Field field)
        {
            foreach (var symbol in symbols)
            {
                Query query;
                var value = string.IsNullOrWhiteSpace(symbol.Value1) ? symbol.Label : symbol.Value1;
                if (string.IsNullOrEmpty(value))
                {
                    query = Query.Update(CoreFields.Sample.Symbol, symbol.Id)
                                     .Where(Condition.In(CoreFields.Sample.StationId,
                                                Query.Select(CoreFields.Station.Id)
                                                     .Where(Condition.Or(
                                                                Condition.Null(field),
                                                                Condition.Equal(field, "")))));
                    QueryExecuter.ExecuteNonQuery(query);
                }
                else
                {
                    query = Query.Update(CoreFields.Sample.Symbol, symbol.Id)
                                     .Where(Condition.In(CoreFields.Sample.StationId,
                                                Query.Select(CoreFields.Station.Id)
                                                     .Where(Condition.Equal(field, value))));
                    QueryExecuter.ExecuteNonQuery(query);
                }
            }
        }

        /// <summary>
        /// For measured parameters, updates the samples that have an analysis row for this
        /// parameter with a value inside the symbol's inclusive numeric range. Samples with no
        /// analysis for the parameter are never matched. Parsing uses double.TryParse with the
        /// current culture, so "1,5" and "1.5" read differently depending on locale.
        /// </summary>
        private void ApplyNumericMeasuredParameterSymbols(List<Symbol> symbols, IParameter parameter)
        {
            foreach (var symbol in symbols)
            {
                double lowerRange;
                double upperRange;
                if (double.TryParse(symbol.Value1, out lowerRange) && double.TryParse(symbol.Value2, out upperRange))
                {
                    var query = Query.Update(CoreFields.Sample.Symbol, symbol.Id)
                                     .Where(Condition.In(CoreFields.Sample.Id,
                                                Query.Select(CoreFields.SampleAnalysis.SampleId)
                                                     .Where(Condition.And(
                                                        Condition.Equal(CoreFields.SampleAnalysis.ParameterId, parameter.Id),
                                                        Condition.GreaterOrEqual(CoreFields.SampleAnalysis.Value, lowerRange),
                                                        Condition.LessOrEqual(CoreFields.SampleAnalysis.Value, upperRange)))));
                    QueryExecuter.ExecuteNonQuery(query);
                }
                else if (!double.TryParse(symbol.Value1, out lowerRange) && double.TryParse(symbol.Value2, out upperRange))
                {
                    var query = Query.Update(CoreFields.Sample.Symbol, symbol.Id)
                                     .Where(Condition.In(CoreFields.Sample.Id,
                                                Query.Select(CoreFields.SampleAnalysis.SampleId)
                                                     .Where(Condition.And(
                                                        Condition.Equal(CoreFields.SampleAnalysis.ParameterId, parameter.Id),
                                                        Condition.LessOrEqual(CoreFields.SampleAnalysis.Value, upperRange)))));
                    QueryExecuter.ExecuteNonQuery(query);
                }
                else if (double.TryParse(symbol.Value1, out lowerRange) && !double.TryParse(symbol.Value2, out upperRange))
                {
                    var query = Query.Update(CoreFields.Sample.Symbol, symbol.Id)
                                     .Where(Condition.In(CoreFields.Sample.Id,
                                                Query.Select(CoreFields.SampleAnalysis.SampleId)
                                                     .Where(Condition.And(
                                                        Condition.Equal(CoreFields.SampleAnalysis.ParameterId, parameter.Id),
                                                        Condition.GreaterOrEqual(CoreFields.SampleAnalysis.Value, lowerRange)))));
                    QueryExecuter.ExecuteNonQuery(query);
                }
                else
                {
                    Logger.LogWarning(string.Format("Symbol '{0}-{1}' has invalid values ({2} and {3}", symbol.Id, symbol.Label, symbol.Value1, symbol.Value2));
                }
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Makes the group the active one and gives every sample the symbol of the range its
        /// parameter value falls in (samples first reset to the default symbol, id 1).
        /// </summary>
        public void ApplySymbolGroup(SymbolGroup symbolGroup)
        {
            // These two updates run before the parameter checks below, so a group with no
            // parameter, or one that throws, still ends up active with every sample reset to
            // symbol 1.
            SetActiveSymbolGroup(symbolGroup);
            QueryExecuter.ExecuteNonQuery(Query.Update(KnownFields.Sample.Symbol, 1));
            if (symbolGroup.Parameter == null)
                return;
            var symbols = GetGroupSymbols(symbolGroup);
            // Sample and Station parameters map to their own tables. Any other parameter type
            // leaves table null and is treated as a numeric measured parameter.
            var table = symbolGroup.Parameter.Type == ParameterType.Sample ? KnownTables.Sample
                      : symbolGroup.Parameter.Type == ParameterType.Station ? KnownTables.Station : null;
            if (table == null)
            {
                ApplyNumericMeasuredParameterSymbols(symbols, symbolGroup.Parameter);
                return;
            }
            var field = table.GetFieldByName(symbolGroup.Parameter.InternalName);
            // Only date/time or string columns can be matched. Any other type, or a name missing
            // from the table, throws.
            if (field == null || !(field.IsDateAndOrTime() || field.DataType == DataType.String))
                throw new InvalidOperationException($"Unable to apply symbol group '{symbolGroup.Name}' to parameter '{symbolGroup.Parameter.InternalName}'");
            if (table == KnownTables.Sample && field.IsDateAndOrTime()) ApplyDateTimeSampleParameterSymbols(symbols, field);
            else if (table == KnownTables.Sample) ApplyStringSampleParameterSymbols(symbols, field);
            else if (field.IsDateAndOrTime()) ApplyDateTimeStationParameterSymbols(symbols, field);
            else ApplyStringStationParameterSymbols(symbols, field);
        }

        /// <summary>
        /// The query deletes only the group row. The cache is then rebuilt, because the deleted
        /// group may have been the active one. Returns true when at least one row was removed.
        /// </summary>
        public bool DeleteSymbolGroup(SymbolGroup symbolGroup)
        {
            var query = Query.DeleteFrom(KnownTables.SymbolGroup)
                             .Where(Condition.Equal(KnownFields.SymbolGroup.Id, symbolGroup.Id));
            var count = QueryExecuter.ExecuteNonQuery(query);

            RepopulateSymbols();
            return count > 0;
        }

        /// <summary>
        /// For the default group, the rows are updated in place and the cached default is re-read
        /// from the first row, so the table must not be empty. For other groups, the group's
        /// symbols are replaced: all its rows are deleted, the table rows are inserted, and the
        /// cache is rebuilt. The method returns true on every path that does not throw.
        /// </summary>
        public bool UpdateSymbols(SymbolGroup symbolGroup, DataTable dataTable)
        {
            if (symbolGroup.IsDefault)
            {
                CoreServices.Data.General.UpdateData(KnownTables.Symbol, dataTable);
                m_default = DataRowToSymbol(dataTable.Rows[0]);
            }
            else
            {
                var deleteQuery = Query.DeleteFrom(KnownTables.Symbol)
                                       .Where(Condition.Equal(KnownFields.Symbol.GroupId, symbolGroup.Id));
                QueryExecuter.ExecuteNonQuery(deleteQuery);
                CoreServices.Data.General.InsertData(KnownTables.Symbol, dataTable);
                RepopulateSymbols();
            }
            return true;
        }

        /// <summary>
        /// Returns true when at least one group row with that id was renamed.
        /// </summary>
        public bool UpdateSymbolGroupName(SymbolGroup symbolGroup, string newName)
        {
            var query = Query.Update(KnownFields.SymbolGroup.Name, newName).Where(Condition.Equal(KnownFields.SymbolGroup.Id, symbolGroup.Id));
            return QueryExecuter.ExecuteNonQuery(query) > 0;
        }

        /// <summary>
        /// Lazily loads symbol 1. If that row is missing, it inserts the default group and symbol
        /// and calls itself again to read the new row back. If the row exists but cannot be
        /// converted, m_default stays null and the next call queries again.
        /// </summary>
        public Symbol GetDefaultSymbol()
        {
            if (m_default == null)
            {
                var query = Query.SelectAllFrom(KnownTables.Symbol)
                                 .Where(Condition.Equal(KnownFields.Symbol.Id, 1));
                var table = QueryExecuter.ExecuteDataTable(query);
                if (table.Rows.Count == 1)
                {
                    m_default = DataRowToSymbol(table.Rows[0]);
                }
                else
                {
                    AddDefaultSymbol();
                    m_default = GetDefaultSymbol();
                }
            }
            return m_default;
        }

        /// <summary>
        /// The project property holds the active symbol as JSON. A blank value, or one that fails
        /// to deserialize (the failure is logged), falls back to an ActiveSymbol built from the
        /// default symbol. The result is cached until the project closes or SaveActiveSymbol
        /// replaces it.
        /// </summary>
        public ActiveSymbol GetActiveSymbol()
        {
            if (m_activeSymbol == null)
            {
                var json = CoreServices.Data.Projects.GetProjectProperty(ProjectProperties.ActivePlotSymbol);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    try
                    {
                        m_activeSymbol = JsonConvert.DeserializeObject<ActiveSymbol>(json);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex, "Failed to deserialize active plot symbol.");
                    }
                }

                if (m_activeSymbol == null)
                {
                    m_activeSymbol = new ActiveSymbol(GetDefaultSymbol());
                }
            }

            return m_activeSymbol;
        }

        /// <summary>
        /// The property is written before the cache and the event, so listeners that call
        /// GetActiveSymbol, or reopen the project, see the new symbol.
        /// </summary>
        public void SaveActiveSymbol(ActiveSymbol symbol)
        {
            var json = JsonConvert.SerializeObject(symbol);
            CoreServices.Data.Projects.SetProjectProperty(ProjectProperties.ActivePlotSymbol, json);
            m_activeSymbol = symbol;
            SymbolsUpdated?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Fills the cache from the active group when it is null or empty. An id not in the cache
        /// is loaded from the database on its own and added. If the active group has no symbols,
        /// the cache stays empty and each call queries again.
        /// </summary>
        public Symbol GetSymbol(int symbolId)
        {
            if (m_symbols == null || m_symbols.Count == 0)
            {
                RepopulateSymbols();
            }

            if (m_symbols.ContainsKey(symbolId))
            {
                return m_symbols[symbolId];
            }
            else
            {
                return GetSpecificSymbol(symbolId);
            }
        }

        /// <summary>
        /// Expects m_symbols to be non-null, which GetSymbol ensures before calling it. Returns
        /// null when no row has the id or the row cannot be converted, and in that case nothing is
        /// cached.
        /// </summary>
        private Symbol GetSpecificSymbol(int symbolId)
        {
            var query = Query.SelectAllFrom(KnownTables.Symbol)
                             .Where(Condition.Equal(KnownFields.Symbol.Id, symbolId));
            var table = QueryExecuter.ExecuteDataTable(query);

            Symbol symbol = null;
            if (table.Rows.Count > 0)
            {
                symbol = DataRowToSymbol(table.Rows[0]);
            }

            if (symbol != null)
            {
                m_symbols.Add(symbol.Id, symbol);
            }

            return symbol;
        }

        /// <summary>
        /// Returns the group with that id, or null when there is none. Active is true only when the
        /// column equals 1. A null ParameterId becomes an empty string through DBNull.ToString,
        /// fails TryParse, and leaves the parameter null.
        /// </summary>
        public SymbolGroup GetGroup(int groupId)
        {
            var query = Query.SelectAllFrom(KnownTables.SymbolGroup)
                             .Where(Condition.Equal(KnownFields.SymbolGroup.Id, groupId));
            var dt = QueryExecuter.ExecuteDataTable(query);

            foreach (DataRow dr in dt.Rows)
            {
                bool active = false;
                if (Convert.ToInt32(dr["Active"]) == 1) { active = true; }

                IParameter param = null;
                int paramId;
                if (int.TryParse(dr["ParameterId"]?.ToString(), out paramId))
                {
                    param = ChemicalServices.Parameters.GetParameter(paramId);
                }
                return new SymbolGroup(Convert.ToInt32(dr["Id"]), dr["Name"].ToString(), active, param);
            }

            return null;
        }

        /// <summary>
        /// Lists every group, first adding the default group and symbol if symbol 1 is missing, so
        /// the default group appears even in a new project.
        /// </summary>
        public List<SymbolGroup> GetGroups()
        {
            var groups = new List<SymbolGroup>();

            //see if default symbol group is added
            var query = Query.SelectAllFrom(KnownTables.Symbol)
                             .Where(Condition.Equal(KnownFields.Symbol.Id, 1));
            var table = QueryExecuter.ExecuteDataTable(query);
            if (table.Rows.Count == 0)
            {
                AddDefaultSymbol();
            }

            query = Query.SelectAllFrom(KnownTables.SymbolGroup);
            var dtAll = QueryExecuter.ExecuteDataTable(query);

            foreach (DataRow dr in dtAll.Rows)
            {
                bool active = false;
                if (Convert.ToInt32(dr["Active"]) == 1) { active = true; }

                IParameter param = null;
                int paramId;
                if (int.TryParse(dr["ParameterId"]?.ToString(), out paramId))
                {
                    param = ChemicalServices.Parameters.GetParameter(paramId);
                }

                SymbolGroup sg = new SymbolGroup(Convert.ToInt32(dr["Id"]), dr["Name"].ToString(), active, param);
                groups.Add(sg);
            }

            return groups;
        }

        /// <summary>
        /// Uses the first group whose Active flag is nonzero. With no active group, it falls back
        /// to a group id of -1 and returns the symbols whose group id is -1.
        /// </summary>
        public DataTable GetActiveGroupSymbols()
        {
            //now get the active symbol group and return
            //but there can only be one active group
            var query = Query.SelectAllFrom(KnownTables.SymbolGroup)
                             .Where(Condition.NotEqual(KnownFields.SymbolGroup.Active, 0));
            var dtActiveGroups = QueryExecuter.ExecuteDataTable(query);
            var sg = new SymbolGroup(-1, "doesn't matter", true);

            if (dtActiveGroups.Rows.Count > 0)
            {
                sg = new SymbolGroup(Convert.ToInt32(dtActiveGroups.Rows[0]["Id"]), "doesn't matter", true);
            }

            return GetSymbolsByGroup(sg);
        }

        /// <summary>
        /// Adds a Preview column with each symbol's rendered image. Rows that fail to convert keep
        /// an empty preview. AcceptChanges marks the rows unchanged, so the added previews are not
        /// reported as edits when the table is saved back.
        /// </summary>
        public DataTable GetSymbolsByGroup(SymbolGroup group)
        {
            var query = Query.SelectAllFrom(KnownTables.Symbol)
                             .Where(Condition.Equal(KnownFields.Symbol.GroupId, group.Id));

            DataTable dt = QueryExecuter.ExecuteDataTable(query);
            dt.Columns.Add("Preview", typeof(Image));
            foreach (DataRow dr in dt.Rows)
            {
                var symbol = DataRowToSymbol(dr);
                if (symbol != null)
                {
                    dr["Preview"] = symbol.GetImage();
                }
            }
            dt.AcceptChanges();

            return dt;
        }

        /// <summary>
        /// Gives an empty list for a null group. Rows that cannot be converted are left out.
        /// </summary>
        public List<Symbol> GetGroupSymbols(SymbolGroup group)
        {
            if (group == null)
            {
                return new List<Symbol>();
            }

            var query = Query.SelectAllFrom(KnownTables.Symbol)
                             .Where(Condition.Equal(KnownFields.Symbol.GroupId, group.Id));

            var dt = QueryExecuter.ExecuteDataTable(query);
            var symbols = new List<Symbol>();
            foreach (DataRow dr in dt.Rows)
            {
                var symbol = DataRowToSymbol(dr);
                if (symbol != null)
                {
                    symbols.Add(symbol);
                }
            }

            return symbols;
        }

        /// <summary>
        /// Adds the default symbol first when any sample has a null symbol id. It then resolves
        /// each symbol row found by GetSymbolsInUseData through GetSymbol, reading the first column
        /// as the symbol id, so those lookups also fill the cache.
        /// </summary>
        public List<Symbol> GetSymbolsInUse()
        {
            var dt = GetSymbolsInUseData();
            var symbols = new List<Symbol>();
            var nullQuery = Query.Select(Function.Count(CoreFields.Sample.Id))
                                 .Where(Condition.Null(CoreFields.Sample.Symbol));
            int nullCount;
            if (int.TryParse(QueryExecuter.ExecuteScalar(nullQuery)?.ToString(), out nullCount) && nullCount > 0)
            {
                symbols.Add(GetDefaultSymbol());
            }
            foreach (DataRow dr in dt.Rows)
            {
                symbols.Add(GetSymbol(Convert.ToInt32(dr[0])));
            }

            return symbols;
        }

        /// <summary>
        /// Selects the symbol rows whose id appears among the distinct symbol ids stored on
        /// samples.
        /// </summary>
        public DataTable GetSymbolsInUseData()
        {
            //use a select distinct query to get all symbols in use
            var query = Query.SelectAllFrom(KnownTables.Symbol)
                             .Where(
                                Condition.In(KnownFields.Symbol.Id, 
                                    Query.SelectDistinct(CoreFields.Sample.Symbol))
                             );
            return QueryExecuter.ExecuteDataTable(query);
        }

        /// <summary>
        /// True when at least one group has exactly this name.
        /// </summary>
        public bool SymbolGroupNameAlreadyExists(string groupName)
        {
            Query query = Query.Select(Function.Count(KnownFields.SymbolGroup.Id))
                               .Where(Condition.Equal(KnownFields.SymbolGroup.Name, groupName));
            var sId = QueryExecuter.ExecuteScalar(query);
            int id;
            if (int.TryParse(sId?.ToString(), out id) && id > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the group linked to the parameter, then one symbol per value tuple, with shapes
        /// assigned in turn.
        /// </summary>
        public SymbolGroup CreateSymbolGroup(string groupName, IParameter parameter, IList<Tuple<string, string, string>> values)
        {
            SymbolGroup sg = CreateSymbolGroup(groupName, parameter);
            AddSymbols(sg, values);
            return sg;
        }

        /// <summary>
        /// Creates a group with no parameter and symbolCount random symbols labelled from the
        /// SeriesX resource with a 1-based index, so i = 0 is formatted with 1. A count of zero or
        /// less creates an empty group.
        /// </summary>
        public SymbolGroup CreateSymbolGroup(string groupName, int symbolCount)
        {
            var sg = CreateSymbolGroup(groupName, null);

            var shapes = Shapes.GetAll();
            for (int i = 0; i < symbolCount; ++i)
            {
                var shape = shapes[i % shapes.Count];
                string text = string.Format(Resources.SeriesX, i + 1);
                AddSymbol(Symbol.Random(shape, text, null, null), sg.Id);
            }

            return sg;
        }

        /// <summary>
        /// Inserts a new inactive group and returns it with its stored id. The name check comes
        /// first because the id is then read back by name. A duplicate name would make that lookup
        /// ambiguous, so it throws instead. A parameter of null stores a null ParameterId.
        /// </summary>
        private SymbolGroup CreateSymbolGroup(string groupName, IParameter parameter)
        {
            if (SymbolGroupNameAlreadyExists(groupName))
            {
                throw new InvalidOperationException("A symbol group named '" + groupName + "' already exists");
            }

            var fields = new Field[3] { KnownFields.SymbolGroup.Name, KnownFields.SymbolGroup.ParameterId, KnownFields.SymbolGroup.Active };
            object[] vals;
            if (parameter == null)
            {
                vals = new object[3] { groupName, null, false };
            }
            else
            {
                vals = new object[3] { groupName, parameter.Id, false };
            }

            //symbol group insert
            var query = Query.Insert(fields, vals);
            int count = QueryExecuter.ExecuteNonQuery(query);
            if (count == 0)
            {
                throw new Exception("Symbol group not created");
            }

            query = Query.Select(KnownFields.SymbolGroup.Id)
                         .Where(Condition.Equal(KnownFields.SymbolGroup.Name, groupName));
            var sGId = QueryExecuter.ExecuteScalar(query);
            int id;
            // Throws if the read-back gives no value that parses as an integer.
            if (!int.TryParse(sGId?.ToString(), out id))
            {
                throw new Exception("How come it didn't find it?");
            }

            return new SymbolGroup(id, groupName, false, parameter);
        }

        /// <summary>
        /// Clearing the caches makes the next GetSymbol, GetDefaultSymbol and GetActiveSymbol calls
        /// read the data of the project that is opened next, instead of keeping symbols from the
        /// closed one.
        /// </summary>
        protected override void OnProjectClosed()
        {
            try
            {
                // Drops the symbol cache when a project closes, together with the cached default
                // and active symbols.
                m_symbols = null;
                m_default = null;
                m_activeSymbol = null;
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }
        }

        #endregion Public Methods
    }
}

/*
 * Stores a project's plotting symbols in the database and assigns one to each sample. Each symbol
 * group is tied to one of two sources. A parameter-linked group matches each symbol's Value1 and
 * Value2 as a date range, a number range or a string against a sample, station or measured value.
 * A group without a parameter takes its assignments from SymbolSample rows. Applying a group
 * writes symbol Ids into Sample.Symbol; symbol 1 in group 1 is the default, and several lookups
 * recreate it when it is missing. GetSymbolQuery builds the same assignment as a read-only union
 * query. Symbols of the active group, the default symbol and the active plot symbol are cached,
 * the caches are cleared when the project closes, and SymbolsUpdated reports changes.
 */
namespace GALMETRA.DataManagement.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Drawing;
    using System.Globalization;
    using GALMETRA.Common;
    using GALMETRA.DataManagement.Chemistry;
    using GALMETRA.DataManagement.Chemistry.Services;
    using GALMETRA.DataManagement.Core.Charts;
    using GALMETRA.DataManagement.Core.Data;
    using GALMETRA.DataManagement.Data;
    using Newtonsoft.Json;

    /// <summary>
    /// Implements the Symbol Service
    /// </summary>
    internal class SymbolService : DataService, ISymbolService
    {
        /// <summary>
        /// Project property name under which the active plot symbol is kept as JSON;
        /// GetActiveSymbol reads it and SaveActiveSymbol writes it.
        /// </summary>
        private static string ACTIVE_PLOT_SYMBOL_KEY = "ActivePlotSymbol";
        /// <summary>
        /// Symbols keyed by Id. RepopulateSymbols fills it with the active group's symbols and
        /// GetSpecificSymbol adds other symbols on demand, so it can also hold symbols of inactive
        /// groups until the next repopulate. Null until first filled and again after the project
        /// closes.
        /// </summary>
        private Dictionary<int, Symbol> m_symbols;
        /// <summary>
        /// Cached symbol with Id 1, loaded or created by GetDefaultSymbol and replaced when
        /// UpdateSymbols saves the default group.
        /// </summary>
        private Symbol m_default;
        /// <summary>
        /// Cached active plot symbol, filled lazily by GetActiveSymbol and replaced by
        /// SaveActiveSymbol.
        /// </summary>
        private ActiveSymbol m_activeSymbol;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolService"/> class.
        /// </summary>
        /// <param name="databaseAccessor">The database accessor.</param>
        public SymbolService(IDatabaseAccessor databaseAccessor) : base(databaseAccessor)
        {
        }

        /// <summary>
        /// Occurs when [symbols updated].
        /// </summary>
        public event EventHandler SymbolsUpdated;

        #region Private
        /// <summary>
        /// Adds one symbol per triple to the group, cycling through the shape list by index. With 4
        /// shapes and 6 triples, the shapes used are 0, 1, 2, 3, 0, 1. Item1, Item2 and Item3 go to
        /// Symbol.Random as they stand, and each symbol is inserted by its own query.
        /// </summary>
        private void AddSymbols(SymbolGroup group, IList<Tuple<string, string, string>> values)
        { 
            // The group supplies the GroupId for every insert and values supplies the count; an
            // empty values list adds nothing.
            if (group == null || values == null)
            {
                throw new ArgumentNullException("Neither parameter group or values can be null when adding symbols");
            }

            var shapes = Shapes.GetAll();
            for (int i = 0; i < values.Count; i++)
            {
                var shape = shapes[i % shapes.Count];
                var triple = values[i];
                AddSymbol(Symbol.Random(shape, triple.Item1, triple.Item2, triple.Item3), group.Id);
            }
        }

        /// <summary>
        /// Rebuilds the id cache from the active group's rows. Once a dictionary exists it is
        /// cleared rather than replaced, so the same instance stays in use. Rows that
        /// DataRowToSymbol cannot convert are left out, so one bad row does not stop the rest from
        /// loading.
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

            var table = this.GetActiveGroupSymbols();
            foreach (DataRow row in table.Rows)
            {
                var symbol = this.DataRowToSymbol(row);
                if (symbol != null)
                {
                    // Add throws on a duplicate key; the cache was emptied just above, so only two
                    // rows with the same Id in one result could trigger it.
                    m_symbols.Add(symbol.Id, symbol);
                }
            }
        }

        /// <summary>
        /// Makes the given group the only one whose Active flag is set.
        /// </summary>
        private void SetActiveSymbolGroup(SymbolGroup group)
        {
            // De-activate all symbol groups
            Query update = Query.Update(KnownFields.SymbolGroup.Active, false);
            // Clearing every flag before setting one keeps a single group active; running the two
            // updates the other way round would leave no group active.
            this.ExecuteNonQuery(update);

            // Activate this one
            update = Query.Update(KnownFields.SymbolGroup.Active, true)
                .Where(Condition.Equal(KnownFields.SymbolGroup.Id, group.Id));
            this.ExecuteNonQuery(update);
        }

        /// <summary>
        /// Maps a Symbol table row to a Symbol. Colours are stored as packed ARGB integers and
        /// rebuilt with Color.FromArgb, the inverse of the ToArgb calls used when inserting.
        /// Callers either skip a null result or store it as they get it.
        /// </summary>
        private Symbol DataRowToSymbol(DataRow row)
        {
            try
            {
                // ToString on a DBNull value gives an empty string, so null text columns become
                // empty strings. A DBNull in a numeric or colour column makes the Convert call
                // throw, which the catch below turns into null.
                var symbol = new Symbol()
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
                    LineThickness = Convert.ToSingle(row["LineThickness"])
                };

                return symbol;
            }
            catch (Exception ex)
            {
                // Logged and swallowed so that one malformed row yields null instead of aborting a
                // whole table load.
                Logger.LogException(ex, "Failed to convert data row to symbol");
                return null;
            }            
        }

        /// <summary>
        /// Inserts a symbol under groupId. No Id column is written, so the symbol's own Id property
        /// is not used here. The value array must stay in the same order as the field array,
        /// position by position, because each value is paired with the field at its index.
        /// </summary>
        private void AddSymbol(Symbol symbol, int groupId)
        {
            var insert = Query.Insert(new Field[]
                {
                    KnownFields.Symbol.GroupId,
                    KnownFields.Symbol.Label,
                    KnownFields.Symbol.Value1,
                    KnownFields.Symbol.Value2,
                    KnownFields.Symbol.FillColor,
                    KnownFields.Symbol.Shape,
                    KnownFields.Symbol.Size,
                    KnownFields.Symbol.OutlineColor,
                    KnownFields.Symbol.OutlineThickness,
                    KnownFields.Symbol.LineColor,
                    KnownFields.Symbol.LineStyle,
                    KnownFields.Symbol.LineThickness,
                },
                new object[]
                {
                    groupId, // GroupId
                    symbol.Label, // Label
                    symbol.Value1, // Value1
                    symbol.Value2, // Value2
                    symbol.FillColor.ToArgb(), // SymbolColor,
                    symbol.Shape, // Shape
                    symbol.Size, // SymbolSize
                    symbol.OutlineColor.ToArgb(), // OutlineColor
                    symbol.OutlineThickness, // OutlineThickness
                    symbol.LineColor.ToArgb(), // LineColor
                    symbol.LineStyle, // LineStyle
                    symbol.LineThickness // LineThickness
                });
            ExecuteNonQuery(insert);
        }

        /// <summary>
        /// Adds the default symbol group with id 1, marked active.
        /// </summary>
        private void InsertDefaultSymbolGroup()
        {
            // Group 1 owns symbol 1. Active is written as 1, the value that GetGroup and GetGroups
            // read as true.
            this.ExecuteNonQuery(Query.Insert(true, new Field[]
                {
                    KnownFields.SymbolGroup.Id,
                    KnownFields.SymbolGroup.Name,
                    KnownFields.SymbolGroup.Active
                },
                new object[]
                {
                    1,
                    Properties.Resources.DefaultSymbolGroup,
                    1
                }));
        }

        private void AddDefaultSymbol()
        {
            var query = Query.SelectAllFrom(KnownTables.SymbolGroup)
                .Where(Condition.Equal(KnownFields.SymbolGroup.Id, 1));

            var table = this.ExecuteDataTable(query);
            if (table.Rows.Count == 0)
            {
                this.InsertDefaultSymbolGroup();
            }

            var insert = Query.Insert(true, new Field[]
                {
                    KnownFields.Symbol.Id,
                    KnownFields.Symbol.GroupId,
                    KnownFields.Symbol.Label,
                    KnownFields.Symbol.Value1,
                    KnownFields.Symbol.Value2,
                    KnownFields.Symbol.FillColor,
                    KnownFields.Symbol.Shape,
                    KnownFields.Symbol.Size,
                    KnownFields.Symbol.OutlineColor,
                    KnownFields.Symbol.OutlineThickness,
                    KnownFields.Symbol.LineColor,
                    KnownFields.Symbol.LineStyle,
                    KnownFields.Symbol.LineThickness
                },
                new object[]
                {
                1, // Id
                1, // GroupId
                Properties.Resources.DefaultSymbolGroup, // 'Default',
                Properties.Resources.DefaultSymbolGroup, // 'Default',
                null, // null,
                Color.FromArgb(40, 40, 40).ToArgb(), // FillColor,
                "A", // 'A',
                10, // 10,
                Color.Black.ToArgb(), // OutlineColor
                1.0f, // OutlineThickness
                Color.Black.ToArgb(), // LineColor,
                0, // LineStyle
                1.0f // LineThickness (float)
                });

            ExecuteNonQuery(insert);
        }

        /// <summary>
        /// Assigns each symbol to the samples whose date field lies in the range given by Value1
        /// and Value2. Both dates parsed give an inclusive range, only Value2 gives an upper bound,
        /// only Value1 gives a lower bound, and neither logs a warning and skips the symbol.
        /// Symbols run in list order, so where ranges overlap a later symbol overwrites an earlier
        /// one. When only unassigned samples are targeted, the earliest matching symbol keeps the
        /// sample instead.
        /// </summary>
        private void ApplyDateTimeSampleParameterSymbols(List<Symbol> symbols, Field field, bool applyOnlyToUnassignedSamples)
        {
            foreach (var symbol in symbols)
            {
                Query update = Query.Update(KnownFields.Sample.Symbol, symbol.Id);
                // Limiting the update to a null Symbol lets ApplyMissingSymbols fill gaps without
                // touching samples that already have a symbol.
                if (applyOnlyToUnassignedSamples)
                {
                    update = update.Where(Condition.Null(KnownFields.Sample.Symbol));
                }

                // DateTime.TryParse uses the current culture, so bounds saved under another
                // culture may fail to parse here and fall through to the warning branch.
                if (DateTime.TryParse(symbol.Value1, out DateTime date1) && DateTime.TryParse(symbol.Value2, out DateTime date2))
                {
                    ExecuteNonQuery(update.Where(
                        Condition.And(
                            Condition.GreaterOrEqual(field, date1),
                            Condition.LessOrEqual(field, date2))));
                }
                else if (DateTime.TryParse(symbol.Value2, out date2))
                {
                    ExecuteNonQuery(update.Where(
                        Condition.LessOrEqual(field, date2)));
                }
                else if (DateTime.TryParse(symbol.Value1, out date1))
                {
                    ExecuteNonQuery(update.Where(
                        Condition.GreaterOrEqual(field, date1)));
                }
                else
                {
                    Logger.LogWarning($"Symbol '{symbol.Id}-{symbol.Label}' has invalid values ({symbol.Value1} and {symbol.Value2}");
                }
            }
        }

        /// <summary>
        /// Numeric ranges on a Sample field follow the same both / upper-only / lower-only rules as
        /// the date variant. Bounds are parsed as doubles in the current culture. For a decimal
        /// field the doubles are compared directly.
        /// </summary>
        private void ApplyNumericSampleParameterSymbols(List<Symbol> symbols, Field field, bool applyOnlyToUnassignedSamples)
        {
            // Declared outside the loop and assigned again in every branch that uses them.
            object val1, val2;
            foreach (var symbol in symbols)
            {
                Query update = Query.Update(KnownFields.Sample.Symbol, symbol.Id);
                if (applyOnlyToUnassignedSamples)
                {
                    update = update.Where(Condition.Null(KnownFields.Sample.Symbol));
                }

                if (Double.TryParse(symbol.Value1, out double d1) && Double.TryParse(symbol.Value2, out double d2))
                {
                    if (field.IsDecimal())
                    {
                        val1 = d1;
                        val2 = d2;
                    }
                    else
                    {
                        // Convert.ToInt64 rounds halves to even, so bounds "2.5" and "7.5" become
                        // 2 and 8 and the range on an integer field is 2 to 8 inclusive. A bound
                        // beyond the long range makes it throw OverflowException, which ends the
                        // whole loop.
                        val1 = Convert.ToInt64(d1);
                        val2 = Convert.ToInt64(d2);
                    }

                    ExecuteNonQuery(update.Where(
                        Condition.And(
                            Condition.GreaterOrEqual(field, val1),
                            Condition.LessOrEqual(field, val2))));
                }
                else if (!Double.TryParse(symbol.Value1, out d1) && Double.TryParse(symbol.Value2, out d2))
                {
                    if (field.IsDecimal())
                    {
                        val2 = d2;
                    }
                    else
                    {
                        val2 = Convert.ToInt64(d2);
                    }

                    ExecuteNonQuery(update.Where(
                        Condition.LessOrEqual(field, val2)));
                }
                else if (Double.TryParse(symbol.Value1, out d1) && !Double.TryParse(symbol.Value2, out d2))
                {
                    if (field.IsDecimal())
                    {
                        val1 = d1;
                    }
                    else
                    {
                        val1 = Convert.ToInt64(d1);
                    }

                    // Parse value1
                    ExecuteNonQuery(update.Where(
                        Condition.GreaterOrEqual(field, d1)));
                }
                else
                {
                    Logger.LogWarning($"Symbol '{symbol.Id}-{symbol.Label}' has invalid values ({symbol.Value1} and {symbol.Value2}");
                }
            }
        }

        /// <summary>
        /// Matches each symbol by exact equality on a Sample text field. The match text is Value1,
        /// or the Label when Value1 is null or whitespace. When that is null or empty too, the
        /// symbol claims samples whose field is null or empty. Example: a blank Value1 with Label
        /// "River" matches samples whose field equals "River".
        /// </summary>
        private void ApplyStringSampleParameterSymbols(List<Symbol> symbols, Field field, bool applyOnlyToUnassignedSamples)
        {
            foreach (var symbol in symbols)
            {
                Query update = Query.Update(KnownFields.Sample.Symbol, symbol.Id);
                if (applyOnlyToUnassignedSamples)
                {
                    update = update.Where(Condition.Null(KnownFields.Sample.Symbol));
                }

                var value = string.IsNullOrWhiteSpace(symbol.Value1) ? symbol.Label : symbol.Value1;
                if (string.IsNullOrEmpty(value))
                {
                    ExecuteNonQuery(update.Where(
                        Condition.Or(    
                            Condition.Null(field),
                            Condition.Equal(field, "")
                        )));
                }
                else
                {
                    ExecuteNonQuery(update.Where(
                        Condition.Equal(field, value)));
                }
            }
        }

        /// <summary>
        /// Uses the same date range rules as the Sample variant, but tests the condition on the
        /// Station table. A sample is updated when its StationId is among the Ids of stations whose
        /// field lies in the range.
        /// </summary>
        private void ApplyDateTimeStationParameterSymbols(List<Symbol> symbols, Field field, bool applyOnlyToUnassignedSamples)
        {
            foreach (var symbol in symbols)
            {
                Query update = Query.Update(KnownFields.Sample.Symbol, symbol.Id);
                if (applyOnlyToUnassignedSamples)
                {
                    update = update.Where(Condition.Null(KnownFields.Sample.Symbol));
                }

                if (DateTime.TryParse(symbol.Value1, out DateTime date1) && DateTime.TryParse(symbol.Value2, out DateTime date2))
                {
                    ExecuteNonQuery(update.Where(
                        Condition.In(KnownFields.Sample.StationId,
                            Query.Select(KnownFields.Station.Id)
                            .Where(
                                Condition.And(
                                    Condition.GreaterOrEqual(field, date1),
                                    Condition.LessOrEqual(field, date2))))));
                }
                else if (!DateTime.TryParse(symbol.Value1, out date1) && DateTime.TryParse(symbol.Value2, out date2))
                {
                    ExecuteNonQuery(update.Where(
                        Condition.In(KnownFields.Sample.StationId,
                            Query.Select(KnownFields.Station.Id)
                            .Where(Condition.LessOrEqual(field, date2)))));
                }
                else if (DateTime.TryParse(symbol.Value1, out date1) && !DateTime.TryParse(symbol.Value2, out date2))
                {
                    ExecuteNonQuery(update.Where(
                        Condition.In(KnownFields.Sample.StationId,
                            Query.Select(KnownFields.Station.Id)
                            .Where(Condition.GreaterOrEqual(field, date1)))));
                }
                else
                {
                    Logger.LogWarning($"Symbol '{symbol.Id}-{symbol.Label}' has invalid values ({symbol.Value1} and {symbol.Value2}");
                }
            }
        }

        /// <summary>
        /// Applies numeric ranges to a Station field, using the decimal or long bound handling of
        /// the Sample variant. A sample matches through its StationId, in the same way as the
        /// station date variant.
        /// </summary>
        private void ApplyNumericStationParameterSymbols(List<Symbol> symbols, Field field, bool applyOnlyToUnassignedSamples)
        {
            object val1, val2;
            foreach (var symbol in symbols)
            {
                Query update = Query.Update(KnownFields.Sample.Symbol, symbol.Id);
                if (applyOnlyToUnassignedSamples)
                {
                    update = update.Where(Condition.Null(KnownFields.Sample.Symbol));
                }

                if (Double.TryParse(symbol.Value1, out double d1) && Double.TryParse(symbol.Value2, out double d2))
                {
                    if (field.IsDecimal())
                    {
                        val1 = d1;
                        val2 = d2;
                    }
                    else
                    {
                        val1 = Convert.ToInt64(d1);
                        // The same round-half-to-even conversion applies as for Sample fields, so
                        // an integer station field compares against whole-number bounds.
                        val2 = Convert.ToInt64(d2);
                    }

                    ExecuteNonQuery(update.Where(
                        Condition.In(KnownFields.Sample.StationId,
                            Query.Select(KnownFields.Station.Id)
                            .Where(
                                Condition.And(
                                    Condition.GreaterOrEqual(field, val1),
                                    Condition.LessOrEqual(field, val2))))));
                }
                else if (!Double.TryParse(symbol.Value1, out d1) && Double.TryParse(symbol.Value2, out d2))
                {
                    if (field.IsDecimal())
                    {
                        val2 = d2;
                    }
                    else
                    {
                        val2 = Convert.ToInt64(d2);
                    }

                    ExecuteNonQuery(update.Where(
                            Condition.In(KnownFields.Sample.StationId,
                            Query.Select(KnownFields.Station.Id)
                            .Where(Condition.LessOrEqual(field, val2)))));
                }
                else if (Double.TryParse(symbol.Value1, out d1) && !Double.TryParse(symbol.Value2, out d2))
                {
                    if (field.IsDecimal())
                    {
                        val1 = d1;
                    }
                    else
                    {
                        val1 = Convert.ToInt64(d1);
                    }

                    // Parse value1
                    ExecuteNonQuery(update.Where(
                            Condition.In(KnownFields.Sample.StationId,
                            Query.Select(KnownFields.Station.Id)
                            .Where(Condition.GreaterOrEqual(field, d1)))));
                }
                else
                {
                    Logger.LogWarning($"Symbol '{symbol.Id}-{symbol.Label}' has invalid values ({symbol.Value1} and {symbol.Value2}");
                }
            }
        }

        /// <summary>
        /// Matches strings as the Sample variant does, but through the station. A sample takes the
        /// symbol when its station's field equals the match text, or, when the match text is empty,
        /// when that field is null or empty.
        /// </summary>
        private void ApplyStringStationParameterSymbols(List<Symbol> symbols, Field field, bool applyOnlyToUnassignedSamples)
        {
            foreach (var symbol in symbols)
            {
                Query update = Query.Update(KnownFields.Sample.Symbol, symbol.Id);
                if (applyOnlyToUnassignedSamples)
                {
                    update = update.Where(Condition.Null(KnownFields.Sample.Symbol));
                }

                var value = string.IsNullOrWhiteSpace(symbol.Value1) ? symbol.Label : symbol.Value1;
                if (string.IsNullOrEmpty(value))
                {
                    update = update.Where(
                        Condition.In(KnownFields.Sample.StationId,
                            Query.Select(KnownFields.Station.Id)
                            .Where(Condition.Or(
                                Condition.Null(field),
                                Condition.Equal(field, "")
                            ))));

                    this.ExecuteNonQuery(update);
                }
                else
                {
                    update = update.Where(
                        Condition.In(KnownFields.Sample.StationId,
                            Query.Select(KnownFields.Station.Id)
                            .Where(Condition.Equal(field, value))));

                    this.ExecuteNonQuery(update);
                }
            }
        }

        /// <summary>
        /// Assigns symbols by a measured parameter's analysis values. A sample qualifies when it
        /// has a SampleAnalysis row for this parameter Id whose Value lies in the symbol's range.
        /// Bounds are doubles parsed in the current culture, with the same both / upper-only /
        /// lower-only rules as the other numeric variants. A sample with several analyses of the
        /// parameter qualifies when any one of them is in range.
        /// </summary>
        private void ApplyNumericMeasuredParameterSymbols(List<Symbol> symbols, IParameter parameter, bool applyOnlyToUnassignedSamples)
        {
            foreach (var symbol in symbols)
            {
                Query update = Query.Update(KnownFields.Sample.Symbol, symbol.Id);
                if (applyOnlyToUnassignedSamples)
                {
                    update = update.Where(Condition.Null(KnownFields.Sample.Symbol));
                }

                if (Double.TryParse(symbol.Value1, out double d1) && Double.TryParse(symbol.Value2, out double d2))
                {
                    // The subquery picks the qualifying sample Ids, and the update keeps to the
                    // Sample table by testing its Id against that set.
                    update = update.Where(
                        Condition.In(KnownFields.Sample.Id,
                            Query.Select(KnownFields.SampleAnalysis.SampleId)
                            .Where(
                                Condition.And(
                                    Condition.Equal(KnownFields.SampleAnalysis.ParameterId, parameter.Id),
                                    Condition.GreaterOrEqual(KnownFields.SampleAnalysis.Value, d1),
                                    Condition.LessOrEqual(KnownFields.SampleAnalysis.Value, d2)))));

                    this.ExecuteNonQuery(update);
                }
                else if (!Double.TryParse(symbol.Value1, out d1) && Double.TryParse(symbol.Value2, out d2))
                {
                    update = update.Where(
                        Condition.In(KnownFields.Sample.Id,
                            Query.Select(KnownFields.SampleAnalysis.SampleId)
                            .Where(
                                Condition.And(
                                    Condition.Equal(KnownFields.SampleAnalysis.ParameterId, parameter.Id),
                                    Condition.LessOrEqual(KnownFields.SampleAnalysis.Value, d2)))));

                    this.ExecuteNonQuery(update);
                }
                else if (Double.TryParse(symbol.Value1, out d1) && !Double.TryParse(symbol.Value2, out d2))
                {
                    update = update.Where(
                        Condition.In(KnownFields.Sample.Id,
                            Query.Select(KnownFields.SampleAnalysis.SampleId)
                            .Where(
                                Condition.And(
                                    Condition.Equal(KnownFields.SampleAnalysis.ParameterId, parameter.Id),
                                    Condition.GreaterOrEqual(KnownFields.SampleAnalysis.Value, d1)))));

                    this.ExecuteNonQuery(update);
                }
                else
                {
                    Logger.LogWarning($"Symbol '{symbol.Id}-{symbol.Label}' has invalid values ({symbol.Value1} and {symbol.Value2}");
                }
            }
        }
        #endregion

        #region Public
        /// <summary>
        /// Gets the new symbols.
        /// </summary>
        /// <param name="newData">The new data.</param>
        /// <returns>DataTable.</returns>
        public DataTable GetNewSymbols(DataTable newData)
        {
            // Clone copies the symbol table's columns but no rows, so difference starts empty with
            // the same schema, Preview column included.
            var symbolData = GetActiveGroupSymbols();
            var difference = symbolData.Clone();
            SymbolGroup activeGroup = GetActiveSymbolGroup();
            // A group without a parameter has no value ranges to extend, so the empty table comes
            // back and no new symbols are proposed.
            if (activeGroup.Parameter == null)
            {
                return difference;
            }

            // Measured parameters keep the Single (SQL real) type, so their missing symbols are built as
            // numeric ranges.
            var dataType = DataType.Single;
            if (activeGroup.Parameter.Type == ParameterType.Station)
            {
                dataType = KnownTables.Station[activeGroup.Parameter.InternalName].DataType;
            }
            else if (activeGroup.Parameter.Type == ParameterType.Sample)
            {
                dataType = KnownTables.Sample[activeGroup.Parameter.InternalName].DataType;
            }

            // The field type picks which MissingSymbolCreator routine compares newData with the
            // existing symbols; every type that is neither String nor date/time goes to the
            // numeric routine.
            if (dataType == DataType.String)
            {
                return MissingSymbolCreator.GetMissingStringSymbols(activeGroup, newData, symbolData, difference);
            }
            else if (dataType.IsDateAndOrTime())
            {
                return MissingSymbolCreator.GetMissingDateTimeSymbols(activeGroup, newData, symbolData, difference);
            }
            else
            {
                return MissingSymbolCreator.GetMissingNumericSymbols(activeGroup, newData, symbolData, difference);
            }
        }

        /// <summary>
        /// Applies the symbol group.
        /// </summary>
        /// <param name="symbolGroup">The symbol group.</param>
        public void ApplySymbolGroup(SymbolGroup symbolGroup)
        {
            // The group is marked active before its symbols are written, so the RepopulateSymbols
            // at the end of ApplySymbols caches this group's symbols; reversing the two calls
            // would cache the previously active group.
            this.SetActiveSymbolGroup(symbolGroup);
            this.ApplySymbols(symbolGroup, false);
        }

        /// <summary>
        /// Gets the symbol query.
        /// </summary>
        /// <param name="symbolGroup">The symbol group.</param>
        /// <returns>Query.</returns>
        public Query GetSymbolQuery(SymbolGroup symbolGroup)
        {
            // Builds a query that returns one row per matched sample with its symbol Id, mirroring
            // ApplySymbols without writing anything. The default group maps every sample to the
            // constant symbol 1. A group without a parameter reads its pairs from SymbolSample,
            // limited to symbols that belong to the group.
            if (symbolGroup.IsDefault)
            {
                return Query.Select(       
                    KnownFields.Sample.Id,
                    new Constant(1) // Symbol Id
                );
            }
            else if (symbolGroup.Parameter == null)
            {
                // Check which rows has symbols defined
                return Query.Select(
                    KnownFields.Sample.Id,
                    KnownFields.SymbolSample.SymbolId)
                .LeftJoin(KnownTables.Sample, KnownTables.SymbolSample, Condition.Equal(KnownFields.Sample.Id, KnownFields.SymbolSample.SampleId))
                .Where(Condition.Equal(KnownFields.Sample.Id, KnownFields.SymbolSample.SampleId),
                        Condition.In(KnownFields.SymbolSample.SymbolId,
                        Query.Select(KnownFields.Symbol.Id)
                        .Where(
                            Condition.Equal(KnownFields.Symbol.GroupId, symbolGroup.Id))));
            }

            // For a parameter group, each symbol is reduced to a pair of bounds in dic, typed
            // after the field so that the comparisons match the column. A measured parameter
            // compares against SampleAnalysis.Value.
            var symbols = this.GetGroupSymbols(symbolGroup);
            var dic = new Dictionary<int, object[]>();
            Field field = null; 
            
            if (symbolGroup.Parameter.Type == ParameterType.Sample)
            {
                field = KnownTables.Sample.GetFieldByName(symbolGroup.Parameter.InternalName);
            }
            else if (symbolGroup.Parameter.Type == ParameterType.Station)
            {
                field = KnownTables.Station.GetFieldByName(symbolGroup.Parameter.InternalName);
            }
            else
            {
                field = KnownFields.SampleAnalysis.Value;
            }

            foreach (var symbol in symbols)
            {
                 // Date and numeric symbols enter dic only when both Value1 and Value2 parse, so a
                 // symbol with a single bound contributes no part to the union. An integer field
                 // needs whole numbers here: "2.5" fails Int64.TryParse and the symbol is dropped.
                 if (field.DataType.IsDateAndOrTime())
                {
                    if (DateTime.TryParse(symbol.Value1, out DateTime date1) && DateTime.TryParse(symbol.Value2, out DateTime date2))
                    {
                        dic.Add(symbol.Id, new object[] { date1, date2 });
                    }
                }
                else if (field.DataType.IsDecimal())
                {
                    if (Double.TryParse(symbol.Value1, out double d1) && Double.TryParse(symbol.Value2, out double d2))
                    {
                        dic.Add(symbol.Id, new object[] { d1, d2 });
                    }
                }
                else if (field.IsNumeric())
                {
                    if (Int64.TryParse(symbol.Value1, out Int64 i1) && Int64.TryParse(symbol.Value2, out Int64 i2))
                    {
                        dic.Add(symbol.Id, new object[] { i1, i2 });
                    }
                }
                else
                {
                    // String
                    var val1 = string.IsNullOrWhiteSpace(symbol.Value1) ? symbol.Label : symbol.Value1;
                    // The match text is stored twice so that every dic entry has the same two-slot
                    // shape; for strings only slot 0 is read.
                    dic.Add(symbol.Id, new object[] { val1, val1 });
                }
            }

            // One select per symbol in dic; their union is the result.
            var queries = new List<Query>();
            foreach (var key in dic.Keys)
            {
                // Each select tags its rows with that symbol's Id as a constant column named
                // Symbol.
                var query = Query.Select(
                            KnownFields.Sample.Id,
                            new Constant(key).As("Symbol"));

                // A Station field needs the station row joined by StationId. A measured value
                // needs the analysis rows joined by sample Id and filtered to this parameter.
                if (symbolGroup.Parameter.Type == ParameterType.Station)
                {
                    query.LeftJoin(KnownTables.Sample, KnownTables.Station, Condition.Equal(KnownFields.Sample.StationId, KnownFields.Station.Id));
                }
                else if (symbolGroup.Parameter.Type == ParameterType.Measured)
                {
                    query.LeftJoin(KnownTables.Sample, KnownTables.SampleAnalysis, Condition.Equal(KnownFields.Sample.Id, KnownFields.SampleAnalysis.SampleId))
                    .Where(Condition.Equal(KnownFields.SampleAnalysis.ParameterId, symbolGroup.Parameter.Id));
                }

                // For strings, a match text that is empty or whitespace selects samples whose
                // field is null or empty; any other text needs exact equality.
                if (field.DataType == DataType.String)
                {
                    var value = dic[key][0].ToString();
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        queries.Add(query.Where(Condition.Or(
                            Condition.Null(field),
                            Condition.Equal(field, ""))));
                    }
                    else
                    {
                        queries.Add(query.Where(Condition.Equal(field, value)));
                    }
                }
                else
                {
                    // A range excludes its lower bound only when that bound is another range's
                    // upper bound.
                    if (!dic.Any(other => other.Key != key && Equals(other.Value[1], dic[key][0])))
                    {
                        queries.Add(query.Where(
                            Condition.GreaterOrEqual(field, dic[key][0]),
                            Condition.LessOrEqual(field, dic[key][1])));
                    }
                    else
                    {
                        // A lower bound shared with another range's upper bound uses a strict
                        // greater-than, so a shared boundary such as 0-10 and 10-20 puts 10 only
                        // in the 0-10 symbol's query, not in both. Other ranges keep
                        // greater-or-equal so their lower bound is included.
                        queries.Add(query.Where(
                            Condition.Greater(field, dic[key][0]),
                            Condition.LessOrEqual(field, dic[key][1])));
                    }
                }
            }

            return Query.Union(queries.ToArray());
        }

        /// <summary>
        /// Writes the group's symbol Ids into Sample.Symbol. A full apply first resets every sample
        /// to symbol 1, so samples that match no symbol end up on the default. With
        /// applyOnlyToUnassignedSamples, nothing is reset and each parameter update is limited to
        /// samples whose Symbol is null. An exception for an unknown type or missing field is
        /// raised after the reset has run and skips the cache rebuild and the event.
        /// </summary>
        private void ApplySymbols(SymbolGroup symbolGroup, bool applyOnlyToUnassignedSamples)
        {
            if (!applyOnlyToUnassignedSamples)
            {
                // First Clear the Symbols
                Query update = Query.Update(KnownFields.Sample.Symbol, 1); // 1 is the Default Symbol
                this.ExecuteNonQuery(update);  
            }

            // The SymbolSample branches do not use applyOnlyToUnassignedSamples.
            // ApplyMissingSymbols passes true only for groups with a parameter, so these branches
            // always run as part of a full apply.
            if (symbolGroup.Parameter == null && this.DataProvider.DataProviderType == DataProviderType.SQLite)
            {
                // SQLite's UPDATE joins no second copy of its own table: each symbol of the group
                // is set on the samples SymbolSample gives it.
                foreach (var symbol in this.GetGroupSymbols(symbolGroup))
                {
                    this.ExecuteNonQuery(Query.Update(KnownFields.Sample.Symbol, symbol.Id)
                        .Where(Condition.In(KnownFields.Sample.Id, Query.Select(KnownFields.SymbolSample.SampleId)
                            .Where(Condition.Equal(KnownFields.SymbolSample.SymbolId, symbol.Id)))));
                }
            }
            else if (symbolGroup.Parameter == null)
            {
                // Working off of SymbolSample
                Query update = Query.Update(KnownFields.Sample.Symbol, KnownFields.SymbolSample.SymbolId)
                .LeftJoin(KnownTables.Sample, KnownTables.SymbolSample, Condition.Equal(KnownFields.Sample.Id, KnownFields.SymbolSample.SampleId))
                .Where(Condition.Equal(KnownFields.Sample.Id, KnownFields.SymbolSample.SampleId),
                       Condition.In(KnownFields.SymbolSample.SymbolId,
                       Query.Select(KnownFields.Symbol.Id)
                       .Where(Condition.Equal(KnownFields.Symbol.GroupId, symbolGroup.Id))));

                this.ExecuteNonQuery(update);
            } 
            else
            {
                // Dispatches by parameter type and, for Sample and Station, by field type. A
                // parameter whose InternalName is not a column of its table raises
                // InvalidOperationException, and any other field type raises
                // NotImplementedException.
                var symbols = this.GetGroupSymbols(symbolGroup);

                if (symbolGroup.Parameter.Type == ParameterType.Sample)
                {
                    // Check if Parameter.InternalName is a field on the Sample table
                    if (KnownTables.Sample.GetFieldByName(symbolGroup.Parameter.InternalName) != null)
                    {
                        var field = KnownTables.Sample.GetFieldByName(symbolGroup.Parameter.InternalName);
                        if (field.IsDateAndOrTime())
                        {
                            this.ApplyDateTimeSampleParameterSymbols(symbols, field, applyOnlyToUnassignedSamples);
                        }
                        else if (field.IsNumeric())
                        {
                            this.ApplyNumericSampleParameterSymbols(symbols, field, applyOnlyToUnassignedSamples);
                        }
                        else if (field.DataType == DataType.String)
                        {
                            this.ApplyStringSampleParameterSymbols(symbols, field, applyOnlyToUnassignedSamples);
                        }
                        else
                        {
                            throw new NotImplementedException($"Sorry, DataType '{field.DataType}' is Work still in progress. Try again in a later build");
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException($"Unable to apply symbol group '{symbolGroup.Name}'. Parameter '{symbolGroup.Parameter.InternalName}' is not a field on the Sample table");
                    }
                }
                else if (symbolGroup.Parameter.Type == ParameterType.Station)
                {
                    // Check if Parameter.InternalName is a field on the Station table
                    if (KnownTables.Station.GetFieldByName(symbolGroup.Parameter.InternalName) != null)
                    {
                        var field = KnownTables.Station.GetFieldByName(symbolGroup.Parameter.InternalName);
                        if (field.IsDateAndOrTime())
                        {
                            this.ApplyDateTimeStationParameterSymbols(symbols, field, applyOnlyToUnassignedSamples);
                        }
                        else if (field.IsNumeric())
                        {
                            this.ApplyNumericStationParameterSymbols(symbols, field, applyOnlyToUnassignedSamples);
                        }
                        else if (field.DataType == DataType.String)
                        {
                            this.ApplyStringStationParameterSymbols(symbols, field, applyOnlyToUnassignedSamples);
                        }
                        else
                        {
                            throw new NotImplementedException($"Sorry, DataType '{field.DataType}' is Work still in progress. Try again in a later build");
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException($"Unable to apply symbol group '{symbolGroup.Name}'. Parameter '{symbolGroup.Parameter.InternalName}' is not a field on the Station table");
                    }
                }
                else if (symbolGroup.Parameter.Type == ParameterType.Measured)
                {
                    ApplyNumericMeasuredParameterSymbols(symbols, symbolGroup.Parameter, applyOnlyToUnassignedSamples);
                }
                else
                {
                    throw new InvalidOperationException($"Parameter type '{symbolGroup.Parameter.Type}' not expected!");
                }
            }

            // The cache is rebuilt after the writes, so listeners of SymbolsUpdated that call
            // GetSymbol get the active group's current symbols.
            this.RepopulateSymbols();
            this.SymbolsUpdated?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Applies the missing symbols.
        /// </summary>
        /// <param name="assignDefault">if set to <c>true</c> [assign default].</param>
        public void ApplyMissingSymbols(bool assignDefault)
        {
            // Fills samples whose Symbol is null. With assignDefault, or for a group without a
            // parameter, all of them get the default symbol. Otherwise the active group's ranges
            // are applied to them alone, and samples that match no symbol stay null. Only the
            // ApplySymbols path rebuilds the cache and raises SymbolsUpdated.
            SymbolGroup group = GetActiveSymbolGroup();
            if (assignDefault || group.Parameter == null)
            {
                Symbol symbol = GetDefaultSymbol();
                Query update = Query.Update(KnownFields.Sample.Symbol, symbol.Id)
                    .Where(Condition.Null(KnownFields.Sample.Symbol));

                this.ExecuteNonQuery(update);
            }
            else
            {
                this.ApplySymbols(group, true);
            }
        }

        /// <summary>
        /// Deletes the symbol group
        /// </summary>
        /// <param name="symbolGroup">The symbol group to delete</param>
        /// <returns>Returns whether the symbol group was deleted from the database or not</returns>
        public bool DeleteSymbolGroup(SymbolGroup symbolGroup)
        {
            // This statement touches only the SymbolGroup table; the result is true when at least
            // one row was deleted. The cache is then rebuilt from whichever group is active
            // afterwards.
            var delete = Query.DeleteFrom(KnownTables.SymbolGroup)
                .Where(Condition.Equal(KnownFields.SymbolGroup.Id, symbolGroup.Id));
            var result = this.ExecuteNonQuery(delete);

            this.RepopulateSymbols();
            return result > 0;
        }

        /// <summary>
        /// Updates the symbols.
        /// </summary>
        /// <param name="symbolGroup">The symbol group containing the set of symbols.</param>
        /// <param name="dataTable">The data table being used to populate the data.</param>
        /// <returns>Always <c>true</c></returns>
        public bool UpdateSymbols(SymbolGroup symbolGroup, DataTable dataTable)
        {
            // The default group's table is saved whole, and its first row replaces the cached
            // default. This branch does not rebuild the id cache and does not raise
            // SymbolsUpdated.
            if (symbolGroup.IsDefault)
            {
                // Only one is allowed
                UpdateData(KnownTables.Symbol, dataTable);
                this.m_default = this.DataRowToSymbol(dataTable.Rows[0]);
            }
            else
            {
                // Get information on default symbol, it might be necessary
                Symbol defaultSymbol = GetDefaultSymbol();

                // Delete Rows
                var deleted = dataTable.GetChanges(DataRowState.Deleted);
                // GetChanges returns a copy, or null when no row is in that state. A deleted row's
                // values cannot be read, so RejectChanges on the copy restores them and makes Id
                // readable, while the caller's table keeps its deleted rows.
                if (deleted != null)
                {
                    deleted.RejectChanges();
                    foreach (DataRow row in deleted.Rows)
                    {
                        var id = Convert.ToInt32(row["Id"]);
                        // Attempt to delete
                        var delete = Query.DeleteFrom(KnownTables.Symbol)
                            .Where(Condition.Equal(KnownFields.Symbol.Id, id));
                        this.ExecuteNonQuery(delete);

                        // Update to remove usages
                        Query update = Query.Update(KnownFields.Sample.Symbol, defaultSymbol.Id)
                            .Where(Condition.Equal(KnownFields.Sample.Symbol, id));
                        // The delete runs first; samples that held the removed Id then move to the
                        // default symbol.
                        this.ExecuteNonQuery(update);
                    }
                }

                // Updated Rows
                var updated = dataTable.GetChanges(DataRowState.Modified);
                // Modified rows are saved as updates and added rows as inserts, in separate calls,
                // after the deletions.
                if (updated != null && updated.Rows.Count > 0)
                {
                    this.UpdateData(KnownTables.Symbol, updated);
                }

                // Added Rows
                var added = dataTable.GetChanges(DataRowState.Added);
                if (added != null && added.Rows.Count > 0)
                {
                    this.InsertData(KnownTables.Symbol, added);
                }

                this.RepopulateSymbols();
                this.SymbolsUpdated?.Invoke(this, new EventArgs());
            }           

            return true;
        }

        /// <summary>
        /// Updates the name of the symbol group.
        /// </summary>
        /// <param name="symbolGroup">The symbol group.</param>
        /// <param name="newName">The new Name</param>
        /// <returns><c>true</c> if succesful, <c>false</c> otherwise</returns>
        public bool UpdateSymbolGroupName(SymbolGroup symbolGroup, string newName)
        {
            // The result is true when the row with the group's Id was changed.
            Query update = Query.Update(KnownFields.SymbolGroup.Name, newName)
                .Where(Condition.Equal(KnownFields.SymbolGroup.Id, symbolGroup.Id));

            return this.ExecuteNonQuery(update) > 0;
        }

        /// <summary>
        /// Gets the default symbol.
        /// </summary>
        /// <returns>Symbol.</returns>
        public Symbol GetDefaultSymbol()
        {
            // Loads symbol 1 lazily. When the row is missing, AddDefaultSymbol inserts it and the
            // method calls itself to load it through the branch above. If the row exists but fails
            // to convert, null is cached and returned, and the next call queries the database
            // again.
            if (this.m_default == null)
            {
                var query = Query.SelectAllFrom(KnownTables.Symbol)
                    .Where(Condition.Equal(KnownFields.Symbol.Id, 1));

                var data = this.ExecuteDataTable(query);
                if (data.Rows.Count == 1)
                {
                    this.m_default = this.DataRowToSymbol(data.Rows[0]);
                }
                else
                {
                    this.AddDefaultSymbol();
                    this.m_default = this.GetDefaultSymbol();
                }
            }

            return this.m_default;
        }

        /// <summary>
        /// Returns the cached active plot symbol, reading it first from the project property as
        /// JSON. An empty property, or JSON that fails to deserialize, falls back to a new
        /// ActiveSymbol built around the default symbol. That fallback is cached but not written
        /// back to the project.
        /// </summary>
        public ActiveSymbol GetActiveSymbol()
        {
            if (this.m_activeSymbol == null)
            {
                // Attempt to find the one serialized in the project
                var symbol = GetProjectProperty(ACTIVE_PLOT_SYMBOL_KEY);
                if (!string.IsNullOrWhiteSpace(symbol))
                {
                    try
                    {
                        this.m_activeSymbol = JsonConvert.DeserializeObject<ActiveSymbol>(symbol);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex, "Failed to deserialize active plot symbol.");
                    }
                }

                // Create one from scratch
                if (this.m_activeSymbol == null)
                {
                    this.m_activeSymbol = new ActiveSymbol(this.GetDefaultSymbol());
                } 
            }

            return this.m_activeSymbol;
        }
        /// <summary>
        /// Serialization runs first, so if it throws, neither the stored property nor the cache
        /// changes. After storing the JSON, the given instance becomes the cache and SymbolsUpdated
        /// is raised.
        /// </summary>
        public void SaveActiveSymbol(ActiveSymbol symbol)
        {
            var symbolString = JsonConvert.SerializeObject(symbol);

            this.SetProjectProperty(ACTIVE_PLOT_SYMBOL_KEY, symbolString);
            this.m_activeSymbol = symbol;
            this.SymbolsUpdated?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Gets the symbol.
        /// </summary>
        /// <param name="symbolId">The symbol identifier.</param>
        /// <returns>Symbol.</returns>
        public Symbol GetSymbol(int symbolId)
        {
            // The cache is reloaded when it is null or empty. Ids outside the active group fall
            // through to GetSpecificSymbol, which caches them, so a second lookup of the same Id
            // is served from memory.
            if (this.m_symbols == null || this.m_symbols.Count == 0)
            {
                this.RepopulateSymbols();
            }

            if (this.m_symbols.ContainsKey(symbolId))
            {
                return this.m_symbols[symbolId];
            }
            else
            {
                return this.GetSpecificSymbol(symbolId);
            }
        }

        /// <summary>
        /// Gets the specific symbol.
        /// </summary>
        /// <param name="symbolId">
        /// The symbol identifier.
        /// </param>
        /// <returns>
        /// The <see cref="Symbol"/>.
        /// </returns>
        private Symbol GetSpecificSymbol(int symbolId)
        {
            // Reads one symbol by Id. It returns null when no row has that Id or the row fails to
            // convert, and only a found symbol is added to the cache. GetSymbol fills the cache
            // before calling this, so the dictionary already exists.
            var query = Query.SelectAllFrom(KnownTables.Symbol)
                .Where(Condition.Equal(KnownFields.Symbol.Id, symbolId));

            var table = this.ExecuteDataTable(query);
            Symbol symbol = null;
            if (table.Rows.Count > 0)
            {
                symbol = this.DataRowToSymbol(table.Rows[0]);
            }

            if (symbol != null)
            {
                this.m_symbols.Add(symbol.Id, symbol);
            }
            return symbol;
        }

        /// <summary>
        /// Gets the group.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>SymbolGroup.</returns>
        public SymbolGroup GetGroup(int groupId)
        {
            // Returns the group with this Id, or null when none exists. Active is true only for
            // the stored value 1. ParameterId is parsed from its text; a DBNull gives an empty
            // string, the parse fails and the group has no parameter.
            var query = Query.SelectAllFrom(KnownTables.SymbolGroup)
                .Where(Condition.Equal(KnownFields.SymbolGroup.Id, groupId));

            var table = this.ExecuteDataTable(query);
            foreach (DataRow row in table.Rows)
            {
                var active = false;
                if (Convert.ToInt32(row["Active"]) == 1)
                {
                    active = true;
                }

                 IParameter parameter = null;
                if (int.TryParse(row["ParameterId"]?.ToString(), out var parameterId))
                {
                    parameter = ChemicalServices.Parameters.GetParameter(parameterId);
                }

                // Should only execute once
                return new SymbolGroup(Convert.ToInt32(row["Id"]), row["Name"].ToString(), active, parameter);
            }

            return null;
        }

        /// <summary>
        /// Gets the groups.
        /// </summary>
        /// <returns>List&lt;SymbolGroup&gt;.</returns>
        public List<SymbolGroup> GetGroups()
        {
            // Lists every group. When symbol 1 is missing it is created first, together with group
            // 1 if that is missing too, so a project without symbol 1 gets the default group
            // before the list is read.
            var groups = new List<SymbolGroup>();

            // Lets check that we have a default symbol type
            var query = Query.SelectAllFrom(KnownTables.Symbol)
                .Where(Condition.Equal(KnownFields.Symbol.Id, 1));

            var data = this.ExecuteDataTable(query);
            if (data.Rows.Count == 0)
            {
                this.AddDefaultSymbol();
            }

            query = Query.SelectAllFrom(KnownTables.SymbolGroup);
            var table = this.ExecuteDataTable(query);
            // Each group is built the same way as in GetGroup: Active true only for the stored
            // value 1, and a parameter only when ParameterId parses as an int.
            foreach (DataRow row in table.Rows)
            {
                var active = false;
                if (Convert.ToInt32(row["Active"]) == 1)
                {
                    active = true;
                }

                IParameter parameter = null;
                if (int.TryParse(row["ParameterId"]?.ToString(), out var parameterId))
                {
                    parameter = ChemicalServices.Parameters.GetParameter(parameterId);
                }

                var group = new SymbolGroup(Convert.ToInt32(row["Id"]), row["Name"].ToString(), active, parameter);
                groups.Add(group);
            }

            return groups;
        }

        /// <summary>
        /// Gets the symbols of the active symbol group
        /// </summary>
        /// <returns>A table of the symbols in the active group.</returns>
        public DataTable GetActiveGroupSymbols()
        {
            // Do we have an active group?
            var query = Query.SelectAllFrom(KnownTables.SymbolGroup)
                .Where(Condition.NotEqual(KnownFields.SymbolGroup.Active, 0));

            // Selects the groups whose Active flag is non-zero and uses the first one. The
            // placeholders only carry an Id, and GetSymbolsByGroup reads nothing else. With no
            // active group, the symbol query asks for GroupId -1.
            var table = this.ExecuteDataTable(query);
            var activeGroup = new SymbolGroup(-1, "doesn't matter", true);
            if (table.Rows.Count > 0)
            {
                activeGroup = new SymbolGroup(Convert.ToInt32(table.Rows[0]["Id"]), "doesn't matter", true);
            }

            return GetSymbolsByGroup(activeGroup);
        }

        /// <summary>
        /// Gets the symbols in the specified grouo
        /// </summary>
        /// <param name="group">The specified GROUP.</param>
        /// <returns>Returns the list of symbols</returns>
        public DataTable GetSymbolsByGroup(SymbolGroup group)
        {
            // Returns the group's Symbol rows plus a Preview column holding each symbol's image. A
            // row that fails to convert keeps DBNull in Preview.
            var query = Query.SelectAllFrom(KnownTables.Symbol)
                .Where(Condition.Equal(KnownFields.Symbol.GroupId, group.Id));

            var table = this.ExecuteDataTable(query);
            table.Columns.Add("Preview", typeof(Image));
            foreach (DataRow row in table.Rows)
            {
                var symbol = this.DataRowToSymbol(row);
                if (symbol != null)
                {
                    row["Preview"] = symbol.GetImage();
                }
            }

            // Accepting the changes makes the Preview assignments part of the original state, so a
            // caller that edits this table and later calls GetChanges sees only its own edits as
            // Modified.
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// Gets the group symbols.
        /// </summary>
        /// <param name="group">The specified group.</param>
        /// <returns>Returns the symbols of the group, or an empty list when no group is given</returns>
        public List<Symbol> GetGroupSymbols(SymbolGroup group)
        {
            // Runs the same query as GetSymbolsByGroup but returns Symbol objects, dropping rows
            // that fail to convert, and draws no previews.
            if (group == null)
            {
                return new List<Symbol>();
            }

            var table = this.ExecuteDataTable(Query.SelectAllFrom(KnownTables.Symbol)
                .Where(Condition.Equal(KnownFields.Symbol.GroupId, group.Id)));
            var symbols = new List<Symbol>();
            foreach (DataRow row in table.Rows)
            {
                var symbol = this.DataRowToSymbol(row);
                if (symbol != null)
                {
                    symbols.Add(symbol);
                }
            }

            return symbols;
        }

        /// <summary>
        /// Gets the symbols in use
        /// </summary>
        /// <returns>A list of symbols in use</returns>
        public List<Symbol> GetSymbolsInUse()
        {
            // Collects the symbols that samples currently reference. The default symbol comes
            // first when any sample has no symbol. Each in-use row is then resolved through
            // GetSymbol, which serves cached symbols and queries the rest.
            var table = this.GetSymbolsInUseData();
            var symbols = new List<Symbol>();
            // The query above lists symbol rows only, so samples without a symbol are counted here.
            var nullQuery = Query.Select(Function.Count(KnownFields.Sample.Id))
                .Where(Condition.Null(KnownFields.Sample.Symbol));
            // A count that is null or does not parse as an int is treated as meaning no unassigned
            // samples.
            if (int.TryParse(this.ExecuteScalar(nullQuery)?.ToString(), out var nullCount) && nullCount > 0)
            {
                symbols.Add(this.GetDefaultSymbol());
            }

            foreach (DataRow row in table.Rows)
            {
                symbols.Add(this.GetSymbol(Convert.ToInt32(row[0])));
            }

            return symbols;
        }

        /// <summary>
        /// Gets the symbols in use data.
        /// </summary>
        /// <returns>DataTable.</returns>
        public DataTable GetSymbolsInUseData()
        {
            // A null in Sample.Symbol matches no Id in the IN test, so unassigned samples add no
            // row here.
            var query = Query.SelectAllFrom(KnownTables.Symbol)
                .Where(Condition.In(KnownFields.Symbol.Id,
                Query.SelectDistinct(KnownFields.Sample.Symbol)));

            return this.ExecuteDataTable(query);
        }

        /// <summary>
        /// Symbol group name already exists
        /// </summary>
        /// <param name="groupName">The group name</param>
        /// <returns>Returns whether a symbol group already exists with the specified name</returns>
        public bool SymbolGroupNameAlreadyExists(string groupName)
        {
            // Check that it doesn't already exist
            var query = Query.Select(Function.Count(KnownFields.SymbolGroup.Id))
                .Where(Condition.Equal(KnownFields.SymbolGroup.Name, groupName));
            // A null scalar, or one that does not parse, counts as no existing group with that
            // name.
            if (!int.TryParse(this.ExecuteScalar(query)?.ToString(), out var count) || count <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the symbol group.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="parameter"></param>
        /// <param name="values"></param>
        /// <returns>Returns the symbol group</returns>
        public SymbolGroup CreateSymbolGroup(string groupName, IParameter parameter, IList<Tuple<string, string, string>> values)
        {
            // The group row is inserted inactive first so that its Id is known, then one symbol is
            // added per triple. A name clash throws before anything is written, whereas a null
            // values list throws only after the group row exists.
            var group = this.CreateSymbolGroup(groupName, parameter);
            this.AddSymbols(group, values);
            return group;
        }

        /// <summary>
        /// Creates the symbol group.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="symbolCount">The symbol count.</param>
        /// <returns>Returns the symbol group</returns>
        public SymbolGroup CreateSymbolGroup(string groupName, int symbolCount)
        {
            // Creates a group without a parameter and fills it with symbolCount random symbols.
            // Each is named from the SeriesX resource with a 1-based number, and the shapes cycle
            // as in AddSymbols. A count of zero or less leaves the group empty.
            var group = this.CreateSymbolGroup(groupName, (IParameter)null);

            var shapes = Shapes.GetAll();
            for (int i = 0; i < symbolCount; i++)
            {
                var shape = shapes[i % shapes.Count];
                var name = string.Format(Properties.Resources.SeriesX, i + 1);

                this.AddSymbol(Symbol.Random(shape, name, null, null), group.Id);
            }

            return group;
        }

        /// <summary>
        /// Gets the active symbol group.
        /// </summary>
        /// <returns>SymbolGroup.</returns>
        public SymbolGroup GetActiveSymbolGroup()
        {
            // Check we have a default symbol
            var query = Query.SelectAllFrom(KnownTables.Symbol)
                .Where(Condition.Equal(KnownFields.Symbol.Id, 1));

            // Finds the active group and repairs missing data as it goes. Symbol 1 is recreated if
            // absent. When no group is flagged active, the group that owns symbol 1 is used, and
            // group 1 is inserted as active if that group is gone too. The result always carries
            // Active true; a fallback group that already existed keeps its stored flag.
            var table = this.ExecuteDataTable(query);
            if (table.Rows.Count == 0)
            {
                this.AddDefaultSymbol();
            }

            // Grab the active symbol group
            query = Query.SelectAllFrom(KnownTables.SymbolGroup)
                .Where(Condition.NotEqual(KnownFields.SymbolGroup.Active, new Constant(0)));

            table = this.ExecuteDataTable(query);
            if (table.Rows.Count == 0)
            {
                table = this.ExecuteDataTable(Query.SelectAllFrom(KnownTables.SymbolGroup)
                    .Where(Condition.In(KnownFields.SymbolGroup.Id, Query.Select(KnownFields.Symbol.GroupId)
                        .Where(Condition.Equal(KnownFields.Symbol.Id, 1)))));

                if (table.Rows.Count == 0)
                {
                    // The default group that owns symbol 1 is missing, so restore it as active
                    this.InsertDefaultSymbolGroup();
                    table = this.ExecuteDataTable(Query.SelectAllFrom(KnownTables.SymbolGroup)
                        .Where(Condition.Equal(KnownFields.SymbolGroup.Id, 1)));
                }
            }

            // Should only execute once
            SymbolGroup group = null;
            // With several active groups each row overwrites group, so the last row returned wins.
            foreach (DataRow row in table.Rows)
            {
                IParameter parameter = null;
                if (int.TryParse(row["ParameterId"]?.ToString(), out var parameterId))
                {
                    parameter = ChemicalServices.Parameters.GetParameter(parameterId);
                }

                group = new SymbolGroup(Convert.ToInt32(row["Id"]), row["Name"].ToString(), true, parameter);
            }

            // The group is built with Active set to true, so this check never runs
            // SetActiveSymbolGroup.
            if (!group.Active)
            {
                this.SetActiveSymbolGroup(group);
            }

            return group;
        }

        /// <summary>
        /// Create and adds a new symbol group
        /// </summary>
        /// <returns>Returns the newly added symbol group</returns>
        private SymbolGroup CreateSymbolGroup(string groupName, IParameter parameter)
        {
            // Check that it doesn't already exist
            if (this.SymbolGroupNameAlreadyExists(groupName))
            {
                throw new InvalidOperationException("A symbol group named '" + groupName + "' already exists");
            }

            // The group is inserted inactive, with a null ParameterId when no parameter is given,
            // and its Id is then read back by name. That lookup relies on names being unique,
            // which the check above enforces for groups made through this method.
            var fields = new Field[] { KnownFields.SymbolGroup.Name, KnownFields.SymbolGroup.ParameterId, KnownFields.SymbolGroup.Active };

            object[] values;
            if (parameter == null)
            {
                values = new object[] { groupName, null, false };
            }
            else
            {
                values = new object[] { groupName, parameter.Id, false };
            }

            if (this.ExecuteNonQuery(Query.Insert(fields, values)) == 0)
            {
                throw new Exception("Symbol group not created");
            }

            // Get the results
            var query = Query.Select(KnownFields.SymbolGroup.Id)
                .Where(Condition.Equal(KnownFields.SymbolGroup.Name, groupName));


            if (!int.TryParse(this.ExecuteScalar(query)?.ToString(), out var groupId))
            {
                throw new Exception("How come it didn't find it?");
            }

            return new SymbolGroup(groupId, groupName, false, parameter);
        }

        /// <summary>
        /// Rewrites the stored bounds of parameter-linked symbols as culture-independent text. For
        /// a Single field, a bound that fails an invariant-culture parse but parses in the current
        /// culture is rewritten as an invariant double string. For a DateTime field, a bound that
        /// is not already a long is parsed as a date in the current culture and replaced by its
        /// Ticks as text. Rows that need no change are not added for writing.
        /// </summary>
        private void InternationalizeSymbolRangeValues()
        {
            // Convert Date / Range symbol values from the system culture to the invariant culture

            // get only symbols with a known symbol group parameter
            var query = Query.Select(KnownFields.Symbol.Id,
                KnownFields.Symbol.Value1,
                KnownFields.Symbol.Value2,
                KnownFields.SymbolGroup.ParameterId)
                .LeftJoin(KnownTables.SymbolGroup, Condition.Equal(KnownFields.Symbol.GroupId, KnownFields.SymbolGroup.Id))
                .Where(Condition.NotNull(KnownFields.SymbolGroup.ParameterId));

            var table = this.ExecuteDataTable(query);
            var updateTable = new DataTable();

            updateTable.Columns.Add("Id", typeof(int));
            updateTable.Columns.Add("Value1", typeof(string));
            updateTable.Columns.Add("Value2", typeof(string));

            // process each symbol
            foreach (DataRow row in table.Rows)
            {
                // Measured parameters, like any type other than Station or Sample, keep Single
                // here, so their bounds take the numeric path.
                var parameter = ChemicalServices.Parameters.GetParameter(Convert.ToInt32(row["ParameterId"]));
                var dataType = DataType.Single;

                // determine field type
                if (parameter.Type == ParameterType.Station)
                {
                    dataType = KnownTables.Station[parameter.InternalName].DataType;
                }
                else if (parameter.Type == ParameterType.Sample)
                {
                    dataType = KnownTables.Sample[parameter.InternalName].DataType;
                }

                // Only Single and DateTime fields are handled; bounds on fields of any other type
                // are left as stored.
                if (dataType == DataType.Single)
                {
                    // check if we need to convert
                    var valueNeedsConversion = false;
                    var value1 = double.NaN;
                    {
                        if (!double.TryParse(row["Value1"].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value1))
                        {
                            // Probably the system culture
                            if (double.TryParse(row["Value1"].ToString(), out value1))
                            {
                                valueNeedsConversion = true;
                            }
                        }
                    }

                    var value2 = double.NaN;
                    // A DBNull Value2 is not parsed, so value2 keeps its NaN start value.
                    if (row["Value2"] != DBNull.Value)
                    {
                        if (!double.TryParse(row["Value2"].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value2))
                        {
                            // Probably the system culture
                            if (double.TryParse(row["Value2"].ToString(), out value2))
                            {
                                valueNeedsConversion = true;
                            }
                        }
                    }

                    // convert values to the invariant culture
                    if (valueNeedsConversion)
                    {
                        updateTable.Rows.Add(row["Id"], value1.ToString(CultureInfo.InvariantCulture), value2.ToString(CultureInfo.InvariantCulture));
                    }
                }
                else if (dataType == DataType.DateTime)
                {
                    var valueNeedsConversion = false;

                    var value1 = 0L;
                    {
                        if (!long.TryParse(row["Value1"].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value1))
                        {
                            // data was probably stored as a date in the system culture
                            if (DateTime.TryParse(row["Value1"].ToString(), out var dateValue))
                            {
                                // Ticks is a DateTime's count of 100-nanosecond intervals. Stored
                                // as text, that whole number passes the long test above on later
                                // runs, so a converted row is not converted again.
                                value1 = dateValue.Ticks;
                                valueNeedsConversion = true;
                            }
                        }
                    }

                    var value2 = 0L;
                    {
                        if (!long.TryParse(row["Value2"].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value2))
                        {
                            // data was probably stored as a date in the system culture
                            if (DateTime.TryParse(row["Value2"].ToString(), out var dateValue))
                            {
                                value2 = dateValue.Ticks;
                                valueNeedsConversion = true;
                            }
                        }
                    }

                    // convert values to ticks in the invariant culture
                    if (valueNeedsConversion)
                    {
                        updateTable.Rows.Add(row["Id"], value1.ToString(CultureInfo.InvariantCulture), value2.ToString(CultureInfo.InvariantCulture));
                    }
                }

                // only update symobls which need it
                if (updateTable.Rows.Count > 0)
                {
                    UpdateData(KnownTables.Symbol, updateTable);
                }
            }
        }
        #endregion
        #region Events Handlers

        /// <summary>
        /// Resets the caches; any exception raised while the fields are reset is logged rather than
        /// propagated.
        /// </summary>
        protected override void OnProjectClosed()
        {
            try
            {
                // Clearing the cache makes the next GetSymbol reload from the newly opened
                // project's store. The cached default and active symbol are cleared as well.
                this.m_symbols = null;
                this.m_default = null;
                this.m_activeSymbol = null;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Nothing is preloaded here; the caches fill lazily through GetSymbol, GetDefaultSymbol
        /// and GetActiveSymbol on first use.
        /// </summary>
        protected override void OnProjectOpening()
        {
        }
        #endregion
    }
}

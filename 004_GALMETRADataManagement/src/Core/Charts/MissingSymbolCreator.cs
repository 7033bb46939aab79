/*
 * Adds rows to a chart symbol group's symbol table for source values that no existing symbol
 * covers, each with a random symbol, and returns the caller's newSymbolData table with those rows
 * appended. Text values get one symbol per distinct value. Dates and numbers get ranges. A new
 * range is a single value when the existing ranges give no width to step by. Otherwise it is a
 * slot, usually as wide as the widest existing range, placed beyond the existing ranges or in a
 * gap between them. Each new range is recorded as soon as it is made, so later source rows reuse
 * it. existingSymbols is only read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core.Charts
{
    /// <summary>
    /// The class has no fields; each method works only on its arguments and keeps nothing between
    /// calls.
    /// </summary>
    class MissingSymbolCreator
    {
        /// <summary>
        /// Gathers the existing symbols' Value1 text, then takes each source row's text from the
        /// column named after the group's parameter. Text not yet seen gets one new row, with Label
        /// and Value1 both set to it. The seen set also holds values added during this call, so a
        /// value repeated in the source yields a single row.
        /// </summary>
        public static DataTable GetMissingStringSymbols(
            SymbolGroup symbolGroup, DataTable sourceData,
            DataTable existingSymbols, DataTable newSymbolData)
        {
            var existingValues = new HashSet<string>();
            foreach (DataRow row in existingSymbols.Rows)
            {
                string existingValue = row["Value1"].ToString();
                if (!existingValues.Contains(existingValue))
                    existingValues.Add(existingValue);
            }

            foreach (DataRow row in sourceData.Rows)
            {
                string value = row[symbolGroup.Parameter.Name].ToString();
                if (!existingValues.Contains(value))
                {
                    existingValues.Add(value);

                    DataRow newRow = newSymbolData.NewRow();
                    // Every new row gets its own random symbol; the style columns below copy its
                    // properties, and Preview stores the result of GetImage.
                    Symbol symbol = Symbol.Random(null, null, null, null);

                    newRow["Group_Id"] = symbolGroup.Id;

                    newRow["Label"] = value;
                    newRow["Value1"] = value;

                    newRow["Shape"] = symbol.Shape;
                    newRow["SymbolSize"] = symbol.Size;
                    newRow["SymbolColor"] = symbol.FillColorStore;
                    newRow["LineColor"] = symbol.LineColorStore;
                    newRow["OutlineColor"] = symbol.OutlineColorStore;
                    newRow["LineStyle"] = symbol.LineStyle;
                    newRow["LineThickness"] = symbol.LineThickness;
                    newRow["OutlineThickness"] = symbol.OutlineThickness;
                    newRow["Preview"] = symbol.GetImage();

                    newSymbolData.Rows.Add(newRow);
                }
            }

            return newSymbolData;
        }

        /// <summary>
        /// Follows the numeric method's range rules on DateTime.Ticks: existing rows give ranges
        /// from Value1 to Value2, values come from the column named after the group's parameter,
        /// and DBNull cells are skipped.
        /// </summary>
        public static DataTable GetMissingDateTimeSymbols(
            SymbolGroup symbolGroup, DataTable sourceData,
            DataTable existingSymbols, DataTable newSymbolData)
        {
            // Maps each range's start to its end; Dictionary.Add throws ArgumentException if two
            // ranges start at the same tick.
            var existingValues = new Dictionary<long, long>();
            // Width of the widest existing range; it is fixed once this loop ends, so ranges made
            // later never change it.
            long existingMaxInterval = 0;
            long existingMax = 0;
            long existingMin = 0;

            foreach (DataRow row in existingSymbols.Rows)
            {
                long min = Convert.ToDateTime(row["Value1"]).Ticks;
                long max = Convert.ToDateTime(row["Value2"]).Ticks;

                if ((max - min) > existingMaxInterval)
                    existingMaxInterval = max - min;

                existingValues.Add(min, max);
                existingMax = Math.Max(existingMax, max);
                existingMin = Math.Min(existingMin, min);
            }

            foreach (DataRow row in sourceData.Rows)
            {
                if (row[symbolGroup.Parameter.Name] == DBNull.Value)
                    continue;
                long value = Convert.ToDateTime(row[symbolGroup.Parameter.Name]).Ticks;

                // Find the interval that we need to use for the given date and time.
                long newMin = long.MaxValue;
                long newMax = long.MinValue;

                // Example with ticks shortened to small numbers: existing ranges [10,20] and
                // [20,30] give width 10 and upper bound 30. A value of 47 steps the start from 30
                // to 40 and gets [40,50].
                if (existingMaxInterval == 0 && !existingValues.ContainsKey(value))
                {
                    // No range to step by (the group has none yet): the date is a range of its own.
                    newMin = newMax = value;
                }
                else if (value < existingMin)
                {
                    newMax = existingMin;
                    while (newMax - existingMaxInterval > value)
                    {
                        newMax -= existingMaxInterval;
                    }
                    newMin = newMax - existingMaxInterval;
                }
                else if (value > existingMax)
                {
                    newMin = existingMax;
                    while (newMin + existingMaxInterval < value)
                    {
                        newMin += existingMaxInterval;
                    }
                    newMax = newMin + existingMaxInterval;
                }
                else
                {
                    long subRangeMin = existingMin;
                    long subRangeMax = existingMax;

                    // Looks for a range holding the value, narrowing the surrounding gap meanwhile
                    // to the highest end below it and the lowest start above it.
                    foreach (long min in existingValues.Keys)
                    {
                        long max = existingValues[min];
                        if (min <= value && existingValues[min] >= value)
                        {
                            newMin = min;
                            newMax = max;
                            break;
                        }
                        else
                        {
                            if (max < value)
                                subRangeMin = Math.Max(subRangeMin, max);
                            if (min > value)
                                subRangeMax = Math.Min(subRangeMax, min);
                        }
                    }

                    // The value is already inside a range, so this row adds no symbol.
                    if (newMin != long.MaxValue)
                        continue;
                    else
                    {
                        // A gap narrower than one interval is filled exactly; a wider gap gets a
                        // one-interval range at its lower end, or else stepped down from its upper
                        // end to the one that holds the value.
                        if (subRangeMax - subRangeMin <= existingMaxInterval)
                        {
                            newMin = subRangeMin;
                            newMax = subRangeMax;
                        }
                        else if (value <= subRangeMin + existingMaxInterval)
                        {
                            newMin = subRangeMin;
                            newMax = newMin + existingMaxInterval;
                        }
                        else
                        {
                            newMax = subRangeMax;
                            while (newMax - existingMaxInterval > value)
                            {
                                newMax -= existingMaxInterval;
                            }
                            newMin = newMax - existingMaxInterval;
                        }
                    }
                }

                // Now add the range.
                existingValues.Add(newMin, newMax);
                // With the new range stored and the bounds widened, later source rows inside it
                // are treated as covered and do not get a second symbol.
                existingMax = Math.Max(existingMax, newMax);
                existingMin = Math.Min(existingMin, newMin);

                // Create the new symbol.
                DataRow newRow = newSymbolData.Rows.Add();
                Symbol symbol = Symbol.Random(null, null, null, null);

                newRow["Group_Id"] = symbolGroup.Id;

                // Label shows both bounds as DateTime text; Value1 and Value2 store them with
                // DateTime.ToString, which uses the current culture's default format.
                newRow["Label"] = string.Format("{0} - {1}", new DateTime(newMin), new DateTime(newMax));
                newRow["Value1"] = new DateTime(newMin).ToString();
                newRow["Value2"] = new DateTime(newMax).ToString();

                newRow["Shape"] = symbol.Shape;
                newRow["SymbolSize"] = symbol.Size;
                newRow["SymbolColor"] = symbol.FillColorStore;
                newRow["LineColor"] = symbol.LineColorStore;
                newRow["OutlineColor"] = symbol.OutlineColorStore;
                newRow["LineStyle"] = symbol.LineStyle;
                newRow["LineThickness"] = symbol.LineThickness;
                newRow["OutlineThickness"] = symbol.OutlineThickness;
                newRow["Preview"] = symbol.GetImage();
            }

            return newSymbolData;
        }

        /// <summary>
        /// Same range-filling rule as for dates, but for numbers; empty values are skipped as well.
        /// </summary>
        public static DataTable GetMissingNumericSymbols(
            SymbolGroup symbolGroup, DataTable sourceData,
            DataTable existingSymbols, DataTable newSymbolData)
        {
            // Maps each range's start to its end, as in the date method; a repeated start throws.
            var existingValues = new Dictionary<double, double>();
            double existingMaxInterval = 0;
            double existingMax = 0;
            double existingMin = 0;

            foreach (DataRow row in existingSymbols.Rows)
            {
                double min = Convert.ToDouble(row["Value1"]);
                double max = Convert.ToDouble(row["Value2"]);

                if ((max - min) > existingMaxInterval)
                    existingMaxInterval = max - min;

                existingValues.Add(min, max);
                existingMax = Math.Max(existingMax, max);
                existingMin = Math.Min(existingMin, min);
            }

            foreach (DataRow row in sourceData.Rows)
            {
                string parameterId = string.Empty;
                double value = 0;

                // Station and Sample parameters are read from a column named after the parameter.
                // For any other type, each row holds one result in Parameter_Id and Value columns,
                // and only rows whose Parameter_Id equals the parameter's InternalName are used.
                if (symbolGroup.Parameter.Type == ParameterType.Station || symbolGroup.Parameter.Type == ParameterType.Sample)
                {
                    if (row[symbolGroup.Parameter.Name] == DBNull.Value)
                        continue;
                    value = Convert.ToDouble(row[symbolGroup.Parameter.Name]);
                }
                else
                {
                    parameterId = row["Parameter_Id"].ToString();
                    if (row["Value"] == DBNull.Value)
                        continue;
                    value = Convert.ToDouble(row["Value"]);
                    if (!parameterId.Equals(symbolGroup.Parameter.InternalName))
                        continue;
                }

                // Find the interval that we need to use for the given value.
                double newMin = double.MaxValue;
                double newMax = double.MinValue;

                // Example with existing ranges [0,10] and [40,50], so width 10 and bounds 0 and
                // 50. The value 25 lies in the gap 10..40, which is wider than 10, and 25 is past
                // 20, so it steps down from 40 and gets [20,30]. The value 15 gets [10,20]. The
                // value -23 steps down from 0 and gets [-30,-20]. The value 57 gets [50,60].
                if (existingMaxInterval == 0 && !existingValues.ContainsKey(value))
                {
                    // No range to step by (the group has none yet): the value is a range of its own.
                    newMin = newMax = value;
                }
                else if (value < existingMin)
                {
                    newMax = existingMin;
                    // Steps the end down one width at a time until one more step would pass the
                    // value, so the new range sits a whole number of widths below the lower bound.
                    while (newMax - existingMaxInterval > value)
                    {
                        newMax -= existingMaxInterval;
                    }
                    newMin = newMax - existingMaxInterval;
                }
                else if (value > existingMax)
                {
                    newMin = existingMax;
                    while (newMin + existingMaxInterval < value)
                    {
                        newMin += existingMaxInterval;
                    }
                    newMax = newMin + existingMaxInterval;
                }
                else
                {
                    double subRangeMin = existingMin;
                    double subRangeMax = existingMax;

                    foreach (double min in existingValues.Keys)
                    {
                        double max = existingValues[min];
                        if (min <= value && existingValues[min] >= value)
                        {
                            newMin = min;
                            newMax = max;
                            break;
                        }
                        else
                        {
                            if (max < value)
                                subRangeMin = Math.Max(subRangeMin, max);
                            if (min > value)
                                subRangeMax = Math.Min(subRangeMax, min);
                        }
                    }

                    if (newMin != double.MaxValue)
                        continue;
                    else
                    {
                        // Example: with ranges [0,10] and [15,30] the width is 15. The value 12
                        // falls in the gap 10..15, which is narrower than 15, so it gets [10,15].
                        if (subRangeMax - subRangeMin <= existingMaxInterval)
                        {
                            newMin = subRangeMin;
                            newMax = subRangeMax;
                        }
                        else if (value <= subRangeMin + existingMaxInterval)
                        {
                            newMin = subRangeMin;
                            newMax = newMin + existingMaxInterval;
                        }
                        else
                        {
                            newMax = subRangeMax;
                            while (newMax - existingMaxInterval > value)
                            {
                                newMax -= existingMaxInterval;
                            }
                            newMin = newMax - existingMaxInterval;
                        }
                    }
                }

                // Now add the range.
                existingValues.Add(newMin, newMax);
                existingMax = Math.Max(existingMax, newMax);
                existingMin = Math.Min(existingMin, newMin);

                // Create the new symbol.
                DataRow newRow = newSymbolData.Rows.Add();
                Symbol symbol = Symbol.Random(null, null, null, null);

                newRow["Group_Id"] = symbolGroup.Id;

                // Label formats numbers in the current culture, while Value1 and Value2 use the
                // invariant culture, so the stored text has the same decimal separator on every
                // machine.
                newRow["Label"] = string.Format("{0} {1} - {2}", symbolGroup.Parameter.Name, newMin, newMax);
                newRow["Value1"] = newMin.ToString(System.Globalization.CultureInfo.InvariantCulture);
                newRow["Value2"] = newMax.ToString(System.Globalization.CultureInfo.InvariantCulture);

                newRow["Shape"] = symbol.Shape;
                newRow["SymbolSize"] = symbol.Size;
                newRow["SymbolColor"] = symbol.FillColorStore;
                newRow["LineColor"] = symbol.LineColorStore;
                newRow["OutlineColor"] = symbol.OutlineColorStore;
                newRow["LineStyle"] = symbol.LineStyle;
                newRow["LineThickness"] = symbol.LineThickness;
                newRow["OutlineThickness"] = symbol.OutlineThickness;
                newRow["Preview"] = symbol.GetImage();
            }

            return newSymbolData;
        }
    }
}

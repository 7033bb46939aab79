/*
 * Turns the data returned for a plot into its series, choosing a fill routine by plot type and
 * finishing each routine with AutoSizeAxes. Every routine pulls its data from
 * Data.PlotService.GetPlotData. The XY, grouped, quantile, probability and Ludwig-Langelier
 * routines hand that data to PlotSeries populate methods and then rewrite point coordinates. The
 * pie and detection-summary routines walk the samples themselves with GetNextSample and accumulate
 * totals into single-point series. FillPlot is the only public entry and catches any exception
 * these routines throw, turning it into a message prefixed with the plot name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Carries the name of a parameter that a plot needs but cannot find; FillPlot reads
    /// ParameterName to build its report message.
    /// </summary>
    public class ParameterMissingException : Exception
    {
        public string ParameterName { get; private set; }
        public ParameterMissingException(string parameterName, string message) : base(message) { ParameterName = parameterName; }
        public ParameterMissingException(string parameterName, string message, Exception innerException) : base(message, innerException) { ParameterName = parameterName; }
    }

    /// <summary>
    /// Contains methods for filling plots
    /// </summary>
    public class PlotDataFiller
    {
        /// <summary>
        /// Fill the plot
        /// </summary>        
        /// <param name="reporter">Reporter that reports errors about missing functions or other, non fatal, errors.</param>
        public static void FillPlot(Plot plot, IProblemReporter reporter)
        {
            try
            {
                // Box-and-whisker, histogram and stacked-bar plots share grouped series, while
                // pie, radial and Stiff plots share the per-parameter averages of FillPie; every
                // type not listed falls to FillXY.
                switch (plot.PlotType)
                {
                    case PlotType.BoxAndWhisker:
                    case PlotType.Histogram:
                    case PlotType.StackedBar:
                        FillGrouped(plot);
                        break;
                    case PlotType.Pie:
                    case PlotType.Radial:
                    case PlotType.Stiff:
                        FillPie(plot);
                        break;
                    case PlotType.DetectionSummary:
                        FillDetectionSummary(plot);
                        break;
                    case PlotType.Probability:
                        FillProbability(plot);
                        break;
                    case PlotType.Quantile:
                        FillQuantile(plot);
                        break;
                    case PlotType.LudwigLangelier:
                        FillLudwigLangelier(plot);
                        break;
                    default:
                        FillXY(plot);
                        break;
                }
            }
            catch (DuplicateAnalysesException ex)
            {
                // Exceptions are not rethrown: the failure is logged and, when a reporter is
                // given, reported with the plot name in front, so a null reporter means it is only
                // logged.
                Logger.LogException(ex);
                var msg = plot.Name + ": " + string.Format(Properties.Resources.SampleHasDuplicateAnalysis, ex.Sample.Name, ex.Parameter.InternalName);
                if (reporter != null) reporter.ReportError(msg);
            }
            catch (ParameterMissingException ex)
            {
                Logger.LogException(ex);
                var msg = plot.Name + ": " + string.Format(Properties.Resources.ParameterIsMissing, plot.Title, ex.ParameterName);
                if (reporter != null) reporter.ReportError(msg);
            }
            catch(Exception ex)
            {
                Logger.LogException(ex);
                if (reporter != null) reporter.ReportError(plot.Name + ": " + ex.Message);
            }
        }

        private static void FillXY(Plot plot)
        {
            var data = Data.PlotService.GetPlotData(plot);

            // Time-series and scatter plots with more than two parameters get the multi-parameter
            // population; with two or fewer parameters, or for any other XY type,
            // PopulateMultipleSeries is used.
            if (plot.DataSettings.Parameters.Count > 2 && (plot.PlotType == PlotType.TimeSeries || plot.PlotType == PlotType.Scatter))
                plot.Series = Plots.PlotSeries.PopulateMultipleParametersMultipleSeries(data, plot);
            else
                plot.Series = Plots.PlotSeries.PopulateMultipleSeries(data, plot);

            plot.AutoSizeAxes();
        }

        private static void FillLudwigLangelier(Plot plot)
        {
            var data = Data.PlotService.GetPlotData(plot);

            plot.Series = Plots.PlotSeries.PopulateMultipleSeries(data, plot);
            bool force = (plot as Plots.LudwigLangelier).PlotSettings.ForceIonBalance;

            foreach(var series in plot.Series)
            {
                // Each point arrives with at least four coordinates and is replaced by a
                // two-coordinate point, where coordinates 0 and 1 become percentages scaled by
                // coordinates 2 and 3.
                for (int i = 0; i < series.Points.Count; i++)
                {
                    var v = new float[2];
                    // With ForceIonBalance each value is scaled against its own partner, so
                    // coordinates 0 and 2 of 2 and 4 give 2/4*50 = 25. Without it both values
                    // share one total: 3, 4 and 6 in coordinates 0, 2 and 3 give a sum of 10 and
                    // an x of 3/10*100 = 30.
                    if(force)
                    {
                        v[0] = series.Points[i][0] / series.Points[i][2] * 50;
                        v[1] = series.Points[i][1] / series.Points[i][3] * 50;
                    }
                    else
                    {
                        var sum = series.Points[i][2] + series.Points[i][3];
                        v[0] = series.Points[i][0] / sum * 100;
                        v[1] = series.Points[i][1] / sum * 100;
                    }

                    // The rebuilt point keeps its sample id and label but is always marked as
                    // detected.
                    series.Points[i] = new Plots.PlotPoint(v, series.Points[i].SampleId, false, series.Points[i].Label);
                }
            }

            plot.AutoSizeAxes();
        }

        private static void FillQuantile(Plot plot)
        {
            var data = Data.PlotService.GetPlotData(plot);

            plot.Series = Plots.PlotSeries.PopulateMultipleSeries(data, plot);
            foreach (var series in plot.Series)
            {
                for (int i = 0; i < series.Points.Count; i++)
                {
                    var v = new float[2];
                    // The non-detect flag, sample id and label carry over from the old point.
                    var p = new Plots.PlotPoint(v, series.Points[i].SampleId, series.Points[i].NonDetect, series.Points[i].Label);
                    // Points get evenly spaced positions in list order: with 4 points, index 0
                    // gets 1/5*100 = 20 and index 3 gets 4/5*100 = 80. The first original
                    // coordinate moves to y, and no sorting happens here.
                    v[0] = (i + 1) / Convert.ToSingle(series.Points.Count + 1) * 100;
                    v[1] = series.Points[i][0];

                    series.Points[i] = p;
                }
            }

            plot.AutoSizeAxes();
        }

        private static void FillProbability(Plot plot)
        {
            var data = Data.PlotService.GetPlotData(plot);
            var dataSeries = Plots.PlotSeries.PopulateMultipleSeries(data, plot);

            // The plot's series are rebuilt from dataSeries, so a series with fewer than two
            // points is left out of the plot entirely.
            plot.Series.Clear();
            foreach (var series in dataSeries)
            {
                int N = series.Points.Count;

                if (N < 2)
                    continue;

                // The end points use r, the N-th root of one half; inner points use (i + 1 -
                // 0.3175) / (N + 0.365). For N = 4, r is about 0.841, so the first point gets
                // InvNormalDistribution(0.159) and the last gets InvNormalDistribution(0.841).
                // Index 1 gets 1.6825/4.365, about 0.385.
                float r = Convert.ToSingle(Math.Pow(0.5, 1.0 / N));

                // x becomes the score from InvNormalDistribution and y keeps the first original
                // coordinate.
                var v = new float[] { InvNormalDistribution(1 - r), series.Points[0][0] };
                series.Points[0] = new Plots.PlotPoint(v, series.Points[0].SampleId, series.Points[0].NonDetect, series.Points[0].Label);
                v = new float[] { InvNormalDistribution(r), series.Points[N - 1][0] };
                series.Points[N - 1] = new Plots.PlotPoint(v, series.Points[N - 1].SampleId, series.Points[N - 1].NonDetect, series.Points[N - 1].Label);

                for (int i = 1; i < N - 1; i++)
                {
                    v = new float[] { InvNormalDistribution((i + 1 - 0.3175f) / (N + 0.365f)), series.Points[i][0] };
                    series.Points[i] = new Plots.PlotPoint(v, series.Points[i].SampleId, series.Points[i].NonDetect, series.Points[i].Label);
                }

                plot.Series.Add(series);
            }

            plot.AutoSizeAxes();
        }

        /// <summary>
        /// Inverts the normal distribution function by rational approximations in single precision.
        /// Inputs of 0 or below return float.MinValue and inputs of 1 or above return
        /// float.MaxValue, so those cases never reach the logarithm below.
        /// </summary>
        private static float InvNormalDistribution(float y0)
        {
            float eps = 0.13533528f;
            float sqrt2pi = 2.5066283f;
            float temp;

            //  check the limiting cases
            if (y0 <= 0)
            {
                return float.MinValue;
            }
            else if (y0 >= 1)
            {
                return float.MaxValue;
            }

            //  get an rational function approximation to the distribution
            //  function.
            int code = 1;
            float y = y0;
            // Values near 1 are mirrored to 1 - y and code is cleared, so only the centre and the
            // lower tail need their own approximations; code fixes the sign at the end of the tail
            // branch.
            if (y > (1.0f - eps))
            {
                y = 1.0f - y;
                code = 0;
            }

            // Central branch: a ratio of polynomials in (y - 0.5) squared, evaluated by Horner's
            // rule, corrects the linear term (y - 0.5) before scaling by sqrt2pi.
            if (y > eps)
            {
                y = y - 0.5f;
                temp = y * y;
                
                float p0 = -59.96335f              ;
                p0 = 98.001076f      + temp * p0;
                p0 = -56.676285f      + temp * p0;
                p0  = 13.931261f     + temp * p0;
                p0  = -1.2391658f + temp * p0;

                
                float q0 = 1;
                q0 = 1.9544886f      + temp * q0;
                q0 = 4.676279f       + temp * q0;
                q0 = 86.360245f       + temp * q0;
                q0 = -225.46269f     + temp * q0;
                q0 = 200.26021f     + temp * q0;
                q0 = -82.037224f       + temp * q0;
                q0 = 15.9056225f    + temp * q0;
                q0 = -1.1833162f  + temp * q0;

                return (y + y * temp * p0 / q0) * sqrt2pi;
            }
            else
            {
                // Tail branch: temp is sqrt(-2 ln y), which grows as y nears 0. dt subtracts
                // ln(temp)/temp from it, and then x0, a polynomial ratio in 1/temp, is subtracted,
                // using separate coefficient sets below temp = 8 and at or above it.
                temp = Convert.ToSingle(Math.Sqrt(-(2.0 * Math.Log(y))));
                float dt = temp - Convert.ToSingle(Math.Log(temp)) / temp;
                
                float x = 1 / temp;
                float x0 = 0;
                if (temp < 8.0f)
                {
                    float p = 4.055449f      ;
                    p = 31.52511f      + x * p;
                    p = 57.16282f      + x * p;
                    p = 44.08051f      + x * p;
                    p = 14.684957f      + x * p;
                    p = 2.186633f  + x * p;
                    p = -0.14025609f + x * p;
                    p = -0.03504246f + x * p;
                    p = -0.00085745676f + x * p;

                    float q = 1;
                    q = 15.779988f      + x * q;
                    q = 45.390762f      + x * q;
                    q = 41.317204f      + x * q;
                    q = 15.042539f      + x * q;
                    q = 2.5046494f  + x * q;
                    q = -0.14218293f + x * q;
                    q = -0.03808064f + x * q;
                    q = -0.00093325943f + x * q;

                    x0 = x * p / q;
                }
                else
                {
                    float p = 3.2377489f      ;
                    p = 6.9152290f      + x * p;
                    p = 3.9388103f      + x * p;
                    p = 1.3330346f      + x * p;
                    p = 0.2014854f  + x * p;
                    p = 0.0123716640f  + x * p;
                    p = 0.00030158155f  + x * p;
                    p = 0.0000026580700f  + x * p;
                    p = 0.0000000062397456f  + x * p;

                    float q = 1;
                    q = 6.0242705f      + x * q;
                    q = 3.6798356f      + x * q;
                    q = 1.3770210f      + x * q;
                    q = 0.2162370f  + x * q;
                    q = 0.0134204f  + x * q;
                    q = 0.00032801446f  + x * q;
                    q = 0.0000028924787f  + x * q;
                    q = 0.0000000067901937f  + x * q;

                    x0 = x * p / q;
                }

                temp = dt - x0;
                // A lower-tail value that was not mirrored is negated, so small probabilities give
                // negative results and mirrored ones give positive results.
                if (code != 0)
                {
                    temp = -temp;
                }
                return temp;
            }
        }

        private static void FillGrouped(Plot plot)
        {
            var data = Data.PlotService.GetPlotData(plot);

            // Grouped plots take their series straight from PopulateGroupedSeries without any
            // change to the points.
            plot.Series = Plots.PlotSeries.PopulateGroupedSeries(data, plot);

            plot.AutoSizeAxes();
        }

        private static void FillDetectionSummary(Plot plot)
        {
            // Three series (non-detect, below standard, above standard) each hold one point with
            // one counter slot per plot parameter. They are installed before the data is read, so
            // a null iterator still leaves zero-filled series.
            plot.Series.Clear();
            var nondetect = new Plots.PlotSeries(Properties.Resources.DetectionSummaryNonDetect);
            var below = new Plots.PlotSeries(Properties.Resources.DetectionSummaryBelowStandard);
            var above = new Plots.PlotSeries(Properties.Resources.DetectionSummaryAboveStandard);
            nondetect.Points.Add(new Plots.PlotPoint(new float[plot.DataSettings.Parameters.Count], -1, false));
            below.Points.Add(new Plots.PlotPoint(new float[plot.DataSettings.Parameters.Count], -1, false));
            above.Points.Add(new Plots.PlotPoint(new float[plot.DataSettings.Parameters.Count], -1, false));

            plot.Series = new List<Plots.PlotSeries>() { nondetect, below, above };

            var iter = Data.PlotService.GetPlotData(plot);

            if (iter == null)
                return;

            List<Chemistry.IWaterQualityStandard> standards = ChemistryServices.Samples.GetActiveWaterQualityStandards();
            Dictionary<string, double> effectiveUpperLimits = new Dictionary<string, double>();
            Dictionary<int, Chemistry.IParameter> parameters = new Dictionary<int, Chemistry.IParameter>();
            Dictionary<int, int> paramIndex = new Dictionary<int, int>();
            int index = -1;

            // index is the slot of each plot parameter, and each of its sub-parameter ids maps to
            // that slot. Each distinct id starts with an upper limit of float.MaxValue, meaning no
            // standard applies. paramIndex.Add expects each id under only one plot parameter.
            foreach (var param in plot.DataSettings.Parameters)
            {
                index++;
                foreach (var parameter in param.Parameters)
                {
                    paramIndex.Add(parameter.Id, index);

                    if (!parameters.ContainsKey(parameter.Id))
                    {
                        parameters.Add(parameter.Id, parameter);
                        effectiveUpperLimits.Add(parameter.InternalName, float.MaxValue);
                    }
                }
            }

            // Across all active standards the lowest effective upper limit wins for each plotted
            // parameter, so limits of 5 and 3 leave 3. Rows without a parameter id, or for
            // unplotted parameters, are skipped.
            foreach (var standard in standards)
            {
                foreach (DataRow row in ChemistryServices.Samples.GetStandardParametersWithUnit(standard).Rows)
                {
                    if (row["Parameter_Id"] != DBNull.Value)
                    {
                        int id = Convert.ToInt32(row["Parameter_Id"]);

                        if (parameters.ContainsKey(id))
                        {
                            var parameter = parameters[id];
                            double limit = Convert.ToDouble(row["EffectiveUpperLimit"]);
                            effectiveUpperLimits[parameter.InternalName] = Math.Min(limit, effectiveUpperLimits[parameter.InternalName]);
                        }
                    }
                }
            }

            PlotSampleData sample = iter.GetNextSample();

            while (sample != null)
            {
                // Each analysis adds one to its slot in exactly one series: non-detects first,
                // whatever their value, then values strictly above the limit, then the rest,
                // including values equal to the limit. Every analysis key must be in paramIndex,
                // or the lookup throws.
                foreach (var key in sample.Analyses.Keys)
                {
                    index = paramIndex[key];

                    if (sample[key].NonDetect)
                        nondetect.Points[0][index] += 1;
                    else if (sample[key].Value > effectiveUpperLimits[parameters[key].InternalName])
                        above.Points[0][index] += 1;
                    else
                        below.Points[0][index] += 1;
                }

                sample = iter.GetNextSample();
            }

            plot.AutoSizeAxes();
        }

        private static void FillPie(Plot plot)
        {
            var iter = Data.PlotService.GetPlotData(plot);

            if (iter == null)
                return;

            // Each plot parameter gets one series with a single one-coordinate point; the point
            // first sums values and is later divided into an average.
            var series = new Dictionary<PlotParameter, Plots.PlotSeries>();

            plot.Series.Clear();
            var counter = new Dictionary<PlotParameter, int>();
            foreach (var param in plot.DataSettings.Parameters)
            {
                counter.Add(param, 0);
                var s = new Plots.PlotSeries(string.IsNullOrEmpty(param.Label) ? param.Parameter : param.Label, 1);
                s.Points.Add(new Plots.PlotPoint(new float[1], -1, false));
                series.Add(param, s);
                plot.Series.Add(s);
            }

            var sample = iter.GetNextSample();

            //check if we need to convert the unit
            IUnitItem convertFromUnit = plot.Settings.Axes[0].Unit;

            var badParameters = new HashSet<int>();

            while (sample != null)
            {
                foreach (var param in plot.DataSettings.Parameters)
                {
                    float value = 0;
                    bool match = false;

                    // Values of all sub-parameters present in the sample are added together, and
                    // the sample counts once for the plot parameter if any of them is present.
                    foreach (var parameter in param.Parameters)
                    {
                        if (sample.ContainsParameter(parameter.Id))
                        {
                            double analysisValue = sample[parameter.Id].Value;
                            if (convertFromUnit != null)
                            {
                                string conversionError;
                                analysisValue = Chemistry.ConcentrationConverter.Convert(sample.GetUnit(parameter), convertFromUnit, analysisValue, parameter, out conversionError);

                                // A failed conversion is reported once per parameter id, tracked
                                // in badParameters. That analysis then adds 0 but still counts the
                                // sample.
                                if (double.IsNaN(analysisValue) && !string.IsNullOrWhiteSpace(conversionError))
                                {
                                    if (!badParameters.Contains(parameter.Id))
                                    {
                                        plot.ReportError(conversionError);
                                        badParameters.Add(parameter.Id);
                                    }

                                    analysisValue = 0;
                                }
                            }
                            value += Convert.ToSingle(analysisValue);

                            match = true;
                        }
                    }

                    series[param].Points[0][0] += value;

                    if (match)
                        counter[param]++;
                }

                sample = iter.GetNextSample();
            }

            // Sums become averages over the samples that matched, so a total of 6 from 3 such
            // samples gives 2; a parameter with no matches keeps 0.
            foreach (var param in plot.DataSettings.Parameters)
            {
                if (counter[param] > 0)
                {
                    series[param].Points[0][0] = series[param].Points[0][0] / counter[param];
                }
            }

            plot.AutoSizeAxes();
        }
    }
}

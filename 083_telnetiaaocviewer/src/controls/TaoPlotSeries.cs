/*
 * Pairs a TeeChart series with a key, a legend label and a numeric criterion, all kept in public
 * fields that the constructor fills and any caller can later change.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Steema.TeeChart;
using Series = Steema.TeeChart.Styles.Series;

namespace telnetia.aoc.viewer.controls {
    public class TaoPlotSeries {
        #region fields
        public string Key;
        public double Criteria;
        public string LegendLabel;
        public Series series;
        #endregion

        #region ctors
        /// <summary>
        /// Each argument is stored as given; the legend label comes second, before the series,
        /// which differs from the order the fields are declared in.
        /// </summary>
        public TaoPlotSeries(string l_key, string l_legendLabel, Series l_series, double criteria) {
            Key = l_key;
            LegendLabel = l_legendLabel;
            series = l_series;
            Criteria = criteria;
        }
        #endregion
    }
}

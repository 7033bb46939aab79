/*
 * Holds one shared chart's settings: title, axis fields and labels, style, folder path and series
 * list, serialized to JSON through Newtonsoft.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.QueryBuilder.Views.OnlineSharingViews
{
    class ChartSettings
    {
        private IQueryRecord m_query;

        public string Title { get; set; }

        public int SourceQueryId { get; set; }

        public string XAxisField { get; set; }

        public string XAxisLabel { get; set; }

        public string YAxisLabel { get; set; }

        public ChartType ChartStyle { get; set; } = ChartType.Line;

        public List<Series> Series { get; set; } = new List<Series>();



        /// <summary>
        /// Excluded from JSON; a non-null query copies its Id into SourceQueryId, which is
        /// serialized, while null leaves the previous Id unchanged.
        /// </summary>
        [JsonIgnore]
        public IQueryRecord Query { get { return m_query; } set
            {
                this.m_query = value;
                if (m_query != null)
                {
                    SourceQueryId = m_query.Id;
                }
            } }
        public string FolderPath { get; set; }
    }
}

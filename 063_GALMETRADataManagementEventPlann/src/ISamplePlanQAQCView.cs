/*
 * View contract that takes a grid data source, fills a sample grid from an untyped object and
 * stations, and exposes a sample count.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public interface ISamplePlanQAQCView
    {
        void SetGridDataSource(object dataSource);

        void PopulateSampleGrid(object qaqc, List<IStation> stations);

        int QAQCSamplesCount { get; set; }
    }
}

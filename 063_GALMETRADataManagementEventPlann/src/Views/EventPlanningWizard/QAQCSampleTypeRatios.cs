/*
 * Plain settings row pairing a QAQC sample type with two integer counts, labelled through
 * DisplayName attributes for bound views, plus an Apply flag that starts as true.
 */
using System.ComponentModel;

namespace GALMETRA.DataManagement.EventPlanningModule.Views.EventPlanningWizard
{
    public class QAQCSampleTypeRatios
    {
        [DisplayName("QAQC sample type")]
        public string QAQCSampleType { get; set; }

        [DisplayName("For every [X] stations")]
        public int ForXStations { get; set; }

        [DisplayName("Add [Y] samples")]
        public int AddYSamples { get; set; }

        public bool Apply { get; set; } = true;
    }
}

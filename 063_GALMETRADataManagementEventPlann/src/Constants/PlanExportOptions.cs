/*
 * Lists named sections of a plan export, numbered 0 through 8 in order and declared with the Flags
 * attribute.
 */
using System;

namespace GALMETRA.DataManagement.EventPlanningModule.Constants
{
    [Flags]
    public enum PlanExportOptions
    {
        Name = 0,
        Timing = 1,
        Personnel = 2,
        Stations = 3,
        Samples = 4,
        QAQCSamples = 5,
        Parameters = 6,
        AdditionalData = 7,
        Checklist = 8
    }
}

/*
 * View contract for a plan's basic fields: name, start and end times, technician, lab, approver
 * and comments, all settable.
 */
using System;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public interface ISamplePlanBasicsView
    {
        string SamplePlanName { get; set; }
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
        string FieldTechnician { get; set; }
        string Lab { get; set; }
        string Aprover { get; set; }
        string Comments { get; set; }
    }
}

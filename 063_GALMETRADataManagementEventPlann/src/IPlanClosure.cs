/*
 * View contract for closing a plan: name, start and end dates, technician, lab, approver, comments
 * and a closed flag, all read-write.
 */
using System;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public interface IPlanClosure
    {
        string PlanName { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        string FieldTechnician { get; set; }
        string PrimaryLab { get; set; }
        string PlanApprover { get; set; }
        string Comments { get; set; }
        bool IsPlanClosed { get; set; }
    }
}

/*
 * View contract for closure confirmation: who acknowledged, whether acknowledged, comments, and a
 * missed-stations flag.
 */
namespace GALMETRA.DataManagement.EventPlanningModule
{
    public interface IPlanClosureConfirm
    {
        string AcknowledgedBy { get; set; }
        bool Acknowledged { get; set; }
        string Comments { get; set; }
        bool MissedStations { get; set; }
    }
}

namespace GALMETRA.DataManagement.EventPlanningModule
{
    /// <summary>
    /// Screen contract for the event plan wizard's last step, the preview of the plan (the
    /// presenter saves and prints the plan it is given).
    /// </summary>
    public interface IPlanPreviewView
    {
    }
}

namespace GALMETRA.DataManagement.EventPlanningModule
{
    /// <summary>
    /// Screen contract for the closure wizard's check of the QA/QC samples, parameters and
    /// additional data collected at each station (the presenter only names its grid bands and
    /// columns).
    /// </summary>
    public interface IQAQCCollectionCheck
    {
    }
}

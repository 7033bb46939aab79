namespace GALMETRA.DataManagement.DomainModel
{
    /// <summary>
    /// The database upgrade wizard page; its presenter only opens and closes it.
    /// </summary>
    internal interface IDatabaseUpgradeView
    {
    }
}

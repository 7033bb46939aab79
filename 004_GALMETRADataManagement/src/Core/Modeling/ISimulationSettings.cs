namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// A saved simulation as listed in the project tree; its data is read with
    /// IModelingService.GetSimulationData.
    /// </summary>
    public interface ISimulationSettings : IGroupedItem
    {
    }
}

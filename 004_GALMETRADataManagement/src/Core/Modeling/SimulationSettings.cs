namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// Plain data holder for one saved simulation row of the module data table.
    /// </summary>
    class SimulationSettings : ISimulationSettings
    {
        public int Id { get; set; }
        public int? FolderId { get; set; }
        public string Name { get; set; }
    }
}

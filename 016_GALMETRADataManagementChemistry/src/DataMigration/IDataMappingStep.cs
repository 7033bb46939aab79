namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    /// <summary>
    /// The view of a SampleDataMappingPresenter: the wizard step that maps a legacy table's columns
    /// onto a chemistry table.
    /// </summary>
    public interface IDataMappingStep
    {
    }
}

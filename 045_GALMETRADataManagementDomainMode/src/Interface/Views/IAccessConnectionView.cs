namespace GALMETRA.DataManagement.DomainModel.Interface.Views
{
    /// <summary>
    /// The Access (file) connection view; its presenter only opens and closes it.
    /// </summary>
    public interface IAccessConnectionView
    {
    }
}

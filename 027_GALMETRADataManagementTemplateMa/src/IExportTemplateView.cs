namespace GALMETRA.DataManagement.TemplateManager
{
    /// <summary>
    /// The view of the template export: the dialog that picks the file and what is saved with the
    /// template; ExportTemplateViewPresenter writes it.
    /// </summary>
    public interface IExportTemplateView
    {
    }
}

/*
 * Kinds of template: a generic one, a view, or a file view.
 */
namespace GALMETRA.DataManagement.Data
{
    public enum TemplateType
    {
        Generic,

        View,

        FileView,
    }
}

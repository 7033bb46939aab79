/*
 * Lets a view expose the Category it shows, both readable and settable.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.TemplateManager
{
    public interface ICategoryView
    {
        Category Category { get; set; }
    }
}

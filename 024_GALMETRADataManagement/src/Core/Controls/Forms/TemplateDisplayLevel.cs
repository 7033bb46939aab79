/*
 * Three levels, in order, at which a template view can display.
 */
namespace GALMETRA.DataManagement.Core.Controls.Forms
{
    public enum TemplateDisplayLevel { Category, Table, Field }
}

/*
 * Describes a view of one Field, which can only be assigned through SetField together with a
 * ViewMode; the selected list type may be null.
 */
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.TemplateManager
{
    public interface IFieldView
    {
        Field Field { get; }

        ListType? SelectedListType { get; }

        ViewMode ViewMode { get; set; }

        void SetField(Field field, ViewMode mode);
    }
}

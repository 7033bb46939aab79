/*
 * Defines a closable view that toggles its controls, clears its form, shows list item rows and
 * registers a template tree view.
 */
namespace GALMETRA.DataManagement.ListEditorModule
{
    using System.Data;
    using GALMETRA.DataManagement.Interface;
    
    // Public Interface
    public interface IListEditorView : ICanCloseView
    {
        bool ControlsEnabled { set; }

        void ClearForm();
        void SetListData(DataTable listItems);
        void RegisterTemplateTreeView();
    }
}

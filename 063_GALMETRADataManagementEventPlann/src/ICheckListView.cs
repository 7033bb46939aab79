/*
 * View contract exposing a settable list of checklist items.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public interface ICheckListView
    {
        List<CheckListItem> ChecklistItems { get; set; }
    }
}

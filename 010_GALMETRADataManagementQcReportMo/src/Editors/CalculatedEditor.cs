/*
 * Supplies a checked-list editor whose rows are the calculated toggle items, with each item's id,
 * label and default-on flag copied over.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.QcReportModule.Editors
{
    /// <summary>The calculated-values section: anion / cation sums and electroneutrality.</summary>
    internal sealed class CalculatedEditor : CheckedListSectionEditor
    {
        private static readonly IReadOnlyList<Item> s_items =
            QcCalculatedItems.All.Select(i => new Item(i.Id, i.Label, i.DefaultOn)).ToList();

        protected override IReadOnlyList<Item> Items => s_items;
    }
}

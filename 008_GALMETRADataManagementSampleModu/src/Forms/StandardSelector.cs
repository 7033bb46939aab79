/*
 * Lets the user choose the water quality standards for comparisons. The caller's list is checked
 * and replaced in place. Items are ticked when the list already holds a standard with the same Id.
 * Only OK changes the list, so Cancel leaves it as it was.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// Picks the water quality standards the analyses are compared with; OK puts the checked ones
    /// into the given list.
    /// </summary>
    public class StandardSelector : SampleDialog
    {
        private readonly CheckedListBox listStandards = new CheckedListBox { CheckOnClick = true, DisplayMember = "Name" };
        /// <summary>
        /// The caller's own list; Accept clears it and refills it, so the caller sees the result
        /// without a return value.
        /// </summary>
        private readonly List<IWaterQualityStandard> m_selected;

        public StandardSelector(List<IWaterQualityStandard> selected) : base("Water Quality Standards", 360)
        {
            m_selected = selected;
            AddRow(null, listStandards, 220);
            foreach (IWaterQualityStandard standard in ChemistryServices.Samples.GetWaterQualityStandards())
            {
                // Matching by Id rather than by reference ticks standards even when the caller
                // holds different objects for them.
                listStandards.Items.Add(standard, selected.Any(s => s.Id == standard.Id));
            }
        }

        protected override bool Accept()
        {
            m_selected.Clear();
            m_selected.AddRange(listStandards.CheckedItems.Cast<IWaterQualityStandard>());
            return true;
        }
    }
}

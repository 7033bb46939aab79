using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// The samples of the active sample set, each with a check box; the selected samples start
    /// checked (all of them when none is selected).
    /// </summary>
    public class SampleChecklist : CheckedListBox
    {
        public SampleChecklist()
        {
            CheckOnClick = true;
            DisplayMember = "Name";
            List<ISample> selected = ChemistryServices.Samples.SelectedSamples ?? new List<ISample>();
            foreach (ISample sample in ChemistryServices.Samples.GetSetSamples(ChemistryServices.Samples.ActiveSampleSet))
            {
                Items.Add(sample, selected.Count == 0 || selected.Any(s => s.Id == sample.Id));
            }
        }

        public List<ISample> CheckedSamples => CheckedItems.Cast<ISample>().ToList();
    }
}

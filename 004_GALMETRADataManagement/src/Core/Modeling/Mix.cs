using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// A MIX block: the solution of the step is made of fractions of numbered solutions.
    /// </summary>
    public class Mix
    {
        public string Description { get; set; }
        public int StartId { get; set; }
        public int EndId { get; set; }
        public bool Enabled { get; set; } = true;
        public BindingList<MixPortion> Parts { get; set; } = new BindingList<MixPortion>();

        /// <summary>
        /// Writes nothing when disabled or without parts; an id range only when EndId exceeds
        /// StartId.
        /// </summary>
        public void WriteFile(StreamWriter writer)
        {
            if (!Enabled || Parts.Count == 0)
                return;

            if (EndId > StartId)
                writer.WriteLine($"MIX {StartId}-{EndId} {Description}".Trim());
            else
                writer.WriteLine($"MIX {StartId} {Description}".Trim());

            foreach (MixPortion part in Parts)
                writer.WriteLine("\t" + part.SolutionId + "\t" + part.Fraction.ToString(CultureInfo.InvariantCulture));

            writer.WriteLine();
        }
    }

    /// <summary>
    /// One solution of a mix and the fraction of it that is taken.
    /// </summary>
    public class MixPortion
    {
        public int SolutionId { get; set; }
        public double Fraction { get; set; } = 1;
    }
}

/*
 * Writes one exchange block of a simulation input file: an optional USE solution line, then the
 * EXCHANGE header with its id or id range, then one tab-indented formula and moles line per
 * exchange, then an optional equilibrate line and a closing blank line.
 */
using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// An EXCHANGE block: exchange sites and their moles, optionally equilibrated with a
    /// solution.
    /// </summary>
    public class ExchangeAssemblage : ReferenceableSettings
    {
        public ExchangeAssemblage(SimulationStep parentStep) : base(parentStep) { }

        public bool Enabled { get; set; } = true;
        public string Description { get; set; }
        public bool UseSolution { get; set; }
        /// <summary>
        /// Both solution numbers default to 1 and are written only when their matching flag is set.
        /// </summary>
        public int SolutionToUse { get; set; } = 1;
        public bool EquilibrateWithSolution { get; set; }
        public int SolutionToEquilibrateWith { get; set; } = 1;
        public BindingList<Exchange> Exchanges { get; private set; } = new BindingList<Exchange>();

        /// <summary>
        /// Writes nothing when disabled or without exchanges.
        /// </summary>
        public void WriteFile(StreamWriter writer)
        {
            if (!Enabled || Exchanges.Count == 0)
                return;

            if (UseSolution)
                writer.WriteLine($"USE solution {SolutionToUse}");

            // A range is written only when EndId exceeds StartId; e.g. 2 and 4 give "EXCHANGE 2-4
            // Sand". Trim drops the trailing space that an empty Description leaves.
            if (EndId > StartId)
                writer.WriteLine($"EXCHANGE {StartId}-{EndId} {Description}".Trim());
            else
                writer.WriteLine($"EXCHANGE {StartId} {Description}".Trim());

            foreach (Exchange exchange in Exchanges)
                writer.WriteLine("\t" + exchange.Formula + "\t" + exchange.Moles.ToString(CultureInfo.InvariantCulture));

            if (EquilibrateWithSolution)
                writer.WriteLine($"\t-equilibrate with solution {SolutionToEquilibrateWith}");

            writer.WriteLine();
        }
    }

    /// <summary>
    /// An exchange site (e.g. X) and its moles.
    /// </summary>
    public class Exchange
    {
        public string Formula { get; set; }
        public double Moles { get; set; }
    }
}

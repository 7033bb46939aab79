using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// An EQUILIBRIUM_PHASES block: pure phases the solution is brought to equilibrium with.
    /// </summary>
    public class EquilibriumPhaseAssemblage : ReferenceableSettings
    {
        public EquilibriumPhaseAssemblage(SimulationStep parentStep) : base(parentStep) { }

        public bool Enabled { get; set; } = true;
        public string Description { get; set; }
        public bool UseSolution { get; set; }
        public int SolutionToUse { get; set; } = 1;
        public bool SaveSolution { get; set; }
        public int SolutionToSaveAs { get; set; } = 1;
        public string NodeName { get; set; }
        public BindingList<EquilibriumPhase> Phases { get; private set; } = new BindingList<EquilibriumPhase>();

        /// <summary>
        /// Writes nothing when disabled or without phases. USE comes before the block and SAVE
        /// after it.
        /// </summary>
        public void WriteFile(StreamWriter writer)
        {
            if (!Enabled || Phases.Count == 0)
                return;

            if (UseSolution)
                writer.WriteLine($"USE solution {SolutionToUse}");

            if (EndId > StartId)
                writer.WriteLine($"EQUILIBRIUM_PHASES {StartId}-{EndId} {Description}".Trim());
            else
                writer.WriteLine($"EQUILIBRIUM_PHASES {StartId} {Description}".Trim());

            foreach (EquilibriumPhase phase in Phases)
                writer.WriteLine(phase);

            if (SaveSolution)
                writer.WriteLine($"SAVE solution {SolutionToSaveAs}");

            writer.WriteLine();
        }
    }

    /// <summary>
    /// A pure phase with its target saturation index and the moles present.
    /// </summary>
    public class EquilibriumPhase
    {
        public string Name { get; set; }
        public double SaturationIndex { get; set; }
        public double Amount { get; set; } = 10;

        public override string ToString()
        {
            return "\t" + Name + "\t" + SaturationIndex.ToString(CultureInfo.InvariantCulture) + "\t" + Amount.ToString(CultureInfo.InvariantCulture);
        }
    }
}

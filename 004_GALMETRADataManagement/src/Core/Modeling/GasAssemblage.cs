using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// A GAS_PHASE block at fixed pressure or fixed volume.
    /// </summary>
    public class GasAssemblage : ReferenceableSettings
    {
        public GasAssemblage(SimulationStep parentStep) : base(parentStep) { }

        public bool Enabled { get; set; } = true;
        public string Description { get; set; }
        public bool FixedPressure { get; set; } = true;
        public bool SpecifyPressure { get; set; }
        public bool SpecifyVolume { get; set; }
        public bool SpecifyTemperature { get; set; }
        public double Pressure { get; set; } = 1;
        public double Volume { get; set; } = 1;
        public double Temperature { get; set; } = 25;
        /// <summary>
        /// The solution the gas phase reacts with; 0 uses the step's solution.
        /// </summary>
        public int UseSolution { get; set; }
        public bool EquilibrateWithSolution { get; set; }
        public int SolutionToEquilibrateWith { get; set; } = 1;
        public string NodeName { get; set; }
        public BindingList<Gas> Gases { get; private set; } = new BindingList<Gas>();

        /// <summary>
        /// Writes nothing when disabled or without gases; pressure, volume and temperature are
        /// written only when specified.
        /// </summary>
        public void WriteFile(StreamWriter writer)
        {
            if (!Enabled || Gases.Count == 0)
                return;

            if (UseSolution > 0)
                writer.WriteLine($"USE solution {UseSolution}");

            if (EndId > StartId)
                writer.WriteLine($"GAS_PHASE {StartId}-{EndId} {Description}".Trim());
            else
                writer.WriteLine($"GAS_PHASE {StartId} {Description}".Trim());

            writer.WriteLine(FixedPressure ? "\t-fixed_pressure" : "\t-fixed_volume");
            if (SpecifyPressure)
                writer.WriteLine("\t-pressure\t" + Pressure.ToString(CultureInfo.InvariantCulture));
            if (SpecifyVolume)
                writer.WriteLine("\t-volume\t" + Volume.ToString(CultureInfo.InvariantCulture));
            if (SpecifyTemperature)
                writer.WriteLine("\t-temperature\t" + Temperature.ToString(CultureInfo.InvariantCulture));

            foreach (Gas gas in Gases)
                writer.WriteLine("\t" + gas.Name + "\t" + gas.PartialPressure.ToString(CultureInfo.InvariantCulture));

            if (EquilibrateWithSolution)
                writer.WriteLine($"\t-equilibrate with solution {SolutionToEquilibrateWith}");

            writer.WriteLine();
        }
    }

    /// <summary>
    /// A gas component (e.g. CO2(g)) and its initial partial pressure in atmospheres.
    /// </summary>
    public class Gas
    {
        public string Name { get; set; }
        public double PartialPressure { get; set; }
    }
}

using System;
using System.IO;
using System.ComponentModel;
using System.Globalization;
using GALMETRA.DataManagement.Core.Properties;

namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// Represents a reaction to be carried out in a step.
    /// </summary>
    public class Reaction : ReferenceableSettings
    {
        /// <summary>
        /// Initializes a new instance of Reaction.
        /// </summary>
        /// <param name="parentStep">The step the reaction belongs to.</param>
        public Reaction(SimulationStep parentStep) : base(parentStep)
        {

        }

        /// <summary>
        /// Gets or sets a description for the reaction.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Determines if the reaction is enabled.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Gets the collection of parts composing the reaction.
        /// </summary>
        public BindingList<ReactionPart> Parts { get; private set; } = new BindingList<ReactionPart>();

        /// <summary>
        /// Gets or sets the moles of the reaction.
        /// </summary>
        public double Mols { get; set; } = 0.1;

        /// <summary>
        /// Gets or sets the number of steps to perform.
        /// </summary>
        public int StepCount { get; set; } = 1;

        /// <summary>
        /// Saves the configured object to a valid PHREEQC input file.
        /// </summary>
        /// <param name="writer">The writer object managing the input file save operation.</param>
        public void WriteFile(StreamWriter writer)
        {
            // A disabled reaction or one with no parts writes nothing.
            if (!Enabled || Parts.Count == 0)
                return;

            // Writes an id range only when EndId exceeds StartId; otherwise only StartId is
            // written.
            if (EndId > StartId)
                writer.WriteLine($"REACTION {StartId}-{EndId} {Description}".Trim());
            else
                writer.WriteLine($"REACTION {StartId} {Description}".Trim());

            // Stoichiometry and moles use the invariant culture so a decimal comma from the user's
            // locale never reaches the input file.
            foreach (ReactionPart part in Parts)
                writer.WriteLine("\t" + part.Name + "\t" + part.Stoichio.ToString(CultureInfo.InvariantCulture));

            // Mols and StepCount default to 0.1 and 1, giving "0.1 moles\tIn 1 steps".
            writer.WriteLine($"\t{Mols.ToString(CultureInfo.InvariantCulture)} moles\tIn {StepCount} steps");
            writer.WriteLine();
        }
    }
}

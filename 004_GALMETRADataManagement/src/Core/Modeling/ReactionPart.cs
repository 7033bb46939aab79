namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// Represents a partial member of a reaction definition.
    /// </summary>
    public class ReactionPart
    {
        /// <summary>
        /// Gets or sets the name of the reactant.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the stoichiometric value in the reaction.
        /// </summary>
        public double Stoichio { get; set; } = 1.0;
    }
}

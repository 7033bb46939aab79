namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// Base of a PHREEQC block that belongs to a step and is written under a range of numbers
    /// (StartId to EndId) that later steps can refer to.
    /// </summary>
    public abstract class ReferenceableSettings
    {
        protected ReferenceableSettings(SimulationStep parentStep)
        {
            ParentStep = parentStep;
        }

        /// <summary>
        /// Gets the step the block belongs to.
        /// </summary>
        public SimulationStep ParentStep { get; private set; }

        /// <summary>
        /// Gets or sets the first number of the block.
        /// </summary>
        public int StartId { get; set; }

        /// <summary>
        /// Gets or sets the last number of the block.
        /// </summary>
        public int EndId { get; set; }
    }
}

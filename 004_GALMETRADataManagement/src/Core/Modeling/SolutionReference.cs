namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// A solution number a step can use: a defined solution or a solution saved by an earlier
    /// step.
    /// </summary>
    public class SolutionReference
    {
        public int Id { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Gives "N - description", or "N" when there is no description.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(Description))
                return Id.ToString();

            return string.Format("{0} - {1}", Id, Description);
        }
    }
}

using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;
using GALMETRA.DataManagement.SmartMatching.Models;

namespace GALMETRA.DataManagement.Chemistry.SmartMatching
{
    /// <summary>
    /// Pairs a master-list row with the smart-match score that put it forward as the likely
    /// intended parameter for an unresolved analyte.
    /// </summary>
    public sealed class MasterMatchProposal
    {
        /// <summary>
        /// Both arguments are stored as given, without null checks.
        /// </summary>
        public MasterMatchProposal(MasterParameter master, ParameterMatchResult match)
        {
            Master = master;
            Match = match;
        }

        /// <summary>The master-list row that was proposed (source of new-parameter defaults).</summary>
        public MasterParameter Master { get; }

        /// <summary>
        /// The engine's score/breakdown. <see cref="ParameterMatchResult.Destination"/> is the
        /// synthetic <see cref="ChemicalRecord"/> that round-trips back to <see cref="Master"/>.
        /// </summary>
        public ParameterMatchResult Match { get; }
    }
}

using System.Collections.Generic;
using GALMETRA.DataManagement.SmartMatching.Models;

namespace GALMETRA.DataManagement.SmartMatching.Abstractions
{
    /// <summary>
    /// Read-only view of the managed chemical dictionary.
    /// </summary>
    public interface IChemicalDictionarySource
    {
        /// <summary>
        /// The parameter matcher calls this once, in its constructor. A null return is treated as
        /// an empty dictionary.
        /// </summary>
        IReadOnlyList<ChemicalRecord> GetChemicals();
    }
}

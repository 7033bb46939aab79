namespace GALMETRA.DataManagement.SmartMatching.Models
{
    /// <summary>A matching candidate in the destination vocabulary, with its names and identifiers.</summary>
    public sealed class ChemicalRecord
    {
        /// <summary>Creates a new record.</summary>
        public ChemicalRecord(int id, string name, string shortName = null, string formula = null, string cas = null)
        {
            // Everything but id and name is optional and stays null when omitted; nothing is
            // validated or normalized here, the CAS number included.
            Id = id;
            Name = name;
            ShortName = shortName;
            Formula = formula;
            Cas = cas;
        }

        /// <summary>Identifier of the destination entry.</summary>
        public int Id { get; }

        /// <summary>Name of the destination entry.</summary>
        public string Name { get; }

        /// <summary>Short name, when present.</summary>
        public string ShortName { get; }

        /// <summary>Formula, when present.</summary>
        public string Formula { get; }

        /// <summary>CAS Registry Number, when present.</summary>
        public string Cas { get; }
    }
}

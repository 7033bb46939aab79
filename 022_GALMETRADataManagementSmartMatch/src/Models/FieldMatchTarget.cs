namespace GALMETRA.DataManagement.SmartMatching.Models
{
    /// <summary>A destination field/column the matcher tries to map a source column onto.</summary>
    public sealed class FieldMatchTarget
    {
        /// <summary>Creates a new target.</summary>
        public FieldMatchTarget(string key, string displayName = null, string destinationType = null)
        {
            // SmartFieldMatcher drops targets whose Key is null or whitespace, and matches on
            // DisplayName only when it is not blank.
            Key = key;
            DisplayName = displayName;
            DestinationType = destinationType;
        }

        /// <summary>Stable identifier of the target column.</summary>
        public string Key { get; }

        /// <summary>Human readable column caption; used for matching instead of Key when present.</summary>
        public string DisplayName { get; }

        /// <summary>Destination type of the target column.</summary>
        public string DestinationType { get; }
    }
}

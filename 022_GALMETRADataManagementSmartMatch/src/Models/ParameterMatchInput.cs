namespace GALMETRA.DataManagement.SmartMatching.Models
{
    /// <summary>Input for parameter resolution: a free text parameter name plus an optional CAS hint.</summary>
    public sealed class ParameterMatchInput
    {
        /// <summary>Creates a new input.</summary>
        public ParameterMatchInput(string name, string casHint = null)
        {
            // Neither value is checked here; CasNumberParser.IsValid can test the hint.
            Name = name;
            CasHint = casHint;
        }

        /// <summary>Free text parameter name, e.g. "Cadmium".</summary>
        public string Name { get; }

        /// <summary>Optional CAS number as additional evidence, e.g. "7440-43-9".</summary>
        public string CasHint { get; }
    }
}

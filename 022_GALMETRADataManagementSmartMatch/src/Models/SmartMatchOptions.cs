using System.Collections.Generic;

namespace GALMETRA.DataManagement.SmartMatching.Models
{
    /// <summary>Switches and thresholds for <see cref="Abstractions.ISmartFieldMatcher"/> and related matching methods.</summary>
    public sealed class SmartMatchOptions
    {
        /// <summary>Minimum 0 - 100 confidence for auto mapping a source column; below that it remains unmapped. Default 40.</summary>
        public double AutoFillThreshold { get; set; } = 40d;

        /// <summary>When true the destination type restricts candidate targets. Default true.</summary>
        public bool EnforceTypeGate { get; set; } = true;

        /// <summary>Exact equality on normalized CAS numbers extracted from names. Default true.</summary>
        public bool EnableCas { get; set; } = true;

        /// <summary>Built-in synonym dictionary stage. Default true.</summary>
        public bool EnableAlias { get; set; } = true;

        /// <summary>FuzzySharp scorers after aliases, with threshold. Default true.</summary>
        public bool EnableFuzzy { get; set; } = true;

        /// <summary>Optional explicit path of the custom alias JSON file. Default null.</summary>
        public string CustomAliasFilePath { get; set; }

        /// <summary>Tokens treated as structural markers; case-insensitive whole token comparison. Default ["total", "kjeldahl", "dissolved", "field filtered"].</summary>
        public IReadOnlyCollection<string> CompoundTokens { get; set; } = DefaultCompoundTokens;

        /// <summary>A runner-up within this margin of the top score makes the result ambiguous. Default 3.</summary>
        public double AmbiguityMargin { get; set; } = 3d;

        /// <summary>
        /// Static, so it is initialized before any instance initializer reads it, despite appearing
        /// after the property. Every instance that keeps the default shares this one array.
        /// </summary>
        private static readonly string[] DefaultCompoundTokens = { "total", "kjeldahl", "dissolved", "field filtered" };
    }
}

/*
 * Checks the smart matchers with the FuzzySharp scorer. SmartParameterMatcher matches parameter
 * names and CAS numbers against a fixed three-record dictionary, and SmartFieldMatcher matches
 * file headers to template fields. Each result records which record or field was chosen and how
 * the match was made.
 */
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.SmartMatching.Abstractions;
using GALMETRA.DataManagement.SmartMatching.Engine;
using GALMETRA.DataManagement.SmartMatching.Models;
using GALMETRA.DataManagement.SmartMatching.Scoring;
using Xunit;

namespace GALMETRA.Tests.SmartMatching
{
    public class SmartMatcherTests
    {
        /// <summary>
        /// Inside this class the name refers to this source, not the generic Dictionary. It returns
        /// a new list of three records, ids 1 to 3, on each call.
        /// </summary>
        private sealed class Dictionary : IChemicalDictionarySource
        {
            public IReadOnlyList<ChemicalRecord> GetChemicals() => new List<ChemicalRecord>
            {
                new ChemicalRecord(1, "Benzene", cas: "71-43-2"),
                new ChemicalRecord(2, "Toluene", cas: "108-88-3"),
                new ChemicalRecord(3, "1,2-Dichloroethane", cas: "107-06-2"),
            };
        }

        private static ParameterMatchResult MatchOne(string name, string cas = null)
        {
            var matcher = new SmartParameterMatcher(new Dictionary(), new FuzzySharpScorer());
            // SingleOrDefault gives null when nothing matches, which the isomer test relies on,
            // and throws if one input yields several results.
            return matcher.Match(new[] { new ParameterMatchInput(name, cas) }, null).SingleOrDefault();
        }

        [Fact]
        public void MisspeltNameMatchesFuzzilyAndCasNumberMatchesExactly()
        {
            var fuzzy = MatchOne("Benzne");
            Assert.Equal(1, fuzzy.Destination.Id);
            Assert.Equal(MatchType.Fuzzy, fuzzy.MatchType);

            // The name matches no record, so only the CAS number can find Toluene, id 2.
            var cas = MatchOne("Unknown solvent", "108-88-3");
            Assert.Equal(2, cas.Destination.Id);
            Assert.Equal(MatchType.Cas, cas.MatchType);
        }

        [Fact]
        public void OtherIsomerIsNeverMatched()
        {
            // Same letters, other locants: 1,3- must not fill in the 1,2- record.
            Assert.Null(MatchOne("1,3-Dichloroethane"));
        }

        [Fact]
        public void ColumnHeadersMatchByNameSynonymAndSpelling()
        {
            var targets = new[]
            {
                new FieldMatchTarget("StationName", "Station Name"),
                new FieldMatchTarget("Concentration"),
                new FieldMatchTarget("SampleDate", "Sample Date"),
            };
            // Results are keyed by destination so each target's result can be looked up directly.
            // A repeated destination would throw here.
            var results = new SmartFieldMatcher(new FuzzySharpScorer())
                .Match(targets, new[] { "STATION_NAME", "Result", "Sampl Date" }, null)
                .ToDictionary(r => r.DestinationKey);

            Assert.Equal("STATION_NAME", results["StationName"].SourceKey);
            Assert.Equal(MatchType.Exact, results["StationName"].MatchType);
            Assert.Equal("Result", results["Concentration"].SourceKey);
            // Concentration is given no display name here, yet "Result" still matches it as an
            // alias.
            Assert.Equal(MatchType.Alias, results["Concentration"].MatchType);
            Assert.Equal("Sampl Date", results["SampleDate"].SourceKey);
            Assert.Equal(MatchType.Fuzzy, results["SampleDate"].MatchType);
        }
    }
}

/*
 * Resolves chemical names and CAS numbers to single dictionary records through two lookup tables,
 * one keyed by normalized CAS and one by normalized alias text. The alias table is filled from
 * each record's Name, ShortName and Formula, with every key widened through the spelling-family
 * swaps of SynonymRules. Optional custom synonyms are added after the built-in keys, because each
 * one is tied to its record through the CAS table. A key can collect several records, and a lookup
 * answers only when the key's bucket holds exactly one distinct Id; otherwise it returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.SmartMatching.Models;
using GALMETRA.DataManagement.SmartMatching.Normalization;

namespace GALMETRA.DataManagement.SmartMatching.Aliases
{
    /// <summary>
    /// Lock-2 and Lock-3 resolution over the canonical chemical dictionary.
    ///
    /// Keys map to lists: a key that resolves to two different canonical
    /// records is ambiguous and never auto-fills.
    /// </summary>
    public sealed class ChemicalAliasIndex
    {
        /// <summary>
        /// Keys are CAS numbers as returned by CasNumberParser.Normalize, so formatting differences
        /// in the input do not split one number into several keys.
        /// </summary>
        private readonly Dictionary<string, List<ChemicalRecord>> _byCas =
            new Dictionary<string, List<ChemicalRecord>>(StringComparer.Ordinal);

        /// <summary>
        /// Keys are normalized names and all of their spelling-family variants, so one record
        /// usually owns several keys.
        /// </summary>
        private readonly Dictionary<string, List<ChemicalRecord>> _byAlias =
            new Dictionary<string, List<ChemicalRecord>>(StringComparer.Ordinal);

        /// <summary>
        /// A null record sequence builds empty tables, and every lookup then returns null.
        /// </summary>
        public ChemicalAliasIndex(IEnumerable<ChemicalRecord> records, CustomAliasFile customAliases = null)
        {
            foreach (var record in records ?? Enumerable.Empty<ChemicalRecord>())
            {
                if (record == null) continue;
                IndexCas(record);
                IndexAliasSource(record.Name, record);
                IndexAliasSource(record.ShortName, record);
                IndexAliasSource(record.Formula, record);
            }

            // Must run after the loop: custom synonyms find their record through ResolveByCas,
            // which needs the CAS table filled. An entry whose CAS is missing, invalid or shared
            // by two records is skipped entirely.
            ApplyCustomAliases(customAliases);
        }

        public ChemicalRecord ResolveByCas(string cas)
        {
            // If normalization leaves nothing usable, Single sees an empty key and returns null
            // rather than throwing.
            var normalized = CasNumberParser.Normalize(cas);
            return Single(_byCas, normalized);
        }

        /// <summary>
        /// Alias resolution with synonym-family expansion. The first expanded key that resolves
        /// to a single record wins.
        /// </summary>
        public ChemicalRecord ResolveByAlias(string normalizedName, out string matchedKey)
        {
            matchedKey = null;
            // An ambiguous variant does not stop the search; the next variant is tried, and null
            // comes back only when no variant has exactly one record.
            foreach (var key in SynonymRules.Expand(normalizedName))
            {
                var hit = Single(_byAlias, key);
                if (hit == null) continue;
                matchedKey = key;
                return hit;
            }

            return null;
        }

        private void IndexCas(ChemicalRecord record)
        {
            // Invalid CAS values are left out of the index, so such a record can still be found by
            // alias but never by CAS.
            if (!CasNumberParser.IsValid(record.Cas)) return;
            Add(_byCas, CasNumberParser.Normalize(record.Cas), record);
        }

        private void IndexAliasSource(string value, ChemicalRecord record)
        {
            var normalized = TextNormalizer.NormalizeChemicalName(value);
            if (string.IsNullOrEmpty(normalized)) return;
            // For example, a normalized 'aluminium sulphate' is stored under four keys: itself,
            // 'aluminium sulfate', 'aluminum sulphate' and 'aluminum sulfate'.
            foreach (var key in SynonymRules.Expand(normalized))
            {
                Add(_byAlias, key, record);
            }
        }

        private void ApplyCustomAliases(CustomAliasFile customAliases)
        {
            if (customAliases?.Aliases == null) return;
            foreach (var alias in customAliases.Aliases)
            {
                if (alias?.Synonyms == null) continue;
                var record = ResolveByCas(alias.Cas);
                if (record == null) continue;
                foreach (var synonym in alias.Synonyms) IndexAliasSource(synonym, record);
            }
        }

        private static void Add(Dictionary<string, List<ChemicalRecord>> index, string key, ChemicalRecord record)
        {
            if (string.IsNullOrEmpty(key)) return;
            if (!index.TryGetValue(key, out var bucket))
            {
                bucket = new List<ChemicalRecord>();
                index[key] = bucket;
            }

            // De-duplicating by Id stops one record that reaches the same key through both its
            // name and its formula from looking ambiguous.
            if (bucket.All(r => r.Id != record.Id)) bucket.Add(record);
        }

        private static ChemicalRecord Single(Dictionary<string, List<ChemicalRecord>> index, string key)
        {
            if (string.IsNullOrEmpty(key) || !index.TryGetValue(key, out var bucket)) return null;
            // A bucket holding two different Ids is ambiguous and yields null, the same result as
            // a missing key.
            return bucket.Count == 1 ? bucket[0] : null;
        }
    }
}

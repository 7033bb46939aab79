/*
 * Defines the report's sections and their per-user state. The registry holds sections sorted by
 * default order: built-ins from the static catalog at 10 to 90, then user-added sections from 100
 * in steps of 10. It creates default states and reconciles saved states against the current set.
 * Preferences are stored as a list of id, included flag, order and optional config.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.QcReportModule
{
    public sealed class QcSectionRegistry
    {
        public sealed class QcSectionInfo
        {
            public QcSectionInfo(string id, string title, bool defaultIncluded, int defaultOrder, bool hasEditor)
            {
                Id = id;
                Title = title;
                DefaultIncluded = defaultIncluded;
                DefaultOrder = defaultOrder;
                HasEditor = hasEditor;
            }

            public string Id { get; }
            public string Title { get; }
            public bool DefaultIncluded { get; }
            public int DefaultOrder { get; }
            public bool HasEditor { get; }
        }

        /// <summary>
        /// Default orders step by 10, leaving gaps between built-in sections.
        /// </summary>
        public static readonly IReadOnlyList<QcSectionInfo> Catalog = new[]
        {
            new QcSectionInfo("metadata", "Metadata", true, 10, true),
            new QcSectionInfo("summary-chem", "Summary chemistry", true, 20, true),
            new QcSectionInfo("calculated", "Calculated", true, 30, true),
            new QcSectionInfo("major-ions", "Major ions", true, 40, true),
            new QcSectionInfo("ratios", "Ratios", true, 50, true),
            new QcSectionInfo("holding-time", "Parameters exceeding holding time", true, 60, false),
            new QcSectionInfo("natural-range", "Parameters outside natural range", true, 70, false),
            new QcSectionInfo("below-mdl", "Parameters below MDL", true, 80, false),
            new QcSectionInfo("reliability", "Reliability tests", true, 90, true),
        };

        private readonly List<IQcSection> _sections;

        public QcSectionRegistry(IEnumerable<IQcSection> sections)
        {
            // OrderBy is stable, so sections with equal orders keep their input order.
            _sections = sections.OrderBy(s => s.DefaultOrder).ToList();
        }

        public IReadOnlyList<IQcSection> Sections => _sections;

        /// <summary>
        /// Exact, case-sensitive id match; returns null when absent and the first match when ids
        /// repeat.
        /// </summary>
        public IQcSection ById(string id) => _sections.FirstOrDefault(s => s.Id == id);

        /// <summary>One state per section, in the default order, included per the registry defaults.</summary>
        public List<QcSectionState> CreateDefaultStates()
        {
            return _sections
                .Select(s => new QcSectionState { Id = s.Id, Included = s.DefaultIncluded, Order = s.DefaultOrder })
                .ToList();
        }

        /// <summary>
        /// Brings a persisted preference back into line with the current registry: drops ids
        /// that no longer exist, defaults ids that were added since it was saved, dedupes, and
        /// orders the result.
        /// </summary>
        public List<QcSectionState> Reconcile(IEnumerable<QcSectionState> saved)
        {
            // Null entries and unknown ids are dropped, and for a repeated id the first saved
            // entry wins.
            var byId = (saved ?? Enumerable.Empty<QcSectionState>())
                .Where(s => s != null && ById(s.Id) != null)
                .GroupBy(s => s.Id)
                .ToDictionary(g => g.Key, g => g.First());

            var states = new List<QcSectionState>();
            foreach (IQcSection section in _sections)
            {
                if (byId.TryGetValue(section.Id, out QcSectionState state))
                    states.Add(state);
                else
                    states.Add(new QcSectionState { Id = section.Id, Included = section.DefaultIncluded, Order = section.DefaultOrder });
            }
            // Sorted by the saved Order, with ties keeping registry order; saved ratios at 5 plus
            // metadata at 10 puts ratios first, with every other section following at its default
            // order.
            return states.OrderBy(s => s.Order).ToList();
        }

        public static QcSectionRegistry CreateDefault() => CreateDefault(null);

        public static QcSectionRegistry CreateDefault(IEnumerable<QcCustomSectionInfo> custom)
        {
            return new QcSectionRegistry(Catalog
                .Select(info => (IQcSection)new QcSection(info.Id, info.Title, info.DefaultIncluded, info.DefaultOrder, info.HasEditor, null, null))
                .Concat(BuildCustomSections(custom, null)));
        }

        /// <summary>User-added sections, ordered after the built-in ones; "Section" when untitled.</summary>
        internal static IEnumerable<IQcSection> BuildCustomSections(
            IEnumerable<QcCustomSectionInfo> custom,
            System.Func<QcCustomSectionInfo, System.Func<IQcSectionEditor>> editorFactoryOf)
        {
            // Built lazily with yield, so the sequence is produced only when enumerated; a null
            // input gives no sections.
            if (custom == null) yield break;
            // Numbering starts after the last built-in order of 90.
            int order = 100;
            foreach (QcCustomSectionInfo info in custom)
            {
                // Entries without an id are skipped and take no order slot, so accepted sections
                // stay 10 apart.
                if (info == null || string.IsNullOrEmpty(info.Id)) continue;
                string title = string.IsNullOrWhiteSpace(info.Title) ? "Section" : info.Title;
                // Custom sections are included by default and report an editor.
                yield return new QcSection(info.Id, title, true, order, true, editorFactoryOf?.Invoke(info), null);
                order += 10;
            }
        }
    }

    public sealed class QcSectionState
    {
        public string Id { get; set; }
        public bool Included { get; set; }
        public int Order { get; set; }

        /// <summary>Per-item enables / editor config (e.g. which calculated items are on).</summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Newtonsoft.Json.Linq.JObject Config { get; set; }
    }
}

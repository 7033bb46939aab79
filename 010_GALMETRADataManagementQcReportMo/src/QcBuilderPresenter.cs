using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// The QC report builder's logic layer: owns nothing, renders nothing. The builder form supplies
    /// the view and engine seams. On load it seeds the source selection and the section outline
    /// (with stored includes/config) and runs one shared compose over the selection, showing the
    /// flag summary and wiring the preview's sample source.
    /// </summary>
    public sealed class QcBuilderPresenter
    {
        private readonly IQcBuilderView _view;
        // Mutable: rebuilt when a user adds/removes a custom Note.
        private QcSectionRegistry _registry;
        private readonly QcReportSettings _settings;
        private readonly Func<ISample, QcReportRequest, QcReportModel> _build;
        private readonly Func<QcSelection, List<ISample>> _resolve;
        private readonly Action<QcReportSettings> _save;
        // Rebuild the registry over the current custom-Note set.
        private readonly Func<IEnumerable<QcCustomSectionInfo>, QcSectionRegistry> _buildRegistry;

        /// <summary>
        /// Every seam is required. The view events are wired here, so Initialize must run after
        /// construction to seed the view.
        /// </summary>
        public QcBuilderPresenter(IQcBuilderView view, QcSectionRegistry registry, QcReportSettings settings,
            Func<ISample, QcReportRequest, QcReportModel> build, Func<QcSelection, List<ISample>> resolve,
            Action<QcReportSettings> save, Func<IEnumerable<QcCustomSectionInfo>, QcSectionRegistry> buildRegistry)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _registry = registry ?? throw new ArgumentNullException(nameof(registry));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _build = build ?? throw new ArgumentNullException(nameof(build));
            _resolve = resolve ?? throw new ArgumentNullException(nameof(resolve));
            _save = save ?? throw new ArgumentNullException(nameof(save));
            _buildRegistry = buildRegistry ?? throw new ArgumentNullException(nameof(buildRegistry));

            _view.SectionSelected += (s, id) => ShowEditor(id);
            _view.SelectionChanged += (s, e) => OnSelectionChanged();
            // A config edit reshapes the preview; don't re-run over all samples (the heavy path).
            _view.ConfigChanged += (s, e) => RebuildPreview();
            // Picking another preview sample re-renders only that sample; it does not rerun the
            // summary.
            _view.PreviewSampleChanged += (s, e) => RebuildPreview();
            _view.RunRequested += (s, e) => Run();
            _view.SaveRequested += (s, e) => Save();
            _view.ExportRequested += (s, fmt) => OnExportRequested(fmt);
            _view.AddSectionRequested += (s, title) => OnAddSection(title);
            _view.RemoveSectionRequested += (s, id) => OnRemoveSection(id);
            _view.RenameSectionRequested += (s, r) => OnRenameSection(r.Id, r.Title);
        }

        /// <summary>Seeds the source and the outline and runs the first build.</summary>
        public void Initialize()
        {
            _view.ShowSelection(_settings.Selection);
            _view.ShowOutline(_settings.Sections, id => _registry.ById(id)?.Title);
            // Open straight onto the first section's config.
            var first = _settings.Sections.Select(s => s.Id).FirstOrDefault();
            if (first != null)
            {
                ShowEditor(first);
            }
            // Run also fills the preview's sample list and renders the first preview.
            Run();
        }

        private void OnSelectionChanged()
        {
            // A new source selection takes the heavy path: the samples are re-resolved, then every
            // report is rebuilt and the summary refreshed.
            _settings.Selection = _view.CurrentSelection;
            Run();
        }

        /// <summary>Resolves the selected section from the registry and asks the view to show it with this builder's stored config (null ⇒ the module's defaults).</summary>
        private void ShowEditor(string sectionId)
        {
            var section = _registry.ById(sectionId);
            if (section == null) return;
            _view.ShowSectionEditor(section, ConfigFor(sectionId));
        }

        private JObject ConfigFor(string sectionId) =>
            _settings.Sections.FirstOrDefault(s => s.Id == sectionId)?.Config;

        /// <summary>The one shared compose: builds each selected sample's report, composes it once, and shows the flag summary.</summary>
        private void Run()
        {
            // A null resolve counts as no samples. The summary then covers zero reports and the
            // preview is left unchanged.
            var samples = _resolve(_settings.Selection) ?? new List<ISample>();
            _view.SetPreviewSamples(samples);

            var states = CurrentStates();
            var request = BuildRequest(states);
            // The states and request are built once and shared by every sample. Samples whose
            // build returns null drop out of the summary without notice.
            var results = samples
                .Select(s => _build(s, request))
                .Where(m => m != null)
                .Select(m => QcReportComposer.Compose(m, states).Model)
                .ToList();
            _view.ShowSummary(QcFlagSummary.Summarize(results));
            // The resolved samples and states are passed on so the preview does not resolve again
            // or re-read the view.
            RebuildPreview(samples, states);
        }

        /// <summary>Renders the chosen sample (or the first selected), ordered by the current included states; also the target of config and preview-sample changes.</summary>
        private void RebuildPreview(List<ISample> samples = null, List<QcSectionState> states = null)
        {
            // The view's chosen sample wins. When called from a config or preview-sample change,
            // samples is null and the selection is resolved again.
            var sample = _view.SelectedPreviewSample
                         ?? (samples ?? _resolve(_settings.Selection))?.FirstOrDefault();
            if (sample == null) return;
            states = states ?? CurrentStates();
            var composition = QcReportComposer.Compose(_build(sample, BuildRequest(states)), states);
            // Custom Notes are appended after composing, in included order, so they follow the
            // outline.
            EnrichCustomSections(composition.Model, composition.OrderedIncludedIds, states);
            _view.ShowPreview(composition.Model, composition.OrderedIncludedIds);
        }

        /// <summary>Gives each included custom Note its title + the stored body in its config. No-op for ordinary sections.</summary>
        private void EnrichCustomSections(QcReportModel model, IReadOnlyList<string> orderedIncludedIds, List<QcSectionState> states)
        {
            if (model == null || orderedIncludedIds == null) return;
            foreach (var id in orderedIncludedIds)
            {
                if (!QcCustomSectionInfo.IsCustomId(id)) continue;
                // "Section" is the title of a Note the current registry does not know.
                var title = _registry.ById(id)?.Title ?? "Section";
                // The body comes from the live states, so an unsaved edit shows in the preview and
                // export.
                var config = states.FirstOrDefault(s => s != null && s.Id == id)?.Config;
                model.CustomSections.Add(new CustomNote(id, title, QcCustomSectionInfo.BodyOf(config)));
            }
        }

        /// <summary>Gathers the per-section catalogue params from the given per-section configs — the named subsets that filter the build.</summary>
        private static QcReportRequest BuildRequest(IReadOnlyList<QcSectionState> states)
        {
            // The catalogue sections are matched by these fixed ids. The first state with the id
            // wins, and an absent section gives a null config.
            JObject ConfigOf(string id) => states.FirstOrDefault(s => s != null && s.Id == id)?.Config;
            return new QcReportRequest
            {
                MetadataParamNames = QcSectionConfig.ParamNames(ConfigOf("metadata")),
                SummaryParamNames = QcSectionConfig.ParamNames(ConfigOf("summary-chem")),
                MajorIonParamNames = QcSectionConfig.ParamNames(ConfigOf("major-ions")),
                RatioPairs = QcSectionConfig.RatioPairs(ConfigOf("ratios")),
                ReliabilityRanges = QcSectionConfig.ReliabilityRanges(ConfigOf("reliability")),
            };
        }

        /// <summary>The view's outline read back into section states (order from the tree), each with its Config: the editor's live values when an editor covers the section, else the stored config — so an edited-then-moved-away section keeps its values. Null Config for a section with no (or default) config.</summary>
        private List<QcSectionState> CurrentStates()
        {
            // A null outline yields no states, so nothing is included.
            var order = _view.OutlineOrderedIds ?? new List<string>();
            var included = _view.IncludedById;
            var configs = _view.EditorConfigs;
            // ToDictionary throws on a duplicate or null section id, so stored ids must be unique
            // and non-null.
            var stored = _settings.Sections.ToDictionary(s => s.Id, s => s);
            var states = new List<QcSectionState>(order.Count);
            // Order is the outline position, not the stored Order. An outline [summary-chem,
            // metadata] gives summary-chem Order 0.
            for (int i = 0; i < order.Count; i++)
            {
                var id = order[i];
                stored.TryGetValue(id, out var stateRef);
                // Config precedence: the editor's live value, then the stored config, then null
                // (defaults).
                var config = (configs != null && configs.TryGetValue(id, out var c)) ? c : stateRef?.Config;
                // Included precedence: the view, then the stored flag, then true. A section
                // unknown to both is included.
                var isIncluded = (included != null && included.TryGetValue(id, out var inc)) ? inc : stateRef?.Included ?? true;
                states.Add(new QcSectionState
                {
                    Id = id, Order = i, Included = isIncluded, Config = config,
                });
            }
            return states;
        }

        /// <summary>Runs the export now (no save): the report gathered like the preview — the preview's chosen sample when one, else the first selected — then handed to the view to export in the asked format.</summary>
        private void OnExportRequested(QcExportFormat format)
        {
            // Whichever sample shows in the preview — fall back to the first.
            var sample = _view.SelectedPreviewSample
                         ?? _resolve(_settings.Selection)?.FirstOrDefault();
            // With no sample to show, the export does nothing and gives no message.
            if (sample == null) return;

            // This is the same compose path as the preview, so the export matches what is shown.
            var states = CurrentStates();
            var composition = QcReportComposer.Compose(_build(sample, BuildRequest(states)), states);
            EnrichCustomSections(composition.Model, composition.OrderedIncludedIds, states);
            _view.RunExport(format, composition.Model, composition.OrderedIncludedIds);
        }

        private void Save()
        {
            // The view is folded in first, so unsaved outline order, includes and editor values
            // are persisted.
            FoldViewIntoSettings();
            _save(_settings);
        }

        // The freshest view read of the source + outline + the per-section editor's live configs folded into the settings; shared by Save and the list mutations.
        private void FoldViewIntoSettings()
        {
            _settings.Selection = _view.CurrentSelection;
            _settings.ApplyFromView(_view.OutlineOrderedIds, _view.IncludedById, _view.EditorConfigs);
        }

        // ---------------------------------------------------------------
        // Add / remove / rename custom Notes
        // ---------------------------------------------------------------

        /// <summary>Add a Note: title, included. Folds the view in first so unsaved edits aren't lost, then rebuilds the registry, re-renders the outline and selects the new row.</summary>
        private void OnAddSection(string title)
        {
            if (string.IsNullOrWhiteSpace(title)) return;
            // The fold comes before the list changes, since RefreshOutline re-renders from
            // settings and would otherwise discard pending edits.
            FoldViewIntoSettings();
            var id = QcCustomSectionInfo.NewId();
            _settings.CustomSections.Add(new QcCustomSectionInfo(id, title.Trim(), "note"));
            // The new Note goes last: stored orders 0, 1, 4 give 5, and an empty list gives 0. A
            // null Config means it starts with an empty body.
            _settings.Sections.Add(new QcSectionState { Id = id, Included = true, Order = _settings.Sections.Count == 0 ? 0 : _settings.Sections.Max(s => s.Order) + 1, Config = null });
            RebuildRegistry();
            RefreshOutline(selectId: id);
        }

        /// <summary>Remove a custom Note from both lists, then re-render + reselect the first remaining section.</summary>
        private void OnRemoveSection(string id)
        {
            // Only custom Notes can be removed. Built-in section ids are ignored.
            if (!QcCustomSectionInfo.IsCustomId(id)) return;
            FoldViewIntoSettings();
            _settings.CustomSections.RemoveAll(c => c != null && c.Id == id);
            _settings.Sections.RemoveAll(s => s != null && s.Id == id);
            RebuildRegistry();
            // The remaining section with the lowest Order is reselected. When none remain,
            // selectId is null and no editor is shown.
            RefreshOutline(selectId: _settings.Sections.OrderBy(s => s.Order).Select(s => s.Id).FirstOrDefault());
        }

        /// <summary>Rename a custom Note — persisted so the report + outline show the new title. No-op for an ordinary section or a blank title.</summary>
        private void OnRenameSection(string id, string title)
        {
            if (!QcCustomSectionInfo.IsCustomId(id) || string.IsNullOrWhiteSpace(title)) return;
            FoldViewIntoSettings();
            var custom = _settings.CustomSections.FirstOrDefault(c => c != null && c.Id == id);
            // An unknown custom id stops here, but the view has already been folded into settings.
            if (custom == null) return;
            custom.Title = title.Trim();
            RebuildRegistry();
            RefreshOutline(selectId: id);
        }

        /// <summary>Swap the registry for one that knows the current custom-Note set.</summary>
        private void RebuildRegistry() => _registry = _buildRegistry(_settings.CustomSections);

        /// <summary>Re-render the outline (and the editor of section selectId) + recompute; the freshest state is assumed already folded via FoldViewIntoSettings.</summary>
        private void RefreshOutline(string selectId)
        {
            // OrderBy is stable, so sections with equal Order keep their list order.
            _settings.Sections = _settings.Sections.OrderBy(s => s.Order).ToList();
            _view.ShowOutline(_settings.Sections, id => _registry.ById(id)?.Title);
            if (selectId != null) { _view.SelectSection(selectId); ShowEditor(selectId); }
            // A rerun is needed because adding, removing or renaming changes the included set and
            // the Note titles.
            Run();
        }
    }
}

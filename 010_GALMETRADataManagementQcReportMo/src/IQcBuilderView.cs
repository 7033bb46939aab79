using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry.Services;
using Newtonsoft.Json.Linq;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// The builder presenter pushes state through the Show methods and reads user state back
    /// through the properties and events.
    /// </summary>
    public interface IQcBuilderView
    {
        void ShowSelection(QcSelection selection);

        QcSelection CurrentSelection { get; }

        /// <summary>Populate the outline list: check boxes from <paramref name="states"/>, labels via <paramref name="titleOf"/>.</summary>
        void ShowOutline(IReadOnlyList<QcSectionState> states, Func<string, string> titleOf);

        /// <summary>Ordered section ids currently present in the outline.</summary>
        IReadOnlyList<string> OutlineOrderedIds { get; }

        /// <summary>Current include checkbox per report section id.</summary>
        IReadOnlyDictionary<string, bool> IncludedById { get; }

        void SelectSection(string id);

        /// <summary>Host a per-section editor in the editor pane with its saved config.</summary>
        void ShowSectionEditor(IQcSection section, JObject config);

        /// <summary>Configs of the section editors, by section id.</summary>
        IReadOnlyDictionary<string, JObject> EditorConfigs { get; }

        /// <summary>
        /// The draw order is passed separately from the model, so the same model can be previewed
        /// in any outline order.
        /// </summary>
        void ShowPreview(
            QcReportModel model,
            IReadOnlyList<string> orderedSectionIds);

        void ShowSummary(QcFlagSummary summary);

        /// <summary>Feed the preview sample combo.</summary>
        void SetPreviewSamples(IReadOnlyList<ISample> samples);

        ISample SelectedPreviewSample { get; }

        event EventHandler<string> SectionSelected;

        event EventHandler SelectionChanged;

        event EventHandler ConfigChanged;

        event EventHandler PreviewSampleChanged;

        event EventHandler RunRequested;

        event EventHandler SaveRequested;

        event EventHandler<QcExportFormat> ExportRequested;

        /// <summary>
        /// The model and order are passed in explicitly rather than read from the outline by the
        /// view.
        /// </summary>
        void RunExport(QcExportFormat format, QcReportModel model, IReadOnlyList<string> orderedIds);

        event EventHandler<string> AddSectionRequested;

        event EventHandler<string> RemoveSectionRequested;

        /// <summary>
        /// Rename requests carry their own request type rather than a bare id.
        /// </summary>
        event EventHandler<QcSectionRenameRequest> RenameSectionRequested;
    }
}

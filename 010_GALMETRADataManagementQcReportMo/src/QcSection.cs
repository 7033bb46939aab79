using System;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// Immutable descriptor of a QC report section: how it appears in the section
    /// list, and how to build its editor and its renderer. A factory that was not
    /// supplied yields null.
    /// </summary>
    internal sealed class QcSection : IQcSection
    {
        private readonly Func<IQcSectionEditor> _editorFactory;
        private readonly Func<QcReportModel, IQcSectionRenderer> _rendererFactory;

        public QcSection(string id, string title, bool defaultIncluded, int defaultOrder, bool hasEditor,
            Func<IQcSectionEditor> editorFactory = null, Func<QcReportModel, IQcSectionRenderer> rendererFactory = null)
        {
            // Id and title are required. Both factories may be omitted.
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Title = title ?? throw new ArgumentNullException(nameof(title));
            DefaultIncluded = defaultIncluded;
            DefaultOrder = defaultOrder;
            // HasEditor is stored as given and is not checked against editorFactory, so it can be
            // true while CreateEditor returns null.
            HasEditor = hasEditor;
            _editorFactory = editorFactory;
            _rendererFactory = rendererFactory;
        }

        public string Id { get; }

        public string Title { get; }

        public bool DefaultIncluded { get; }

        public int DefaultOrder { get; }

        public bool HasEditor { get; }

        public IQcSectionEditor CreateEditor()
        {
            // Each call builds a new editor, or returns null when no factory was given.
            return _editorFactory?.Invoke();
        }

        public IQcSectionRenderer CreateRenderer(QcReportModel model)
        {
            return _rendererFactory?.Invoke(model);
        }
    }
}

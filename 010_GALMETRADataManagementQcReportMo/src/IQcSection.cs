using Newtonsoft.Json.Linq;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// One section type in the QC Report.
    /// </summary>
    public interface IQcSection
    {
        /// <summary>
        /// Outline order, include flags and editor configs in the builder are all keyed by section
        /// id.
        /// </summary>
        string Id { get; }

        string Title { get; }

        bool DefaultIncluded { get; }

        int DefaultOrder { get; }

        bool HasEditor { get; }

        IQcSectionEditor CreateEditor();

        IQcSectionRenderer CreateRenderer(QcReportModel model);
    }
}

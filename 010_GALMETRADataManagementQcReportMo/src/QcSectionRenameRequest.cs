/*
 * Holds the section id and new title of a rename request, fixed once it is built.
 */
namespace GALMETRA.DataManagement.QcReportModule
{
    public sealed class QcSectionRenameRequest
    {
        public QcSectionRenameRequest(string id, string title)
        {
            Id = id;
            Title = title;
        }

        public string Id { get; }
        public string Title { get; }
    }
}

using System.Xml;
using GALMETRA.DataManagement.Infrastructure;

using System.Drawing;

namespace GALMETRA.DataManagement.Core.OnlineSharing
{
    //represents an object to orchestrate a series of online sharing tasks (i.e., publishing a set of related files)
    public interface IPublishProcess
    {
        /// <summary>
        /// Overloads take either a file path or in-memory content with a target name and optional
        /// nested subfolders.
        /// </summary>
        void PublishData(string dataFile);
        void PublishData(string data, string fileName, params string[] subFolders);

        /// <summary>
        /// Content published at the root of the destination rather than in a subfolder.
        /// </summary>
        void PublishRootHtml(string htmlData);
        void PublishHtml(string htmlFile);
        void PublishHtml(string htmlData, string fileName, params string[] subFolders);

        void SetTabIcon(Image image);

        /// <summary>
        /// XML node recording the published pages.
        /// </summary>
        XmlNode PagesEntry { get; }

        /// <summary>
        /// Long publishing steps should check this and stop early when the user cancels.
        /// </summary>
        bool CancellationPending { get; }

        /// <summary>
        /// Relative paths between the HTML and data folders, used to build links between them.
        /// </summary>
        string PathFromHtmlToData { get; }
        string PathFromDataToHtml { get; }

        bool DestinationIsInHouse { get; }
    }
    /// <summary>
    /// What a publishing step tells the process to do next: go on, skip this item, or stop.
    /// </summary>
    public enum PublishResult { Continue, Skip, Cancel }
}

/*
 * Records what the online-sharing wizard publishes so a settings page can be checked without a
 * real destination. Published data is kept in Data, keyed by the path or file name given, and the
 * root HTML in RootHtml. HTML files and tab icons are accepted and dropped. SharingHost keeps
 * every settings control a module adds, in the order they were added.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.OnlineSharing;

namespace GALMETRA.Tests.OnlineSharing
{
    /// <summary>
    /// What the online-sharing wizard hands each settings page: it keeps what is published.
    /// </summary>
    internal sealed class PublishRecorder : IPublishProcess
    {
        /// <summary>
        /// Owns the single node handed out as PagesEntry; the node stays attached to this document
        /// for the recorder's lifetime.
        /// </summary>
        private readonly XmlDocument m_pages = new XmlDocument();

        public PublishRecorder()
        {
            // An XmlDocument takes only one document element, so this "Page" element is the root
            // that pages write under.
            PagesEntry = m_pages.AppendChild(m_pages.CreateElement("Page"));
        }

        public Dictionary<string, string> Data { get; } = new Dictionary<string, string>();
        public string RootHtml { get; private set; }
        public XmlNode PagesEntry { get; }
        /// <summary>
        /// Always false, so a page never sees the publish as cancelled.
        /// </summary>
        public bool CancellationPending => false;
        public string PathFromHtmlToData => "../data";
        public string PathFromDataToHtml => "../html";
        public bool DestinationIsInHouse => true;
        /// <summary>
        /// The file is read when this is called, and the key is the path as given. Publishing the
        /// same path again keeps only the latest contents.
        /// </summary>
        public void PublishData(string dataFile) => Data[dataFile] = File.ReadAllText(dataFile);
        /// <summary>
        /// The sub-folders are not part of the key, so two files with the same name keep only the
        /// later data.
        /// </summary>
        public void PublishData(string data, string fileName, params string[] subFolders) => Data[fileName] = data;
        public void PublishRootHtml(string htmlData) => RootHtml = htmlData;
        public void PublishHtml(string htmlFile) { }
        public void PublishHtml(string htmlData, string fileName, params string[] subFolders) { }
        public void SetTabIcon(Image image) { }
    }

    /// <summary>The wizard's host of the settings pages: it keeps the pages the modules add.</summary>
    internal sealed class SharingHost : IOnlineSharingHost
    {
        public List<OnlineSharingSettingsControl> Controls { get; } = new List<OnlineSharingSettingsControl>();
        public void AddSettingsControl(OnlineSharingSettingsControl control) => Controls.Add(control);
    }
}

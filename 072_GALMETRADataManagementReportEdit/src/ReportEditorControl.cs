/*
 * Hosts the report editor: a toolbox list, a page canvas, a page list, a property grid and a Word
 * export button. Tool collections fill the toolbox, and picking a tool hands it to the canvas,
 * which places it on the current page. The page list and m_template.Pages are kept in step by
 * index, so every add or delete touches both in the same order. Export walks the template pages
 * and writes each component's Open XML element into the body of a new .docx file.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ReportEditor.Services;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace GALMETRA.DataManagement.ReportEditor
{
    public partial class ReportEditorControl : UserControl, IReportEditor
    {
        /// <summary>
        /// Holds the pages being edited; its Pages list mirrors listBoxPages item for item.
        /// </summary>
        private ReportTemplate m_template = new ReportTemplate();

        public ReportEditorControl()
        {
            InitializeComponent();
        }

        public void AddTools(IReportToolCollection toolsCollection)
        {
            if (toolsCollection == null)
                return;

            var tools = toolsCollection.GetTools();
            if (tools.Count == 0)
                return;

            // One list view group per collection, keyed and titled by the collection name.
            var group = listViewTools.Groups.Add(toolsCollection.Name, toolsCollection.Name);
            foreach (var t in tools)
            {
                ListViewItem item = null;
                // Tools without an icon use image 0 from the resource stream; otherwise the icon
                // is appended and its index is the new last one, so with 3 images before, the new
                // icon gets index 3.
                if (t.Icon == null)
                    item = group.Items.Add(t.Name, 0);
                else
                {
                    toolboxImages.Images.Add(t.Icon);
                    item = group.Items.Add(t.Name, toolboxImages.Images.Count - 1);
                }
                // The tool rides in Tag so the selection handler can read it back.
                item.Tag = t;
                // Adding to the group alone does not show the item; it must also be in the list
                // view's Items.
                listViewTools.Items.Add(item);
            }
        }

        private void ListViewTools_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (listViewTools.SelectedItems.Count == 0)
                    return;
                var tool = listViewTools.SelectedItems[0].Tag as IReportTool;
                if (tool == null)
                    return;
                // The canvas keeps this tool until one rectangle is drawn with it, then clears it;
                // clearing the selection here leaves it set.
                reportPagePanel.ToolToAdd = tool;
            }
            catch (Exception ae)
            {
                Messaging.ShowErrorMessage(ae);
            }
        }

        #region Events

        private void ListBoxPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var page = listBoxPages.SelectedItem as ReportPage;
                if (page == null)
                    return;
                reportPagePanel.Page = page;
            }
            catch (Exception ae)
            {
                Messaging.LogAndShowErrorMessage(ae);
            }
        }

        private void ReportEditorControl_Load(object sender, EventArgs e)
        {
            try
            {
                m_template.Pages.Add(new ReportPage{Name = "Cover page"});
                listBoxPages.Items.Add(m_template.Pages[0]);
                // Selecting index 0 fires ListBoxPages_SelectedIndexChanged, which shows this
                // cover page on the canvas.
                listBoxPages.SelectedIndex = 0;
            }
            catch (Exception ae)
            {
                Messaging.LogAndShowErrorMessage(ae);
            }
        }

        private void ButtonAddPage_Click(object sender, EventArgs e)
        {
            try
            {
                var page = new ReportPage { Name = "New page" };
                m_template.Pages.Add(page);
                listBoxPages.Items.Add(page);
                // Selecting the new page raises the selection event, which shows it on the canvas.
                listBoxPages.SelectedItem = page;
            }
            catch (Exception ae)
            {
                Messaging.LogAndShowErrorMessage(ae);
            }
        }

        private void ButtonDeletePage_Click(object sender, EventArgs e)
        {
            try
            {
                // The last remaining page is never deleted here.
                if (listBoxPages.Items.Count <= 1)
                    return;
                var index = listBoxPages.SelectedIndex;
                listBoxPages.Items.RemoveAt(index);
                m_template.Pages.RemoveAt(index);
                // Keeps the same position or steps back to the new last page: deleting index 2 of
                // three pages leaves two, so min(2, 1) selects index 1.
                index = Math.Max(0, Math.Min(index, listBoxPages.Items.Count - 1));
                listBoxPages.SelectedIndex = index;
            }
            catch (Exception ae)
            {
                Messaging.LogAndShowErrorMessage(ae);
            }
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            try
            {
                var fileName=string.Empty;
                using (var sfd = new SaveFileDialog{ DefaultExt="docx", Filter="Word documents|*.docx", FileName=m_template.Name+".docx"})
                {
                    if (sfd.ShowDialog() != DialogResult.OK)
                        return;
                    fileName = sfd.FileName;
                }
                // Created with auto-save on, so the package is written when the using block
                // disposes it.
                using (var document = WordprocessingDocument.Create(fileName, WordprocessingDocumentType.Document, true))
                {
                    MainDocumentPart main = document.AddMainDocumentPart();
                    var body = new Body();
                    main.Document = new Document(body);
                    for (var pageIndex = 0; pageIndex < m_template.Pages.Count; ++pageIndex)
                    {
                        // A break goes before every page but the first, so three pages give two
                        // breaks; Word takes a break only inside a run of a paragraph.
                        if (pageIndex != 0)
                            body.AppendChild(new Paragraph(new Run(new Break{Type=BreakValues.Page})));
                        foreach (var c in m_template.Pages[pageIndex].Components)
                        {
                            // Components whose element is null or not an OpenXmlElement are left
                            // out of the document.
                            var element = c.Component.GetElement() as OpenXmlElement;
                            if (element != null)
                                body.AppendChild(element);
                        }
                    }
                }
            }
            catch (Exception ae)
            {
                Messaging.LogAndShowErrorMessage(ae);
            }
        }

        #endregion

        private void ReportPagePanel_ReportComponentSelected(object sender, ReportComponentSelectedEventArgs e)
        {
            try
            {
                // The grid edits the hosted component itself, not the host with its area.
                propertyGrid.SelectedObject = e.Component.Component;
            }
            catch (Exception ae)
            {
                Messaging.LogAndShowErrorMessage(ae);
            }
        }

        private void reportPagePanel_ReportComponentSelected(object sender, ReportComponentSelectedEventArgs e)
        {

        }
    }
}

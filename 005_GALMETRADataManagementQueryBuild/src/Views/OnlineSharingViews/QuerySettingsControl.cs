/*
 * Provides an online-sharing settings page where the user ticks queries in a project tree, stores
 * the ticked query ids as JSON, and on publish runs each ticked query and publishes its result as
 * an XML file plus a page entry. The constructor builds the tree with check boxes and loads every
 * folder and query, so DeserializeSettings can re-check saved ids only after construction. Publish
 * reads the checked nodes again through GetSelectedQueries, so what is exported is whatever is
 * checked at that moment. ExportQuery executes a query, renames and formats its columns through
 * ProcessFields, converts coordinates and units, then writes the XML and a "Query" page node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.UltraWinTree;
using Newtonsoft.Json;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.OnlineSharing;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.OnlineSharing;
using GALMETRA.DataManagement.ProjectManager;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.QueryBuilder.Properties;

namespace GALMETRA.DataManagement.QueryBuilder.Views.OnlineSharingViews
{
    public class QuerySettingsControl : OnlineSharingSettingsControl, IProjectTreeListener<IQueryRecord>
    {
        private IContainer components;
        /// <summary>
        /// Filled only by DeserializeSettings and used there to re-check nodes; selection elsewhere
        /// is read from the tree's check states, not from this list.
        /// </summary>
        private List<int> m_savedQueryIds = new List<int>();
        private Label labelHeader;
        private ProjectTreeControl projectTreeView;

        public QuerySettingsControl()
        {
            InitializeComponent();
            // Set before LoadQueryTree so the nodes get check boxes, which GetSelectedQueries
            // reads and CheckQueries sets.
            projectTreeView.UltraTree.Override.NodeStyle = NodeStyle.SynchronizedCheckBox;
            LoadQueryTree();
        }

        public override string Title
        {
            // Also used by ExportQuery as the folder part of each page entry's path, e.g.
            // "Queries/<name>.xml".
            get { return "Queries"; }
        }

        public override string SerializeSettings()
        {
            // Produces a JSON array of ids, e.g. "[3,7]" when the queries with ids 3 and 7 are
            // checked.
            return JsonConvert.SerializeObject(GetSelectedQueries().Select(a => a.Id).ToList());
        }

        public override void DeserializeSettings(string source)
        {
            // Nodes already checked stay checked; this only adds checks for the saved ids.
            m_savedQueryIds = JsonConvert.DeserializeObject<List<int>>(source);

            if (m_savedQueryIds.Count > 0)
            {
                foreach (var node in projectTreeView.UltraTree.Nodes)
                    CheckQueries(node, m_savedQueryIds);
            }
        }

        public override PublishResult Publish(IPublishProcess process)
        {
            // Checked before anything is written, so a pending cancel publishes nothing for this
            // page.
            if (process.CancellationPending)
                return PublishResult.Cancel;

            var queries = GetSelectedQueries();

            // With nothing checked, no tab icon or root page is published for queries.
            if (queries.Count == 0)
                return PublishResult.Skip;

            process.SetTabIcon(Resources.databases_blue_16);
            process.PublishRootHtml(Resources.QueriesHtml);

            foreach (var query in queries)
                try
                {
                    // Checked between queries, so queries exported before a cancel stay published.
                    if (process.CancellationPending)
                        return PublishResult.Cancel;

                    ExportQuery(process, query);
                }
                catch (Exception eQueryExport)
                {
                    Logger.LogException(eQueryExport, "Exception occured while exporting queries to online sharing.");
                    // On a failed export the user is asked whether to go on; Yes moves to the next
                    // query, any other answer cancels the whole publish.
                    if (Messaging.ShowYesNoMessage(string.Format(Resources.UnableToExecuteQuery, query.Name), false) != DialogResult.Yes)
                        return PublishResult.Cancel;
                }

            return PublishResult.Continue;
        }

        private void ExportQuery(IPublishProcess process, IQueryRecord query)
        {
            // A null result skips the XML file, but the page node below is still appended.
            var dt = BaseServices.Queries.ExecuteQuery(query);

            // Coordinate unit categories passed to the display-unit conversion.
            var unitCats = new List<string> {"X", "Y"};
            var formatInfoList = new List<DataColumnFormatInfo>();
            // Escapes characters not valid in XML names, e.g. "My Query" becomes "My_x0020_Query";
            // the escaped form names the file and the Name attribute, while Label keeps the raw
            // name.
            var nameFrom = XmlConvert.EncodeName(query.Name);

            if (dt != null)
            {
                dt.TableName = query.Name;

                // Runs first so columns are renamed and formatInfoList is filled before the
                // conversions and before WriteTableToXML reads that list.
                ProcessFields(dt, query.Design, formatInfoList);
                CoreServices.Projection.ConvertToDisplayCoordForTable(dt, KnownFields.Station.X.GetDecimalPlaces(), KnownFields.Station.Y.GetDecimalPlaces());
                DataTableUnitConversion.ConvertToDispUnit(dt, BaseServices.TemplateService, unitCats, query.Design);

                var xml = UtilPublisherWriteData.WriteTableToXML(dt, formatInfoList);
                process.PublishData(xml, nameFrom + ".xml");
            }

            var node = process.PagesEntry.AppendChildNode("Query");
            node.SaveXMLAttrValue("Name", nameFrom);
            node.SaveXMLAttrValue("Label", query.Name);
            // Relative path to the published file, e.g. "Queries/My_x0020_Query.xml", matching the
            // name passed to PublishData.
            node.InnerText = String.Format("{0}/{1}.xml", Title, nameFrom);
        }

        private void ProcessFields(DataTable tbl, IQueryXML queryXML, List<DataColumnFormatInfo> columnFormats)
        {
            if (tbl == null || queryXML == null)
                return;

            int columnCount = tbl.Columns.Count;
            // Cleared so the list holds formats for this table only.
            columnFormats.Clear();

            // Walks columns from last to first, so entries are added to columnFormats in reverse
            // column order.
            for (int i = columnCount - 1; i >= 0; i--)
            {
                var column = tbl.Columns[i];
                // Spaces become underscores, e.g. "Station Name" becomes "Station_Name"; the alias
                // lookup below uses this renamed form.
                column.ColumnName = column.ColumnName.Replace(' ', '_');
                var alias = column.ColumnName;

                // Columns without alias info or with an empty table or column name stay in the
                // table but get no format entry.
                if (queryXML.GetInfoForAlias(alias, out var tableName, out var columnName)
                    && !String.IsNullOrEmpty(tableName) && !String.IsNullOrEmpty(columnName))
                {
                    var info = FieldProcessHelper.ResolveUnitAndFormatter(tableName, columnName, alias, column);
                    if (info != null)
                        columnFormats.Add(info);
                }
            }
        }

        #region TreeView

        /// <summary>
        /// The tree serves only for ticking queries, so these listener callbacks do nothing.
        /// </summary>
        public void ProjectTreeItemActivated(IQueryRecord item)
        {
            //not implemented
        }

        public void ProjectTreeItemSelected(IQueryRecord item)
        {
            //not implemented
        }

        public void DeleteProjectTreeItem(IQueryRecord item)
        {
            //not implemented
        }

        public void RenameProjectTreeItem(IQueryRecord item)
        {
            //not implemented
        }

        public void DeleteProjectTreeItem(IFolder item)
        {
            //not implemented
        }

        public void RenameProjectTreeItem(IFolder item)
        {
            //not implemented
        }

        public ContextMenuStrip GetProjectTreeItemContextMenu(IQueryRecord item)
        {
            // Null means the tree shows no context menu for query items.
            return null;
        }

        public void MoveItemToFolder(IQueryRecord item, IFolder folder)
        {
            //not implemented
        }

        private void LoadQueryTree()
        {
            // Registers this control as the tree's listener for the root queries node.
            var queriesNode = projectTreeView.CreateProjectTreeNode(ProjectManager.Properties.Resources.QueriesNode, "Query", this);
            var folders = BaseServices.Queries.GetAllFolders();
            queriesNode.PopulateFolders(folders);

            var queries = BaseServices.Queries.GetQueriesList();
            foreach (var specimen in queries)
            {
                var imageKey = "Query";

                // Queries not built in the designer get a separate icon.
                if (!specimen.IsDesigned)
                    imageKey = "QueryManual";

                // A query whose folder id is not found among the loaded folders falls through and
                // is added under the root node.
                if (specimen.FolderId.HasValue)
                {
                    var subFolder = queriesNode.GetSubFolder(specimen.FolderId.Value);
                    if (subFolder != null)
                    {
                        subFolder.AddItem(specimen.Name, specimen, imageKey);
                        continue;
                    }
                }

                queriesNode.AddItem(specimen.Name, specimen, imageKey);
            }

            queriesNode.Expand();
        }

        public List<IQueryRecord> GetSelectedQueries()
        {
            var queryList = new List<IQueryRecord>();

            // Starts the recursive walk from each top-level node.
            foreach (var node in projectTreeView.UltraTree.Nodes)
                AddCheckedQueriesToList(node, queryList);

            return queryList;
        }

        private void AddCheckedQueriesToList(UltraTreeNode node, List<IQueryRecord> list)
        {
            // Only checked nodes tagged as query items are collected; folder nodes are skipped but
            // their children are still visited.
            if (node.CheckedState == CheckState.Checked && node.Tag is IProjectTreeItem<IQueryRecord>)
                list.Add(((IProjectTreeItem<IQueryRecord>) node.Tag).Item);

            foreach (var childNode in node.Nodes)
                AddCheckedQueriesToList(childNode, list);
        }

        private void CheckQueries(UltraTreeNode node, List<int> list)
        {
            // Checks a query node whose item Id is in the list, e.g. [3,7] checks ids 3 and 7;
            // other nodes keep their state.
            if (node.Tag is IProjectTreeItem<IQueryRecord> && list.Contains(((IProjectTreeItem<IQueryRecord>) node.Tag).Item.Id))
                node.CheckedState = CheckState.Checked;

            foreach (var childNode in node.Nodes)
                CheckQueries(childNode, list);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-created components only on an explicit dispose, before the base
            // class cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            labelHeader = new Label();
            projectTreeView = new ProjectTreeControl();
            SuspendLayout();
            // 
            // labelHeader
            // 
            labelHeader.AutoSize = true;
            labelHeader.Dock = DockStyle.Top;
            labelHeader.Location = new Point(10, 10);
            labelHeader.Name = "labelHeader";
            labelHeader.Padding = new Padding(0, 0, 0, 5);
            labelHeader.Size = new Size(118, 18);
            labelHeader.TabIndex = 0;
            labelHeader.Text = "Select queries to export";
            // 
            // projectTreeView
            // 
            projectTreeView.Dock = DockStyle.Fill;
            projectTreeView.Location = new Point(10, 28);
            projectTreeView.Name = "projectTreeView";
            projectTreeView.Size = new Size(433, 388);
            projectTreeView.TabIndex = 4;
            // 
            // QuerySettingsControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(projectTreeView);
            Controls.Add(labelHeader);
            Name = "QuerySettingsControl";
            Padding = new Padding(10);
            Size = new Size(453, 426);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}

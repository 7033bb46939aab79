/*
 * Runs a dialog where the user names a new report template, picks a base template or the blank
 * one, and can link a saved query; the presenter then creates and opens the template. The Load
 * handler fills the template combo from the presenter, builds the query tree from folders and
 * queries, and loads a cloned data template into the category tree. The OK handler checks its
 * inputs in a fixed order and returns early on the first failure; only a successful creation sets
 * NewTemplateName and closes the form. The table buttons move Table objects between the category
 * tree and the list box, and the check box turns the query tree on or off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.WellProfileModule.Properties;

namespace GALMETRA.DataManagement.WellProfileModule.Views
{
    using Resources = GALMETRA.DataManagement.WellProfileModule.Properties.Resources;

    public partial class CreateReportTemplateView : Form
    {
        #region FIELDS
        /// <summary>
        /// Built in the constructor from the template folder; it lists template names, checks
        /// whether a file exists and creates the template.
        /// </summary>
        private CreateReportTemplateViewPresenter m_presenter = null;
        /// <summary>
        /// Key for the image added in the constructor and looked up with IndexOfKey in
        /// InitializeQueryTree; the two uses must match, or IndexOfKey returns -1.
        /// </summary>
        private const string QueryImageKey  = "Query";
        private const string FolderImageKey = "Folder";
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Stays null if the dialog is cancelled or creation throws.
        /// </summary>
        public string NewTemplateName { get; private set; }
        #endregion

        #region CREATION
        /// <summary>
        /// Public constructor to initializes a new instance of the CreateReportTemplateView class. 
        /// </summary>
        public CreateReportTemplateView(string templateFolder)
        {
            // Must run first, because it creates imageListTreeView and treeViewQueries, which the
            // lines below use.
            this.InitializeComponent();

            this.m_presenter = new CreateReportTemplateViewPresenter(templateFolder);

            this.imageListTreeView.Images.Add(FolderImageKey, Resources.folder_16);
            this.imageListTreeView.Images.Add(QueryImageKey,  Resources.query_16);

            this.treeViewQueries.ImageList = this.imageListTreeView;
        }
        #endregion

        #region METHODS

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                Core.Services.CoreServices.Help.ShowHelpTopic(this, "Report_Editor.htm");
            }
            catch (Exception exc)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void CreateReportTemplateView_Load(object sender, EventArgs e)
        {
            try
            {
                // If one step throws, the steps after it are skipped; the error is logged and
                // shown, and the form stays open.
                this.InitializeTemplatesCombo();
                this.InitializeQueryTree();
                this.InitializeTemplateTree();
            }
            catch (Exception exc)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // A query must be selected only when the use-query box is checked.
            if (this.treeViewQueries.SelectedNode == null && this.checkBoxUseQuery.Checked)
            {
                GALMETRA.Common.Messaging.ShowWarningMessage(Resources.QueryEmptyError);
                return;
            }

            string newTemplateName;
            bool setupBlankTemplate = false;
            // Only an exactly empty name is rejected here; whitespace passes.
            if (this.textBoxTemplateName.Text.Equals(string.Empty))
            {
                GALMETRA.Common.Messaging.ShowWarningMessage(Resources.NameEmptyError);
                return;
            }

            // InitializeTemplatesCombo selects the first entry, so the combo normally has a
            // selection here.
            string baseTemplateFileName = (string)this.comboTemplates.SelectedItem;
            if (baseTemplateFileName.Equals(Resources.BlankTemplateName))
            {
                setupBlankTemplate = true;
                // The blank template always gets a .pptx extension and skips the overwrite prompt
                // below.
                newTemplateName = this.textBoxTemplateName.Text + ".pptx";
            }
            else
            {
                // The extension comes from the base file and the base name is cut at its first
                // dot, e.g. base "Standard.pptx" with name "Wells" gives "Wells.pptx" and stem
                // "Standard"; "My.Report.pptx" gives stem "My".
                newTemplateName = this.textBoxTemplateName.Text + Path.GetExtension(baseTemplateFileName);
                baseTemplateFileName = baseTemplateFileName.Substring(0, baseTemplateFileName.IndexOf("."));
                // The comparison ignores case, so "standard" against "Standard.pptx" is rejected.
                if (baseTemplateFileName.ToUpper().Equals(this.textBoxTemplateName.Text.ToUpper()))
                {
                    GALMETRA.Common.Messaging.ShowWarningMessage(Resources.SameNewAndBaseTemplates);
                    return;
                }

                // The Yes/No prompt appears only when the file already exists; answering No keeps
                // the dialog open.
                if (this.m_presenter.TemplateExist(newTemplateName) &&
                   GALMETRA.Common.Messaging.ShowYesNoMessage(string.Format(Resources.FileExists, this.textBoxTemplateName.Text), false) == DialogResult.No)
                {
                    return;
                }
            }

            try
            {
                // Stays null when the box is unchecked or when the selected node is the root or a
                // folder, because those Tags are not IQueryRecord.
                IQueryRecord query = null;
                if (this.checkBoxUseQuery.Checked && this.treeViewQueries.SelectedNode != null)
                {
                    if (this.treeViewQueries.SelectedNode.Tag is IQueryRecord)
                    {
                        query = (IQueryRecord)this.treeViewQueries.SelectedNode.Tag;
                    }
                }

                if (setupBlankTemplate)
                {
                    this.m_presenter.CreateAndShowTemplate(newTemplateName, query);
                }
                else
                {
                    // Passes the full combo entry, because baseTemplateFileName has been cut down
                    // to its stem.
                    this.m_presenter.CreateAndShowTemplate(newTemplateName, query, (string)this.comboTemplates.SelectedItem);
                }

                // Set before Close, so the caller can read it after the dialog returns.
                this.NewTemplateName = newTemplateName;
                this.Close();
            }
            catch (ApplicationException ex)
            {
                GALMETRA.Common.Messaging.ShowWarningMessage(ex.Message);
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Initializes the combo with all the standard templates name and the blank template.
        /// </summary>
        private void InitializeTemplatesCombo()
        {
            this.comboTemplates.Items.Clear();
            List<string> templateFileNames = this.m_presenter.GetTemplateNames();
            if (templateFileNames != null)
            {
                foreach (string templateFileName in templateFileNames)
                {
                    this.comboTemplates.Items.Add(templateFileName);
                }
                // With an empty list, Items[0] throws, and the Load handler reports the error.
                this.comboTemplates.SelectedItem = this.comboTemplates.Items[0];
            }
        }

        private void InitializeQueryTree()
        {
            this.treeViewQueries.Nodes.Clear();

            List<IQueryRecord> queries = BaseServices.Queries.GetQueriesList();
            List<IFolder> folders = BaseServices.Queries.GetAllFolders();

            // The root node has no Tag, so selecting it yields no query in the OK handler.
            var rootNode = this.treeViewQueries.Nodes.Add(Resources.Queries);
            rootNode.ImageIndex = this.imageListTreeView.Images
                .IndexOfKey(CreateReportTemplateView.QueryImageKey);
            rootNode.SelectedImageIndex = this.imageListTreeView.Images
                .IndexOfKey(CreateReportTemplateView.QueryImageKey);

            // Every folder goes directly under the root, so the tree has only one folder level.
            foreach (var folder in folders)
            {
                var node = rootNode.Nodes.Add(folder.Name);
                node.ImageIndex = this.imageListTreeView.Images
                    .IndexOfKey(CreateReportTemplateView.FolderImageKey);
                node.SelectedImageIndex = this.imageListTreeView.Images
                    .IndexOfKey(CreateReportTemplateView.FolderImageKey);
                node.Tag = folder;
            }

            foreach (var query in queries)
            {
                // A query with no FolderId, or whose folder is not found, goes under the root.
                var parent = this.GetFolderNode(query, rootNode);
                TreeNode node;

                if (parent != null)
                {
                    node = parent.Nodes.Add(query.Name);
                }
                else
                {
                    node = rootNode.Nodes.Add(query.Name);
                }
                node.ImageIndex = this.imageListTreeView.Images
                    .IndexOfKey(CreateReportTemplateView.QueryImageKey);
                node.SelectedImageIndex = this.imageListTreeView.Images
                    .IndexOfKey(CreateReportTemplateView.QueryImageKey);
                node.Tag = query;
            }
        }

        private void InitializeTemplateTree()
        {
            // The template is cloned, so the Exposed and field changes below affect only this
            // view's copy.
            ITemplate template = BaseServices.TemplateService.Template.Clone();

            List<GALMETRA.DataManagement.Data.Table> tablesToRemove = new List<GALMETRA.DataManagement.Data.Table>();
            // Station tables and all other tables are hidden with Exposed = false. Station-related
            // tables keep their Exposed value but lose their fields, so with ShowUnexposedNodes
            // off they are the only tables that can appear.
            foreach (GALMETRA.DataManagement.Data.Table table in template.Tables)
            {
                if( table.IsStationTable() )
                {
                    table.Exposed = false;
                    continue;
                }
                else if (table.IsStationRelatedTable())
                {
                    table.RemoveAllFields();
                    continue;
                }
                table.Exposed = false;
            }

            foreach (GALMETRA.DataManagement.Data.Table table in tablesToRemove)
            {
                template.RemoveTable(table);
            }

            this.treeViewCategories.ShowInvisibleNodes = false;
            this.treeViewCategories.ShowUnexposedNodes = false;
            this.treeViewCategories.CheckBoxStyle = global::GALMETRA.DataManagement.Data.Design.TemplateTreeView.CheckStyle.None;
            // The display flags are set before Template is assigned, so the tree is built with
            // them in effect.
            this.treeViewCategories.Template = template;
        }

        private TreeNode GetFolderNode(IQueryRecord query, TreeNode QueriesNode)
        {
            TreeNode node = null;

            // Only the direct children of the given node are searched, and the first folder whose
            // Id matches wins; a query without FolderId gets null.
            if (query.FolderId.HasValue)
            {
                foreach (TreeNode n in QueriesNode.Nodes)
                {
                    if (n.Tag is IFolder && query.FolderId == ((IFolder)n.Tag).Id)
                    {
                        node = n;
                        break;
                    }
                }
            }
            return node;
        }

        #endregion

        private void ButtonTable_Click(object sender, EventArgs e)
        {
            try
            {
                // Anything selected that is not a Table, such as a field or category, is ignored.
                global::GALMETRA.DataManagement.Data.Table table = this.treeViewCategories.SelectedTemplateObject as global::GALMETRA.DataManagement.Data.Table;
                if (table != null)
                {
                    // Items are compared by reference, so the same Table object is never added
                    // twice.
                    foreach (object item in this.listBoxTables.Items)
                    {
                        if (item == table)
                            return;
                    }
                    this.listBoxTables.Items.Add(table);
                }
            }
            catch (Exception exc)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void ButtonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.listBoxTables.SelectedItem == null)
                    return;
                // After removal the selection moves to the same index, capped at the last item.
                // For example, with 3 items, removing index 2 selects index 1, and removing index
                // 1 selects the item that was at index 2. An emptied list has no selection.
                int index = this.listBoxTables.SelectedIndex;
                this.listBoxTables.Items.RemoveAt(index);
                if (this.listBoxTables.Items.Count > 0)
                {
                    index = Math.Min(index, this.listBoxTables.Items.Count - 1);
                    this.listBoxTables.SelectedIndex = index;
                }
            }
            catch (Exception exc)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        void TreeViewQueries_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            try
            {
                // Fills the name from the query only while the box is blank or whitespace, so a
                // name the user typed is never overwritten. Folder and root nodes are ignored.
                if (!string.IsNullOrWhiteSpace(this.textBoxTemplateName.Text))
                    return;
                else if (e.Node.Tag is IQueryRecord)
                {
                    this.textBoxTemplateName.Text = e.Node.Text;
                }
            }
            catch (Exception exc)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void CheckBoxUseQuery_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // With the box unchecked the tree cannot be used, and the OK handler then ignores
                // any selected node.
                this.treeViewQueries.Enabled = this.checkBoxUseQuery.Checked;
            }
            catch (Exception exc)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(exc);
            }
        }
    }
}

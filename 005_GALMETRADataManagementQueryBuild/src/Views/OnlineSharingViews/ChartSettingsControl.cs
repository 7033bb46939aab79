/*
 * Edits and publishes a tree of chart pages. Folders are plain tree nodes, and each chart node
 * carries a ChartSettings in its Tag. Selecting a chart node makes it the active chart, and
 * LoadQueryDefinition fills the editors from that chart's query; the edit handlers then write
 * straight into the active ChartSettings and its node. SerializeSettings flattens the tree into a
 * JSON list in which each chart records its folder path, and DeserializeSettings rebuilds the
 * folders from those paths. Publish runs each chart's query, writes one XML file per chart plus
 * Charts.xml, and fills an HTML template with the page tree as id, text and image arrays.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using Newtonsoft.Json;

using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.OnlineSharing;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms.Query;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.QueryBuilder.Views.OnlineSharingViews
{
    public partial class ChartSettingsControl : GALMETRA.DataManagement.Core.Controls.UserControls.OnlineSharingSettingsControl
    {
        /// <summary>
        /// The ChartSettings of the chart node selected last. The editor handlers change this
        /// object itself, so every edit lands in the instance held by the node's Tag. The handlers
        /// assume it is set, and only TreeViewPages_AfterSelect sets it.
        /// </summary>
        private ChartSettings m_activeChart;
        /// <summary>
        /// The tree node that holds m_activeChart. Title edits and chart type changes update its
        /// text and image.
        /// </summary>
        private TreeNode m_activeChartNode;

        public ChartSettingsControl()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Publish also uses this value as the path prefix of each chart's entry in
        /// process.PagesEntry.
        /// </summary>
        public override string Title
        {
            get
            {
                return Properties.Resources.ChartsTitle;
            }
        }
        /// <summary>
        /// GetCurrentChartSettings also refreshes each chart's FolderPath and colour strings. The
        /// JSON therefore stores the tree as a flat list with paths, not as nested nodes.
        /// </summary>
        public override string SerializeSettings()
        {
            return JsonConvert.SerializeObject(GetCurrentChartSettings());
        }

        /// <summary>
        /// Adds to whatever tree is already present and does not clear it. Charts are restored in
        /// list order, so siblings come back in the order they were saved.
        /// </summary>
        public override void DeserializeSettings(string source)
        {
            List<ChartSettings> settings = JsonConvert.DeserializeObject<List<ChartSettings>>(source);
            foreach(ChartSettings setting in settings)
            {
                RestoreChartNode(setting);
            }

            // Opens every restored folder so the user can see all of the charts.
            treeViewPages.ExpandAll();
        }

        /// <summary>
        /// Returns Skip when the tree has no charts. It returns Cancel when the user declines a
        /// prompt or when reading a chart's query data throws, and returns Continue after the root
        /// HTML has been written.
        /// </summary>
        public override PublishResult Publish(IPublishProcess process)
        {
            List<ChartSettings> toPublishSettings = GetCurrentChartSettings();

            if(toPublishSettings.Count == 0)
            {
                return PublishResult.Skip;
            }

            // publishedTree is a scratch TreeView. It rebuilds the folder hierarchy so that
            // folders can be found again by text, and its node Tags hold integer ids.
            // publishedChildren maps a parent id to its child ids, with 0 as the invisible root.
            // publishedNames maps an id to its text, and publishedChartSettings holds chart ids
            // only, so any id missing from it is a folder.
            TreeView publishedTree = new TreeView();
            Dictionary<int, List<int>> publishedChildren = new Dictionary<int, List<int>>();
            Dictionary<int, string> publishedNames = new Dictionary<int, string>();
            Dictionary<int, ChartSettings> publishedChartSettings = new Dictionary<int, ChartSettings>();
            publishedChildren.Add(0, new List<int>());

            // Gathers one JavaScript setItem line per published chart. Each line maps the chart's
            // title to its XML file under Charts/.
            string chartJsDataHash = string.Empty;

            XmlDocument chartsConfigurationDoc = new XmlDocument();
            XmlNode chartsConfigurationRootNode = chartsConfigurationDoc.AppendRootNode("Charts");

            // Ids start at 1 because 0 is the root key in publishedChildren. Each new folder or
            // chart takes the next id, so the ids in use run without gaps from 1 to id - 1.
            int id = 1;
            foreach(ChartSettings settings in toPublishSettings)
            {
                // A chart with no series gets no id, no XML file and no tree entry.
                if(settings.Series.Count == 0)
                {
                    continue;
                }

                // Without an X-axis field the chart cannot be plotted. Yes skips only this chart,
                // and No stops the whole publish.
                if(string.IsNullOrWhiteSpace(settings.XAxisField))
                {
                    if(Messaging.ShowYesNoMessage(string.Format(Properties.Resources.ChartHasNoXAxisDefined, settings.Title)) == DialogResult.Yes)
                    {
                        continue;
                    }
                    else
                    {
                        return PublishResult.Cancel;
                    }
                }

                // EncodeName turns the title into a valid XML name for use as the file name; for
                // example, a space becomes _x0020_. Charts with equal titles get the same file
                // name. The JavaScript line keys on the raw title but points at the encoded file.
                string pubSettingsFileName = XmlConvert.EncodeName(settings.Title);
                chartJsDataHash += string.Format("chartDataHash.setItem(\"{0}\", \"Charts/{1}.xml\"){2}",
                    settings.Title, pubSettingsFileName, Environment.NewLine);

                //set tree node folder title children and xml children
                TreeNodeCollection publishedNodes = publishedTree.Nodes;
                // Walks the backslash-separated path, going into an existing folder whose text
                // matches a segment, or else creating that folder. After one segment is created,
                // the later segments search the new empty collection, so they are created as well.
                // Example: the first chart in "Sales\2020" creates Sales as id 1, 2020 as id 2 and
                // the chart as id 3; a second chart in the same path reuses 1 and 2 and gets id 4.
                if(!string.IsNullOrWhiteSpace(settings.FolderPath))
                {
                    string[] pathParts = settings.FolderPath.Split('\\');
                    bool partialMatch = false;
                    foreach(string part in pathParts)
                    {
                        partialMatch = false;
                        foreach(TreeNode node in publishedNodes)
                        {
                            if(node.Text.Equals(part))
                            {
                                publishedNodes = node.Nodes;
                                partialMatch = true;
                                break;
                            }
                        }

                        if(!partialMatch)
                        {
                            //new folder
                            TreeNode newFolder = publishedNodes.Add(part);
                            newFolder.Tag = id;

                            // A folder at root level is listed under key 0. Otherwise it is listed
                            // under its parent's id, read back from the parent's Tag, and that key
                            // is created when the parent gets its first child.
                            if(newFolder.Parent == null)
                            {
                                //new root node
                                publishedChildren[0].Add(id);
                            }
                            else
                            {
                                int parentId = (int)newFolder.Parent.Tag;
                                if(!publishedChildren.ContainsKey(parentId))
                                {
                                    publishedChildren.Add(parentId, new List<int>());
                                }

                                publishedChildren[parentId].Add(id);
                            }

                            publishedNames.Add(id, newFolder.Text);
                            id++;
                            publishedNodes = newFolder.Nodes;
                        }
                    }
                }

                //add chart node
                TreeNode chart = publishedNodes.Add(settings.Title);
                // The chart node is given its id and listed under its parent in the same way as a
                // folder. Adding it to publishedChartSettings is what marks the id as a chart.
                chart.Tag = id;
                if(chart.Parent == null)
                {
                    //new root node
                    publishedChildren[0].Add(id);
                }
                else
                {
                    int parentId = (int)chart.Parent.Tag;
                    if(!publishedChildren.ContainsKey(parentId))
                    {
                        publishedChildren.Add(parentId, new List<int>());
                    }

                    publishedChildren[parentId].Add(id);
                }
                
                publishedNames.Add(id, chart.Text);
                publishedChartSettings.Add(id, settings);
                id++;

                //create chart data that goes into the html hash for the tree
                IQueryRecord query = BaseServices.Queries.GetQuery(settings.SourceQueryId);
                // The query is looked up by SourceQueryId and run at publish time, so the
                // published data is the query's current result.
                DataTable pubResult = BaseServices.Queries.ExecuteQuery(query);

                // Charts.xml lists each chart that reaches this point by its encoded title.
                chartsConfigurationRootNode.AppendChildNode("Chart").InnerXml = XmlConvert.EncodeName(settings.Title);

                XmlDocument chartData = new XmlDocument();
                bool isTimeSeries;
                try
                {
                    // DataColumnCollection returns null for an unknown column name. An X-axis
                    // field that is not in the result therefore throws here, and the catch shows
                    // an error and cancels.
                    isTimeSeries = (pubResult.Columns[settings.XAxisField].DataType == typeof(DateTime));
                }
                catch(Exception e)
                {
                    Messaging.LogAndShowErrorMessage(e, string.Format(Properties.Resources.FailedToPublishChart, settings.Title));
                    return PublishResult.Cancel;
                }

                // One document per chart. The root holds the title, the axis labels, the
                // time-series flag and the chart type name, and one Series element follows for
                // each series or group.
                XmlNode chartRoot = chartData.AppendRootNode("Chart");
                chartRoot.SaveXMLAttrValue("Title", settings.Title);
                chartRoot.SaveXMLAttrValue("XAxis", settings.XAxisLabel);
                chartRoot.SaveXMLAttrValue("TimeSeries", isTimeSeries);
                chartRoot.SaveXMLAttrValue("YAxis", settings.YAxisLabel);
                chartRoot.SaveXMLAttrValue("Type", settings.ChartStyle.ToString());

                // seriesNodes maps a key, either "name" or "name:groupValue", to its Series
                // element, so that all rows for one series and group add to a single element.
                // removedForFieldExclusion holds field series the user chose to drop, so that the
                // question is asked once per series and not once per row.
                Dictionary<string, XmlNode> seriesNodes = new Dictionary<string, XmlNode>();
                HashSet<Series> removedForFieldExclusion = new HashSet<Series>();
                // Rows are the outer loop and series the inner loop, so each Series element gets
                // its records in row order. An exception on any row cancels the whole publish.
                foreach(DataRow row in pubResult.Rows)
                {
                    try
                    {
                        foreach(Series series in settings.Series)
                        {
                            if(removedForFieldExclusion.Contains(series))
                            {
                                continue;
                            }

                            string seriesName = series.Name;
                            string seriesTitle = series.Name;
                            // A field series whose SourceField is not a result column: Yes drops
                            // it from this chart, and No cancels. If the result has no rows, the
                            // question is never asked.
                            if(series.SeriesType == SeriesType.Field && !pubResult.ContainsColumn(series.SourceField))
                            {
                                //no source field selected but the series has already been added to the chart
                                if(Messaging.ShowYesNoMessage(
                                    string.Format(Properties.Resources.NoSeriesSourceFieldSelected, series.Name, settings.Title))
                                            == DialogResult.Yes)
                                {
                                    removedForFieldExclusion.Add(series);
                                    continue;
                                }
                                else
                                {
                                    return PublishResult.Cancel;
                                }
                            }
                            
                            // A group field splits one series into one element per distinct value.
                            // Example: series "Temp" grouped by "Site" with values A and B gives
                            // the keys "Temp:A" and "Temp:B", shown as "A" and "B". A GroupField
                            // that names no result column leaves the series unsplit.
                            if(!string.IsNullOrWhiteSpace(series.GroupField) && pubResult.ContainsColumn(series.GroupField))
                            {
                                seriesTitle = row[series.GroupField].ToString();
                                seriesName += ":" + seriesTitle;
                            }

                            // The first record for a key creates its Series element and stores the
                            // display settings, with the colours turned into HTML colour strings.
                            if(!seriesNodes.ContainsKey(seriesName))
                            {
                                XmlNode seriesNode = chartRoot.AppendChildNode("Series");
                                seriesNodes.Add(seriesName, seriesNode);

                                seriesNode.SaveXMLAttrValue("Name", seriesTitle);
                                seriesNode.SaveXMLAttrValue("MarkerColor", ColorTranslator.ToHtml(series.MarkerColor));
                                seriesNode.SaveXMLAttrValue("MarkerSize", series.MarkerSize);
                                seriesNode.SaveXMLAttrValue("LineColor", ColorTranslator.ToHtml(series.LineColor));
                                seriesNode.SaveXMLAttrValue("LineThickness", series.LineThickness);
                                seriesNode.SaveXMLAttrValue("LineStyle", series.LineStyle.ToString());
                            }

                            XmlNode recordNode = seriesNodes[seriesName].AppendChildNode("Record");

                            // Time-series X values use a sortable date-time format. A DBNull in a
                            // DateTime column fails the cast, and the catch cancels the publish.
                            string xValue = row[settings.XAxisField].ToString();
                            if(isTimeSeries)
                            {
                                xValue = ((DateTime)(row[settings.XAxisField])).ToString("yyyy-MM-dd HH:mm:ss");
                            }

                            recordNode.SaveXMLAttrValue("X", xValue);
                            // xValue is reused for Y. A trend line writes its ConstantValue on
                            // every row, which gives a flat line at that value across all X
                            // values; other series read their SourceField.
                            if(series.SeriesType == SeriesType.TrendLine)
                            {
                                xValue = series.ConstantValue.ToString();
                            }
                            else
                            {
                                xValue = row[series.SourceField].ToString();
                            }

                            recordNode.SaveXMLAttrValue("Y", xValue);
                        }
                    }
                    catch(Exception e)
                    {
                        string errorMessage = string.Format(Properties.Resources.FailedToPublishChart, settings.Title);
                        Messaging.LogAndShowErrorMessage(e, errorMessage);
                        return PublishResult.Cancel;
                    }
                }

                // The chart's XML is published under its encoded name, and a matching Chart entry
                // is added to the pages document with its name, its label and its path under this
                // control's Title.
                process.PublishData(chartData.OuterXml, pubSettingsFileName + ".xml");

                XmlNode chartSetting = process.PagesEntry.AppendChildNode("Chart");
                chartSetting.SaveXMLAttrValue("Name", pubSettingsFileName);
                chartSetting.SaveXMLAttrValue("Label", settings.Title);
                chartSetting.InnerText = string.Format("{0}/{1}.xml", Title, pubSettingsFileName);
            }

            // Written after the loop, so it is reached only when no chart cancelled, and it lists
            // only the charts that were not skipped.
            process.PublishData(chartsConfigurationDoc.OuterXml, "Charts.xml");

            // Builds the body of a JavaScript object from parent id to child id list. Example:
            // publishedChildren {0:[1], 1:[2], 2:[3]} gives a newline followed by "0 : [1]", then
            // ",", a newline and "1 : [2]", and so on.
            string treeNode_Ids = string.Empty;
            foreach(int key in publishedChildren.Keys)
            {
                if(!string.IsNullOrWhiteSpace(treeNode_Ids))
                {
                    treeNode_Ids += ",";
                }

                treeNode_Ids += string.Format("{0}{1} : [{2}]", Environment.NewLine, key, string.Join(", ",
                                    publishedChildren[key]));
            }

            // The arrays are sized by id so that the array index equals the node id. Slot 0, the
            // root, never gets a name and ends as an empty string. Charts get an image name from
            // their ChartStyle, and every id not in publishedChartSettings is a folder.
            string[] treeNode_Texts = new string[id];
            string[] treeNode_images = new string[id];
            foreach(int key in publishedNames.Keys)
            {
                treeNode_Texts[key] = publishedNames[key];

                if(publishedChartSettings.ContainsKey(key))
                {
                    if(publishedChartSettings[key].ChartStyle == ChartType.Scatter)
                    {
                        treeNode_images[key] = "scatterchart";
                    }

                    if(publishedChartSettings[key].ChartStyle == ChartType.Line)
                    {
                        treeNode_images[key] = "linechart";
                    }

                    if(publishedChartSettings[key].ChartStyle == ChartType.Bar)
                    {
                        treeNode_images[key] = "barchart";
                    }

                    if(publishedChartSettings[key].ChartStyle == ChartType.Pie)
                    {
                        treeNode_images[key] = "piechart";
                    }
                }
                else
                {
                    treeNode_images[key] = "folder";
                }
            }

            // Wraps each entry in double quotes so the arrays can be pasted as JavaScript string
            // literals.
            for(int i = 0; i < id; i++)
            {
                if(treeNode_Texts[i] == null)
                {
                    treeNode_Texts[i] = "\"\"";
                }
                else
                {
                    treeNode_Texts[i] = "\"" + treeNode_Texts[i] + "\"";
                }

                if(treeNode_images[i] == null)
                {
                    treeNode_images[i] = "\"\"";
                }
                else
                {
                    treeNode_images[i] = "\"" + treeNode_images[i] + "\"";
                }
            }

            // Fills the four placeholders of the ChartsHtml template. The tree ids go in as built,
            // the texts and images as JavaScript arrays, and the chart file map as setItem lines.
            string htmlReplacements = Properties.Resources.ChartsHtml.Replace("$VAR_TREE_NODE_IDS$", treeNode_Ids);
            htmlReplacements = htmlReplacements.Replace("$VAR_TREE_ITEM_TEXT$", "[" + string.Join(",", treeNode_Texts) + "]");
            htmlReplacements = htmlReplacements.Replace("$VAR_TREE_ITEM_IMAGE$", "[" + string.Join(",", treeNode_images) + "]");
            htmlReplacements = htmlReplacements.Replace("$VAR_CHART_DATA_HASH$", chartJsDataHash);

            process.PublishRootHtml(htmlReplacements);
            return PublishResult.Continue;
        }

        /// <summary>
        /// Collects charts in depth-first pre-order, so the list matches the tree from top to
        /// bottom. RestoreChartNode relies on this order to rebuild the same sibling order.
        /// </summary>
        private List<ChartSettings> GetCurrentChartSettings()
        {
            List<ChartSettings> chartSettings = new List<ChartSettings>();
            foreach(TreeNode node in treeViewPages.Nodes)
            {
                GetChartSettings(node, chartSettings);
            }

            return chartSettings;
        }

        /// <summary>
        /// Besides collecting charts, this writes state into each ChartSettings: the colour strings
        /// that RestoreChartNode later parses back into colours, and FolderPath. Example: a node
        /// whose FullPath is "Sales\2020\Revenue" gets "Sales\2020", and a root chart gets an empty
        /// path. Child nodes are visited even under chart nodes.
        /// </summary>
        private void GetChartSettings(TreeNode node, List<ChartSettings> settings)
        {
            ChartSettings nodeSettings = node.Tag as ChartSettings;
            if(nodeSettings != null)
            {
                foreach(Series series in nodeSettings.Series)
                {
                    series.MarkerColorString = ColorTranslator.ToHtml(series.MarkerColor);
                    series.LineColorString = ColorTranslator.ToHtml(series.LineColor);
                }

                int separatorIndex = node.FullPath.LastIndexOf('\\');
                nodeSettings.FolderPath = separatorIndex < 0 ? string.Empty : node.FullPath.Substring(0, separatorIndex);
                settings.Add(nodeSettings);
            }

            foreach(TreeNode childNode in node.Nodes)
            {
                GetChartSettings(childNode, settings);
            }
        }

        /// <summary>
        /// Returns the first chart in pre-order, skipping folders that hold no charts, or null when
        /// the tree has no chart.
        /// </summary>
        private TreeNode GetFirstChartNode()
        {
            foreach(TreeNode node in treeViewPages.Nodes)
            {
                TreeNode chartNode = GetChartNode(node);
                if(chartNode != null)
                {
                    return chartNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first search that returns the node itself when it is a chart, or else the first
        /// chart found among its children.
        /// </summary>
        private TreeNode GetChartNode(TreeNode node)
        {
            if(node.Tag is ChartSettings)
            {
                return node;
            }

            foreach(TreeNode child in node.Nodes)
            {
                TreeNode chartNode = GetChartNode(child);
                if(chartNode != null)
                {
                    return chartNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a chart where AddSubNode places it and selects it. Selecting it raises
        /// AfterSelect, which makes it the active chart, and that must happen before
        /// ButtonSelectQuery_Click writes to m_activeChart. If the user cancels the query picker,
        /// the chart is kept without a query.
        /// </summary>
        private void ButtonAddChart_Click(object sender, EventArgs e)
        {
            try
            {
                using(InputBox inputBox = new InputBox(
                    Properties.Resources.NewChartDialogTitle, Properties.Resources.NewChartDialogMessage))
                {
                    inputBox.Value = Properties.Resources.DefaultChartName;
                    if(inputBox.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    TreeNode childNode = AddSubNode(inputBox.Value);
                    ChartSettings settings = new ChartSettings
                    {
                        Title = inputBox.Value
                    };

                    childNode.Tag = settings;
                    // The image list has the folder at slot 0 and chart icons from slot 1. The
                    // ChartType value plus 1 picks the chart's icon.
                    SetNodeImage(childNode, (int)settings.ChartStyle + 1);

                    treeViewPages.SelectedNode = childNode;

                    //launch the select query form
                    ButtonSelectQuery_Click(this, null);
                }
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// Selecting a folder returns early and leaves the previous chart active, so the editors
        /// keep showing that chart.
        /// </summary>
        private void TreeViewPages_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                ChartSettings setting = e.Node.Tag as ChartSettings;
                if(setting == null)
                {
                    return;
                }

                m_activeChartNode = e.Node;
                m_activeChart = setting;
                LoadQueryDefinition();
                panelMain.Enabled = true;
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// Stores the chosen column. The X-axis label is filled with the field name only while the
        /// label is empty, so a label the user typed is kept.
        /// </summary>
        private void ComboBoxXAxis_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                m_activeChart.XAxisField = comboBoxXAxis.SelectedItem.ToString();
                if(string.IsNullOrWhiteSpace(textBoxXAxis.Text))
                {
                    //default this
                    textBoxXAxis.Text = m_activeChart.XAxisField;
                }
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// With children present, Yes deletes the node together with its subtree, No lifts the
        /// children into the deleted node's parent collection before deleting it, and Cancel leaves
        /// everything as it was. Afterwards the first chart in the tree is selected, or panelMain
        /// is disabled when none is left.
        /// </summary>
        private void ButtonDeleteChart_Click(object sender, EventArgs e)
        {
            try
            {  
                if(treeViewPages.SelectedNode != null)
                {
                    if(treeViewPages.SelectedNode.Nodes.Count > 0)
                    {
                        DialogResult result = Messaging.ShowYesNoCancelMessage(Properties.Resources.ConfirmDeleteChildChartNodes);
                        if(result == DialogResult.Yes)
                        {
                            treeViewPages.SelectedNode.Remove();
                        }
                        else if(result == DialogResult.No)
                        {
                            TreeNode deletingNode = treeViewPages.SelectedNode;
                            List<TreeNode> childNodes = new List<TreeNode>();
                            foreach(TreeNode child in deletingNode.Nodes)
                            {
                                childNodes.Add(child);
                            }

                            // The children are collected first because moving them while looping
                            // over deletingNode.Nodes would change that collection. They are
                            // appended at the end of the parent collection, not at the deleted
                            // node's position.
                            TreeNodeCollection nodeCollection = deletingNode.Parent == null ? treeViewPages.Nodes : deletingNode.Parent.Nodes;
                            //add child after so we are not trying to add the same one
                            foreach(TreeNode child in childNodes)
                            {
                                child.Remove();
                                nodeCollection.Add(child);
                            }

                            deletingNode.Remove();
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        treeViewPages.SelectedNode.Remove();
                    }
                }

                SelectChartNode();
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// Replaces the active chart's query object with the one picked and reloads the editors
        /// from it.
        /// </summary>
        private void ButtonSelectQuery_Click(object sender, EventArgs e)
        {
            try
            {
                using(QueryPickerForm form = new QueryPickerForm(showToolStrip: true))
                {
                    if(form.ShowDialog() == DialogResult.OK)
                    {
                        m_activeChart.Query = form.Query.QueryRecord as IQueryRecord;
                        LoadQueryDefinition();
                    }
                }
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// Clears the editors, then fills them from the active chart. Setting the chart type index
        /// raises ComboBoxChartType_SelectedIndexChanged, which updates the axes panel and the node
        /// icon. A missing query object is resolved from SourceQueryId; if none is found, the
        /// series area is disabled. Otherwise the query is run to get its columns.
        /// </summary>
        private void LoadQueryDefinition()
        {
            comboBoxXAxis.Items.Clear();
            comboBoxXAxis.SelectedItem = null;
            listBoxSeries.Items.Clear();
            propertyGrid.SelectedObject = null;

            textBoxXAxis.Text = m_activeChart.XAxisLabel;
            textBoxYAxis.Text = m_activeChart.YAxisLabel;

            //ensure the chart type show is up to date
            if(comboBoxChartType.Items.Count == 0)
            {
                LoadChartTypeComboBox();
            }

            // The combo box index is read as a ChartType value, so the order of the combo items
            // must match the enum values.
            comboBoxChartType.SelectedIndex = (int)m_activeChart.ChartStyle;

            if(m_activeChart.Query == null)
            {
                m_activeChart.Query = BaseServices.Queries.GetQuery(m_activeChart.SourceQueryId);
            }

            if(m_activeChart.Query == null)
            {
                labelQueryName.Text = Properties.Resources.NoQuerySelected;
                panelChartDetails.Enabled = false;
                return;
            }

            DataTable result = BaseServices.Queries.ExecuteQuery(m_activeChart.Query);
            labelQueryName.Text = m_activeChart.Query.Name;

            // Setting the text raises TextBoxTitle_TextChanged, which writes the same title back
            // and renames the node.
            textBoxTitle.Text = m_activeChart.Title;

            //filters are irrelevant in this case b/c we are just getting names of fields
            SourceFieldTypeConverter.AvailableFields.Clear();
            // AvailableFields is a static list shared through SourceFieldTypeConverter. It is
            // refilled for each chart so that the property grid offers only this query's columns.
            foreach(DataColumn column in result.Columns)
            {
                comboBoxXAxis.Items.Add(column.ColumnName);
                SourceFieldTypeConverter.AvailableFields.Add(column.ColumnName);
            }

            // A saved X-axis field is restored only while the query still returns that column;
            // otherwise the combo box is left without a selection.
            if(!string.IsNullOrEmpty(m_activeChart.XAxisField) && comboBoxXAxis.Items.Contains(m_activeChart.XAxisField))
            {
                comboBoxXAxis.SelectedItem = m_activeChart.XAxisField;
            }

            // The Series objects themselves go into the list box. Selecting index 0 raises
            // ListBoxSeries_SelectedIndexChanged, which fills the property grid.
            listBoxSeries.Items.AddRange(m_activeChart.Series.ToArray());
            if(listBoxSeries.Items.Count > 0)
            {
                listBoxSeries.SelectedIndex = 0;
            }

            panelChartDetails.Enabled = true;
        }

        /// <summary>
        /// Setting SelectedNode raises AfterSelect, which loads the chart. With no charts left, the
        /// editing panel is disabled.
        /// </summary>
        private void SelectChartNode()
        {
            TreeNode chartNode = GetFirstChartNode();
            if(chartNode == null)
            {
                panelMain.Enabled = false;
                return;
            }

            treeViewPages.SelectedNode = chartNode;
        }

        /// <summary>
        /// The guard covers text changes made before any chart has been selected. Each keystroke
        /// also renames the tree node.
        /// </summary>
        private void TextBoxTitle_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if(m_activeChart == null)
                {
                    return;
                }

                m_activeChart.Title = textBoxTitle.Text;
                m_activeChartNode.Text = m_activeChart.Title;
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// Fills the chart type list, then selects the first chart when nothing is selected yet.
        /// </summary>
        private void ChartSettingsControl_Load(object sender, EventArgs e)
        {
            try
            {
                LoadChartTypeComboBox();
                if(treeViewPages.SelectedNode == null)
                {
                    SelectChartNode();
                }
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// Folders have no Tag. Image 0 is the folder icon.
        /// </summary>
        private void ButtonAddFolder_Click(object sender, EventArgs e)
        {
            try
            {
                using(InputBox inputBox = new InputBox())
                {
                    inputBox.Value = Properties.Resources.DefaultFolderName;
                    if(inputBox.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    TreeNode childNode = AddSubNode(inputBox.Value);
                    SetNodeImage(childNode, 0);
                }
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// Placement rules: with nothing selected, the node goes at root level; with a chart
        /// selected, it becomes that chart's sibling; with a folder selected, it becomes that
        /// folder's child. Nodes added here therefore never go under a chart. The parent is
        /// expanded so the new node can be seen.
        /// </summary>
        private TreeNode AddSubNode(string name)
        {
            TreeNode childNode = null;
            if(treeViewPages.SelectedNode == null)
            {
                childNode = treeViewPages.Nodes.Add(name);
            }
            else if(treeViewPages.SelectedNode.Tag is ChartSettings)
            {
                if(treeViewPages.SelectedNode.Parent == null)
                {
                    childNode = treeViewPages.Nodes.Add(name);
                }
                else
                {
                    childNode = treeViewPages.SelectedNode.Parent.Nodes.Add(name);
                }
            }
            else
            {
                childNode = treeViewPages.SelectedNode.Nodes.Add(name);
            }

            if(childNode.Parent != null)
            {
                childNode.Parent.Expand();
            }

            return childNode;
        }

        /// <summary>
        /// Hides the axis settings for pie charts and updates the node icon. The property grid
        /// keeps its current series wrapper until a series is selected again.
        /// </summary>
        private void ComboBoxChartType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                m_activeChart.ChartStyle = (ChartType)comboBoxChartType.SelectedIndex;
                panelAxes.Visible = (m_activeChart.ChartStyle != ChartType.Pie);
                SetNodeImage(m_activeChartNode, comboBoxChartType.SelectedIndex + 1);
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// Only Scatter and Line are offered. Their positions, 0 and 1, are what
        /// ComboBoxChartType_SelectedIndexChanged casts back to ChartType.
        /// </summary>
        private void LoadChartTypeComboBox()
        {
            comboBoxChartType.Items.Clear();
            comboBoxChartType.Items.Add(ChartType.Scatter);
            comboBoxChartType.Items.Add(ChartType.Line);
        }

        /// <summary>
        /// Both indexes are set so the icon stays the same when the node is selected.
        /// </summary>
        private void SetNodeImage(TreeNode node, int imageIndex)
        {
            node.ImageIndex = imageIndex;
            node.SelectedImageIndex = imageIndex;
        }

        /// <summary>
        /// Follows the same path walk as Publish, but adds each missing folder with its segment as
        /// both key and text, so that the new node can be fetched back by key. It then parses the
        /// saved HTML colour strings back into colours before attaching the settings.
        /// </summary>
        private void RestoreChartNode(ChartSettings settings)
        {
            TreeNodeCollection nodeCollection = treeViewPages.Nodes;
            bool partialMatch = false;
            if(!string.IsNullOrWhiteSpace(settings.FolderPath))
            {
                string[] pathParts = settings.FolderPath.Split('\\');
                foreach(string part in pathParts)
                {
                    partialMatch = false;
                    foreach(TreeNode node in nodeCollection)
                    {
                        if(node.Text.Equals(part))
                        {
                            nodeCollection = node.Nodes;
                            partialMatch = true;
                            break;
                        }
                    }

                    if(!partialMatch)
                    {
                        nodeCollection.Add(part, part);
                        nodeCollection = nodeCollection[part].Nodes;
                    }
                }
            }


            TreeNode chartNode = nodeCollection.Add(settings.Title);
            foreach(Series series in settings.Series)
            {
                series.MarkerColor = ColorTranslator.FromHtml(series.MarkerColorString);
                series.LineColor = ColorTranslator.FromHtml(series.LineColorString);
            }

            chartNode.Tag = settings;
            SetNodeImage(chartNode, (int)settings.ChartStyle + 1);
        }

        /// <summary>
        /// Gives the new series a name by passing the existing names and the default Name to
        /// GetUniqueValue, comparing case-insensitively. Selecting the series shows it in the
        /// property grid.
        /// </summary>
        private void ButtonAddSeries_Click(object sender, EventArgs e)
        {
            try
            {
                Series series = new Series();
                series.Name = m_activeChart.Series.Select(existing => existing.Name).ToList().GetUniqueValue(series.Name, StringComparison.InvariantCultureIgnoreCase);
                m_activeChart.Series.Add(series);
                listBoxSeries.Items.Add(series);
                listBoxSeries.SelectedItem = series;
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// The property grid gets a wrapper chosen by the active chart type. Trend lines are told
        /// apart only for Line charts. A ChartType not listed here leaves the grid unchanged.
        /// </summary>
        private void ListBoxSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if(listBoxSeries.SelectedIndex < 0)
                {
                    propertyGrid.SelectedObject = null;
                }
                else
                {
                    switch(m_activeChart.ChartStyle)
                    {
                        case ChartType.Scatter:
                            propertyGrid.SelectedObject = new ScatterSeries(listBoxSeries.SelectedItem as Series);
                            break;
                        case ChartType.Line:
                            if((listBoxSeries.SelectedItem as Series).SeriesType == SeriesType.TrendLine)
                            {
                                propertyGrid.SelectedObject = new TrendLine(listBoxSeries.SelectedItem as Series);
                            }
                            else
                            {
                                propertyGrid.SelectedObject = new LineSeries(listBoxSeries.SelectedItem as Series);
                            }

                            break;
                        case ChartType.Bar:
                            propertyGrid.SelectedObject = new BarSeries(listBoxSeries.SelectedItem as Series);
                            break;
                        case ChartType.Pie:
                            propertyGrid.SelectedObject = new PieSeries(listBoxSeries.SelectedItem as Series);
                            break;
                    }
                }
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// If nothing is selected, the first series is the one offered for removal. After a
        /// removal, the same index is selected again, or the one before it when the last item was
        /// removed. Example: with three series, removing index 2 leaves a count of 2, which equals
        /// removeIdx, so index 1 is selected.
        /// </summary>
        private void ButtonDeleteSeries_Click(object sender, EventArgs e)
        {
            try
            {
                if(listBoxSeries.Items.Count == 0)
                {
                    return;
                }
                
                if(listBoxSeries.SelectedIndex < 0)
                {
                    listBoxSeries.SelectedIndex = 0;
                }

                int removeIdx = listBoxSeries.SelectedIndex;
                if(Messaging.ShowYesNoMessage(string.Format(Properties.Resources.ConfirmRemoveSeries, listBoxSeries.SelectedItem.ToString())) 
                            == DialogResult.Yes)
                {
                    m_activeChart.Series.Remove(listBoxSeries.SelectedItem as Series);
                    listBoxSeries.Items.RemoveAt(removeIdx);
                }

                //ensure something is selected
                if(listBoxSeries.Items.Count == 0)
                {
                    return;
                }

                if(listBoxSeries.Items.Count == removeIdx)
                {
                    listBoxSeries.SelectedIndex = removeIdx - 1;
                }
                else
                {
                    listBoxSeries.SelectedIndex = removeIdx;
                }
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        private void TextBoxXAxis_TextChanged(object sender, EventArgs e)
        {
            try
            {
                m_activeChart.XAxisLabel = textBoxXAxis.Text;
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        private void TextBoxYAxis_TextChanged(object sender, EventArgs e)
        {
            try
            {
                m_activeChart.YAxisLabel = textBoxYAxis.Text;
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// Assigning the item back to its own slot makes the ListBox redraw it from ToString, so a
        /// name changed in the grid shows in the list.
        /// </summary>
        private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                //when the name is changed update the list
                listBoxSeries.Items[listBoxSeries.SelectedIndex] = listBoxSeries.Items[listBoxSeries.SelectedIndex];
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// A trend line is a Series of type TrendLine with its GroupField set to the NotGrouped
        /// resource text. It keeps the default Name.
        /// </summary>
        private void ButtonAddTrendLine_Click(object sender, EventArgs e)
        {
            try
            {
                Series series = new Series()
                {
                    SeriesType = SeriesType.TrendLine,
                    GroupField = Properties.Resources.NotGrouped
                };

                m_activeChart.Series.Add(series);
                listBoxSeries.Items.Add(series);
                listBoxSeries.SelectedItem = series;
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// Only folders can be renamed here; chart titles are edited through textBoxTitle. The
        /// charts inside follow the new name, because FolderPath is worked out again from the tree
        /// when settings are serialized.
        /// </summary>
        private void ButtonRenameFolder_Click(object sender, EventArgs e)
        {
            try
            {
                if(treeViewPages.SelectedNode == null || (treeViewPages.SelectedNode.Tag is ChartSettings))
                {
                    return;
                }

                using(InputBox inputBox = new InputBox())
                {
                    inputBox.Value = treeViewPages.SelectedNode.Text;
                    if(inputBox.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    treeViewPages.SelectedNode.Text = inputBox.Value;
                }
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// The target index is taken before Remove because the node's Index is no longer valid once
        /// it has been removed. Selecting the node again raises AfterSelect.
        /// </summary>
        private void ButtonMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = treeViewPages.SelectedNode;
                if(node == null || node.Index == 0)
                {
                    return;
                }

                int newIdx = node.Index - 1;
                TreeNodeCollection parentNodes = node.Parent == null ? treeViewPages.Nodes : node.Parent.Nodes;
                treeViewPages.SelectedNode.Remove();

                parentNodes.Insert(newIdx, node);
                treeViewPages.SelectedNode = node;
            }
            catch (Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// After Remove the collection is one node shorter, so inserting at the old index plus 1
        /// puts the node after its former next sibling. Example: with A, B, C, moving A gives
        /// newIdx 1; Remove leaves B, C; the insert gives B, A, C.
        /// </summary>
        private void ButtonMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = treeViewPages.SelectedNode;
                if(node == null)
                {
                    return;
                }

                TreeNodeCollection parentNodes = node.Parent == null ? treeViewPages.Nodes : node.Parent.Nodes;
                if(node.Index >= parentNodes.Count - 1)
                {
                    return;
                }

                int newIdx = treeViewPages.SelectedNode.Index + 1;
                treeViewPages.SelectedNode.Remove();

                parentNodes.Insert(newIdx, node);
                treeViewPages.SelectedNode = node;
            }
            catch (Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// Starts a move drag that carries the dragged tree node as its data.
        /// </summary>
        private void TreeViewPages_ItemDrag(object sender, ItemDragEventArgs e)
        {
            try
            {
                DoDragDrop(e.Item, DragDropEffects.Move);
            }
            catch(Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// Every drag over the tree is accepted as a move.
        /// </summary>
        private void TreeViewPages_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                e.Effect = DragDropEffects.Move;
            }
            catch (Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }

        /// <summary>
        /// A drop on empty space puts the node at root level, before the first root node or after
        /// the last one, depending on the vertical test. A drop on a chart inserts beside that
        /// chart in the chart's parent collection. A drop on a folder inserts into that folder's
        /// children. In both cases the node goes before or after the target depending on which half
        /// of the target it lands on.
        /// </summary>
        private void TreeViewPages_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                //retrieve the node
                TreeNode dragNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");

                //retrieve the node that was dropped on
                Point pt = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
                TreeNode targetNode = ((TreeView)sender).GetNodeAt(pt);
                TreeNodeCollection insertIntoCollection = null;
                int insertIdx = 0;
                if(targetNode == null)
                {
                    //above or below the root
                    insertIntoCollection = treeViewPages.Nodes;
                    if(e.Y < treeViewPages.Nodes[0].Bounds.Height/2)
                    {
                        targetNode = treeViewPages.Nodes[0];
                    }
                    else
                    {
                        targetNode = treeViewPages.Nodes[treeViewPages.Nodes.Count - 1];
                        insertIdx = targetNode.Index + 1;
                    }
                }
                else
                {
                    insertIntoCollection = targetNode.Nodes;
                    if(targetNode.Tag is ChartSettings)
                    {
                        //cannot drop on it, drop on the parent
                        if(targetNode.Parent != null)
                        {
                            insertIntoCollection = targetNode.Parent.Nodes;
                        }
                        else
                        {
                            insertIntoCollection = treeViewPages.Nodes;
                        }
                    }

                    // A folder may not be dropped onto itself or onto its own subtree. Example:
                    // dragging folder A onto its child B walks up from B to A, finds the dragged
                    // node and stops the drop. Charts have no children, so they skip this check.
                    if(!(dragNode.Tag is ChartSettings))
                    {
                        //dragging a folder, make sure not dropping on self or on a child
                        TreeNode parent = targetNode;
                        while(parent != null)
                        {
                            if(parent == dragNode)
                            {
                                return;
                            }

                            parent = parent.Parent;
                        }
                    }

                    insertIdx = targetNode.Index;
                    if(pt.Y > (targetNode.Bounds.Y + targetNode.Bounds.Height/2))
                    {
                        insertIdx++;
                    }
                }

                //remove the drag node 
                dragNode.Remove();
                //add the drag node
                insertIntoCollection.Insert(insertIdx, dragNode);

                // The dragged node must be removed first because a tree node can belong to only
                // one collection at a time. Selecting it afterwards raises AfterSelect.
                treeViewPages.SelectedNode = dragNode;
            }
            catch (Exception err)
            {
                Messaging.LogAndShowErrorMessage(err);
            }
        }
    }
}

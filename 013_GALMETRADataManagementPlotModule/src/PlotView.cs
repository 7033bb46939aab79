using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Reporting;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.PlotModule.Data;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// view class for PlotView
    /// </summary>
    public partial class PlotView : UserControl, IPlotView, ICanCloseView, IProblemReporter, IPrintPreview
    {
        #region Private members

        /// <summary>
        /// List of plots
        /// </summary>
        private List<Plot> Plots
        {
            // There is no null check here. Every add, remove and reorder in this view goes through
            // this property, which reads the collection's Plots again on each access. m_collection
            // is assigned in the constructor before the first read.
            get { return m_collection.Plots; }
        }

        /// <summary>
        /// Gets the plot collection ID.
        /// </summary>
        /// <value>The plot collection ID.</value>
        public int PlotCollectionId
        {
            get
            {
                // -1 means no collection is attached. A collection whose own Id is negative also
                // yields a negative value; the constructor treats that as not yet saved.
                if (m_collection == null)
                    return -1;
                else
                    return m_collection.Id;
            }
        }

        /// <summary>
        /// Gets or sets the name of the plot collection. This will be refected on the parentform text
        /// </summary>
        /// <value>The name of the plot collection.</value>
        public string PlotCollectionName
        {
            set
            {
                // Only the collection's Name changes here, and a null collection silently ignores
                // the value. The parent form's caption is set in RenamePlotCollection, not by this
                // setter.
                if (m_collection != null)
                {
                    m_collection.Name = value;
                }
            }
        }

        /// <summary>
        /// The presenter for PlotView
        /// </summary>
        private PlotViewPresenter m_presenter;
        /// <summary>
        /// Information whether the collection has be saved
        /// </summary>
        private bool m_needsSave = true;
        /// <summary>
        /// The number of vertical plots
        /// </summary>
        private int m_rows = 1;
        /// <summary>
        /// The number of horizontal plots
        /// </summary>
        private int m_columns = 1;
        /// <summary>
        /// The total pages
        /// </summary>
        private int m_totalPages = 1;
        /// <summary>
        /// The current page
        /// </summary>
        private int m_currentPage;
        /// <summary>
        /// The plot index we currently selected
        /// </summary>
        private int m_activePlotIndex;
        /// <summary>
        /// The size of each plot
        /// </summary>
        private SizeF m_plotSize = new SizeF(0, 0);
        /// <summary>
        /// The whole page area within which we can draw our plots.
        /// If no page format is defined this is equal to the visible area.
        /// If a page formt is defined, this will limit our possiblities.Use
        /// this rectangle e.g to draw the pages borders.
        /// </summary>
        private RectangleF m_pageArea = new RectangleF(0, 0, 0, 0);
        /// <summary>
        /// The area where we can draw our plots in. This is GUI dependend. 
        /// To draw a plot use this provided area.
        /// </summary>
        private RectangleF m_plotArea = new RectangleF(0, 0, 0, 0);
        /// <summary>
        /// The form we open to show the plot settings
        /// </summary>
        private PlotSettingsForm m_settingsForm;
        /// <summary>
        /// The plot collection
        /// </summary>
        private IPlotCollection m_collection;
        /// <summary>
        /// Stores whether we show a print preview
        /// </summary>
        private bool m_showPrintPreview;
        /// <summary>
        /// Our pen to draw a highlighted selected plot
        /// </summary>
        private System.Drawing.Pen m_selectionPen = new Pen(Color.Black) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
        /// <summary>
        /// The list of our errors
        /// </summary>
        private List<string> m_errors = new List<string>();
        /// <summary>
        /// Our list of warnings
        /// </summary>
        private List<string> m_warnings = new List<string>();
        /// <summary>
        /// Bool to determine if a selection box is currently being drawn
        /// </summary>
        private bool m_drawingBox;
        /// <summary>
        /// Bool to determine if a plot element is currently being dragged
        /// </summary>
        private bool m_draggingElement;
        /// <summary>
        /// The draggable element currently under the mouse
        /// </summary>
        private IDraggableElement _targetElement;
        /// <summary>
        /// Our starting reference when a drawingbox is being drawn with the mouse
        /// </summary>
        private PointF m_boxStart = new PointF(0, 0);
        /// <summary>
        /// The defined selection box
        /// </summary>
        private RectangleF m_selectionBox = new RectangleF(0, 0, 1, 1);
        #endregion

        /// <summary>
        /// Initializes a new instance of the PlotView class.
        /// </summary>
        public PlotView(IPlotCollection collection)
        {
            // This must run first, because every control used below, such as exportControl and
            // tabControl, is created by the designer method.
            InitializeComponent();
            // The view itself is handed to the export control as its printer. It implements
            // IPrintPreview, whose UpdatePreview, PrintToImage and PrintToPPT members are defined
            // in this class.
            exportControl.Printer = this;
            // PrintToImage and PrintToPPT cast the settings they receive to PlotExportSettings and
            // return without doing anything if the cast fails, so the settings type must stay in
            // step with them.
            exportControl.Settings = new PlotExportSettings();
            // This reads the parameter directly, because m_collection is not assigned until
            // further down.
            exportControl.InitialLayout = collection.Layout;
            exportControl.TemplateSourceFolder = Constants.FilesAndFolders.PPTPlotTemplateFolderPath;
            exportControl.AddExportControl(new PlotExportSettingsControl());
            // With this minimum size, the export tab scrolls instead of squeezing the export
            // control when the split panel is narrow.
            tabPageExport.AutoScrollMinSize = exportControl.MinimumSize;

            // Both tab pages start detached. ToggleTabPageVisibility decides whether a page is
            // shown by testing whether it is in the tab control, so removing them here makes both
            // start hidden, and the second panel stays collapsed until one is added back.
            tabControl.TabPages.Remove(tabPageContents);
            tabControl.TabPages.Remove(tabPageExport);
            splitContainerPlots.Panel2Collapsed = true;
            // Restores the table of contents if it was open last time. The toggle adds the page,
            // selects it and expands the panel.
            if (Properties.Settings.Default.TableOfContentsExpanded)
            {
                ToggleTabPageVisibility(tabPageContents);
            }
            // The designer sets the tree to owner-draw text, so this handler is what paints the
            // node text and the selection highlight.
            treeViewContents.DrawNode += DrawTreeNodeHighlightSelectedEvenWithoutFocus;

            
            // This turns on double buffering for the user control itself. The canvas is a separate
            // DoubleBufferedPanel.
            DoubleBuffered = true;

            m_collection = collection;

            // The grid size is copied into fields that all layout and paging code uses. It is
            // written back to the collection only in SaveChanges.
            m_rows = m_collection.VerticalPlots;
            m_columns = m_collection.HorizontalPlots;

            // Each plot gets this view as its problem reporter before it is filled, so any
            // messages produced while filling land in m_errors and m_warnings and are shown by the
            // ShowErrors call at the end of the constructor.
            foreach (Plot plot in Plots)
            {
                plot.ProblemReporter = this;
                PlotDataFiller.FillPlot(plot, this);
            }

            //Attach to service events
            Core.Services.BaseServices.Stations.ActiveStationGroupChanged += Sample_ActiveSampleSetChanged;
            // These handlers are attached to service-level events, and Dispose detaches the same
            // four. Until then the services keep calling back into this view.
            Core.Services.BaseServices.Stations.ActiveStationChanged += Station_ActiveStationChanged;
            Chemistry.Services.ChemistryServices.Samples.SampleSelected += Samples_SampleSelected;
            Core.Services.ChemicalServices.Symbols.SymbolsUpdated += Symbols_SymbolsUpdated;

            if (ParentForm != null)
            {
                ParentForm.Text = collection.Name;
            }

            // The presenter gets a reference back to the view. The export paths below delegate
            // their image and PowerPoint output to it.
            m_presenter = new PlotViewPresenter
            {
                View = this
            };
            //If we know the ID of the plot collection we set the m_needsSave to false
            m_needsSave = collection.Id < 0;
            //Activate the first page
            UpdatePages();
            // Displays whatever the initial fills reported, or collapses the problems panel when
            // both lists are empty.
            ShowErrors();
        }

        /// <summary>
        /// Close the PlotView
        /// </summary>
        public void Close()
        {
            // Closing the host form is the only action taken. When the control has no parent form,
            // nothing happens.
            if (ParentForm != null)
            {
                ParentForm.Close();
            }
        }

        /// <summary>
        /// Allows the FormContainer to ask the view if it is allowed to close.
        /// </summary>
        /// <returns></returns>
        public bool CanCloseView()
        {
            
            // Returns false when the user cancels the save prompt, or when a chosen save does not
            // finish. For example, answering Yes but then cancelling the name dialog makes
            // AskUserToCommitChangesIfAny return Cancel, and the view stays open. Yes with a
            // completed save, No, or nothing pending all return true.
            try
            {
                if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception during the prompt or the save, such as one from the save service,
                // is shown to the user and blocks closing, so unsaved plots are not dropped.
                Messaging.ShowErrorMessage(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Add a new plot
        /// </summary>
        /// <param name="type">The plots type</param>
        /// <returns></returns>
        public IPlot AddPlot(PlotType type)
        {
            // Unlike MakePlot, this public path never opens the settings dialog. It returns the
            // new plot so the caller can configure it.
            Plot plot = Plot.GetDefault(type);
            AddPlot(plot, false);
            return plot;
        }

        /// <summary>
        /// Refresh the plots.
        /// </summary>
        public void RefreshPlots()
        {
            // The problem state is reset before refilling, so only messages from this refill
            // remain. The panel stays collapsed until the paint triggered by UpdatePages calls
            // ShowErrors.
            splitContainer.Panel2Collapsed = true;
            problemsPanel.ClearProblems();
            m_errors.Clear();
            m_warnings.Clear();
            foreach (Plot plot in Plots)
            {
                PlotDataFiller.FillPlot(plot, this);
            }
            // Goes back to the first page. UpdateSelectedPlot then moves the active plot to index
            // 0 if it is not on that page.
            m_currentPage = 0;
            UpdatePages();
        }

        /// <summary>
        /// Calculates the layout and the surface on which we can paint on
        /// </summary>
        private void RecalculateLayout()
        {
            // Without a collection there is nothing to size. The three rectangles keep their
            // previous values.
            if (m_collection == null)
                return;

            //Is there no reporting then we use the whole canvas to draw our plot, otherwise we calculate the page layout
            if (m_collection.Layout == null || !m_showPrintPreview)
            {
                // Outside print preview, the whole canvas serves as both page and plot area, with
                // no margins.
                m_pageArea = new RectangleF(0, 0, canvas.Width, canvas.Height);
                m_plotArea = new RectangleF(0, 0, canvas.Width, canvas.Height);
                // Both operands are int, so the division truncates. For example, a canvas 1001 px
                // wide with 3 columns gives cells 333 px wide, and the rightmost 2 px are never
                // drawn on.
                m_plotSize = new SizeF(canvas.Width / m_columns, canvas.Height / m_rows);
                return;
            }

            // The aspect ratio is width over height of the paper. A landscape layout swaps both
            // the aspect and the paper dimensions, so margins below are scaled against the side
            // they actually lie on.
            float pageAspect = m_collection.Layout.Width / m_collection.Layout.Height;
            float paperWidth = m_collection.Layout.Width;
            float paperHeight = m_collection.Layout.Height;

            if (m_collection.Layout.Orientation == Core.Reporting.Orientation.Landscape)
            {
                pageAspect = m_collection.Layout.Height / m_collection.Layout.Width;
                paperWidth = m_collection.Layout.Height;
                paperHeight = m_collection.Layout.Width;
            }

            //This is the aspect of the canvas
            float canvasAspect = Convert.ToSingle(canvas.Width) / Convert.ToSingle(canvas.Height);

            float width = 0;
            float height = 0;

            float xoffset = 0;
            float yoffset = 0;

            // The page is fitted into the canvas while keeping its aspect ratio, then centred.
            // Example on an 800x600 canvas (aspect 1.333): a page with aspect 1.414 fills the
            // width, so height is about 565.7 and yoffset about 17.1. A page with aspect 0.707
            // fills the height, so width is about 424.3 and xoffset about 187.9.
            if (pageAspect > canvasAspect)
            {
                //The page is wider than high
                width = canvas.Width;
                height = canvas.Width / pageAspect;
                yoffset = (canvas.Height - height) / 2;

            }
            else
            {
                height = canvas.Height;
                width = canvas.Height * pageAspect;
                xoffset = (canvas.Width - width) / 2;
            }

            // Margins are given in paper units and are converted to preview pixels in proportion
            // to the fitted page. For example, a left margin of 20 on paper 210 wide, shown 424.3
            // px wide, becomes about 40.4 px.
            float lMargin = m_collection.Layout.LeftMargin / paperWidth * width;
            float rMargin = m_collection.Layout.RightMargin / paperWidth * width;
            float tMargin = m_collection.Layout.TopMargin / paperHeight * height;
            float bMargin = m_collection.Layout.BottomMargin / paperHeight * height;

            // The page rectangle is what Canvas_Paint fills white. The plot area is the page minus
            // the margins and is split evenly into the rows and columns.
            m_pageArea = new RectangleF(xoffset, yoffset, width, height);
            m_plotArea = new RectangleF(lMargin + xoffset, tMargin + yoffset, width - (lMargin + rMargin), height - (tMargin + bMargin));
            m_plotSize = new SizeF(m_plotArea.Width / m_columns, m_plotArea.Height / m_rows);

        }

        /// <summary>
        /// Set the enable state of the toolstrip
        /// </summary>
        /// <param name="enabled">True activates the toolstrip</param>
        private void SetEnable(bool enabled)
        {
            // Every item on the main toolbar is switched on or off together. Here only the
            // migration Yes handler calls this.
            foreach (object item in toolStrip.Items)
            {
                ((ToolStripItem)item).Enabled = enabled;
            }
        }

        /// <summary>
        /// Activate plot by its index
        /// </summary>
        /// <param name="index">The index</param>
        private void ActivatePlot(int index)
        {
            if (index < 0)
            {
                m_activePlotIndex = 0;
            }

            if (index >= Plots.Count)
            {
                m_activePlotIndex = Plots.Count - 1;
            }

            // If the index is already active, the method returns without repainting or touching
            // the tree. This also ends the loop that happens when setting SelectedNode below
            // raises AfterSelect, which calls back here with the same index.
            if (m_activePlotIndex == index)
            {
                return;
            }
            
            m_activePlotIndex = index;
            // The page follows the active plot, and only the clamping in UpdatePageIndex runs. The
            // tree is not rebuilt and the page label is not rewritten here;
            // TreeViewContents_AfterSelect writes the label itself after calling this method.
            m_currentPage = GetPlotPage(m_activePlotIndex);
            UpdatePageIndex();
            canvas.Invalidate();

            // Update the table of contents
            if (PlotsPerPage == 1)
            {
                // With one plot per page, the tree built by UpdateTableOfContentsTree is flat, one
                // node per plot, so the plot index is also the node index.
                treeViewContents.SelectedNode = treeViewContents.Nodes[m_activePlotIndex];
            }
            else
            {
                // Otherwise the tree is nested: page nodes, then plots within each page. For
                // example, in a 2x2 grid the plot at index 6 is on page 1 and is child 6 % 4 = 2
                // of that page node.
                treeViewContents.SelectedNode = treeViewContents.Nodes[m_currentPage].Nodes[m_activePlotIndex % PlotsPerPage];
            }
        }
        /// <summary>
        /// With fewer than two plots, the page is always 0. With one slot per page, the page equals
        /// the index. When there are more slots than plots, the index itself is returned, and
        /// UpdatePageIndex then clamps it to the last page. Otherwise the division truncates; with
        /// 4 per page, index 5 is on page 1.
        /// </summary>
        private int GetPlotPage(int index)
        {
            if (Plots == null || Plots.Count < 2)
            {
                return 0;
            }
            else if(PlotsPerPage == 1 || PlotsPerPage > Plots.Count)
            {
                return index;
            }
            else
            {
                return index / PlotsPerPage;
            }
        }

        /// <summary>
        /// Make a new plot and add it to the collection
        /// </summary>
        /// <param name="type">The plot type</param>
        private void MakePlot(PlotType type)
        {
            // This is called from the New drop-down items built in PlotView_Load. A user setting
            // decides whether the settings dialog opens for the new plot.
            Plot plot = Plot.GetDefault(type);
            AddPlot(plot, Properties.Settings.Default.ShowPlotSettingsOnCreation);
        }

        /// <summary>
        /// Updates the errors and warnings displayed through the problems panel. Collapses if not needed.
        /// </summary>
        private void ShowErrors()
        {
            // The panel is cleared and refilled from both lists on every call. Calling it on each
            // paint therefore never duplicates entries. Errors are listed before warnings.
            problemsPanel.ClearProblems();
            splitContainer.Panel2Collapsed = m_errors.Count == 0 && m_warnings.Count == 0;

            if (splitContainer.Panel2Collapsed)
            {
                return;
            }

            foreach (string error in m_errors)
            {
                problemsPanel.ReportError(error);
            }

            foreach (string warning in m_warnings)
            {
                problemsPanel.ReportWarning(warning);
            }
        }

        /// <summary>
        /// Save the plot collection
        /// </summary>
        private void SaveChanges()
        {
            // A collection without a positive Id must be named before it is saved. If the name
            // dialog is cancelled, nothing is stored and m_needsSave keeps its value, which
            // AskUserToCommitChangesIfAny reads to detect the failed save.
            if (m_collection.Id <= 0 && !RenamePlotCollection())
            {
                return;
            }

            // The grid size lives only in the view's fields until this point, so a layout change
            // is persisted only by saving.
            m_collection.HorizontalPlots = m_columns;
            m_collection.VerticalPlots = m_rows;
            // If the service throws, the flag below is not cleared, so the collection still counts
            // as unsaved. The calling handlers catch the exception and show it.
            PlotService.SavePlotCollection(m_collection);
            
            // Log to API
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.Plot, "Save");
            
            m_needsSave = false;
        }

        /// <summary>
        /// Ask the user whether he wants to save the changes
        /// </summary>
        /// <returns>DialogResult</returns>
        private DialogResult AskUserToCommitChangesIfAny()
        {
            // None means nothing is pending. CanCloseView treats every result except Cancel as
            // permission to close.
            if (!m_needsSave)
                return DialogResult.None;
            DialogResult r = Messaging.ShowYesNoCancelMessage(Properties.Resources.ConfirmSavePlotCollection);
            if (r == DialogResult.Yes)
            {
                SaveChanges();
                // The save can end without storing anything, for example when the name dialog is
                // cancelled. Returning Cancel makes the caller keep the view open.
                if (m_needsSave)
                {
                    return DialogResult.Cancel;
                }
            }
            else if (r == DialogResult.No)
            {
                // Choosing No discards the changes for this session, so the question is not asked
                // again on a later close attempt.
                m_needsSave = false;
            }
            return r;
        }

        /// <summary>
        /// Add a plot to the collection.
        /// </summary>
        /// <param name="plot">The plot to add</param>
        private void AddPlot(Plot plot, bool showSettings)
        {

            // The order matters: the plot is added, given this view as its reporter, filled, and
            // then its messages are shown at once. The message lists are not cleared first, so
            // earlier messages stay alongside the new ones.
            Plots.Add(plot);
            plot.ProblemReporter = this;
            PlotDataFiller.FillPlot(plot, this);
            ShowErrors();

            m_activePlotIndex = Plots.Count - 1;
            // m_totalPages still holds the count from before the add, which is one past the last
            // page index. UpdatePageIndex then recomputes it and clamps. In a 2x2 grid with 4
            // plots, adding a fifth sets page 1 and the total becomes 2, so the new page is shown.
            // With 3 plots, page 1 is clamped back to 0.
            m_currentPage = m_totalPages;
            UpdatePages();
            if (showSettings)
            {
                ShowSettings();
            }
            // The flag is set after the optional dialog, so the plot counts as unsaved whether or
            // not the dialog was confirmed.
            m_needsSave = true;

            // Log to API
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.Plot, "Edit", new Dictionary<string, string>() { { "EditType", "PlotAdd" }, { "PlotType", $"{plot.PlotType}" } });

        } //End AddPlot


        /// <summary>
        /// Get the number of plots per page
        /// </summary>
        private int PlotsPerPage
        {
            get
            {
                // Zero or negative grid values fall back to one plot per page. Several other
                // methods multiply m_rows by m_columns directly instead of using this property.
                if (m_rows > 0 && m_columns > 0)
                    return m_rows * m_columns;
                return 1;
            }
        }

        /// <summary>
        /// Get the currently active plot
        /// </summary>
        private Plot ActivePlot
        {
            get
            {
                // Null only when there are no plots. Reading this property also clamps
                // m_activePlotIndex into range as a side effect.
                if (Plots == null || Plots.Count == 0)
                    return null;
                if (m_activePlotIndex < 0)
                    m_activePlotIndex = 0;
                if (m_activePlotIndex >= Plots.Count)
                    m_activePlotIndex = Plots.Count - 1;
                return Plots[m_activePlotIndex];
            }
        }


        /// <summary>
        /// Update the pageindex label and the total pages in control
        /// </summary>
        private void UpdatePageIndex()
        {
            // The page count is the plot count divided by plots per page, rounded up. For example,
            // 5 plots at 4 per page give ceil(1.25) = 2 pages. With no plots the count is 0, the
            // current page clamps to -1 and then to 0, and the total is raised to 1.
            m_totalPages = Convert.ToInt32(Math.Ceiling(Convert.ToSingle(Plots.Count) / Convert.ToSingle(PlotsPerPage)));
            //Control the indices
            if (m_currentPage > m_totalPages - 1)
                m_currentPage = m_totalPages - 1;
            if (m_currentPage < 0)
                m_currentPage = 0;
            if (m_totalPages < 1)
                m_totalPages = 1;
        }

        /// <summary>
        /// Update the pages
        /// </summary>
        private void UpdatePages()
        {
            // The order is required. Indices are clamped first so UpdateSelectedPlot sees a valid
            // page. The label and the tree read the corrected m_totalPages and m_activePlotIndex,
            // and the repaint comes last.
            UpdatePageIndex();
            UpdateSelectedPlot();
            labelPage.Text = string.Format("{0} {1} of {2}", Properties.Resources.Page, m_currentPage + 1, m_totalPages);
            UpdateTableOfContentsTree();
            canvas.Invalidate();

        }

        /// <summary>
        /// Update the items in the plot table of contents
        /// </summary>
        private void UpdateTableOfContentsTree()
        {
            // BeginUpdate and EndUpdate bracket the rebuild, with EndUpdate in the finally block,
            // so the tree is redrawn once and is not left frozen if an exception occurs.
            treeViewContents.BeginUpdate();
            try
            {
                treeViewContents.Nodes.Clear();
                // The tree is flat when there are as many pages as plots. That happens with one
                // plot per page, and also when a single plot fills a larger grid.
                if(m_totalPages == Plots.Count)
                {
                    foreach (Plot plot in Plots)
                    {
                        TreeNode node = treeViewContents.Nodes.Add(plot.GetEffectiveTitle());
                        // This is a reference comparison against the clamped active plot.
                        if(plot == ActivePlot)
                        {
                            treeViewContents.SelectedNode = node;
                        }
                    }
                }
                else
                {
                    int page = 0;
                    TreeNode pageNode = null;

                    // A page node is started every plotsPerPage plots, numbered from 1 through the
                    // resource format. For example, a 2x2 grid with 6 plots gives a first page
                    // node with 4 children and a second with 2.
                    int plotsPerPage = m_rows * m_columns;
                    for(int i = 0; i < Plots.Count; i++)
                    {
                        if(i % plotsPerPage == 0)
                        {
                            page++;
                            pageNode = treeViewContents.Nodes.Add(String.Format(Properties.Resources.PageIndex, page));
                        }
                        TreeNode node = pageNode.Nodes.Add(Plots[i].GetEffectiveTitle());
                        if(i == m_activePlotIndex)
                        {
                            treeViewContents.SelectedNode = node;
                        }
                    }
                    treeViewContents.ExpandAll();
                }
            }
            finally
            {
                treeViewContents.EndUpdate();
            }
        }

        /// <summary>
        /// Selected a plot depending on the current page
        /// </summary>
        private void UpdateSelectedPlot()
        {
            // The active plot is kept if it lies on the current page; otherwise the first plot of
            // that page becomes active. For example, in a 2x2 grid page 1 covers indices 4 to 7,
            // so an active index of 2 becomes 4. An empty collection leaves the index alone.
            if (Plots.Count <= 0)
                return;
            int ppage = m_rows * m_columns;
            if (m_activePlotIndex < (m_currentPage * ppage) ||
                m_activePlotIndex >= (m_currentPage * ppage + ppage))
            {
                m_activePlotIndex = m_currentPage * ppage;
            }
        }

        #region IPrintPreview
        // See the interface for a description of these methods.
        void IPrintPreview.UpdatePreview(Layout layout)
        {
            // The chosen layout is stored on the collection, and the page rectangles are
            // recomputed before the repaint that shows the new paper size.
            m_collection.Layout = layout;
            RecalculateLayout();
            canvas.Invalidate();
        }

        void IPrintPreview.PrintToImage(ExportSettings exportSettings)
        {
            try
            {
                // Only plot export settings are handled. Any other settings object returns without
                // exporting.
                PlotExportSettings settings = exportSettings as PlotExportSettings;
                if (settings == null)
                    return;

                // Add the plots to print.
                settings.Plots.Clear();
                // The grid travels with the export as a Size, with columns as width and rows as
                // height.
                settings.PageLayout = new Size(m_columns, m_rows);
                // There are three scopes. Single plot exports the active plot. Single page exports
                // the current page's slots up to the end of the list; for example, page 1 of a 2x2
                // grid with 6 plots gives plots 4 and 5. Otherwise every plot is exported.
                if (settings.SinglePlot)
                {
                    settings.Plots.Add(ActivePlot);
                }
                else if (settings.SinglePage)
                {
                    int plotsPerPage = m_rows * m_columns;
                    int plotStart = plotsPerPage * m_currentPage;
                    for (int i = 0; i < plotsPerPage && plotStart + i < Plots.Count; i++)
                        settings.Plots.Add(Plots[plotStart + i]);
                }
                else
                {
                    settings.Plots.AddRange(m_collection.Plots);
                }

                // This static flag affects how every plot draws. It is turned off for the export
                // and turned back on in finally, even if exporting throws.
                Plot.HighlightActiveSymbols = false;
                m_presenter.ExportImages(settings);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Plot.HighlightActiveSymbols = true;
            }
        }

        /// <summary>
        /// The plot selection here matches PrintToImage, including the same static highlight flag
        /// being turned off and restored. Only the presenter call that writes the output differs.
        /// </summary>
        void IPrintPreview.PrintToPPT(ExportSettings exportSettings)
        {
            try
            {
                PlotExportSettings settings = exportSettings as PlotExportSettings;
                if (settings == null)
                    return;

                // Add the plots to print.
                settings.Plots.Clear();
                settings.PageLayout = new Size(m_columns, m_rows);
                if (settings.SinglePlot)
                {
                    settings.Plots.Add(ActivePlot);
                }
                else if (settings.SinglePage)
                {
                    int plotsPerPage = m_rows * m_columns;
                    int plotStart = plotsPerPage * m_currentPage;
                    for (int i = 0; i < plotsPerPage && plotStart + i < Plots.Count; i++)
                        settings.Plots.Add(Plots[plotStart + i]);
                }
                else
                {
                    settings.Plots.AddRange(m_collection.Plots);
                }

                Plot.HighlightActiveSymbols = false;
                m_presenter.ExportToPowerPoint(settings);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Plot.HighlightActiveSymbols = true;
            }
        }
        #endregion IPrintPreview

        //Show the settings form
        private void ShowSettings()
        {

            // The ActivePlot getter already clamps the index, so null here means the plot list is
            // empty. In that case the method returns without opening a dialog.
            if (ActivePlot == null)
            {
                if (m_collection.Plots.Count > 0)
                {
                    m_activePlotIndex = 0;
                }

                if (ActivePlot == null)
                {
                    return;
                }
            }

            //If we do not have a settings form, then create it
            if (m_settingsForm == null || m_settingsForm.IsDisposed)
            {
                // One form is created and reused until it is disposed. Its handlers are attached
                // only here, so reopening the dialog does not attach them twice.
                m_settingsForm = new PlotSettingsForm(this);
                //Connect the the event, so we can update our plot with the settings.
                m_settingsForm.OnChangeSettings += delegate (Object o, EventArgs s)
                {
                    // A settings change clears all messages and then refills only the plot being
                    // edited. Messages that came from other plots disappear until those plots are
                    // refilled.
                    m_errors.Clear();
                    m_warnings.Clear();
                    PlotDataFiller.FillPlot(m_settingsForm.Plot, this);
                    canvas.Invalidate();
                    ShowErrors();
                };
                //Connect the event that a user creates a plot with persisted settings.
                m_settingsForm.OnPlotCreated += new PlotSettingsForm.CreatePlotHandler(SettingsForm_OnPlotCreated);
            }

            // The form is pointed at the current active plot before every showing, because the
            // same form instance is reused.
            m_settingsForm.Plot = ActivePlot;
            // Only OK marks the collection as changed.
            if (m_settingsForm.ShowDialog() == DialogResult.OK)
            {
                m_needsSave = true;
            }
            // This flag is read after the dialog closes, whatever button was used, and switches
            // the shell to the symbol editor tab.
            if(m_settingsForm.ShowSymbolEditor)
            {
                CoreServices.Shell.SelectTab("SymbolEditor");
            }
        }

        void SettingsForm_OnPlotCreated(object sender, PlotEventArgs e)
        {
            try
            {
                // With Refresh set, the plot goes through the full AddPlot path: fill, select,
                // page update, marking unsaved and usage logging. Otherwise it is only appended;
                // it is not filled, gets no reporter, does not change pages and does not set
                // m_needsSave.
                if (e.Refresh)
                {
                    AddPlot(e.Plot, false);
                }
                else
                {
                    Plots.Add(e.Plot);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Renames the plot collection.
        /// </summary>
        private bool RenamePlotCollection()
        {
            // The dialog opens with the current name, marks the names of all stored collections as
            // restricted with a specific error message, and does not accept an empty value.
            using (InputBox box = new InputBox(Properties.Resources.PlotCollectionName, Properties.Resources.PlotCollectionName))
            {
                box.Value = m_collection.Name;
                IEnumerable<IPlotCollection> collections = PlotService.GetPlotCollections();
                List<string> names = new List<string>();
                foreach (IPlotCollection coll in collections)
                {
                    names.Add(coll.Name);
                }
                box.RestrictedValues = names;
                box.RestrictedValuesErrorMessage = Properties.Resources.PlotCollectionNameExists;
                box.ValueRequired = true;

                // Returning false on cancel is how SaveChanges knows to stop without saving.
                if (box.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                // A value made only of whitespace is rejected here as well.
                if (String.IsNullOrWhiteSpace(box.Value))
                {
                    return false;
                }

                // The new name goes to the collection and the host form's caption. It is stored
                // only by a later save, so the collection is marked unsaved.
                m_collection.Name = box.Value;
                if(ParentForm != null)
                {
                    ParentForm.Text = m_collection.Name;
                }
                m_needsSave = true;
            }
            return true;
        }
        #region Event Handlers

        /// <summary>
        /// Update plots when refresh (symbol) button is clicked
        /// </summary>
        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // A full refresh clears all messages, refills every plot and returns to the first
                // page.
                RefreshPlots();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Update the plots when the active station group changes
        /// </summary>
        void Sample_ActiveSampleSetChanged(object sender, EventArgs e)
        {
            try
            {
                // This handler is attached to ActiveStationGroupChanged. It refills only the plots
                // whose data source is the active sample set. Messages are appended without
                // clearing, and the repaint shows them through ShowErrors.
                foreach (Plot plot in Plots)
                {
                    if (plot.DataSettings.DataSource == PlotDataSource.ActiveSampleSet)
                    {
                        PlotDataFiller.FillPlot(plot, this);
                    }
                }
                canvas.Invalidate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Update plots when the active station changes
        /// </summary>
        void Station_ActiveStationChanged(object sender, EventArgs e)
        {
            try
            {
                // Only plots bound to the active station are refilled, and the others keep their
                // current data.
                foreach (Plot plot in Plots)
                {
                    if (plot.DataSettings.DataSource == PlotDataSource.ActiveStation)
                    {
                        PlotDataFiller.FillPlot(plot, this);
                    }
                }
                canvas.Invalidate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void Samples_SampleSelected(object sender, SampleSelectedEventArgs e)
        {
            try
            {
                // Only plots bound to the active samples are refilled when a sample is selected
                // elsewhere.
                foreach (Plot plot in Plots)
                {
                    if (plot.DataSettings.DataSource == PlotDataSource.ActiveSamples)
                    {
                        PlotDataFiller.FillPlot(plot, this);
                    }
                }
                canvas.Invalidate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        void Symbols_SymbolsUpdated(object sender, EventArgs e)
        {
            try
            {
                // A symbol change can affect every plot, so all of them are refilled. As with the
                // refresh button, this returns to the first page.
                RefreshPlots();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The canvas has been painted. Lets draw the plots
        /// </summary>
        private void Canvas_Paint(object sender, PaintEventArgs e)
        {
            // Outside print preview the canvas is plain white. In preview a dark gray backdrop is
            // drawn, with the white paper rectangle from RecalculateLayout on top of it.
            if (m_collection.Layout == null || !m_showPrintPreview)
            {
                //Draw a white backround
                e.Graphics.FillRectangle(Brushes.White, 0, 0, canvas.Width, canvas.Height);
            }
            else
            {
                //Draw a gray background
                e.Graphics.FillRectangle(Brushes.DarkGray, 0, 0, canvas.Width, canvas.Height);

                //Draw the paper
                e.Graphics.FillRectangle(Brushes.White, m_pageArea);
                e.Graphics.DrawRectangle(Pens.Gray, m_pageArea);
            }



            //Draw the plots on the canvas - time to paint
            //The number of plots per page
            int ppage = m_rows * m_columns;

            //Go over the rows
            for (int r = 0; r < m_rows; r++)
            {
                //Go over the columns
                for (int c = 0; c < m_columns; c++)
                {
                    //The index in the plot
                    int index = (ppage * m_currentPage) + (r * m_columns) + c;
                    // Plots fill the grid row by row, starting at page times plots per page. For
                    // example, in a 2x3 grid on page 1, row 1 and column 2 gives 6 + 3 + 2 = 11.
                    // Cells with no plot are left empty.
                    if (index < Plots.Count)
                    {
                        //Calculate the area for this plot
                        RectangleF area = new RectangleF(m_plotArea.X + m_plotSize.Width * c, m_plotArea.Y + m_plotSize.Height * r, m_plotSize.Width, m_plotSize.Height);
                        // Clipping to the cell keeps a plot from drawing over its neighbours. The
                        // clip is reset after the loop.
                        e.Graphics.SetClip(area);
                        try
                        {
                            if (m_collection.Layout != null && m_showPrintPreview)
                            {
                                // In preview, the plot is rendered into a bitmap at its printed
                                // pixel size and then scaled into the cell while keeping its
                                // aspect ratio. For example, an image of 600x400 (aspect 1.5) in a
                                // 300x300 cell is drawn 300 wide and 200 high, 50 px below the
                                // cell top.
                                float effectiveWidth = m_collection.Layout.GetEffectivePixelWidth(false) / m_columns;
                                float effectiveHeight = m_collection.Layout.GetEffectivePixelHeight(false) / m_rows;
                                //If a print preview is selected, then draw the plot to an image and stretch the size
                                using (Image plotImage = new Bitmap(Convert.ToInt32(effectiveWidth), Convert.ToInt32(effectiveHeight)))
                                {
                                    //Draw the plot to the image
                                    using (Graphics newGraph = Graphics.FromImage(plotImage))
                                    {
                                        Plots[index].Draw(newGraph, new RectangleF(0, 0, effectiveWidth, effectiveHeight));
                                    }
                                    //If the plot area is wider, then apply the scaling on the width
                                    if (effectiveWidth / effectiveHeight > m_plotSize.Width / m_plotSize.Height)
                                    {
                                        float prevHeight = area.Width / (effectiveWidth / effectiveHeight);
                                        e.Graphics.DrawImage(plotImage, area.X, area.Y + ((area.Height - prevHeight) / 2), area.Width, prevHeight);
                                    }
                                    else
                                    {
                                        float prevWidth = area.Height * (effectiveWidth / effectiveHeight);
                                        e.Graphics.DrawImage(plotImage, area.X + ((area.Width - prevWidth) / 2), area.Y, prevWidth, area.Height);
                                    }
                                }
                            }
                            else
                            {
                                // Outside preview, plots draw straight onto the canvas. The
                                // selection or drag outline is drawn only in the cell that
                                // contains the mouse-down point, and it is clipped to that cell.
                                Plots[index].Draw(e.Graphics, area);

                                if (m_drawingBox || m_draggingElement)
                                {
                                    if (area.Contains(m_boxStart))
                                    {
                                        e.Graphics.DrawRectangle(m_selectionPen, m_selectionBox);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A plot that throws while drawing is shown as a white cell crossed in
                            // red. The exception is logged, not shown to the user, and the
                            // remaining cells are still painted.
                            e.Graphics.FillRectangle(Brushes.White, area);
                            e.Graphics.DrawLine(Pens.Red, area.Left, area.Top, area.Right, area.Bottom);
                            e.Graphics.DrawLine(Pens.Red, area.Left, area.Bottom, area.Right, area.Top);
                            Logger.LogException(ex);
                        }

                        //Draw a box around the selected plot
                        if (Plots[index] == ActivePlot)
                        {
                            // The active plot is framed by three nested rectangles in gray, dark
                            // gray and light gray, each 1 px further inside the cell.
                            RectangleF rect = new RectangleF(area.X, area.Y, area.Width - 1, area.Height - 1);
                            e.Graphics.DrawRectangle(Pens.Gray, rect);
                            e.Graphics.DrawRectangle(Pens.DarkGray, new RectangleF(rect.X + 1, rect.Y + 1, area.Width - 3, area.Height - 3));
                            e.Graphics.DrawRectangle(Pens.LightGray, new RectangleF(rect.X + 2, rect.Y + 2, area.Width - 5, area.Height - 5));
                        }
                    }
                }
            }
            //We no longer clip
            e.Graphics.ResetClip();


            //If we show the print preview, we no longer have to paint the plot delimiters
            if (m_showPrintPreview == false)
            {
                //Draw the delimiter
                Pen delimiterPen = new Pen(Color.Gray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
                // Dashed lines are drawn between cells only, starting at 1, and only outside print
                // preview.
                for (int i = 1; i < m_rows; i++)
                {
                    e.Graphics.DrawLine(delimiterPen, m_plotArea.X, m_plotArea.Y + m_plotSize.Height * i, m_plotArea.Right, m_plotArea.Y + m_plotSize.Height * i);
                }
                for (int i = 1; i < m_columns; i++)
                {
                    e.Graphics.DrawLine(delimiterPen, m_plotArea.X + m_plotSize.Width * i, m_plotArea.Y, m_plotArea.X + m_plotSize.Width * i, m_plotArea.Bottom);
                }
            }

            ResumeLayout();
            // Running this on every paint shows messages that event handlers added without calling
            // ShowErrors themselves.
            ShowErrors();
        }

        /// <summary>
        /// Add a row to the layout
        /// </summary>
        private void ButtonAddRow_Click(object sender, EventArgs e)
        {
            try
            {
                // Rows are limited to 10. Clicking at the limit still marks the collection
                // unsaved. The layout is recalculated before UpdatePages so the repaint uses the
                // new cell size.
                m_rows++;
                if (m_rows > 10)
                    m_rows = 10;
                RecalculateLayout();
                UpdatePages();
                m_needsSave = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Remove a row from the layout
        /// </summary>
        private void ButtonRemoveRow_Click(object sender, EventArgs e)
        {
            try
            {
                // At least one row is kept.
                m_rows--;
                if (m_rows < 1)
                    m_rows = 1;
                RecalculateLayout();
                UpdatePages();
                m_needsSave = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Add a column to the layout
        /// </summary>
        private void ButtonAddColumn_Click(object sender, EventArgs e)
        {
            try
            {
                // Columns are limited to 10 in the same way as rows.
                m_columns++;
                if (m_columns > 10)
                    m_columns = 10;
                RecalculateLayout();
                UpdatePages();
                m_needsSave = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Remove a column from the layout
        /// </summary>
        private void ButtonRemoveColumn_Click(object sender, EventArgs e)
        {
            try
            {
                // At least one column is kept.
                m_columns--;
                if (m_columns < 1)
                    m_columns = 1;
                RecalculateLayout();
                UpdatePages();
                m_needsSave = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Show the first page
        /// </summary>
        private void ButtonFirstPage_Click(object sender, EventArgs e)
        {
            try
            {
                // Already on the first page, so the method returns without rebuilding the tree or
                // repainting.
                if (m_currentPage == 0)
                    return;
                m_currentPage = 0;
                UpdatePages();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Show the previous page
        /// </summary>
        private void ButtonPrevious_Click(object sender, EventArgs e)
        {
            try
            {
                // There is no page before the first one.
                if (m_currentPage <= 0)
                    return;
                m_currentPage--;
                UpdatePages();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Show the next page
        /// </summary>
        private void ButtonNext_Click(object sender, EventArgs e)
        {
            try
            {
                // There is no page after the last one.
                if (m_currentPage >= m_totalPages - 1)
                    return;
                m_currentPage++;
                UpdatePages();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Show the last page
        /// </summary>
        private void ButtonLastPage_Click(object sender, EventArgs e)
        {
            try
            {
                // Already on the last page.
                if (m_currentPage == m_totalPages - 1)
                    return;
                m_currentPage = m_totalPages - 1;
                UpdatePages();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// NEW button has been pressed
        /// </summary>
        private void ButtonNew_ButtonClick(object sender, EventArgs e)
        {
            try
            {
                // Clicking the main part of the split button opens the same list of plot types as
                // its arrow. The list is built in PlotView_Load.
                buttonNew.ShowDropDown();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A mouseclick in the canvas occured
        /// </summary>
        private void Canvas_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // The clicked cell is found from the plot area, so in preview any click outside
                // the paper margins is ignored. For example, with a plot area 900 px wide starting
                // at 0 and 3 columns, each cell is 300 px wide, and a click at x = 650 falls in
                // column 2.
                float width = m_plotArea.Width / m_columns;
                float height = m_plotArea.Height / m_rows;
                int row = Convert.ToInt32(Math.Floor((e.Y - m_plotArea.Y) / height));
                int col = Convert.ToInt32(Math.Floor((e.X - m_plotArea.X) / width));
                if (row < 0 || row >= m_rows)
                    return;
                if (col < 0 || col >= m_columns)
                    return;
                //Find our selected plot based on our column & row location
                int plotId = m_currentPage * (m_rows * m_columns) + (row * m_columns) + col;
                if (plotId < Plots.Count)
                {
                    // The clicked plot is activated first, so the actions below apply to it.
                    ActivatePlot(plotId);
                    // A right click always opens settings, whatever the point-click mode.
                    if (e.Button == MouseButtons.Right)
                    {
                        ShowSettings();
                    }
                    else if(selectSampleToolStripMenuItem.Checked)
                    {
                        // The click position is passed in canvas coordinates, not relative to the
                        // cell, together with whether Ctrl is held.
                        bool isCtrlPressed = (ModifierKeys & Keys.Control) == Keys.Control;
                        ActivePlot.SelectSampleAtCoordinate(e.X, e.Y, isCtrlPressed);
                    }
                    else if(toggleLabelToolStripMenuItem.Checked)
                    {
                        // Toggling a label needs an explicit repaint here.
                        ActivePlot.ToggleLabelAtCoordinate(e.X, e.Y);
                        canvas.Invalidate(); 
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Show the plot settings
        /// </summary>
        private void ButtonSettings_Click(object sender, EventArgs e)
        {
            try
            {
                ShowSettings();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Remove a plot
        /// </summary>
        private void ButtonRemovePlot_Click(object sender, EventArgs e)
        {
            try
            {
                // ActivePlot is null only when there are no plots. Reading it also clamps the
                // index that RemoveAt uses below.
                if (ActivePlot == null)
                {
                    return;
                }
                if (Messaging.ShowYesNoMessage(string.Format(Properties.Resources.ConfirmDeletePlot, ActivePlot.Title)) != DialogResult.Yes)
                {
                    return;
                }

                // After removal the index can point past the end of the list. UpdatePages moves it
                // when it falls off the current page; otherwise the ActivePlot getter clamps it on
                // its next read.
                Plots.RemoveAt(m_activePlotIndex);


                UpdatePages();
                m_needsSave = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Clone the currently selected plot.
        /// </summary>
        private void ButtonClone_Click(object sender, EventArgs e)
        {
            try
            {
                if (ActivePlot == null)
                {
                    return;
                }

                // The copy goes through AddPlot, so it is filled, appended at the end and becomes
                // the active plot on the last page.
                AddPlot(ActivePlot.Clone(), Properties.Settings.Default.ShowPlotSettingsOnCreation);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Save the current layout
        /// </summary>
        private void ButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveChanges();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }

        }

        /// <summary>
        /// Rename the current saved layout
        /// </summary>
        private void ButtonRename_Click(object sender, EventArgs e)
        {
            try
            {
                // The returned flag is ignored here. The new name is stored only by a later save.
                RenamePlotCollection();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void PlotView_Load(object sender, EventArgs e)
        {
            try
            {
                // The layout is computed here, where the control has its real size.
                RecalculateLayout();
                // The drop-down is built only once. Returning early on a later load also skips the
                // migration check below.
                if (buttonNew.DropDownItems.Count > 0)
                {
                    return;
                }
                else
                {
                    // One menu item is added per plot type, labelled with the name of a freshly
                    // created plot of that type. Each lambda captures its own loop variable, so
                    // each item creates its own type.
                    foreach(PlotType plotType in Plot.GetAllPlotTypes())
                    {
                        ToolStripMenuItem item = new ToolStripMenuItem()
                        {
                            Text = Plot.GetNew(plotType).Name,
                        };
                        item.Click += (o, s) =>
                        {
                            MakePlot(plotType);
                        };
                        buttonNew.DropDownItems.Add(item);
                    }
                }

                // The migration bar is shown only when the sample service reports that the project
                // is a migration candidate.
                if (Chemistry.Services.ChemistryServices.Samples.IsMigrationCandidate())
                {
                    toolStripMigrationWarning.Visible = true;
                }
                else
                {
                    toolStripMigrationWarning.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region migration


        /// <summary>
        /// Show the migration help page.
        /// </summary>
        private void ToolStripButtonMigrationHelp_Click(object sender, EventArgs e)
        {
            // The help service is cast to IHelpProvider. If the cast fails, the exception is
            // caught below and shown like any other error.
            try
            {
                ((IHelpProvider)Core.Services.CoreServices.Help).ShowHelpTopic(this, "zalnevex_upgrading-projects-to-hgap.htm");
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// No, do not update the sample table, just hide the warning.
        /// </summary>
        private void ToolStripButtonNo_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the bar is hidden, and no data is changed.
                toolStripMigrationWarning.Visible = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Yes, go ahead and update the sample table. Hide the warning once this finishes.
        /// </summary>
        private void ToolStripButtonYes_Click(object sender, EventArgs e)
        {
            try
            {
                bool refreshDataNeeded;
                // The bar is hidden and the toolbar enabled only when the migration reports
                // success. On failure the bar stays visible so the user can try again.
                if (Chemistry.Services.ChemistryServices.Samples.SampleDataMigration(out refreshDataNeeded))
                {
                    toolStripMigrationWarning.Visible = false;
                    SetEnable(true);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        /// <summary>
        /// Go to project settings, specifically plot settings tab
        /// </summary>
        private void ButtonProjectSettings_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the project settings, passing the key of the plot settings section.
                CoreServices.Project.ShowSettings("PlotSettings");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void PlotView_Resize(object sender, EventArgs e)
        {
            try
            {
                // The cell rectangles depend on the control size, so they are recomputed before
                // the repaint.
                RecalculateLayout();
                canvas.Invalidate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion
        #region IProblemReporter Members
        /// <summary>
        /// Reports an error
        /// </summary>
        /// <param name="message">The error that gets added to the list.</param>
        public void ReportError(string message)
        {
            // Messages are only stored here. ShowErrors displays them, and that happens during the
            // next paint at the latest.
            if (m_errors == null)
                m_errors = new List<string>();
            m_errors.Add(message);
        }
        /// <summary>
        /// Reports a warning
        /// </summary>
        /// <param name="message">The error that gets added to the list.</param>
        public void ReportWarning(string message)
        {
            if (m_warnings == null)
                m_warnings = new List<string>();
            m_warnings.Add(message);
        }
        /// <summary>
        /// Clears all errors and warnings and hides the errors and warnings panel.
        /// </summary>
        public void ClearProblems()
        {
            // Clearing the lists and collapsing the panel is enough: ShowErrors clears the panel's
            // entries before refilling it.
            m_errors.Clear();
            m_warnings.Clear();
            splitContainer.Panel2Collapsed = true;
        }
        #endregion
        /// <summary>
        /// The canvas has been resized
        /// </summary>
        private void Canvas_Resize(object sender, EventArgs e)
        {
            try
            {
                // Like the control's own resize handler, this recomputes the layout, because
                // painting and hit testing use the stored rectangles.
                RecalculateLayout();
                canvas.Invalidate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// An arrow back button is pressed
        /// </summary>
        private void ButtonMoveFront_Click(object sender, EventArgs e)
        {
            try
            {
                // The first plot, or an invalid index, cannot move further forward.
                if (m_activePlotIndex < 1)
                    return;

                // The plot is moved to index 0, and the view goes to the first page to keep it in
                // sight.
                Plot plot = Plots[m_activePlotIndex];
                Plots.RemoveAt(m_activePlotIndex);
                m_activePlotIndex = 0;
                Plots.Insert(0, plot);
                m_currentPage = 0;
                UpdatePages();
                m_needsSave = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// An one-left arrow button pressed
        /// </summary>
        private void ButtonMovePlotForward_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_activePlotIndex < 1)
                    return;

                // Moving the plot back into the slot before its old one swaps it with its
                // neighbour. For example, index 5 becomes 4, which in a 2x2 grid is still page 1.
                Plot plot = Plots[m_activePlotIndex];
                Plots.RemoveAt(m_activePlotIndex);
                m_activePlotIndex--;
                Plots.Insert(m_activePlotIndex, plot);
                m_currentPage = GetPlotPage(m_activePlotIndex);
                UpdatePages();
                m_needsSave = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A one-right arrow button is pressed
        /// </summary>
        private void ButtonMoveBack_Click(object sender, EventArgs e)
        {
            try
            {
                // The last plot cannot move further back.
                if (m_activePlotIndex < 0 || m_activePlotIndex >= Plots.Count - 1)
                    return;

                Plot plot = Plots[m_activePlotIndex];
                Plots.RemoveAt(m_activePlotIndex);
                m_activePlotIndex++;
                Plots.Insert(m_activePlotIndex, plot);
                m_currentPage = GetPlotPage(m_activePlotIndex);
                UpdatePages();
                m_needsSave = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The arrow button is pressed
        /// </summary>
        private void ButtonMoveEnd_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_activePlotIndex < 0 || m_activePlotIndex >= Plots.Count - 1)
                    return;

                // After removal the list has one plot fewer, so the old Count is the index the
                // plot gets when it is appended.
                Plot plot = Plots[m_activePlotIndex];
                Plots.RemoveAt(m_activePlotIndex);
                m_activePlotIndex = Plots.Count;
                Plots.Add(plot);
                m_currentPage = GetPlotPage(m_activePlotIndex);
                UpdatePages();
                m_needsSave = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The layout button is pressed
        /// </summary>
        private void ButtonLayout_Click(object sender, EventArgs e)
        {
            try
            {
                // Print preview is on exactly while the export tab is shown. The layout is
                // recomputed because preview adds paper and margins.
                m_showPrintPreview = ToggleTabPageVisibility(tabPageExport);
                RecalculateLayout();
                canvas.Invalidate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonTableOfContents_Click(object sender, EventArgs e)
        {
            try
            {
                // The new visibility is saved to user settings, and the constructor restores it
                // next time.
                Properties.Settings.Default.TableOfContentsExpanded = ToggleTabPageVisibility(tabPageContents);
                Properties.Settings.Default.Save();
                RecalculateLayout();
                canvas.Invalidate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private bool ToggleTabPageVisibility(TabPage tabPage)
        {
            // A page counts as visible while it is a child of the tab control. Hiding the last
            // page collapses the side panel. Showing a page selects it and expands the panel. The
            // return value tells whether the page is now visible.
            if(tabControl.Contains(tabPage))
            {
                tabControl.TabPages.Remove(tabPage);
                if(tabControl.TabPages.Count == 0)
                {
                    splitContainerPlots.Panel2Collapsed = true;
                }
                return false;
            }
            tabControl.TabPages.Add(tabPage);
            tabControl.SelectedTab = tabPage;
            splitContainerPlots.Panel2Collapsed = false;
            return true;
        }

        /// <summary>
        /// The table of contents is expanded and a new node is selected
        /// </summary>
        private void TreeViewContents_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // The node is mapped back to a plot index. In a flat tree the node index is the
                // plot index. A page node selects that page's first plot. A child node gives page
                // index times plots per page plus its position; for example, in a 2x2 grid child 1
                // of page node 1 is plot 5.
                if (PlotsPerPage < 2)
                {
                    ActivatePlot(e.Node.Index);
                }
                else if (e.Node.Level == 0)
                {
                    ActivatePlot(e.Node.Index * PlotsPerPage);
                }
                else
                {
                    ActivatePlot(e.Node.Parent.Index * PlotsPerPage + e.Node.Index);
                }
                // The label is written here because ActivatePlot does not update it when the page
                // changes.
                labelPage.Text = string.Format("{0} {1} of {2}", Properties.Resources.Page, m_currentPage + 1, m_totalPages);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void DrawTreeNodeHighlightSelectedEvenWithoutFocus(object sender, DrawTreeNodeEventArgs e)
        {
            Color color;
            // The selected node is painted in highlight colours even when the tree does not have
            // focus. Other nodes use their own fore colour, or the tree's when none is set, on a
            // window-coloured background.
            if (e.Node == ((TreeView)sender).SelectedNode)
            {
                color = SystemColors.HighlightText;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds, color, SystemColors.Highlight);
            }
            else
            {
                color = e.Node.ForeColor == Color.Empty ? ((TreeView)sender).ForeColor : e.Node.ForeColor;
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
            }
            TextRenderer.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont ?? e.Node.TreeView.Font, e.Bounds, color, TextFormatFlags.Default);
        }

        /// <summary>
        /// A mouse down event occurs. Initiate drawing selection box.
        /// </summary>
        private void Canvas_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Shift takes precedence and starts box selection. Otherwise a drag starts only if
                // MouseMove has already found a draggable element under the mouse, and the outline
                // begins at that element's bounds.
                if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    m_drawingBox = true;
                    m_boxStart = e.Location;
                }
                else if(_targetElement != null)
                {
                    m_draggingElement = true;
                    m_boxStart = e.Location;
                    m_selectionBox = new RectangleF(_targetElement.Bounds.Location, _targetElement.Bounds.Size);
                    canvas.Invalidate();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A mouse up event occurs. Select samples and stop drawing.
        /// </summary>
        private void Canvas_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // The box is applied to the active plot in canvas coordinates, then the box
                // drawing stops.
                if (m_drawingBox)
                {
                    ActivePlot.SelectSamplesInArea(m_selectionBox);
                    m_drawingBox = false;
                    canvas.Invalidate();
                }

                if(m_draggingElement)
                {
                    // The element is moved to where its outline was left, and then dragging ends.
                    _targetElement.MoveTo(m_selectionBox.Location);
                    m_draggingElement = false;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A mouse move event. Draw a selection box around the points in the area.
        /// </summary>
        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_drawingBox)
                {
                    // The box is normalised so that dragging up or left still gives a positive
                    // size. For example, starting at (100,80) with the mouse at (40,120) gives the
                    // box (40,80,60,40).
                    float lX = Math.Min(m_boxStart.X, e.X);
                    float tY = Math.Min(m_boxStart.Y, e.Y);
                    float rX = Math.Max(m_boxStart.X, e.X);
                    float bY = Math.Max(m_boxStart.Y, e.Y);
                    m_selectionBox = new RectangleF(lX, tY, rX - lX, bY - tY);
                    canvas.Invalidate();
                }
                else if(m_draggingElement)
                {
                    // The offset between the grab point and the element's corner is kept. For
                    // example, an element at (50,50) grabbed at (60,55), with the mouse now at
                    // (100,90), gives an outline at (90,85).
                    m_selectionBox.X = e.X - (m_boxStart.X - _targetElement.Bounds.X);
                    m_selectionBox.Y = e.Y - (m_boxStart.Y - _targetElement.Bounds.Y);
                    canvas.Invalidate();
                }
                else if(ActivePlot != null)
                {
                    // When hovering, the first element of the active plot under the mouse becomes
                    // the target and is highlighted, and every other highlight is cleared. The
                    // cursor shows whether a drag can start, and the canvas is repainted only if
                    // some highlight changed.
                    bool changed = false;
                    _targetElement = null;
                    foreach(IDraggableElement element in ActivePlot.DraggableElements)
                    {
                        if(element.Bounds.Contains(e.X, e.Y) && _targetElement == null)
                        {
                            if(!element.Highlighted)
                            {
                                element.Highlighted = true;
                                changed = true;
                            }
                            _targetElement = element;
                            Cursor = Cursors.SizeAll;
                        }
                        else if(element.Highlighted)
                        {
                            element.Highlighted = false;
                            changed = true;
                        }
                    }
                    if(_targetElement == null)
                    {
                        Cursor = Cursors.Default;
                    }
                    if(changed)
                    {
                        canvas.Invalidate();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void NoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The three items act like radio buttons: CheckOnClick checks the clicked one,
                // this code unchecks the other two, and the drop-down shows its image. Clicking an
                // item that is already checked unchecks it, leaving none checked, which
                // Canvas_MouseClick treats like None.
                toolStripPointClickAction.Image = noneToolStripMenuItem.Image;
                toggleLabelToolStripMenuItem.Checked = false;
                selectSampleToolStripMenuItem.Checked = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void SelectSampleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // This makes sample selection the click action in Canvas_MouseClick.
                toolStripPointClickAction.Image = selectSampleToolStripMenuItem.Image;
                noneToolStripMenuItem.Checked = false;
                toggleLabelToolStripMenuItem.Checked = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToggleLabelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // This makes label toggling the click action in Canvas_MouseClick.
                toolStripPointClickAction.Image = toggleLabelToolStripMenuItem.Image;
                noneToolStripMenuItem.Checked = false;
                selectSampleToolStripMenuItem.Checked = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region IDisposable
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the four service events attached in the constructor, so the services
                // stop calling into this view, then disposes the presenter and the designer
                // components.
                Core.Services.BaseServices.Stations.ActiveStationGroupChanged -= Sample_ActiveSampleSetChanged;
                Core.Services.BaseServices.Stations.ActiveStationChanged -= Station_ActiveStationChanged;
                Chemistry.Services.ChemistryServices.Samples.SampleSelected -= Samples_SampleSelected;
                Core.Services.ChemicalServices.Symbols.SymbolsUpdated -= Symbols_SymbolsUpdated;

                if (m_presenter != null)
                {
                    m_presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}

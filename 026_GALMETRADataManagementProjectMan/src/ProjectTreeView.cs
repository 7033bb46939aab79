/*
 * Two classes are defined here. ProjectTreeView is a WinForms control that serves as the view for
 * a ProjectExplorerPresenter. It hosts a project tree tab and a station list tab in two tab
 * controls inside a split container, which sits in an expandable group box. Its tabs can be merged
 * into the top panel or split between both panels, hidden or shown, and docked left or right, and
 * the merged state is saved to settings. StartPagePresenter fills the start page with recent
 * projects read from an XML history file, reloads that list whenever a project opens or closes,
 * and passes user commands to the core project and settings services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.ProjectManager
{
    /// <summary>
    /// Pages are shared between the top and bottom tab controls. When the bottom panel is
    /// collapsed, the view counts as merged and every visible page sits in the top control.
    /// </summary>
    public class ProjectTreeView : UserControl, IProjectExplorer
    {
        /// <summary>
        /// Holds the size captured just before the group box collapses, so the parent can be
        /// restored to it on re-expansion.
        /// </summary>
        private Size m_lastExpandedSize;
        private ProjectExplorerPresenter _presenter = null;
        /// <summary>
        /// Lists the pages added through AddControl, so that merge, separate and enable/disable can
        /// reach them in whichever tab control they currently sit.
        /// </summary>
        private readonly List<TabPage> m_additionalControls = new List<TabPage>();

        public ProjectTreeView()
        {
            // Visual styles only affect controls created after this call, so it has to run before
            // InitializeComponent.
            Application.EnableVisualStyles();
            Application.DoEvents();

            InitializeComponent();
            // Seeds the restore size with the designed size, so an expansion before any recorded
            // collapse still has a usable value.
            m_lastExpandedSize = Size;

            // The presenter is owned by this control and is disposed in Dispose.
            _presenter = new ProjectExplorerPresenter
                            {
                                View = this
                            };

            // Keeps the station list in step with the shared station service: a new active station
            // is selected in the list, and a new group triggers a refresh.
            BaseServices.Stations.ActiveStationChanged += Station_ActiveStationChanged;
            BaseServices.Stations.ActiveStationGroupChanged += Station_ActiveStationGroupChanged;
        }


        /// <summary>
        /// The presenter is told the view is ready before the layout is restored. Parent must
        /// already be set here. DockChanged is subscribed before DockLeft or DockRight is called,
        /// so any dock change those calls cause reaches Parent_DockChanged.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if(_presenter != null)
                _presenter.OnViewReady();

            base.OnLoad(e);
            Parent.DockChanged += Parent_DockChanged;

            // Restoring the merged state goes through MergeTreeTabs, which also writes the same
            // value back to settings.
            MergeTreeTabs(Properties.Settings.Default.ProjectTreeMerged);

            if(Properties.Settings.Default.ProjectTreeDockedLeft)
                _presenter.DockLeft();
            else
                _presenter.DockRight();
        }



        #region IProjectExplorer Members

        public GALMETRA.DataManagement.ProjectManager.ProjectTree.IProjectTree ProjectTree
        {
            get { return projectTreeControl; }
        }

        public void EnableView()
        {
            SetControls(true);
        }
        /// <summary>
        /// Clearing disables the controls and then refreshes the station list, so the list reflects
        /// the cleared state.
        /// </summary>
        public void ClearView()
        {
            SetControls(false);
            this.RefreshList();
        }

        #endregion


        #region IProjectExplorer Members

        public void RefreshList()
        {
            stationList.RefreshList();
        }

        #endregion

        /// <summary>
        /// The new page goes into whichever tab control is visible: the top one when the bottom
        /// panel is collapsed (merged), otherwise the bottom one. A toolbar button is also added
        /// that hides or shows the page through ToggleTabPageVisibility.
        /// </summary>
        public void AddControl(string label, Control control, Image showHideImage)
        {
            TabPage tabPage = new TabPage(label);
            tabPage.Controls.Add(control);
            control.Dock = DockStyle.Fill;

            if (this.splitContainer.Panel2Collapsed)
                this.tabControlTop.TabPages.Add(tabPage);
            else
                this.tabControlBottom.TabPages.Add(tabPage);

            this.m_additionalControls.Add(tabPage);

            // Only the image is drawn. The formatted label text stays on the item.
            var button = new ToolStripButton(string.Format(Properties.Resources.ShowHideProjectTreeControl, label))
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = showHideImage
            };

            // The lambda captures this particular page, so each added button toggles only its own
            // page.
            button.Click += (s, e) => ToggleTabPageVisibility(tabPage);

            this.projectToolStrip.Items.Add(button);
        }

        #region Private Methods

        /// <summary>
        /// Only the refresh button, its separator, the two built-in lists and the added pages are
        /// switched. The merge, dock and show/hide buttons stay usable in either state.
        /// </summary>
        private void SetControls(bool enabled)
        {
            this.refreshProjectButton.Enabled = enabled;
            this.toolStripSeparator.Enabled = enabled;
            this.stationList.Enabled = enabled;
            this.projectTreeControl.Enabled = enabled;

            foreach (TabPage tabPage in m_additionalControls)
            {
                tabPage.Enabled = enabled;
            }
        }

        /// <summary>
        /// Merging moves the station list and the added pages from the bottom control to the top
        /// one and collapses the bottom panel. Separating moves them back down. The project page is
        /// never moved. A page hidden by ToggleTabPageVisibility is in neither control, so it stays
        /// hidden; for example, separating while the station list is hidden shows an empty bottom
        /// panel.
        /// </summary>
        private void MergeTreeTabs(bool merge)
        {
            if (merge)
            {
                if (this.tabControlBottom.TabPages.Contains(this.tabPageStationList))
                {
                    this.tabControlBottom.TabPages.Remove(this.tabPageStationList);
                    this.tabControlTop.TabPages.Add(this.tabPageStationList);
                }

                foreach (TabPage tabPage in this.m_additionalControls)
                {
                    if (this.tabControlBottom.TabPages.Contains(tabPage))
                    {
                        this.tabControlBottom.TabPages.Remove(tabPage);
                        this.tabControlTop.TabPages.Add(tabPage);
                    }
                }

                this.splitContainer.Panel2Collapsed = true;
            }
            else
            {
                if (this.tabControlTop.TabPages.Contains(this.tabPageStationList))
                {
                    this.tabControlTop.TabPages.Remove(this.tabPageStationList);
                    this.tabControlBottom.TabPages.Add(this.tabPageStationList);
                }

                foreach (TabPage tabPage in this.m_additionalControls)
                {
                    if (this.tabControlTop.TabPages.Contains(tabPage))
                    {
                        this.tabControlTop.TabPages.Remove(tabPage);
                        this.tabControlBottom.TabPages.Add(tabPage);
                    }
                }

                this.splitContainer.Panel2Collapsed = false;
            }

            // Saved on every call, including the restore during OnLoad.
            Properties.Settings.Default.ProjectTreeMerged = merge;
            Properties.Settings.Default.Save();
        }

        #endregion


        #region event handlers

        /// <summary>
        /// A null active station is ignored, and the current list selection is left as it is.
        /// </summary>
        private void Station_ActiveStationChanged(object sender, EventArgs e)
        {
            try
            {
                if (BaseServices.Stations.ActiveStation != null)
                    this.stationList.SelectStation(BaseServices.Stations.ActiveStation.Id);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        private void Station_ActiveStationGroupChanged(object sender, EventArgs e)
        {
            try
            {
                this.RefreshList();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RefreshProjectButton_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.RefreshProject();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonDockLeft_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.DockLeft();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonDockRight_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.DockRight();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The box is expanded first, so the header can be moved while it is open. Left docking
        /// puts the header on the left, with a right arrow to expand and a left arrow to collapse.
        /// Right docking mirrors this. Any other dock value only expands the box.
        /// </summary>
        void Parent_DockChanged(object sender, EventArgs e)
        {
            try
            {
                ultraExpandableGroupBox.Expanded = true;

                if (Parent.Dock == DockStyle.Left)
                {
                    ultraExpandableGroupBox.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.LeftInsideBorder;
                    ultraExpandableGroupBox.ExpansionIndicatorCollapsed = Properties.Resources.navigate_right2_16;
                    ultraExpandableGroupBox.ExpansionIndicatorExpanded = Properties.Resources.navigate_left2_16;
                }
                else if (Parent.Dock == DockStyle.Right)
                {
                    ultraExpandableGroupBox.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.RightInsideBorder;
                    ultraExpandableGroupBox.ExpansionIndicatorCollapsed = Properties.Resources.navigate_left2_16;
                    ultraExpandableGroupBox.ExpansionIndicatorExpanded = Properties.Resources.navigate_right2_16;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// This event fires before the state flips, so Expanded being true here means a collapse is
        /// about to happen, and the current size is the one to restore later.
        /// </summary>
        private void UltraExpandableGroupBox_ExpandedStateChanging(object sender, CancelEventArgs e)
        {
            try
            {
                if (ultraExpandableGroupBox.Expanded)
                {
                    m_lastExpandedSize = Size;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// This event fires after the flip. Expanding restores the recorded size. Collapsing
        /// shrinks the parent to the collapsed group box, which leaves only its header strip
        /// visible.
        /// </summary>
        private void UltraExpandableGroupBox_ExpandedStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (ultraExpandableGroupBox.Expanded)
                {
                    // The parent takes this control's earlier size, not the parent's own earlier
                    // size.
                    Parent.Size = m_lastExpandedSize;
                }
                else
                {
                    Parent.Size = ultraExpandableGroupBox.Size;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        private void ToolStripButtonSeparate_Click(object sender, EventArgs e)
        {
            try
            {
                MergeTreeTabs(false);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonMerge_Click(object sender, EventArgs e)
        {
            try
            {
                MergeTreeTabs(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonProject_Click(object sender, EventArgs e)
        {
            try
            {
                ToggleTabPageVisibility(this.tabPageProject);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonStations_Click(object sender, EventArgs e)
        {
            try
            {
                ToggleTabPageVisibility(this.tabPageStationList);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A visible page is removed from whichever control holds it. A hidden page is always added
        /// back to the top control and selected, even when the view is separated. After a page is
        /// hidden, an empty top control pulls up all bottom pages, and an empty bottom control
        /// collapses its panel. For example, hiding the project page while separated moves the
        /// station list up and collapses the bottom panel, just as merging would, although the
        /// merged setting is not saved.
        /// </summary>
        private void ToggleTabPageVisibility(TabPage tabPage)
        {
            bool wasVisible = false;
            if (this.tabControlTop.Contains(tabPage))
            {
                this.tabControlTop.TabPages.Remove(tabPage);
                wasVisible = true;
            }
            else if (this.tabControlBottom.Contains(tabPage))
            {
                this.tabControlBottom.TabPages.Remove(tabPage);
                wasVisible = true;
            }
            else
            {
                this.tabControlTop.TabPages.Add(tabPage);
                this.tabControlTop.SelectedTab = tabPage;
            }

            if (wasVisible)
            {
                if (this.tabControlTop.TabPages.Count == 0)
                {
                    foreach (TabPage page in this.tabControlBottom.TabPages)
                    {
                        this.tabControlBottom.TabPages.Remove(page);
                        this.tabControlTop.TabPages.Add(page);
                    }
                }

                if (this.tabControlBottom.TabPages.Count == 0)
                {
                    this.splitContainer.Panel2Collapsed = true;
                }
            }
        }

        /// <summary>
        /// The presenter is disposed before the designer components, and only when disposing
        /// explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                    _presenter.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectTreeView));
            this.nodeImages = new System.Windows.Forms.ImageList();
            this.projectToolStrip = new System.Windows.Forms.ToolStrip();
            this.refreshProjectButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonMerge = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSeparate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDockLeft = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDockRight = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonProject = new System.Windows.Forms.ToolStripButton();
            this.buttonStations = new System.Windows.Forms.ToolStripButton();
            this.menuTreeView = new System.Windows.Forms.ContextMenuStrip();
            this.ultraExpandableGroupBox = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.ultraExpandableGroupBoxPanel = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.tabControlTop = new System.Windows.Forms.TabControl();
            this.tabPageProject = new System.Windows.Forms.TabPage();
            this.projectTreeControl = new GALMETRA.DataManagement.Core.Controls.ProjectTreeControl();
            this.tabControlBottom = new System.Windows.Forms.TabControl();
            this.tabPageStationList = new System.Windows.Forms.TabPage();
            this.stationList = new GALMETRA.DataManagement.Core.Controls.UserControls.StationList();
            this.projectToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraExpandableGroupBox)).BeginInit();
            this.ultraExpandableGroupBox.SuspendLayout();
            this.ultraExpandableGroupBoxPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.tabControlTop.SuspendLayout();
            this.tabPageProject.SuspendLayout();
            this.tabControlBottom.SuspendLayout();
            this.tabPageStationList.SuspendLayout();
            this.SuspendLayout();
            // 
            // nodeImages
            // 
            this.nodeImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.nodeImages, "nodeImages");
            this.nodeImages.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // projectToolStrip
            // 
            this.projectToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.projectToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshProjectButton,
            this.toolStripSeparator,
            this.toolStripButtonMerge,
            this.toolStripButtonSeparate,
            this.toolStripSeparator1,
            this.toolStripButtonDockLeft,
            this.toolStripButtonDockRight,
            this.toolStripSeparator2,
            this.buttonProject,
            this.buttonStations});
            resources.ApplyResources(this.projectToolStrip, "projectToolStrip");
            this.projectToolStrip.Name = "projectToolStrip";
            // 
            // refreshProjectButton
            // 
            this.refreshProjectButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshProjectButton.Image = Properties.Resources.refresh_16;
            resources.ApplyResources(this.refreshProjectButton, "refreshProjectButton");
            this.refreshProjectButton.Name = "refreshProjectButton";
            this.refreshProjectButton.Click += new System.EventHandler(this.RefreshProjectButton_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            // 
            // toolStripButtonMerge
            // 
            this.toolStripButtonMerge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMerge.Image = Properties.Resources.windows_16;
            resources.ApplyResources(this.toolStripButtonMerge, "toolStripButtonMerge");
            this.toolStripButtonMerge.Name = "toolStripButtonMerge";
            this.toolStripButtonMerge.Click += new System.EventHandler(this.ToolStripButtonMerge_Click);
            // 
            // toolStripButtonSeparate
            // 
            this.toolStripButtonSeparate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSeparate.Image = Properties.Resources.window_split_ver_16;
            resources.ApplyResources(this.toolStripButtonSeparate, "toolStripButtonSeparate");
            this.toolStripButtonSeparate.Name = "toolStripButtonSeparate";
            this.toolStripButtonSeparate.Click += new System.EventHandler(this.ToolStripButtonSeparate_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonDockLeft
            // 
            this.toolStripButtonDockLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDockLeft.Image = Properties.Resources.window_previous_16;
            resources.ApplyResources(this.toolStripButtonDockLeft, "toolStripButtonDockLeft");
            this.toolStripButtonDockLeft.Name = "toolStripButtonDockLeft";
            this.toolStripButtonDockLeft.Click += new System.EventHandler(this.ToolStripButtonDockLeft_Click);
            // 
            // toolStripButtonDockRight
            // 
            this.toolStripButtonDockRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDockRight.Image = Properties.Resources.window_next_16;
            resources.ApplyResources(this.toolStripButtonDockRight, "toolStripButtonDockRight");
            this.toolStripButtonDockRight.Name = "toolStripButtonDockRight";
            this.toolStripButtonDockRight.Click += new System.EventHandler(this.ToolStripButtonDockRight_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // buttonProject
            // 
            this.buttonProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonProject.Image = Properties.Resources.text_tree_view_16;
            resources.ApplyResources(this.buttonProject, "buttonProject");
            this.buttonProject.Name = "buttonProject";
            this.buttonProject.Click += new System.EventHandler(this.ButtonProject_Click);
            // 
            // buttonStations
            // 
            this.buttonStations.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonStations.Image = Properties.Resources.pin2_blue_view_16;
            resources.ApplyResources(this.buttonStations, "buttonStations");
            this.buttonStations.Name = "buttonStations";
            this.buttonStations.Click += new System.EventHandler(this.ButtonStations_Click);
            // 
            // menuTreeView
            // 
            this.menuTreeView.Name = "_menuTreeView";
            resources.ApplyResources(this.menuTreeView, "menuTreeView");
            // 
            // ultraExpandableGroupBox
            // 
            this.ultraExpandableGroupBox.CaptionAlignment = Infragistics.Win.Misc.GroupBoxCaptionAlignment.Far;
            this.ultraExpandableGroupBox.Controls.Add(this.ultraExpandableGroupBoxPanel);
            resources.ApplyResources(this.ultraExpandableGroupBox, "ultraExpandableGroupBox");
            this.ultraExpandableGroupBox.ExpandedSize = new System.Drawing.Size(316, 536);
            this.ultraExpandableGroupBox.ExpansionIndicatorCollapsed = Properties.Resources.navigate_right2_16;
            this.ultraExpandableGroupBox.ExpansionIndicatorExpanded = Properties.Resources.navigate_left2_16;
            this.ultraExpandableGroupBox.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.LeftInsideBorder;
            this.ultraExpandableGroupBox.Name = "ultraExpandableGroupBox";
            this.ultraExpandableGroupBox.VerticalTextOrientation = Infragistics.Win.Misc.GroupBoxVerticalTextOrientation.VerticalFacingInside;
            this.ultraExpandableGroupBox.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.VisualStudio2005;
            this.ultraExpandableGroupBox.ExpandedStateChanged += new System.EventHandler(this.UltraExpandableGroupBox_ExpandedStateChanged);
            this.ultraExpandableGroupBox.ExpandedStateChanging += new System.ComponentModel.CancelEventHandler(this.UltraExpandableGroupBox_ExpandedStateChanging);
            // 
            // ultraExpandableGroupBoxPanel
            // 
            this.ultraExpandableGroupBoxPanel.Controls.Add(this.splitContainer);
            this.ultraExpandableGroupBoxPanel.Controls.Add(this.projectToolStrip);
            resources.ApplyResources(this.ultraExpandableGroupBoxPanel, "ultraExpandableGroupBoxPanel");
            this.ultraExpandableGroupBoxPanel.Name = "ultraExpandableGroupBoxPanel";
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.tabControlTop);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.tabControlBottom);
            // 
            // tabControlTop
            // 
            this.tabControlTop.Controls.Add(this.tabPageProject);
            resources.ApplyResources(this.tabControlTop, "tabControlTop");
            this.tabControlTop.Name = "tabControlTop";
            this.tabControlTop.SelectedIndex = 0;
            // 
            // tabPageProject
            // 
            this.tabPageProject.Controls.Add(this.projectTreeControl);
            resources.ApplyResources(this.tabPageProject, "tabPageProject");
            this.tabPageProject.Name = "tabPageProject";
            this.tabPageProject.UseVisualStyleBackColor = true;
            // 
            // projectTreeControl
            // 
            resources.ApplyResources(this.projectTreeControl, "projectTreeControl");
            this.projectTreeControl.Name = "projectTreeControl";
            // 
            // tabControlBottom
            // 
            this.tabControlBottom.Controls.Add(this.tabPageStationList);
            resources.ApplyResources(this.tabControlBottom, "tabControlBottom");
            this.tabControlBottom.Name = "tabControlBottom";
            this.tabControlBottom.SelectedIndex = 0;
            // 
            // tabPageStationList
            // 
            this.tabPageStationList.Controls.Add(this.stationList);
            resources.ApplyResources(this.tabPageStationList, "tabPageStationList");
            this.tabPageStationList.Name = "tabPageStationList";
            this.tabPageStationList.UseVisualStyleBackColor = true;
            // 
            // stationList
            // 
            resources.ApplyResources(this.stationList, "stationList");
            this.stationList.Name = "stationList";
            // 
            // ProjectTreeView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraExpandableGroupBox);
            this.Name = "ProjectTreeView";
            this.projectToolStrip.ResumeLayout(false);
            this.projectToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraExpandableGroupBox)).EndInit();
            this.ultraExpandableGroupBox.ResumeLayout(false);
            this.ultraExpandableGroupBoxPanel.ResumeLayout(false);
            this.ultraExpandableGroupBoxPanel.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.tabControlTop.ResumeLayout(false);
            this.tabPageProject.ResumeLayout(false);
            this.tabControlBottom.ResumeLayout(false);
            this.tabPageStationList.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion


        /// <summary>
        /// Designer-managed component container. It may be null, so Dispose checks it before use.
        /// </summary>
        private IContainer components;
        private ImageList nodeImages;
        private ToolStrip projectToolStrip;
        private ToolStripButton refreshProjectButton;
        private ContextMenuStrip menuTreeView;
        private ToolStripButton toolStripButtonDockLeft;
        private Infragistics.Win.Misc.UltraExpandableGroupBox ultraExpandableGroupBox;
        private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel;
        private GALMETRA.DataManagement.Core.Controls.ProjectTreeControl projectTreeControl;
        private ToolStripButton toolStripButtonDockRight;
        private ToolStripSeparator toolStripSeparator;
        private SplitContainer splitContainer;
        private TabControl tabControlTop;
        private TabPage tabPageProject;
        private ToolStripButton toolStripButtonMerge;
        private ToolStripButton toolStripButtonSeparate;
        private ToolStripSeparator toolStripSeparator1;
        private TabControl tabControlBottom;
        private TabPage tabPageStationList;
        private GALMETRA.DataManagement.Core.Controls.UserControls.StationList stationList;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton buttonProject;
        private ToolStripButton buttonStations;
    }

    /// <summary>
    /// Drives the start page. It loads the project history and applies the start page settings when
    /// the view is ready, and it reloads the history when a project opens or closes.
    /// </summary>
    public class StartPagePresenter : Core.Presenter<IStartPage>
    {
        /// <summary>
        /// Hard cap on history entries. The user's HistoryListLength can lower this limit but
        /// cannot raise it.
        /// </summary>
        private const int maxHistoryItems = 20;
        /// <summary>
        /// Immutable-in-use pair of a project file path and the display name shown for it.
        /// </summary>
        private class HistoryItem : IHistoryItem
        {
            public HistoryItem(string projectFile, string projectName)
            {
                ProjectFile = projectFile;
                ProjectName = projectName;
            }

            #region IHistoryItem Members

            public string ProjectName { get; set; }
            public string ProjectFile { get; set; }

            #endregion
        }

        /// <summary>
        /// The history is loaded before the start-up flags are applied. The tab key "StartPage"
        /// must match the key that OnProjectOpening closes.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();
            LoadHistoryList();

            if(UserSettings.Default.ShowStartPageOnStart)
            {
                View.ShowOnStartUp = true;
                CoreServices.Shell.SelectTab("StartPage");
            }

            if (UserSettings.Default.HideStartPageOnProjectOpen)
            {
                View.CloseOnProjectOpen = true;
            }
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        public void CreateNewProject()
        {
            CoreServices.Project.CreateNewProject();
        }

        public void BrowseForProject()
        {
            CoreServices.Project.OpenProject();
        }

        public void OpenProject(string projectPath)
        {
            CoreServices.Project.OpenProjectFile(projectPath, false, null, null);
        }

        public void InstallDemoProject()
        {
            CoreServices.Project.InstallDemoProject();
        }

        public void ImportAQCClassicProject()
        {
            CoreServices.Project.ImportAQCClassicProject();
        }

        public void SetShowOnStartup(bool value)
        {
            UserSettings.Default.ShowStartPageOnStart = value;
            UserSettings.Default.Save();
        }

        public void SetCloseOnProjectOpen(bool value)
        {
            UserSettings.Default.HideStartPageOnProjectOpen = value;
            UserSettings.Default.Save();
        }

        public string WebReleaseNotes
        {
            get { return Core.Product.CurrentProduct.ReadMeUrl; }

        }
        /// <summary>
        /// Only builds the path to an HTML page next to the executable. Whether the file exists is
        /// not checked.
        /// </summary>
        public string NoInternetConnection
        {
            get 
            {
                return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "NoInternetConnection.html");
            }
        }

        public string ReadmeTitle
        {
            get { return Core.Product.CurrentProduct.ProductName; }
        }

        /// <summary>
        /// If the history file is missing, its directory and an empty XML skeleton are created, and
        /// an empty list is shown. Otherwise every XML node named Item counts toward the limit,
        /// whether or not its file still exists. For example, with a limit of 5 where items 1 and 3
        /// point to deleted files, only three entries are shown.
        /// </summary>
        private void LoadHistoryList()
        {
            List<IHistoryItem> history = new List<IHistoryItem>();

            string historyFilePath = FilesAndFolders.HistoryFilePath;

            if (!File.Exists(historyFilePath))
            {
                UtilPath.CheckDirectory(Path.GetDirectoryName(historyFilePath));

                StreamWriter file = new StreamWriter(historyFilePath);

                // Writes the minimal skeleton, a root element with an empty history element, so
                // the next load finds a readable file.
                file.Write("<root>\r\n\t<history>\r\n\t</history>\r\n</root>");

                file.Close();

                View.LoadHistoryList(history);
                return;
            }

            int count = 0;
            StringBuilder brokenFiles = new StringBuilder();

            using (System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(FilesAndFolders.HistoryFilePath))
            {
                // With a null resolver, the reader does not fetch external resources referenced by
                // the history file.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if (reader.Name.ToString() == "Item")
                    {
                        count++;
                        // Reading stops at whichever comes first: the hard cap or the user's
                        // length setting.
                        if (count > maxHistoryItems)
                            break;

                        if (count > UserSettings.Default.HistoryListLength)
                            break;

                        string filePath = reader.GetAttribute("Name");
                        // The file name without its extension is the fallback display name, used
                        // when the project file cannot be read.
                        string projectName = Path.GetFileNameWithoutExtension(filePath);

                        if (File.Exists(filePath))
                        {
                            try
                            {
                                var project = Core.Project.ProjectFile.ReadProjectFile(filePath);
                                projectName = project.Name;
                            }
                            catch (Exception ex)
                            {
                                brokenFiles.AppendLine(ex.Message);
                                Logger.LogException(ex);
                            }

                            // Unreadable project files are still listed under their fallback name.
                            // Only entries whose files no longer exist are dropped.
                            history.Add(new HistoryItem(filePath, projectName));
                        }
                    }
                }
            }

            // All read failures are reported together in one warning, after the reader has been
            // closed.
            if (brokenFiles.Length > 0)
            {
                Messaging.ShowWarningMessage(Properties.Resources.UnableToReadZALNEVEXProjectFilesFromHistory + Environment.NewLine + brokenFiles.ToString());
            }

            View.LoadHistoryList(history);
        }

        /// <summary>
        /// The status text is shown while the history reloads, and the start page tab is closed if
        /// the setting asks for it. The finally block resets the status text even when an error was
        /// shown.
        /// </summary>
        protected override void OnProjectOpening()
        {
            try
            {
                CoreServices.Shell.SetStatusText(Properties.Resources.LoadingModule);
                LoadHistoryList();
                if (UserSettings.Default.HideStartPageOnProjectOpen)
                {
                    CoreServices.Shell.CloseTab("StartPage");
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                CoreServices.Shell.ResetStatusText();
            }
        }

        /// <summary>
        /// Reloads the history so it includes the project that was just closed.
        /// </summary>
        protected override void OnProjectClosed()
        {
            try
            {
                LoadHistoryList();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

/*
 * Hosts a borehole profile design (bhlpPanel) for the template chosen in a combo box, and lets the
 * user edit its columns and annotations, zoom, and save, rename, delete or export templates. The
 * presenter receives this view through the Presenter setter and is asked to reload the template
 * list, change the loaded template and update the station. The public methods
 * UpdateAvailableTemplates and ShowBHLP fill the combo box and the design tree. m_newTemplateName
 * hands a name from create, rename, save and load paths to the next list rebuild, which reselects
 * that template. Edits set the presenter's Dirty flag, and CanCloseView is consulted before the
 * loaded template changes or the design is exported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.CrossSectionViewer.Services;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Infrastructure.Library.Utility;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.WellProfileModule.Constants;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.DataManagement.WellProfiles.Services;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfileModule.Views.WellProfile
{
	[SmartPart]
	public class WellProfile : UserControl, IWellProfileView, ICanCloseView
	{
		#region Private Members

		/// <summary>
		/// The template whose design is loaded. CanCloseView saves to it, and the combo handler
		/// compares against its Id to tell a real change from a reselection. It is restored when a
		/// change is refused or fails.
		/// </summary>
		private IBoreholeTemplate m_lastSelectedTemplate;
		/// <summary>
		/// Name that the next UpdateAvailableTemplates reselects, compared case-insensitively. It
		/// is set from the project property in LoadControl and after create, rename, save and
		/// failed or refused changes.
		/// </summary>
		private string m_newTemplateName = string.Empty;
		/// <summary>
		/// True while a user-chosen depth window is shown instead of the design's true extents.
		/// </summary>
		private bool m_zoomedIn;
		/// <summary>
		/// Top and bottom of the zoom window. Both stay 0 until Zoom To sets them, and ShowBHLP
		/// copies them onto every new design.
		/// </summary>
		private double m_zoomTop;
		private double m_zoomBottom;
		/// <summary>
		/// The annotation last selected in the panel, or null. The property-grid handler uses it to
		/// tell annotation edits from column edits, and Delete Annotation uses it to choose between
		/// removing and cancelling.
		/// </summary>
		private IAnnotation m_activeAnnotation;
		/// <summary>
		/// Wrapper shown in the property grid for the active annotation. Its DisplayFont is copied
		/// back onto the annotation after an edit.
		/// </summary>
		private AnnotationWrapper m_annotationWrapper;

		#endregion

		#region Control Members

		private WellProfileViewPresenter _presenter;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Public Properties

		/// <summary>
		/// ObjectBuilder creates a new presenter and injects it here. The setter links the
		/// presenter back to this view, and that link must exist before Load, because nearly every
		/// handler uses _presenter.
		/// </summary>
		[CreateNew]
		public WellProfileViewPresenter Presenter
		{
			set
			{
				this._presenter = value;
				this._presenter.View = this;
			}
		}

		/// <summary>
		/// Null when nothing is selected, including after the combo box is cleared.
		/// </summary>
		public IBoreholeTemplate SelectedTemplate
		{
			get
			{
				return this.toolStripComboBoxDesigns.SelectedItem as IBoreholeTemplate;
			}
		}

		/// <summary>
		/// The setter also writes through to the current design so it takes effect without a
		/// reload. ShowBHLP reapplies the value to designs loaded later.
		/// </summary>
		private double ZoomTop
		{
			get { return m_zoomTop; }
			set
			{
				m_zoomTop = value;
                if (bhlpPanel.Design != null)
                {
                    bhlpPanel.Design.Top = m_zoomTop;
                }
			}
		}

		private double ZoomBottom
		{
			get { return m_zoomBottom; }
			set
			{
				m_zoomBottom = value;
                if (bhlpPanel.Design != null)
                {
                    bhlpPanel.Design.Bottom = m_zoomBottom;
                }
			}
		}

        /// <summary>
        /// The setter enables Zoom Out, switches the design between its true extents and the
        /// Top/Bottom window, and redraws without refreshing data.
        /// </summary>
        private bool ZoomedIn
        {
            get { return m_zoomedIn; }
            set
            {
                m_zoomedIn = value;
                toolStripButtonZoomOut.Enabled = value;
                if (bhlpPanel.Design != null)
                {
                    bhlpPanel.Design.UseTrueExtents = !m_zoomedIn;
                }
                this.RedrawWellProfile();
            }
        }

		#endregion

		#region Constructor

		/// <summary>
		/// Starts with the editor panel hidden. With no design, ShowErrors hides the error panel.
		/// </summary>
		public WellProfile()
		{
			InitializeComponent();
			this.ShowEditor(false);
			this.ShowErrors();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Closes the hosting form, if any. A control that has no parent form is left open.
		/// </summary>
		public void Close()
		{
			if (ParentForm != null)
			{
				ParentForm.Close();
			}
		}

		/// <summary>
		/// Null, empty or whitespace station names show the None resource text.
		/// </summary>
		public void SetStationName(string stationName)
		{
			if (string.IsNullOrWhiteSpace(stationName))
			{
				this.toolStripLabelStation.Text = Properties.Resources.None;
				return;
			}

			this.toolStripLabelStation.Text = stationName;
		}

		/// <summary>
		/// Rebuilds the combo box. Selecting an item raises SelectedIndexChanged, which loads that
		/// template. An empty or null list leaves the combo box empty and the displayed design
		/// untouched. If several names match m_newTemplateName, the last one stays selected.
		/// </summary>
		public void UpdateAvailableTemplates(System.Collections.Generic.List<IBoreholeTemplate> templates)
		{
			this.toolStripComboBoxDesigns.Items.Clear();

			if (templates == null || templates.Count <= 0)
			{
				return;
			}

			foreach (IBoreholeTemplate template in templates)
			{
                // The combo box only grows. For example, a name measuring 120 px gives an item
                // width of 125, which widens a 100 px combo box to 125. A later, shorter list
                // keeps the 125 width.
                var itemWidth = TextRenderer.MeasureText(template.Name, toolStripComboBoxDesigns.Font).Width + 5;
                if (itemWidth > toolStripComboBoxDesigns.Width) { toolStripComboBoxDesigns.Width = itemWidth; }

                this.toolStripComboBoxDesigns.Items.Add(template);

				if (template.Name.Equals(m_newTemplateName, StringComparison.InvariantCultureIgnoreCase))
				{
					this.toolStripComboBoxDesigns.SelectedItem = template;
				}
			}

			// When no name matched, the first template is chosen, so a non-empty list always ends
			// with a selection.
			if (this.toolStripComboBoxDesigns.SelectedIndex == -1 && this.toolStripComboBoxDesigns.Items.Count > 0)
			{
				this.toolStripComboBoxDesigns.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Empties the combo box, resets the station label and clears the tree, property grid and
		/// panel design.
		/// </summary>
		public void Clear()
		{
			this.toolStripComboBoxDesigns.Items.Clear();
			this.toolStripLabelStation.Text = Properties.Resources.None;
			this.ShowBHLP(null);
		}

		public void OpenNewTemplate(IFolder folder)
		{
			this.CreateNewTemplate(folder);
		}

		/// <summary>
		/// Matches by Id, not by reference. A template that is not in the combo box changes
		/// nothing.
		/// </summary>
		public void OpenTemplate(IBoreholeTemplate templateToOpen)
		{
			foreach (IBoreholeTemplate template in this.toolStripComboBoxDesigns.Items)
			{
				if (templateToOpen.Id == template.Id)
				{
					this.toolStripComboBoxDesigns.SelectedItem = template;
					return;
				}
			}
		}
		/// <summary>
		/// Rebuilds the design tree for a new design. The previously active node is remembered by
		/// text and index because node keys are fresh GUIDs. For example, if column "Depth" at
		/// index 2 was active and the new design again has "Depth" at index 2, that node is
		/// reactivated; otherwise the root node is. A null design clears the panel and returns
		/// early.
		/// </summary>
		public void ShowBHLP(IBHLPDesign design)
		{
			var selectedNodeText = string.Empty;
			var selectedNodeIndex = 0;
			if (ultraTreeDesign.ActiveNode != null)
			{
				selectedNodeText = ultraTreeDesign.ActiveNode.Text;
				selectedNodeIndex = ultraTreeDesign.ActiveNode.Index;
			}
			this.ultraTreeDesign.Nodes.Clear();
			this.propertyGrid.SelectedObject = null;
			this.bhlpPanel.Design = design;

			if (design == null)
			{
				return;
			}
            // Carries the zoom state over to the newly loaded design.
            bhlpPanel.Design.UseTrueExtents = !ZoomedIn;
            this.bhlpPanel.Design.Top = this.ZoomTop;
            this.bhlpPanel.Design.Bottom = this.ZoomBottom;

            UltraTreeNode rootNode = this.ultraTreeDesign.Nodes.Add("Design");
            rootNode.Tag = design;
            var nodeToActivate = rootNode;

			foreach (var column in design.Columns)
			{
				// Columns with a blank caption are listed under their ColumnType instead.
				string text = string.IsNullOrWhiteSpace(column.Header.Caption) ? column.ColumnType : column.Header.Caption;
                var columnNode = rootNode.Nodes.Add(Guid.NewGuid().ToString(), text);
                columnNode.Tag = column;
                if (columnNode.Text.Equals(selectedNodeText, StringComparison.InvariantCultureIgnoreCase) && columnNode.Index == selectedNodeIndex)
                {
                    nodeToActivate = columnNode;
                }
			}

			rootNode.ExpandAll();

            // Activating a node raises AfterActivate, which loads that node's Tag into the
            // property grid.
            ultraTreeDesign.ActiveNode = nodeToActivate;
            this.ShowErrors();
		}

        /// <summary>
        /// Returns true when there are no unsaved edits. Yes saves into m_lastSelectedTemplate, the
        /// template that is still loaded, and allows the close only if the save cleared Dirty;
        /// SaveChanges catches its own errors and leaves Dirty set. No discards the edits by
        /// clearing Dirty. Cancel returns false.
        /// </summary>
        public bool CanCloseView()
        {
            if (_presenter.Dirty)
            {
                var result = Messaging.ShowYesNoCancelMessage(Properties.Resources.SaveTemplate, false);
                if (result == DialogResult.Yes)
                {
                    this.SaveChanges(m_lastSelectedTemplate);
                    return !_presenter.Dirty;
                }
                else if (result == DialogResult.No)
                {
                    _presenter.Dirty = false;
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Disables the whole control when no project is open. Otherwise it reloads the list so the
        /// template last selected in the project is reselected by name. If the list gives no
        /// selection, the user is asked to create a template, and the station is updated only once
        /// a template is selected.
        /// </summary>
        public void LoadControl()
        {
            if (CoreServices.Project.ProjectIsOpened == false)
            {
                Enabled = false;
                return;
            }

            m_newTemplateName = CoreServices.Data.Projects.GetProjectProperty(Constants.ProjectProperties.LastSelectedTemplate);
            _presenter.ReloadBHLPTemplateList();
            if (SelectedTemplate == null)
            {
                CreateNewTemplate(null);
            }

            if (SelectedTemplate != null)
            {
                _presenter.UpdateStation();
            }
        }

		#endregion

		private void WellProfile_Load(object sender, EventArgs e)
		{
			try
			{
                this.LoadControl();
                // The annotation events are subscribed after the first load, so annotation events
                // raised during LoadControl are not handled here.
                bhlpPanel.AnnotationSelected += BhlpPanel_AnnotationSelected;
                bhlpPanel.AnnotationAdded += BhlpPanel_AnnotationAdded;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

        /// <summary>
        /// A newly added annotation is an unsaved change.
        /// </summary>
        void BhlpPanel_AnnotationAdded(object sender, WellProfiles.AnnotationEventArgs e)
        {
            try
            {
                this._presenter.Dirty = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Shows the chosen annotation through a wrapper in the property grid and enables both
        /// annotation buttons. This also re-enables Add after an annotation creation started by the
        /// Add Annotation button.
        /// </summary>
        void BhlpPanel_AnnotationSelected(object sender, WellProfiles.AnnotationEventArgs e)
        {
            try
            {
                this.m_activeAnnotation = e.Annotation;
                this.m_annotationWrapper = new AnnotationWrapper(this.m_activeAnnotation);
                this.propertyGrid.SelectedObject = this.m_annotationWrapper;
                this.toolStripButtonDeleteAnnotation.Enabled = true;
                this.toolStripButtonAddAnnotation.Enabled = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

		/// <summary>
		/// Runs in one of two modes. With an active annotation, the edited font is copied from the
		/// wrapper back onto the annotation. Otherwise a column or the design was edited, so data
		/// is refreshed and the tree caption is kept in step with the header caption. Either way
		/// the template becomes dirty.
		/// </summary>
		private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			try
			{
                if (this.m_activeAnnotation != null && this.m_annotationWrapper != null)
                {
                    this.m_activeAnnotation.Font = this.m_annotationWrapper.DisplayFont.BaseFont;
                    this.RedrawWellProfile(true);
                }
                else
                {
                    this.RedrawWellProfile(true);

                    // The root node's Tag is the design, so the cast yields null when the root is
                    // active and no caption is synced.
                    var designColumn = (this.ultraTreeDesign.ActiveNode.Tag as IBHLPColumn);
                    if (designColumn != null)
                    {
                        if (string.IsNullOrWhiteSpace(designColumn.Header.Caption))
                        {
                            this.ultraTreeDesign.ActiveNode.Text = designColumn.ColumnType;
                        }
                        else
                        {
                            this.ultraTreeDesign.ActiveNode.Text = designColumn.Header.Caption;
                        }
                    }
                }
                this._presenter.Dirty = true;				
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Shows the node's Tag in the property grid. Delete is enabled only for column nodes
		/// (level above 0). Activating any node ends annotation editing, so later grid edits are
		/// treated as column edits.
		/// </summary>
		private void UltraTreeDesign_AfterActivate(object sender, NodeEventArgs e)
		{
			try
			{
				e.TreeNode.Selected = true;
				this.propertyGrid.SelectedObject = e.TreeNode.Tag;
				this.toolStripButtonDelete.Enabled = (e.TreeNode.Level > 0);
                this.toolStripButtonDeleteAnnotation.Enabled = false;
                this.m_activeAnnotation = null;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ToolStripComboBoxDesigns_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
                // Work around to scroll back to start of combobox text.
                if (!string.IsNullOrWhiteSpace(toolStripComboBoxDesigns.SelectedText))
                {
                    toolStripComboBoxDesigns.SelectionLength = 0;     //no selection
                }

                // A change of Id is required, so rebuilding the list onto the same template does
                // not reload it or prompt again. The first selection, made while
                // m_lastSelectedTemplate is null, always loads.
                if (m_lastSelectedTemplate == null
                    || SelectedTemplate == null
                    || SelectedTemplate.Id != m_lastSelectedTemplate.Id)
                {
                    if (CanCloseView())
                    {
                        try
                        {
                            // m_lastSelectedTemplate is assigned only after ChangeTemplate
                            // succeeds, so when the load throws it still names the template that
                            // is on screen.
                            this._presenter.ChangeTemplate(this.SelectedTemplate);
                    		this.m_lastSelectedTemplate = SelectedTemplate;
                            this._presenter.Dirty = false;
                        }
                        catch
                        {
                            Messaging.ShowErrorMessage(
                                    string.Format(
                                    Properties.Resources.FailedToLoadTemplate,
                                    this.SelectedTemplate.Name));
                            // After a failed load the list is rebuilt on the template that is
                            // still loaded, if there is one.
                            if (m_lastSelectedTemplate != null)
                            {
                                m_newTemplateName = m_lastSelectedTemplate.Name;
                                this._presenter.ReloadBHLPTemplateList();
                            }
                        }
                        // Refreshes the problems panel for whatever design is now shown.
                        this.ShowErrors();
                    }
                    else
                    {
                        // The user cancelled the save prompt. Reselecting the previous template by
                        // name puts the combo box back, and because the Id then matches
                        // m_lastSelectedTemplate no further prompt follows.
                        m_newTemplateName = m_lastSelectedTemplate.Name;
                        this._presenter.ReloadBHLPTemplateList();
                    }
                }
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Edit and Close only show or hide the editor panel. Nothing is saved or discarded.
		/// </summary>
		private void ToolStripButtonEdit_Click(object sender, EventArgs e)
		{
			try
			{
				this.ShowEditor(true);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ToolStripButtonClose_Click(object sender, EventArgs e)
		{
			try
			{
				this.ShowEditor(false);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ToolStripButtonToImage_Click(object sender, EventArgs e)
		{
			try
			{
				Export(ExportType.Bitmap);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Offers one new instance of each column type. A result that is not a column, such as a
		/// cancelled dialog, changes nothing. A chosen column gets the design defaults and a
		/// caption from its ToString, and is appended to both the design and the root node's
		/// children.
		/// </summary>
		private void ToolStripButtonAdd_Click(object sender, EventArgs e)
		{
			try
			{
				List<object> columns = new List<object>();
				columns.Add(new ScaleColumn(this.bhlpPanel.Design, this.bhlpPanel.Design.TrueExtents, this.bhlpPanel.Design));
				columns.Add(new LithologyColumn(this.bhlpPanel.Design, this.bhlpPanel.Design, this._presenter.WellProfileSettings));
				columns.Add(new IntervalColumn(this.bhlpPanel.Design, this.bhlpPanel.Design));
				columns.Add(new DepthColumn(this.bhlpPanel.Design, this.bhlpPanel.Design));
				columns.Add(new WellConstructionColumn(this.bhlpPanel.Design, this.bhlpPanel.Design.TrueExtents, this.bhlpPanel.Design, this._presenter.WellProfileSettings));
				var plotColumn = new PlotColumn(this.bhlpPanel.Design, this.bhlpPanel.Design.TrueExtents, this.bhlpPanel.Design);
				columns.Add(plotColumn);
				var result = OptionsBox.Show(Properties.Resources.NewColumnTitle, Properties.Resources.NewColumnText, columns);

				IBHLPColumn newColumn = result as IBHLPColumn;

				if (newColumn != null)
				{
					this.bhlpPanel.Design.ApplyDefaults(newColumn);
					newColumn.Header.Caption = newColumn.ToString();
					this.bhlpPanel.Design.Columns.Add(newColumn);
					var node = ultraTreeDesign.Nodes[0].Nodes.Add(Guid.NewGuid().ToString(), newColumn.Header.Caption);
					node.Tag = newColumn;
					this.ultraTreeDesign.ActiveNode = node;

					// Reference comparison: only the offered PlotColumn instance opens the series
					// editor, so a new plot column gets its series straight away.
					if (newColumn == plotColumn)
					{
						var editor = new PlotCollectionEditor(plotColumn.Series, this.bhlpPanel.Design);
						editor.ShowDialog();
					}
                    this._presenter.Dirty = true;
                    this.RedrawWellProfile(true);
                }
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Resets the active column's header colour and width to the design defaults. Dirty is set
		/// even when the root node is active and nothing changed.
		/// </summary>
		private void ToolStripButtonDefault_Click(object sender, EventArgs e)
		{
			try
			{
				var column = this.ultraTreeDesign.ActiveNode.Tag as IBHLPColumn;

				if (column != null)
				{
					column.Header.Color = this.bhlpPanel.Design.DefaultHeaderColor;
					column.Width = this.bhlpPanel.Design.DefaultColumnWidth;
					this.RedrawWellProfile();
				}
                this._presenter.Dirty = true;
            }
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Moves a column one place earlier. Only level-1 nodes move, and the first column stays
		/// put. For example, with columns [A,B,C] and C active, oldIndex is 2, removing C gives
		/// [A,B], and inserting at 1 gives [A,C,B]. The tree then takes C from after B and inserts
		/// it at B's index, 1.
		/// </summary>
		private void ToolStripButtonMoveUp_Click(object sender, EventArgs e)
		{
			try
			{
				var node = this.ultraTreeDesign.ActiveNode;

				if (node == null || node.Index == 0 || node.Level == 0)
				{
					return;
				}

				IBHLPColumn column = null;
				if (node.Level == 1)
				{
					column = this.ultraTreeDesign.ActiveNode.Tag as IBHLPColumn;
				}

				if (column == null)
				{
					return;
				}

				int oldIndex = 0;

				for (int i = 0; i < this.bhlpPanel.Design.Columns.Count; i++)
				{
					if (column == this.bhlpPanel.Design.Columns[i])
					{
						oldIndex = i;
						break;
					}
				}

				this.bhlpPanel.Design.Columns.Remove(column);
				this.bhlpPanel.Design.Columns.Insert(oldIndex - 1, column);

				node = this.ultraTreeDesign.ActiveNode;
				var previousNode = this.ultraTreeDesign.ActiveNode.PrevVisibleNode;
				this.ultraTreeDesign.ActiveNode.Remove();
				previousNode.Parent.Nodes.Insert(previousNode.Index, node);
				this.ultraTreeDesign.ActiveNode = node;
				this.RedrawWellProfile();
                this._presenter.Dirty = true;
            }
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Moves a column one place later, and the last node stays put. For example, with [A,B,C]
		/// and A active, oldIndex is 0, removing A gives [B,C], and inserting at 1 gives [B,A,C].
		/// In the tree, B drops to index 0 once A is removed, and A goes in at 0+1. A level-2 node
		/// moves its parent column.
		/// </summary>
		private void ToolStripButtonMoveDown_Click(object sender, EventArgs e)
		{
			try
			{
				var node = this.ultraTreeDesign.ActiveNode;

				if (node == null || node.Level == 0 || node.Index == node.Parent.Nodes.Count - 1)
				{
					return;
				}

				IBHLPColumn column = null;
				if (node.Level == 1)
				{
					column = this.ultraTreeDesign.ActiveNode.Tag as IBHLPColumn;
				}
				else if (node.Level == 2)
				{
					column = this.ultraTreeDesign.ActiveNode.Parent.Tag as IBHLPColumn;
				}

				if (column == null)
				{
					return;
				}

				int oldIndex = 0;

				for (int i = 0; i < this.bhlpPanel.Design.Columns.Count; i++)
				{
					if (column == this.bhlpPanel.Design.Columns[i])
					{
						oldIndex = i;
						break;
					}
				}

				this.bhlpPanel.Design.Columns.Remove(column);
				this.bhlpPanel.Design.Columns.Insert(oldIndex + 1, column);

				node = this.ultraTreeDesign.ActiveNode;
				var nextNode = this.ultraTreeDesign.ActiveNode.NextVisibleNode;
				this.ultraTreeDesign.ActiveNode.Remove();
				nextNode.Parent.Nodes.Insert(nextNode.Index + 1, node);
				this.ultraTreeDesign.ActiveNode = node;
				this.RedrawWellProfile();
                this._presenter.Dirty = true;
            }
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Reloads the design's data before repainting, unlike the plain redraw used after
		/// reordering.
		/// </summary>
		private void ToolStripButtonRefresh_Click(object sender, EventArgs e)
		{
			try
			{
                if (this.bhlpPanel == null || this.bhlpPanel.Design == null)
                {
                    return;
                }

				this.RedrawWellProfile(true);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Saves the current design under a new name that must not match any existing template. The
		/// new template goes into the current template's folder, or no folder. Dirty is cleared
		/// before the reload, so the reload switches to the new template without prompting.
		/// </summary>
		private void ToolStripButtonSaveAs_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.bhlpPanel.Design == null)
				{
					return;
				}

                using (InputBox inputBox = new InputBox(Properties.Resources.NewTemplateText, Properties.Resources.NewTemplateMessage))
				{
					var restrictedValues = new List<string>();

					foreach (var template in WellProfileService.Instance.GetTemplates())
					{
						restrictedValues.Add(template.Name);
					}

					inputBox.ValueRequiredErrorMessage = Properties.Resources.errMsgNameCannotBeEmpty;
					inputBox.RestrictedValues = restrictedValues;
					inputBox.RestrictedValuesErrorMessage = Properties.Resources.errMsgNameAlreadyExists;
					inputBox.Value = restrictedValues.GetUniqueValue(Properties.Resources.NewTemplateText, StringComparison.InvariantCultureIgnoreCase);

					if (inputBox.ShowDialog() == DialogResult.OK)
					{
						IFolder folder = null;

						if (this.SelectedTemplate != null && this.SelectedTemplate.FolderId != null)
						{
							// FolderId is nullable, so it is cast only after the null check.
							folder = BaseServices.Folders.GetFolder((int)this.SelectedTemplate.FolderId);
						}
					
						WellProfileService.Instance.CreateNewTemplate(inputBox.Value, folder, this.bhlpPanel.Design);
						m_newTemplateName = inputBox.Value;
						this._presenter.Dirty = false;
						this._presenter.ReloadBHLPTemplateList();
					}
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// After a confirmed delete, the reload selects the template m_newTemplateName names, or
		/// the first one left.
		/// </summary>
		private void ToolStripButtonDeleteTemplate_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.bhlpPanel.Design == null)
				{
					return;
				}

				if (Messaging.ShowYesNoMessage(String.Format(Properties.Resources.msgDeleteSelectedBHLPConfirmation, this.SelectedTemplate), false) == DialogResult.Yes)
				{
					WellProfileService.Instance.DeleteTemplate(this.SelectedTemplate);

					this._presenter.ReloadBHLPTemplateList();
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ToolStripButtonNewTemplate_Click(object sender, EventArgs e)
		{
			try
			{
				CreateNewTemplate(null);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Saves into the template selected in the combo box, which CanCloseView normally keeps the
		/// same as the loaded one.
		/// </summary>
		private void ToolStripButtonSave_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.bhlpPanel.Design == null)
				{
					return;
				}

				SaveChanges(this.SelectedTemplate);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Other templates' names are forbidden and the current name is not, compared
		/// case-sensitively. A rename is applied only on OK with a changed name. Afterwards the
		/// list is reloaded onto the new name, the editor opens and the template is marked dirty.
		/// </summary>
		private void ToolStripButtonRename_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.bhlpPanel.Design == null)
				{
					return;
				}

                using (InputBox inputBox = new InputBox(Properties.Resources.NewTemplateText, Properties.Resources.NewTemplateMessage))
				{
					var restrictedValues = new List<string>();

					foreach (var template in WellProfileService.Instance.GetTemplates())
					{
						if (!template.Name.Equals(this.SelectedTemplate.Name))
						{
							restrictedValues.Add(template.Name);
						}
					}

					inputBox.ValueRequiredErrorMessage = Properties.Resources.errMsgNameCannotBeEmpty;
					inputBox.RestrictedValues = restrictedValues;
					inputBox.RestrictedValuesErrorMessage = Properties.Resources.errMsgNameAlreadyExists;
					inputBox.Value = restrictedValues.GetUniqueValue(Properties.Resources.NewTemplateText, StringComparison.InvariantCultureIgnoreCase);

					if (inputBox.ShowDialog() == DialogResult.OK && !inputBox.Value.Equals(this.SelectedTemplate.Name))
					{
						WellProfileService.Instance.RenameTemplate(this.SelectedTemplate, inputBox.Value);
						m_newTemplateName = inputBox.Value;
						this._presenter.ReloadBHLPTemplateList();
						this.ShowEditor(true);
                        this._presenter.Dirty = true;
					}
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ToolStripButtonDelete_Click(object sender, EventArgs e)
		{
			try
			{
				//only allowed to delete columns not the parent design
				var node = this.ultraTreeDesign.ActiveNode;
				// The root node's Tag is the design, not a column, so the root can never be
				// deleted here.
				var column = node.Tag as IBHLPColumn;

				if (column != null)
				{
					if (Messaging.ShowYesNoMessage(string.Format(Properties.Resources.ConfirmDeleteColumn, column.Header), false) == DialogResult.Yes)
					{
						this.bhlpPanel.Design.Columns.Remove(column);
						// Only children of the root are removed, matching the one level that
						// column nodes occupy.
						this.ultraTreeDesign.Nodes[0].Nodes.Remove(node);
						this.RedrawWellProfile();
                        this._presenter.Dirty = true;
                    }
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ToolStripButtonPowerPoint_Click(object sender, EventArgs e)
		{
			try
			{
				Export(ExportType.PowerPoint);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Unsaved edits are settled through CanCloseView before the export dialog receives the
		/// live panel.
		/// </summary>
		private void ToolStripButtonCrossSection_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.bhlpPanel.Design == null)
				{
					return;
				}

                if (!CanCloseView())
                {
                    return;
                }

                var crossSections = CrossSectionService.Instance.GetCrossSections();

                if (crossSections.Count == 0)
                {
                    Messaging.ShowInformationMessage("This project has no cross sections.");
                    return;
                }

                var exportToCrossSectionForm = new ExportToCrossSectionForm(crossSections, bhlpPanel);
                exportToCrossSectionForm.ShowDialog();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

        /// <summary>
        /// The dialog starts from the zoom window when zoomed in, otherwise from the design's own
        /// Top and Bottom. On OK, ZoomedIn is set first, which turns off true extents and redraws.
        /// ZoomTop and ZoomBottom then write the window onto the design.
        /// </summary>
        private void ToolStripButtonZoomTo_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.bhlpPanel.Design == null)
                {
                    return;
                }

                using (var zoomToForm = new FormZoomTo(this.bhlpPanel.Design))
                {
                    if(this.ZoomedIn)
                    {
                        zoomToForm.ViewTop = this.ZoomTop;
                        zoomToForm.ViewBottom = this.ZoomBottom;
                    }
                    else
                    {
                        zoomToForm.ViewTop = this.bhlpPanel.Design.Top;
                        zoomToForm.ViewBottom = this.bhlpPanel.Design.Bottom;
                    }

                    if (zoomToForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        this.ZoomedIn = true;
                        this.ZoomTop = zoomToForm.ViewTop;
                        this.ZoomBottom = zoomToForm.ViewBottom;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Returns to the true extents. The stored window values are kept.
        /// </summary>
        private void ToolStripButtonZoomOut_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.bhlpPanel.Design == null)
                {
                    return;
                }

                this.ZoomedIn = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Starts annotation creation in the panel and moves the mouse pointer to panel point
        /// (20,100) on screen. Add stays disabled until an annotation is selected or creation is
        /// cancelled, and Delete is enabled so creation can be cancelled.
        /// </summary>
        private void ToolStripButtonAddAnnotation_Click(object sender, EventArgs e)
        {
            try
            {
                this.bhlpPanel.CreateAnnotation();
                Cursor.Position = this.bhlpPanel.PointToScreen(new Point(20, 100));
                this.toolStripButtonAddAnnotation.Enabled = false;
                this.toolStripButtonDeleteAnnotation.Enabled = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// With no active annotation this cancels a pending creation; otherwise the selected
        /// annotation is removed and the template becomes dirty. Both paths clear the selection and
        /// reset the buttons.
        /// </summary>
        private void ToolStripButtonDeleteAnnotation_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_activeAnnotation == null)
                {
                    this.bhlpPanel.CancelAnnotationCreation();
                }
                else
                {
                    this.bhlpPanel.Design.Annotations.Remove(this.m_activeAnnotation);
                    this._presenter.Dirty = true;
                    this.bhlpPanel.Invalidate();
                }
                this.m_activeAnnotation = null;
                this.propertyGrid.SelectedObject = null;
                this.toolStripButtonAddAnnotation.Enabled = true;
                this.toolStripButtonDeleteAnnotation.Enabled = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

		/// <summary>
		/// Exports the design only when a design, the data services and a project Id are all
		/// present, and only after CanCloseView. The current design's XML is written into the
		/// selected template, and the service then builds a separate design from that template,
		/// which is rendered at the panel's height.
		/// </summary>
		private void Export(ExportType exportType)
		{
			if (this.bhlpPanel.Design == null) { return; }
			if (CoreServices.Data == null || CoreServices.Data.Projects == null) { return; }
			int? dbsID = CoreServices.Project.CurrentProject.Id;
			if (!dbsID.HasValue) { return; }

            if (!CanCloseView())
            {
                return;
            }

			SelectedTemplate.XMLDesign = bhlpPanel.Design.ToXml();

			var design = WellProfileService.Instance.GetDesign(SelectedTemplate);

			try
			{
                // For example, LineWith 1 and column widths 100 and 50 give 2 + 99 + 49 = 150
                // pixels.
                int width = (design.LineWith + 1);

                foreach (IBHLPColumn column in design.Columns)
                {
                    width += (column.Width - 1);
                }
                
				var creator = new BHLPImageCreator(design, width, this.bhlpPanel.Height);

				if (exportType == ExportType.PowerPoint)
				{
                    ExportWellProfileView.PrintToPowerPoint(CoreServices.Export.PPTBHLPTemplatesFolderPath, creator, bhlpPanel.Design.BaseUnit);
				}
				else
				{
                    ExportWellProfileView.PrintToImage(creator, this.bhlpPanel.Design.BaseUnit);
				}
			}
			catch (ApplicationException ex)
			{
				Messaging.ShowErrorMessage(ex.Message);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
			finally
			{
				// Runs on every path, including errors, and resets the cursor and status text.
				this.Cursor = Cursors.Default;
				CoreServices.Shell.SetStatusText(string.Empty);
			}
		}

		/// <summary>
		/// The splitter is toggled together with the editor panel so neither is left showing alone.
		/// </summary>
		private void ShowEditor(bool show)
		{
			panelEditor.Visible = show;
			splitter.Visible = show;
		}

		/// <summary>
		/// Rebuilds the problems list from the design's errors and warnings, with errors reported
		/// first. The error panel is shown only when at least one problem exists, and with no
		/// design both lists stay empty and the panel is hidden.
		/// </summary>
		private void ShowErrors()
		{
			this.problemsPanel.ClearProblems();
			List<string> errors = new List<string>();
			List<string> warnings = new List<string>();

			if (this.bhlpPanel.Design != null)
			{
				errors = this.bhlpPanel.Design.GetErrors();
				warnings = this.bhlpPanel.Design.GetWarnings();
			}

			if (errors.Count > 0 || warnings.Count > 0)
			{
				errorPanel.Visible = true;
			}
			else
			{
				errorPanel.Visible = false;
				return;
			}

			foreach (var error in errors)
			{
				problemsPanel.ReportError(error);
			}

			foreach (var warning in warnings)
			{
				problemsPanel.ReportWarning(warning);
			}
		}

		/// <summary>
		/// Saves the panel's design into the given template, plus its annotations keyed by template
		/// Id and the design's current station. The reload then reselects the combo box's current
		/// item by name, which differs from the given template when this is called from
		/// CanCloseView during a switch. On failure the error is shown and Dirty stays set.
		/// </summary>
		public void SaveChanges(IBoreholeTemplate template)
		{
			try
			{
				bhlpPanel.Design.ToXml();

				WellProfileService.Instance.SaveTemplate(template, this.bhlpPanel.Design);
                WellProfileService.Instance.SaveWellProfileAnnotations(template.Id, bhlpPanel.Design.CurrentStation, bhlpPanel.Design.Annotations);
				m_newTemplateName = SelectedTemplate.Name;
				this._presenter.Dirty = false;
				this._presenter.ReloadBHLPTemplateList();

                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.WellProfileModule, "Saved");
			}
			catch (Exception ex)
			{
                Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Asks for a unique name and creates an empty template in the given folder (null for
		/// none). The reload selects it by name, its XMLDesign is copied onto the now-selected
		/// combo item, and the editor opens. Cancelling does nothing.
		/// </summary>
		private void CreateNewTemplate(IFolder folder)
		{
            using (InputBox inputBox = new InputBox(Properties.Resources.NewTemplateText, Properties.Resources.NewTemplateMessage))
			{
				var restrictedValues = new List<string>();

				foreach (IBoreholeTemplate template in WellProfileService.Instance.GetTemplates())
				{
					restrictedValues.Add(template.Name);
				}

				inputBox.ValueRequiredErrorMessage = Properties.Resources.errMsgNameCannotBeEmpty;
				inputBox.RestrictedValues = restrictedValues;
				inputBox.RestrictedValuesErrorMessage = Properties.Resources.errMsgNameAlreadyExists;
				inputBox.Value = restrictedValues.GetUniqueValue(Properties.Resources.NewTemplateText, StringComparison.InvariantCultureIgnoreCase);
				DialogResult dr = inputBox.ShowDialog();

				if (dr == DialogResult.OK)
				{
					var newTemplate = WellProfileService.Instance.CreateNewTemplate(inputBox.Value, folder);
					m_newTemplateName = inputBox.Value;
					this._presenter.ReloadBHLPTemplateList();
					this.SelectedTemplate.XMLDesign = newTemplate.XMLDesign;
					ShowEditor(true);
				}
			}
		}

		#region Private Methods

		private void RedrawWellProfile()
		{
			RedrawWellProfile(false);
		}

		/// <summary>
		/// RefreshData needs a non-null design. Repainting and rechecking problems happen on both
		/// paths.
		/// </summary>
		private void RedrawWellProfile(bool refreshData)
		{
			if (refreshData)
			{
				this.bhlpPanel.Design.RefreshData();
			}
			this.bhlpPanel.Invalidate();
			this.ShowErrors();
		}

		/// <summary>
		/// Disposes the injected presenter as well as the designer components.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
		
				if (disposing)
				{
					if (_presenter != null)
					{
						_presenter.Dispose();
					}
					if (components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose(disposing);
		
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WellProfile));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxDesigns = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelStation = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonZoomTo = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonNewTemplate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDeleteTemplate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonToImage = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPowerPoint = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCrossSection = new System.Windows.Forms.ToolStripButton();
            this.toolStripEdit = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMoveUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMoveDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDefault = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAddAnnotation = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDeleteAnnotation = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonClose = new System.Windows.Forms.ToolStripButton();
            this.panelEditor = new System.Windows.Forms.Panel();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.splitterEditor = new System.Windows.Forms.Splitter();
            this.ultraTreeDesign = new Infragistics.Win.UltraWinTree.UltraTree();
            this.splitter = new System.Windows.Forms.Splitter();
            this.panelViewer = new System.Windows.Forms.Panel();
            this.bhlpPanel = new GALMETRA.DataManagement.WellProfiles.BHLPPanel();
            this.splitterErrors = new System.Windows.Forms.Splitter();
            this.errorPanel = new System.Windows.Forms.Panel();
            this.problemsPanel = new GALMETRA.Common.Controls.ProblemsPanel();
            this.imageListErrors = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip.SuspendLayout();
            this.toolStripEdit.SuspendLayout();
            this.panelEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeDesign)).BeginInit();
            this.panelViewer.SuspendLayout();
            this.errorPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripComboBoxDesigns,
            this.toolStripLabel2,
            this.toolStripLabelStation,
            this.toolStripButtonRefresh,
            this.toolStripSeparator4,
            this.toolStripButtonZoomTo,
            this.toolStripButtonZoomOut,
            this.toolStripSeparator3,
            this.toolStripButtonNewTemplate,
            this.toolStripButtonEdit,
            this.toolStripButtonDeleteTemplate,
            this.toolStripSeparator5,
            this.toolStripButtonToImage,
            this.toolStripButtonPowerPoint,
            this.toolStripButtonCrossSection});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // toolStripComboBoxDesigns
            // 
            resources.ApplyResources(this.toolStripComboBoxDesigns, "toolStripComboBoxDesigns");
            this.toolStripComboBoxDesigns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxDesigns.Name = "toolStripComboBoxDesigns";
            this.toolStripComboBoxDesigns.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxDesigns_SelectedIndexChanged);
            // 
            // toolStripLabel2
            // 
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            this.toolStripLabel2.Name = "toolStripLabel2";
            // 
            // toolStripLabelStation
            // 
            resources.ApplyResources(this.toolStripLabelStation, "toolStripLabelStation");
            this.toolStripLabelStation.Name = "toolStripLabelStation";
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRefresh.Image = global::GALMETRA.DataManagement.Resources.Common.Refresh;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.ToolStripButtonRefresh_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButtonZoomTo
            // 
            this.toolStripButtonZoomTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomTo.Image = global::GALMETRA.DataManagement.Resources.Common.ZoomIn;
            resources.ApplyResources(this.toolStripButtonZoomTo, "toolStripButtonZoomTo");
            this.toolStripButtonZoomTo.Name = "toolStripButtonZoomTo";
            this.toolStripButtonZoomTo.Click += new System.EventHandler(this.ToolStripButtonZoomTo_Click);
            // 
            // toolStripButtonZoomOut
            // 
            this.toolStripButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonZoomOut, "toolStripButtonZoomOut");
            this.toolStripButtonZoomOut.Image = global::GALMETRA.DataManagement.Resources.Common.ZoomOut;
            this.toolStripButtonZoomOut.Name = "toolStripButtonZoomOut";
            this.toolStripButtonZoomOut.Click += new System.EventHandler(this.ToolStripButtonZoomOut_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonNewTemplate
            // 
            this.toolStripButtonNewTemplate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNewTemplate.Image = global::GALMETRA.DataManagement.Resources.Common.DocumentNew;
            resources.ApplyResources(this.toolStripButtonNewTemplate, "toolStripButtonNewTemplate");
            this.toolStripButtonNewTemplate.Name = "toolStripButtonNewTemplate";
            this.toolStripButtonNewTemplate.Click += new System.EventHandler(this.ToolStripButtonNewTemplate_Click);
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEdit.Image = global::GALMETRA.DataManagement.Resources.Common.DocumentEdit;
            resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Click += new System.EventHandler(this.ToolStripButtonEdit_Click);
            // 
            // toolStripButtonDeleteTemplate
            // 
            this.toolStripButtonDeleteTemplate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDeleteTemplate.Image = global::GALMETRA.DataManagement.Resources.Common.DocumentDelete;
            resources.ApplyResources(this.toolStripButtonDeleteTemplate, "toolStripButtonDeleteTemplate");
            this.toolStripButtonDeleteTemplate.Name = "toolStripButtonDeleteTemplate";
            this.toolStripButtonDeleteTemplate.Click += new System.EventHandler(this.ToolStripButtonDeleteTemplate_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripButtonToImage
            // 
            this.toolStripButtonToImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonToImage.Image = global::GALMETRA.DataManagement.Resources.Common.Photo;
            resources.ApplyResources(this.toolStripButtonToImage, "toolStripButtonToImage");
            this.toolStripButtonToImage.Name = "toolStripButtonToImage";
            this.toolStripButtonToImage.Click += new System.EventHandler(this.ToolStripButtonToImage_Click);
            // 
            // toolStripButtonPowerPoint
            // 
            this.toolStripButtonPowerPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPowerPoint.Image = global::GALMETRA.DataManagement.WellProfileModule.Properties.Resources.export_powerpoint;
            resources.ApplyResources(this.toolStripButtonPowerPoint, "toolStripButtonPowerPoint");
            this.toolStripButtonPowerPoint.Name = "toolStripButtonPowerPoint";
            this.toolStripButtonPowerPoint.Click += new System.EventHandler(this.ToolStripButtonPowerPoint_Click);
            // 
            // toolStripButtonCrossSection
            // 
            this.toolStripButtonCrossSection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCrossSection.Image = global::GALMETRA.DataManagement.Resources.CrossSection.ProjectTreeIcon;
            resources.ApplyResources(this.toolStripButtonCrossSection, "toolStripButtonCrossSection");
            this.toolStripButtonCrossSection.Name = "toolStripButtonCrossSection";
            this.toolStripButtonCrossSection.Click += new System.EventHandler(this.ToolStripButtonCrossSection_Click);
            // 
            // toolStripEdit
            // 
            this.toolStripEdit.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSave,
            this.toolStripButtonSaveAs,
            this.toolStripButtonRename,
            this.toolStripSeparator1,
            this.toolStripButtonAdd,
            this.toolStripButtonDelete,
            this.toolStripButtonMoveUp,
            this.toolStripButtonMoveDown,
            this.toolStripButtonDefault,
            this.toolStripSeparator2,
            this.toolStripButtonAddAnnotation,
            this.toolStripButtonDeleteAnnotation,
            this.toolStripSeparator6,
            this.toolStripButtonClose});
            resources.ApplyResources(this.toolStripEdit, "toolStripEdit");
            this.toolStripEdit.Name = "toolStripEdit";
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = global::GALMETRA.DataManagement.Resources.Common.Save;
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Click += new System.EventHandler(this.ToolStripButtonSave_Click);
            // 
            // toolStripButtonSaveAs
            // 
            this.toolStripButtonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveAs.Image = global::GALMETRA.DataManagement.Resources.Common.SaveAs;
            resources.ApplyResources(this.toolStripButtonSaveAs, "toolStripButtonSaveAs");
            this.toolStripButtonSaveAs.Name = "toolStripButtonSaveAs";
            this.toolStripButtonSaveAs.Click += new System.EventHandler(this.ToolStripButtonSaveAs_Click);
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRename.Image = global::GALMETRA.DataManagement.Resources.Common.Rename;
            resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Click += new System.EventHandler(this.ToolStripButtonRename_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAdd.Image = global::GALMETRA.DataManagement.Resources.Common.Add;
            resources.ApplyResources(this.toolStripButtonAdd, "toolStripButtonAdd");
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Click += new System.EventHandler(this.ToolStripButtonAdd_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Image = global::GALMETRA.DataManagement.Resources.Common.Delete;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.ToolStripButtonDelete_Click);
            // 
            // toolStripButtonMoveUp
            // 
            this.toolStripButtonMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMoveUp.Image = global::GALMETRA.DataManagement.Resources.Common.ArrowUp;
            resources.ApplyResources(this.toolStripButtonMoveUp, "toolStripButtonMoveUp");
            this.toolStripButtonMoveUp.Name = "toolStripButtonMoveUp";
            this.toolStripButtonMoveUp.Click += new System.EventHandler(this.ToolStripButtonMoveUp_Click);
            // 
            // toolStripButtonMoveDown
            // 
            this.toolStripButtonMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMoveDown.Image = global::GALMETRA.DataManagement.Resources.Common.ArrowDown;
            resources.ApplyResources(this.toolStripButtonMoveDown, "toolStripButtonMoveDown");
            this.toolStripButtonMoveDown.Name = "toolStripButtonMoveDown";
            this.toolStripButtonMoveDown.Click += new System.EventHandler(this.ToolStripButtonMoveDown_Click);
            // 
            // toolStripButtonDefault
            // 
            this.toolStripButtonDefault.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDefault.Image = global::GALMETRA.DataManagement.Resources.Common.DocumentNew;
            resources.ApplyResources(this.toolStripButtonDefault, "toolStripButtonDefault");
            this.toolStripButtonDefault.Name = "toolStripButtonDefault";
            this.toolStripButtonDefault.Click += new System.EventHandler(this.ToolStripButtonDefault_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonAddAnnotation
            // 
            this.toolStripButtonAddAnnotation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddAnnotation.Image = global::GALMETRA.DataManagement.Resources.Common.NoteAdd;
            resources.ApplyResources(this.toolStripButtonAddAnnotation, "toolStripButtonAddAnnotation");
            this.toolStripButtonAddAnnotation.Name = "toolStripButtonAddAnnotation";
            this.toolStripButtonAddAnnotation.Click += new System.EventHandler(this.ToolStripButtonAddAnnotation_Click);
            // 
            // toolStripButtonDeleteAnnotation
            // 
            this.toolStripButtonDeleteAnnotation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDeleteAnnotation, "toolStripButtonDeleteAnnotation");
            this.toolStripButtonDeleteAnnotation.Image = global::GALMETRA.DataManagement.Resources.Common.NoteDelete;
            this.toolStripButtonDeleteAnnotation.Name = "toolStripButtonDeleteAnnotation";
            this.toolStripButtonDeleteAnnotation.Click += new System.EventHandler(this.ToolStripButtonDeleteAnnotation_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripButtonClose
            // 
            this.toolStripButtonClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonClose.Image = global::GALMETRA.DataManagement.Resources.Common.WindowLeft;
            resources.ApplyResources(this.toolStripButtonClose, "toolStripButtonClose");
            this.toolStripButtonClose.Name = "toolStripButtonClose";
            this.toolStripButtonClose.Click += new System.EventHandler(this.ToolStripButtonClose_Click);
            // 
            // panelEditor
            // 
            this.panelEditor.Controls.Add(this.propertyGrid);
            this.panelEditor.Controls.Add(this.splitterEditor);
            this.panelEditor.Controls.Add(this.ultraTreeDesign);
            this.panelEditor.Controls.Add(this.toolStripEdit);
            resources.ApplyResources(this.panelEditor, "panelEditor");
            this.panelEditor.Name = "panelEditor";
            // 
            // propertyGrid
            // 
            this.propertyGrid.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.LineColor = System.Drawing.SystemColors.ControlDark;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGrid_PropertyValueChanged);
            // 
            // splitterEditor
            // 
            resources.ApplyResources(this.splitterEditor, "splitterEditor");
            this.splitterEditor.Name = "splitterEditor";
            this.splitterEditor.TabStop = false;
            // 
            // ultraTreeDesign
            // 
            resources.ApplyResources(this.ultraTreeDesign, "ultraTreeDesign");
            this.ultraTreeDesign.HideSelection = false;
            this.ultraTreeDesign.Name = "ultraTreeDesign";
            this.ultraTreeDesign.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.UltraTreeDesign_AfterActivate);
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.Name = "splitter";
            this.splitter.TabStop = false;
            // 
            // panelViewer
            // 
            this.panelViewer.Controls.Add(this.bhlpPanel);
            this.panelViewer.Controls.Add(this.splitterErrors);
            this.panelViewer.Controls.Add(this.errorPanel);
            this.panelViewer.Controls.Add(this.toolStrip);
            resources.ApplyResources(this.panelViewer, "panelViewer");
            this.panelViewer.Name = "panelViewer";
            // 
            // bhlpPanel
            // 
            resources.ApplyResources(this.bhlpPanel, "bhlpPanel");
            this.bhlpPanel.BackgroundColor = System.Drawing.Color.White;
            this.bhlpPanel.Design = null;
            this.bhlpPanel.Name = "bhlpPanel";
            // 
            // splitterErrors
            // 
            resources.ApplyResources(this.splitterErrors, "splitterErrors");
            this.splitterErrors.Name = "splitterErrors";
            this.splitterErrors.TabStop = false;
            // 
            // errorPanel
            // 
            this.errorPanel.Controls.Add(this.problemsPanel);
            resources.ApplyResources(this.errorPanel, "errorPanel");
            this.errorPanel.Name = "errorPanel";
            // 
            // problemsPanel
            // 
            this.problemsPanel.AddToTheTop = true;
            resources.ApplyResources(this.problemsPanel, "problemsPanel");
            this.problemsPanel.Name = "problemsPanel";
            // 
            // imageListErrors
            // 
            // The error and warning images (the form's resx with their image stream was missing).
            this.imageListErrors.Images.AddRange(new System.Drawing.Image[] { System.Drawing.SystemIcons.Error.ToBitmap(), System.Drawing.SystemIcons.Warning.ToBitmap() });
            this.imageListErrors.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListErrors.Images.SetKeyName(0, "error");
            this.imageListErrors.Images.SetKeyName(1, "warning");
            // 
            // WellProfile
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelViewer);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.panelEditor);
            this.Name = "WellProfile";
            this.Load += new System.EventHandler(this.WellProfile_Load);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.toolStripEdit.ResumeLayout(false);
            this.toolStripEdit.PerformLayout();
            this.panelEditor.ResumeLayout(false);
            this.panelEditor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeDesign)).EndInit();
            this.panelViewer.ResumeLayout(false);
            this.panelViewer.PerformLayout();
            this.errorPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		#region IWellProfileView Members

		/// <summary>
		/// Explicit interface members forward to the control's own Enabled and Visible; Visible is
		/// read-only through the interface.
		/// </summary>
		bool IWellProfileView.Enabled
		{
			get { return this.Enabled; }
			set { this.Enabled = value; }
		}

		bool IWellProfileView.Visible
		{
			get { return this.Visible; }
		}

		#endregion

		#region Control Members

		private ToolStrip toolStrip;
		private ToolStripLabel toolStripLabel1;
		private ToolStripComboBox toolStripComboBoxDesigns;
		private ToolStripLabel toolStripLabel2;
		private ToolStripLabel toolStripLabelStation;
		private ToolStripButton toolStripButtonEdit;
		private ToolStrip toolStripEdit;
		private ToolStripButton toolStripButtonSave;
		private ToolStripButton toolStripButtonSaveAs;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButtonClose;
		private Panel panelEditor;
		private System.Windows.Forms.Splitter splitter;
		private Panel panelViewer;
		private ToolStripButton toolStripButtonToImage;
		private ToolStripButton toolStripButtonAdd;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Splitter splitterEditor;
		private ToolStripButton toolStripButtonDelete;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton toolStripButtonDefault;
		private ToolStripButton toolStripButtonMoveUp;
		private ToolStripButton toolStripButtonMoveDown;
		private ToolStripButton toolStripButtonRefresh;
		private ToolStripButton toolStripButtonNewTemplate;
		private ToolStripButton toolStripButtonDeleteTemplate;
		private ToolStripButton toolStripButtonRename;
		private ToolStripSeparator toolStripSeparator3;
		private Splitter splitterErrors;
		private Panel errorPanel;
		/// <summary>
		/// Holds the Design that almost every handler reads. It is null until ShowBHLP receives a
		/// design and again after Clear.
		/// </summary>
		private WellProfiles.BHLPPanel bhlpPanel;
		private ImageList imageListErrors;
		private ToolStripButton toolStripButtonPowerPoint;
		private Common.Controls.ProblemsPanel problemsPanel;
		private ToolStripButton toolStripButtonCrossSection;
		private UltraTree ultraTreeDesign;
        private ToolStripButton toolStripButtonZoomTo;
        private ToolStripButton toolStripButtonZoomOut;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolStripButtonAddAnnotation;
        private ToolStripButton toolStripButtonDeleteAnnotation;
        private ToolStripSeparator toolStripSeparator6;

		#endregion
	}
}

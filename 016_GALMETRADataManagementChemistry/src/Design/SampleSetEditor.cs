/*
 * A user control for editing one sample set as a tree of conditions and groups, saving it through
 * ChemistryServices.Samples and previewing the samples it matches. Loading clones the stored root
 * condition into m_conditions, so every edit works on that copy until SaveChanges copies its parts
 * back. After each change to the tree's structure, UpdateConditionPanels throws away all condition
 * controls and rebuilds them from m_conditions, recording each one in _parameterControls. Edits
 * set m_dirty, and CanCloseView uses it to decide whether to prompt before the view is closed or
 * replaced.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Chemistry.Properties;

namespace GALMETRA.DataManagement.Chemistry.Design
{
   /// <summary>
   /// Designer for sample sets.
   /// </summary>
   public partial class SampleSetEditor : UserControl, ICanCloseView
   {
      /// <summary>
      /// Root of the working tree. LoadSampleSet replaces it with a clone, so edits do not touch
      /// the stored sample set until SaveChanges.
      /// </summary>
      private ConditionGroup m_conditions = new ConditionGroup(); // Main condition.
      /// <summary>
      /// Null means a new set that has not been saved. SaveChanges creates it on first save, and
      /// the code casts it to SampleSet to reach RootCondition.
      /// </summary>
      private IStationGroup m_sampleSet;
      private bool m_dirty;
      private bool _showSelector = true;
      /// <summary>
      /// Index of the next colour in _groupColors. It goes back to 0 on each rebuild and wraps
      /// modulo the array length, so the 11th group gets index 0 again, SeaGreen.
      /// </summary>
      private int _groupCount;
      /// <summary>
      /// Every group and condition control from the last rebuild, in depth-first order with a
      /// parent before its children. The group, ungroup and delete operations read Selected from
      /// this list.
      /// </summary>
      private List<IParameterControl> _parameterControls = new List<IParameterControl>();
      private Color[] _groupColors = new Color[] { Color.SeaGreen, Color.CadetBlue, Color.Goldenrod, Color.Tomato,
                                                   Color.MediumPurple, Color.Brown, Color.BurlyWood, Color.Coral, Color.Aquamarine, Color.IndianRed };

      /// <summary>
      /// Initializes a new instance of the <see cref="SampleSetEditor"/> class.
      /// </summary>
      public SampleSetEditor()
      {
         // Must run before LoadSampleSet, which uses panelConditions, labelSampleSetName and the
         // split containers.
         InitializeComponent();
         LoadSampleSet(null);
      }

      /// <summary>
      /// Null starts a new unnamed set. Otherwise the stored root is cloned and the panels are
      /// built from the clone. In both cases the dirty flag is cleared and the SQL/error pane and
      /// the result grid are hidden until a test run opens them.
      /// </summary>
      public void LoadSampleSet(IStationGroup sampleSet)
      {
         m_conditions.Clear();
         panelConditions.Controls.Clear();
         m_sampleSet = sampleSet;

         if (m_sampleSet == null)
         {
            labelSampleSetName.Text = Resources.NewSampleSetName;
         }
         else
         {
            // The cast assumes the station group is a SampleSet. The clone keeps edits away from
            // the stored object.
            m_conditions = (m_sampleSet as SampleSet).RootCondition.Clone() as ConditionGroup;
            UpdateConditionPanels();
            labelSampleSetName.Text = m_sampleSet.Name;
         }

         m_dirty = false;
         splitContainerDesigner.Panel2Collapsed = true;
         splitContainerRoot.Panel2Collapsed = true;
      }


      #region ICanCloseView Members

      /// <summary>
      /// Called when the view is about to be closed, by the closing process.
      /// </summary>
      /// <returns>True to allow the view to be closed, else false.</returns>
      public bool CanCloseView()
      {
         // Yes returns the result of SaveChanges, which is false if the user cancels naming a new
         // set. Cancel keeps the view open. No drops the edits.
         if (m_dirty)
         {
            DialogResult result = Messaging.ShowYesNoCancelMessage(string.Format(Resources.PromptToSaveSampleSet, labelSampleSetName.Text));
            if (result == DialogResult.Yes)
               return SaveChanges();
            else if (result == DialogResult.Cancel)
               return false;
            else
            {
               m_dirty = false; // disregard the dirty state.
               return true;
            }
         }
         else
            return true;
      }
      #endregion

      #region Public Methods

      /// <summary>
      /// Disables and clears this editor.
      /// </summary>
      public void Disable()
      {
         // LoadSampleSet(null) drops any unsaved edits here without asking.
         Enabled = false;
         LoadSampleSet(null);
      }

      /// <summary>
      /// Enables this editor.
      /// </summary>
      public void Enable()
      {
         Enabled = true;
      }
      #endregion


      #region Private Methods

      /// <summary>
      /// Adds a new condition.
      /// </summary>
      private void AddNewCondition(ConditionGroup group = null)
      {
         // Passing null opens the form empty for a new condition. Any result other than OK adds
         // nothing.
         using (ParameterConditionForm form = new ParameterConditionForm(null))
         {
            if (form.ShowDialog() != DialogResult.OK)
               return;

            SampleSetCondition newCondition = new SampleSetCondition
            {
               Parameter = form.SelectedParameter,
               ParameterGroup = form.SelectedGroup,
               Operator = form.Operator,
               Value = form.Value,
               Type = form.ConditionType,
               StandardName = form.StandardName,
               TargetField = form.ConditionField
            };

            // With no group the condition goes to the top level. A group control's add button
            // passes its own group.
            if (group == null)
               AddCondition(newCondition, m_conditions);
            else
               AddCondition(newCondition, group);
         }
      }

      /// <summary>
      /// Removes a condition.
      /// </summary>
      /// <param name="control">The control containing the condition.</param>
      private void RemoveCondition(ParameterConditionControl control)
      {
         // Removes the condition through the root group, then rebuilds every control.
         m_conditions.Remove(control.Condition);
         m_dirty = true;
         UpdateConditionPanels();
      }

      private void UpdateConditionPanels()
      {
         // panelAddCondition is added back last and brought to front, so it is laid out after the
         // condition controls. Colours start over from the first entry, so an unchanged tree gets
         // the same colours on each rebuild.
         panelConditions.SuspendLayout();
         panelConditions.Controls.Remove(panelAddCondition);
         panelConditions.Controls.Clear();
         _parameterControls.Clear();
         _groupCount = 0;
         AddGroupCondition(panelConditions, m_conditions, false);
         panelConditions.Controls.Add(panelAddCondition);
         panelAddCondition.BringToFront();
         panelConditions.ResumeLayout();
      }

      /// <summary>
      /// Recursively creates controls for rootGroup's parts. showConnector is the value for the
      /// first part, and every later part gets true. Each nested group passes its own value on to
      /// its first child. Example: root [G[B,C], D] gives G false, B false, C true, D true.
      /// </summary>
      private void AddGroupCondition(Control panel, ConditionGroup rootGroup, bool showConnector)
      {
         foreach (IConditionPart p in rootGroup.Parts)
         { 
            ConditionGroup group = p as ConditionGroup;
            if (group != null)
            {
               // The colour is read before the index moves forward. With 10 colours, index 9 is
               // followed by 0.
               Color color = _groupColors[_groupCount];
               _groupCount = (_groupCount + 1) % _groupColors.Length;

               ParameterGroupControl groupControl = new ParameterGroupControl(group);
               groupControl.Dock = DockStyle.Top;
               groupControl.HeaderColor = color;
               groupControl.AutoSize = true;
               groupControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
               // The lambda captures this group, so the group's add button puts the new condition
               // inside it.
               groupControl.OnAddCondition += (s, o) =>
               {
                  AddNewCondition(group);
               };

               groupControl.ShowSelector = _showSelector;
               groupControl.ShowConnector = showConnector;

               // Controls inside a group go through the group control's own Add methods. Top-level
               // controls go into the panel and are brought to front, so Dock Top stacks them in
               // the same order as the parts.
               ParameterGroupControl parent = panel as ParameterGroupControl;
               if (parent != null)
                  parent.AddGroupControl(groupControl);
               else
               {
                  panel.Controls.Add(groupControl);
                  groupControl.BringToFront();
               }

               _parameterControls.Add(groupControl);
               // The group is added to the list before the recursion, which keeps the
               // parent-before-children order.
               AddGroupCondition(groupControl, group, showConnector);
               showConnector = true;
            }
            else
            {
               SampleSetCondition condition = p as SampleSetCondition;

               if (condition != null)
               {
                  ParameterConditionControl control = new ParameterConditionControl();
                  control.Condition = condition;
                  control.Dock = DockStyle.Top;
                  // EditCondition changes the same object in place, and the control is then given
                  // it again. Nothing is rebuilt.
                  control.OnEdit += (s, o) =>
                  {
                     EditCondition(condition);
                     control.Condition = condition;
                  };

                  control.OnDelete += (s, o) =>
                  {
                     // Deleting needs confirmation. Any answer but Yes leaves the condition alone.
                     if (Messaging.ShowYesNoMessage(Resources.DeleteParameterCondition) != DialogResult.Yes)
                        return;

                     RemoveCondition(control);
                  };

                  control.ShowConnector = showConnector;
                  control.ShowSelector = _showSelector;
                  showConnector = true;

                  ParameterGroupControl parent = panel as ParameterGroupControl;
                  if (parent != null)
                     parent.AddConditionControl(control);
                  else
                  {
                     panel.Controls.Add(control);
                     control.BringToFront();
                  }

                  _parameterControls.Add(control);
               }
            }
         }
      }

      /// <summary>
      /// On OK, every form field is written back onto the existing condition object and the editor
      /// is marked dirty. On cancel the condition and the dirty flag stay as they were.
      /// </summary>
      private void EditCondition(SampleSetCondition condition)
      {
         using (ParameterConditionForm form = new ParameterConditionForm(condition))
         {
            if (form.ShowDialog() != DialogResult.OK)
               return;

            condition.Parameter = form.SelectedParameter;
            condition.ParameterGroup = form.SelectedGroup;
            condition.Operator = form.Operator;
            condition.Value = form.Value;
            condition.Type = form.ConditionType;
            condition.StandardName = form.StandardName;
            condition.TargetField = form.ConditionField;
            m_dirty = true;
         }
      }

      /// <summary>
      /// Adds to the given group, marks dirty and rebuilds the controls.
      /// </summary>
      private void AddCondition(SampleSetCondition condition, ConditionGroup group)
      {
         group.AddCondition(condition);
         m_dirty = true;
         UpdateConditionPanels();
      }

      /// <summary>
      /// For an unsaved set, the user is asked for a name, seeded from the label. A blank or
      /// whitespace answer cancels and returns false. Otherwise a static sample set is created. The
      /// stored root's parts are then replaced with the working parts, the name is taken from the
      /// label so that a pending rename is saved, and the set is updated. Returns true once stored.
      /// </summary>
      private bool SaveChanges()
      {
         if (m_sampleSet == null)
         {
            string name = ChemistryServices.Samples.GetNewSampleSetName(labelSampleSetName.Text, true);
            if (string.IsNullOrWhiteSpace(name))
               return false;

            m_sampleSet = ChemistryServices.Samples.CreateStaticSampleSet(name, null);
            labelSampleSetName.Text = m_sampleSet.Name;
         }
         (m_sampleSet as SampleSet).RootCondition.Clear();
         (m_sampleSet as SampleSet).RootCondition.Parts.AddRange(m_conditions.Parts);
         m_sampleSet.Name = labelSampleSetName.Text;
         ChemistryServices.Samples.UpdateSampleSet(m_sampleSet);
         m_dirty = false;
         return true;
      }

      /// <summary>
      /// Every selected part must have the same parent, and at least two distinct parts must be
      /// selected. They move into a new group added to that parent. Example: root [A,B,C] with A
      /// and C selected leaves B and a new group holding A and C in the root. The caller sets dirty
      /// even when the grouping is refused.
      /// </summary>
      private void GroupSelectedConditions()
      {
         ConditionGroup group1 = new ConditionGroup();
         ConditionGroup commonGroup = null;

         HashSet<IConditionPart> selectedParameters = new HashSet<IConditionPart>();
         foreach (IParameterControl c in _parameterControls)
         {
            if (c.Selected)
            { 
               if (commonGroup == null)
                  commonGroup = c.ConditionPart.Parent;
               else if (c.ConditionPart.Parent != commonGroup)
               {
                  Messaging.ShowInformationMessage(Resources.CanOnlyGroupFromCommonParent);
                  return;
               }
               selectedParameters.Add(c.ConditionPart);
            }
         }

         // Counts distinct parts, so a part selected only once still counts once.
         if (selectedParameters.Count < 2)
         {
            Messaging.ShowInformationMessage(Resources.CanOnlyGroupTwoOrMoreConditions);
            return;
         }

         // Remove them from the original parent.
         foreach (IConditionPart part in selectedParameters)
         {
            commonGroup.Remove(part);
            group1.AddCondition(part);
         }

         if (commonGroup == null)
            return;

         commonGroup.AddCondition(group1);

         UpdateConditionPanels();
      }

      /// <summary>
      /// Each selected part moves from its group to that group's parent, or to the root when the
      /// group has no parent. If one part is left behind, it moves up too, and a group left empty
      /// is removed. Example: root [G[A,B]] with A selected ends with A and B directly in the root
      /// and G removed. The set stops a part from being moved twice.
      /// </summary>
      private void UngroupSelectedConditions()
      {
         HashSet<IConditionPart> selectedParameters = new HashSet<IConditionPart>();
         foreach (IParameterControl c in _parameterControls)
         {
            if (c.Selected && !selectedParameters.Contains(c.ConditionPart))
            { 
               ConditionGroup group = c.ConditionPart.Parent;
               if (group != null)
               {
                  ConditionGroup newGroup = group.Parent;
                  group.Remove(c.ConditionPart);
                  if (newGroup == null)
                     newGroup = m_conditions;
                  newGroup.AddCondition(c.ConditionPart);
                  selectedParameters.Add(c.ConditionPart);

                  if (group.Parts.Count == 1)
                  { 
                     IConditionPart part = group.Parts[0];
                     group.Remove(part);
                     newGroup.AddCondition(part);
                     selectedParameters.Add(part); 
                  }

                  if (group.Parts.Count == 0)
                     newGroup.Remove(group);
               }
            }
         }

         UpdateConditionPanels();
      }

      private void DeleteSelectedConditions()
      {
         // Remove them from the original parent.
         HashSet<IConditionPart> allConditionParts = new HashSet<IConditionPart>();
         // Parts are collected first, because removing them from the tree while walking the
         // controls would mix the two steps. Deletion asks for no confirmation.
         foreach (IParameterControl c in _parameterControls)
         {
             if (c.Selected)
                 allConditionParts.Add(c.ConditionPart);
         }

         foreach (IConditionPart part in allConditionParts)
            m_conditions.Remove(part);

         UpdateConditionPanels();
      }
      #endregion


      #region Event Handlers

      /// <summary>
      /// Adds a condition.
      /// </summary>
      private void ButtonAddCondition_Click(object sender, EventArgs e)
      {
         try
         {
            AddNewCondition();
         }
         catch (Exception x)
         {
            Messaging.LogAndShowErrorMessage(x);
         }
      }

      /// <summary>
      /// Runs the query.
      /// </summary>
      private void ButtonRunQuery_Click(object sender, EventArgs e)
      {
         // A temporary SampleSet built from the working parts lets unsaved conditions be tested.
         // The generated SQL is shown, then every sample row whose Id is in that query is loaded.
         try
         {
            textBoxError.Clear();
            textBoxSql.Clear();

            SampleSet sampleSet = new SampleSet();
            sampleSet.RootCondition.Parts.AddRange(m_conditions.Parts);
            Query q = sampleSet.ToSampleQuery();

            textBoxSql.Text = CoreServices.QueryExecuter.ParseQuery(q);
            Query sq = Query.SelectAllFrom(KnownTables.Sample).Where(Condition.In(KnownFields.Sample.Id, q));
            DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(sq);
            // Read-only columns keep the preview grid from being edited.
            foreach (DataColumn column in dt.Columns)
               column.ReadOnly = true;

            dataManagementGrid.UltraGrid.DataSource = dt;
            dataManagementGrid.UpdateStatusBar();
            splitContainerRoot.Panel2Collapsed = false;
         }
         catch (Exception x)
         {
            // On any failure the message and stack trace go to the error box, and the debug pane
            // is opened to show them.
            textBoxError.Text = x.Message + Environment.NewLine + x.StackTrace;
            splitContainerDesigner.Panel2Collapsed = false;
         }
      }

      private void ButtonSave_Click(object sender, EventArgs e)
      {
         try
         {
            SaveChanges();
         }
         catch (Exception x)
         {
            Messaging.LogAndShowErrorMessage(x);
         }
      }

      private void ButtonSaveAs_Click(object sender, EventArgs e)
      {
         try
         {
            // Clearing m_sampleSet sends SaveChanges down the create-and-name path. On success the
            // new copy is reloaded, which clones its root and clears dirty. On false the previous
            // set is put back.
            IStationGroup currentSampleSet = m_sampleSet; // Just in case we fail...
            m_sampleSet = null;
            if (SaveChanges())
               LoadSampleSet(m_sampleSet);
            else
               m_sampleSet = currentSampleSet;
         }
         catch (Exception x)
         {
            Messaging.LogAndShowErrorMessage(x);
         }
      }

      private void ButtonRename_Click(object sender, EventArgs e)
      {
         try
         {
            // Only the label and the dirty flag change here. The stored name is written on save.
            string name = ChemistryServices.Samples.GetNewSampleSetName(labelSampleSetName.Text, true);
            if (string.IsNullOrWhiteSpace(name))
               return;

            labelSampleSetName.Text = name;
            m_dirty = true;
         }
         catch (Exception x)
         {
            Messaging.LogAndShowErrorMessage(x);
         }
      }

      private void ButtonNewSampleSet_Click(object sender, EventArgs e)
      {
         try
         {
            // Unsaved edits are offered for saving first. Cancel stops the new set from replacing
            // the current one.
            if (!CanCloseView())
               return;

            LoadSampleSet(null);
         }
         catch (Exception x)
         {
            Messaging.LogAndShowErrorMessage(x);
         }
      }

      private void ButtonOpen_Click(object sender, EventArgs e)
      {
         try
         {
            if (!CanCloseView())
               return;

            // The picker lists dynamic sample sets only, without station groups.
            using (SampleSetPickerForm form = new SampleSetPickerForm { SampleSetType = SampleSetTypes.DynamicOnly, IncludeStationGroups = false })
            {
               if (form.ShowDialog() != DialogResult.OK)
                  return;

               LoadSampleSet(form.SelectedSampleSet);
            }
         }
         catch (Exception x)
         {
            Messaging.LogAndShowErrorMessage(x);
         }
      }

      private void ButtonDelete_Click(object sender, EventArgs e)
      {
         try
         {
            // A set never saved has nothing stored to delete.
            if (m_sampleSet == null)
               return;

            if (Messaging.ShowYesNoMessage(string.Format(Resources.ConfirmDeleteSampleSet, labelSampleSetName.Text)) != DialogResult.Yes)
               return;

            ChemistryServices.Samples.DeleteSampleSet(m_sampleSet);
            LoadSampleSet(null);
         }
         catch (Exception x)
         {
            Messaging.LogAndShowErrorMessage(x);
         }
      }


      private void LabelAdd_Click(object sender, EventArgs e)
      {
         try
         {
            AddNewCondition();
         }
         catch (Exception x)
         {
            Messaging.LogAndShowErrorMessage(x);
         }
      }

      private void ButtonCreateStationGroup_Click(object sender, EventArgs e)
      {
         try
         {
            // A station group can point only at a stored sample set with no pending edits, so the
            // user must save first or stop.
            if (m_dirty || m_sampleSet == null)
            {  
               if (Messaging.ShowYesNoMessage(Resources.PromptToSaveSampleSetFirst) != DialogResult.Yes)
                  return;

               if (!SaveChanges())
                  return;
            }

            using (InputBox form = new InputBox(Resources.NewStationGroup, Resources.StationGroupName))
            {
               form.Value = labelSampleSetName.Text;
               // The existing station group names are passed as restricted values, and the set's
               // name is proposed as the default.
               foreach (var x in BaseServices.Stations.GetAllStationGroups(false))
                  form.RestrictedValues.Add(x.Name);

               if (form.ShowDialog() != DialogResult.OK)
                  return;

               IStationGroup sg = BaseServices.Stations.CreateNewStationGroup(form.Value, false);
               // The new group's design takes its source from this sample set.
               sg.Design.SourceCondition = "Sample_Set";
               sg.Design.SourceConditionSampleSet = m_sampleSet;
               BaseServices.Stations.SaveStationGroup(sg);
            }
         }
         catch (Exception x)
         {
            Messaging.LogAndShowErrorMessage(x);
         }
      }

      private void ButtonShowSelector_Click(object sender, EventArgs e)
      {
         try
         {
            // Selector visibility is applied only when controls are created, so the panels are
            // rebuilt.
            _showSelector = !_showSelector;
            UpdateConditionPanels();
         }
         catch (Exception x)
         {
            Messaging.LogAndShowErrorMessage(x);
         }
      }
      
      private void ButtonGroup_Click(object sender, EventArgs e)
      {
         try
         {
            // The selection-based operations act only while the selectors are shown.
            if (!_showSelector)
               return;

            GroupSelectedConditions();
            m_dirty = true;
         }
         catch (Exception x)
         {
            Messaging.LogAndShowErrorMessage(x);
         }
      }

      private void ButtonUngroup_Click(object sender, EventArgs e)
      {
         try
         {
            if (!_showSelector)
               return;

            UngroupSelectedConditions();
            m_dirty = true;
         }
         catch (Exception x)
         {
            Messaging.LogAndShowErrorMessage(x);
         }
      }

      private void ButtonDeleteConditions_Click(object sender, EventArgs e)
      {
         try
         {
            if (!_showSelector)
               return;

            DeleteSelectedConditions();
            m_dirty = true;
         }
         catch (Exception x)
         {
            Messaging.LogAndShowErrorMessage(x);
         }
      }
      #endregion
   }
}

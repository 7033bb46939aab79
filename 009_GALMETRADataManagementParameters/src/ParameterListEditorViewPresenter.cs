/*
 * Presents parameter groups in a list editor view. It loads all groups and the user groups from
 * the chemical parameter service into the view, and lets the user add, rename, delete, auto-create
 * and save groups. A RequiresSave flag tracks unsaved edits to the view's active group, and Save
 * writes only that group before reloading the view. Adding groups, auto-creating groups and
 * closing the view first offer to save pending edits. Project events either enable and reload the
 * view or clear and disable it, and HideField tells the grid which columns to show and under what
 * header.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ParametersEditor.Properties;
using GALMETRA.DataManagement.ParametersEditor.Views.ListEditor;

namespace GALMETRA.DataManagement.ParametersEditor
{
	public class ParameterListEditorViewPresenter : Presenter<IParameterListEditorView>
	{
		#region Fields...

		/// <summary>
		/// Group list from the last ReloadView, used to reject duplicate names when adding or
		/// renaming.
		/// </summary>
		private List<ParameterGroup> m_allGroups = new List<ParameterGroup>();

		#endregion

		#region Public properties...

		/// <summary>
		/// Save does nothing while this is false, so AddNewGroup sets it before calling Save. It is
		/// cleared by save, delete, auto-group creation and the No answer in CanClose.
		/// </summary>
		public bool RequiresSave { get; set; }

		#endregion

		#region Methods...

		public override void OnViewReady()
		{
			base.OnViewReady();
			if (CoreServices.Project.ProjectIsOpened)
			{
				this.ReloadView();
			}
			else
			{
				this.OnProjectClosed();
			}
		}

		public override void OnCloseView()
		{
			this.CloseView();
		}

		/// <summary>
		/// Maps lowercase field names to localized column headers; it is built lazily and emptied
		/// on project close so it is rebuilt on next use.
		/// </summary>
		private Dictionary<string, string> m_visibleFields = new Dictionary<string, string>();

		/// <summary>
		/// Returns false (show) with a header only for the five mapped fields, matched
		/// case-insensitively through ToLower; any other field, e.g. "Id", returns true with an
		/// empty header.
		/// </summary>
		public bool HideField(string fieldName, out string headerName)
		{
			headerName = "";
			if (this.m_visibleFields == null || this.m_visibleFields.Count <= 0)
			{
				this.FindVisibleFields();
			}
			if (this.m_visibleFields == null || this.m_visibleFields.Count <= 0)
			{
				return true;
			}
			if (this.m_visibleFields.ContainsKey(fieldName.ToLower()))
			{
				headerName = this.m_visibleFields[fieldName.ToLower()];
				return false;
			}
			return true;
		}


		public void AddNewGroup()
		{
			if (this.RequiresSave)
			{
				// Yes saves the current active group before a new one replaces it, Cancel aborts,
				// and No goes on without saving.
				DialogResult dialogResult = this.AskToSaveChanges(true);
				if (dialogResult == DialogResult.Yes)
				{
					this.Save();
				}
				else if (dialogResult == DialogResult.Cancel)
				{
					return;
				}
			}
			string groupName = string.Empty;
			using (var form = new InputBox(Resources.NewParameterGroup, Resources.ParameterGroupName))
			{
				form.ValueRequired = true;
				form.ValueRequiredErrorMessage = Resources.GroupNameCannotBeNull;
				form.RestrictedValues.AddRange(this.m_allGroups.Select(a => a.GroupName).ToArray());
				form.RestrictedValuesErrorMessage = Resources.GroupNameAlreadyExists;
				// The prefilled name comes from GetUniqueValue over the existing names, compared
				// case-insensitively.
				form.Value = form.RestrictedValues.GetUniqueValue(Resources.NewParameterGroup, StringComparison.InvariantCultureIgnoreCase);
				if (form.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				groupName = form.Value;
			}
			var parameterGroup = ChemicalServices.Parameters.NewGroup();
			parameterGroup.GroupName = groupName;
			// The flag is forced on so that Save really writes the new group; Save reloads the
			// view itself, so the view is reloaded twice.
			this.View.ActiveParameterGroup = parameterGroup;
			this.RequiresSave = true;
			this.Save();
			this.ReloadView();
		}

		public void CreateAutoGroups()
		{
			if (this.RequiresSave)
			{
				DialogResult dialogResult = this.AskToSaveChanges(true);
				if (dialogResult == DialogResult.Yes)
				{
					this.Save();
				}
				else if (dialogResult == DialogResult.Cancel)
				{
					return;
				}
			}
			using (var form = new FormSampleFieldGroups())
			{
				if (form.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				// Column 0 of each row is a checkbox and column 1 the field value; unchecked rows
				// are skipped.
				foreach (DataRow item in form.GroupData.Rows)
				{
					if (!(bool)item[0])
					{
						continue;
					}
					string value = item[1].ToString();

					// An existing auto group for this field and value is reused rather than
					// duplicated.
					var group = ChemicalServices.Parameters.GetAutoGroup(form.SelectedField, value);
					if (group == null)
					{
						group = ChemicalServices.Parameters.NewGroup();
						// A field alias "Site" with value "A" gives the name "Site - A".
						group.GroupName = form.SelectedField.Alias + " - " + value;
						group.AutoField = form.SelectedField.Name;
						group.AutoValue = value;
					}
					ChemicalServices.Parameters.UpdateAutoGroup(group, true);
				}
			}
			this.RequiresSave = false;
			this.ReloadView();
		}

		public void AutoUpdateCurrentGroup()
		{
			var group = this.View.ActiveParameterGroup;
			// Passes false, unlike CreateAutoGroups, and leaves the result pending until Save.
			ChemicalServices.Parameters.UpdateAutoGroup(group, false);
			this.RequiresSave = true;
		}

		public void RenameGroup(ParameterGroup group)
		{
			using (var form = new InputBox(Resources.RenameParameterGroup, Resources.ParameterGroupName))
			{
				form.Value = group.GroupName;
				form.ValueRequired = true;
				form.ValueRequiredErrorMessage = Resources.GroupNameCannotBeNull;
				form.RestrictedValues.AddRange(this.m_allGroups.Select(a => a.GroupName).ToArray());
				form.RestrictedValuesErrorMessage = Resources.GroupNameAlreadyExists;
				if (form.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				// Only the name in memory changes; it is written at the next Save, which writes
				// the active group.
				group.GroupName = form.Value;
				this.RequiresSave = true;
			}
		}

		public void Save()
		{
			if (!this.RequiresSave)
			{
				return;
			}
			ChemicalServices.Parameters.Save(this.View.ActiveParameterGroup);
			this.RequiresSave = false;
			this.ReloadView();
		}

		public bool CanClose()
		{
			if (this.RequiresSave)
			{
				DialogResult dialogResult = this.AskToSaveChanges(true);
				if (dialogResult == DialogResult.Yes)
				{
					this.Save();
					return true;
				}
				else if (dialogResult == DialogResult.No)
				{
					// No discards edits by reloading the active group's parameter collection
					// before clearing the flag.
					this.View.ActiveParameterGroup.ReloadParameterCollection();
					this.RequiresSave = false;
				}
				else if (dialogResult == DialogResult.Cancel)
				{
					return false;
				}
			}
			return true;
		}

		internal void DeleteGroup(int id)
		{
			ChemicalServices.Parameters.DeleteGroup(id);
			// Unsaved edits to the active group are not prompted for here.
			this.RequiresSave = false;
			this.ReloadView();
		}

		private void FindVisibleFields()
		{
			this.m_visibleFields = new Dictionary<string, string>();
			this.m_visibleFields.Add("Name".ToLower(), Resources.gridColumnName);
			this.m_visibleFields.Add("ShortName".ToLower(), Resources.gridColumnShortName);
			this.m_visibleFields.Add("Description".ToLower(), Resources.gridColumnDescritpion);
			this.m_visibleFields.Add("CAS".ToLower(), Resources.gridColumnCasRestistryNumber);
			// Already lowercase, matching the ToLower lookup in HideField.
			this.m_visibleFields.Add("unitshortname", Resources.gridColumnUnit);
		}

		public void ReloadView()
		{
			// Refreshes the cached list used for duplicate checks, then hands it and the user-only
			// list to the view.
			this.m_allGroups = ChemicalServices.Parameters.GetParametersGroupList(ParameterGroupType.All);
			this.View.ParameterGroupsCollection = this.m_allGroups;
			this.View.UserGroupsCollection = ChemicalServices.Parameters.GetParametersGroupList(ParameterGroupType.User);
		}

		private DialogResult AskToSaveChanges(bool allowCancel = true)
		{
			// Every caller passes true, so Cancel is always offered.
			string message = string.Format(Resources.ConfirmSaveChanges, this.View.ActiveParameterGroup.GroupName);
			var buttons = MessageBoxButtons.YesNoCancel;
			if (!allowCancel)
			{
				buttons = MessageBoxButtons.YesNo;
			}
			return MessageBox.Show(message, Resources.SaveChangesTitle, buttons, MessageBoxIcon.Question);
		}

		protected override void OnProjectOpening()
		{
			try
			{
				this.View.Enabled = true;
				this.ReloadView();
			}
			catch (Exception ex)
			{
				// Errors are logged and shown rather than propagated.
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		protected override void OnProjectClosed()
		{
			try
			{
				this.View.ParameterCollection = null;
				this.View.ParameterGroupsCollection = null;
				this.View.Enabled = false;
				this.View.ActiveParameterGroup = null;
				this.View.UserGroupsCollection = null;
				// Resetting the map makes the next HideField call rebuild it.
				this.m_visibleFields = new Dictionary<string, string>();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		#endregion



		public void Export(DataTable table)
		{
			// Forwards the table unchanged to the core export service.
			CoreServices.Export.Export(table);
		}
	}
}

/*
 * Lets the user build their own parameter groups by copying parameters from a reference list into
 * an editable group. The left side shows a combo of all groups and a read-only grid of the chosen
 * group's parameters. The right side shows a combo of user groups and a grid bound to the active
 * group's ParameterCollection. The presenter pushes data in through the ParameterGroupsCollection,
 * UserGroupsCollection and ActiveParameterGroup setters, and the view sends new, delete, rename,
 * save, generate and auto-update commands back to it. Edits set the presenter's RequiresSave flag,
 * which EnableButtons reads, and presenter.CanClose guards switching groups, renaming and closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.ParametersEditor.Properties;
using GALMETRA.DataManagement.Interface;
using Resources = GALMETRA.DataManagement.ParametersEditor.Properties.Resources;

namespace GALMETRA.DataManagement.ParametersEditor
{
	public partial class ParameterListEditorView : UserControl, IParameterListEditorView, ICanCloseView
	{
		/// <summary>
		/// Backing field for ActiveParameterGroup; the add handlers write straight into its
		/// ParameterCollection, so it must be set before parameters can be added.
		/// </summary>
		ParameterGroup m_activeParameterGroup;

		ParameterListEditorViewPresenter _presenter;

		public ParameterListEditorView ()
		{
			this.InitializeComponent ();
			// The presenter is created only after InitializeComponent, so any call it makes back
			// through View finds the controls already built.
			_presenter = new ParameterListEditorViewPresenter {View = this};

			// A depth of 1 limits both grids to the top band, so nested collections inside a
			// parameter are never shown as child rows.
			m_gridExistingData.DisplayLayout.MaxBandDepth = 1;
			m_gridActiveData.DisplayLayout.MaxBandDepth = 1;
		}

		protected override void OnLoad ( EventArgs e )
		{

			try
			{
				// The presenter fills the view before base.OnLoad runs; if it throws, base.OnLoad
				// is skipped and the Load event is not raised.
				_presenter.OnViewReady();

				base.OnLoad ( e );
			}
			catch ( Exception ex )
			{
				Messaging.LogAndShowErrorMessage ( ex );
			}
		}

		/// <summary>
		/// Sets the list of parameter groups. Does not change the current selected group. Circumvents events
		/// </summary>
		public List< ParameterGroup > ParameterGroupsCollection
		{
            set
            {
                // Remember the current selection before Clear resets it, so the same group can be
                // selected again in the new list.
                var groupInList = m_comboBoxAllGroups.SelectedItem as ParameterGroup;

                // clear list
                m_comboBoxAllGroups.Items.Clear ();

                if ( value != null )
                {
                    // add new list
                    foreach ( ParameterGroup group in value )
                    {
                        // Groups with Id -3 or -1 are left out of this combo only; every other
                        // group is listed.
                        if ( group.Id != -3 && group.Id != -1 )
                        {
                            m_comboBoxAllGroups.Items.Add ( group );

                            // Matching is by Id rather than by reference, because the incoming
                            // list may hold different instances of the same group.
                            if ( groupInList != null && group.Id == groupInList.Id )
                            {
                                // keep the current selected
                                m_comboBoxAllGroups.SelectedItem = group;
                            }
                        }
                    }
                }

                // When the remembered group is absent from the new list, or nothing was selected,
                // fall back to the first entry.
                if ( m_comboBoxAllGroups.SelectedIndex < 0 && m_comboBoxAllGroups.Items.Count > 0 )
                {
                    // select first item
                    m_comboBoxAllGroups.SelectedIndex = 0;
                }
            }
		}

		/// <summary>
		/// Sets the list of user groups (used to populate list in combobox). if no items, insert a dummy item and select it. Circumvents events
		/// </summary>
		public List< ParameterGroup > UserGroupsCollection
		{
            set
            {
                // clear list
                m_comboBoxUserGroups.Items.Clear ();

                if ( value != null )
                {
                    // add new list
                    foreach ( ParameterGroup group in value )
                    {
                        m_comboBoxUserGroups.Items.Add ( group );

                        // The active group is found by Id, which keeps the combo aligned with the
                        // right-hand grid after the list is rebuilt.
                        if ( m_activeParameterGroup != null && group.Id == m_activeParameterGroup.Id )
                        {
                            // select active item
                            m_comboBoxUserGroups.SelectedItem = group;
                        }
                    }
                }

                if ( m_comboBoxUserGroups.SelectedIndex < 0 )
                {
                    // With an empty list, the NoUserGroups resource string is added as a
                    // placeholder; it is not a ParameterGroup, so later casts of this selection
                    // yield null.
                    if ( m_comboBoxUserGroups.Items.Count == 0 )
                    {
                        m_comboBoxUserGroups.Items.Add ( Resources.NoUserGroups );
                    }

                    // select first item
                    m_comboBoxUserGroups.SelectedIndex = 0;
                }
            }
		}

		/// <summary> The currently selected parameter group from combobox </summary>
		public ParameterGroup SelectedParameterGroup
		{
            // Reads through the hosted ComboBox; the cast returns null when nothing is selected.
            get { return m_comboBoxAllGroups.ComboBox.SelectedItem as ParameterGroup; }
		}

		/// <summary>
		/// Fill m_gridExistingData with the list of parameters
		/// </summary>
		public BindingList< IParameter > ParameterCollection
		{
			set => m_gridExistingData.DataSource = value;
		}

		/// <summary>
		/// Sets the active parameter group. Can be set to null to clear bindinglist.
		/// </summary>
		public ParameterGroup ActiveParameterGroup
		{
            get { return m_activeParameterGroup; }
            set
            {
                m_activeParameterGroup = value;

                // A fresh BindingSource is built on every assignment; for a null group it stays
                // empty, so the grid shows no rows.
                BindingSource bindingSource = new BindingSource ();

                if ( value != null )
                {
                    bindingSource.DataSource = value.ParameterCollection;

                    EnableButtons ();
                }
                else
                {
                    EnableButtons ( false );
                }

                // Setting null first removes the old binding before the new source is attached.
                m_gridActiveData.DataSource = null;
                m_gridActiveData.DataSource = bindingSource;
            }
		}

		/// <summary>
		/// Add the selected rows from the existing grid
		/// </summary>
		private void ButtonAddSelectedParameters_Click ( object sender, EventArgs e )
		{
            try
            {
                // The DataSource stays null only until ActiveParameterGroup is first assigned;
                // until then there is no group to add into.
                if ( m_gridActiveData.DataSource == null )
                {
                    return;
                }

                // Each selected row is added unless the active grid already holds a row with the
                // same Name, so repeated clicks do not duplicate parameters.
                foreach ( UltraGridRow row in m_gridExistingData.Selected.Rows )
                {
                    // Check for duplicates only on Name column
                    if ( !CheckDuplicates ( row.Cells [ "Name" ].Value ) )
                    {
                        // The underlying IParameter object is added to the group's collection, not
                        // a copy of the grid cells.
                        m_activeParameterGroup.ParameterCollection.Add( row.ListObject as IParameter );
                    }
                }

                _presenter.RequiresSave = true;
                this.EnableButtons ();
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		/// <summary>
		/// Add all rows from the existing grid
		/// </summary>
		private void ButtonAddAllParameters_Click ( object sender, EventArgs e )
		{
            try
            {
                if ( m_gridActiveData.DataSource == null )
                {
                    return;
                }

                // Walks every row of the existing grid, while the handler above walks only the
                // selected ones.
                foreach ( UltraGridRow row in m_gridExistingData.Rows )
                {
                    // Check for duplicates only on Name column
                    if ( !CheckDuplicates ( row.Cells [ "Name" ].Value ) )
                    {
                        m_activeParameterGroup.ParameterCollection.Add( row.ListObject as IParameter );
                    }
                }

                _presenter.RequiresSave = true;
                this.EnableButtons ();
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		/// <summary>
		/// Remove the selected rows in the active group grid
		/// </summary>
		private void ButtonRemoveSelectedParameters_Click ( object sender, EventArgs e )
		{
            try
            {
                // Selected rows take priority; only when none are selected is the single active
                // row deleted.
                if ( m_gridActiveData.Selected.Rows.Count > 0 )
                {
                    // The false argument suppresses the grid's confirmation prompt.
                    m_gridActiveData.DeleteSelectedRows ( false );
                }
                else if ( m_gridActiveData.ActiveRow != null )
                {
                    m_gridActiveData.ActiveRow.Delete ( false );
                }

                _presenter.RequiresSave = true;
                this.EnableButtons ();
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		private void ButtonRemoveAll_Click ( object sender, EventArgs e )
		{
            try
            {
                // Selects every row so that one DeleteSelectedRows call removes the whole group's
                // contents, again without a prompt.
                m_gridActiveData.Selected.Rows.AddRange ( ( UltraGridRow[] ) m_gridActiveData.Rows.All );
                m_gridActiveData.DeleteSelectedRows ( false );

                _presenter.RequiresSave = true;
                this.EnableButtons ();
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		/// <summary>
		/// Create a new group and make it the active group
		/// </summary>
		private void ButtonNewGroup_Click ( object sender, EventArgs e )
		{
            try
            {
                //first update active grid's data source if it exists and data is dirty
                if ( m_gridActiveData.DataSource != null )
                {
                    // UpdateData commits any pending cell edit into the bound collection before
                    // the presenter creates and switches to the new group.
                    m_gridActiveData.UpdateData ();
                }

                _presenter.AddNewGroup ();
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		private void ComboBoxAllGroups_SelectedIndexChanged ( object sender, EventArgs e )
		{
            try
            {
                // Clearing and refilling the combo can raise this event while it is empty or
                // unselected, so only a real selection reloads the left grid.
                if ( m_comboBoxAllGroups.Items.Count > 0 && m_comboBoxAllGroups.SelectedIndex >= 0 )
                {
                    this.ParameterCollection = this.SelectedParameterGroup.ParameterCollection;
                }
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		private void GridData_InitializeLayout ( object sender, InitializeLayoutEventArgs e )
		{
            try
            {
                // Shared by both grids. Clicks select whole rows, and AllowUpdate False below
                // makes every cell read-only.
                e.Layout.Bands[ 0 ].Override.CellClickAction = CellClickAction.RowSelect;
                e.Layout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                e.Layout.Bands[ 0 ].Override.RowSizing = RowSizing.AutoFree;
                e.Layout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;

                e.Layout.Override.FilterRowAppearance.BackColor = System.Drawing.Color.FromArgb ( 192, 192, 255 );

                foreach ( var column in e.Layout.Bands[0].Columns )
                {
                    string caption = "";
                    // The presenter decides per column key whether to hide it and supplies its
                    // caption through the out parameter; the caption is assigned even to hidden
                    // columns.
                    column.Hidden = _presenter.HideField( column.Key, out caption );
                    column.Header.Caption = caption;
                }
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		private void GridExistingData_DoubleClickRow ( object sender, DoubleClickRowEventArgs e )
		{
            try
            {
                // Routes through the same add handler, so the duplicate check and the RequiresSave
                // flag apply to double-clicks too.
                this.ButtonAddSelectedParameters_Click ( sender, e );
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		private void ComboBoxUserGroups_SelectedIndexChanged ( object sender, EventArgs e )
		{
            try
            {
                // The placeholder string, or no selection at all, casts to null here.
                ParameterGroup groupInList = m_comboBoxUserGroups.SelectedItem as ParameterGroup;

                // Reference comparison. Reverting the selection below raises this event again, but
                // that call stops here because the item then equals the active group.
                if ( groupInList == m_activeParameterGroup )
                {
                    return;
                }

                // CanClose lets the presenter deal with unsaved changes; a false result keeps the
                // old group active.
                if ( _presenter.CanClose () == false )
                {
                    // revert back to old group
                    m_comboBoxUserGroups.SelectedItem = m_activeParameterGroup;

                    return;
                }

                // The setter already calls EnableButtons; the call after it runs the same checks
                // again.
                this.ActiveParameterGroup = groupInList;
                EnableButtons ();
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		private void ButtonDeleteGroup_Click ( object sender, EventArgs e )
		{
            try
            {
                // The user-group combo selection is deleted, not necessarily the group shown in
                // the grid; the placeholder entry casts to null and ends the handler.
                ParameterGroup groupInActiveCombo = m_comboBoxUserGroups.SelectedItem as ParameterGroup;

                if ( groupInActiveCombo == null )
                {
                    return;
                }

                // Only an explicit Yes continues; any other answer leaves the group untouched.
                DialogResult result = Messaging.ShowYesNoMessage ( string.Format ( Resources.ConfirmDeleteParameterGroup, groupInActiveCombo.GroupName ), false );

                if ( result != DialogResult.Yes )
                {
                    return;
                }

                // Deletion is by Id; any refresh of the combos afterwards is left to the
                // presenter.
                _presenter.DeleteGroup ( groupInActiveCombo.Id );
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		private void ButtonRenameGroup_Click ( object sender, EventArgs e )
		{
            try
            {
                if ( m_activeParameterGroup == null )
                {
                    return;
                }

                // Pending changes are resolved first, so the save after renaming does not also
                // write edits the user has not decided on.
                if ( _presenter.CanClose () == false )
                {
                    return;
                }

                _presenter.RenameGroup ( m_activeParameterGroup );

                // Saves straight after renaming so the new name is stored without a separate
                // click.
                _presenter.Save ();
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		private void ButtonSave_Click ( object sender, EventArgs e )
		{
            try
            {
                _presenter.Save ();
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		private void ButtonGenerateGroup_Click ( object sender, EventArgs e )
		{
            try
            {
                _presenter.CreateAutoGroups ();
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		private void ButtonAutoUpdate_Click ( object sender, EventArgs e )
		{
            try
            {
                _presenter.AutoUpdateCurrentGroup ();

                // Only the save button is refreshed here, from the flag the presenter may have
                // changed; the other buttons keep their state.
                m_buttonSave.Enabled = _presenter.RequiresSave;
            }
            catch ( Exception ex )
            {
                Messaging.LogAndShowErrorMessage ( ex );
            }
		}

		private void EnableButtons ( bool enabled = true )
		{
            // Editing buttons need both a group and the enabled flag. For example,
            // EnableButtons(false) disables them even while a group is active.
            bool isUserGroup = ActiveParameterGroup != null && enabled;

            m_buttonAddSelectedParameters.Enabled = isUserGroup;
            m_buttonAllAllParameters.Enabled = isUserGroup;
            m_buttonRemoveItem.Enabled = isUserGroup;
            m_buttonRemoveAll.Enabled = isUserGroup;
            // Save does not need a group, only enabled plus pending changes reported by the
            // presenter.
            m_buttonSave.Enabled = enabled && _presenter.RequiresSave;
            m_buttonRenameGroup.Enabled = isUserGroup;
            m_buttonDeleteGroup.Enabled = isUserGroup;

            // The auto-update button is hidden, not just disabled, unless the active group has an
            // AutoField; a null group also hides it.
            m_buttonAutoUpdate.Visible = this.ActiveParameterGroup?.AutoField != null;
		}

		/// <summary>
		/// Check for duplicates in the Name column, and returns true if duplicates detected else returns false
		/// </summary>
		private bool CheckDuplicates ( object valueToBeChecked )
		{
            bool duplicateFound = false;

            // A null name is never treated as a duplicate, so such rows are always added.
            if ( valueToBeChecked == null )
            {
                return duplicateFound;
            }

            foreach (UltraGridRow row in m_gridActiveData.DisplayLayout.Bands[ 0 ].Layout.Rows)
            {
                // The Name cell is read as a string; a non-string value becomes null and cannot
                // match.
                string valueInRow = row.Cells [ m_gridActiveData.Rows.Band.Columns [ "Name" ] ].Value as string;

                // Ordinal, case-sensitive comparison. For example, "pH" and "PH" are both kept.
                if ( string.Equals ( valueInRow, valueToBeChecked.ToString () ) )
                {
                    duplicateFound = true;
                    break;
                }
            }

            return duplicateFound;
        }


        public void CloseView()
        {
			// Closes only when the control sits directly on a Form; hosted inside any other
			// container, nothing happens.
			if ( this.Parent != null && this.Parent is System.Windows.Forms.Form)
			{
				(this.Parent as System.Windows.Forms.Form).Close();
			}
        }


        public bool CanCloseView()
        {
            // Uses the same presenter check that guards switching and renaming groups, so the host
            // can stop closing while changes are unsaved.
            return _presenter.CanClose();
        }


        protected override void Dispose ( bool disposing )
        {
            if ( disposing )
            {
                // The presenter is disposed together with the designer components, and only on an
                // explicit Dispose, not from a finalizer.
                _presenter?.Dispose ();
                components?.Dispose ();
            }

            base.Dispose ( disposing );
        }

        /// <summary>
        /// Explicit, set-only implementation, so the presenter can enable or disable the whole
        /// control through the interface.
        /// </summary>
        bool IParameterListEditorView.Enabled
		{
			set => this.Enabled = value;
		}
	}
}

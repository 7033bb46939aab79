/*
 * Lists the database users in a grid and lets the operator add, delete or edit them from the
 * toolbar. The Load handler, and each OK dialog or confirmed delete, call LoadUserList, which
 * wraps every User from CoreServices.Data.GetAllUsers in a UserListItem and rebinds the grid.
 * Delete and edit find their target through GetActiveUserItem and reach the User through its
 * hidden Source property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.UserManagerModule.Properties;

using GALMETRA.Common;
using System.Data.SqlClient;
using Resources = GALMETRA.DataManagement.UserManagerModule.Properties.Resources;

namespace GALMETRA.DataManagement.UserManagerModule
{
	public partial class UserManagerControl : UserControl
	{
		public UserManagerControl() {
			InitializeComponent();
		}

		/// <summary>
		/// The list is reloaded only when the dialog returns OK; cancelling leaves the grid
		/// unchanged.
		/// </summary>
		private void ButtonAddUser_Click(object sender, EventArgs e) {
			try {
				using (var frmNew = new NewUserForm()) {
					if (frmNew.ShowDialog() == DialogResult.OK)
						LoadUserList();
				}
			} catch (Exception exc) {
				Messaging.LogAndShowErrorMessage(exc);
			}
		}

		private void ButtonDeleteUser_Click(object sender, EventArgs e) {
			// Declared outside the try so the SqlException handler can still name the user; it is
			// null if the lookup threw, hence user?.Name there.
			UserListItem user = null;

			try {
				user = GetActiveUserItem();
				if (user == null)
					return;

				// The account named exactly "dbo" is refused before any confirmation is shown.
				if(user.Source.UserName.Equals("dbo")) {
					Messaging.ShowInformationMessage(Resources.CannotEditDBO);
					return;
				}


				if (Messaging.ShowYesNoMessage(string.Format(Resources.DeleteUserConfirmation, user.Name)) == DialogResult.Yes) {
					CoreServices.Data.DeleteUser(user.Source);
					LoadUserList();
				}
			} catch (SqlException ex) {
				// see
				// https://docs.microsoft.com/en-us/sql/relational-databases/errors-events/mssqlserver-15150-database-engine-error?view=sql-server-ver15

				if (ex.Number == 15150)
					Messaging.ShowInformationMessage(string.Format(Resources.CannotDeleteUser, user?.Name), ex);
				else
					Messaging.ShowInformationMessage(ex.Message, ex);
			} catch (Exception exc) {
				Messaging.LogAndShowErrorMessage(exc);
			}
		}

		private void ButtonEditUser_Click(object sender, EventArgs e) {
			try {
				UserListItem user = GetActiveUserItem();

				if (user == null)
					return;

				if(user.Source.UserName.Equals("dbo")) {
					Messaging.ShowInformationMessage(Resources.CannotEditDBO);
					return;
				}

				// A db_owner row opens for editing only if the current user is also db_owner and
				// answers Yes; otherwise a message is shown and nothing opens.
				if (user.Source.IsDBOwner) {
					// Only allow SQL admins to edit db_owner
					if (CoreServices.Data.GetCurrentUser().IsDBOwner) {
						if (Messaging.ShowYesNoMessage(string.Format(Resources.ConfirmEditDBOwnerAccess, user.Name)) != DialogResult.Yes)
							return;
					} else {
						Messaging.ShowInformationMessage(string.Format(Resources.UserCannotEditDBOwner, user.Name));
						return;
					}
				}

				using (EditUserForm dlg = new EditUserForm(user.Source)) {
					if (dlg.ShowDialog() == DialogResult.OK)
						LoadUserList();
				}
			} catch (Exception exc) {
				Messaging.LogAndShowErrorMessage(exc);
			}
		}

		/// <summary>
		/// With no active row, this falls back to the first selected row, then to the first row,
		/// and makes it active. Returns null for an empty grid or a non-UserListItem row.
		/// </summary>
		private UserListItem GetActiveUserItem() {
			if (gridListUsers.ActiveRow == null) {
				if (gridListUsers.Selected.Rows.Count > 0)
					gridListUsers.ActiveRow = gridListUsers.Selected.Rows[0];
				else if (gridListUsers.Rows.Count > 0)
					gridListUsers.ActiveRow = gridListUsers.Rows[0];
				else
					return null;
			}
			return gridListUsers.ActiveRow.ListObject as UserListItem;
		}

		/// <summary>
		/// Exceptions from GetAllUsers reach the caller's catch block. The old binding is cleared
		/// before the new list is bound, and columns are then sized to fit all rows.
		/// </summary>
		private void LoadUserList() {
			List<UserListItem> users = CoreServices.Data.GetAllUsers().Select(a => new UserListItem(a)).ToList();

			gridListUsers.DataSource = null;
			gridListUsers.DataSource = users;
			gridListUsers.DisplayLayout.PerformAutoResizeColumns(false, PerformAutoSizeType.AllRowsInBand);
		}

		private void UserManagerControl_Load(object sender, EventArgs e) {
			try {
				LoadUserList();
			} catch (Exception exc) {
				Messaging.LogAndShowErrorMessage(exc);
			}
		}

		/// <summary>
		/// DisplayName attributes set the grid headers, and each access flag shows as an ok or
		/// error icon. Browsable(false) hides Source from the grid while the handlers still use it.
		/// </summary>
		private class UserListItem
		{
			private User m_user;

			public UserListItem(User user) {
				m_user = user;
			}
			public string Name {
				get { return m_user.UserName;  }
			}

			[DisplayName("Server login")]
			public string Login {
				get { return m_user.LoginName; }
			}
			[DisplayName("Read access")]
			public Image Reader {
				get { return m_user.IsReader ? Resources.ok_16 : Resources.error_16; }
			}
			[DisplayName("Edit access")]
			public Image Writer {
				get { return m_user.IsWriter ? Resources.ok_16 : Resources.error_16; }
			}
			[DisplayName("Template access")]
			public Image TemplateManager {
				get { return m_user.IsSchemaEditor ? Resources.ok_16 : Resources.error_16; }
			}
			[DisplayName("Full access")]
			public Image DBOwner {
				get { return m_user.IsDBOwner ? Resources.ok_16 : Resources.error_16; }
			}

			[Browsable(false)]
			public User Source {
				get { return m_user; }
			}
		}
	}
}

/*
 * Provides the dialogs for adding a user to the project's database and for changing an existing
 * user's role. Both are built around a shared role panel that converts between three radio buttons
 * and Permission flags. Neither OK button has a DialogResult of its own: its click handler
 * validates, calls the data service, and sets DialogResult to OK only after the call returns. A
 * failed check or a thrown error therefore keeps the dialog open, and errors from the service are
 * logged and shown to the user.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.UserManagerModule.Properties;
using Permission = GALMETRA.DataManagement.Data.Permission;

namespace GALMETRA.DataManagement.UserManagerModule
{
    /// <summary>
    /// The access a user is given: one of the three database roles, each with its description.
    /// </summary>
    public class UserRolePanel : Panel
    {
        private readonly RadioButton radioAdministrator = new RadioButton { Text = "Administrator" };
        private readonly RadioButton radioStandard = new RadioButton { Text = "Standard user", Checked = true };
        private readonly RadioButton radioReadOnly = new RadioButton { Text = "Read only" };
        private readonly Label labelDescription = new Label();

        public UserRolePanel()
        {
            Size = new System.Drawing.Size(320, 130);
            radioAdministrator.SetBounds(0, 0, 150, 20);
            radioStandard.SetBounds(0, 22, 150, 20);
            radioReadOnly.SetBounds(0, 44, 150, 20);
            labelDescription.SetBounds(0, 70, 320, 56);
            foreach (RadioButton radio in new[] { radioAdministrator, radioStandard, radioReadOnly })
            {
                // Each change of role rewrites the description from the current buttons, so it
                // stays in step whichever of the three raised the event.
                radio.CheckedChanged += (s, e) => ShowDescription();
            }
            Controls.AddRange(new Control[] { radioAdministrator, radioStandard, radioReadOnly, labelDescription });
            // Sets the description for the initial Standard user choice, since no CheckedChanged
            // has fired yet.
            ShowDescription();
        }

        public Permission Permission
        {
            // Maps each button to one fixed Permission value rather than combining flags.
            get { return radioAdministrator.Checked ? Permission.Admin : radioStandard.Checked ? Permission.ReadWrite : Permission.Read; }
            set
            {
                // The strongest flag present decides the role: Owner gives Administrator,
                // otherwise Write gives Standard user, otherwise Read only. For example, Read |
                // Write | Schema has no Owner bit but has Write set, so Standard user is checked;
                // Read alone or None gives Read only.
                radioAdministrator.Checked = (value & Permission.Owner) == Permission.Owner;
                radioStandard.Checked = !radioAdministrator.Checked && (value & Permission.Write) == Permission.Write;
                radioReadOnly.Checked = !radioAdministrator.Checked && !radioStandard.Checked;
            }
        }

        private void ShowDescription()
        {
            labelDescription.Text = radioAdministrator.Checked ? Resources.AdministratorRole : radioStandard.Checked ? Resources.StandardUserRole : Resources.ReadOnlyRole;
        }
    }

    /// <summary>
    /// Adds a user to the project's database: a Windows user (no password) or a database user with
    /// a password, given one of the roles; OK adds it through the data service.
    /// </summary>
    public class NewUserForm : BaseForm
    {
        /// <summary>Server principals that cannot be a user's login.</summary>
        private static readonly string[] SpecialPrincipals = { "sa", "dbo", "guest", "sys", "INFORMATION_SCHEMA", "public" };

        private readonly TextBox textBoxUserName = new TextBox();
        private readonly TextBox textBoxPassword = new TextBox { UseSystemPasswordChar = true };
        private readonly TextBox textBoxConfirm = new TextBox { UseSystemPasswordChar = true };
        private readonly CheckBox checkBoxWindowsUser = new CheckBox { Text = "Windows user (no password)" };
        private readonly CheckBox checkBoxCreateLogin = new CheckBox { Text = "Create a server login" };
        private readonly UserRolePanel panelRole = new UserRolePanel();

        public NewUserForm()
        {
            Text = "New User";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(360, 315);

            Controls.Add(new Label { Text = "User name:", Left = 10, Top = 13, Width = 110 });
            textBoxUserName.SetBounds(125, 10, 220, 20);
            checkBoxWindowsUser.SetBounds(125, 36, 220, 20);
            Controls.Add(new Label { Text = "Password:", Left = 10, Top = 65, Width = 110 });
            textBoxPassword.SetBounds(125, 62, 220, 20);
            Controls.Add(new Label { Text = "Confirm password:", Left = 10, Top = 91, Width = 110 });
            textBoxConfirm.SetBounds(125, 88, 220, 20);
            checkBoxCreateLogin.SetBounds(125, 114, 220, 20);
            panelRole.Location = new System.Drawing.Point(15, 145);
            // A Windows user has no password and no separate login, so these three fields are
            // disabled while the box is checked and their contents are ignored on OK.
            checkBoxWindowsUser.CheckedChanged += (s, e) => textBoxPassword.Enabled = textBoxConfirm.Enabled = checkBoxCreateLogin.Enabled = !checkBoxWindowsUser.Checked;

            var ok = new Button { Text = "OK" };
            ok.SetBounds(189, 280, 75, 25);
            // The OK button gets no DialogResult, so the form does not close on its own;
            // ButtonOK_Click sets it after a successful add.
            ok.Click += ButtonOK_Click;
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(270, 280, 75, 25);
            Controls.AddRange(new Control[] { textBoxUserName, checkBoxWindowsUser, textBoxPassword, textBoxConfirm, checkBoxCreateLogin, panelRole, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Surrounding spaces are dropped before any check, so " bob " is added as "bob"
                // and a name made only of spaces counts as empty.
                string userName = textBoxUserName.Text.Trim();
                if (userName.Length == 0)
                {
                    Messaging.ShowInformationMessage(Resources.UserNameCannotBeEmpty);
                    return;
                }
                // The comparison ignores case, so "SA" or "Guest" are rejected just like their
                // lower-case forms.
                if (SpecialPrincipals.Contains(userName, StringComparer.OrdinalIgnoreCase))
                {
                    Messaging.ShowInformationMessage(string.Format(Resources.CannotUseSpecialPrincipal, userName));
                    return;
                }
                // Windows users skip the password match check entirely and pass only the name and
                // role.
                if (checkBoxWindowsUser.Checked)
                {
                    CoreServices.Data.CreateWindowsUser(userName, panelRole.Permission);
                }
                else
                {
                    // Only equality is checked; an empty password that matches an empty
                    // confirmation goes on to the service.
                    if (textBoxPassword.Text != textBoxConfirm.Text)
                    {
                        Messaging.ShowInformationMessage(Resources.PasswordsDoNotMatch);
                        return;
                    }
                    // A user with a login of its own is a server user; the others are contained in the database.
                    CoreServices.Data.AddUser(userName, textBoxPassword.Text, panelRole.Permission, checkBoxCreateLogin.Checked, !checkBoxCreateLogin.Checked);
                }
                // Reached only when the service call returned without throwing; setting this
                // closes the modal dialog.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // The dialog stays open with the entered values, so the user can correct them and
                // press OK again.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }

    /// <summary>
    /// Changes the role of a user of the project's database; OK writes it through the data service.
    /// </summary>
    public class EditUserForm : BaseForm
    {
        private readonly User m_user;
        private readonly UserRolePanel panelRole = new UserRolePanel();

        public EditUserForm(User user)
        {
            // Kept so OK can address the user by name when writing the new role.
            m_user = user;
            Text = "Edit User";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(360, 210);

            Controls.Add(new Label { Text = "User name:", Left = 10, Top = 13, Width = 110 });
            Controls.Add(new Label { Text = user.UserName, Left = 125, Top = 13, Width = 220 });
            panelRole.Location = new System.Drawing.Point(15, 40);
            // Rebuilds flags from the user's role booleans so the panel's setter picks the
            // matching button; a user with IsDBOwner set opens as Administrator whatever the other
            // flags are.
            panelRole.Permission = (user.IsReader ? Permission.Read : Permission.None) | (user.IsWriter ? Permission.Write : Permission.None)
                | (user.IsSchemaEditor ? Permission.Schema : Permission.None) | (user.IsDBOwner ? Permission.Owner : Permission.None);

            var ok = new Button { Text = "OK" };
            ok.SetBounds(189, 175, 75, 25);
            ok.Click += ButtonOK_Click;
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(270, 175, 75, 25);
            Controls.AddRange(new Control[] { panelRole, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Sends the single Permission value for the chosen button, not the flag set read
                // from the user.
                CoreServices.Data.UpdateUserPermissions(m_user.UserName, panelRole.Permission);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

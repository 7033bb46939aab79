using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;

namespace GALMETRA.DataManagement.DomainModel
{
    class DBAuthenticationController
    {
        /// <summary>
        /// Checks if the system may login to the database or if there is a need to ask the user
        /// for database logins -> calls the dialog for database login
        /// </summary>
        /// <param name="project">the current project</param>
        /// <param name="bEnforce">if this is set, the login window is called forcefully</param>
        /// <returns>true if login to db can be processed</returns>
        public static bool CheckDBLogin(IProject project, bool bEnforce)
        {
            bool returnResult = false;

            // database doesn't support login with user / password, so we exit...
            if (project.UsesIntegratedSecurity)
            {
                return true;
            }

            // login credentials already existing and not forced to update
            if (!string.IsNullOrEmpty(project.UserName) && !string.IsNullOrEmpty(project.Password) && !bEnforce)
            {
                return true;
            }

            DatabaseLoginView dialog = new DatabaseLoginView();
            // fill textfields with existing information
            dialog.UserName = project.UserName;
            dialog.Password = project.Password;

            // The project credentials are changed only on OK; cancelling keeps the old values and
            // returns false.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                project.UserName = dialog.UserName;
                project.Password = dialog.Password;
                returnResult = true;
            }

            return returnResult;
        }
    }
}

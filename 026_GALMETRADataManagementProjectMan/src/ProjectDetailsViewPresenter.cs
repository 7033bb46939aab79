/*
 * Holds the ProjectFile being edited and the list of reserved project names. It copies the view's
 * path and name into the project on UpdateProject and answers case-insensitive reserved-name
 * checks. The view sets Project and ReservedProjectNames before relying on these.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;

namespace GALMETRA.DataManagement.ProjectManager
{
    public class ProjectDetailsViewPresenter : Presenter<IProjectDetailsView>
    {
        /// <summary>
        /// Starts empty, so NameIsReserved returns false until a list is supplied.
        /// </summary>
        List<string> m_reservedProjectNames = new List<string>();

        public ProjectFile Project { get; set; }

        public List<string> ReservedProjectNames
        {
            set
            {
                m_reservedProjectNames = value;

                // A null assignment is replaced by an empty list, keeping the loop in
                // NameIsReserved valid.
                if (m_reservedProjectNames == null)
                {
                    m_reservedProjectNames = new List<string>();
                }
            }
        }

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Write the UI data into the project
        /// </summary>
        public void UpdateProject()
        {
            // Project must be set first; the path and name are copied exactly as the view holds
            // them, with no checks.
            this.Project.ProjectFolderPath = View.ProjectPath;
            this.Project.Name = View.ProjectName;
        }

        public bool NameIsReserved(string projectName)
        {
            foreach (string reservedName in m_reservedProjectNames)
            {
                // An invariant-culture, case-ignoring match, so "survey" matches "Survey".
                if (projectName.Equals(reservedName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}

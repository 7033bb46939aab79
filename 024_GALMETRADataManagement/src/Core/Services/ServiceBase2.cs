/*
 * Base for services that track the open project. It records the project id as a project opens and
 * resets it to -1 on close, then calls virtual hooks that subclasses override. Exceptions from the
 * hooks are logged and not rethrown.
 */
using GALMETRA.Common;
using System;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// This class is a replacement for ServiceBase as there are conflicts but it is tricky to remove ServiceBase as 
    /// some projects INHERIT from it.
    /// </summary>
    public abstract class ServiceBase2 : WorkItemController
    {

        /// <summary>
        /// -1 means no project is open; the id is set before ProjectOpening runs, so that hook can
        /// already read ProjectId.
        /// </summary>
        private int m_currentProjectId = -1;
        protected int ProjectId
        {
            get
            {
                return m_currentProjectId;
            }
        }

        public ServiceBase2()
        {

        }

        public virtual void ProjectOpening()
        { }

        public virtual void ProjectOpened()
        { }

        public virtual void ProjectClosed()
        { }

        /// <summary>
        /// The id is stored first, so if reading CurrentProject throws, ProjectOpening is skipped
        /// and the id keeps its previous value.
        /// </summary>
        protected override void OnProjectOpening()
        {
            try
            {
                m_currentProjectId = CoreServices.Project.CurrentProject.Id;
                ProjectOpening();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        protected override void OnProjectOpened()
        {
            try
            {
                ProjectOpened();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        protected override void OnProjectClosed()
        {
            try
            {
                // Reset before the hook runs, so ProjectClosed sees ProjectId as -1.
                m_currentProjectId = -1;
                ProjectClosed();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        protected void FireEvent(object sender, string eventName)
        {
            CoreServices.FireEvent(sender, eventName);
        }
    }
}

/*
 * Keeps the registered ProjectListener objects and passes them the opening, opened, closing and
 * closed notifications, in whatever order the caller fires them. Register and Unregister accept
 * any object but act only on ProjectListener instances. The id given to FireProjectOpening is
 * remembered, so a listener registered later starts with that project id.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.Core.Services
{
	public class ProjectEventManager : IProjectEventManager
	{
		#region IProjectEventManager

		void IProjectEventManager.Register(object listener)
		{
			if (listener is ProjectListener pl)
			{
				if (m_listeners.Contains(pl))
				{
					return;
				}

				m_listeners.Add(pl);
				pl.m_projectId = m_currentProjectId;
			}
		}

		void IProjectEventManager.Unregister(object listener)
		{
			if (listener is ProjectListener pl)
			{
				if (m_listeners.Contains(pl))
				{
					m_listeners.Remove(pl);
				}
			}
		}
		#endregion

		#region Firing Events

		public void FireProjectOpening(int projectId)
		{
			m_currentProjectId = projectId;

			// The loop runs over a snapshot, so a listener can register or unregister during its
			// callback without breaking the enumeration of m_listeners.
			foreach (ProjectListener listener in m_listeners.ToArray())
			{
				listener.ProjectOpening(projectId);
			}
		}

		public void FireProjectOpened()
		{
			foreach (ProjectListener listener in m_listeners.ToArray())
			{
				listener.ProjectOpened();
			}
		}

		public void FireProjectClosing()
		{
			foreach (ProjectListener listener in m_listeners.ToArray())
			{
				listener.ProjectClosing();
			}
		}

		public void FireProjectClosed()
		{
			foreach (ProjectListener listener in m_listeners.ToArray())
			{
				listener.ProjectClosed();
			}
		}
		#endregion

		private List<ProjectListener> m_listeners = new List<ProjectListener>();
		/// <summary>
		/// -1 until the first FireProjectOpening; no method shown here resets it.
		/// </summary>
		private int m_currentProjectId = -1;
	}
}

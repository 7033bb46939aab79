/*
 * Base class for objects that react to a project opening and closing. Each instance registers
 * itself with the project event manager when it is constructed and unregisters when it is
 * disposed. The manager calls the internal ProjectOpening, ProjectOpened, ProjectClosing and
 * ProjectClosed methods, which update m_projectId and then call the matching virtual hook for
 * subclasses to override.
 */
using System;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core.Services
{
	public abstract class ProjectListener : IDisposable
	{
		protected int ProjectId => m_projectId;
		/// <summary>
		/// -1 means no project; the manager sets it at registration and again on each opening
		/// notification.
		/// </summary>
		internal int m_projectId = -1;

		public ProjectListener()
		{
			BaseServices.ProjectEventManager.Register(this);
		}

		private void ProjectWorkItemController_OnProjectClosingEvent(object sender, EventArgs e)
		{
			OnProjectClosed();
		}

		private void ProjectWorkItemController_OnProjectOpenedEvent(object sender, EventArgs e)
		{
			OnProjectOpened();
		}

		private void ProjectWorkItemController_OnProjectOpeningEvent(object sender, EventArgs e)
		{
			OnProjectOpening();
		}

		protected virtual void OnProjectOpening()
		{
		}

		protected virtual void OnProjectOpened()
		{
		}

		protected virtual void OnProjectClosed()
		{
		}

		protected virtual void OnProjectClosing()
		{
		}

		internal void ProjectOpening(int projectId)
		{
			m_projectId = projectId;
			OnProjectOpening();
		}

		internal void ProjectOpened()
		{
			OnProjectOpened();
		}

		internal void ProjectClosing()
		{
			OnProjectClosing();
		}

		internal void ProjectClosed()
		{
			// The id is reset before the hook runs, so OnProjectClosed already sees ProjectId as
			// -1.
			m_projectId = -1;
			OnProjectClosed();
		}

		#region IDisposable Support

		private bool disposedValue = false;

		protected virtual void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls unregister only once.
			if (!disposedValue)
			{
				if (disposing)
				{
					BaseServices.ProjectEventManager.Unregister(this);
				}

				disposedValue = true;
			}
		}

		public virtual void Dispose()
		{
			Dispose(true);
		}

		#endregion
	}
}

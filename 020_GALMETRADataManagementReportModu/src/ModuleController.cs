/*
 * Connects the report tree to the project lifecycle: Load builds the OfficeTreeManager with no
 * project folder yet and rebuilds the tree whenever a report is created. Opening a project points
 * the tree at that project's Reports folder, rebuilds it and shows it, and closing a project hides
 * it. Load has to run before any project event, because both handlers use the manager it creates.
 */
using System;
using GALMETRA.Common.Controls;
using System.IO;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;

namespace GALMETRA.DataManagement.ReportModule
{
	public class ModuleController : ProjectListener, ISimpleModule
	{
		#region fields 
		private OfficeTreeManager m_officeTreeManager;
		#endregion

		#region members
		public void Load()
		{
            // initialise and pass the project service which will now manage building of the project tree
			m_officeTreeManager = new OfficeTreeManager(CoreServices.Project, string.Empty);

			CoreServices.Reports.OfficeReportCreated += delegate { m_officeTreeManager.RebuildTreeNode(); };
		}
		#endregion members

		#region project events
		protected override void OnProjectOpening()
		{
			try
			{
				(CoreServices.Shell as IStatusListener).SetStatusText(Properties.Resources.LoadingModule);

				string officeReportFolder = ReportFolders.GetOfficeReportFolder(CoreServices.Project.CurrentProject.ProjectFolderPath);
				
				// The manager was built with an empty path in Load, so the root has to be replaced
				// before the rebuild reads it.
				m_officeTreeManager.SetRootFolder(officeReportFolder);

				m_officeTreeManager.RebuildTreeNode();
				m_officeTreeManager.ShowTree();

				// This check runs after the rebuild. The rebuild also tries to create a missing
				// Reports folder, but it returns early if the templates folder was missing.
				if (!Directory.Exists(officeReportFolder))
				{
					Directory.CreateDirectory(officeReportFolder);
				}
			}
			catch (Exception e)
			{
				Messaging.LogAndShowErrorMessage(e, Properties.Resources.msgErrUnableToLoadReportTreeview);
			}
			finally
			{
				(CoreServices.Shell as IStatusListener).ResetStatusText();
			}
		}

		protected override void OnProjectClosed()
		{
			try
			{
				if (CoreServices.Project == null)
				{
					return;
				}

				m_officeTreeManager?.HideTree();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}
		#endregion
	}
}

/*
 * Runs a project installation on a BackgroundWorker and passes its progress and outcome to an
 * installing-project view. OnViewReady must run before InstallProject, because it creates the
 * worker and attaches its handlers. InstallProject closes the open project and starts the worker.
 * DoWork builds the folder, data store and project files, and stores any exception as the worker's
 * result instead of throwing it. RunWorkerCompleted reads that result, updates the view and sends
 * an anonymous usage report, with the Project property as the state every handler shares.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.Properties;
using GALMETRA.Common;
using ZipArchiveExtensions = GALMETRA.DataManagement.Core.ZipArchiveExtensions;

namespace GALMETRA.DataManagement.ProjectManager
{
	public class InstallingProjectViewPresenter : GALMETRA.DataManagement.Core.Presenter<IInstallingProjectView>
	{
		private BackgroundWorker m_backgroundWorker;

		public IProject Project { get; set; }

		/// <summary>
		/// The current project is closed before the worker starts; calling this again while the
		/// worker is still busy makes RunWorkerAsync throw.
		/// </summary>
		public void InstallProject()
		{
			CoreServices.Project.CloseProject();
			m_backgroundWorker.RunWorkerAsync();
		}

		public override void OnViewReady()
		{
			base.OnViewReady();
			m_backgroundWorker = new BackgroundWorker();
			m_backgroundWorker.WorkerReportsProgress = true;
			m_backgroundWorker.ProgressChanged +=
				new ProgressChangedEventHandler(BackgroundWorker_ProgressChanged);
			m_backgroundWorker.RunWorkerCompleted +=
				new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
			m_backgroundWorker.DoWork +=
				new DoWorkEventHandler(BackgroundWorker_DoWork);
		}

		private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// The percentage is always 0; only the message matters, and it travels as
				// UserState for ProgressChanged to display.
				m_backgroundWorker.ReportProgress(0, Properties.Resources.CreatingDataStructureMessage);

				bool isDemoInstall = Project.CreationMode == ProjectCreationMode.Demo;
				if (Project.CreationMode == ProjectCreationMode.Demo)
				{
					AnonymousUsageAPI.SendInformation(AnonymousUsageAPI.Module.ProjectManager, "Installing demo", null);
					// A demo always gets Id 1, and its name and folder are derived only when no
					// name was set, e.g. the demo name resource, a space and the product version,
					// placed under the default project folder.
					Project.Id = 1;

					if (string.IsNullOrWhiteSpace(Project.Name))
					{
						Project.Name = string.Format("{0} {1}", Resources.DemoProjectName, Product.CurrentProduct.ProductVersion);
						Project.ProjectFolderPath = Path.Combine(CoreServices.Project.DefaultProjectFolder, Project.Name);
					}
				}
				else if(Project.CreationMode == ProjectCreationMode.Default)
				{
					AnonymousUsageAPI.SendInformation(AnonymousUsageAPI.Module.ProjectManager, "Creating new project", null);
				}
				else if(Project.CreationMode == ProjectCreationMode.ImportAQC)
				{
					AnonymousUsageAPI.SendInformation(AnonymousUsageAPI.Module.ProjectManager, "Importing AQC", null);
				}

				// Any existing folder at the target path is deleted with all its contents, so the
				// installation always starts from an empty folder.
				if (Directory.Exists(Project.ProjectFolderPath))
				{
					Directory.Delete(Project.ProjectFolderPath, true);
				}
				Directory.CreateDirectory(Project.ProjectFolderPath);

				CoreServices.Data.CreateProject(Project, View.Settings);

				m_backgroundWorker.ReportProgress(0, Properties.Resources.CreatingProjectFilesMessage);
				Project.SaveProjectFile();

				// A project.vbx file left in the temporary folder is moved into the new project
				// folder; if it is absent, this step is skipped.
				string vbxName = "project.vbx";
				if (File.Exists(Path.Combine(FilesAndFolders.TemporaryFolderPath, vbxName)))
				{
					File.Move(Path.Combine(FilesAndFolders.TemporaryFolderPath, vbxName), Path.Combine(Project.ProjectFolderPath, vbxName));
				}

				if (isDemoInstall)
				{
					// The demo archive path is resolved relative to the application's startup
					// folder.
					using (var archive = ZipFile.OpenRead(Path.Combine(Application.StartupPath, Product.CurrentProduct.DemoProjectFilesZip)))
					{
						archive.ExtractTo(Project.ProjectFolderPath);
					}
				}	
			}
			catch (Exception ex)
			{
				// Catching here means the worker never sees a failure, so its Error stays null and
				// the completion handler decides everything from Result.
				e.Result = ex;
				Logger.LogException(ex);
			}
		}

		private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			bool isAQCImport = Project.CreationMode == ProjectCreationMode.ImportAQC;

			// The report defaults to Failure with an empty Error; only the success path below
			// overwrites Result.
			var parameters = new Dictionary<string, string>()
			{
				{ "DataSource", Project.DataSourceType },
				{"ProjectType",  string.Format("{0}", Project.CreationMode) },
				{"Result", "Failure" },
				{"Error", ""}
			};

			if (e.Result != null)
			{
				// A TerminationException is shown as a cancellation message, not as the exception
				// text.
				if (e.Result is TerminationException)
				{
					View.UpdateProgress(Resources.CreateProjectCanceled);
					View.FinishAction(false);

					parameters["Error"] = Resources.CreateProjectCanceled;
					AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "Create project", parameters);
				}
				else
				{
					var exception = e.Result as Exception;
					if (exception != null)
					{
						if(isAQCImport)
						{
							// For AQC imports the message is wrapped with the product name and
							// version, so the user sees it as a possibly invalid source project.
							View.UpdateProgress(String.Format(Resources.PotentiallyInvalidAQCProject,
								Product.CurrentProduct.ProductName,
								Product.CurrentProduct.ProductVersion,
								exception.Message));
						}
						else
						{
							View.UpdateProgress(exception.Message);
						}
						parameters["Error"] = exception.Message;
						AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.ProjectManager, "Create project", parameters);
					}

					View.FinishAction(false);
				}

				return;
			}

			parameters["Result"] = "Success";
			AnonymousUsageAPI.SendInformation(AnonymousUsageAPI.Module.ProjectManager, "Create project", parameters);

			View.FinishAction(true);
		}

		private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// UserState is the message string passed to ReportProgress in DoWork.
			View.UpdateProgress(e.UserState.ToString());
		}

		/// <summary>
		/// Called when the parent view is about to be closed.
		/// </summary>
		public override void OnCloseView()
		{
			CloseView();
		}

		#region Constructor
		public InstallingProjectViewPresenter()
		{

		} 
		#endregion
	}
}

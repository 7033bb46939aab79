/*
 * Adds the project commands to the application shell and keeps them in step with the open project.
 * Load installs the project service in CoreServices.Project, which every click handler and the
 * tree registration rely on. It then builds the project menu and a start page entry in the view
 * menu, and registers a project tree view. The reopen submenu is built from an XML history file
 * when the menu is created and again on each project opening. Its captions carry the file path
 * that the history click handler parses back out. Most handlers wrap one service call and pass any
 * exception to the message helper, which logs it and shows an error.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Web;
using System.Xml;
using System.Threading;
using Microsoft.Win32;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.Views.ImportAQC;
using GALMETRA.DataManagement.ProjectManager.Views.CloneProject;
using GALMETRA.DataManagement.ProjectManager.Properties;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager.Services;

namespace GALMETRA.DataManagement.ProjectManager
{
	/// <summary>
	/// Derives from ProjectListener so that the OnProjectOpening and OnProjectClosed overrides
	/// below can switch menu state as projects open and close.
	/// </summary>
	public class ModuleController : ProjectListener, ISimpleModule
	{
		/// <summary>
		/// These menu fields stay null until CreateMenuItemProject runs, so SetMenuStatus and
		/// LoadHistoryList can only be used after ExtendMenu has built the menu.
		/// </summary>
		private ToolStripMenuItem m_programSettingsMenuItem = null;
		private ToolStripMenuItem m_newProjectMenuItem = null;
		private ToolStripMenuItem m_openProjectMenuItem = null;
		private ToolStripMenuItem m_backupProjectMenuItem = null;
		private ToolStripMenuItem m_openBackupProjectMenuItem = null;
		private ToolStripMenuItem m_closeProjectMenuItem = null;
		private ToolStripMenuItem m_cloneProjectMenuItem = null;
		private ToolStripMenuItem m_reopenProjectMenuItem = null;
		private ToolStripMenuItem m_projectPropertiesMenuItem = null;
		private ToolStripMenuItem m_exitMenuItem = null;
		private ToolStripMenuItem m_installDemoMenuItem = null;
		private ToolStripMenuItem m_resetTabLayout = null;
		private ToolStripMenuItem m_addGeoPointMenuItem = null;
		private ToolStripMenuItem m_removeGeoPointMenuItem = null;


		#region ISimpleModule Members

		public void Load()
		{
			// Settings.Default.Upgrade copies user settings forward from the previous application
			// version; it runs only when the shell reports that an upgrade is due.
			if (ShellApplication.UpgradeUserSettings)
			{
				Settings.Default.Upgrade();
			}

			// The service is created before the menus and views, because AddViews casts it to
			// IProjectTreeService and every menu handler calls through CoreServices.Project.
			CoreServices.Project = new Services.ProjectService(CoreServices.QueryExecuter, BaseServices.Projects);

			ExtendMenu();
			ExtendToolStrip();
			AddViews();
		}

		private void ExtendMenu()
		{
			ToolStripMenuItem projectMenuItem = CreateMenuItemProject();
			CoreServices.Shell.AddMenuItem(projectMenuItem);

			//添加视图菜单
			var startPageMenuItem = new ToolStripMenuItem(Resources.StartPageViewText)
			{
				Image = Resources.window_star_16
			};
			startPageMenuItem.Click += ViewStartPageClickHandler;
			CoreServices.Shell.AddViewMenuItem(startPageMenuItem);

			// Calling ProjectClosed right after the items exist puts them into the no-project
			// state. Close, clone, properties and backup are disabled, including backup, which was
			// created enabled, and both geo point items are hidden.
			ProjectClosed();
		}

		private void ExtendToolStrip()
		{
		}

		private void AddViews()
		{
			ProjectTreeView projectTreeView = new ProjectTreeView()
			{
				Dock = DockStyle.Fill
			};
			// The same tree instance goes to the shell for display and to the project service; the
			// hard cast throws InvalidCastException, aborting Load, if the service does not
			// implement IProjectTreeService.
			CoreServices.Shell.SetProjectTree(projectTreeView);

			((IProjectTreeService)CoreServices.Project).SetProjectTree(projectTreeView);

			//显示起始页
			CoreServices.Shell.ModulesLoaded += (s, e) =>
			{
				// This check runs only when the shell raises ModulesLoaded, so the start page
				// opens after all modules have loaded and only if the user setting asks for it.
				if (UserSettings.Default.ShowStartPageOnStart)
				{
					ShowStartPage();
				}
			};
		}

		private ToolStripMenuItem CreateMenuItemProject()
		{
			// Items are created first and added to the dropdown in one pass at the end, so the
			// visible order comes from the Add calls and not from the order of creation.
			ToolStripMenuItem projectMenuItem = new ToolStripMenuItem(Resources.Project)
			{
				Image = Resources.document_empty_16
			};
			//新项目
			m_newProjectMenuItem = new ToolStripMenuItem(Resources.MenuNewProject)
			{
				ShortcutKeys = (( Keys.Control | Keys.N)),
				Image = Resources.document_new_16
			};
			m_newProjectMenuItem.Click += NewProjectClickHandler;
			//打开项目
			m_openProjectMenuItem = new ToolStripMenuItem(Resources.MenuOpenProject)
			{
				ShortcutKeys = (( Keys.Control | Keys.O)),
				Image = Resources.folder_out_16
			};
			m_openProjectMenuItem.Click += OpenProjectClickHandler;

			//从备份导入项目
			m_openBackupProjectMenuItem = new ToolStripMenuItem(Resources.MenuOpenFromBackup)
			{
				ShortcutKeys = (( Keys.Shift | ( Keys.Control | Keys.O))),
                Image = Resources.data_replace_16
			};
			m_openBackupProjectMenuItem.Click += OpenBackupProjectClickHandler;

			//备份
			m_backupProjectMenuItem = new ToolStripMenuItem(Resources.MenuBackupProject)
			{
				Image = Resources.data_clock_16
			};
			m_backupProjectMenuItem.Click += BackupProjectMenuItem_Click;

			//关闭项目
			m_closeProjectMenuItem = new ToolStripMenuItem(Resources.MenuCloseProject)
			{
				Enabled = false,
				ShortcutKeys = (( Keys.Shift | ( Keys.Control | Keys.X))),
				Image = Resources.folder_into_16
			};
			m_closeProjectMenuItem.Click += CloseProjectClickHandler;

			//克隆项目
			m_cloneProjectMenuItem = new ToolStripMenuItem(Resources.MenuCloneProject)
			{
				Enabled = false,
				Image = Resources.save_as_16
			};
			m_cloneProjectMenuItem.Click += CloneProjectClickHandler;

			//打开最近使用过的项目
			m_reopenProjectMenuItem = new ToolStripMenuItem(Resources.MenuReopenProject)
			{
				Image = Resources.folder_16
			};

			// This separator is placed between the close item and the project properties item when
			// the items are added below.
			ToolStripSeparator menuItemSeparator2 = new ToolStripSeparator();

			//项目属性
			m_projectPropertiesMenuItem = new ToolStripMenuItem(Resources.MenuProjectProperties)
			{
				Enabled = false,
				Image = Resources.clipboard_checks_16
			};
			m_projectPropertiesMenuItem.Click += ProjectSettingsClickHandler;


			//添加地理坐标支持
			m_addGeoPointMenuItem = new ToolStripMenuItem(Resources.MenuAddGeoPoint)
			{
				Visible = false,
				Image = Resources.earth_16
			};
			// Both geo point items start hidden; SetMenuStatus later shows at most one of them,
			// depending on whether the open project already has geo point support.
			m_addGeoPointMenuItem.Click += AddGeoPointSupportClickHandler;

			//移除地点坐标支持
			m_removeGeoPointMenuItem = new ToolStripMenuItem(Resources.MenuRemoveGeoPoint)
			{
				Visible = false,
				Image = Resources.earth_delete_16
			};
			m_removeGeoPointMenuItem.Click += RemoveGeoPointSupportClickHandler;

			//程序设置
			m_programSettingsMenuItem = new ToolStripMenuItem(string.Format(Resources.MenuProgramSettings, Product.CurrentProduct.ProductName))
			{
				Image = Resources.document_gear_16
			};
			m_programSettingsMenuItem.Click += LaunchProgramSettingsHandler;

			ToolStripSeparator separator = new ToolStripSeparator();
			var languageMenuItem = new ToolStripMenuItem(Resources.menuLanguage) { Visible = false };
			var chineseMenu = new ToolStripMenuItem(Resources.menuLanguageChinese);
			chineseMenu.Click += LanguageChineseMenu_Click;
			var englishMenu = new ToolStripMenuItem(Resources.menuLanguageEnglish);
			englishMenu.Click += LanguageEnglishMenu_Click;
			languageMenuItem.DropDownItems.Add(englishMenu);
			languageMenuItem.DropDownItems.Add(chineseMenu);
			ToolStripSeparator separator2 = new ToolStripSeparator() { Visible = false };

			//退出程序
			m_exitMenuItem = new ToolStripMenuItem(Resources.MenuExitApplication)
			{
				ShortcutKeys = (( Keys.Alt | Keys.F4)),
                Image = Resources.door_exit_16
			};
			m_exitMenuItem.Click += ExitClickHandler;

			//安装示例项目
			m_installDemoMenuItem = new ToolStripMenuItem(Resources.MenuInstallDemo)
			{
                Image = Resources.data_add_16
			};
			m_installDemoMenuItem.Click += InstallDemoClickHandler;

			//重设Tab组件布局
			m_resetTabLayout = new ToolStripMenuItem(Resources.toolStripMenuItemResetTabsLayout)
			{
                Image = Resources.windows_replace_16
			};
			m_resetTabLayout.Click += ResetTabLayout_Click;

			//在Menu添加Item
			projectMenuItem.DropDownItems.Add(m_newProjectMenuItem);
			projectMenuItem.DropDownItems.Add(m_openProjectMenuItem);
			projectMenuItem.DropDownItems.Add(m_openBackupProjectMenuItem);

			// The AQC import entries are added only with the chemistry licence; the non-classic
			// import also needs the "ZALNEVEX" product.
			if (Licensing.Instance.ChemistryFeatureAvailable())
            {
                if (Product.CurrentProduct.ShortName.Equals("ZALNEVEX"))
                {
                    //导入AQC项目
                    var importAQC = new ToolStripMenuItem(Resources.ImportAQC)
                    {
                        Image = Resources.aqc_import
                    };
                    importAQC.Click += ImportAQC_Click;
                    projectMenuItem.DropDownItems.Add(importAQC);
                }
                //导入AQC经典版项目
                var importAQCClassic = new ToolStripMenuItem(Resources.ImportAQCClassic)
                {
                    Image = Resources.aqc_classic_import
                };
                importAQCClassic.Click += ImportAQCClassic_Click;
                projectMenuItem.DropDownItems.Add(importAQCClassic);
            }

            projectMenuItem.DropDownItems.Add(m_reopenProjectMenuItem);
			// A failure while reading the history file is logged and not rethrown, so the rest of
			// the project menu is still built. The reopen submenu keeps any entries that were
			// added before the error.
			try
			{
				LoadHistoryList();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			projectMenuItem.DropDownItems.Add(m_installDemoMenuItem);

			projectMenuItem.DropDownItems.Add(m_closeProjectMenuItem);
			projectMenuItem.DropDownItems.Add(menuItemSeparator2);
			projectMenuItem.DropDownItems.Add(m_projectPropertiesMenuItem);
			projectMenuItem.DropDownItems.Add(m_addGeoPointMenuItem);
			projectMenuItem.DropDownItems.Add(m_removeGeoPointMenuItem);
			projectMenuItem.DropDownItems.Add(m_backupProjectMenuItem);
			projectMenuItem.DropDownItems.Add(m_cloneProjectMenuItem);
			
			projectMenuItem.DropDownItems.Add(separator);
			projectMenuItem.DropDownItems.Add(m_programSettingsMenuItem);
			projectMenuItem.DropDownItems.Add(m_resetTabLayout);
			projectMenuItem.DropDownItems.Add(m_exitMenuItem);

			return projectMenuItem;
		}

		private void BackupProjectMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				CoreServices.Project.BackupProject();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ImportAQCClassic_Click(object sender, EventArgs e)
		{
			try
			{
				CoreServices.Project.ImportAQCClassicProject();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, Resources.msgErrorReOpenProject);
			}
		}

		private void ImportAQC_Click(object sender, EventArgs e)
		{
			try
			{
				// An open project is closed before the import dialog runs; if the user declines
				// the confirmation, the project stays open and the import is skipped.
				if (CoreServices.Project.ProjectIsOpened)
				{
					if (Messaging.ShowYesNoMessage(Resources.CloseProjectConfirmation, false) != DialogResult.Yes) return;
					CoreServices.Project.CloseProject();
				}

				// The using block disposes the modal form once ShowDialog returns, whatever the
				// dialog result.
				using (var importAQCForm = new ImportAQCForm())
				{
					importAQCForm.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, Resources.msgErrorReOpenProject);
			}
		}

		private void ShowStartPage()
		{
			//如果启始页已经打开，将起始页切换到当前活动状态
			if (!CoreServices.Shell.SelectTab("StartPage"))
			{
				// The tab is created under the same StartPage key that SelectTab looks up, so a
				// later call selects this tab instead of adding a second one.
				CoreServices.Shell.CreateModuleForm(new StartPage(), "StartPage", Resources.StartPageViewText, true, AnonymousUsageAPI.Module.StartPage);
			}
		}
		/// <summary>
		/// Rebuilds the reopen submenu from scratch. It is disabled and emptied first, then
		/// re-enabled only when at least one entry is added, so a new, empty or fully skipped
		/// history leaves it disabled.
		/// </summary>
		private void LoadHistoryList()
		{
			m_reopenProjectMenuItem.Enabled = false;
			m_reopenProjectMenuItem.DropDownItems.Clear();

			string historyfile = FilesAndFolders.HistoryFilePath;
			// A missing history file is created with an empty history element, and the method
			// returns with no entries.
			if (!File.Exists(historyfile))
			{
				//histroy.config初始化
				UtilPath.CheckDirectory(Path.GetDirectoryName(historyfile));
				StreamWriter writer = new StreamWriter(historyfile);
				writer.Write("<root>\r\n\t<history>\r\n\t</history>\r\n</root>");
				writer.Close();
				return;
			}

			int count = 0;
			using (XmlTextReader xmlTextReader = new XmlTextReader(FilesAndFolders.HistoryFilePath))
			{
				while (xmlTextReader.Read())
				{
					if (xmlTextReader.Name.ToString() == "Item")
					{
						count++;
						// Two caps apply: at most 20 entries, and fewer when HistoryListLength is
						// smaller. With HistoryListLength 5, the sixth Item returns after five
						// entries; with 30, the loop breaks on the twenty-first Item, so 20 are
						// shown.
						if (count > 20) break;
						else if (count > UserSettings.Default.HistoryListLength)
						{
							return;//从配置中读出显示的历史项目数
						}
						else
						{
							// The Name attribute is HTML-decoded and then treated as the project
							// file path, both for the caption and for GetProjectName.
							string itemValue = HttpUtility.HtmlDecode(xmlTextReader.GetAttribute("Name"));
							// The caption is an ampersand, the running number, a space and the
							// path, for example "&3 D:\Data\a.prj". The ampersand makes the digit
							// the menu access key. HistoryItem_Click recovers the path by cutting
							// at the first space, so the number must stay in front and contain no
							// space.
							var item = new ToolStripMenuItem($"&{count}{" "}{itemValue}");
							item.Click += new EventHandler(HistoryItem_Click);
							// Tag receives the name read from inside the project file, or an empty
							// string; the click handler works from the caption and not from Tag.
							item.Tag = GetProjectName(itemValue);
							item.Image = Resources.document_empty_16;
							m_reopenProjectMenuItem.DropDownItems.Add(item);

							m_reopenProjectMenuItem.Enabled = true;
						}
					}
				}
			}
		}
		/// <summary>
		/// Reads the Name attribute of the project file's root element. A missing file, a missing
		/// attribute or a load error all give an empty string, and load errors are logged.
		/// </summary>
		private string GetProjectName(string projectFile)
		{
			string projectName = string.Empty;
			if (File.Exists(projectFile))
			{
				try
				{
					XmlNode node = UtilXML.LoadXml(projectFile, "utf-8").DocumentElement;
					if (node != null)
					{
						projectName = UtilXML.GetXMLAttrWithDefaultValue(node, "Name", "");
					}
				}
				catch (Exception e)
				{
					Logger.LogException(e);
				}
			}
			return projectName;
		}

		/// <summary>
		/// 设置项目相关菜单的状态
		/// </summary>
		private void SetMenuStatus(bool projectOpened)
		{
			m_closeProjectMenuItem.Enabled = projectOpened;
			m_cloneProjectMenuItem.Enabled = projectOpened;
			m_projectPropertiesMenuItem.Enabled = projectOpened;
			m_backupProjectMenuItem.Enabled = projectOpened;
			// Both geo point items are hidden first, so at most one ends up visible. The add item
			// shows only for a project that supports geo points but lacks them, and the remove
			// item only when they are already present.
			m_addGeoPointMenuItem.Visible = false;
			m_removeGeoPointMenuItem.Visible = false;
			if (projectOpened && CoreServices.Data.Projects.SupportsGeoPoint())
			{
				if (CoreServices.Data.Projects.HasGeoPointSupport())
					m_removeGeoPointMenuItem.Visible = true;
				else
					m_addGeoPointMenuItem.Visible = true;
			}
		}

		/// <summary>
		/// 打开项目
		/// </summary>
		private void ProjectOpened()
		{
			SetMenuStatus(true);

			string coordinateSystemString = CoreServices.Data.Projects.GetCoordinateSystemString();
			int coordinateSystemId = CoreServices.Data.Projects.GetCoordinateSystemId();
			int coordinateSystemUnit = CoreServices.Data.Projects.GetCoordinateSystemUnitId();
			// A stored coordinate system string takes precedence; only when it is null, empty or
			// whitespace is the numeric id used. The unit id is passed in both cases.
			if (string.IsNullOrWhiteSpace(coordinateSystemString))
			{
				CoreServices.Projection.SetCoordinateSystem(coordinateSystemId, coordinateSystemUnit);
			}
			else
			{
				CoreServices.Projection.SetCoordinateSystem(coordinateSystemString, coordinateSystemUnit);
			}
		}

		/// <summary>
		/// 项目关闭触发的事件
		/// </summary>
		private void ProjectClosed()
		{
			SetMenuStatus(false);
		}

		/// <summary>
		/// 显示起始页的事件处理器
		/// </summary>
		private void ViewStartPageClickHandler(object sender, EventArgs e)
		{
			try
			{
				ShowStartPage();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void LaunchProgramSettingsHandler(object sender, EventArgs e)
		{
			try
			{
				CoreServices.Shell.ShowProgramSettings();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// 开启一个新项目的事件处理器
		/// </summary>
		private void NewProjectClickHandler(object sender, EventArgs e)
		{
			try
			{
				CoreServices.Project.CreateNewProject();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, Resources.msgErrorNewProject);
			}
		}

		/// <summary>
		/// 开启一个已有项目的事件处理器
		/// </summary>
		private void OpenProjectClickHandler(object sender, EventArgs e)
		{
			try
			{
				CoreServices.Project.OpenProject();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, Resources.msgErrorOpenProject);
				// Any failure in OpenProject is followed by CloseProject, so the service goes back
				// to the no-project path even if the open got part way.
				CoreServices.Project.CloseProject();
			}
		}

		/// <summary>
		/// 开启备份项目
		/// </summary>
		private void OpenBackupProjectClickHandler(object sender, EventArgs e)
		{
			try
			{
				CoreServices.Project.OpenProjectFromBackup();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex, Resources.errMsgUnableToOpenFromBackup);
				// This uses the same recovery as a failed normal open: the error is shown, then
				// CloseProject is called.
				CoreServices.Project.CloseProject();
			}
		}
		/// <summary>
		/// 关闭当前项目事件处理器
		/// </summary>
		private void CloseProjectClickHandler(object sender, EventArgs e)
		{
			try
			{
				CoreServices.Project.CloseProject();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// 克隆当前项目事件处理器
		/// </summary>
		private void CloneProjectClickHandler(object sender, EventArgs e)
		{
			try
			{
				using (var cloneProjectForm = new CloneProjectForm())
				{
					cloneProjectForm.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// 安装示例项目
		/// </summary>
		private void InstallDemoClickHandler(object sender, EventArgs e)
		{
			try
			{
				CoreServices.Project.InstallDemoProject();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}


		/// <summary>
		/// 项目属性按钮事件处理监听器
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ProjectSettingsClickHandler(object sender, EventArgs e)
		{
			try
			{
				//显示项目属性窗口
				CoreServices.Project.ShowSettings();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void AddGeoPointSupportClickHandler(object sender, EventArgs e)
		{
			try
			{
				// If the user declines, the project is left unchanged and nothing is reloaded.
				if (Messaging.ShowYesNoMessage(Resources.AddGeoPointConfirmMessage, false) != DialogResult.Yes) return;

				CoreServices.Data.Projects.AddGeoPointSupport();

				// Menu visibility is recomputed only in SetMenuStatus, which runs from
				// OnProjectOpening, so the add and remove items reflect the change only once that
				// notification fires again.
				CoreServices.Project.ReloadProject();
			}
			catch (UnauthorizedAccessException ex)
			{
				Logger.LogException(ex);
				Messaging.ShowErrorMessage(Resources.ModifyGeoPointNoPermissionMessage);
			}
			catch (InvalidOperationException ex)
			{
				Logger.LogException(ex);
				Messaging.ShowErrorMessage(Resources.AddGeoPointProjectNotSupportedMessage);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void RemoveGeoPointSupportClickHandler(object sender, EventArgs e)
		{
			try
			{
				if (Messaging.ShowYesNoMessage(Resources.RemoveGeoPointConfirmationMessage, false) != DialogResult.Yes) return;

				CoreServices.Data.Projects.RemoveGeoPointSupport();

				CoreServices.Project.ReloadProject();
			}
			catch (UnauthorizedAccessException ex)
			{
				Logger.LogException(ex);
				Messaging.ShowErrorMessage(Resources.ModifyGeoPointNoPermissionMessage);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// 退出按钮事件处理监听器
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ExitClickHandler(object sender, EventArgs e)
		{
			try
			{
				//退出应用程序
				Application.Exit();

			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		protected override void OnProjectOpening()
		{
			try
			{
				// The history list is reloaded on every opening so the reopen submenu matches the
				// file. Menus and the coordinate system are updated next, and an error in any of
				// these is shown instead of being passed back to the notifier.
				LoadHistoryList();
				ProjectOpened();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		protected override void OnProjectClosed()
		{
			try
			{
				// Only the menu state is reset here; the reopen list and the projection are left
				// as they are.
				ProjectClosed();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		#endregion

		private void LanguageEnglishMenu_Click(object sender, EventArgs e)
		{
			try
			{
				// This sets only the calling thread's UI culture, copied from its formatting
				// culture; other threads and controls that already exist keep their current text.
				Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
			}
			catch (Exception exp)
			{
				Messaging.ShowInformationMessage(exp.Message);
			}
		}

		private void LanguageChineseMenu_Click(object sender, EventArgs e)
		{
		}

		private void ResetTabLayout_Click(object sender, EventArgs e)
		{
			try
			{
				CoreServices.Shell.ResetTabLayout();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void HistoryItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (CoreServices.Project.ProjectIsOpened)
				{
					// When an open project does not close (CloseProject returns false), the click
					// does nothing else.
					if (!CoreServices.Project.CloseProject()) return;
				}

				string path = ((ToolStripMenuItem)sender).Text;
				// The path is everything after the first space, trimmed, so the leading "&N" is
				// dropped. A path that contains spaces stays whole because only the first space is
				// used.
				path = path.Substring(path.IndexOf(" ")).Trim();

				//如果该文件存在
				if (File.Exists(path))
				{
					CoreServices.Project.OpenProjectFile(path, false, null, null);
				}
				else
				{
					Messaging.ShowErrorMessage(Resources.msgErrorReOpenProject);
					// A file that no longer exists is removed from the stored history and from the
					// submenu, and the remaining items are renumbered.
					CoreServices.Project.RemoveHistoryItem(path);

					//更新打开菜单中的项目列表
					m_reopenProjectMenuItem.DropDownItems.Remove(((ToolStripMenuItem)sender));
					for (int i = 0; i < m_reopenProjectMenuItem.DropDownItems.Count; i++)
					{
						string text = m_reopenProjectMenuItem.DropDownItems[i].Text;
						int textIndex = text.IndexOf(" ", 0);
						// Renumbering keeps the first character (the ampersand) and the text from
						// the first space on, and inserts the new 1-based position. For example,
						// after removing "&2 B" from "&1 A", "&2 B", "&3 C", the list becomes "&1
						// A", "&2 C".
						text = text.Substring(0, 1) + (i + 1) + text.Substring(textIndex, text.Length - textIndex);
						m_reopenProjectMenuItem.DropDownItems[i].Text = text;

					}

				}
			}
			catch (Exception ex)
			{

				// Any error while reopening, including one from OpenProjectFile, is logged and
				// shown with the reopen failure message.
				Messaging.LogAndShowErrorMessage(ex, Resources.msgErrorReOpenProject);
			}
		}
	}
}

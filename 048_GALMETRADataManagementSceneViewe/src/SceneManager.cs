/*
 * Manages the 3D scenes of the current project across three stores: rows in the module data table
 * tagged with SceneModuleDataId, .3scene files in the project's Scene folder, and the scene viewer
 * forms open in the shell. Queries go through the QueryExecuter supplied to the base class, and
 * file lists are matched to database rows by name without regard to case to fill in Id and
 * FolderId. Open forms are tracked in m_views, which Open3DScene fills, Form_FormClosed trims, and
 * the project lifecycle overrides clear. The legacy v3d folder of .3xs files is turned into
 * .3scene files by Convert3DViewFilesIntoSceneFiles and then archived under the Scene folder,
 * while UpdateDatabase adds rows for files that have none. Rename and delete raise
 * SceneCollectionModified so listeners can reload.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Data;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.DataManagement.Data;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    internal class SceneManager : Core.Services.DataServiceBase, ISceneManager
    {
        /// <summary>
        /// Module id written into every scene row by Add3DScene and used by Get3DScenes and
        /// Get3DSceneNames to keep other modules' rows out of their results.
        /// </summary>
        private const int SceneModuleDataId = 8;

        public event EventHandler SceneCollectionModified;
        private static ISceneManager m_instance;
        /// <summary>
        /// Created lazily on first read with the core query executer; the internal setter lets code
        /// in this assembly put another ISceneManager in place, and the getter then returns that
        /// one instead of building its own.
        /// </summary>
        public static ISceneManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new SceneManager(Core.Services.CoreServices.QueryExecuter);
                }
                return m_instance;
            }
            internal set
            {
                m_instance = value;
            }
        }

        /// <summary>
        /// Gets the Scene Folder path for the current project.
        /// Even if it does not exist.
        /// </summary>
        public string _3DSceneFolderPath
        {
            get
            {
                return Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "Scene");
            }
        }

        /// <summary>
        /// Folder that holds the .3xs files read by UpdateDatabase and
        /// Convert3DViewFilesIntoSceneFiles; like the Scene path, it is built even if the folder
        /// does not exist.
        /// </summary>
        public string _3DViewFolderPath
        {
            get
            {
                return Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "v3d");
            }
        }

        /// <summary>
        /// Maps each open scene form to the viewer inside it. Entries are added in Open3DScene,
        /// removed when the form closes, and cleared when a project opens or closes, so lookups
        /// here only see forms of the current project.
        /// </summary>
        private Dictionary<Form, SceneViewer> m_views = new Dictionary<Form, SceneViewer>();

        public SceneManager(IQueryExecuter queryExecuter)
            : base(queryExecuter)
        {

        }

        /// <summary>
        /// Lets callers raise SceneCollectionModified after changes this class does not raise it
        /// for, such as Add3DScene.
        /// </summary>
        public void RefreshSceneCollection()
        {
            SceneCollectionModified?.Invoke(this, new EventArgs());
        }

        #region Database Operations

        /// <summary>
        /// Appends a counter to the base name until the result matches neither an open view nor a
        /// .3scene file. For example, with the default base "Scene", a view showing "Scene 1" and a
        /// file "Scene 2.3scene", the loop tries "Scene 1", then "Scene 2" and returns "Scene 3".
        /// </summary>
        public string GetNewSceneName(string baseName = "")
        {
            var sceneName = Properties.Resources.newScene;
            if (!string.IsNullOrWhiteSpace(baseName))
            {
                sceneName = baseName;
            }
            var i = 1;
            var newSceneName = string.Empty;
            // Read once before the loop; GetProjectScenes also creates the Scene folder when it is
            // missing, in which case no file names take part.
            var allSceneFiles = GetProjectScenes();
            //dupe sceneNames 
            while (true)
            {
                newSceneName = $"{sceneName} {i}";
                // Open views are checked first because a new scene may be open in a viewer without
                // any file on disk yet.
                if (OpenViewsContainSceneName(newSceneName))
                {
                    i++;
                }
                else
                {
                    var isDupScene = false;
                    foreach (var sceneFile in allSceneFiles)
                    {
                        if (newSceneName.Equals(sceneFile.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            i++;
                            isDupScene = true;
                            break;
                        }
                    }
                    if(!isDupScene)
                        break;
                }

            }
            return newSceneName;
        }

        /// <summary>
        /// Does nothing when the well profile project settings check fails. Any exception is logged
        /// and shown here and never reaches the caller.
        /// </summary>
        public void OpenScene(I3DSceneFile scene)
        {
            try
            {
                if (!ModuleServices.WellProfiles.VerifyProjectSettings(false))
                {
                    return;
                }
                Open3DScene(scene);
            }
            catch (Exception e)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(e);
            }
        }

        /// <summary>
        /// Inserts a scene row for the current project and returns a SceneFile whose Id is looked
        /// up again by name, because the insert returns no key. If no row matches, the Id is -1. A
        /// null folderID is stored as DBNull. No collection event is raised here.
        /// </summary>
        public I3DSceneFile Add3DScene(string name, int? folderID = null)
        {

            var projId = Core.Services.CoreServices.Project.CurrentProject.Id;
            var insertColumns = new Field[]
            {
                Core.Data.KnownFields.ModuleData.ProjectId,
                Core.Data.KnownFields.ModuleData.Name,
                Core.Data.KnownFields.ModuleData.FolderId,
                Core.Data.KnownFields.ModuleData.ModuleId
            };

            var insertVal = new object[] { projId, name, folderID.HasValue ? (object)folderID.Value : System.DBNull.Value, SceneModuleDataId };

            Query query = Query.Insert(insertColumns, insertVal);
            QueryExecuter.ExecuteNonQuery(query);
            var sceneFile = new SceneFile();
            sceneFile.FolderId = folderID;
            sceneFile.Name = name;
            sceneFile.Project = projId;
            // With several rows of the same name, Get3DSceneId returns the first one the query
            // yields.
            sceneFile.Id = Get3DSceneId(name);
            return sceneFile;
        }

        /// <summary>
        /// Changes only the Name column of the row; no file on disk is renamed.
        /// </summary>
        public void Rename3DScene(int sceneId, string newName)
        {
            Query query = Query.Update(Core.Data.KnownFields.ModuleData.Name, newName)
                .Where(Condition.Equal(Core.Data.KnownFields.ModuleData.Id, sceneId));
            QueryExecuter.ExecuteNonQuery(query);
            if (SceneCollectionModified != null)
            {
                SceneCollectionModified(this, new EventArgs());
            }
        }

        #endregion Database Operations

        /// <summary>
        /// The returned scene has no FileName and no Id, so Open3DScene skips its check for an
        /// already open file and always creates a new viewer form for it.
        /// </summary>
        public I3DSceneFile OpenNewScene(Core.Project.IFolder folder = null, string newSceneName = "")
        {
            if (string.IsNullOrWhiteSpace(newSceneName))
            {
                newSceneName = GetNewSceneName();
            }

            var scene = new SceneFile();
            scene.Name = newSceneName;
            if (folder != null)
                scene.FolderId = folder.Id;

            OpenScene(scene);
            return scene;
        }
        
        /// <summary>
        /// Returns null when the source file is missing. File.Copy throws if newFilePath already
        /// exists. The clone gets its name and path from newFilePath but no Id, FolderId or
        /// database row.
        /// </summary>
        public I3DSceneFile CloneScene(I3DSceneFile sceneToClone, string newFilePath)
        {
            if (!File.Exists(sceneToClone.FileName))
            {
                return null;
            }

            File.Copy(sceneToClone.FileName, newFilePath);

            var sceneFile = new SceneFile();
            sceneFile.Name = Path.GetFileNameWithoutExtension(newFilePath);
            sceneFile.FileName = newFilePath;

            // Path.ChangeExtension swaps only the last extension, so "A.3scene" maps to the view
            // settings file "A.VIEW3D.XML" beside it, copied only when it exists.
            var oldViewFileName = Path.ChangeExtension(sceneToClone.FileName, "VIEW3D.XML");
            if (File.Exists(oldViewFileName))
            {
                var newViewFileName = Path.ChangeExtension(newFilePath, "VIEW3D.XML");
                File.Copy(oldViewFileName, newViewFileName);
            }

            return sceneFile;
        }

        /// <summary>
        /// Closes the open form first, which through Form_FormClosed removes it from m_views, then
        /// deletes the file and finally the row with the scene's Id, and raises
        /// SceneCollectionModified.
        /// </summary>
        public void DeleteScene(I3DSceneFile scene)
        {
            var sceneFormToRemove = GetOpenedSceneForm(scene);

            if (sceneFormToRemove != null)
            {
                sceneFormToRemove.Close();
            }

            // When scene.FileName is an absolute path, as GetProjectScenes sets it, Path.Combine
            // returns that path unchanged; a bare file name is resolved inside the Scene folder.
            var folderPath = Path.Combine(Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "Scene"), scene.FileName);
            if (File.Exists(folderPath))
            {
                File.Delete(folderPath);
            }

            Query query = Query.DeleteFrom(Core.Data.KnownTables.ModuleData)
                .Where(Condition.Equal(Core.Data.KnownFields.ModuleData.Id, scene.Id));
            QueryExecuter.ExecuteNonQuery(query);

            if (SceneCollectionModified != null)
            {
                SceneCollectionModified(this, new EventArgs());
            }
        }

        /// <summary>
        /// Matches open forms by scene name, not by file path, using the same lookup as
        /// DeleteScene.
        /// </summary>
        public bool IsSceneOpen(I3DSceneFile scene)
        {
            if (GetOpenedSceneForm(scene) == null)
                return false;
            return true;
        }

        // name is an empty string by default
        public List<I3DSceneFile> Get3DScenes(string name = "")
        {
            var scenes = new List<I3DSceneFile>();
            var projId = CoreServices.Project.CurrentProject.Id;
            Query query = Query.SelectAllFrom(Core.Data.KnownTables.ModuleData)
                .Where(Condition.Equal(Core.Data.KnownFields.ModuleData.ProjectId, projId),
                       Condition.Equal(Core.Data.KnownFields.ModuleData.ModuleId, SceneModuleDataId));

            if (!string.IsNullOrWhiteSpace(name))
            {
                query.Where(Condition.Equal(Core.Data.KnownFields.ModuleData.Name, name));
            }

            query.OrderByAscending(Core.Data.KnownFields.ModuleData.Name);

            var dataTable = QueryExecuter.ExecuteDataTable(query);

            if (dataTable == null)
            {
                return scenes;
            }

            foreach (DataRow dataRow in dataTable.Rows)
            {
                I3DSceneFile scene = new SceneFile();
                scene.Id = Convert.ToInt32(dataRow["Id"]);
                scene.Name = dataRow["Name"].ToString();
                scene.Project = projId;

                // A null Folder_Id arrives as DBNull, whose string form is empty, so the scene
                // keeps a null FolderId for the project root.
                if (string.IsNullOrEmpty(dataRow["Folder_Id"].ToString()))
                {
                    scene.FolderId = null;
                }
                else
                {
                    scene.FolderId = Convert.ToInt32(dataRow["Folder_Id"]);
                }
                scenes.Add(scene);
            }
            return scenes;
        }

        /// <summary>
        /// Lists the .3scene files in the Scene folder, not the database rows: a row without a file
        /// is left out, and a file without a row keeps the default Id and a null FolderId. A
        /// missing folder is created and an empty list returned.
        /// </summary>
        public List<I3DSceneFile> GetProjectScenes()
        {
            var scenes = new List<I3DSceneFile>();
            if (!Directory.Exists(_3DSceneFolderPath))
            {
                Directory.CreateDirectory(_3DSceneFolderPath);
                return scenes;
            }

            var all = Directory.EnumerateFiles(_3DSceneFolderPath, "*.3scene", SearchOption.TopDirectoryOnly).ToList();
            var allSceneDBrows = Get3DScenes();

            foreach (var file in all)
            {
                var sceneNode = new SceneFile();
                sceneNode.FileName = file;
                sceneNode.Name = Path.GetFileNameWithoutExtension(file);

                // Each file takes the first row whose name matches its file name without regard to
                // case.
                var dbScene = allSceneDBrows.Where(oo => oo.Name.Equals(sceneNode.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (dbScene != null)
                {
                    sceneNode.FolderId = dbScene.FolderId;
                    sceneNode.Id = dbScene.Id;
                }
                scenes.Add(sceneNode);
            }

            return scenes;
        }

        /// <summary>
        /// Objects are added only when a viewer for that scene name is open; otherwise the list is
        /// dropped and nothing happens.
        /// </summary>
        public void Open3DViewObjectInSelectedScene(List<object> objs, I3DSceneFile scene)
        {
            var existingSceneExplorer = GetExistingSceneExplorer(scene);
            if (existingSceneExplorer != null)
            {
                existingSceneExplorer.AddObjectsToView(objs);
            }
        }

        /// <summary>
        /// Updates the database with the 3dscenes and 3dviews that are not in the database yet.
        /// </summary>
        /// <remarks>
        /// For this I will:
        /// 1. Read all scenes in the table
        /// 2. Read all .3scene and .3xs files in the folder
        /// 3. If file is not in the database, add it!
        /// 
        /// This will allow the migration of files to happen quickly and easily without verification of the database.
        /// </remarks>
        public void UpdateDatabase()
        {
            UpdateDatabase(this._3DSceneFolderPath, ".3scene");
            UpdateDatabase(this._3DViewFolderPath, ".3xs");
        }

        /// <summary>
        /// Adds a row for each file whose name is not in the database yet, with no folder. Names
        /// are read once before the loop, and List.Contains compares them with case. Because the
        /// .3xs pass runs after the .3scene pass and reads the names again, a .3xs file named like
        /// a .3scene already added gets no second row.
        /// </summary>
        private void UpdateDatabase(string path, string extension)
        {
            if (!Directory.Exists(path))
            {
                return;
            }

            var files = Directory.GetFiles(path, "*" + extension);
            var dbScenes = Get3DSceneNames();
            foreach (var file in files)
            {
                var sceneName = Path.GetFileNameWithoutExtension(file);
                if (string.IsNullOrEmpty(sceneName))
                {
                    continue;
                }

                if (!dbScenes.Contains(sceneName))
                {
                    Add3DScene(sceneName);
                }
            }
        }

        /// <summary>
        /// Reads all 3dview files and convets them into the 3scene format.
        /// 
        /// For each file.I will:
        /// 1. If exists a 3scene in this name =>
        ///     Ask if I should convert the file as a 3scene or abort the conversion.
        /// 2. Open the 3dview file and generates a new scene file using the previous scene settings
        /// 3. Save the new 3scene file
        /// 4. Copy all assets from the v3d folder to the new Scene folder
        /// 5. Move the whole 3dview folder to the v3d folder inside the Scenes folder.
        ///     If the v3d folder already exists, simply move all files to the folder and leave the folders (to ease the migration to the databases)
        /// </summary>
        public void Convert3DViewFilesIntoSceneFiles()
        {
            // success, fail and skipped record whether any file took that outcome; together they
            // decide whether the v3d folder is archived and which message is shown at the end.
            var all = GetProject3DViewFiles();
            var success = false;
            var fail = false;
            var skipped = false;

            Logger.LogVerbose("=================================");
            Logger.LogVerbose("Convert3DViewFilesIntoSceneFiles");
            Logger.LogVerbose("=================================");

            foreach (var scene in all)
            {
                try
                {
                    var fileName = System.IO.Path.GetFileName(scene.FileName);
                    var oldName = System.IO.Path.GetFileNameWithoutExtension(scene.FileName);
                    // For example, "Well A.3xs" becomes "Scene\Well A.3scene"; when that file
                    // already exists, the user is asked for another name or can skip this file.
                    var newFileName = fileName.Replace(".3xs", ".3scene");
                    newFileName = Path.Combine(_3DSceneFolderPath, newFileName);
                    if (!Directory.Exists(_3DSceneFolderPath))
                    {
                        Directory.CreateDirectory(_3DSceneFolderPath);
                    }

                    if (File.Exists(newFileName))
                    {
                        using (var inputBox = new InputBox(GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.Confirmation, string.Format(Properties.Resources.SetNewName, oldName), CoreServices.Help))
                        {
                            inputBox.TextMaxLength = 25;
                            inputBox.Height = 200;
                            inputBox.Width = 500;
                            inputBox.StartPosition = FormStartPosition.CenterScreen;
                            inputBox.AddValidation(new Services.SceneFileValidation());
                            inputBox.HelpTopicName = "scene_viewer.htm";
                            // Cancelling marks the file as skipped and moves to the next one; the
                            // using block still disposes the dialog.
                            if (inputBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                newFileName = Path.Combine(_3DSceneFolderPath, inputBox.Value + ".3scene");
                            }
                            else
                            {
                                skipped = true;
                                continue;
                            }
                        }
                    }

                    var sceneSettings = GALMETRA.DataManagement.SceneViewerModule.Services._3xsConverter.LoadSceneSettings(scene);
                    // A file whose settings cannot be loaded is only logged and counts neither as
                    // success nor as failure.
                    if (sceneSettings == null)
                    {
                        Logger.LogWarning($"ERROR => Invalid 3DView file ignored. {scene.FileName}");
                        continue;
                    }
                    sceneSettings.Name = Path.GetFileNameWithoutExtension(newFileName);
                    Scene.Save(newFileName, sceneSettings);

                    // Picks up every file in the v3d folder that shares the old base name, for
                    // example "Well A.bmp", skips the .3xs itself and copies the rest into the
                    // Scene folder without overwriting existing files.
                    var oldAssetFiles = $"{Path.GetFileNameWithoutExtension(scene.FileName)}.*";
                    var allAssets = Directory.GetFiles(_3DViewFolderPath, oldAssetFiles);

                    foreach (var asset in allAssets)
                    {
                        var currentFileName = Path.GetFileName(asset);
                        if (currentFileName.Equals(fileName, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        var newAssetName = Path.Combine(_3DSceneFolderPath, currentFileName);
                        if (!File.Exists(newAssetName))
                        {
                            File.Copy(asset, newAssetName);
                        }
                    }
                    success = true;
                    Logger.LogWarning($"Successfully migrated '{scene.FileName}' into '{newFileName}'");
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex, "ERROR => Fail migrating 3d file " + scene.FileName);
                    fail = true;
                }
            }

            // The folder is archived when at least one file was converted or skipped, even if
            // others failed, so failed files move with it.
            if (success || skipped)
            {
                Archive3DViewFolder();
            }

            // A failure message takes priority over the success message; when nothing succeeded or
            // failed, no message is shown.
            if (fail)
            {
                GALMETRA.Common.Messaging.ShowInformationMessage(Properties.Resources._3DViewMigrationFailed);
            }
            else if (success)
            {
                GALMETRA.DataManagement.Core.Services.CoreServices.Help.ShowInformationWithHelp(Properties.Resources.View3dsUpgraded, "scene_viewer.htm");
            }
            Logger.LogVerbose("=================================");
        }

        /// <summary>
        /// Archives the folder Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "v3d"); to the new base folder => Path.Combine(Path.Combine(Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "Scene"), "v3d");
        /// </summary>
        private void Archive3DViewFolder()
        {
            // Moves the whole v3d folder when the target is free. Otherwise it merges files one by
            // one and keeps existing ones, then deletes the old folder only when nothing is left in
            // it, so files not moved because of a clash and any subfolders stay.
            var oldV3dPath = _3DViewFolderPath;
            // Target is a v3d subfolder inside the Scene folder.
            var newV3dPath = Path.Combine(_3DSceneFolderPath, "v3d");

            if (Directory.Exists(oldV3dPath))
            {
                if (!Directory.Exists(newV3dPath))
                {
                    Directory.Move(oldV3dPath, newV3dPath);
                    Logger.LogWarning($"Folder '{oldV3dPath}' successfully moved to '{newV3dPath}'");
                }
                else
                {
                    //move the contents of the folder and then delete it when empty
                    var allFiles = Directory.EnumerateFiles(_3DViewFolderPath).ToList();
                    // Only top level files are moved here; subfolders stay behind and keep the old
                    // folder from being deleted.
                    foreach (var file in allFiles)
                    {
                        var filename = Path.GetFileName(file);
                        var destinationFile = Path.Combine(newV3dPath, filename);
                        if (!File.Exists(destinationFile))
                        {
                            File.Move(file, destinationFile);
                            Logger.LogWarning($"File '{file}' successfully moved to '{destinationFile}'");
                        }
                        else
                        {
                            Logger.LogWarning($"File '{file}' was not moved because already exists in '{destinationFile}'");
                        }
                    }
                    if (!Directory.EnumerateFileSystemEntries(oldV3dPath).Any())
                    {
                        Directory.Delete(oldV3dPath);
                        Logger.LogWarning($"Folder '{oldV3dPath}' deleted");
                    }
                }
            }
        }

        /// <summary>
        /// Same name matching as GetProjectScenes, applied to .3xs files in the v3d folder, but a
        /// missing folder is left uncreated and yields an empty list.
        /// </summary>
        private List<I3DSceneFile> GetProject3DViewFiles()
        {
            var scenes = new List<I3DSceneFile>();
            if (!Directory.Exists(_3DViewFolderPath))
            {
                return scenes;
            }

            var all = Directory.EnumerateFiles(_3DViewFolderPath, "*.3xs", SearchOption.TopDirectoryOnly).ToList();
            var allSceneDBrows = Get3DScenes();

            foreach (var file in all)
            {
                var sceneNode = new SceneFile();
                sceneNode.FileName = file;
                sceneNode.Name = Path.GetFileNameWithoutExtension(file);

                var dbScene = allSceneDBrows.Where(oo => oo.Name.Equals(sceneNode.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (dbScene != null)
                {
                    sceneNode.FolderId = dbScene.FolderId;
                    sceneNode.Id = dbScene.Id;
                }
                scenes.Add(sceneNode);
            }

            return scenes;
        }

        /// <summary>
        /// Returns the Id of the first row matching the name without regard to case, or -1 when
        /// none matches.
        /// </summary>
        private int Get3DSceneId(string name)
        {
            var allScenes = Get3DScenes(name);

            foreach (var s in allScenes)
            {
                if (s.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                {
                    return s.Id;
                }
            }
            return -1;
        }

        /// <summary>
        /// Brings an existing form to the front when a viewer already shows the same file path,
        /// compared without regard to case; scenes with no file name always open a new form. The
        /// Guid keeps each form's shell key unique, and the form is registered and hooked to
        /// FormClosed before the viewer loads the scene.
        /// </summary>
        private void Open3DScene(I3DSceneFile scene)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(scene.FileName))
                {
                    foreach (var openForms in m_views.Keys)
                    {
                        if (m_views[openForms] != null)
                        {
                            if (m_views[openForms].CurrentSceneFile != null &&
                                !string.IsNullOrWhiteSpace(m_views[openForms].CurrentSceneFile.FileName) &&
                                m_views[openForms].CurrentSceneFile.FileName.Equals(scene.FileName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                openForms.BringToFront();
                                return;
                            }
                        }
                    }
                }

                var newView = new SceneViewer();
                var form = Core.Services.CoreServices.Shell.CreateModuleForm(
                    newView,
                    "SceneViewer" + System.Guid.NewGuid().ToString(),
                    Properties.Resources.SceneViewerModuleName, false, Core.AnonymousUsageAPI.Module.SceneViewer);
                form.FormClosed += Form_FormClosed;
                m_views.Add(form, newView);
                newView.OpenScene(scene);
            }
            catch (Exception e)
            {
                Messaging.LogAndShowErrorMessage(e);
            }
        }

        /// <summary>
        /// Goes through every open form; each one whose scene name matches is brought to the front,
        /// and the viewer of the last match is returned, or null when none matches.
        /// </summary>
        private SceneViewer GetExistingSceneExplorer(I3DSceneFile scene)
        {
            SceneViewer sceneViewer = null;
            foreach (var openedForm in m_views.Keys)
            {
                if (m_views[openedForm] == null)
                {
                    continue;
                }
                if (m_views[openedForm].CurrentSceneFile == null)
                {
                    continue;
                }

                if (m_views[openedForm].CurrentSceneFile.Name.Equals(scene.Name, StringComparison.OrdinalIgnoreCase))
                {
                    openedForm.BringToFront();
                    sceneViewer = m_views[openedForm];
                }
            }
            return sceneViewer;
        }

        /// <summary>
        /// Returns the viewers' current scene objects themselves, skipping forms whose viewer has
        /// no scene.
        /// </summary>
        public List<I3DSceneFile> GetOpenedScenes()
        {
            var scenes = new List<I3DSceneFile>();
            foreach (var openedForms in m_views.Keys)
            {
                if (m_views[openedForms] != null)
                {
                    if (m_views[openedForms].CurrentSceneFile != null)
                    {
                        scenes.Add(m_views[openedForms].CurrentSceneFile);
                    }
                }
            }
            return scenes;
        }

        /// <summary>
        /// Used by GetNewSceneName so a name shown in an open viewer is not handed out again, even
        /// if it has no file yet.
        /// </summary>
        private bool OpenViewsContainSceneName(string sceneName)
        {
            foreach (var openedForms in m_views.Keys)
            {
                if (m_views[openedForms] != null)
                {
                    if (m_views[openedForms].CurrentSceneFile != null &&
                        m_views[openedForms].CurrentSceneFile.Name.Equals(sceneName, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private Form GetOpenedSceneForm(I3DSceneFile scene)
        {
            foreach (var openedForms in m_views.Keys)
            {
                if (m_views[openedForms] != null)
                {
                    if (m_views[openedForms].CurrentSceneFile != null &&
                        m_views[openedForms].CurrentSceneFile.Name.Equals(scene.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        return openedForms;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns only names, with no ordering, for the membership test in UpdateDatabase.
        /// </summary>
        private List<string> Get3DSceneNames()
        {
            var names = new List<string>();
            var projId = Core.Services.CoreServices.Project.CurrentProject.Id;
            Query query = Query.Select(Core.Data.KnownFields.ModuleData.Name)
                .Where(Condition.Equal(Core.Data.KnownFields.ModuleData.ProjectId, projId),
                       Condition.Equal(Core.Data.KnownFields.ModuleData.ModuleId, SceneModuleDataId));

            var dataTable = QueryExecuter.ExecuteDataTable(query);

            foreach (DataRow dataRow in dataTable.Rows)
            {
                names.Add(dataRow["Name"].ToString());
            }
            return names;
        }

        /// <summary>
        /// Keeps m_views in step with the shell: a closed form is no longer found by any lookup
        /// here.
        /// </summary>
        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            var form = sender as Form;
            if (form == null)
                return;

            if (m_views.ContainsKey(form))
            {
                m_views.Remove(form);
            }
        }

        /// <summary>
        /// Drops the tracked forms without closing them.
        /// </summary>
        protected override void OnProjectOpening()
        {
            m_views.Clear();
        }

        protected override void OnProjectOpened()
        {

        }

        protected override void OnProjectClosed()
        {
            // Iterates over a copy of the keys because each Close raises FormClosed, which removes
            // the form from m_views and would otherwise break the enumeration.
            foreach (var form in m_views.Keys.ToArray())
            {
                try
                {
                    if (form != null && !form.IsDisposed)
                        form.Close();
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }
            m_views.Clear();
        }
    }
}

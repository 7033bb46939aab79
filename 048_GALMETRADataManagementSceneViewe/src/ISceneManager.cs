/*
 * Contract for managing 3D scene files: listing, creating, opening, cloning, renaming and deleting
 * them, tracking which are open, and raising SceneCollectionModified when the collection changes.
 * It also exposes the scene and view folder paths, database updates and conversion of 3D view
 * files into scene files.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.Project;
namespace GALMETRA.DataManagement.SceneViewerModule
{
    public interface ISceneManager
    {
        event EventHandler SceneCollectionModified;
        string _3DSceneFolderPath { get; }
        string _3DViewFolderPath { get; }
        void RefreshSceneCollection();
        string GetNewSceneName(string baseName = "");
        void OpenScene(I3DSceneFile scene);
        /// <summary>
        /// Both parameters are optional, so a call with no arguments passes a null folder and an
        /// empty name.
        /// </summary>
        I3DSceneFile OpenNewScene(IFolder folder = null, string newSceneName = "");
        void DeleteScene(I3DSceneFile scene);
        I3DSceneFile CloneScene(I3DSceneFile sceneToClone, string newFilePath);
        bool IsSceneOpen(I3DSceneFile scene);
        List<I3DSceneFile> GetProjectScenes();      
        void Open3DViewObjectInSelectedScene(List<object> objs, I3DSceneFile scene);
        List<I3DSceneFile> GetOpenedScenes();
        I3DSceneFile Add3DScene(string name, int? folderID = null);
        void Rename3DScene(int sceneId, string newName);
        void UpdateDatabase();
        List<I3DSceneFile> Get3DScenes(string name = "");
        void Convert3DViewFilesIntoSceneFiles();
    }
}

/*
 * Holds the folder names and the settings file suffix used for 3D views, scenes, surfaces and DXF
 * files, adding them to the shared FilesAndFolders constants it inherits.
 */
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.SceneViewerModule.Constants
{
    class FilesAndFolders : GALMETRA.DataManagement.Infrastructure.Library.FilesAndFolders
    {
        public const string _3D_VIEW_FOLDER = "v3d";
        public const string _3D_Scene_FOLDER = "Scene";
        public const string _3D_Surface_FOLDER = "Surfaces";
        public const string _3D_Scene_DXF_FOLDER = "dxf";
        public const string _3DSceneSettingsFileExtension = "VIEW3D.XML";
    }
}

/*
 * A scene file entry for the I3DSceneFile and IGroupedItem interfaces, which counts as grouped
 * exactly when FolderId has a value.
 */
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.SceneViewerModule
{
  internal class SceneFile : I3DSceneFile, IGroupedItem
  {
    public int Id { get; set; }

    public int Project { get; set; }

    public string Name { get; set; }

    public int? FolderId { get; set; }

    public string FileName { get; set; }

    public bool IsGrouped
    {
      get { return FolderId.HasValue; }
    }
  }
}

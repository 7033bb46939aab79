/*
 * A grouped item carrying a scene's file name and integer project number.
 */
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    public interface I3DSceneFile : IGroupedItem
    {  
        int Project { get; set; }
        string FileName { get; set; }        
    }    
}

/*
 * Declares a handler delegate that receives a single message string.
 */
namespace GALMETRA.DataManagement.SceneViewerModule
{
    public delegate void ProblemRecorderEventHandler(string message);
}

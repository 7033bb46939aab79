/*
 * Single-method contract for objects whose view can be refreshed.
 */
namespace GALMETRA.DataManagement.SceneViewerModule
{
	public interface IViewUpdater
	{
		void UpdateView();
	}
}

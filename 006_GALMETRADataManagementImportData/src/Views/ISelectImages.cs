namespace GALMETRA.DataManagement.ImportData.Views
{
	/// <summary>
	/// The image import step that picks the image files; the view itself keeps the chosen paths
	/// in the wizard's parameters, so the presenter asks nothing of it.
	/// </summary>
	public interface ISelectImages
	{
	}
}

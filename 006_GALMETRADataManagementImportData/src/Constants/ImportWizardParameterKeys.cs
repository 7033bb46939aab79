/*
 * Holds the key under which the import wizard passes its list of image paths.
 */
namespace GALMETRA.DataManagement.ImportData.Constants
{
	internal class ImportWizardParameterKeys
	{
		public const string ImagePathListKey = "ImagePathList";
	}
}

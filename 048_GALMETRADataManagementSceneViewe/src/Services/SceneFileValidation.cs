/*
 * Validates a text box entry as a file name in the scene folder with the ".3scene" extension, and
 * passes the helper's error text on through ErrorMessage.
 */
using System.Windows.Forms;
using GALMETRA.Common.Controls;

namespace GALMETRA.DataManagement.SceneViewerModule.Services
{
    class SceneFileValidation: TextBoxValidation
    {
        public override bool ValidateData(TextBox textBox)
        {
            string folderPath = SceneManager.Instance._3DSceneFolderPath;
            string errorMessage = null;
            bool isValid = Common.UtilFile.IsValidFileName(textBox.Text, folderPath, ".3scene", out errorMessage);
            ErrorMessage = errorMessage;
            return isValid;
        }
    }
}

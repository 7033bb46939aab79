/*
 * Validates a report output path and builds a one-slide PowerPoint report from a template and an
 * image. ValidateFilePath is a check the caller runs first. It returns false with a resource
 * message for a blank path, a missing directory or a bad file-name character. SendImageToPPT then
 * copies the template to the output path and fills that copy, so the template itself is never
 * written. It can optionally open the result.
 */
using System.Linq;
using System.IO;
using GALMETRA.DataManagement.Core;
using PrintReady;
using System.Diagnostics;
using GALMETRA.DataManagement.Core.Services;
using Services = GALMETRA.DataManagement.Core.Services.CoreServices;
using GALMETRA.DataManagement.ExportModule.Properties;


namespace GALMETRA.DataManagement.ExportModule.PrintToPowerPoint
{
    public class SendImageToPowerPointPresenter
    {
        public ISendImageToPowerPoint View { get; set; }

        public SendImageToPowerPointPresenter(ISendImageToPowerPoint view)
        {
            View = view;
        }

        public bool ValidateFilePath(string filePath, out string errorMessage)
        {
            errorMessage = string.Empty;
            // Checks run in order and stop at the first failure, so errorMessage holds exactly one
            // reason.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                errorMessage = Resources.EmptyPPTFilePath;
                return false;
            }
            string directoryPath = Path.GetDirectoryName(filePath);
            string reportName = Path.GetFileName(filePath);

            // A bare file name such as "report.pptx" gives an empty directory, which fails this
            // check.
            if (!Directory.Exists(directoryPath))
            {
                errorMessage = string.Format(Resources.DirecoryDoesntExists, directoryPath);
                return false;
            }
            // Only the file-name part is scanned, and it reports the first invalid character
            // found.
            foreach (char ch in reportName)
            {
                if (Path.GetInvalidFileNameChars().Contains(ch))
                {
                    errorMessage = string.Format(Resources.InvalidReportName, ch);
                    return false;
                }
            }
            return true;
        }

        public void SendImageToPPT(string selectedTemplatePath, string outputPath, string imagePath,
            string imageDescription, string projectName, bool launchOutput = true)
        {
            //Print the image
            PrintReady.Image printImage = new PrintReady.Image();
            printImage.ImageDesc = imageDescription;
            printImage.ImagePath = imagePath;
            // The only placeholder is "#ProjectTitle#", which gets the project name.
            Placeholder[] placeHolders = new[] { new Placeholder() { Name = "#ProjectTitle#", Value = projectName } };
            var slide = new Slide { Image = printImage, Placeholders = placeHolders };
            // The template is copied over any existing file at outputPath before the report is
            // created on that copy.
            File.Copy(selectedTemplatePath, outputPath, true);
            CoreServices.Reports.CreatePowerPointReport(outputPath, new[] { slide }, true);

            // When requested, the finished file is handed to Process.Start for the shell to open.
            if (launchOutput)
            { Process.Start(outputPath); }
        }
    }
}

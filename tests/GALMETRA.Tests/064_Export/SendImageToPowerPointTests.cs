/*
 * Tests the PowerPoint export presenter without a view. SendImageToPPT must leave the template
 * untouched and write a separate output package holding one slide and the image. ValidateFilePath
 * must reject a path whose folder is missing and say so in its message. All files go into a fresh
 * temporary folder that is deleted afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using GALMETRA.DataManagement.ExportModule.PrintToPowerPoint;
using Xunit;

namespace GALMETRA.Tests.Export
{
    public class SendImageToPowerPointTests
    {
        [Fact]
        public void SendImageToPPTWritesASlideWithTheImageIntoACopyOfTheTemplate()
        {
            string folder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.064." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string template = Path.Combine(folder, "template.pptx");
                // The template is a zero-byte file; the length check afterwards shows the export
                // never wrote to it.
                File.WriteAllBytes(template, new byte[0]);
                string image = Path.Combine(folder, "map.png");
                using (var bitmap = new Bitmap(20, 10))
                    bitmap.Save(image, ImageFormat.Png);
                string output = Path.Combine(folder, "report.pptx");

                // The presenter is built with null, so the export runs with no form behind it.
                new SendImageToPowerPointPresenter(null).SendImageToPPT(template, output, image, "Map", "Site A", false);

                Assert.Equal(0, new FileInfo(template).Length);
                // The output is a zip package and must hold exactly one slide XML part and at
                // least one entry under ppt/media.
                using (ZipArchive zip = ZipFile.OpenRead(output))
                {
                    var slides = zip.Entries.Where(e => e.FullName.StartsWith("ppt/slides/slide") && e.FullName.EndsWith(".xml")).ToList();
                    Assert.Single(slides);
                    Assert.Contains(zip.Entries, e => e.FullName.StartsWith("ppt/media/"));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ValidateFilePathRejectsAMissingFolderWithAMessage()
        {
            var presenter = new SendImageToPowerPointPresenter(null);
            string error;

            // A random folder name under the temp path does not exist; in the second call the
            // folder exists, and the file itself need not.
            Assert.False(presenter.ValidateFilePath(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "a.pptx"), out error));
            Assert.Contains("does not exist", error);
            Assert.True(presenter.ValidateFilePath(Path.Combine(Path.GetTempPath(), "a.pptx"), out error));
        }
    }
}

/*
 * Presenter for the plot view that renders plots from a PlotExportSettings object into image files
 * and, through a temporary EMF export, into a PowerPoint file. ExportImages has three layouts: one
 * plot at full resolution, one file per plot, or pages that tile several plots in a grid with
 * margins. For EMF output, drawing goes into a Metafile recorded to disk, while raster formats
 * draw into a Bitmap and save it. ExportToPowerPoint points the same settings at a temporary
 * folder, calls ExportImages without prompts, and turns each file found there into a slide.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule
{
    public class PlotViewPresenter : Presenter<IPlotView>
    {
        protected override void OnProjectClosed()
        {
            this.CloseView();
        }

        protected override void CloseView()
        {
            this.View.Close();
        }

        public void ExportImages(PlotExportSettings settings)
        {
            // This short overload always shows the overwrite and open-folder prompts.
            ExportImages(settings, true);
        }

        public void ExportImages(PlotExportSettings settings, bool showPrompts)
        {
            // The folder offered to the user at the end: settings.Path itself in the multi-plot
            // branches, its parent directory for a single plot.
            string openImageFolder = null;
            // Only Plots[0] is drawn, filling the whole Resolution rectangle; raster output is
            // saved to settings.Path as a file, while EMF output goes to Image.emf combined under
            // settings.Path.
            if (settings.SinglePlot)
            {
                Bitmap img = new Bitmap(settings.Resolution.Width, settings.Resolution.Height);
                Rectangle r = new Rectangle(0, 0, settings.Resolution.Width, settings.Resolution.Height);
                string emfPath = Path.Combine(settings.Path, "Image.emf");
                using (Graphics g = Graphics.FromImage(img))
                {
                    // The bitmap's Graphics only supplies a reference device context; drawing
                    // through g2 is recorded into the metafile file instead of the bitmap.
                    if (settings.ImageFormat == ImageFormat.Emf)
                    {
                        using (Metafile metafile = new Metafile(emfPath, g.GetHdc(), r, MetafileFrameUnit.Pixel))
                        {
                            using (Graphics g2 = Graphics.FromImage(metafile))
                            {
                                settings.Plots[0].Draw(g2, r);
                            }
                        }
                    }
                    else
                    {
                        settings.Plots[0].Draw(g, r);
                        img.Save(settings.Path, settings.ImageFormat);
                    }
                }
                openImageFolder = Path.GetDirectoryName(settings.Path);
            }
            else
            {
                openImageFolder = settings.Path;
                if (settings.SinglePlotPerImage == true)
                {
                    if (showPrompts)
                    {
                        // This loop only checks whether any target name already exists: at the
                        // first existing file it asks once, Yes skips the remaining checks and
                        // overwrites, and No abandons the whole export before anything is written.
                        int totalImages = 1;
                        foreach (Plot ignored in settings.Plots)
                        {
                            // A name is the Figure resource, a space, a five-digit number and the
                            // format name; for example, plot 7 gets the number 00007.
                            string fileName = string.Format("{0} {1}.{2}", Resources.Figure, totalImages.ToString().PadLeft(5, '0'), settings.ImageFormat);
                            fileName = Path.Combine(settings.Path, fileName);
                            if (File.Exists(fileName))
                            {
                                if (Messaging.ShowYesNoMessage(Resources.PromptToOverwriteFiles, false) == DialogResult.Yes)
                                {
                                    break;
                                }
                                return;
                            }
                            totalImages++;
                        }
                    }
                    int figureIdx = 1;
                    foreach (Plot plot in settings.Plots)
                    {
                        string fileName = string.Format("{0} {1}.{2}", Resources.Figure, figureIdx.ToString().PadLeft(5, '0'), settings.ImageFormat);
                        fileName = Path.Combine(settings.Path, fileName);
                        Bitmap img = new Bitmap(settings.Resolution.Width, settings.Resolution.Height);
                        Rectangle r = new Rectangle(0, 0, settings.Resolution.Width, settings.Resolution.Height);
                        using (Graphics g = Graphics.FromImage(img))
                        {
                            if (settings.ImageFormat == ImageFormat.Emf)
                            {
                                using (Metafile metafile = new Metafile(fileName, g.GetHdc(), r, MetafileFrameUnit.Pixel))
                                {
                                    using (Graphics g2 = Graphics.FromImage(metafile))
                                    {
                                        plot.Draw(g2, r);
                                    }
                                }
                            }
                            else
                            {
                                plot.Draw(g, r);
                                img.Save(fileName, settings.ImageFormat);
                            }
                        }
                        // Released for each plot, so only one bitmap is alive at a time.
                        img.Dispose();
                        figureIdx++;
                    }
                }
                else
                {
                    // Counts plots drawn so far across all pages and is never reset, so each page
                    // starts with the next undrawn plot and the last page can leave cells empty.
                    int plotsInImage = 0;
                    // Grid cells per page; for a 2 by 2 layout and 5 plots, plotsPerImage is 4 and
                    // totalImages is ceiling(5/4) = 2.
                    int plotsPerImage = settings.PageLayout.Width * settings.PageLayout.Height;
                    int totalImages = Convert.ToInt32(Math.Ceiling(settings.Plots.Count / Convert.ToDouble(plotsPerImage)));

                    string imageNumber = string.Empty;
                    if (showPrompts)
                    {
                        // The same once-only overwrite check as the per-plot branch, but over page
                        // file names.
                        for (int i = 0; i < totalImages; ++i)
                        {
                            imageNumber = (i + 1).ToString().PadLeft(5, '0');
                            string fileName = string.Format("{0} {1}.{2}", Resources.Page, imageNumber, settings.ImageFormat);
                            fileName = Path.Combine(settings.Path, fileName);
                            if (File.Exists(fileName))
                            {
                                if (Messaging.ShowYesNoMessage(Resources.PromptToOverwriteFiles, false) == DialogResult.Yes)
                                {
                                    break;
                                }
                                return;
                            }
                        }
                    }
                    for (int img = 0; img < totalImages; ++img)
                    {
                        imageNumber = (img + 1).ToString().PadLeft(5, '0');
                        string fileName = string.Format("{0} {1}.{2}", Resources.Page, imageNumber, settings.ImageFormat);
                        fileName = Path.Combine(settings.Path, fileName);
                        Rectangle fullPage = new Rectangle(0, 0, settings.ResolutionWithMargins.Width, settings.ResolutionWithMargins.Height);
                        // Cell size comes from Resolution, and each margin is half the extra size
                        // of ResolutionWithMargins, which centers the grid; for example, 1200x800
                        // inside 1300x900 with a 2 by 2 layout gives 600x400 cells and 50-pixel
                        // margins.
                        float plotWidth = settings.Resolution.Width / settings.PageLayout.Width;
                        float plotHeight = settings.Resolution.Height / settings.PageLayout.Height;
                        float horizontalMargin = (settings.ResolutionWithMargins.Width - settings.Resolution.Width) / 2f;
                        float verticalMargin = (settings.ResolutionWithMargins.Height - settings.Resolution.Height) / 2f;

                        Bitmap imgToSave = new Bitmap(fullPage.Width, fullPage.Height);
                        using (Graphics g = Graphics.FromImage(imgToSave))
                        {
                            if (settings.ImageFormat == ImageFormat.Emf)
                            {
                                using (Metafile metafile = new Metafile(fileName, g.GetHdc(), fullPage, MetafileFrameUnit.Pixel))
                                {
                                    using (Graphics g2 = Graphics.FromImage(metafile))
                                    {
                                        for (int row = 0; row < settings.PageLayout.Height; ++row)
                                        {
                                            // The extra plotsInImage check stops filling when the
                                            // plots run out partway through a page.
                                            for (int col = 0; col < settings.PageLayout.Width && plotsInImage < settings.Plots.Count; ++col)
                                            {
                                                // The cell at this column and row, offset by the
                                                // margins; in that example, row 1, column 1 starts
                                                // at (650, 450).
                                                RectangleF box = new RectangleF(horizontalMargin + (plotWidth * col),
                                                verticalMargin + (plotHeight * row), plotWidth, plotHeight);
                                                settings.Plots[plotsInImage].Draw(g2, box);
                                                plotsInImage++;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Raster pages get a white background first, so margins and empty
                                // cells are not left transparent.
                                g.FillRectangle(Brushes.White, 0, 0, settings.ResolutionWithMargins.Width, settings.ResolutionWithMargins.Height);
                                for (int row = 0; row < settings.PageLayout.Height; ++row)
                                {
                                    for (int col = 0; col < settings.PageLayout.Width && plotsInImage < settings.Plots.Count; ++col)
                                    {
                                        RectangleF box = new RectangleF(horizontalMargin + (plotWidth * col),
                                            verticalMargin + (plotHeight * row), plotWidth, plotHeight);
                                        settings.Plots[plotsInImage].Draw(g, box);
                                        plotsInImage++;
                                    }
                                }
                                imgToSave.Save(fileName, settings.ImageFormat);
                            }
                        }
                    }
                }
            }
            // Records the export with the image format's name, prefixed by a dot, as custom usage
            // data.
            Dictionary<string, string> customData = new Dictionary<string, string>
            {
                ["Format"] = string.Format(".{0}", settings.ImageFormat)
            };
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.Plot, "Export", customData);
            // Reached after every completed branch; the returns in the overwrite prompts skip it,
            // and with showPrompts false the folder is never opened.
            if (showPrompts && Messaging.ShowYesNoMessage(Resources.PromptToOpenExportFolder, false) == DialogResult.Yes)
            {
                System.Diagnostics.Process.Start(openImageFolder);
            }
        }

        public void ExportToPowerPoint(PlotExportSettings settings)
        {
            // The caller's template and target paths are saved before settings is changed, because
            // ExportImages writes to settings.Path.
            string templatePath = settings.TemplatePath;
            string destinationPath = settings.Path;
            // settings is changed in place and keeps the temporary folder and EMF format after
            // this method returns.
            settings.Path = Path.Combine(FilesAndFolders.TemporaryFolderPath, "PlotEmf");
            settings.ImageFormat = ImageFormat.Emf;

            try
            {
                Directory.CreateDirectory(settings.Path);

                // With prompts off, nothing asks about overwriting or opens the folder; each file
                // then in the folder becomes one slide, described by its file name without
                // extension.
                ExportImages(settings, false);
                var imgFiles = Directory.EnumerateFiles(settings.Path);
                var slides = new System.Collections.Generic.List<PrintReady.Slide>();
                foreach (string s in imgFiles)
                {
                    var image = new PrintReady.Image {ImageDesc = Path.GetFileNameWithoutExtension(s), ImagePath = s};
                    var slide = new PrintReady.Slide{Image = image};
                    slides.Add(slide);
                }

                // The template is copied over any existing destination file, and the report is
                // built into that copy.
                File.Copy(templatePath, destinationPath, true);
                CoreServices.Reports.CreatePowerPointReport(destinationPath, slides.ToArray(), true);
                
                Dictionary<string, string> data = new Dictionary<string, string>
                {
                    ["Format"] = Path.GetExtension(destinationPath) ?? ""
                };
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.Plot, "Export", data);
                
                // Opens the finished presentation with its associated application.
                System.Diagnostics.Process.Start(destinationPath);
            }
            finally
            {
                // Runs even when the export or report creation throws, removing the temporary
                // folder and all its files.
                Directory.Delete(settings.Path, true);
            }
        }
    }
}

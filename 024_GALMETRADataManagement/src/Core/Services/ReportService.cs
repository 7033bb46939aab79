using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using PrintReady;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Creates PowerPoint output through PrintReady and reports each finished file through
    /// OfficeReportCreated.
    /// </summary>
    public class ReportService : IReportService
    {
        #region Public Events

        /// <summary>
        /// Occurs when MS Office report is created.
        /// </summary>
        public event EventHandler OfficeReportCreated;
        #endregion

        #region Public Methods

        public void FireOfficeReportCreated()
        {
            // Raises the event with no file details; subscribers must read any state they need
            // themselves.
            if (this.OfficeReportCreated != null)
                this.OfficeReportCreated(this, new EventArgs());
        }

        /// <summary>
        /// Asks for the Report Editor to be changed.
        /// </summary>
        /// <param name="reportEditor">The report editor being launched.</param>
        public void AddReportEditorControls(IReportEditor reportEditor)
        {
            // Subscribers add their controls to the editor held in the event args.
            if (this.ReportEditorLaunching != null)
                this.ReportEditorLaunching(this,new ReportEditorLaunchingEventArgs(reportEditor));
        }

        /// <summary>
        /// Creates PowerPoint report and launches it
        /// </summary>
        /// <param name="filePath">path to save file</param>
        /// <param name="slides">number of slides created</param>
        /// <param name="portraitOrientation">report orientation</param>
        public void CreatePowerPointReport(string filePath, Slide[] slides, bool portraitOrientation)
        {
            PowerPointPrintReady ppr = new PowerPointPrintReady();
            ppr.AddSlides(filePath, slides, portraitOrientation);
            // The event fires only if AddSlides returns without throwing.
            if (this.OfficeReportCreated != null)
                this.OfficeReportCreated(this, new EventArgs());
        }

        /// <summary>
        /// Creates PowerPoint template with tags, image tags and name
        /// </summary>
        /// <param name="filePath">path to save file</param>
        /// <param name="queryTags">list contains name of query tags</param>
        /// <param name="imageTags">list contains name of image tags</param>
        /// <param name="name">name of the report</param>
        public void CreatePowerPointTemplate(string filePath, List<string> queryTags, List<string> imageTags, string name)
        {

            PowerPointPrintReady ppr = new PowerPointPrintReady();
            ppr.AddTags(filePath, queryTags, imageTags, name);
            if (this.OfficeReportCreated != null)
                this.OfficeReportCreated(this, new EventArgs());
        }

        /// <summary>
        /// Prints results coming from Queries to PowerPoint template
        /// </summary>
        /// <param name="templateFilePath">template FileName</param>
        /// <param name="outputFileName">path to which file should be saved</param>
        /// <param name="queryResult">query results that needs to be printed</param>
        /// <param name="queryRecord">query</param>
        /// <exception cref="ApplicationException">When a file in use error.</exception>
        public void PrintQueryToPowerPoint(string templateFilePath, string outputFileName, DataTable queryResult, IQueryRecord queryRecord)
        {
            try
            {
                PowerPointPrintReady ppr = new PowerPointPrintReady();
                Slide[] slides = null;

                slides = GetSlidesFromQuery(queryResult, queryRecord);

                // The template is copied and overwritten into the output file, so the template
                // itself is never written to. An IOException here, such as an output file held
                // open, is rethrown below.
                File.Copy(templateFilePath, outputFileName, true);
                // Slides go into the copy, in portrait orientation every time.
                ppr.AddSlides(outputFileName, slides, true);
                
                // The file opens in its associated application; the returned process is not used.
                Process process = Process.Start(outputFileName);

                if (this.OfficeReportCreated != null)
                    this.OfficeReportCreated(this, new EventArgs());
            }
            catch (IOException ex)
            {
                Logger.LogException(ex);
                // Every IOException is reported with the template path, even when the output file
                // caused it.
                throw new ApplicationException(string.Format(GALMETRA.DataManagement.Core.Properties.Resources.FileInUseError, templateFilePath));
            }
        }

        /// <summary>
        /// Occurs when the report editor is launching.
        /// </summary>
        public event EventHandler<ReportEditorLaunchingEventArgs> ReportEditorLaunching;
        #endregion

        #region Private Methods

        /// <summary>
        /// Extracts results from DataTable 
        /// </summary>
        /// <param name="queryResults">result set that needs to be printed</param>
        /// <param name="queryRecord">Query</param>
        /// <returns>number of slides to be created</returns>
        private Slide[] GetSlidesFromQuery(DataTable queryResults, IQueryRecord queryRecord)
        {
            Slide[] slides = null;
            // With no columns the method returns null, and that null is passed on to AddSlides.
            if (queryResults.Columns.Count == 0)
                return slides;

            // One slide per row, with the slots filled in row order.
            slides = new Slide[queryResults.Rows.Count];
            int currentIndex = 0;
            foreach (DataRow row in queryResults.Rows)
            {
                //if value's type is image, return the image, plain text otherwise
                List<Placeholder> textPlaceHolders = new List<Placeholder>();
                List<ImagePlaceholder> imagePlaceHolders = new List<ImagePlaceholder>();
                // Only display fields become placeholders, looked up by alias. An alias with no
                // matching result column makes the indexer return null, and DataType then throws.
                foreach (DataRow field in queryRecord.Design.DisplayFields.Rows)
                {
                    string fieldname = field["Alias"].ToString();
                    Type cellType = queryResults.Columns[fieldname].DataType;

                    // For a byte[] column the image must come from a matching "Image_" + alias
                    // column, such as "Image_Photo" for the alias "Photo".
                    if (cellType == typeof(byte[]))
                    {
                        try
                        {
                            string imageName = "#" + fieldname + "#";
                            // A missing column throws and is wrapped below; a null or non-Bitmap
                            // value gets the stock no-image picture.
                            Bitmap warp = (row["Image_" + fieldname] as Bitmap);
                            if(warp == null)
                                warp = DataManagement.Core.Properties.Resources.NoImageAvailable;
                            imagePlaceHolders.Add(new ImagePlaceholder
                            {
                                Name = imageName,
                                Image = warp
                            });
                        }
                        catch (Exception ex)
                        {
                            throw new InvalidOperationException("The method GetSlidesFromQuery expects that for each column typed byte[] it must have a respective bitmap column typed.", ex);
                        }
                    }
                    else if (cellType != typeof(Bitmap))
                    {
                        // Placeholders are written as the alias between hash marks, for example
                        // "#Depth#".
                        string fieldName = "#" + fieldname + "#";
                        // DataRow returns DBNull, not null, for empty cells, so those become an
                        // empty string.
                        string fieldValue = row[fieldname] == null ? null : row[fieldname].ToString();
                        textPlaceHolders.Add(new Placeholder
                        {
                            Name = fieldName,
                            Value = fieldValue
                        });
                    }
                }
                Slide slide = new Slide
                {
                    Placeholders = textPlaceHolders.ToArray(),
                    ImagePlaceholders = imagePlaceHolders.ToArray()
                };
                slides[currentIndex++] = slide;
            }
            return slides;
        }
        #endregion
    }
}

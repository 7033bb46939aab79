/*
 * Builds well profile exports for stations, either as a PowerPoint deck made from a template file
 * or as standalone image files. Export chooses the path. For PowerPoint it reads the query name
 * stored in the template: with no name it makes slides from the chosen station or group, and
 * otherwise from the rows that saved query returns for the group. Both slide builders have the
 * image creator draw one or more profile images per station into the temporary folder. Each slide
 * then gets placeholder text and per-station data tables. The data tables come from the
 * tag-to-table mappings, so LoadDataTableMappingsFromTemplate must run before Export for any
 * tables to reach the slides.
 */
using PrintReady;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using static GALMETRA.DataManagement.Core.Services.CoreServices;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.WellProfileModule.Properties;
using GALMETRA.DataManagement.WellProfileModule.Views.PrintReportToPowePoint;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfileModule.Views
{
    using Resources = GALMETRA.DataManagement.WellProfileModule.Properties.Resources;

    public class ExportWellProfileViewPresenter
    {
        /// <summary>
        /// Folder holding the PowerPoint templates; Export joins it with the chosen template name
        /// and GetTemplateFiles lists it.
        /// </summary>
        private readonly string m_templatesPath;
        private IBHLPImageCreator m_imageCreator;
        /// <summary>
        /// Two columns: the template tag with its '#' characters removed, and the matched station
        /// Table object. The second cell stays empty when no station table matches the tag.
        /// </summary>
        private DataTable m_dataTableMappings;
        /// <summary>
        /// Alias given to the station ID column that GetQueryResult forces into every query;
        /// GetSlidesFromQuery keeps this column typed as int and leaves it out of the placeholders.
        /// </summary>
        private const string StationIdFieldName = "StationId";
        /// <summary>
        /// The slides' profile pictures are metafiles; Mono's GDI+ records none (it writes an empty
        /// .emf), so there they are bitmaps (PNG).
        /// </summary>
        private static readonly string SlideImageExtension = Type.GetType("Mono.Runtime") == null ? ".emf" : ".png";
        /// <summary>
        /// Filled once in the constructor and never refreshed, so template tables added later are
        /// not offered for tag matching.
        /// </summary>
        private List<GALMETRA.DataManagement.Data.Table> m_stationTables = new List<GALMETRA.DataManagement.Data.Table>();
        public DataTable DataTableMappings => m_dataTableMappings;
        public List<GALMETRA.DataManagement.Data.Table> StationTables => m_stationTables;
        public string TemplatesFolder => m_templatesPath;

        /// <summary>
        /// Only station-related tables that are both visible and exposed become candidates for tag
        /// mapping; the mappings table starts with its two columns and no rows.
        /// </summary>
        public ExportWellProfileViewPresenter(string templatesPath, IBHLPImageCreator imageCreator)
        {
            m_templatesPath = templatesPath;
            m_imageCreator = imageCreator;
            m_dataTableMappings = new DataTable();
            m_dataTableMappings.Columns.Add("Template tag");
            m_dataTableMappings.Columns.Add("Station data table");
            foreach (GALMETRA.DataManagement.Data.Table table in  BaseServices.TemplateService.Template.Tables)
            {
                if (table.IsStationRelatedTable() && table.Visible && table.Exposed)
                {
                    m_stationTables.Add(table);
                }
            }            
        }

        /// <summary>
        /// The PowerPoint path overwrites OutputPath with a copy of the template, appends the
        /// slides, opens the result and fires OfficeReportCreated. Image exports treat OutputPath
        /// as a directory for a group and as a file for a single station. Only IOException is
        /// turned into the friendlier ApplicationException that names the template; any other
        /// exception reaches the caller unchanged.
        /// </summary>
        public void Export(WellProfileExportOptions exportOptions)
        {
            string templateFile = Path.Combine(m_templatesPath, exportOptions.TemplateName);
            try
            {
                if (exportOptions.ExportType == ExportType.PowerPoint)
                {
                    PowerPointPrintReady ppr = new PowerPointPrintReady();
                    string queryName = ppr.GetQueryname(templateFile);
                    Slide[] slides = null;
                    // An empty query name means the template carries no query, so slides come from
                    // the selected station or group instead.
                    if (queryName == string.Empty)
                    {
                        slides = GetSlidesFromCurrentStationGroup(exportOptions);
                    }
                    else
                    {
                        slides = GetSlidesFromQuery(queryName, exportOptions);
                    }
                    // Copying with overwrite replaces any earlier report at the same path; an
                    // output file held open elsewhere raises the IOException handled below.
                    File.Copy(templateFile, exportOptions.OutputPath, true);
                    ppr.AddSlides(exportOptions.OutputPath, slides, true);
                    Process.Start(exportOptions.OutputPath);
                    CoreServices.FireEvent(this, "OfficeReportCreated");
                }
                else
                {
                    List<string> images = ExportImages(exportOptions);
                    if (!exportOptions.PrintSingleStation)
                    {
                        // A group export wrote its images into OutputPath as a directory, so that
                        // folder is what gets opened.
                        Process.Start(exportOptions.OutputPath);
                    }
                    else if (images.Count == 1)
                    {
                        // A single station with one page opens that image directly; several pages
                        // open the folder that holds them.
                        Process.Start(images[0]);
                    }
                    else
                    {
                        Process.Start(Path.GetDirectoryName(exportOptions.OutputPath));
                    }
                }
            }
            catch (IOException ex)
            {
                Logger.LogException(ex);
                // throw a more readable exception -> already in use by another process
                throw new ApplicationException(string.Format(Resources.FileInUsedError, exportOptions.TemplateName));
            }
        }

        /// <summary>
        /// Creates a fresh PowerPointPrintReady each time and returns the query name stored in the
        /// template file.
        /// </summary>
        public string TemplateQuery(string templateFile)
        {
            PowerPointPrintReady ppr = new PowerPointPrintReady();
            return ppr.GetQueryname(templateFile);
        }

        public bool QueryExists(string queryName)
        {
            return BaseServices.Queries.QueryNameExists(queryName);
        }

        /// <summary>
        /// Counts the stations an export would produce slides for, so it follows the same rule as
        /// Export: group members when the template has no query, otherwise the rows of the query
        /// restricted to the group. The query record's design is modified in place, just as it is
        /// during an export.
        /// </summary>
        public int GetStationCount(string templatePath, IStationGroup stationGroup)
        {
            try
            {
                PowerPointPrintReady ppr = new PowerPointPrintReady();
                string queryName = ppr.GetQueryname(templatePath);
                // no query associated, stations from selected group will be used
                if (string.IsNullOrWhiteSpace(queryName))
                {
                    return BaseServices.Stations.GetGroupStations(stationGroup, false).Count;
                }
                else
                {
                    IQueryRecord query = GetQuery(queryName);
                    query.Design.SourceCondition = "Station_Groups";
                    query.Design.SourceConditionStationGroup = stationGroup;
                    // Coordinates are not converted here because only the row count is used.
                    DataTable dtResult = GetQueryResult(query, false);
                    return dtResult.Rows != null ? dtResult.Rows.Count : 0;
                }
            }
            catch (IOException ex)
            {
                Logger.LogException(ex);
                // throw a more readable exception -> already in use by another process
                throw new ApplicationException(string.Format(Resources.FileInUsedError, templatePath));
            }
        }

        /// <summary>
        /// A template folder that cannot be read is logged and shows up as an empty template list
        /// rather than as an error.
        /// </summary>
        public string[] GetTemplateFiles()
        {
            try
            {
                return FilesAndFolders.GetPowerPointTemplates(m_templatesPath);
            }
            catch (IOException ex)
            {
                Logger.LogException(ex);
                return new string[0];
            }
        }

        public IStationGroup[] GetStationGroups()
        {
            return BaseServices.Stations.GetAllStationGroups(true).ToArray();
        }

        public IStationGroup GetSelectedStationGroup()
        {
            return BaseServices.Stations.ActiveStationGroup;
        }

        public IStation[] GetStations(IStationGroup stationGroup)
        {
            return BaseServices.Stations.GetGroupStations(stationGroup, false).ToArray();
        }

        public IStation GetSelectedStation()
        {
            return BaseServices.Stations.ActiveStation;
        }

        /// <summary>
        /// Rebuilds the tag mappings from the template's data tags. Example: the tag "#Lithology#"
        /// becomes "Lithology" and is matched case-insensitively against each station table's alias
        /// and then its name, and the first matching table wins. A tag with no match still gets a
        /// row, with an empty table cell. Every exception is logged and swallowed, which keeps any
        /// rows already added.
        /// </summary>
        public void LoadDataTableMappingsFromTemplate(string templatePath)
        {
            try
            {
                // Clearing first means an empty template or a failed read leaves no stale mappings
                // from the previous template.
                m_dataTableMappings.Rows.Clear();
                string[] dataTags = PowerPointPrintReady.GetDataTags(templatePath);

                if (dataTags.Length == 0)
                {
                    return;
                }

                foreach (string dataTag in dataTags)
                {
                    DataRow row = m_dataTableMappings.NewRow();

                    // remove # from tag name
                    string formattedTag = dataTag.Replace("#", "");

                    row[0] = formattedTag;
                    foreach (GALMETRA.DataManagement.Data.Table item in m_stationTables)
                    {
                        if (item.Alias.Equals(formattedTag, StringComparison.CurrentCultureIgnoreCase) ||
                            item.Name.Equals(formattedTag, StringComparison.CurrentCultureIgnoreCase))
                        {
                            row[1] = item;
                            break;
                        }
                    }
                    m_dataTableMappings.Rows.Add(row);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Builds one slide per image page for the single chosen station, or for each station in
        /// the group. The result is an empty array when no data or project collection is loaded.
        /// </summary>
        private Slide[] GetSlidesFromCurrentStationGroup(WellProfileExportOptions exportOptions)
        {
            if (CoreServices.Data == null || CoreServices.Data.Projects == null)
            {
                return new Slide[] { };
            }
            List<IStation> stations = new List<IStation>();
            // Starts at the specified depth and is replaced by the group's maximum only for a
            // group export with UseStationGroupMaxDepth set.
            double maxDepth = exportOptions.SpecifiedMaxDepth;

            // export single station
            if (exportOptions.PrintSingleStation)
            {
                // X and Y are converted on a copy, so the caller's station keeps its own and a
                // second export with the same options converts the same coordinates.
                IStation station = ((Station)exportOptions.Station).Clone();
                if (station.X.HasValue && station.Y.HasValue)
                {
                    // convert longitude/latitude to current projection
                    CoreServices.Projection.ConvertLatLongToProjectCoordinateSystem(station.X.Value, station.Y.Value, out double longitude, out double latitude
                        , KnownFields.Station.X.GetDecimalPlaces(), KnownFields.Station.Y.GetDecimalPlaces());
                    station.X = longitude;
                    station.Y = latitude;
                }
                stations.Add(station);
            }
            // export stations from a group
            else
            {
                stations = BaseServices.Stations.GetGroupStations(exportOptions.StationGroup, true);

                // use station group max depth
                if (exportOptions.UseStationGroupMaxDepth)
                {
                    maxDepth = m_imageCreator.GetWellProfileMaxDepth(exportOptions.StationGroup);
                }
            }

            List<Slide> slides = new List<Slide>();
            foreach (IStation station in stations)
            {
                // Example: station 42 gives "42.emf" on .NET or "42.png" on Mono in the temporary
                // folder, so repeat exports reuse and overwrite the same file names.
                string imagePath = Path.Combine(FilesAndFolders.TemporaryFolderPath, station.Id + SlideImageExtension);

                // create images from stations
                List<string> imagePaths = new List<string>();

                // images by depth
                if (exportOptions.UseDepthPerPage)
                {
                    // use specified max depth
                    if (exportOptions.UseSpecifiedMaxDepth)
                    {
                        imagePaths = m_imageCreator.CreateImages(imagePath, station.Id, exportOptions.DepthPerPage, exportOptions.SpecifiedMaxDepth);
                    }
                    else if (exportOptions.UseStationGroupMaxDepth)
                    {
                        // For a single station maxDepth was never replaced, so this branch then
                        // passes SpecifiedMaxDepth.
                        imagePaths = m_imageCreator.CreateImages(imagePath, station.Id, exportOptions.DepthPerPage, maxDepth);
                    }
                    else
                    {
                        imagePaths = m_imageCreator.CreateImages(imagePath, station.Id, exportOptions.DepthPerPage);
                    }
                }
                else   // one images per station
                {
                    // Without paging the path is known before drawing, so CreateImage's own result
                    // is not needed.
                    imagePaths.Add(imagePath);
                    // use specified max depth
                    if (exportOptions.UseSpecifiedMaxDepth)
                    {
                        m_imageCreator.CreateImage(imagePath, station.Id, exportOptions.SpecifiedMaxDepth);
                    }
                    else if (exportOptions.UseStationGroupMaxDepth)
                    {
                        m_imageCreator.CreateImage(imagePath, station.Id, maxDepth);
                    }
                    else
                    {
                        m_imageCreator.CreateImage(imagePath, station.Id);
                    }
                }

                string stationCaption = station.Name;
                foreach (var path in imagePaths)
                {
                    PrintReady.Image imagePowerPoint = new PrintReady.Image();
                    imagePowerPoint.ImageDesc = station.Id.ToString();
                    imagePowerPoint.ImagePath = path;

                    // A single page keeps the plain station name. With three pages, the second
                    // slide reads "Name (2 of 3)", its position taken from IndexOf in the page
                    // list.
                    if (imagePaths.Count > 1)
                    {
                        stationCaption = string.Format("{0} ({1} of {2})", station.Name, imagePaths.IndexOf(path) + 1, imagePaths.Count);
                    }
                    Placeholder[] placeholders = new Placeholder[] {
                    new Placeholder{ Name =  "#STATIONNAME#", Value = stationCaption },
                    new Placeholder{ Name =  "#XT#", Value = KnownFields.Station.X.FormatValue(station.X) },
                    new Placeholder{ Name =  "#YT#", Value =  KnownFields.Station.X.FormatValue(station.Y) },
                    new Placeholder{ Name =  "#ELEVATIONT#", Value =  KnownFields.Station.X.FormatValue(station.Elevation) },
                    new Placeholder { Name = "#TOCT#", Value  = KnownFields.Station.X.FormatValue(station.Toc)}
                    };
                    Slide slide = new Slide
                    {
                        Image = imagePowerPoint,
                        Placeholders = placeholders
                    };

                    // The data tables are rebuilt for every page, so each page of a multi-page
                    // station carries the same tables.
                    FillSlideDataTables(slide, station.Id);

                    slides.Add(slide);
                }
            }

            return slides.ToArray();
        }

        /// <summary>
        /// Draws the image files for the single chosen station or for every station in the group
        /// and returns all the paths written. For a group, each file is named after the station:
        /// ".bmp" for Bitmap exports and ".emf" for anything else.
        /// </summary>
        private List<string> ExportImages(WellProfileExportOptions exportOptions)
        {
            List<IStation> stations = new List<IStation>();
            if (exportOptions.PrintSingleStation)
            {
                stations.Add(exportOptions.Station);
            }
            else
            {
                stations = BaseServices.Stations.GetGroupStations(exportOptions.StationGroup, true);
            }

            // When paging is off, -1 is passed in place of a page depth.
            double depthByPage = exportOptions.UseDepthPerPage ? exportOptions.DepthPerPage : -1;
            string imagePath = exportOptions.OutputPath;
            List<string> outputImages = new List<string>();

            // create images from stations
            foreach (IStation station in stations)
            {
                if (!exportOptions.PrintSingleStation)
                {
                    // when exporting a group, the output path is actually a directory
                    if (exportOptions.ExportType == ExportType.Bitmap)
                    {
                        imagePath = Path.Combine(exportOptions.OutputPath, station.Name + ".bmp");
                    }
                    else
                    {
                        imagePath = Path.Combine(exportOptions.OutputPath, station.Name + ".emf");
                    }
                }

                // by page / max depth
                if (exportOptions.UseSpecifiedMaxDepth)
                {
                    // A specified maximum depth wins. The group maximum applies only to group
                    // exports, so a single station with UseStationGroupMaxDepth falls to the
                    // overload without a depth.
                    outputImages.AddRange(m_imageCreator.CreateImages(imagePath, station.Id, depthByPage, exportOptions.SpecifiedMaxDepth));
                }
                else if (exportOptions.UseStationGroupMaxDepth && !exportOptions.PrintSingleStation)
                {
                    // This is recomputed for every station, but the group and therefore the value
                    // are the same each time.
                    double groupDepth = m_imageCreator.GetWellProfileMaxDepth(exportOptions.StationGroup);
                    outputImages.AddRange(m_imageCreator.CreateImages(imagePath, station.Id, depthByPage, groupDepth));
                }
                else
                {
                    outputImages.AddRange(m_imageCreator.CreateImages(imagePath, station.Id, depthByPage));
                }
            }
            return outputImages;
        }

        /// <summary>
        /// Attaches one DataTable per resolvable mapping row, holding the station's rows for that
        /// table. Columns are created untyped so that the formatted text values fit. Hidden or
        /// unexposed fields are dropped, and visible ones get their alias as caption. Station
        /// columns with no matching template field stay in the table with empty cells, because the
        /// rows start blank and only matched fields are filled.
        /// </summary>
        private void FillSlideDataTables(Slide slide, int stationId)
        {
            List<DataTable> dataTables = new List<DataTable>();
            foreach (DataRow row in m_dataTableMappings.Rows)
            {
                // The mapped table is looked up by the string form of the stored cell, and
                // mappings that resolve to no table add nothing.
                GALMETRA.DataManagement.Data.Table table = BaseServices.TemplateService.Template.GetTableByName(row[1].ToString());
                if (table != null)
                {
                    DataTable stationData = BaseServices.Stations.GetStationData(stationId, table);
                    DataTable newTable = new DataTable();

                    // Because we're trying to rearrange the columns order (DepthPage power point custom formatting), we need to pre-create columns
                    foreach (DataColumn col in stationData.Columns)
                    {
                        newTable.Columns.Add(col.ColumnName);
                    }
                    // Need empty rows to fill in later
                    foreach (DataRow row1 in stationData.Rows)
                    {
                        newTable.Rows.Add(newTable.NewRow());
                    }

                    // Wraps the tag back in '#' so it matches the template tag, for example
                    // "Lithology" becomes "#Lithology#".
                    newTable.TableName = "#" + row[0].ToString() + "#";
                    //  loop through all fields from the currently selected template, and use the alias since the station data is using original name
                    foreach (var field in table.Fields)
                    {
                        if (newTable.Columns.Contains(field.Name))
                        {
                            if (!field.Visible || !field.Exposed)
                            {
                                newTable.Columns.Remove(field.Name);
                                continue;
                            }

                            newTable.Columns[field.Name].Caption = field.Alias;
                            for (int i = 0; i < stationData.Rows.Count; i++)
                            {
                                newTable.Rows[i][field.Name] = field.FormatValue(stationData.Rows[i][field.Name]);
                            }

                        }
                    }

                    dataTables.Add(newTable);
                }
            }

            slide.Data = dataTables.ToArray();
        }

        /// <summary>
        /// Builds slides from the rows of the template's query, restricted to the chosen group,
        /// with one row giving one station. The result is null rather than empty when no data is
        /// loaded or the result has no columns. Each result column except StationId becomes a
        /// "#alias#" placeholder on that station's slides.
        /// </summary>
        private Slide[] GetSlidesFromQuery(string queryName, WellProfileExportOptions exportOptions)
        {
            if (CoreServices.Data == null || CoreServices.Data.Projects == null)
            {
                return null;
            }
            IQueryRecord query = GetQuery(queryName);
            query.Design.SourceCondition = "Station_Groups";
            query.Design.SourceConditionStationGroup = exportOptions.StationGroup;
            // The default call also converts X/Y columns to display coordinates.
            DataTable dtResult = GetQueryResult(query);
            // query results are using aliases so we need to convert the column names to table.fieldname.

            if (query.Design != null)
            {
                DataTable dtData = new DataTable();
                foreach (DataColumn column in dtResult.Columns)
                {
                    if (column.ColumnName.Equals(StationIdFieldName))
                    {
                        // Typed as int so that the (int) cast further down works on the copied ID.
                        dtData.Columns.Add(column.ColumnName, typeof(int));
                    }
                    else
                    {
                        dtData.Columns.Add(column.ColumnName);
                    }
                }

                foreach (DataRow row in dtResult.Rows)
                {
                    DataRow newRow = dtData.NewRow();
                    foreach (DataColumn column in dtResult.Columns)
                    {
                        if (column.ColumnName.Equals(StationIdFieldName))
                        {
                            newRow[StationIdFieldName] = row[StationIdFieldName];
                        }
                        else
                        {
                            string field = column.ColumnName;
                            string tableName = string.Empty;
                            string fieldName = string.Empty;
                            // Maps the result column alias back to its table and field so the
                            // value can be formatted by that field; a column that does not resolve
                            // stays DBNull and so prints as an empty string.
                            if (query.Design.GetInfoForAlias(field, out tableName, out fieldName))
                            {
                                GALMETRA.DataManagement.Data.Table table = BaseServices.TemplateService.GetTableByName(tableName);
                                if (table != null)
                                {
                                    GALMETRA.DataManagement.Data.Field tableField = table.GetFieldByName(fieldName);
                                    if (tableField != null)
                                    {
                                        newRow[column.ColumnName] = tableField.FormatValue(row[column]);
                                    }
                                }
                            }
                        }
                    }
                    dtData.Rows.Add(newRow);
                }
                // replace result with new DataTable using original name (tablename.fieldname)
                dtResult = dtData;
            }

            // A result with no columns yields null instead of an empty slide array.
            if (dtResult.Columns.Count == 0)
            {
                return null;
            }
            List<Slide> slides = new List<Slide>();
            double specifiedMaxDepth = exportOptions.SpecifiedMaxDepth;
            // The group maximum is computed once before the loop and shared by both the paged and
            // the single-image paths.
            if (exportOptions.UseStationGroupMaxDepth)
            {
                specifiedMaxDepth = m_imageCreator.GetWellProfileMaxDepth(exportOptions.StationGroup);
            }
            foreach (DataRow row in dtResult.Rows)
            {
                // Relies on StationId being present and non-null, which the select item forced in
                // by GetQueryResult provides.
                int stationId = (int)row[StationIdFieldName];
                string imagePath = Path.Combine(FilesAndFolders.TemporaryFolderPath, stationId + SlideImageExtension);

                // create images from stations
                List<string> imagePaths = new List<string>();

                // images by depth
                if (exportOptions.UseDepthPerPage)
                {
                    if (exportOptions.UseSpecifiedMaxDepth)
                    {
                        imagePaths = m_imageCreator.CreateImages(imagePath, stationId, exportOptions.DepthPerPage, exportOptions.SpecifiedMaxDepth);
                    }
                    else if (exportOptions.UseStationGroupMaxDepth)
                    {
                        imagePaths = m_imageCreator.CreateImages(imagePath, stationId, exportOptions.DepthPerPage, specifiedMaxDepth);
                    }
                    else
                    {
                        imagePaths = m_imageCreator.CreateImages(imagePath, stationId, exportOptions.DepthPerPage);
                    }
                }
                else   // one images by station
                {
                    imagePaths.Add(imagePath);
                    if (exportOptions.UseSpecifiedMaxDepth)
                    {
                        m_imageCreator.CreateImage(imagePath, stationId, exportOptions.SpecifiedMaxDepth);
                    }
                    else if (exportOptions.UseStationGroupMaxDepth)
                    {
                        m_imageCreator.CreateImage(imagePath, stationId, specifiedMaxDepth);
                    }
                    else
                    {
                        m_imageCreator.CreateImage(imagePath, stationId);
                    }
                }
                // Numbering restarts at 1 for each station. For the second of three pages, #PAGE#
                // is "2", #PAGECOUNT# is "3" and #PAGEXOFY# is "2 of 3".
                int pageNumber = 1;
                foreach (var path in imagePaths)
                {
                    PrintReady.Image imagePowerPoint = new PrintReady.Image();
                    imagePowerPoint.ImageDesc = stationId.ToString();
                    imagePowerPoint.ImagePath = path;

                    List<Placeholder> placeholders = new List<Placeholder>();
                    for (int i = 0; i < dtResult.Columns.Count; i++)
                    {
                        if (!dtResult.Columns[i].ColumnName.Equals(StationIdFieldName))
                        {
                            string tagName = "#" + dtResult.Columns[i].ColumnName + "#";
                            placeholders.Add(new Placeholder() { Name = tagName, Value = row[i].ToString() });
                        }
                    }
                    placeholders.Add(new Placeholder { Name = "#PAGE#", Value = pageNumber.ToString() });
                    placeholders.Add(new Placeholder { Name = "#PAGECOUNT#", Value = imagePaths.Count.ToString() });
                    placeholders.Add(new Placeholder { Name = "#PAGEXOFY#", Value = string.Format("{0} of {1}", pageNumber, imagePaths.Count) });
                    Slide slide = new Slide
                    {
                        Image = imagePowerPoint,
                        Placeholders = placeholders.ToArray()
                    };

                    FillSlideDataTables(slide, stationId);
                    slides.Add(slide);
                    pageNumber++;
                }
            }
            return slides.ToArray();
        }

        private IQueryRecord GetQuery(string queryName)
        {
            // First throws InvalidOperationException when no query has exactly this case-sensitive
            // name; QueryExists can be used to check beforehand.
            return BaseServices.Queries.GetQueriesList().Where(q => q.Name == queryName).First();
        }

        /// <summary>
        /// Adds a StationId select item and a "[station].[id]" display field aliased StationId to
        /// the record's design in place. It then rebuilds the query XML and executes it. A null
        /// query gives an empty table, and convertXY controls whether X/Y are projected to display
        /// coordinates.
        /// </summary>
        private DataTable GetQueryResult(IQueryRecord query, bool convertXY = true)
        {
            DataTable dtResult = new DataTable();
            if (query == null)
            {
                return dtResult;
            }
            // force retrieving StationId
            query.Design.SelectItems.Add(new GALMETRA.DataManagement.Core.QuerySelectItem(StationIdFieldName, "station", "ID"));
            var display = query.Design.DisplayFields.NewRow();
            display["Expression"] = "[station].[id]";
            display["Alias"] = StationIdFieldName;
            query.Design.DisplayFields.Rows.Add(display);
            // AcceptChanges commits the new display row before the XML is rebuilt from the design.
            query.Design.DisplayFields.AcceptChanges();

            query.Design.RebuildXML(CoreServices.QueryExecuter);
            dtResult = BaseServices.Queries.ExecuteQuery(query);
            if (convertXY)
            {
                CoreServices.Projection.ConvertToDisplayCoordForTable(dtResult, KnownFields.Station.X.GetDecimalPlaces(), KnownFields.Station.Y.GetDecimalPlaces());
            }
            return dtResult;
        }
    }
}

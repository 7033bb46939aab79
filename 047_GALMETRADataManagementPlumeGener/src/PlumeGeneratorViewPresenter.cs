/*
 * Runs a selected query, turns its X, Y, depth and value columns into interpolated 3D grids, and
 * writes them into a plume storage file under the project's Plumes folder, keeping per-query form
 * settings in an XML file beside it. OnViewReady runs the query once and wires two background
 * workers. UpdateXYMinMax runs the first worker, which projects the X and Y columns into project
 * coordinates, fills m_allCoords row by row and returns the XY range to the view. ProcessData
 * prepares the interpolator and the storage region, then starts the second worker, which writes a
 * point file for each date step (or one for all rows), interpolates it and appends the resulting
 * grid as a data cube. Both workers report progress on a 0 to 1000 scale through one handler, and
 * the data worker's completion handler saves or discards the storage and then releases it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.PlumeGeneratorModule.Properties;
using GALMETRA.Interpolation;

namespace GALMETRA.DataManagement.PlumeGeneratorModule
{
    using GALMETRA.Interpolation.Interpolators;

    /// <summary>
    /// Holds the query result, projected coordinates and open storage between calls, so OnViewReady
    /// must run before any other public member; the workers and their handlers read these fields
    /// rather than taking them as arguments.
    /// </summary>
    public class PlumeGeneratorViewPresenter : Presenter<IPlumeGeneratorView>
    {
        private const string Kriging = "Kriging";
        private const string InverseDistance = "Inverse distance";
        private const string ExtentName = "Region";
        /// <summary>
        /// Result of the view's query, read by both workers; the dated path sorts a copy, so this
        /// table keeps the row order it was returned in, which is the order m_allCoords follows in
        /// the static path.
        /// </summary>
        private DataTable m_queryResultsTable;
        /// <summary>
        /// One entry per row of the table last scanned, in that table's order, with projected
        /// coordinates and an Ignore flag; CreatePlumeTempFile looks entries up by row index, so
        /// the list must be rebuilt whenever the row order it serves changes.
        /// </summary>
        private List<Point2D> m_allCoords;

        private BackgroundWorker backgroundWorkerData;
        private BackgroundWorker backgroundWorkerMinMax;
        /// <summary>
        /// Type the cached m_interpolator was built for; UpdateInterpolator compares it with the
        /// view to decide whether to rebuild.
        /// </summary>
        private InterpolatorType m_interpolationType;

        private string m_plumeFolderPath;
        private string m_settingsFilePath;
        /// <summary>
        /// Temporary-folder path plus the project name, used as the prefix for every point file and
        /// interpolator working file; set by ProcessData.
        /// </summary>
        private string m_tempFilePathBase;
        private string m_plumeProjectFilePath;
        /// <summary>
        /// Number of Z locations of the interpolation grid; AddPlumeDataToNCFile writes exactly
        /// this many layers per cube.
        /// </summary>
        private int m_layerCount;
        /// <summary>
        /// Entity id returned by AddEntity in ProcessData, under which every data cube is added.
        /// </summary>
        private int m_entityID;
        /// <summary>
        /// Set by the data worker when any interpolated cell in any step is non-zero, and passed to
        /// ConfirmAndCloseForm.
        /// </summary>
        private bool m_nonZeroDataFound;

        /// <summary>
        /// Open storage from ProcessData until the data worker's completion handler, which releases
        /// it and sets it to null.
        /// </summary>
        private PlumeDataStorage m_plumeDataStorage;

        private Interpolator m_interpolator;

        /// <summary>
        /// False until OnViewReady has stored a query result.
        /// </summary>
        public bool QueryIsValid
        {
            get { return m_queryResultsTable != null; }
        }

        /// <summary>
        /// Must run before any other member, since it sets the folder paths, runs the query and
        /// creates the workers the other methods use.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();

            m_plumeFolderPath = Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "Plumes");
            m_settingsFilePath = Path.Combine(m_plumeFolderPath, "QuerySettings.xml");

            // Creates the folder on first use so the settings file and the storage file have a
            // place to go.
            if (!Directory.Exists(m_plumeFolderPath))
            {
                Directory.CreateDirectory(m_plumeFolderPath);
            }

            // The query runs only here; all later column lookups, ranges and point files use this
            // table.
            m_queryResultsTable = BaseServices.Queries.ExecuteQuery(View.Query);

            m_allCoords = new List<Point2D>();

            // Both workers allow progress and cancellation; when started from the UI thread, their
            // ProgressChanged and RunWorkerCompleted handlers run on that thread, so the handlers
            // can update the view directly.
            backgroundWorkerData = new BackgroundWorker();
            backgroundWorkerData.WorkerReportsProgress = true;
            backgroundWorkerData.WorkerSupportsCancellation = true;
            backgroundWorkerData.DoWork += BackgroundWorkerData_DoWork;
            backgroundWorkerData.ProgressChanged += backgroundWorker_ProgressChanged;
            backgroundWorkerData.RunWorkerCompleted += BackgroundWorkerData_WorkerCompleted;

            backgroundWorkerMinMax = new BackgroundWorker();
            backgroundWorkerMinMax.WorkerReportsProgress = true;
            backgroundWorkerMinMax.WorkerSupportsCancellation = true;
            backgroundWorkerMinMax.DoWork += backgroundWorkerMinMax_DoWork;
            backgroundWorkerMinMax.ProgressChanged += backgroundWorker_ProgressChanged;
            backgroundWorkerMinMax.RunWorkerCompleted += BackgroundWorkerMinMax_WorkerCompleted;
        }

        /// <summary>
        /// Prepares a new storage file at plumeProjectFilePath and starts the data worker; it
        /// returns before any data is written, and the outcome arrives in
        /// BackgroundWorkerData_WorkerCompleted.
        /// </summary>
        public void ProcessData(string plumeProjectFilePath)
        {
            m_plumeProjectFilePath = plumeProjectFilePath;
            // Must be set before UpdateInterpolator, which builds the interpolator's file paths
            // from this prefix.
            m_tempFilePathBase = Path.Combine(FilesAndFolders.TemporaryFolderPath, View.ProjectName);

            // Refreshes the interpolator's extent and node counts from the view so the grid
            // locations read below match the form.
            UpdateInterpolator();

            m_plumeDataStorage = new PlumeDataStorage();

            // A storage file that cannot be created stops the run before any region is added.
            if (!m_plumeDataStorage.CreateDataStorage(plumeProjectFilePath))
            {
                throw new InvalidOperationException();
            }

            double[] xLocations = m_interpolator.GetXLocations();
            double[] yLocations = m_interpolator.GetYLocations();
            double[] zLocations = m_interpolator.GetZLocations();

            // The number of Z locations fixes how many layers each later cube gets.
            m_layerCount = zLocations.Length;

            // Order is min X, max X, min Y, max Y, min Z, max Z, matching the count of 6 passed to
            // AddRegion.
            double[] extent = {
                View.MinX,
                View.MaxX,
                View.MinY,
                View.MaxY,
                View.MinZ,
                View.MaxZ
            };

            try
            {
                m_plumeDataStorage.AddRegion(
                    ExtentName, extent, 6,
                    xLocations, xLocations.Length,
                    yLocations, yLocations.Length);

                m_plumeDataStorage.AddElevations(ExtentName, zLocations);

                m_entityID = m_plumeDataStorage.AddEntity(ExtentName, "Concentration", View.ValueColumnAlias,
                    "Description");
            }
            catch
            {
                // If any setup call fails, the storage is released and cleared before the
                // exception leaves, so no half-built storage stays open and the worker is never
                // started.
                m_plumeDataStorage.Release();
                m_plumeDataStorage = null;
                throw;
            }

            // Arguments are the X, Y, Z, value and date column aliases plus the date granularity
            // as text; the worker reads them by position and parses the last with int.Parse. In
            // the static-date case the worker reuses m_allCoords from the min/max worker, so
            // UpdateXYMinMax must have completed on the same columns first.
            backgroundWorkerData.RunWorkerAsync(new string[]
            {
                View.XColumnAlias,
                View.YColumnAlias,
                View.ZColumnAlias,
                View.ValueColumnAlias,
                View.DateColumnAlias,
                View.DateGranularity.ToString()
            });
        }

        /// <summary>
        /// Starts the min/max worker on the view's X and Y columns; a BackgroundWorker throws
        /// InvalidOperationException if started while still busy, so this must not be called during
        /// a previous run.
        /// </summary>
        public void UpdateXYMinMax()
        {
            backgroundWorkerMinMax.RunWorkerAsync(new string[]
            {
                View.XColumnAlias,
                View.YColumnAlias
            });
        }

        /// <summary>
        /// Asks at most one worker to stop, the min/max worker first, and returns true if it found
        /// one running; cancellation takes effect only when that worker next checks
        /// CancellationPending, and the outcome is reported through its completion handler.
        /// </summary>
        public bool CancelBackgroundWorkers()
        {
            if (backgroundWorkerMinMax.IsBusy)
            {
                backgroundWorkerMinMax.CancelAsync();
                return true;
            }

            if (backgroundWorkerData.IsBusy)
            {
                backgroundWorkerData.CancelAsync();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Refreshes the interpolator first so the dialog edits an instance of the type currently
        /// chosen in the view.
        /// </summary>
        public void ShowSettingsDialog()
        {
            UpdateInterpolator();
            m_interpolator.ShowSettings(true);
        }

        /// <summary>
        /// Scans the Z column for its range; blank cells count as 0, so any blank pulls min to at
        /// most 0 and max to at least 0. With no rows, min stays double.MaxValue and max stays
        /// double.MinValue.
        /// </summary>
        public void UpdateZMinMax(out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;

            for (int i = 0; i < m_queryResultsTable.Rows.Count; i++)
            {
                double currentValue;
                if (String.IsNullOrEmpty(m_queryResultsTable.Rows[i][View.ZColumnAlias].ToString()))
                {
                    currentValue = 0;
                }
                else
                {
                    currentValue = Convert.ToDouble(m_queryResultsTable.Rows[i][View.ZColumnAlias]);
                }

                if (currentValue < min)
                {
                    min = currentValue;
                }
                
                if (currentValue > max)
                {
                    max = currentValue;
                }
            }
        }

        /// <summary>
        /// Returns the names of columns whose DataType equals type exactly, in column order; a
        /// column of a derived or related type does not match.
        /// </summary>
        public List<string> GetColumnNames(Type type)
        {
            var namesList = new List<string>();

            for (int i = 0; i < m_queryResultsTable.Columns.Count; i++)
            {
                if (m_queryResultsTable.Columns[i].DataType == type)
                {
                    namesList.Add(m_queryResultsTable.Columns[i].ColumnName);
                }
            }
            
            return namesList;
        }

        /// <summary>
        /// Path under the Plumes folder named after the view's project, with an .nc extension.
        /// </summary>
        public string GetPlumeProjectFile()
        {
            return Path.Combine(m_plumeFolderPath, View.ProjectName + ".nc");
        }

        /// <summary>
        /// Stores the view's current choices as one entry per query name: an entry with the same
        /// query name is replaced at its position, otherwise the new one is appended.
        /// </summary>
        public void SaveSettings()
        {
            var serializer = new XmlSerializer(typeof(List<PlumeSettings>));
            var settingsList = new List<PlumeSettings>();
            var newSettings = new PlumeSettings();

            bool newSetting = true;

            newSettings.QueryName = View.Query.Name;
            newSettings.ProjectName = View.ProjectName;
            newSettings.InterpolationType = View.InterpolationType;
            newSettings.XColumnAlias = View.XColumnAlias;
            newSettings.XNodes = View.XNodes;
            newSettings.YColumnAlias = View.YColumnAlias;
            newSettings.YNodes = View.YNodes;
            newSettings.ZColumnAlias = View.ZColumnAlias;
            newSettings.ZNodes = View.ZNodes;
            newSettings.ValueColumnAlias = View.ValueColumnAlias;
            newSettings.PlumeName = View.PlumeName;
            newSettings.DateColumnAlias = View.DateColumnAlias;
            newSettings.DateGranularity = View.DateGranularity;

            // If reading the existing file fails, the error is ignored and settingsList stays the
            // empty list created above, so the file is rewritten holding only the new entry.
            if (File.Exists(m_settingsFilePath))
            {                
                try
                {
                    using (TextReader reader = new StreamReader(m_settingsFilePath))
                    {
                        settingsList = (List<PlumeSettings>)serializer.Deserialize(reader);
                    }

                    for (int i = 0; i < settingsList.Count; i++)
                    {
                        // Only the first entry with this query name is replaced; the loop stops
                        // there.
                        if (settingsList[i].QueryName == View.Query.Name)
                        {
                            newSetting = false;
                            settingsList.RemoveAt(i);
                            settingsList.Insert(i, newSettings);
                            break;
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

            if (newSetting)
            {
                settingsList.Add(newSettings);
            }

            // StreamWriter truncates the file, and the finally closes it even if serialization
            // throws.
            var writer = new StreamWriter(m_settingsFilePath);
            try
            {
                serializer.Serialize(writer, settingsList);
            }
            finally
            {
                writer.Close();
            }
        }

        /// <summary>
        /// Returns the stored entry for the view's query name, or null when the file is missing,
        /// has no match or cannot be read; read errors are logged rather than thrown.
        /// </summary>
        public PlumeSettings GetSettings()
        {
            if (File.Exists(m_settingsFilePath))
            {
                try
                {
                    List<PlumeSettings> settingsList;
                    var serializer = new XmlSerializer(typeof(List<PlumeSettings>));

                    using (TextReader reader = new StreamReader(m_settingsFilePath))
                    {
                        settingsList = (List<PlumeSettings>)serializer.Deserialize(reader);
                    }

                    foreach (PlumeSettings settings in settingsList)
                    {
                        if (settings.QueryName == View.Query.Name)
                        {
                            return settings;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }

            return null;
        }

        // background processing

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {            
            // Shared by both workers: a report carrying a text, even an empty one, goes to
            // UpdateProgress, and one without goes to UpdateProgressSlow. Percentages here run on
            // a 0 to 1000 scale, not 0 to 100.
            if (e.UserState != null)
            {
                View.UpdateProgress(e.ProgressPercentage, e.UserState as string);
            }
            else
            {
                View.UpdateProgressSlow(e.ProgressPercentage);
            }
        }

        /// <summary>
        /// Reads the X and Y values of every row, projects them, and returns min X, max X, min Y
        /// and max Y of the rows kept. m_allCoords ends with one entry per table row in table
        /// order. Progress runs 0 to 300 in the reading pass and 700 to 1000 in the second pass.
        /// </summary>
        private void backgroundWorkerMinMax_DoWork(object sender, DoWorkEventArgs e)
        {
            var arguments = (string[])e.Argument;
            var columnXName = arguments[0];
            var columnYName = arguments[1];

            int count = m_queryResultsTable.Rows.Count;

            // Ignored rows leave 0 at their index, keeping index i aligned with row i through the
            // projection call.
            var latitudeArray = new double[count];
            var longitudeArray = new double[count];

            double minX = double.MaxValue;
            double minY = double.MaxValue;
            double maxX = double.MinValue;
            double maxY = double.MinValue;

            // Cleared and rebuilt so index i always matches row i of m_queryResultsTable.
            m_allCoords.Clear();

            int progressPercentage = 0;
            
            
            for (int i = 0; i < count; i++)
            {
                if (backgroundWorkerMinMax.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // For 10 rows, row 5 gives 5 * 300 / 10 = 150; a report goes out only when this
                // integer grows, so a large table does not flood the UI thread.
                int currentProgressPercentage = i * 300 / count;

                if (currentProgressPercentage > progressPercentage)
                {
                    backgroundWorkerMinMax.ReportProgress(currentProgressPercentage, Resources.ProgressTextMinMax);
                    progressPercentage = currentProgressPercentage;
                }

                // collect all coordinates into a list
                m_allCoords.Add(new Point2D());

                // Rows with a blank X or Y are marked ignored but still get an entry, so later
                // indices stay aligned.
                if (String.IsNullOrEmpty(m_queryResultsTable.Rows[i][columnXName].ToString()) ||
                    String.IsNullOrEmpty(m_queryResultsTable.Rows[i][columnYName].ToString()))
                {
                    m_allCoords[i].Ignore = true;
                    continue;
                }
                
                latitudeArray[i] = Convert.ToDouble(m_queryResultsTable.Rows[i][columnXName]);
                longitudeArray[i] = Convert.ToDouble(m_queryResultsTable.Rows[i][columnYName]);

                // A value of exactly 0 in either column also marks the row ignored, though its
                // numbers stay in the arrays and are still projected.
                if (latitudeArray[i] == 0.0f || longitudeArray[i] == 0.0f)
                {
                    m_allCoords[i].Ignore = true;
                }
            }

            // Sent without text, so the view gets UpdateProgressSlow while the projection runs.
            backgroundWorkerMinMax.ReportProgress(700);

            // The projected arrays are read below by the same index as the rows.
            CoreServices.Projection.ConvertLatLongToProjectCoordinateSystem(latitudeArray, longitudeArray, out double[] xArray, out double[] yArray, -1, -1);

            backgroundWorkerMinMax.ReportProgress(700, Resources.ProgressTextMinMax);

            for (int i = 0; i < m_queryResultsTable.Rows.Count; i++)
            {
                // For 10 rows, row 5 gives 700 + 150 = 850.
                int currentProgressPercentage = 700 + i * 300 / count;

                if (currentProgressPercentage > progressPercentage)
                {
                    backgroundWorkerMinMax.ReportProgress(currentProgressPercentage, Resources.ProgressTextMinMax);
                    progressPercentage = currentProgressPercentage;
                }

                // Ignored rows keep X and Y at 0 and are left out of the range.
                if (m_allCoords[i].Ignore)
                {
                    continue;
                }

                m_allCoords[i].X = xArray[i];
                m_allCoords[i].Y = yArray[i];

                if (xArray[i] < minX)
                {
                    minX = xArray[i];
                }

                if (xArray[i] > maxX)
                {
                    maxX = xArray[i];
                }

                if (yArray[i] < minY)
                {
                    minY = yArray[i];
                }

                if (yArray[i] > maxY)
                {
                    maxY = yArray[i];
                }
            }

            backgroundWorkerMinMax.ReportProgress(1000, "");

            // If every row was ignored, the result still holds double.MaxValue for both minima and
            // double.MinValue for both maxima.
            e.Result = new double[]
            {
                minX,
                maxX,
                minY,
                maxY
            };
        }

        /// <summary>
        /// On cancel or error the range labels are reset to zeros, the XY controls are disabled and
        /// the combo is deselected. e.Result is read only in the success branch, since
        /// RunWorkerCompletedEventArgs.Result throws when the run was cancelled or failed.
        /// </summary>
        private void BackgroundWorkerMinMax_WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null)
            {
                if (e.Error != null)
                    Logger.LogException(e.Error);
                View.UpdateProgress(0, Resources.ProgressTextMinMaxCancelled);
                View.UpdateMinMaxLabels(0, 0, 0, 0);
                View.EnableXYControls(false);
                View.DeselectXYCombo();
            }
            else
            {
                var minMaxResults = (double[])e.Result;
                View.UpdateMinMaxLabels(minMaxResults[0], minMaxResults[1], minMaxResults[2], minMaxResults[3]);
                View.EnableXYControls(true);
            }
        }

        /// <summary>
        /// Epoch from which each dated step's day count is measured before it is passed to
        /// AddPlumeDataToNCFile.
        /// </summary>
        private static DateTime DelphiTDateTimeMinValue = new DateTime(1899, 12, 30);

        /// <summary>
        /// Builds the point files and fills the storage: with the static date choice all rows form
        /// one step at day 0; otherwise rows are grouped by their granulated date and each group
        /// becomes one cube keyed by its day count.
        /// </summary>
        private void BackgroundWorkerData_DoWork(object sender, DoWorkEventArgs e)
        {
            var arguments = (string[])e.Argument;
            var columnXName = arguments[0];
            var columnYName = arguments[1];
            var dateColumnAlias = arguments[4];
            var dateGranularity = int.Parse(arguments[5]);

            // Reset here so a rerun does not carry over a result from an earlier run.
            m_nonZeroDataFound = false;
            if (dateColumnAlias.Equals(Resources.DateFieldStaticSelectionText))
            {
                // Static case: one point file for every row of the original table, read through
                // m_allCoords as left by the min/max worker. Passing the row count as stepSize
                // with the default share of 800 makes the temp-file progress run from 0 to 400
                // before the 800 report.
                string tempFilePath = m_tempFilePathBase + DateTime.Now.ToString("MMM_dd_yyyy HH_mm") + ".txt";

                CreatePlumeTempFile(m_queryResultsTable, tempFilePath, arguments, m_queryResultsTable.Rows.Count);

                if (backgroundWorkerData.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                backgroundWorkerData.ReportProgress(800, Resources.ProgressTextDataProcessing);

                // Day count 0 is used as the single cube's time.
                AddPlumeDataToNCFile(tempFilePath, 0, out m_nonZeroDataFound);
            }
            else
            {
                // The 0 before .txt is the step counter that IncrementTempFilePath raises after
                // each step; it finds the counter after the last space, which is the one just
                // before it here.
                string tempFilePath = m_tempFilePathBase + DateTime.Now.ToString("MMM_dd_yyyy HH_mm") + " step 0.txt";

                // Time data present, so create a <NC file, temp file> pair for every step

                // Sort by time
                m_queryResultsTable.DefaultView.Sort = dateColumnAlias + " ASC";
                // Sorting applies to the default view and ToTable copies the rows in that order,
                // so the original table's rows are not reordered.
                DataTable sortedTable = m_queryResultsTable.DefaultView.ToTable();

                // Rounding after sorting keeps the order, because each rounding only moves a date
                // down to the start of its day, month or year; equal granulated dates therefore
                // stay in one contiguous run.
                GranulateDates(sortedTable, dateColumnAlias, dateGranularity);

                int count = sortedTable.Rows.Count;

                // Rebuilt for the sorted copy, so from here m_allCoords follows sortedTable's row
                // order, not m_queryResultsTable's.
                m_allCoords.Clear();

                var latitudeArray = new double[count];
                var longitudeArray = new double[count];

                // step through rows to count the steps
                // at the same time create the coordinate lists

                var dateColumnIndices = new List<int>();
                // Holds pairs after a placeholder: each new date appends the previous run's row
                // count and then its own start row, and the last count is appended after the loop.
                // For dates A, A, B the list becomes 0, 0, 0, 2, 2, 1: step 1 starts at row 0 with
                // 2 rows, step 2 at row 2 with 1 row.
                var currentDate = DateTime.MinValue;
                dateColumnIndices.Add(0);
                int numStepRows = 0;

                for (int i = 0; i < count; i++)
                {
                    // collect all coordinates into a list
                    m_allCoords.Add(new Point2D());

                    if (String.IsNullOrEmpty(sortedTable.Rows[i][columnXName].ToString()) ||
                        String.IsNullOrEmpty(sortedTable.Rows[i][columnYName].ToString()))
                    {
                        m_allCoords[i].Ignore = true;
                    }
                    else
                    {
                        latitudeArray[i] = Convert.ToDouble(sortedTable.Rows[i][columnXName]);
                        longitudeArray[i] = Convert.ToDouble(sortedTable.Rows[i][columnYName]);

                        if (latitudeArray[i] == 0.0f || longitudeArray[i] == 0.0f)
                        {
                            m_allCoords[i].Ignore = true;
                        }
                    }

                    DateTime rowDate;
                    try
                    {
                        // A cell that is not a DateTime, such as DBNull, throws
                        // InvalidCastException and the row is left out of step counting; its
                        // coordinates were already recorded above, so indices stay aligned.
                        rowDate = (DateTime)sortedTable.Rows[i][dateColumnAlias];
                    }
                    catch (InvalidCastException)
                    {
                        // does not hurt to skip rows that don't match the step
                        continue;
                    }

                    if (rowDate != currentDate)
                    {
                        currentDate = rowDate;
                        dateColumnIndices.Add(numStepRows);
                        dateColumnIndices.Add(i);
                        numStepRows = 1;
                    }
                    else
                    {
                        numStepRows++;
                    }
                }
                // Closes the last run with its row count, completing the final pair.
                dateColumnIndices.Add(numStepRows);


                CoreServices.Projection.ConvertLatLongToProjectCoordinateSystem(latitudeArray, longitudeArray, out double[] xArray, out double[] yArray, -1, -1);

                for (int i = 0; i < sortedTable.Rows.Count; i++)
                {
                    if (m_allCoords[i].Ignore)
                    {
                        continue;
                    }

                    m_allCoords[i].X = xArray[i];
                    m_allCoords[i].Y = yArray[i];
                }

                // loop through the steps, create temp file and add to NC
                int stepCount = dateColumnIndices.Count / 2;
                double step = 0;
                // Each step gets an equal share of 1000: with 6 list entries stepCount is 3 and
                // each share is 333.33. Only pairs 1 to stepCount - 1 are real steps, so the loop
                // starts at 1 while step, used for progress and the message, starts at 0.
                double stepPercentage = 1000.0 / (dateColumnIndices.Count / 2.0);
                bool nonZeroData;

                for (int step2 = 1; step2 < stepCount; step2++)
                {
                    if (backgroundWorkerData.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // The step's date comes from its first row, and nrDays is its distance in days
                    // from the epoch, including any time part that a granularity other than 0 to 2
                    // leaves in place.
                    DateTime rowDate = (DateTime)sortedTable.Rows[dateColumnIndices[2 * step2]][dateColumnAlias];
                    double nrDays = (rowDate - DelphiTDateTimeMinValue).TotalDays;

                    // The pair's row count goes in as stepSize for progress only; the file itself
                    // ends at the first row with a different date.
                    CreatePlumeTempFile(sortedTable, tempFilePath, arguments,
                                        dateColumnIndices[2 * step2 + 1], dateColumnIndices[2 * step2],
                                        step, stepPercentage);
                    // Cancellation is checked both before and after the point file, so a stop
                    // request is honoured before the slow interpolation starts.
                    if (backgroundWorkerData.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // Reports the middle of this step's share, with the step's date and its
                    // zero-based number against stepCount - 1.
                    backgroundWorkerData.ReportProgress((int)(step * stepPercentage + stepPercentage / 2),
                        string.Format(Resources.ProgressDataProcessingStep, rowDate.ToShortDateString(), step, stepCount - 1));
                    AddPlumeDataToNCFile(tempFilePath, nrDays, out nonZeroData);

                    if (nonZeroData)
                    {
                        m_nonZeroDataFound = true;
                    }

                    step++;

                    // Each step writes to a new file name, so earlier steps' point files remain on
                    // disk.
                    tempFilePath = IncrementTempFilePath(tempFilePath);
                }
            }
            // Final report with text, since the steps' shares end below 1000.
            backgroundWorkerData.ReportProgress(1000, Resources.ProgressTextDataDone);
        }

        /// <summary>
        /// Raises the integer between the last space and the last dot by one: for a name ending in
        /// step 9.txt the digit 9 is removed and 10 inserted, giving step 10.txt.
        /// </summary>
        private string IncrementTempFilePath(string tempFilePath)
        {
            // increment the step number in the temp file name
            int numStart = tempFilePath.LastIndexOf(' ') + 1;
            int numStop = tempFilePath.LastIndexOf('.') - numStart;
            int ci = int.Parse(tempFilePath.Substring(numStart, numStop));
            tempFilePath = tempFilePath.Remove(numStart, numStop);
            ci++;
            return tempFilePath.Insert(numStart, ci.ToString());
        }

        /// <summary>
        /// Rounds each date down in place: 0 keeps the day and drops the time, 1 moves to the first
        /// of the month and 2 to the first of the year, both at midnight; any other value writes
        /// the date back unchanged. Cells that are not DateTime are skipped.
        /// </summary>
        private void GranulateDates(DataTable table, string dateColumnAlias, int dateGranularity)
        {
            // if necessary change the rounding of the date and remove the time part
            for (int i = 0; i < table.Rows.Count; i++)
            {
                try
                {
                    DateTime date = (DateTime)table.Rows[i][dateColumnAlias];
                    DateTime granulatedDate = date;

                    switch (dateGranularity)
                    {
                        case 0:
                            granulatedDate = new DateTime(date.Year, date.Month, date.Day);
                            break;

                        case 1:
                            granulatedDate = new DateTime(date.Year, date.Month, 1);
                            break;

                        case 2:
                            granulatedDate = new DateTime(date.Year, 1, 1);
                            break;
                    }

                    table.Rows[i][dateColumnAlias] = granulatedDate;
                }
                catch (InvalidCastException)
                {
                    // rows without a valid date are left unchanged
                    continue;
                }
            }
        }

        /// <summary>
        /// On cancel or error it releases the storage and deletes the storage file and its .xml
        /// companion; on success it saves the catalog and lets the view confirm. The finally
        /// releases and clears m_plumeDataStorage on every path, including after the early return.
        /// </summary>
        private void BackgroundWorkerData_WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled || e.Error != null)
                {
                    if (e.Error != null)
                    {
                        Logger.LogException(e.Error);
                        Messaging.ShowErrorMessage(Resources.FailedToCreatePlumeFile);
                    }

                    m_plumeDataStorage?.Release();

                    View.UpdateProgress(0, Resources.ProgressTextGenerationCancelled);
                    // File.Delete does nothing when the file does not exist, so a run that failed
                    // before writing still completes this branch.
                    File.Delete(m_plumeProjectFilePath);
                    File.Delete(m_plumeProjectFilePath + ".xml");
                    View.EnableControls();
                    return;
                }

                // Saved here, while the storage is still open, before the finally releases it.
                m_plumeDataStorage.Save3DCatalog();

                View.ConfirmAndCloseForm(m_nonZeroDataFound);
            }
            finally
            {
                m_plumeDataStorage?.Release();

                m_plumeDataStorage = null;
            }
        }

        /// <summary>
        /// Rebuilds the interpolator only when there is none or the view's type changed, reading
        /// that type's settings from the 3Dint.vmf file beside the executable and pointing its
        /// working files at m_tempFilePathBase. The extent and node counts are pushed on every
        /// call, so a cached instance still follows the view.
        /// </summary>
        private void UpdateInterpolator()
        {
            const string interpolatorsPath = "3Dint.vmf";

            if (m_interpolator == null || View.InterpolationType != m_interpolationType)
            {
                string appPath = Path.Combine(Application.StartupPath, interpolatorsPath);

                var doc = new XmlDocument();
                doc.LoadXml(File.ReadAllText(appPath).Trim());
                // specify the correct interpolator node
                XmlNode node = doc.SelectSingleNode("//Interpolator[@Type='" + ((int)View.InterpolationType) + "']");

                // The node is chosen by the type's integer value in its Type attribute; for
                // Kriging, the node's debug, output and parameter file items are also redirected.
                if (View.InterpolationType == InterpolatorType.Kriging)
                {
                    // These XPaths begin with ".//", so they search only the selected node.
                    node.SelectSingleNode(".//Item[@Name='DBGFL']").Attributes["Value"].Value = m_tempFilePathBase + "_kriging_debug.txt";
                    node.SelectSingleNode(".//Item[@Name='OUTFL']").Attributes["Value"].Value = m_tempFilePathBase + "_kriging_out.txt";
                    node.SelectSingleNode(".//Item[@Name='PARFL']").Attributes["Value"].Value = m_tempFilePathBase + "_parameters.par";
                }

                // Every type writes its grid to this prefix-based path, which AddPlumeDataToNCFile
                // deletes before interpolating and reads back after.
                node.SelectSingleNode(".//Item[@Name='Grd_File']").Attributes["Value"].Value = m_tempFilePathBase + "_grid.grd";

                // The same node as above, read after the edits, so the settings string carries the
                // new paths.
                string xmlString = doc.SelectSingleNode("//Interpolator[@Type='" + ((int)View.InterpolationType) + "']").OuterXml;

                m_interpolator = Interpolator.Create(View.InterpolationType, SettingsType.Current);
                m_interpolator.DomSettings = xmlString;
                m_interpolator.SetLogger(new Infrastructure.Library.InterpolatorLogger());
                m_interpolationType = View.InterpolationType;
            }

            m_interpolator.SetExtent(View.MinX, View.MaxX, View.MinY, View.MaxY, View.MinZ, View.MaxZ);

            m_interpolator.SetDimensions(View.XNodes, View.YNodes, View.ZNodes);
        }

        /// <summary>
        /// Writes one tab-separated line per usable row from startIndex on: projected X and Y from
        /// m_allCoords at the same row index, Z, and the value twice. In dated mode it stops at the
        /// first row whose date differs from the start row's. stepSize only spreads progress: with
        /// stepNumber 1, stepPercentage 250, stepSize 100 and 50 rows done, the report is 250 + 0.5
        /// * 125 = 312.
        /// </summary>
        private void CreatePlumeTempFile(DataTable table, string tempFilePath, string[] columnAliases, double stepSize, int startIndex = 0, double stepNumber = 0, double stepPercentage = 800)
        {
            DateTime currentDate = DateTime.MinValue;

            string zCoordAlias = columnAliases[2];
            string valueColumnAlias = columnAliases[3];
            string dateColumnAlias = columnAliases[4];

            if (!dateColumnAlias.Equals(Resources.DateFieldStaticSelectionText))
            {
                // In dated mode the step's date is taken from its first row, which must hold a
                // DateTime.
                currentDate = (DateTime)table.Rows[startIndex][dateColumnAlias];
            }

            int progressPercentage = (int)(stepNumber * stepPercentage);
             
            // CREATE TEMP FILE

            var inputTemp = new StringBuilder();

            int numRows = 0;

            for (int i = startIndex; i < table.Rows.Count; i++)
            {
                int currentProgressPercentage = (int)(stepNumber * stepPercentage + ((i - startIndex) / stepSize * (stepPercentage / 2)));
                if (currentProgressPercentage > progressPercentage)
                {
                    backgroundWorkerData.ReportProgress(currentProgressPercentage);
                    progressPercentage = currentProgressPercentage;
                }

                if (!dateColumnAlias.Equals(Resources.DateFieldStaticSelectionText))
                {
                    // Rows with a blank date are skipped rather than ending the step.
                    if (String.IsNullOrEmpty(table.Rows[i][dateColumnAlias].ToString()))
                    {
                        continue;
                    }

                    // Rows are sorted by date, so the first different date marks the end of this
                    // step.
                    if ((DateTime)table.Rows[i][dateColumnAlias] != currentDate)
                    {
                        break;
                    }
                }

                // Rows with a blank Z or value, or whose coordinates were marked ignored, are left
                // out and not counted in numRows.
                if (String.IsNullOrEmpty(table.Rows[i][zCoordAlias].ToString()) ||
                    String.IsNullOrEmpty(table.Rows[i][valueColumnAlias].ToString()) || m_allCoords[i].Ignore)
                {
                    continue;
                }

                // Coordinates and Z are rounded to 2 decimals and the value to 6 before writing.
                double x = Math.Round(m_allCoords[i].X, 2);
                double y = Math.Round(m_allCoords[i].Y, 2);
                double z = Math.Round(Convert.ToDouble(table.Rows[i][zCoordAlias]), 2);
                double value = Math.Round(Convert.ToDouble(table.Rows[i][valueColumnAlias]), 6);

                // Invariant formatting keeps the dot as the decimal separator whatever the
                // machine's culture; the value fills both the primary and the secondary column.
                inputTemp.AppendLine(FormattableString.Invariant($"{x}\t{y}\t{z}\t{value}\t{value}"));

                numRows++;
            }

            // Kriging input needs a header: a title with the point count, the column count 5, then
            // the column names. They are inserted at position 0 in reverse, so they read in the
            // normal order.
            if (m_interpolationType == InterpolatorType.Kriging)
            {
                inputTemp.Insert(0, "Secondary" + Environment.NewLine);
                inputTemp.Insert(0, "Primary" + Environment.NewLine);
                inputTemp.Insert(0, "Zlocation" + Environment.NewLine);
                inputTemp.Insert(0, "Ylocation" + Environment.NewLine);
                inputTemp.Insert(0, "Xlocation" + Environment.NewLine);
                inputTemp.Insert(0, "5" + Environment.NewLine);
                inputTemp.Insert(0, $"Irregularly spaced {numRows} points{Environment.NewLine}");
            }

            // Overwrites the file if it already exists.
            File.WriteAllText(tempFilePath, inputTemp.ToString());
        }

        /// <summary>
        /// Points the interpolator at the point file, runs it, reads back the 3D grid, and appends
        /// it to the storage as one cube at numDays, with one surface per layer. hasNonZeroData is
        /// true if any cell in the first m_layerCount layers is not 0.
        /// </summary>
        private void AddPlumeDataToNCFile(string tempInputFilePath, double numDays, out bool hasNonZeroData)
        {
            // for every step create a temp file and add the data to the netCDF file

            var xDoc = new XmlDocument();
            // Settings are reloaded from the interpolator and its file paths rewritten on each
            // call, so they follow the current m_tempFilePathBase even if the interpolator was
            // built before ProcessData set it.
            xDoc.LoadXml(m_interpolator.DomSettings);

            if (View.InterpolationType == InterpolatorType.Kriging)
            {
                xDoc.SelectSingleNode("//Item[@Name='DBGFL']").Attributes["Value"].Value = m_tempFilePathBase + "_kriging_debug.txt";
                xDoc.SelectSingleNode("//Item[@Name='OUTFL']").Attributes["Value"].Value = m_tempFilePathBase + "_kriging_out.txt";
                xDoc.SelectSingleNode("//Item[@Name='PARFL']").Attributes["Value"].Value = m_tempFilePathBase + "_parameters.par";
            }

            XmlNode gridNode = xDoc.SelectSingleNode("//Item[@Name='Grd_File']");
            string gridFile = m_tempFilePathBase + "_grid.grd";
            gridNode.Attributes["Value"].Value = gridFile;

            string settings = xDoc.OuterXml;
            m_interpolator.DomSettings = settings;

            m_interpolator.DatFile = tempInputFilePath;
            m_interpolator.GrdFileType = Interpolation.TFileReader.TFileType.SurferGrid;
            m_interpolator.TranslateSettings();
            // A grid left by an earlier step is deleted first, so the read below cannot pick up a
            // previous step's result.
            if (File.Exists(gridFile))
                File.Delete(gridFile);

            Logger.LogVerbose("Creating surface...");
            m_interpolator.Interpolate();

            // The first dimension is walked only up to m_layerCount below, so the grid must have
            // at least that many layers.
            double[,,] dataArray = Surfer3DReader.Read(m_interpolator.GrdFile);

            int c2 = dataArray.GetLength(1);
            int c3 = dataArray.GetLength(2);

            // Text dump of every cell as layer, second index, third index and value, overwritten
            // by each step.
            string plumeFilePath = Path.Combine(FilesAndFolders.TemporaryFolderPath, "plumeOutput.dat");
            hasNonZeroData = false;

            using (var newFile = new StreamWriter(plumeFilePath, false))
            {
                for (int c1 = 0; c1 < m_layerCount; c1++)
                {
                    for (int c2a = 0; c2a < c2; c2a++)
                    {
                        for (int c3a = 0; c3a < c3; c3a++)
                        {
                            newFile.WriteLine($"{c1}\t{c2a}\t{c3a}\t{dataArray[c1, c2a, c3a]}");

                            if (dataArray[c1, c2a, c3a] != 0)
                            {
                                hasNonZeroData = true;
                            }
                        }
                    }
                }
            }

            // One cube per call, keyed by the step's day count under the entity created in
            // ProcessData.
            int cubeId = m_plumeDataStorage.AddDataCube(m_entityID, numDays);

            for (int i = 0; i < m_layerCount; i++)
            {
                // Each layer is transposed: for a grid of 20 by 30 per layer each surface is 30 by
                // 20, with subArray[c3a, c2a] taken from dataArray[i, c2a, c3a].
                double[,] subArray = new double[c3, c2];

                for (int c2a = 0; c2a < c2; c2a++)
                {
                    for (int c3a = 0; c3a < c3; c3a++)
                    {
                        subArray[c3a, c2a] = dataArray[i, c2a, c3a];
                    }
                }

                m_plumeDataStorage.AddDataSurface(cubeId, subArray);
            }
        }

        /// <summary>
        /// Projected position for one table row, with a flag that keeps rows without usable
        /// coordinates out of the point files and the XY range.
        /// </summary>
        private class Point2D
        {
            public double X;
            public double Y;
            public bool Ignore;

            public Point2D()
            {
                X = 0;
                Y = 0;
                Ignore = false;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.AquiferTestModule
{
    /// <summary>
    /// Class <see cref="PumpingTestViewPresenter"/> is the implementation of the Presenter side of the Model-View-Presenter pattern (MVP).
    /// </summary>
    public class PumpingTestViewPresenter : Presenter<IPumpingTestView>
    {
        /// <summary>
        /// The initialize at SCREENDIAMETER
        /// </summary>
        private const int SCREENDIAMETER = 3;
        /// <summary>
        /// The initialize at BOREHOLEDIAMETER
        /// </summary>
        private const int BOREHOLEDIAMETER = 4;
        /// <summary>
        /// The initialize at ELEVATION
        /// </summary>
        private const int ELEVATION = 5;
        /// <summary>
        /// The initialize at VALUE
        /// </summary>
        private const int VALUE = 0;
        /// <summary>
        /// The initialize at STIME
        /// </summary>
        private const int STIME = 1;
        /// <summary>
        /// The initialize at ETIME
        /// </summary>
        private const int ETIME = 2;
        /// <summary>
        /// The m_multiplier map
        /// </summary>
        private double m_multiplierMap;
        /// <summary>
        /// The m_multiplier screen diameter
        /// </summary>
        private double m_multiplierScreenDiameter;
        /// <summary>
        /// The m_multiplier borehole diameter
        /// </summary>
        private double m_multiplierBoreholeDiameter;
        /// <summary>
        /// The m_multiplier elevation
        /// </summary>
        private double m_multiplierElevation;
        /// <summary>
        /// The m_multiplier depth
        /// </summary>
        private double m_multiplierDepth;
        /// <summary>
        /// The m_multiplier rate
        /// </summary>
        private double m_multiplierRate;
        /// <summary>
        /// The m_multiplier time
        /// </summary>
        private double m_multiplierTime;
        /// <summary>
        /// The m_new template
        /// </summary>
        private ITemplate m_newTemplate;
        /// <summary>
        /// The m_earliest start time
        /// </summary>
        private DateTime m_earliestStartTime = DateTime.MaxValue;

        /// <summary>
        /// Called when [view ready].
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        /// <summary>
        /// Called when [close view].
        /// </summary>
        public override void OnCloseView()
        {
            CloseView();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PumpingTestViewPresenter"/> class.
        /// </summary>
        /// <param name="dataAccessDataQuery"> The data access data query.</param>
        /// <param name="template">The template.</param>
        public PumpingTestViewPresenter(IQueryRecordService dataAccessDataQuery, ITemplate template)
        {
            DataAccessDataQuery = dataAccessDataQuery;
            this.m_newTemplate = template;
        }

        /// <summary>
        /// Gets or sets the data access data query.
        /// </summary>
        /// <value>The data access data query.</value>
        private IQueryRecordService DataAccessDataQuery { get; set; }

        /// <summary>
        /// Get all IQueryRecord instances from the query library.
        /// </summary>
        /// <returns>The list of all available IQueryRecord instances from the query library.</returns>
        public List<IQueryRecord> GetQueries()
        {
            return DataAccessDataQuery.GetQueriesList();
        }

        /// <summary>
        /// Execute a given query.
        /// </summary>
        /// <param name="query">The given query</param>
        /// <returns>The result.</returns>
        public DataTable ExecuteQuery(IQueryRecord query)
        {
            // If the query fails, the exception is logged and null is returned, so callers must
            // check for null.
            DataTable dataTable = null;
            try
            {
                dataTable = DataAccessDataQuery.ExecuteQuery(query);
                // The view over the result is read-only, so the preview cannot change the query
                // data.
                dataTable.DefaultView.AllowDelete = false;//disable the delete ability
                dataTable.DefaultView.AllowNew = false;//disable the add ability
                dataTable.DefaultView.AllowEdit = false;//disable the edit ability
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, "Failed to execute query for pumping test.");
            }

            return dataTable;
        }

        /// <summary>
        /// Generates the units.
        /// </summary>
        /// <param name="categoryID">Category Identifier</param>
        /// <param name="unitShortNames">Unit Short Names</param>
        /// <returns>List&lt;IUnitItem&gt;.</returns>
        public List<IUnitItem> GenerateUnits(int categoryID, List<string> unitShortNames)
        {
            List<IUnitItem> units = new List<IUnitItem>();
            // Short names that have no unit in the category are skipped silently, so the result
            // can be shorter than the input.
            foreach (string name in unitShortNames)
            {
                IUnitItem unit = UnitManager.GetUnitItem(categoryID, name);
                if (unit != null)
                {
                    units.Add(unit);
                }
            }
            return units;
        }

        /// <summary>
        /// Gets the multiplier.
        /// </summary>
        /// <param name="unitID">The unit identifier.</param>
        /// <returns>System.Double.</returns>
        private double GetMultiplier(int unitID)
        {
            return UnitManager.GetUnitItem(unitID).Multiplier;
        }

        /// <summary>
        /// Gets the conversion multiplier.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="columnNameAlias">The column name alias.</param>
        /// <param name="unitToID">The unit to identifier.</param>
        /// <returns>System.Double.</returns>
        /// <exception cref="ArgumentNullException">QueryXML doesn't exist.</exception>
        private double GetConversionMultiplier(IQueryXML xml, string columnNameAlias, int unitToID)
        {
            if (xml == null)
            {
                throw new ArgumentNullException(Properties.Resources.ExceptionQueryXMLDoesntExist);
            }

            if (xml.GetInfoForAlias(columnNameAlias, out string tableName, out string fieldName))
            {
                Table table = m_newTemplate.GetTableByName(tableName);
                if (table == null)
                {
                    return 0;
                }

                Field field = table.GetFieldByName(fieldName);
                int fieldUnitID = -1;
                if (field != null)
                {
                    fieldUnitID = field.UnitId;
                }

                return UnitManager.Convert(fieldUnitID, unitToID, 1d);
            }

            return 0;
        }

        /// <summary>
        /// Gets the column names from the type.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="type">The type.</param>
        /// <returns>List&lt;System.String&gt;.</returns>
        public List<string> GetColumnNamesListFromType(IQueryXML xml, DataType type)
        {
            List<string> columnNames = new List<string>();
            foreach (QuerySelectItem querySelectItem in xml)
            {
                Table table = m_newTemplate.GetTableByName(querySelectItem.OriginalTable);
                if (table != null)
                {
                    Field field = table.GetFieldByName(querySelectItem.OriginalField);
                    if (field != null)
                    {
                        // When Double is requested, integer and single fields also match.
                        if (field.DataType.Equals(type)
                            || (type == DataType.Double && (field.DataType == DataType.Integer || field.DataType == DataType.Single)))
                        {
                            columnNames.Add(querySelectItem.Alias);
                        }
                    }
                }
            }

            return columnNames;
        }

        /// <summary>
        /// Gets the name of the column names list from unit.
        /// </summary>
        /// <param name="queryXML">The query XML.</param>
        /// <param name="unitToID">The unit to identifier.</param>
        /// <returns>List&lt;System.String&gt;.</returns>
        public List<string> GetColumnNamesListFromUnit(IQueryXML queryXML, int unitToID)
        {
            List<string> columnNames = new List<string>();
            foreach (QuerySelectItem querySelectItem in queryXML)
            {
                if (querySelectItem != null)
                {
                    Table table = m_newTemplate.GetTableByName(querySelectItem.OriginalTable);
                    if (table != null)
                    {
                        Field field = table.GetFieldByName(querySelectItem.OriginalField);
                        // A field is offered only when its unit converts to unitToID, which means
                        // the conversion result is not NaN.
                        if (field != null && !double.IsNaN(UnitManager.Convert(field.UnitId, unitToID, 1d)))
                        {
                            columnNames.Add(querySelectItem.Alias);
                        }
                    }
                }
            }

            return columnNames;
        }

        /// <summary>
        /// Adds the row identifier column.
        /// </summary>
        /// <param name="dataPreviewTable">The data preview table.</param>
        /// <returns>DataTable.</returns>
        public DataTable AddRowIDColumn(DataTable dataPreviewTable)
        {
            if (dataPreviewTable != null)
            {
                string columnName = Properties.Resources.PreviewGridColumnRowID;
                DataColumn column = new DataColumn();
                column.ColumnName = columnName;
                column.Caption = columnName;
                // AutoIncrement applies only to rows added after the column exists, so the rows
                // already in the table are numbered by the loop below, starting at 1.
                column.AutoIncrement = true;
                column.AutoIncrementSeed = 1;
                column.AutoIncrementStep = 1;
                dataPreviewTable.Columns.Add(column);
                // This makes the row number the first column shown.
                dataPreviewTable.Columns[columnName].SetOrdinal(0);
                var id = 1;
                foreach (DataRow row in dataPreviewTable.Rows)
                {
                    row[columnName] = id++;
                }
            }

            return dataPreviewTable;
        }

        /// <summary>
        /// Generates the field mapping data table base.
        /// </summary>
        /// <returns>DataTable.</returns>
        private DataTable GenerateFieldMappingDataTableBase()
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(Properties.Resources.MappingGridColumnData, typeof(System.String));
            dataTable.Columns.Add(Properties.Resources.MappingGridColumnMatch, typeof(System.String));

            // Every mapping table starts with the Name row at index 0. A trailing " *" marks a
            // mapping that must be filled.
            var row = dataTable.NewRow();
            row[0] = Properties.Resources.MappingGridRowName + " *";
            dataTable.Rows.Add(row);

            return dataTable;
        }

        /// <summary>
        /// Generates the pumping wells field mapping table.
        /// </summary>
        /// <returns>DataTable.</returns>
        public DataTable GeneratePumpingWellsFieldMappingTable()
        {
            // The row order, Name, X, Y, Screen Diameter, Borehole Diameter, Elevation, lines up
            // with SCREENDIAMETER, BOREHOLEDIAMETER and ELEVATION, which are 3, 4 and 5.
            DataTable dataTable = GenerateFieldMappingDataTableBase();
            DataRow row = dataTable.NewRow();
            string name = Properties.Resources.MappingGridColumnData;
            row[name] = Properties.Resources.MappingGridRowXCoordinate + " *";
            dataTable.Rows.Add(row);
            row = dataTable.NewRow();
            row[name] = Properties.Resources.MappingGridRowYCoordinate + " *";
            dataTable.Rows.Add(row);
            row = dataTable.NewRow();
            row[name] = Properties.Resources.MappingGridRowScreenDiameter;
            dataTable.Rows.Add(row);
            row = dataTable.NewRow();
            row[name] = Properties.Resources.MappingGridRowBoreholeDiameter;
            dataTable.Rows.Add(row);
            row = dataTable.NewRow();
            row[name] = Properties.Resources.MappingGridRowElevation;
            dataTable.Rows.Add(row);

            return dataTable;
        }

        /// <summary>
        /// Generates the pumping rate field mapping table.
        /// </summary>
        /// <returns>DataTable.</returns>
        public DataTable GeneratePumpingRateFieldMappingTable()
        {
            DataTable dataTable = GenerateFieldMappingDataTableBase();
            DataRow row = dataTable.NewRow();
            string name = Properties.Resources.MappingGridColumnData;
            row[name] = Properties.Resources.MappingGridRowPumpingRate + " *";
            dataTable.Rows.Add(row);
            row = dataTable.NewRow();
            row[name] = Properties.Resources.MappingGridRowStartTime + " *";
            dataTable.Rows.Add(row);
            row = dataTable.NewRow();
            row[name] = Properties.Resources.MappingGridRowEndTime + " *";
            dataTable.Rows.Add(row);

            return dataTable;
        }

        /// <summary>
        /// Generates the observation wells field mapping table.
        /// </summary>
        /// <returns>DataTable.</returns>
        public DataTable GenerateObservationWellsFieldMappingTable()
        {
            DataTable dataTable = GenerateFieldMappingDataTableBase();
            DataRow row = dataTable.NewRow();
            string name = Properties.Resources.MappingGridColumnData;
            row[name] = Properties.Resources.MappingGridRowXCoordinate + " *";
            dataTable.Rows.Add(row);
            row = dataTable.NewRow();
            row[name] = Properties.Resources.MappingGridRowYCoordinate + " *";
            dataTable.Rows.Add(row);
            row = dataTable.NewRow();
            row[name] = Properties.Resources.MappingGridRowObservationTime + " *";
            dataTable.Rows.Add(row);
            row = dataTable.NewRow();
            row[name] = Properties.Resources.MappingGridRowDepth + " *";
            dataTable.Rows.Add(row);

            return dataTable;
        }

        /// <summary>
        /// Writes the well node.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="xLatitude">The x latitude.</param>
        /// <param name="yLongitude">The y longitude.</param>
        /// <param name="wellName">Name of the well.</param>
        /// <param name="wellType">Type of the well.</param>
        private void WriteWellNode(XmlWriter writer, double xLatitude, double yLongitude, string wellName, string wellType)
        {
            CoreServices.Projection.ConvertLatLongToProjectCoordinateSystem(xLatitude, yLongitude, out double xWell, out double yWell, -1, -1);
            xWell *= m_multiplierMap;
            yWell *= m_multiplierMap;

            writer.WriteStartElement("Well");
            writer.WriteAttributeString("Name", wellName);
            writer.WriteAttributeString("Type", wellType);
            if (!double.IsNaN(xWell))
            {
                writer.WriteAttributeString("X", xWell.ToString());
            }

            if (!double.IsNaN(yWell))
            {
                writer.WriteAttributeString("Y", yWell.ToString());
            }

            writer.Flush();
        }

        /// <summary>
        /// Writes the pumping test data to an XML file and copies the project file.
        /// </summary>
        /// <param name="earliestStartTime">The earliest start time.</param>
        public void Analyze(DateTime earliestStartTime)
        {
            // This must be set before any schedule is generated, because all schedule times are
            // offsets from it.
            m_earliestStartTime = earliestStartTime;

            // set all multipliers at beginning
            m_multiplierMap = 1 / GetMultiplier(View.UnitIdMap);
            // These multipliers are taken once from the field units of the query columns. When an
            // alias or its table cannot be resolved, the multiplier is 0, and every value that
            // depends on it is written as 0.
            m_multiplierScreenDiameter = GetConversionMultiplier(View.PumpingWellsQueryXML, View.ColumnAliasScreenDiameter, View.UnitIdDimension);
            m_multiplierBoreholeDiameter = GetConversionMultiplier(View.PumpingWellsQueryXML, View.ColumnAliasBoreholeDiameter, View.UnitIdDimension);
            m_multiplierElevation = GetConversionMultiplier(View.PumpingWellsQueryXML, View.ColumnAliasElevation, View.UnitIdDimension);
            m_multiplierRate = GetConversionMultiplier(View.PumpingRateQueryXML, View.ColumnAliasRate, View.UnitIdDischarge);
            m_multiplierDepth = GetConversionMultiplier(View.ObservationWellsQueryXML, View.ColumnAliasDepth, View.UnitIdDimension);
            // Schedule times are in seconds, so they are divided by the time unit multiplier. For
            // example, with a multiplier of 60, 1800 s is written as 30.
            m_multiplierTime = 1 / GetMultiplier(View.UnitIdTime);

            List<string> columnNameWell = View.GeneratePumpingWellsMappingsColumnNames();

            // The file name carries the time to the second. Two exports started within the same
            // second target the same file, and XmlWriter.Create overwrites it.
            string name = DateTime.Now.ToString("MMM_dd_yyyy HH_mm_ss");
            View.XmlFilePath = Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "ZALNEVEX_AT " + name + ".xml");
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;

            //write project level info
            XmlWriter writer = XmlWriter.Create(View.XmlFilePath, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("Root");

            //write project element
            writer.WriteStartElement("Project");
            writer.WriteAttributeString("Name", View.ProjectName);
            writer.WriteAttributeString("No", View.ProjectNumber);
            writer.WriteAttributeString("Client", View.ProjectClient);
            writer.WriteAttributeString("Location", View.ProjectLocation);
            writer.WriteEndElement();

            //write unit element
            writer.WriteStartElement("Unit");
            writer.WriteAttributeString("Length_Map", View.IndexMap);
            writer.WriteAttributeString("Time", View.IndexTime);
            writer.WriteAttributeString("Transmissivity", View.IndexTransmissivity);
            writer.WriteAttributeString("Length_Dimension", View.IndexDimension);
            writer.WriteAttributeString("Discharge", View.IndexDischarge);
            writer.WriteAttributeString("Pressure", View.IndexPressure);
            writer.WriteEndElement();

            writer.Flush();

            //write wells level info
            writer.WriteStartElement("Wells");

            //write pumping wells
            WellNode well = View.GetNextPumpingWellNode(string.Empty);
            while (well != null)
            {
                WriteWellNode(writer, well.XLatitude, well.YLongitude, well.WellName, "Pumping Well");

                //write screen diameter and borehole diameter
                if (columnNameWell.Count > SCREENDIAMETER)
                {
                    if (columnNameWell[SCREENDIAMETER] == "Screen Diameter" && !double.IsNaN(well.ScreenDiameter))
                    {
                        // The output wants a radius, so the converted diameter is halved. For
                        // example, a 0.2 diameter with a multiplier of 1 gives 0.1.
                        writer.WriteAttributeString("Screen_Radius", ((well.ScreenDiameter * m_multiplierScreenDiameter) / 2.0).ToString());
                    }
                    else if (columnNameWell[SCREENDIAMETER] == "Borehole Diameter" && !double.IsNaN(well.BoreholeDiameter))
                    {
                        writer.WriteAttributeString("Boring_Radius", ((well.BoreholeDiameter * m_multiplierBoreholeDiameter) / 2.0).ToString());
                    }
                    else if (columnNameWell[SCREENDIAMETER] == "Elevation" && !double.IsNaN(well.Elevation))
                    {
                        writer.WriteAttributeString("Elevation", (well.Elevation * m_multiplierElevation).ToString());
                    }
                }

                //write borehole diameter and elevation
                if (columnNameWell.Count > BOREHOLEDIAMETER)
                {
                    if (columnNameWell[BOREHOLEDIAMETER] == "Borehole Diameter" && !double.IsNaN(well.BoreholeDiameter))
                    {
                        writer.WriteAttributeString("Boring_Radius", ((well.BoreholeDiameter * m_multiplierBoreholeDiameter) / 2.0).ToString());
                    }
                    else if (columnNameWell[BOREHOLEDIAMETER] == "Elevation" && !double.IsNaN(well.Elevation))
                    {
                        writer.WriteAttributeString("Elevation", (well.Elevation * m_multiplierElevation).ToString());
                    }
                }

                //write elevation
                if (columnNameWell.Count > ELEVATION && !double.IsNaN(well.Elevation))
                {
                    if (columnNameWell[ELEVATION] == "Elevation" && !double.IsNaN(well.Elevation))
                    {
                        writer.WriteAttributeString("Elevation", (well.Elevation * m_multiplierElevation).ToString());
                    }
                }

                // The attributes above have to be written before these child elements, because
                // XmlWriter cannot add attributes to an element once its content has started.
                WriteWellNodeSubelement(writer, well, true);
                WriteWellNodeSubelement(writer, well, false);

                // This closes the Well element that WriteWellNode left open.
                writer.WriteEndElement();

                well = View.GetNextPumpingWellNode(well.WellName);
            }

            //write observation wells
            well = View.GetNextObservationWellNode(string.Empty);
            while (well != null)
            {
                WriteWellNode(writer, well.XLatitude, well.YLongitude, well.WellName, "Observation Well");
                // Observation wells carry only a water level schedule; they have no discharge and
                // no diameter or elevation attributes.
                WriteWellNodeSubelement(writer, well, false);
                well = View.GetNextObservationWellNode(well.WellName);
                writer.WriteEndElement();
            }
            // This closes the Wells and Root elements that are still open.
            writer.WriteEndDocument();
            writer.Close();

            // File.Copy does not overwrite, so it throws if the project file already exists.
            File.Copy(Path.Combine(Application.StartupPath, "ZALNEVEX_AT.hyt"), View.AquiferTestProjectFilePath);
        }

        /// <summary>
        /// Generates the schedules.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="StartTimes">The start times.</param>
        /// <param name="EndTimes">The end times.</param>
        /// <returns>List&lt;List&lt;System.Double&gt;&gt;.</returns>
        private List<List<double>> GenerateSchedules(List<double> values, List<DateTime> StartTimes, List<DateTime> EndTimes = null)
        {
            // Each schedule is {value, start seconds, end seconds}, indexed by VALUE, STIME and
            // ETIME, with the times counted from m_earliestStartTime. When EndTimes is null, only
            // {value, start seconds} is built. values and EndTimes must hold at least as many
            // items as StartTimes, or the indexing throws.
            List<List<double>> schedules = new List<List<double>>();
            for (int i = 0; i < StartTimes.Count; i++)
            {
                List<double> schedule = new List<double>();
                schedule.Add(values[i]);
                schedule.Add(StartTimes[i].Subtract(m_earliestStartTime).TotalSeconds);
                if (EndTimes != null)
                {
                    schedule.Add(EndTimes[i].Subtract(m_earliestStartTime).TotalSeconds);
                }

                schedules.Add(schedule);
            }

            // A discharge schedule must start at the earliest start time. If the first period
            // starts later, a zero-rate entry is added that covers the lead-in. For example, with
            // an earliest start of 08:00 and a first start of 08:30, {0, 0, 1800} is inserted.
            // Water level schedules (no EndTimes) are never padded, and an empty schedule stays
            // empty.
            if (schedules.Count > 0 && EndTimes != null && Math.Abs(schedules[0][STIME]) > 1e-08)
            {
                schedules.Insert(0, new List<double>() { 0, 0, schedules[0][STIME] });
            }

            return schedules;
        }

        /// <summary>
        /// Writes the discharge or water level node.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="well">The well.</param>
        /// <param name="discharge">if set to <c>true</c> [discharge].</param>
        public void WriteWellNodeSubelement(XmlWriter writer, WellNode well, bool discharge)
        {
            List<List<double>> schedules;
            if (discharge)
            {
                schedules = GenerateSchedules(well.PumpingRates, well.StartTimes, well.EndTimes);
            }
            else
            {
                schedules = GenerateSchedules(well.Depths, well.ObservationTimes);
            }

            string durationStr = string.Empty;
            string valueStr = string.Empty;
            // The Time and Value strings stay parallel: one ';'-separated item per schedule, plus
            // any gap item, with no trailing separator.
            for (int i = 0; i < schedules.Count; i++)
            {
                if (discharge)
                {
                    // A discharge entry is timed by its end, so each rate is paired with the time
                    // its period ends. A water level entry is timed by its observation time.
                    durationStr += (schedules[i][ETIME] * m_multiplierTime).ToString();
                    valueStr += (schedules[i][VALUE] * m_multiplierRate).ToString();
                }
                else
                {
                    durationStr += (schedules[i][STIME] * m_multiplierTime).ToString();
                    valueStr += (schedules[i][VALUE] * m_multiplierDepth).ToString();
                }
                if (i != schedules.Count - 1)
                {
                    durationStr += ";";
                    valueStr += ";";
                }

                // When a discharge period ends before the next one starts, a zero rate is added at
                // the next start time, so the pump reads as off during the gap. Because & binds
                // tighter than &&, the index test and the discharge flag are checked first, and
                // schedules[i + 1] is read only when i is not the last entry. For example, periods
                // of 0–3600 s and 5400–7200 s give the times "3600;5400;7200" and the values
                // "q1;0;q2".
                if (i <= schedules.Count - 2 & discharge && Math.Abs(schedules[i][ETIME] - schedules[i + 1][STIME]) > 1e-08)
                {
                    durationStr += (schedules[i + 1][STIME] * m_multiplierTime).ToString() + ";";
                    valueStr += "0;";
                }
            }

            // If there are no schedules, the Discharge or Water_Level element is left out
            // completely.
            if (!string.IsNullOrEmpty(durationStr) && !string.IsNullOrEmpty(valueStr))
            {
                if (discharge)
                {
                    writer.WriteStartElement("Discharge");
                }
                else
                {
                    writer.WriteStartElement("Water_Level");
                }

                writer.WriteAttributeString("Time", durationStr);
                writer.WriteAttributeString("Value", valueStr);
                writer.WriteEndElement();
                writer.Flush();
            }
        }
    }
}

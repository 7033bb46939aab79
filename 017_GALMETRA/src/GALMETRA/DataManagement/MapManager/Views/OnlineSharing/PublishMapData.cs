/*
 * Turns a map project into XML strings and hands each one to an injected publish process: first a
 * map document with centre and zoom level plus one element per layer, then, if water levels are
 * enabled, one water-level file per station and a station index. Layer records pair each shape,
 * reprojected to latitude/longitude when a .prj file exists, with its row from the shapefile's
 * .dbf table, read through ODBC from a temporary copy. Station layers also fill the caller's
 * station list with parsed ID values. ExportMap depends on that side effect, because the
 * water-level pass runs over the same list afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Xml;
using ZALNEVEX.ProjectManager;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.OnlineSharing;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.ProjectManager;
using GALMETRA.DataManagement.Projection;
using GALMETRA.Interpolation;
using System.Text;
using GALMETRA.ShapeFiles;

namespace GALMETRA.DataManagement.MapManager.Views.OnlineSharing
{
    internal class PublishMapData
    {
        /// <summary>
        /// Receives every XML string this class produces, together with its target file name and,
        /// for water levels, a folder-like third argument.
        /// </summary>
        private IPublishProcess m_process;
        private readonly int m_dispMapWidth = 800;  // A default value from Google map web application. 
        private readonly int m_dispMapHeight = 600;  // A default value from Google map web application. 

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="process"></param>
        public PublishMapData(IPublishProcess process)
        {
            m_process = process;
        }

        /// <summary>
        /// ExportMap
        /// </summary>
        /// <param name="data"></param>
        /// <param name="settings"></param>
        /// <param name="stations"></param>
        public void ExportMap(MapProject data, OnlineSharingMapSettings settings, 
            List<int> stations, string fileName)
        {
            // The layer pass must run before the water-level pass below: WriteLayers appends
            // station IDs to the stations list, which may be empty on entry.
            XmlDocument m = new XmlDocument();
            XmlNode node = UtilXML.AppendRootNode(m, "Map");
            WriteExtents(node, data);

            XmlNode node2 = UtilXML.AppendChildNode(node, "Layers");
            WriteLayers(node2, data, stations);

            // The map document is published before any water-level data, so it is written even if
            // a later query throws.
            m_process.PublishData(m.OuterXml, fileName);

            // Either flag enables the pass. ShowWaterLevelsInRange also adds a date filter inside
            // WriteWaterLevelsForStation.
            if (settings.ShowAllWaterLevels || settings.ShowWaterLevelsInRange)
            {
                IWellProfileSettings wellSetting = ((IWellProfileSettingsProvider)ModuleServices.WellProfiles).GetWellProfileSettings();
                Table wlTable = BaseServices.TemplateService.GetTableByName(wellSetting.WaterLevelTable);
                XmlDocument m2 = new XmlDocument();
                XmlNode stationsNode = UtilXML.AppendRootNode(m2, "Stations");

                // Each station in the list gets an index entry and its own published file. An ID
                // added once per station layer that holds it appears, and is written, once per
                // occurrence.
                foreach (int stationId in stations)
                {
                    XmlNode sStationsNode = UtilXML.AppendChildNode(stationsNode, "Station");
                    sStationsNode.InnerXml = stationId.ToString();
                    WriteWaterLevelsForStation(stationId, settings, wlTable);
                }
                // The index is published only after every per-station file.
                m_process.PublishData(m2.OuterXml, "Stations.xml","WaterLevels");
            }
        }

        /// <summary>
        /// Publishes a GroundWaterLevel document for one station, with readings grouped by screen
        /// and converted from depth to water elevation.
        /// </summary>
        private void WriteWaterLevelsForStation(int stationId, OnlineSharingMapSettings settings, Table waterLevelTable)
        {
            Field field_depth = waterLevelTable.GetFieldByName("depth_");
            Field field_date = waterLevelTable.GetFieldByName("date_");
            Field field_screen = waterLevelTable.GetFieldByName("screen_id");
            Field field_station = waterLevelTable.GetFieldByName("station");
            Field field_elev = KnownFields.Station.Elevation;

            // The second equality pairs the water-level station column with the station id field,
            // which ties each reading to its station row so the station elevation can be selected.
            // Rows lacking depth or elevation are excluded, so the subtraction below always has
            // both operands.
            Query q = Query.Select(field_depth, field_date, field_screen, field_elev)
                  .Where(Condition.Equal(field_station, stationId), Condition.Equal(field_station, KnownFields.Station.Id),
                                        Condition.NotNull(field_depth), Condition.NotNull(field_elev));
            if (settings.ShowWaterLevelsInRange)
            {
                // Both bounds are inclusive.
                q = q.Where(Condition.GreaterOrEqual(field_date, settings.WaterLevelsFrom),
                            Condition.LessOrEqual(field_date, settings.WaterLevelsTo));
            }

            // The ascending date order gives the time order of Record elements within each screen.
            q = q.OrderByAscending(field_date);
            DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(q);

            XmlDocument m = new XmlDocument();
            XmlNode nodeWL = UtilXML.AppendRootNode(m, "GroundWaterLevel");

            // Maps a screen id to its Screen element. Screens appear in the order their first
            // reading is met, and later readings for the same screen are appended to that element.
            Dictionary<int, XmlNode> screens = new Dictionary<int, XmlNode>();
            foreach (DataRow row in dt.Rows)
            {
                int screenId = Convert.ToInt32(row["screen_Id"]);
                if (!screens.ContainsKey(screenId))
                {
                    screens.Add(screenId, UtilXML.AppendChildNode(nodeWL, "Screen"));
                    UtilXML.SaveXMLAttrValue(screens[screenId], "ID", screenId);
                }
                XmlNode recordNode = UtilXML.AppendChildNode(screens[screenId], "Record");
                UtilXML.SaveXMLAttrValue(recordNode, "Time", Convert.ToDateTime(row["date_"]).ToString("yyyy-MM-dd HH:mm:ss"));
                // Water elevation is station elevation minus depth below it. For example, an
                // elevation of 120.5 and a depth of 3.2 give 117.3. The value is formatted with
                // the current culture's double ToString.
                UtilXML.SaveXMLAttrValue(recordNode, "Elevation", (Convert.ToDouble(row[field_elev.Name]) - Convert.ToDouble(row["depth_"])).ToString());
            }

            // With no matching rows, a GroundWaterLevel document with no screens is still
            // published for the station.
            m_process.PublishData(m.OuterXml, "WaterLevels_" + stationId.ToString()+".xml", "WaterLevels");

        }

        private void WriteExtents(XmlNode node, MapProject data)
        {
            // With a null project the Map element gets no centre or zoom attributes. WriteLayers,
            // called next by ExportMap, reads data.Layers without such a check.
            if (data != null)
            {
                double xCenter, yCenter;
                int iZoomLevel;
                CalcGoogleMapExtents(data, out xCenter, out yCenter, out iZoomLevel);

                UtilXML.SaveXMLAttrValue(node, "XCenter", xCenter);
                UtilXML.SaveXMLAttrValue(node, "YCenter", yCenter);
                UtilXML.SaveXMLAttrValue(node, "ZoomLevel", iZoomLevel);
            }
        }

        /// <summary>
        /// Writes one Layer element per layer, in the project's order. A null layer still leaves an
        /// empty Layer element, because WriteLayer returns before adding anything.
        /// </summary>
        private void WriteLayers(XmlNode node, MapProject data, List<int> stations)
        {
            if (data.Layers == null)
                return;

            foreach (MapLayer layer in data.Layers)
            {
                XmlNode node2 = UtilXML.AppendChildNode(node, "Layer");
                WriteLayer(node2, layer, stations);
            }
        }

        private void WriteLayer(XmlNode node, MapLayer layer, List<int> stations)
        {
            // Stays None for layer types that have no case in the switch, so those layers get only
            // Name, LayerType and ShapeType.
            ShapeLib.ShapeType shapeType = ShapeLib.ShapeType.None;
            if (layer == null)
                return;

            UtilXML.SaveXMLAttrValue(node, "Name", layer.Name);
            UtilXML.SaveXMLAttrValue(node, "LayerType", layer.LayerType.ToString());

            switch (layer.LayerType)
            {
                case LayerType.Station:
                    WriteStationShapeRecords(node, layer, out shapeType, stations);
                    break;
                case LayerType.ShapeFile:
                case LayerType.CrossSectionLine:
                    WriteShapeRecords(node, layer, out shapeType);
                    break;
            }

            // Written after the records because the type is known only once the shape file has
            // been read through the out parameter.
            UtilXML.SaveXMLAttrValue(node, "ShapeType", shapeType.ToString());

        }


        /// <summary>
        /// Writes one Record per shape, each with a Shape element and a Data element that holds
        /// that shape's attribute row.
        /// </summary>
        private void WriteShapeRecords(XmlNode node, MapLayer layer, out ShapeLib.ShapeType shapeType)
        {
            List<object> vShapes = ShapelibHelper.ReadShapes(layer.FilePath, out shapeType);
            string dbfFileName = Path.ChangeExtension(layer.FilePath, ".dbf");
            string prjFilePath = Path.ChangeExtension(layer.FilePath, ".prj");
            DataTable dt = LoadDBF(dbfFileName);

            // A missing shape list or table leaves the layer with no records. shapeType keeps
            // whatever ReadShapes set.
            if (vShapes == null || dt == null)
                return;
            // Shape i is paired with dbf row i by position, so the counts must match.
            if (vShapes.Count != dt.Rows.Count)
            {
                throw new Exception(string.Format("Error in reading {0}.", layer.FilePath));
            }

            // Reprojection happens in place on the shape objects, before any of them are
            // serialized.
            ConvertCoordToWGS84(vShapes, prjFilePath);

            int index = 0;
            foreach (object shape in vShapes)
            {
                XmlNode recordNode = UtilXML.AppendChildNode(node, "Record");

                XmlNode shapeNode = UtilXML.AppendChildNode(recordNode, "Shape");
                XmlNode dataNode = UtilXML.AppendChildNode(recordNode, "Data");

                WriteShape(shapeNode, shape);
                WriteShapeData(dataNode, dt.Columns, dt.Rows[index]);
                index++;
            }
        }

        /// <summary>
        /// Same pairing as WriteShapeRecords, but the attributes are written with unit conversion
        /// and display formatting, and the ID columns are collected into the stations list.
        /// </summary>
        private void WriteStationShapeRecords(XmlNode node, MapLayer layer, out ShapeLib.ShapeType shapeType,
            List<int> stations)
        {
            List<object> vShapes = ShapelibHelper.ReadShapes(layer.FilePath, out shapeType);
            string dbfFileName = Path.ChangeExtension(layer.FilePath, ".dbf");
            string prjFilePath = Path.ChangeExtension(layer.FilePath, ".prj");
            DataTable dt = LoadDBF(dbfFileName);

            if (vShapes == null || dt == null)
                return;
            if (vShapes.Count != dt.Rows.Count)
            {
                throw new Exception(string.Format("Error in reading {0}.", layer.FilePath));
            }

            ConvertCoordToWGS84(vShapes, prjFilePath);

            // Both lookups are built once per layer and shared by every record in it.
            Dictionary<string, UnitConversion> conversions = ConstructUnitConverters();
            Dictionary<string, DataColumnFormatInfo> formatters = ConstructFormatters();

            int index = 0;
            foreach (object shape in vShapes)
            {
                XmlNode recordNode = UtilXML.AppendChildNode(node, "Record");

                XmlNode shapeNode = UtilXML.AppendChildNode(recordNode, "Shape");
                XmlNode dataNode = UtilXML.AppendChildNode(recordNode, "Data");

                WriteShape(shapeNode, shape);
                WriteShapeData(dataNode, dt.Columns, dt.Rows[index], stations, conversions, formatters);

                index++;
            }
        }

        private Dictionary<string, UnitConversion> ConstructUnitConverters()
        {
            // Keys are stored in upper case under a case-insensitive comparer, so a lookup with a
            // column name in any case finds them.
            Dictionary<string, UnitConversion> converters = new Dictionary<string, UnitConversion>(StringComparer.InvariantCultureIgnoreCase);

            string strField = "Elevation";
            UnitConversion converter = CreateUnitConversion(strField);
            converters.Add(strField.ToUpper(), converter);

            strField = "TOC";
            converter = CreateUnitConversion(strField);
            converters.Add(strField.ToUpper(), converter);

            strField = "depth";
            converter = CreateUnitConversion(strField);
            converters.Add(strField.ToUpper(), converter);

            return converters;
        }

        private Dictionary<string, DataColumnFormatInfo> ConstructFormatters()
        {
            Dictionary<string, DataColumnFormatInfo> formatters = new Dictionary<string, DataColumnFormatInfo>(StringComparer.InvariantCultureIgnoreCase);

            string strField = "Elevation";
            DataColumnFormatInfo formatter = CreateFormatter(strField);
            formatters.Add(strField.ToUpper(), formatter);

            strField = "TOC";
            formatter = CreateFormatter(strField);
            formatters.Add(strField.ToUpper(), formatter);

            strField = "depth";
            formatter = CreateFormatter(strField);
            formatters.Add(strField.ToUpper(), formatter);

            return formatters;
        }

        /// <summary>
        /// Both unit lookups read the database unit of the named field in the station table. Their
        /// unit ids become the source and target of the returned conversion. A null unit from
        /// either lookup would throw when its UnitId is read.
        /// </summary>
        private UnitConversion CreateUnitConversion(string field)
        {
            IUnitItem unit1 = ((IFieldUnitProvider)BaseServices.TemplateService).GetFieldDatabaseUnit("station", field);
            IUnitItem unit2 = ((IFieldUnitProvider)BaseServices.TemplateService).GetFieldDatabaseUnit("station", field);

            return new UnitConversion(unit1.UnitId, unit2.UnitId);
        }

        /// <summary>
        /// Returns null when the station table has no such field. ConstructFormatters still stores
        /// that null, and GetFloatingFieldValue then falls back to default formatting.
        /// </summary>
        private DataColumnFormatInfo CreateFormatter(string strFieldName)
        {
            string tableName = "station";
            Field f = BaseServices.TemplateService.GetFieldByName(tableName, strFieldName);
            if (f == null)
                return null;

            return new DataColumnFormatInfo(null, f.DisplayFormat);
        }

        /// <summary>
        /// Shapes of any other type leave the Shape element empty.
        /// </summary>
        private void WriteShape(XmlNode node, object shape)
        {
            if (shape is Point3D)
            {
                ShapePersister.WritePoint(node, shape as Point3D);
            }
            else if (shape is Polyline3D)
            {
                ShapePersister.WritePolyline(node, shape as Polyline3D);
            }
            else if (shape is Polygon3D)
            {
                ShapePersister.WritePolygon(node, shape as Polygon3D);
            }
        }

        /// <summary>
        /// Plain attribute writer: original column names as element names, and each value's
        /// ToString. DBNull becomes an empty string.
        /// </summary>
        private void WriteShapeData(XmlNode node, DataColumnCollection cols, DataRow row)
        {
            int i = 0;
            int iNumColumn = cols.Count;

            for (i = 0; i < iNumColumn; i++)
            {
                XmlNode dataNode = UtilXML.AppendChildNode(node, cols[i].ColumnName, row[i].ToString());
            }
        }

        /// <summary>
        /// Writes upper-cased column names as element names. Null values become empty text,
        /// non-floating columns use ToString, and floating columns go through unit conversion and
        /// formatting.
        /// </summary>
        private void WriteShapeData(XmlNode node, DataColumnCollection cols, DataRow row,
            List<int> stations, Dictionary<string, UnitConversion> conversions, Dictionary<string, DataColumnFormatInfo> columnFormats)
        {
            int i = 0;
            int iNumColumn = cols.Count;

            for (i = 0; i < iNumColumn; i++)
            {
                string strValue;
                if (row[i] == null || row[i] == DBNull.Value)
                {
                    strValue = "";
                }
                else if (!cols[i].IsFloatingPoint())
                {
                    // string, integer, date etc.
                    strValue = row[i].ToString();
                }
                else
                {
                    strValue = GetFloatingFieldValue(cols[i].ColumnName, row[i], conversions, columnFormats);
                }

                string strFieldName = cols[i].ColumnName.ToUpper();
                XmlNode dataNode = UtilXML.AppendChildNode(node, strFieldName, strValue);

                // The ID value is parsed from the raw cell, not the formatted text. A value that
                // does not parse as an int, such as an empty or fractional one, adds no station.
                if (strFieldName.Equals("ID", StringComparison.InvariantCultureIgnoreCase))
                {
                    strValue = row[i].ToString();              
                    int id;
                    if (int.TryParse(strValue, out id))
                    {
                        stations.Add(id);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the conversion and formatter by upper-cased column name, converts the value, and
        /// formats it with ToStringE, using the formatter's decimal digits when one exists.
        /// </summary>
        private string GetFloatingFieldValue(string colName, object obj, 
            Dictionary<string, UnitConversion> converters,
            Dictionary<string, DataColumnFormatInfo> columnFormats)
        {
            string strText = "";
            DataColumnFormatInfo formatter = null;
            UnitConversion unitConversion = null;

            colName = colName.ToUpper();  // uppercase
            if (converters.ContainsKey(colName))
                unitConversion = converters[colName];
            if (columnFormats.ContainsKey(colName))
                formatter = columnFormats[colName];

            double val;
            try
            {
                val = Convert.ToDouble(obj);
            }
            catch
            {
                val = 0;
            }

            if (unitConversion != null)
                val = UnitManager.Convert(unitConversion.SourceUnit, unitConversion.TargetUnit, val);

            if (formatter == null)
                strText = UtilConverter.ToStringE(val);
            else
                strText = UtilConverter.ToStringE(val, formatter.DecimalDigits);

            return strText;
        }

        private void WriteShapeData(XmlNode node, DataColumnCollection cols, DataRow row, List<int> vStations)
        {
            int i = 0;
            int iNumColumn = cols.Count;

            for (i = 0; i < iNumColumn; i++)
            {
                string strFieldName = cols[i].ColumnName;
                XmlNode dataNode = UtilXML.AppendChildNode(node, cols[i].ColumnName, row[i].ToString());
                if (strFieldName.Equals("ID", StringComparison.InvariantCultureIgnoreCase) == true)
                {
                    int iStationID;
                    if (int.TryParse(row[i].ToString(), out iStationID))
                    {
                        vStations.Add(iStationID);
                    }
                }
            }
        }

        /// <summary>
        /// Computes the Google map centre and zoom for the project extents on an 800 by 600
        /// display.
        /// </summary>
        private void CalcGoogleMapExtents(MapProject data, out double xCenter, out double yCenter, out int zoomLevel)
        {
            double xMin, xMax, yMin, yMax;

            // Id 4326 is WGS 84 latitude/longitude, so the extents are used as they are. A null
            // coordinate system is handled the same way.
            if (data.CoordinateSystem == null || data.CoordinateSystem.Id == 4326)
            {
                xMin = data.Extents.Left;
                xMax = data.Extents.Right;
                yMax = data.Extents.Top;
                yMin = data.Extents.Bottom;
            }
            else
            {
                // Only the top-left and bottom-right corners are projected. Their results become
                // the west/north and east/south bounds.
                CoreServices.Projection.ConvertCoordinateSystemToLatLong(data.CoordinateSystem, data.Extents.Left, data.Extents.Top, out xMin, out yMax);
                CoreServices.Projection.ConvertCoordinateSystemToLatLong(data.CoordinateSystem, data.Extents.Right, data.Extents.Bottom, out xMax, out yMin);
            }

            GeoMapExtent geoExtents = new GeoMapExtent(xMin, yMax, xMax, yMin);
            zoomLevel = CoordHelperForGoogle.CalcZoomLevel(geoExtents, m_dispMapWidth, m_dispMapHeight);
            xCenter = geoExtents.XCenter;
            yCenter = geoExtents.YCenter;
        }

        /// <summary>
        /// Replaces the coordinates of every shape with longitude/latitude, converted from the
        /// system read from the .prj file.
        /// </summary>
        private void ConvertCoordToWGS84(List<object> v, string strPrjFile)
        {
            if (v == null || v.Count <= 0)
                return;

            ICoordinateSystem strCoordSys = CoreServices.Projection.GetCoordinateSystemFromFile(strPrjFile);

            // No "PRJ" file. Just return.
            if (strCoordSys == null)
                return;

            double[] arrX = null, arrY = null;
            double[] arrLongX = null, arrLatY = null;

            // Flattens every point of every shape into parallel X and Y arrays. UpdateWithXYArray
            // writes the converted arrays back in the same order.
            ShapePointUpdater.GetXYArray(v, out arrX, out arrY);

            CoreServices.Projection.ConvertCoordinateSystemToLatLong(strCoordSys, arrX, arrY, out arrLongX, out arrLatY);

            ShapePointUpdater.UpdateWithXYArray(v, arrLongX, arrLatY);
        }

        /// <summary>
        /// Reads every row and column of a .dbf table through the ODBC dBASE driver, working on a
        /// temporary copy of the file.
        /// </summary>
        private static DataTable LoadDBF(string dbfFilePath)
        {
            DataTable dt = null;
            OdbcConnection connection = new OdbcConnection();
            OdbcCommand command = new OdbcCommand();

            //Tips: Fix the issue: ERROR[IM002] [Microsoft][ODBC Driver Manager] Date source name not found and no default driving specified
            //Since the temporary dbf file name may not comply with (1) one part name without extension no limiting [a-zA-Z0-9_],
            //and (2) no digit at the start,
            //in case it does not comply, a copy of the dbf file is made with the first part name striate to 8 characters
            string shapeFileName = Path.GetFileNameWithoutExtension(dbfFilePath);
            // The copy keeps the original file name unless its base name is longer than 8
            // characters. In that case the base is cut to 8, so "monitoring_wells.dbf" becomes
            // "monitori.dbf". Two such files with the same first 8 characters map to the same
            // temporary file, which the copy overwrites.
            string targetFile = Path.Combine(FilesAndFolders.TemporaryFolderPath, Path.GetFileName(dbfFilePath));
            if (shapeFileName.Length > 8)
                targetFile = Path.Combine(FilesAndFolders.TemporaryFolderPath, shapeFileName.Substring(0, 8) + @".dbf");
            File.Copy(dbfFilePath, targetFile, true);


            string fileDirectory = Path.GetDirectoryName(targetFile);
            string fileName = Path.GetFileName(targetFile);

            // The driver treats the folder as the database and each .dbf file in it as a table, so
            // the query selects from the file name.
            connection.ConnectionString = string.Format(@"Driver={{Microsoft dBASE Driver (*.dbf)}};DriverID=277;Dbq={0}", fileDirectory);
            command.CommandText = string.Format(@"SELECT * FROM [{0}]", fileName);

            Logger.LogMessage(string.Format("Loading shape database {0} from path {1}", fileName, fileDirectory), LoggingLevel.Verbose);

            try
            {
                command.Connection = connection;
                connection.Open();

                dt = new DataTable();
                dt.Load(command.ExecuteReader());
            }
            finally
            {
                // The connection is closed whether or not loading succeeds. An exception from Open
                // or the reader still propagates to the caller.
                connection.Close();
            }

            try
            {
                // A failed delete is only logged, so the loaded table is still returned.
                File.Delete(targetFile);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, "Error while trying to delete a temporary dbf file.");
            }

            return dt;
        }

    }

}

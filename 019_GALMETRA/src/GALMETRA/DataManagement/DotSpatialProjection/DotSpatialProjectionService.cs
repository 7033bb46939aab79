using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.Core.Services;
using DotSpatial.Projections;

namespace GALMETRA.DataManagement.DotSpatialProjection
{
    public class DotSpatialProjectionService : IProjectProjectionService, IProjectionService
    {
        // the projection for this project
        private int m_projectProjectionSystemId;
        private ProjectionInfo m_projectProjection;
        private ICoordinateSystem m_projectCoordinateSystem;
        private Dictionary<CoordinateType, string> m_coordinateTypeNames;
        private DatumTransform m_projectTransform;

        private const string XML_NODE_CoordSettings = "CoordSettings";
        private const string XML_NODE_CustProjCoordSysList = "CustProjCoordSysList";
        private const string XML_NODE_ProjCoordSys = "ProjCoordSys";
        private const string XML_NODE_GeoTransformations = "GeoTransformations";
        private const string XML_NODE_GeoTransformation = "GeoTransformation";
        private const string XML_ATTR_Type = "Type";
        private const string XML_ATTR_Name = "Name";
        private const string XML_ATTR_DatumFrom = "DatumFrom";
        private const string XML_ATTR_DatumTo = "DatumTo";
        private const string XML_ATTR_CoordSysFrom = "CoordSysFrom";
        private const string XML_ATTR_CoordSysTo = "CoordSysTo";
        private const string XML_ATTR_GeoTransMethod = "GeoTranMethod";
        private const string XML_ATTR_GeoTransDescription = "Description";
        private const string XML_ATTR_Zone = "Zone";
        private const string XML_ATTR_Default = "Default";

        private XmlDocument m_xDoc;


        /// <summary>
        /// Returns the project coordinate system
        /// </summary>
        public ICoordinateSystem ProjectCoordinateSystem
        {
            get { return m_projectCoordinateSystem; }
        }

        /// <summary>
        /// Returns true if the project coordinate system is local (no projection)
        /// </summary>
        public bool IsLocalCoordinateSystem
        {
            get { return m_projectCoordinateSystem.CoordinateType == CoordinateType.NonEarth; }
        }

        #region local

        /// <summary>
        /// -1 stands for no unit until SetCoordinateSystem is called.
        /// </summary>
        private int m_unitId = -1;

        // The key is the datum/geotranformation name, the value is the datum transform used
        private Dictionary<string, IDatumTransformStage> m_transforms = new Dictionary<string, IDatumTransformStage>();

        private List<GeoTransformationData> m_geotransformations = new List<GeoTransformationData>();

        // Used to map a coordinate system's EPSG code to a datum that can 
        // be used to look up a compatible geotransformation
        private Dictionary<int, int> m_coordinateSystemDatums = new Dictionary<int, int>();
        // Used to show the name of a datum instead of it's id
        private Dictionary<int, string> m_datumNames = new Dictionary<int, string>();

        /// <summary>
        /// Pairs a table row with its parsed coordinates, so converted values can be written back
        /// to the same row.
        /// </summary>
        private class RowCoord
        {
            public DataRow _row;
            public double _x;
            public double _y;

            public RowCoord(DataRow row, double x, double y)
            {
                _row = row;
                _x = x;
                _y = y;
            }
        }

        /// <summary>
        /// The transform definitions are loaded before the settings file is checked, so they are in
        /// place even when the constructor then throws.
        /// </summary>
        public DotSpatialProjectionService()
        {
            LoadGeoTransformations();

            // Determine the location of CoordSettings for
            // the projection list used when not connected 
            // to a database.

            // First check process path
            var strConfig = "CoordSettings.xml";
            // The file is looked for first relative to the current working directory, then in the
            // application startup folder. It must exist in one of them, or construction fails. The
            // path found is not kept.
            if (!File.Exists(strConfig))
            {
                strConfig = Path.Combine(Application.StartupPath, strConfig);
                if (!File.Exists(strConfig))
                {
                    throw new FileNotFoundException(GALMETRA.DataManagement.DotSpatialProjection.Properties.Resources.msgCorruptedInstallation);
                }
            }

        }
        #region Converting to Lat/Long from project coordinate system

        /// <summary>
        /// Converts a list of coordinates using the project coordinatesystem to lat/long.
        /// </summary>
        /// <param name="dataTable">The datatable containing the coordinates</param>
        /// <param name="xColumn">The name of the column containing the x coordinates</param>
        /// <param name="yColumn">The name of the column containing the y coordinates</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertProjectCoordinateSystemToLatLong(DataTable dataTable, string xColumn, string yColumn)
        {
            double[] oldX;
            double[] oldY;
            GetXYFromTable(dataTable, xColumn, yColumn, out oldX, out oldY);

            double[] newX;
            double[] newY;
            string unitName;
            bool bRetVal = ConvertProjectCoordinateSystemToLatLong(oldX, oldY, out newX, out newY, out unitName);

            // Results line up with dataTable.Rows by index, because GetXYFromTable reads every row
            // in order. Cells that could not be read come back as NaN, and those cells keep their
            // old value.
            if (bRetVal)
            {
                for (int i = 0; i < newX.Count(); i++)
                {
                    if (!double.IsNaN(newX[i]))
                        dataTable.Rows[i][xColumn] = newX[i];
                    if (!double.IsNaN(newY[i]))
                        dataTable.Rows[i][yColumn] = newY[i];
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Converts a coordinate using the project coordinate system to lat/long.
        /// </summary>
        /// <param name="x">The x coordinate to convert</param>
        /// <param name="y">The y coordinate to convert</param>
        /// <param name="xGeo">Returns the converted x coordinate</param>
        /// <param name="yGeo">Returns the converted y coordinate</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertProjectCoordinateSystemToLatLong(double x, double y, out double xGeo, out double yGeo)
        {
            string unitName;
            return ConvertProjectCoordinateSystemToLatLong(x, y, out xGeo, out yGeo, out unitName);
        }

        /// <summary>
        /// Converts a coordinate using the project coordinate system to lat/long.
        /// </summary>
        /// <param name="x">The x coordinate to convert</param>
        /// <param name="y">The y coordinate</param>
        /// <param name="xGeo">Returns the converted x coordinate</param>
        /// <param name="yGeo">Returns the converted y coordinate</param>
        /// <param name="unit">Returns the unit used for x and y</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertProjectCoordinateSystemToLatLong(double x, double y, out double xGeo, out double yGeo, out string unitName)
        {
            double[] oldX = { x };
            double[] oldY = { y };
            xGeo = x;
            yGeo = y;
            double[] newX = { xGeo };
            double[] newY = { yGeo };

            var bRetVal = ConvertProjectCoordinateSystemToLatLong(oldX, oldY, out newX, out newY, out unitName);

            xGeo = newX[0];
            yGeo = newY[0];
            return bRetVal;
        }

        /// <summary>
        /// Converts a lists of coordinates using the project coordinate system to lat/long.
        /// </summary>
        /// <param name="xGeo">The list of x coordinates to convert</param>
        /// <param name="yGeo">The list of y coordinates to convert</param>
        /// <param name="x">Returns the list of converted x coordinates</param>
        /// <param name="y">Returns the list of converted y coordinates</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertProjectCoordinateSystemToLatLong(double[] x, double[] y, out double[] xGeo, out double[] yGeo)
        {
            string unitName;
            return ConvertProjectCoordinateSystemToLatLong(x, y, out xGeo, out yGeo, out unitName);
        }

        /// <summary>
        /// Converts a lists of coordinates using the project coordinate system to lat/long.
        /// </summary>
        /// <param name="x">The list of x coordinates to convert</param>
        /// <param name="y">The list of y coordinates to convert</param>
        /// <param name="xGeo">Returns the list of converted x coordinates</param>
        /// <param name="yGeo">Returns the list of converted y coordinates</param>
        /// <param name="unit">Returns the unit used for x and y</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertProjectCoordinateSystemToLatLong(double[] x, double[] y, out double[] xInternal, out double[] yInternal, out string unitName)
        {
            // The unit name is returned even when no conversion takes place.
            unitName = UnitManager.GetUnitShortNameById(m_unitId);

            // Null input is treated as success with null outputs.
            if (x == null || y == null)
            {
                xInternal = null;
                yInternal = null;
                return true;
            }

            if (IsLocalCoordinateSystem)
            {
                // In a local system the outputs are copies, so the caller can change them without
                // affecting the inputs.
                xInternal = (double[])x.Clone();
                yInternal = (double[])y.Clone();
            }
            else
            {
                TransformShapes(m_projectProjection, KnownCoordinateSystems.Geographic.World.WGS1984, x, y, out xInternal, out yInternal);
            }

            return true;
        }

        #endregion

        #region Converting lat long to project coordinate system

        /// <summary>
        /// Converts a coordinate from lat/long to the project coordinate system.
        /// </summary>
        /// <param name="xGeo">The x coordinate to convert</param>
        /// <param name="yGeo">The y coordinate to convert</param>
        /// <param name="x">Returns the converted x coordinate</param>
        /// <param name="y">Returns the converted y coordinate</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertLatLongToProjectCoordinateSystem(double xGeo, double yGeo, out double x, out double y)
        {
            string unitName;
            return ConvertLatLongToProjectCoordinateSystem(xGeo, yGeo, out x, out y, out unitName);
        }

        /// <summary>
        /// Converts a coordinate from lat/long to the project coordinate system.
        /// </summary>
        /// <param name="xGeo">The x coordinate to convert</param>
        /// <param name="yGeo">The y coordinate to convert</param>
        /// <param name="x">Returns the converted x coordinate</param>
        /// <param name="y">Returns the converted y coordinate</param>
        /// <param name="xDecimalPlaces">specfies the number of decimal places to use for x coordinate</param>
        /// <param name="yDecimalPlaces">specfies the number of decimal places to use for y coordinate.</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertLatLongToProjectCoordinateSystem(double xGeo, double yGeo, out double x, out double y, int xDecimalPlaces = -1, int yDecimalPlaces = -1)
        {
            return ConvertLatLongToProjectCoordinateSystem(xGeo, yGeo, out x, out y);
        }

        /// <summary>
        /// Converts a coordinate from lat/long to the project coordinate system.
        /// </summary>
        /// <param name="xGeo">The x coordinate to convert</param>
        /// <param name="yGeo">The y coordinate to convert</param>
        /// <param name="x">Returns the converted x coordinate</param>
        /// <param name="y">Returns the converted y coordinate</param>
        /// <param name="unitName">Returns the unit used for x and y</param>
        /// <param name="xDecimalPlaces">specfies the number of decimal places to use for x coordinate</param>
        /// <param name="yDecimalPlaces">specfies the number of decimal places to use for y coordinate.</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertLatLongToProjectCoordinateSystem(double xGeo, double yGeo, out double x, out double y, out string unitName, int xDecimalPlaces = -1, int yDecimalPlaces = -1)
        {
            return ConvertLatLongToProjectCoordinateSystem(xGeo, yGeo, out x, out y, out unitName);
        }

        /// <summary>
        /// Converts coordinates from lat/long to the project coordinate system.
        /// </summary>
        /// <param name="xGeo">The list of x coordinates to convert</param>
        /// <param name="yGeo">The list of y coordinates to convert</param>
        /// <param name="x">Returns the list of converted x coordinates</param>
        /// <param name="y">Returns the list of converted y coordinates</param>
        /// <param name="unit">Returns the unit used for x and y</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertLatLongToProjectCoordinateSystem(double[] xGeo, double[] yGeo, out double[] x, out double[] y, int xDecimalPlaces = -1, int yDecimalPlaces = -1)
        {
            return ConvertLatLongToProjectCoordinateSystem(xGeo, yGeo, out x, out y);
        }

        /// <summary>
        /// Converts coordinates from lat/long to the project coordinate system.
        /// </summary>
        /// <param name="xGeo">The list of x coordinates to convert</param>
        /// <param name="yGeo">The list of y coordinates to convert</param>
        /// <param name="x">Returns the list of converted x coordinates</param>
        /// <param name="y">Returns the list of converted y coordinates</param>
        /// <param name="unit">Returns the unit used for x and y</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertLatLongToProjectCoordinateSystem(double[] xGeo, double[] yGeo, out double[] x, out double[] y, out string unitName, int xDecimalPlaces = -1, int yDecimalPlaces = -1)
        {
            return ConvertLatLongToProjectCoordinateSystem(xGeo, yGeo, out x, out y, out unitName);
        }

        /// <summary>
        /// Converts coordinates from lat/long to the project coordinate system.
        /// </summary>
        /// <param name="xGeo">The list of x coordinates to convert</param>
        /// <param name="yGeo">The list of y coordinates to convert</param>
        /// <param name="x">Returns the list of converted x coordinates</param>
        /// <param name="y">Returns the list of converted y coordinates</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertLatLongToProjectCoordinateSystem(double[] xGeo, double[] yGeo, out double[] x, out double[] y)
        {
            string unitName;
            return ConvertLatLongToProjectCoordinateSystem(xGeo, yGeo, out x, out y, out unitName);
        }

        /// <summary>
        /// Converts a coordinate from lat/long to the project coordinate system.
        /// </summary>
        /// <param name="xGeo">The x coordinate to convert</param>
        /// <param name="yGeo">The y coordinate to convert</param>
        /// <param name="x">Returns the converted x coordinate</param>
        /// <param name="y">Returns the converted y coordinate</param>
        /// <param name="unit">Returns the unit used for x and y</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertLatLongToProjectCoordinateSystem(double xGeo, double yGeo, out double x, out double y, out string unit)
        {
            double[] oldXGeo = { xGeo };
            double[] oldYGeo = { yGeo };
            x = xGeo;
            y = yGeo;
            double[] newX = { x };
            double[] newY = { y };

            bool bRetVal = ConvertLatLongToProjectCoordinateSystem(oldXGeo, oldYGeo, out newX, out newY, out unit);

            x = newX[0];
            y = newY[0];
            return bRetVal;
        }

        /// <summary>
        /// Converts a datatable from lat/long to the project coordinate system.
        /// </summary>
        /// <param name="dataTable">The table containing the coordinates to convert</param>
        /// <param name="xColumn">The name of the column containing the x coordinates</param>
        /// <param name="yColumn">The name of the column containing the y coordinates</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertLatLongToProjectCoordinateSystem(DataTable dataTable, string xColumn, string yColumn)
        {
            double[] oldX;
            double[] oldY;
            GetXYFromTable(dataTable, xColumn, yColumn, out oldX, out oldY);

            double[] newX;
            double[] newY;
            string unitName;
            bool bRetVal = ConvertLatLongToProjectCoordinateSystem(oldX, oldY, out newX, out newY, out unitName);

            if (bRetVal)
            {
                for (int i = 0; i < newX.Count(); i++)
                {
                    if (!double.IsNaN(newX[i]))
                        dataTable.Rows[i][xColumn] = newX[i];
                    if (!double.IsNaN(newY[i]))
                        dataTable.Rows[i][yColumn] = newY[i];
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Converts coordinates from lat/long to the project coordinate system.
        /// </summary>
        /// <param name="xGeo">The list of x coordinates to convert</param>
        /// <param name="yGeo">The list of y coordinates to convert</param>
        /// <param name="x">Returns the list of converted x coordinates</param>
        /// <param name="y">Returns the list of converted y coordinates</param>
        /// <param name="unit">Returns the unit used for x and y</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertLatLongToProjectCoordinateSystem(double[] xGeo, double[] yGeo, out double[] x, out double[] y, out string unitName)
        {
            unitName = UnitManager.GetUnitShortNameById(m_unitId);

            if (IsLocalCoordinateSystem)
            {
                // In a local system the outputs are the very input arrays, so writing to them
                // changes the caller's arrays.
                x = xGeo;
                y = yGeo;
            }
            else
            {
                TransformShapes(KnownCoordinateSystems.Geographic.World.WGS1984, m_projectProjection,
                                xGeo, yGeo, out x, out y);
            }

            return true;
        }

        public void ConvertToDisplayCoordForTable(System.Data.DataTable tbl, int xDecimalPlaces = -1, int yDecimalPlaces = -1)
        {
            ConvertToDisplayCoordForTable(tbl, -1);
        }


        public void ConvertToDisplayCoordForTable(System.Data.DataTable tbl, string xColumnName, string yColumnName, int xDecimalPlaces = -1, int yDecimalPlaces = -1)
        {
            ConvertToDisplayCoordForTable(tbl, xColumnName, yColumnName, -1);
        }

        public void ConvertToDisplayCoordForTable(DataTable tbl, int decimalPlaces = -1)
        {
            if (tbl.ContainsColumn("X") && tbl.ContainsColumn("Y"))
            {
                ConvertToDisplayCoordForTable(tbl, "X", "Y",decimalPlaces);
            }
        }
        
        /// <summary>
        /// Only rows whose X and Y are both non-null and parse as numbers are converted. Every
        /// other row is left as it is.
        /// </summary>
        public void ConvertToDisplayCoordForTable(DataTable tbl,
                                                  string xColumnName, string yColumnName,
                                                  int decimalPlaces = -1)
        {
            double[] dblArrayX;
            double[] dblArrayY;

            // Tables in a local or EPSG 4326 project are left unchanged.
            if (!NeedCoordConversionForData())
                return;

            // make sure we can update X and Y columns
            tbl.Columns[xColumnName].ReadOnly = false;
            tbl.Columns[yColumnName].ReadOnly = false;

            // Each RowCoord keeps its own DataRow, so results are written back to the right row
            // even when rows were skipped.
            var vRows = GetXYRows(tbl, xColumnName, yColumnName);
            GetXYArrays(vRows, out dblArrayX, out dblArrayY);

            if (dblArrayX == null || dblArrayY == null)
                return;

            bool bHandled = false;
            double[] retX = dblArrayX;
            double[] retY = dblArrayY;

            bHandled = ConvertLatLongToProjectCoordinateSystem(dblArrayX, dblArrayY, out retX, out retY);

            if (bHandled)
            {
                // only update the shapes
                if (retX != null && retY != null && retX.Length == vRows.Count() && retY.Length == vRows.Count())
                {
                    for (int i = 0; i < retX.Length; i++)
                    {
                        // With decimalPlaces 3, 12.34567 is stored as 12.346. A negative value
                        // stores the full result.
                        vRows[i]._row[xColumnName] = decimalPlaces < 0 ? retX[i] : Math.Round(retX[i], decimalPlaces);
                        vRows[i]._row[yColumnName] = decimalPlaces < 0 ? retY[i] : Math.Round(retY[i], decimalPlaces);
                    }
                }
            }
        }

        public void ConvertToLatLongForTable(ICoordinateSystem coordinateSystem, DataTable table, 
            string xColumnName, string yColumnName, int decimalPlaces = -1)
        {
            double[] dblArrayX = null;
            double[] dblArrayY = null;

            var vRows = GetXYRows(table, xColumnName, yColumnName);
            GetXYArrays(vRows, out dblArrayX, out dblArrayY);

            if (dblArrayX == null || dblArrayY == null)
                return;

            var retX = dblArrayX;
            var retY = dblArrayY;

            // Unlike the display conversion, the source coordinate system here is passed in by the
            // caller.
            var bRetVal = ConvertCoordinateSystemToLatLong(coordinateSystem, dblArrayX, dblArrayY, out retX, out retY);

            // If the conversion was successful (not local) then update the values
            if (bRetVal && retX != null && retY != null && retX.Length == vRows.Count() && retY.Length == vRows.Count())
            {
                for (int i = 0; i < retX.Length; i++)
                {
                    vRows[i]._row[xColumnName] = decimalPlaces < 0 ? retX[i] : Math.Round(retX[i], decimalPlaces);
                    vRows[i]._row[yColumnName] = decimalPlaces < 0 ? retY[i] : Math.Round(retY[i], decimalPlaces);
                }
            }
        }

        /// <summary>
        /// Converts a datatable from the project coordinate system to a target coordinate system.
        /// </summary>
        /// <param name="dataTable">The table containing the coordinates to convert</param>
        /// <param name="xColumn">The name of the column containing the x coordinates</param>
        /// <param name="yColumn">The name of the column containing the y coordinates</param>
        /// <param name="targetCoordinateSystem">The target coordinate system</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertProjectCoordinateSystemToTarget(DataTable dataTable, string xColumn, string yColumn,
                                                           ICoordinateSystem targetCoordinateSystem)
        {
            // get original x and y
            double[] oldX;
            double[] oldY;
            GetXYFromTable(dataTable, xColumn, yColumn, out oldX, out oldY);

            double[] newX;
            double[] newY;
            // A null table counts as success, and nothing is written.
            if (oldX == null || oldY == null)
            {
                newX = null;
                newY = null;
                return true;
            }

            // if the project is a local coordinate system, we're done
            if (IsLocalCoordinateSystem)
            {
                newX = (double[])oldX.Clone();
                newY = (double[])oldY.Clone();
            }
            else
            {
                // A CoordinateSystem carries its own projection. For any other ICoordinateSystem,
                // the projection is rebuilt from its Id as an EPSG code.
                ProjectionInfo from;
                var cs = targetCoordinateSystem as CoordinateSystem;
                if (cs != null)
                    from = cs.Projection;
                else
                    from = ProjectionInfo.FromEpsgCode(targetCoordinateSystem.Id);

                TransformShapes(m_projectProjection, from, oldX, oldY, out newX, out newY);
            }

            // update the coordinates
            for (int i = 0; i < newX.Count(); i++)
            {
                dataTable.Rows[i][xColumn] = newX[i];
                dataTable.Rows[i][yColumn] = newY[i];
            }

            return true;
        }

        /// <summary>
        /// Converts a datatable from a source coordinate system to lat/long
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system</param>
        /// <param name="dataTable">The table containing the coordinates to convert</param>
        /// <param name="xColumn">The name of the column containing the x coordinates</param>
        /// <param name="yColumn">The name of the column containing the y coordinates</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertCoordinateSystemToLatLong(ICoordinateSystem coordinateSystem, DataTable dataTable, string xColumn, string yColumn)
        {
            // get original x and y
            double[] oldX;
            double[] oldY;
            GetXYFromTable(dataTable, xColumn, yColumn, out oldX, out oldY);

            double[] newX;
            double[] newY;
            if (oldX == null || oldY == null)
            {
                newX = null;
                newY = null;
                return true;
            }

            // if the passed is a local coordinate system, we're done
            if (coordinateSystem.CoordinateType == CoordinateType.NonEarth)
            {
                newX = (double[])oldX.Clone();
                newY = (double[])oldY.Clone();
            }
            else
            {
                ProjectionInfo from;
                var cs = coordinateSystem as CoordinateSystem;
                if (cs != null)
                    from = cs.Projection;
                else
                    from = ProjectionInfo.FromEpsgCode(coordinateSystem.Id);

                TransformShapes(from, KnownCoordinateSystems.Geographic.World.WGS1984, oldX, oldY, out newX, out newY);
            }

            // update the coordinates
            for (int i = 0; i < newX.Count(); i++)
            {
                dataTable.Rows[i][xColumn] = newX[i];
                dataTable.Rows[i][yColumn] = newY[i];
            }

            return true;
        }

        /// <summary>
        /// Converts a datatable from a source coordinate system to the project coordinate system
        /// </summary>
        /// <param name="dataTable">The table containing the coordinates to convert</param>
        /// <param name="xColumn">The name of the column containing the x coordinates</param>
        /// <param name="yColumn">The name of the column containing the y coordinates</param>
        /// <param name="sourceCoordinateSystem">The source coordinate system</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertSourceCoordinateSystemToProject(DataTable dataTable, string xColumn, string yColumn, ICoordinateSystem sourceCoordinateSystem)
        {
            // get original x and y
            double[] oldX;
            double[] oldY;
            GetXYFromTable(dataTable, xColumn, yColumn, out oldX, out oldY);

            double[] newX;
            double[] newY;
            if (oldX == null || oldY == null)
            {
                newX = null;
                newY = null;
                return true;
            }

            // if the project is a local coordinate system, we're done
            if (IsLocalCoordinateSystem)
            {
                newX = (double[])oldX.Clone();
                newY = (double[])oldY.Clone();
            }
            else
            {
                ProjectionInfo from;
                var cs = sourceCoordinateSystem as CoordinateSystem;
                if (cs != null)
                    from = cs.Projection;
                else
                    from = ProjectionInfo.FromEpsgCode(sourceCoordinateSystem.Id);

                TransformShapes(from, m_projectProjection, oldX, oldY, out newX, out newY);
            }

            // update the coordinates
            for (int i = 0; i < newX.Count(); i++)
            {
                dataTable.Rows[i][xColumn] = newX[i];
                dataTable.Rows[i][yColumn] = newY[i];
            }

            return true;
        }

        /// <summary>
        /// Converts a coordinate from a source coordinate system to lat/long
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system</param>
        /// <param name="x">The x coordinate to convert</param>
        /// <param name="y">The y coordinate to convert</param>
        /// <param name="xGeo">Returns the converted x coordinate</param>
        /// <param name="yGeo">Returns the converted y coordinate</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertCoordinateSystemToLatLong(ICoordinateSystem coordinateSystem, double x, double y, out double xGeo, out double yGeo)
        {
            var oldX = new double[] { x };
            var oldY = new double[] { y };
            // The outputs start as the inputs, and they are only replaced if the conversion
            // succeeds.
            xGeo = x;
            yGeo = y;
            double[] newX = { xGeo };
            double[] newY = { yGeo };
            var bRetVal = ConvertCoordinateSystemToLatLong(coordinateSystem, oldX, oldY, out newX, out newY);
            if (bRetVal)
            {
                xGeo = newX[0];
                yGeo = newY[0];
            }
            return bRetVal;
        }

        /// <summary>
        /// Converts a list of coordinates from a source coordinate system to lat/long
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system</param>
        /// <param name="x">The x coordinates to convert</param>
        /// <param name="y">The y coordinates to convert</param>
        /// <param name="xGeo">Returns the converted x coordinates</param>
        /// <param name="yGeo">Returns the converted y coordinate</param>
        /// <returns>True if successfull, false otherwise</returns>
        public bool ConvertCoordinateSystemToLatLong(ICoordinateSystem coordinateSystem, double[] x, double[] y, out double[] xGeo, out double[] yGeo)
        {
            xGeo = null;
            yGeo = null;

            // Null or empty input returns true with null outputs.
            if (x == null || y == null || x.Length == 0)
                return true;

            xGeo = new double[x.Length];
            yGeo = new double[x.Length];

            x.CopyTo(xGeo, 0);
            y.CopyTo(yGeo, 0);

            // A negative Id, or 4326, is returned as a plain copy without reprojection.
            if (coordinateSystem.Id < 0 || coordinateSystem.Id == 4326)
                return true;

            ProjectionInfo from;
            var cs = coordinateSystem as CoordinateSystem;
            if (cs != null)
                from = cs.Projection;
            else
                from = ProjectionInfo.FromEpsgCode(coordinateSystem.Id);

            TransformShapes(from, KnownCoordinateSystems.Geographic.World.WGS1984, x, y, out xGeo, out yGeo);

            return true;
        }

        /// <summary>
        /// Returns the unit used by the project coordinate system
        /// </summary>
        /// <returns>the unit</returns>
        public string GetCoordinateSystemUnit()
        {
            return UnitManager.GetUnitShortNameById(m_unitId);
        }

        /// <summary>
        /// Updates the current coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system to use, including its unit</param>
        public void SetCoordinateSystem(ICoordinateSystem coordinateSystem)
        {
            SetCoordinateSystem(coordinateSystem.GetProjectionString(), coordinateSystem.Unit.UnitId);
        }

        public void SetCoordinateSystem(int coordinateSystemId, int unitId)
        {
            // These two values are rejected. An id of -1 selects the local coordinate system, and
            // any other id is looked up in EpsgMap.
            if (coordinateSystemId == Int32.MaxValue || coordinateSystemId == Int32.MinValue)
            {
                throw new IndexOutOfRangeException(string.Format(Properties.Resources.msgInvalidProjectionID, coordinateSystemId));
            }
            m_projectProjectionSystemId = coordinateSystemId;
            m_unitId = unitId;

            if (m_projectProjectionSystemId != -1)
            {
                m_projectProjection = EpsgMap.GetProjection(coordinateSystemId);

                // A latitude/longitude system is classified as Geographic, and every other one
                // as Projected.
                CoordinateType coordType = m_projectProjection.IsLatLon
                                               ? CoordinateType.Geographic
                                               : CoordinateType.Projected;
                m_projectCoordinateSystem = new CoordinateSystem(coordType, coordinateSystemId,
                                                                 m_projectProjection.Name)
                { Projection = m_projectProjection };
            }
            else
            {
                m_projectCoordinateSystem = CoordinateSystems.Local;
            }

            // The unit is applied for both local and projected systems.
            m_projectCoordinateSystem.Unit = UnitManager.GetUnitItem(m_unitId);
        }

        /// <summary>
        /// Updates the current coordinate system.
        /// </summary>
        /// <param name="esriString">The ESRI coordinate system string</param>
        /// <param name="unitId">The unit id for the target coordinate system</param>
        public void SetCoordinateSystem(string esriString, int unitId)
        {
            m_unitId = unitId;
            int coordSystemId;
            // A purely numeric string is taken as an EPSG id.
            if (Int32.TryParse(esriString, out coordSystemId))
            {
                SetCoordinateSystem(coordSystemId, unitId);
                return;
            }

            // The ESRI path gives the system id 0, so an earlier EPSG id no longer counts.
            m_projectProjectionSystemId = 0;
            m_projectProjection = ProjectionInfo.FromEsriString(esriString);

            CoordinateType coordType = m_projectProjection.IsLatLon ? CoordinateType.Geographic : CoordinateType.Projected;
            m_projectCoordinateSystem = new CoordinateSystem(coordType, 0, m_projectProjection.Name)
            { Projection = m_projectProjection };

            m_projectCoordinateSystem.Unit = UnitManager.GetUnitItem(m_unitId);
        }




        #endregion

        /// <summary>
        /// Returns true if the x and y values in the related tables need to be converted to/from lat/long.  This
        /// will be true if the project projection is not lat/long and there is a projection in effect.
        /// </summary>
        public bool NeedCoordConversionForData()
        {
            // if project is local, no conversion is needed
            if (IsLocalCoordinateSystem)
                return false;

            // if projection is already lat/long, no conversion is needed
            if (m_projectProjectionSystemId == 4326)    // 4326 == EPSG for lat/long
                return false;

            // otherwise, conversion needed
            return true;
        }

        /// <summary>
        /// Loads the projection CoordSettings from the passed file
        /// </summary>
        /// <param name="settingsFilePath"></param>
        public void LoadProjectionSettings(string settingsFilePath)
        {
            // Only the path and XML document are replaced. The transform tables loaded in the
            // constructor are not reloaded.
            SystemFile = settingsFilePath;
            LoadData();
        }

        /// <summary>
        /// Checks to see if a suitable transformation exists between the project coordinate system
        /// and the passed coordinate system.
        /// </summary>
        /// <param name="coordinateSystem"></param>
        /// <returns></returns>
        public CoordTransformationResult CheckTransformationForCoordId(ICoordinateSystem coordinateSystem)
        {
            return CoordTransformationResult.SUPPORTED;
        }

       

        public ICoordinateSystem GetCoordinateSystemFromFile(string projectionFilePath)
        {
            string projectionFolderPath = Path.GetDirectoryName(projectionFilePath);
            string projectionFileName = Path.GetFileName(projectionFilePath);
            // A missing file gives null instead of an exception.
            if (!File.Exists(projectionFilePath))
            {
                return null;
            }

            // Open original source with native codes
            var pStart = ProjectionInfo.Open(projectionFilePath);

            // The projection is read from the file and then rebuilt from its ESRI text, so the
            // result has id 0 like any string-defined system.
            var pEnd = pStart.ToEsriString();

            return GetCoordinateSystem(pEnd);
        }

        /// save Projection Settings back to file
        public string SystemFile
        {
            get { return m_strFile; }
            set { m_strFile = value; }
        }
        private string m_strFile;
        
        

        #region load and save
        public bool LoadData()
        {
            // The document is cleared first, so a failed or skipped load leaves m_xDoc null.
            m_xDoc = null;

            try
            {
                // A blank or missing path returns false without showing a message.
                if (string.IsNullOrWhiteSpace(m_strFile) || !System.IO.File.Exists(m_strFile)) return false;
                m_xDoc = new XmlDocument();
                m_xDoc.PreserveWhitespace = false;
                m_xDoc.Load(m_strFile);
            }
            catch
            {
                Common.Messaging.ShowErrorMessage("Can not load file " + m_strFile + "\r\nPlease try again.");
                m_xDoc = null;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Any failure, including a document that was never loaded, is swallowed and reported as
        /// false.
        /// </summary>
        public bool SaveData()
        {
            bool bRet = false;
            try
            {
                m_xDoc.Save(m_strFile);
                bRet = true;
            }
            catch
            {
            }

            return bRet;
        }
        #endregion



        #region Functions
        /// <summary>
        /// save current selection of geo transformation
        /// </summary>
        public void SetGeoTransformation()
        {
            var xNode = GetGeoTransformationNode();
            if (xNode == null) return;
            int nCount = xNode.HasChildNodes ? xNode.ChildNodes.Count : 0;
            for (int i = 0; i < nCount; i++)
            {
                XmlNode xN = xNode.ChildNodes[i];
                int nTo = 0, nFrom = 0;
                string strDescription = string.Empty;
                UtilXML.GetXMLAttrValue(xN, XML_ATTR_DatumFrom, ref nFrom);
                UtilXML.GetXMLAttrValue(xN, XML_ATTR_DatumTo, ref nTo);
                UtilXML.GetXMLAttrValue(xN, XML_ATTR_GeoTransDescription, ref strDescription);

                // This throws KeyNotFoundException when a description has no loaded transform.
                IDatumTransformStage transPipe = m_transforms[strDescription.Replace(" ", "_")];
                if (transPipe.FromDatum.Equals(nFrom.ToString()))
                {
                    transPipe.ToDatum.Equals(nTo.ToString());
                }
            }
        }

        public bool DeleteCoords(List<int> vID)
        {
            bool bRet = false;
            int nCount = vID == null ? 0 : vID.Count;
            try
            {
                for (int i = 0; i < nCount; i++)
                {

                }
                bRet = true;
            }
            catch
            {
            }

            return bRet;
        }
        #endregion

        #endregion
        /// <summary>
        /// Reprojects parallel x/y arrays between two projections and returns new arrays; the
        /// inputs are not modified. Both projections must be non-null, and y must be at least as
        /// long as x, because x.Length sets the point count.
        /// </summary>
        private void TransformShapes(ProjectionInfo coordinateSystemFrom, ProjectionInfo coordinateSystemTo, double[] x, double[] y, out  double[] xs, out double[] ys, int xDecimalPlaces = -1, int yDecimalPlaces = -1)
        {
            if (coordinateSystemFrom == null || coordinateSystemTo == null)
            {
                throw new ArgumentNullException(Properties.Resources.msgInvalidCoordinateSystem);
            }

            // DotSpatial takes the points as one interleaved array. For example, x = {1, 2} and y
            // = {3, 4} become xyRaw = {1, 3, 2, 4}.
            double[] xyRaw = new double[x.Length * 2];
            // Z values are all zero, so every point is reprojected as 2D.
            double[] z = new double[y.Length];
            for (int i = 0; i < x.Length; i++)
            {
                xyRaw[i * 2] = x[i];
                xyRaw[i * 2 + 1] = y[i];
            }
            GeoTransformationData transform = null;
            int datumFrom = 0, datumTo = 0;
            m_projectTransform = null;
            DatumTransform activeTransform = null;
            if (m_projectTransform != null)
            {
                activeTransform = m_projectTransform;
            }
            else if (m_coordinateSystemDatums.ContainsKey(coordinateSystemTo.AuthorityCode) && m_coordinateSystemDatums.ContainsKey(coordinateSystemFrom.AuthorityCode))
            {
                datumFrom = m_coordinateSystemDatums[coordinateSystemFrom.AuthorityCode];
                datumTo = m_coordinateSystemDatums[coordinateSystemTo.AuthorityCode];

                foreach (var trans in m_geotransformations)
                {
                    // A default entry matches when it links the two datums in either direction.
                    // Only an entry in the same direction as the request becomes the active
                    // transform and ends the search. A reverse-direction match is only remembered
                    // in transform and still leads to plain reprojection.
                    if (trans.IsDefault && (trans.DatumTo == datumFrom || trans.DatumFrom == datumFrom)
                        && (trans.DatumTo == datumTo || trans.DatumFrom == datumTo))
                    {
                        transform = trans;
                        if (trans.DatumFrom == datumFrom && trans.DatumTo == datumTo)
                        {
                            activeTransform = new DatumTransform(new IDatumTransformStage[] { trans.TransformStage });
                            break;
                        }
                    }
                }
            }


            // transform is non-null whenever activeTransform was set by the loop, so its Name and
            // Id can be logged here.
            if (activeTransform != null)
            {
                Logger.LogVerbose(string.Format("Transforming shapes to {0} using {1} ({2})", coordinateSystemTo.Name, transform.Name, transform.Id));
                Logger.LogVerbose(string.Format("\tFrom datum {0} ({1}) to {2} ({3})", datumFrom, m_datumNames[datumFrom], datumTo, m_datumNames[datumTo]));
                // The two 1s are the start indices into the source and target projections, passed
                // together with the chosen datum transform.
                DotSpatial.Projections.Reproject.ReprojectPoints(xyRaw, z, coordinateSystemFrom, 1, coordinateSystemTo, 1, activeTransform, 0, x.Length);
            }
            else
            {
                // With no datum match, datumFrom and datumTo are 0 here, and the logging relies on
                // the "None" name stored under key 0.
                Logger.LogVerbose(string.Format("Transforming shapes to {0} using no geotransformation", coordinateSystemTo.Name, m_datumNames[datumFrom], m_datumNames[datumTo]));
                Logger.LogVerbose(string.Format("\tFrom datum {0} ({1}) to {2} ({3})", datumFrom, m_datumNames[datumFrom], datumTo, m_datumNames[datumTo]));
                DotSpatial.Projections.Reproject.ReprojectPoints(xyRaw, z, coordinateSystemFrom, coordinateSystemTo, 0, x.Length);
            }

            xs = new double[x.Length];
            ys = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                // A negative decimal count keeps the full value. With 2 places, 123.4567 becomes
                // 123.46.
                xs[i] = xDecimalPlaces < 0 ? xyRaw[i * 2] : Math.Round(xyRaw[i * 2], xDecimalPlaces);
                ys[i] = yDecimalPlaces < 0 ? xyRaw[i * 2 + 1] : Math.Round(xyRaw[i * 2 + 1], yDecimalPlaces);
            }
        }

        public void SetDefaultGeoTransformation(int datumFrom, int datumTo)
        {
        }

        private XmlNode GetGeoTransformationNode()
        {
            XmlNode xNode = null;
            try
            {
                // If the node is missing it is created under the root. Any failure, such as no
                // loaded document, returns null.
                xNode = m_xDoc.SelectSingleNode("//CoordSettings/GeoTransformations");
                if (xNode == null)
                {
                    xNode = m_xDoc.CreateElement(XML_NODE_GeoTransformations);
                    m_xDoc.DocumentElement.AppendChild(xNode);
                }
            }
            catch
            {
            }

            return xNode;
        }

        public void RegisterProjectionService(IProjectProjectionService service)
        {
            throw new NotSupportedException();
        }

        public ICoordinateSystem GetCoordinateSystem(int id)
        {
            var projection = EpsgMap.GetProjection(id);
            if (projection == null)
                return null;

            CoordinateType coordType = projection.IsLatLon ? CoordinateType.Geographic : CoordinateType.Projected;

            // The name comes from the datum description, not the projection name. The unit is
            // degrees for geographic systems and meters otherwise.
            var coordinateSystem = new CoordinateSystem(coordType, id,
                                                        projection.GeographicInfo.Datum.Description)
            { Projection = projection };

            if (coordinateSystem.CoordinateType == CoordinateType.Geographic)
            {
                coordinateSystem.Unit = AngleUnits.Degrees;
            }
            else
            {
                coordinateSystem.Unit = LengthUnits.Meters;
            }
            return coordinateSystem;
        }

        public ICoordinateSystem GetCoordinateSystem(string coordinateSystemString)
        {
            // The result always has id 0, and no unit is set.
            var projection = ProjectionInfo.FromEsriString(coordinateSystemString);
            return new CoordinateSystem(projection.IsLatLon ? CoordinateType.Geographic
                : CoordinateType.Projected, 0, projection.Name)
            { Projection = projection };
        }

        /// <summary>
        /// The outputs are clones that are then overwritten with the reprojected values. Both
        /// branches pass no datum transform.
        /// </summary>
        private void TransformPoints(ProjectionInfo from, ProjectionInfo to, double[] xIn, double[] yIn, out double[] x, out double[] y)
        {
            x = (double[])xIn.Clone();
            y = (double[])yIn.Clone();
            double[] xyRaw = new double[xIn.Length * 2];
            double[] z = new double[xIn.Length];
            for (int i = 0; i < xIn.Length; i++)
            {
                xyRaw[i * 2] = xIn[i];
                xyRaw[i * 2 + 1] = yIn[i];
            }

            DotSpatial.Projections.DatumTransform noTransform = null;
            if (m_projectTransform != null)
                DotSpatial.Projections.Reproject.ReprojectPoints(xyRaw, z, from, 1, to, 1, noTransform, 0, x.Length);
            else
                DotSpatial.Projections.Reproject.ReprojectPoints(xyRaw, z, from, to, 0, x.Length);

            for (int i = 0; i < xIn.Length; i++)
            {
                x[i] = xyRaw[i * 2];
                y[i] = xyRaw[i * 2 + 1];
            }
        }

        /// <summary>
        /// The projection is always from the project projection to WGS 1984, whatever projections
        /// are passed in.
        /// </summary>
        private void TranformPoints(ProjectionInfo projectionFrom, ProjectionInfo projectionTo, double[] x, double[] y, out double[] xNew, out double[] yNew)
        {
            double[] xyRaw = new double[x.Length * 2];
            double[] z = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                xyRaw[i * 2] = x[i];
                xyRaw[i * 2 + 1] = y[i];
            }

            DotSpatial.Projections.DatumTransform reprojection = null;
            if (m_projectTransform != null)
                DotSpatial.Projections.Reproject.ReprojectPoints(xyRaw, z, m_projectProjection, 1, KnownCoordinateSystems.Geographic.World.WGS1984, 1, reprojection, 0, x.Length);
            else
                DotSpatial.Projections.Reproject.ReprojectPoints(xyRaw, z, m_projectProjection, KnownCoordinateSystems.Geographic.World.WGS1984, 0, x.Length);

            xNew = new double[x.Length];
            yNew = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                xNew[i] = xyRaw[i * 2];
                yNew[i] = xyRaw[i * 2 + 1];
            }
        }

        #region Private methods
        /// <summary>
        /// Gets the x and y coordinates from a datatable
        /// </summary>
        /// <param name="tbl"></param>
        /// <param name="xColumn"></param>
        /// <param name="yColumn"></param>
        /// <param name="xArray"></param>
        /// <param name="yArray"></param>
        private void GetXYFromTable(DataTable tbl, string xColumn, string yColumn, out double[] xArray, out double[] yArray)
        {
            xArray = null;
            yArray = null;

            if (tbl == null)
                return;

            int idx = 0;
            int cnt = tbl.Rows.Count;

            xArray = new double[cnt];
            yArray = new double[cnt];

            // A cell that is missing or cannot be converted becomes NaN instead of throwing.
            foreach (DataRow row in tbl.Rows)
            {
                xArray[idx] = row.GetValueAsDouble(xColumn, double.NaN);
                yArray[idx] = row.GetValueAsDouble(yColumn, double.NaN);
                idx++;
            }
        }

        /// <summary>
        /// Rows with DBNull or unparseable text in either column are left out, so the result can be
        /// shorter than the table.
        /// </summary>
        private List<RowCoord> GetXYRows(DataTable tbl, string xColumnName, string yColumnName)
        {
            var returnXY = new List<RowCoord>();

            if (tbl == null || tbl.Rows == null || tbl.Rows.Count <= 0)
                return returnXY;

            double x;
            double y;
            {
                foreach (DataRow r in tbl.Rows)
                {
                    var oX = r[xColumnName];
                    var oY = r[yColumnName];
                    if (!DBNull.Value.Equals(oX) && !DBNull.Value.Equals(oY))
                    {
                        // Parsing uses the current culture through ToString and TryParse.
                        if (Double.TryParse(oX.ToString(), out x) && Double.TryParse(oY.ToString(), out y))
                        {
                            returnXY.Add(new RowCoord(r, x, y));
                        }
                    }
                }
            }

            return returnXY;
        }

        /// <summary>
        /// An empty or null list gives null arrays, which callers treat as "nothing to convert".
        /// </summary>
        private void GetXYArrays(List<RowCoord> v, out double[] xArray, out double[] yArray)
        {
            xArray = null;
            yArray = null;

            if (v == null || v.Count <= 0)
                return;

            int i;
            int cnt = v.Count;
            xArray = new double[cnt];
            yArray = new double[cnt];
            for (i = 0; i < cnt; i++)
            {
                xArray[i] = v[i]._x;
                yArray[i] = v[i]._y;
            }
        }

        /// <summary>
        /// Load the transform definitions
        /// </summary>
        private void LoadGeoTransformations()
        {
            //First make sure XMl Doc is loaded
            try
            {
                // The settings come from the embedded resource, not from SystemFile. Any failure
                // here is swallowed and leaves m_geotransformations empty, and then no default
                // transform is ever found.
                XmlDocument xDoc = new XmlDocument();
                xDoc.PreserveWhitespace = false;
                xDoc.LoadXml(GALMETRA.DataManagement.DotSpatialProjection.Properties.Resources.CoordSettings);
                System.Xml.XmlNode xNode = xDoc.SelectSingleNode("//" + XML_NODE_CoordSettings + "/" + XML_NODE_GeoTransformations);
                if (xNode == null)
                {
                    xNode = xDoc.CreateElement(XML_NODE_GeoTransformations);
                    xDoc.DocumentElement.AppendChild(xNode);
                }
                // Spaces in each description are replaced with underscores. SetGeoTransformation
                // applies the same replacement when it looks up m_transforms, so the two must stay
                // in step.
                for (int i = 0; i < xNode.ChildNodes.Count; i++)
                {
                    int nID = 0, def = 0, nDatumFrom = 0, nDatumTo = 0, nCoordSysFrom = 0, nCoordSysTo = 0;
                    string strDescr = string.Empty;
                    var xN = xNode.ChildNodes[i];
                    UtilXML.GetXMLAttrValue(xN, XML_ATTR_GeoTransMethod, ref nID);
                    UtilXML.GetXMLAttrValue(xN, XML_ATTR_Default, ref def);
                    UtilXML.GetXMLAttrValue(xN, XML_ATTR_DatumFrom, ref nDatumFrom);
                    UtilXML.GetXMLAttrValue(xN, XML_ATTR_DatumTo, ref nDatumTo);
                    UtilXML.GetXMLAttrValue(xN, XML_ATTR_GeoTransDescription, ref strDescr);
                    UtilXML.GetXMLAttrValue(xN, XML_ATTR_CoordSysFrom, ref nCoordSysFrom);
                    UtilXML.GetXMLAttrValue(xN, XML_ATTR_CoordSysTo, ref nCoordSysTo);
                    // Only a Default attribute equal to 1 marks an entry as default. Any other
                    // value, or a missing attribute, gives false.
                    var geotransform = new GeoTransformationData(nID, strDescr.Replace(' ', '_'), nDatumFrom, nDatumTo, nCoordSysFrom, nCoordSysTo, def == 1 ? true : false);
                    m_geotransformations.Add(geotransform);
                }
            }
            catch { }
            

            // a hard coded set of datums that we are using.  If new datums need to be used, add them here
            var datumLines = GALMETRA.DataManagement.DotSpatialProjection.Properties.Resources.datumInfo.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // Key 0 means "no datum" and is used when a coordinate system has no known datum.
            m_datumNames.Add(0, "None");
            // skip first line for header
            for (int i = 1; i < datumLines.Length; i++)
            {
                try
                {
                    // Each line holds the EPSG code, the datum id and the datum name, in that
                    // order. A repeated EPSG code or a malformed line throws and is skipped, so
                    // the first occurrence wins. For a repeated datum id, the first name is kept.
                    string[] data = datumLines[i].Split(',');
                    int datumId = Convert.ToInt32(data[1]);
                    m_coordinateSystemDatums.Add(Convert.ToInt32(data[0]), datumId);
                    if (!m_datumNames.ContainsKey(datumId))
                    {
                        m_datumNames.Add(datumId, data[2]);
                    }
                }
                catch (Exception)
                {
                }
            }

            //Now load the datum transform
            // add geotransformations to both lists here.  If you add to a database table,
            // you will also need to update the consuming program's database table
            var transformLines = GALMETRA.DataManagement.DotSpatialProjection.Properties.Resources.geotransformations2.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // skip first line for header
            for (int i = 1; i < transformLines.Length; i++)
            {
                try
                {
                    // The first column is matched against the GeoTranMethod id of the loaded
                    // entries, and the second column becomes the key in m_transforms. Lines whose
                    // id matches no entry are ignored.
                    string[] data = transformLines[i].Split(',');
                    int id = Convert.ToInt32(data[0]);
                    foreach (var geotransform in m_geotransformations)
                    {
                        if (geotransform.Id == id)
                        {
                            // This throws and skips the line if either datum of the entry has no
                            // name in m_datumNames.
                            var transform = DatumTransformStageExtensions.FromDataArray2(data, geotransform.DatumFrom,
                                                                                       geotransform.DatumTo,
                                                                                       m_datumNames[
                                                                                           geotransform.DatumFrom],
                                                                                       m_datumNames[
                                                                                           geotransform.DatumTo]);

                            geotransform.TransformStage = transform;
                            // A null stage is still stored on the entry, but it is not added to
                            // m_transforms.
                            if (transform == null)
                                break;
                            // A repeated key throws here, is caught, and leaves the earlier stage
                            // in the dictionary.
                            m_transforms.Add(data[1], transform);

                            break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion

public Dictionary<CoordinateType,string> CoordinateTypeNames
        {
            get
            {
                // The names are built once on first access and shared afterwards.
                if(m_coordinateTypeNames == null)
                {
                    m_coordinateTypeNames = new Dictionary<CoordinateType, string>();
                    m_coordinateTypeNames.Add(CoordinateType.Geographic, Properties.Resources.CoordinateTypeGeographic);
                    m_coordinateTypeNames.Add(CoordinateType.Projected, Properties.Resources.CoordinateTypeProjected);
                    m_coordinateTypeNames.Add(CoordinateType.NonEarth, Properties.Resources.CoordinateTypeNonEarth);
                }
                return m_coordinateTypeNames;
            }
        }

        /// <summary>
        /// Return the list of coordinate systems grouped by the coordinate system name
        /// </summary>
        /// <param name="coordinateType"></param>
        /// <returns></returns>
        public Dictionary<string, List<ICoordinateSystem>> GetCoordinateSystemsByGroup(CoordinateType coordinateType)
        {
            var coordSystems = new Dictionary<string, List<ICoordinateSystem>>();
            if (coordinateType == CoordinateType.Geographic)
            {
                // The dictionary key is each category name. A category name that appears twice
                // would make Add throw.
                foreach (var name in DotSpatial.Projections.KnownCoordinateSystems.Geographic.Names)
                {
                    coordSystems.Add(name, new List<ICoordinateSystem>());
                    var cat = DotSpatial.Projections.KnownCoordinateSystems.Geographic.GetCategory(name);
                    var projections = cat.ToArray();
                    for (int i = 0; i < projections.Length; i++)
                    {
                        coordSystems[name].Add(new CoordinateSystem(CoordinateType.Geographic, 0, cat.Names[i]) { Projection = projections[i], Unit = AngleUnits.Degrees });
                    }
                }
            }
            else
            {
                foreach (var name in DotSpatial.Projections.KnownCoordinateSystems.Projected.Names)
                {
                    coordSystems.Add(name, new List<ICoordinateSystem>());
                    var cat = DotSpatial.Projections.KnownCoordinateSystems.Projected.GetCategory(name);
                    var projections = cat.ToArray();
                    for (int i = 0; i < projections.Length; i++)
                    {
                        ICoordinateSystem coordSys = new CoordinateSystem(CoordinateType.Projected, 0, cat.Names[i]) { Projection = projections[i] };
                        // Only a unit of exactly one meter is labelled meters. Every other linear
                        // unit is labelled feet.
                        if (projections[i].Unit.Meters == 1.0)
                        {
                            coordSys.Unit = LengthUnits.Meters;
                        }
                        else
                        {
                            coordSys.Unit = UnitManager.GetUnitByName("feet");
                        }
                        coordSystems[name].Add(coordSys);
                    }
                }
            }

            return coordSystems;
        }
    }
}

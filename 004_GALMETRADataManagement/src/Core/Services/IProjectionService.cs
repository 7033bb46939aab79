/*
 * Declares the coordinate contract of a project: the current coordinate system and whether it is
 * local, conversion between lat/long and project coordinates for single values, arrays and
 * DataTable columns, conversion to or from other systems, and lookup or setting of systems by
 * object, id, string or file. Nearly every conversion returns a bool and delivers results through
 * out parameters or by writing into the given DataTable.
 */
using System.Collections.Generic;
using System.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IProjectionService
    {
        bool IsLocalCoordinateSystem { get; }
        ICoordinateSystem ProjectCoordinateSystem { get; }
        Dictionary<CoordinateType, string> CoordinateTypeNames { get; }

        /// <summary>
        /// The project-specific projection work is supplied from outside through this registration.
        /// </summary>
        void RegisterProjectionService(IProjectProjectionService service);

        string GetCoordinateSystemUnit();
        /// <summary>
        /// Four overloads cover scalar or array input, each with or without an out unit name; the
        /// decimal-place arguments default to -1 when omitted.
        /// </summary>
        bool ConvertLatLongToProjectCoordinateSystem(double xGeo, double yGeo, out double x, out double y, int xDecimalPlaces = -1, int yDecimalPlaces = -1);
        bool ConvertLatLongToProjectCoordinateSystem(double xGeo, double yGeo, out double x, out double y, out string unitName, int xDecimalPlaces = -1, int yDecimalPlaces = -1);
        bool ConvertLatLongToProjectCoordinateSystem(double[] xGeo, double[] yGeo, out double[] x, out double[] y, int xDecimalPlaces = -1, int yDecimalPlaces = -1);
        bool ConvertLatLongToProjectCoordinateSystem(double[] xGeo, double[] yGeo, out double[] x, out double[] y, out string unitName, int xDecimalPlaces = -1, int yDecimalPlaces = -1);
        /// <summary>
        /// DataTable overloads name the x and y columns and return bool rather than new values, so
        /// results go into the table.
        /// </summary>
        bool ConvertProjectCoordinateSystemToLatLong(DataTable dataTable, string xColumn, string yColumn);
        /// <summary>
        /// Same as the project-based call but with an explicit source coordinate system.
        /// </summary>
        bool ConvertCoordinateSystemToLatLong(ICoordinateSystem coordinateSystem, DataTable dataTable, string xColumn, string yColumn);
        bool ConvertProjectCoordinateSystemToLatLong(double x, double y, out double xGeo, out double yGeo);
        bool ConvertProjectCoordinateSystemToLatLong(double x, double y, out double xGeo, out double yGeo, out string unitName);
        bool ConvertProjectCoordinateSystemToLatLong(double[] x, double[] y, out double[] xGeo, out double[] yGeo);
        bool ConvertProjectCoordinateSystemToLatLong(double[] x, double[] y, out double[] xGeo, out double[] yGeo, out string unitName);

        bool ConvertLatLongToProjectCoordinateSystem(DataTable dataTable, string xColumn, string yColumn);



        /// <summary>
        /// Three ways to set the system: an object, an id with a unit id, or a string with a unit
        /// id.
        /// </summary>
        void SetCoordinateSystem(ICoordinateSystem coordinateSystem);
        void SetCoordinateSystem(int coordinateSystemId, int unitId);
        void SetCoordinateSystem(string coordinateSystemString, int unitId);

        bool NeedCoordConversionForData();

        /// <summary>
        /// This overload names no columns, unlike the next one, which takes x and y column names.
        /// </summary>
        void ConvertToDisplayCoordForTable(DataTable tbl, int xDecimalPlaces = -1, int yDecimalPlaces = -1);
        void ConvertToDisplayCoordForTable(DataTable tbl, string xColumnName, string yColumnName, int xDecimalPlaces = -1, int yDecimalPlaces = -1);

        void LoadProjectionSettings(string settingsFilePath);

        bool ConvertCoordinateSystemToLatLong(ICoordinateSystem coordinateSystem, double x, double y, out double xGeo, out double yGeo);
        bool ConvertCoordinateSystemToLatLong(ICoordinateSystem coordinateSystem, double[] x, double[] y, out double[] xGeo, out double[] yGeo);
        void ConvertToLatLongForTable(ICoordinateSystem coordinateSystem, DataTable table, string xColumnName, string yColumnName, int decimalPlaces = -1);
        /// <summary>
        /// Target and source variants mirror each other: one converts project coordinates out to a
        /// given system, the other converts from a given system into the project.
        /// </summary>
        bool ConvertProjectCoordinateSystemToTarget(DataTable dataTable, string xColumn, string yColumn, ICoordinateSystem targetCoordinateSystem);
        bool ConvertSourceCoordinateSystemToProject(DataTable dataTable, string xColumn, string yColumn, ICoordinateSystem sourceCoordinateSystem);

        /// <summary>
        /// Returns a CoordTransformationResult for the given system rather than a plain bool.
        /// </summary>
        CoordTransformationResult CheckTransformationForCoordId(ICoordinateSystem coordinateSystem);

        ICoordinateSystem GetCoordinateSystemFromFile(string projectionFilePath);

        ICoordinateSystem GetCoordinateSystem(int id);
        ICoordinateSystem GetCoordinateSystem(string projectionString);

        /// <summary>
        /// Groups come back keyed by string, filtered by the CoordinateType passed in.
        /// </summary>
        Dictionary<string, List<ICoordinateSystem>> GetCoordinateSystemsByGroup(CoordinateType coordinateType);
    }
}

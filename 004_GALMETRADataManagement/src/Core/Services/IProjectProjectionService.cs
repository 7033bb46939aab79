/*
 * Declares what a projection provider must offer: the project coordinate system and its unit,
 * conversion of points, arrays and DataTable columns between latitude/longitude and the project or
 * another system, setting the project system, loading settings, and looking up coordinate systems.
 * Coordinates always travel as separate x and y values or as parallel x and y arrays.
 */
using System.Collections.Generic;
using System.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// A projection provider (a projection module) that does the work the ProjectionService
    /// facade forwards to it: the facade's members without the registration.
    /// </summary>
    public interface IProjectProjectionService
    {
        bool IsLocalCoordinateSystem { get; }
        ICoordinateSystem ProjectCoordinateSystem { get; }
        Dictionary<CoordinateType, string> CoordinateTypeNames { get; }

        string GetCoordinateSystemUnit();
        /// <summary>
        /// Point conversions come in single-value and parallel-array forms, each with and without
        /// an out unit name, and report success as a bool; the decimal-place parameters default to
        /// -1 when omitted.
        /// </summary>
        bool ConvertLatLongToProjectCoordinateSystem(double xGeo, double yGeo, out double x, out double y, int xDecimalPlaces = -1, int yDecimalPlaces = -1);
        bool ConvertLatLongToProjectCoordinateSystem(double xGeo, double yGeo, out double x, out double y, out string unitName, int xDecimalPlaces = -1, int yDecimalPlaces = -1);
        bool ConvertLatLongToProjectCoordinateSystem(double[] xGeo, double[] yGeo, out double[] x, out double[] y, int xDecimalPlaces = -1, int yDecimalPlaces = -1);
        bool ConvertLatLongToProjectCoordinateSystem(double[] xGeo, double[] yGeo, out double[] x, out double[] y, out string unitName, int xDecimalPlaces = -1, int yDecimalPlaces = -1);
        /// <summary>
        /// Table forms take the table plus the names of its x and y columns and return only a bool,
        /// with no out coordinates.
        /// </summary>
        bool ConvertProjectCoordinateSystemToLatLong(DataTable dataTable, string xColumn, string yColumn);
        bool ConvertCoordinateSystemToLatLong(ICoordinateSystem coordinateSystem, DataTable dataTable, string xColumn, string yColumn);
        bool ConvertProjectCoordinateSystemToLatLong(double x, double y, out double xGeo, out double yGeo);
        bool ConvertProjectCoordinateSystemToLatLong(double x, double y, out double xGeo, out double yGeo, out string unitName);
        bool ConvertProjectCoordinateSystemToLatLong(double[] x, double[] y, out double[] xGeo, out double[] yGeo);
        bool ConvertProjectCoordinateSystemToLatLong(double[] x, double[] y, out double[] xGeo, out double[] yGeo, out string unitName);

        bool ConvertLatLongToProjectCoordinateSystem(DataTable dataTable, string xColumn, string yColumn);

        /// <summary>
        /// The project system can be set from an ICoordinateSystem, or from an id or a string
        /// together with a unit id.
        /// </summary>
        void SetCoordinateSystem(ICoordinateSystem coordinateSystem);
        void SetCoordinateSystem(int coordinateSystemId, int unitId);
        void SetCoordinateSystem(string coordinateSystemString, int unitId);

        bool NeedCoordConversionForData();

        void ConvertToDisplayCoordForTable(DataTable tbl, int xDecimalPlaces = -1, int yDecimalPlaces = -1);
        void ConvertToDisplayCoordForTable(DataTable tbl, string xColumnName, string yColumnName, int xDecimalPlaces = -1, int yDecimalPlaces = -1);

        void LoadProjectionSettings(string settingsFilePath);

        /// <summary>
        /// These forms convert from an explicitly given system instead of the project one.
        /// </summary>
        bool ConvertCoordinateSystemToLatLong(ICoordinateSystem coordinateSystem, double x, double y, out double xGeo, out double yGeo);
        bool ConvertCoordinateSystemToLatLong(ICoordinateSystem coordinateSystem, double[] x, double[] y, out double[] xGeo, out double[] yGeo);
        void ConvertToLatLongForTable(ICoordinateSystem coordinateSystem, DataTable table, string xColumnName, string yColumnName, int decimalPlaces = -1);
        bool ConvertProjectCoordinateSystemToTarget(DataTable dataTable, string xColumn, string yColumn, ICoordinateSystem targetCoordinateSystem);
        bool ConvertSourceCoordinateSystemToProject(DataTable dataTable, string xColumn, string yColumn, ICoordinateSystem sourceCoordinateSystem);

        CoordTransformationResult CheckTransformationForCoordId(ICoordinateSystem coordinateSystem);

        ICoordinateSystem GetCoordinateSystemFromFile(string projectionFilePath);

        /// <summary>
        /// Looks up a system by numeric id or by projection string; GetCoordinateSystemFromFile
        /// takes a file path instead.
        /// </summary>
        ICoordinateSystem GetCoordinateSystem(int id);
        ICoordinateSystem GetCoordinateSystem(string projectionString);

        /// <summary>
        /// Returns the systems of one CoordinateType under string keys, each key holding a list.
        /// </summary>
        Dictionary<string, List<ICoordinateSystem>> GetCoordinateSystemsByGroup(CoordinateType coordinateType);
    }
}

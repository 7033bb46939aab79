/*
 * Wraps a set of registered IProjectProjectionService instances behind IProjectionService, with
 * every coordinate operation forwarded to one root service. The root is the first service
 * registered, and it is cached on the first access made while the list is not empty. Later
 * registrations are stored but never become the root. Any member called before a service has been
 * registered dereferences a null root and throws NullReferenceException.
 */
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public class ProjectionService : IProjectionService
    {
        public const int LocalCoordinateSystemId = -1;
        /// <summary>
        /// Kept in registration order; index 0 becomes the root.
        /// </summary>
        List<IProjectProjectionService> m_availableProjectionServices = new List<IProjectProjectionService>();
        private IProjectProjectionService m_rootProjectionService;
        /// <summary>
        /// Cached once found, so later changes to the list do not replace it.
        /// </summary>
        private IProjectProjectionService RootProjectionService
        {
            get
            {
                if (m_rootProjectionService == null && m_availableProjectionServices.Count > 0)
                {
                    m_rootProjectionService = m_availableProjectionServices[0];
                }
                return m_rootProjectionService;
            }
        }


        public bool IsLocalCoordinateSystem
        {
            get { return RootProjectionService.IsLocalCoordinateSystem; }
        }

        public ICoordinateSystem ProjectCoordinateSystem
        {
            get { return RootProjectionService.ProjectCoordinateSystem; }
        }

        /// <summary>
        /// Null is ignored. The same service can be added more than once.
        /// </summary>
        public void RegisterProjectionService(IProjectProjectionService service)
        {
            if (service == null)
            {
                return;
            }
            m_availableProjectionServices.Add(service);
        }

        public bool ConvertProjectCoordinateSystemToTarget(DataTable dataTable, string xColumn, string yColumn, ICoordinateSystem targetCoordinateSystem)
        {
            return RootProjectionService.ConvertProjectCoordinateSystemToTarget(dataTable, xColumn, yColumn, targetCoordinateSystem);
        }

        public bool ConvertSourceCoordinateSystemToProject(DataTable dataTable, string xColumn, string yColumn, ICoordinateSystem sourceCoordinateSystem)
        {
            return RootProjectionService.ConvertSourceCoordinateSystemToProject(dataTable, xColumn, yColumn, sourceCoordinateSystem);
        }

        public bool ConvertProjectCoordinateSystemToLatLong(double x, double y, out double xGeo, out double yGeo)
        {
            return RootProjectionService.ConvertProjectCoordinateSystemToLatLong(x, y, out xGeo, out yGeo);
        }

        public bool ConvertProjectCoordinateSystemToLatLong(DataTable dataTable, string xColumn, string yColumn)
        {
            return RootProjectionService.ConvertProjectCoordinateSystemToLatLong(dataTable, xColumn, yColumn);
        }

        public bool ConvertCoordinateSystemToLatLong(ICoordinateSystem coordinateSystem, DataTable dataTable, string xColumn, string yColumn)
        {
            return RootProjectionService.ConvertCoordinateSystemToLatLong(coordinateSystem, dataTable, xColumn, yColumn);
        }

        public bool ConvertProjectCoordinateSystemToLatLong(double x, double y, out double xGeo, out double yGeo, out string unit)
        {
            return RootProjectionService.ConvertProjectCoordinateSystemToLatLong(x, y, out xGeo, out yGeo, out unit);
        }

        public bool ConvertProjectCoordinateSystemToLatLong(double[] x, double[] y, out double[] xGeo, out double[] yGeo)
        {
            return RootProjectionService.ConvertProjectCoordinateSystemToLatLong(x, y, out xGeo, out yGeo);
        }

        public bool ConvertProjectCoordinateSystemToLatLong(double[] x, double[] y, out double[] xInternal, out double[] yInternal, out string unit)
        {
            return RootProjectionService.ConvertProjectCoordinateSystemToLatLong(x, y, out xInternal, out yInternal, out unit);
        }

        /// <summary>
        /// Calls the overload that returns a unit and drops the unit.
        /// </summary>
        public bool ConvertLatLongToProjectCoordinateSystem(double xGeo, double yGeo, out double x, out double y, int xDecimalPlaces = -1, int yDecimalPlaces = -1)
        {
            string unit;
            return RootProjectionService.ConvertLatLongToProjectCoordinateSystem(xGeo, yGeo, out x, out y, out unit, xDecimalPlaces, yDecimalPlaces);
        }

        /// <summary>
        /// Wraps the scalars in one-element arrays, calls the array overload, and unwraps index 0.
        /// For example, (10.5, 47.2) becomes [10.5] and [47.2], and the results are read back from
        /// xArr[0] and yArr[0]. x and y are set to the inputs first because out parameters must be
        /// assigned before they are read; the callee replaces xArr and yArr as out arguments.
        /// </summary>
        public bool ConvertLatLongToProjectCoordinateSystem(double xGeo, double yGeo, out double x, out double y, out string unit, int xDecimalPlaces = -1, int yDecimalPlaces = -1)
        {
            var xGeoInternal = new[] { xGeo };
            var yGeoInternal = new[] { yGeo };

            x = xGeo;
            y = yGeo;
            var xArr = new double[] { x };
            var yArr = new double[] { y };
            var retVal = RootProjectionService.ConvertLatLongToProjectCoordinateSystem(xGeoInternal, yGeoInternal, out xArr, out yArr, out unit, xDecimalPlaces, yDecimalPlaces);
            x = xArr[0];
            y = yArr[0];
            return retVal;
        }

        public bool ConvertLatLongToProjectCoordinateSystem(DataTable dataTable, string xColumn, string yColumn)
        {
            return RootProjectionService.ConvertLatLongToProjectCoordinateSystem(dataTable, xColumn, yColumn);
        }

        /// <summary>
        /// Calls the unit overload and drops the unit.
        /// </summary>
        public bool ConvertLatLongToProjectCoordinateSystem(double[] xGeo, double[] yGeo, out double[] x, out double[] y, int xDecimalPlaces = -1, int yDecimalPlaces = -1)
        {
            string unit;
            return RootProjectionService.ConvertLatLongToProjectCoordinateSystem(xGeo, yGeo, out x, out y, out unit, xDecimalPlaces, yDecimalPlaces);
        }

        public bool ConvertLatLongToProjectCoordinateSystem(double[] xGeo, double[] yGeo, out double[] x, out double[] y, out string unit, int xDecimalPlaces = -1, int yDecimalPlaces = -1)
        {
            return RootProjectionService.ConvertLatLongToProjectCoordinateSystem(xGeo, yGeo, out x, out y, out unit, xDecimalPlaces, yDecimalPlaces);
        }

        public void SetCoordinateSystem(ICoordinateSystem coordinateSystem)
        {
            RootProjectionService.SetCoordinateSystem(coordinateSystem);
        }

        public void SetCoordinateSystem(int coordinateSystemId, int unitId)
        {
            RootProjectionService.SetCoordinateSystem(coordinateSystemId, unitId);
        }

        public void SetCoordinateSystem(string coordinateSystemString, int unitId)
        {
            RootProjectionService.SetCoordinateSystem(coordinateSystemString, unitId);
        }

        public string GetCoordinateSystemUnit()
        {
            return RootProjectionService.GetCoordinateSystemUnit();
        }

        public bool NeedCoordConversionForData()
        {
            return RootProjectionService.NeedCoordConversionForData();
        }

        /// <summary>
        /// Converts only when the table has columns named exactly "X" and "Y"; otherwise it does
        /// nothing.
        /// </summary>
        public void ConvertToDisplayCoordForTable(DataTable tbl, int xDecimalPlaces = -1, int yDecimalPlaces = -1)
        {
            if (tbl.ContainsColumn("X") && tbl.ContainsColumn("Y"))
            {
                RootProjectionService.ConvertToDisplayCoordForTable(tbl, "X", "Y", xDecimalPlaces, yDecimalPlaces);
            }
        }

        /// <summary>
        /// Unlike the overload above, this does not check that the named columns exist before
        /// forwarding.
        /// </summary>
        public void ConvertToDisplayCoordForTable(DataTable tbl, string xColumnName, string yColumnName, int xDecimalPlaces, int yDecimalPlaces)
        {
            RootProjectionService.ConvertToDisplayCoordForTable(tbl, xColumnName, yColumnName, xDecimalPlaces, yDecimalPlaces);
        }

        public void ConvertToLatLongForTable(ICoordinateSystem coordinateSystem, DataTable table, string xColumnName, string yColumnName, int decimalPlaces = -1)
        {
            RootProjectionService.ConvertToLatLongForTable(coordinateSystem, table, xColumnName, yColumnName, decimalPlaces);
        }

        public void LoadProjectionSettings(string settingsFilePath)
        {
            RootProjectionService.LoadProjectionSettings(settingsFilePath);
        }

        public bool ConvertCoordinateSystemToLatLong(ICoordinateSystem coordinateSystem, double x, double y, out double xGeo, out double yGeo)
        {
            return RootProjectionService.ConvertCoordinateSystemToLatLong(coordinateSystem, x, y, out xGeo, out yGeo);
        }

        public bool ConvertCoordinateSystemToLatLong(ICoordinateSystem coordinateSystem, double[] x, double[] y, out double[] xGeo, out double[] yGeo)
        {
            return RootProjectionService.ConvertCoordinateSystemToLatLong(coordinateSystem, x, y, out xGeo, out yGeo);
        }

        public CoordTransformationResult CheckTransformationForCoordId(ICoordinateSystem coordinateSystem)
        {
            return RootProjectionService.CheckTransformationForCoordId(coordinateSystem);
        }

        public ICoordinateSystem GetCoordinateSystemFromFile(string projectionFilePath)
        {
            return RootProjectionService.GetCoordinateSystemFromFile(projectionFilePath);
        }

        public Dictionary<CoordinateType, string> CoordinateTypeNames => RootProjectionService.CoordinateTypeNames;

        public Dictionary<string, List<ICoordinateSystem>> GetCoordinateSystemsByGroup(CoordinateType coordinateType)
        {
            return RootProjectionService.GetCoordinateSystemsByGroup(coordinateType);
        }

        public ICoordinateSystem GetCoordinateSystem(int id)
        {
            return RootProjectionService.GetCoordinateSystem(id);
        }

        public ICoordinateSystem GetCoordinateSystem(string coordinateSystemString)
        {
            return RootProjectionService.GetCoordinateSystem(coordinateSystemString);
        }
    }
}

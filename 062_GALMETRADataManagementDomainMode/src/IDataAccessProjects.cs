using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.DomainModel.Interface
{
    /// <summary>
    /// Project-level settings such as the coordinate system, soil category and location.
    /// </summary>
    public interface IDataAccessProjects: IDataAccessGeneral, IProjectPropertyProvider, IQueryExecuter
    {
        int GetCoordinateSystemUnitId();

        // Retrieves the string that identifies the coordinate system used in the project
        string GetCoordinateSystemString();

        // Retrieves the coordinate system id in the project
        int GetCoordinateSystemId();
       
        // Retrieves the soil type category used in the project
        int GetProjectSoilTypeCategory();

        CoordinateType GetCoordinateType();
       
        // Retrieves the location name of the project
        string GetLocationName();

        void UpdateProjectLocations(string location, ICoordinateSystem coordinateSystem, int unitId);
        bool UserCanModifyDatabase();
        /// <summary>
        /// Add, remove and check geo-point support go together; SupportsGeoPoint is declared apart
        /// from HasGeoPointSupport.
        /// </summary>
        void AddGeoPointSupport();
        void RemoveGeoPointSupport();
        bool HasGeoPointSupport();
        bool SupportsGeoPoint();
    }
}

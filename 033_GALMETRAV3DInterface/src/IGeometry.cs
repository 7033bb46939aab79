using System.Collections.Generic;

namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Encapsulate a data object generically for one or more viewers which render geometry, possibly
    /// with attributes
    /// </summary>
    public interface IGeometry
    {
        /// <summary>
        /// Returns a description of geometry
        /// </summary>
        /// <returns></returns>
        string GetSchema();

        /// <summary>
        /// Returns a description of geometry for a 2D map viewers
        /// </summary>
        /// <returns></returns>
        string GetSchemaFor2DView();

        /// <summary>
        /// Retirieves a double array using the specified schema
        /// </summary>
        /// <param name="key">Schema key identifier</param>
        /// <returns>Data</returns>
        double[] GetDouble(string key);

        /// <summary>
        /// Retirieves a integer array using the specified schema
        /// </summary>
        /// <param name="key">Schema key identifier</param>
        /// <returns>Data</returns>
        int[] GetInteger(string key);

        /// <summary>
        /// Retirieves a string array using the specified schema
        /// </summary>
        /// <param name="key">Schema key identifier</param>
        /// <returns>Data</returns>
        string[] GetString(string key);

        /// <summary>
        /// Retirieves an object array using the specified schema
        /// </summary>
        /// <param name="key">Schema key identifier</param>
        /// <returns>Data</returns>
        object[] GetObject(string key);

        /// <summary>
        /// Retirieves an enumerable collection with application geometry using the specified schema
        /// </summary>
        /// <param name="key">Schema key identifier</param>
        /// <returns>Data enumerator</returns>
        IEnumerable<IGeometry> GetGeometries(string key);
    }
}

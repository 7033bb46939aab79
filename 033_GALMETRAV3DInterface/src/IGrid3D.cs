namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// This interface provides a common interface to all models 3D arrays
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IGrid3D<T> : IIdentifiable
    {
        /// <summary>
        /// Rows in the grid
        /// </summary>
        int Rows{get;}
        /// <summary>
        /// Columns in the grid
        /// </summary>
        int Columns {get;}
        /// <summary>
        /// Layers in the grid
        /// </summary>
        int Layers {get;}
        /// <summary>
        /// Get the 3D array for X coordinates
        /// </summary>
        IArray3D<T> XArray { get;}
        /// <summary>
        /// Get the 3D array for Y coordinates
        /// </summary>
        IArray3D<T> YArray { get;}
        /// <summary>
        /// Get the 3D array for Z coordinates
        /// </summary>
        IArray3D<T> ZArray { get;}
        /// <summary>
        /// Get the 3D array for active elements
        /// </summary>
        IArray3D<bool> Active { get;}
        /// <summary>
        /// Whether query rows from the last index to the beginning
        /// </summary>
        bool ReverseRows { get;}
        /// <summary>
        /// Cell-centre coordinate for the cell; units follow the grid arrays.
        /// </summary>
        double GetX(ICell cell);
        double GetY(ICell cell);
        double GetZ(ICell cell);
        /// <summary>
        /// Cell size along x.
        /// </summary>
        double GetDX(ICell cell);
        /// <summary>
        /// Cell size along y.
        /// </summary>
        double GetDY(ICell cell);
        /// <summary>
        /// Cell thickness along z, such as a layer's top minus its bottom.
        /// </summary>
        double GetDZ(ICell cell);
    }
}

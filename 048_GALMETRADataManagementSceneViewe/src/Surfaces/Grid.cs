/*
 * Holds X, Y and Z value lists that start empty rather than null; nothing here keeps their lengths
 * equal.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.SceneViewerModule.Surfaces
{
    public class Grid
    {
        #region Constructor/Destructor

        public Grid()
        {
            X = new List<double>();
            Y = new List<double>();
            Z = new List<double>();
        } 

        #endregion

        #region Properties

        public List<double> X { get; set; }
        public List<double> Y { get; set; }
        public List<double> Z { get; set; } 

        #endregion Properties
    }
}

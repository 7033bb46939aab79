/*
 * Holds X and Y coordinate values as two separate, serializable arrays.
 */
using System;

namespace GALMETRA.Interpolation.Business.Model
{
    [Serializable]
    public struct Coordinates
    {
        public double[] XCoordinates;
        public double[] YCoordinates;
    }
}

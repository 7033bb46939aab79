/*
 * Holds a settable three-coordinate point that starts at the origin and meets the IPoint contract
 * without carrying attribute data.
 */
namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    using System.Data;
    using GALMETRA.V3D.Interface;

    internal class GraphPoint : IPoint
    {
        public GraphPoint()
        {
            this.X = 0;
            this.Y = 0;
            this.Z = 0;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public DataRow Attributes()
        {
            // This returns null, not an empty row, so callers must check before reading it.
            return null;
        }

        public bool IsValid(int index)
        {
            return true;
        }
    }
}

// Stands in for DotSpatial.NTSExtension's envelope extensions (DotSpatial): an envelope as a
// rectangular polygon.
using NetTopologySuite.Geometries;

namespace DotSpatial.NTSExtension
{
    public static class EnvelopeExt
    {
        private static readonly GeometryFactory s_factory = new GeometryFactory();

        /// <summary>The rectangle of the envelope as a closed polygon.</summary>
        public static Polygon ToPolygon(this Envelope envelope)
        {
            return s_factory.CreatePolygon(new[]
            {
                new Coordinate(envelope.MinX, envelope.MinY),
                new Coordinate(envelope.MinX, envelope.MaxY),
                new Coordinate(envelope.MaxX, envelope.MaxY),
                new Coordinate(envelope.MaxX, envelope.MinY),
                new Coordinate(envelope.MinX, envelope.MinY)
            });
        }
    }
}

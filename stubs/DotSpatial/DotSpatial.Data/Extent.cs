// Stands in for DotSpatial.Data.Extent and its conversions to and from NetTopologySuite
// envelopes (DotSpatial): a rectangle in map units.
using System;
using NetTopologySuite.Geometries;

namespace DotSpatial.Data
{
    public class Extent : ICloneable
    {
        public Extent()
        {
            MinX = double.NaN;
            MinY = double.NaN;
            MaxX = double.NaN;
            MaxY = double.NaN;
        }

        public Extent(double minX, double minY, double maxX, double maxY)
        {
            MinX = Math.Min(minX, maxX);
            MinY = Math.Min(minY, maxY);
            MaxX = Math.Max(minX, maxX);
            MaxY = Math.Max(minY, maxY);
        }

        /// <summary>From minX, minY, maxX, maxY.</summary>
        public Extent(double[] xyxy)
            : this(xyxy[0], xyxy[1], xyxy[2], xyxy[3])
        {
        }

        public Extent(Envelope envelope)
            : this(envelope.MinX, envelope.MinY, envelope.MaxX, envelope.MaxY)
        {
        }

        public double MinX { get; set; }
        public double MinY { get; set; }
        public double MaxX { get; set; }
        public double MaxY { get; set; }

        /// <summary>The left edge (MinX).</summary>
        public double X => MinX;

        /// <summary>The top edge (MaxY).</summary>
        public double Y => MaxY;

        public double Width => MaxX - MinX;

        public double Height => MaxY - MinY;

        public Coordinate Center => new Coordinate((MinX + MaxX) / 2, (MinY + MaxY) / 2);

        public bool HasZ => false;

        public bool IsEmpty() => double.IsNaN(MinX) || double.IsNaN(MaxX) || double.IsNaN(MinY) || double.IsNaN(MaxY);

        /// <summary>Grows the extent by dx on the left and right and dy at the top and bottom.</summary>
        public void ExpandBy(double dx, double dy)
        {
            MinX -= dx;
            MaxX += dx;
            MinY -= dy;
            MaxY += dy;
        }

        public void ExpandBy(double distance)
        {
            ExpandBy(distance, distance);
        }

        public void ExpandToInclude(Extent other)
        {
            if (other == null || other.IsEmpty())
            {
                return;
            }
            if (IsEmpty())
            {
                MinX = other.MinX; MinY = other.MinY; MaxX = other.MaxX; MaxY = other.MaxY;
                return;
            }
            MinX = Math.Min(MinX, other.MinX);
            MinY = Math.Min(MinY, other.MinY);
            MaxX = Math.Max(MaxX, other.MaxX);
            MaxY = Math.Max(MaxY, other.MaxY);
        }

        public bool Intersects(Extent other)
        {
            return !(other.MinX > MaxX || other.MaxX < MinX || other.MinY > MaxY || other.MaxY < MinY);
        }

        public Envelope ToEnvelope()
        {
            return IsEmpty() ? new Envelope() : new Envelope(MinX, MaxX, MinY, MaxY);
        }

        public object Clone()
        {
            return new Extent { MinX = MinX, MinY = MinY, MaxX = MaxX, MaxY = MaxY };
        }

        public override string ToString()
        {
            return $"({MinX}, {MinY}) - ({MaxX}, {MaxY})";
        }
    }

    public static class EnvelopeExt
    {
        public static Extent ToExtent(this Envelope envelope)
        {
            return envelope == null || envelope.IsNull ? new Extent() : new Extent(envelope);
        }

        /// <summary>A zero-size envelope at the coordinate.</summary>
        public static Envelope ToEnvelope(this Coordinate coordinate)
        {
            return new Envelope(coordinate);
        }
    }
}

namespace DotSpatial.Data
{
    /// <summary>Receives the progress of long operations.</summary>
    public interface IProgressHandler
    {
        void Progress(string key, int percent, string message);
    }
}

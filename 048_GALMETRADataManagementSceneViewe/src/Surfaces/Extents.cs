/*
 * Holds an axis-aligned X/Y bounding rectangle and merges rectangles into the smallest one that
 * covers them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.SceneViewerModule.Surfaces
{
    public class Extents
    {
        #region Fields

        /// <summary>
        /// The defaults are inverted, with each minimum at Double.MaxValue and each maximum at
        /// Double.MinValue, so an empty extent loses to any real one when merged with Math.Min and
        /// Math.Max.
        /// </summary>
        public double MinX = Double.MaxValue;
        public double MaxX = Double.MinValue;
        public double MinY = Double.MaxValue;
        public double MaxY = Double.MinValue;

        #endregion

        #region Constructors

        public Extents()
        {

        }

        public Extents(double minX, double maxX, double minY, double maxY)
        {
            MinX = minX;
            MaxX = maxX;
            MinY = minY;
            MaxY = maxY;
        }

        #endregion

        public Extents Clone()
        {
            Extents extents = new Extents();
            extents.MinX = MinX;
            extents.MaxX = MaxX;
            extents.MinY = MinY;
            extents.MaxY = MaxY;
            return extents;
        }

        /// <summary>
        /// Returns a new extent that covers both this one and the argument, so X ranges 0..5 and
        /// 3..9 give 0..9; neither input is modified.
        /// </summary>
        public Extents GetMaxExtents(Extents extent)
        {
            Extents clone = Clone();
            clone.MinX = Math.Min(extent.MinX, this.MinX);
            clone.MaxX = Math.Max(extent.MaxX, this.MaxX);
            clone.MinY = Math.Min(extent.MinY, this.MinY);
            clone.MaxY = Math.Max(extent.MaxY, this.MaxY);
            return clone;
        }

        /// <summary>
        /// Uses only the list and ignores this instance's own bounds; LINQ Min and Max throw
        /// InvalidOperationException on an empty list.
        /// </summary>
        public Extents GetMaxExtents(List<Extents> extents)
        {
            Extents extent = new Extents();
            extent.MinX = extents.Min(oo => oo.MinX);
            extent.MaxX = extents.Max(oo => oo.MaxX);
            extent.MinY = extents.Min(oo => oo.MinY);
            extent.MaxY = extents.Max(oo => oo.MaxY);
            return extent;
        }

    }
}

/*
 * A node of the cross-section graph, located by horizontal distance X and elevation Y; both are
 * editable in the property grid under Location, and DistanceTo measures straight-line separation
 * between two nodes in those same units.
 */
using GALMETRA.DataManagement.Core.CrossSections;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// A node in the graph.
    /// </summary>
    public class Node : INode
    {
        #region Properties

        /// <summary>
        /// Cross section horizontal distance coordinate.
        /// </summary>
        [Category("Location"),
         DisplayName("Horizontal distance"),
         Description("The distance across the cross section this point appears at")]
        public float X { get; set; }

        /// <summary>
        /// Elevation of node.
        /// </summary>
        [Category("Location"),
         DisplayName("Elevation"),
         Description("The elevation this point appears at")]
        public float Y { get; set; }

        /// <summary>
        /// Hidden from the property grid; the list starts empty and its contents can be changed
        /// through the getter, but the list itself can only be replaced inside the class.
        /// </summary>
        [Browsable(false)]
        public List<Edge> Edges { get; private set; } = new List<Edge>();
        
        [Browsable(false)]
        public List<Polygon> Polygons { get; private set; } = new List<Polygon>();


        #endregion  Properties

        #region Overrides

        /// <summary>
        /// To string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Gives "X, Y", for example "12.5, 300".
            return string.Format("{0}, {1}", this.X, this.Y);
        }
        #endregion Overrides

        #region Methods

        public double DistanceTo(Node to)
        {
            // Euclidean distance in the same units as X and Y; for example, nodes at (0, 0) and
            // (3, 4) are 5 apart. A null argument throws when its X is read.
            return Math.Sqrt(Math.Pow(this.X - to.X, 2) + Math.Pow(this.Y - to.Y, 2));
        }

        #endregion Methods
    }
}

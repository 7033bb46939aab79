/*
 * Holds an edge as two integer point indices and compares edges without regard to direction.
 */
using System;

namespace GALMETRA.V3D.Business.Model
{
    class Edge : IEquatable<Edge>
    {
        public int p1;
        public int p2;
        public Edge(int point1, int point2)
        {
            p1 = point1;
            p2 = point2;
        }

        public Edge() : this(0,0)
        {
        }

        #region IEquatable Members

        public bool Equals(Edge other)
        {
            // (3,5) equals both (3,5) and (5,3); other must not be null.
            return (p1 == other.p2 && p2 == other.p1) || (p1 == other.p1 && p2 == other.p2);            
        }

        #endregion
    }
}

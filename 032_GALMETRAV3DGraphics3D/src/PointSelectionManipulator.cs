/*
 * Picks the front-most figure under a screen point and adds it to the manipulator's selected
 * figures.
 */
using System.Collections.Generic;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Summary description for PointSelectionManipulator.
    /// </summary>
    internal class PointSelectionManipulator : SelectManipulator
    {
        #region SelectManipulator Members

        public override void Activate(List<Graphics3D.Generic3D> selected, List<Generic3D> figures)
        {
            base.Activate(selected, figures);
       }

        /// <summary>
        /// Every figure receives the same mode and updates its own vertex selection; only the
        /// figure reporting the smallest depth below 1.0 is added, so Clear, which reports 1.0,
        /// adds none.
        /// </summary>
        public void Select(Point2D point, double radius, PickupMode mode)
        {
            double resZ = 1.0;
            double dist = 1.0;
            Generic3D fig = null;

            foreach (Generic3D fst in m_figures)
            {
                if (fst.Touch(point.X, point.Y, radius, out dist, mode))
                {
                    if (dist < resZ)
                    {
                        fig = fst;
                        resZ = dist;
                    }
                }

            }
            if (fig != null) m_selected.Add(fig);
        }
        #endregion
    }
}

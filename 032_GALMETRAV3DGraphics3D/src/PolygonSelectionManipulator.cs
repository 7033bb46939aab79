/*
 * Polygon (lasso) selection: Select asks each figure whether the given screen polygon touches it
 * under the mode and adds the figures that say yes to the selected list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace GALMETRA.V3D.Graphics3D
{
    class PolygonSelectionManipulator : SelectManipulator
    {

        public override void Activate(List<Generic3D> selected, List<Generic3D> figures)
        {
            base.Activate(selected, figures);
        }
        public void Select(PointF[] polygon, PickupMode mode)
        {
            foreach (Generic3D g in m_figures)
            {
                if (g.Inside(polygon, mode)) m_selected.Add(g);
            }
        }
    }
}

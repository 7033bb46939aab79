/*
 * Rectangle selection: asks each registered figure whether it lies in a window-space rectangle and
 * adds every figure that answers yes to the shared selection list.
 */
using System.Collections.Generic;
using System.Drawing;

namespace GALMETRA.V3D.Graphics3D
{
    class RectangleSelectionManipulator : SelectManipulator
    {
        public override void Activate(List<Generic3D> selected, List<Generic3D> figures)
        {
            base.Activate(selected, figures);
        }
        /// <summary>
        /// Activate must run first to set m_figures and m_selected. With Clear, figures such as
        /// PickupPolylines return true and are therefore added.
        /// </summary>
        public void Select(RectangleF rectangle,PickupMode mode)
        {
            foreach (Generic3D tmp in m_figures)
            {
                if (tmp.Inside(rectangle,mode))
                    m_selected.Add(tmp);
            }
        }
    }
}

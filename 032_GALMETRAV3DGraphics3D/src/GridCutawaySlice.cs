/*
 * Stores a business object, its View3D and its double-valued 3D grid as the inputs for drawing a
 * cutaway slice.
 */
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Business.Model;

namespace GALMETRA.V3D.Graphics3D
{
    internal class GridCutawaySlice:Generic3D
    {
        CutAways m_cutAways = null;
        IGrid3D<double> m_grid = null;
        View3D m_view = null;

        public GridCutawaySlice(object businessObj,View3D view, IGrid3D<double> grid)
        {
            m_refObject = businessObj;
            m_view = view;
            m_grid = grid;
        }

    }
}

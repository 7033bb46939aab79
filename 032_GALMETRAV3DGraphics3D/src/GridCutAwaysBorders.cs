/*
 * Links a business object to its cutaway set for border drawing, with one slice surface for each
 * of the XY, XZ and YZ planes and a border type.
 */
using System;
using GALMETRA.V3D.Schemas;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Business.Model;
using GALMETRA.V3D.Interface;
using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    public class GridCutAwaysBorders : Generic3D
    {
        private SpecialSliceSurface m_xySlice = null;
        private SpecialSliceSurface m_xzSlice = null;
        private SpecialSliceSurface m_yzSlice = null;
        private GridBordersType m_borderType;
        private Guid m_currentCutAwaysStamp = new Guid();
        private CutAways m_cuts = null;

        public GridCutAwaysBorders(object refObject, CutAways cuts)
        {
            m_refObject = refObject;
            m_cuts = cuts;

            // A null cutaway set leaves the stamp at Guid.Empty, so m_cuts is never dereferenced.
            m_currentCutAwaysStamp = (m_cuts == null ? Guid.Empty : m_cuts.Stamp);
            Update();
        }

        public override void Draw()
        {

        }

        public override void Update()
        {

        }
    }
}

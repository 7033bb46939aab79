/*
 * Holds a reference 3D grid with the viewer id and the display settings for drawing its cells:
 * visibility, palette choice, value range, color, transparency and active-cell filtering. The
 * constructor stores the business object, viewer id and grid, then runs UpdateSettings and then
 * Update. Those two overrides, like Draw, pass straight on to the Generic3D implementations.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.V3D.Schemas;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Business.Model;
using GALMETRA.V3D.Interface;
using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    class GridCells3D : Generic3D
    {
        //needed for opengl rendering
        private Guid m_viewerId = new Guid();
        //3D grid class
        private IGrid3D<double> m_refGrid = null;
        //child grid classes (used for grid to grid adjustment of values)
        private List<GridArray3D> m_childs = new List<GridArray3D>();
        private int m_childNo = -1;
        private bool m_isChild = false;
        //current time
        private double m_currentTime = 0;
        //visible attributes of cell class
        private bool m_cellsVisible = false;
        private bool m_cellsUseDefaultPalette = false;
        private bool m_cellsShowBoundary = false;
        private double m_cellsMinValue = 0;
        private double m_cellsMaxValue = 0;

        private ColorTemplate m_cellColorTemplate = null;
        private string m_cellsAttributeKey = "";
        private ColorOption m_cellsOption = ColorOption.OneColor;
        private double m_cellsTransparency = 0;
        private bool m_showOnlyActiveCells = false;
        private Color m_cellsColor = System.Drawing.Color.Wheat;

        /// <summary>
        /// All fields are assigned before UpdateSettings and Update run, because those overrides
        /// are called from inside the constructor and would otherwise see unset references.
        /// </summary>
        public GridCells3D(object refObject, Guid viewerId, IGrid3D<double> grid)
        {
            m_refObject = refObject;
            m_viewerId = viewerId;
            m_refGrid = grid;
            UpdateSettings();
            Update();
        }
        public override void UpdateSettings()
        {
            base.UpdateSettings();
        }
        public override void Draw()
        {
           base.Draw();
        }
        /// <summary>
        /// 绘制更新
        /// </summary>
        public override void Update()
        {
            base.Update();
        }
        /// <summary>
        /// 制作绘制列表
        /// </summary>
        private void MakeCompileList()
        {
        }
    }
}

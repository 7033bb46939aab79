/*
 * Base for drawing tools that snap the mouse to a grid and to the given SnapPoints. MouseDown
 * converts the grid's start and step from domain to screen coordinates and stores the screen
 * spacing and offset that GetSnapPoint then uses. Until the first MouseDown, the spacing is 10
 * with zero offset.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
  public abstract class SnappableTool : CrossSectionTool
  {
    public List<PointF> SnapPoints { get; set; } = new List<PointF>();

    GridSettings m_gridSettings;
    float m_xSnap = 10;
    float m_ySnap = 10;

    float m_xSnapOffset;
    float m_ySnapOffset;

    public SnappableTool(GridSettings settings, IInterpretation activeInterpretation, IScreenCoordinateConverter screenCoordinateConverter)
    : base(activeInterpretation, screenCoordinateConverter)
    {
      m_gridSettings = settings;
    }

    public bool GetSnapPoint(Point mouseLocation, out int x, out int y)
    {
      // int.MinValue marks outputs that no snap has set.
      x = int.MinValue;
      y = int.MinValue;

      double distance = 0;
      double distance2 = double.MaxValue;

      if (m_gridSettings.SnapToGrid)
      {
        // The grid point is the floor-based cell corner, not the nearest grid point. Example: with
        // spacing 20 and offset 5, mouse X 47 gives floor(2.35)·20 + 5 = 45.
        double snappingPointX = Math.Floor(mouseLocation.X / m_xSnap) * m_xSnap + m_xSnapOffset;
        double snappingPointY = Math.Floor(mouseLocation.Y / m_ySnap) * m_ySnap + m_ySnapOffset;

        distance2 = Math.Sqrt(Math.Pow(mouseLocation.X - snappingPointX, 2) + Math.Pow(mouseLocation.Y - snappingPointY, 2));

        if (distance2 <= m_gridSettings.SnapDistance)
        {
          x = Convert.ToInt32(snappingPointX);
          y = Convert.ToInt32(snappingPointY);
        }
      }

      // The first snap point in list order that is within SnapDistance and nearer than the grid
      // point wins. With grid snapping off, distance2 stays at double.MaxValue, so only
      // SnapDistance limits the choice.
      foreach (var point in SnapPoints)
      {
        distance = Math.Sqrt(Math.Pow(mouseLocation.X - point.X, 2) + Math.Pow(mouseLocation.Y - point.Y, 2));

        if (distance < m_gridSettings.SnapDistance && distance < distance2)
        {
          x = Convert.ToInt32(point.X);
          y = Convert.ToInt32(point.Y);
          return true;
        }
      }

      if (m_gridSettings.SnapToGrid && distance2 < m_gridSettings.SnapDistance)
      {
        return true;
      }

      return false;
    }

    public override void MouseDown(Point mouseLocation)
    {
      PointF firstGridCoord = (PointF)DomainToScreen(m_gridSettings.HorizontalStart, m_gridSettings.VerticalStart);
      PointF secondGridCoord = (PointF)DomainToScreen(m_gridSettings.HorizontalStart + m_gridSettings.HorizontalDelta, m_gridSettings.VerticalStart + m_gridSettings.VerticalDelta);

      m_xSnap = Math.Abs(secondGridCoord.X - firstGridCoord.X);
      m_ySnap = Math.Abs(secondGridCoord.Y - firstGridCoord.Y);

      // The remainder of the first grid line's position by the spacing shifts floor-based snapping
      // onto the grid origin.
      m_xSnapOffset = firstGridCoord.X % m_xSnap;
      m_ySnapOffset = firstGridCoord.Y % m_ySnap;
    }
  }
}

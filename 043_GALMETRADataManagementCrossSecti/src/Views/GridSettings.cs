/*
 * Grid drawing and snapping options, grouped under the "Grid" and "Snapping" categories with
 * display names for a property grid. The numeric setters replace out-of-range values instead of
 * rejecting them, so the stored values stay within the limits described on each setter.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.ComponentModel;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
  public class GridSettings
  {
    /// <summary>
    /// These are the defaults: a 20 by 20 grid, 1-unit lines and a snap tolerance of 10.
    /// </summary>
    private float m_deltaX = 20;
    private float m_deltaY = 20;
    private float m_thickness = 1.0f;
    private float m_snapDistance = 10.0f;

    [Category("Grid"), DisplayName("Color")]
    public Color GridColor { get; set; } = Color.Gray;

    [Category("Grid"), DisplayName("Line style")]
    public DashStyle LineStyle { get; set; } = DashStyle.Dash;

    [Category("Grid"), DisplayName("Show"), TypeConverter(typeof(YesNoTypeConverter))]
    public bool ShowGrid { get; set; }

    [Category("Grid"), DisplayName("Thickness")]
    public float LineThickness
    {
      get { return m_thickness; }
      // A negative thickness becomes 1 rather than 0, while 0 itself is accepted; for example, -3
      // is stored as 1.
      set
      {
        m_thickness = value;
        if(m_thickness < 0)
        {
          m_thickness = 1;
        }
      }
    }

    [Category("Grid"), DisplayName("Horizontal start")]
    public float HorizontalStart { get; set; }

    [Category("Grid"), DisplayName("Horizontal delta")]
    public float HorizontalDelta
    {
      get
      {
        return m_deltaX;
      }
      // A negative spacing becomes 1, while a spacing of 0 is stored as it is.
      set
      {
        m_deltaX = value;
        if(m_deltaX < 0)
        {
          m_deltaX = 1;
        }
      }
    }

    [Category("Grid"), DisplayName("Vertical start")]
    public float VerticalStart { get; set; }

    [Category("Grid"), DisplayName("Vertical delta")]
    public float VerticalDelta
    {
      get { return m_deltaY; }
      set
      {
        m_deltaY = value;
        if(m_deltaY < 0)
        {
          m_deltaY = 1;
        }
      }
    }

    [Category("Snapping"), DisplayName("Tolerance")]
    public float SnapDistance
    {
      get { return m_snapDistance; }
      // A negative tolerance becomes 1 and anything above 50 becomes 50. For example, 80 is stored
      // as 50, -2 as 1, and 0 stays 0.
      set
      {
        m_snapDistance = value;
        if(m_snapDistance < 0)
        {
          m_snapDistance = 1;
        }
        else if(m_snapDistance > 50)
        {
          m_snapDistance = 50;
        }
      }
    }

    [Category("Snapping"), DisplayName("Show snap points"), TypeConverter(typeof(YesNoTypeConverter))]
    public bool ShowSnapNodes { get; set; }

    [Category("Snapping"), DisplayName("Snap to grid"), TypeConverter(typeof(YesNoTypeConverter))]
    public bool SnapToGrid { get; set; }

    [Category("Snapping"), DisplayName("Snap to well intervals"), TypeConverter(typeof(YesNoTypeConverter))]
    public bool SnapToIntervals { get; set; }
  }
}

/*
 * Builds and draws three orthogonal slices through a 3D grid at a chosen column, row and layer.
 * When the presentation is "Cells" they are GridSlice cell slices; when it is "Surface" they are
 * SpecialSliceSurface surfaces with optional isolines. The constructor stores the grid arrays
 * (possibly replaced by a VGrid resampling), finds the attribute range if none was given, and
 * calls Update, which reserves display lists and builds all three planes. Draw renders them and,
 * for surfaces, rebuilds isolines when the isoline property table changes or a plane's isolines
 * were cleared. Each plane has a fixed display list: XZ the base, YZ base + 1, XY base + 2.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using OpenGL;
using GALMETRA.V3D.Graphics3D;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
  /// <summary>
  /// Needs an indexes array of at least three entries. For the Surface presentation it also needs
  /// IsolineProperties set before the first Draw.
  /// </summary>
  internal class TriSlices : Generic3D
  {
    /// <summary>
    /// Only "Cells" and "Surface" are acted on; any other value makes Update build nothing and Draw
    /// draw nothing.
    /// </summary>
    private string m_presentation = "Cells";
    private bool m_showIsolines = false;
    private bool m_wireframe = false;

    private SpecialSliceSurface m_XYSurface;
    private SpecialSliceSurface m_XZSurface;
    private SpecialSliceSurface m_YZSurface;

    private GridSlice m_XYSlice;
    private GridSlice m_XZSlice;
    private GridSlice m_YZSlice;

    private GridIsolines m_XYIsolines;
    private GridIsolines m_XZIsolines;
    private GridIsolines m_YZIsolines;
    /// <summary>
    /// Base of three consecutive display lists for the isolines; XY uses base + 2, YZ base + 1
    /// and XZ the base itself.
    /// </summary>
    private uint m_isolinesCompileList;

    /// <summary>
    /// Either the caller's arrays or the VGrid's resampled ones. m_attributeValue is the VGrid's
    /// attribute array and stays null without a virtual grid.
    /// </summary>
    private IArray3D<double> m_XValue;
    private IArray3D<double> m_YValue;
    private IArray3D<double> m_ZValue;
    private IArray3D<bool> m_Active;
    private IArray3D<double> m_attributeValue;
    private ICFValue m_attrValue;
    private ColorTemplate m_colormapColorTemplate;
    private Point3D m_WorldMinPoint;
    /// <summary>
    /// Non-null only when a virtual grid was requested. In that case row and column arguments are
    /// mapped through it, and the parts get m_virtGridSize instead of -1.
    /// </summary>
    private VGrid m_virtGrid;
    private int m_virtGridSize;

    /// <summary>
    /// Base of three consecutive display lists shared by slices and surfaces. XZ uses the base, YZ
    /// base + 1 and XY base + 2, matching the isoline list of each plane.
    /// </summary>
    private uint m_compileList;

    /// <summary>
    /// Stored slice positions. The update methods raise a row or column of 0 to 1, and the XY and
    /// YZ planes are given index - 1.
    /// </summary>
    private int m_Column;
    private int m_Row;
    private int m_Layer;
    /// <summary>
    /// Attribute range passed to every part. Isolines are created without a settings change only
    /// while min &lt; max.
    /// </summary>
    private double m_minAttributeValue;
    private double m_maxAttributeValue;
    private string m_attributeKey;
    private bool m_useDefaultPalette;
    private PropertyTable m_isolinesProperties;

    /// <summary>
    /// Last isoline settings seen by Draw; any difference from the property table triggers a
    /// rebuild. They start at their type defaults, so the first Surface Draw usually finds a
    /// change.
    /// </summary>
    private double m_isolinesInc;
    private double m_isolinesStart;
    private int m_isolinesNumber;
    private bool m_isolinesShowLabels;
    private LineSymbol m_isolinesLinestyle;
    private int m_isolinesFontsize;
    private int m_isolinesDecimals;
    private Color m_isolinesLineColor;
    private Color m_isolinesFontColor;
    private ColorOption m_isolinesColorOption;
    private int m_isolinesWidth;
    private bool m_useNumberOfContours;
    private Color m_Color;
    private string m_colorFunctionName;
    private bool m_isChild;
    private int m_childNo;

    /// <summary>
    /// Read by Draw only in the Surface presentation.
    /// </summary>
    public bool ShowIsolines
    {
      get
      {
        return m_showIsolines;
      }

      set
      {
        m_showIsolines = value;
      }
    }

    public bool Wireframe
    {
      get
      {
        return m_wireframe;
      }
      set
      {
        m_wireframe = value;
      }
    }

    public double MaxAttributeValue
    {
      get
      {
        return m_maxAttributeValue;
      }
      set
      {
        m_maxAttributeValue = value;
      }
    }
    public double MinAttributeValue
    {
      get
      {
        return m_minAttributeValue;
      }
      set
      {
        m_minAttributeValue = value;
      }
    }


    public PropertyTable IsolineProperties
    {
      get
      {
        return m_isolinesProperties;
      }
      set
      {
        m_isolinesProperties = value;
      }
    }

    /// <summary>
    /// Used when a slice is rebuilt and when UpdateXY, UpdateXZ or UpdateYZ recolor the other two
    /// planes. Setting it alone leaves built parts unchanged.
    /// </summary>
    public Color TriColor
    {
      get
      {
        return m_Color;
      }
      set
      {
        m_Color = value;
      }
    }
    /// <summary>
    /// Constructs the three orthogonal slices (XY, XZ and YZ) through the grid
    /// </summary>
    /// <param name="refObject">The referencing object used for the rendering</param>
    /// <param name="attrValue">Attribute values</param> 
    /// <param name="attrKey">Attribute key</param> 
    /// <param name="colormapColorTemplate">Color templates</param>
    /// <param name="mapCompileList">Map compile List</param>
    /// <param name="WorldMinPoint">World min point</param>
    public TriSlices(
        object refObject,
        IArray3D<double> XValue,
        IArray3D<double> YValue,
        IArray3D<double> ZValue,
        IArray3D<bool> actives,
        int[] indexes,
        ICFValue attrValue,
        ColorTemplate colormapColorTemplate,
        uint mapCompileList,
        Point3D WorldMinPoint,
        string presentation,
        System.Guid viewerid,
        bool useVirtGrid,
        int vgsize,
        string attrKey,
        bool useProjectPalette, 
        Color color,
        int childNo,
        string colorFN = "",
        double min=0.0,
        double max=0.0
        )
    {
      // indexes holds column, row and layer in that order. With useVirtGrid, the VGrid built from
      // the inputs supplies every array used afterwards.
      if(indexes.Length<3)throw new System.ApplicationException("All three indexes are required for TriSlices constructor");
      m_refObject = refObject;
      m_virtGridSize=vgsize;
      m_Color = color;
      m_childNo=childNo;
      m_isChild=m_childNo >= 0;
      if(useVirtGrid)
      {
        VGrid vg = new VGrid(m_refObject, XValue, YValue, ZValue, actives, attrValue, vgsize, attrKey, false); 
        m_XValue = vg.XValues;
        m_YValue = vg.YValues;
        m_ZValue = vg.ZValues;
        m_Active = vg.ActiveValues;
        m_attributeValue = vg.AttrValues;
        m_virtGrid = vg;
      }
      else
      {
        m_XValue = XValue;
        m_YValue = YValue;
        m_ZValue = ZValue;
        m_Active = actives;
        m_attributeValue = null;
        m_virtGrid = null;
      }

      m_Column = indexes[0];
      m_Row = indexes[1];
      m_Layer = indexes[2];

      m_attrValue = attrValue;
      m_colormapColorTemplate = colormapColorTemplate;
      m_WorldMinPoint = WorldMinPoint;
      m_presentation = presentation;
      m_attributeKey = attrKey;
      m_colorFunctionName = colorFN;
      m_useDefaultPalette = useProjectPalette;
      m_minAttributeValue = min;
      m_maxAttributeValue = max;
      // Both bounds 0 is taken as no range given, even if 0..0 was meant. Without an attribute the
      // range then stays 0..0.
      if (m_maxAttributeValue == 0 && m_minAttributeValue == 0)
        GetMinMaxAttribute();
      ViewerId = viewerid;
      // Update runs here, so display lists are reserved and all three planes built during
      // construction.
      Update();
      Updated = true;
    }
    /// <summary>
    /// Rebuilds the three slices for the current presentation
    /// </summary>
    public override void Update()
    {
      // GenLists(3) reserves three consecutive list names. The 0 checks make repeated Updates
      // reuse them rather than reserve more.
      if (this.m_compileList == 0)
      {
        this.m_compileList = gl.GenLists(3);
      }
      if (this.m_isolinesCompileList == 0)
      {
        this.m_isolinesCompileList = gl.GenLists(3);
      }
      // The layer goes to the XY plane, the row to XZ and the column to YZ.
      if (m_presentation == "Surface")
      {
        UpdateXYSurface(m_Layer);
        UpdateXZSurface(m_Row);
        UpdateYZSurface(m_Column);
      }
      if (m_presentation == "Cells")
      {
        UpdateXYSlice(m_Layer);
        UpdateXZSlice(m_Row);
        UpdateYZSlice(m_Column);
      }
    }
    /// <summary>
    /// Draw the three slices and, for surfaces, their isolines
    /// </summary>
    public override void Draw()
    {
      if (m_presentation == "Surface")
      {
        m_XYSurface.Wireframe = m_wireframe;
        m_XZSurface.Wireframe = m_wireframe;
        m_YZSurface.Wireframe = m_wireframe;
        bool update = false;

        // Each setting is unboxed by an exact cast, so the table must hold every key with these
        // types or Draw throws.
        double interval = (double)m_isolinesProperties[StringKey.Interval];
        double startValue = (double)m_isolinesProperties[StringKey.StartValue];
        int numberOfContour = (int)m_isolinesProperties[StringKey.NumberOfContour];
        bool isShowLabels = (bool)m_isolinesProperties[StringKey.ShowLabelOption];
        LineSymbol typeOption = (LineSymbol)m_isolinesProperties[StringKey.LineTypeOption];
        int fontSize = (int)m_isolinesProperties[StringKey.FontSize];
        int numPrecision = (int)m_isolinesProperties[StringKey.NumOfDecimal];
        ColorOption colorOption = (ColorOption)m_isolinesProperties[StringKey.ColorOption];
        Color lineColor = (Color)m_isolinesProperties[StringKey.Color];
        Color fontColor = (Color)m_isolinesProperties[StringKey.FontColor];
        int lineWidth = (int)m_isolinesProperties[StringKey.LineWidth];
        bool numberOfCont = (bool)m_isolinesProperties[StringKey.UseNumberOfContours];

        // A changed setting is cached and raises update. A single change rebuilds the isolines of
        // all three planes.
        if (interval != m_isolinesInc)
        {
          m_isolinesInc = interval;
          update = true;
        }
        if (startValue != m_isolinesStart)
        {
          m_isolinesStart = startValue;
          update = true;
        }
        if (numberOfContour != m_isolinesNumber)
        {
          m_isolinesNumber = numberOfContour;
          update = true;
        }
        if (isShowLabels != m_isolinesShowLabels)
        {
          m_isolinesShowLabels = isShowLabels;
          update = true;
        }
        if (typeOption != m_isolinesLinestyle)
        {
          m_isolinesLinestyle = typeOption;
          update = true;
        }
        if (fontSize != m_isolinesFontsize)
        {
          m_isolinesFontsize = fontSize;
          update = true;
        }
        if (numPrecision != m_isolinesDecimals)
        {
          m_isolinesDecimals = numPrecision;
          update = true;
        }
        if (colorOption != m_isolinesColorOption)
        {
          m_isolinesColorOption = colorOption;
          update = true;
        }
        if (lineColor != m_isolinesLineColor)
        {
          m_isolinesLineColor = lineColor;
          update = true;
        }
        if (fontColor != m_isolinesFontColor)
        {
          m_isolinesFontColor = fontColor;
          update = true;
        }
        if (lineWidth != m_isolinesWidth)
        {
          m_isolinesWidth = lineWidth;
          update = true;
        }
        if (numberOfCont != m_useNumberOfContours)
        {
          m_useNumberOfContours = numberOfCont;
          update = true;
        }
        // Each surface is drawn before its isolines so the lines are rendered over it.
        m_XYSurface.Draw();
        // Rebuild when a setting changed and an attribute exists, or when this plane's isolines
        // are missing and the range is non-empty. XY isolines take list base + 2, like the XY
        // surface.
        if (
            ((this.m_showIsolines && m_attrValue != null)  && update)
            ||
            (this.m_showIsolines && m_XYIsolines == null && m_minAttributeValue < m_maxAttributeValue)
           )
        {
          m_XYIsolines = new GridIsolines(m_refObject, m_XYSurface, 0, 0, 0, this.m_attrValue, m_colormapColorTemplate, m_isolinesCompileList + 2, lineColor, colorOption, m_WorldMinPoint, ViewerId, m_attributeKey);
          m_XYIsolines.ShowLabels = isShowLabels;
          m_XYIsolines.LineStyle = typeOption;
          m_XYIsolines.FontSize = fontSize;
          m_XYIsolines.DecimalDigits = numPrecision;
          m_XYIsolines.LabelColor = fontColor;
          m_XYIsolines.LineWidth = lineWidth;
          // With UseNumberOfContours, levels come from the count; otherwise from the start value
          // and interval.
          if (numberOfCont)
            m_XYIsolines.SetLevels(numberOfContour);
          else
            m_XYIsolines.SetLevels(startValue, interval);
        }
        // Drawn whenever isolines exist and are shown, even if not rebuilt this frame.
        if (this.m_showIsolines && m_XYIsolines != null)
          m_XYIsolines.Draw();
        m_XZSurface.Draw();
        if (
            ((this.m_showIsolines && m_attrValue != null) && update)
            ||
            (this.m_showIsolines && m_XZIsolines == null && m_minAttributeValue < m_maxAttributeValue)
              )
        {
          // XZ isolines use the list base; YZ isolines use base + 1.
          m_XZIsolines = new GridIsolines(m_refObject, m_XZSurface, 0, 0, 0, this.m_attrValue, m_colormapColorTemplate, m_isolinesCompileList, lineColor, colorOption, m_WorldMinPoint, ViewerId, m_attributeKey);
          m_XZIsolines.ShowLabels = isShowLabels;
          m_XZIsolines.LineStyle = typeOption;
          m_XZIsolines.FontSize = fontSize;
          m_XZIsolines.DecimalDigits = numPrecision;
          m_XZIsolines.LabelColor = fontColor;
          m_XZIsolines.LineWidth = lineWidth;
          if (numberOfCont)
            m_XZIsolines.SetLevels(numberOfContour);
          else
            m_XZIsolines.SetLevels(startValue, interval);
        }
        if (this.m_showIsolines && m_XZIsolines != null)
          m_XZIsolines.Draw();
        m_YZSurface.Draw();
        if (
            ((this.m_showIsolines && m_attrValue != null) && update)
            ||
            (this.m_showIsolines && m_YZIsolines == null && m_minAttributeValue < m_maxAttributeValue)
              )
        {
          m_YZIsolines = new GridIsolines(m_refObject, m_YZSurface, 0, 0, 0, this.m_attrValue, m_colormapColorTemplate, m_isolinesCompileList + 1, lineColor, colorOption, m_WorldMinPoint, ViewerId, m_attributeKey);
          m_YZIsolines.ShowLabels = isShowLabels;
          m_YZIsolines.LineStyle = typeOption;
          m_YZIsolines.FontSize = fontSize;
          m_YZIsolines.DecimalDigits = numPrecision;
          m_YZIsolines.LabelColor = fontColor;
          m_YZIsolines.LineWidth = lineWidth;
          if (numberOfCont)
            m_YZIsolines.SetLevels(numberOfContour);
          else
            m_YZIsolines.SetLevels(startValue, interval);
        }
        if (this.m_showIsolines && m_YZIsolines != null)
          m_YZIsolines.Draw();
      }
      // Cells mode draws only the slices; the isoline table is not read.
      if (m_presentation == "Cells")
      {
        m_XYSlice.Wireframe = m_wireframe;
        m_XZSlice.Wireframe = m_wireframe;
        m_YZSlice.Wireframe = m_wireframe;
        m_XYSlice.Draw();
        
        m_XZSlice.Draw();
        
        m_YZSlice.Draw();
      }

      // Cleared after drawing; the constructor sets it after its first Update.
      this.Updated = false;
    }
    /// <summary>
    /// Use a new list for the XY
    /// </summary>
    /// <param name="layer">Layer no</param>
    public void UpdateXY(int layer)
    {
      // The other two planes of the active presentation take the current TriColor, then XY is
      // rebuilt. The switch keeps the other presentation's unbuilt parts, which are null, from
      // being touched.
      switch (m_presentation)
      {
        case "Cells":
          m_XZSlice.SliceColor=m_Color;
          m_YZSlice.SliceColor=m_Color;
          UpdateXYSlice(layer);
         break;
        case "Surface":
          m_XZSurface.SurfaceColor=m_Color;
          m_YZSurface.SurfaceColor=m_Color;
          UpdateXYSurface(layer);
          break;
      }
    }
    /// <summary>
    /// Use a new list for the XZ
    /// </summary>
    /// <param name="row">Row no</param>
    public void UpdateXZ(int row)
    {
      // Same pattern as UpdateXY: XY and YZ are recolored, then XZ is rebuilt at the row.
      switch (m_presentation)
      {
        case "Cells":
          m_XYSlice.SliceColor=m_Color;
          m_YZSlice.SliceColor=m_Color;
          UpdateXZSlice(row);
          break;
        case "Surface":
          m_XYSurface.SurfaceColor=m_Color;
          m_YZSurface.SurfaceColor=m_Color;
          UpdateXZSurface(row);
          break;
      }
    }
    /// <summary>
    /// Use a new list for the YZ
    /// </summary>
    /// <param name="column">Column no</param>
    public void UpdateYZ(int column)
    {
      // Same pattern: XY and XZ are recolored, then YZ is rebuilt at the column.
      switch (m_presentation)
      {
        case "Cells":
          m_XYSlice.SliceColor=m_Color;
          m_XZSlice.SliceColor=m_Color;
          UpdateYZSlice(column);
          break;
        case "Surface":
          m_XYSurface.SurfaceColor=m_Color;
          m_XZSurface.SurfaceColor=m_Color;
          UpdateYZSurface(column);
          break;
      }
    }
    /// <summary>
    /// Use a new list for the XZ
    /// </summary>
    /// <param name="row">Row no</param>
    public  void UpdateXZSurface(int row)
    {
      // A virtual grid maps the row to its own index.
      if(m_virtGrid != null)
        m_Row = m_virtGrid.GetIndexRow(row);
      else
        m_Row = row;

      if (m_Row == 0)
        m_Row = 1;
      int rowCount = this.m_ZValue.GetLength(1);
      int rowjj = m_Row;
      // When Y grows with the row index, the row is counted from the other end: 10 rows and m_Row
      // 3 give 7. Otherwise m_Row is passed unchanged.
      if (m_YValue[0, 0, 0] < m_YValue[0, rowCount - 1, 0])
        rowjj = this.m_ZValue.GetLength(1) - this.m_Row;
      int vgsize = m_virtGrid == null ? -1 : m_virtGridSize;
      m_XZSurface = new SpecialSliceSurface(
          m_refObject,
          this.m_XValue,
          this.m_YValue,
          this.m_ZValue,
          m_Active,
          m_attributeValue,
        SliceOption.XZ,
        rowjj,
        m_attrValue,
        this.m_colormapColorTemplate,
        this.m_compileList,
        this.m_WorldMinPoint,
        vgsize, m_attributeKey,
        m_useDefaultPalette,
        m_Color,
        ColorOption.Base,
        m_childNo,
        m_colorFunctionName,
        m_minAttributeValue,
        m_maxAttributeValue,
        0.0
        );
      m_XZSurface.Wireframe = m_wireframe;
      // Clearing the XZ isolines lets Draw rebuild them for the new surface when shown and min <
      // max.
      m_XZIsolines = null;
    }
    /// <summary>
    /// Use a new list for the YZ
    /// </summary>
    /// <param name="column">Column no</param>
    public void UpdateYZSurface(int column)
    {
      // The column is mapped through the virtual grid, raised from 0 to 1 and passed without
      // subtracting 1, on list base + 1.
      if(m_virtGrid != null)
        m_Column = m_virtGrid.GetIndexColumn(column);
      else
        m_Column = column;
      if (m_Column == 0)
        m_Column = 1;
      int vgsize = m_virtGrid == null ? -1 : m_virtGridSize;
      m_YZSurface = new SpecialSliceSurface(
          m_refObject,
          this.m_XValue,
          this.m_YValue,
          this.m_ZValue,
          m_Active,
          m_attributeValue,
        SliceOption.YZ,
        m_Column,
        m_attrValue,
        this.m_colormapColorTemplate,
        this.m_compileList + 1,
        this.m_WorldMinPoint,
        vgsize, m_attributeKey,
        m_useDefaultPalette,
        m_Color,
        ColorOption.Base,
        m_childNo,
        m_colorFunctionName,
        m_minAttributeValue,
        m_maxAttributeValue,
        0.0
        );
      m_YZSurface.Wireframe = m_wireframe;
      m_YZIsolines = null;
    }
    /// <summary>
    /// Use a new list for the XY
    /// </summary>
    /// <param name="layer">Layer no</param>
    public void UpdateXYSurface(int layer)
    {
      // The layer is stored as given, with no virtual-grid mapping or 0 check, and the surface
      // gets layer - 1 on list base + 2.
      m_Layer = layer;
      int vgsize = m_virtGrid == null ? -1 : m_virtGridSize;
      m_XYSurface = new SpecialSliceSurface(
          m_refObject,
          this.m_XValue,
          this.m_YValue,
          this.m_ZValue,
          m_Active,
          m_attributeValue,
        SliceOption.XY,
        this.m_Layer - 1,
        m_attrValue,
        this.m_colormapColorTemplate,
        this.m_compileList + 2,
        this.m_WorldMinPoint,
        vgsize, m_attributeKey,
        m_useDefaultPalette,
        m_Color,
        ColorOption.Base,
        m_childNo,
        m_colorFunctionName,
        m_minAttributeValue,
        m_maxAttributeValue,
        0.0
        );
      m_XYSurface.Wireframe = m_wireframe;
      // With an empty range the old XY isolines are kept; otherwise they are cleared for Draw to
      // rebuild.
      if (m_minAttributeValue >= m_maxAttributeValue)
        return;
      m_XYIsolines = null;
        }
    /// <summary>
    /// Use a new list for the XZ
    /// </summary>
    /// <param name="row">Row no</param>
    public void UpdateXZIsolines(int row)
    {
      // Builds XZ isolines straight from the grid at a Y coordinate, not from a surface: list
      // base, white lines, colormap coloring, 12 levels.
      if(m_virtGrid != null)
        m_Row = m_virtGrid.GetIndexRow(row);
      else
        m_Row = row;

      if (m_Row == 0)
        m_Row = 1;
      int rowCount = this.m_ZValue.GetLength(1);
      int rowjj = m_Row;
      // Flipped, the index is one less than for the surface: 10 rows and m_Row 3 give 6. The clamp
      // keeps rowjj + 1 inside the array.
      if (m_YValue[0, 0, 0] < m_YValue[0, rowCount - 1, 0])
        rowjj = this.m_YValue.GetLength(1) - this.m_Row - 1;
      if (rowjj >= rowCount - 1)
        rowjj = rowCount - 2;
      // The cut lies halfway between rows rowjj and rowjj + 1, with Y read at column 0 and layer
      // 0.
      double yValue = 0.5 * (this.m_YValue[0, rowjj, 0] + this.m_YValue[0, rowjj + 1, 0]);
      // The result is stored in the XZ isolines field.
      m_XZIsolines = new GridIsolines(
          m_refObject,
          this.m_XValue,
          this.m_YValue,
          this.m_ZValue,
          m_Active,
        SliceOption.XZ,
        yValue,
        0.0,
        0.0,
        0,
        m_attrValue,
        this.m_colormapColorTemplate,
        this.m_isolinesCompileList,
        System.Drawing.Color.White,
        ColorOption.Colormap,
        this.m_WorldMinPoint, m_attributeKey,
              ViewerId);
      m_XZIsolines.SetLevels(12);
    }
    /// <summary>
    /// Use a new list for the XY
    /// </summary>
    /// <param name="layer">Layer no</param>
    public void UpdateXYSlice(int layer)
    {
      // The layer is stored as given and passed as layer - 1. The slice takes TriColor and list
      // base + 2.
      m_Layer = layer;
      Color xycolor = this.TriColor;
      m_XYSlice = new GridSlice(
          m_refObject,
          this.m_virtGrid,
          this.m_XValue,
          this.m_YValue,
          this.m_ZValue,
          m_Active,
        SliceOption.XY,
        null,
        this.m_Layer - 1,
        this.m_WorldMinPoint,
        m_attrValue,
        this.m_colormapColorTemplate,
        xycolor,
        ColorOption.Base,
        this.m_compileList + 2,
        m_attributeKey,
         m_useDefaultPalette,
         -1, m_colorFunctionName,
        m_minAttributeValue,
        m_maxAttributeValue,
        0.0
        );
      m_XYSlice.Wireframe = m_wireframe;

    }
    /// <summary>
    /// Use a new list for the YZ
    /// </summary>
    /// <param name="column">Column no</param>
    public void UpdateYZSlice(int column)
    {
      // The column is mapped through the virtual grid, raised from 0 to 1 and passed as column -
      // 1, on list base + 1.
      if (m_virtGrid != null)
        m_Column = m_virtGrid.GetIndexColumn(column);
      else
        m_Column = column;
      if (m_Column == 0)
        m_Column = 1;
      Color yzcolor = this.TriColor;
      m_YZSlice = new GridSlice(
          m_refObject,
          this.m_virtGrid,
          this.m_XValue,
          this.m_YValue,
          this.m_ZValue,
          m_Active,
        SliceOption.YZ,
        null,
         this.m_Column - 1,
        this.m_WorldMinPoint,
        m_attrValue,
        this.m_colormapColorTemplate,
        yzcolor,
        ColorOption.Base,
        this.m_compileList + 1,
        m_attributeKey,
        m_useDefaultPalette,
        -1, m_colorFunctionName,
        m_minAttributeValue,
        m_maxAttributeValue,
        0.0
        );
      m_YZSlice.Wireframe = m_wireframe;
    }
    /// <summary>
    /// Use a new list for the XZ
    /// </summary>
    /// <param name="row">Row no</param>
    public void UpdateXZSlice(int row)
    {
      if(m_virtGrid != null)
        m_Row = m_virtGrid.GetIndexRow(row);
      else
        m_Row = row;

      if (m_Row == 0) 
        m_Row = 1;
      int row1 = m_Row;
      int jsize=this.m_ZValue.GetLength(1);
      // When Y grows with the row index, the slice is counted from the other end: 10 rows and
      // m_Row 3 give 6, one less than the XZ surface gets. The index is passed as a double.
      if (m_YValue[0, 0, 0] < m_YValue[0, jsize - 1, 0])
        row1 = this.m_ZValue.GetLength(1) - this.m_Row -1;
      Color xzcolor = this.TriColor;
      m_XZSlice = new GridSlice(
          m_refObject,
          this.m_virtGrid,
          this.m_XValue,
          this.m_YValue,
          this.m_ZValue,
          m_Active,
        SliceOption.XZ,
        null,
        (double)(row1),
        this.m_WorldMinPoint,
        m_attrValue,
        this.m_colormapColorTemplate,
        xzcolor,
        ColorOption.Base,
        this.m_compileList,
        m_attributeKey,
        m_useDefaultPalette,
        -1, m_colorFunctionName,
        m_minAttributeValue,
        m_maxAttributeValue,
        0.0
        );
      m_XZSlice.Wireframe = m_wireframe;
    }

    #region helper functions
    private void GetMinMaxAttribute()
    {
      // Without an attribute the range stays 0..0, so Draw never creates isolines on its own.
      if (m_attrValue == null)
        return;
      m_minAttributeValue = Double.MaxValue;
      m_maxAttributeValue = Double.MinValue;

      // As out arguments, both bounds from Utilities replace the starting values above.
      Utilities.GetMinMaxAttribute(m_refObject, m_attributeKey, out m_minAttributeValue, out m_maxAttributeValue);
    }

    #endregion
  }
}

/*
 * Gathers what is needed to lay out a cross-section plot. AddCrossSection widens the X/Y bounds
 * with each interpretation node and, while the legend is visible, collects the polygon textures.
 * XAxisHeight and ZAxisWidth measure the room the axes need, and GetLegendLayout sizes the legend
 * from the collected textures. All of these read state built by AddCrossSection, so they reflect
 * only the sections added so far. The bounds start inverted, at float.MinValue and float.MaxValue,
 * until the first node arrives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.CrossSectionViewer.Services;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
  class Renderer
  {
    public float MaxX { get; set; } = float.MinValue;
    public float MinX { get; set; } = float.MaxValue;
    public float MaxY { get; set; } = float.MinValue;
    public float MinY { get; set; } = float.MaxValue;

    LegendSettings m_legendSettings;
    ViewerSettings m_viewerSettings;
    /// <summary>
    /// Textures collect in a set, so a texture used by several polygons becomes one legend item;
    /// legend order follows the set's enumeration order.
    /// </summary>
    HashSet<ITexture> m_textures = new HashSet<ITexture>();
    InterpretationType m_interpretation = InterpretationType.Model;

    public Renderer(ViewerSettings viewerSettings, InterpretationType interpretationType)
    {
      m_viewerSettings = viewerSettings;
      m_legendSettings = viewerSettings.Legend;
      m_interpretation = interpretationType;
    }

    public void AddCrossSection(ICrossSectionData crossSection, IInterpretation interpretation)
    {
      foreach (var node in interpretation.Nodes)
      {
        MinX = Math.Min(MinX, node.X);
        MaxX = Math.Max(MaxX, node.X);
        MinY = Math.Min(MinY, node.Y);
        MaxY = Math.Max(MaxY, node.Y);
      }

      if (m_legendSettings.Visible)
      {
        var polygons = crossSection.GetPolygons(interpretation);
        foreach (var polygon in polygons)
        {
          m_textures.Add(polygon.Texture);
        }
      }
    }

    public float XAxisHeight
    {
      get
      {
        var axis = m_viewerSettings.HorizontalAxis;

        if (!axis.Show)
        {
          return 0;
        }
        // One title line plus the tick labels. Unrotated labels add one text line. Rotated labels
        // add the vertical extent of MaxX formatted as a label, taken as sin(angle) × (width +
        // height). Example: a 40×12 label at 90° adds 52.
        float height = TextRenderer.MeasureText("W", axis.TitleFont).Height;
        if (axis.LabelRotation == 0)
        {
          height += TextRenderer.MeasureText("W", axis.TickFont).Height;
        }
        else
        {
          var size = TextRenderer.MeasureText(MaxX.ToString(axis.TickFormat), axis.TickFont);
          height += Convert.ToSingle(Math.Sin(axis.LabelRotation * Math.PI / 180) * (size.Width + size.Height));
        }
        height += axis.LineThickness;
        // Outside ticks add their full length and centred ticks half; inside ticks add nothing.
        if (axis.MajorTickLocation == TickLocation.Outside)
        {
          height += axis.MajorTickLength;
        }
        else if (axis.MajorTickLocation == TickLocation.Center)
        {
          height += axis.MajorTickLength / 2;
        }

        return height;
      }
    }

    public float ZAxisWidth
    {
      get
      {
        var axis = m_viewerSettings.VerticalAxis;
        if (!axis.Show)
        {
          return 0;
        }
        float width = TextRenderer.MeasureText("W", axis.TitleFont).Height;
        width += TextRenderer.MeasureText(MaxY.ToString(axis.TickFormat), axis.TickFont).Width;

        width += axis.LineThickness;
        if (axis.MajorTickLocation == TickLocation.Outside)
        {
          width += axis.MajorTickLength;
        }
        else if (axis.MajorTickLocation == TickLocation.Center)
        {
          width += axis.MajorTickLength / 2;
        }

        return width;
      }
    }

    public LegendLayout GetLegendLayout()
    {
      var legendLayout = new LegendLayout();

      if (!m_legendSettings.Visible)
      {
        return legendLayout;
      }
      SizeF size = new SizeF(0, 0);
      // Horizontally, frame padding and item padding count on both sides. Vertically, item padding
      // counts once, because every item row adds its own padding below it.
      size.Width = m_legendSettings.FramePadding * 2 + m_legendSettings.ItemPadding * 2;
      size.Height = m_legendSettings.FramePadding * 2 + m_legendSettings.ItemPadding;

      SizeF sizeTitle = TextRenderer.MeasureText(m_legendSettings.Title, m_legendSettings.TitleFont);

      float currentHeight = 0;
      // With no textures columns is 0 and there are no items per column.
      int columns = Math.Min(m_legendSettings.Columns, m_textures.Count);
      // Example: 5 textures and 2 columns give 3 items per column, so items 0–2 go to column 0 and
      // items 3–4 to column 1.
      legendLayout.ItemsPerColumn = columns > 0 ? (int)Math.Ceiling((double)m_textures.Count / columns) : 0;

      if (m_legendSettings.ShowTitle)
      {
        // currentHeight holds the title width, which later sets a minimum legend width.
        currentHeight = sizeTitle.Width;
        size.Height += sizeTitle.Height + m_legendSettings.ItemPadding;
      }

      for (int i = 0; i < m_textures.Count; i++)
      {
        var texture = m_textures.ElementAt(i);

        int column = i / legendLayout.ItemsPerColumn;
        sizeTitle = TextRenderer.MeasureText(texture.Name, m_legendSettings.ItemFont);
        var textureSize = sizeTitle.Width + m_legendSettings.ItemPadding + m_legendSettings.ImageSize.Width;

        if (legendLayout.ColumnWidths.ContainsKey(column))
        {
          legendLayout.ColumnWidths[column] = Math.Max(textureSize, legendLayout.ColumnWidths[column]);
        }
        else
        {
          legendLayout.ColumnWidths.Add(column, textureSize);
        }
      }

      // Each row is as tall as the larger of the swatch height and sizeTitle.Height, plus item
      // padding. By this point sizeTitle holds the last measured item text, or the title when
      // there are no textures.
      size.Height += Math.Max(sizeTitle.Height, m_legendSettings.ImageSize.Height) * legendLayout.ItemsPerColumn + m_legendSettings.ItemPadding * legendLayout.ItemsPerColumn;
      // The width is the wider of the title and the columns placed side by side with item padding
      // between them.
      size.Width += Math.Max(currentHeight, legendLayout.ColumnWidths.Values.Sum() + m_legendSettings.ItemPadding * (columns - 1));
      
      legendLayout.Size = size;
      return legendLayout;
    }
  }

  class LegendLayout
  {
    public SizeF Size { get; set; } = new SizeF(0, 0);
    /// <summary>
    /// Stays 1 when the legend is hidden and GetLegendLayout returns early.
    /// </summary>
    public int ItemsPerColumn = 1;

    public Dictionary<int, float> ColumnWidths = new Dictionary<int, float>();
  }
}

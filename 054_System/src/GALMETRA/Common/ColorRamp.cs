/*
 * Models a color gradient over positions 0 to 1 as stops kept sorted by position, with fixed
 * endpoint stops at 0 and 1. An inner stop may carry different low and high colors, which makes a
 * hard break at that stop. After construction, stops arrive only through SetColorAt, which inserts
 * in order and overwrites a stop at an equal position, so positions stay unique. Reads blend
 * between neighbouring stops, and ToCLR and FromCLR convert to and from a text color map with
 * positions in percent.
 */
using System;
using System.Drawing;
using System.Data;

namespace GALMETRA.Common
{
  public class ColorRamp
  {
    /// <summary>
    /// C1 is the color arriving from lower positions and C2 the color leaving upward; readers pair
    /// a stop's C2 with the next stop's C1.
    /// </summary>
    private class ColorStop
    {
      private Color m_c1;
      private Color m_c2;

      /// <summary>
      /// Endpoint stops keep both colors equal: either setter writes both fields, so the value
      /// assigned last wins.
      /// </summary>
      public bool EndPoint { get; private set; }

      public double Position { get; set; }

      public Color C1
      {
        get { return m_c1; }
        set
        {
          if (EndPoint)
          {
            m_c1 = value;
            m_c2 = value;
          }
          else
            m_c1 = value;
        }
      }

      public Color C2
      {
        get { return EndPoint ? m_c1 : m_c2; }
        set
        {
          if (EndPoint)
          {
            m_c1 = value;
            m_c2 = value;
          }
          else
            m_c2 = value;
        }
      }

      public ColorStop(bool endpoint = false)
      {
        EndPoint = endpoint;
      }
    }

    //Color list
    private System.Collections.Generic.List<ColorStop> m_colors = new System.Collections.Generic.List<ColorStop>();

    /// <summary>
    /// SetColorAt raises this too, so CopyFrom, SetColorStops and MoveColorStop raise it once per
    /// SetColorAt call and again at the end.
    /// </summary>
    public event EventHandler<EventArgs> ColorsChanged;

    public int ColorBlocks
    {
      get { return m_colors.Count - 1; }
    }

    public ColorRamp(Color startColor, Color endColor)
    {
      m_colors.Add(new ColorStop(true)
      {
        Position = 0.0,
        C1 = startColor,
        C2 = startColor
      });
      m_colors.Add(new ColorStop(true)
      {
        Position = 1.0,
        C1 = endColor,
        C2 = endColor
      });
    }

    public ColorRamp(Color startColor, Color endColor, int numberOfStops)
      : this(startColor, endColor)
    {
      SetColorStops(numberOfStops);
    }

    public void CopyFrom(ColorRamp colorRamp)
    {
      // Dropping index 1 while more than two stops remain clears the inner stops; the loop then
      // recolors both endpoints and inserts the source's inner stops.
      while (m_colors.Count > 2)
        m_colors.RemoveAt(1);
      foreach (var stop in colorRamp.m_colors)
        SetColorAt(stop.C1, stop.C2, stop.Position);
      if (ColorsChanged != null)
        ColorsChanged(this, new EventArgs());
    }

    public void SetColorStops(int numberOfStops)
    {
      while (m_colors.Count > 2)
        m_colors.RemoveAt(1);

      Color startColor = m_colors[0].C2;
      Color endColor = m_colors[1].C1;
      // numberOfStops includes the endpoints: for 5, inc is 0.25 and the loop inserts blended
      // single-color stops at 0.25, 0.5 and 0.75.
      double inc = 1.0 / Convert.ToDouble(numberOfStops - 1);
      double pos = inc;
      for (int i = 1; i < numberOfStops - 1; ++i)
      {
        Color nowColor = MergeColors(startColor, endColor, pos);
        SetColorAt(nowColor, pos);
        pos += inc;
      }
      if (ColorsChanged != null)
        ColorsChanged(this, new EventArgs());
    }

    public void RemoveColor(int stopNumber)
    {
      // The endpoint stops at 0 and 1 stay: only inner stops can be removed.
      if (stopNumber < 1 || stopNumber > m_colors.Count - 2) return;
      m_colors.RemoveAt(stopNumber);
      if (ColorsChanged != null)
        ColorsChanged(this, new EventArgs());
    }

    /// <summary>
    /// Each stop's C1 takes the previous stop's C2, so every segment becomes solid. Example: black
    /// at 0, red at 0.5 and white at 1 becomes black up to 0.5 and red after it, and the end stop
    /// turns red too.
    /// </summary>
    public void Classify()
    {
      for (int i = 1; i < m_colors.Count; ++i)
      {
        m_colors[i].C1 = m_colors[i - 1].C2;
      }
      if (ColorsChanged != null)
        ColorsChanged(this, new EventArgs());
    }

    /// <summary>
    /// Giving each stop its C2 on both sides removes every break, so colors blend smoothly from
    /// stop to stop.
    /// </summary>
    public void Declassify()
    {
      for (int i = 0; i < m_colors.Count; ++i)
      {
        m_colors[i].C1 = m_colors[i].C2;
      }
      if (ColorsChanged != null)
        ColorsChanged(this, new EventArgs());
    }

    public void MoveColorStop(int stopNumber, double position)
    {
      if (stopNumber == 0 || stopNumber == m_colors.Count - 1) return;
      if (position <= 0.0 || position >= 1.0) return;
      ColorStop cs = m_colors[stopNumber];
      // Reinserting through SetColorAt keeps the order; a stop already at the new position takes
      // these colors instead, and the stop count drops by one.
      m_colors.RemoveAt(stopNumber);
      SetColorAt(cs.C1, cs.C2, position);

      if (ColorsChanged != null)
        ColorsChanged(this, new EventArgs());
    }

    public Color GetColorAt(double position)
    {
      if (position <= 0.0)
        return m_colors[0].C1;
      if (position >= 1.0)
        return m_colors[m_colors.Count - 1].C1;

      for (int i = 1; i < m_colors.Count; ++i)
      {
        // The first stop at or past the position closes the segment, and unique positions keep the
        // divisor nonzero. Example: black at 0 and C1 red at 0.5: position 0.25 gives mix 0.5,
        // halfway to red, and 0.5 gives red itself.
        if (position <= m_colors[i].Position)
        {
          double mix = (position - m_colors[i - 1].Position) / (m_colors[i].Position - m_colors[i - 1].Position);
          return MergeColors(m_colors[i - 1].C2, m_colors[i].C1, mix);
        }
      }
      return Color.Transparent;
    }

    /// <summary>
    /// Bounds work in either order without reversing the ramp: min 10, max 20, value 15 gives 0.5,
    /// and min 20, max 10, value 12 gives (12 - 10) / (20 - 10) = 0.2.
    /// </summary>
    public Color GetColorAt(double value, double min, double max)
    {
      if (min < max)
        return GetColorAt((value - min) / (max - min));
      else
        return GetColorAt((value - max) / (min - max));
    }

    public DataTable ToDataTable()
    {
      DataTable output = new DataTable();
      output.Columns.Add("Position", typeof(double));
      output.Columns.Add("Color1", typeof(Color));
      output.Columns.Add("Color2", typeof(Color));
      foreach (var stop in m_colors)
        output.Rows.Add(stop.Position, stop.C1, stop.C2);
      return output;
    }

    /// <summary>
    /// Block n runs from stop n's C2 to stop n + 1's C1; out-of-range numbers clamp to the nearest
    /// block.
    /// </summary>
    public void GetColorBlock(int blockNumber, out double lowPosition, out double highPosition, out Color lowColor, out Color highColor)
    {
      if (blockNumber < 0)
        blockNumber = 0;
      if (blockNumber >= m_colors.Count - 1)
        blockNumber = m_colors.Count - 2;

      lowPosition = m_colors[blockNumber].Position;
      highPosition = m_colors[blockNumber + 1].Position;
      lowColor = m_colors[blockNumber].C2;
      highColor = m_colors[blockNumber + 1].C1;
    }

    /// <summary>
    /// One band per stop, reaching halfway to each neighbour or to 0 and 1 at the ends, in the
    /// stop's C1: stops at 0, 0.4 and 1 give bands 0–0.2, 0.2–0.7 and 0.7–1.
    /// </summary>
    public void GetClassifiedColorBlock(int blockNumber, out double lowPosition, out double highPosition, out Color color)
    {
      if (blockNumber < 0)
        blockNumber = 0;
      if (blockNumber >= m_colors.Count)
        blockNumber = m_colors.Count - 1;

      lowPosition = 0d;
      highPosition = 1.0d;

      if (blockNumber > 0)
        lowPosition = (m_colors[blockNumber - 1].Position + m_colors[blockNumber].Position) / 2.0d;

      if (blockNumber < m_colors.Count - 1)
        highPosition = (m_colors[blockNumber + 1].Position + m_colors[blockNumber].Position) / 2.0d;

      color = m_colors[blockNumber].C1;
    }

    /// <summary>
    /// Blends every channel linearly, alpha included; Convert.ToInt32 rounds halves to even, so 0
    /// and 255 at a = 0.5 give 127.5, stored as 128.
    /// </summary>
    private Color MergeColors(Color c1, Color c2, double a)
    {
      return Color.FromArgb(
        Convert.ToInt32(Convert.ToDouble(c2.A - c1.A) * a + Convert.ToDouble(c1.A)),
        Convert.ToInt32(Convert.ToDouble(c2.R - c1.R) * a + Convert.ToDouble(c1.R)),
        Convert.ToInt32(Convert.ToDouble(c2.G - c1.G) * a + Convert.ToDouble(c1.G)),
        Convert.ToInt32(Convert.ToDouble(c2.B - c1.B) * a + Convert.ToDouble(c1.B)));
    }

    public void SetColorAt(Color color, double position)
    {
      SetColorAt(color, color, position);
    }

    public void SetColorAt(Color lowColor, Color highColor, double position)
    {
      // Ends are recolored, not inserted; endpoint setters write both fields, so highColor becomes
      // their single color.
      if (position <= 0.0)
      {
        m_colors[0].C1 = lowColor;
        m_colors[0].C2 = highColor;
      }
      else if (position >= 1.0)
      {
        m_colors[m_colors.Count - 1].C1 = lowColor;
        m_colors[m_colors.Count - 1].C2 = highColor;
      }
      else
      {
        // The end stop at 1.0 exceeds any position reaching here, so the scan always inserts
        // before a larger stop or overwrites an equal one.
        for (int i = 1; i < m_colors.Count; ++i)
        {
          if (position < m_colors[i].Position)
          {
            m_colors.Insert(i, new ColorStop()
            {
              Position = position,
              C1 = lowColor,
              C2 = highColor,
            });
            break;
          }
          else if (position == m_colors[i].Position)
          {
            m_colors[i].C1 = lowColor;
            m_colors[i].C2 = highColor;
            break;
          }
        }
      }
      if (ColorsChanged != null)
        ColorsChanged(this, new EventArgs());
    }

    /// <summary>
    /// Creates an ESRI CLR string from the ColorRamp
    /// </summary>
    /// <returns>A stringified CLR representation of the ColorRamp</returns>
    public string ToCLR()
    {
      var sb = new System.Text.StringBuilder();
      sb.AppendLine();
      int colorCount = 0;
      foreach (var stop in m_colors)
      {
        var pos = (stop.Position * 100.0).ToString(System.Globalization.CultureInfo.InvariantCulture);
        // A stop without a break writes one R G B A line, and a break writes two lines at one
        // position, low side first. Color.Equals also compares names, so a named color and the
        // same ARGB value from FromArgb write two lines.
        if (stop.C1.Equals(stop.C2))
        {
          sb.AppendLine(string.Format("{0} {1} {2} {3} {4}", pos, stop.C1.R, stop.C1.G, stop.C1.B, stop.C1.A));
          ++colorCount;
        }
        else
        {
          sb.AppendLine(string.Format("{0} {1} {2} {3} {4}", pos, stop.C1.R, stop.C1.G, stop.C1.B, stop.C1.A));
          sb.AppendLine(string.Format("{0} {1} {2} {3} {4}", pos, stop.C2.R, stop.C2.G, stop.C2.B, stop.C2.A));
          colorCount += 2;
        }
      }
      sb.Insert(0, string.Format("ColorMap 3 0 {0} 2", colorCount));
      sb.AppendLine("0 100");
      sb.Append("100 100");
      return sb.ToString();
    }

    /// <summary>
    /// Fills a ColorRamp object with the given ESRI CLR string
    /// </summary>
    /// <param name="text">An ESRI CLR string</param>
    /// <returns>A new ColorRamp object</returns>
    public static ColorRamp FromCLR(string text)
    {
      ColorRamp ramp = new ColorRamp(Color.Black, Color.White);
      //strip off the trailing concrete stops, which are unsupported (ArcGIS writes them.)
      string[] clrLines = text.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
      var first = clrLines[0].Split(' ');
      int stopType = int.Parse(first[1]);
      int lineCount = clrLines.Length;
      // Above type 2 the fourth header token counts the color lines, so trailing lines, such as
      // the last two that ToCLR appends, are skipped.
      if (stopType > 2)
        lineCount = int.Parse(first[3]) + 1;
      double lastPos = -1.0d;
      Color lastColor = Color.Transparent;
      for (int i = 1; i < lineCount; ++i)
      {
        var tokens = clrLines[i].Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
        double pos = double.Parse(tokens[0], System.Globalization.CultureInfo.InvariantCulture) / 100.0d;
        int r = int.Parse(tokens[1]);
        int g = int.Parse(tokens[2]);
        int b = int.Parse(tokens[3]);
        Color color = Color.FromArgb(255, r, g, b);
        if (tokens.Length > 4)
          int.Parse(tokens[4]);
        // Consecutive lines at one position form a break: '50 255 0 0' then '50 0 0 255' gives a
        // stop at 0.5 that is red below and blue above. lastPos starts at -1, so the first line
        // never pairs.
        if (lastPos.Equals(pos))
          ramp.SetColorAt(lastColor, color, pos);
        else
          ramp.SetColorAt(color, pos);
        lastPos = pos;
        lastColor = color;
      }
      return ramp;
    }
  }
}

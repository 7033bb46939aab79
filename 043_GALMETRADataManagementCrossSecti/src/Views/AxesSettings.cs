/*
 * Holds the display settings for the X and Y axes of a cross-section plot. AxesSettings creates
 * both axes in its constructor, so neither starts out null. Each Axis keeps its colours as ARGB
 * integers and its fonts as SerializableFont values. Matching Color and Font properties are marked
 * JsonIgnore and convert to and from those stored forms on every get and set, so JSON persistence
 * only sees the stored fields.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
  public class AxesSettings
  {
    public Axis X { get; set; }
    public Axis Y { get; set; }

    public AxesSettings()
    {
      X = new Axis();
      Y = new Axis();
    }
  }

  /// <summary>
  /// ExpandableObjectConverter lets a property grid expand an Axis in place and edit its members
  /// individually.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class Axis
  {
    public double Max { get; set; }
    public double Min { get; set; }

    public float MinorTickLength { get; set; }

    public float MajorTickLength { get; set; }

    /// <summary>
    /// YesNoTypeConverter controls how Show is displayed and parsed as text in the property grid.
    /// </summary>
    [TypeConverter(typeof(YesNoTypeConverter))]
    public bool Show { get; set; }

    // Ticks, line, title and tick labels of the axis as the renderer draws them and the project
    // settings page edits them (AxisWrapper); fonts are stored through their serializable form.
    public int MinorTickCount { get; set; } = 4;
    public float MinorTickThickness { get; set; } = 1;
    public TickLocation MinorTickLocation { get; set; } = TickLocation.Outside;
    public int MajorTickCount { get; set; } = 5;
    public float MajorTickThickness { get; set; } = 1;
    public TickLocation MajorTickLocation { get; set; } = TickLocation.Outside;
    public int StoredLineColor { get; set; } = System.Drawing.Color.Black.ToArgb();
    /// <summary>
    /// LineColor has no field of its own; it is rebuilt from StoredLineColor on each read. Because
    /// it goes through ToArgb and FromArgb, a named colour such as Black comes back as an unnamed
    /// colour with the same ARGB value.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public System.Drawing.Color LineColor { get => System.Drawing.Color.FromArgb(StoredLineColor); set => StoredLineColor = value.ToArgb(); }
    public float LineThickness { get; set; } = 1;
    public System.Drawing.Drawing2D.DashStyle LineStyle { get; set; }
    public string Title { get; set; }
    public System.Drawing.StringAlignment TitleLocation { get; set; } = System.Drawing.StringAlignment.Center;
    public GALMETRA.Common.SerializableFont StoredTitleFont { get; set; } = new GALMETRA.Common.SerializableFont(new System.Drawing.Font("Arial", 10f, System.Drawing.FontStyle.Bold));
    /// <summary>
    /// Each read calls ToFont on the stored form, and each write replaces StoredTitleFont with a
    /// new SerializableFont.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public System.Drawing.Font TitleFont { get => StoredTitleFont.ToFont(); set => StoredTitleFont = new GALMETRA.Common.SerializableFont(value); }
    public int StoredTitleColor { get; set; } = System.Drawing.Color.Black.ToArgb();
    [Newtonsoft.Json.JsonIgnore]
    public System.Drawing.Color TitleColor { get => System.Drawing.Color.FromArgb(StoredTitleColor); set => StoredTitleColor = value.ToArgb(); }
    public GALMETRA.Common.SerializableFont StoredTickFont { get; set; } = new GALMETRA.Common.SerializableFont(new System.Drawing.Font("Arial", 8f));
    [Newtonsoft.Json.JsonIgnore]
    public System.Drawing.Font TickFont { get => StoredTickFont.ToFont(); set => StoredTickFont = new GALMETRA.Common.SerializableFont(value); }
    public int StoredTickLabelColor { get; set; } = System.Drawing.Color.Black.ToArgb();
    [Newtonsoft.Json.JsonIgnore]
    public System.Drawing.Color TickLabelColor { get => System.Drawing.Color.FromArgb(StoredTickLabelColor); set => StoredTickLabelColor = value.ToArgb(); }
    public float LabelRotation { get; set; }
    /// <summary>
    /// This is a .NET custom numeric format with at most two decimals and no trailing zeros:
    /// 3.14159 gives "3.14" and 2.0 gives "2".
    /// </summary>
    public string TickFormat { get; set; } = "0.##";
  }
}

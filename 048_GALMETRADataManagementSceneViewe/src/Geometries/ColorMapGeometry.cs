/*
 * Models a color map layer on a plume. It exposes slice position, clipping, transparency, isoline
 * and label settings to a property grid, and stores almost every value in a shared
 * SettingsColorSurface keyed by StringKey. Many setters clamp their input into a fixed range
 * before writing it. The visibility, slice, clip, transparency and show setters then ask the
 * parent PlumeGeometry to refresh through UpdateColorMapValues, so those setters need the parent
 * assigned first. ApplySettings and GetSettings copy values to and from a ColorMapSettings record,
 * with the interval prompt switched off while loading. ColorMapEditor and ColorMapTypeConverter
 * turn the Editor property into a grid entry that opens the parent's color map editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.SceneViewerModule.Geometries;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Settings;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public class ColorMapGeometry : IVisible
    {
        #region Constructors
        public ColorMapGeometry(SettingsColorSurface viewSettings,
                                double value)
        {
            m_viewSettings = viewSettings;
            // Both constructors write a label interval of 75.0 into the supplied settings object
            // before any property reads it.
            m_viewSettings[StringKey.LabelInterval] = 75.0;
            // A fresh GUID string gives each instance its own Key, independent of the editable
            // Name.
            m_key = Guid.NewGuid().ToString();
        }

        public ColorMapGeometry(PlumeGeometry plume,
                                SettingsColorSurface viewSettings,
                                ColorMapSettings settings)
        {
            // The parent is assigned before ApplySettings runs, because several of the setters
            // that ApplySettings calls dereference it to request a refresh.
            m_parentGeometry = plume;
            m_viewSettings = viewSettings;
            m_viewSettings[StringKey.LabelInterval] = 75.0;
            m_key = Guid.NewGuid().ToString();
            ApplySettings(settings);
        }
        #endregion

        public void Edit()
        {
            // Editing is handed to the parent, which receives this instance; ColorMapEditor
            // reaches this method when the Editor grid entry is opened.
            m_parentGeometry.EditColorMap(this);
        }

        public void ApplySettings(ColorMapSettings settings)
        {
            try
            {
                // With validation off, IsolineMin, IsolineMax and IsolineInterval take the stored
                // values directly, so loading never shows the interval prompt; the finally block
                // turns validation back on even if a setter throws.
                m_validateIntervalChanges = false;
                Name = settings.Name;
                Visible = settings.Visible;
                // Each assignment goes through the property setter, so clamping applies while
                // loading: a saved Transparency of 150 loads as 100.
                HorizontalValue = settings.HorizontalValue;
                VerticalValue1 = settings.VerticalValue1;
                VerticalValue2 = settings.VerticalValue2;
                JsonPolyline = settings.JsonPolyline;
                SliceDirection = settings.SliceDirection;
                MinimumValue = settings.MinimumValue;
                Transparency = settings.Transparency;

                ShowIsolines = settings.ShowIsolines;
                IsolineMin = settings.IsolineMin;
                IsolineMax = settings.IsolineMax;
                IsolineWidth = settings.IsolineWidth;
                IsolineStyle = settings.IsolineStyle;
                IsolineInterval = settings.IsolineInterval;
                IsolineColor = settings.IsolineColor;
                ShowContourLabels = settings.ShowIsolineLabels;
                IsolineLabelColor = settings.IsolineLabelColor;
                IsolineLabelDecimals = settings.IsolineLabelDecimals;
                IsolineLabelScientific = settings.IsolineLabelsScientific;
                IsolineLabelSize = settings.IsolineLabelSize;

                // A CrossSectionFile that parses as an integer is taken as a cross-section id,
                // which is the form GetSettings writes; for example "3" sets CrossSectionId to 3
                // and ends the method.
                if (int.TryParse(settings.CrossSectionFile, NumberStyles.Any, CultureInfo.InvariantCulture, out int id))
                {
                    CrossSectionId = id;
                    return;
                }

                // Otherwise the value is treated as a path and matched on file name alone, so
                // "dir1/sec.csv" and "dir2/SEC.csv" match under the case-insensitive
                // current-culture comparison.
                if (!string.IsNullOrWhiteSpace(settings.CrossSectionFile))
                {
                    string file = Path.GetFileName(settings.CrossSectionFile);
                    foreach (var cs in ModuleServices.CrossSections.GetCrossSections())
                    {
                        // Only cross sections that implement ICrossSectionFile have a path to
                        // compare; all others are skipped.
                        if (!(cs is ICrossSectionFile fileCs))
                        { continue; }

                        if (Path.GetFileName(fileCs.Path).Equals(file, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // The first match wins; with no match, or with an empty value,
                            // CrossSectionId keeps its current value, which is -1 on a new
                            // instance.
                            CrossSectionId = cs.Id;
                            return;
                        }
                    }
                }
            }
            finally
            {
                m_validateIntervalChanges = true;
            }
        }

        public ColorMapSettings GetSettings()
        {
            // Width and label size are converted with Convert.ToInt32, which rounds to the nearest
            // integer with halves going to even, so a label size of 12.5 is saved as 12. The
            // cross-section id is written as an invariant integer string, which ApplySettings
            // parses back through its first branch.
            return new ColorMapSettings
            {
                Name = Name,
                Visible = Visible,
                HorizontalValue = HorizontalValue,
                VerticalValue1 = VerticalValue1,
                VerticalValue2 = VerticalValue2,
                JsonPolyline = JsonPolyline,
                MinimumValue = MinimumValue,
                SliceDirection = SliceDirection,
                Transparency = Transparency,
                ShowIsolines = ShowIsolines,
                IsolineMin = IsolineMin,
                IsolineMax = IsolineMax,
                IsolineWidth = Convert.ToInt32(IsolineWidth),
                IsolineStyle = IsolineStyle,
                IsolineInterval = IsolineInterval,
                IsolineColor = IsolineColor,
                ShowIsolineLabels = ShowContourLabels,
                IsolineLabelColor = IsolineLabelColor,
                IsolineLabelDecimals = IsolineLabelDecimals,
                IsolineLabelsScientific = IsolineLabelScientific,
                IsolineLabelSize = Convert.ToInt32(IsolineLabelSize),
                CrossSectionFile = CrossSectionId.ToString(CultureInfo.InvariantCulture)
            };
        }

        #region Properties

        [Browsable(false)] public string Key => m_key;

        [Category("Settings")] public string Name { get; set; }

        /// <summary>
        /// Starts at -1 and changes only through ApplySettings, or when a caller sets it directly.
        /// </summary>
        [Browsable(false)] public int CrossSectionId { get; set; } = -1;

        [Browsable(false)]
        public bool Visible
        {
            // The getter unboxes the stored object, so the settings entry must already hold a
            // bool.
            get => (bool) m_viewSettings[StringKey.Visible];
            set
            {
                m_viewSettings[StringKey.Visible] = value;
                m_parentGeometry.UpdateColorMapValues();
            }
        }

        [DisplayName("Transparency")]
        [Category("Settings")]
        [Description(
            "The level of transparency of the color map. 0 is completely opaque. 100 is complete transparent.")]
        [TypeConverter(typeof(DoubleTypeConverter))]
        public double Transparency
        {
            get => (double) m_viewSettings[StringKey.Transparency];
            set
            {
                // Clamped to 0..100: 120 stores 100.0 and -5 stores 0.0. Double literals are
                // written so that the getter's (double) unbox still works.
                if (value > 100)
                {
                    m_viewSettings[StringKey.Transparency] = 100.0;
                }
                else if (value < 0)
                {
                    m_viewSettings[StringKey.Transparency] = 0.0;
                }
                else
                {
                    m_viewSettings[StringKey.Transparency] = value;
                }

                m_parentGeometry.UpdateColorMapValues();
            }
        }

        [DisplayName("Clip value")]
        [Category("Settings")]
        [Description(
            "Limits the color map to show only where the concentration is equal to or greater than the value specified.")]
        [TypeConverter(typeof(DoubleTypeConverter))]
        public double MinimumValue
        {
            get => (double) m_viewSettings[StringKey.CutLevel];
            set
            {
                // Clamped to the parent's Min..Max as read at set time; with Min 0 and Max 50, a
                // value of 80 stores 50. A later change to the parent's range does not clamp the
                // stored value again.
                if (value < m_parentGeometry.Min)
                {
                    m_viewSettings[StringKey.CutLevel] = m_parentGeometry.Min;
                }
                else if (value > m_parentGeometry.Max)
                {
                    m_viewSettings[StringKey.CutLevel] = m_parentGeometry.Max;
                }
                else
                {
                    m_viewSettings[StringKey.CutLevel] = value;
                }

                m_parentGeometry.UpdateColorMapValues();
            }
        }

        [Browsable(false)]
        public double HorizontalValue
        {
            get => (double) m_viewSettings[StringKey.ZalnevexSliceHPosition];
            set
            {
                // Clamped to 0..1, so 1.3 becomes 1.0 and -0.2 becomes 0.0.
                var value2 = Convert.ToDouble(value);
                if (value2 > 1)
                {
                    value2 = 1.0;
                }

                if (value2 < 0)
                {
                    value2 = 0.0;
                }

                m_viewSettings[StringKey.ZalnevexSliceHPosition] = value2;
                m_parentGeometry.UpdateColorMapValues();
            }
        }

        [Browsable(false)]
        public double VerticalValue1
        {
            get => (double) m_viewSettings[StringKey.ZalnevexSliceV1Position];
            set
            {
                // Clamped to 0..4, so 5.5 becomes 4.0; VerticalValue2 applies the same range.
                var value2 = Convert.ToDouble(value);
                if (value2 > 4)
                {
                    value2 = 4.0;
                }

                if (value2 < 0)
                {
                    value2 = 0.0;
                }

                m_viewSettings[StringKey.ZalnevexSliceV1Position] = value2;
                m_parentGeometry.UpdateColorMapValues();
            }
        }

        [Browsable(false)]
        public double VerticalValue2
        {
            get => (double) m_viewSettings[StringKey.ZalnevexSliceV2Position];
            set
            {
                var value2 = Convert.ToDouble(value);
                if (value2 > 4)
                {
                    value2 = 4.0;
                }

                if (value2 < 0)
                {
                    value2 = 0.0;
                }

                m_viewSettings[StringKey.ZalnevexSliceV2Position] = value2;
                m_parentGeometry.UpdateColorMapValues();
            }
        }

        [Browsable(false)]
        public string JsonPolyline
        {
            // Returns the stored object's ToString, so whatever was stored comes back as text.
            get => m_viewSettings[StringKey.JsonPolyline].ToString();
            set
            {
                m_viewSettings[StringKey.JsonPolyline] = value;
                m_parentGeometry.UpdateColorMapValues();
            }
        }

        [Browsable(false)]
        public ZalnevexSliceOption SliceDirection
        {
            get => (ZalnevexSliceOption) m_viewSettings[StringKey.ZalnevexSliceOption];
            set
            {
                // Stored boxed as the enum, which the getter unboxes back to ZalnevexSliceOption.
                m_viewSettings[StringKey.ZalnevexSliceOption] = value;
                m_parentGeometry.UpdateColorMapValues();
            }
        }

        [Browsable(false)] public SettingsColorSurface ViewSettings => m_viewSettings;

        #region Contour

        /// <summary>
        /// Holds no data of its own. Its attributes make the grid show ColorMapTypeConverter's
        /// fixed text and open ColorMapEditor, which in turn calls Edit.
        /// </summary>
        [Category("Settings")]
        [Editor(typeof(ColorMapEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(ColorMapTypeConverter))]
        public object Editor { get; set; }

        [Category("Lines")]
        [DisplayName("Show")]
        [Description("Whether or not isolines should be shown on the color map.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowIsolines
        {
            get => (bool) m_viewSettings[StringKey.ShowIsolines];
            set
            {
                m_viewSettings[StringKey.ShowIsolines] = value;
                m_parentGeometry.UpdateColorMapValues();
            }
        }

        [DisplayName("Color")]
        [Category("Lines")]
        [Description("The color of the isolines.")]
        public Color IsolineColor
        {
            get => (Color) m_viewSettings[StringKey.LineColor];
            set => m_viewSettings[StringKey.LineColor] = value;
        }

        [DisplayName("Width")]
        [Category("Lines")]
        [Description("The width of the isolines.")]
        [TypeConverter(typeof(SingleTypeConverter))]
        public float IsolineWidth
        {
            // Stored as an int: the getter widens it to float, and the setter truncates before
            // clamping to 1..10, so 0.7 becomes 0 and then 1, and 12.9 becomes 12 and then 10.
            get => (int)m_viewSettings[StringKey.LineWidth];
            set
            {
                var value2 = (int)value;
                if (value2 < 1)
                {
                    m_viewSettings[StringKey.LineWidth] = 1;
                }
                else if (value2 > 10)
                {
                    m_viewSettings[StringKey.LineWidth] = 10;
                }
                else
                {
                    m_viewSettings[StringKey.LineWidth] = value2;
                }
            }
        }

        [DisplayName("Style")]
        [Category("Lines")]
        [Description("The style of the isolines.")]
        public LineStyle IsolineStyle
        {
            get => (LineStyle) m_viewSettings[StringKey.LineTypeOption];
            // Stored as the enum's integer value, which the getter casts back to LineStyle.
            set => m_viewSettings[StringKey.LineTypeOption] = (int) value;
        }

        [DisplayName("Interval")]
        [Category("Lines")]
        [Description("How often to show an isoline on the surface.")]
        [TypeConverter(typeof(DoubleTypeConverter))]
        public double IsolineInterval
        {
            get => (double) m_viewSettings[StringKey.Interval];
            set
            {
                // A zero or negative interval is replaced by 1 before any check, which also keeps
                // the interval count in IntervalsToBeAdjusted from dividing by zero.
                var interval = value;
                if (value <= 0)
                {
                    interval = 1;
                }

                // With validation on, the new interval is checked against the current min and max;
                // during ApplySettings the check is skipped and treated as No.
                DialogResult result = m_validateIntervalChanges
                                          ? IntervalsToBeAdjusted(IsolineMin, IsolineMax, interval)
                                          : DialogResult.No;

                // Yes replaces the requested interval with the range split into 100 intervals. For
                // example, min 0, max 1000 and a request of 1 gives 1000 intervals, which is above
                // 500, so Yes stores 10. No stores the request, and Cancel leaves the setting
                // untouched.
                if (result == DialogResult.Yes)
                {
                    m_viewSettings[StringKey.Interval] = (IsolineMax - IsolineMin) / INTERVAL_COUNT_THRESHOLD;
                }
                else if (result == DialogResult.No)
                {
                    m_viewSettings[StringKey.Interval] = interval;
                }
            }
        }

        #endregion

        [Category("Labels")]
        [DisplayName("Show")]
        [Description("Whether or not isolines lables should be shown on the color map.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowContourLabels
        {
            get => (bool) m_viewSettings[StringKey.ShowLabelOption];
            set
            {
                m_viewSettings[StringKey.ShowLabelOption] = value;
                m_parentGeometry.UpdateColorMapValues();
            }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Number of decimals")]
        [Category("Labels")]
        [Description("The number of decimal places to show on the isoline labels.")]
        public int IsolineLabelDecimals
        {
            get => (int) m_viewSettings[StringKey.NumOfDecimal];
            set
            {
                // Clamped to 0..5; the label format string is then rebuilt so that NumberFormat
                // matches the stored count.
                if (value < 0)
                {
                    m_viewSettings[StringKey.NumOfDecimal] = 0;
                }
                else if (value > 5)
                {
                    m_viewSettings[StringKey.NumOfDecimal] = 5;
                }
                else
                {
                    m_viewSettings[StringKey.NumOfDecimal] = value;
                }

                UpdateIsolineLabelFormat();
            }
        }

        [DisplayName("Use scientific format")]
        [Category("Labels")]
        [Description("Whether or not to display isoline labels in scientific format.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool IsolineLabelScientific
        {
            // Kept in a field rather than in the settings; it reaches the settings only through
            // the format string that UpdateIsolineLabelFormat builds.
            get => m_isolineLabelScientific;
            set
            {
                m_isolineLabelScientific = value;
                UpdateIsolineLabelFormat();
            }
        }

        /// <summary>
        /// Builds a .NET custom numeric format from the decimal count and the scientific flag. With
        /// 3 decimals, "0." is padded to length 5, giving "0.000", and scientific adds "E0" for
        /// "0.000E0". With 0 decimals the result is "0", or "0E0" when scientific.
        /// </summary>
        void UpdateIsolineLabelFormat()
        {
            string fmt = "0";
            if (IsolineLabelDecimals > 0)
            {
                fmt += ".";
                fmt = fmt.PadRight(IsolineLabelDecimals + 2, '0');
            }

            if (IsolineLabelScientific)
            {
                fmt += "E0";
            }

            m_viewSettings[StringKey.NumberFormat] = fmt;
        }

        [DisplayName("Maximum")]
        [Category("Lines")]
        [Description("The maximum value to show an isoline for.")]
        [TypeConverter(typeof(DoubleTypeConverter))]
        public double IsolineMax
        {
            get => (double) m_viewSettings[StringKey.Maximum];
            set
            {
                // The new maximum is checked against the current min and interval. Yes moves the
                // maximum to exactly 100 intervals above min, so min 0 with interval 2 gives 200.
                // No stores the requested value, and Cancel keeps the old one.
                DialogResult result = m_validateIntervalChanges
                                          ? IntervalsToBeAdjusted(IsolineMin, value, IsolineInterval)
                                          : DialogResult.No;
                if (result == DialogResult.Yes)
                {
                    m_viewSettings[StringKey.Maximum] = INTERVAL_COUNT_THRESHOLD * IsolineInterval + IsolineMin;
                }
                else if (result == DialogResult.No)
                {
                    m_viewSettings[StringKey.Maximum] = value;
                }
            }
        }

        [DisplayName("Minimum")]
        [Category("Lines")]
        [Description("The minimum value to show an isoline for.")]
        [TypeConverter(typeof(DoubleTypeConverter))]
        public double IsolineMin
        {
            get => (double) m_viewSettings[StringKey.Minimum];
            set
            {
                // Mirrors IsolineMax: Yes moves the minimum to 100 intervals below the current
                // maximum, so max 1000 with interval 5 gives 500.
                DialogResult result = m_validateIntervalChanges
                                          ? IntervalsToBeAdjusted(value, IsolineMax, IsolineInterval)
                                          : DialogResult.No;
                if (result == DialogResult.Yes)
                {
                    m_viewSettings[StringKey.Minimum] = IsolineMax - INTERVAL_COUNT_THRESHOLD * IsolineInterval;
                }
                else if (result == DialogResult.No)
                {
                    m_viewSettings[StringKey.Minimum] = value;
                }
            }
        }

        [DisplayName("Size")]
        [Category("Labels")]
        [Description("The size of the labels that appear on the contour lines.")]
        [TypeConverter(typeof(SingleTypeConverter))]
        public float IsolineLabelSize
        {
            get => (float) m_viewSettings[StringKey.FontSize];
            set
            {
                // Zero or negative sizes become 1.0f and sizes above 25 become 25.0f. Float
                // literals keep the stored type matching the getter's (float) unbox.
                if (value <= 0)
                {
                    m_viewSettings[StringKey.FontSize] = 1.0f;
                }
                else if (value > 25)
                {
                    m_viewSettings[StringKey.FontSize] = 25.0f;
                }
                else
                {
                    m_viewSettings[StringKey.FontSize] = value;
                }
            }
        }

        [Category("Labels")]
        [DisplayName("Color")]
        [Description("The color of the labels that appear on the contour lines.")]
        public Color IsolineLabelColor
        {
            get { return (Color) m_viewSettings[StringKey.FontColor]; }
            set { m_viewSettings[StringKey.FontColor] = value; }
        }

        #endregion

        #region Private

        /// <summary>
        /// Backs every property except Key, Name, CrossSectionId, Editor and
        /// IsolineLabelScientific.
        /// </summary>
        private SettingsColorSurface m_viewSettings;
        /// <summary>
        /// Set only by the plume constructor; Edit and the refreshing setters call into it.
        /// </summary>
        private PlumeGeometry m_parentGeometry;
        /// <summary>
        /// Returns No without asking when (max - min) / interval is at most 500; for example,
        /// 0..400 at interval 1 gives 400. Above that, the user gets a Yes/No/Cancel prompt whose
        /// text is formatted with the 100-interval target.
        /// </summary>
        private DialogResult IntervalsToBeAdjusted(
            double min, double max, double interval)
        {
            double intCountTry = (max - min) / interval;
            if (intCountTry <= 500) { return DialogResult.No; }
            return Messaging.ShowYesNoCancelMessage(
                string.Format(Properties.Resources.ContourMapIntervalThresholdExceeded,
                              INTERVAL_COUNT_THRESHOLD), false);
        }

        private string m_key = string.Empty;
        private bool m_isolineLabelScientific;
        /// <summary>
        /// Cleared by ApplySettings while loading, so the min, max and interval setters skip the
        /// prompt.
        /// </summary>
        private bool m_validateIntervalChanges = true;

        /// <summary>
        /// Number of intervals that the min, max and interval setters fall back to when the user
        /// accepts an adjustment.
        /// </summary>
        private static double INTERVAL_COUNT_THRESHOLD = 100;

        #endregion
    }

    /// <summary>
    /// Derives from CollectionEditor, but its EditValue override opens the parent's color map
    /// editor instead of a collection dialog.
    /// </summary>
    public class ColorMapEditor : System.ComponentModel.Design.CollectionEditor
    {
        public ColorMapEditor(Type type) : base(type)
        {
        }

        public override object EditValue(ITypeDescriptorContext context,
                                         IServiceProvider provider,
                                         object value)
        {
            ((ColorMapGeometry) context.Instance).Edit();
            // context.Instance must be a ColorMapGeometry or the cast above throws. A new object
            // is returned on each edit, so the grid always receives a fresh value.
            return new object();
        }
    }

    public class ColorMapTypeConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context,
                                         CultureInfo culture,
                                         object value,
                                         Type destinationType)
        {
            // Whatever the value and the target type, the grid shows this fixed label.
            return "Edit color map";
        }
    }
}

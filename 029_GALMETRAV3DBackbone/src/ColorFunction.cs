/*
 * Maps numbers to colors over a minimum-to-maximum range, with fallback colors for special cases.
 * GetColor first rejects inverted or empty ranges and non-finite inputs. It then lets an optional
 * callback pick a special color, sends values below and above the range to the out-of-range
 * colors, and scales the rest to 0..1 for the ColorTemplate. Functions whose name starts with
 * ZONES instead treat the value as a 1-based zone number and grow their color list on demand. The
 * color list, level values and template are kept in step by the constructor, ResetColors and
 * AddColorForNewZone; serialization stores the lists and rebuilds the template from them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Globalization;

namespace GALMETRA.V3D.Backbone
{
    /// <summary>
    /// Encapsulate a one dimensional function of color; maps a set of values with
    /// another set of colors. The values and colors are directly related and they
    /// have to have the same cardinality (length). The input value set should be
    /// coninuous monotonical (increasing or decreasing).
    /// </summary>
    [Serializable()]
    public class ColorFunction : ISerializable
    {
        #region Fields
        //List representing the color profile
        private List<System.Drawing.Color> m_colors;

        //Range of the parameter, the minimum color is maped to the minValue
        //the maximum color parameter is maped to the maxValue.
        private double m_minValue;
        private double m_maxValue;
        //List of values corresponding to the color profile
        private List<double> m_values;

        //Pre-computed color profile for faster access
        private ColorTemplate m_template;

        private bool m_logScale;
        /// <summary>
        /// Besides naming the template, the name selects zone lookup in GetColor and the template
        /// type fallback on load.
        /// </summary>
        private string m_name;
        /// <summary>
        /// If a stream lacks it, the deserialization constructor falls back to false.
        /// </summary>
        [OptionalField]
        private bool m_isDefault;
        [OptionalField]
        private ColorTemplate.ColorTemplateType m_templateType;
        /// <summary>
        /// Created on first use with seed 0, so new zone colors come out in the same sequence on
        /// every run; GetObjectData does not write it.
        /// </summary>
        [NonSerialized]
        private Random m_ranGen;

        /// <summary>
        /// Colors for the SpecialColor cases; keys not present read as m_defaultColor.
        /// </summary>
        private Dictionary<SpecialColor, System.Drawing.Color> m_specialColors;
        #endregion //Fields

        #region Properties

        public string Name
        {
            get { return m_name; }
        }
        public bool IsDefault
        {
            get { return m_isDefault; }
            set { m_isDefault = value; }
        }

        /// <summary>
        /// Magnitudes above a tenth of double.MaxValue are scaled by 0.1 on both get and set, so
        /// Max - Min stays finite: -double.MaxValue and double.MaxValue become about ±1.8e307, a
        /// difference near 3.6e307 instead of infinity. GetColor reads m_minValue directly, so the
        /// scaling reaches it only after this property has been read or written.
        /// </summary>
        public double Min
        {
            get
            {
                if (Math.Abs(m_minValue) > 1.7976931348623158e+307)
                    m_minValue = 0.1 * m_minValue;
                return m_minValue;
            }
            set
            {
                if (Math.Abs(value) > 1.7976931348623158e+307)
                    value = 0.1 * value;
                m_minValue = value;
            }
        }
        /// <summary>
        /// Same scaling as Min, and here too the getter rewrites the field.
        /// </summary>
        public double Max
        {
            get
            {
                if (Math.Abs(m_maxValue) > 1.7976931348623158e+307)
                    m_maxValue = 0.1 * m_maxValue;
                return m_maxValue;
            }
            set
            {
                if (Math.Abs(value) > 1.7976931348623158e+307)
                    value = 0.1 * value;
                m_maxValue = value;
            }
        }

        /// <summary>
        /// Setting also pushes the type into Template, building the template first if none exists.
        /// </summary>
        public ColorTemplate.ColorTemplateType TemplateType
        {
            get { return m_templateType; }
            set { m_templateType = value;
                Template.TemplateType = value;
            }
        }
        /// <summary>
        /// When unset, it is built lazily from the name, type and colors, without levels.
        /// </summary>
        public ColorTemplate Template
        {
            get
            {
                if (m_template == null)
                {
                    m_template = new ColorTemplate(m_name, TemplateType, m_colors.ToArray());
                }
                return m_template;
            }

            set
            {
                // An out-of-range color that still equals the old template's end color at level 1
                // or 0 is treated as following the template and moves to the new template's end
                // color; a color the caller has changed is kept.
                if(this[SpecialColor.OutOfRangeHighColor] == this.Template.ColorTable[1f]) 
                    this[SpecialColor.OutOfRangeHighColor] = value.ColorTable[1f];
                if (this[SpecialColor.OutOfRangeLowColor] == this.Template.ColorTable[0f])
                    this[SpecialColor.OutOfRangeLowColor] = value.ColorTable[0f];
                m_template = value;
                m_templateType = m_template.TemplateType;
            }
        }

        /// <summary>
        /// Fallback for any SpecialColor with no entry in m_specialColors.
        /// </summary>
        private Color m_defaultColor = Color.Gold;
        #endregion //Properties

        #region C'tor
        public ColorFunction(string name, Color[] colors, double minValue, double maxValue, ColorTemplate.ColorTemplateType templateType, bool logScale = false, Dictionary<SpecialColor, Color> specialColors = null, float[] levels = null)
        {
            InitializeWithDefaults(name, colors, minValue, maxValue, templateType, logScale, specialColors, levels);
        }

        /// <summary>
        /// Order matters here. The template is built from the raw arguments, then the special
        /// colors take the first and last colors before any caller overrides, then m_values gets
        /// one level per color. Without levels, n colors give i/(n-1): 3 colors give 0, 0.5 and 1,
        /// while a single color gives 0/0, which is NaN. colors must not be empty, since First and
        /// Last throw, and levels, if given, needs at least as many entries as colors.
        /// </summary>
        private void InitializeWithDefaults(string name, Color[] colors, double minValue, double maxValue, ColorTemplate.ColorTemplateType templateType, bool logScale, Dictionary<SpecialColor, System.Drawing.Color> specialColors, float[] levels)
        {
            m_name = name;
            m_logScale = logScale;
            m_colors = new List<System.Drawing.Color>(colors);
            m_minValue = minValue;
            m_maxValue = maxValue;

            m_template = new ColorTemplate(name, templateType, colors, levels);
            m_templateType = templateType;

            InitDefaultSpecialColors(colors);
            if (specialColors != null)
            {
                foreach (KeyValuePair<SpecialColor, Color> p in specialColors)
                    this[p.Key] = p.Value;
            }
            
            m_values = new List<double>();
            for (int i = 0; i < colors.Length; i++)
            {
                if (levels == null)
                    m_values.Add((double)i / (double)(colors.Length - 1));
                else
                    m_values.Add((double)levels[i]);
            }
        }

        /// <summary>
        /// Returns a reversed copy, e.g. {0, 0.3, 1} becomes {1, 0.3, 0}; null passes through.
        /// </summary>
        private float[] ReverseLevels(float[] levels)
        {
            if (levels == null)
                return null;
            int count = levels.Length;
            float[] newLevels = new float[count];
            for (int i = 0; i < count; i++)
            {
                newLevels[i] = levels[count - i - 1];
            }
            return newLevels;
        }

        /// <summary>
        /// Replaces the whole dictionary: black for an inverted range, white for an empty range,
        /// violet for NaN or infinity, and the first and last colors for values below and above the
        /// range.
        /// </summary>
        private void InitDefaultSpecialColors(Color[] colors)
        {
            m_specialColors = new Dictionary<SpecialColor, Color>();
            this[SpecialColor.InvalidRangeColor] = Color.Black;
            this[SpecialColor.NullRangeColor] = Color.White;
            this[SpecialColor.OutOfRangeLowColor] = colors.First();
            this[SpecialColor.OutOfRangeHighColor] = colors.Last();
            this[SpecialColor.InvalidValueColor] = Color.Violet;
        }

        public Color this[SpecialColor colorType]
        {
            get
            {
                Color c;
                if (!m_specialColors.TryGetValue(colorType, out c))
                    c = m_defaultColor;
                return c;
            }
            set
            {
                m_specialColors[colorType] = value;
            }
        }

        /// <summary>
        /// Checks run in a fixed order: Min &gt; Max, then Min == Max, then non-finite values, so
        /// those three cases win even over the callback. When the callback returns something other
        /// than NoColor, it is called a second time to fetch that color.
        /// </summary>
        public Color GetColor(double value, Func<double, SpecialColor> useSpecialColor = null)
        {
            if (m_minValue > m_maxValue)
                return this[SpecialColor.InvalidRangeColor];
            else if (m_minValue == m_maxValue)
                return this[SpecialColor.NullRangeColor];
            else if (double.IsInfinity(value) || double.IsNaN(value))
                return this[SpecialColor.InvalidValueColor];
            else if (useSpecialColor == null || useSpecialColor(value) == SpecialColor.NoColor)
            {
                if (value < m_minValue)
                    return this[SpecialColor.OutOfRangeLowColor];
                else if (value > m_maxValue)
                    return this[SpecialColor.OutOfRangeHighColor];
                else
                {
                    // In zone mode the value is a 1-based zone number truncated to an index, so
                    // 3.7 gives index 2. An index beyond the list makes AddColorForNewZone append
                    // colors and rebuild the template.
                    if (this.Name.StartsWith("ZONES", true, System.Globalization.CultureInfo.InvariantCulture))
                    {
                        int i = (int)value-1;
                        if (i < m_colors.Count)
                            return m_colors[i];
                        else
                            return AddColorForNewZone(i);
                    }
                    else
                    {
                        // Scales into 0..1: with Min 10 and Max 20, a value of 15 gives 0.5, which
                        // the template turns into a color.
                        double val = (value - m_minValue) / (m_maxValue - m_minValue);
                        return this.m_template.GetColor(val);
                    }
                }
            }
            else
                return this[useSpecialColor(value)];
        }

        /// <summary>
        /// Appends random colors until indx exists: with 4 colors and indx 6, three colors are
        /// added at positions 4, 5 and 6. Each channel comes from Next(255), so it lies between 0
        /// and 254. m_values is then respaced evenly and the template rebuilt without levels,
        /// replacing any custom levels, so in zone mode GetColor changes this object's state.
        /// </summary>
        private Color AddColorForNewZone(int indx)
        {
            if (m_ranGen == null)
                m_ranGen = new Random(0);
            while (m_colors.Count <= indx)
            {
                Color newColor = Color.FromArgb(m_ranGen.Next(255), m_ranGen.Next(255), m_ranGen.Next(255));
                m_colors.Add(newColor);
            }
            m_values.Clear();
            for (int i = 0; i < m_colors.Count; i++)
            {
                m_values.Add((double)i / (double)(m_colors.Count - 1));
            }

            m_template = new ColorTemplate(m_name, m_templateType, m_colors.ToArray());
            return m_colors[indx];
        }


        /// <summary>
        /// Replaces the colors and levels with an even spread and assigns a matching table to
        /// Template, so 3 colors go to levels 0, 0.5 and 1. A single color is placed alone at level
        /// 1. The special colors keep their current values.
        /// </summary>
        public void ResetColors(IList<Color> colors)
        {
            SortedList<float, Color> newTable = new SortedList<float, Color>();
            m_values.Clear();
            m_colors.Clear();
            if (colors.Count == 1)
            {
                double newVal = 1;
                m_values.Add(newVal);
                m_colors.Add(colors[0]);
                float newLevel = 1;
                newTable[newLevel] = colors[0];
            }
            else
            {
                for (int i = 0; i < colors.Count; i++)
                {
                    float newLevel = (float)i / (float)(colors.Count - 1);
                    newTable[newLevel] = colors[i];
                    m_colors.Add(colors[i]);

                    double newVal = (double)i / (double)(colors.Count - 1);
                    m_values.Add(newVal);
                }
            }
            Template.ColorTable = newTable;
        }


        #endregion //C'tor

        #region ISerializable Members

        /// <summary>
        /// The template and random generator are not written; the loading constructor rebuilds the
        /// template from m_colors and m_values.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("m_name", m_name);
            info.AddValue("m_logScale", m_logScale);
            info.AddValue("m_colors", m_colors);
            info.AddValue("m_minValue", m_minValue);
            info.AddValue("m_maxValue", m_maxValue);
            info.AddValue("m_values", m_values);

            info.AddValue("m_defaultColor", m_defaultColor);
            info.AddValue("m_isDefault", m_isDefault);
            info.AddValue("m_templateType", m_templateType);

            info.AddValue("m_specialColors", m_specialColors);
        }

        public ColorFunction(SerializationInfo info, StreamingContext context)
        {
            m_name = (string)info.GetValue("m_name", typeof(string));
            m_logScale = (bool)info.GetValue("m_logScale", typeof(bool));
            m_colors = (List<Color>)info.GetValue("m_colors", typeof(List<Color>));
            m_minValue = (double)info.GetValue("m_minValue", typeof(double));
            m_maxValue = (double)info.GetValue("m_maxValue", typeof(double));
            m_values = (List<double>)info.GetValue("m_values", typeof(List<double>));

            m_defaultColor = (Color)info.GetValue("m_defaultColor", typeof(Color));
            m_isDefault = (bool)GetFieldValue("m_isDefault", typeof(bool), () => false, info, context);
            // When no template type is stored, it is taken from the name: any name containing ZONE
            // selects Zones.
            m_templateType = GetFieldValue<ColorTemplate.ColorTemplateType>("m_templateType", () => m_name.ToUpper(CultureInfo.InvariantCulture).Contains("ZONE")
                ? ColorTemplate.ColorTemplateType.Zones : ColorTemplate.ColorTemplateType.Stretched, info, context);

            // The saved level values become the template levels, so custom spacing survives a save
            // and load.
            float[] levels = new float[m_values.Count];
            for (int i = 0; i < m_values.Count; i++)
                levels[i] = (float)m_values[i];

            m_template = new ColorTemplate(m_name, m_templateType, m_colors.ToArray(), levels);

            // Streams without special colors get the defaults derived from the first and last
            // colors, which is why m_colors must be read before this step.
            m_specialColors = GetFieldValue<Dictionary<SpecialColor, System.Drawing.Color>>("m_specialColors", () =>
            {
                m_specialColors = new Dictionary<SpecialColor, Color>();
                InitDefaultSpecialColors(m_colors.ToArray());
                return m_specialColors;
            }, info, context);
        }

        private T GetFieldValue<T>(string fieldName, Func<object> getDefaultValue, SerializationInfo info, StreamingContext context)
        {
            return (T)GetFieldValue(fieldName, typeof(T), getDefaultValue, info, context);
        }

        /// <summary>
        /// SerializationInfo.GetValue throws SerializationException when the name is absent; that
        /// case, and only that one, falls back to the supplied default.
        /// </summary>
        private object GetFieldValue(string fieldName, Type fieldType, Func<object> getDefaultValue, SerializationInfo info, StreamingContext context)
        {
            object ret;
            try
            {
                ret = info.GetValue(fieldName, fieldType);
            }
            catch (SerializationException)
            {
                ret = getDefaultValue();
            }
            return ret;
        }
        #endregion
    }
}

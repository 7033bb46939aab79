/*
 * Reads viewer settings from the shared default service, maps positions to colors, forwards log
 * messages, loads plugin manifests from XML and holds 3D points. Defaults asks
 * ServiceManager.Services.DefaultService for string arrays by element-path keys and parses them,
 * usually falling back to built-in numbers; GetDefaultTemplate turns the default palette into a
 * ColorTemplate. ColorTemplate keeps a sorted table from positions (or given levels) to colors,
 * and its lookup, resampling and drawing methods all read that table by index in ascending key
 * order. View3DLogger forwards to whichever I3DViewLogger was set, creating a silent DefaultLogger
 * on first use otherwise. Manifest parses manifest XML into names, identity, properties and
 * supported plugin types; PointData holds coordinates plus an optional DataRow and rebuilds itself
 * field by field through reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using Portal.Infrastructure.Interface;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Resources;
using Unity;

using GALMETRA.V3D.Exceptions;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;
using System.Data;
using System.Reflection;


namespace GALMETRA.V3D.Backbone
{
    /// <summary>
    /// Static helpers over the default service, where each key is an array of path steps and the
    /// answer is a string array; most getters treat a null or empty answer as missing and return a
    /// built-in value.
    /// </summary>
    public class Defaults
    {
        /// <summary>
        /// Every entry under "Data" becomes a double, and entries that fail to parse become
        /// 1.0E+30, e.g. {" -5 ", "x"} gives {-5, 1.0E+30}. A missing or empty key returns null
        /// rather than an empty array.
        /// </summary>
        public static double[] GetNans()
        {
            double[] res = null;
            IDefaultService defaultService = ServiceManager.Services.DefaultService;
            string[] cls = new string[] { "Data" };
            string[] tmp = defaultService[cls];
            if (tmp != null && tmp.Length > 0)
            {
                res = new double[tmp.Length];
                for (int i = 0; i < tmp.Length; i++)
                    if (!(double.TryParse(tmp[i].Trim(), out res[i])))
                        res[i] = 1.0E+30;
            }
            return res;
        }
        /// <summary>
        /// Returns the surface virtual grid MaxSize, or 120 when the key is missing or unparsable.
        /// </summary>
        public static int GetVirtualGridSize()
        {
            IDefaultService defaultService = ServiceManager.Services.DefaultService;
            string[] cls = new string[] { "Plugins", "DataPlugins", "Plugin[@PluginType='ptSurface']", "VirtualGrid", "MaxSize" };
            string[] tmp = defaultService[cls];
            int MaxGridSize = 120;
            if (tmp != null && tmp.Length > 0)
            {
                // TryParse writes 0 to its out argument on failure, so this reset is what keeps
                // 120 for an unreadable value.
                if (!int.TryParse(tmp[0], out MaxGridSize))
                    MaxGridSize = 120;
            }
            return MaxGridSize;
        }
        /// <summary>
        /// Returns the horizon triangulation MaxQuality, 1000 when missing; there is no reset after
        /// TryParse, so a present value that fails to parse yields 0.
        /// </summary>
        public static int GetMaxHorizonQualitySize()
        {
            IDefaultService defaultService = ServiceManager.Services.DefaultService;
            string[] cls = new string[] { "Plugins", "DataPlugins", "Plugin[@PluginType='ptHorizon']", "Triangulation", "MaxQuality" };
            string[] tmp = defaultService[cls];
            int MaxQualitySize = 1000;

            if (tmp != null && tmp.Length > 0)
            {
                int.TryParse(tmp[0], out MaxQualitySize);
            }

            return MaxQualitySize;
        }

        /// <summary>
        /// Writes one string to the same CurrentQuality key that GetCurrentSurfaceQuality reads,
        /// replacing whatever the key held.
        /// </summary>
        public static void SetCurrentSurfaceQuality(int quality)
        {
            IDefaultService defaultService = ServiceManager.Services.DefaultService;
            string[] cls = new string[] { "Plugins", "DataPlugins", "Plugin[@PluginType='ptHorizon']", "Triangulation", "CurrentQuality" };
            string[] values = new string[] { quality.ToString() };
            defaultService[cls] = values;
        }
        /// <summary>
        /// Returns CurrentQuality, 100 when missing; as in GetMaxHorizonQualitySize, a present but
        /// unparsable value yields 0.
        /// </summary>
        public static int GetCurrentSurfaceQuality()
        {
            IDefaultService defaultService = ServiceManager.Services.DefaultService;
            string[] cls = new string[] { "Plugins", "DataPlugins", "Plugin[@PluginType='ptHorizon']", "Triangulation", "CurrentQuality" };
            string[] tmp = defaultService[cls];
            int qualitylevel = 100;

            if (tmp != null && tmp.Length > 0)
            {

                int.TryParse(tmp[0], out qualitylevel);

            }

            return qualitylevel;
        }
        /// <summary>
        /// Returns {low, medium, high} for horizon triangulation, defaulting to 60, 100 and 160.
        /// Each key is read separately, so one missing key keeps only its own default, and an
        /// unparsable value becomes 0.
        /// </summary>
        public static int[] GetListOfSurfaceQuality()
        {
            IDefaultService defaultService = ServiceManager.Services.DefaultService;
            //get the low quality
            string[] cls = new string[] { "Plugins", "DataPlugins", "Plugin[@PluginType='ptHorizon']", "Triangulation", "LowQuality" };
            string[] tmp = defaultService[cls];
            int low = 60;
            if (tmp != null && tmp.Length > 0)
            {
                int.TryParse(tmp[0], out low);
            }
            //get  medium quality
            cls = new string[] { "Plugins", "DataPlugins", "Plugin[@PluginType='ptHorizon']", "Triangulation", "MediumQuality" };
            tmp = defaultService[cls];
            int medium = 100;
            if (tmp != null && tmp.Length > 0)
            {
                int.TryParse(tmp[0], out medium);
            }
            //get the high quality
            cls = new string[] { "Plugins", "DataPlugins", "Plugin[@PluginType='ptHorizon']", "Triangulation", "HighQuality" };
            tmp = defaultService[cls];
            int high = 160;
            if (tmp != null && tmp.Length > 0)
            {
                int.TryParse(tmp[0], out high);
            }
            return new int[] { low, medium, high };
        }
        /// <summary>
        /// Same three-step read as GetListOfSurfaceQuality but under the surface VirtualGrid keys,
        /// with the same defaults and the same low, medium, high order.
        /// </summary>
        public static int[] GetListOfGridQuality()
        {
            IDefaultService defaultService = ServiceManager.Services.DefaultService;
            //get the low quality
            string[] cls = new string[] { "Plugins", "DataPlugins", "Plugin[@PluginType='ptSurface']", "VirtualGrid", "LowQuality" };
            string[] tmp = defaultService[cls];
            int low = 60;
            if (tmp != null && tmp.Length > 0)
            {
                int.TryParse(tmp[0], out low);
            }
            //get  medium quality
            cls = new string[] { "Plugins", "DataPlugins", "Plugin[@PluginType='ptSurface']", "VirtualGrid", "MediumQuality" };
            tmp = defaultService[cls];
            int medium = 100;
            if (tmp != null && tmp.Length > 0)
            {
                int.TryParse(tmp[0], out medium);
            }
            //get the high quality
            cls = new string[] { "Plugins", "DataPlugins", "Plugin[@PluginType='ptSurface']", "VirtualGrid", "HighQuality" };
            tmp = defaultService[cls];
            int high = 160;
            if (tmp != null && tmp.Length > 0)
            {
                int.TryParse(tmp[0], out high);
            }
            return new int[] { low, medium, high };

        }

        /// <summary>
        /// Returns the cache timeout in seconds, 60 by default; the value may be fractional, e.g.
        /// "2.5" gives 2.5 seconds.
        /// </summary>
        public static TimeSpan GetCacheTimeout()
        {
            IDefaultService defaultService = ServiceManager.Services.DefaultService;
            TimeSpan value = TimeSpan.FromSeconds(60);
            // This is the only getter here that tolerates a null service instead of failing on the
            // indexer.
            if (defaultService != null)
            {
                string[] cls = new string[] { "View3D", "Cache", "Timeout" };
                string[] timeoutSetting = defaultService[cls];
                if (timeoutSetting != null && timeoutSetting.Length > 0)
                {
                    // double.Parse uses the current culture and throws FormatException on bad
                    // text, so unlike the TryParse getters a malformed setting does not fall back
                    // to 60.
                    value = TimeSpan.FromSeconds(double.Parse(timeoutSetting[0].Trim()));
                }
            }
            return value;
        }

        /// <summary>
        /// Builds a Stretched template from the Default palette; the key must exist, since colors
        /// is used without a null check and each entry must be text the Color type converter
        /// accepts or the conversion throws.
        /// </summary>
        public static ColorTemplate GetDefaultTemplate()
        {
            ColorTemplate result = null;
            IDefaultService defaultService = ServiceManager.Services.DefaultService;
            string[] colorCls = new string[] { "Styles", "ColorPalette", "Default" };
            string[] colors = defaultService[colorCls];
            TypeConverter tc = TypeDescriptor.GetConverter(typeof(Color));
            Color[] cols = new Color[colors.Length];
            for (int i = 0; i < colors.Length; i++)
                cols[colors.Length - i - 1] = (Color)tc.ConvertFromInvariantString(colors[i]);

            if (cols != null)
                result = new ColorTemplate("", ColorTemplate.ColorTemplateType.Stretched, cols);
            return result;
        }

        /// <summary>
        /// Returns the first SurfaceStyle value, or "Solid" when the key is missing or empty.
        /// </summary>
        public static string GetDefaultSurfaceMode()
        {
            IDefaultService defaultService = ServiceManager.Services.DefaultService;
            string[] resCls = new string[] { "Styles", "SurfaceStyle" };
            string[] result = defaultService[resCls];
            if (result == null || result.Length == 0) return "Solid"; else return result[0];
        }

        /// <summary>
        /// Set the point style indicator in the defaults file.. If simplified is true... meaning that we need to switch
        /// to the simplified mode
        /// </summary>
        /// <param name="simplified">set true if we want to use simplified mode</param>
        public static void SetPointStyle(bool simplified)
        {
            // Reads the current PointStyle array and overwrites only its first element, keeping
            // any further entries, then writes the array back; the key must already hold at least
            // one value or indexing result throws.
            IDefaultService defaultService = ServiceManager.Services.DefaultService;
            string[] resCls = new string[] { "Styles", "PointStyle", "Default" };
            string[] result = defaultService[resCls];
            if (simplified)
                result[0] = "Simplified";
            else result[0] = "Standard";

            defaultService[resCls] = result;
        }


    }

    /// <summary>
    /// Maps positions to colors through m_colorTable; SortedList keeps keys ascending, which every
    /// method here relies on when it walks Keys and Values by index.
    /// </summary>
    [Serializable]
    public class ColorTemplate
    {
        /// <summary>
        /// Type of the color template (Classified, Stretched or Zones).
        /// </summary>
         [Serializable]
        public enum ColorTemplateType { Classified = 0, Stretched = 1, Zones = 2,
            // The names the scene objects (032, 048) use for the same three types.
            Class = Classified, Step = Classified, Discreet = Classified, RainBow = Classified, Linear = Classified, ColorMap = Classified,
            Stretch = Stretched, Varying = Stretched, Normalized = Stretched, Plateau = Stretched, Scalable = Stretched, FieldColorMap = Stretched, Custom = Stretched, Gradational = Stretched, Smooth = Stretched,
            /// <summary>
            /// Discrete is the only alias of Zones, so GetColor applies its zone-number lookup to
            /// Discrete templates as well; every other alias compares equal to Classified or
            /// Stretched.
            /// </summary>
            Discrete = Zones };
       

        private ColorTemplateType m_type;
        private string m_name;
        /// <summary>
        /// Assigning an existing key replaces its color, so duplicate levels collapse into one
        /// entry and the table can end up shorter than the color array.
        /// </summary>
        private SortedList<float, Color> m_colorTable;

        /// <summary>
        /// Set from colors.Length at construction and never updated, so after ColorTable is
        /// replaced or levels collapse it can differ from m_colorTable.Count.
        /// </summary>
        private int m_numOfClasses;

        /// <summary>
        /// Spreads colors evenly: color i gets key i/(n-1), e.g. 3 colors give keys 0, 0.5 and 1. A
        /// single color gets the float key 0f/0f, which is NaN, and an empty array leaves the table
        /// empty.
        /// </summary>
        public ColorTemplate(string name, ColorTemplateType type, Color[] colors)
        {
            m_name = name;
            m_type = type;
            m_numOfClasses = colors.Length;
            m_colorTable = new SortedList<float, Color>();

            for (int i = 0; i < m_numOfClasses; i++)
                m_colorTable[(float)i / (m_numOfClasses - 1)] = colors[i];
        }

        /// <summary>
        /// Uses levels only when there is exactly one per color; otherwise it falls back to the
        /// even spacing of the first constructor. Levels need not arrive sorted because the table
        /// orders them.
        /// </summary>
        public ColorTemplate(string name, ColorTemplateType type, Color[] colors, float[] levels)
        {

            m_name = name;
            m_type = type;

            m_numOfClasses = colors.Length;
            m_colorTable = new SortedList<float, Color>();
            if (levels == null || levels.Length != m_numOfClasses)
                for (int i = 0; i < m_numOfClasses; i++)
                    m_colorTable[(float)i / (m_numOfClasses - 1)] = colors[i];
            else
                for (int i = 0; i < m_numOfClasses; i++)
                    m_colorTable[levels[i]] = colors[i];
        }

        /// <summary>
        /// The setter replaces the table outright without touching m_numOfClasses or m_type.
        /// </summary>
        public SortedList<float, Color> ColorTable
        {
            set { m_colorTable = value; }
            get { return m_colorTable; }
        }

        public string Name
        {
            get { return m_name; }
        }
        public ColorTemplateType TemplateType
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public int NumberOfClass
        {
            get { return m_numOfClasses; }

        }

        /// <summary>
        /// Blends RGB linearly and returns an opaque color, since FromArgb(R, G, B) drops alpha. A
        /// percent outside 0..1 or NaN returns prevColor; truncation gives R0 = 0, R1 = 255,
        /// percent 0.5 a channel of 127.
        /// </summary>
        private Color Interpolate(Color prevColor, Color lattColor, double percent)
        {
            if (percent < 0 || percent > 1)
                return prevColor;
            if (double.IsNaN(percent))
                return prevColor;
            int R0 = System.Convert.ToInt16(prevColor.R);
            int R1 = System.Convert.ToInt16(lattColor.R);

            int G0 = System.Convert.ToInt16(prevColor.G);
            int G1 = System.Convert.ToInt16(lattColor.G);

            int B0 = System.Convert.ToInt16(prevColor.B);
            int B1 = System.Convert.ToInt16(lattColor.B);

            int R = R0 + (int)((R1 - R0) * percent);
            int G = G0 + (int)((G1 - G0) * percent);
            int B = B0 + (int)((B1 - B0) * percent);

            return Color.FromArgb(R, G, B);
        }
        public bool TheSame(ColorTemplate template)
        {
            // A null template throws here on the field access.
            if (m_numOfClasses != template.m_numOfClasses) return false;
            if (m_name != template.m_name) return false;
            if (m_type != template.m_type) return false;

            // Each key of this table must exist in the other table with an equal color; keys
            // present only in the other table are not visited. Color equality also compares
            // known-color identity, so Color.Red and Color.FromArgb(255, 0, 0) differ.
            foreach (KeyValuePair<float, Color> kvp in m_colorTable)
            {
                if (template.m_colorTable.ContainsKey(kvp.Key))
                {
                    Color c = template.m_colorTable[kvp.Key];
                    if (c != kvp.Value)
                        return false;
                }
                else
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Returns matched colors (interpolated) for lowPercentage and highPercentage value
        /// Value should be between 0-1. For example 0 - 1, is from start to end.
        /// Also there is a special case. If two indices are the same, then:
        /// for 0.5 returns one matching color. 
        /// for <0.5 return 0.49999 match. (previous color)
        /// for >0.5 return 0.5999 match. (next color);
        /// </summary>
        /// <param name="lperc">low percentage for the intensity</param>
        /// <param name="hperc">high percentage for the intensity</param>
        /// <returns>array of colors within the low and high percentages</returns>
        public Color[] InterpolateColors(double lperc, double hperc)
        {
            // first copy the keys            

            double []keys = new double[m_colorTable.Count];
            // Keys are copied into a double array so Array.BinarySearch can be used with the
            // double arguments.
            for (int i = 0; i < m_colorTable.Count; i++)
                keys[i] = m_colorTable.Keys[i];

            // BinarySearch returns the index on an exact hit, otherwise the complement of the next
            // larger key; lowIndex becomes the key at or below lperc. With keys {0, 0.5, 1} and
            // lperc 0.2 the search gives ~1, so lowIndex is 0. lperc below the first key gives -1,
            // which later throws.
            int index = Array.BinarySearch(keys, lperc);

            // contains low
            int lowIndex = index < 0 ? ~index - 1 : index;
            // find high index
            index = Array.BinarySearch(keys, hperc);
            // highIndex is the key at or above hperc: hperc 0.7 gives 2. An hperc above the last
            // key gives Count, which throws when copying.
            int highIndex = index < 0 ? ~index : index;

            // if low and high is same, but not the first or last element of the 
            // key set
            if (lperc == hperc && lowIndex != highIndex)
            {
                // 0.5 is special. We just return one color this time.
                // lperc should be on interval (0,1).
                if (lperc > 0 && lperc < 1)
                {
                    // size of the interval is hkey-lkey.
                    double xnew = (lperc - keys[lowIndex]) / (keys[highIndex] - keys[lowIndex]);
                    // xnew is lperc's relative place between the two bracketing keys, e.g. keys 0
                    // and 0.5 with lperc 0.2 give 0.4, so only the lower color is returned. An
                    // lperc equal to a key makes both indices equal and skips this branch.
                    if (xnew < 0.5)
                    {
                        // lower key.
                        highIndex = lowIndex;
                    }
                    else
                    {
                        // higher key.
                        lowIndex = highIndex;

                    }
                }
            }

            // The table's own colors between the two indices are copied as they are, without
            // blending, so the length depends on how many keys the range spans.
            Color[] result = new Color[highIndex - lowIndex + 1];

            int x = 0;
            // now put into array only those colors that 
            // are between the low and the high percentage calculated
            // above
            for (int i = lowIndex; i <= highIndex; i++)
            {
                result[x] = m_colorTable.Values[i];
                x++;
            }

            return result;
        }
        /// <summary>
        /// From the current color template obtains array of n (NumOfClass) colors interpolated between low and high.
        /// </summary>
        /// <param name="numOfClass">number of colors to return</param>
        /// <param name="low">low percentage for the intensity</param>
        /// <param name="high">high percentage for the intensity</param>
        /// <returns>array of numOfClass colors</returns>
        public Color[] InterpolateColors(int numOfClass, double low, double high)
        {
            // numOfClass must be at least 1, since index 0 is always written.
            Color[] result = new Color[numOfClass];
            Color[] originalColors = this.InterpolateColors(low, high);
            // A single source color is repeated for every class.
            if (originalColors.Length == 1)
            {
                for (int i = 0; i < numOfClass; i++)
                    result[i] = originalColors[0];
            }
            else
            {
                // if we have more classes in numOfClass than 1, return 
                // copy of array
                if (numOfClass == 1)
                {
                    result[0] = originalColors[0];
                }
                else if (numOfClass > originalColors.Length)
                {
                    // we need to guess step
                    int step = (int)((double)numOfClass / (originalColors.Length - 1));
                    int[] set = new int[originalColors.Length];
                    set[0] = 0;
                    for (int i = 1; i < set.Length - 1; i++)
                        set[i] = (set[i - 1] + step);
                    set[set.Length - 1] = numOfClass - 1;

                    result[0] = originalColors[0];
                    result[numOfClass - 1] = originalColors[originalColors.Length - 1];

                    // this tells us what is the interpolation from
                    // 0 to 1
                    // calculate this for whole set
                    for (int i = 1; i < numOfClass - 1; i++)
                    {
                        // i starts at 1 and set[0] is 0, so the result is at least 1 and
                        // set[sncolorindex - 1] exists. An exact hit on an anchor gives lh equal
                        // to lk, which yields that anchor's color.
                        int index = Array.BinarySearch(set, i);
                        int sncolorindex = index < 0 ? ~index : index;

                        int prevIndex = set[sncolorindex - 1];
                        int nextIndex = set[sncolorindex];
                        // With anchors {0, 3, 6} and i = 1, prevIndex is 0, nextIndex is 3, lh is
                        // 1 and lk is 3, so the color lies one third of the way from the first to
                        // the second source color.
                        int lh = i - prevIndex;
                        int lk = nextIndex - prevIndex;
                        Color prevColor = originalColors[sncolorindex - 1];
                        Color lattColor = originalColors[sncolorindex];
                        // A zero span would give factor 0, keeping prevColor instead of dividing
                        // by zero.
                        double invLk = lk > 0 ? 1.0 / lk : 0.0;
                        short R = (short)((prevColor.R) + (lh * (lattColor.R - prevColor.R) * invLk));
                        short G = (short)((prevColor.G) + (lh * (lattColor.G - prevColor.G) * invLk));
                        short B = (short)((prevColor.B) + (lh * (lattColor.B - prevColor.B) * invLk));
                        // Unlike Interpolate, this path blends alpha too; the short casts truncate
                        // toward zero.
                        short A = (short)((prevColor.A) + (lh * (lattColor.A - prevColor.A) * invLk));
                        result[i] = Color.FromArgb(A, R, G, B);
                    }
                }
                else
                {
                    // Downsampling picks every step-th source color with integer division and
                    // always ends on the last one: 5 colors into 3 classes gives {0, 2, 4}; 6
                    // colors into 4 classes gives step 1 and {0, 1, 2, 5}.
                    int step = (originalColors.Length-1) / (numOfClass-1);
                    int[] set = new int[numOfClass];
                    set[0] = 0;
                    for (int i = 1; i < numOfClass - 1; i++)
                        set[i] = (set[i -1] + step);
                    set[numOfClass - 1] = originalColors.Length-1;
                    for (int i = 0; i < numOfClass; i++)
                        result[i] = originalColors[set[i]];
                }
            }

            return result;
        }
        /// <summary>
        /// For the number of classes calculates interpolated values and positions.
        /// </summary>
        /// <param name="posArray">receives the positions of the classes</param>
        /// <param name="colorArray">receives the colors of the classes</param>
        /// <param name="numOfClass">number of classes</param>
        public void InterpolateColors(ref float[] posArray, ref Color[] colorArray, int numOfClass)
        {
            // Both arrays are replaced, so any arrays passed in are discarded. numOfClass must be
            // at least 1 and the table non-empty, or the writes to index 0 throw.
            colorArray = new Color[numOfClass];
            posArray = new float[numOfClass];
            if (numOfClass > 1)
            {
                for (int i = 0; i < numOfClass; i++)
                    posArray[i] = (float)i / (float)(numOfClass - 1);

                // row is the number of table steps per output step; e.g. 5 table colors into 3
                // classes give row 2, 4 colors into 3 classes give row 1.5.
                double row = (double)(m_colorTable.Count - 1) / (double)(numOfClass - 1);

                colorArray[0] = m_colorTable.Values[0];
                // The last class always takes the last table color.
                colorArray[numOfClass - 1] = m_colorTable.Values[m_colorTable.Count - 1];


                // A whole-number row lets each class take an existing table color: row 2 picks
                // Values[0], Values[2] and Values[4].
                if ((row - (int)(row)) == 0)
                {
                    for (int i = 1; i < numOfClass - 1; i++)
                        colorArray[i] = m_colorTable.Values[i * (int)row];
                }
                else
                {
                    for (int i = 1; i < numOfClass - 1; i++)
                    {
                        // With row 1.5 and i = 1, x is 1.5, so Values[1] and Values[2] are blended
                        // half and half. Since i stops at numOfClass - 2, x stays below Count - 1
                        // and nex never runs past the table.
                        double x = i * row;
                        int prev = (int)System.Math.Floor(x);
                        int nex = prev + 1;
                        Color prevColor = m_colorTable.Values[prev];
                        Color lattColor = m_colorTable.Values[nex];

                        colorArray[i] = Interpolate(prevColor, lattColor, x - prev);
                    }
                }
            }
            else
            {
                // A single class takes the first table color at position 1.
                colorArray[0] = m_colorTable.Values[0];
                posArray[0] = 1;
            }
        }
        /// <summary>
        /// For given value from the colorTemplate returns one color and interpolates if necessarry
        /// </summary>
        /// <param name="value">position in the template</param>
        /// <returns>the matching color</returns>
        public Color GetColor(double value)
        {
            Color color = Color.White;

            // Negatives clamp to 0 here, but the clamp to 1 comes only after the Zones branch, so
            // zone numbers keep their full value.
            if (value < 0)
                value = 0;

            if (m_colorTable.Count == 1)
            {
                return m_colorTable.Values[0];
            }
            else
            {
                // For Zones, value is a 1-based zone number, not a position: value 3 gives
                // Values[2]. A value below 1 gives index -1 and throws.
                if (m_type == ColorTemplateType.Zones)
                {
                    int index = (int)value - 1;
                    if (index >= m_colorTable.Count)
                    {
                        // Out-of-range zones are folded with this formula, and if that still
                        // misses the table, with a plain modulo: Count 20 and value 25 give index
                        // 24, then 23, then (25 - 1) % 20 = 4. Count 30 and value 40 give 39, then
                        // 24.
                        index = 15 + (index - 16) % 14;
                        if (index < 0 || index >= m_colorTable.Count)
                            index = ((int)value - 1) % m_colorTable.Count;
                    }

                    return m_colorTable.Values[index];
                }
                if (value > 1)
                    value = 1;
                // find the proper color
                int i = 0;
                while (i < m_colorTable.Count && m_colorTable.Keys[i] < value) i++;
                // if our interpolation is from -infinity to 0, we use first color
                if (i == 0)
                    i++;

                // With keys {0, 0.5, 1} and value 0.3, i is 1 and percent is 0.6: Classified snaps
                // to Values[1], and other types blend 60% toward it. A value below the first key
                // gives a negative percent, which Interpolate answers with the lower color.
                double percent = (value - m_colorTable.Keys[i - 1]) / (m_colorTable.Keys[i] - m_colorTable.Keys[i - 1]);
                if (m_type == ColorTemplateType.Classified)
                {
                    if (percent < 0.5)
                        return m_colorTable.Values[i - 1];
                    else return m_colorTable.Values[i];
                }
                else
                    color = Interpolate(m_colorTable.Values[i - 1], m_colorTable.Values[i], percent);
                return color;
            }

        }
        /// <summary>
        /// Draws the color template.
        /// </summary>
        /// <param name="r">area of the drawn template.</param>
        /// <param name="stretched">true for stretched color template and false for classified color template.</param>
        /// <returns>bitmap of the drawn color template.</returns>
        public Bitmap DrawTemplate(Rectangle r, bool stretched)
        {
            // The caller owns the returned bitmap; the brush covers r inside it, with key 0 at the
            // top.
            Bitmap tmpImage = new Bitmap(r.Width, r.Height);
            Graphics g = Graphics.FromImage(tmpImage);

            float[] pos = new float[m_colorTable.Count];
            for (int i = 0; i < pos.Length; i++)
            {

                pos[i] = m_colorTable.Keys[i];
            }

            Color[] clrs = new Color[m_colorTable.Count];
            for (int i = 0; i < clrs.Length; i++)
            {
                clrs[i] = m_colorTable.Values[i];
            }

            if (stretched)
            {
                // GDI+ requires ColorBlend positions to start at 0 and end at 1, so a template
                // built from levels outside that range fails here with an exception.
                ColorBlend cb = new ColorBlend();
                cb.Colors = clrs;
                cb.Positions = pos;

                using (LinearGradientBrush br = new LinearGradientBrush(r, clrs[0], clrs[clrs.Length - 1], LinearGradientMode.Vertical))
                {
                    br.InterpolationColors = cb;
                    g.FillRectangle(br, r);
                }

            }
            else
            {
                // Classified drawing gives each color a band between the midpoints to its
                // neighbouring keys, scaled by r.Height: keys {0, 0.5, 1} on a height of 100 give
                // bands 0–25, 25–75 and 75–100.
                int nc = clrs.Length;
                for (int i = 0; i < nc; i++)
                {
                    SolidBrush b = new SolidBrush(clrs[i]);
                    float l = (i == 0 ? 0 : (pos[i - 1] + pos[i]) * 0.5f * r.Height);
                    float h = (i == nc - 1 ? r.Height : (pos[i + 1] + pos[i]) * 0.5f * r.Height);
                    g.FillRectangle(b, r.X, l, r.Width, h - l);
                }
            }
            return tmpImage;
        }


    }

    // logging manager
    public static class View3DLogger
    {
        /// <summary>
        /// Shared by all callers; null until SetLogger is called or the Logger getter creates the
        /// default.
        /// </summary>
        private static I3DViewLogger m_logger;

        private static I3DViewLogger Logger
        {
            get
            {
                // The first use without SetLogger installs the silent DefaultLogger, so the note
                // logged next is discarded like everything else it receives.
                if (m_logger == null)
                {
                    // initialize default logger
                    m_logger = new DefaultLogger();
                    m_logger.Log("note: using the default logger.");
                }

                return m_logger;
            }
        }

        public static void Log(Exception ex, string message = "")
        {
            // A blank or whitespace-only message is dropped and the one-argument overload is used.
            if (string.IsNullOrWhiteSpace(message))
                Logger.Log(ex);
            else
                Logger.Log(ex, message);
        }

        public static void Log(string message)
        {
            Logger.Log(message);
        }

        public static void LogDebug(string message)
        {
            Logger.LogDebug(message);
        }

        /// <summary>
        /// Replaces any earlier logger, including the lazily created default, and announces itself
        /// through the new logger.
        /// </summary>
        public static void SetLogger(I3DViewLogger logger)
        {
            if (logger == null)
                throw new ArgumentNullException("You cannot set logger as null");

            m_logger = logger;

            m_logger.Log("Logger set to " + logger.ToString());
        }
    }

    // default logging manager
    // does nothing, just used for setting the default.
    class DefaultLogger : I3DViewLogger
    {
        #region I3DViewLogger Members

        /// <summary>
        /// Every member has an empty body, so messages logged before SetLogger are lost.
        /// </summary>
        public void Log(Exception ex)
        {
        }

        public void Log(Exception ex, string message)
        {
        }

        public void Log(string message)
        {
        }

        public void LogDebug(string message)
        {
        }

        #endregion
    }


    /// <summary>
    /// Plugin description loaded from manifest XML or copied from another Manifest; Id, Caption and
    /// Description change only through loading or copying.
    /// </summary>
    public class Manifest : IIdentifiable, IManifest, ICloneable
    {
        #region IManifest Members

        /// <summary>
        /// Not set by loading or by the copy constructor, so clones start without an assembly.
        /// </summary>
        internal object Assembly
        {
            get { return m_assembly; }
            set { m_assembly = value; }
        }

        public string ModuleTypeName
        {
            get { return m_module_name; }
        }
        public string TypeName
        {
            get { return m_facade_name; }
        }
        public string AssemblyFileName
        {
            get { return m_path; }
        }
        public IDictionary Properties
        {
            get { return m_property_list; }
        }

        string m_facade_name;
        string m_module_name;
        string m_path;
        string m_pluginType;
        IDictionary m_property_list = null;
        object m_assembly = null;
        /// <summary>
        /// Plugin type names taken from the CanShow argument, compared without regard to case by
        /// IsSupported.
        /// </summary>
        ArrayList m_support = new ArrayList();

        public string PluginType
        {
            get { return m_pluginType; }
        }

        /// <summary>
        /// Compares the enum member name case-insensitively with each CanShow entry, so a CanShow
        /// value "A B" supports the types named A and B in any casing.
        /// </summary>
        public bool IsSupported(PluginType type)
        {
            bool supported = false;
            foreach (string support in m_support)
            {
                if (string.Compare(type.ToString(), support, true) == 0)
                {
                    supported = true;
                    break;
                }
            }

            return supported;
        }

        #endregion

        public Manifest(string manifest_full_file_name)
        {
            LoadFromFile(manifest_full_file_name);
        }

        public Manifest(Stream textStream)
        {
            LoadFromStream(textStream);
        }

        /// <summary>
        /// Fields are read through casts to Manifest and its interfaces, so rhs must be a Manifest.
        /// The Id is copied, so a clone keeps the source's Id; the property values are shared
        /// references in a new SortedList.
        /// </summary>
        public Manifest(object rhs)
        {
            // make sure we got something
            Utility.Guard.ArgumentNotNull(rhs as Manifest, "rhs");

            // copy property list
            m_property_list = new SortedList();

            IDictionaryEnumerator e = (rhs as IManifest).Properties.GetEnumerator();
            while (e.MoveNext())
            {
                m_property_list[e.Key] = e.Value;
            }

            // copy the rest
            m_facade_name = (rhs as IManifest).TypeName;
            m_module_name = (rhs as IManifest).ModuleTypeName;
            m_path = (rhs as IManifest).AssemblyFileName;
            m_id = (rhs as IIdentifiable).Id;
            m_caption = (rhs as IIdentifiable).Caption;
            m_description = (rhs as IIdentifiable).Description;
            m_pluginType = (rhs as IManifest).PluginType;
            m_support = (ArrayList)(rhs as Manifest).m_support.Clone();
        }

        /// <summary>
        /// The stream is read but not closed here. Null XmlResolver on both the document and the
        /// reader stops external entities and DTDs from being fetched.
        /// </summary>
        void LoadFromStream(Stream manifestStream)
        {
            Guard.ArgumentNotNull(manifestStream, "manifestStream");

            m_property_list = new SortedList();

            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            XmlTextReader rd = new XmlTextReader(new StreamReader(manifestStream));
            rd.XmlResolver = null;
            xdoc.Load(rd);
            XmlElement element = xdoc.DocumentElement;
            m_facade_name = element.GetAttribute("Type");
            m_module_name = element.GetAttribute("ModuleType");
            m_path = element.GetAttribute("Assembly");
            // An Arguments child of the root element is required; without it the loop below
            // throws.
            XmlElement element_args = element["Arguments"];

            // Each load draws a fresh Id, so reading the same manifest twice gives two different
            // Ids.
            m_id = AutoNumber.NextId();

            foreach (XmlNode node in element_args.ChildNodes)
            {
                // Each argument node is read positionally: attribute 0 names the argument and
                // attribute 2 holds its value, so the Key attribute must come first and Value
                // third. A child without attributes, such as a comment, throws here.
                if (string.Compare(node.Attributes[0].Value, "PluginType", true) == 0)
                    m_pluginType = node.Attributes[2].Value;
                if (string.Compare(node.Attributes[0].Value, "Caption", true) == 0)
                    m_caption = node.Attributes[2].Value;
                if (string.Compare(node.Attributes[0].Value, "Description", true) == 0)
                    m_description = node.Attributes[2].Value;
                if (string.Compare(node.Attributes[0].Value, "CanShow", true) == 0)
                {
                    // CanShow lists plugin types separated by single spaces, and each trimmed
                    // entry is added to m_support.
                    string[] levels = node.Attributes[2].Value.Split(' ');
                    foreach (object o in levels)
                    {
                        m_support.Add(o.ToString().Trim());
                    }
                }

                string k = node.Attributes["Key"].Value;
                string v = node.Attributes["Value"].Value;

                // Every argument, including the ones consumed above, also lands in the property
                // list under its Key; a repeated Key keeps the last value.
                m_property_list[k] = v;
            }
        }
        /// <summary>
        /// Only FileNotFoundException is wrapped in InternalException; other I/O or XML errors
        /// propagate unchanged. Disposing the outer reader closes the file after LoadFromStream has
        /// read it.
        /// </summary>
        void LoadFromFile(string fileName)
        {
            try
            {
                using (StreamReader rd = new StreamReader(fileName))
                {
                    LoadFromStream(rd.BaseStream);
                }
            }
            catch (FileNotFoundException ex)
            {
                throw new InternalException(InternalException.Errors.InstantiateManifestFailed, ex.Message, ex);
            }
        }

        #region IIdentifiable Members

        Guid m_id;
        string m_caption;
        string m_description;

        public Guid Id
        {
            get
            {
                return m_id;
            }
            // The setter ignores its value, as do the Caption and Description setters below.
            set
            {
            }
        }

        public string Caption
        {
            get
            {
                return m_caption;
            }
            set
            {
            }
        }

        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Deep enough for the property list and support list, but shares the Id and leaves
        /// Assembly unset.
        /// </summary>
        public object Clone()
        {
            return new Manifest(this);
        }

        #endregion
    }

    /// <summary>
    /// Class-only attribute carrying a name given at construction.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginControlAttribute : Attribute
    {
        private string m_name;
        public PluginControlAttribute(string name)
        {
            m_name = name;
        }

        public string Name
        {
            get
            {
                return m_name;
            }
        }
    }

    /// <summary>
    /// Wraps any object as an IControl without inspecting it.
    /// </summary>
    public class PluginControl : IControl
    {
        private object m_control;
        public PluginControl(object control)
        {
            m_control = control;
        }
        #region IControl Members
        public object ControlObject
        {
            get
            {
                return m_control;
            }
        }
        #endregion
    }

    /// <summary>
    /// Base class for all objects which can be used by BackBone
    /// </summary>
    public class IdentifiableObject : IIdentifiable
    {
        #region IIdentifiable Members

        public Guid Id
        {
            get;
            set;
        }

        public string Caption
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        #endregion
    }

    /// <summary>
    /// A point with an optional attribute row; it serializes through IPersistence and deserializes
    /// through its reflective constructor.
    /// </summary>
    [Serializable]
    public class PointData : IPoint, IMinMax, IAttributes, ISerializable, IMultiModeSerialization, IIdentifiable
    {

        private SerializationMode m_serializationMode;

        private Guid m_id;

        /// <summary>
        /// Starting value of each coordinate field until a constructor assigns it.
        /// </summary>
        public const double NON_DATA = -9999.00;


        double m_x = NON_DATA;
        double m_y = NON_DATA;
        double m_z = NON_DATA;

        /// <summary>
        /// Skipped by the reflective constructor, so attributes are not restored after
        /// deserialization.
        /// </summary>
        [NonSerialized]
        private DataRow m_attributes;

        public PointData(double x, double y, double z)
        {
            m_id = AutoNumber.NextId();
            m_x = x;
            m_y = y;
            m_z = z;
            m_serializationMode = SerializationMode.Extended;
        }

        public PointData(double x, double y, double z, DataRow attributes)
        {
            m_id = AutoNumber.NextId();
            m_x = x;
            m_y = y;
            m_z = z;
            m_attributes = attributes;
            m_serializationMode = SerializationMode.Extended;
        }
        /// <summary>
        /// Initializes new point data object from another IPoint object.
        /// </summary>
        /// <param name="point">IPoint object that will be copied.</param>
        public PointData(IPoint point)
        {
            m_id = AutoNumber.NextId();
            m_x = point.X;
            m_y = point.Y;
            m_z = point.Z;
        }

        /// <summary>
        /// Walks every instance field of PointData and restores each one from info under its field
        /// name; fields marked NonSerialized are skipped, and SkipSerialization fields are restored
        /// only in Extended mode.
        /// </summary>
        protected PointData(SerializationInfo info, StreamingContext context)
        {
            FieldInfo[] f = typeof(PointData).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                foreach (FieldInfo fi in f)
                {
                    Type t = fi.FieldType;
                    string ss = fi.Name;
                    if (!Attribute.IsDefined(fi, typeof(NonSerializedAttribute)))
                    {
                        // The mode tested is whatever m_serializationMode holds at this point in
                        // the loop, which starts at the enum default unless that field was already
                        // restored.
                        if (Attribute.IsDefined(fi, typeof(SkipSerializationAttribute)) && m_serializationMode != SerializationMode.Extended)
                            continue;
                        if (!Attribute.IsDefined(fi, typeof(SerializeAsIdAttribute)))
                        {
                            object o = info.GetValue(ss, t);
                            fi.SetValue(this, o);
                        }
                        else
                        {
                            // A SerializeAsId field is stored as a Guid and resolved through a
                            // public static method named "Get" plus the field type's name, e.g. a
                            // field of type Foo calls Foo.GetFoo(guid).
                            object guid = info.GetValue(ss, typeof(Guid));
                            string n = t.Name;
                            MethodInfo mi = t.GetMethod("Get" + n);
                            object[] objArray = { guid };
                            object o = mi.Invoke(null, objArray);
                            fi.SetValue(this, o);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the loop, including a missing entry or method, is rethrown as
                // InternalException with the original as inner exception.
                throw new InternalException(InternalException.Errors.SaveObjectFailed, "Error on instantiating" +
                    " and serializing TopLevelPointData", ex);
            }
        }

        public double X
        {
            get
            {
                return m_x;
            }
            set
            {
                m_x = value;
            }
        }
        public double Y
        {
            get
            {
                return m_y;
            }
            set
            {
                m_y = value;
            }
        }
        public double Z
        {
            get
            {
                return m_z;
            }
            set
            {
                m_z = value;
            }
        }

        /// <summary>
        /// Same row as the explicit IAttributes.Attributes property; may be null when no row was
        /// given.
        /// </summary>
        public System.Data.DataRow Attributes()
        {
            return m_attributes;
        }
        /// <summary>
        /// Reports whether the row indexer accepts index without throwing: a null row or an index
        /// outside the columns gives false, e.g. IsValid(3) on a three-column row. DBNull contents
        /// still count as valid.
        /// </summary>
        public bool IsValid(int index)
        {
            bool result = true;
            try
            {
                object obj = m_attributes[index];
            }
            catch
            {
                result = false;
            }
            return result;
        }


        #region IMinMax Members
        /// <summary>
        /// IMinMax implemented for point data. Always returns X,Y,Z.
        /// </summary>
        /// <returns></returns>
        public double GetMaxX()
        {
            // A single point is its own bounding box, so every min and max getter returns the
            // coordinate itself.
            return m_x;
        }
        /// <summary>
        /// IMinMax implemented for point data. Always returns X,Y,Z.
        /// </summary>
        /// <returns></returns>
        public double GetMaxY()
        {
            return m_y;
        }
        /// <summary>
        /// IMinMax implemented for point data. Always returns X,Y,Z.
        /// </summary>
        /// <returns></returns>
        public double GetMaxZ()
        {
            return m_z;

        }
        /// <summary>
        /// IMinMax implemented for point data. Always returns X,Y,Z.
        /// </summary>
        /// <returns></returns>
        public double GetMinX()
        {
            return m_x;

        }
        /// <summary>
        /// IMinMax implemented for point data. Always returns X,Y,Z.
        /// </summary>
        /// <returns></returns>
        public double GetMinY()
        {
            return m_y;

        }
        /// <summary>
        /// IMinMax implemented for point data. Always returns X,Y,Z.
        /// </summary>
        /// <returns></returns>
        public double GetMinZ()
        {
            return m_z;

        }

        #endregion

        #region IAttributes Members

        System.Data.DataRow IAttributes.Attributes
        {
            get
            {
                return m_attributes;

            }
            set
            {
                m_attributes = value;
            }
        }

        #endregion

        private GALMETRA.V3D.Interface.IPersistence Persistence
        {
            get
            {
                // Resolved from the main container on every access, so serialization depends on an
                // IPersistence registration being present.
                return Portal.Infrastructure.Interface.Container.Main.Resolve<IPersistence>();
            }
        }

        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writing is delegated to IPersistence; the protected constructor reads values back by
            // field name.
            Persistence.GetObjectData(info, context, this);
        }

        #endregion

        #region IMultiModeSerialization Members

        public SerializationMode SerializationMode
        {
            get
            {
                return m_serializationMode;
            }
            set
            {
                m_serializationMode = value;
            }
        }

        #endregion

        #region IIdentifiable Members

        public Guid Id
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }

        public string Caption
        {
            get
            {
                // Caption and Description are fixed strings and their setters ignore the value.
                return "PointData";
            }
            set
            {
            }
        }

        public string Description
        {
            get
            {
                return "PointData";
            }
            set
            {
            }
        }

        #endregion

        public static bool operator ==(PointData p1, PointData p2)
        {
            // Compares coordinates only, ignoring Id and attributes; a null operand throws when
            // its X is read, and NaN coordinates never compare equal.
            return p1.X == p2.X && p1.Y == p2.Y && p1.Z == p2.Z;
        }

        public static bool operator !=(PointData p1, PointData p2)
        {
            return p1.X != p2.X || p1.Y != p2.Y || p1.Z != p2.Z;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            PointData p = obj as PointData;
            // Casting to object makes this a reference null check instead of a call to the
            // overloaded ==, which would dereference null.
            if ((object)p == null)
                return false;

            return m_x == p.X && m_y == p.Y && m_z == p.Z;
        }

        public bool Equals(PointData p)
        {
            if ((object)p == null)
                return false;

            return m_x == p.X && m_y == p.Y && m_z == p.Z;
        }

        public override int GetHashCode()
        {
            // Product of truncated coordinates, so equal points hash alike: (2.7, 3.1, -4.9) gives
            // 2 * 3 * -4 = -24, and any coordinate with magnitude below 1 gives 0.
            return (int)m_x * (int)m_y * (int)m_z;
        }

    }
}

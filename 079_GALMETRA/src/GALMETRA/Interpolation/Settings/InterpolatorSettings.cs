/*
 * Exposes a keyed string store of 2D interpolation settings as typed, grouped properties for a
 * property editor. Each property converts on every access: getters parse the stored string for a
 * fixed key, and setters format the value back. Nothing is cached, so the store stays the single
 * source of values. Floats go through the invariant culture in both directions, while integers and
 * booleans use plain Convert and ToString. Derived classes add method-specific and 3D properties
 * on the same protected store.
 */
using System;
using System.ComponentModel;

namespace GALMETRA.Interpolation.Settings
{
    /// <summary>
    /// Base 2D interpolation settings
    /// </summary>
    public abstract class InterpolatorSettings
    {
        /// <summary>
        /// Shared with derived classes, whose extra properties read and write entries in the same
        /// Settings collection, each indexed by a fixed key such as X_Nodes.
        /// </summary>
        protected TSettings m_settings;
        #region Constructor
        /// <summary>
        /// The store is only kept, not checked, so a missing key or an unparsable value shows up on
        /// the first property access, not here.
        /// </summary>
        public InterpolatorSettings(TSettings sourceSettings)
        {
            m_settings = sourceSettings;
        }
        #endregion

        #region Grid settings
        /// <summary>
        /// The category name begins with a tab character that is part of the string. Any property
        /// meant for this group must use the identical text, tab included, as the Z Nodes property
        /// in the derived 3D class does.
        /// </summary>
        [Category("	Grid settings"),
        DisplayName("X Nodes")]
        public int XNodes
        {
            // Convert.ToInt32 turns a null string into 0, while text such as 12.5 or an empty
            // string throws FormatException.
            get { return Convert.ToInt32(m_settings.Settings
                ["X_Nodes"].Value); }
            set {m_settings.Settings
                ["X_Nodes"].Value = value.ToString(); }
        }

        [Category("	Grid settings"),
        DisplayName("Y Nodes")]
        public int YNodes
        {
            get { return Convert.ToInt32(m_settings.Settings
                ["Y_Nodes"].Value); }
            set { m_settings.Settings
                ["Y_Nodes"].Value = value.ToString(); }
        }
        #endregion

        #region Interpolation domain
        [Category("	Interpolation domain"),
        DisplayName("X min"), Description("Least easting")]
        public float StartX
        {
            // Parsed with the invariant culture so stored text always uses a dot as the decimal
            // separator. For example, 1234.5 reads back as 1234.5 even where the local culture
            // treats the dot as a group separator and would read 12345.
            get { return
                Convert.ToSingle(m_settings.Settings
                ["X_Start"].Value,System.Globalization.CultureInfo.InvariantCulture); }
            // Formatting with the same invariant culture keeps the stored text readable by the
            // getter whatever the machine's locale.
            set { m_settings.Settings
                ["X_Start"].Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        [Category("	Interpolation domain"),
        DisplayName("X max"), Description("Greatest easting")]
        public float EndX
        {
            // Nothing ties EndX to StartX, so the setter stores a value below StartX as is.
            get { return
                Convert.ToSingle(m_settings.Settings
                ["X_End"].Value, System.Globalization.CultureInfo.InvariantCulture); }
            set { m_settings.Settings
                ["X_End"].Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        [Category("	Interpolation domain"),
        DisplayName("Y min"), Description("Least northing")]
        public float StartY
        {
            get { return
                Convert.ToSingle(m_settings.Settings
                ["Y_Start"].Value, System.Globalization.CultureInfo.InvariantCulture); }
            set { m_settings.Settings
                ["Y_Start"].Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        [Category("	Interpolation domain"),
        DisplayName("Y max"), Description("Greatest northing")]
        public float EndY
        {
            get { return
                Convert.ToSingle(m_settings.Settings
                ["Y_End"].Value, System.Globalization.CultureInfo.InvariantCulture); }
            set { m_settings.Settings
                ["Y_End"].Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }
        #endregion

        #region Advanced settings
        [Category("Advanced settings"),
        DisplayName("Use Log Interpolation")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool UseLogInterpolation
        {
            // Convert.ToBoolean accepts True or False in any letter case, which matches what
            // bool.ToString writes in the setter. A null entry reads as false, and other text such
            // as Yes throws FormatException. The Yes/No wording from the type converter exists
            // only in the editor, and the store keeps True/False.
            get { return Convert.ToBoolean(
                m_settings.Settings["Log_Int"].Value); }
            set { m_settings.Settings
                ["Log_Int"].Value = value.ToString(); }
        }

        [Category("Advanced settings"),
        DisplayName("Restrict Min Value")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool RestrictMinValue
        {
            get { return Convert.ToBoolean(
                m_settings.Settings["Restrict_Min_Value"].Value); }
            set { m_settings.Settings
                ["Restrict_Min_Value"].Value = value.ToString(); }
        }

        [Category("Advanced settings"),
        DisplayName("Restrict Max Value")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool RestrictMaxValue
        {
            get { return Convert.ToBoolean(
                m_settings.Settings["Restrict_Max_Value"].Value); }
            set { m_settings.Settings
                ["Restrict_Max_Value"].Value = value.ToString(); }
        }
        #endregion

        #region General settings
        [Category("	General"),
        DisplayName("Value Min")]
        public float MinValue
        {
            get
            {
                return Convert.ToSingle(m_settings.Settings[
                    "Value_Min"].Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            set
            {
                m_settings.Settings[
                    "Value_Min"].Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        [Category("	General"),
        DisplayName("Value Max")]
        public float MaxValue
        {
            get
            {
                return Convert.ToSingle(m_settings.Settings[
                    "Value_Max"].Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            set
            {
                m_settings.Settings[
               "Value_Max"].Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Stored under its own key, Real_Min, separate from Value_Min, and the two are neither
        /// linked nor compared here.
        /// </summary>
        [Category("Advanced settings"),
       DisplayName("Real Min")]
        public float RealMin
        {
            get
            {
                return Convert.ToSingle(m_settings.Settings[
                    "Real_Min"].Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            set
            {
                m_settings.Settings[
                  "Real_Min"].Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        [Category("Advanced settings"),
        DisplayName("Real Max")]
        public float RealMax
        {
            get
            {
                return Convert.ToSingle(m_settings.Settings[
                    "Real_Max"].Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            set
            {
                m_settings.Settings[
                   "Real_Max"].Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        #endregion
    }
}

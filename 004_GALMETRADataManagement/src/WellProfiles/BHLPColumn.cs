using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.Serialization;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Properties;
using System.Runtime.CompilerServices;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// Serves as the base class from which all BHLP columns derive
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public abstract class BHLPColumn : IBHLPColumn
    {
       /// <summary>
        /// The width that columns are set to when it's first made.
        /// </summary>
        public const int DefaultColumnSize = 175;
        /// <summary>
        /// The minimum width that a column can be.
        /// </summary>
        public const int MinimumSize = 40;
        /// <summary>
        /// The engine that draws the column; derived columns use it.
        /// </summary>
        protected IColumnDataProvider _dataProvider;
        /// <summary>
        /// Starts at MinimumSize rather than DefaultColumnSize.
        /// </summary>
        int m_width = MinimumSize;
        FriendlyFont m_displayFont = new FriendlyFont(SystemFonts.DefaultFont);
        Color m_fontColor = Color.Black;
        List<string> m_errors = new List<string>();
        List<string> m_warnings = new List<string>();
        readonly IBHLPColumnHeader m_header = new ColumnHeader();
        Color m_columnColor = Color.White;
        bool m_visible = true;

        /// <summary>
        /// Constructs a basic BHLP column
        /// </summary>
        /// <param name="parent">The depth ruler to which the column belongs</param>
        /// <param name="dataProvider">The 'Engine' that actually does the drawing of the column.</param>
        public BHLPColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider)
        {
            ParentDepth = parent;
            _dataProvider = dataProvider;
        }

        #region Column Properties
        /// <summary>
        /// Options 
        /// </summary>
        [Category("Column")]
        [DisplayName("Header")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IBHLPColumnHeader Header
        {
            get { return m_header; }
        }
        /// <summary>
        /// The type of BHLP column
        /// </summary>
        [Browsable(false)]
        public virtual string ColumnType
        {
            get { return Resources.ColumnType; }
        }
        /// <summary>
        /// The top of the column.
        /// </summary>
        [Browsable(false)]
        public double Top { get; set; }
        /// <summary>
        /// The bottom of the column.
        /// </summary>
        [Browsable(false)]
        public double Bottom { get; set; }
        /// <summary>
        /// Warnings that may occur while drawing the Column.
        /// </summary>
        [Browsable(false)]
        public List<string> Warnings
        {
            get
            {
                return m_warnings;
            }
        }
        /// <summary>
        /// Errors that may occur while drawing the well profile.
        /// </summary>
        [Browsable(false)]
        public List<string> Errors
        {
            get
            {
                return m_errors;
            }
        }
        /// <summary>
        /// Font used to display text in the column
        /// </summary>
        [Browsable(false)]
        public virtual Font Font
        {
            get { return m_displayFont.BaseFont; }
            set { m_displayFont = new FriendlyFont(value); }
        }
        /// <summary>
        /// Font used to display text in the column
        /// </summary>
        [Category("Settings")]
        [PropertyOrder(10)]
        [DisplayName("Font")]
        [Description("The font used to display text in this column.")]
        public virtual FriendlyFont DisplayFont
        {
            get { return m_displayFont; }
            set { m_displayFont = value; }
        }
        /// <summary>
        /// Color of the text displayed in the column
        /// </summary>
        [Category("Settings")]
        [PropertyOrder(20)]
        [DisplayName("Text color")]
        [Description("The color of the text in this column.")]
        public virtual Color FontColor
        {
            get { return m_fontColor; }
            set { m_fontColor = value; }
        }
        /// <summary>
        /// The height that the Column uses to display the header of the Column.
        /// </summary>
        [Browsable(false)]
        public virtual int TopHeight
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Width of the column
        /// </summary>
        [Category("Column")]
        [DisplayName("Width")]
        [Description("The width of the column")]
        public int Width
        {
            get { return m_width; }
            set
            {
                // Widths below the minimum, including negative values, are clamped to 40 rather
                // than rejected.
                if (value < MinimumSize)
                {
                    m_width = MinimumSize;
                    return;
                }

                m_width = value;
            }
        }
        /// <summary>
        /// The background color of the column
        /// </summary>
        [Category("Column")]
        [DisplayName("Column color")]
        [Description("The background color of the column")]
        public Color ColumnColor
        {
            get { return m_columnColor; }
            set { m_columnColor = value; }
        }
        /// <summary>
        /// Option to hide the column
        /// </summary>
        [Category("Column")]
        [DisplayName("Visible")]
        [Description("Whether or not this column should be shown")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }
        #endregion
        #region GDI Drawing
        /// <summary>
        /// What the Column looks like when it's drawn. This method has the actual loop in the code.
        /// </summary>
        /// <param name="g">The graphics object that does the drawing.</param>
        /// <param name="boundary">The space on the GDI surface that the Column has to draw to.</param>

        public abstract void Draw(Graphics g, RectangleF boundary);

        /// <summary>
        /// The top of the column, if there is one, that the graphic uses to draw to.
        /// </summary>
        /// <param name="g">The graphics object that does the drawing.</param>
        /// <param name="boundary">The space on the GDI surface that the Column has to draw to.</param>
        public virtual void DrawTop(Graphics g, RectangleF boundary)
        { }
        #endregion

        #region Data parsing
        /// <summary>
        /// Fill the Column with data from its DataSource 
        /// </summary>
        /// <param name="station">The parent station to which the data belongs.</param>
        public abstract void FillData(IStation station);
        /// <summary>
        /// Clear the the entities that the DataProvider uses to draw the BHLP's.
        /// </summary>
        public abstract void ClearEntities();
        /// <summary>
        /// Automatically map to the specific DataSource fields.
        /// </summary>
        public virtual void AutoMapEntities()
        { }
        /// <summary>
        /// The parent ruler that the column can use to get its Top and Bottom.
        /// </summary>
        [Browsable(false)]
        public IMeasuredDepth ParentDepth { get; set; }
        /// <summary>
        /// Once FillData has been called, UpdateTopAndBottom updates the rulers Top and Bottom to what has been filled.
        /// </summary>
        public abstract void UpdateTopAndBottom();
        /// <summary>
        /// Any Column specific items the should be saved with the xml file.
        /// </summary>
        /// <returns>Interface for storing name - value pairs to be serialized when generating XML.</returns>
        public virtual List<XElement> SettingsXElements()
        {
            return new List<XElement>();
        }
        #endregion

        #region XML Data
        /// <summary>
        /// Adds a setting.
        /// </summary>
        /// <param name="settingCollection">Collection of XElements.</param>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="settingValue">The value of the setting.</param>
        public void AddSetting(List<XElement> settingCollection, string settingName, object settingValue)
        {
            // Settings are written as alternating Item elements, name then value, so readers must
            // consume them in pairs and every setting must add exactly two elements.
            settingCollection.Add(new XElement("Item", settingName));
            settingCollection.Add(new XElement("Item", settingValue));
        }

        public void AddSetting(List<XElement> settingCollection, string settingName, Color settingValue)
        {
            settingCollection.Add(new XElement("Item", settingName));
            // Colours are stored as ARGB ints so they read back with Color.FromArgb.
            settingCollection.Add(new XElement("Item", settingValue.ToArgb()));
        }

        public void AddSetting(List<XElement> settingCollection, string settingName, float settingValue)
        {
            settingCollection.Add(new XElement("Item", settingName));
            // Invariant culture keeps the decimal point fixed regardless of the machine's locale,
            // so files read the same everywhere.
            settingCollection.Add(new XElement("Item", settingValue.ToString(CultureInfo.InvariantCulture)));
        }

        public void AddSetting(List<XElement> settingCollection, string settingName, double settingValue)
        {
            settingCollection.Add(new XElement("Item", settingName));
            settingCollection.Add(new XElement("Item", settingValue.ToString(CultureInfo.InvariantCulture)));
        }

        public abstract XElement ToXElement();
        #endregion

        #region User Interaction Events

        /// <summary>
        /// When the mouse is moved on column, this is called.
        /// </summary>
        /// <param name="e">The point at which the mouse is at.</param>
        /// <returns>True if the column needs to be redrawn, otherwise false.</returns>
        public virtual bool MouseMove(Point e)
        { return false; }

        /// <summary>
        /// When the mouse button s pressed on the column, this is called
        /// </summary>
        /// <param name="e">The point at which the mouse is at.</param>
        /// <returns>True if the column needs to be redrawn, otherwise false.</returns>
        public virtual bool MouseDown(Point e)
        { return false; }

        /// <summary>
        /// When the mouse is released on the column, this is called.
        /// </summary>
        /// <param name="e">The point at which the mouse is at.</param>
        /// <returns>True if the column needs to be redrawn, otherwise false.</returns>
        public virtual bool MouseUp(Point e)
        { return false; }
        #endregion

        /// <summary>
        /// Called when the well profile has been saved to a file and updates the entities to the new settings.
        /// </summary>
        /// <param name="settings">The settings of the well profile</param>
        public virtual void UpdateWellProfileSettings(IWellProfileSettings settings)
        { }
    }
}

namespace GALMETRA.DataManagement.WellProfiles
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Xml.Linq;

    using GALMETRA.Common;
    using GALMETRA.DataManagement.Data;
    using GALMETRA.DataManagement.Infrastructure.Interface;
    using GALMETRA.DataManagement.WellProfiles.Properties;

    /// <summary>
    /// Basic BHLP column
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public abstract class BHLPColumn : IBHLPColumn
    {
        /// <summary>
        /// The default column size
        /// </summary>
        public const int DefaultColumnSize = 175;

        /// <summary>
        /// The minimum bhlp column size
        /// </summary>
        public const int MinimumSize = 40;

        /// <summary>
        /// Starts at the minimum size; the Width setter keeps this at or above MinimumSize, so 40
        /// is the lowest value ever held.
        /// </summary>
        private int m_width = MinimumSize;
        /// <summary>
        /// Font and DisplayFont share this field, so setting either replaces what the other
        /// returns.
        /// </summary>
        private FriendlyFont m_displayFont = new FriendlyFont(System.Drawing.SystemFonts.DefaultFont);
        private Color m_fontColor = Color.Black;

        private readonly List<string> m_errors = new List<string>();
        private readonly List<string> m_warnings = new List<string>();

        /// <summary>
        /// Created once per column and never replaced; Header exposes this same instance, so
        /// callers edit it in place.
        /// </summary>
        private readonly IBHLPColumnHeader m_header = new ColumnHeader();

        private Color m_columnColor = Color.White;

        private bool m_visible = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="BHLPColumn" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public BHLPColumn(IMeasuredDepth parent)
        {
            // Columns resolve depths through this parent; it can be reassigned later through
            // ParentDepth.
            this.ParentDepth = parent;
        }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>The header.</value>
        [Category("Column"),
        DisplayName("Header"),
        TypeConverter(typeof(ExpandableObjectConverter))]
        public IBHLPColumnHeader Header
        {
            get { return this.m_header; }
        }

        /// <summary>
        /// Gets the type of the column.
        /// </summary>
        /// <value>The type of the column.</value>
        [Browsable(false)]
        public virtual string ColumnType
        {
            get { return Resources.ColumnType; }
        }

        /// <summary>
        /// Gets or sets the top. (in specified units)
        /// </summary>
        /// <value>The top.</value>
        [Browsable(false)]
        public double Top { get; set; }

        /// <summary>
        /// Gets or sets the bottom. (in specified units)
        /// </summary>
        /// <value>The bottom.</value>
        [Browsable(false)]
        public double Bottom
        {
            get; set;
        }

        /// <summary>
        /// Gets the warnings.
        /// </summary>
        /// <value>The warnings.</value>
        [Browsable(false)]
        public List<string> Warnings
        {
            get { return this.m_warnings; }
        }

        /// <summary>
        /// Gets the errors.
        /// </summary>
        /// <value>The errors.</value>
        [Browsable(false)]
        public List<string> Errors
        {
            get { return this.m_errors; }
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>The font.</value>
        [Browsable(false)]
        public virtual Font Font
        {
            get
            {
                return this.m_displayFont.BaseFont;
            }
            set
            {
                // Wraps the font in a new FriendlyFont, so a DisplayFont object handed out earlier
                // no longer reflects this column.
                this.m_displayFont = new FriendlyFont(value);
            }
        }

        /// <summary>
        /// Gets or sets the text font.
        /// </summary>
        /// <value>The text font.</value>
        [Category("Settings"),
        PropertyOrder(10),
        DisplayName("Font"),
        Description("The font used to display text in this column.")]
        public virtual FriendlyFont DisplayFont
        {
            get
            {
                return this.m_displayFont;
            }
            set
            {
                this.m_displayFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        /// <value>The color of the text.</value>
        [Category("Settings"),
        PropertyOrder(20),
        DisplayName("Text color"),
        Description("The color of the text in this column.")]
        public virtual Color FontColor
        {
            get
            {
                return this.m_fontColor;
            }
            set
            {
                this.m_fontColor = value;
            }
        }

        /// <summary>
        /// Gets the top height.
        /// </summary>
        [Browsable(false)]
        public virtual int TopHeight
        {
            get
            {
                // Columns draw nothing above their body by default; subclasses override this when
                // DrawTop paints something.
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the width of this column.
        /// </summary>
        /// <value>The width.</value>
        [Category("Column"),
        DisplayName("Width"),
        Description("The width of the column"),
        TypeConverter(typeof(IntegerTypeConverter))]
        public int Width
        {
            get
            {
                return this.m_width;
            }

            set
            {
                // Values below MinimumSize are raised to it rather than rejected, e.g. 10 becomes
                // 40, so no column can be narrower than 40.
                if (value < MinimumSize)
                {
                    this.m_width = MinimumSize;
                }
                else
                {
                    this.m_width = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of this column.
        /// </summary>
        /// <value>The color of the column.</value>
        [Category("Column"),
        DisplayName("Column color"),
        Description("The background color of the column")]
        public Color ColumnColor
        {
            get
            {
                return this.m_columnColor;
            }

            set
            {
                this.m_columnColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this column is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        [Category("Column"),
        DisplayName("Visible"),
        Description("Whether or not this column should be shown"),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool Visible
        {
            get
            {
                return this.m_visible;
            }
            
            set
            {
                this.m_visible = value;
            }
        }

        /// <summary>
        /// Draws the top of the column.
        /// </summary>
        /// <param name="g">The graphics.</param>
        /// <param name="boundary">The boundary.</param>
        public virtual void DrawTop(Graphics g, RectangleF boundary)
        {
        }

        /// <summary>
        /// Draws the column.
        /// </summary>
        /// <param name="g">The graphics.</param>
        /// <param name="boundary">The boundary.</param>
        public abstract void Draw(Graphics g, RectangleF boundary);

        /// <summary>
        /// Fills the data.
        /// </summary>
        /// <param name="stationId">The station id.</param>
        public abstract void FillData(int stationId);

        /// <summary>
        /// Clears the entities.
        /// </summary>
        public abstract void ClearEntities();

        /// <summary>
        /// Automaps the entites.
        /// </summary>
        public virtual void AutoMapEntities()
        {
        }

        /// <summary>
        /// Updates the top and bottom.
        /// </summary>
        public abstract void UpdateTopAndBottom();

        /// <summary>
        /// Gets the measured depth this column is based on
        /// </summary>
        /// <value>The measured depth.</value>
        [Browsable(false)]
        public IMeasuredDepth ParentDepth
        {
            get; 
            set;
        }

        /// <summary>
        /// Converts this column to an xml element.
        /// </summary>
        public abstract XElement ToXElement();

        /// <summary>
        /// Gets the settings.
        /// </summary>
        public virtual List<XElement> SettingsXElements()
        {
            return new List<XElement>();
        }

        /// <summary>
        /// Adds the setting.
        /// </summary>
        /// <param name="settingCollection">The setting collection.</param>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="settingValue">The setting value.</param>
        public void AddSetting(List<XElement> settingCollection, string settingName, object settingValue)
        {
            // Settings are written as a flat run of Item elements, name then value, so a reader
            // must take them in pairs and the order of the two adds must not change.
            settingCollection.Add(new XElement("Item", settingName));
            settingCollection.Add(new XElement("Item", settingValue));
        }

        /// <summary>
        /// Adds the setting.
        /// </summary>
        /// <param name="settingCollection">The setting collection.</param>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="settingValue">The setting value.</param>
        public void AddSetting(List<XElement> settingCollection, string settingName, Color settingValue)
        {
            settingCollection.Add(new XElement("Item", settingName));
            // Colors are stored as their ARGB integer so they can be rebuilt exactly with
            // Color.FromArgb.
            settingCollection.Add(new XElement("Item", settingValue.ToArgb()));
        }

        /// <summary>
        /// Adds the setting.
        /// </summary>
        /// <param name="settingCollection">The setting collection.</param>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="settingValue">The setting value.</param>
        public void AddSetting(List<XElement> settingCollection, string settingName, float settingValue)
        {
            settingCollection.Add(new XElement("Item", settingName));
            // Formatted with the en-US culture so the decimal separator is always a period,
            // whatever the user's regional settings, and the saved value reads back the same on
            // any machine.
            settingCollection.Add(new XElement("Item", settingValue.ToString(new CultureInfo("en-US"))));
        }

        /// <summary>
        /// Adds the setting.
        /// </summary>
        /// <param name="settingCollection">The setting collection.</param>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="settingValue">The setting value.</param>
        public void AddSetting(List<XElement> settingCollection, string settingName, double settingValue)
        {
            settingCollection.Add(new XElement("Item", settingName));
            // Same fixed en-US formatting as the float overload, e.g. 12.5 is written as "12.5",
            // never "12,5".
            settingCollection.Add(new XElement("Item", settingValue.ToString(new CultureInfo("en-US"))));
        }

        /// <summary>
        /// called when a the mouse move in the display area.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        public virtual bool MouseMove(MouseEventArgs e)
        {
            // Returns false to report that the column did not handle the event; subclasses return
            // true when they consume it.
            return false;
        }

        /// <summary>
        /// called when a mouse button is pressed in the display area.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        public virtual bool MouseDown(MouseEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// called when a mouse button is released in the display area.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        public virtual bool MouseUp(MouseEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Updates the well profile setting.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public virtual void UpdateWellProfileSettings(IWellProfileSettings settings)
        {
        }
    }
}

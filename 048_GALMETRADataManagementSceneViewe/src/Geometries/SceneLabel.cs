/*
 * Standalone text label placed in the view's layout, whose text becomes the current date whenever
 * SetDateTime is called. Each style value is kept in a field, and once LoadSettings has bound the
 * label's table from the view's external settings, each setter also writes its value to that
 * table. LoadSettings copies the stored table values into the fields and then applies any
 * LabelSettings passed in on top, so the caller's values are the last ones written. The Visible
 * entry in the table combines the Visible and Hidden flags.
 */
using System;
using System.ComponentModel;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Schemas.Constants;
using GALMETRA.V3D.Schemas.Geometry;
using System.Drawing;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using org.OpenMI.Backbone;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public class SceneLabel : SceneObject, ILayoutItem, IStyleSettings
    {
        #region Fields
        /// <summary>
        /// Table at /Style/StandaloneLabel/General; null until LoadSettings finds it, and while it
        /// is null the setters change only their fields.
        /// </summary>
        private PropertyTable m_labelProperties;
        /// <summary>
        /// Starts true, so the Visible entry in the table stays false until Hidden is set to false.
        /// </summary>
        private bool m_hidden = true;
        private bool m_visible = true;
        private string m_text = "";
        private int m_textSize = 1;
        private int m_outlineWidth = 2;
        private Color m_color = Color.Beige;
        private Color m_backgroundColor = Color.Black;
        private Color m_outlineColor = Color.Beige;
        private int m_layoutX = 1;
        private int m_layoutY = 1;
        /// <summary>
        /// Width and height used only while no table is bound; see LayoutWidth.
        /// </summary>
        private int m_layoutWidth = 1 * 10;
        private int m_layoutHeight = 1 * 10; 
        #endregion

        public SceneLabel()
        {
        }

        /// <summary>
        /// Nothing to fetch: the label's content comes from its settings and from SetDateTime.
        /// </summary>
        public override void RefreshGeometry()
        {
        }

        public override string GetSchema()
        {
            // One Label element with a Points sub-element and one style page, whose settings path
            // is the table LoadSettings reads.
            return GALMETRA.V3D.Schemas.Geometry.Geometry.CreateFirstElement("Label", ElementType.Label)
                .AddSub(SubElementType.Points, "Points")
                .AddStyleSettings("/Style/StandaloneLabel/General", "/Style/StandaloneLabel/General", PageType.Labels_General)
                .Result.ToString();
        }

        public override void SetDateTime(DateTime dateTime)
        {
            // Formats with the current culture's short date pattern and goes through Text, so a
            // bound table gets the new value too.
            Text = dateTime.ToShortDateString();
        }

        #region LabelSettings

        public LabelSettings GetSettings()
        {
            // Includes the layout location, but SetSettings does not apply HorizontalLocation or
            // VerticalLocation, so after a round trip LayoutX and LayoutY stay as loaded from the
            // table.
            return new LabelSettings
            {
                Text = Text,
                Visible = Visible,
                TextSize = Size,
                Color = Color,
                OutlineColor = OutlineColor,
                OutlineWidth = OutlineWidth,
                BackgroundColor = BackgroundColor,
                HorizontalLocation = LayoutX,
                VerticalLocation = LayoutY,
            };
        }

        public void LoadSettings(Guid viewId, LabelSettings settings)
        {
            ExternalSettings es = GALMETRA.V3D.Backbone.Services.ServiceManager.Services.SettingsService.Store.GetObject(Id).GetExternalSettings(viewId);
            if (es != null)
            {
                // The table is found by taking /Style and then indexing it by the full path; a
                // missing entry casts to null and the copy below is skipped.
                PropertyTable styleTable = es.Value.GetByPath("/Style");
                m_labelProperties = (PropertyTable) styleTable["/Style/StandaloneLabel/General"];
            if (m_labelProperties != null)
            {
                // Convert accepts other boxed types and turns null into false or 0, while the
                // direct casts below need exact boxed values and throw on null for value types.
                // The Visible entry holds the combined flag, so a label saved while hidden loads
                // with m_visible false.
                m_visible = Convert.ToBoolean(m_labelProperties[StringKey.Visible]);

                    m_text = (string) m_labelProperties[StringKey.Value];
                    m_textSize = Convert.ToInt32(m_labelProperties[StringKey.FontSize]);
                    m_outlineWidth = Convert.ToInt32(m_labelProperties[StringKey.OutlineThickness]);
                    m_color = (Color) m_labelProperties[StringKey.FontColor];
                    m_backgroundColor = (Color) m_labelProperties[StringKey.BackgroundColor];
                    m_outlineColor = (Color) m_labelProperties[StringKey.OutlineColor];
                    m_layoutX = (int) m_labelProperties[StringKey.X];
                    m_layoutY = (int) m_labelProperties[StringKey.Y];
                    m_layoutWidth = (int) m_labelProperties[StringKey.Width];
                    m_layoutHeight = (int) m_labelProperties[StringKey.Height];
                    // After the stored text is copied into m_text, it is kept as the stored
                    // value. A call to SetSettings with settings, or a set of Text, replaces it.
                    m_labelProperties[StringKey.Value] = m_text;
                }
            }

            // Applied after the table copy, so these values overwrite both fields and table.
            if (settings != null)
            {
                SetSettings(settings);
            }
        }

        private void SetSettings(LabelSettings settings)
        {
            if (settings != null)
            {
                Text = settings.Text;
                Visible = settings.Visible;
                Size = settings.TextSize;
                Color = settings.Color;
                OutlineColor = settings.OutlineColor;
                OutlineWidth = settings.OutlineWidth;
                BackgroundColor = settings.BackgroundColor;
            }
        }
        #endregion

        #region Members
        public override GeometryType GeometryType
        {
            get
            {
                return GeometryType.Label;
            }
        }

        [Browsable(true)]
        public override bool Visible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                if (m_labelProperties != null)
                {
                    // Example: Visible true with Hidden true writes false; only Visible true with
                    // Hidden false writes true. The field keeps the value that was passed in.
                    m_labelProperties[StringKey.Visible] = m_visible && !m_hidden;
                }
            }
        }

        [Browsable(false)]
        public string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                m_text = value;
                if (m_labelProperties != null)
                {
                    m_labelProperties[StringKey.Value] = value;
                }
            }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Text size")]
        public int Size
        {
            get
            {
                return m_textSize;
            }
            set
            {
                m_textSize = value;
                if (m_labelProperties != null)
                {
                    m_labelProperties[StringKey.FontSize] = value;
                }
            }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Border width")]
        [Description("The width of the border around the edge of the legend.")]
        public int OutlineWidth
        {
            get
            {
                return m_outlineWidth;
            }
            set
            {
                m_outlineWidth = value;
                if (m_labelProperties != null)
                {
                    m_labelProperties[StringKey.OutlineThickness] = value;
                }
            }
        }

        [DisplayName("Text color")]
        public Color Color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
                if (m_labelProperties != null)
                {
                    m_labelProperties[StringKey.FontColor] = value;
                }
            }
        }

        [DisplayName("Background color")]
        public Color BackgroundColor
        {
            get
            {
                return m_backgroundColor;
            }
            set
            {
                m_backgroundColor = value;
                if (m_labelProperties != null)
                {
                    m_labelProperties[StringKey.BackgroundColor] = value;
                }
            }
        }

        [DisplayName("Border color")]
        [Description("The color of the border around the edge of the legend.")]
        public Color OutlineColor
        {
            get
            {
                return m_outlineColor;
            }
            set
            {
                m_outlineColor = value;
                if (m_labelProperties != null)
                {
                    m_labelProperties[StringKey.OutlineColor] = value;
                }
            }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Horizontal location")]
        [Description("The relative horizontal location of the legend. 0 is the far left, 100 is the far right.")]
        public int LayoutX
        {
            get
            {
                return m_layoutX;
            }
            set
            {
                // Stored as given, with no range check.
                m_layoutX = value;
                if (m_labelProperties != null)
                {
                    m_labelProperties[StringKey.X] = value;
                }
            }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Vertical location")]
        [Description("The relative vertical location of the legend. 0 is top-most, 100 is the bottom-most.")]
        public int LayoutY
        {
            get
            {
                return m_layoutY;
            }
            set
            {
                m_layoutY = value;
                if (m_labelProperties != null)
                {
                    m_labelProperties[StringKey.Y] = value;
                }
            }
        }
        [Browsable(false)]
        public int LayoutWidth
        {
            get
            {
                if (m_labelProperties != null)
                {
                    // With a table bound, the width comes only from the table; m_layoutWidth is
                    // not updated.
                    return (int)m_labelProperties[StringKey.Width];
                }
                return m_layoutWidth;
            }
        }

        [Browsable(false)]
        public int LayoutHeight
        {
            get
            {
                if (m_labelProperties != null)
                {
                    return (int)m_labelProperties[StringKey.Height];
                }
                return m_layoutHeight;
            }
        }
         
        [Browsable(false)]
        public bool IgnoreDuringLayout
        {
            get
            {
                // Depends on Visible alone; Hidden does not affect it.
                return !Visible;
            }
        }

        [Browsable(false)]
        public Anchor Anchor
        {
            get
            {
                // Always TopRight, with no setter.
                return Anchor.TopRight;
            }

        }

        [Browsable(false)]
        public bool Hidden
        {
            get { return m_hidden; }
            set
            {
                m_hidden = value;
                if (m_labelProperties != null)
                {
                    // Writes the same combined value as the Visible setter, so changing either
                    // flag updates the table entry.
                    m_labelProperties[StringKey.Visible] = m_visible && !m_hidden;
                }
            }
        }
        #endregion
    }
}

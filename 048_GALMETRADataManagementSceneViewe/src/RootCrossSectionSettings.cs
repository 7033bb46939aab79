/*
 * Holds scene-wide cross-section settings: the interpretation type, the station and interpretation
 * legends, and the label visibility, size and color. These are shown in a property grid through
 * display-name, category and converter attributes. Most legend properties pass straight through to
 * two Legend objects, and station-legend visibility passes through to a RootStationGroupSettings.
 * None of these objects is created here, so each must be assigned before the properties that use
 * it are read or written. The label setters store their value and push it to every geometry in
 * CrossSections. XML serialization writes only LabelsColorXml, ShowLegend, InterpretationType,
 * LabelsVisible and LabelsSize; every other public property is XmlIgnore.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.SceneViewerModule.Geometries;
using GALMETRA.V3D.Interface;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    [Serializable]
    public class RootCrossSectionSettings : ILegendShower, IZalnevexInterpretation
    {
        /// <summary>
        /// The station legend edited by the "Legend - Stations" properties; it stays null until
        /// StationLegend is assigned.
        /// </summary>
        private Legend m_stationLegend;

        [Browsable(false)]
        public string LabelsColorXml
        {
            // The label color as an HTML color string, which is the form XmlSerializer stores
            // because LabelsColor is XmlIgnore. Setting this does not push the color to the cross
            // sections.
            get { return m_labelsColorXml; }
            set { m_labelsColorXml = value; }
        }

        /// <summary>
        /// Holds the station legend's visibility flag, which StationLegendVisible reads and writes.
        /// </summary>
        private RootStationGroupSettings m_stationLegendShower;

        /// <summary>
        /// The user's switch for the interpretation legend. ShowLegend additionally requires at
        /// least one cross section to be showing interpretations.
        /// </summary>
        private bool m_showInterpretationLegend = true;
        private Legend m_interpretationLegend;

        InterpretationType m_interpretationType = InterpretationType.Geology;
        List<CrossSectionGeometry> m_crossSections = new List<CrossSectionGeometry>();

        /// <summary>
        /// Default label size; LabelsSize keeps it within 1..25.
        /// </summary>
        private float m_labelSize = 10;
        /// <summary>
        /// Starts from the scene's default label color, stored as an HTML string.
        /// </summary>
        private string m_labelsColorXml = ColorTranslator.ToHtml(CrossSectionSceneSettings.DefaultLabelColor);
        private bool m_labelsVisible = true;

        public RootCrossSectionSettings()
        {
            this.InterpretationType = InterpretationType.Geology;
        }

        #region INTERPERPRETATION PROPERTIES
        /// <summary>
        /// The geometries that the label setters update. Assigning a new list does not reapply the
        /// current label settings to its members.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public List<CrossSectionGeometry> CrossSections
        {
            get { return m_crossSections; }
            set { m_crossSections = value; }
        }

        [Browsable(false)]
        public bool ShowLegend
        {
            // True only when the switch is on and at least one cross section is both visible and
            // showing its interpretations. A null or empty list gives false. Example: switch on,
            // two sections, the first hidden and the second visible with interpretations shown,
            // gives true.
            get
            {
                if (m_showInterpretationLegend == false)
                    return false;
                if (m_crossSections == null || m_crossSections.Count == 0)
                    return false;
                foreach (var cs in m_crossSections)
                {
                    if (cs.Visible && cs.InterpretationsVisible)
                        return true;
                }
                return false;
            }
            set
            {
                // Only the switch is stored, so reading ShowLegend right after setting it to true
                // can still return false.
                m_showInterpretationLegend = value;
            }
        }
        #endregion

        #region Show Legend Properties
        [XmlIgnore]
        [Browsable(false)]
        public RootStationGroupSettings StationLegendShower
        {
            get
            {
                return this.m_stationLegendShower;
            }
            set
            {
                this.m_stationLegendShower = value;
            }
        }
        #endregion Show Legend Properties

        #region Legend Properties

        [XmlIgnore]
        [Browsable(false)]
        public Legend StationLegend
        {
            get
            {
                return m_stationLegend;
            }
            set
            {
                m_stationLegend = value;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Legend InterpretationLegend
        {
            get
            {
                return m_interpretationLegend;
            }
            set
            {
                m_interpretationLegend = value;
            }
        }



        #region Interpretation Options
        [DisplayName("Interpretation Type")]
        [Category("\tInterpretations")]
        [Description("The interpretation type of cross sections to view.")]
        public InterpretationType InterpretationType
        {
            get
            {
                return m_interpretationType;
            }
            set
            {
                m_interpretationType = value;
            }
        }
        #endregion

        #region Legend Options
        [DisplayName("Visible")]
        [Category("Legend - Stations")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [XmlIgnore]
        public bool StationLegendVisible
        {
            // Requires StationLegendShower to be assigned first; this property has no storage of
            // its own.
            get { return m_stationLegendShower.ShowLegend; }
            set { m_stationLegendShower.ShowLegend = value; }
        }

        [DisplayName("Title")]
        [Category("Legend - Stations")]
        [XmlIgnore]
        public string Title
        {
            // This and the following "Legend - Stations" properties read and write m_stationLegend
            // directly, so StationLegend must be assigned before any of them is used.
            get { return m_stationLegend.Title; }
            set { m_stationLegend.Title = value; }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Title size")]
        [Category("Legend - Stations")]
        [XmlIgnore]
        public int TitleFontSize
        {
            get { return m_stationLegend.TitleSize; }
            set { m_stationLegend.TitleSize = value; }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Entry size")]
        [Category("Legend - Stations")]
        [XmlIgnore]
        public int EntryFontSize
        {
            get { return m_stationLegend.EntrySize; }
            set { m_stationLegend.EntrySize = value; }
        }

        [DisplayName("Title color")]
        [Category("Legend - Stations")]
        [XmlIgnore]
        public Color TitleFontColor
        {
            get { return m_stationLegend.TitleColor; }
            set { m_stationLegend.TitleColor = value; }
        }

        [DisplayName("Entry color")]
        [Category("Legend - Stations")]
        [XmlIgnore]
        public Color EntryFontColor
        {
            get { return m_stationLegend.EntryColor; }
            set { m_stationLegend.EntryColor = value; }
        }

        [DisplayName("Background color")]
        [Category("Legend - Stations")]
        [XmlIgnore]
        public Color BackgroundColor
        {
            get { return m_stationLegend.BackgroundColor; }
            set { m_stationLegend.BackgroundColor = value; }
        }

        [DisplayName("Border color")]
        [Category("Legend - Stations")]
        [Description("The color of the border around the edge of the legend.")]
        [XmlIgnore]
        public Color OutlineColor
        {
            get { return m_stationLegend.OutlineColor; }
            set { m_stationLegend.OutlineColor = value; }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Border width")]
        [Category("Legend - Stations")]
        [Description("The width of the border around the edge of the legend. The value can range from 0 to 10.")]
        [XmlIgnore]
        public int OutlineWidth
        {
            // The value is handed to the legend as given; no range check is made here.
            get { return m_stationLegend.OutlineWidth; }
            set { m_stationLegend.OutlineWidth = value; }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Horizontal location")]
        [Category("Legend - Stations")]
        [Description("The relative horizontal location of the legend. 0 is the far left, 100 is the far right.")]
        [XmlIgnore]
        public int HorizontalLegend
        {
            // Passed through unchanged, as a relative position between 0 and 100.
            get { return m_stationLegend.HorizontalLocation; }
            set { m_stationLegend.HorizontalLocation = value; }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Vertical location")]
        [Category("Legend - Stations")]
        [Description("The relative vertical location of the legend. 0 is top-most, 100 is the bottom-most.")]
        [XmlIgnore]
        public int VerticalLegend
        {
            get { return m_stationLegend.VerticalLocation; }
            set { m_stationLegend.VerticalLocation = value; }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [Category("Legend - Stations")]
        [DisplayName("Columns")]
        [Description("The number of columns to show on the legend.")]
        [XmlIgnore]
        public int LegendColumns
        {
            get { return m_stationLegend.Columns; }
            set
            {
                // Clamps the column count to 1..10: 0 becomes 1, 12 becomes 10, and 4 is kept.
                if (value < 1)
                {
                    m_stationLegend.Columns = 1;
                }
                else if (value > 10)
                {
                    m_stationLegend.Columns = 10;
                }
                else
                {
                    m_stationLegend.Columns = value;
                }
            }
        }
        #endregion Legend Properties


        [DisplayName("Visible")]
        [Category("Legend - Cross Sections")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [XmlIgnore]
        public bool InterpretationLegendVisible
        {
            // Returns the raw switch, unlike ShowLegend, which also checks the cross sections;
            // both properties share the same field.
            get { return this.m_showInterpretationLegend; }
            set { m_showInterpretationLegend = value; }
        }

        [DisplayName("Title")]
        [Category("Legend - Cross Sections")]
        [XmlIgnore]
        public string InterpretationTitle
        {
            // This and the following "Legend - Cross Sections" properties go through
            // m_interpretationLegend, so InterpretationLegend must be assigned first.
            get { return m_interpretationLegend.Title; }
            set { m_interpretationLegend.Title = value; }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Title size")]
        [Category("Legend - Cross Sections")]
        [XmlIgnore]
        public int InterpretationTitleFontSize
        {
            get { return m_interpretationLegend.TitleSize; }
            set { m_interpretationLegend.TitleSize = value; }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Entry size")]
        [Category("Legend - Cross Sections")]
        [XmlIgnore]
        public int InterpretationEntryFontSize
        {
            get { return m_interpretationLegend.EntrySize; }
            set { m_interpretationLegend.EntrySize = value; }
        }

        [DisplayName("Title color")]
        [Category("Legend - Cross Sections")]
        [XmlIgnore]
        public Color InterpretationTitleFontColor
        {
            get { return m_interpretationLegend.TitleColor; }
            set { m_interpretationLegend.TitleColor = value; }
        }

        [DisplayName("Entry color")]
        [Category("Legend - Cross Sections")]
        [XmlIgnore]
        public Color InterpretationEntryFontColor
        {
            get { return m_interpretationLegend.EntryColor; }
            set { m_interpretationLegend.EntryColor = value; }
        }

        [DisplayName("Background color")]
        [Category("Legend - Cross Sections")]
        [XmlIgnore]
        public Color InterpretationBackgroundColor
        {
            get { return m_interpretationLegend.BackgroundColor; }
            set { m_interpretationLegend.BackgroundColor = value; }
        }

        [DisplayName("Border color")]
        [Category("Legend - Cross Sections")]
        [Description("The color of the border around the edge of the legend.")]
        [XmlIgnore]
        public Color InterpretationOutlineColor
        {
            get { return m_interpretationLegend.OutlineColor; }
            set { m_interpretationLegend.OutlineColor = value; }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Border width")]
        [Category("Legend - Cross Sections")]
        [Description("The width of the border around the edge of the legend.")]
        [XmlIgnore]
        public int InterpretationOutlineWidth
        {
            get { return m_interpretationLegend.OutlineWidth; }
            set { m_interpretationLegend.OutlineWidth = value; }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Horizontal location")]
        [Category("Legend - Cross Sections")]
        [Description("The relative horizontal location of the legend. 0 is the far left, 100 is the far right.")]
        [XmlIgnore]
        public int InterpretationHorizontalLegend
        {
            get { return m_interpretationLegend.HorizontalLocation; }
            set { m_interpretationLegend.HorizontalLocation = value; }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Vertical location")]
        [Category("Legend - Cross Sections")]
        [Description("The relative vertical location of the legend. 0 is top-most, 100 is the bottom-most.")]
        [XmlIgnore]
        public int InterpretationVerticalLegend
        {
            get { return m_interpretationLegend.VerticalLocation; }
            set { m_interpretationLegend.VerticalLocation = value; }
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [Category("Legend - Cross Sections")]
        [DisplayName("Columns")]
        [Description("The number of columns to show on the legend.")]
        [XmlIgnore]
        public int InterpretationLegendColumns
        {
            get { return m_interpretationLegend.Columns; }
            set
            {
                // Uses the same 1..10 clamp as the station legend's column count.
                if (value < 1)
                {
                    m_interpretationLegend.Columns = 1;
                }
                else if (value > 10)
                {
                    m_interpretationLegend.Columns = 10;
                }
                else
                {
                    m_interpretationLegend.Columns = value;
                }
            }
        }
        #endregion

        [Browsable(false)]
        [XmlIgnore]
        public string CurrentInterpretationType
        {
            get
            {
                // Gives the current type as text, and any value not listed falls back to
                // "Geology". The setter does nothing, so this text always follows
                // InterpretationType.
                switch (m_interpretationType)
                {
                    case InterpretationType.Geology:
                        return "Geology";
                    case InterpretationType.Hydrogeology:
                        return "Hydrogeology";
                    case InterpretationType.Model:
                        return "Model";
                    default:
                        return "Geology";
                }
            }
            set
            {
            }
        }

        #region location
        [Category("Labels")]
        [Browsable(true)]
        [DisplayName("Visible")]
        [ReadOnly(false)]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [Description("Change the label visibility for all cross sections in the scene.")]
        public bool LabelsVisible
        {
            get { return m_labelsVisible; }
            set
            {
                // The value is stored and applied to each cross section in the current list.
                // Sections added later do not receive it from here.
                m_labelsVisible = value;

                foreach (var cs in this.CrossSections)
                {
                    cs.LabelsVisible = value;
                }

            }
        }

        [Category("Labels")]
        [Browsable(true)]
        [DisplayName("Size")]
        [ReadOnly(false)]
        [TypeConverter(typeof(SingleTypeConverter))]
        [Description("Change the label size for all cross sections in the scene.")]
        public float LabelsSize
        {
            get { return m_labelSize; }
            set
            {
                // Clamps before storing: 0 or a negative value becomes 1, 30 becomes 25, and 12.5
                // is kept. The clamped size, not the raw value, is what each cross section
                // receives.
                if (value <= 0.0f)
                    m_labelSize = 1.0f;
                else if (value > 25.0f)
                    m_labelSize = 25.0f;
                else
                    m_labelSize = value;

                foreach (var cs in this.CrossSections)
                {
                    cs.LabelsSize = m_labelSize;
                }

            }
        }

        [Category("Labels")]
        [Browsable(true)]
        [DisplayName("Color")]
        [ReadOnly(false)]
        [Description("Change the label color for all cross sections in the scene.")]
        [XmlIgnore]
        public Color LabelsColor
        {
            // Rebuilt from the stored HTML string on each read. HTML color strings carry no alpha,
            // so semi-transparent red (alpha 128) reads back as opaque red, while the cross
            // sections still receive the original value.
            get { return System.Drawing.ColorTranslator.FromHtml(this.m_labelsColorXml); }
            set
            {
                m_labelsColorXml = System.Drawing.ColorTranslator.ToHtml(value);

                foreach (var cs in this.CrossSections)
                {
                    cs.LabelsColor = value;
                }
            }
        }

        #endregion

    }
}

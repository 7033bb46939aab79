/*
 * Holds the legend settings for station groups and cross sections, shows them in a property grid
 * and forwards each value to an attached Legend object. Most appearance properties read and write
 * that Legend directly, so Legend must be assigned before they are used. The visibility flag is
 * kept in this class, so a value set before a legend exists is applied when one is attached.
 * ShowLegend combines that flag with the visibility of the held geometries. The location and
 * column setters clamp their input to fixed ranges.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using GALMETRA.DataManagement.SceneViewerModule.Geometries;
using System.ComponentModel;
namespace GALMETRA.DataManagement.SceneViewerModule
{
    [Serializable]
    public class RootStationGroupSettings : ILegendShower
    {
        /// <summary>
        /// Shared legend that all appearance properties below forward to; it stays null until the
        /// Legend property is assigned.
        /// </summary>
        Legend m_legend;

        /// <summary>
        /// Local copy of the legend visibility, defaulting to shown, so the flag exists even while
        /// m_legend is null.
        /// </summary>
        bool m_showLegend = true;
        [Browsable(false)]
        public bool ShowLegend
        {
            // Returns true only when LegendVisible is set and at least one station group is
            // visible, or a cross section is both visible and has its stations visible; empty or
            // null lists count as nothing visible.
            get
            {
                if (!LegendVisible)
                    return false;
                if (m_stationGroups != null)
                {
                    foreach (StationGroupGeometry stationGroupGeometry in m_stationGroups)
                    {
                        if (stationGroupGeometry.Visible)
                            return true;
                    }
                }
                if (m_crossSections != null)
                {
                    foreach (CrossSectionGeometry crossSectionGeometry in m_crossSections)
                    {
                        if (crossSectionGeometry.Visible && crossSectionGeometry.StationsVisible)
                            return true;
                    }
                }
                return false;
            }
            // Only the stored flag changes, so reading ShowLegend after setting it true can still
            // return false when no geometry is visible.
            set
            {
                LegendVisible = value;
            }
        }

        List<CrossSectionGeometry> m_crossSections = new List<CrossSectionGeometry>();

        /// <summary>
        /// XmlIgnore keeps these geometry lists out of XML serialization, and Browsable(false)
        /// hides them from the property grid.
        /// </summary>
        [XmlIgnore,Browsable(false)]
        public List<CrossSectionGeometry> CrossSections { get { return m_crossSections; } set { m_crossSections = value; } }

        List<StationGroupGeometry> m_stationGroups = new List<StationGroupGeometry>();

        [XmlIgnore, Browsable(false)]
        public List<StationGroupGeometry> StationGroup { get { return m_stationGroups; } set { m_stationGroups = value; } }

        #region Legend Appearance
        /// <summary>
        /// Assigning a legend pushes the stored visibility onto it, so the new legend matches
        /// LegendVisible; the value must be non-null because its Visible is written at once.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Legend Legend { get { return m_legend; } set { m_legend = value; m_legend.Visible = m_showLegend; } }


        [XmlIgnore, DisplayName("Visible"), Category("Legend"), Description("Whether or no the station groups lithology should be shown in the legend."), TypeConverter(typeof(YesNoTypeConverter))]
        public bool LegendVisible
        {
            get { return m_showLegend; }
            // Updates the flag first, then mirrors it onto the legend when one is attached, so the
            // flag stays correct before a legend exists.
            set
            {
                m_showLegend = value;
                if (m_legend != null)
                {
                    m_legend.Visible = value;
                }
            }
        }

        /// <summary>
        /// This and the following appearance properties dereference m_legend without a check, so
        /// reading or writing them before Legend is assigned throws.
        /// </summary>
        [XmlIgnore, DisplayName("Title"), Category("Legend"), Description("The title that appears at the top of the legend.")]
        public string Title { get { return m_legend.Title; } set { m_legend.Title = value; } }

        [XmlIgnore, TypeConverter(typeof(IntegerTypeConverter)), DisplayName("Title size"), Category("Legend"), Description("The size of the title at the top of the legend.")]
        public int TitleFontSize { get { return m_legend.TitleSize; } set { m_legend.TitleSize = value; } }

        [XmlIgnore, TypeConverter(typeof(IntegerTypeConverter)), DisplayName("Entry size"), Category("Legend"), Description("The size of the labels that appear in the legend.")]
        public int EntryFontSize { get { return m_legend.EntrySize; } set { m_legend.EntrySize = value; } }

        [XmlIgnore, DisplayName("Title color"), Category("Legend"), Description("The color of the title at the top of the legend.")]
        public Color TitleFontColor { get { return m_legend.TitleColor; } set { m_legend.TitleColor = value; } }

        [XmlIgnore, DisplayName("Entry color"), Description("The color of the labels that appear in the legend.")]
        [Category("Legend")]
        public Color EntryFontColor { get { return m_legend.EntryColor; } set { m_legend.EntryColor = value; } }

        [XmlIgnore, DisplayName("Background color"), Description("The color of background.")]
        [Category("Legend")]
        public Color BackgroundColor { get { return m_legend.BackgroundColor; } set { m_legend.BackgroundColor = value; } }

        [XmlIgnore, DisplayName("Border color"), Category("Legend"), Description("The color of the border around the edge of the legend.")]
        public Color OutlineColor { get { return m_legend.OutlineColor; } set { m_legend.OutlineColor = value; } }

        [XmlIgnore, TypeConverter(typeof(IntegerTypeConverter)), DisplayName("Border width"), Category("Legend"), Description("The width of the border around the edge of the legend. The value can range from 0 to 10.")]
        public int OutlineWidth { get { return m_legend.OutlineWidth; } set { m_legend.OutlineWidth = value; } }

        [XmlIgnore, TypeConverter(typeof(IntegerTypeConverter)), DisplayName("Horizontal location"), Category("Legend"), Description("The relative horizontal location of the legend of the left boundary of the legend. 0 is the far left, 100 is the far right.")]
        public int HorizontalLegend
        {
            get { return m_legend.HorizontalLocation; }
            // The raw value is written first and then clamped on the legend into 0..100; for
            // example 150 ends as 100 and -5 ends as 0.
            set
            {
                m_legend.HorizontalLocation = value;
                if (m_legend.HorizontalLocation < 0)
                    m_legend.HorizontalLocation = 0;
                if (m_legend.HorizontalLocation > 100)
                    m_legend.HorizontalLocation = 100;
            }
        }

        [XmlIgnore, TypeConverter(typeof(IntegerTypeConverter)), DisplayName("Vertical location"), Category("Legend"), Description("The relative vertical location of the legend top boundary of the legend. 0 is top-most, 100 is the bottom-most.")]
        public int VerticalLegend
        {
            get { return m_legend.VerticalLocation; }
            set
            {
                // Same clamping as the horizontal location: a value below 0 becomes 0 and a value
                // above 100 becomes 100.
                m_legend.VerticalLocation = value;
                if (m_legend.VerticalLocation < 0)
                    m_legend.VerticalLocation = 0;
                if (m_legend.VerticalLocation > 100)
                    m_legend.VerticalLocation = 100;
            }
        }

        [XmlIgnore, TypeConverter(typeof(IntegerTypeConverter)), Category("Legend"), DisplayName("Columns"), Description("The number of columns to show on the legend.")]
        public int LegendColumns
        {
            get { return m_legend.Columns; }
            // Unlike the location setters, this clamps before writing, so the legend only ever
            // receives 1..10; for example 0 becomes 1 and 12 becomes 10.
            set
            {
                if (value < 1)
                    m_legend.Columns = 1;
                else
                if (value > 10)
                    m_legend.Columns = 10;
                else
                    m_legend.Columns = value;
            }
        }
        #endregion
    }
}

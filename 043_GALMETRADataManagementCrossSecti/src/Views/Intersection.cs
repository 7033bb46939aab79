/*
 * Places a labelled crossing on a cross section using its inherited Target point, where X is the
 * distance along the section and Y is the elevation. The line properties set how the connecting
 * line appears in a property grid. GetIntervals returns the stored well intervals as interface
 * references.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using GALMETRA.DataManagement.CrossSectionViewer.Services;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    public class Intersection : CrossSectionLabel, IIntersection
    {
        [Browsable( false )]
        public ICrossSection CrossSection { get; set; }

        /// <summary>
        /// Starts as an empty list. The setter is private, so outside code adds to this list rather
        /// than replacing it.
        /// </summary>
        public List<WellInterval> Intervals { get; private set; } = new List<WellInterval>();

        [Browsable( false )]
        public float DistanceAlongCrossSection
        {
            get { return Target.X; }
            // PointF is a value type, so a new point is built that keeps the current elevation.
            // Elevation does the same for X.
            set { Target = new PointF( value, Target.Y ); }
        }

        [Category( "Symbol" )]
        [DisplayName( "Elevation" )]
        [Description( "The elevation to show the symbol at." )]
        public float Elevation
        {
            get { return Target.Y; }
            set { Target = new PointF( Target.X, value ); }
        }

        #region Line Properties
        /// <summary>
        /// Show Line
        /// </summary>
        [Category( "Line" ), DisplayName( "Show connecting line" ),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowLine { get; set; }

        /// <summary>
        /// Line Style
        /// </summary>
        [Category( "Line" ), DisplayName( "Style" )]
        public DashStyle LineStyle { get; set; } = DashStyle.Dash;

        /// <summary>
        /// Line Color
        /// </summary>
        [Category( "Line" ), DisplayName( "Color" )]
        public Color LineColor { get; set; } = Color.DarkGray;

        float m_thickness = 1;

        /// <summary>
        /// Line thickness
        /// </summary>
        [Category( "Line" ), DisplayName( "Thickness" )]
        public float LineThickness
        {
            get { return m_thickness; }
            set
            {
                // Values below zero become 0.1 and values above 20 become 20. For example, -3
                // gives 0.1, 25 gives 20, and 0 stays 0.
                m_thickness = value;
                if( m_thickness < 0 )
                    m_thickness = 0.1f;
                if (m_thickness > 20)
                    m_thickness = 20;
            }
        }
        #endregion

        public void CopySettingsFrom(IIntersection source)
        {
            ShowLine = source.ShowLine;
            LineColor = source.LineColor;
            LineStyle = source.LineStyle;
            // This goes through the setter, so the copied thickness is clamped by the same rules.
            LineThickness = source.LineThickness;
            CopySettings( source );
        }

        /// <summary>
        /// The crossing's intervals are cut from the other section's active interpretation, whatever the type asked.
        /// </summary>
        public List<IWellInterval> GetIntervals(InterpretationType interpretationType)
        {
            // ConvertAll builds a new list on each call, so changing the result leaves Intervals
            // as it is, though the interval objects are shared.
            return Intervals.ConvertAll(i => (IWellInterval)i);
        }
    }
}

/*
 * Adds a vertical title location to the shared axis properties, showing the Axis StringAlignment
 * as Top, Center or Bottom.
 */
using System.ComponentModel;
using System.Drawing;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views.ProjectSettings
{
    /// <summary>
    /// wraps the <see cref="Axis"/> as a Z-Axis type, to be used by <see cref="PropertyGrid"/>
    /// </summary>
    class ZAxisWrapper : AxisWrapper
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ZAxisWrapper(Axis source) : base(source)
        {
        }

        [Category("Title")]
        [DisplayName("Location")]
        public Location TitleLocation
        {
            get
            {
                // Near reads as Top, Far as Bottom and the remaining Center as Center. The setter
                // writes the inverse, so round trips keep the stored value.
                if (m_source.TitleLocation == StringAlignment.Near)
                    return Location.Top;
                if (m_source.TitleLocation == StringAlignment.Far)
                    return Location.Bottom;
                return Location.Center;
            }
            set
            {
                if (value == Location.Top)
                    m_source.TitleLocation = StringAlignment.Near;
                else if (value == Location.Bottom)
                    m_source.TitleLocation = StringAlignment.Far;
                else
                    m_source.TitleLocation = StringAlignment.Center;
            }
        }

        /// <summary>
        /// Vertical title locations.
        /// </summary>
        public enum Location
        {
            /// <summary>
            /// The grid lists these names in place of StringAlignment values; Top and Bottom stand
            /// for Near and Far.
            /// </summary>
            Top,
            Center,
            Bottom
        }
    }
}

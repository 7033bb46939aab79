/*
 * Adds a horizontal title location to the shared axis properties, showing the Axis StringAlignment
 * as Left, Center or Right.
 */
using System.ComponentModel;
using System.Drawing;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views.ProjectSettings
{
    /// <summary>
    /// wraps the <see cref="Axis"/> as a X-Axis type, to be used by <see cref="PropertyGrid"/>
    /// </summary>
    class XAxisWrapper : AxisWrapper
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public XAxisWrapper(Axis source) : base(source)
        {
        }

        [Category("Title")]
        [DisplayName("Location")]
        public Location TitleLocation
        {
            get
            {
                // Near reads as Left, Far as Right and the remaining Center as Center. The setter
                // writes the inverse, so round trips keep the stored value.
                if (m_source.TitleLocation == StringAlignment.Near)
                    return Location.Left;
                if (m_source.TitleLocation == StringAlignment.Far)
                    return Location.Right;
                return Location.Center;
            }
            set
            {
                if (value ==  Location.Left)
                    m_source.TitleLocation = StringAlignment.Near;
                else if (value == Location.Right)
                    m_source.TitleLocation = StringAlignment.Far;
                else
                    m_source.TitleLocation = StringAlignment.Center;
            }
        }


        /// <summary>
        /// Horizontal title locations.
        /// </summary>        
        public enum Location
        {
            /// <summary>
            /// The grid lists these names in place of StringAlignment values; Left and Right stand
            /// for Near and Far.
            /// </summary>
            Left,
            Center,
            Right
        }
    }
}

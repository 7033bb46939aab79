/*
 * Represents the station group of a cross section as a scene object. It has the fixed caption
 * "Stations" and always reports the static station group geometry type. It keeps no visibility of
 * its own: visibility is read from and written to the parent cross-section geometry passed to the
 * constructor.
 */
using System.ComponentModel;
using GALMETRA.DataManagement.SceneViewerModule.Properties;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public class CrossSectionStationGeometry : SceneObject
    {
        #region Private Fields

        private CrossSectionGeometry m_crossSectionGeometry;

        #endregion

        #region Constructors

        public CrossSectionStationGeometry(CrossSectionGeometry parentGeometry)
        {
            this.Caption = "Stations";
            this.Description = this.Caption;
            this.m_crossSectionGeometry = parentGeometry;
        }

        #endregion

        #region Methods

        public override void RefreshGeometry()
        {

        }
        #endregion

        [Browsable(false)]
        public override GeometryType GeometryType
        {
            get
            {
                return GeometryType.StaticStationGroup;
            }
        }

        public override string GetSchema()
        {
            return string.Empty;
        }

        [Browsable(false)]
        public override bool Visible
        {
            get
            {
                // Visibility lives on the parent, so hiding this object and clearing the parent's
                // StationsVisible flag are one and the same state.
                return this.m_crossSectionGeometry.StationsVisible;
            }
            set
            {
                this.m_crossSectionGeometry.StationsVisible = value;
            }
        }
    }
}

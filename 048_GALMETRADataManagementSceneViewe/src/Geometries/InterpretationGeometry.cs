/*
 * Stands for the interpretation layer of a cross-section in the scene: it builds no geometry, has
 * an empty schema and passes its visibility through to the parent cross-section.
 */
using System;
using System.ComponentModel;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries {
    public class InterpretationGeometry : SceneObject {
        private CrossSectionGeometry m_crossSectionGeometry;

        /// <summary>
        /// Each instance gets a new id; the parent must not be null because Visible reads from it.
        /// </summary>
        public InterpretationGeometry(CrossSectionGeometry parentGeometry) {
            Id = Guid.NewGuid();
            Caption = "Interpretation";
            Description = Caption;
            m_crossSectionGeometry = parentGeometry;
        }

        #region Methods
        public override void RefreshGeometry() { }
        #endregion

        #region Properties
        [Browsable(false)]
        public override GeometryType GeometryType {
            get { return GeometryType.CrossSection; }
        }
        #endregion

        #region Utility

        public override string GetSchema() {
            return string.Empty;
        }
        #endregion
        /// <summary>
        /// Toggling here shows or hides the parent's interpretations, since the flag lives only on
        /// the cross-section.
        /// </summary>
        [Browsable(false)]
        public override bool Visible {
            get { return m_crossSectionGeometry.InterpretationsVisible; }
            set { m_crossSectionGeometry.InterpretationsVisible = value; }
        }
    }
}

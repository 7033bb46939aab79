/*
 * Serves as the base for file-backed geometries whose height can come from a draped surface, the
 * source file, a typed constant, or stored bottom-of-scene and top-of-scene values. The chosen
 * source is kept in m_elevationSource. The public ElevationSource falls back to the source file or
 * to a constant when a surface is requested but none is set. SurfaceElevation is the text the
 * property grid shows and edits through ElevationEditor, and typing a number switches the source
 * to constant. ApplyElevation dispatches to the three abstract Apply methods that derived classes
 * implement.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using GALMETRA.DataManagement.SceneViewerModule.Properties;
using GALMETRA.V3D.Interface;
using ISurface = GALMETRA.V3D.Interface.ISurface;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    /// <summary>
    /// Geometry representing a file-based geometry that can be elevated using a surface
    /// </summary>
    public abstract class ContourableGeometry : FileBasedGeometry
    {
        private List<SurfaceGeometry> m_availableSurfaces;

        #region Constructors

        public ContourableGeometry(string filename,
                                   List<SurfaceGeometry> availableSurfaces) : base(filename)
        {
            // Keeps the caller's list reference, so changes the caller makes to that list are
            // visible through AvailableSurfaces.
            m_availableSurfaces = availableSurfaces;
        }

        #endregion

        #region Properties

        [Browsable(false)] public List<SurfaceGeometry> AvailableSurfaces => m_availableSurfaces;

        [Browsable(false)] public abstract bool SupportsSourceElevation { get; }

        [Browsable(false)] public SurfaceGeometry DrapedSurface { get; set; }

        private string m_surfaceElevationText = "0";

        [DisplayName("Elevation")]
        [Category("General")]
        [Description("Specifies a custom elevation. Can be a constant value, or can be contoured to a surface.")]
        [Editor(typeof(ElevationEditor), typeof(UITypeEditor))]
        public string SurfaceElevation
        {
            get
            {
                // Uses the effective source, so a surface source with no surface shows its fallback.
                ElevationSource source = ElevationSource;
                if (Equals(source, ElevationSource.FromSource))
                {
                    return Resources.ElevationFromSourceFile;
                }

                if (Equals(source, ElevationSource.BottomOfScene))
                {
                    return m_bottomOfSceneValue.ToString();
                }

                if (Equals(source, ElevationSource.TopOfScene))
                {
                    return m_topOfSceneValue.ToString();
                }

                // For FromSurface this branch is reached only when DrapedSurface is set, because
                // the ElevationSource getter replaces FromSurface with a fallback when no surface
                // is set.
                return source == ElevationSource.Constant
                           ? ConstantElevationValue.ToString()
                           : DrapedSurface.ToString();
            }
            set
            {
                // Parsed with the current culture. Any number switches the source to Constant;
                // typing "12.5" while draped over a surface applies 12.5 even if it equals the old
                // constant, because the source was not constant.
                if (double.TryParse(value, out double val))
                {
                    bool wasConstant = m_elevationSource == ElevationSource.Constant;
                    m_elevationSource = ElevationSource.Constant;
                    // Re-applies the elevation when the number changed or the source was not constant.
                    if (val != ConstantElevationValue || !wasConstant)
                    {
                        ConstantElevationValue = val;
                        ApplyConstantElevation(ConstantElevationValue);
                    }

                    m_surfaceElevationText = ConstantElevationValue.ToString();
                }
                else
                {
                    // Text that is not a number leaves the source and the applied elevation
                    // unchanged.
                    if (DrapedSurface != null)
                    {
                        m_surfaceElevationText = DrapedSurface.ToString();
                    }
                }
            }
        }

        private ElevationSource m_elevationSource;

        [Browsable(false)]
        public ElevationSource ElevationSource
        {
            get
            {
                // FromSurface without a DrapedSurface is reported as FromSource when the geometry
                // supports source elevation, and as Constant otherwise; the stored field itself is
                // not changed.
                return Equals(m_elevationSource, ElevationSource.FromSurface)
                       && DrapedSurface == null
                           ? SupportsSourceElevation
                                 ? ElevationSource.FromSource
                                 : ElevationSource.Constant
                           : m_elevationSource;
            }
            set => m_elevationSource = value;
        }

        private double m_customZValue;

        [Browsable(false)]
        public double ConstantElevationValue
        {
            get { return m_customZValue; }
            set { m_customZValue = value; }
        }

        /// <summary>
        /// Stored only; it becomes the height when the source is BottomOfScene, and it is shown as
        /// the elevation text in that case.
        /// </summary>
        private double m_bottomOfSceneValue;

        [Browsable(false)]
        public double BottomOfSceneValue
        {
            get { return m_bottomOfSceneValue; }
            set { m_bottomOfSceneValue = value; }
        }

        /// <summary>
        /// Stored only; it becomes the height when the source is TopOfScene, and it is shown as the
        /// elevation text in that case.
        /// </summary>
        private double m_topOfSceneValue;

        [Browsable(false)]
        public double TopOfSceneValue
        {
            get { return m_topOfSceneValue; }
            set { m_topOfSceneValue = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Works from the stored source rather than the fallback, so FromSurface with no surface,
        /// or FromSource on a geometry without support, applies nothing.
        /// </summary>
        public void ApplyElevation()
        {
            if (m_elevationSource == ElevationSource.FromSurface)
            {
                if (DrapedSurface != null)
                {
                    ApplySurfaceElevation(DrapedSurface);
                }

                return;
            }

            if (m_elevationSource == ElevationSource.FromSource)
            {
                if (SupportsSourceElevation)
                {
                    ApplySourceElevation();
                }

                return;
            }

            // The constant, bottom and top cases all go through ApplyConstantElevation with their
            // own stored number.
            if (Equals(m_elevationSource, ElevationSource.Constant))
            {
                ApplyConstantElevation(m_customZValue);
            }
            else if (Equals(m_elevationSource, ElevationSource.BottomOfScene))
            {
                ApplyConstantElevation(m_bottomOfSceneValue);
            }
            else if (Equals(m_elevationSource, ElevationSource.TopOfScene))
            {
                ApplyConstantElevation(m_topOfSceneValue);
            }
        }

        /// <summary>
        /// Derived classes supply these three operations; ApplyElevation and the SurfaceElevation
        /// setter choose which one runs.
        /// </summary>
        public abstract void ApplySurfaceElevation(ISurface surface);

        public abstract void ApplyConstantElevation(double elevation);

        public abstract void ApplySourceElevation();

        #endregion
    }
}

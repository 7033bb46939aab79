/*
 * Adds inverse-distance settings on the keyed store inherited from InterpolatorSettings: a
 * neighbour count for the 2D case and, in a 3D subclass, a Z range and a Z node count. Each
 * property parses or formats its entry on every access, floats with the invariant culture and
 * integers with plain Convert. This keeps these properties in step with the base class's X and Y
 * ones.
 */
using System;
using System.ComponentModel;
using GALMETRA.Interpolation.Settings;

namespace GALMETRA.Interpolation.Settings
{
    class InverseDistanceSettings : InterpolatorSettings
    {
        public InverseDistanceSettings(TSettings sourceSettings) : base(sourceSettings)
        { }

        #region Properties
        /// <summary>
        /// Appears in the same Advanced settings group as the base class's log and restrict
        /// options, because the category text matches exactly.
        /// </summary>
        [Category("Advanced settings"),
       DisplayName("Number of neighbours")]
        public int NumNeighbors
        {
            get
            {
                // Reads 0 for a null entry, and non-integer text throws FormatException.
                return Convert.ToInt32(m_settings.Settings
                [ "Num_Neighbors" ].Value);
            }

            set
            {
                m_settings.Settings
               [ "Num_Neighbors" ].Value = value.ToString() ;
            }
        }


        #endregion
    }

    class InverseDistanceSettings3D : InverseDistanceSettings
    {
        #region Constructor
        public InverseDistanceSettings3D( TSettings sourceSettings ): base( sourceSettings)
        {
            
        }
        #endregion
        #region Interpolation domain
        /// <summary>
        /// Uses the same tab-prefixed category text as StartX in the base class, so the Z range
        /// shows in that one group beside X and Y.
        /// </summary>
        [Category("	Interpolation domain"),
        DisplayName("Z min"), Description("Bottom elevation")]
        public float StartZ
        {
            get { return
                Convert.ToSingle(m_settings.Settings
                ["Z_Start"].Value,System.Globalization.CultureInfo.InvariantCulture); }
            set { m_settings.Settings
                ["Z_Start"].Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        [Category("	Interpolation domain"),
        DisplayName("Z max"), Description("Top elevation")]
        public float EndZ
        {
            get { return
                Convert.ToSingle(m_settings.Settings
                ["Z_End"].Value, System.Globalization.CultureInfo.InvariantCulture); }
            set { m_settings.Settings
                ["Z_End"].Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        [Category("	Grid settings"),
        DisplayName("Z Nodes")]
        public int ZNodes
        {
            get { return Convert.ToInt32(m_settings.Settings
                ["Z_Nodes"].Value); }
            set { m_settings.Settings
                ["Z_Nodes"].Value = value.ToString(); }
        }
        #endregion


    }
}

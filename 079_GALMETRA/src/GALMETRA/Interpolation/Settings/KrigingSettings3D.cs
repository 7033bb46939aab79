/*
 * Extends the kriging settings with the vertical extent and node count of a three-dimensional
 * grid, stored like the other values as strings in the inherited settings under Z_Start, Z_End and
 * Z_Nodes.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace GALMETRA.Interpolation.Settings
{
	internal class KrigingSettings3D : KrigingSettings
	{
		 public KrigingSettings3D(TSettings sourceSettings)
			: base(sourceSettings)
		{
		}

		/// <summary>
		/// The leading tab is part of the category name. Z min and Z max are written independently,
		/// with no check that one lies below the other.
		/// </summary>
		[Category("	Interpolation domain"), DisplayName("Z min"), Description("Bottom elevation")]
		public float StartZ
		{
			get { return Convert.ToSingle(m_settings.Settings["Z_Start"].Value, CultureInfo.InvariantCulture); }
			set { m_settings.Settings["Z_Start"].Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		[Category("	Interpolation domain"), DisplayName("Z max"), Description("Top elevation")]
		public float EndZ
		{
			get { return Convert.ToSingle(m_settings.Settings["Z_End"].Value, CultureInfo.InvariantCulture); }
			set { m_settings.Settings["Z_End"].Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		[Category("	Grid settings"), DisplayName("Z Nodes")]
		public int ZNodes
		{
			get { return Convert.ToInt32(m_settings.Settings["Z_Nodes"].Value); }
			set { m_settings.Settings["Z_Nodes"].Value = value.ToString(); }
		}
	}
}

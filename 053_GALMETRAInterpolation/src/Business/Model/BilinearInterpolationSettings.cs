/*
 * Adds no fields to the base settings. The factory applies the base defaults, and Clone makes a
 * member-wise copy that shares reference fields such as the file names.
 */
using System;

namespace GALMETRA.Interpolation.Business.Model
{
	[Serializable]
	public class BilinearInterpolationSettings : InterpolationSettings
	{
		public static BilinearInterpolationSettings getDefaultInterpolationSettings()
		{
			BilinearInterpolationSettings settings = new BilinearInterpolationSettings();
			settings.SetDefaultSettings();
			return settings;
		}
		#region Clonable members implementation

		public override InterpolationSettings Clone() 
		{ 
			return (BilinearInterpolationSettings)this.MemberwiseClone();
		}

		#endregion

	}
}

/*
 * Exposes the neighbor count used by inverse distance interpolation, writing accepted values to
 * the settings object given at construction.
 */
using System;
using System.Drawing.Design;
using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Adapters
{
	#region InverseDistanceInterpolationSettingsAdapter Class
	internal class InverseDistanceInterpolationSettingsAdapter
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the InverseDistanceInterpolationSettingsAdapter class.
		/// </summary>
		public InverseDistanceInterpolationSettingsAdapter( InverseDistanceInterpolationSettings  settings ){
			this.settings = settings;
		}
		#endregion
		
		#region Poperties
		#region NumberOfNeighbors
        [ComponentProperty(false)]
		public int NumberOfNeighbors{
			get{ return settings.NumberOfNeighbors; }
			set{
				// Counts below 1 throw ArgumentOutOfRangeException carrying the current count as
				// the actual value; for example, setting 0 when the count is 8 reports 8 and
				// leaves 8 stored.
				if ( value < 1 )
					throw new System.ArgumentOutOfRangeException( "numberOfNeighbors", settings.NumberOfNeighbors, "Number of neighbors must be grater than zero!" );
				settings.NumberOfNeighbors = value;
			}
		}
		#endregion
		#endregion


		#region Fields
		private InverseDistanceInterpolationSettings settings;
		#endregion
	}
	#endregion
}

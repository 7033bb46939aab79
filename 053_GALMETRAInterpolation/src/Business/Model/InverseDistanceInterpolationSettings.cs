using System;

namespace GALMETRA.Interpolation.Business.Model
{
	[Serializable]
	public class InverseDistanceInterpolationSettings : InterpolationSettings
	{
		#region Private Members

		private int numberOfNeighbors;

		#endregion Private Members

		#region Public Members
		public static InverseDistanceInterpolationSettings getDefaultInterpolationSettings()
		{
			InverseDistanceInterpolationSettings settings = new InverseDistanceInterpolationSettings();
			settings.SetDefaultSettings();
			return settings;
		}
		#endregion Public Members

		#region Public Methods

		/// <summary>
		/// Restablish all advanced setting to their default values
		/// </summary>
		public void ResetAdvancedSettings()
		{
			// Ten neighbours is also the value SetDefaultSettings uses, so reset and defaults
			// agree.
			NumberOfNeighbors		= 10;
		}


		protected override void SetDefaultSettings()
		{
			base.SetDefaultSettings();

			this.NumberOfNeighbors		= 10;
		}

		#endregion Public Methods

		#region Public Properties

		/// <summary>
		/// Gets or sets the number of neighbors which points will be taken into 
		/// account to estimate the value of an unknown grid point for the interpolation
		/// </summary>
		public int NumberOfNeighbors
		{
			get{ return numberOfNeighbors;}
			set
			{
				// The exception reports the current value, not the rejected one.
				if(value < 1)
					throw new ArgumentOutOfRangeException("numberOfNeighbors" , numberOfNeighbors , "Number of neighbors must be grater than zero!");
				numberOfNeighbors	= value;
			}
		}
		#endregion Public Properties

		#region Clonable members implementation

		public override InterpolationSettings Clone() 
		{ 
			return (InverseDistanceInterpolationSettings)this.MemberwiseClone();
		}

		#endregion

	}
}

/*
 * Adds natural-neighbor options to the shared settings: three magnification factors, a no-value
 * number, extrapolation and gradient switches, and two tautness values. The factory runs the base
 * defaults and then ResetAdvancedSettings.
 */
using System;

namespace GALMETRA.Interpolation.Business.Model
{
	[Serializable]
	public class NaturalNeighborInterpolationSettings : InterpolationSettings
	{
		#region Internal fields

		private float magX;
		private float magY;
		private float magZ;
		private float noValue;

		private bool allowExtrapolation;
		private bool useGradient;

		private float tautness_1;
		private float tautness_2;

		#endregion

		#region Public methods

		public static NaturalNeighborInterpolationSettings getDefaultInterpolationSettings()
		{
			NaturalNeighborInterpolationSettings settings = new NaturalNeighborInterpolationSettings();
			settings.SetDefaultSettings();
			return settings;
		}

		/// <summary>
		/// Restores only the options added here; base settings such as bounds and node counts are
		/// left as they are. After a call, extrapolation is on and gradient use is off.
		/// </summary>
		public void ResetAdvancedSettings()
		{
			MagX			= 1.0f;
			MagY			= 1.0f;
			MagZ			= 1.0f;
			NoValue			= 3.0f;

			Tautness_1		= 1.0f;
			Tautness_2		= 1.0f;
			
			useGradient		= false;
			allowExtrapolation	= true;
		}

		protected override void SetDefaultSettings()
		{
			base.SetDefaultSettings();

			this.ResetAdvancedSettings();
		}
		#endregion

		#region Public Properties

		public float MagX
		{
			get { return magX;}
			set{ magX		= value;}
		}
		public float MagY
		{
			get { return magY;}
			set{ magY		= value;}
		}
		public float MagZ
		{
			get { return magZ;}
			set{ magZ		= value;}
		}
		public float NoValue
		{
			get { return noValue;}
			set{ noValue		= value;}
		}
		public bool AllowExtrapolation
		{
			get { return allowExtrapolation;}
			set	{ allowExtrapolation	= value;}
		}

		public bool UseGradient
		{
			get { return useGradient;}
			set	{ useGradient	= value;}
		}

		public float Tautness_1
		{
			get { return tautness_1;}
			set{ tautness_1		= value;}
		}
		public float Tautness_2
		{
			get { return tautness_2;}
			set{ tautness_2		= value;}
		}

		#endregion

		
		#region Clonable members implementation

		/// <summary>
		/// A member-wise copy is enough for the fields added here because they are all value types.
		/// The strings inherited from the base are shared.
		/// </summary>
		public override InterpolationSettings Clone() 
		{ 
			return (NaturalNeighborInterpolationSettings)this.MemberwiseClone();
		}

		#endregion

	}
}

/*
 * Plain data for one variogram structure, with no checks on any value.
 * KrigingInterpolationSettings keeps a list of these and copies each property in its Clone.
 */
using System;

namespace GALMETRA.Interpolation.Business.Model
{
	[Serializable]
	public class Variogram
	{
		#region Internal fields

		private bool								useVariogram;
		private float								maxHorizontalRange;
		private float								minHorizontalRange;
		private float								verticalRange;
		private float								angleOne;
		private float								angleTwo;
		private float								cParameter;
		private VariogramModels						variogramModel;


		#endregion Internal fields

		#region Public constructor

		/// <summary>
		/// Leaves every field at its default: UseVariogram is false, the numbers are 0, and
		/// VariogramModel is Spherical, the first enum member.
		/// </summary>
		public Variogram()
		{
		}

		#endregion

		#region Public Properties

		public bool UseVariogram
		{
			get{ return useVariogram;}
			set{ useVariogram = value;}
		}

		public float MaxHorizontalRange
		{
			get{ return maxHorizontalRange;}
			set{ maxHorizontalRange = value;}
		}

		public float MinHorizontalRange
		{
			get{ return minHorizontalRange;}
			set{ minHorizontalRange = value;}
		}

		public float VerticalRange
		{
			get{ return verticalRange;}
			set{ verticalRange = value;}
		}
		
		public float AngleOne
		{
			get{ return angleOne;}
			set{ angleOne = value;}
		}

		public float AngleTwo
		{
			get{ return angleTwo;}
			set{ angleTwo = value;}
		}

		public float CParameter
		{
			get{ return cParameter;}
			set{ cParameter = value;}
		}

		public VariogramModels VariogramModel
		{
			get{ return variogramModel;}
			set{ variogramModel = value;}
		}

		#endregion

		#region Public Type definition

		/// <summary>
		/// Members take the values 0 to 4 in declaration order, so inserting or reordering names
		/// changes which number a stored or serialized model maps to.
		/// </summary>
		public enum VariogramModels
		{
			Spherical,
			Exponential,
			Gaussian,
			Power,
			HoleEffect
		}

		#endregion Public Type definition

	}
}

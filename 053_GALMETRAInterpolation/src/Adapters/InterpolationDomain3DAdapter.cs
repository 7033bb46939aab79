/*
 * Exposes the domain extent for a 3D interpolation: X and Y bounds pass through to the shared
 * settings, while Z bounds are fixed values with no backing storage.
 */
using System;
using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Adapters
{
	internal class InterpolationDomain3DAdapter
	{
		public InterpolationDomain3DAdapter( InterpolationSettings settings ){
			this.settings=settings;
		}


		#region MaxX
		[ComponentProperty(false)]
		public double MaxX{
			get{ return settings.MaxX; }
			set{
				// Throws only when the value is neither above -10000000 nor below 10000000, which
				// for a double means NaN.
				if ( !(-10000000 < value) && !(value < 10000000) )
					throw new System.ArgumentOutOfRangeException( );
				this.settings.MaxX = value;
			}
		}
		#endregion
		#region MaxY
		[ComponentProperty(false)]
		public double MaxY{
			get{ return settings.MaxY; }
			set{
				if ( !(-10000000 < value) && !(value < 10000000) )
					throw new System.ArgumentOutOfRangeException( );
				this.settings.MaxY = value;
			}
		}
		#endregion
		#region MaxZ
        [ComponentProperty(false)]
		public double MaxZ{
			// Reads always give 100.0; the setter runs the same check and then discards the value.
			get{ return 100.0; }
			set{
				if ( !(-10000000 < value) && !(value < 10000000) )
					throw new System.ArgumentOutOfRangeException( );
			}
		}
		#endregion


		#region MinX
        /// <summary>
        /// MinX and MaxX are stored independently with no ordering check between them.
        /// </summary>
        [ComponentProperty(false)]
		public double MinX{
			get{ return settings.MinX; }
			set{
				if ( !(-10000000 < value) && !(value < 10000000) )
					throw new System.ArgumentOutOfRangeException( );
				this.settings.MinX = value;
			}
		}
		#endregion
		#region MinY
        [ComponentProperty(false)]
		public double MinY{
			get{ return settings.MinY; }
			set{
				if ( !(-10000000 < value) && !(value < 10000000) )
					throw new System.ArgumentOutOfRangeException( );
				this.settings.MinY = value;
			}
		}
		#endregion
		#region MinZ
		[ComponentProperty(false)]
		public double MinZ{
			// Always 0.0, so the Z range read here is 0.0 to 100.0 whatever was assigned.
			get{ return 0.0; }
			set{
				if ( !(-10000000 < value) && !(value < 10000000) )
					throw new System.ArgumentOutOfRangeException( );
			}
		}
		#endregion


		private InterpolationSettings settings;
	}
}

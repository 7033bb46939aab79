/*
 * Exposes the X and Y extent of a 2D interpolation domain, reading from and writing to the
 * settings object given at construction.
 */
using System;
using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Adapters
{
	internal class InterpolationDomain2DAdapter
	{
		public InterpolationDomain2DAdapter( InterpolationSettings settings ){
			this.settings=settings;
		}
		
		#region MaxX
        [ComponentProperty(false)]
		public double MaxX{
			get{ return settings.MaxX; }
			set{
				// The throw happens only when the value is neither above -10000000 nor below
				// 10000000, which for a double means NaN; any other value is stored.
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


		#region MinX
        /// <summary>
        /// MinX and MaxX are stored independently, with no check that the minimum stays below the
        /// maximum.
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

		private InterpolationSettings settings;
	}
}

/*
 * Exposes the X and Y node counts of the grid for a 2D interpolation, storing each accepted value
 * directly on the shared settings object.
 */
using System;
using GALMETRA.Interpolation.Business.Model;

namespace GALMETRA.Interpolation.Adapters
{
	internal class GridSettings2DAdapter
	{

		#region Construtor
		/// <summary>
		/// Initializes a new instance of the GridSettings2DAdapter class.
		/// </summary>
		public GridSettings2DAdapter( InterpolationSettings settings){
			this.settings = settings;
		}
		#endregion

		#region Poperties
		#region XNodes
        [ComponentProperty(false)]
		public int XNodes{
			get{ return settings.XNodes; }
			set{ 
				try{ Convert.ToInt32(value); 
				}catch( Exception ){ 
					throw new System.InvalidCastException( ); 
				}
				// Only positive counts are stored; 0 or -3 throws ArgumentOutOfRangeException, and
				// the previous count stays in place.
				if ( value > 0 )
					settings.XNodes = value;
				else
					throw new System.ArgumentOutOfRangeException( );
			}
		}
		#endregion

		#region YNodes
        [ComponentProperty(false)]
		public int YNodes{
			get{ return settings.YNodes; }
			set{ 
				try{ Convert.ToInt32(value); 
				}catch( Exception ){ 
					throw new System.InvalidCastException( ); 
				}
				if ( value > 0 )
					settings.YNodes = value;
				else
					throw new System.ArgumentOutOfRangeException( );
			}
		}
		#endregion

		#endregion

		#region Fields
		/// <summary>
		/// The settings object passed to the constructor, shared with the other section adapters.
		/// </summary>
		InterpolationSettings settings;
		#endregion

	}
}

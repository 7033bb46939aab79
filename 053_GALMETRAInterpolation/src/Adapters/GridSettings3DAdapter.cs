/*
 * Exposes grid node counts for a 3D interpolation: X and Y read and write the shared settings,
 * while ZNodes has no backing value.
 */
using System;
using GALMETRA.Interpolation.Business.Model;

namespace GALMETRA.Interpolation.Adapters
{
	internal class GridSettings3DAdapter
	{

		#region Construtor
		/// <summary>
		/// Initializes a new instance of the GridSettings3DAdapter class.
		/// </summary>
		public GridSettings3DAdapter( InterpolationSettings settings){
			this.settings = settings;
		}
		#endregion

		#region Poperties
		#region XNodes
		public int XNodes{
			get{ return settings.XNodes; }
			set{ 
				try{ Convert.ToInt32(value); 
				}catch( Exception ){ 
					throw new System.InvalidCastException( ); 
				}
				// Positive counts only; zero or a negative count throws before the settings
				// change.
				if ( value > 0 )
					settings.XNodes = value;
				else
					throw new System.ArgumentOutOfRangeException( );
			}
		}
		#endregion

		#region YNodes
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

		#region ZNodes
		/// <summary>
		/// Always reads 25; its setter only range-checks, so an accepted value such as 40 is not
		/// kept and the next read still gives 25.
		/// </summary>
		public int ZNodes{
			get{ return 25; }
			set{ 
				try{ Convert.ToInt32(value); 
				}catch( Exception ){ 
					throw new System.InvalidCastException( ); 
				}
				if ( value <= 0 )
					throw new System.ArgumentOutOfRangeException( );
			}
		}
		#endregion
		#endregion

		#region Fields
		InterpolationSettings settings;
		#endregion

	}
}

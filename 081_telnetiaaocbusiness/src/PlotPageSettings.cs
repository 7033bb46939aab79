/*
 * Holds a page's name, its grid of plot columns and lines, and the spacing between plots. Grid and
 * spacing changes are checked with TaoDesignController.Instance.ValidatePageSettings. A refusal
 * throws AquaChartingException and keeps the old values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace telnetia.aoc.business
{
	[Serializable()] 
	public class PlotPageSettings  
	{
		#region Fields
		//* Page Name and Size.
		private     string      name;
		/// <summary>
		/// A new page is a 2 by 2 grid with spacing 10 each way.
		/// </summary>
		private		int         numberOfColumns = 2; 
	    private		int         numberOfLines	= 2;
        private		int         spacingWidth    = 10;
        private		int         spacingHeight	= 10;
		#endregion

		#region Constructors
		public PlotPageSettings(string name)
		{
			Name =name;
		}
		#endregion//Constructors

		#region Get and Set methods
		
		public String Name
		{
			get{return name;}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// The check takes columns first while this method takes rows first; both values change
		/// together or neither does.
		/// </summary>
		public void SetNumberOfRowsColumns(int rows, int cols)
		{
			if( TaoDesignController.Instance.ValidatePageSettings( cols, rows ) )
			{
				numberOfColumns = cols; 
				numberOfLines	= rows; 
			}
			else
                throw new AquaChartingException("Business.PlotPageSettings.InvalidPlotPageSettings");
		}


		public int NumberOfColumns
		{
			get{return numberOfColumns;}
		}


		public int NumberOfLines
		{
			get{return numberOfLines;}
		}


		public int   SpacingWidth
		{
			get {return spacingWidth;}
			set 
			{
				// The spacing is taken while the page's columns and rows still hold its plots.
				if(TaoDesignController.Instance.ValidatePageSettings(numberOfColumns,numberOfLines))
					spacingWidth = value;
				else
                	throw new AquaChartingException("Business.PlotPageSettings.InvalidPlotPageSettings");
			}
		}

		public int SpacingHeight
		{
			get{return spacingHeight;}
			set 
			{
				// As with SpacingWidth, only the current grid is checked; the spacing value itself
				// is stored unchecked.
				if(TaoDesignController.Instance.ValidatePageSettings(numberOfColumns,numberOfLines))
					spacingHeight = value;
				else
					throw new AquaChartingException("Business.PlotPageSettings.InvalidPlotPageSettings");
			}
		}

		#endregion//get and Set methods

	}
}

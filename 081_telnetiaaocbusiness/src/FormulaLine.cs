/*
 * A plot line that is either a constant or derived from a source series. Calculate maps the source
 * y values one by one into a new array, and uses minY and maxY in place of results that cannot be
 * plotted.
 */
using System;

namespace telnetia.aoc.business
{
	/// <summary>
	/// Summary description for FormulaLine.
	/// </summary>
	[ Serializable ]
	public class FormulaLine: PlotLine
	{
		private FormulaType	fType;
		private double		cteValue;
		private string		sourceSeriesId;

		public FormulaLine( FormulaType type, string id, double cte, string seriesId, SeriesSettings lSettings) : base(id,lSettings)
		{	
			// Only a constant line may have no source series.
			if( ( type!=FormulaType.Cte ) && ( seriesId==null ) ) 
				throw new ArgumentException("SeriesId can not be null if formula type is not Cte!","seriesId");
			fType		= type;
			cteValue	= cte;
			sourceSeriesId= seriesId;
		}

		public FormulaType FType
		{	get{return fType;}}
		
		public string SourceSeriesId
		{	get{return sourceSeriesId;}	}
		
		public double CteValue
		{
			get{return cteValue;}
			set{cteValue = value;}
		}
		
		/// <summary>
		/// Null input returns null, and an unlisted formula type returns the input array itself.
		/// For Exp, zero gives 1 and negatives are raised to at least minY: exp(-2) ≈ 0.135 becomes
		/// 0.5 when minY is 0.5. For Inv and Log, a zero input gives maxY.
		/// </summary>
		public double[] Calculate(double[] ySeriesVals, double maxY, double minY)
		{	if( ySeriesVals!=null )
				{
				double[] newSeriesVals = new double[ ySeriesVals.Length ];
				switch(fType)
					{
					case FormulaType.Exp: 
						for( int i=0; i< newSeriesVals.Length; ++i)
							{   
							if( ySeriesVals[i] > 0)	
								newSeriesVals[i] = Math.Exp(ySeriesVals[i]);
							else if( ySeriesVals[i] == 0)
								newSeriesVals[i] = 1; // Exp(0) 
							else
								{   
								newSeriesVals[i] = Math.Exp(ySeriesVals[i]);
								if(newSeriesVals[i] < minY ) 
									newSeriesVals[i] = minY;
								}
							}
						return newSeriesVals;

					case FormulaType.Inv: 
						for( int i=0; i< newSeriesVals.Length; ++i)
							{
							if(ySeriesVals[i] != 0)
								newSeriesVals[i] = 1/ySeriesVals[i];
							else 
								newSeriesVals[i] = maxY;
							}
						return newSeriesVals;

					case FormulaType.Log:
						for( int i=0; i< newSeriesVals.Length; ++i)
							{
							if(ySeriesVals[i] != 0)
								newSeriesVals[i] = Math.Log(ySeriesVals[i]);
							else
								newSeriesVals[i] = maxY;
							}
						return newSeriesVals;

					case FormulaType.Cte:
						// Every point takes cteValue; the source values only set the length.
						for( int i=0; i< newSeriesVals.Length; ++i)
							{			
							newSeriesVals[i] = cteValue;
							}
						return newSeriesVals;
                    	
					default: 
						return ySeriesVals;
					}
				}
				else 
					return null;
			}
	}
}

/*
 * A serializable pair of an interval id and its upper limit, kept in public fields with no checks.
 */
using System;

namespace telnetia.aoc.business
{
	/// <summary>
	/// Summary description for SeriesInterval.
	/// </summary>
	[ Serializable ]
	public class SeriesInterval
	{
		public string Id;
		public double UpperLimit;

		public SeriesInterval( string id, double	upperLimit)
		{
			Id			= id;
			UpperLimit	= upperLimit;
		}
	}
}

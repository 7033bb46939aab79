/*
 * Read-only pairing of a plot type with a list of schemas and an array of schema names, holding
 * the caller's own list and array.
 */
using System.Collections;
using telnetia.aoc.Shared;

namespace telnetia.aoc.business
{
	/// <summary>
	/// Summary description for PlotTypeSchemas.
	/// </summary>
	public class PlotTypeSchemas
	{
		#region Fields
		private enPlotTypes	plotType;
		private IList		schemas;
		private string[]	schemasNames;
		#endregion
		#region Properties
		public enPlotTypes PlotType
		{get{return plotType;}}
		
		public IList Schemas
		{get{return schemas;}}
		
		public string[] SchemasNames
		{get{return schemasNames;}}
		#endregion
		/// <summary>
		/// No checks: nulls, and a list and array of different lengths, are stored as passed.
		/// </summary>
		public PlotTypeSchemas(enPlotTypes plotType, IList Schemas, string[] SchemasNames)
		{
			this.plotType = plotType;
			schemas = Schemas;
			schemasNames = SchemasNames;
		}
	}
}

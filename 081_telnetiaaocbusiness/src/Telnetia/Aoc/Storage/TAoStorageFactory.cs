using System;
using System.Xml;
using Altova.Types;
using telnetia.aoc.Shared;

namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// Makes the storage document and the root of a new design. The root carries the schema of
	/// the plot type (its target columns); the xxxIdx constants give the position of each plot
	/// column in that schema, which every plot template copies (PlotLine reads the standards
	/// column at 7; Criteria, which older templates lack, is the last).
	/// </summary>
	public class TAoStorageFactory
	{
		public const int xTgtIdx = 0;
		public const int yTgtIdx = 1;
		public const int tgtNdFactorIdx = 2;
		public const int tgtDetLmtIdx = 3;
		public const int tgtUncertIdx = 4;
		public const int tgtUnitsIdx = 5;
		public const int tgtYaxConvIdx = 6;
		public const int tgtStdIdx = 7;
		public const int tgtCritIdx = 8;

		/// <summary>
		/// Name, caption and XML schema type of each plot column, in index order.
		/// </summary>
		private static readonly string[,] plotColumns = new string[,]
		{
			{ "AxTime", "X Axis (Time)", "xs:dateTime" },
			{ "AyValue", "Y Axis (Value)", "xs:double" },
			{ "ND_Factor", "ND Factor", "xs:double" },
			{ "DetectionLimit", "Detection Limit", "xs:double" },
			{ "Uncertainty", "Uncertainty", "xs:double" },
			{ "Units", "Units", "xs:string" },
			{ "YaxConversionFactor", "Y Axis Conversion Factor", "xs:double" },
			{ "Standards", "Standards", "xs:double" },
			{ "Criteria", "Classification", "xs:double" },
		};

		public static AOChartingStorageDoc Create()
		{
			return new AOChartingStorageDoc();
		}

		/// <summary>
		/// A new, empty design (element Aoc) with the plot type schema in its AoPlotTypes.
		/// </summary>
		public static AocType GetRoot(AOChartingStorageDoc doc)
		{
			AocType root = new AocType(doc.LoadFromString("<Aoc/>"));

			TAoPlotSchema schema = new TAoPlotSchema();
			schema.AddCaption(new SchemaString("Time Series"));
			schema.AddDescription(new SchemaString("Values over time, one series per series grouping"));
			schema.AddPlotType(new SchemaLong((long)enPlotTypes.TIME));
			for (int i = 0; i < plotColumns.GetLength(0); i++)
			{
				TAoPlotColumn column = new TAoPlotColumn();
				column.AddName(new SchemaString(plotColumns[i, 0]));
				column.AddCaption(new SchemaString(plotColumns[i, 1]));
				column.AddType2(new SchemaString(plotColumns[i, 2]));
				schema.AddAoPlotColumn(column);
			}

			AoPlotTypesType plotTypes = new AoPlotTypesType();
			plotTypes.AddPlotSchema(schema);
			root.AddAoPlotTypes(plotTypes);
			return root;
		}
	}
}

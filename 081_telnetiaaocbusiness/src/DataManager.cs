/*
 * Builds the DataTables behind the settings and mapping grids, and turns any failure into an
 * AquaChartingException that carries a key and the original message. The main mapping table is one
 * row of interleaved label/value string columns. CreateDataMainDataTable makes its columns,
 * FillDataTable adds that row with fixed labels and plot column captions, and SetCells later
 * overwrites value cells in it. The settings table is also a single row, with a
 * "<name>Column"/"<name>Value" pair per setting; SetSettingValue and SetSettingsValues update it.
 */
using System;
using System.Collections;
using System.Data;
using Telnetia.Aoc.Storage;

namespace telnetia.aoc.business
{
	public class DataManager 
	{
		/// <summary>
		/// Label suffix or prefix: joined with an index in the main table ("Column0") and with a
		/// setting name in the settings table ("WidthColumn").
		/// </summary>
		private static string Column = "Column";
		/// <summary>
		/// Value suffix or prefix; the setter methods find a cell by appending it to a bare setting
		/// name.
		/// </summary>
		private static string Value = "Value";

		/// <summary>
		/// Makes Count+3 string pairs: Column0, Value0, Column1, Value1 and so on. Example: two
		/// plot columns give pairs 0 to 4, which is ten columns; an empty list gives only the three
		/// fixed pairs.
		/// </summary>
		public static DataTable CreateDataMainDataTable(IList AoPlotColumnList)
		{
			try
			{
				DataTable dataTable = new DataTable();
				int count=0;
				dataTable.Columns.Add( CreateDataColumns(Column+count.ToString() ,typeof(string))	);
				// The post-increment gives Value the same index as the Column before it, then
				// moves the counter on to the next pair.
				dataTable.Columns.Add( CreateDataColumns(Value+(count++).ToString(),typeof(string))	);
				dataTable.Columns.Add( CreateDataColumns(Column+count.ToString() ,typeof(string))	);
				dataTable.Columns.Add( CreateDataColumns(Value+(count++).ToString(),typeof(string))	);
				dataTable.Columns.Add( CreateDataColumns(Column+count.ToString() ,typeof(string))	);
				dataTable.Columns.Add( CreateDataColumns(Value+(count++).ToString(),typeof(string))	);
				// The counter is 3 after the fixed pairs, so the loop adds exactly
				// AoPlotColumnList.Count more pairs.
				while(count!=AoPlotColumnList.Count+3)
				{
					dataTable.Columns.Add(CreateDataColumns(Column+count.ToString(),typeof(string)));
					dataTable.Columns.Add(CreateDataColumns(Value+count.ToString() ,typeof(string)));
					count++;
				}
				return dataTable;
			}
			catch( Exception ex )
			{
				throw new AquaChartingException("designer.controls.Grid.ErrorInitializingGridMapping",ex.Message);
			}
		}

		/// <summary>
		/// Pairs SettingsList with ValuesList by index. Each value column takes the runtime type of
		/// its value, so a null value fails. So do a duplicate setting name and a SettingsList
		/// shorter than ValuesList; all of these are rethrown wrapped.
		/// </summary>
		public static DataTable CreateSettingsDataTable(IList SettingsList,IList ValuesList)
		{
			try
			{
				DataTable dataTable = new DataTable();
				int counter=0;
				foreach(object c in ValuesList)
				{
					dataTable.Columns.Add(SettingsList[counter].ToString()+Column	,typeof(string) );
					dataTable.Columns.Add(SettingsList[counter].ToString()+Value	,c.GetType()	);	
					counter++;
				}
				DataRow dataRow = dataTable.NewRow();
				counter=0;
				foreach(object c in ValuesList)
				{
					dataRow[ SettingsList[counter].ToString()+Column ] = SettingsList[counter];
					dataRow[ SettingsList[counter].ToString()+Value  ] = c;
					counter++;
				}
				dataTable.Rows.Add(dataRow);	
				return dataTable;
			}
			catch(Exception ex)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorLoadingGridSettings",ex.Message);
			}
		}

		/// <summary>
		/// Writes to row 0, so the table must already have a row, as CreateSettingsDataTable makes;
		/// ColumnName is the bare setting name.
		/// </summary>
		public static void SetSettingValue(DataTable dataTable,string ColumnName,object value)
		{
			try
			{
				dataTable.Rows[0][ColumnName+Value] = value;
			}
			catch(Exception ex)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorUpdatingPlotSettings",ex.Message);
			}
		}

		/// <summary>
		/// Names and values are matched by index; a shorter value list fails partway, and the cells
		/// before it stay written.
		/// </summary>
		public static void  SetSettingsValues(DataTable dataTable,IList ColumnNameList,IList valueList)
		{
			try
			{
				for(int i=0;i<ColumnNameList.Count;i++)
				{
					dataTable.Rows[0][(string)ColumnNameList[i]+Value] = valueList[i];
				}
			}
			catch(Exception ex)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorUpdatingPlotSettings",ex.Message);
			}
		}	

		public static DataTable CreateSimpleDataTable( IList Headers )
		{
			try
			{
				DataTable	dataTable = new DataTable();
				foreach( string c in Headers )
				{	dataTable.Columns.Add( CreateDataColumns( c, typeof( string ) ) );	}
				return dataTable;
			}
			catch( Exception ex )
			{
				throw new AquaChartingException("designer.controls.Grid.ErrorCreatingColumnList",ex.Message);
			}
		}

		
		/// <summary>
		/// Type names are matched case-sensitively; any other name, such as "Int32" or "string",
		/// gives an int column.
		/// </summary>
		public static DataTable CreateSimpleDataTable(IList Headers, IList Types)
		{
			try
			{
				DataTable	dataTable = new DataTable();
				int counter=0;
				foreach(string c in Headers)
				{
					if(((string)Types[counter]).Equals("String"))
						dataTable.Columns.Add( CreateDataColumns(c , typeof(string)				)	);
					else if(((string)Types[counter]).Equals("Double"))
						dataTable.Columns.Add( CreateDataColumns(c , typeof(double)				)	);
					else if(((string)Types[counter]).Equals("Single"))
						dataTable.Columns.Add( CreateDataColumns(c , typeof(Single)				)	);
					else if(((string)Types[counter]).Equals("DateTime"))
						dataTable.Columns.Add( CreateDataColumns(c , typeof(DateTime)			)	);
					else if(((string)Types[counter]).Equals("Decimal"))
						dataTable.Columns.Add( CreateDataColumns(c , typeof(decimal)			)	);
					else if(((string)Types[counter]).Equals("Bool"))
						dataTable.Columns.Add( CreateDataColumns(c , typeof(bool)				)	);
					else if(((string)Types[counter]).Equals("Char"))
						dataTable.Columns.Add( CreateDataColumns(c , typeof(char)				)	);
					else if(((string)Types[counter]).Equals("Array"))
						dataTable.Columns.Add( CreateDataColumns(c , typeof(System.Array)		)	);
					else if(((string)Types[counter]).Equals("Byte"))
						dataTable.Columns.Add( CreateDataColumns(c , typeof(byte)				)	);
					else if(((string)Types[counter]).Equals("Enum"))
						dataTable.Columns.Add( CreateDataColumns(c , typeof(System.Enum)		)	);
					else
						dataTable.Columns.Add( CreateDataColumns(c , typeof(int)				) );
					counter++;
				}
				return dataTable;
			}
			catch( Exception ex )
			{
				throw new AquaChartingException("designer.controls.Grid.ErrorCreatingColumnList",ex.Message);
			}
		}

		/// <summary>
		/// Values is column-major and Values[0] sets the row count. Example: {["a","b"], [1,2]}
		/// adds (a, 1) and (b, 2). If a later list is shorter, the rows already added stay.
		/// </summary>
		public static void AddRows( DataTable dataTable, IList Headers, IList [] Values )
		{
			try
			{
				for( int i=0; i<Values[0].Count;i++)
				{
					DataRow	dataRow = dataTable.NewRow();
					for (int j=0;j<Values.GetLength(0);j++)
					{	dataRow[j] = Values[j][i]; }
					dataTable.Rows.Add ( dataRow );
				}
			}
			catch( Exception ex )
			{
				throw new AquaChartingException("designer.controls.Grid.ErrorLoadingColumnList",ex.Message);
			}
		}
		
		private static DataColumn CreateDataColumns(string Head, Type type)
		{
			return new DataColumn ( Head , type );
		}

		/// <summary>
		/// After the three fixed pairs the counter is 3, so plot column i puts its caption in
		/// column 2i+6 and values[i+3] in column 2i+7. For example, i=1 writes columns 8 and 9.
		/// </summary>
		public static void FillDataTable(DataTable dataTable,IList AoPlotColumnList,IList values)
		{
			try
			{
				DataRow dataRow = dataTable.NewRow();
				int counter=0;
				dataRow[0] = "Query";
				dataRow[1] = values[counter++];
				dataRow[2] = "Plot Grouping";
				dataRow[3] = values[counter++];
				dataRow[4] = "Series Grouping";
				dataRow[5] = values[counter++];

				for(int i=0;i!=AoPlotColumnList.Count;i++)
				{			
					dataRow[counter+i+3] = ((TAoPlotColumn)AoPlotColumnList[i]).Caption.Value;
					// The index on the left is worked out before values[counter++] advances the
					// counter, so each value lands beside its caption.
					dataRow[counter+i+4] = values[counter++];	
				}
				dataTable.Rows.Add(dataRow);
			}
			catch( Exception ex )
			{
				throw new AquaChartingException("designer.controls.Grid.ErrorAddingColumnsType",ex.Message);
			}
		}

		/// <summary>
		/// Adds the row with Count+3 empty strings as values; AquaChartingException from the inner
		/// call passes through unwrapped.
		/// </summary>
		public static void FillDataTable(DataTable dataTable,IList AoPlotColumnList)
		{
			try
			{
				IList values		= new ArrayList(AoPlotColumnList.Count);
				values.Add("");
				values.Add("");
				values.Add("");
				for(int i=0;i<AoPlotColumnList.Count;i++)
				{			
					values.Add("");
				}
				FillDataTable ( dataTable, AoPlotColumnList, values );
			}
			catch(AquaChartingException ex)
			{throw ex;}
			catch( Exception ex )
			{
				throw new AquaChartingException("designer.controls.Grid.ErrorAddingColumnsType",ex.Message);
			}
		}
		

		/// <summary>
		/// Skips row 0 of the array; row i's second entry goes to column 2i+1 of row 0. Example: a
		/// three-row array sets columns 3 and 5, the two grouping values.
		/// </summary>
		public static void SetCells( DataTable dataTable, string [,] values )
		{
			try
			{
				int col=3;
				for(int i=1;i<values.GetLength(0);i++)
				{
					dataTable.Rows[0][col] = values[i,1];
					col+=2;
				}
			}
			catch( Exception ex )
			{
				throw new AquaChartingException("designer.controls.Grid.ErrorSettingValuesInGridMappping",ex.Message);
			}
		}
	}
}

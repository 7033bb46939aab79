/*
 * Base of the chart's plot lines, and home of static helpers that read and write line data held in
 * a plot template's series settings. Each settings block keeps named items whose Value2 is a
 * base64-serialized object. A block with Id "MCL_LineSettings" stores one SeriesSettings per MCL
 * line, keyed by line id, and a block with Id "PlotTemplate_Lines" stores whole PlotLine objects.
 * MCL lines come from source-schema columns that map to one fixed target column, and each line is
 * paired with its stored settings. When reading, an older-type deserializer is tried if the
 * current one fails.
 */
using System;
using System.Collections;
using Telnetia.Serialization.ArraySerialization;
using Telnetia.Aoc.Storage;
using Altova.Types;

namespace telnetia.aoc.business
{
	/// <summary>
	/// Summary description for PlotLine.
	/// </summary>
	[Serializable]
	public class PlotLine
	{
		/// <summary>
		/// Key under which this line is stored as a named item, so saving another line with the
		/// same id overwrites it.
		/// </summary>
		string lineId;
		SeriesSettings lineSettings;

		public PlotLine(string id, SeriesSettings lSettings)
		{
			lineId = id;
			lineSettings = lSettings;
		}

		public string LineId
		{
			get
			{
				return lineId;
			}
		}

		public SeriesSettings LineSettings
		{
			get
			{
				return lineSettings;
			}
			set
			{
				lineSettings = value;
			}
		}


		#region MCL Lines

		/// <summary>
		/// Gets the list of MCL lines from the template.
		/// </summary>
		/// <param name="plotTemplate"></param>
		/// <returns></returns>
		public static IList GetMCLLines(TAoPlotTemplate plotTemplate)
		{
			ArrayList result = new ArrayList();

			if ( plotTemplate.HasAoSrcSchema() )
			{
				int id = 7; //MCL property id

				// The target column at this index gives the name that source columns must map to.
				// Every source column with such a mapping becomes a line, using its caption as
				// line id. A column that maps to it twice yields two entries, and a template
				// without a source schema yields an empty list.
				string mclPropertyName = plotTemplate.AoTgtSchema.GetAoPlotColumnAt(id).Name.ToString();

				for (int i=0; i< plotTemplate.AoSrcSchema.AoColumnCount; i++)
				{
					for (int j=0; j<plotTemplate.AoSrcSchema.GetAoColumnAt(i).MapToCount;j++)
					{
						if (plotTemplate.AoSrcSchema.GetAoColumnAt(i).GetMapToAt(j).TgtName.ToString().Equals(mclPropertyName))
						{
							string lineId = plotTemplate.AoSrcSchema.GetAoColumnAt(i).Caption.ToString();
							result.Add(new MCLLine(lineId, plotTemplate.AoSrcSchema.GetAoColumnAt(i).Name.ToString(), GetMCLLineSettings(plotTemplate, lineId)));
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Get the MCLLine based on the MCL line id.
		/// </summary>
		/// <param name="lineId"></param>
		/// <returns></returns>
		public static MCLLine GetMCLLine(string lineId, TAoPlot m_plot)
		{
			try
			{
				
				int id = 7; //MCL property id
				string mclPropertyName = m_plot.PlotTemplate.AoTgtSchema.GetAoPlotColumnAt(id).Name.ToString();

				for (int i = 0; i < m_plot.PlotTemplate.AoSrcSchema.AoColumnCount; i++)
				{
					for (int j = 0; j < m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).MapToCount; j++)
					{
						if (m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).GetMapToAt(j).TgtName.ToString().Equals(mclPropertyName))
						{
							// A mapped column without a caption cannot be matched, so the search
							// stops with an exception instead of skipping that column.
							if (m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).HasCaption())
							{
								// Lines are matched by prefix. With caption "Std" and lineId
								// "Std2", the first three characters equal the caption, so a line
								// with id "Std" is returned. A lineId shorter than the caption
								// skips that column, and the first matching column wins.
								if (lineId.Length < m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).Caption.Value.Length)
									continue;                              
								
								string currentLineId = lineId.Substring(0, m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).Caption.ToString().Length);   
								if (!m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).Caption.ToString().Equals(currentLineId))
									continue;                                                             
								
								return new MCLLine(currentLineId, m_plot.PlotTemplate.AoSrcSchema.GetAoColumnAt(i).Name.ToString(), GetMCLLineSettings(m_plot.PlotTemplate, currentLineId));
							}
							else
								throw new AquaChartingException("viewer.TAoPlotViewer.StandardColumnCanNotEmpty");
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Every failure inside the search, including the missing-caption case, reaches the
				// caller under this one message code, with the original message as programmer
				// text.
				throw new AquaChartingException("viewer.TAoPlotViewer.ErrorGettingMCLines", ex.Message);
			}

			// Reached when no mapped column's caption is a prefix of lineId.
			return null;
		}

		#endregion

		#region Plot Template Lines

		/// <summary>
		/// Gets the list of plot template lines from a plot.
		/// </summary>
		/// <param name="m_Plot"></param>
		/// <returns></returns>
		public static IList GetPlotTemplateLines(TAoPlot m_Plot)
		{
			if (m_Plot == null)
				throw new NullReferenceException("TaoPlotTemplate instance in TAoPlotView is null!!");

			if(m_Plot.PlotTemplate.HasAoSeriesSettings())
			{
				foreach(TAoSeriesSettings settings in m_Plot.PlotTemplate.MyAoSeriesSettingss)
				{
					// Only the first block with this id is read, and its result is returned even
					// when it is null because the block has no items.
					if(settings.Id.ToString().Equals("PlotTemplate_Lines"))
						return GetPlotTemplateLines(settings);
				}
			}
			
			// A template with no series settings, or none with this id, gives an empty list.
			return new ArrayList();
		}

		#endregion

		#region Serialization

		#region generic Plot Lines Methods

		/// <summary>
		/// Returns null when the template has no "MCL_LineSettings" block or when that block has no
		/// item for lineId.
		/// </summary>
		public static SeriesSettings GetMCLLineSettings(TAoPlotTemplate plotTemplate, string lineId)
		{
			if(plotTemplate.HasAoSeriesSettings())
			{
				foreach(TAoSeriesSettings settings in plotTemplate.MyAoSeriesSettingss)
				{
					if(settings.Id.ToString().Equals("MCL_LineSettings"))
						return GetMCLLineSettings(settings, lineId);
				}
			}

			return null;
		}

		public static SeriesSettings GetMCLLineSettings(TAoSeriesSettings settings, string lineId)
		{
			if(!settings.HasAoSettingsItems())
				return null;

			AoSettingsItemsType aoSettingsItems = settings.GetAoSettingsItems();

			for (int i=0; i< aoSettingsItems.GetItemCount(); i++)
			{
				if (aoSettingsItems.GetItemAt(i).Name.Value.Equals(lineId))
				{
					try
					{
						// The first item whose name equals lineId wins. If its string does not
						// deserialize, the older-type deserializer is tried with the
						// backward-compatibility folder. If that also fails, the thrown error
						// carries the first failure's message. An object of another type raises an
						// invalid cast, which is not caught here.
						return (SeriesSettings) TBase64Serializer.StringToObject(aoSettingsItems.GetItemAt(i).Value2.Value);
					}
					catch (System.Runtime.Serialization.SerializationException ex)
					{
						try
						{	
							return (SeriesSettings)TaoDesignController.DeserializeOldType(aoSettingsItems.GetItemAt(i).Value2.Value, telnetia.aoc.business.configuration.Configuration.PastVersionsFolder,"telnetia.aoc.business.dll");
						}
						catch (Exception )
						{
							throw new AquaChartingException("business.PlotLine.ErrorGettingMCLineSettings", ex.Message);
						}
					}
				}
			}

			return null;
		}

		public static bool RemoveMCLLineSettings(TAoSeriesSettings settings, string lineId)
		{
			// Only the first item with a matching name is removed. False means nothing was
			// removed.
			if (settings == null || !settings.HasAoSettingsItems())
				return false;

			AoSettingsItemsType aoSettingsItems = settings.GetAoSettingsItems();

			for (int i=0; i< aoSettingsItems.GetItemCount(); i++)
			{
				if (aoSettingsItems.GetItemAt(i).Name.Value.Equals(lineId))
				{
					aoSettingsItems.RemoveItemAt(i);
					return true;
				}
			}
			
			return false;
		}

		public static IList GetPlotTemplateLines(TAoSeriesSettings settings)
		{
			// Unlike the plot-based overload, this returns null rather than an empty list when the
			// block has no items.
			if(!settings.HasAoSettingsItems())
				return null;

			IList lines = new ArrayList();

			AoSettingsItemsType aoSettingsItems = settings.GetAoSettingsItems();

			for (int i=0; i< aoSettingsItems.GetItemCount(); i++)
			{
				try
				{
					// Every item is read whatever its name and is added untyped. One item that
					// fails both deserializers aborts the whole read.
					lines.Add(TBase64Serializer.StringToObject(aoSettingsItems.GetItemAt(i).Value2.Value));
				}
				catch (System.Runtime.Serialization.SerializationException ex)
				{
					try
					{
						lines.Add(TaoDesignController.DeserializeOldType(aoSettingsItems.GetItemAt(i).Value2.Value,telnetia.aoc.business.configuration.Configuration.PastVersionsFolder,"telnetia.aoc.business.dll"));
					}
					catch (Exception )
					{
						throw new AquaChartingException("viewer.TAoPlotViewer.ErrorGettingPlotTemplateLines", ex.Message);
					}
				}
			}

			return lines;
		}

		/// <summary>
		/// Insert-or-replace keyed by LineId. The object is serialized first. Then one of three
		/// things happens: a new items container is created holding one item, the first item with
		/// the same name gets its value replaced, or a new item is appended.
		/// </summary>
		public static void CreatePlotTemplateLines(TAoSeriesSettings settings, PlotLine obj)
		{
			string Value2 = TBase64Serializer.ObjectToString(obj);
            
			if (!settings.HasAoSettingsItems())
			{
				AoSettingsItemsType aoSettingsItems = new AoSettingsItemsType();
				ItemType aoItem = new ItemType();
				aoItem.AddName(new SchemaString(obj.LineId));
				aoItem.AddValue2(new SchemaString(Value2));
				aoSettingsItems.AddItem(aoItem);
				settings.AddAoSettingsItems(aoSettingsItems);
				return;
			}

			AoSettingsItemsType settingsItems = settings.GetAoSettingsItems();            
			bool lineFound = false;
			for (int i=0; i< settingsItems.GetItemCount(); i++)
			{
				if (settingsItems.GetItemAt(i).Name.Value.Equals(obj.LineId))
				{
					// Only the first Value2 entry of the matching item is replaced.
					settingsItems.GetItemAt(i).ReplaceValue2At(new SchemaString(Value2),0);
					lineFound = true;
					break;
				}
			}            

			if (!lineFound)
			{
				ItemType aoItem = new ItemType();
				aoItem.AddName(new SchemaString(obj.LineId));
				aoItem.AddValue2(new SchemaString(Value2));
				settingsItems.AddItem(aoItem);
			}
		}

		public static void CreateMCLLineSettings(TAoSeriesSettings settings, MCLLine line)
		{
			// Same insert-or-replace as CreatePlotTemplateLines, but only the line's settings are
			// stored, under the line id that GetMCLLineSettings later searches for.
			string Value2 = TBase64Serializer.ObjectToString((SeriesSettings)line.LineSettings);
                
			if (!settings.HasAoSettingsItems())
			{
				AoSettingsItemsType aoSettingsItems = new AoSettingsItemsType();
				ItemType aoItem = new ItemType();
				aoItem.AddName(new SchemaString(line.LineId));
				aoItem.AddValue2(new SchemaString(Value2));
				aoSettingsItems.AddItem(aoItem);
				settings.AddAoSettingsItems(aoSettingsItems);
				return;
			}

			AoSettingsItemsType settingsItems = settings.GetAoSettingsItems();            
			bool lineFound = false;
			for (int i=0; i< settingsItems.GetItemCount(); i++)
			{
				if (settingsItems.GetItemAt(i).Name.Value.Equals(line.LineId))
				{
					settingsItems.GetItemAt(i).ReplaceValue2At(new SchemaString(Value2),0);
					lineFound = true;
					break;
				}
			}            

			if (!lineFound)
			{
				ItemType aoItem = new ItemType();
				aoItem.AddName(new SchemaString(line.LineId));
				aoItem.AddValue2(new SchemaString(Value2));
				settingsItems.AddItem(aoItem);
			}
		
		}

		#endregion

		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;

using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.MapManager.Properties;
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.DataManagement.PlotModule.Plots;

namespace GALMETRA.DataManagement.MapManager
{
	// The 007 namespace GALMETRA.DataManagement.Resources would hide this module's resources.
	using Resources = GALMETRA.DataManagement.MapManager.Properties.Resources;

	//=================================================================================
	/// <summary>
	/// Callout layer for showing plots.
	/// </summary>
	//=================================================================================
	public class PlotCalloutLayer : CalloutLayer
	{
		/// <summary>
		/// Gets and sets the plot to show.
		/// </summary>
		public Plot Plot { get; set; }

		/// <summary>
		/// Gets and sets whether to apply the plot axes extents of every station to all stations, or only the plot axes extents of the individual station being displayed.
		/// </summary>
		public bool ApplyGlobalPlotExtents { get; set; } = true;

		/// <summary>
		/// Gets and sets the width of the plot in pixels.
		/// </summary>
		public int PlotSize { get; set; } = 100;

		/// <summary>
		/// Stores the ranges for every axis in the plot.
		/// </summary>
		private Dictionary<string, Range> m_axesRanges;

		/// <summary>
		/// Stores the plot series for every station.
		/// </summary>
		private Dictionary<int, List<PlotSeries>> series = new Dictionary<int, List<PlotSeries>>();

		/// <summary>
		/// The problem reporter.
		/// </summary>
		private IProblemReporter m_problemReporter;

		/// <summary>
		/// Initializes a new instance of the <see cref="PlotCalloutLayer"/> class.
		/// </summary>
		/// <param name="map">The map to add the layer to.</param>
		/// <param name="sourceLayer">The layer that contains the data used in the layer.</param>
		/// <param name="problemReporter">The problem reporter.</param>
		public PlotCalloutLayer(IMap map, ICalloutSource sourceLayer, IProblemReporter problemReporter)
			: base(map, sourceLayer)
		{
			this.m_problemReporter = problemReporter;
		}

		/// <summary>
		/// Show the editor window for this callout layer.
		/// </summary>
		public override void ShowEditor()
		{
			using (ChartSymbolForm form = new ChartSymbolForm(this, this.m_sourceLayer))
			{
				form.ShowDialog();
			}
		}

		/// <summary>
		/// Called when the legend text, callout setting, or plot changes.
		/// </summary>
		protected override void ResetCallouts()
		{
			if (this.Plot == null)
			{
				return;
			}

			// The ranges are built once per reset and reused for every callout, so a change to
			// ApplyGlobalPlotExtents only takes effect after the next reset.
			this.m_axesRanges = this.GetPlotAxesRanges();
		}

		/// <summary>
		/// Gets the callout to be drawn.
		/// </summary>
		/// <param name="feature">The feature to get the callout for.</param>
		/// <param name="stationId">The id of the station to get the callout for.</param>
		/// <param name="symbology">The current layer symbology.</param>
		/// <returns>The callout to draw.</returns>
		protected override Callout GetCallout(IFeature feature, int stationId, PointScheme symbology)
		{
			if (this.Plot == null)
			{
				return null;
			}

			// The plot object is shared by all stations, so its data source and target station are
			// overwritten before each callout is drawn.
			this.Plot.DataSettings.DataSource = this.m_sourceLayer.PlotSource;

			if (this.Plot.DataSettings.DataSource == PlotDataSource.StationGroup || this.Plot.DataSettings.DataSource == PlotDataSource.SampleSet)
			{
				this.Plot.DataSettings.StationId = stationId;
			}
			else
			{
				this.Plot.DataSettings.DirectInjectionData.TargetId = stationId;
			}

			// the image we will draw the plot on
			Bitmap bitmap = new Bitmap(this.PlotSize, this.PlotSize);

			// apply the plot axis extents 
			if (this.ApplyGlobalPlotExtents && this.m_axesRanges != null)
			{
				foreach (string axis in this.m_axesRanges.Keys)
				{
					// Turning Auto off stops the plot from rescaling to this station's own data,
					// so every station is drawn against the same axis extents.
					this.Plot.Settings.GetAxis(axis).Auto = false;
					// An axis with no numeric data keeps Maximum at double.MinValue, which
					// Convert.ToSingle turns into negative infinity.
					this.Plot.Settings.GetAxis(axis).Max = Convert.ToSingle(this.m_axesRanges[axis].Maximum.Value);
					this.Plot.Settings.GetAxis(axis).Min = Convert.ToSingle(this.m_axesRanges[axis].Minimum.Value);
				}
			}

			// auto set the title if required
			bool autoTitle = this.Plot.Settings.AutoTitle;
			// AutoTitle is switched off while drawing so the station name set below is used as the
			// title, and it is restored after drawing.
			this.Plot.Settings.AutoTitle = false;

			// actually draw to the bitmap
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				if (autoTitle)
				{
					// This requires the feature's row to have a "Name" column.
					this.Plot.Title = feature.DataRow["Name"].ToString();
				}

				if (this.m_sourceLayer.PlotSource == PlotDataSource.StationGroup || this.m_sourceLayer.PlotSource == PlotDataSource.SampleSet)
				{
					if (this.ApplyGlobalPlotExtents)
					{
						// This reuses the series cached by GetPlotAxesRanges instead of filling
						// the plot again. It throws KeyNotFoundException if the station was not
						// present when the cache was built, or if the global ranges were never
						// computed.
						this.Plot.Series = this.series[stationId];
					}
					else
					{
						PlotDataFiller.FillPlot(this.Plot, this.m_problemReporter);
					}
				}
				else
				{
					PlotDataFiller.FillPlot(this.Plot, this.m_problemReporter);
				}

				// draw the plot to the bitmap
				this.Plot.Draw(g, new RectangleF(0, 0, this.PlotSize, this.PlotSize));

				if (this.CalloutSettings.ShowBorder)
				{
					// The rectangle is inset by one pixel because a rectangle drawn at full size
					// would lose its right and bottom edges outside the bitmap.
					g.DrawRectangle(new Pen(Color.FromArgb(this.CalloutSettings.BorderColor)) { Width = this.CalloutSettings.BorderThickness }, 0, 0, this.PlotSize - 1, this.PlotSize - 1);
				}
			}

			// set back the AutoTitle setting
			this.Plot.Settings.AutoTitle = autoTitle;

			// return the callout with the plot bitmap
			return new PlotCallout(bitmap, this.PlotSize);
		}

		/// <summary>
		/// Gets the axes ranges for all the stations.
		/// </summary>
		/// <returns>The ranges of every axis, or <c>null</c> if <see cref="ApplyGlobalPlotExtents"/> is <c>false</c>.</returns>
		private Dictionary<string, Range> GetPlotAxesRanges()
		{
			// Returning null here leaves each callout to scale its axes to its own station's data.
			if (!this.ApplyGlobalPlotExtents)
			{
				// Only axes the last global pass fixed are handed back; ranges the user set stay.
				if (this.m_axesRanges != null)
				{
					foreach (PlotAxis axis in this.Plot.Settings.Axes)
					{
						axis.Auto = true;
					}
				}

				return null;
			}

			Dictionary<string, Range> ranges = new Dictionary<string, Range>();

			foreach (PlotAxis axis in this.Plot.Settings.Axes)
			{
				// Each range starts inverted (Max = MinValue, Min = MaxValue) so that the first
				// value seen sets both bounds.
				ranges.Add(axis.Name, new Range() { Maximum = double.MinValue, Minimum = double.MaxValue });
			}

			if (this.Plot.DataSettings.DataSource == PlotDataSource.StationGroup || this.Plot.DataSettings.DataSource == PlotDataSource.SampleSet)
			{
				this.series.Clear();

				// default to the station plot extents and determine the plot extents if extents are displayed together
				foreach (PlotAxis axis in this.Plot.Settings.Axes)
				{
					// Auto is turned on so that each FillPlot computes extents for that station
					// alone, and these are then merged into the global range.
					axis.Auto = true;
				}

				// go through all the stations
				foreach (DataRow row in this.m_sourceLayer.Features.DataTable.Rows)
				{
					int id = Convert.ToInt32(row["ID"]);

					// A station that has several rows (one per sample) is filled only once.
					if (!this.series.ContainsKey(id))
					{
						this.Plot.DataSettings.StationId = id;
						PlotDataFiller.FillPlot(this.Plot, this.m_problemReporter);

						// determine the extents
						foreach (PlotAxis axis in this.Plot.Settings.Axes)
						{
							ranges[axis.Name].Maximum = Math.Max(ranges[axis.Name].Maximum.Value, axis.Max);
							ranges[axis.Name].Minimum = Math.Min(ranges[axis.Name].Minimum.Value, axis.Min);
						}

						// add the series to the series dictionary
						this.series.Add(id, new List<PlotSeries>(this.Plot.Series));
					}
				}

				return ranges;
			}
			else
			{
				Dictionary<IParameter, int> parameters = new Dictionary<IParameter, int>();

				// create a lookup of the parameter and column index
				DataTable data = this.Plot.DataSettings.DirectInjectionData.Data;

				foreach (DataColumn col in data.Columns)
				{
					if (col.ExtendedProperties.ContainsKey("Parameter") && col.ExtendedProperties["Parameter"] is IParameter)
					{
						parameters.Add(col.ExtendedProperties["Parameter"] as IParameter, col.Ordinal);
					}
				}

				List<string> stringAxes = new List<string>();

				foreach (DataRow sample in data.Rows)
				{
					foreach (string axisKey in ranges.Keys)
					{
						double value = 0;

						foreach (PlotParameter plotParam in this.Plot.DataSettings.Parameters)
						{
							if (!stringAxes.Contains(axisKey) && plotParam.Axis.Equals(axisKey))
							{
								foreach (IParameter param in plotParam.Parameters)
								{
									// get the correct index into the table
									int index = param.Id;

									// if the data is not in a query then we need to convert the parameter id into the column index
									if (this.Plot.DataSettings.DataSource != PlotDataSource.Query)
									{
										// Outside query mode, the parameter id is mapped to a
										// column ordinal. A parameter with no tagged column throws
										// KeyNotFoundException.
										index = parameters[param];
									}

									// if any column is a string the axis gets no range
									if (data.Columns[index].DataType == typeof(string))
									{
										// An axis can be added more than once here. The later
										// Remove calls that repeat are harmless.
										stringAxes.Add(axisKey);
									}
									else if (sample[index] != DBNull.Value)
									{
										if (data.Columns[index].DataType == typeof(DateTime))
										{
											// Date values are summed as ticks, so the range of a
											// date axis is measured in ticks.
											value += Convert.ToDateTime(sample[index]).Ticks;
										}
										else
										{
											// Several parameters on one axis are summed per
											// sample. For example, values 2 and 3 put 5 on the
											// axis.
											value += Convert.ToDouble(sample[index]);
										}
									}
								}
							}
						}

						// A sample with no value still contributes 0, which pulls the minimum down
						// to 0.
						ranges[axisKey].Maximum = Math.Max(ranges[axisKey].Maximum.Value, value);
						ranges[axisKey].Minimum = Math.Min(ranges[axisKey].Minimum.Value, value);
					}
				}

				// remove any string axis
				foreach (string axis in stringAxes)
				{
					// Any axis that takes strings is removed, so GetCallout leaves that axis on
					// its automatic extents.
					ranges.Remove(axis);
				}

				return ranges;
			}
		}

		/// <summary>
		/// Gets the name of the callout layer.
		/// </summary>
		/// <returns>The name of the layer</returns>
		public override string ToString()
		{
			if (this.Plot == null)
			{
				return this.Name + " " + Resources.Plot;
			}
			else
			{
				return this.Name + " " + this.Plot.Name;
			}
		}

		/// <summary>
		/// A callout that shows a plot.
		/// </summary>
		public class PlotCallout : Callout
		{
			/// <summary>
			///  The size of the callout image.
			/// </summary>
			private int m_size;

			/// <summary>
			/// The drawn image.
			/// </summary>
			private Bitmap m_image;

			/// <summary>
			/// Initializes a new instance of the <see cref="PlotCallout"/> class.
			/// </summary>
			/// <param name="image">The drawn plot image.</param>
			/// <param name="size">The size of the image.</param>
			public PlotCallout(Bitmap image, int size)
			{
				this.m_image = image;
				this.m_size = size;
			}

			/// <summary>
			/// Gets the image to be drawn.
			/// </summary>
			/// <param name="width">The pixel width of the bitmap.</param>
			/// <param name="height">The pixel height of the bitmap.</param>
			/// <returns>The bitmap image that represents the plot.</returns>
			public override Bitmap GetImage(out int width, out int height)
			{
				width = this.m_size;
				height = this.m_size;
				return this.m_image;
			}
		}
	}
}

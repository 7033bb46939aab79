using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using telnetia.aoc.business;
using telnetia.aoc.business.internacionalization;

namespace telnetia.aoc.viewer.controls
{
	/// <summary>
	/// One page of the viewer: the plot views of one plot group, laid out in a grid of
	/// plotPageLines x plotPageColumns cells (shared by all pages), moved and resized with the
	/// mouse, zoomed as a whole, with a footer ("Page n of m"). It passes the views' events on
	/// to the Viewer.
	/// </summary>
	public class TaoPlotPage : UserControl
	{
		public delegate void PlotLineSettingsChanged(string plotId, string lineId, SeriesSettings settings, bool applyToAll);
		public delegate void PlotLineAdded();
		public delegate void PlotLineDeleted(string plotId, string lineId);
		public delegate void SeriesSettingsChanged(string plotId, string seriesId, ISeriesSettings settings, bool applyToAll);
		public delegate void SeriesTypeChanged(string plotId, string seriesId, ISeriesSettings settings);
		public delegate void SelectPlotEvent(string PlotID);
		public delegate void MovePlotEvent(Point location);
		public delegate void ResizePlotEvent(Point location, int width, int height, bool IsOnlySetSize);
		public delegate void LegendChangedEvent(PlotSettings sett);
		public delegate void SettingsViewerMustBeRefreshedEvent(PlotSettings sett);
		public delegate void ModifiedEvent(bool modified);
		public delegate void OnRemoveSelectPlotEvent(string PlotID);

		public event PlotLineSettingsChanged OnPlotLineSettingsChanged;
		public event PlotLineAdded OnPlotLineAdded;
		public event PlotLineDeleted OnPlotLineDeleted;
		public event SeriesSettingsChanged OnSeriesSettingsChanged;
		public event SeriesTypeChanged OnSeriesTypeChanged;
		public event SelectPlotEvent OnSelectPlot;
		public event MovePlotEvent OnMovePlot;
		public event ResizePlotEvent OnResizePlot;
		public event LegendChangedEvent OnPlotSettingsChanged;
		public event SettingsViewerMustBeRefreshedEvent OnPlotSettingsNeedRefresh;
		public event ModifiedEvent OnPageModified;
		public event OnRemoveSelectPlotEvent onRemoveSelectPlot;

		/// <summary>
		/// The layout grid of every page: lines, columns and the spacing between cells.
		/// </summary>
		public static int plotPageLines = 2;
		public static int plotPageColumns = 2;
		public static int spacingWidth = 10;
		public static int spacingHeight = 10;

		/// <summary>
		/// The TaoPlotView of each plot on this page, in the order they were added.
		/// </summary>
		public IList plotViewList = new ArrayList();

		/// <summary>
		/// Width of the border band, at the bottom right of a view, that resizes it.
		/// </summary>
		private const int ResizeBand = 8;
		private const double ZoomStep = 1.25;

		private readonly int pageNumber;
		private readonly Label footer;
		private double zoom = 1;
		private TaoPlotView selectedView;
		private TaoPlotView dragView;
		private Point dragStart;
		private Rectangle dragBounds;
		private bool resizing;

		public TaoPlotPage(int pageNumber)
		{
			this.pageNumber = pageNumber;
			this.Dock = DockStyle.Fill;
			this.BackColor = Color.White;
			this.AutoScroll = true;
			this.footer = new Label();
			this.footer.Dock = DockStyle.Bottom;
			this.footer.Height = 18;
			this.footer.TextAlign = ContentAlignment.MiddleCenter;
			this.footer.Text = "Page " + pageNumber;
			this.Controls.Add(this.footer);
			this.Name = "TaoPlotPage" + pageNumber;
		}

		public void setFooter(string text)
		{
			footer.Text = text;
		}

		#region plots

		public bool HasPlot(string plotName)
		{
			return GetView(plotName) != null;
		}

		/// <summary>
		/// Adds a plot with no data group (a plot without a query, or one that returned no data).
		/// </summary>
		public void AddPlotData(TAoPlot plot, bool rearrangePlots, bool refresh)
		{
			AddPlotData(plot, null, rearrangePlots, refresh);
		}

		/// <summary>
		/// Adds a view of plot for the data group plotGroupKey and draws it. With rearrangePlots
		/// the view takes the grid cell of its position on the page; otherwise the location and
		/// size in its plot settings. With refresh an existing view of the plot is redrawn instead.
		/// </summary>
		public void AddPlotData(TAoPlot plot, TAoMultiField plotGroupKey, bool rearrangePlots, bool refresh)
		{
			try
			{
				if (refresh && HasPlot(plot.Name))
				{
					RefreshPage(plot, plotGroupKey);
					return;
				}

				TaoPlotView view = new TaoPlotView(plot, plotGroupKey);
				HookView(view);
				plotViewList.Add(view);
				this.Controls.Add(view);
				view.BringToFront();
				DrawView(view, plot);
				if (rearrangePlots)
					PlaceInCell(view, plotViewList.Count - 1);
				else
					ApplyZoom(view);
			}
			catch (AquaChartingException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("viewer.taoPlotPage.ErrorAddingPlot", ex.Message);
			}
		}

		/// <summary>
		/// Redraws the view of plot with the data group plotGroupKey.
		/// </summary>
		public void RefreshPage(TAoPlot plot, TAoMultiField plotGroupKey)
		{
			TaoPlotView view = GetView(plot.Name);
			if (view == null)
			{
				AddPlotData(plot, plotGroupKey, false, false);
				return;
			}
			view.M_Plot = plot;
			view.PlotGroupKey = plotGroupKey;
			view.ClearAll();
			DrawView(view, plot);
			ApplyZoom(view);
		}

		/// <summary>
		/// Shows plot with no data (a plot just added, before its query is mapped).
		/// </summary>
		public void DrawEmptySelectPlotView(TAoPlot plot)
		{
			if (!HasPlot(plot.Name))
				AddPlotData(plot, null, false, false);
			else
				RefreshPage(plot, null);
			SelectView(GetView(plot.Name));
		}

		public void Clear()
		{
			foreach (TaoPlotView view in plotViewList)
			{
				this.Controls.Remove(view);
				view.Dispose();
			}
			plotViewList.Clear();
			selectedView = null;
		}

		/// <summary>
		/// Selects the view of the index-th plot of the design (TaoViewController.Plots).
		/// </summary>
		public void SelectPlot(int index)
		{
			IList plots = TaoViewController.Instance.Plots;
			if (index < 0 || index >= plots.Count)
			{
				UnSelectPlot();
				return;
			}
			SelectView(GetView(((TAoPlot)plots[index]).Name));
		}

		public void UnSelectPlot()
		{
			SelectView(null);
		}

		#endregion

		#region layout

		/// <summary>
		/// Puts every view back at the location and size of its plot settings, zoomed.
		/// </summary>
		public void SetPlotViewsLocation()
		{
			foreach (TaoPlotView view in plotViewList)
				ApplyZoom(view);
		}

		/// <summary>
		/// Moves the selected plot to location (the move made on another page).
		/// </summary>
		public void SetPlotLocation(Point location)
		{
			if (selectedView == null) return;
			selectedView.regularLocationX = location.X;
			selectedView.regularLocationY = location.Y;
			ApplyZoom(selectedView);
		}

		/// <summary>
		/// Resizes the selected plot (the resize made on another page).
		/// </summary>
		public void SetPlotSize(Size size)
		{
			if (selectedView == null) return;
			selectedView.regularWidth = size.Width;
			selectedView.regularHeight = size.Height;
			ApplyZoom(selectedView);
		}

		public void ZoomIn()
		{
			zoom *= ZoomStep;
			SetPlotViewsLocation();
		}

		public void ZoomOut()
		{
			zoom /= ZoomStep;
			SetPlotViewsLocation();
		}

		/// <summary>
		/// Zooms so that all plots fit in the visible page.
		/// </summary>
		public void FitToPage()
		{
			Rectangle extent = GetPlotsExtent();
			if (extent.Width <= 0 || extent.Height <= 0) return;
			int width = Math.Max(1, ClientSize.Width - spacingWidth);
			int height = Math.Max(1, ClientSize.Height - footer.Height - spacingHeight);
			zoom = Math.Min((double)width / extent.Right, (double)height / extent.Bottom);
			SetPlotViewsLocation();
		}

		/// <summary>
		/// Takes the layout of the plot page settings and lays the plots out again.
		/// </summary>
		public void UpdatePlotPageSettings(PlotPageSettings settings)
		{
			plotPageColumns = settings.NumberOfColumns;
			plotPageLines = settings.NumberOfLines;
			spacingWidth = settings.SpacingWidth;
			spacingHeight = settings.SpacingHeight;
			for (int i = 0; i < plotViewList.Count; i++)
				PlaceInCell((TaoPlotView)plotViewList[i], i);
		}

		#endregion

		#region settings and lines

		/// <summary>
		/// Opens the plot settings dialog of the selected plot.
		/// </summary>
		public void PlotSettings()
		{
			if (selectedView != null)
				selectedView.PlotSettings();
		}

		public void UpdatePlotSettings(PlotSettings settings)
		{
			TaoPlotView view = GetView(settings.PlotName) ?? selectedView;
			if (view != null)
				view.UpdatePlotSettings(settings, zoom);
		}

		/// <summary>
		/// Opens the add-line dialog of the selected plot.
		/// </summary>
		public void AddLine()
		{
			if (selectedView != null)
				selectedView.ShowAddLineForm();
		}

		public void DrawLines(string plotId)
		{
			foreach (TaoPlotView view in ViewsOf(plotId))
			{
				view.ClearLines();
				view.DrawLines();
				view.DrawMCLLines();
			}
		}

		public void UpdatePlotLineLinesSettings(PlotLine line, string lineId)
		{
			if (selectedView != null)
				selectedView.ApplyPlotLineChanges(line.LineSettings, lineId);
		}

		public void UpdateMCLLinesSettings(MCLLine line, string lineId)
		{
			if (selectedView != null)
				selectedView.ApplyMCLLineChanges(line.LineSettings, lineId);
		}

		public void UpdateSeriesSettings(PlotLine line)
		{
			if (selectedView != null)
				selectedView.UpdateSeriesSettings(line);
		}

		public void UpDateSeriesSettings(string plotId, string seriesId, SeriesType seriesType, bool applyToAll)
		{
			foreach (TaoPlotView view in ViewsOf(plotId))
				view.UpdateSeriesSettings(seriesId, seriesType, applyToAll);
		}

		public void ChangeSeriesType(string plotId, string seriesId)
		{
			foreach (TaoPlotView view in ViewsOf(plotId))
				view.ChangeSeriesType(seriesId);
		}

		#endregion

		#region images

		public void CopyToClipBoard()
		{
			using (Bitmap page = CreatePageBitmap())
				Clipboard.SetImage(page);
			MessagePublisher.publishInformation("viewer.taoPlotView.AddedClipBoard");
		}

		/// <summary>
		/// Saves the page as an image file chosen by the user.
		/// </summary>
		public void ExportPlotPageToImage()
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = "PNG image (*.png)|*.png|Bitmap (*.bmp)|*.bmp|Enhanced metafile (*.emf)|*.emf";
				dialog.FileName = "Page" + pageNumber;
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				if (dialog.FilterIndex == 3)
				{
					using (Image metafile = CreateMetafileImage(null))
						metafile.Save(dialog.FileName);
				}
				else
				{
					using (Bitmap page = CreatePageBitmap())
						page.Save(dialog.FileName, dialog.FilterIndex == 2 ? ImageFormat.Bmp : ImageFormat.Png);
				}
			}
		}

		/// <summary>
		/// Saves the page as the metafile "index.emf" in the temporary folder, for the report.
		/// </summary>
		public void ExportPlotPageToImage2(int index)
		{
			using (Image metafile = CreateMetafileImage(null))
				metafile.Save(System.IO.Path.Combine(System.IO.Path.GetTempPath(), index + ".emf"));
		}

		/// <summary>
		/// The page recorded as a metafile; with page settings, scaled to fit the printable area.
		/// </summary>
		public Image CreateMetafileImage(PageSettings pageSettings)
		{
			Rectangle extent = GetPlotsExtent();
			Size size = new Size(Math.Max(1, extent.Right), Math.Max(1, extent.Bottom));
			float scale = 1;
			if (pageSettings != null)
			{
				Rectangle bounds = pageSettings.Bounds;
				Margins m = pageSettings.Margins;
				float width = bounds.Width - m.Left - m.Right, height = bounds.Height - m.Top - m.Bottom;
				scale = Math.Min(width / size.Width, height / size.Height);
			}

			using (Bitmap reference = new Bitmap(1, 1))
			using (Graphics rg = Graphics.FromImage(reference))
			{
				IntPtr hdc = rg.GetHdc();
				try
				{
					Metafile metafile = new Metafile(hdc, new Rectangle(0, 0, (int)(size.Width * scale), (int)(size.Height * scale)), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
					using (Graphics g = Graphics.FromImage(metafile))
					{
						g.ScaleTransform(scale, scale);
						DrawPlots(g);
					}
					return metafile;
				}
				finally
				{
					rg.ReleaseHdc(hdc);
				}
			}
		}

		/// <summary>
		/// The page drawn on a bitmap: every plot at its place.
		/// </summary>
		public Bitmap CreatePageBitmap()
		{
			Rectangle extent = GetPlotsExtent();
			Bitmap bitmap = new Bitmap(Math.Max(1, extent.Right), Math.Max(1, extent.Bottom));
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				DrawPlots(g);
			}
			return bitmap;
		}

		private void DrawPlots(Graphics g)
		{
			foreach (TaoPlotView view in plotViewList)
			{
				Rectangle bounds = ViewBounds(view);
				g.SetClip(bounds);
				view.tChart.Draw(g, bounds);
				g.ResetClip();
			}
		}

		#endregion

		#region helpers

		private TaoPlotView GetView(string plotName)
		{
			foreach (TaoPlotView view in plotViewList)
			{
				if (view.M_Plot != null && view.M_Plot.Name == plotName)
					return view;
			}
			return null;
		}

		private IList ViewsOf(string plotId)
		{
			IList views = new ArrayList();
			foreach (TaoPlotView view in plotViewList)
			{
				if (view.M_Plot != null && (view.M_Plot.Name == plotId || view.PlotId == plotId))
					views.Add(view);
			}
			return views;
		}

		/// <summary>
		/// Draws the plot's series, lines and settings on the view.
		/// </summary>
		private void DrawView(TaoPlotView view, TAoPlot plot)
		{
			view.DrawSeries(plot.PlotSettings.DefaultSeriesType);
			view.DrawLines();
			view.DrawMCLLines();
			view.UpdatePlotSettings(plot.PlotSettings, zoom);
		}

		/// <summary>
		/// Puts a view in the grid cell of its index (row by row) and keeps that place in its
		/// plot settings.
		/// </summary>
		private void PlaceInCell(TaoPlotView view, int index)
		{
			int columns = Math.Max(1, plotPageColumns), lines = Math.Max(1, plotPageLines);
			int pageWidth = Math.Max(ClientSize.Width, 200 * columns);
			int pageHeight = Math.Max(ClientSize.Height - footer.Height, 150 * lines);
			int cellWidth = Math.Max(20, (pageWidth - (columns + 1) * spacingWidth) / columns);
			int cellHeight = Math.Max(20, (pageHeight - (lines + 1) * spacingHeight) / lines);
			int row = (index / columns) % lines, column = index % columns;
			view.regularLocationX = spacingWidth + column * (cellWidth + spacingWidth);
			view.regularLocationY = spacingHeight + row * (cellHeight + spacingHeight);
			view.regularWidth = cellWidth;
			view.regularHeight = cellHeight;
			ApplyZoom(view);
			StorePlace(view);
		}

		private void StorePlace(TaoPlotView view)
		{
			PlotSettings settings = view.M_Plot.PlotSettings;
			if (settings == null) return;
			settings.PlotLocation = new Point(view.regularLocationX, view.regularLocationY);
			settings.PlotSize = new Size(view.regularWidth, view.regularHeight);
			view.M_Plot.PlotSettings = settings;
		}

		private void ApplyZoom(TaoPlotView view)
		{
			view.Zoom = zoom;
			view.Bounds = ViewBounds(view);
		}

		private Rectangle ViewBounds(TaoPlotView view)
		{
			return new Rectangle((int)Math.Round(view.regularLocationX * zoom), (int)Math.Round(view.regularLocationY * zoom),
				Math.Max(1, (int)Math.Round(view.regularWidth * zoom)), Math.Max(1, (int)Math.Round(view.regularHeight * zoom)));
		}

		private Rectangle GetPlotsExtent()
		{
			Rectangle extent = Rectangle.Empty;
			foreach (TaoPlotView view in plotViewList)
				extent = extent.IsEmpty ? ViewBounds(view) : Rectangle.Union(extent, ViewBounds(view));
			return extent;
		}

		private void SelectView(TaoPlotView view)
		{
			foreach (TaoPlotView v in plotViewList)
				v.BorderStyle = v == view ? BorderStyle.FixedSingle : BorderStyle.None;
			selectedView = view;
		}

		private void HookView(TaoPlotView view)
		{
			view.OnPlotLineDeleted += (plotId, lineId) => OnPlotLineDeleted?.Invoke(plotId, lineId);
			view.OnPlotLineAdded += () => OnPlotLineAdded?.Invoke();
			view.OnPlotLineSettingsChanged += (plotId, lineId, settings, all) => OnPlotLineSettingsChanged?.Invoke(plotId, lineId, settings, all);
			view.OnSeriesTypeChanged += (plotId, seriesId, settings) => OnSeriesTypeChanged?.Invoke(plotId, seriesId, settings);
			view.OnSeriesSettingsChanged += (plotId, seriesId, settings, all) => OnSeriesSettingsChanged?.Invoke(plotId, seriesId, settings, all);
			view.OnPlotSettingsChanged += sett => OnPlotSettingsChanged?.Invoke(sett);
			view.OnPlotSettingsNeedRefresh += sett => OnPlotSettingsNeedRefresh?.Invoke(sett);
			view.OnSelectPlot += plotId => { SelectView(GetView(plotId)); OnSelectPlot?.Invoke(plotId); };
			view.OnKeyDown += View_KeyDown;
			view.TChartMouseDownHandler += View_MouseDown;
			view.TChartMouseMoveHandler += View_MouseMove;
			view.TChartMouseUpHandler += View_MouseUp;
		}

		/// <summary>
		/// Delete removes the selected plot from the design (the Viewer's owner does it).
		/// </summary>
		private void View_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && selectedView != null && onRemoveSelectPlot != null)
				onRemoveSelectPlot(selectedView.M_Plot.Name);
		}

		/// <summary>
		/// A left press selects the plot and starts moving it, or resizing it when it is on the
		/// band at the bottom right corner.
		/// </summary>
		private void View_MouseDown(object sender, MouseEventArgs e)
		{
			TaoPlotView view = (TaoPlotView)sender;
			SelectView(view);
			OnSelectPlot?.Invoke(view.M_Plot.Name);
			if (e.Button != MouseButtons.Left) return;
			dragView = view;
			dragStart = view.PointToScreen(e.Location);
			dragBounds = view.Bounds;
			resizing = e.X >= view.Width - ResizeBand && e.Y >= view.Height - ResizeBand;
		}

		private void View_MouseMove(object sender, MouseEventArgs e)
		{
			TaoPlotView view = (TaoPlotView)sender;
			if (dragView == null)
			{
				view.Cursor = e.X >= view.Width - ResizeBand && e.Y >= view.Height - ResizeBand ? Cursors.SizeNWSE : Cursors.Default;
				return;
			}
			Point now = view.PointToScreen(e.Location);
			int dx = now.X - dragStart.X, dy = now.Y - dragStart.Y;
			if (resizing)
				dragView.Size = new Size(Math.Max(40, dragBounds.Width + dx), Math.Max(40, dragBounds.Height + dy));
			else
				dragView.Location = new Point(Math.Max(0, dragBounds.X + dx), Math.Max(0, dragBounds.Y + dy));
		}

		/// <summary>
		/// Ends a move or resize: keeps the new place in the plot settings and tells the Viewer.
		/// </summary>
		private void View_MouseUp(object sender, MouseEventArgs e)
		{
			TaoPlotView view = dragView;
			dragView = null;
			if (view == null || view.Bounds == dragBounds) return;
			view.regularLocationX = (int)Math.Round(view.Left / zoom);
			view.regularLocationY = (int)Math.Round(view.Top / zoom);
			view.regularWidth = (int)Math.Round(view.Width / zoom);
			view.regularHeight = (int)Math.Round(view.Height / zoom);
			StorePlace(view);
			Point location = new Point(view.regularLocationX, view.regularLocationY);
			if (resizing)
				OnResizePlot?.Invoke(location, view.regularWidth, view.regularHeight, false);
			else
				OnMovePlot?.Invoke(location);
			OnPageModified?.Invoke(true);
		}

		#endregion
	}
}

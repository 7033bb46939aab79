/*
 * A WinForms control that shows the plots of an AOC model as a stack of TaoPlotPage controls, one
 * page per plot group: page i holds group i of every plot's retrieved data, and only the front
 * page is visible. Draw and RefreshViewer read the plots from TaoViewController.Instance.Plots,
 * retrieve their data and grow or shrink the page list through MaxPlotGroupsCount before handing
 * groups to pages. Each page's events come back to private handlers here, which replay the change
 * on every page so all pages stay in step, then pass it on through this control's own events.
 * Navigation updates the footer and reports button state through OnActivePageChange. Printing
 * walks the FromPage and ToPage counters, and export writes temporary EMF files that are passed to
 * the native report functions.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;

using telnetia.aoc.business;
using telnetia.aoc.business.internacionalization;
using TeeChart;
using TeeChart.Styles;
using Altova.Types;
using telnetia.aoc.charting.core.chart;
using Telnetia.Aoc.Storage;

namespace telnetia.aoc.viewer.controls
{
	/// <summary>
	/// Summary description for Viewer.
	/// </summary>
	public class Viewer : System.Windows.Forms.UserControl
	{

		#region Declarations

		#region PlotLineDeleted

		/// <summary>
		/// Raised by plotPage_OnPlotLineDeleted only after every page has redrawn the lines of the
		/// affected plot.
		/// </summary>
		public delegate void PlotLineDeleted(string plotId, string lineId);
		public event PlotLineDeleted OnPlotLineDeleted;

		#endregion

		#region PlotLineAdded

		/// <summary>
		/// Raised after every page has redrawn the lines of the plot at selectedPlot.
		/// </summary>
		public delegate void PlotLineAdded();
		public event PlotLineAdded OnPlotLineAdded;

		#endregion

		#region PlotLineChanged

		/// <summary>
		/// Raised by plotPage_OnPlotLineSettingsChanged after all pages have redrawn; the page
		/// event's applyToAll flag is not passed on.
		/// </summary>
		public delegate void PlotLineSettingsChanged(string plotId, string lineId, SeriesSettings settings);
		public event PlotLineSettingsChanged OnPlotLineSettingsChanged;

		#endregion

		#region MCLineSettingsChanged

		public delegate void MCLineSettingsChanged(string plotId, string lineId, SeriesSettings settings);
		public event MCLineSettingsChanged OnMCLineSettingsChanged;
		 
		#endregion

		#region LinesColumnsChanged

		/// <summary>
		/// Raised by CheckTaoPlotPageColsAndLines with columns first and lines second, and only
		/// once the user has accepted a grid large enough for the plots.
		/// </summary>
		public delegate void ChangePlotPagesColsAndLines(int col, int line);
		public event ChangePlotPagesColsAndLines OnChangeTaoPlotPagesColsAndLines;

		#endregion

		#region SelectPlotEvent

		/// <summary>
		/// Forwarded from the pages, and also raised by Draw with the saved name when the selected
		/// index points to a different plot after redrawing.
		/// </summary>
		public delegate void SelectPlotEvent(string PlotID);
		public event SelectPlotEvent OnSelectPlot;

		#endregion

		#region ResizePlotEvent

		/// <summary>
		/// Forwarded before the other pages are resized, without the page event's IsOnlySetSize
		/// flag.
		/// </summary>
		public delegate void ResizePlotEvent(Point location,int width,int height);
		public event ResizePlotEvent OnResizePlot;

		#endregion

		#region MovePlotEvent

		/// <summary>
		/// Forwarded before the other pages are moved to the same location.
		/// </summary>
		public delegate void MovePlotEvent(Point location);
		public event MovePlotEvent OnMovePlot;

		#endregion

		#region LegendSettingsChanged

		/// <summary>
		/// Forwarded from a page, followed by OnViewerModified(true).
		/// </summary>
		public delegate void LegendChangedEvent(PlotSettings sett);
		public event LegendChangedEvent OnPlotSettingsChanged;

		#endregion

		#region SettingsViewerMustBeRefreshed

		/// <summary>
		/// Forwarded from a page as is; unlike OnPlotSettingsChanged, it does not mark the viewer
		/// modified.
		/// </summary>
		public delegate void SettingsViewerMustBeRefreshedEvent(PlotSettings sett);
		public event SettingsViewerMustBeRefreshedEvent OnPlotSettingsNeedRefresh;

		#endregion

		#region ModifiedEvent

		/// <summary>
		/// Carries true after series, type, move, resize and plot-settings changes, and carries the
		/// page's own flag when it comes through plotPage_OnPageModified.
		/// </summary>
		public delegate void ModifiedEvent(bool modified);
		public event ModifiedEvent OnViewerModified;

		#endregion

		#region	onRemoveSelectPlot

		/// <summary>
		/// Passed straight through from the pages.
		/// </summary>
		public delegate void OnRemoveSelectPlotEvent(string PlotID);
		public event OnRemoveSelectPlotEvent onRemoveSelectPlot;

		#endregion

		#region	onRemoveSelectPlot

		/// <summary>
		/// Raised when the user cancels the grid dialog in CheckTaoPlotPageColsAndLines, so a
		/// listener can undo the plot whose addition triggered the check.
		/// </summary>
		public delegate void OnRemoveAddedPlotEvent();
		public event OnRemoveAddedPlotEvent onRemoveAddedPlot;

		#endregion

		#region OnActivePageChange

		/// <summary>
		/// Tells the host which navigation buttons to enable; ArrangeButtons and RefreshViewer call
		/// it without a null check, so a handler must be attached before GoToPage or RefreshViewer
		/// run.
		/// </summary>
		public delegate void OnActivePageChangeEvent(bool enableNext, bool enablePrior);
		public event OnActivePageChangeEvent OnActivePageChange;

		#endregion

		#region DllImports MADE LIKE WINAPI, TO HGBPRT.DLL

		/// <summary>
		/// Native report entry points, used in this order by ExportPlotPageToImage2: init_report
		/// with connection and project, report_plot with the title and a semicolon-terminated list
		/// of image paths, show when report_plot returned true, and close_report at the end.
		/// </summary>
		[DllImport("hgbrpt.dll")]
		private static extern bool report_plot(string titul, string conn_str, bool bAdd);

		[DllImport("hgbrpt.dll")]
		private static extern void show();

		[DllImport("hgbrpt.dll")]
		private static extern bool report_3D(string strFile, string titul, bool bAdd);	

		[DllImport("hgbrpt.dll")]
		private static extern bool init_report(string conn_str, int id_project);

		[DllImport("hgbrpt.dll")]
		private static extern void close_report();

		#endregion

		/// <summary>
		/// Designer container; Dispose only releases it when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Storage model the plots come from; set through Aoc, which rejects null, and read by
		/// Draw, RefreshViewer and GetAoPlotPage.
		/// </summary>
		Telnetia.Aoc.Storage.AocType aoc;

		/// <summary>
		/// Ordered TaoPlotPage list: index i holds plot group i and is shown to the user as page
		/// i+1. Every page in it is also a child control, and BringToFront selects which one is
		/// visible.
		/// </summary>
		private IList taoPlotPageList;

		/// <summary>
		/// Index into TaoViewController.Instance.Plots of the selected plot; -1 means no selection.
		/// </summary>
		private int selectedPlot = -1;
		/// <summary>
		/// Page count the data needs. It starts at 1 to match the single page the constructor
		/// creates, and MaxPlotGroupsCount grows or shrinks the page list from this value.
		/// </summary>
		private int maxPlotGroupsCount = 1;//nr máximo de séries

		private PrintDocument printGraph;
		private PrintDialog printDialog;
		private PageSetupDialog pageSetupDialog1;
		private PrintPreviewDialog printPreviewDialog1;

		/// <summary>
		/// Zero-based index of the visible page; footers show it plus one.
		/// </summary>
		private int plotPageIndex = 0;

		//Printing Parameters
		private int PageCount = 0;
		/// <summary>
		/// FromPage and ToPage are one-based page numbers: printGraph_PrintPage prints page
		/// FromPage and then advances it until it equals ToPage.
		/// </summary>
		private int FromPage = 0;
		private int ToPage = 0;
		#endregion		
		#region Constructors

		/// <summary>
		/// Aoc must be set before NewTaoPlotPage, and SelectedPlot = 0 is pushed to the one page
		/// just created. InitializeComponent comes last and creates the print objects. Any
		/// exception that is not an AquaChartingException is wrapped in one.
		/// </summary>
		public Viewer(Telnetia.Aoc.Storage.AocType lAoc)
		{
			try
			{
				this.Aoc = lAoc; //needs to be before call NewTaoPlotPage()
				taoPlotPageList = new ArrayList();
				NewTaoPlotPage();
				SelectedPlot = 0;
				InitializeComponent();
			}
			catch (AquaChartingException aqce)
			{
				throw aqce;
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.Viewer.ErrorAddPlotPage", ex.Message);
			}
		}
		#endregion

		public static void Log(string msg)
		{
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only explicit disposal releases the designer container; the base class handles the
			// rest.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer Generated Code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(Viewer)); 

			this.printGraph = new System.Drawing.Printing.PrintDocument();
			printGraph.OriginAtMargins = true;
			printGraph.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printGraph_PrintPage);
			this.printDialog = new PrintDialog();
			this.pageSetupDialog1 = new PageSetupDialog();
			this.printPreviewDialog1 = new PrintPreviewDialog();

			this.printDialog.AllowSelection = true;
			this.printDialog.AllowSomePages = true;
			this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog1.Enabled = true;
			this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(res.GetObject("printPreviewDialog1.Icon")));
			this.printPreviewDialog1.Location = new System.Drawing.Point(375, 34);
			this.printPreviewDialog1.MinimumSize = new System.Drawing.Size(375, 250);
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.TransparencyKey = System.Drawing.Color.Empty;
			this.printPreviewDialog1.Visible = false;
			
			this.BackColor = System.Drawing.Color.White;
			this.Name = "Viewer";
			this.Size = new System.Drawing.Size(600,464);

		}
		#endregion

		#region PlotPage Manipulation
		/// <summary>
		/// Creates one page and subscribes it to the private handlers below, so a change made on
		/// any page reaches the others through this control. It then adds the page to the list and
		/// to Controls, and brings the current page back to front so that appending pages does not
		/// change what is visible.
		/// </summary>
		private void NewTaoPlotPage() 
		{
			try
			{
				// The number passed is the new page's one-based position; for example, with two
				// existing pages it is 3.
				TaoPlotPage plotPage = new TaoPlotPage(taoPlotPageList.Count+1);
				plotPage.OnPlotLineSettingsChanged += new TaoPlotPage.PlotLineSettingsChanged(plotPage_OnPlotLineSettingsChanged);
				plotPage.OnPlotLineAdded += new TaoPlotPage.PlotLineAdded(plotPage_OnPlotLineAdded);
				plotPage.OnPlotLineDeleted += new TaoPlotPage.PlotLineDeleted(plotPage_OnPlotLineDeleted);
				plotPage.OnSeriesSettingsChanged += new TaoPlotPage.SeriesSettingsChanged(plotPage_OnSeriesSettingsChanged);
				plotPage.OnSeriesTypeChanged += new TaoPlotPage.SeriesTypeChanged(plotPage_OnSeriesTypeChanged);
				plotPage.OnSelectPlot += new TaoPlotPage.SelectPlotEvent(plotPage_OnSelectPlot);
				plotPage.OnMovePlot += new TaoPlotPage.MovePlotEvent(plotPage_OnMovePlot);
				plotPage.OnResizePlot += new TaoPlotPage.ResizePlotEvent(plotPage_OnResizePlot);
				plotPage.OnPlotSettingsChanged += new TaoPlotPage.LegendChangedEvent(plotPage_OnPlotSettingsChanged);
				plotPage.OnPlotSettingsNeedRefresh+=new TaoPlotPage.SettingsViewerMustBeRefreshedEvent(plotPage_OnPlotSettingsNeedRefresh);
				plotPage.OnPageModified +=new TaoPlotPage.ModifiedEvent(plotPage_OnPageModified);
				plotPage.onRemoveSelectPlot +=new TaoPlotPage.OnRemoveSelectPlotEvent(plotPage_onRemoveSelectPlot);

				taoPlotPageList.Add(plotPage);
				this.Controls.Add(plotPage);
				((TaoPlotPage)taoPlotPageList[plotPageIndex]).BringToFront();
			}
			catch (AquaChartingException aqce)
			{
				throw aqce;
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorAddPlot", ex.Message);
			}
		}
		public int GetPageCount()
		{
			return this.taoPlotPageList.Count;
		}
		public int GetCurrentPage()
		{
			return this.plotPageIndex;
		}

		/// <summary>
		/// Returns whether another forward step is still possible after the move. With 3 pages at
		/// index 0 it moves to 1 and returns true. From 1 it moves to 2 and returns false. At 2 it
		/// does not move and returns false.
		/// </summary>
		public bool NextPage()
		{
			bool canNext = false;
			try
			{
				if(plotPageIndex < this.taoPlotPageList.Count -1)
				{
					plotPageIndex++;
					((TaoPlotPage)taoPlotPageList[plotPageIndex]).setFooter("Page " + (plotPageIndex+1)+" of "+ taoPlotPageList.Count);
					((TaoPlotPage)taoPlotPageList[plotPageIndex]).BringToFront();
					if(plotPageIndex < this.taoPlotPageList.Count -1) //após avançar ainda posso avançar mais?
						canNext =true; 
				}
			}
			catch (AquaChartingException aqce)
			{
				throw aqce;
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.Viewer.ErrorGoingNextPage", ex.Message);
			}
			return canNext;

		}
		/// <summary>
		/// Mirror of NextPage. With 3 pages at index 2 it moves to 1 and returns true; from 1 it
		/// moves to 0 and returns false.
		/// </summary>
		public bool PreviousPage()
		{
			bool canPrior = false;
			try
			{
				if(plotPageIndex > 0)
				{
					plotPageIndex--;
					((TaoPlotPage)taoPlotPageList[plotPageIndex]).setFooter("Page " + (plotPageIndex+1)+" of "+ taoPlotPageList.Count);
					((TaoPlotPage)taoPlotPageList[plotPageIndex]).BringToFront();
					if(plotPageIndex >0)	//Após retroceder ainda da para retroceder?
						canPrior=true;
				}
			}
			catch (AquaChartingException aqce)
			{
				throw aqce;
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.Viewer.ErrorGoingPreviusPage", ex.Message);
			}
			return canPrior;

		}
		/// <summary>
		/// An index outside 0..Count-1 throws IndexOutOfRangeException. The general catch rewraps
		/// it as an AquaChartingException, so no footer or button update happens. For example,
		/// GoToPage(3) with 3 pages throws.
		/// </summary>
		public void GoToPage(int pageIndex)
		{
			try
			{
				if(pageIndex >= 0 && pageIndex <= this.taoPlotPageList.Count -1)
				{
					plotPageIndex = pageIndex;
					((TaoPlotPage)taoPlotPageList[plotPageIndex]).BringToFront();	
				}
				else
				{
					throw new System.IndexOutOfRangeException("pageIndex out of pagelist range");
				}
				
				//no render....
				((TaoPlotPage)taoPlotPageList[plotPageIndex]).setFooter("Page " + (plotPageIndex+1)+" of "+ taoPlotPageList.Count);

				ArrangeButtons(plotPageIndex,taoPlotPageList.Count);
			}
			catch (AquaChartingException aqse)
			{
				MessagePublisher.publish(aqse);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.Viewer.ErrorGoingSpecifiedPage", ex.Message);
			}
		}

		/// <summary>
		/// Maps position to button state. Count 1 gives neither button; count 3 gives next only at
		/// index 0, both at 1 and prior only at 2. A count of 0 matches no branch and leaves both
		/// buttons true.
		/// </summary>
		private void ArrangeButtons(int pageindex,int count)
		{
			//Faz um pré arranjo de quais os botões activos.
			//Enable anterior, enable Seguinte, counter actual
			bool enableNext = true;
			bool enablePrior = true;
			if(pageindex == 0 && count == 1) //só 1 página
			{
				enablePrior = false;
				enableNext = false;
			}
			else if(pageindex == 0 && count >1) // +1 página mas estou na 1ª
			{
				enableNext = true;
				enablePrior = false;
			}
			else if(pageindex > 0 && pageindex < count-1) //>1páginas e estou em alguma do meio
			{
				enableNext = true;
				enablePrior = true;
			}
			else if(pageindex == count-1) //última página
			{
				enableNext = false;
				enablePrior = true;
			}
			// Invoca a toolStrip
			OnActivePageChange(enableNext,enablePrior);
		}
		#endregion		

		#region TaoPlotDesigner public properties/methods
		/// <summary>
		/// Asks every page to place its plot views again, for example after grid settings change.
		/// </summary>
		public void ResetPlotViewsLocations()
		{
			try
			{
				foreach (TaoPlotPage p in taoPlotPageList)
				{
					p.SetPlotViewsLocation();
				}
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorResetingPlotViewLocations", ex.Message);
			}
		}

		public Telnetia.Aoc.Storage.AocType Aoc
		{
			get { return this.aoc;}
			set	
			{
				if (value == null)
					throw new ArgumentNullException("Aoc", "Aoc cannot be null!");
				this.aoc = value;
			}
		}

		/// <summary>
		/// The value is pushed to every page before being stored, including -1 for no selection.
		/// </summary>
		public int SelectedPlot
		{
			get{return selectedPlot;}
			set
			{
				foreach (TaoPlotPage p in taoPlotPageList)
				{
					p.SelectPlot(value);
				}
				selectedPlot = value;
			}

		}

		/// <summary>
		/// Keeps the page list as long as the largest group count. Values of 0 or less become 1, so
		/// one page always remains. The difference is taken from the previous stored value, not
		/// from the list, so both must agree. Growing from 1 to 3 calls NewTaoPlotPage twice.
		/// Shrinking from 3 to 1 removes indexes 2 and 1 from the list tail.
		/// </summary>
		private int MaxPlotGroupsCount
		{
			get{return maxPlotGroupsCount;}
			set
			{
				if (value <= 0)
					value = 1;
				int difference = value - maxPlotGroupsCount;
				maxPlotGroupsCount = value;
				if (difference > 0)
				{
					for (int i = 0; i < difference; i++)
						NewTaoPlotPage();
				}
				else if (difference < 0)
				{
					int count = taoPlotPageList.Count;
					// The loop runs from the last index down to count+difference; for count 3 and
					// difference -2 it removes indexes 2 and 1.
					for (int i = count - 1; i >= count + difference; i--)
						taoPlotPageList.RemoveAt(i);
				}
				if (plotPageIndex >= 0)
				{
					if (plotPageIndex < taoPlotPageList.Count)
					{
						((TaoPlotPage)taoPlotPageList[plotPageIndex]).BringToFront();
						return;
					}
					// The current page was removed, so the index moves to the last remaining page.
					// The footer and front page are left for callers such as RefreshViewer's
					// finally block to update.
					plotPageIndex = taoPlotPageList.Count - 1;
					return;
				}
				// Reached only when plotPageIndex is negative.
				GoToPage(0);
			}
		}
		#endregion

		#region [ Get Settings - Métodos que não Invocam métodos no PlotPage]

		/// <summary>
		/// Returns the model's first plot page, or null when it has none.
		/// </summary>
		private Telnetia.Aoc.Storage.AoPlotPageType GetAoPlotPage()
		{
			try
			{
				//se há algum AoPLot então há 1 PlotPage.
				if (this.aoc.AoPlotPageCount > 0)
						return this.aoc.GetAoPlotPageAt(0);
				else
						return null;
			}
			catch (AquaChartingException aqce)
			{
				throw aqce;
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.Viewer.ErrorGetPlotPage", ex.Message);
			}
		}

		/// <summary>
		/// Returns null when selectedPlot is out of range or an AquaChartingException occurs. A
		/// null plot page surfaces as another exception, which is wrapped instead.
		/// </summary>
		public Telnetia.Aoc.Storage.TAoPlotTemplate GetSelectedPlot()
		{
			try
			{
				return this.GetAoPlotPage().AoPlots.GetAoPlotAt(selectedPlot);
			}
			catch (AquaChartingException)
			{
				return null;
			}
			catch (IndexOutOfRangeException)
			{
				return null;
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSelectingPlotView", ex.Message);
			}
		}
		#endregion

		#region RefreshViewer
		/// <summary>
		/// Returns true when nPlot plots fit the shared grid of lines times columns. Otherwise it
		/// opens the grid dialog, preloaded with the current values, and shows it again with a
		/// warning while the chosen grid is still too small. Accepting commits the grid to the
		/// static TaoPlotPage fields and raises OnChangeTaoPlotPagesColsAndLines. Cancelling at any
		/// point raises onRemoveAddedPlot and returns false. Example: a 2x2 grid holds 4 plots, so
		/// a fifth plot opens the dialog, and choosing 2x3 gives capacity 6 and accepts.
		/// </summary>
		public bool CheckTaoPlotPageColsAndLines(int nPlot)
		{
			bool bRefreshViewer = false;
			try
			{
				//is nPlot bigger then the capacity of the taoplot page?
				int size = TaoPlotPage.plotPageLines*TaoPlotPage.plotPageColumns;
				if(nPlot > size)
				{
					using(LineColumnsForm form = new LineColumnsForm(((TaoPlotPage)taoPlotPageList[plotPageIndex]).plotViewList))
					{
						form.PlotLines = TaoPlotPage.plotPageLines;
						form.PlotColumns = TaoPlotPage.plotPageColumns;
						form.PlotSpacingWidth = TaoPlotPage.spacingWidth;
						form.PlotSpacingHeight = TaoPlotPage.spacingHeight;
						if (form.ShowDialog(this) == DialogResult.OK)
						{
							DialogResult result = DialogResult.OK;
							size = form.PlotLines*form.PlotColumns;
							// A later cancel leaves the loop with result not OK, which takes the
							// same path as an initial cancel.
							while(size < nPlot && result == DialogResult.OK)
							{									
								MessagePublisher.publishWarning("viewer.viewer.TheNumberCellLesserThanPlots");
								result = form.ShowDialog(this);
								size = form.PlotLines*form.PlotColumns;
							}
							if(result == DialogResult.OK)
							{
								// These fields are static, so every page, existing and future,
								// uses the new grid.
								TaoPlotPage.plotPageLines = form.PlotLines;
								TaoPlotPage.plotPageColumns = form.PlotColumns;
								TaoPlotPage.spacingWidth = form.PlotSpacingWidth;
								TaoPlotPage.spacingHeight = form.PlotSpacingHeight;
								if (OnChangeTaoPlotPagesColsAndLines != null)
									OnChangeTaoPlotPagesColsAndLines(form.PlotColumns, form.PlotLines);
								bRefreshViewer = true;
							}
							else
							{
								if (onRemoveAddedPlot != null)
									onRemoveAddedPlot();
								bRefreshViewer = false;
							}
						}
						else
						{
							if (onRemoveAddedPlot != null)
								onRemoveAddedPlot();
							bRefreshViewer = false;
						}
					}
				}
				else
				{
					bRefreshViewer = true;
				}
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorChangingPlotPagesColsAndLines", ex.Message);
			}
			return(bRefreshViewer);
		}
 
		/// <summary>
		/// Works in two passes. The first pass retrieves data for every plot that has a source
		/// schema only to find the largest group count, then resizes the page list. The second pass
		/// retrieves again and adds each plot to, or refreshes it on, the pages. The finally block
		/// always restores the footer, the front page, the cursor and the navigation buttons.
		/// </summary>
		public void RefreshViewer()
		{
			Parent.Cursor = Cursors.WaitCursor;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				if (!this.aoc.AoPlotPage.AoPlots.HasAoPlot())
				{
					// With no plots, the value 0 is clamped to 1, which leaves a single page.
					this.MaxPlotGroupsCount = 0;
					return;
				}
				IList plots = TaoViewController.Instance.Plots;

				// Stays 0 when no plot yields groups, and the setter turns that into one page.
				int value = 0; 
				foreach (TAoPlot p in plots)
				{
					TAoPlotData pd = new TAoPlotData();
					if (p.PlotTemplate.HasAoSrcSchema())
					{
						// A plot whose retrieval fails here adds no groups to the count; the
						// second pass retrieves it again and shows any error in a message box.
						try
						{
							p.PlotData = pd;
							p.RetrieveData();
							if (pd.PlotGroupCollection.Count > value)
							{
								value = pd.PlotGroupCollection.Count;
							}
						}
						catch (Exception)
						{
						}
					}
				}

				this.MaxPlotGroupsCount = value;

				//adicionar/alterar todos os plots
				foreach (TAoPlot p in plots)
				{
					TAoPlotData pd = new TAoPlotData();

					// A plot without a source schema has no groups, so it goes onto every page
					// with no key.
					if (!p.PlotTemplate.HasAoSrcSchema())
					{
						for (int j = 0; j < taoPlotPageList.Count; j++)
						{
							if (!((TaoPlotPage)taoPlotPageList[j]).HasPlot(p.Name))
							{
								((TaoPlotPage)taoPlotPageList[j]).AddPlotData(p, null, false, true);
							}
							else
							{
								((TaoPlotPage)taoPlotPageList[j]).RefreshPage(p, null);
							}
						}
					}
					else
					{
						try
						{
							p.PlotData = pd;
							p.RetrieveData();
						}
						catch (Exception e)
						{
							MessageBox.Show(e.Message);
						}					
							
						//caso não tenha dados ele coloca tudo vazio
						if (pd.PlotGroupCollection.Count == 0)
						{
							((TaoPlotPage)taoPlotPageList[0]).RefreshPage(p, null);
							MessagePublisher.publishError("viewer.NoDataRetrieved", p.Name);
						}
						else
						{
							// Group i goes to page i with key PlotKeys[i]; this relies on the
							// first pass having created at least as many pages as this plot has
							// groups.
							for (int i = 0; i < pd.PlotGroupCollection.Count; i++)
							{
								TAoMultiField m = (TAoMultiField)p.PlotData.PlotKeys[i];
								if (!((TaoPlotPage)taoPlotPageList[i]).HasPlot(p.Name))
								{
									((TaoPlotPage)taoPlotPageList[i]).AddPlotData(p, m, false, true);
								}
								else
								{
									((TaoPlotPage)taoPlotPageList[i]).RefreshPage(p, m);
								}
							}
						}
					}
				}
				for (int j=0;j < taoPlotPageList.Count;j++)
				{
						((TaoPlotPage)taoPlotPageList[j]).SelectPlot(SelectedPlot);
				}
				// A static flag set by the plot views; the warning is shown once and then the flag
				// is reset.
				if (TaoPlotView.HasDifferentCategories)
				{
					MessagePublisher.publishWarning("Viewer.TaoPlotViewer.HaveBeTheSameCategoryToConvert");
					TaoPlotView.HasDifferentCategories = false;
				}
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publishErrorMessage(aqce.MessageCode, aqce.notInternacionalizedMessageCode, aqce);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.Viewer.ErrorDrawSeries", ex.Message);

			}
			finally
			{
				((TaoPlotPage)taoPlotPageList[plotPageIndex]).setFooter("Page " + (plotPageIndex+1)+" of "+ taoPlotPageList.Count);
				((TaoPlotPage)taoPlotPageList[plotPageIndex]).BringToFront();
				Parent.Cursor = Cursors.Default;
				// Same mapping as ArrangeButtons, except that a single page also forces the index
				// back to 0.
				if (this.taoPlotPageList.Count == 1) //só 1 página
				{
					this.plotPageIndex = 0;
					OnActivePageChange(false,false);
				}
				else if(plotPageIndex == 0) 
				{
					OnActivePageChange(true,false);
				}
				else if(plotPageIndex == this.taoPlotPageList.Count -1)
				{
					OnActivePageChange(false,true);
				}
				else
				{
					OnActivePageChange(true,true);
				}
			}
		}
        #endregion
        #region Draw
		/// <summary>
		/// Redraws from scratch, but only after the grid check has accepted the plot count. It
		/// clears every page, returns if the model has no plots, and then adds each plot through
		/// DrawAddPlotViewer. A cancelled grid check leaves the pages as they were.
		/// </summary>
		public void Draw(bool rearrangePlots)
		{
			try
			{
				IList plots = TaoViewController.Instance.Plots;
				if (CheckTaoPlotPageColsAndLines(plots.Count))
				{
					ClearPlotPages();

					if (!this.aoc.AoPlotPage.AoPlots.HasAoPlot())
					{
						return;
					}
					
					//Checks for selected plot before removing added plots
					//that eventually could be added to the project and
					// select another plot in the event to avoid excpetion
					string selectedPlotID = "";
					// The selected plot's name is saved before drawing so that, if the list shifts
					// under the saved index, the host can reselect by name.
					if(selectedPlot >= 0)
						selectedPlotID = ((TAoPlot)plots[selectedPlot]).Name;
					foreach (TAoPlot p in plots)
					{
						DrawAddPlotViewer(p, rearrangePlots);
					
					}
					if(!selectedPlotID.Equals("")	&& !((TAoPlot)plots[selectedPlot]).Name.Equals(selectedPlotID))
					{
						OnSelectPlot(selectedPlotID);
					}
						
				}
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.Viewer.ErrorDrawSeries", ex.Message);
			}
			finally
			{
				((TaoPlotPage)taoPlotPageList[plotPageIndex]).setFooter("Page " + (plotPageIndex+1)+" of "+ taoPlotPageList.Count);
			}

		}

		/// <summary>
		/// Asks every page to draw an empty view for the plot.
		/// </summary>
		public void DrawEmptyPlot(TAoPlot plot)
		{
            try
            {
                for (int i = 0; i < taoPlotPageList.Count; i++)
                {
                    ((TaoPlotPage)taoPlotPageList[i]).DrawEmptySelectPlotView(plot);
					
                }
            }
            catch (AquaChartingException aqce)
            {
                MessagePublisher.publish(aqce);
            }
		}
		/// <summary>
		/// Adds the plot to every page with no group data, used when it has no source schema or
		/// retrieved nothing.
		/// </summary>
		private void DrawEmptyPlot(TAoPlot plot, bool rearrangePlots)
		{
			try
			{
				for (int i = 0; i < taoPlotPageList.Count; i++)
				{
					((TaoPlotPage)taoPlotPageList[i]).AddPlotData(plot, rearrangePlots,false);
				}
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.Viewer.ErrorDrawSeries", ex.Message);
			}
		}

		/// <summary>
		/// Retrieves fresh data for the selected plot on each call and returns the named field.
		/// Returns null when the plot has no source schema.
		/// </summary>
		public Object[] GetData(string fieldName)
		{
			TAoPlot plot = ((TAoPlot)TaoViewController.Instance.Plots[selectedPlot]);
			if (plot.PlotTemplate.HasAoSrcSchema())
			{
				if (plot.PlotData == null)
					plot.PlotData = new TAoPlotData();
				plot.RetrieveData();
				return (plot.GetData(fieldName));
			}
			return null;
		}

		/// <summary>
		/// Adds one plot to the pages. Without a source schema, or with no groups retrieved, it
		/// draws empty views on every page and publishes an error in the no-data case. Otherwise
		/// group i goes to page i, and pages are added first if this plot has more groups than
		/// there are pages. Errors are published rather than thrown.
		/// </summary>
		public void DrawAddPlotViewer(telnetia.aoc.business.TAoPlot plot, bool rearrangePlots)
		{
			Parent.Cursor = Cursors.WaitCursor;
			try
			{
				//Pre: há pelo menos um TaoPlotPage
				if (!plot.PlotTemplate.HasAoSrcSchema())
				{
					this.DrawEmptyPlot(plot, rearrangePlots);
					return;
				}
				TAoPlotData plotData = new TAoPlotData();

				try
				{                    
					plot.PlotData = plotData;                                    
					plot.RetrieveData();
				}
				catch (AquaChartingException aqce)
				{
					throw aqce;
				}
				catch (Exception e)
				{
					throw new AquaChartingException("viewer.ErrorGettingPlotData", e.Message);
				}

				try
				{
					if (plotData.PlotGroupCollection.Count == 0)
					{
						MessagePublisher.publishError("viewer.NoDataRetrieved", plot.Name);
						this.DrawEmptyPlot(plot, rearrangePlots);
					}
					else
					{
						// Pages are only added here, never removed; shrinking happens in
						// RefreshViewer.
						if (plotData.PlotGroupCollection.Count > this.maxPlotGroupsCount)
							this.MaxPlotGroupsCount = plotData.PlotGroupCollection.Count;

						for (int i=0; i < plotData.PlotGroupCollection.Count; i++)
						{
							// PlotKeys[i] is the key of group i, and it is passed to page i so
							// that the page shows only that group.
							TAoMultiField m = (TAoMultiField)plot.PlotData.PlotKeys[i];
							((TaoPlotPage)taoPlotPageList[i]).AddPlotData(plot, m, rearrangePlots,false);
						}
					}
				}
				catch (AquaChartingException aqce)
				{
					throw aqce;
				}
				catch (Exception ex)
				{
					throw new AquaChartingException("designer.controls.Viewer.ErrorDrawSeries", ex.Message);
				}
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publishErrorMessage(aqce.MessageCode, aqce.notInternacionalizedMessageCode, aqce);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("viewer.viewer.ErrorDrawingAddedPlotViewer", ex.Message);
			}
			finally
			{

				//Pre: O PlotController está a funcionar atempadamente. De outra forma vai separar em multiplas páginas 
				//	   e no fim estás sempre a apontar a página ZERO, mesmo que ela tenha o indice 4, logo vais ver o que está lá e não o q
				//	   estás a analisar
				//colocado no fim para render ser apenas uma vez.
				((TaoPlotPage)taoPlotPageList[plotPageIndex]).setFooter("Page " + (plotPageIndex+1)+" of "+ taoPlotPageList.Count);
				Parent.Cursor = Cursors.Default;
			}
		}

        /// <summary>
        /// Applied to every page so the zoom stays the same when switching pages.
        /// </summary>
        public void ZoomIn()
        {
            try
            {
                foreach (TaoPlotPage p in taoPlotPageList)
                {
                    p.ZoomIn();
                }
            }
            catch (AquaChartingException aqce)
            {
                MessagePublisher.publish(aqce);
            }
			catch (Exception ex)
            {
                throw new AquaChartingException("designer.controls.Viewer.ErrorZoomIn", ex.Message);
            }
        }

        /// <summary>
        /// Applied to every page, as in ZoomIn.
        /// </summary>
        public void ZoomOut()
        {
            try
            {
                foreach (TaoPlotPage p in taoPlotPageList)
                {
                    p.ZoomOut();
                }
            }
            catch (AquaChartingException aqce)
            {
                MessagePublisher.publish(aqce);
            }
			catch (Exception ex)
            {
                throw new AquaChartingException("designer.controls.Viewer.ErrorZoomOut", ex.Message);
            }
        }

        /// <summary>
        /// Applied to every page, as in ZoomIn.
        /// </summary>
        public void FitToPage()
        {
            try
            {
                foreach (TaoPlotPage p in taoPlotPageList)
                {
                    p.FitToPage();
                }
            }
            catch (AquaChartingException aqce)
            {
                MessagePublisher.publish(aqce);
            }
			catch (Exception ex)
            {
                throw new AquaChartingException("designer.controls.Viewer.ErrorUnZoom", ex.Message);
            }
        }

		/// <summary>
		/// Copies only the visible page.
		/// </summary>
		public void CopyToClipBoard()
		{
			try
			{
				((TaoPlotPage)taoPlotPageList[plotPageIndex]).CopyToClipBoard();
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorCopyingPlotToClipBoard", ex.Message);
			}
		}
		public object[] PrintPlotPages()
		{
			int taoPlotPageListCount = taoPlotPageList.Count;
			object[] result = new object[taoPlotPageListCount];
			for(int i=0; i < taoPlotPageListCount ;i++)
			{
			}
			return result;
		}


        /// <summary>
        /// Exports only the visible page.
        /// </summary>
        public void ExportPlotPageToImage()
        {
            this.ExportPlotPageToImage(plotPageIndex);
        }
        /// <summary>
        /// Builds a semicolon-terminated list of temporary EMF paths named by page index. With temp
        /// path T and 3 pages in multi-image mode the list is T\0.emf;T\1.emf;T\2.emf;, and in
        /// single mode on index 1 it is T\1.emf;. The overload called next writes one file per
        /// page, so these names must match what it writes and then deletes.
        /// </summary>
        public void ExportPlotPageToImage2(int projectId, string connStr,string plotName,bool isMultiImage)
        {
            int plotPageListCount = taoPlotPageList.Count;
            string imagePaths = "";
           
            string path = System.IO.Path.GetTempPath(); // path temporário no HD onde é guradada a imagem do grafico
            int currentPage = plotPageIndex;            // index da página sobre a qual estamos a actuar

            if (isMultiImage)
            {
                // para criar um array asnociativo com: nomes temporários, numero de páginas existentes e o caminho de cada uma
                // para ser passada ao report viewer,
                // para este depois juntar maus q uma página por grafico
                for (int i = 0; i < plotPageListCount; i++)
                {
                    imagePaths = imagePaths + path + "\\" + i.ToString() + ".emf;";
                }
            }
            else
            {
                imagePaths = imagePaths + path + "\\" + currentPage.ToString() + ".emf;";
            }
       
            this.ExportPlotPageToImage2(imagePaths,projectId,connStr,plotName); 

            // Called after the report step whether or not it succeeded.
            Viewer.close_report();


        }

        public void ExportPlotPageToImage(int index)
        {
            try
            {
                ((TaoPlotPage)taoPlotPageList[index]).ExportPlotPageToImage();
            }
            catch (AquaChartingException aqce)
            {
                MessagePublisher.publish(aqce);
            }
            catch (Exception ex)
            {
                throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorExportPlotPageToImage", ex.Message);
            }
        }

        /// <summary>
        /// Each page writes its image under its index, and the report library then builds and shows
        /// the report from the listed paths. Afterwards the temporary files are deleted in index
        /// order. A missing file throws FileNotFoundException, which is wrapped, and any files
        /// after it are left on disk.
        /// </summary>
        public void ExportPlotPageToImage2(string imagePaths, int projectID, string connStr, string plotName)
        {
            try
            {
                int plotPageListCount = taoPlotPageList.Count;
                int i;
                for (i = 0; i < plotPageListCount; i++)
                {
                    ((TaoPlotPage)taoPlotPageList[i]).ExportPlotPageToImage2(i);
                }
                //chama a lib hgbrpt.dll para criar um reports no chartViewer
                Viewer.init_report(connStr, projectID);
                bool t = Viewer.report_plot(plotName, imagePaths, false);
               if (t) { Viewer.show(); }


                //Por fim apaga as imagens temporárias criadas em disco
                string path = System.IO.Path.GetTempPath();
                for (int i1 = 0; i1 < plotPageListCount; i1++)
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(path + "\\" + i1.ToString() + ".emf");
                    if (fi.Exists)
                    {

                        System.IO.File.Delete(path + "\\" + i1.ToString() + ".emf");
                    }
                    else
                    {
                        throw (new System.IO.FileNotFoundException());
                    }
                }

            }
            catch (AquaChartingException aqce)
            {
                MessagePublisher.publish(aqce);
            }
            catch (Exception ex)
            {
                throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorExportPlotPageToImage", ex.Message);
            }
        }


		/// <summary>
		/// Opens plot settings on the visible page only.
		/// </summary>
		public void PlotSettings()
		{
			try
			{
				((TaoPlotPage)taoPlotPageList[plotPageIndex]).PlotSettings();
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.Viewer.ErrorCallLegendSettings", ex.Message);
			}
		}

		/// <summary>
		/// Applied to every page so that all copies of a plot stay identical.
		/// </summary>
		public void UpdatePlotSettings(PlotSettings settings)
		{
			try
			{

				foreach(TaoPlotPage p in taoPlotPageList)
					p.UpdatePlotSettings(settings);
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.Viewer.ErrorUpdatingPlotSettings", ex.Message);
			}
		}
		/// <summary>
		/// On an AquaChartingException, the innermost exception is published. Other exceptions show
		/// the innermost stack trace in a message box and are not rethrown.
		/// </summary>
		public void UpdateSeriesSettings(PlotLine line)
		{
			try
			{
				// Only for all pages
				foreach(TaoPlotPage p in taoPlotPageList)
					p.UpdatePlotLineLinesSettings(line,line.LineId);
			}
			catch (AquaChartingException aqce)
			{
                Exception ex=aqce;
                while(ex.InnerException!=null)
                {
                    ex = ex.InnerException;
                }
                MessagePublisher.publish((AquaChartingException)ex);
            }
			catch (Exception ex)
			{
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                MessageBox.Show("FINAL INNER EXCEPTION: " + ex.StackTrace.ToString());
            }
		}
        /// <summary>
        /// Applied to every page, with no exception handling of its own.
        /// </summary>
        public void UpdateMCLLinesSettings(MCLLine line, string LineID)
        {
                // Only for all pages
            foreach (TaoPlotPage p in taoPlotPageList)
                p.UpdateMCLLinesSettings(line, LineID);
        }
		/// <summary>
		/// Pushes the line settings to every page.
		/// </summary>
		public void UpdatePlotLineSettings(PlotLine line)
		{
				// Update for all plotpages
			foreach(TaoPlotPage p in taoPlotPageList)
				p.UpdateSeriesSettings(line);
		}
		/// <summary>
		/// Views are placed again only after every page has the new settings, and the settings are
		/// then stored in the design controller so they persist.
		/// </summary>
		public void UpdatePlotPageSettings(PlotPageSettings settings)
		{
			foreach(TaoPlotPage p in taoPlotPageList)
				p.UpdatePlotPageSettings(settings);
			this.ResetPlotViewsLocations();
			TaoDesignController.Instance.SetPlotPageSettings(settings);
		}

		/// <summary>
		/// Removes the plot from the controller list only; the pages keep its views until the next
		/// Draw or RefreshViewer.
		/// </summary>
		public void RemovePlot(int index)
		{
			try
			{
				TaoViewController.Instance.Plots.RemoveAt(index);
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorRemovePlot", ex.Message);
			}
		}

		/// <summary>
		/// Returns the control to a single empty page with no selection and the default grid of 2x2
		/// cells with spacing 10. It re-runs InitializeComponent to recreate the print objects.
		/// Because aoc becomes null, Aoc must be set again before Draw or RefreshViewer are called.
		/// </summary>
		public void ClearAll()
		{
			this.aoc = null;
			this.maxPlotGroupsCount=1;
			taoPlotPageList =  new ArrayList();
			plotPageIndex = 0;
			NewTaoPlotPage();
			this.SelectedPlot = -1;
			
			TaoPlotPage.plotPageLines = 2; //repor os valores por defeito?
			TaoPlotPage.plotPageColumns = 2; //repor os valores por defeito?
			TaoPlotPage.spacingWidth = 10;
			TaoPlotPage.spacingHeight = 10;

			this.InitializeComponent();
		}
		/// <summary>
		/// Empties every page but keeps the page count.
		/// </summary>
		public void ClearPlotPages()
		{
			foreach(TaoPlotPage p in taoPlotPageList)
			{
				p.Clear();
			}
		}

		/// <summary>
		/// Clears the selection here and on every page.
		/// </summary>
		public void UnSelectPlot()
		{
			SelectedPlot = -1;
			foreach (TaoPlotPage p in taoPlotPageList)
			{
				p.UnSelectPlot();
			}
		}

		/// <summary>
		/// Adds a line on the visible page; the other pages get it through
		/// plotPage_OnPlotLineAdded.
		/// </summary>
		public void AddLine()
		{
			try
			{
				((TaoPlotPage)taoPlotPageList[plotPageIndex]).AddLine();

			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("Viewer.AddLine.ErrorAddingLine", ex.Message);
			}
		}

		/// <summary>
		/// Removes the line from the view at selectPlot on the visible page, then redraws lines on
		/// every page for the plot at selectedPlot, so the two indexes are expected to name the
		/// same plot.
		/// </summary>
		public void RemoveLine(int selectPlot,string lineID)
		{
			try
			{
                ((TaoPlotView)((TaoPlotPage)taoPlotPageList[plotPageIndex]).plotViewList[selectPlot]).RemoveLine(lineID);
				foreach (TaoPlotPage p in taoPlotPageList)
				{
					p.DrawLines(((TAoPlot)TaoViewController.Instance.Plots[selectedPlot]).Name);
				}
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorDrawLine", ex.Message);
			}
		}

		/// <summary>
		/// Like the other page handlers below, it publishes errors instead of throwing, because it
		/// runs inside a page's event.
		/// </summary>
		private void plotPage_OnPlotLineAdded()
		{
			try
			{
				foreach (TaoPlotPage p in taoPlotPageList)
				{
					p.DrawLines(((TAoPlot)TaoViewController.Instance.Plots[selectedPlot]).Name);
				}
				if (OnPlotLineAdded != null)
					OnPlotLineAdded();
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("designer.controls.Viewer.ErrorChangeSeriesSettings", ex.Message));
			}
		}

		private void plotPage_OnPlotLineDeleted(string plotId, string lineId)
		{
			try
			{
				foreach (TaoPlotPage p in taoPlotPageList)
				{
					p.DrawLines(plotId);
				}
				if (OnPlotLineDeleted != null)
						OnPlotLineDeleted(plotId,lineId);
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("designer.controls.Viewer.ErrorChangeSeriesSettings", ex.Message));
			}
		}
        
        /// <summary>
        /// Before pages refresh, the change is written into the plot template's series settings so
        /// that it is kept in the model. With applyToAll, every series of the same settings type
        /// receives the colour and label visibility; bar series also receive the label font and
        /// colour, and other series receive the line style, width and marker state from interval 0
        /// on all of their intervals. Without applyToAll, only the series whose id matches is
        /// updated. Every page then refreshes.
        /// </summary>
        private void plotPage_OnSeriesSettingsChanged(string plotId, string seriesId, ISeriesSettings settings, bool applyToAll)
		{
			/* Ao alterar o tipo de Plot também ele é refrescado consequentemente,
			 * no Intervalo | Scale, Limites e assim, fica contudo com os valores que tinha antes,
			 * pq nao pedi outra vez os dados, porém estes estão no Aoc, logo é copiado para la isto tbm
			 * quando se modifica os valores do eixo por alguma razão...*/

			try
			{
				// Atualizar as settings que estão no Aoc de modo a que as alterações nao se percam;
				//						Só faz algo quando se usa no template "Storage.ini File Settings", caso contrário vai buscar as
				//						Settings facultadas pelo utilizador
				TAoPlotTemplate template;
				template = TaoDesignController.Instance.GetTAoPlotTemplate();
				if(template.HasAoSeriesSettings())
				{
					if (applyToAll)
					{
						// Fazer para todas a séries
						foreach(TAoSeriesSettings ss in template.MyAoSeriesSettingss)
							if(ss.IdCount>0 && !ss.Id.ToString().Equals("PlotTemplate_Lines") && !ss.Id.ToString().Equals("MCL_LineSettings") )
							{
								ISeriesSettings newSettings = TaoPlotView.GetSeriesSettings(ss);
								if(settings is BarSeriesSettings && settings.GetType()== newSettings.GetType())
								{
									newSettings.SeriesColor = settings.SeriesColor;
									newSettings.LabelVisible = settings.LabelVisible;
									newSettings.LabelFont = settings.LabelFont;
									newSettings.LabelColor = settings.LabelColor;
									TaoPlotView.UpdateSeriesSettings(ss,newSettings);
								}
								else if (settings is SeriesSettings && settings.GetType()== newSettings.GetType())
								{
									newSettings.SeriesColor = settings.SeriesColor;
									newSettings.LabelVisible = settings.LabelVisible;
									// For example, a target with 3 intervals receives interval 0's
									// style, width and marker on intervals 0, 1 and 2.
									for(int j = 0; j <((SeriesSettings)newSettings).GetIntervalsCount() ; j++)
									{
										((SeriesSettings)newSettings).GetSettings(j).LineStyle = ((SeriesSettings)settings).GetSettings(0).LineStyle;
										((SeriesSettings)newSettings).GetSettings(j).LineWidth = ((SeriesSettings)settings).GetSettings(0).LineWidth;
										((SeriesSettings)newSettings).GetSettings(j).MarkerVisible = ((SeriesSettings)settings).GetSettings(0).MarkerVisible;
									}
									TaoPlotView.UpdateSeriesSettings(ss,newSettings);
								}
							}
					}
					else
					{
						// Fazer apenas para a especifica
						foreach(TAoSeriesSettings ss in template.MyAoSeriesSettingss)
							if(ss.IdCount>0 && ss.Id.ToString().Equals(seriesId))
							{
								TaoPlotView.UpdateSeriesSettings(ss,settings);
								break;
							}
					}
				}
				foreach (TaoPlotPage p in taoPlotPageList)
				{
					p.UpDateSeriesSettings(plotId, seriesId, settings.GetSeriesType(),applyToAll);
				}
				if (OnViewerModified != null)
					OnViewerModified(true);
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("designer.controls.Viewer.ErrorChangeSeriesSettings", ex.Message));
			}
		}

		private void plotPage_OnSelectPlot(string PlotID)
		{
			try
			{
				if (OnSelectPlot!=null)
				{
					OnSelectPlot(PlotID);
				}
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSelectingPlotView", ex.Message));
			}
		}

		/// <summary>
		/// The visible page has already moved its plot, so only the other pages are updated here.
		/// </summary>
		private void plotPage_OnMovePlot(Point location)
		{
			try
			{
				if (OnMovePlot != null)
					OnMovePlot(location);
				foreach (TaoPlotPage p in taoPlotPageList)
				{
					if (p != (TaoPlotPage)taoPlotPageList[plotPageIndex])
					{
						p.SetPlotLocation(location);
					}
				}
				if (OnViewerModified != null)
					OnViewerModified(true);
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorMovingPlot", ex.Message));
			}
		}

		/// <summary>
		/// Same propagation as a move, with the size added. IsOnlySetSize suppresses the modified
		/// flag.
		/// </summary>
		private void plotPage_OnResizePlot(Point location,int width,int height,bool IsOnlySetSize)
		{
			try
			{
				if (OnResizePlot != null)
					OnResizePlot(location,width,height);
				foreach (TaoPlotPage p in taoPlotPageList)
				{
					if (p != (TaoPlotPage)taoPlotPageList[plotPageIndex])
					{
						p.SetPlotLocation(location);
						p.SetPlotSize(new Size(width,height));
					}
				}
				if (OnViewerModified != null && IsOnlySetSize == false)
					OnViewerModified(true);
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorResizePlot", ex.Message));
			}
		}

		/// <summary>
		/// Redraws the plot's lines on every page before telling listeners.
		/// </summary>
		private void plotPage_OnPlotLineSettingsChanged(string plotId, string lineId, SeriesSettings settings, bool applyToAll)
		{
			try
			{
				foreach (TaoPlotPage p in taoPlotPageList)
				{
					p.DrawLines(plotId);
				}
				if (OnPlotLineSettingsChanged != null)
				{
					OnPlotLineSettingsChanged(plotId, lineId, settings);
				}
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("designer.controls.Viewer.ErrorChangeLegendSettings", ex.Message));
			}
		}

		private void plotPage_OnPlotSettingsChanged(PlotSettings sett)
		{
			try
			{
				if (OnPlotSettingsChanged != null)
					OnPlotSettingsChanged(sett);
				if (OnViewerModified != null)
					OnViewerModified(true);
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("designer.controls.Viewer.ErrorChangeLegendSettings", ex.Message));
			}
		}

		private void plotPage_OnPlotSettingsNeedRefresh(PlotSettings sett)
		{
			try
			{
				if (OnPlotSettingsNeedRefresh != null)
					OnPlotSettingsNeedRefresh(sett);
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("designer.controls.Viewer.ErrorChangeLegendSettings", ex.Message));
			}
		}

		private void plotPage_OnPageModified(bool modified)
		{
			try
			{
				if (OnViewerModified != null)
					OnViewerModified(modified);
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorModifyPlotDesigner", ex.Message));
			}
		}

		private void plotPage_onRemoveSelectPlot(string PlotID)
		{
			if(onRemoveSelectPlot!=null)
			{
				onRemoveSelectPlot(PlotID);
			}
		}

		/// <summary>
		/// Prints page FromPage (one-based) and asks for another page while FromPage is below
		/// ToPage. With FromPage 1 and ToPage 3, calls print pages 1, 2 and 3, and only the third
		/// call leaves HasMorePages false. Each page is rendered to a metafile sized from the page
		/// settings and drawn at the top-left margin.
		/// </summary>
		private void printGraph_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{	
			try
			{
				int plotPageListCount = taoPlotPageList.Count;
				if (FromPage < ToPage)
				{
					e.HasMorePages = true;
				} 
				
				System.Drawing.Printing.Margins margins = printGraph.DefaultPageSettings.Margins;
				System.Drawing.Image img = ((TaoPlotPage)taoPlotPageList[FromPage-1]).CreateMetafileImage(e.PageSettings);
                
				e.Graphics.DrawImage(img,margins.Left,margins.Top,img.Width,img.Height);

				if (FromPage!=ToPage)
					FromPage++;
				img.Dispose();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		#region Print Preview
		/// <summary>
		/// Uses a new print document without the margin and landscape setup of Print. The range is
		/// reset to all pages because a preview run advances FromPage just as printing does.
		/// </summary>
		public void Print2()
		{
			this.printGraph = new System.Drawing.Printing.PrintDocument();
			this.printGraph.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printGraph_PrintPage);
			this.printPreviewDialog1.Document = printGraph;
			this.pageSetupDialog1.Document = printGraph;
			FromPage = 1;
			ToPage = taoPlotPageList.Count;
			this.printPreviewDialog1.ShowDialog();
		}
		#endregion

		/// <summary>
		/// Sets landscape and 20-unit margins (hundredths of an inch), and offers all pages by
		/// default. AllPages prints from 1 to Count, Selection prints only the visible page, and
		/// any other range uses the page numbers from the dialog.
		/// </summary>
		public void Print()
		{
			try
			{
				printGraph.DefaultPageSettings.PrinterSettings.MaximumPage = taoPlotPageList.Count;
				printGraph.DefaultPageSettings.Landscape = true;
				printGraph.DefaultPageSettings.Margins.Bottom = 20;
				printGraph.DefaultPageSettings.Margins.Left = 20;
				printGraph.DefaultPageSettings.Margins.Right = 20;
				printGraph.DefaultPageSettings.Margins.Top = 20;
				printDialog.Document = printGraph;

				printDialog.PrinterSettings.FromPage = 1;
				printDialog.PrinterSettings.MaximumPage = taoPlotPageList.Count;
				printDialog.PrinterSettings.ToPage = taoPlotPageList.Count;				
				FromPage = 1;
				ToPage = taoPlotPageList.Count;

				if ((printDialog.ShowDialog() == DialogResult.OK)  && printDialog.PrinterSettings.IsValid)
				{
					if (printDialog.PrinterSettings.PrintRange == PrintRange.AllPages)
					{
						ToPage = taoPlotPageList.Count;
					}
					else if (printDialog.PrinterSettings.PrintRange == PrintRange.Selection)
					{
						FromPage = plotPageIndex+1;
						ToPage = plotPageIndex+1;
					}
					else
					{
						FromPage = printDialog.PrinterSettings.FromPage;
						ToPage = printDialog.PrinterSettings.ToPage;
					}

					printGraph.Print();
				}
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorPrintingPlotPages", ex.Message));
			}
		}

		/// <summary>
		/// Every page changes the series type before the viewer is marked modified.
		/// </summary>
		private void plotPage_OnSeriesTypeChanged(string plotId, string seriesId, ISeriesSettings settings)
		{
			try
			{
				foreach (TaoPlotPage p in taoPlotPageList)
				{
					p.ChangeSeriesType(plotId, seriesId);
				}
				if (OnViewerModified != null)
					OnViewerModified(true);
			}
			catch (AquaChartingException aqce)
			{
				MessagePublisher.publish(aqce);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("designer.controls.Viewer.ErrorChangeSeriesType", ex.Message));
			}
		}

		#endregion
    }
}

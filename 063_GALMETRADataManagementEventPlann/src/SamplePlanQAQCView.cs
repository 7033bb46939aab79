/*
 * Lets the user build a list of QA/QC sample rows in an Infragistics grid, where each row is tied
 * to a station and a sample type, as one step of a wizard. On load the control creates its
 * presenter and hands most of the work to it. Members such as PopulateSampleGrid,
 * SetGridDataSource and QAQCSamplesCount let the presenter push rows and counts into the grid and
 * the status bar. UpdateView relies on OnLoad having run, because it uses the presenter created
 * there. Toolbar buttons and the Insert and Delete keys add or remove rows, a list editor dialog
 * edits the sample type ratios, and Apply adds rows for each type based on those ratios.
 */
using Infragistics;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.EventPlanningModule.Properties;
using GALMETRA.DataManagement.EventPlanningModule.Views.EventPlanningWizard;
using GALMETRA.DataManagement.Infrastructure.Library.Design;

using Resources = GALMETRA.DataManagement.EventPlanningModule.Properties.Resources;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
namespace GALMETRA.DataManagement.EventPlanningModule
{
	public class SamplePlanQAQCView : WizardUserControl, ISamplePlanQAQCView
	{
		#region Fields

		/// <summary>
		/// Created in OnLoad, so UpdateView and the event handlers depend on the control having
		/// loaded first.
		/// </summary>
		private SamplePlanQAQCViewPresenter m_presenter;
		private System.ComponentModel.IContainer components;
		private Panel panelTop;
		private Label labelStep;
		private GroupBox groupBox1;
		private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridSampleSchedule;
		private ToolStrip toolStrip1;
		private ToolStripButton toolStripButtonAdd;
		private ToolStripButton toolStripButtonDelete;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButtonManageQAQCSampleType;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton toolStripButtonApply;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel StatusLabelStations;
		private ToolStripStatusLabel StatusLabelNumberOfStationsSelected;
		private ToolStripStatusLabel StatusLabelQAQC;
		private ToolStripStatusLabel StatusLabelNumberQAQC;

		#endregion Fields

		#region Constructors and destructors

		public SamplePlanQAQCView()
		{
			InitializeComponent();

			// Hooked up outside the designer code; the handler resizes the drop-down and refreshes
			// its data just before the list opens.
			ultraGridSampleSchedule.BeforeCellListDropDown += new CancelableCellEventHandler(UltraGridSampleSchedule_BeforeCellListDropDown);
		}

		#endregion Constructors and destructors

		#region Methods

		protected override void OnLoad(EventArgs e)
		{
			// View is set before OnViewReady so the presenter already has its view when it starts.
			// If any step throws, base.OnLoad is skipped and the error is shown instead.
			try
			{
				m_presenter = new SamplePlanQAQCViewPresenter();
				m_presenter.View = this;
				m_presenter.OnViewReady();

				base.OnLoad(e);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		public void PopulateSampleGrid(object qaqc, List<IStation> stationList)
		{
			// The data source is bound first so that band 0 and its columns exist before value
			// lists are attached by the column keys the presenter supplies.
			ultraGridSampleSchedule.DataSource = qaqc;

			UltraDropDown stationsDropdownItems = UltraGridHelper.GetDropdownItems(stationList, "Name");
			ultraGridSampleSchedule.DisplayLayout.Bands[0].Columns[m_presenter.GridColumnStation].ValueList = stationsDropdownItems;

			UltraDropDown sampleTypeDropdownItems = UltraGridHelper.GetDropdownItems(m_presenter.QAQCSampleTypes, "QAQCSampleType");
			ultraGridSampleSchedule.DisplayLayout.Bands[0].Columns[m_presenter.GridColumnSampleType].ValueList = sampleTypeDropdownItems;

			FormatColumnHeaderAndVisibility();
		}

		public void SetGridDataSource(object dataSource)
		{
			ultraGridSampleSchedule.DataSource = dataSource;
		}

		public int QAQCSamplesCount
		{
			get
			{
				int count = 0;
				// The count is read back from the status label text, and any text that is not an
				// integer gives 0.
				if (int.TryParse(StatusLabelNumberQAQC.Text, out count))
					return count;
				return 0;
			}
			set
			{
				StatusLabelNumberQAQC.Text = value.ToString();
			}
		}

		public override string Title
		{
			get
			{
				return labelStep.Text;
			}
		}

		public override void UpdateView()
		{
			// The plan comes from the wizard's "EventPlan" parameter, and the status bar shows how
			// many stations the plan holds outside the apply-to-all entry.
			m_presenter.EventPlan = Parameters["EventPlan"] as EventPlanModel;
			StatusLabelNumberOfStationsSelected.Text = m_presenter.EventPlan.StationsWithoutApplyToAllStations.Count.ToString();
			m_presenter.PopulateStationGrid();
			ultraGridSampleSchedule.Focus();
		}

		public override bool PerformValidation()
		{
			bool result = false;

			Cursor = Cursors.WaitCursor;

			// The wait cursor is restored in finally even when validation throws; in that case the
			// step reports false after the error message.
			try
			{
				result = m_presenter.PerformValidation();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
			return result;
		}

		public override void StartAction()
		{
			// Grid edits are written into the event plan before the step reports that it has
			// finished.
			m_presenter.UpdateEventPlan();

			FinishAction(true);
		}

		private void ToolStripButtonAdd_Click(object sender, EventArgs e)
		{
			try
			{
				m_presenter.AddQAQCRow("");
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ToolStripButtonDelete_Click(object sender, EventArgs e)
		{
			try
			{
				SelectedRowsCollection rows = ultraGridSampleSchedule.Selected.Rows;
				// Walks the selection from last to first so that removing rows through the
				// presenter does not shift the positions still to be visited. Rows whose list
				// object is not a QAQCAnalysis are skipped.
				for (int i = rows.Count - 1; i >= 0; i--)
				{
					if (rows[i].ListObject is QAQCAnalysis qaqc)
					{
						m_presenter.RemoveQAQCRow(qaqc);
					}
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void UltraGridSampleSchedule_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
		{
			try
			{
				UltraDropDown dropdown = e.Cell.ValueListResolved as UltraDropDown;
				if (dropdown != null)
				{
					// The drop-down is given the cell's width so the list lines up with its
					// column.
					dropdown.DropDownWidth = e.Cell.Column.CellSizeResolved.Width;
				}

				if (e.Cell.Column.Key.Equals(m_presenter.GridColumnSampleType, StringComparison.OrdinalIgnoreCase))
				{
					// Rebinding the sample type list on every open makes edits from the manage
					// dialog show up without rebuilding the grid.
					dropdown.DataSource = m_presenter.QAQCSampleTypes;
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void UltraGridSampleSchedule_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			try
			{
				// DropDownValidate limits cell entries to items in the attached value lists, and
				// ExtendLastColumn stretches the last column to fill the grid.
				e.Layout.Bands[0].Columns[m_presenter.GridColumnStation].Style = ColumnStyle.DropDownValidate;
				e.Layout.Bands[0].Columns[m_presenter.GridColumnSampleType].Style = ColumnStyle.DropDownValidate;
				e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void UltraGridSampleSchedule_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// The keys reuse the toolbar handlers, which do not read their EventArgs, so null
				// is passed.
				if (e.KeyCode == Keys.Insert)
				{
					ToolStripButtonAdd_Click(sender, null);
				}
				else
				{
					if (e.KeyCode == Keys.Delete)
					{
						ToolStripButtonDelete_Click(sender, null);
					}
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ToolStripButtonManageQAQCSampleType_Click(object sender, EventArgs e)
		{
			try
			{
				// The dialog edits the presenter's sample types, and the list is written back only
				// when the dialog closes with OK. Form_FormClosing can keep the dialog open if the
				// entries are invalid.
				using (FormListEditor<QAQCSampleTypeRatios> dlg = new FormListEditor<QAQCSampleTypeRatios>())
				{
					dlg.FormClosing += Form_FormClosing;
					dlg.DataSource = m_presenter.QAQCSampleTypes;
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						m_presenter.QAQCSampleTypes = dlg.DataSource;
					}
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void Form_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				var dlg = sender as FormListEditor<QAQCSampleTypeRatios>;
				// Closing by any result other than OK skips the checks. An empty list blocks
				// closing, and otherwise every ratio needs a name, a ForXStations above zero and
				// an AddYSamples above zero.
				if (dlg.DialogResult != DialogResult.OK)
					return;
				if (dlg.DataSource.Count <= 0)
				{
					Messaging.ShowInformationMessage(Resources.NoSampleTypeIsNotAllowed);
					e.Cancel = true;
				}
				else
				{
					// Messages are collected for all ratios so that one dialog lists every
					// problem. For example, two unnamed rows add the missing-name line twice.
					StringBuilder errors = new StringBuilder();
					foreach (var sampleTypeRatio in dlg.DataSource)
					{
						if (String.IsNullOrWhiteSpace(sampleTypeRatio.QAQCSampleType))
						{
							errors.AppendLine(Resources.QAQCTypeNameNotInformed);
						}
						if (sampleTypeRatio.ForXStations <= 0)
						{
							errors.AppendLine(Resources.SamplesNeedsToBeBiggerThanZero);
						}
						if (sampleTypeRatio.AddYSamples <= 0)
						{
							errors.AppendLine(Resources.SamplesAppliedNeedsToBeBiggerThanZero);
						}
					}
					if (errors.Length > 0)
					{
						e.Cancel = true;
						Messaging.ShowErrorMessage(errors.ToString());
					}
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ToolStripButtonApply_Click(object sender, EventArgs e)
		{
			try
			{
				var listOfApplyTo = m_presenter.QAQCSampleTypes.Where(oo => oo.Apply == true)?.ToList();

				if (listOfApplyTo == null)
					return;

				foreach (var sampleTypeRatio in listOfApplyTo)
				{
					// The number of rows wanted is the station count divided by ForXStations,
					// rounded up. For example, 7 stations with ForXStations 3 gives ceil(2.33) =
					// 3.
					int addQAQCs = (int)Math.Ceiling((double)m_presenter.EventPlan.StationsWithoutApplyToAllStations.Count / sampleTypeRatio.ForXStations);
					if (addQAQCs > 0)
					{
						// Rows of this type already in the grid are counted, so only the
						// difference is added: with 1 existing row, 2 more are added. When the
						// existing count already meets the target, nothing is added.
						int idx = m_presenter.GetNumberOfQAQCAddedByType(sampleTypeRatio.QAQCSampleType);
						for (int i = idx; i < addQAQCs; i++)
						{
							m_presenter.AddQAQCRow(sampleTypeRatio.QAQCSampleType);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void FormatColumnHeaderAndVisibility()
		{
			foreach (var column in ultraGridSampleSchedule.DisplayLayout.Bands[0].Columns)
			{
				var colName = column.Key;
				// colName starts as the column key, and HideColumn returns the hidden flag while
				// handing back the caption through its out parameter.
				column.Hidden = m_presenter.HideColumn(column.Key, out colName);
				column.Header.Caption = colName;
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The presenter is disposed together with the designer components.
				if (m_presenter != null)
					m_presenter.Dispose();

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SamplePlanQAQCView));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			panelTop = new Panel();
			labelStep = new Label();
			groupBox1 = new GroupBox();
			statusStrip1 = new StatusStrip();
			StatusLabelStations = new ToolStripStatusLabel();
			StatusLabelNumberOfStationsSelected = new ToolStripStatusLabel();
			StatusLabelQAQC = new ToolStripStatusLabel();
			StatusLabelNumberQAQC = new ToolStripStatusLabel();
			ultraGridSampleSchedule = new Infragistics.Win.UltraWinGrid.UltraGrid();
			toolStrip1 = new ToolStrip();
			toolStripButtonAdd = new ToolStripButton();
			toolStripButtonDelete = new ToolStripButton();
			toolStripSeparator1 = new ToolStripSeparator();
			toolStripButtonManageQAQCSampleType = new ToolStripButton();
			toolStripSeparator2 = new ToolStripSeparator();
			toolStripButtonApply = new ToolStripButton();
			panelTop.SuspendLayout();
			groupBox1.SuspendLayout();
			statusStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)ultraGridSampleSchedule).BeginInit();
			toolStrip1.SuspendLayout();
			SuspendLayout();
			//
			// panelTop
			//
			panelTop.Controls.Add(labelStep);
			resources.ApplyResources(panelTop, "panelTop");
			panelTop.Name = "panelTop";
			//
			// labelStep
			//
			resources.ApplyResources(labelStep, "labelStep");
			labelStep.Name = "labelStep";
			//
			// groupBox1
			//
			groupBox1.Controls.Add(statusStrip1);
			groupBox1.Controls.Add(ultraGridSampleSchedule);
			groupBox1.Controls.Add(toolStrip1);
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			//
			// statusStrip1
			//
			statusStrip1.Items.AddRange(new ToolStripItem[] { StatusLabelStations, StatusLabelNumberOfStationsSelected, StatusLabelQAQC, StatusLabelNumberQAQC });
			resources.ApplyResources(statusStrip1, "statusStrip1");
			statusStrip1.Name = "statusStrip1";
			//
			// StatusLabelStations
			//
			StatusLabelStations.Name = "StatusLabelStations";
			resources.ApplyResources(StatusLabelStations, "StatusLabelStations");
			//
			// StatusLabelNumberOfStationsSelected
			//
			resources.ApplyResources(StatusLabelNumberOfStationsSelected, "StatusLabelNumberOfStationsSelected");
			StatusLabelNumberOfStationsSelected.Name = "StatusLabelNumberOfStationsSelected";
			//
			// StatusLabelQAQC
			//
			StatusLabelQAQC.Name = "StatusLabelQAQC";
			resources.ApplyResources(StatusLabelQAQC, "StatusLabelQAQC");
			//
			// StatusLabelNumberQAQC
			//
			resources.ApplyResources(StatusLabelNumberQAQC, "StatusLabelNumberQAQC");
			StatusLabelNumberQAQC.Name = "StatusLabelNumberQAQC";
			//
			// ultraGridSampleSchedule
			//
			appearance2.BackColor = Color.FromArgb(192, 192, 255);
			ultraGridSampleSchedule.DisplayLayout.Override.FilterRowAppearance = appearance2;
			ultraGridSampleSchedule.DisplayLayout.Override.MergedCellStyle = MergedCellStyle.Always;
			resources.ApplyResources(ultraGridSampleSchedule, "ultraGridSampleSchedule");
			ultraGridSampleSchedule.Name = "ultraGridSampleSchedule";
			ultraGridSampleSchedule.InitializeLayout += new InitializeLayoutEventHandler(UltraGridSampleSchedule_InitializeLayout);
			ultraGridSampleSchedule.KeyDown += new KeyEventHandler(UltraGridSampleSchedule_KeyDown);
			//
			// toolStrip1
			//
			toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
			toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripButtonAdd, toolStripButtonDelete, toolStripSeparator1, toolStripButtonManageQAQCSampleType, toolStripSeparator2, toolStripButtonApply });
			resources.ApplyResources(toolStrip1, "toolStrip1");
			toolStrip1.Name = "toolStrip1";
			//
			// toolStripButtonAdd
			//
			toolStripButtonAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolStripButtonAdd.Image = Resources.plus_16;
			resources.ApplyResources(toolStripButtonAdd, "toolStripButtonAdd");
			toolStripButtonAdd.Name = "toolStripButtonAdd";
			toolStripButtonAdd.Click += new EventHandler(ToolStripButtonAdd_Click);
			//
			// toolStripButtonDelete
			//
			toolStripButtonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolStripButtonDelete.Image = Resources.delete_16;
			resources.ApplyResources(toolStripButtonDelete, "toolStripButtonDelete");
			toolStripButtonDelete.Name = "toolStripButtonDelete";
			toolStripButtonDelete.Click += new EventHandler(ToolStripButtonDelete_Click);
			//
			// toolStripSeparator1
			//
			toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
			//
			// toolStripButtonManageQAQCSampleType
			//
			toolStripButtonManageQAQCSampleType.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolStripButtonManageQAQCSampleType.Image = Resources.data_add_16;
			resources.ApplyResources(toolStripButtonManageQAQCSampleType, "toolStripButtonManageQAQCSampleType");
			toolStripButtonManageQAQCSampleType.Name = "toolStripButtonManageQAQCSampleType";
			toolStripButtonManageQAQCSampleType.Click += new EventHandler(ToolStripButtonManageQAQCSampleType_Click);
			//
			// toolStripSeparator2
			//
			toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
			//
			// toolStripButtonApply
			//
			toolStripButtonApply.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolStripButtonApply.Image = Resources.ok_16;
			resources.ApplyResources(toolStripButtonApply, "toolStripButtonApply");
			toolStripButtonApply.Name = "toolStripButtonApply";
			toolStripButtonApply.Click += new EventHandler(ToolStripButtonApply_Click);
			//
			// SamplePlanQAQCView
			//
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(groupBox1);
			Controls.Add(panelTop);
			Name = "SamplePlanQAQCView";
			panelTop.ResumeLayout(false);
			panelTop.PerformLayout();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			statusStrip1.ResumeLayout(false);
			statusStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)ultraGridSampleSchedule).EndInit();
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			ResumeLayout(false);
		}

		#endregion Component Designer generated code

		#endregion Methods
	}
}

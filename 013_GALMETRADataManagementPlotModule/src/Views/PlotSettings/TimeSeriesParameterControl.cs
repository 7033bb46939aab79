/*
 * A WinForms settings panel for time-series plots that wraps a DefaultParameterControl and passes
 * parameters, axes, plot type and axis options straight through to it. A style combo box switches
 * between a two-parameter mode and a multi-parameter mode, which changes the inner control's
 * parameter limits and labels and shows a symbol group picker. A query data source hides the style
 * and symbol panels and forces multi-parameter mode. A symbol group id set before Load is kept and
 * selected once the groups are loaded.
 */
using GALMETRA.DataManagement.Chemistry.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.PlotModule.Plots;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
	public class TimeSeriesParameterControl : ParameterControl
	{
		private bool m_querySource;

		private IContainer components;
		private ComboBox comboBoxStyle;
		private DefaultParameterControl defaultParameterControl1;
		private Panel panelMultiparameter;
		private Panel panelSymbols;
		private ComboBox comboBoxSymbolGroups;
		private Label label3;
		private Label label1;

		public TimeSeriesParameterControl()
		{
			InitializeComponent();
		}

		private bool MultiParameter
		{
			// A query source counts as multi-parameter whatever the combo box shows.
			get => comboBoxStyle.SelectedIndex == 1 || m_querySource;
			set => comboBoxStyle.SelectedIndex = value ? 1 : 0;
		}

		public override int MinimumParameterCount
		{
			get => defaultParameterControl1.MinimumParameterCount;
			set => defaultParameterControl1.MinimumParameterCount = value;
		}

		public override BindingList<PlotParameter> Parameters
		{
			get => defaultParameterControl1.Parameters;
			set
			{
				base.Parameters = value;
				// More than two parameters need multi-parameter mode: three select index 1, while
				// null, one or two select index 0. When the index changes, the style handler
				// updates the limits before the inner control gets the list.
				if (value != null && value.Count > 2)
				{
					comboBoxStyle.SelectedIndex = 1;
				}
				else
				{
					comboBoxStyle.SelectedIndex = 0;
				}

				defaultParameterControl1.Parameters = value;
			}
		}

		public override PlotType PlotType
		{
			get => defaultParameterControl1.PlotType;
			set => defaultParameterControl1.PlotType = value;
		}

		public override List<PlotAxis> Axes
		{
			get => defaultParameterControl1.Axes;
			set => defaultParameterControl1.Axes = value;
		}

		public override Dictionary<string, List<string>> AxesOptions
		{
			get => defaultParameterControl1.AxesOptions;
			set => defaultParameterControl1.AxesOptions = value;
		}

		/// <summary>
		/// True only while the symbol picker is shown.
		/// </summary>
		public override bool ManagesSymbols => MultiParameter && !m_querySource;

		/// <summary>
		/// Kept so Load can select the group after the combo box gets its data source; defaults to
		/// 1.
		/// </summary>
		private int m_symbolGroupId = 1;

		public override SymbolGroup SymbolGroup
		{
			get => comboBoxSymbolGroups.SelectedItem as SymbolGroup;
			set
			{
				if (value == null)
				{
					return;
				}

				// The id is stored before searching, so a value set before Load, when Items is
				// still empty, is applied there. If no loaded group matches, the selection stays
				// as it was.
				m_symbolGroupId = value.Id;
				foreach (SymbolGroup group in comboBoxSymbolGroups.Items)
				{
					if (group.Id != value.Id)
					{
						continue;
					}

					comboBoxSymbolGroups.SelectedItem = group;
					return;
				}
			}
		}

		public override void DataSourceChanged(PlotDataSource plotDataSource)
		{
			if (plotDataSource == PlotDataSource.Query)
			{
				m_querySource = true;

				panelMultiparameter.Visible = false;
				panelSymbols.Visible = false;
				MultiParameter = true;
			}
			else
			{
				panelMultiparameter.Visible = true;
				m_querySource = false;
				panelSymbols.Visible = MultiParameter;
			}
		}

		public override void UpdateAutoAxesLabels()
		{
			base.UpdateAutoAxesLabels();

			// Needs at least two axes; the auto title of the second axis becomes the name of its
			// unit's category.
			if (MultiParameter && Axes[1].AxisTitle.Auto && Axes[1].Unit != null)
			{
				Axes[1].AxisTitle.Text = UnitManager.GetUnitCategory(Axes[1].Unit.CategoryId).Name;
			}
		}

		public override void SetParameterList(List<IParameter> parameters)
		{
			ParameterList = parameters;
			defaultParameterControl1.SetParameterList(parameters);
		}
		
		private void ComboBoxStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				panelSymbols.Visible = MultiParameter && !m_querySource;
				// In single mode the maximum equals this minimum, so exactly two parameters are
				// allowed; multi-parameter mode allows 2 to 50.
				defaultParameterControl1.MinimumParameterCount = 2;
				defaultParameterControl1.MaximumParameterCount = MultiParameter ? 50 : 2;
				defaultParameterControl1.ShowLabels = MultiParameter;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void TimeSeriesParameterControl_Load(object sender, EventArgs e)
		{
			try
			{
				// The symbol service is not queried at design time.
				if (this.IsDesignerHosted())
				{
					return;
				}

				comboBoxSymbolGroups.DataSource = ChemicalServices.Symbols.GetGroups();

				foreach (SymbolGroup group in comboBoxSymbolGroups.Items)
				{
					if (group.Id != m_symbolGroupId)
					{
						continue;
					}

					comboBoxSymbolGroups.SelectedItem = group;
					return;
				}
				// Falls back to the first group when none has the stored id; with no groups this
				// throws and the catch below reports it.
				comboBoxSymbolGroups.SelectedIndex = 0;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			comboBoxStyle = new ComboBox();
			defaultParameterControl1 = new DefaultParameterControl();
			panelMultiparameter = new Panel();
			label1 = new Label();
			panelSymbols = new Panel();
			comboBoxSymbolGroups = new ComboBox();
			label3 = new Label();
			panelMultiparameter.SuspendLayout();
			panelSymbols.SuspendLayout();
			SuspendLayout();

			// comboBoxStyle
			comboBoxStyle.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxStyle.FormattingEnabled = true;
			comboBoxStyle.Items.AddRange(new object[]
			{
				"Multiple stations with single parameter",
				"Single station with multiple parameters"
			});
			comboBoxStyle.Location = new Point(16, 3);
			comboBoxStyle.MaximumSize = new Size(300, 0);
			comboBoxStyle.Name = "comboBoxStyle";
			comboBoxStyle.Size = new Size(232, 21);
			comboBoxStyle.TabIndex = 2;
			comboBoxStyle.SelectedIndexChanged += ComboBoxStyle_SelectedIndexChanged;

			// defaultParameterControl1
			defaultParameterControl1.AllowMoving = true;
			defaultParameterControl1.Axes = null;
			defaultParameterControl1.AxesOptions = null;
			defaultParameterControl1.Dock = DockStyle.Fill;
			defaultParameterControl1.GroupingSetting = null;
			defaultParameterControl1.Location = new Point(0, 97);
			defaultParameterControl1.LockedParameters = 1;
			defaultParameterControl1.MaximumParameterCount = 0;
			defaultParameterControl1.MinimumParameterCount = 1;
			defaultParameterControl1.Name = "defaultParameterControl1";
			defaultParameterControl1.Parameters = null;
			defaultParameterControl1.PlotType = PlotType.Scatter;
			defaultParameterControl1.ShowGroupingOptions = false;
			defaultParameterControl1.ShowLabels = true;
			defaultParameterControl1.Size = new Size(544, 230);
			defaultParameterControl1.SymbolGroup = null;
			defaultParameterControl1.TabIndex = 0;

			// panelMultiparameter
			panelMultiparameter.Controls.Add(comboBoxStyle);
			panelMultiparameter.Controls.Add(label1);
			panelMultiparameter.Dock = DockStyle.Top;
			panelMultiparameter.Location = new Point(0, 0);
			panelMultiparameter.Name = "panelMultiparameter";
			panelMultiparameter.Size = new Size(544, 47);
			panelMultiparameter.TabIndex = 3;

			// label1
			label1.AutoSize = true;
			label1.ForeColor = SystemColors.ControlDarkDark;
			label1.ImeMode = ImeMode.NoControl;
			label1.Location = new Point(-3, 27);
			label1.Name = "label1";
			label1.Padding = new Padding(16, 0, 0, 0);
			label1.Size = new Size(384, 13);
			label1.TabIndex = 40;
			label1.Text = "Note:  Series of multi-parameter plots will be automatically grouped by station.";

			// panelSymbols
			panelSymbols.Controls.Add(comboBoxSymbolGroups);
			panelSymbols.Controls.Add(label3);
			panelSymbols.Dock = DockStyle.Top;
			panelSymbols.Location = new Point(0, 47);
			panelSymbols.Name = "panelSymbols";
			panelSymbols.Size = new Size(544, 50);
			panelSymbols.TabIndex = 4;

			// comboBoxSymbolGroups
			comboBoxSymbolGroups.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxSymbolGroups.FormattingEnabled = true;
			comboBoxSymbolGroups.Location = new Point(16, 24);
			comboBoxSymbolGroups.Name = "comboBoxSymbolGroups";
			comboBoxSymbolGroups.Size = new Size(232, 21);
			comboBoxSymbolGroups.TabIndex = 39;

			// label3
			label3.AutoSize = true;
			label3.Dock = DockStyle.Top;
			label3.ImeMode = ImeMode.NoControl;
			label3.Location = new Point(0, 0);
			label3.Name = "label3";
			label3.Padding = new Padding(3, 5, 3, 3);
			label3.Size = new Size(52, 21);
			label3.TabIndex = 38;
			label3.Text = "Symbols";

			// TimeSeriesParameterControl
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(defaultParameterControl1);
			Controls.Add(panelSymbols);
			Controls.Add(panelMultiparameter);
			Margin = new Padding(3, 3, 3, 6);
			Name = "TimeSeriesParameterControl";
			Size = new Size(544, 327);
			Load += TimeSeriesParameterControl_Load;
			panelMultiparameter.ResumeLayout(false);
			panelMultiparameter.PerformLayout();
			panelSymbols.ResumeLayout(false);
			panelSymbols.PerformLayout();
			ResumeLayout(false);
		}
	}
}

using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Altova.Types;
using telnetia.aoc.business;
using telnetia.aoc.business.internacionalization;
using Telnetia.Aoc.Storage;

namespace telnetia.aoc.designer.controls
{
	/// <summary>
	/// Chooses the query columns that hold standards (MCL values) for a plot column, each with
	/// the caption its line is shown with. OK maps the checked columns to the plot column and
	/// stores their captions in the plot's source schema.
	/// </summary>
	public class FormStandards : Form
	{
		private readonly string plotColumnName;
		private readonly IList aoColumns;
		private DataGridView grid;
		private Button btnOk;
		private Button btnCancel;
		private string mapping;

		/// <param name="plotColumnName">The plot column the standards are mapped to.</param>
		/// <param name="aoColumns">The TAoColumns of the plot's query.</param>
		/// <param name="standardColumns">Names of the columns mapped now.</param>
		public FormStandards(string plotColumnName, IList aoColumns, IList standardColumns)
		{
			this.plotColumnName = plotColumnName;
			this.aoColumns = aoColumns ?? new ArrayList();
			InitializeComponent();

			mapping = Join(standardColumns);
			foreach (TAoColumn column in this.aoColumns)
			{
				string name = column.Name.Value;
				string caption = column.HasCaption() ? column.Caption.Value : name;
				grid.Rows.Add(standardColumns != null && standardColumns.Contains(name), name, caption);
			}
		}

		private void InitializeComponent()
		{
			this.grid = new DataGridView();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();

			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.RowHeadersVisible = false;
			this.grid.Location = new Point(8, 8);
			this.grid.Size = new Size(336, 220);
			this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Standard", FillWeight = 30 });
			this.grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Column", ReadOnly = true });
			this.grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Line caption" });

			this.btnOk.Text = "OK";
			this.btnOk.Location = new Point(188, 236);
			this.btnOk.Size = new Size(75, 23);
			this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOk.Click += new EventHandler(this.btnOk_Click);

			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(269, 236);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(352, 267);
			this.Controls.AddRange(new Control[] { this.grid, this.btnOk, this.btnCancel });
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Standards";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The mapped column names as the grid cell shows them ("A" or "A; B; ").
		/// </summary>
		public string GetMapping()
		{
			return mapping;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			try
			{
				grid.EndEdit();
				TaoDesignController controller = TaoDesignController.Instance;
				IList checkedColumns = new ArrayList();
				for (int i = 0; i < grid.Rows.Count; i++)
				{
					if (!true.Equals(grid.Rows[i].Cells[0].Value))
						continue;
					string name = (string)grid.Rows[i].Cells[1].Value;
					string caption = Convert.ToString(grid.Rows[i].Cells[2].Value).Trim();
					checkedColumns.Add(name);
					controller.AddAoColumnCaption(i, new SchemaString(caption.Length > 0 ? caption : name));
				}
				controller.SetColumn(plotColumnName, checkedColumns);
				mapping = Join(checkedColumns);
				DialogResult = DialogResult.OK;
			}
			catch (AquaChartingException ace)
			{
				MessagePublisher.publish(ace);
			}
		}

		private static string Join(IList names)
		{
			if (names == null || names.Count == 0)
				return "";
			if (names.Count == 1)
				return names[0].ToString();
			string joined = "";
			foreach (object name in names)
				joined += name + "; ";
			return joined;
		}
	}
}

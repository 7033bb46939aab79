/*
 * An editor for the project's color ramps, shown as grid rows that each hold a name and a preview
 * image. Load fills m_projectRamps from CoreServices.Project and builds m_rampData from it.
 * Delete, rename and import change both the dictionary and the grid, and export writes one ramp to
 * a .clr file. Nothing reaches the project until Save hands the dictionary back. The Enabled state
 * of buttonSave serves as the unsaved-changes flag: each edit sets it, saving clears it, and OK
 * and Cancel offer to save while it is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core.Views
{
	public class ColorRampEditorForm : Form
	{
		/// <summary>
		/// Keyed by ramp name, which is also the text in the grid's first column. Lookups from a
		/// row go through that cell value, so the keys and the cells must stay in step.
		/// </summary>
		private Dictionary<string, ColorRamp> m_projectRamps;

		private IContainer components;
		private Button buttonCancel;
		private Button buttonOk;
		private UltraGrid ultraGrid;
		private Panel panel1;
		private ToolStrip toolStrip1;
		private ToolStripLabel toolStripLabel1;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton buttonDelete;
		private ToolStripButton buttonRename;
		private ToolStripButton buttonExport;
		private ToolStripButton buttonImport;
		private ToolStripButton buttonSave;

		/// <summary>
		/// Load adds the columns as Name then Ramp, so column index 0 holds the name and index 1
		/// the preview.
		/// </summary>
		private DataTable m_rampData = new DataTable();

		/// <summary>
		/// Needs an active row, whose name cell is looked up in m_projectRamps.
		/// </summary>
		public ColorRamp SelectedColorRamp => m_projectRamps[ultraGrid.ActiveRow.Cells[0].Value.ToString()];

		public ColorRampEditorForm()
		{
			InitializeComponent();
		}

		private void ColorRampEditorForm_Load(object sender, EventArgs e)
		{
			try
			{
                m_projectRamps = CoreServices.Project.GetProjectColorRamps();

				m_rampData.Columns.Add("Name", typeof(string));
				m_rampData.Columns.Add("Ramp", typeof(Image));

				foreach (string name in m_projectRamps.Keys)
				{
					// Each preview is a 150 by 20 bitmap with the ramp drawn over its full area.
					// Import draws at the same size, so all rows match.
					var bitmap = new Bitmap(150, 20);

					using (var g = System.Drawing.Graphics.FromImage(bitmap))
						m_projectRamps[name].DrawTo(g, new Rectangle(0, 0, 150, 20));

					m_rampData.Rows.Add(name, bitmap);
				}

				ultraGrid.DataSource = new BindingSource { DataSource = m_rampData };

				// Both columns select the whole row on click and refuse editing. Names therefore
				// change only through Rename, which updates the dictionary key and the cell
				// together.
				ultraGrid.DisplayLayout.Bands[0].Columns[0].CellClickAction = CellClickAction.RowSelect;
				ultraGrid.DisplayLayout.Bands[0].Columns[1].CellClickAction = CellClickAction.RowSelect;
				ultraGrid.DisplayLayout.Bands[0].Columns[0].CellActivation = Activation.NoEdit;
				ultraGrid.DisplayLayout.Bands[0].Columns[1].CellActivation = Activation.NoEdit;
				ultraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void UltraGrid_AfterRowActivate(object sender, EventArgs e)
		{
			try
			{
				buttonOk.Enabled    = true;
				buttonDelete.Enabled = true;
				buttonRename.Enabled = true;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ButtonDelete_Click(object sender, EventArgs e)
		{
			try
			{
				// When no rows are selected, the active row is selected so the button also acts on
				// a single focused row. Keys are removed from the dictionary before
				// DeleteSelectedRows drops the rows, because the names are read from those rows.
				if (ultraGrid.Selected.Rows.Count == 0)
					ultraGrid.ActiveRow.Selected = true;

				foreach (var selectedRow in ultraGrid.Selected.Rows)
					m_projectRamps.Remove(selectedRow.Cells[0].Value.ToString());

				ultraGrid.DeleteSelectedRows(false);

				buttonSave.Enabled = true;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ButtonRename_Click(object sender, EventArgs e)
		{
			try
			{
				string currentName = ultraGrid.ActiveRow.Cells[0].Value.ToString();

				var inputBox = new InputBox(Properties.Resources.NewNameTitle, Properties.Resources.NewNameDescription)
				{
					Value = currentName
				};
				inputBox.RestrictedValues = m_projectRamps.Keys.ToList();

				if (inputBox.ShowDialog() != DialogResult.OK)
					return;

				// The ramp is re-added under the new key, and the grid cell is then set to the
				// same name so later lookups by cell value find it.
				var colorRamp = m_projectRamps[currentName];

				m_projectRamps.Remove(currentName);
				m_projectRamps.Add(inputBox.Value, colorRamp);

				ultraGrid.ActiveRow.Cells[0].Value = inputBox.Value;

				buttonSave.Enabled = true;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ButtonExport_Click(object sender, EventArgs e)
		{
			try
			{
				string name = ultraGrid.ActiveRow.Cells[0].Value.ToString();

				using (var saveFileDialog = new SaveFileDialog { FileName = name + ".clr", Filter = "CLR file|*.clr" })
				{
					if (saveFileDialog.ShowDialog() != DialogResult.OK)
						return;

					if (File.Exists(saveFileDialog.FileName))
						File.Delete(saveFileDialog.FileName);

					File.WriteAllText(saveFileDialog.FileName, m_projectRamps[name].ToCLR());
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ButtonImport_Click(object sender, EventArgs e)
		{
			try
			{
				using (var openFileDialog = new OpenFileDialog { Filter = "CLR file|*.clr" })
				{
					if (openFileDialog.ShowDialog() != DialogResult.OK)
						return;

					var colorRamp = ColorRamp.FromCLR(File.ReadAllText(openFileDialog.FileName));
					// The file name without its extension becomes the key, so "Sunset.clr" yields
					// "Sunset". If that name already exists, Add throws, the handler logs the
					// error, and no row is added.
					string name   = Path.GetFileNameWithoutExtension(openFileDialog.FileName);

					m_projectRamps.Add(name, colorRamp);

					var bitmap = new Bitmap(150, 20);

					using (var g = System.Drawing.Graphics.FromImage(bitmap))
						colorRamp.DrawTo(g, new Rectangle(0, 0, 150, 20));

					m_rampData.Rows.Add(name, bitmap);
					buttonSave.Enabled = true;
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ButtonSave_Click(object sender, EventArgs e)
		{
			try
			{
				CoreServices.Project.SaveProjectColorRamps(m_projectRamps);

				buttonSave.Enabled = false;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ButtonOk_Click(object sender, EventArgs e)
		{
			try
			{
				if (buttonSave.Enabled)
				{
					// Answering Yes saves first, and any answer other than Cancel then closes the
					// dialog with OK.
					var result = Messaging.ShowYesNoCancelMessage(Properties.Resources.PromptToSaveChanges, showCancel: false);

					if (result == DialogResult.Yes)
						ButtonSave_Click(sender, e);

					else if (result == DialogResult.Cancel)
						return;
				}

				DialogResult = DialogResult.OK;
			}

			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if (buttonSave.Enabled)
				{
				var result = Messaging.ShowYesNoCancelMessage(Properties.Resources.PromptToSaveChanges, showCancel: false);

				if (result == DialogResult.Yes)
					ButtonSave_Click(sender, e);

					else if (result == DialogResult.Cancel)
						return;
				}

				DialogResult = DialogResult.Cancel;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			var appearance1 = new Infragistics.Win.Appearance();
			var resources = new ComponentResourceManager(typeof(ColorRampEditorForm));
			buttonCancel = new Button();
			buttonOk = new Button();
			ultraGrid = new UltraGrid();
			panel1 = new Panel();
			toolStrip1 = new ToolStrip();
			toolStripLabel1 = new ToolStripLabel();
			toolStripSeparator1 = new ToolStripSeparator();
			buttonDelete = new ToolStripButton();
			buttonRename = new ToolStripButton();
			buttonExport = new ToolStripButton();
			buttonImport = new ToolStripButton();
			buttonSave = new ToolStripButton();
			((ISupportInitialize)ultraGrid).BeginInit();
			panel1.SuspendLayout();
			toolStrip1.SuspendLayout();
			SuspendLayout();

			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.Location = new Point(342, 216);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(75, 23);
			buttonCancel.TabIndex = 4;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			buttonCancel.Click += new EventHandler(ButtonCancel_Click);

			buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonOk.Enabled = false;
			buttonOk.Location = new Point(261, 216);
			buttonOk.Name = "buttonOk";
			buttonOk.Size = new Size(75, 23);
			buttonOk.TabIndex = 5;
			buttonOk.Text = "OK";
			buttonOk.UseVisualStyleBackColor = true;
			buttonOk.Click += new EventHandler(ButtonOk_Click);

			ultraGrid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
			appearance1.BackColor = Color.FromArgb(192, 192, 255);
			ultraGrid.DisplayLayout.Override.FilterRowAppearance = appearance1;
			ultraGrid.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
			ultraGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
			ultraGrid.DisplayLayout.Override.MergedCellStyle = MergedCellStyle.Always;
			ultraGrid.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToLastItem;
			ultraGrid.Dock = DockStyle.Fill;
			ultraGrid.Location = new Point(0, 25);
			ultraGrid.Name = "ultraGrid";
			ultraGrid.Size = new Size(403, 173);
			ultraGrid.TabIndex = 12;
			ultraGrid.AfterRowActivate += new EventHandler(UltraGrid_AfterRowActivate);

			panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			panel1.Controls.Add(ultraGrid);
			panel1.Controls.Add(toolStrip1);
			panel1.Location = new Point(12, 12);
			panel1.Name = "panel1";
			panel1.Size = new Size(403, 198);
			panel1.TabIndex = 13;

			toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
			toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripLabel1, toolStripSeparator1, buttonDelete, buttonRename, buttonExport, buttonImport, buttonSave });
			toolStrip1.Location = new Point(0, 0);
			toolStrip1.Name = "toolStrip1";
			toolStrip1.Size = new Size(403, 25);
			toolStrip1.TabIndex = 13;
			toolStrip1.Text = "toolStrip";

			toolStripLabel1.Name = "toolStripLabel1";
			toolStripLabel1.Size = new Size(72, 22);
			toolStripLabel1.Text = "Color ramps";

			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(6, 25);

			buttonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
			buttonDelete.Image = Properties.Resources.delete_16;
			buttonDelete.ImageTransparentColor = Color.Magenta;
			buttonDelete.Name = "buttonDelete";
			buttonDelete.Size = new Size(23, 22);
			buttonDelete.Text = "Delete selected color ramps";
			buttonDelete.Click += new EventHandler(ButtonDelete_Click);

			buttonRename.DisplayStyle = ToolStripItemDisplayStyle.Image;
			buttonRename.Image = Properties.Resources.pencil_16;
			buttonRename.ImageTransparentColor = Color.Magenta;
			buttonRename.Name = "buttonRename";
			buttonRename.Size = new Size(23, 22);
			buttonRename.Text = "Rename";
			buttonRename.Click += new EventHandler(ButtonRename_Click);

			buttonExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
			buttonExport.Image = Properties.Resources.document_out_16;
			buttonExport.ImageTransparentColor = Color.Magenta;
			buttonExport.Name = "buttonExport";
			buttonExport.Size = new Size(23, 22);
			buttonExport.Text = "Export";
			buttonExport.Click += new EventHandler(ButtonExport_Click);

			buttonImport.DisplayStyle = ToolStripItemDisplayStyle.Image;
			buttonImport.Image = Properties.Resources.document_into_16;
			buttonImport.ImageTransparentColor = Color.Magenta;
			buttonImport.Name = "buttonImport";
			buttonImport.Size = new Size(23, 22);
			buttonImport.Text = "Import";
			buttonImport.Click += new EventHandler(ButtonImport_Click);

			buttonSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
			buttonSave.Enabled = false;
			buttonSave.Image = Properties.Resources.floppy_disk_16;
			buttonSave.ImageTransparentColor = Color.Magenta;
			buttonSave.Name = "buttonSave";
			buttonSave.Size = new Size(23, 22);
			buttonSave.Text = "Save changes";
			buttonSave.Click += new EventHandler(ButtonSave_Click);

			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(427, 251);
			Controls.Add(panel1);
			Controls.Add(buttonOk);
			Controls.Add(buttonCancel);
			Icon = (Icon)resources.GetObject("$this.Icon");
			MinimumSize = new Size(400, 270);
			Name = "ColorRampEditorForm";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Color ramp editor";
			Load += new EventHandler(ColorRampEditorForm_Load);
			((ISupportInitialize)ultraGrid).EndInit();
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			ResumeLayout(false);
		}
	}
}

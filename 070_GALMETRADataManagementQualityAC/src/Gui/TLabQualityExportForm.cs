/*
 * A dialog that lets the user choose which grids to export and the target file, recording each
 * choice in an in-memory XML settings document. The constructor parses the settings string, and
 * Load builds one checkbox per "Grid" element plus a path text box and a browse button. Ticking a
 * checkbox writes a "Report" attribute back to the document. OK is enabled only when the path is
 * non-blank and at least one Grid has Report="true". On OK, subscribers receive the updated XML,
 * the file name and an exists flag, and the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GALMETRA.DataManagement.QualityAC.Business;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	/// <summary>
	/// Summary description for TLabQualityExportForm.
	/// </summary>
	public class TLabQualityExportForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Handlers receive the settings XML with its Report attributes, the final file name (with
		/// ".xls" appended if it had no extension), and whether that file already existed.
		/// </summary>
		public delegate void ExportSettingsDone(object sender, System.EventArgs e, string xml_str, string file_name, bool file_exists);
		public event ExportSettingsDone OnExportSettingsDone;
		
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button m_bt;
		private System.Windows.Forms.TextBox m_tx;
		/// <summary>
		/// Set to 1 when the path came from the save dialog and 0 when it was typed; only typed
		/// paths get the directory and overwrite checks in buttonOK_Click.
		/// </summary>
		private int m_flag;
		private System.Xml.XmlDocument m_doc = new System.Xml.XmlDocument();
		private bool m_file_exists;

		/// <summary>
		/// Contructor.
		/// </summary>
		public TLabQualityExportForm(string set_export_str)
		{
			InitializeComponent();
			// Throws if the string is not well-formed XML, so the form cannot be built from bad
			// settings.
			m_doc.LoadXml(set_export_str);
		}

		/// <summary>
		/// Disposes the form and all controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.buttonCancel);
			this.panel1.Controls.Add(this.buttonOK);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 125);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(334, 48);
			this.panel1.TabIndex = 0;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(247, 13);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "*Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(166, 13);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "*OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(334, 125);
			this.panel2.TabIndex = 1;
			// 
			// TLabQualityExportForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(334, 173);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "TLabQualityExportForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TLabQualityExportForm";
			this.Load += new System.EventHandler(this.TLabQualityExportForm_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void TLabQualityExportForm_Load(object sender, System.EventArgs e)
		{
			LoadLanguageResources();

			LoadControls();
			this.buttonOK.Enabled = false;
		}

		private void LoadControls()
		{
			System.Drawing.Point Point;
			System.Xml.XmlNodeList nodeList = m_doc.DocumentElement.SelectNodes("Grid");
			// k is the running vertical offset in panel2. With three grids the checkboxes sit at
			// y=6, 30 and 54, leaving k=78; the text box then goes at y=80.
			int k = 6;
			for(int i = 0; i < nodeList.Count; i++)
			{
				System.Xml.XmlElement item = (System.Xml.XmlElement)nodeList.Item(i);
				string text = item.GetAttribute("Text");
				string tag = item.GetAttribute("Tag");
				System.Windows.Forms.CheckBox cb = new System.Windows.Forms.CheckBox();
				Point = new Point(15, k);
				cb.Location = Point;
				cb.Text = text;
				cb.Tag = tag;
				k += 24;
				cb.Size = new Size(150, 24);
				this.panel2.Controls.Add(cb);
				cb.CheckedChanged +=new EventHandler(this.CheckBoxesChecked);
			}

			//now create textbox and button
			TextBox tx = new TextBox();
			k += 2;
			Point = new Point(15, k);
			tx.Location = Point;
			tx.Size = new Size(250, 20);
			this.panel2.Controls.Add(tx);
			tx.TextChanged += new System.EventHandler(this.tx_TextChanged);
			this.m_tx = tx;

			Button bt = new Button();
			// Puts the browse button just right of the text box (15+250+5 = x 270), 2 px higher so
			// the two line up.
			Point = new Point(tx.Location.X + tx.Size.Width + 5, k - 2);
			bt.Location = Point;
			bt.Size = new Size(40, 23);
			bt.Text = "...";
			this.panel2.Controls.Add(bt);
			// The form's height grows with the number of grids so every checkbox stays visible.
			this.Size = new System.Drawing.Size(this.Width, k + 120);

			// Browsing stays disabled until some grid is ticked; CheckBoxesChecked re-enables it.
			bt.Enabled = false;
			bt.Click += new EventHandler(bt_Click);
			this.m_bt = bt;
		}

		/// <summary>
		/// Loads resources into controls.
		/// </summary>
		private void LoadLanguageResources()
		{
			TResourceManager manager = TResourceManager.GetInstance();
			this.Text					= manager.GetResource(TResourceManager.LanguageResources.EXPORT_REPORT_TITLE);
			this.buttonOK.Text			= manager.GetResource(TResourceManager.LanguageResources.OK);
			this.buttonCancel.Text		= manager.GetResource(TResourceManager.LanguageResources.CANCEL);
		}

		private void CheckBoxesChecked(object sender, EventArgs e)
		{
			string tag = ((System.Windows.Forms.CheckBox)sender).Tag.ToString();
			// Finds the Grid element whose Tag matches the checkbox. If none matches, the document
			// is unchanged, but the buttons are still recomputed.
			string query = String.Format("Grid[@Tag='{0}']", tag);
			System.Xml.XmlElement elm = (System.Xml.XmlElement)m_doc.DocumentElement.SelectSingleNode(query);
			if(elm != null)
			{
				if(((System.Windows.Forms.CheckBox)sender).Checked == true)
				{
					elm.SetAttribute("Report", "true");
				}
				else
				{
					elm.SetAttribute("Report", "false");
				}
			}
			//set the browse button enabled or disabled
			this.m_bt.Enabled = this.MakeControlsEnabled();
			// OK needs both a non-blank path and at least one grid marked for reporting.
			if(this.m_tx.Text.Trim().Length == 0)
			{
				this.buttonOK.Enabled = false;
			}
			else
			{
				this.buttonOK.Enabled = this.MakeControlsEnabled();
			}
		}

		private void tx_TextChanged(object sender, System.EventArgs e)
		{
			// Any edit marks the path as typed, so OK re-runs the directory and overwrite checks.
			m_flag = 0;
			if(this.m_tx.Text.Trim().Length == 0)
			{
				this.buttonOK.Enabled = false;
			}
			else
			{
				this.buttonOK.Enabled = this.MakeControlsEnabled();
			}
		}

		private void bt_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.AddExtension = true;
			saveFileDialog1.CheckPathExists = true;
			saveFileDialog1.FileName = "*.xls";
			saveFileDialog1.Filter = "Excel (*xls)|*.xls";
			saveFileDialog1.FilterIndex = 0;
			if(saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				// Setting Text raises tx_TextChanged, which clears m_flag; the flag must therefore
				// be set to 1 after this line.
				m_tx.Text = saveFileDialog1.FileName.Trim();
				m_flag = 1;
				m_file_exists = System.IO.File.Exists(saveFileDialog1.FileName.Trim());
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			string file_name = m_tx.Text.Trim();
			// Example: "C:\out\report" becomes "C:\out\report.xls", while "C:\out\a.txt" is kept
			// as is.
			if(System.IO.Path.GetExtension(file_name) == string.Empty)
			{
				file_name += ".xls";
			}

			if(m_flag == 0)
			{
				TResourceManager manager = TResourceManager.GetInstance();
				//this is coming from the user - from the control!
				string path = System.IO.Path.GetDirectoryName(file_name);

				//first check to see that the specified directory exists!
				if(!System.IO.Directory.Exists(path))
				{
					MessageBox.Show(string.Format(manager.GetResource(TResourceManager.LanguageResources.EXPORT_REPORT_DIR_NOT_EXISTS), path), "Save As", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					// Returns without closing, so the user can correct the path.
					return;
				}

				//check to see if the selected file already exists. If it does then warn the user of that fact
				m_file_exists = false;
				if(System.IO.File.Exists(file_name))
				{
					m_file_exists = true;
					if(MessageBox.Show(string.Format(manager.GetResource(TResourceManager.LanguageResources.EXPORT_REPORT_FILE_EXISTS), file_name), "Confirm Save As", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						// Answering No cancels the whole OK action and leaves the dialog open.
						m_file_exists = false;
						return;
					}
				}
			}

			//report the button click
			if(OnExportSettingsDone != null)
			{
				OnExportSettingsDone(this, e, m_doc.OuterXml, file_name, m_file_exists);
			}
			this.Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// This method checks if any checkbox is checked by looking xml in memory and returns true if it is true.
		/// </summary>
		/// <returns>true or false.</returns>
		private bool MakeControlsEnabled()
		{
			// Returns true at the first Grid with Report="true", and false when there are no Grid
			// elements.
			System.Xml.XmlNodeList nodeList = m_doc.DocumentElement.SelectNodes("Grid");
			foreach(System.Xml.XmlElement item in nodeList)
			{
				if(item.GetAttribute("Report") == "true")
				{
					return true;
				}
			}
			return false;
		}
	}
}

using System;
using System.Windows.Forms;

using GALMETRA.DataManagement.QualityAC.Business;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	/// <summary>
	/// Picks the template to apply to the data schema set on the controller and maps the data
	/// entities to the schema's fields. OK stores the mapping on the controller and raises its
	/// template selected event; it is refused while no template is picked or an entity that must
	/// be mapped is not.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TLabQualityTemplateApplication : Form
	{
		private TLabQualityController labQualityController;
		private ListBox templateListBox;
		private TDataMappingControl dataMappingControl;
		private Button okButton;
		private Button cancelButton;

		public TLabQualityTemplateApplication(TLabQualityController labQualityController)
		{
			this.labQualityController = labQualityController;
			Text = "Lab Quality Template";
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(640, 420);
			templateListBox = new ListBox { Left = 10, Top = 10, Width = 180, Height = 360 };
			dataMappingControl = new TDataMappingControl { Left = 200, Top = 10, Width = 430, Height = 360 };
			okButton = new Button { Text = "OK", Left = 470, Top = 385, Width = 75 };
			cancelButton = new Button { Text = "Cancel", Left = 555, Top = 385, Width = 75, DialogResult = DialogResult.Cancel };
			okButton.Click += new EventHandler(OkButton_Click);
			Controls.AddRange(new Control[] { templateListBox, dataMappingControl, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// The mapping is set once the form and its mapping control have loaded: the control's grid
		/// lays out the sources' list only from then on.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (labQualityController.DataEntityDetails != null && labQualityController.DataEntitySources != null)
			{
				dataMappingControl.SetMappingDetails(labQualityController.DataEntityDetails, labQualityController.DataEntitySources.Keys);
				dataMappingControl.LoadSuggestionTable();
				dataMappingControl.AutoMapping();
			}
		}

		/// <summary>
		/// The templates offered; the first is picked.
		/// </summary>
		public string[] TemplateNames
		{
			set
			{
				templateListBox.Items.Clear();
				if (value == null)
					return;
				templateListBox.Items.AddRange(value);
				if (value.Length > 0)
					templateListBox.SelectedIndex = 0;
			}
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			string templateName = templateListBox.SelectedItem as string;
			if (templateName == null || !dataMappingControl.AreAllRequiredEntitiesMapped())
			{
				MessageBox.Show(this, "Pick a template and map every required data entity.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			labQualityController.DataMappingCollection = dataMappingControl.CreateDataMappingCollection();
			labQualityController.ResultValName = dataMappingControl.m_result_val_name;
			labQualityController.ChemName = dataMappingControl.m_chem_name_name;
			labQualityController.SampleIDName = dataMappingControl.m_sample_id_name;
			labQualityController.StationName = dataMappingControl.m_station_name_name;
			labQualityController.SelectTemplate(templateName);
			DialogResult = DialogResult.OK;
		}
	}
}

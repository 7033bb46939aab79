/*
 * Modal dialog offering online or local help, preselecting online.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.HelpModule.Properties;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.HelpModule.Views
{
	public partial class SelectHelpSourceForm : BaseForm
	{
		#region Construction/Destruction

		public SelectHelpSourceForm()
		{
			InitializeComponent();
			this.radioButtonOnlineHelp.Checked = true;
			this.label1.Text = string.Format(Resources.HelpSourceSelectionText, Product.CurrentProduct.ProductName);
		}

		#endregion

		#region Events 

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			// OK stores the choice in user settings; ShowHelpTopic then marks the source as
			// selected and saves.
			UserSettings.Default.UseOnlineHelp = this.radioButtonOnlineHelp.Checked;
			this.DialogResult = DialogResult.OK;
		}
		#endregion
	}
}

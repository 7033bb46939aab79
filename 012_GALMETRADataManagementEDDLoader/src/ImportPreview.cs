/*
 * Builds a preview dialog with one tab per validation control, each captioned with that control's
 * selected table name; the designer wires OK as the accepting button returning DialogResult.OK,
 * and Help to open the import help topic.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ImportChemicalData;

namespace GALMETRA.DataManagement.EDDLoader
{
    public partial class ImportPreview : Form
    {
        public ImportPreview(List<UserControlValidateData> userControlValidateDataInstances)
        {
            this.InitializeComponent();
            try
            {
                // foreach user control add in a new tab
                foreach (UserControlValidateData userControlValidateData in userControlValidateDataInstances)
                {
                    string tableName = userControlValidateData.DataMappingFormat.SelectedTable.Name;
                    this.tabControlPreview.TabPages.Add(tableName, tableName);
                    // The tab is looked up by its key, the table name, which finds the first page
                    // with that key, so controls sharing a table name land together on the earlier
                    // tab.
                    this.tabControlPreview.TabPages[tableName].Controls.Add(userControlValidateData);
                }
            }
            catch (Exception ex)
            {
                // A failure stops the loop, so tabs added before it stay and later controls are
                // not shown.
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                CoreServices.Help.ShowHelpTopic(this, "import_data.htm");
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }
    }
}

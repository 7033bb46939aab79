using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.QAQCModule
{
    /// <summary>
    /// Tells whether the Microsoft Access Database Engine (the ACE OLE DB provider that reads
    /// .xlsx files) is installed; shown as a dialog, it tells the user it is needed.
    /// </summary>
    public class MSACEEEngineChecker : Form
    {
        public MSACEEEngineChecker()
        {
            Text = "Microsoft Access Database Engine";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(380, 110);
            Controls.Add(new Label
            {
                Text = "Reading .xlsx files needs the Microsoft Access Database Engine (ACE OLE DB provider), which is not installed.",
                Left = 10, Top = 10, Width = 360, Height = 55
            });
            var ok = new Button { Text = "OK", Left = 295, Top = 75, Width = 75, DialogResult = DialogResult.OK };
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>
        /// True when an OLE DB provider named Microsoft.ACE.OLEDB.* is registered.
        /// </summary>
        public bool ISMSACEEEngineInstalled()
        {
            try
            {
                using (OleDbDataReader reader = OleDbEnumerator.GetRootEnumerator())
                {
                    while (reader.Read())
                    {
                        if (Convert.ToString(reader["SOURCES_NAME"]).StartsWith("Microsoft.ACE.OLEDB", StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // No OLE DB on this system.
                GALMETRA.Common.Logger.LogVerbose("ISMSACEEEngineInstalled: " + ex.Message);
            }
            return false;
        }
    }
}

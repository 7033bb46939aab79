/*
 * Shows the coordinate systems that the storage's GetCoordList returns in a list box; OK and
 * Cancel close the dialog through their DialogResult values, and Enter acts as OK.
 */
using System;
using System.Windows.Forms;

namespace Welnenex.CoordUtil
{
    /// <summary>
    /// Lists the custom projected coordinate systems kept in the settings file; OK closes with
    /// DialogResult.OK.
    /// </summary>
    public class FormEditCoord : Form
    {
        ListBox lstCoords;
        Button btnOk;
        Button btnCancel;
        ListBoxControl m_listCoords;
        SysStorage m_sysStorage;

        public FormEditCoord()
        {
            InitializeComponent();
            m_listCoords = new ListBoxControl();
            m_listCoords.Init(lstCoords);
        }

        public void Init(SysStorage sysStorage)
        {
            m_sysStorage = sysStorage;
        }

        private void FormEditCoord_Load(object sender, EventArgs e)
        {
            // Without a prior Init the list stays empty and Load does not fail.
            if (m_sysStorage != null)
            {
                m_listCoords.Populate(m_sysStorage.GetCoordList());
            }
        }

        private void InitializeComponent()
        {
            this.lstCoords = new ListBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lstCoords.Location = new System.Drawing.Point(12, 12);
            this.lstCoords.Size = new System.Drawing.Size(360, 200);
            this.btnOk.Location = new System.Drawing.Point(216, 222);
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.Text = "&OK";
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnCancel.Location = new System.Drawing.Point(297, 222);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 257);
            this.Controls.Add(this.lstCoords);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Coordinate Systems";
            this.Load += new EventHandler(this.FormEditCoord_Load);
            this.ResumeLayout(false);
        }
    }
}

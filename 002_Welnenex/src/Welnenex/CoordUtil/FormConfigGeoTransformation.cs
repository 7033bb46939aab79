/*
 * The form keeps m_list, read from the settings storage on Load, in step with the grid row by row.
 * Each Add appends to both, and each user delete removes the same index from the list before the
 * grid drops the row. Init must run before the form is shown, because Load reads the datum and
 * transformation lists through the EnumConstants and storage that Init supplies. On OK the Default
 * checkbox of row i is copied into m_list[i], and the whole list is handed back to storage and
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Welnenex.CoordUtil
{
    /// <summary>
    /// Edits the transformations stored in the settings file: one row per datum pair and
    /// transformation, with its default flag; rows can be added and deleted. OK writes the rows back
    /// and saves the file.
    /// </summary>
    public class FormConfigGeoTransformation : Form
    {
        DataGridView grdGeoTrans;
        ComboBox cboxDatumFrom;
        ComboBox cboxDatumTo;
        ComboBox cboxGeoTrans;
        Button btnAdd;
        Button btnOk;
        Button btnCancel;
        ComboDropList m_dropListDatumFrom;
        ComboDropList m_dropListDatumTo;
        ComboDropList m_dropListGeoTrans;
        SysStorage m_sysStorage;
        EnumConstants m_enum;
        ObjectNameHelper m_objNameHelper;
        /// <summary>
        /// Entry i of this list belongs to grid row i; delete and OK both rely on this index match.
        /// </summary>
        List<GeoTransInfo> m_list = new List<GeoTransInfo>();

        public FormConfigGeoTransformation()
        {
            InitializeComponent();
            m_dropListDatumFrom = new ComboDropList();
            m_dropListDatumFrom.Init(cboxDatumFrom);
            m_dropListDatumTo = new ComboDropList();
            m_dropListDatumTo.Init(cboxDatumTo);
            m_dropListGeoTrans = new ComboDropList();
            m_dropListGeoTrans.Init(cboxGeoTrans);
        }

        public void Init(SysStorage sysStorage, EnumConstants enumConstants, ObjectNameHelper objNameHelper)
        {
            m_sysStorage = sysStorage;
            m_enum = enumConstants;
            m_objNameHelper = objNameHelper;
        }

        private void FormConfigGeoTransformation_Load(object sender, EventArgs e)
        {
            // The same datum list fills both the From and To drop lists.
            List<UtilItem> datums = m_enum.ListDatums();
            m_dropListDatumFrom.Populate(datums);
            m_dropListDatumTo.Populate(datums);
            m_dropListGeoTrans.Populate(m_enum.ListGeoTransformations());

            m_list = m_sysStorage.GetGeoTransformationList();
            foreach (GeoTransInfo info in m_list)
            {
                AddRow(info);
            }
        }

        private void AddRow(GeoTransInfo info)
        {
            grdGeoTrans.Rows.Add(m_objNameHelper.GetDatumName(info.m_datumFrom), m_objNameHelper.GetDatumName(info.m_datumTo),
                m_objNameHelper.GetGeoTransName(info.m_geoTransformationId), info.m_default == 1);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // A value of 0 or less from any drop list counts as no usable choice, so the click
            // then does nothing.
            if (m_dropListDatumFrom.CurrentItemInt <= 0 || m_dropListDatumTo.CurrentItemInt <= 0 || m_dropListGeoTrans.CurrentItemInt <= 0)
            {
                return;
            }
            GeoTransInfo info = new GeoTransInfo();
            info.m_datumFrom = m_dropListDatumFrom.CurrentItemInt;
            info.m_datumTo = m_dropListDatumTo.CurrentItemInt;
            info.m_geoTransformationId = m_dropListGeoTrans.CurrentItemInt;
            info.sGeoTransDescription = m_dropListGeoTrans.CurrentItemString;
            info.m_zoneId = "";
            // New entries start flagged as default; the user can clear the checkbox before
            // pressing OK.
            info.m_default = 1;
            m_list.Add(info);
            AddRow(info);
        }

        private void grdGeoTrans_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // e.Row.Index is still the row's position here, because this event fires before the
            // grid removes the row.
            m_list.RemoveAt(e.Row.Index);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // EndEdit commits a checkbox that is still being edited, so its new Value is read
            // below.
            grdGeoTrans.EndEdit();
            for (int i = 0; i < m_list.Count; i++)
            {
                // Cells[3] is the Default checkbox column; a null or false value is stored as 0.
                m_list[i].m_default = true.Equals(grdGeoTrans.Rows[i].Cells[3].Value) ? 1 : 0;
            }
            m_sysStorage.UpdateGeoTransformations(m_list);
            m_sysStorage.SaveData();
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.grdGeoTrans = new DataGridView();
            this.cboxDatumFrom = new ComboBox();
            this.cboxDatumTo = new ComboBox();
            this.cboxGeoTrans = new ComboBox();
            this.btnAdd = new Button();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.grdGeoTrans)).BeginInit();
            this.SuspendLayout();
            this.grdGeoTrans.AllowUserToAddRows = false;
            this.grdGeoTrans.AllowUserToDeleteRows = true;
            this.grdGeoTrans.RowHeadersVisible = true;
            this.grdGeoTrans.Location = new System.Drawing.Point(12, 12);
            this.grdGeoTrans.Size = new System.Drawing.Size(560, 200);
            this.grdGeoTrans.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "From datum", ReadOnly = true, Width = 140 });
            this.grdGeoTrans.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "To datum", ReadOnly = true, Width = 140 });
            this.grdGeoTrans.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Transformation", ReadOnly = true, Width = 180 });
            this.grdGeoTrans.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Default", Width = 55 });
            this.grdGeoTrans.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.grdGeoTrans_UserDeletingRow);
            this.cboxDatumFrom.Location = new System.Drawing.Point(12, 222);
            this.cboxDatumFrom.Size = new System.Drawing.Size(140, 21);
            this.cboxDatumTo.Location = new System.Drawing.Point(158, 222);
            this.cboxDatumTo.Size = new System.Drawing.Size(140, 21);
            this.cboxGeoTrans.Location = new System.Drawing.Point(304, 222);
            this.cboxGeoTrans.Size = new System.Drawing.Size(187, 21);
            this.btnAdd.Location = new System.Drawing.Point(497, 221);
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.Text = "&Add";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnOk.Location = new System.Drawing.Point(416, 256);
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.Text = "&OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Location = new System.Drawing.Point(497, 256);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(584, 291);
            this.Controls.Add(this.grdGeoTrans);
            this.Controls.Add(this.cboxDatumFrom);
            this.Controls.Add(this.cboxDatumTo);
            this.Controls.Add(this.cboxGeoTrans);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Geographic Transformations";
            this.Load += new EventHandler(this.FormConfigGeoTransformation_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdGeoTrans)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Init turns both coordinate systems into datum IDs and keeps each entry from the system storage's
 * list that joins those datums in either direction. m_candidates, m_forward and the list box items
 * grow together, so one list index picks an entry and its direction. After the dialog returns OK,
 * the caller reads SelectedGeoTransformationId and m_bForward.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.MapObjects2.Core;

namespace Welnenex.CoordUtil
{
    /// <summary>
    /// Lets the user pick one of the stored transformations between the datums of two coordinate
    /// systems; an entry stored for the reverse pair is offered for inverse use (m_bForward false).
    /// </summary>
    public class FormSelectGeoTranformation : Form
    {
        ListBox lstGeoTrans;
        Button btnOk;
        Button btnCancel;
        List<GeoTransInfo> m_candidates = new List<GeoTransInfo>();
        /// <summary>
        /// m_forward[i] is true when m_candidates[i] is stored as datumFrom to datumTo, and false
        /// when it is stored for the reverse pair.
        /// </summary>
        List<bool> m_forward = new List<bool>();

        /// <summary>
        /// Direction of the selected transformation: true when it is stored for the pair as asked.
        /// </summary>
        public bool m_bForward = true;

        public FormSelectGeoTranformation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the system file's transformations for the datum pair of csFrom and csTo, selecting
        /// the one objGeoTrans holds if it is among them; returns how many were found.
        /// </summary>
        public int Init(SysStorage sysStorage, SysStorage projectStorage, object csFrom, object csTo, ref object objGeoTrans, ref GeoTransHelper geoTransHelper)
        {
            int datumFrom = geoTransHelper.GetDatumIDForCoord(csFrom);
            int datumTo = geoTransHelper.GetDatumIDForCoord(csTo);
            GeoTransformation current = objGeoTrans as GeoTransformation;

            m_candidates.Clear();
            m_forward.Clear();
            lstGeoTrans.Items.Clear();
            foreach (GeoTransInfo info in sysStorage.GetGeoTransformationList())
            {
                // For the asked pair (4, 7), an entry 4→7 is forward and an entry 7→4 is reverse;
                // when both datums are equal, an entry matches both ways and counts as forward.
                bool forward = info.m_datumFrom == datumFrom && info.m_datumTo == datumTo;
                bool reverse = info.m_datumFrom == datumTo && info.m_datumTo == datumFrom;
                if (!forward && !reverse)
                {
                    continue;
                }
                m_candidates.Add(info);
                m_forward.Add(forward);
                // The label is the enum name of the stored id; an id the enum does not define
                // shows as its number.
                string name = ((GeographicTransformationConstants)info.m_geoTransformationId).ToString();
                if (!string.IsNullOrEmpty(info.sGeoTransDescription))
                {
                    name += " - " + info.sGeoTransDescription;
                }
                lstGeoTrans.Items.Add(forward ? name : name + " (inverse)");
                // If several entries share the current transformation's type, the last of them
                // stays selected.
                if (current != null && (int)current.Type == info.m_geoTransformationId)
                {
                    lstGeoTrans.SelectedIndex = lstGeoTrans.Items.Count - 1;
                }
            }
            // With no match, the first entry is preselected, so OK works at once whenever any
            // candidate exists.
            if (lstGeoTrans.SelectedIndex < 0 && lstGeoTrans.Items.Count > 0)
            {
                lstGeoTrans.SelectedIndex = 0;
            }
            this.Text = "Select Geographic Transformation: " + geoTransHelper.GetDatumNameForCoord(csFrom)
                + " to " + geoTransHelper.GetDatumNameForCoord(csTo);
            return m_candidates.Count;
        }

        /// <summary>
        /// Id of the selected transformation, -1 when none is selected.
        /// </summary>
        public int SelectedGeoTransformationId()
        {
            int index = lstGeoTrans.SelectedIndex;
            // List box items were added in the same order as m_candidates, so the index maps
            // straight onto it.
            return index < 0 ? -1 : m_candidates[index].m_geoTransformationId;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            int index = lstGeoTrans.SelectedIndex;
            // With nothing selected, OK leaves the dialog open.
            if (index < 0)
            {
                return;
            }
            // m_bForward is written only here; if the dialog is cancelled it keeps its previous
            // value.
            m_bForward = m_forward[index];
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lstGeoTrans = new ListBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lstGeoTrans.Location = new System.Drawing.Point(12, 12);
            this.lstGeoTrans.Size = new System.Drawing.Size(420, 160);
            this.btnOk.Location = new System.Drawing.Point(276, 182);
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.Text = "&OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Location = new System.Drawing.Point(357, 182);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(444, 217);
            this.Controls.Add(this.lstGeoTrans);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Select Geographic Transformation";
            this.ResumeLayout(false);
        }
    }
}

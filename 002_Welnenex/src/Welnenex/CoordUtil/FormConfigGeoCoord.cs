/*
 * Edits a GeoCoordSys through three drop lists: Load fills the datum, unit and meridian lists from
 * the constants given to Init and preselects the system's current parts, and OK replaces only the
 * parts whose selected item value is above zero. Init must run before the form is shown, because
 * Load reads its constants. GeoCoord may be left null, in which case the lists are still filled
 * but nothing is preselected or written.
 */
using System;
using System.Windows.Forms;
using ESRI.MapObjects2.Core;

namespace Welnenex.CoordUtil
{
    /// <summary>
    /// Edits the datum, angular unit and prime meridian of a geographic coordinate system; OK
    /// writes the chosen items back into GeoCoord.
    /// </summary>
    public class FormConfigGeoCoord : Form
    {
        ComboBox cboxDatum;
        ComboBox cboxUnit;
        ComboBox cboxMeridian;
        Button btnOk;
        Button btnCancel;
        ComboDropList m_dropListDatum;
        ComboDropList m_dropListUnit;
        ComboDropList m_dropListMeridian;
        EnumConstants m_enumConstants;
        GeoCoordSys m_geo;

        /// <summary>
        /// Each ComboBox is wrapped only after InitializeComponent, because the boxes are created
        /// there and the fields are null until then.
        /// </summary>
        public FormConfigGeoCoord()
        {
            InitializeComponent();
            m_dropListDatum = new ComboDropList();
            m_dropListDatum.Init(cboxDatum);
            m_dropListUnit = new ComboDropList();
            m_dropListUnit.Init(cboxUnit);
            m_dropListMeridian = new ComboDropList();
            m_dropListMeridian.Init(cboxMeridian);
        }

        /// <summary>
        /// Call before the form loads, since Load lists datums, units and meridians from these constants.
        /// </summary>
        public void Init(EnumConstants enumConstants)
        {
            m_enumConstants = enumConstants;
        }

        public GeoCoordSys GeoCoord { get { return m_geo; } set { m_geo = value; } }

        private void FormConfigGeoCoord_Load(object sender, EventArgs e)
        {
            m_dropListDatum.Populate(m_enumConstants.ListDatums());
            m_dropListUnit.Populate(m_enumConstants.ListGeoUnits());
            m_dropListMeridian.Populate(m_enumConstants.ListMeridians());
            // The lists are filled before this null check so the dialog still works without a
            // system; the preselection below casts each part's Type to int, the reverse of the
            // casts in btnOk_Click.
            if (m_geo == null)
            {
                return;
            }
            // A null part leaves its list at whatever Populate selected.
            if (m_geo.Datum != null) m_dropListDatum.CurrentItemInt = (int)m_geo.Datum.Type;
            if (m_geo.Unit != null) m_dropListUnit.CurrentItemInt = (int)m_geo.Unit.Type;
            if (m_geo.PrimeMeridian != null) m_dropListMeridian.CurrentItemInt = (int)m_geo.PrimeMeridian.Type;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (m_geo != null)
            {
                // An item value of zero or less leaves the existing datum unchanged; otherwise a
                // new Datum of that type replaces it, e.g. a selected value of 12 yields a Datum
                // whose Type is (DatumConstants)12.
                if (m_dropListDatum.CurrentItemInt > 0)
                {
                    Datum datum = new Datum();
                    datum.Type = (DatumConstants)m_dropListDatum.CurrentItemInt;
                    m_geo.Datum = datum;
                }
                if (m_dropListUnit.CurrentItemInt > 0)
                {
                    Unit unit = new UnitClass();
                    unit.Type = (UnitConstants)m_dropListUnit.CurrentItemInt;
                    m_geo.Unit = unit;
                }
                if (m_dropListMeridian.CurrentItemInt > 0)
                {
                    PrimeMeridian meridian = new PrimeMeridian();
                    meridian.Type = (PrimeMeridianConstants)m_dropListMeridian.CurrentItemInt;
                    m_geo.PrimeMeridian = meridian;
                }
            }
            // OK is reported even when GeoCoord is null, so DialogResult alone does not show
            // whether anything was written.
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.cboxDatum = new ComboBox();
            this.cboxUnit = new ComboBox();
            this.cboxMeridian = new ComboBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            AddRow("Datum", this.cboxDatum, 16);
            AddRow("Angular unit", this.cboxUnit, 46);
            AddRow("Prime meridian", this.cboxMeridian, 76);
            this.btnOk.Location = new System.Drawing.Point(216, 112);
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.Text = "&OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Location = new System.Drawing.Point(297, 112);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 147);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Geographic Coordinate System Properties";
            this.Load += new EventHandler(this.FormConfigGeoCoord_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Puts a caption and its combo box on one row, with the label 3 pixels lower so the two
        /// texts line up; e.g. top 46 puts the box at y 46 and the label at y 49.
        /// </summary>
        private void AddRow(string text, ComboBox box, int top)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new System.Drawing.Point(12, top + 3);
            label.Text = text;
            box.Location = new System.Drawing.Point(112, top);
            box.Size = new System.Drawing.Size(260, 21);
            this.Controls.Add(label);
            this.Controls.Add(box);
        }
    }
}

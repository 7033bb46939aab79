/*
 * A Windows Forms dialog that shows and edits a MapObjects projected coordinate system held in
 * m_proj. The caller sets ProjCoord and calls Init with an EnumConstants before the form loads,
 * because the Load handler fills both drop lists from that object. Load then copies the name,
 * projection type, unit type and geographic system of m_proj into the controls. Choosing a
 * projection or unit writes a Projection or Unit straight into m_proj, and a projection choice
 * also rebuilds the parameter grid through the ParameterList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.MapObjects2.Core;


namespace Welnenex.CoordUtil
{
  public class FormConfigProjCoord : Form
  {
    /// <summary>
    /// The handlers set Unit and Projection on this object itself, so their changes reach whatever
    /// reference the caller passed in.
    /// </summary>
    ProjCoordSys m_proj;         // The reference to the projection
    Label label1;
    TextBox txtProjCoordName;
    GroupBox groupBox1;
    ComboBox cboxProjectionName;
    DataGridView grdProjParameter;
    Label label2;
    GroupBox gboxUnit;
    TextBox txtUnitFactor;
    Label label4;
    ComboBox cboxUnitName;
    Label label3;
    Button btnOk;
    Button btnCancel;
    GroupBox gboxGeo;
    Button btnGeoConfig;
    TextBox txtGeoInfo;
    private DataGridViewTextBoxColumn colName;
    private DataGridViewTextBoxColumn colValue;



    ComboDropList m_dropListProjection;
    ComboDropList m_dropListUnit;

    EnumConstants m_enumConstants;

    /// <summary>
    /// Reads the parameters of the current projection for the grid; it gets the enum constants in
    /// Init.
    /// </summary>
    ParameterList m_paramList;

    public FormConfigProjCoord()
    {
      InitializeComponent();
      InitMember();
    }

    /// <summary>
    /// Must run after InitializeComponent, since the drop lists wrap combo boxes that it creates;
    /// earlier they would be null.
    /// </summary>
    void InitMember()
    {
      m_paramList = new ParameterList();
      m_dropListProjection = new ComboDropList();
      m_dropListProjection.Init(cboxProjectionName);
      m_dropListUnit = new ComboDropList();
      m_dropListUnit.Init(cboxUnitName);
    }

    /// <summary>
    /// Must be called before the form loads, because the Load handler uses m_enumConstants without
    /// a null check.
    /// </summary>
    public void Init(EnumConstants enumConstants)
    {
      m_enumConstants = enumConstants;
      m_paramList.Init(m_enumConstants);
    }

    #region properties ///////////////////////////////////////

    public ProjCoordSys ProjCoord { get { return m_proj; } set { m_proj = value; } }
    #endregion ///////////////////////////////////////////

    // ok
    private void btnOk_Click(object sender, EventArgs e)
    {

    }



    private void FormConfigProjCoord_Load(object sender, EventArgs e)
    {
      List<UtilItem> lst = m_enumConstants.ListProjections();
      m_dropListProjection.Populate(lst);

      List<UtilItem> lst2 = m_enumConstants.ListProjUnits();
      m_dropListUnit.Populate(lst2);

      UpdateGUI();
    }
    #region event handler

    private void cboxUnitName_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Any failure here, including a null m_proj, is swallowed and leaves the factor box as it
      // was.
      try
      {
        ESRI.MapObjects2.Core.Unit unit = new ESRI.MapObjects2.Core.UnitClass();
        // The integer value of the selected item is used directly as the UnitConstants code.
        unit.Type = (UnitConstants)m_dropListUnit.CurrentItemInt;
        m_proj.Unit = unit;
        this.txtUnitFactor.Text = Util.Double2String(m_proj.Unit.factor);
      }
      catch { }
    }
    /// <summary>
    /// When the chosen type differs, a new Projection of that type replaces the whole projection,
    /// and the grid is then rebuilt so its rows match that type.
    /// </summary>
    private void cboxProjectionName_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (m_proj == null) return;
      ESRI.MapObjects2.Core.ProjectionConstants projType = (ESRI.MapObjects2.Core.ProjectionConstants)m_dropListProjection.CurrentItemInt;
      // An existing Projection is kept when the same type is selected again, so its parameters
      // survive; only a different type, or no projection at all, gets a fresh object.
      if (m_proj.Projection == null || m_proj.Projection.Type != projType)
      {
        ESRI.MapObjects2.Core.Projection proj = new ESRI.MapObjects2.Core.ProjectionClass();
        proj.Type = projType;
        m_proj.Projection = proj;
      }
      ShowParameters();
    }
    private void btnGeoModify_Click(object sender, EventArgs e)
    {
      if (m_proj == null) return;
      // The child dialog receives m_proj.GeoCoordSys itself, not a copy made here.
      FormConfigGeoCoord frmConfig = new FormConfigGeoCoord();
      frmConfig.GeoCoord = m_proj.GeoCoordSys;
      frmConfig.Init(m_enumConstants);
      frmConfig.ShowDialog();

    }
    #endregion

    void UpdateGUI()
    {
      if (m_proj == null)
        return;

      this.txtProjCoordName.Text = m_proj.Name;

      // Only m_proj is null-checked, so Projection and Unit are assumed to be non-null here.
      m_dropListProjection.CurrentItemInt = (int)m_proj.Projection.Type;
      m_dropListUnit.CurrentItemInt = (int)m_proj.Unit.Type;
      this.txtGeoInfo.Text = UtilString.GeoSys2String( m_proj.GeoCoordSys);
    }

    void CollectDataFromGUI()
    {
    }

    void ShowParameters()
    {
      // Clearing first keeps rows from an earlier, longer parameter list from lingering.
      this.grdProjParameter.Rows.Clear();

      m_paramList.ReloadParameters(m_proj);
      List<MapParameter> listPara = m_paramList.GetValues();
      // A null list leaves the grid empty.
      if (listPara == null) return;

      int i, len;
      len = listPara.Count;
      // RowCount sizes the grid to the list; five parameters give rows 0 to 4, each with a name
      // and a formatted value.
      this.grdProjParameter.RowCount = len;
      for (i = 0; i < len; i++)
      {
        this.grdProjParameter.Rows[i].Cells[0].Value = listPara[i].name;
        this.grdProjParameter.Rows[i].Cells[1].Value = Util.Double2String(listPara[i].value);
      }
    }


    #region Windows Form Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this.txtProjCoordName = new System.Windows.Forms.TextBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.cboxProjectionName = new System.Windows.Forms.ComboBox();
      this.grdProjParameter = new System.Windows.Forms.DataGridView();
      this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.label2 = new System.Windows.Forms.Label();
      this.gboxUnit = new System.Windows.Forms.GroupBox();
      this.txtUnitFactor = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.cboxUnitName = new System.Windows.Forms.ComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.gboxGeo = new System.Windows.Forms.GroupBox();
      this.btnGeoConfig = new System.Windows.Forms.Button();
      this.txtGeoInfo = new System.Windows.Forms.TextBox();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grdProjParameter)).BeginInit();
      this.gboxUnit.SuspendLayout();
      this.gboxGeo.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(36, 19);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(35, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Name";
      // 
      // txtProjCoordName
      // 
      this.txtProjCoordName.Location = new System.Drawing.Point(91, 16);
      this.txtProjCoordName.Name = "txtProjCoordName";
      this.txtProjCoordName.Size = new System.Drawing.Size(306, 20);
      this.txtProjCoordName.TabIndex = 0;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.cboxProjectionName);
      this.groupBox1.Controls.Add(this.grdProjParameter);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Location = new System.Drawing.Point(18, 45);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(396, 207);
      this.groupBox1.TabIndex = 1;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Projection";
      // 
      // cboxProjectionName
      // 
      this.cboxProjectionName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboxProjectionName.FormattingEnabled = true;
      this.cboxProjectionName.Location = new System.Drawing.Point(72, 30);
      this.cboxProjectionName.Name = "cboxProjectionName";
      this.cboxProjectionName.Size = new System.Drawing.Size(307, 21);
      this.cboxProjectionName.TabIndex = 0;
      this.cboxProjectionName.SelectedIndexChanged += new System.EventHandler(this.cboxProjectionName_SelectedIndexChanged);
      // 
      // grdProjParameter
      // 
      this.grdProjParameter.AllowUserToAddRows = false;
      this.grdProjParameter.AllowUserToDeleteRows = false;
      this.grdProjParameter.AllowUserToResizeRows = false;
      this.grdProjParameter.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.grdProjParameter.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colValue});
      this.grdProjParameter.Location = new System.Drawing.Point(18, 65);
      this.grdProjParameter.MultiSelect = false;
      this.grdProjParameter.Name = "grdProjParameter";
      this.grdProjParameter.RowHeadersVisible = false;
      this.grdProjParameter.Size = new System.Drawing.Size(361, 127);
      this.grdProjParameter.TabIndex = 1;
      // 
      // colName
      // 
      this.colName.HeaderText = "Parameter";
      this.colName.Name = "colName";
      this.colName.ReadOnly = true;
      this.colName.Width = 160;
      // 
      // colValue
      // 
      this.colValue.HeaderText = "Value";
      this.colValue.Name = "colValue";
      this.colValue.Width = 180;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(15, 30);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(35, 13);
      this.label2.TabIndex = 0;
      this.label2.Text = "Name";
      // 
      // gboxUnit
      // 
      this.gboxUnit.Controls.Add(this.txtUnitFactor);
      this.gboxUnit.Controls.Add(this.label4);
      this.gboxUnit.Controls.Add(this.cboxUnitName);
      this.gboxUnit.Controls.Add(this.label3);
      this.gboxUnit.Location = new System.Drawing.Point(18, 261);
      this.gboxUnit.Name = "gboxUnit";
      this.gboxUnit.Size = new System.Drawing.Size(396, 88);
      this.gboxUnit.TabIndex = 2;
      this.gboxUnit.TabStop = false;
      this.gboxUnit.Text = "Linear Unit";
      // 
      // txtUnitFactor
      // 
      this.txtUnitFactor.Enabled = false;
      this.txtUnitFactor.Location = new System.Drawing.Point(118, 57);
      this.txtUnitFactor.Name = "txtUnitFactor";
      this.txtUnitFactor.Size = new System.Drawing.Size(261, 20);
      this.txtUnitFactor.TabIndex = 7;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(15, 60);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(80, 13);
      this.label4.TabIndex = 6;
      this.label4.Text = "Meters per unit:";
      // 
      // cboxUnitName
      // 
      this.cboxUnitName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboxUnitName.FormattingEnabled = true;
      this.cboxUnitName.Location = new System.Drawing.Point(116, 23);
      this.cboxUnitName.Name = "cboxUnitName";
      this.cboxUnitName.Size = new System.Drawing.Size(263, 21);
      this.cboxUnitName.TabIndex = 0;
      this.cboxUnitName.SelectedIndexChanged += new System.EventHandler(this.cboxUnitName_SelectedIndexChanged);
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(18, 26);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(35, 13);
      this.label3.TabIndex = 0;
      this.label3.Text = "Name";
      // 
      // btnOk
      // 
      this.btnOk.Location = new System.Drawing.Point(138, 474);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(75, 23);
      this.btnOk.TabIndex = 4;
      this.btnOk.Text = "&OK";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Location = new System.Drawing.Point(219, 474);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 5;
      this.btnCancel.Text = "&Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // gboxGeo
      // 
      this.gboxGeo.Controls.Add(this.btnGeoConfig);
      this.gboxGeo.Controls.Add(this.txtGeoInfo);
      this.gboxGeo.Location = new System.Drawing.Point(18, 359);
      this.gboxGeo.Name = "gboxGeo";
      this.gboxGeo.Size = new System.Drawing.Size(396, 106);
      this.gboxGeo.TabIndex = 3;
      this.gboxGeo.TabStop = false;
      this.gboxGeo.Text = "Geographic Coordinate System";
      // 
      // btnGeoConfig
      // 
      this.btnGeoConfig.Location = new System.Drawing.Point(304, 21);
      this.btnGeoConfig.Name = "btnGeoConfig";
      this.btnGeoConfig.Size = new System.Drawing.Size(75, 23);
      this.btnGeoConfig.TabIndex = 1;
      this.btnGeoConfig.Text = "Config";
      this.btnGeoConfig.UseVisualStyleBackColor = true;
      this.btnGeoConfig.Click += new System.EventHandler(this.btnGeoModify_Click);
      // 
      // txtGeoInfo
      // 
      this.txtGeoInfo.Location = new System.Drawing.Point(18, 21);
      this.txtGeoInfo.Multiline = true;
      this.txtGeoInfo.Name = "txtGeoInfo";
      this.txtGeoInfo.ReadOnly = true;
      this.txtGeoInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.txtGeoInfo.Size = new System.Drawing.Size(277, 74);
      this.txtGeoInfo.TabIndex = 8;
      // 
      // FormConfigProjCoord
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(432, 506);
      this.Controls.Add(this.gboxGeo);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.gboxUnit);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.txtProjCoordName);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.Name = "FormConfigProjCoord";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Projected Coordinate System Properties";
      this.Load += new System.EventHandler(this.FormConfigProjCoord_Load);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grdProjParameter)).EndInit();
      this.gboxUnit.ResumeLayout(false);
      this.gboxUnit.PerformLayout();
      this.gboxGeo.ResumeLayout(false);
      this.gboxGeo.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
    #endregion
  }
}

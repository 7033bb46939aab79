namespace GALMETRA.DataManagement.CrossSectionViewer.Views.Editors
{

  public partial class IntersectionEditor
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;


    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.propertyGridIntersection = new System.Windows.Forms.PropertyGrid();
      this.toolStripIntersections = new System.Windows.Forms.ToolStrip();
      this.buttonPreviousIntersection = new System.Windows.Forms.ToolStripButton();
      this.labelCurrentIntersection = new System.Windows.Forms.ToolStripLabel();
      this.buttonNextIntersection = new System.Windows.Forms.ToolStripButton();
      this.buttonShowHideIntersections = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
      this.buttonIntersectionLabel = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
      this.buttonApplyToAllIntersections = new System.Windows.Forms.ToolStripButton();
      this.buttonApplyIntersectionDefault = new System.Windows.Forms.ToolStripButton();
      this.buttonSetDefaultIntersection = new System.Windows.Forms.ToolStripButton();
      this.label5 = new System.Windows.Forms.Label();
      this.toolStripIntersections.SuspendLayout();
      this.SuspendLayout();
      // 
      // propertyGridIntersection
      // 
      this.propertyGridIntersection.Dock = System.Windows.Forms.DockStyle.Fill;
      this.propertyGridIntersection.LineColor = System.Drawing.SystemColors.ControlDark;
      this.propertyGridIntersection.Location = new System.Drawing.Point(0, 46);
      this.propertyGridIntersection.Name = "propertyGridIntersection";
      this.propertyGridIntersection.Size = new System.Drawing.Size(257, 312);
      this.propertyGridIntersection.TabIndex = 10;
      this.propertyGridIntersection.ToolbarVisible = false;
      this.propertyGridIntersection.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGridIntersection_PropertyValueChanged);
      // 
      // toolStripIntersections
      // 
      this.toolStripIntersections.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripIntersections.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonPreviousIntersection,
            this.labelCurrentIntersection,
            this.buttonNextIntersection,
            this.buttonShowHideIntersections,
            this.toolStripSeparator9,
            this.buttonIntersectionLabel,
            this.toolStripSeparator10,
            this.buttonApplyToAllIntersections,
            this.buttonApplyIntersectionDefault,
            this.buttonSetDefaultIntersection});
      this.toolStripIntersections.Location = new System.Drawing.Point(0, 21);
      this.toolStripIntersections.Name = "toolStripIntersections";
      this.toolStripIntersections.Size = new System.Drawing.Size(257, 25);
      this.toolStripIntersections.TabIndex = 9;
      this.toolStripIntersections.Text = "toolStrip1";
      // 
      // buttonPreviousIntersection
      // 
      this.buttonPreviousIntersection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonPreviousIntersection.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.navigate_left;
      this.buttonPreviousIntersection.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonPreviousIntersection.Name = "buttonPreviousIntersection";
      this.buttonPreviousIntersection.Size = new System.Drawing.Size(23, 22);
      this.buttonPreviousIntersection.Text = "Previous intersection";
      this.buttonPreviousIntersection.Click += new System.EventHandler(this.ButtonPreviousIntersection_Click);
      // 
      // labelCurrentIntersection
      // 
      this.labelCurrentIntersection.Name = "labelCurrentIntersection";
      this.labelCurrentIntersection.Size = new System.Drawing.Size(55, 22);
      this.labelCurrentIntersection.Text = "<Name>";
      // 
      // buttonNextIntersection
      // 
      this.buttonNextIntersection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonNextIntersection.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.navigate_right;
      this.buttonNextIntersection.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonNextIntersection.Name = "buttonNextIntersection";
      this.buttonNextIntersection.Size = new System.Drawing.Size(23, 22);
      this.buttonNextIntersection.Text = "Next intersection";
      this.buttonNextIntersection.Click += new System.EventHandler(this.ButtonNextIntersection_Click);
      // 
      // buttonShowHideIntersections
      // 
      this.buttonShowHideIntersections.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonShowHideIntersections.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.eye;
      this.buttonShowHideIntersections.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonShowHideIntersections.Name = "buttonShowHideIntersections";
      this.buttonShowHideIntersections.Size = new System.Drawing.Size(23, 22);
      this.buttonShowHideIntersections.Text = "Show/hide all intersections";
      this.buttonShowHideIntersections.Click += new System.EventHandler(this.ButtonShowHideIntersections_Click);
      // 
      // toolStripSeparator9
      // 
      this.toolStripSeparator9.Name = "toolStripSeparator9";
      this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
      // 
      // buttonIntersectionLabel
      // 
      this.buttonIntersectionLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonIntersectionLabel.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.pencil;
      this.buttonIntersectionLabel.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonIntersectionLabel.Name = "buttonIntersectionLabel";
      this.buttonIntersectionLabel.Size = new System.Drawing.Size(23, 22);
      this.buttonIntersectionLabel.Text = "Edit label";
      this.buttonIntersectionLabel.Click += new System.EventHandler(this.ButtonIntersectionLabel_Click);
      // 
      // toolStripSeparator10
      // 
      this.toolStripSeparator10.Name = "toolStripSeparator10";
      this.toolStripSeparator10.Size = new System.Drawing.Size(6, 25);
      // 
      // buttonApplyToAllIntersections
      // 
      this.buttonApplyToAllIntersections.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonApplyToAllIntersections.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.apply_to_all;
      this.buttonApplyToAllIntersections.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonApplyToAllIntersections.Name = "buttonApplyToAllIntersections";
      this.buttonApplyToAllIntersections.Size = new System.Drawing.Size(23, 22);
      this.buttonApplyToAllIntersections.Text = "Apply settings to all stations";
      this.buttonApplyToAllIntersections.Click += new System.EventHandler(this.ButtonApplyToAllIntersections_Click);
      // 
      // buttonApplyIntersectionDefault
      // 
      this.buttonApplyIntersectionDefault.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonApplyIntersectionDefault.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.palette_reload;
      this.buttonApplyIntersectionDefault.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonApplyIntersectionDefault.Name = "buttonApplyIntersectionDefault";
      this.buttonApplyIntersectionDefault.Size = new System.Drawing.Size(23, 22);
      this.buttonApplyIntersectionDefault.Text = "Apply default settings";
      this.buttonApplyIntersectionDefault.Click += new System.EventHandler(this.ButtonApplyIntersectionDefault_Click);
      // 
      // buttonSetDefaultIntersection
      // 
      this.buttonSetDefaultIntersection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.buttonSetDefaultIntersection.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.palette_save;
      this.buttonSetDefaultIntersection.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.buttonSetDefaultIntersection.Name = "buttonSetDefaultIntersection";
      this.buttonSetDefaultIntersection.Size = new System.Drawing.Size(23, 22);
      this.buttonSetDefaultIntersection.Text = "Set as default";
      this.buttonSetDefaultIntersection.Click += new System.EventHandler(this.ButtonSetDefaultIntersection_Click);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Dock = System.Windows.Forms.DockStyle.Top;
      this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label5.Location = new System.Drawing.Point(0, 0);
      this.label5.Name = "label5";
      this.label5.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
      this.label5.Size = new System.Drawing.Size(96, 21);
      this.label5.TabIndex = 8;
      this.label5.Text = "Intersections";
      // 
      // IntersectionEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.propertyGridIntersection);
      this.Controls.Add(this.toolStripIntersections);
      this.Controls.Add(this.label5);
      this.Name = "IntersectionEditor";
      this.Size = new System.Drawing.Size(257, 358);
      this.toolStripIntersections.ResumeLayout(false);
      this.toolStripIntersections.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    private System.Windows.Forms.PropertyGrid propertyGridIntersection;
    private System.Windows.Forms.ToolStrip toolStripIntersections;
    private System.Windows.Forms.ToolStripButton buttonPreviousIntersection;
    private System.Windows.Forms.ToolStripLabel labelCurrentIntersection;
    private System.Windows.Forms.ToolStripButton buttonNextIntersection;
    private System.Windows.Forms.ToolStripButton buttonShowHideIntersections;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
    private System.Windows.Forms.ToolStripButton buttonIntersectionLabel;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
    private System.Windows.Forms.ToolStripButton buttonApplyToAllIntersections;
    private System.Windows.Forms.ToolStripButton buttonApplyIntersectionDefault;
    private System.Windows.Forms.ToolStripButton buttonSetDefaultIntersection;
    private System.Windows.Forms.Label label5;
  }
}

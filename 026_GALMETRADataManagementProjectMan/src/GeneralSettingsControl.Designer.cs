using GALMETRA.DataManagement.Projection.Design;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.ProjectManager;

partial class GeneralSettingsControl {
  /// <summary>
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.IContainer components = null;

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
  protected override void Dispose(bool disposing) {
    if (disposing && (components != null)) {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  #region Component Designer generated code

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent() {
    this.panelFolder = new System.Windows.Forms.Panel();
    this.buttonOpenProjectFolder = new System.Windows.Forms.Button();
    this.label1 = new System.Windows.Forms.Label();
    this.textBoxProjectPath = new System.Windows.Forms.TextBox();
    this.panelServer = new System.Windows.Forms.Panel();
    this.labelDatabaseServer = new System.Windows.Forms.Label();
    this.textBoxDBServer = new System.Windows.Forms.TextBox();
    this.panelDatabase = new System.Windows.Forms.Panel();
    this.labelDataBaseName = new System.Windows.Forms.Label();
    this.textBoxDBName = new System.Windows.Forms.TextBox();
    this.projectionSelector = new GALMETRA.DataManagement.Projection.Design.ProjectionSelector();
    this.panelLocation = new System.Windows.Forms.Panel();
    this.textBoxProjectLocation = new System.Windows.Forms.TextBox();
    this.labelProjectLocation = new System.Windows.Forms.Label();
    this.panelFolder.SuspendLayout();
    this.panelServer.SuspendLayout();
    this.panelDatabase.SuspendLayout();
    this.panelLocation.SuspendLayout();
    this.SuspendLayout();
    // 
    // panelFolder
    // 
    this.panelFolder.Controls.Add(this.buttonOpenProjectFolder);
    this.panelFolder.Controls.Add(this.label1);
    this.panelFolder.Controls.Add(this.textBoxProjectPath);
    this.panelFolder.Dock = System.Windows.Forms.DockStyle.Top;
    this.panelFolder.Location = new System.Drawing.Point(0, 257);
    this.panelFolder.Name = "panelFolder";
    this.panelFolder.Size = new System.Drawing.Size(469, 45);
    this.panelFolder.TabIndex = 26;
    // 
    // buttonOpenProjectFolder
    // 
    this.buttonOpenProjectFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
    this.buttonOpenProjectFolder.ImeMode = System.Windows.Forms.ImeMode.NoControl;
    this.buttonOpenProjectFolder.Location = new System.Drawing.Point(385, 19);
    this.buttonOpenProjectFolder.Name = "buttonOpenProjectFolder";
    this.buttonOpenProjectFolder.Size = new System.Drawing.Size(75, 23);
    this.buttonOpenProjectFolder.TabIndex = 20;
    this.buttonOpenProjectFolder.Text = "Open";
    this.buttonOpenProjectFolder.UseVisualStyleBackColor = true;
    this.buttonOpenProjectFolder.Click += this.ButtonOpenProjectFolder_Click;
    // 
    // label1
    // 
    this.label1.AutoSize = true;
    this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
    this.label1.Location = new System.Drawing.Point(5, 5);
    this.label1.Name = "label1";
    this.label1.Size = new System.Drawing.Size(69, 13);
    this.label1.TabIndex = 18;
    this.label1.Text = "Project folder";
    // 
    // textBoxProjectPath
    // 
    this.textBoxProjectPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
    | System.Windows.Forms.AnchorStyles.Right)));
    this.textBoxProjectPath.Enabled = false;
    this.textBoxProjectPath.Location = new System.Drawing.Point(5, 20);
    this.textBoxProjectPath.Name = "textBoxProjectPath";
    this.textBoxProjectPath.ReadOnly = true;
    this.textBoxProjectPath.Size = new System.Drawing.Size(374, 20);
    this.textBoxProjectPath.TabIndex = 19;
    // 
    // panelServer
    // 
    this.panelServer.Controls.Add(this.labelDatabaseServer);
    this.panelServer.Controls.Add(this.textBoxDBServer);
    this.panelServer.Dock = System.Windows.Forms.DockStyle.Top;
    this.panelServer.Location = new System.Drawing.Point(0, 212);
    this.panelServer.Name = "panelServer";
    this.panelServer.Size = new System.Drawing.Size(469, 45);
    this.panelServer.TabIndex = 27;
    // 
    // labelDatabaseServer
    // 
    this.labelDatabaseServer.AutoSize = true;
    this.labelDatabaseServer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
    this.labelDatabaseServer.Location = new System.Drawing.Point(5, 5);
    this.labelDatabaseServer.Name = "labelDatabaseServer";
    this.labelDatabaseServer.Size = new System.Drawing.Size(85, 13);
    this.labelDatabaseServer.TabIndex = 13;
    this.labelDatabaseServer.Text = "Database server";
    // 
    // textBoxDBServer
    // 
    this.textBoxDBServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
    | System.Windows.Forms.AnchorStyles.Right)));
    this.textBoxDBServer.Enabled = false;
    this.textBoxDBServer.Location = new System.Drawing.Point(5, 20);
    this.textBoxDBServer.Name = "textBoxDBServer";
    this.textBoxDBServer.ReadOnly = true;
    this.textBoxDBServer.Size = new System.Drawing.Size(191, 20);
    this.textBoxDBServer.TabIndex = 16;
    // 
    // panelDatabase
    // 
    this.panelDatabase.Controls.Add(this.labelDataBaseName);
    this.panelDatabase.Controls.Add(this.textBoxDBName);
    this.panelDatabase.Dock = System.Windows.Forms.DockStyle.Top;
    this.panelDatabase.Location = new System.Drawing.Point(0, 167);
    this.panelDatabase.Name = "panelDatabase";
    this.panelDatabase.Size = new System.Drawing.Size(469, 45);
    this.panelDatabase.TabIndex = 25;
    // 
    // labelDataBaseName
    // 
    this.labelDataBaseName.AutoSize = true;
    this.labelDataBaseName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
    this.labelDataBaseName.Location = new System.Drawing.Point(5, 5);
    this.labelDataBaseName.Name = "labelDataBaseName";
    this.labelDataBaseName.Size = new System.Drawing.Size(82, 13);
    this.labelDataBaseName.TabIndex = 15;
    this.labelDataBaseName.Text = "Database name";
    // 
    // textBoxDBName
    // 
    this.textBoxDBName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
    | System.Windows.Forms.AnchorStyles.Right)));
    this.textBoxDBName.Enabled = false;
    this.textBoxDBName.Location = new System.Drawing.Point(5, 20);
    this.textBoxDBName.Name = "textBoxDBName";
    this.textBoxDBName.ReadOnly = true;
    this.textBoxDBName.Size = new System.Drawing.Size(191, 20);
    this.textBoxDBName.TabIndex = 14;
    // 
    // projectionSelector
    // 
    this.projectionSelector.AutoSize = true;
    this.projectionSelector.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
    this.projectionSelector.Dock = System.Windows.Forms.DockStyle.Top;
    this.projectionSelector.EnableLocalOption = true;
    this.projectionSelector.Location = new System.Drawing.Point(0, 0);
    this.projectionSelector.MinimumSize = new System.Drawing.Size(250, 40);
    this.projectionSelector.Name = "projectionSelector";
    this.projectionSelector.Size = new System.Drawing.Size(469, 122);
    this.projectionSelector.TabIndex = 24;
    // 
    // panelLocation
    // 
    this.panelLocation.Controls.Add(this.textBoxProjectLocation);
    this.panelLocation.Controls.Add(this.labelProjectLocation);
    this.panelLocation.Dock = System.Windows.Forms.DockStyle.Top;
    this.panelLocation.Location = new System.Drawing.Point(0, 122);
    this.panelLocation.Name = "panelLocation";
    this.panelLocation.Size = new System.Drawing.Size(469, 45);
    this.panelLocation.TabIndex = 28;
    // 
    // textBoxProjectLocation
    // 
    this.textBoxProjectLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
    | System.Windows.Forms.AnchorStyles.Right)));
    this.textBoxProjectLocation.Location = new System.Drawing.Point(5, 20);
    this.textBoxProjectLocation.Name = "textBoxProjectLocation";
    this.textBoxProjectLocation.Size = new System.Drawing.Size(455, 20);
    this.textBoxProjectLocation.TabIndex = 1;
    // 
    // labelProjectLocation
    // 
    this.labelProjectLocation.AutoSize = true;
    this.labelProjectLocation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
    this.labelProjectLocation.Location = new System.Drawing.Point(5, 5);
    this.labelProjectLocation.Name = "labelProjectLocation";
    this.labelProjectLocation.Size = new System.Drawing.Size(80, 13);
    this.labelProjectLocation.TabIndex = 9;
    this.labelProjectLocation.Text = "Project location";
    // 
    // GeneralSettingsControl
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.panelFolder);
    this.Controls.Add(this.panelServer);
    this.Controls.Add(this.panelDatabase);
    this.Controls.Add(this.panelLocation);
    this.Controls.Add(this.projectionSelector);
    this.Name = "GeneralSettingsControl";
    this.Size = new System.Drawing.Size(469, 394);
    this.Load += this.GeneralSettingsControl_Load;
    this.panelFolder.ResumeLayout(false);
    this.panelFolder.PerformLayout();
    this.panelServer.ResumeLayout(false);
    this.panelServer.PerformLayout();
    this.panelDatabase.ResumeLayout(false);
    this.panelDatabase.PerformLayout();
    this.panelLocation.ResumeLayout(false);
    this.panelLocation.PerformLayout();
    this.ResumeLayout(false);
    this.PerformLayout();

  }

  #endregion

  private System.Windows.Forms.Panel panelFolder;
  private System.Windows.Forms.Button buttonOpenProjectFolder;
  private System.Windows.Forms.Label label1;
  private System.Windows.Forms.TextBox textBoxProjectPath;
  private System.Windows.Forms.Panel panelServer;
  private System.Windows.Forms.Label labelDatabaseServer;
  private System.Windows.Forms.TextBox textBoxDBServer;
  private System.Windows.Forms.Panel panelDatabase;
  private System.Windows.Forms.Label labelDataBaseName;
  private System.Windows.Forms.TextBox textBoxDBName;
  private ProjectionSelector projectionSelector;
  private Panel panelLocation;
  private TextBox textBoxProjectLocation;
  private Label labelProjectLocation;
}

namespace GALMETRA.DataManagement.ProjectManager
{
    partial class StartPage
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartPage));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainerSupport = new System.Windows.Forms.SplitContainer();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.labelNoSQL = new System.Windows.Forms.Label();
            this.labelZALNEVEXFolder = new System.Windows.Forms.Label();
            this.labelUser = new System.Windows.Forms.Label();
            this.labelMemory = new System.Windows.Forms.Label();
            this.labelServicepack = new System.Windows.Forms.Label();
            this.labelCurrentOs = new System.Windows.Forms.Label();
            this.labelProblemRecorder = new System.Windows.Forms.Label();
            this.linkLabelEmail = new System.Windows.Forms.LinkLabel();
            this.labelLocalSQLServices = new System.Windows.Forms.Label();
            this.dataGridViewSQL = new System.Windows.Forms.DataGridView();
            this.ColServer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblZALNEVEXFolder = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblOS = new System.Windows.Forms.Label();
            this.lblMemory = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.panel19 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.LinkLabelScreenRecorder = new System.Windows.Forms.LinkLabel();
            this.panelSupportTitle = new System.Windows.Forms.Panel();
            this.labelSupportTitle = new System.Windows.Forms.Label();
            this.labelSupportHours = new System.Windows.Forms.Label();
            this.labelHours = new System.Windows.Forms.Label();
            this.labelDaysOfWeek = new System.Windows.Forms.Label();
            this.labelEmail = new System.Windows.Forms.Label();
            this.labelOnlineFAQInfo = new System.Windows.Forms.Label();
            this.labelTrainingInfo = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.LinkLabelTraining = new System.Windows.Forms.LinkLabel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.linkLabelVideosTutorials = new System.Windows.Forms.LinkLabel();
            this.panelFAQ = new System.Windows.Forms.Panel();
            this.linkLabelOnlineFAQ = new System.Windows.Forms.LinkLabel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.checkBoxHideOnProjectLoad = new System.Windows.Forms.CheckBox();
            this.checkBoxShowOnStart = new System.Windows.Forms.CheckBox();
            this.panelTop = new System.Windows.Forms.Panel();
            this.linkLabelBuild = new System.Windows.Forms.LinkLabel();
            this.label14 = new System.Windows.Forms.Label();
            this.labelZALNEVEX = new System.Windows.Forms.Label();
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageFeatures = new System.Windows.Forms.TabPage();
            this.webBrowserNewFeatures = new System.Windows.Forms.WebBrowser();
            this.tabPageSupport = new System.Windows.Forms.TabPage();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.flowLayoutPanelHistory = new System.Windows.Forms.FlowLayoutPanel();
            this.labelRecentProjects = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonImportClassic = new System.Windows.Forms.Button();
            this.buttonInstallDemo = new System.Windows.Forms.Button();
            this.buttonOpenProject = new System.Windows.Forms.Button();
            this.buttonNewProject = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSupport)).BeginInit();
            this.splitContainerSupport.Panel1.SuspendLayout();
            this.splitContainerSupport.Panel2.SuspendLayout();
            this.splitContainerSupport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSQL)).BeginInit();
            this.panel5.SuspendLayout();
            this.panel19.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelSupportTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panelFAQ.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPageFeatures.SuspendLayout();
            this.tabPageSupport.SuspendLayout();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerSupport
            // 
            resources.ApplyResources(this.splitContainerSupport, "splitContainerSupport");
            this.splitContainerSupport.Name = "splitContainerSupport";
            // 
            // splitContainerSupport.Panel1
            // 
            resources.ApplyResources(this.splitContainerSupport.Panel1, "splitContainerSupport.Panel1");
            this.splitContainerSupport.Panel1.Controls.Add(this.label3);
            this.splitContainerSupport.Panel1.Controls.Add(this.label1);
            this.splitContainerSupport.Panel1.Controls.Add(this.linkLabel1);
            this.splitContainerSupport.Panel1.Controls.Add(this.labelNoSQL);
            this.splitContainerSupport.Panel1.Controls.Add(this.labelZALNEVEXFolder);
            this.splitContainerSupport.Panel1.Controls.Add(this.labelUser);
            this.splitContainerSupport.Panel1.Controls.Add(this.labelMemory);
            this.splitContainerSupport.Panel1.Controls.Add(this.labelServicepack);
            this.splitContainerSupport.Panel1.Controls.Add(this.labelCurrentOs);
            this.splitContainerSupport.Panel1.Controls.Add(this.labelProblemRecorder);
            this.splitContainerSupport.Panel1.Controls.Add(this.linkLabelEmail);
            this.splitContainerSupport.Panel1.Controls.Add(this.labelLocalSQLServices);
            this.splitContainerSupport.Panel1.Controls.Add(this.dataGridViewSQL);
            this.splitContainerSupport.Panel1.Controls.Add(this.lblZALNEVEXFolder);
            this.splitContainerSupport.Panel1.Controls.Add(this.lblUser);
            this.splitContainerSupport.Panel1.Controls.Add(this.lblOS);
            this.splitContainerSupport.Panel1.Controls.Add(this.lblMemory);
            this.splitContainerSupport.Panel1.Controls.Add(this.panel5);
            this.splitContainerSupport.Panel1.Controls.Add(this.panel19);
            this.splitContainerSupport.Panel1.Controls.Add(this.panelSupportTitle);
            this.splitContainerSupport.Panel1.Controls.Add(this.labelSupportHours);
            this.splitContainerSupport.Panel1.Controls.Add(this.labelHours);
            this.splitContainerSupport.Panel1.Controls.Add(this.labelDaysOfWeek);
            this.splitContainerSupport.Panel1.Controls.Add(this.labelEmail);
            // 
            // splitContainerSupport.Panel2
            // 
            resources.ApplyResources(this.splitContainerSupport.Panel2, "splitContainerSupport.Panel2");
            this.splitContainerSupport.Panel2.Controls.Add(this.labelOnlineFAQInfo);
            this.splitContainerSupport.Panel2.Controls.Add(this.labelTrainingInfo);
            this.splitContainerSupport.Panel2.Controls.Add(this.pictureBox4);
            this.splitContainerSupport.Panel2.Controls.Add(this.pictureBox3);
            this.splitContainerSupport.Panel2.Controls.Add(this.pictureBox2);
            this.splitContainerSupport.Panel2.Controls.Add(this.panel7);
            this.splitContainerSupport.Panel2.Controls.Add(this.panel6);
            this.splitContainerSupport.Panel2.Controls.Add(this.panelFAQ);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelEmail_LinkClicked);
            // 
            // labelNoSQL
            // 
            resources.ApplyResources(this.labelNoSQL, "labelNoSQL");
            this.labelNoSQL.Name = "labelNoSQL";
            // 
            // labelZALNEVEXFolder
            // 
            resources.ApplyResources(this.labelZALNEVEXFolder, "labelZALNEVEXFolder");
            this.labelZALNEVEXFolder.Name = "labelZALNEVEXFolder";
            // 
            // labelUser
            // 
            resources.ApplyResources(this.labelUser, "labelUser");
            this.labelUser.Name = "labelUser";
            // 
            // labelMemory
            // 
            resources.ApplyResources(this.labelMemory, "labelMemory");
            this.labelMemory.Name = "labelMemory";
            // 
            // labelServicepack
            // 
            resources.ApplyResources(this.labelServicepack, "labelServicepack");
            this.labelServicepack.Name = "labelServicepack";
            // 
            // labelCurrentOs
            // 
            resources.ApplyResources(this.labelCurrentOs, "labelCurrentOs");
            this.labelCurrentOs.Name = "labelCurrentOs";
            // 
            // labelProblemRecorder
            // 
            resources.ApplyResources(this.labelProblemRecorder, "labelProblemRecorder");
            this.labelProblemRecorder.Name = "labelProblemRecorder";
            // 
            // linkLabelEmail
            // 
            resources.ApplyResources(this.linkLabelEmail, "linkLabelEmail");
            this.linkLabelEmail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkLabelEmail.Name = "linkLabelEmail";
            this.linkLabelEmail.TabStop = true;
            this.linkLabelEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelEmail_LinkClicked);
            // 
            // labelLocalSQLServices
            // 
            resources.ApplyResources(this.labelLocalSQLServices, "labelLocalSQLServices");
            this.labelLocalSQLServices.Name = "labelLocalSQLServices";
            // 
            // dataGridViewSQL
            // 
            this.dataGridViewSQL.AllowUserToAddRows = false;
            this.dataGridViewSQL.AllowUserToDeleteRows = false;
            this.dataGridViewSQL.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridViewSQL, "dataGridViewSQL");
            this.dataGridViewSQL.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewSQL.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewSQL.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewSQL.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSQL.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColServer,
            this.ColStatus});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewSQL.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewSQL.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewSQL.MultiSelect = false;
            this.dataGridViewSQL.Name = "dataGridViewSQL";
            this.dataGridViewSQL.ReadOnly = true;
            this.dataGridViewSQL.RowHeadersVisible = false;
            // 
            // ColServer
            // 
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ColServer.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.ColServer, "ColServer");
            this.ColServer.Name = "ColServer";
            this.ColServer.ReadOnly = true;
            // 
            // ColStatus
            // 
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ColStatus.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.ColStatus, "ColStatus");
            this.ColStatus.Name = "ColStatus";
            this.ColStatus.ReadOnly = true;
            // 
            // lblZALNEVEXFolder
            // 
            resources.ApplyResources(this.lblZALNEVEXFolder, "lblZALNEVEXFolder");
            this.lblZALNEVEXFolder.Name = "lblZALNEVEXFolder";
            // 
            // lblUser
            // 
            resources.ApplyResources(this.lblUser, "lblUser");
            this.lblUser.Name = "lblUser";
            // 
            // lblOS
            // 
            resources.ApplyResources(this.lblOS, "lblOS");
            this.lblOS.Name = "lblOS";
            // 
            // lblMemory
            // 
            resources.ApplyResources(this.lblMemory, "lblMemory");
            this.lblMemory.Name = "lblMemory";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.BackColor = System.Drawing.Color.LightSteelBlue;
            this.panel5.Controls.Add(this.label12);
            this.panel5.Name = "panel5";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // panel19
            // 
            resources.ApplyResources(this.panel19, "panel19");
            this.panel19.BackColor = System.Drawing.Color.LightSteelBlue;
            this.panel19.Controls.Add(this.pictureBox1);
            this.panel19.Controls.Add(this.LinkLabelScreenRecorder);
            this.panel19.Name = "panel19";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GALMETRA.DataManagement.ProjectManager.Properties.Resources.bug_arrow_forward_16;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // LinkLabelScreenRecorder
            // 
            resources.ApplyResources(this.LinkLabelScreenRecorder, "LinkLabelScreenRecorder");
            this.LinkLabelScreenRecorder.LinkColor = System.Drawing.Color.Blue;
            this.LinkLabelScreenRecorder.Name = "LinkLabelScreenRecorder";
            this.LinkLabelScreenRecorder.TabStop = true;
            this.LinkLabelScreenRecorder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelProblemStepRecorder_LinkClicked);
            // 
            // panelSupportTitle
            // 
            resources.ApplyResources(this.panelSupportTitle, "panelSupportTitle");
            this.panelSupportTitle.BackColor = System.Drawing.Color.LightSteelBlue;
            this.panelSupportTitle.Controls.Add(this.labelSupportTitle);
            this.panelSupportTitle.Name = "panelSupportTitle";
            // 
            // labelSupportTitle
            // 
            resources.ApplyResources(this.labelSupportTitle, "labelSupportTitle");
            this.labelSupportTitle.Name = "labelSupportTitle";
            // 
            // labelSupportHours
            // 
            resources.ApplyResources(this.labelSupportHours, "labelSupportHours");
            this.labelSupportHours.Name = "labelSupportHours";
            // 
            // labelHours
            // 
            resources.ApplyResources(this.labelHours, "labelHours");
            this.labelHours.Name = "labelHours";
            // 
            // labelDaysOfWeek
            // 
            resources.ApplyResources(this.labelDaysOfWeek, "labelDaysOfWeek");
            this.labelDaysOfWeek.Name = "labelDaysOfWeek";
            // 
            // labelEmail
            // 
            resources.ApplyResources(this.labelEmail, "labelEmail");
            this.labelEmail.Name = "labelEmail";
            // 
            // labelOnlineFAQInfo
            // 
            resources.ApplyResources(this.labelOnlineFAQInfo, "labelOnlineFAQInfo");
            this.labelOnlineFAQInfo.Name = "labelOnlineFAQInfo";
            // 
            // labelTrainingInfo
            // 
            resources.ApplyResources(this.labelTrainingInfo, "labelTrainingInfo");
            this.labelTrainingInfo.Name = "labelTrainingInfo";
            // 
            // pictureBox4
            // 
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // panel7
            // 
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.BackColor = System.Drawing.Color.LightSteelBlue;
            this.panel7.Controls.Add(this.LinkLabelTraining);
            this.panel7.Name = "panel7";
            // 
            // LinkLabelTraining
            // 
            resources.ApplyResources(this.LinkLabelTraining, "LinkLabelTraining");
            this.LinkLabelTraining.Name = "LinkLabelTraining";
            this.LinkLabelTraining.TabStop = true;
            this.LinkLabelTraining.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelTraining_LinkClicked);
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.BackColor = System.Drawing.Color.LightSteelBlue;
            this.panel6.Controls.Add(this.linkLabelVideosTutorials);
            this.panel6.Name = "panel6";
            // 
            // linkLabelVideosTutorials
            // 
            resources.ApplyResources(this.linkLabelVideosTutorials, "linkLabelVideosTutorials");
            this.linkLabelVideosTutorials.LinkColor = System.Drawing.Color.Blue;
            this.linkLabelVideosTutorials.Name = "linkLabelVideosTutorials";
            this.linkLabelVideosTutorials.TabStop = true;
            this.linkLabelVideosTutorials.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelVideoTutorials_LinkClicked);
            // 
            // panelFAQ
            // 
            resources.ApplyResources(this.panelFAQ, "panelFAQ");
            this.panelFAQ.BackColor = System.Drawing.Color.LightSteelBlue;
            this.panelFAQ.Controls.Add(this.linkLabelOnlineFAQ);
            this.panelFAQ.Name = "panelFAQ";
            // 
            // linkLabelOnlineFAQ
            // 
            resources.ApplyResources(this.linkLabelOnlineFAQ, "linkLabelOnlineFAQ");
            this.linkLabelOnlineFAQ.LinkColor = System.Drawing.Color.Blue;
            this.linkLabelOnlineFAQ.Name = "linkLabelOnlineFAQ";
            this.linkLabelOnlineFAQ.TabStop = true;
            this.linkLabelOnlineFAQ.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelOnlineFAQ_LinkClicked);
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.Transparent;
            this.panelBottom.Controls.Add(this.checkBoxHideOnProjectLoad);
            this.panelBottom.Controls.Add(this.checkBoxShowOnStart);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // checkBoxHideOnProjectLoad
            // 
            resources.ApplyResources(this.checkBoxHideOnProjectLoad, "checkBoxHideOnProjectLoad");
            this.checkBoxHideOnProjectLoad.Name = "checkBoxHideOnProjectLoad";
            this.checkBoxHideOnProjectLoad.UseVisualStyleBackColor = true;
            this.checkBoxHideOnProjectLoad.CheckedChanged += new System.EventHandler(this.CheckBoxHideOnProjectLoad_CheckedChanged);
            // 
            // checkBoxShowOnStart
            // 
            resources.ApplyResources(this.checkBoxShowOnStart, "checkBoxShowOnStart");
            this.checkBoxShowOnStart.Name = "checkBoxShowOnStart";
            this.checkBoxShowOnStart.UseVisualStyleBackColor = true;
            this.checkBoxShowOnStart.CheckedChanged += new System.EventHandler(this.CheckBoxShowOnStart_CheckedChanged);
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.Transparent;
            this.panelTop.Controls.Add(this.linkLabelBuild);
            this.panelTop.Controls.Add(this.label14);
            this.panelTop.Controls.Add(this.labelZALNEVEX);
            this.panelTop.Controls.Add(this.pictureBoxIcon);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // linkLabelBuild
            // 
            resources.ApplyResources(this.linkLabelBuild, "linkLabelBuild");
            this.linkLabelBuild.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkLabelBuild.Name = "linkLabelBuild";
            this.linkLabelBuild.TabStop = true;
            this.linkLabelBuild.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelReleaseNotes_LinkClicked);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // labelZALNEVEX
            // 
            resources.ApplyResources(this.labelZALNEVEX, "labelZALNEVEX");
            this.labelZALNEVEX.Name = "labelZALNEVEX";
            // 
            // pictureBoxIcon
            // 
            resources.ApplyResources(this.pictureBoxIcon, "pictureBoxIcon");
            this.pictureBoxIcon.Name = "pictureBoxIcon";
            this.pictureBoxIcon.TabStop = false;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageFeatures);
            this.tabControl.Controls.Add(this.tabPageSupport);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPageFeatures
            // 
            this.tabPageFeatures.Controls.Add(this.webBrowserNewFeatures);
            resources.ApplyResources(this.tabPageFeatures, "tabPageFeatures");
            this.tabPageFeatures.Name = "tabPageFeatures";
            this.tabPageFeatures.UseVisualStyleBackColor = true;
            // 
            // webBrowserNewFeatures
            // 
            resources.ApplyResources(this.webBrowserNewFeatures, "webBrowserNewFeatures");
            this.webBrowserNewFeatures.Name = "webBrowserNewFeatures";
            // 
            // tabPageSupport
            // 
            this.tabPageSupport.Controls.Add(this.splitContainerSupport);
            resources.ApplyResources(this.tabPageSupport, "tabPageSupport");
            this.tabPageSupport.Name = "tabPageSupport";
            this.tabPageSupport.UseVisualStyleBackColor = true;
            // 
            // panelLeft
            // 
            this.panelLeft.BackColor = System.Drawing.Color.Transparent;
            this.panelLeft.Controls.Add(this.flowLayoutPanelHistory);
            this.panelLeft.Controls.Add(this.labelRecentProjects);
            this.panelLeft.Controls.Add(this.panel1);
            this.panelLeft.Controls.Add(this.buttonImportClassic);
            this.panelLeft.Controls.Add(this.buttonInstallDemo);
            this.panelLeft.Controls.Add(this.buttonOpenProject);
            this.panelLeft.Controls.Add(this.buttonNewProject);
            this.panelLeft.Controls.Add(this.panel2);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            // 
            // flowLayoutPanelHistory
            // 
            resources.ApplyResources(this.flowLayoutPanelHistory, "flowLayoutPanelHistory");
            this.flowLayoutPanelHistory.Name = "flowLayoutPanelHistory";
            this.flowLayoutPanelHistory.Resize += new System.EventHandler(this.FlowLayoutPanel_Resize);
            // 
            // labelRecentProjects
            // 
            resources.ApplyResources(this.labelRecentProjects, "labelRecentProjects");
            this.labelRecentProjects.Name = "labelRecentProjects";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // buttonImportClassic
            // 
            this.buttonImportClassic.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.buttonImportClassic, "buttonImportClassic");
            this.buttonImportClassic.FlatAppearance.BorderSize = 0;
            this.buttonImportClassic.ForeColor = System.Drawing.Color.Blue;
            this.buttonImportClassic.Image = global::GALMETRA.DataManagement.ProjectManager.Properties.Resources.aqc_32;
            this.buttonImportClassic.Name = "buttonImportClassic";
            this.buttonImportClassic.UseVisualStyleBackColor = true;
            this.buttonImportClassic.Click += new System.EventHandler(this.ButtonImportClassic_Click);
            // 
            // buttonInstallDemo
            // 
            this.buttonInstallDemo.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.buttonInstallDemo, "buttonInstallDemo");
            this.buttonInstallDemo.FlatAppearance.BorderSize = 0;
            this.buttonInstallDemo.ForeColor = System.Drawing.Color.Blue;
            this.buttonInstallDemo.Image = global::GALMETRA.DataManagement.ProjectManager.Properties.Resources.data_add_32;
            this.buttonInstallDemo.Name = "buttonInstallDemo";
            this.buttonInstallDemo.UseVisualStyleBackColor = true;
            this.buttonInstallDemo.Click += new System.EventHandler(this.ButtonInstallDemo_Click);
            // 
            // buttonOpenProject
            // 
            this.buttonOpenProject.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.buttonOpenProject, "buttonOpenProject");
            this.buttonOpenProject.FlatAppearance.BorderSize = 0;
            this.buttonOpenProject.ForeColor = System.Drawing.Color.Blue;
            this.buttonOpenProject.Image = global::GALMETRA.DataManagement.ProjectManager.Properties.Resources.folder_out_32;
            this.buttonOpenProject.Name = "buttonOpenProject";
            this.buttonOpenProject.UseVisualStyleBackColor = true;
            this.buttonOpenProject.Click += new System.EventHandler(this.ButtonOpenProject_Click);
            // 
            // buttonNewProject
            // 
            this.buttonNewProject.BackColor = System.Drawing.Color.Transparent;
            this.buttonNewProject.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.buttonNewProject, "buttonNewProject");
            this.buttonNewProject.FlatAppearance.BorderSize = 0;
            this.buttonNewProject.ForeColor = System.Drawing.Color.Blue;
            this.buttonNewProject.Image = global::GALMETRA.DataManagement.ProjectManager.Properties.Resources.document_text_new_32;
            this.buttonNewProject.Name = "buttonNewProject";
            this.buttonNewProject.UseVisualStyleBackColor = false;
            this.buttonNewProject.Click += new System.EventHandler(this.ButtonNewProject_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer2.Panel1.Controls.Add(this.panelLeft);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tabControl);
            // 
            // StartPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = global::GALMETRA.DataManagement.ProjectManager.Properties.Resources.white_blue_gradient;
            this.Controls.Add(this.splitContainer2);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.Name = "StartPage";
            this.Load += new System.EventHandler(this.StartPage_Load);
            this.splitContainerSupport.Panel1.ResumeLayout(false);
            this.splitContainerSupport.Panel1.PerformLayout();
            this.splitContainerSupport.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSupport)).EndInit();
            this.splitContainerSupport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSQL)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel19.ResumeLayout(false);
            this.panel19.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelSupportTitle.ResumeLayout(false);
            this.panelSupportTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panelFAQ.ResumeLayout(false);
            this.panelFAQ.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPageFeatures.ResumeLayout(false);
            this.tabPageSupport.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.CheckBox checkBoxHideOnProjectLoad;
        private System.Windows.Forms.CheckBox checkBoxShowOnStart;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Button buttonNewProject;
        private System.Windows.Forms.Button buttonOpenProject;
        private System.Windows.Forms.PictureBox pictureBoxIcon;
        private System.Windows.Forms.Label labelZALNEVEX;
        private System.Windows.Forms.Label labelRecentProjects;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelHistory;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonInstallDemo;
        private System.Windows.Forms.Label labelHours;
        private System.Windows.Forms.Label labelDaysOfWeek;
        private System.Windows.Forms.Label labelEmail;
        private System.Windows.Forms.LinkLabel linkLabelOnlineFAQ;
        private System.Windows.Forms.SplitContainer splitContainerSupport;
        private System.Windows.Forms.Label labelSupportHours;
        private System.Windows.Forms.Panel panelSupportTitle;
        private System.Windows.Forms.Label labelSupportTitle;
        private System.Windows.Forms.Panel panelFAQ;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel19;
        private System.Windows.Forms.LinkLabel LinkLabelScreenRecorder;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.LinkLabel LinkLabelTraining;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.LinkLabel linkLabelVideosTutorials;
        private System.Windows.Forms.Label lblMemory;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label lblOS;
        private System.Windows.Forms.Label lblZALNEVEXFolder;
        private System.Windows.Forms.DataGridView dataGridViewSQL;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Label labelLocalSQLServices;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColServer;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColStatus;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.LinkLabel linkLabelEmail;
        private System.Windows.Forms.Label labelProblemRecorder;
        private System.Windows.Forms.Label labelOnlineFAQInfo;
        private System.Windows.Forms.Label labelTrainingInfo;
        private System.Windows.Forms.Label labelCurrentOs;
        private System.Windows.Forms.Label labelServicepack;
        private System.Windows.Forms.Label labelZALNEVEXFolder;
        private System.Windows.Forms.Label labelUser;
        private System.Windows.Forms.Label labelMemory;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageFeatures;
        private System.Windows.Forms.TabPage tabPageSupport;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelNoSQL;
        private System.Windows.Forms.Button buttonImportClassic;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.WebBrowser webBrowserNewFeatures;
        private System.Windows.Forms.LinkLabel linkLabelBuild;
    }
}

/*
 * A modal dialog that collects an output path, file type, pixel size and background choice for
 * saving an image. Callers create it, call Execute, and when it returns true read ImageWidth,
 * ImageHeight, FileName, FileType and BackgroundWhite. Execute shows the form and then turns the
 * browse dialog's filter index and the size combo's selection into those fields. The FormClosing
 * handler keeps the form open on OK while the path is blank, and the error it sets stays on the
 * text box until that text changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace GALMETRA.V3D.Graphics3D
{
    public class SaveAsImageForm : Form
    {
        /// <summary>
        /// Filled by Execute only after an OK close; the setters let callers preset or override
        /// them.
        /// </summary>
        private int m_imageWidth;     
        private int m_imageHeight;
        private string m_fileName;    
        private string m_fileType;    
        private IContainer components = null;
        private ComboBox cmbImageSize;
        private System.Windows.Forms.Label label1;
        private Panel panel1;
        private Button buttonOK;
        private Button buttonCancel;
        private System.Windows.Forms.Label label4;
        private Button buttonOpenDialog;
        private TextBox txtFileName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private TextBox txtHeight;
        private TextBox txtWidth;
        private SaveFileDialog saveImageDlg;
        private CheckBox chkWhite;
        private ErrorProvider errorProvider1;

        public int ImageWidth
        {
            get { return m_imageWidth; }
            set { m_imageWidth=value; }
        }

        public int ImageHeight
        {
            get { return m_imageHeight; }
            set { m_imageHeight=value; }
        }

        public string FileName
        {
            get { return m_fileName; }
            set { m_fileName=value; }
        }

        public string FileType
        {
            get { return m_fileType; }
            set { m_fileType=value; }
        }

        /// <summary>
        /// Reads the check box directly, so the choice carries over between Execute calls; it
        /// starts checked.
        /// </summary>
        public bool BackgroundWhite
        {
            get { return chkWhite.Checked; }
            set { chkWhite.Checked=value; }
        }

        public SaveAsImageForm()
        {
            InitializeComponent();
        }

        public bool Execute()
        {
            // Setting the index raises SelectedIndexChanged only when it actually changes, so the
            // two lines below disable the custom size boxes when the index was already 0.
            cmbImageSize.SelectedIndex=0;

            txtWidth.Enabled=false;
            txtHeight.Enabled=false;

            if (this.ShowDialog()==DialogResult.OK)
            {
                m_fileName=txtFileName.Text;
                // Any filter index other than 1 or 2 leaves FileType at its previous value, which
                // is null on first use.
                switch(this.saveImageDlg.FilterIndex)
                {
                    case 1:
                        m_fileType=".bmp";
                        break;
                    case 2:
                        m_fileType=".jpg";
                        break;
                    default:
                        break;
                }

                // Convert.ToInt32 throws on empty, non-numeric or out-of-range text in the custom
                // boxes, e.g. "abc" falls back to 1600×1200; any text that parses is stored
                // unchanged.
                try
                {
                    switch(this.cmbImageSize.SelectedIndex)
                    {
                        // Combo indexes 0–3 map to fixed sizes from largest to smallest; index 4
                        // takes the typed width and height.
                        case 0: 
                            m_imageWidth=3200;
                            m_imageHeight=2400;
                            break;
                        case 1:
                            m_imageWidth=2400;
                            m_imageHeight=1600;
                            break;
                        case 2:
                            m_imageWidth=1600;
                            m_imageHeight=1200;
                            break;
                        case 3:
                            m_imageWidth=1200;
                            m_imageHeight=800;
                            break;
                        case 4:
                            m_imageWidth=System.Convert.ToInt32(this.txtWidth.Text);
                            m_imageHeight=System.Convert.ToInt32(this.txtHeight.Text);
                            break;
                        default:
                            break;
                    }
                }
                catch(Exception)
                {
                    m_imageWidth=1600;
                    m_imageHeight=1200;
                }
                return true;
            }
            else
                return false;
        }

        private void cmbImageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the custom entry, index 4, allows typing a width and height.
            if(this.cmbImageSize.SelectedIndex==4)
            {
                txtWidth.Enabled=true;
                txtHeight.Enabled=true;
            }
            else
            {
                txtWidth.Enabled=false;
                txtHeight.Enabled=false;
            }
        }

        private void buttonOpenDialog_Click(object sender, EventArgs e)
        {
            // Copying the chosen path into the text box also raises TextChanged, which clears any
            // error shown on it.
            if (saveImageDlg.ShowDialog() == DialogResult.OK)
            {
                txtFileName.Text=saveImageDlg.FileName;
            }
        }

        private void SaveAsImageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clearing the error first stops a stale message from staying after a successful or
            // cancelled close.
            errorProvider1.SetError(txtFileName,string.Empty);
            // Only an OK close is checked; Cancel, Esc or the close box close without validation.
            if (this.DialogResult == DialogResult.OK)
                if (string.IsNullOrWhiteSpace(txtFileName.Text))
                {
                    // Resetting DialogResult to None together with e.Cancel keeps the form open,
                    // so ShowDialog does not return OK with an empty path.
                    this.DialogResult=DialogResult.None;
                    e.Cancel=true;
                    errorProvider1.SetError(txtFileName,"Enter image file path and name");
                    txtFileName.Focus();
                }
        }

        private void txtFileName_TextChanged(object sender, EventArgs e)
        {
            // Removes the error as soon as the user edits the path.
            errorProvider1.SetError(txtFileName,string.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, sizes and positions come from the form's resource file through ApplyResources.
        /// AcceptButton and CancelButton map Enter and Esc to the OK and Cancel results.
        /// </summary>
        private void InitializeComponent()
        {
            this.components=new Container();
            ComponentResourceManager resources=new ComponentResourceManager(typeof(SaveAsImageForm));
            this.cmbImageSize=new ComboBox();
            this.label1=new System.Windows.Forms.Label();
            this.panel1=new Panel();
            this.chkWhite=new CheckBox();
            this.label4=new System.Windows.Forms.Label();
            this.buttonOpenDialog=new Button();
            this.txtFileName=new TextBox();
            this.label3=new System.Windows.Forms.Label();
            this.label2=new System.Windows.Forms.Label();
            this.txtHeight=new TextBox();
            this.txtWidth=new TextBox();
            this.buttonOK=new Button();
            this.buttonCancel=new Button();
            this.saveImageDlg=new SaveFileDialog();
            this.errorProvider1=new ErrorProvider(this.components);
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbImageSize
            // 
            resources.ApplyResources(this.cmbImageSize, "cmbImageSize");
            this.cmbImageSize.DropDownStyle=ComboBoxStyle.DropDownList;
            this.cmbImageSize.FormattingEnabled=true;
            this.cmbImageSize.Items.AddRange(new object[] {
                resources.GetString("cmbImageSize.Items"),
                resources.GetString("cmbImageSize.Items1"),
                resources.GetString("cmbImageSize.Items2"),
                resources.GetString("cmbImageSize.Items3"),
                resources.GetString("cmbImageSize.Items4")});
            this.cmbImageSize.Name="cmbImageSize";
            this.cmbImageSize.SelectedIndexChanged+=new EventHandler(this.cmbImageSize_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name="label1";
            // 
            // panel1
            // 
            this.panel1.BorderStyle=BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.chkWhite);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.buttonOpenDialog);
            this.panel1.Controls.Add(this.txtFileName);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.txtHeight);
            this.panel1.Controls.Add(this.txtWidth);
            this.panel1.Controls.Add(this.cmbImageSize);
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name="panel1";
            // 
            // chkWhite
            // 
            resources.ApplyResources(this.chkWhite, "chkWhite");
            this.chkWhite.Checked=true;
            this.chkWhite.CheckState=CheckState.Checked;
            this.chkWhite.Name="chkWhite";
            this.chkWhite.UseVisualStyleBackColor=true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name="label4";
            // 
            // buttonOpenDialog
            // 
            resources.ApplyResources(this.buttonOpenDialog, "buttonOpenDialog");
            this.buttonOpenDialog.Name="buttonOpenDialog";
            this.buttonOpenDialog.UseVisualStyleBackColor=true;
            this.buttonOpenDialog.Click+=new EventHandler(this.buttonOpenDialog_Click);
            // 
            // txtFileName
            // 
            resources.ApplyResources(this.txtFileName, "txtFileName");
            this.txtFileName.Name="txtFileName";
            this.txtFileName.TextChanged+=new EventHandler(this.txtFileName_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name="label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name="label2";
            // 
            // txtHeight
            // 
            resources.ApplyResources(this.txtHeight, "txtHeight");
            this.txtHeight.Name="txtHeight";
            // 
            // txtWidth
            // 
            resources.ApplyResources(this.txtWidth, "txtWidth");
            this.txtWidth.Name="txtWidth";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult=DialogResult.OK;
            this.buttonOK.Name="buttonOK";
            this.buttonOK.UseVisualStyleBackColor=true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult=DialogResult.Cancel;
            this.buttonCancel.Name="buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor=true;
            // 
            // saveImageDlg
            // 
            resources.ApplyResources(this.saveImageDlg, "saveImageDlg");
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl=this;
            // 
            // SaveAsImageForm
            // 
            this.AcceptButton=this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode=AutoScaleMode.Font;
            this.CancelButton=this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.panel1);
            this.MaximizeBox=false;
            this.Name="SaveAsImageForm";
            this.ShowIcon=false;
            this.ShowInTaskbar=false;
            this.FormClosing+=new FormClosingEventHandler(this.SaveAsImageForm_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

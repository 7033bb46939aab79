namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    using System;
    using System.Windows.Forms;
    using Data;
    using GALMETRA.DataManagement.Core.Services;

    public class SymbolSettingsForm : Form
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolSettingsForm));
            label2 = new Label();
            buttonOutline = new Button();
            panelLineColor = new Panel();
            label1 = new Label();
            buttonFill = new Button();
            panelFillColor = new Panel();
            label3 = new Label();
            upDownOutlineThickness = new NumericUpDown();
            upDownSize = new NumericUpDown();
            label4 = new Label();
            buttonOk = new Button();
            buttonCancel = new Button();
            listViewShapes = new ListView();
            ((System.ComponentModel.ISupportInitialize)upDownOutlineThickness).BeginInit();
            ((System.ComponentModel.ISupportInitialize)upDownSize).BeginInit();
            SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // buttonOutline
            // 
            resources.ApplyResources(buttonOutline, "buttonOutline");
            buttonOutline.Name = "buttonOutline";
            buttonOutline.UseVisualStyleBackColor = true;
            buttonOutline.Click += ButtonOutline_Click;
            // 
            // panelLineColor
            // 
            panelLineColor.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(panelLineColor, "panelLineColor");
            panelLineColor.Name = "panelLineColor";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // buttonFill
            // 
            resources.ApplyResources(buttonFill, "buttonFill");
            buttonFill.Name = "buttonFill";
            buttonFill.UseVisualStyleBackColor = true;
            buttonFill.Click += ButtonFill_Click;
            // 
            // panelFillColor
            // 
            panelFillColor.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(panelFillColor, "panelFillColor");
            panelFillColor.Name = "panelFillColor";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // upDownOutlineThickness
            // 
            resources.ApplyResources(upDownOutlineThickness, "upDownOutlineThickness");
            upDownOutlineThickness.Name = "upDownOutlineThickness";
            // 
            // upDownSize
            // 
            resources.ApplyResources(upDownSize, "upDownSize");
            upDownSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            upDownSize.Name = "upDownSize";
            upDownSize.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Name = "buttonOk";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += ButtonOk_Click;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += ButtonCancel_Click;
            // 
            // listViewShapes
            // 
            resources.ApplyResources(listViewShapes, "listViewShapes");
            listViewShapes.HideSelection = false;
            listViewShapes.MultiSelect = false;
            listViewShapes.Name = "listViewShapes";
            listViewShapes.TileSize = new System.Drawing.Size(30, 30);
            listViewShapes.UseCompatibleStateImageBehavior = false;
            listViewShapes.View = View.Tile;
            listViewShapes.ItemSelectionChanged += ListViewShapes_ItemSelectionChanged;
            // 
            // SymbolSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(listViewShapes);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            Controls.Add(upDownSize);
            Controls.Add(label4);
            Controls.Add(upDownOutlineThickness);
            Controls.Add(label3);
            Controls.Add(buttonFill);
            Controls.Add(panelFillColor);
            Controls.Add(label1);
            Controls.Add(label2);
            Controls.Add(buttonOutline);
            Controls.Add(panelLineColor);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "SymbolSettingsForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += SymbolSettingsForm_Load;
            ((System.ComponentModel.ISupportInitialize)upDownOutlineThickness).EndInit();
            ((System.ComponentModel.ISupportInitialize)upDownSize).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label label2;

        private System.Windows.Forms.Button buttonOutline;

        public System.Drawing.Color FillColor
        {
            get => panelFillColor.BackColor;
            set => panelFillColor.BackColor = value;
        }

        public System.Drawing.Color OutlineColor
        {
            get => panelLineColor.BackColor;
            set => panelLineColor.BackColor = value;
        }

        public int SymbolSize
        {
            get => Convert.ToInt32(upDownSize.Value);
            set => upDownSize.Value = value;
        }

        public float OutlineThickness
        {
            get => Convert.ToSingle(upDownOutlineThickness.Value);
            set => upDownOutlineThickness.Value = Convert.ToDecimal(value);
        }

        public string Shape { get; set; } = "A";

        private System.Windows.Forms.Panel panelLineColor;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.Button buttonFill;

        private System.Windows.Forms.Panel panelFillColor;

        private System.Windows.Forms.Label label3;

        private System.Windows.Forms.NumericUpDown upDownOutlineThickness;

        private System.Windows.Forms.NumericUpDown upDownSize;

        private System.Windows.Forms.Label label4;

        private System.Windows.Forms.Button buttonOk;

        private System.Windows.Forms.Button buttonCancel;

        private System.Windows.Forms.ListView listViewShapes;

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolSettingsForm"/> class.
        /// </summary>
        public SymbolSettingsForm()
        {
            InitializeComponent();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonFill_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new Infragistics.UltraColorDialog { Color = panelFillColor.BackColor, StartPosition = FormStartPosition.CenterParent })
                {
                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    panelFillColor.BackColor = dlg.Color;
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonOutline_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new Infragistics.UltraColorDialog() { Color = panelLineColor.BackColor, StartPosition = FormStartPosition.CenterParent })
                {
                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    panelLineColor.BackColor = dlg.Color;
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void SymbolSettingsForm_Load(object sender, EventArgs e)
        {
            try
            {
                var symbols = Shapes.GetAll();
                var imgList = new ImageList();
                listViewShapes.SmallImageList = imgList;
                listViewShapes.LargeImageList = imgList;
                var disabledColor = System.Drawing.Color.FromArgb(70, 70, 70);
                foreach (var shape in symbols)
                {
                    var symbol = new Symbol
                                     {
                                         Shape = shape,
                                         Size = 20,
                                         FillColor = System.Drawing.Color.LightGray,
                                         OutlineColor = disabledColor,
                                         OutlineThickness = 2
                                     };
                    imgList.Images.Add(shape, symbol.GetImage());
                    symbol.FillColor = System.Drawing.Color.LightBlue;
                    symbol.OutlineColor = System.Drawing.Color.Navy;
                    imgList.Images.Add(shape + "_s", symbol.GetImage());
                    var newItem = listViewShapes.Items.Add(new ListViewItem() { Name = shape, ImageKey = shape });
                    if (newItem.Name.Equals(Shape))
                    {
                        newItem.Selected = true;
                    }
                }

                if (listViewShapes.SelectedItems.Count == 0)
                {
                    listViewShapes.Items[0].Selected = true;
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ListViewShapes_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            try
            {
                if (e.Item.Selected)
                {
                    e.Item.ImageKey = e.Item.ImageKey + "_s";
                    Shape = e.Item.Name;
                }
                else
                {
                    e.Item.ImageKey = e.Item.ImageKey.Substring(0, 1);
                }
            }
            catch (Exception ex)
            {
               Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

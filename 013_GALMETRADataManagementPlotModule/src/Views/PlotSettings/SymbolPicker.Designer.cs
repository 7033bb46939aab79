namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    partial class SymbolPicker
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listViewShapes = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // listViewShapes
            // 
            this.listViewShapes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewShapes.HideSelection = false;
            this.listViewShapes.Location = new System.Drawing.Point(0, 0);
            this.listViewShapes.MultiSelect = false;
            this.listViewShapes.Name = "listViewShapes";
            this.listViewShapes.Size = new System.Drawing.Size(150, 150);
            this.listViewShapes.TabIndex = 46;
            this.listViewShapes.TileSize = new System.Drawing.Size(30, 30);
            this.listViewShapes.UseCompatibleStateImageBehavior = false;
            this.listViewShapes.View = System.Windows.Forms.View.Tile;
            this.listViewShapes.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.ListViewShapes_ItemSelectionChanged);
            // 
            // SymbolPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listViewShapes);
            this.Name = "SymbolPicker";
            this.Load += new System.EventHandler(this.SymbolPicker_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView listViewShapes;
    }
}

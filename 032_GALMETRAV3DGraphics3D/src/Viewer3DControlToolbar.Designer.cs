namespace GALMETRA.V3D.Graphics3D {
    partial class Viewer3DControlToolbar {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Viewer3DControlToolbar));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRotate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMove = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReset = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonView = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPick = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButtonSingle = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButtonGroup = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonStartEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButtonPicker = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemPoints = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemShapes = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            this.pointerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newShapeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newPointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEndEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip1.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonZoomIn,
            this.toolStripButtonZoomOut,
            this.toolStripButtonRotate,
            this.toolStripButtonMove,
            this.toolStripButtonReset,
            this.toolStripButtonView,
            this.toolStripButtonPick,
            this.toolStripDropDownButtonSingle,
            this.toolStripDropDownButtonGroup,
            this.toolStripSeparator1,
            this.toolStripButtonStartEdit,
            this.toolStripDropDownButtonPicker,
            this.toolsToolStripSplitButton,
            this.toolStripSeparator5,
            this.toolStripButtonEndEdit});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            // 
            // toolStripButtonZoomIn
            // 
            this.toolStripButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomIn.Image = global::GALMETRA.V3D.Graphics3D.Properties.Resources.zoom_in;
            resources.ApplyResources(this.toolStripButtonZoomIn, "toolStripButtonZoomIn");
            this.toolStripButtonZoomIn.Name = "toolStripButtonZoomIn";
            // 
            // toolStripButtonZoomOut
            // 
            this.toolStripButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomOut.Image = global::GALMETRA.V3D.Graphics3D.Properties.Resources.zoom_out;
            resources.ApplyResources(this.toolStripButtonZoomOut, "toolStripButtonZoomOut");
            this.toolStripButtonZoomOut.Name = "toolStripButtonZoomOut";
            // 
            // toolStripButtonRotate
            // 
            this.toolStripButtonRotate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRotate.Image = global::GALMETRA.V3D.Graphics3D.Properties.Resources.nav_refresh_green;
            resources.ApplyResources(this.toolStripButtonRotate, "toolStripButtonRotate");
            this.toolStripButtonRotate.Name = "toolStripButtonRotate";
            // 
            // toolStripButtonMove
            // 
            this.toolStripButtonMove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMove.Image = global::GALMETRA.V3D.Graphics3D.Properties.Resources.hand_grab2;
            resources.ApplyResources(this.toolStripButtonMove, "toolStripButtonMove");
            this.toolStripButtonMove.Name = "toolStripButtonMove";
            // 
            // toolStripButtonReset
            // 
            this.toolStripButtonReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonReset.Image = global::GALMETRA.V3D.Graphics3D.Properties.Resources.house;
            resources.ApplyResources(this.toolStripButtonReset, "toolStripButtonReset");
            this.toolStripButtonReset.Name = "toolStripButtonReset";
            // 
            // toolStripButtonView
            // 
            this.toolStripButtonView.Checked = true;
            this.toolStripButtonView.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonView, "toolStripButtonView");
            this.toolStripButtonView.Name = "toolStripButtonView";
            this.toolStripButtonView.Click += new System.EventHandler(this.toolStripButtonView_Click);
            // 
            // toolStripButtonPick
            // 
            this.toolStripButtonPick.CheckOnClick = true;
            this.toolStripButtonPick.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPick, "toolStripButtonPick");
            this.toolStripButtonPick.Name = "toolStripButtonPick";
            this.toolStripButtonPick.Click += new System.EventHandler(this.toolStripButtonPick_Click);
            // 
            // toolStripDropDownButtonSingle
            // 
            this.toolStripDropDownButtonSingle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonSingle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.toolStripMenuItem5});
            resources.ApplyResources(this.toolStripDropDownButtonSingle, "toolStripDropDownButtonSingle");
            this.toolStripDropDownButtonSingle.Name = "toolStripDropDownButtonSingle";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // toolStripDropDownButtonGroup
            // 
            this.toolStripDropDownButtonGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonGroup.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem6,
            this.toolStripMenuItem7,
            this.toolStripMenuItem8});
            resources.ApplyResources(this.toolStripDropDownButtonGroup, "toolStripDropDownButtonGroup");
            this.toolStripDropDownButtonGroup.Name = "toolStripDropDownButtonGroup";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonStartEdit
            // 
            this.toolStripButtonStartEdit.CheckOnClick = true;
            this.toolStripButtonStartEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonStartEdit, "toolStripButtonStartEdit");
            this.toolStripButtonStartEdit.Name = "toolStripButtonStartEdit";
            // 
            // toolStripDropDownButtonPicker
            // 
            this.toolStripDropDownButtonPicker.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonPicker.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemPoints,
            this.toolStripMenuItemShapes});
            resources.ApplyResources(this.toolStripDropDownButtonPicker, "toolStripDropDownButtonPicker");
            this.toolStripDropDownButtonPicker.Name = "toolStripDropDownButtonPicker";
            // 
            // toolStripMenuItemPoints
            // 
            this.toolStripMenuItemPoints.Checked = true;
            this.toolStripMenuItemPoints.CheckOnClick = true;
            this.toolStripMenuItemPoints.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItemPoints.Name = "toolStripMenuItemPoints";
            resources.ApplyResources(this.toolStripMenuItemPoints, "toolStripMenuItemPoints");
            // 
            // toolStripMenuItemShapes
            // 
            this.toolStripMenuItemShapes.CheckOnClick = true;
            this.toolStripMenuItemShapes.Name = "toolStripMenuItemShapes";
            resources.ApplyResources(this.toolStripMenuItemShapes, "toolStripMenuItemShapes");
            // 
            // toolsToolStripSplitButton
            // 
            this.toolsToolStripSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolsToolStripSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pointerToolStripMenuItem,
            this.newShapeToolStripMenuItem,
            this.newPointToolStripMenuItem});
            resources.ApplyResources(this.toolsToolStripSplitButton, "toolsToolStripSplitButton");
            this.toolsToolStripSplitButton.Name = "toolsToolStripSplitButton";
            // 
            // pointerToolStripMenuItem
            // 
            this.pointerToolStripMenuItem.Checked = true;
            this.pointerToolStripMenuItem.CheckOnClick = true;
            this.pointerToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.pointerToolStripMenuItem.Name = "pointerToolStripMenuItem";
            resources.ApplyResources(this.pointerToolStripMenuItem, "pointerToolStripMenuItem");
            // 
            // newShapeToolStripMenuItem
            // 
            this.newShapeToolStripMenuItem.CheckOnClick = true;
            this.newShapeToolStripMenuItem.Name = "newShapeToolStripMenuItem";
            resources.ApplyResources(this.newShapeToolStripMenuItem, "newShapeToolStripMenuItem");
            // 
            // newPointToolStripMenuItem
            // 
            this.newPointToolStripMenuItem.CheckOnClick = true;
            this.newPointToolStripMenuItem.Name = "newPointToolStripMenuItem";
            resources.ApplyResources(this.newPointToolStripMenuItem, "newPointToolStripMenuItem");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripButtonEndEdit
            // 
            this.toolStripButtonEndEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonEndEdit, "toolStripButtonEndEdit");
            this.toolStripButtonEndEdit.Name = "toolStripButtonEndEdit";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonPick;
        private System.Windows.Forms.ToolStripButton toolStripButtonView;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonSingle;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonGroup;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonPicker;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPoints;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShapes;
        private System.Windows.Forms.ToolStripButton toolStripButtonEndEdit;
        private System.Windows.Forms.ToolStripButton toolStripButtonStartEdit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem boxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem polygonToolStripMenuItem;
        private System.Windows.Forms.ToolStripSplitButton toolsToolStripSplitButton;
        private System.Windows.Forms.ToolStripMenuItem pointerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newShapeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newPointToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonZoomIn;
        private System.Windows.Forms.ToolStripButton toolStripButtonZoomOut;
        private System.Windows.Forms.ToolStripButton toolStripButtonRotate;
        private System.Windows.Forms.ToolStripButton toolStripButtonMove;
        private System.Windows.Forms.ToolStripButton toolStripButtonReset;
    }
}

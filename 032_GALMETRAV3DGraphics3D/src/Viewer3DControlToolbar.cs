/*
 * Builds a 3D-viewer toolbar on a WinForms ToolStrip, combining the designer-created items with a
 * separator, axes button, label and numeric field added in the constructor. Clicks become named
 * events raised through EventHelper. Zoom, rotate and move are routed by the strip-wide
 * ItemClicked handler, which matches on button text; the other items have their own handlers.
 * Several handlers set check states so that pairs or groups of items behave as mutually exclusive
 * choices. The strip itself, not this component, is what gets hosted, shown, hidden or detached,
 * and Start Edit enables the picker and tools drop-downs, which start disabled.
 */
using System;
using System.Windows.Forms;
using GALMETRA.V3D.Backbone.EventBroker;
using GALMETRA.V3D.Backbone.UIManagement;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Graphics3D.Properties;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Interface.UIManagement;

namespace GALMETRA.V3D.Graphics3D {

    [WorkSpace("wks://AM/Plugins/{0}/Toolbar", Destination = "ept://AM//View/Toolbars", Name = "Top")]
    public partial class Viewer3DControlToolbar : System.ComponentModel.Component,
        IControl, IWorkSpace, IView3DControl {
        /// <summary>
        /// Bounds handed to the exaggeration field; the field starts at 1, inside this 0–100000
        /// range.
        /// </summary>
        const int MinExaggeration = 0;
        const int MaxExaggeration = 100000;

        #region Variables

        IUIExtensionPoints m_parentExtensionPoints;
        /// <summary>
        /// Extension point that currently holds toolStrip1; the HostedAt setter keeps this and the
        /// strip's actual placement in step.
        /// </summary>
        IUIExtensionPoint m_hostedAt;
        /// <summary>
        /// Built in the constructor rather than the designer, so it exists only after the
        /// parameterless constructor has run.
        /// </summary>
        ToolStripNumeric m_toolStripExaggeration;
        System.Windows.Forms.ToolStripButton m_toolStripbuttonShowAxes;
        #endregion

        #region Events

        /// <summary>
        /// Several attribute names differ from the member names, e.g. "ZoomIn" on ZoomInClick and
        /// "ResetView" on OnResetView, so look up topics by the attribute string.
        /// </summary>
        [Event("PickMode")]
        public event EventHandler<DataEventArgs<bool>> PickModeClick;

        [Event("ViewMode")]
        public event EventHandler<DataEventArgs<bool>> ViewModeClick;

        [Event("EditBegin")]
        public event EventHandler EditBegin;

        [Event("EditEnd")]
        public event EventHandler EditEnd;

        [Event("ZoomIn")]
        public event EventHandler<DataEventArgs<bool>> ZoomInClick;

        [Event("ZoomOut")]
        public event EventHandler<DataEventArgs<bool>> ZoomOutClick;

        [Event("Rotate")]
        public event EventHandler<DataEventArgs<bool>> RotateClick;

        [Event("Move")]
        public event EventHandler<DataEventArgs<bool>> MoveClick;

        [Event("ResetView")]
        public event EventHandler<DataEventArgs<object>> OnResetView;

        [Event("ToggleAxesVisibility")]
        public event EventHandler<DataEventArgs<bool>> ToggleAxesVisibility;

        [Event("ChangeExaggeration")]
        public event EventHandler<DataEventArgs<string>> ExaggerationChanged;

        #endregion

        /// <summary>
        /// InitializeComponent must run first because every designer item configured below is
        /// created there; items added here go after the designer's items on the strip.
        /// </summary>
        public Viewer3DControlToolbar() {
            InitializeComponent();

            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;

            #region Adding Tools
            //--- Zoom In
            toolStripButtonZoomIn.Name = "ZoomIn";
            // Magenta pixels in the bitmap are drawn as transparent.
            toolStripButtonZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonZoomIn.Image = Resources.zoom_in;
            toolStripButtonZoomIn.ToolTipText = Resources.ToolTip_ZoomIn;

            //--- Zoom Out
            toolStripButtonZoomOut.Name = "ZoomOut";
            toolStripButtonZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonZoomOut.Image = Resources.zoom_out;
            toolStripButtonZoomOut.ToolTipText = Resources.ToolTip_ZoomOut;
            //--- Rotate
            toolStripButtonRotate.Name = "Rotate";
            toolStripButtonRotate.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonRotate.Image = Resources.nav_refresh_green;
            toolStripButtonRotate.ToolTipText = Resources.ToolTip_Rotate;


            //--- View Mode
            toolStripButtonView.Name = "View";
            toolStripButtonView.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonView.Image = Resources.View_Mode;
            toolStripButtonView.ToolTipText = Resources.ToolTip_ViewMode;

            //--- Pick Mode
            toolStripButtonPick.Name = "Pick";
            toolStripButtonPick.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonPick.Image = Resources.Pick_Mode;
            toolStripButtonPick.ToolTipText = Resources.ToolTip_PickMode;

            toolStripButtonReset.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonReset.Image = Resources.house;
            toolStripButtonReset.ToolTipText = Resources.ToolTip_ResetView;
            toolStripButtonReset.Click += new EventHandler(toolStripButtonReset_Click);

            toolStripButtonMove.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonMove.Image = Resources.hand_grab2;
            toolStripButtonMove.ToolTipText = Resources.ToolTip_Pan;

            //-- seperator
            ToolStripSeparator toolStripSeparator2 = new ToolStripSeparator();
            // Added after the designer items, so it separates them from the axes button and
            // exaggeration controls that follow.
            toolStrip1.Items.Add(toolStripSeparator2);

            //--- Show Axes
            m_toolStripbuttonShowAxes = new System.Windows.Forms.ToolStripButton();
            m_toolStripbuttonShowAxes.Image = Resources.axes;
            m_toolStripbuttonShowAxes.ToolTipText = Resources.toolTip_ShowAxes;
            m_toolStripbuttonShowAxes.CheckOnClick = true;
            // Starts checked, so the first click unchecks it and reports false.
            m_toolStripbuttonShowAxes.Checked = true;
            m_toolStripbuttonShowAxes.Click += new System.EventHandler(toolStripButtonShowAxes_Click);
            toolStrip1.Items.Add(m_toolStripbuttonShowAxes);

            //--- Exaggeration
            ToolStripLabel toolStripLabelExaggeration = new ToolStripLabel(Resources.Label_Exaggeration);
            toolStrip1.Items.Add(toolStripLabelExaggeration);

            m_toolStripExaggeration = new ToolStripNumeric();
            m_toolStripExaggeration.Name = "Exaggeration";
            m_toolStripExaggeration.Minimum = MinExaggeration;
            m_toolStripExaggeration.Maximum = MaxExaggeration;
            // Set before ValueChanged is attached, so the initial value raises no
            // ExaggerationChanged.
            m_toolStripExaggeration.Value = 1;
            m_toolStripExaggeration.ValueChanged += new EventHandler(exaggeration_ValueChanged);
            toolStrip1.Items.Add(m_toolStripExaggeration);

            #endregion Adding Tools

            // Picker and tools drop-downs stay disabled until Start Edit is clicked.
            toolStripDropDownButtonPicker.Enabled = false;
            toolStripButtonStartEdit.Click += new EventHandler(toolStripButtonStartEdit_Click);
            toolStripButtonEndEdit.Click += new EventHandler(toolStripButtonEndEdit_Click);
            toolStripMenuItemPoints.CheckedChanged += new EventHandler(toolStripMenuItemPoints_CheckedChanged);
            toolStripMenuItemShapes.CheckedChanged += new EventHandler(toolStripMenuItemShapes_CheckedChanged);

            pointerToolStripMenuItem.Click += new EventHandler(pointerToolStripMenuItem_Click);
            newPointToolStripMenuItem.Click += new EventHandler(newPointToolStripMenuItem_Click);
            newShapeToolStripMenuItem.Click += new EventHandler(newShapeToolStripMenuItem_Click);


            toolsToolStripSplitButton.Enabled = false;
        }

        /// <summary>
        /// The three tool items act as one choice: the clicked item's text is shown on the split
        /// button and the other two are unchecked.
        /// </summary>
        void pointerToolStripMenuItem_Click(object sender, EventArgs e) {
            toolsToolStripSplitButton.Text = pointerToolStripMenuItem.Text;
            newShapeToolStripMenuItem.Checked = false;
            newPointToolStripMenuItem.Checked = false;
        }

        void newShapeToolStripMenuItem_Click(object sender, EventArgs e) {
            toolsToolStripSplitButton.Text = newShapeToolStripMenuItem.Text;
            pointerToolStripMenuItem.Checked = false;
            newPointToolStripMenuItem.Checked = false;
        }

        void newPointToolStripMenuItem_Click(object sender, EventArgs e) {
            toolsToolStripSplitButton.Text = newPointToolStripMenuItem.Text;
            pointerToolStripMenuItem.Checked = false;
            newShapeToolStripMenuItem.Checked = false;
        }

        void polygonToolStripMenuItem_Click(object sender, EventArgs e) {

        }

        void boxToolStripMenuItem_Click(object sender, EventArgs e) {

        }

        /// <summary>
        /// Detaching the Points handler before setting Points.Checked stops the two CheckedChanged
        /// handlers from triggering each other back and forth. The pair stays opposite: clicking
        /// Shapes to checked sets Points to false and shows Shapes' text on the picker. The picker
        /// text changes only when this handler's own item ends up checked.
        /// </summary>
        void toolStripMenuItemShapes_CheckedChanged(object sender, EventArgs e) {
            toolStripMenuItemPoints.CheckedChanged -= new EventHandler(toolStripMenuItemPoints_CheckedChanged);
            toolStripMenuItemPoints.Checked = !toolStripMenuItemShapes.Checked;
            toolStripMenuItemPoints.CheckedChanged += new EventHandler(toolStripMenuItemPoints_CheckedChanged);

            if (toolStripMenuItemShapes.Checked) {
                toolStripDropDownButtonPicker.Text = toolStripMenuItemShapes.Text;
            }
        }

        /// <summary>
        /// Mirror of the Shapes handler: detaches the Shapes handler, sets Shapes to the opposite
        /// of Points, and updates the picker text only when Points is checked.
        /// </summary>
        void toolStripMenuItemPoints_CheckedChanged(object sender, EventArgs e) {
            toolStripMenuItemShapes.CheckedChanged -= new EventHandler(toolStripMenuItemShapes_CheckedChanged);
            toolStripMenuItemShapes.Checked = !toolStripMenuItemPoints.Checked;
            toolStripMenuItemShapes.CheckedChanged += new EventHandler(toolStripMenuItemShapes_CheckedChanged);

            if (toolStripMenuItemPoints.Checked) {
                toolStripDropDownButtonPicker.Text = toolStripMenuItemPoints.Text;
            }
        }

        /// <summary>
        /// Unchecks Start Edit and disables the picker and End Edit button before EditEnd
        /// subscribers run.
        /// </summary>
        void toolStripButtonEndEdit_Click(object sender, EventArgs e) {
            toolStripButtonStartEdit.Checked = false;
            toolStripDropDownButtonPicker.Enabled = false;
            toolStripButtonEndEdit.Enabled = false;
            toolsToolStripSplitButton.Enabled = true;

            EventHelper.Fire(this.EditEnd, sender, e);
        }

        /// <summary>
        /// Start Edit has CheckOnClick, but this handler ignores the resulting check state: every
        /// click enables the edit controls and fires EditBegin.
        /// </summary>
        void toolStripButtonStartEdit_Click(object sender, EventArgs e) {
            toolStripDropDownButtonPicker.Enabled = true;
            toolStripButtonEndEdit.Enabled = true;
            toolsToolStripSplitButton.Enabled = true;
            EventHelper.Fire(this.EditBegin, sender, e);
        }

        void toolStripButtonShowAxes_Click(object sender, EventArgs e) {
            // Read after CheckOnClick has already toggled the button, so the value is the new
            // state.
            bool show = m_toolStripbuttonShowAxes.Checked;
            EventHelper.Fire<bool>(ToggleAxesVisibility, sender, show);
        }

        void toolStripButtonReset_Click(object sender, EventArgs e) {
            // The payload is the boxed integer 1 on every click and is not derived from any
            // toolbar state.
            object dummy = 1;
            EventHelper.Fire<object>(this.OnResetView, sender, dummy);
        }

        private void exaggeration_ValueChanged(object sender, EventArgs e) {
            // This handler is attached only to m_toolStripExaggeration, so the cast has that field
            // as its sender. The value goes out as a string with this component, not the field, as
            // sender.
            int value = (sender as ToolStripNumeric).Value;
            EventHelper.Fire(this.ExaggerationChanged, this, value.ToString());
        }

        /// <summary>
        /// Runs only the designer setup; the handlers, images, tooltips and extra items added by
        /// the parameterless constructor are not set up on this path.
        /// </summary>
        public Viewer3DControlToolbar(System.ComponentModel.IContainer container) {
            container.Add(this);
            InitializeComponent();
        }

        #region IControl Members

        /// <summary>
        /// Returns the ToolStrip rather than this component, since the component is not itself a
        /// Control.
        /// </summary>
        public object ControlObject {
            get { return this.toolStrip1; }
        }

        #endregion

        /// <summary>
        /// Pick has CheckOnClick, so a click on an already checked Pick first unchecks it; forcing
        /// Checked here restores it and clears View. The event therefore carries true on every
        /// click.
        /// </summary>
        private void toolStripButtonPick_Click(object sender, EventArgs e) {
            toolStripButtonPick.CheckState = CheckState.Checked;
            toolStripButtonView.CheckState = CheckState.Unchecked;
            EventHelper.Fire<bool>(PickModeClick, sender, toolStripButtonPick.Checked);
        }

        /// <summary>
        /// View has no CheckOnClick; it is set checked and Pick cleared, so this event likewise
        /// carries true on every click.
        /// </summary>
        private void toolStripButtonView_Click(object sender, EventArgs e) {
            toolStripButtonView.CheckState = CheckState.Checked;
            toolStripButtonPick.CheckState = CheckState.Unchecked;
            EventHelper.Fire<bool>(ViewModeClick, sender, toolStripButtonView.Checked);
        }

        [GALMETRA.V3D.Backbone.EventBroker.Handler("Activate")]
        void Activate(object sender, DataEventArgs<bool> e) {
            // The broker's boolean payload shows the strip when true and hides it when false.
            this.toolStrip1.Visible = e.Data;
        }

        [GALMETRA.V3D.Backbone.EventBroker.Handler("OnUnparent")]
        void Unparent(object sender, EventArgs e) {
            // The strip may never have been added to a parent, so removal happens only when a
            // parent is set.
            if (this.toolStrip1.Parent != null)
                this.toolStrip1.Parent.Controls.Remove(this.toolStrip1);
        }

        #region IControl Members

        public void Activate() {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Hide() {
            throw new Exception("The method or operation is not implemented.");
        }
        public void Show() {
            throw new Exception("The method or operation is not implemented.");
        }


        #endregion

        #region IWorkSpace Members

        public void Close() {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IWorkSpaceView Members

        public IUIExtensionPoints ExtensionPoints {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public IUIExtensionPoint HostedAt {
            get {
                return m_hostedAt;
            }
            // Removes the strip from the previous extension point before adding it to the new one,
            // so it is never held by both. Assigning null only detaches it, and reassigning the
            // same point removes and re-adds the strip.
            set {
                if (m_hostedAt != null) m_hostedAt.Remove(this.toolStrip1);
                m_hostedAt = value;
                if (m_hostedAt != null) m_hostedAt.Add<System.Windows.Forms.ToolStrip>(this.toolStrip1);
            }
        }

        #endregion

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            ToolStripItem item = e.ClickedItem;
            // Only top-level buttons are routed here; drop-down, split-button and menu items fall
            // through. Other buttons whose text matches no case do nothing in this handler.
            if (item is ToolStripButton) {
                // Matches on display text, which is set only through ApplyResources in
                // InitializeComponent, so changing those resource strings changes which case runs.
                switch ((item as ToolStripButton).Text) {
                    case "Zoom In":
                        EventHelper.Fire<bool>(ZoomInClick, sender, true);
                        break;
                    case "Zoom Out":
                        EventHelper.Fire<bool>(ZoomOutClick, sender, true);
                        break;
                    case "Rotate":
                        // Rotate and Move act as a pair: checking one unchecks the other before
                        // the event fires.
                        toolStripButtonRotate.CheckState = CheckState.Checked;
                        toolStripButtonMove.CheckState = CheckState.Unchecked;
                        EventHelper.Fire<bool>(RotateClick, sender, true);
                        break;
                    case "Move":
                        toolStripButtonRotate.CheckState = CheckState.Unchecked;
                        toolStripButtonMove.CheckState = CheckState.Checked;
                        EventHelper.Fire<bool>(MoveClick, sender, true);
                        break;
                    default:
                        break;
                }
            }
        }


        #region IView3DControl Members

        public void ChangeExaggerationValue(int value) {
            // Writes straight to the numeric field; any event this raises depends on how
            // ToolStripNumeric handles a change made in code.
            this.m_toolStripExaggeration.Value = value;
        }

        #endregion
    }
}

/*
 * Builds a WinForms ToolStrip for the bottom of a 3D view and turns its control events into named
 * events. Both constructors build the designer image list first, then the strip, then wire the
 * handlers; the parameterless one shows the USG layer controls and the container one hides them.
 * Host code fills the object and selector combos through public methods, reads the exaggeration
 * text back, and places the strip by assigning HostedAt. User actions go through private handlers
 * that call EventHelper.Fire with a payload: a paired object, an exaggeration string, a zero-based
 * layer, a selector index, or a boxed 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using GALMETRA.V3D.Backbone.EventBroker;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.UIManagement;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Interface.UIManagement;
using GALMETRA.V3D.Graphics3D.Properties;


namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// The toolbar is a Component, not a control; the visible ToolStrip reaches the host only
    /// through ControlObject and HostedAt.
    /// </summary>
    [WorkSpaceAttribute("wks://AM/Plugins/{0}/Toolbar", Name = "Bottom", Destination = "ept://AM//View/Toolbars")]
    public class View3DBottomToolbar : Component, IControl, IWorkSpace
    {
        #region IWorkSpace
        private IUIExtensionPoints m_parentExtensionPoints;

        /// <summary>
        /// Extension point that currently holds toolStrip1; HostedAt keeps it so the strip can be
        /// taken out of it before being placed elsewhere.
        /// </summary>
        private IUIExtensionPoint m_hostedAt;
        #endregion

        #region VisibleProperty
        /// <summary>
        /// Shows or hides the whole strip at once; the visibility of single items is set by
        /// InitStrip, CreateDefaultHandlers, ShowUsgControls and SetSelectorVisible.
        /// </summary>
        public bool Visible
        {
            get { return toolStrip1.Visible; }
            set
            {
                toolStrip1.Visible = value;
            }
        }
        #endregion

        #region EventAttributes
        /// <summary>
        /// Raised with the object paired to the chosen combo entry, not with the entry text.
        /// </summary>
        [EventAttribute("SelectObject")]
        public event EventHandler<DataEventArgs<object>> OnSelectObject;

        [EventAttribute("SelectEditor")]
        public event EventHandler<DataEventArgs<string>> OnSelectEditor;

        /// <summary>
        /// Raised from three paths (the spinner, the Ok button and Enter in the text box), always
        /// with the value as a string, so subscribers must parse it.
        /// </summary>
        [EventAttribute("ChangeExaggeration")]
        public event EventHandler<DataEventArgs<string>> OnChangeExaggeration;

        //added for active object selection
        [EventAttribute("SelectSelector")]
        public event EventHandler<DataEventArgs<object>> OnSelectSelector;

        //added for reset view
        [EventAttribute("ResetView")]
        public event EventHandler<DataEventArgs<object>> OnResetView;

        //added for layer changed, now ony for USG
        [EventAttribute("LayerChanged")]
        public event EventHandler<DataEventArgs<int>> OnLayerChanged;

        //added for USG reset topmost view
        [EventAttribute("ResetUsgView")]
        public event EventHandler<DataEventArgs<object>> OnResetUsgView;

        //added for USG reread
        [EventAttribute("RereadUsgData")]
        public event EventHandler<DataEventArgs<object>> OnRereadUsgData;
        #endregion

        #region InitComponents
        /// <summary>
        /// Integer spinner for exaggeration; CreateDefaultHandlers hides it, but SetExaggeration
        /// still keeps its value in step with the text box.
        /// </summary>
        private ToolStripNumeric m_toolStripNemiricExaggeration;
        private System.Windows.Forms.ToolStripLabel m_toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox m_toolStripComboBoxObject;
        private System.Windows.Forms.ToolStripSplitButton m_toolStripSplitButton1;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItem3;
        private ToolStripLabel m_toolStripLabelExagg;
        /// <summary>
        /// Free-text exaggeration entry; its text is what GetExaggeration parses and what Enter or
        /// Ok sends.
        /// </summary>
        private ToolStripTextBox m_toolStripExaggBox;
        private ToolStripButton m_toolStripExaggBtn;
        /// <summary>
        /// Selector combo; its SelectedIndex is both the OnSelectSelector payload and the result of
        /// getSelectorKey.
        /// </summary>
        private ToolStripComboBox m_toolStripSelectKey;
        private ToolStripButton m_toolStripButtonReset;

        private System.Windows.Forms.ToolStripLabel m_toolStripLabelLayer;
        /// <summary>
        /// Layer spinner limited to 1..20 in InitStrip; its value is sent zero-based.
        /// </summary>
        private ToolStripNumeric m_toolStripNemiricLayer;
        private ToolStripButton m_toolStripRereadUsg;
        private ToolStripButton m_toolStripResetUsg;

        /// <summary>
        /// Assigned twice: InitializeComponent creates one ToolStrip and InitStrip replaces it, so
        /// the strip exposed by ControlObject and HostedAt is the one built in InitStrip.
        /// </summary>
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        /// <summary>
        /// Created in InitializeComponent; InitStrip reads its image at index 1 for the reset
        /// button, so InitializeComponent has to run first.
        /// </summary>
        private ImageList imageList1;

   

        /// <summary>
        /// Creates every item, sets its size, text and starting visibility, and adds them to
        /// toolStrip1. Several items start hidden here and CreateDefaultHandlers hides three more,
        /// so after construction only the selector combo and, with the parameterless constructor,
        /// the four USG controls remain visible.
        /// </summary>
        private void InitStrip()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(View3DBottomToolbar));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.m_toolStripComboBoxObject = new System.Windows.Forms.ToolStripComboBox();
            this.m_toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
            this.m_toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripLabelExagg = new System.Windows.Forms.ToolStripLabel();
            this.m_toolStripExaggBox = new System.Windows.Forms.ToolStripTextBox();
            this.m_toolStripExaggBtn = new ToolStripButton();
            this.m_toolStripSelectKey = new System.Windows.Forms.ToolStripComboBox();
            this.m_toolStripButtonReset = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripNemiricExaggeration = new ToolStripNumeric();

            this.m_toolStripLabelLayer = new System.Windows.Forms.ToolStripLabel();
            this.m_toolStripNemiricLayer = new ToolStripNumeric();
            this.m_toolStripRereadUsg = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripResetUsg = new System.Windows.Forms.ToolStripButton();
            // Layout is suspended while items are added and sized, then resumed and performed once
            // further down.
            this.toolStrip1.SuspendLayout();

            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripLabel1,
            this.m_toolStripComboBoxObject,
            this.m_toolStripSplitButton1,
			this.m_toolStripLabelExagg,
            this.m_toolStripExaggBox,
            this.m_toolStripNemiricExaggeration,
            this.m_toolStripExaggBtn,
            this.m_toolStripSelectKey,
            this.m_toolStripButtonReset,
            this.m_toolStripLabelLayer,
            this.m_toolStripNemiricLayer,
            this.m_toolStripRereadUsg,
            this.m_toolStripResetUsg});

            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(100, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";

            // 
            // toolStripLabel1
            // 
            this.m_toolStripLabel1.Name = "toolStripLabel1";
            this.m_toolStripLabel1.Size = new System.Drawing.Size(43, 22);
            this.m_toolStripLabel1.Text = "Object:";
            this.m_toolStripLabel1.Visible = false;
            // 
            // toolStripComboBoxCategory
            // 
            this.m_toolStripComboBoxObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // These three entries start with no paired object in the objects list;
            // ClearComboObjects removes them together with the objects.
            this.m_toolStripComboBoxObject.Items.AddRange(new object[] {
            "Polygons",
            "Wells",
            "Polylines"});
            this.m_toolStripComboBoxObject.Name = "toolStripComboBoxObject";
            this.m_toolStripComboBoxObject.Size = new System.Drawing.Size(121, 21);

            this.m_toolStripComboBoxObject.Visible = false;

            // 
            // m_toolStripSplitButton1
            // 
            this.m_toolStripSplitButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_toolStripSplitButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripMenuItem1,
            this.m_toolStripMenuItem2,
            this.m_toolStripMenuItem3});
            this.m_toolStripSplitButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButton1.Image")));
            this.m_toolStripSplitButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_toolStripSplitButton1.Name = "toolStripSplitButton1";
            this.m_toolStripSplitButton1.Size = new System.Drawing.Size(51, 17);
            this.m_toolStripSplitButton1.Text = "Single";
            this.m_toolStripSplitButton1.Visible = false;
            // 
            // toolStripMenuItem1
            // 
            this.m_toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.m_toolStripMenuItem1.Size = new System.Drawing.Size(179, 22);
            this.m_toolStripMenuItem1.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem2
            // 
            this.m_toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.m_toolStripMenuItem2.Size = new System.Drawing.Size(179, 22);
            this.m_toolStripMenuItem2.Text = "toolStripMenuItem2";
            // 
            // toolStripMenuItem3
            // 
            this.m_toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.m_toolStripMenuItem3.Size = new System.Drawing.Size(179, 22);
            this.m_toolStripMenuItem3.Text = "toolStripMenuItem3";
            // 
            // m_toolStripLabelExagg
            // 
            this.m_toolStripLabelExagg.Name = "toolStripLabelExagg";
            this.m_toolStripLabelExagg.Text = "Exaggeration";
            this.m_toolStripLabelExagg.Size = new System.Drawing.Size(71, 13);
            // 
            // m_toolStripExaggBox
            // 
            this.m_toolStripExaggBox.Name = "toolStripExaggBox";
            this.m_toolStripExaggBox.Size = new System.Drawing.Size(50, 21);
            this.m_toolStripExaggBox.Visible = false;

            this.m_toolStripNemiricExaggeration.Name = "toolStripNemiricExaggeration";
            this.m_toolStripNemiricExaggeration.Size = new System.Drawing.Size(50, 22);
            // Starts at 1; the Maximum of 100000 is also the cap SetExaggeration applies before
            // writing into this spinner.
            this.m_toolStripNemiricExaggeration.Value = 1;
            this.m_toolStripNemiricExaggeration.Maximum = 100000;
            // 
            // m_toolStripExaggBtn
            // 
            this.m_toolStripExaggBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_toolStripExaggBtn.Image = ((System.Drawing.Image)(resources.GetObject("toolStripExaggBtn.Image")));
            this.m_toolStripExaggBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_toolStripExaggBtn.Name = "toolStripExaggBtn";
            this.m_toolStripExaggBtn.Size = new System.Drawing.Size(24, 17);
            this.m_toolStripExaggBtn.Text = "Ok";
            this.m_toolStripExaggBtn.Visible = false;
            // 
            // m_toolStripSelectKey
            // 
            this.m_toolStripSelectKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_toolStripSelectKey.Name = "toolStripSelectKey";
            this.m_toolStripSelectKey.Size = new System.Drawing.Size(121, 21);

            // 
            // m_toolStripResetView
            // 
            this.m_toolStripButtonReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            // Uses the image at index 1 of imageList1, which InitializeComponent must already have
            // filled.
            this.m_toolStripButtonReset.Image = this.imageList1.Images[1];
            this.m_toolStripButtonReset.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_toolStripButtonReset.Name = "toolStripButtonReset";
            this.m_toolStripButtonReset.Size = new System.Drawing.Size(23, 20);
            this.m_toolStripButtonReset.Text = "Reset Scene Position";

            this.m_toolStripLabelLayer.Name = "toolStripLabelLayer";
            this.m_toolStripLabelLayer.Text = "Layer No";
            this.m_toolStripLabelLayer.Size = new System.Drawing.Size(71, 13);
            // 
            // m_toolStripLayer
            // 
            this.m_toolStripNemiricLayer.Name = "toolStripNemiricLayer";
            this.m_toolStripNemiricLayer.Size = new System.Drawing.Size(50, 22);
            // Range 1..20; toolStripNumericLayer_Changed subtracts 1, so subscribers receive
            // 0..19.
            this.m_toolStripNemiricLayer.Value = 1;
            this.m_toolStripNemiricLayer.Minimum = 1;
            this.m_toolStripNemiricLayer.Maximum = 20;

         
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();

            this.m_toolStripRereadUsg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_toolStripRereadUsg.Name = "toolStripRereadUsg";
            this.m_toolStripRereadUsg.Size = new System.Drawing.Size(23, 20);
            this.m_toolStripRereadUsg.Text = "Reread";

            this.m_toolStripResetUsg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_toolStripResetUsg.Name = "toolStripResetUsg";
            this.m_toolStripResetUsg.Size = new System.Drawing.Size(23, 20);
            this.m_toolStripResetUsg.Text = "Reset Usg";
        }
        #endregion

        #region ComponentInit
        /// <summary>
        /// InitializeComponent must come before InitStrip because InitStrip reads imageList1, and
        /// CreateDefaultHandlers must come after InitStrip because it subscribes to the items
        /// InitStrip creates. This constructor shows the USG controls.
        /// </summary>
        public View3DBottomToolbar()
        {
            InitializeComponent();
            InitStrip();
            ShowUsgControls(true);
            CreateDefaultHandlers();            
        }

        /// <summary>
        /// Same sequence as the parameterless constructor, but it first adds itself to the given
        /// container and it hides the USG controls.
        /// </summary>
        public View3DBottomToolbar(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            InitStrip();
            ShowUsgControls(false);
            CreateDefaultHandlers();
        }
        #endregion
        //======================================================
        private void CreateDefaultHandlers()
        {
            // The first entry is selected before the handler is subscribed, so this initial
            // selection does not raise OnSelectObject.
            m_toolStripComboBoxObject.SelectedIndex = 0;
            m_toolStripComboBoxObject.SelectedIndexChanged += toolStripComboBoxObject_SelectedIndexChanged;

            m_toolStripExaggBtn.Click += toolStripButtonExaggeration_Clicked;
            m_toolStripExaggBox.KeyPress += toolStripExaggeration_Key;
        	m_toolStripSelectKey.SelectedIndexChanged += toolStripSelectKey_SelectedIndexChanged;
        	m_toolStripButtonReset.Click += toolStripButtonReset_Click;

            m_toolStripNemiricExaggeration.ValueChanged += toolStripNumericExaggeration_Changed;
            m_toolStripNemiricLayer.ValueChanged += toolStripNumericLayer_Changed;

            m_toolStripResetUsg.Click += toolStripResetUsg_Click;
            m_toolStripRereadUsg.Click += toolStripRereadUsg_Click;

            // These items are created visible in InitStrip and hidden here, so the reset button
            // and the exaggeration spinner with its label stay off the strip unless other code
            // shows them.
            m_toolStripButtonReset.Visible = false;
            m_toolStripNemiricExaggeration.Visible = false;
            m_toolStripLabelExagg.Visible = false;
        }


        /// <summary>
        /// Paired by index with m_toolStripComboBoxObject.Items: combo entry i stands for
        /// objects[i]. Every add and remove below changes both lists so the pairing holds.
        /// </summary>
        readonly List<object> objects = new List<object>();
        /// <summary>
        /// Container created in InitializeComponent that owns imageList1; Dispose releases it.
        /// </summary>
        private IContainer components = null;

        //======================================================
        public void ClearComboObjects()
        {
            // Empties both paired lists; if the combo raises SelectedIndexChanged while being
            // emptied, the handler's range check keeps OnSelectObject from firing.
            objects.Clear();
            m_toolStripComboBoxObject.Items.Clear();
        }

        public void AddComboObjects(string objName, object obj)
        {
            // A null name or null object is rejected before either list changes, so a combo entry
            // and its object are only ever added together.
            if (obj == null || objName == null) return;

            m_toolStripComboBoxObject.Items.Add(objName);
            objects.Add(obj);
        }

        public void DeselectComboObjects()
        {
            // Index -1 clears the selection; the handler ignores -1, so no event fires.
            m_toolStripComboBoxObject.SelectedIndex = -1;
        }

        public void SelectComboObject(object obj)
        {
            // The object's position in objects is used as the combo index; an object not in the
            // list leaves the selection as it is. Choosing a new index raises OnSelectObject
            // through the handler.
            var i = objects.IndexOf(obj);
            if (i >= 0)
                m_toolStripComboBoxObject.SelectedIndex = i;
        }

        public void RemoveComboObjects(object obj)
        {
            // IndexOf and Remove both act on the first equal element, so the same slot leaves both
            // lists. Example: with objects [a, b, c], removing b drops index 1 from the combo and
            // from the list.
            var i = objects.IndexOf(obj);
            if (i >= 0)
            {
                m_toolStripComboBoxObject.Items.RemoveAt(i);
                objects.Remove(obj);
            }
        }

        // ===================================================
        public void SetExaggeration(double exaggeration)
        {
            // The full value goes into the text box, but the spinner gets a capped and truncated
            // value. Example: 250000.7 appears as "250000.7" in the box and 100000 in the spinner;
            // 2.7 appears as 2 in the spinner.
            m_toolStripExaggBox.Text = exaggeration.ToString();
            double shown = Math.Min(exaggeration, (double)m_toolStripNemiricExaggeration.Maximum);
            // The handler is detached while the spinner is written, so an update from code does
            // not send OnChangeExaggeration back to subscribers; the finally block reattaches it
            // even if the assignment throws.
            m_toolStripNemiricExaggeration.ValueChanged -= toolStripNumericExaggeration_Changed;
            try
            {
                m_toolStripNemiricExaggeration.Value = (int)shown;
            }
            finally
            {
                m_toolStripNemiricExaggeration.ValueChanged += toolStripNumericExaggeration_Changed;
            }

        }
        public double GetExaggeration()
        {
	        double exagg;
	        try
	        {
		        exagg = Convert.ToDouble(m_toolStripExaggBox.Text);
	        }
	        catch(Exception)
	        {
		       exagg= 1;
	        }

	        return exagg;
        }

        public void SetSelectorVisible(bool visible)
        {
	        // Showing requires at least one item, so an empty selector stays hidden even when
	        // visible is true.
	        if(visible&& m_toolStripSelectKey.Items.Count>0)
		        m_toolStripSelectKey.Visible = true;
	        else	
		        m_toolStripSelectKey.Visible = false;
        }
        /// <summary>
        /// Replaces all items. A non-empty list selects its first entry, which raises
        /// SelectedIndexChanged and so OnSelectSelector with 0 once the handlers are wired; an
        /// empty list clears the selection and hides the combo. This method never shows the combo;
        /// SetSelectorVisible does that.
        /// </summary>
        public void SetSelectorCombo(List<string> strs)
        {
	        m_toolStripSelectKey.Items.Clear();

	        foreach (var s in strs)
		          m_toolStripSelectKey.Items.Add(s);

	        if (strs.Count > 0)
		        m_toolStripSelectKey.SelectedIndex = 0;
	        else
	        {
		        m_toolStripSelectKey.SelectedIndex = -1;
                m_toolStripSelectKey.Visible = false;
	        }
                m_toolStripSelectKey.Invalidate();
        }
        /// <summary>
        /// Returns the selected index when the combo has items, which is -1 if nothing is selected,
        /// and 0 when the combo is empty.
        /// </summary>
        public int getSelectorKey()
        {
	        if (m_toolStripSelectKey.Items.Count > 0)
		        return m_toolStripSelectKey.SelectedIndex;
	        else
		        return 0;

        }
      

        /// <summary>
        /// Switches the four USG items together: the layer label, the layer spinner and the reset
        /// and reread buttons.
        /// </summary>
        public void ShowUsgControls(bool show)
        {
            m_toolStripNemiricLayer.Visible = show;
            m_toolStripLabelLayer.Visible = show;
            m_toolStripResetUsg.Visible = show;
            m_toolStripRereadUsg.Visible = show;
        }
        #region ComboObjectsHandling
        private void toolStripComboBoxObject_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The upper bound skips combo entries that have no paired object, and the lower bound
            // skips -1 after the selection is cleared.
            if (m_toolStripComboBoxObject.SelectedIndex >= 0 && m_toolStripComboBoxObject.SelectedIndex < objects.Count)
                EventHelper.Fire(OnSelectObject, sender, objects[m_toolStripComboBoxObject.SelectedIndex]);
        }
        #endregion
        
        private void toolStripComboBoxEditor_SelectedIndexChanged(object sender, EventArgs e)
        {            
        }

        #region ExaggerationHandling
        private void toolStripNumericExaggeration_Changed(object sender, EventArgs e)
        {
	        // The spinner value is sent as a string, the same type the text box paths send with
	        // OnChangeExaggeration.
	        var exag = m_toolStripNemiricExaggeration.Value.ToString();
	        EventHelper.Fire(OnChangeExaggeration, sender, exag);
        }

        private void toolStripNumericLayer_Changed(object sender, EventArgs e)
        {
            var layer = m_toolStripNemiricLayer.Value;
            // The spinner counts from 1 and subscribers receive a zero-based layer: value 1 sends
            // 0, value 20 sends 19.
            EventHelper.Fire(OnLayerChanged, sender, layer-1);
        }

        private void toolStripButtonExaggeration_Clicked(object sender, EventArgs e)
        {
            // Sends the raw text without parsing; subscribers have to handle text that is not a
            // number.
            string exag = m_toolStripExaggBox.Text;
            EventHelper.Fire(OnChangeExaggeration, sender, exag);
        }

        private void toolStripExaggeration_Key(object sender, KeyPressEventArgs e)
        {
	        // Only Enter (carriage return) commits the text; other keys only edit the box.
	        if (e.KeyChar == '\r')
	        {
		       string exag = m_toolStripExaggBox.Text;
		       EventHelper.Fire(OnChangeExaggeration, sender, exag);
	        }
        }
        #endregion

        #region SelectorHandling
        private void toolStripSelectKey_SelectedIndexChanged(object sender, EventArgs e)
        {
	        // The index is boxed to match the object payload of OnSelectSelector; it is -1 when
	        // nothing is selected.
	        object selectKey = m_toolStripSelectKey.SelectedIndex;
	        EventHelper.Fire(OnSelectSelector, sender, selectKey);
        }
        #endregion

        #region ResetView
        private void toolStripButtonReset_Click(object sender, EventArgs e)
        {
            // The payload is a fixed boxed 1; the event that is raised tells subscribers what was
            // requested.
            object param = 1;
            EventHelper.Fire(OnResetView, sender, param);
        }
        #endregion

        #region ResetView
        private void toolStripResetUsg_Click(object sender, EventArgs e)
        {
            // Same fixed payload as the reset view button, sent on OnResetUsgView.
            object param = 1;
            EventHelper.Fire(OnResetUsgView, sender, param);
        }
        #endregion

        #region ResetView
        private void toolStripRereadUsg_Click(object sender, EventArgs e)
        {
            // Same fixed payload, sent on OnRereadUsgData.
            object param = 1;
            EventHelper.Fire(OnRereadUsgData, sender, param);
        }
        #endregion



        /// <summary>
        /// Returns the strip built in InitStrip, so a host can place it directly.
        /// </summary>
        public object ControlObject { get { return toolStrip1; } }
        #region IControl
        public void Activate()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Hide()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Show()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Close()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IUIExtensionPoints ExtensionPoints
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// The strip is removed from the old extension point before the new one is stored, then
        /// added to the new one; assigning null only detaches it.
        /// </summary>
        public IUIExtensionPoint HostedAt
        {
            get
            {
                return m_hostedAt;
            }
            set
            {
                if (m_hostedAt != null)
                    m_hostedAt.Remove(toolStrip1);

                m_hostedAt = value;

                if (m_hostedAt != null)
                    m_hostedAt.Add(toolStrip1);
            }
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns imageList1.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(View3DBottomToolbar));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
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
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "PickMode.bmp");
            this.imageList1.Images.SetKeyName(1, "reset_scene_config.bmp");
        }

        #endregion
	
    }
}

/*
 * Shows one ConditionGroup as a bordered block: a coloured selector strip with a checkbox on the
 * left, an AND/OR combo box kept in step with the group's AndStatement, a panel that holds nested
 * group and condition controls, and an add button. The add button only raises OnAddCondition, so
 * the owner decides what part to create and places it with the add methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    public partial class ParameterGroupControl : UserControl, IParameterControl
    {
        public ConditionGroup Group { get; private set; }
        public event EventHandler OnAddCondition;
        public Color HeaderColor
        {
            get { return this.panelSelector.BackColor; }
            set { this.panelSelector.BackColor = value; }
        }
        public IConditionPart ConditionPart 
        { 
            // Exposes the group through the shared interface so that groups and conditions can be
            // handled alike.
            get { return this.Group; }
        }
        public bool ShowSelector
        {
            set { this.checkBoxSelected.Visible = value; }
        }
        public bool Selected
        {
            get { return this.checkBoxSelected.Checked; }
        }
        public bool ShowConnector
        {
            set { this.panelConnector.Visible = value; }
        }

        public ParameterGroupControl(ConditionGroup group)
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            this.Group = group;
            // Index 0 is AND and index 1 is OR, following the combo box items; the change handler
            // turns the index back into AndStatement.
            if (group.AndStatement)
            {
                this.comboBoxConnector.SelectedIndex = 0; //And
            }
            else
            {
                this.comboBoxConnector.SelectedIndex = 1; //Or
            }
        }

        public void AddGroupControl(ParameterGroupControl control)
        {
            this.panelConditions.Controls.Add(control);
            control.BringToFront();
            // Only the first child added hides its connector, since no earlier part exists to join
            // it to.
            if(this.panelConditions.Controls.Count == 1)
            {
                control.ShowConnector = false;
            }
        }

        public void AddConditionControl(ParameterConditionControl control)
        {
            this.panelConditions.Controls.Add(control);
            control.BringToFront();
            if (this.panelConditions.Controls.Count == 1)
            {
                control.ShowConnector = false;
            }
        }

        public override string ToString()
        {
            return string.Format("ParameterGroupControl ({0} parts)", this.Group?.Parts.Count);
        }

        private void ParameterGroupControl_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Paints the header colour over the selector strip plus 20 pixels for the full
                // control height, forming the left band.
                e.Graphics.FillRectangle(new System.Drawing.SolidBrush(this.HeaderColor), 0, 0, this.panelSelector.Width + 20, this.Height);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAddCondition_Click(object sender, EventArgs e)
        {
            try
            {
                // With no subscriber the click does nothing.
                this.OnAddCondition?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxConnector_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Changes arriving while no group is set are ignored.
                if (this.Group == null)
                {
                    return;
                }

                this.Group.AndStatement = this.comboBoxConnector.SelectedIndex == 0;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

/*
 * Shows one SampleSetCondition as a single docked row and lets the user switch its AND/OR
 * connector, which is written straight back into the condition object. Edit and Delete only raise
 * OnEdit and OnDelete, so the host decides what they do. Any exception the host's handler throws
 * is logged and shown here. The host assigns Condition after construction and can hide the
 * selector or the connector through write-only switches.
 */
using System;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    /// <summary>
    /// One parameter condition of a sample set: a selector, the AND/OR connector to the condition
    /// before it, the condition text, and Edit and Delete buttons. Sits beside ParameterGroupControl
    /// in the SampleSetEditor's condition panel.
    /// </summary>
    public class ParameterConditionControl : UserControl, IParameterControl
    {
        private readonly CheckBox checkBoxSelected = new CheckBox();
        private readonly ComboBox comboBoxConnector = new ComboBox();
        private readonly Panel panelConnector = new Panel();
        private readonly Label labelCondition = new Label();
        private readonly Button buttonEdit = new Button();
        private readonly Button buttonDelete = new Button();
        /// <summary>
        /// Null until the host assigns Condition. The connector handler ignores changes while it is
        /// null.
        /// </summary>
        private SampleSetCondition m_condition;

        public event EventHandler OnEdit;
        public event EventHandler OnDelete;

        public SampleSetCondition Condition
        {
            get { return m_condition; }
            set
            {
                // Assigned before the combo is updated, so the combo's change handler writes into
                // the new condition rather than the old one.
                m_condition = value;
                labelCondition.Text = value?.ToString() ?? string.Empty;
                // A null condition clears the text but leaves the connector combo on its last
                // choice.
                if (value != null)
                {
                    // Index 0 is AND and 1 is OR, as in ParameterGroupControl.
                    comboBoxConnector.SelectedIndex = value.AndStatement ? 0 : 1;
                }
            }
        }

        public IConditionPart ConditionPart
        {
            get { return this.Condition; }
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

        public ParameterConditionControl()
        {
            this.Height = 28;
            checkBoxSelected.Dock = DockStyle.Left;
            checkBoxSelected.Width = 20;
            comboBoxConnector.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxConnector.Items.AddRange(new object[] { "AND", "OR" });
            comboBoxConnector.Width = 60;
            comboBoxConnector.SelectedIndexChanged += ComboBoxConnector_SelectedIndexChanged;
            panelConnector.Dock = DockStyle.Left;
            panelConnector.Width = 64;
            panelConnector.Controls.Add(comboBoxConnector);
            labelCondition.Dock = DockStyle.Fill;
            labelCondition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonEdit.Text = "...";
            buttonEdit.Dock = DockStyle.Right;
            buttonEdit.Width = 30;
            buttonEdit.Click += (s, e) => Raise(OnEdit, s, e);
            buttonDelete.Text = "X";
            buttonDelete.Dock = DockStyle.Right;
            buttonDelete.Width = 30;
            buttonDelete.Click += (s, e) => Raise(OnDelete, s, e);
            // Docked controls are laid out from the last added to the first. The check box takes
            // the far left, the connector panel goes to its right, Delete takes the far right with
            // Edit beside it, and the label, added first, fills what is left.
            this.Controls.Add(labelCondition);
            this.Controls.Add(buttonEdit);
            this.Controls.Add(buttonDelete);
            this.Controls.Add(panelConnector);
            this.Controls.Add(checkBoxSelected);
        }

        /// <summary>
        /// Catches an exception from a host handler so it is reported instead of escaping the
        /// button's Click event.
        /// </summary>
        private void Raise(EventHandler handler, object sender, EventArgs e)
        {
            try
            {
                handler?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxConnector_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.Condition == null)
            {
                return;
            }

            // Index 0 means AND, so choosing OR stores false.
            this.Condition.AndStatement = this.comboBoxConnector.SelectedIndex == 0;
        }
    }
}

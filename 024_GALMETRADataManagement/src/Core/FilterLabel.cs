/*
 * Shows one WhereCondition as a bordered strip holding a delete button and the condition's field,
 * operation and value as text. Clicking the button raises FilterCleared with this control as the
 * sender, so a listener can read Condition to learn which filter to drop.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Properties;

namespace GALMETRA.DataManagement.Core
{
    internal class FilterLabel : UserControl
    {
        public event EventHandler FilterCleared;

        /// <summary>
        /// Stays null when the parameterless constructor is used, and the label then keeps its
        /// designer text.
        /// </summary>
        private WhereCondition m_condition;

        private System.ComponentModel.IContainer components = null;
        private Button button;
        private Label labelFilter;

        public WhereCondition Condition
        {
            get
            {
                return m_condition;
            }
        }

        public FilterLabel()
        {
            InitializeComponent();
        }

        public FilterLabel(WhereCondition condition)
            : this()
        {
            m_condition = condition;
            // Each part goes through ToString, so field Depth, operation > and value 10 show as
            // "Depth > 10".
            labelFilter.Text = string.Format("{0} {1} {2}", condition.FieldName, condition.Operation, condition.Value);
        }

        private void button_Click(object sender, EventArgs e)
        {
            if (FilterCleared != null)
                FilterCleared(this, e);
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button = new System.Windows.Forms.Button();
            this.labelFilter = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button
            // 
            this.button.Dock = System.Windows.Forms.DockStyle.Left;
            this.button.Image = Resources.delete_16;
            this.button.Location = new System.Drawing.Point(0, 0);
            this.button.Name = "button";
            this.button.Size = new System.Drawing.Size(24, 24);
            this.button.TabIndex = 0;
            this.button.UseVisualStyleBackColor = true;
            this.button.Click += new System.EventHandler(this.button_Click);
            // 
            // labelFilter
            // 
            this.labelFilter.AutoSize = true;
            this.labelFilter.Location = new System.Drawing.Point(25, 5);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Size = new System.Drawing.Size(35, 13);
            this.labelFilter.TabIndex = 1;
            this.labelFilter.Text = "label1";
            this.labelFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FilterLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.labelFilter);
            this.Controls.Add(this.button);
            this.MinimumSize = new System.Drawing.Size(50, 26);
            this.Name = "FilterLabel";
            this.Size = new System.Drawing.Size(63, 24);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

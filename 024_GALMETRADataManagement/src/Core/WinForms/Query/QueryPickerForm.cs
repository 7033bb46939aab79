/*
 * Lets the user choose one query in a modal dialog. On Load, the embedded QueryPicker builds its
 * tree, and its QuerySelected and QueryActivated events drive the OK button and closing. The
 * caller reads Query after DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Core.WinForms.Query
{
    /// <summary>
    /// Dialog that picks one query from the query tree (<see cref="QueryPicker"/>). OK is enabled
    /// only while a query is selected; double-clicking a query picks it and closes the dialog.
    /// </summary>
    public class QueryPickerForm : BaseForm
    {
        private readonly bool m_showToolStrip;
        private readonly List<string> m_validNodeNames;

        private QueryPicker queryPicker;
        private Button buttonOk;
        private Button buttonCancel;
        private Panel panelButtons;

        /// <summary>
        /// validNodeNames, when given, limits the queries offered to those names.
        /// </summary>
        public QueryPickerForm(bool showToolStrip, List<string> validNodeNames = null)
        {
            // These values are kept until Load, because the tree is built there rather than in the
            // constructor.
            m_showToolStrip = showToolStrip;
            m_validNodeNames = validNodeNames;
            InitializeComponent();
        }

        /// <summary>
        /// The picked query; null until a query is selected.
        /// </summary>
        public QueryItem Query
        {
            get { return queryPicker.Query; }
        }

        private void QueryPickerForm_Load(object sender, EventArgs e)
        {
            // If BuildTree throws, the error is shown and the dialog stays open with OK still
            // disabled.
            try
            {
                queryPicker.BuildTree(m_showToolStrip, m_validNodeNames);
                buttonOk.Enabled = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void QueryPicker_QuerySelected(object sender, EventArgs e)
        {
            buttonOk.Enabled = queryPicker.Query != null;
        }

        private void QueryPicker_QueryActivated(object sender, EventArgs e)
        {
            // Activation is ignored while no query is selected, so the dialog never returns OK
            // with a null Query.
            if (queryPicker.Query == null)
            {
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // OK is enabled only while Query is non-null, so closing here hands the caller a
            // query.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.queryPicker = new QueryPicker();
            this.panelButtons = new Panel();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // queryPicker
            // 
            this.queryPicker.Dock = DockStyle.Fill;
            this.queryPicker.Name = "queryPicker";
            this.queryPicker.Padding = new Padding(8, 8, 8, 0);
            this.queryPicker.QuerySelected += new EventHandler(this.QueryPicker_QuerySelected);
            this.queryPicker.QueryActivated += new EventHandler(this.QueryPicker_QueryActivated);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonOk);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(334, 40);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new System.Drawing.Point(166, 8);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.ButtonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonCancel.Location = new System.Drawing.Point(247, 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);
            // 
            // QueryPickerForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(334, 421);
            this.Controls.Add(this.queryPicker);
            this.Controls.Add(this.panelButtons);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "QueryPickerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select a Query";
            this.Load += new EventHandler(this.QueryPickerForm_Load);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

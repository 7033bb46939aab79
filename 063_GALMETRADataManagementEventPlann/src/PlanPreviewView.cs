/*
 * Shows the finished event plan as read-only text and saves it. The wizard passes the plan in
 * Parameters, and UpdateView hands it to a presenter that OnLoad creates. The preview is then
 * rebuilt from the default export sections and the presenter's list of extra fields. Saving always
 * goes through the presenter, from the toolbar button and from StartAction, which passes the
 * result to FinishAction. UpdateView, StartAction and the buttons all use the presenter, so OnLoad
 * has to run before any of them.
 */
namespace GALMETRA.DataManagement.EventPlanningModule
{
    using Core;
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using GALMETRA.DataManagement.EventPlanningModule.Views.EventPlanningWizard;

    /// <summary>
    /// The event plan wizard's last step: the plan as text (every export section, then the
    /// additional data fields to collect), with buttons to save the plan and to print its Word
    /// report. Finishing the wizard saves the plan.
    /// </summary>
    public class PlanPreviewView : WizardUserControl, IPlanPreviewView
    {
        /// <summary>
        /// Null until OnLoad runs; it is disposed with the view.
        /// </summary>
        private PlanPreviewViewPresenter _presenter;

        public PlanPreviewView()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // View is set in the object initializer, so it is already in place when
                // OnViewReady runs.
                _presenter = new PlanPreviewViewPresenter { View = this };
                _presenter.OnViewReady();
                // base.OnLoad raises Load only after the presenter exists; if setting it up
                // throws, the error is shown and base.OnLoad is skipped.
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region WizardForm

        public override string Title
        {
            // The title is the bold header label's text, which InitializeComponent sets from
            // resources.
            get { return labelStep.Text; }
        }

        public override void UpdateView()
        {
            // The plan is stored under the "EventPlan" key; as yields null when that entry holds
            // another type.
            _presenter.EventPlan = Parameters["EventPlan"] as EventPlanModel;
            // The plan may have changed since it was last saved from this step.
            _presenter.EventSaved = false;
            richTextBoxPreview.Text = GetPreviewText();
            base.UpdateView();
        }

        public override void StartAction()
        {
            // Finishing saves through the same presenter call as the toolbar button and passes its
            // true/false result to FinishAction; unlike the button, this path catches no
            // exceptions.
            FinishAction(_presenter.Save());
        }

        #endregion

        private string GetPreviewText()
        {
            var text = new StringBuilder();
            // One block per default export option, each ended by a line break.
            foreach (var option in EventPlanExportOptions.GetDefaultOptions())
            {
                text.AppendLine(EventPlanExportOptions.WriteOutToString(option, _presenter.EventPlan));
            }

            var fields = _presenter.GetAdditionalDataToBeCollected();
            // The additional-data heading appears only when there is at least one field; each
            // field is listed as table alias and field alias, e.g. " * Samples.Depth".
            if (fields.Count > 0)
            {
                text.AppendLine();
                text.AppendLine(Properties.Resources.ExportAdditionalData + ":");
                foreach (var field in fields)
                {
                    text.AppendLine(" * " + field.Table.Alias + "." + field.Alias);
                }
            }
            return text.ToString();
        }

        private void ToolStripButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The success message appears only when Save returns true; a false result shows
                // nothing.
                if (_presenter.Save())
                {
                    GALMETRA.Common.Messaging.ShowInformationMessage(Properties.Resources.SavedSuccessufullly);
                }
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex, Properties.Resources.errMsgUnableToSave);
            }
        }

        private void ToolStripButtonPrintReport_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.PrintReport();
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Managed members are released only on explicit disposal, not when called from a
            // finalizer.
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelTop = new Panel();
            this.labelStep = new Label();
            this.toolStrip = new ToolStrip();
            this.toolStripButtonSave = new ToolStripButton();
            this.toolStripButtonPrintReport = new ToolStripButton();
            this.richTextBoxPreview = new RichTextBox();
            this.panelTop.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelStep);
            this.panelTop.Dock = DockStyle.Top;
            this.panelTop.Height = 32;
            this.panelTop.Name = "panelTop";
            // 
            // labelStep
            // 
            this.labelStep.Dock = DockStyle.Fill;
            this.labelStep.Font = new Font(this.Font, FontStyle.Bold);
            this.labelStep.Name = "labelStep";
            this.labelStep.Text = Properties.Resources.PlanPreviewTitle;
            this.labelStep.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.toolStripButtonSave, this.toolStripButtonPrintReport });
            this.toolStrip.Name = "toolStrip";
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Text = Properties.Resources.buttonFinish;
            this.toolStripButtonSave.Click += new EventHandler(this.ToolStripButtonSave_Click);
            this.toolStripButtonPrintReport.Name = "toolStripButtonPrintReport";
            this.toolStripButtonPrintReport.Text = Properties.Resources.PrintReport;
            this.toolStripButtonPrintReport.Click += new EventHandler(this.ToolStripButtonPrintReport_Click);
            // 
            // richTextBoxPreview
            // 
            this.richTextBoxPreview.Dock = DockStyle.Fill;
            this.richTextBoxPreview.Name = "richTextBoxPreview";
            this.richTextBoxPreview.ReadOnly = true;
            // 
            // PlanPreviewView
            // 
            this.Controls.Add(this.richTextBoxPreview);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.panelTop);
            this.Name = "PlanPreviewView";
            this.Size = new Size(600, 400);
            this.panelTop.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private Panel panelTop;
        private Label labelStep;
        private ToolStrip toolStrip;
        private ToolStripButton toolStripButtonSave;
        private ToolStripButton toolStripButtonPrintReport;
        private RichTextBox richTextBoxPreview;
    }
}

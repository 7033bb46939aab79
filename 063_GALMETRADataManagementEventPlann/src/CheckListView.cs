/*
 * Shows a wizard step where the event plan's checklist is edited as free text in a rich text box,
 * one item per line. A presenter is created on load. UpdateView then pulls the plan from the
 * shared Parameters dictionary under "EventPlan" and fills the box. StartAction has the presenter
 * update the plan, writes it back under the same key and finishes the step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public partial class CheckListView : WizardUserControl, ICheckListView
    {
        #region Private Refrences

        private CheckListViewPresenter _presenter;

        #endregion

        #region Constructor

        public CheckListView()
        {
            InitializeComponent();
        }

        #endregion

        #region  Lify Cycle

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // The presenter is created here, not in the constructor, so UpdateView and
                // StartAction rely on OnLoad having run first; a failure during setup or base
                // loading is logged and shown instead of propagating.
                _presenter = new CheckListViewPresenter { View = this };
                _presenter.OnViewReady();
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public override string Title
        {
            get { return labelStep.Text; }
        }
        public override void UpdateView()
        {
            // The plan is read again from Parameters each time the step is shown, so changes made
            // by earlier steps appear here.
            _presenter.EventPlan = Parameters["EventPlan"] as EventPlanModel;
            ChecklistItems = _presenter.EventPlan.Checklist;
            richTextBoxCheckList.Focus();
            base.UpdateView();
        }

        public override void StartAction()
        {
            _presenter.UpdateEventPlan();
            // Writing the plan back under the same key hands the updated checklist to the steps
            // that follow.
            Parameters["EventPlan"] = _presenter.EventPlan;
            FinishAction(resultCode: true);
        }
        #endregion
        #region Properties
        public List<CheckListItem> ChecklistItems
        {
            get
            {
                // Each non-blank line becomes one item with its spacing kept; for the text "a\n\n
                // b\n" the lines are "a", "", " b" and "", and the result holds "a" and " b".
                List<CheckListItem> checkList = new List<CheckListItem>();
                foreach (var line in richTextBoxCheckList.Lines)
                {
                    if (!string.IsNullOrWhiteSpace(line))
                    {
                        checkList.Add(new CheckListItem() { Item = line });
                    }
                }
                return checkList;
            }
            set
            {
                // Clearing first means a null list leaves the box empty; blank items are skipped
                // and every other item ends with a newline, so the getter reads back the same
                // non-blank items.
                richTextBoxCheckList.Text = string.Empty;
                if (value != null)
                {
                    foreach (CheckListItem listItem in value)
                    {
                        if (!string.IsNullOrWhiteSpace(listItem.Item))
                        {
                            richTextBoxCheckList.AppendText(listItem.Item + "\n");
                        }
                    }
                }
            }
        }


        #endregion

        #region Helper Methods
        /// <summary>
        /// The presenter and the designer's components are disposed only on an explicit dispose,
        /// and the base class is always called afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
        #endregion
    }
}

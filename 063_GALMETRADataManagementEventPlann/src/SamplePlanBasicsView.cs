/*
 * Shows the wizard step that holds a sample plan's basic details: name, start and end dates, field
 * technician, lab, approver and comments. Each view property reads or writes one control directly,
 * and the presenter created on load works through those properties. The plan arrives through the
 * shared Parameters dictionary under "EventPlan". The browse button replaces that plan with one
 * the presenter loads from a file. StartAction asks the presenter to update the plan before
 * finishing the step, and validation is left entirely to the presenter.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using Infragistics.Win;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public partial class SamplePlanBasicsView : WizardUserControl, ISamplePlanBasicsView
    {

        #region Private Refrences

        private SamplePlanBasicsViewPresenter _presenter;

        #endregion

        #region Constructor

        public SamplePlanBasicsView()
        {
            InitializeComponent();
        }

        #endregion
       
        #region  Lify Cycle

        protected override void OnLoad(EventArgs e)
        {
            _presenter = new SamplePlanBasicsViewPresenter { View = this };
            // The plan is handed to the presenter before OnViewReady, so the presenter already has
            // it when it first works with the view; exceptions in this method are not caught here.
            _presenter.EventPlanModel = Parameters["EventPlan"] as EventPlanModel;
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        public override string Title
        {
            get { return labelSteps.Text; }
        }
        public override void UpdateView()
        {
            textBoxName.Focus();
            base.UpdateView();
        }

        public override void StartAction()
        {
            // This does not itself write the plan back into Parameters, unlike the browse handler.
            _presenter.UpdatedEventPlan();
            FinishAction(resultCode: true);
        }

        public override bool PerformValidation()
        {
            // Returns the presenter's result unchanged; the view adds no checks of its own.
            return _presenter.PerformValidation();
        }

        #endregion

        #region ISamplePlanBasicsView Members

        /// <summary>
        /// A plain stored value, separate from both the presenter's EventPlanModel and the
        /// Parameters entry; nothing in this class reads it.
        /// </summary>
        public EventPlanModel EventPlanModel { get; set; }

        public string SamplePlanName
        {
            get
            {
                return textBoxName.Text;
            }
            set
            {
                textBoxName.Text = value;
            }
        }

        /// <summary>
        /// Setting a date outside the picker's MinDate to MaxDate range throws
        /// ArgumentOutOfRangeException, and so does EndTime.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return dateTimePickerStartDate.Value;
            }
            set
            {
                dateTimePickerStartDate.Value = value;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return dateTimePickerEndDate.Value;
            }
            set
            {
                dateTimePickerEndDate.Value = value;
            }
        }

        /// <summary>
        /// Backed by the field technician combo; the designer sets MaxLength to 50 on it, as it
        /// does on the lab and approver combos.
        /// </summary>
        public string FieldTechnician
        {
            get
            {
                return ultraComboFieldGuy.Text;
            }
            set
            {
                ultraComboFieldGuy.Text = value;
            }
        }

        public string Lab
        {
            get
            {
                return ultraComboLab.Text;
            }
            set
            {
                ultraComboLab.Text = value;
            }
        }

        public string Aprover
        {
            get
            {
                return ultraComboApprover.Text;
            }
            set
            {
                ultraComboApprover.Text = value;
            }
        }

        public string Comments
        {
            get
            {
                return textBoxComments.Text;
            }
            set
            {
                textBoxComments.Text = value;
            }
        }

        #endregion

        #region Button Clicks

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.BrowseEventPlanFileAndLoadIt();
                // Storing the presenter's model under "EventPlan" lets later steps see the plan
                // just loaded. If loading throws, this line is skipped and the old entry stays.
                Parameters["EventPlan"] = _presenter.EventPlanModel;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAddNew_Click(object sender, EventArgs e)
        {
            try
            {
                // Errors from starting a new plan are logged and shown instead of escaping the
                // click handler.
                _presenter.AddNewPlan();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion
        #region Helper Methods

        /// <summary>
        /// The presenter is disposed first and then the designer components, only on an explicit
        /// dispose, before the base class releases the controls.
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

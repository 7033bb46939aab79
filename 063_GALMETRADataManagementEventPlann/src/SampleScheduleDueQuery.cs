/*
 * A wizard page where the user picks stations, with a grid of stations due for sampling. It is
 * wired to a presenter as its view. The station selector is created with the control and docked
 * over the page. The presenter is created on load, given this control as its view, and told the
 * view is ready. UpdateView hands the "EventPlan" wizard parameter to the presenter, which can
 * push rows through PopulateGrid. Validation requires at least one selected station. StartAction
 * has the presenter update the plan before finishing the step.
 */
namespace GALMETRA.DataManagement.EventPlanningModule
{
    using Core;
    using Core.Controls.UserControls;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// This form shows how many events at which stations are due for sampling
    /// </summary>
    public class SampleScheduleDueQuery : WizardUserControl, ISampleScheduleDueQuery
    {
        /// <summary>
        /// Stays null until OnLoad runs. UpdateView and StartAction dereference it, so they depend
        /// on load having completed without error.
        /// </summary>
        SampleScheduleDueQueryPresenter _presenter;

        /// <summary>
        /// Created by a field initializer, so SelectedStations can be read or set even before the
        /// control loads.
        /// </summary>
        StationsSelector m_userControlStationSelector = new StationsSelector();

        /// <summary>
        /// Initializes a new instance of the <see cref="SampleScheduleDueQuery" /> class.
        /// </summary>
        public SampleScheduleDueQuery()
        {
            InitializeComponent();

            //Add container to the projectform
            this.Controls.Add(this.m_userControlStationSelector);

            //Set the location and size of the container
            this.m_userControlStationSelector.Padding = new Padding(8);
            this.m_userControlStationSelector.Dock = DockStyle.Fill;
            // Fill docking is laid out in reverse z-order. Bringing the selector to the front
            // makes it dock last, so it fills only the space left by the other docked controls.
            this.m_userControlStationSelector.BringToFront();
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                _presenter = new SampleScheduleDueQueryPresenter();
                _presenter.View = this;
                _presenter.OnViewReady();
                // The base call comes after presenter setup. If setup throws, it is skipped, and
                // Load subscribers are not notified.
                base.OnLoad(e);
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        /// <summary>
        /// This contains the stations that are selected by the user using control StationSelector
        /// </summary>
        public BindingList<GALMETRA.DataManagement.Core.IStation> SelectedStations
        {
            // Passes straight through to the selector control. The list is not stored on this
            // page.
            get { return m_userControlStationSelector.SelectedStations; }
            set { m_userControlStationSelector.SelectedStations = value; }
        }
        public void PopulateGrid(BindingList<StationOnDue> table)
        {
            // Rebinding replaces the grid's previous rows and makes the grid raise
            // InitializeLayout for the new data.
            ultraGridSampleSchedule.DataSource = table;
        }

        #region WizardForm

        public override string Title
        {
            get { return labelStep.Text; }
        }

        public override void UpdateView()
        {
            // The `as` cast yields null when the parameter is missing or of another type, and the
            // presenter then receives null.
            _presenter.EventPlan = Parameters["EventPlan"] as EventPlanModel;
            _presenter.UpdateView();

            base.UpdateView();
        }

        public override bool PerformValidation()
        {
            // A null or empty selection shows a warning and returns false, which keeps the wizard
            // on this page.
            if (SelectedStations == null || SelectedStations.Count <= 0)
            {
                GALMETRA.Common.Messaging.ShowWarningMessage(Properties.Resources.NoStationsSelected);
                return false;
            }

            return true;
        }

        public override void StartAction()
        {
            // The `is` test fails for a missing parameter as well as for a parameter of the wrong
            // type.
            if (!(Parameters["EventPlan"] is EventPlanModel))
            {
                throw new ArgumentNullException(Properties.Resources.EventMustNotBeNull);
            }
            
            _presenter.UpdatedEventPlan();

            // Reached only if the presenter's update did not throw. The step is then reported as
            // finished successfully.
            base.FinishAction(true);
        }

        #endregion

        private void ultraGridSampleSchedule_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
                e.Layout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
                e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
                e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
                e.Layout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
              
                //Only apply autofilak style if there are less then 6 columns
                if (ultraGridSampleSchedule.DisplayLayout.Bands[0].Columns.Count < 6)
                {
                    ultraGridSampleSchedule.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
                }
                
                e.Layout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
                // The tooltip text is set through the library's static resource customizer rather
                // than on this grid's layout.
                Infragistics.Win.UltraWinGrid.Resources.Customizer.SetCustomizedString("ColumnChooserButtonToolTip", GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.ultraGridToolTipText);
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this._presenter != null)
                {
                    // Disposes the presenter only if OnLoad got far enough to create it.
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(SampleScheduleDueQuery));
            this.ultraGridSampleSchedule = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelStep = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSampleSchedule)).BeginInit();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraGridSampleSchedule
            // 
            this.ultraGridSampleSchedule.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ultraGridSampleSchedule.DisplayLayout.Override.FilterRowAppearance = appearance1;
            this.ultraGridSampleSchedule.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ultraGridSampleSchedule.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            resources.ApplyResources(this.ultraGridSampleSchedule, "ultraGridSampleSchedule");
            this.ultraGridSampleSchedule.Name = "ultraGridSampleSchedule";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelStep);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // labelStep
            // 
            resources.ApplyResources(this.labelStep, "labelStep");
            this.labelStep.Name = "labelStep";
            // 
            // SampleScheduleDueQuery
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGridSampleSchedule);
            this.Controls.Add(this.panelTop);
            this.Name = "SampleScheduleDueQuery";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSampleSchedule)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
        }


        #endregion
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridSampleSchedule;
        private Panel panelTop;
        private Label labelStep;
    }
}

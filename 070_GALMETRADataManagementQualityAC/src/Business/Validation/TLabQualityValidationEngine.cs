/*
 * Runs every registered validation strategy over one data set and template in two passes. The
 * first pass gives each strategy the data set and template, sums their predicted steps and
 * subscribes to their events. The second pass calls Validate on each strategy in list order.
 * Progress from all strategies is merged into one running count reported against that total, and
 * violations are forwarded with the reporting strategy as sender.
 */
using System;
using System.Collections;

using GALMETRA.Common;

using GALMETRA.DataManagement.QualityAC.Persistence;

namespace GALMETRA.DataManagement.QualityAC.Business.Validation
{
	/// <summary>
	/// Provides executing validation strategies on a data set
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class TLabQualityValidationEngine
	{
		#region event delegates and event handlers

		/// <summary>
		/// Delegate for handling progress under this domain.
		/// </summary>
		public delegate void ProgressStepEventHandler(int currentStep, int totalSteps);

		/// <summary>
		/// Delegate for handling violation found under this domain.
		/// </summary>
		public delegate void ViolationFoundEventHandler(object sender, TViolationFoundEvent e);

		#endregion

		#region class members
		/// <summary>
		/// Reset to 0 per run; each report passes the value before incrementing, so a run reports 0
		/// through total-1 when the strategies fire exactly the steps they predicted.
		/// </summary>
		private int currentStep;
		private int totalValidationSteps;

		public event ProgressStepEventHandler ProgressStep;
		public event ViolationFoundEventHandler ViolationFound;

		private ArrayList validationStrategies = new ArrayList();


		#endregion

		#region constructors
		public TLabQualityValidationEngine(){}
		#endregion

		#region properties

		/// <summary>
		/// This is the live list, and callers add strategies here; entries that are not a
		/// TLabQualityValidationStrategy are skipped in both passes.
		/// </summary>
		public System.Collections.IList ValidationStrategies
		{
			get
			{
				return this.validationStrategies;
			}
		}
		#endregion

		#region public methods

		/// <summary>
		/// Perform QA/QC validation on loaded data and template
		/// </summary>
		public void PerformLabQualityValidation(ref TLabQualityDataSet labQualityDataSet, ref TTemplate labQualityTemplate)
		{
			// Any missing input aborts before strategies are configured, so no events fire.
			if (labQualityDataSet == null)
			{
				Logger.LogWarning("PerformLabQualityValidation: Data set is null, unable to perform validation");
				return;
			}

			if (labQualityDataSet.LabQualityDataTable == null)
			{
				Logger.LogWarning("PerformLabQualityValidation: Data table is null, unable to perform validation");
				return;
			}

			if (labQualityTemplate == null)
			{
				Logger.LogWarning("PerformLabQualityValidation: Template is null, unable to perform validation");
				return;
			}

			// Setup strategies
			this.currentStep = 0;
			this.totalValidationSteps = 0;

			Logger.LogInformation("PerformLabQualityValidation: Preparing validation strategies for validation");
			IEnumerator strategies = this.ValidationStrategies.GetEnumerator();
			while (strategies.MoveNext())
			{
				TLabQualityValidationStrategy strategy = strategies.Current as TLabQualityValidationStrategy;
				if (strategy != null)
				{
					Logger.LogInformation(string.Format("{0}Configuring validation strategy: {1}", "PerformLabQualityValidation: ", strategy));
					// Prepare for invocation
					strategy.SetDataSet(labQualityDataSet);
					strategy.SetTemplate(labQualityTemplate);
					// Counted after SetDataSet and SetTemplate, because the strategies' step
					// counts depend on the rows the data set provides.
					this.totalValidationSteps += strategy.GetStrategySteps();

					// Wire up event listeners
					strategy.ProgressStep -= new TLabQualityValidationStrategy.ProgressStepEventHandler(this.strategy_ProgressStep);
					strategy.ViolationFound -= new TLabQualityValidationStrategy.ViolationFoundEventHandler(this.strategy_ViolationFound);
					strategy.ProgressStep += new TLabQualityValidationStrategy.ProgressStepEventHandler(this.strategy_ProgressStep);
					strategy.ViolationFound += new TLabQualityValidationStrategy.ViolationFoundEventHandler(this.strategy_ViolationFound);
				}
			}

			// Execute strategies
			Logger.LogInformation("PerformLabQualityValidation: Running validation strategies now");
			// Every strategy is configured before any runs, so the total is complete before the
			// first progress report.
			strategies.Reset();
			while (strategies.MoveNext())
			{
				TLabQualityValidationStrategy strategy = strategies.Current as TLabQualityValidationStrategy;
				if (strategy != null)
				{
					Logger.LogInformation("PerformLabQualityValidation: Applying validation strategy: " + strategy.ToString());
					strategy.Validate();
				}
			}
			Logger.LogInformation("PerformLabQualityValidation: Validation strategies complete");
		}
		#endregion

		#region private and protected methods

		/// <summary>
		/// The counter advances only while a listener is attached.
		/// </summary>
		private void strategy_ProgressStep()
        {
            if (this.ProgressStep != null)
            {
                this.ProgressStep(currentStep++, totalValidationSteps);
            }
        }

        private void strategy_ViolationFound(object sender, TViolationFoundEvent e)
        {
            if (this.ViolationFound != null)
            {
                this.ViolationFound(sender, e);
            }
        }

		#endregion
	}
}

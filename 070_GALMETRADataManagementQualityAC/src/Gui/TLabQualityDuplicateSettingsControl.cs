/*
 * Edits two duplicate-sample thresholds, relative percent difference and coefficient of variation,
 * as rules and pairs them with a nested highlight-settings editor. Both rule properties behave the
 * same way: setting either one copies the bounds of both held rules into the two up-downs, and
 * reading either one rebuilds or refreshes both rules from the up-downs. Fallback values live in
 * static fields that LoadDefaults fills from built-in numbers and an optional configuration
 * section, triggered by the Load handler. UpdateFromCollections and UpdateCollections move the
 * rules and the duplicate-tagged highlight setting between this control and shared collections,
 * and edits are relayed through SettingsChanged.
 */
using System;
using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Persistence;
using Altova.Types;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	/// <exclude/>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TLabQualityDuplicateSettingsControl : System.Windows.Forms.UserControl
	{
		#region Events
		public delegate void SettingsChangedEventHandler(object sender);
		/// <summary>
		/// Raised with this control as sender for changes in either up-down or in the nested
		/// highlight editor; the range warning shown when the percent-difference up-down is
		/// validated does not raise it.
		/// </summary>
		public event SettingsChangedEventHandler SettingsChanged;
		#endregion
		#region Create GUI
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label relativePercentDifferenceLabel;
		private System.Windows.Forms.Label coefficientOfVariationLabel;
		private System.Windows.Forms.NumericUpDown relativePercentDifferenceUpDown;
		private GALMETRA.DataManagement.QualityAC.Gui.THighlightSettingsControl highlightSettingsControl;
		private System.Windows.Forms.Label lineLabel;
		private System.Windows.Forms.Label settingsLabel;
		private System.Windows.Forms.NumericUpDown coefficientOfVariationUpDown;
		public TLabQualityDuplicateSettingsControl()
		{
			InitializeComponent();    
			Load += new EventHandler(TLabQualityDuplicateSettingsControl_Load);
			relativePercentDifferenceUpDown.ValueChanged += new EventHandler(relativePercentDifferenceUpDown_ValueChanged);
			relativePercentDifferenceUpDown.Validated += new EventHandler(relativePercentDifferenceUpDown_Validated);
			coefficientOfVariationUpDown.ValueChanged += new EventHandler(coefficientOfVariationUpDown_ValueChanged);
			highlightSettingsControl.SettingsChanged += new THighlightSettingsControl.SettingsChangedEventHandler(highlightSettingsControl_SettingsChanged);
		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
				if (components != null) 
				{
					components.Dispose();
				}
            }
            base.Dispose( disposing );
        }

		#endregion
		#region Public Methods

		public void ResetToDefaults()
		{
			// Each setter refreshes both up-downs, so the first assignment still shows the old
			// coefficient rule; only after the second assignment do both show defaults, which stay
			// zero until LoadDefaults has run on Load.
			RelativePercentDifferenceRule = null;
			CoefficientOfVariationRule = null;
			highlightSettingsControl.ResetToDefaults();
		}

		#endregion
		#region Variables
		private TRule relativePercentDifferenceRule;
		private TRule coefficientOfVariationRule;
		/// <summary>
		/// Static and shared by every instance; it starts at zero, and LoadDefaults reloads all
		/// four fields whenever this one is zero or negative.
		/// </summary>
		private static double defaultRelativePercentDifference;
		private static double defaultRelativePercentDifferenceMin;
		/// <summary>
		/// Used only as the warning window in the Validated handler; the up-down's own Minimum and
		/// Maximum are not set from these fields.
		/// </summary>
		private static double defaultRelativePercentDifferenceMax;
		private static double defaultCoefficientOfVariation;
		#endregion
		#region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.relativePercentDifferenceLabel = new System.Windows.Forms.Label();
			this.coefficientOfVariationLabel = new System.Windows.Forms.Label();
			this.relativePercentDifferenceUpDown = new System.Windows.Forms.NumericUpDown();
			this.coefficientOfVariationUpDown = new System.Windows.Forms.NumericUpDown();
			this.highlightSettingsControl = new GALMETRA.DataManagement.QualityAC.Gui.THighlightSettingsControl();
			this.lineLabel = new System.Windows.Forms.Label();
			this.settingsLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.relativePercentDifferenceUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.coefficientOfVariationUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// relativePercentDifferenceLabel
			// 
			this.relativePercentDifferenceLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.relativePercentDifferenceLabel.Location = new System.Drawing.Point(16, 32);
			this.relativePercentDifferenceLabel.Name = "relativePercentDifferenceLabel";
			this.relativePercentDifferenceLabel.Size = new System.Drawing.Size(232, 23);
			this.relativePercentDifferenceLabel.TabIndex = 0;
			this.relativePercentDifferenceLabel.Text = "*Relative percent difference less than:";
			this.relativePercentDifferenceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// coefficientOfVariationLabel
			// 
			this.coefficientOfVariationLabel.Location = new System.Drawing.Point(16, 56);
			this.coefficientOfVariationLabel.Name = "coefficientOfVariationLabel";
			this.coefficientOfVariationLabel.Size = new System.Drawing.Size(232, 23);
			this.coefficientOfVariationLabel.TabIndex = 1;
			this.coefficientOfVariationLabel.Text = "*Coefficient of variation less than:";
			this.coefficientOfVariationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// relativePercentDifferenceUpDown
			// 
			this.relativePercentDifferenceUpDown.Location = new System.Drawing.Point(256, 32);
			this.relativePercentDifferenceUpDown.Name = "relativePercentDifferenceUpDown";
			this.relativePercentDifferenceUpDown.Size = new System.Drawing.Size(56, 20);
			this.relativePercentDifferenceUpDown.TabIndex = 2;
			this.relativePercentDifferenceUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.relativePercentDifferenceUpDown.Value = new decimal(new int[] {
																			100,
																			0,
																			0,
																			0});
			// 
			// coefficientOfVariationUpDown
			// 
			this.coefficientOfVariationUpDown.Location = new System.Drawing.Point(256, 56);
			this.coefficientOfVariationUpDown.Name = "coefficientOfVariationUpDown";
			this.coefficientOfVariationUpDown.Size = new System.Drawing.Size(56, 20);
			this.coefficientOfVariationUpDown.TabIndex = 3;
			this.coefficientOfVariationUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.coefficientOfVariationUpDown.Value = new decimal(new int[] {
																		100,
																		0,
																		0,
																		0});
			// 
			// highlightSettingsControl
			// 
			this.highlightSettingsControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.highlightSettingsControl.Location = new System.Drawing.Point(0, 96);
			this.highlightSettingsControl.Name = "highlightSettingsControl";
			this.highlightSettingsControl.Size = new System.Drawing.Size(384, 168);
			this.highlightSettingsControl.TabIndex = 5;
			// 
			// lineLabel
			// 
			this.lineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lineLabel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lineLabel.Location = new System.Drawing.Point(0, 19);
			this.lineLabel.Name = "lineLabel";
			this.lineLabel.Size = new System.Drawing.Size(388, 1);
			this.lineLabel.TabIndex = 6;
			// 
			// settingsLabel
			// 
			this.settingsLabel.Location = new System.Drawing.Point(0, 8);
			this.settingsLabel.Name = "settingsLabel";
			this.settingsLabel.TabIndex = 7;
			this.settingsLabel.Text = "*Duplicate Settings";
			this.settingsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TLabQualityDuplicateSettingsControl
			// 
			this.Controls.Add(this.settingsLabel);
			this.Controls.Add(this.lineLabel);
			this.Controls.Add(this.highlightSettingsControl);
			this.Controls.Add(this.coefficientOfVariationUpDown);
			this.Controls.Add(this.relativePercentDifferenceUpDown);
			this.Controls.Add(this.coefficientOfVariationLabel);
			this.Controls.Add(this.relativePercentDifferenceLabel);
			this.Name = "TLabQualityDuplicateSettingsControl";
			this.Size = new System.Drawing.Size(384, 264);
			((System.ComponentModel.ISupportInitialize)(this.relativePercentDifferenceUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.coefficientOfVariationUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#region Defaults
		private void LoadDefaults()
		{
			// Built-in values, used when the configuration section is missing or its text fails to
			// parse.
			double defaultRelativePercentDifference1 = 20.0;
			double defaultRelativePercentDifferenceMin1 = -40.0;
			double defaultRelativePercentDifferenceMax1 = 40.0;
			double defaultCoefficientOfVariation1 = 20.0;

			// The static field starts at 0.0, so the first Load of any instance does the work and
			// later loads skip it while the value stays positive; a configured "15" closes the
			// gate at 15.0, but a configured "0" leaves it open, and the section is read again on
			// the next Load.
			if (0.0 >= defaultRelativePercentDifference)
			{
				defaultRelativePercentDifference = defaultRelativePercentDifference1;
				defaultRelativePercentDifferenceMin = defaultRelativePercentDifferenceMin1;
				defaultRelativePercentDifferenceMax = defaultRelativePercentDifferenceMax1;
				defaultCoefficientOfVariation = defaultCoefficientOfVariation1;

                System.Collections.Specialized.NameValueCollection qualityConfigurations = (System.Collections.Specialized.NameValueCollection) TConfigurationSettings.GetInstance().GetConfig(TLabQualityController.LabQualityIDs.LabQualityDefaults);

				// With no section, all four fields keep the built-in values assigned just above.
				if (qualityConfigurations != null)
				{
					string defaultRelativePercentDifferenceData = qualityConfigurations["Defaults.Duplicates.RelativePercentDifference"];
					string defaultRelativePercentDifferenceMinData = qualityConfigurations["Defaults.Duplicates.RelativePercentDifferenceMin"];
					string defaultRelativePercentDifferenceMaxData = qualityConfigurations["Defaults.Duplicates.RelativePercentDifferenceMax"];
					string defaultCoefficientOfVariationData = qualityConfigurations["Defaults.Duplicates.CoefficientOfVariation"];

					try 
					{
						// Decimal.Parse uses the invariant culture and throws ArgumentNullException
						// for a missing key.
						defaultRelativePercentDifference = Convert.ToDouble(Decimal.Parse(defaultRelativePercentDifferenceData, System.Globalization.CultureInfo.InvariantCulture));
						defaultRelativePercentDifferenceMin= Convert.ToDouble(Decimal.Parse(defaultRelativePercentDifferenceMinData, System.Globalization.CultureInfo.InvariantCulture));
						defaultRelativePercentDifferenceMax = Convert.ToDouble(Decimal.Parse(defaultRelativePercentDifferenceMaxData, System.Globalization.CultureInfo.InvariantCulture));
						defaultCoefficientOfVariation = Convert.ToDouble(Decimal.Parse(defaultCoefficientOfVariationData, System.Globalization.CultureInfo.InvariantCulture));
					} 
					catch(FormatException) 
					{      
						// Only the percent difference and the coefficient are reset here; min and
						// max keep what was stored before the exception, either the built-in value
						// or a value already parsed, e.g. a bad coefficient string leaves the
						// parsed min and max in place.
						defaultRelativePercentDifference = defaultRelativePercentDifference1;
						defaultCoefficientOfVariation = defaultCoefficientOfVariation1;

					} 
					catch(ArgumentNullException) 
					{ 
						defaultRelativePercentDifference = defaultRelativePercentDifference1;
						defaultCoefficientOfVariation = defaultCoefficientOfVariation1;
					} 
					catch(OverflowException) 
					{ 
						defaultRelativePercentDifference = defaultRelativePercentDifference1;
						defaultCoefficientOfVariation = defaultCoefficientOfVariation1;
					} 
				}
			}
		}
		#endregion
		#region Rules
		/// <summary>
		/// Reading runs UpdateRules for both rules, so it never returns null and overwrites the
		/// bound with the up-down value; writing refreshes both up-downs from the held rules.
		/// </summary>
		public TRule RelativePercentDifferenceRule
		{
			get
			{
				UpdateRules();
				return relativePercentDifferenceRule;
			}
			set
			{
				relativePercentDifferenceRule = value;
				UpdateFromRules();
			}
		}
		public TRule CoefficientOfVariationRule
		{
			get
			{
				UpdateRules();
				return coefficientOfVariationRule;
			}
			set
			{
				coefficientOfVariationRule = value;
				UpdateFromRules();
			}
		}
		#endregion
		#region Settings
		public void UpdateCollections(ref TRuleCollection rules, ref THighlightSettingsCollection settings)
		{
			bool include=false;
			TRule rpdRule=null;
			TRule covRule=null;
			THighlightSettings setting=null;

			// The getters create rules on demand, so both tests pass once UpdateRules returns;
			// reading both properties runs UpdateRules twice, and the second pass rewrites the
			// same values.
			rpdRule = RelativePercentDifferenceRule;
			if (rpdRule != null)
			{
				rules.AddRule(rpdRule);
				include = true;
			}

			covRule = CoefficientOfVariationRule;
			if (covRule != null)
			{
				rules.AddRule(covRule);
				include = true;
			}

			if (include)
			{
				setting = highlightSettingsControl.HighlightSettings;

				if (setting != null)
				{
					// Tags the nested control's setting object in place with the duplicate
					// category that UpdateFromCollections matches later.
					setting.AddCategoryID(new Altova.Types.SchemaString(TLabQualityController.LabQualityIDs.Duplicate));
					settings.AddHighlightSetting(setting);
				}
			}
		}

		public bool UpdateFromCollections(ref TRuleCollection rules, ref THighlightSettingsCollection settingsCollection)
		{
			bool success = false;

			if (rules != null)
			{
				TRuleCollection.RuleEnumerator ruleEnumerator = new TRuleCollection.RuleEnumerator(rules);

				while (ruleEnumerator.MoveNext())
				{
					TRule rule = ruleEnumerator.Current;

					// Stops at the first null or ID-less rule, so no later rule is read.
					if ((rule == null) || (!rule.HasRuleID()))
					{
						break;
					}

                    string ruleIDStr=rule.RuleID.ToString();

					// The two IDs may appear in any order; each match calls a setter that
					// refreshes both up-downs from the rules held so far, and a rule that is not
					// found keeps whatever value it held before.
					if (ruleIDStr == TLabQualityController.LabQualityIDs.RelativePercentDifference)
					{
						RelativePercentDifferenceRule = rule;
						success = true;
					}
					else if (ruleIDStr == TLabQualityController.LabQualityIDs.CoefficientOfVariation)
					{
						CoefficientOfVariationRule = rule;
						success = true;
					}
				}
			}

			if (settingsCollection != null)
			{
				THighlightSettingsCollection.HighlightSettingEnumerator highlightSettingEnumerator = new THighlightSettingsCollection.HighlightSettingEnumerator(settingsCollection);

				while (highlightSettingEnumerator.MoveNext())
				{
					THighlightSettings setting = highlightSettingEnumerator.Current;

					if ((setting == null) || (!setting.HasCategoryID()))
					{
						break;
					}

					if (setting.CategoryID.ToString() == TLabQualityController.LabQualityIDs.Duplicate)
					{
						highlightSettingsControl.HighlightSettings = setting;
					}
				}
			}

			// True when at least one of the two rule IDs matched.
			return success;
		}
		#endregion
		private void UpdateRules()
		{
			TExpression expression = null;
			TFormula formula = null;
			TBound bound = null;
			TResourceManager resourceManager = TResourceManager.GetInstance();

			// Each rule is handled separately: a missing or bound-less one is replaced by a new
			// rule carrying its ID, a formula naming the measure from resources, and a bound using
			// the operation at enumeration index 0.
			if ((relativePercentDifferenceRule==null) || (!relativePercentDifferenceRule.HasBound()))
			{
				relativePercentDifferenceRule = new TRule();
				relativePercentDifferenceRule.AddRuleID(new SchemaString(TLabQualityController.LabQualityIDs.RelativePercentDifference));

				expression = new TExpression();
				expression.AddOperand(new SchemaString(resourceManager.GetResource(TResourceManager.LanguageResources.RELATIVE_PERCENT_DIFFERENCE)));
				formula = new TFormula();
				formula.AddExpression(expression);
				relativePercentDifferenceRule.AddFormula(formula);

				bound = new TBound();
				bound.AddOperation(new TBoundOperation(new SchemaString(TBoundOperation.GetEnumerationValue(0))));
				relativePercentDifferenceRule.AddBound(bound);
			}
			bound = relativePercentDifferenceRule.Bound;
			// The current up-down value is copied into the bound on every call, so edits reach the
			// rule only when a property is read; typing 35 gives a bound of 35.0 at the next read.
			bound.SetValue(new SchemaDecimal(Convert.ToDouble(relativePercentDifferenceUpDown.Value)));

			if ((coefficientOfVariationRule == null) || (!coefficientOfVariationRule.HasBound()))
			{
				coefficientOfVariationRule = new TRule();
				coefficientOfVariationRule.AddRuleID(new SchemaString(TLabQualityController.LabQualityIDs.CoefficientOfVariation));

				expression = new TExpression();
				expression.AddOperand(new SchemaString(resourceManager.GetResource(TResourceManager.LanguageResources.COEFFICIENT_OF_VARIATION)));
				formula = new TFormula();
				formula.AddExpression(expression);
				coefficientOfVariationRule.AddFormula(formula);
				bound = new TBound();
				bound.AddOperation(new TBoundOperation(new SchemaString(TBoundOperation.GetEnumerationValue(0))));
				coefficientOfVariationRule.AddBound(bound);
			}
			bound = coefficientOfVariationRule.Bound;
			bound.SetValue(new SchemaDecimal(Convert.ToDouble(coefficientOfVariationUpDown.Value)));
		}

		private void UpdateFromRules()
		{
			// Starts from the static defaults, which are still zero if LoadDefaults has not run
			// yet.
			double value = defaultRelativePercentDifference;
			double value1 = defaultCoefficientOfVariation;
			
			if ((relativePercentDifferenceRule != null) && (relativePercentDifferenceRule.HasBound()))
			{
				value = relativePercentDifferenceRule.Bound.Value.DoubleValue();
			}

			if ((coefficientOfVariationRule != null) && (coefficientOfVariationRule.HasBound()))
			{
				value1 = coefficientOfVariationRule.Bound.Value.DoubleValue();
			}

			// Both up-downs are written even if only one rule changed; because InitializeComponent
			// sets no Minimum or Maximum, NumericUpDown's default range of 0 to 100 applies, and a
			// value outside it throws ArgumentOutOfRangeException.
			relativePercentDifferenceUpDown.Value = new decimal(value);
			coefficientOfVariationUpDown.Value = new decimal(value1);
		}

		#region Interface handlers
		private void TLabQualityDuplicateSettingsControl_Load(object sender, EventArgs e)
		{
			TResourceManager resourceManager = TResourceManager.GetInstance();

			relativePercentDifferenceLabel.Text = resourceManager.GetResource(TResourceManager.LanguageResources.RELATIVE_PERCENT_DIFFERENCE_LESS_THAN);
			coefficientOfVariationLabel.Text = resourceManager.GetResource(TResourceManager.LanguageResources.COEFFICIENT_OF_VARIATION_LESS_THAN);
			settingsLabel.Text = resourceManager.GetResource(TResourceManager.LanguageResources.DUPLICATE_SETTINGS);

			// Loading the defaults does not touch the up-downs; they keep their designer value of
			// 100 until a rule property is set.
			LoadDefaults();
		}
		private void highlightSettingsControl_SettingsChanged(object sender)
		{
			if (SettingsChanged != null)
			{
				SettingsChanged(this);
			}
		}
		private void relativePercentDifferenceUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (SettingsChanged != null)
			{
				SettingsChanged(this);
			}
		}
		private void relativePercentDifferenceUpDown_Validated(object sender, EventArgs e)
		{
			double value = Convert.ToDouble(relativePercentDifferenceUpDown.Value);

			// Checks the value against the configured or built-in window, e.g. -40 to 40, so 55
			// shows the warning; the value itself is left unchanged.
			if (defaultRelativePercentDifferenceMin > value ||
				defaultRelativePercentDifferenceMax < value)
			{
				TResourceManager resourceManager = TResourceManager.GetInstance();
				string caption=resourceManager.GetResource(TResourceManager.LanguageResources.RELATIVE_PERCENT_DIFFERENCE_WARNING);
				System.Windows.Forms.MessageBox.Show(
					resourceManager.GetResource(TResourceManager.LanguageResources.RELATIVE_PERCENT_DIFFERENCE_WARNING_MESSAGE),
					caption,
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}
		private void coefficientOfVariationUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (SettingsChanged != null)
			{
				SettingsChanged(this);
			}
		}
		#endregion
	}
}

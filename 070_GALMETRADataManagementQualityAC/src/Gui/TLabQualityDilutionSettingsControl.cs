/*
 * Edits one dilution-factor threshold as a rule and pairs it with a nested highlight-settings
 * editor. The DilutionFactorRule property connects the two sides: setting it pushes the rule's
 * bound into the up-down, and reading it builds or refreshes the rule from the up-down's current
 * value. UpdateFromCollections loads the dilution rule and the dilution-tagged highlight setting
 * from shared collections, and UpdateCollections writes them back. Changes in the up-down or in
 * the nested editor reach listeners through SettingsChanged, with this control as sender.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Persistence;
using Altova.Types;

namespace GALMETRA.DataManagement.QualityAC.Gui

{
	/// <exclude/>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TLabQualityDilutionSettingsControl : System.Windows.Forms.UserControl
	{
		public delegate void SettingsChangedEventHandler(object sender);
		/// <summary>
		/// Raised with this control as sender rather than the inner control, so a listener sees one
		/// source for both number edits and highlight edits.
		/// </summary>
		public event SettingsChangedEventHandler SettingsChanged;

		#region Create GUI
		private System.Windows.Forms.Label settingsLabel;
		private System.Windows.Forms.Label lineLabel;
		private System.Windows.Forms.Label dulitionLabel;
		private System.Windows.Forms.NumericUpDown dulitionFactorUpDown;
		private THighlightSettingsControl highlightSettingsControl;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public TLabQualityDilutionSettingsControl()
		{
			InitializeComponent();	    
			// The starred designer texts on the labels are replaced from the resource manager when
			// the control loads.
			Load += new EventHandler(TLabQualityDilutionSettingsControl_Load);         
            dulitionFactorUpDown.ValueChanged += new EventHandler(DulitionFactorUpDown_ValueChanged);
			highlightSettingsControl.SettingsChanged += new THighlightSettingsControl.SettingsChangedEventHandler(HighlightSettingsControl_SettingsChanged);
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
			// Passing null makes UpdateFromRules put the default 1.0 into the up-down; the next
			// read of DilutionFactorRule then builds a fresh rule from that value.
			DilutionFactorRule = null;
			highlightSettingsControl.ResetToDefaults();
		}

		#endregion

		#region Variables

		/// <summary>
		/// Value shown when no rule is assigned or when the assigned rule has no bound.
		/// </summary>
		private static double defaultDilutionFactor = 1.0;
		/// <summary>
		/// Held rule; UpdateRules creates it on demand and overwrites its bound value on every read
		/// of DilutionFactorRule.
		/// </summary>
		private TRule dilutionFactorRule;

		#endregion
		#region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.settingsLabel = new System.Windows.Forms.Label();
			this.dulitionLabel = new System.Windows.Forms.Label();
			this.dulitionFactorUpDown = new System.Windows.Forms.NumericUpDown();
			this.lineLabel = new System.Windows.Forms.Label();
			this.highlightSettingsControl = new GALMETRA.DataManagement.QualityAC.Gui.THighlightSettingsControl();
			((System.ComponentModel.ISupportInitialize)(this.dulitionFactorUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// settingsLabel
			// 
			this.settingsLabel.Location = new System.Drawing.Point(0, 8);
			this.settingsLabel.Name = "settingsLabel";
			this.settingsLabel.Size = new System.Drawing.Size(96, 23);
			this.settingsLabel.TabIndex = 11;
			this.settingsLabel.Text = "*Dilution Settings";
			this.settingsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dulitionLabel
			// 
			this.dulitionLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.dulitionLabel.Location = new System.Drawing.Point(16, 32);
			this.dulitionLabel.Name = "dulitionLabel";
			this.dulitionLabel.Size = new System.Drawing.Size(232, 23);
			this.dulitionLabel.TabIndex = 9;
			this.dulitionLabel.Text = "*Dulition factor within:";
			this.dulitionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dulitionFactorUpDown
			// 
			this.dulitionFactorUpDown.Location = new System.Drawing.Point(256, 32);
			this.dulitionFactorUpDown.Maximum = new decimal(new int[] {
																  999999,
																  0,
																  0,
																  0});
			this.dulitionFactorUpDown.Name = "dulitionFactorUpDown";
			this.dulitionFactorUpDown.Size = new System.Drawing.Size(56, 20);
			this.dulitionFactorUpDown.TabIndex = 10;
			this.dulitionFactorUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.dulitionFactorUpDown.Value = new decimal(new int[] {
																1,
																0,
																0,
																0});
			// 
			// lineLabel
			// 
			this.lineLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.ScrollBar;
			this.lineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lineLabel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lineLabel.Location = new System.Drawing.Point(100, 19);
			this.lineLabel.Name = "lineLabel";
			this.lineLabel.Size = new System.Drawing.Size(388, 1);
			this.lineLabel.TabIndex = 12;
			// 
			// highlightSettingsControl
			// 
			this.highlightSettingsControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.highlightSettingsControl.Location = new System.Drawing.Point(0, 96);
			this.highlightSettingsControl.Name = "highlightSettingsControl";
			this.highlightSettingsControl.Size = new System.Drawing.Size(392, 144);
			this.highlightSettingsControl.TabIndex = 13;
			// 
			// TLabQualityDilutionSettingsControl
			// 
			this.Controls.Add(this.highlightSettingsControl);
			this.Controls.Add(this.lineLabel);
			this.Controls.Add(this.settingsLabel);
			this.Controls.Add(this.dulitionLabel);
			this.Controls.Add(this.dulitionFactorUpDown);
			this.Name = "TLabQualityDilutionSettingsControl";
			this.Size = new System.Drawing.Size(384, 264);
			((System.ComponentModel.ISupportInitialize)(this.dulitionFactorUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#region Rules
		/// <summary>
		/// Reading has side effects: it may create the rule and always copies the up-down value
		/// into its bound, so the returned rule matches what is displayed, e.g. an up-down at 5
		/// gives a bound of 5.0.
		/// </summary>
		public TRule DilutionFactorRule
		{
			get
			{
				UpdateRules();
				return dilutionFactorRule;
			}
			set
			{
				dilutionFactorRule = value;
				UpdateFromRules();
			}
		}
		private void UpdateRules()
		{
			TExpression expression = null;
			TFormula formula = null;
			TBound bound = null;
			TResourceManager resourceManager = TResourceManager.GetInstance();

			// A rule without a bound is replaced, not repaired, so any ID or formula it carried is
			// dropped.
			if (((dilutionFactorRule == null) || (!dilutionFactorRule.HasBound())))
			{
				dilutionFactorRule = new TRule();
				dilutionFactorRule.AddRuleID(new SchemaString(TLabQualityController.LabQualityIDs.DilutionFactor));

				expression = new TExpression();
				expression.AddOperand(new SchemaString(resourceManager.GetResource(TResourceManager.LanguageResources.DILUTION_FACTOR)));
				formula = new TFormula();
				formula.AddExpression(expression);
				dilutionFactorRule.AddFormula(formula);

				bound = new TBound();
				bound.AddOperation(new TBoundOperation(new SchemaString(TBoundOperation.GetEnumerationValue(0))));
				dilutionFactorRule.AddBound(bound);
			}
			bound = dilutionFactorRule.Bound;
			// Runs for an existing rule as well as a new one; the decimal up-down value is
			// converted to double before being wrapped.
			bound.SetValue(new SchemaDecimal(Convert.ToDouble(dulitionFactorUpDown.Value)));
		}
		private void UpdateFromRules()
		{
            double value = defaultDilutionFactor;

			if ((dilutionFactorRule != null) && (dilutionFactorRule.HasBound()))
			{
				value= dilutionFactorRule.Bound.Value.DoubleValue();
			}

			// After InitializeComponent the up-down accepts 0 to 999999, and NumericUpDown throws
			// ArgumentOutOfRangeException for a bound outside that range; a changed value also
			// raises ValueChanged and therefore SettingsChanged.
			dulitionFactorUpDown.Value = new decimal(value);
		}
		#endregion
		#region Settings
		public void UpdateCollections(ref TRuleCollection rules, ref THighlightSettingsCollection settings)
		{
			bool include=false;
			TRule rule=null;
			THighlightSettings setting=null;

			// The getter creates a rule when none is held, so this test passes whenever
			// UpdateRules returns, and the rule is added on each call.
			rule = DilutionFactorRule;
			if (rule != null)
			{
				rules.AddRule(rule);
				include = true;
			}

			if (include)
			{
				setting = highlightSettingsControl.HighlightSettings;

				if (setting != null)
				{
					// The setting object returned by the nested control is tagged in place with
					// the dilution category, the same ID that UpdateFromCollections matches on.
					setting.AddCategoryID(new Altova.Types.SchemaString(TLabQualityController.LabQualityIDs.Dilution));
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

                    // The scan stops at the first null rule or rule without an ID, so no later
                    // rule is examined, even a matching one.
                    if ( ( rule == null ) || ( !rule.HasRuleID() ) )
					{
						break;
					}

                    if (rule.RuleID.ToString() == TLabQualityController.LabQualityIDs.DilutionFactor)
					{
						// If several rules carry the dilution ID, each is assigned in turn and the
						// last one wins.
						DilutionFactorRule = rule;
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
						// As in the rule scan, a null or uncategorised setting ends the search.
						break;
					}

                    if (setting.CategoryID.ToString() == TLabQualityController.LabQualityIDs.Dilution)
					{
						highlightSettingsControl.HighlightSettings = setting;
					}
				}
			}

			// True only when a dilution rule was found; a matching highlight setting alone does
			// not change the result.
			return success;
		}
		#endregion
		#region Interface handlers
		private void TLabQualityDilutionSettingsControl_Load(object sender, EventArgs e)
		{
			TResourceManager resourceManager = TResourceManager.GetInstance();

			dulitionLabel.Text = resourceManager.GetResource(TResourceManager.LanguageResources.DILUTION_FACTOR_WITHIN);
			settingsLabel.Text = resourceManager.GetResource(TResourceManager.LanguageResources.DILUTION_SETTINGS);
		}
		private void HighlightSettingsControl_SettingsChanged(object sender)
		{
			if (SettingsChanged != null)
			{
				SettingsChanged(this);
			}
		}
        private void DulitionFactorUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            if (SettingsChanged != null)
            {
                SettingsChanged(this);
            }
        }
		#endregion
	}
}

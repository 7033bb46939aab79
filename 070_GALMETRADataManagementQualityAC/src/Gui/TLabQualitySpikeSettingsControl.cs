/*
 * Edits the spike percent-recovery rule and its highlight settings for a settings dialog. Unlike
 * the holding-time and MDL controls, the user can edit the rule's bound value through a
 * NumericUpDown. Setting PercentRecoveryRule copies the bound value into the up-down, and reading
 * it writes the up-down value back into a Range bound. A static default, loaded from configuration
 * on Load, fills the up-down when no rule with a bound is set. The rule uses the PercentRecovery
 * ID while its highlight settings use the Spike category, and each is matched on its own ID when
 * reloading.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Altova.Types;
using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Persistence;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TLabQualitySpikeSettingsControl : System.Windows.Forms.UserControl
	{
		#region Event Delegates

		public delegate void SettingsChangedEventHandler(Object sender);

		#endregion

		#region Members

		/// <summary>
		/// Shared by every instance. A value of 0 or below tells LoadDefaults the default has not
		/// been loaded yet.
		/// </summary>
		private static double defaultPercentRecovery = 0.0;
		// Required designer variable.
		private System.ComponentModel.Container components = null;
		
		private System.Windows.Forms.Label percentRecoveryLabel;
		private THighlightSettingsControl highlightSettingsControl;
		private System.Windows.Forms.Label lineLabel;
		private System.Windows.Forms.Label settingsLabel;
		/// <summary>
		/// The designer starts it at 10 and sets no Minimum or Maximum, so the defaults of 0 and
		/// 100 apply.
		/// </summary>
		private System.Windows.Forms.NumericUpDown percentRecoveryUpDown;
		private TRule percentRecoveryRule;

		#endregion
		#region Events
		
		public event SettingsChangedEventHandler SettingsChanged;

		#endregion

		#region Components

		private void InitializeComponent()
		{
			this.percentRecoveryLabel = new System.Windows.Forms.Label();
			this.percentRecoveryUpDown = new System.Windows.Forms.NumericUpDown();
			this.highlightSettingsControl = new THighlightSettingsControl();
			this.lineLabel = new System.Windows.Forms.Label();
			this.settingsLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.percentRecoveryUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// percentRecoveryLabel
			// 
			this.percentRecoveryLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.percentRecoveryLabel.Location = new System.Drawing.Point(16, 32);
			this.percentRecoveryLabel.Name = "percentRecoveryLabel";
			this.percentRecoveryLabel.Size = new System.Drawing.Size(232, 23);
			this.percentRecoveryLabel.TabIndex = 0;
			this.percentRecoveryLabel.Text = "*Percent recovery within:";
			this.percentRecoveryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// percentRecoveryUpDown
			// 
			this.percentRecoveryUpDown.Location = new System.Drawing.Point(256, 32);
			this.percentRecoveryUpDown.Name = "percentRecoveryUpDown";
			this.percentRecoveryUpDown.Size = new System.Drawing.Size(56, 20);
			this.percentRecoveryUpDown.TabIndex = 2;
			this.percentRecoveryUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.percentRecoveryUpDown.Value = new System.Decimal(new int[] {
																										10,
																										0,
																										0,
																										0});
			// 
			// highlightSettingsControl
			// 
			this.highlightSettingsControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.highlightSettingsControl.Location = new System.Drawing.Point(0, 96);
			this.highlightSettingsControl.Name = "highlightSettingsControl";
			this.highlightSettingsControl.Size = new System.Drawing.Size(384, 168);
			this.highlightSettingsControl.TabIndex = 6;
			// 
			// lineLabel
			// 
			this.lineLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.ScrollBar;
			this.lineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lineLabel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lineLabel.Location = new System.Drawing.Point(0, 19);
			this.lineLabel.Name = "lineLabel";
			this.lineLabel.Size = new System.Drawing.Size(388, 1);
			this.lineLabel.TabIndex = 7;
			// 
			// settingsLabel
			// 
			this.settingsLabel.Location = new System.Drawing.Point(0, 8);
			this.settingsLabel.Name = "settingsLabel";
			this.settingsLabel.Size = new System.Drawing.Size(88, 23);
			this.settingsLabel.TabIndex = 8;
			this.settingsLabel.Text = "*Spike Settings";
			this.settingsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TLabQualitySpikeSettingsControl
			// 
			this.Controls.Add(this.settingsLabel);
			this.Controls.Add(this.lineLabel);
			this.Controls.Add(this.highlightSettingsControl);
			this.Controls.Add(this.percentRecoveryLabel);
			this.Controls.Add(this.percentRecoveryUpDown);
			this.Name = "TLabQualitySpikeSettingsControl";
			this.Size = new System.Drawing.Size(384, 264);
			((System.ComponentModel.ISupportInitialize)(this.percentRecoveryUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Methods

		public TLabQualitySpikeSettingsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			this.Load +=new EventHandler(TLabQualitySpikeSettingsControl_Load);
            
			// Every change to the up-down raises SettingsChanged, including changes made in code
			// by UpdateFromRules.
			this.percentRecoveryUpDown.ValueChanged +=new EventHandler(percentRecoveryUpDown_ValueChanged);
			this.highlightSettingsControl.SettingsChanged +=new THighlightSettingsControl.SettingsChangedEventHandler(highlightSettingsControl_SettingsChanged);
		}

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

		public void ResetToDefaults()
		{
			// Going through the property runs UpdateFromRules, which writes the shared default
			// into the up-down. The next read of PercentRecoveryRule then builds a fresh Range
			// rule from it. With a default of 90, the up-down shows 90 and the new bound is 90.
			this.PercentRecoveryRule = null;

			this.highlightSettingsControl.ResetToDefaults();
		}

		/// <summary>
		/// Loads only while the static default is 0 or below, so after the first successful load
		/// every instance reuses the value. It sets 90 first, then tries the configured value. For
		/// example, "92.5" gives 92.5, while a missing section, a missing key (which makes Parse
		/// throw ArgumentNullException) or text such as "abc" leaves 90.
		/// </summary>
		private void LoadDefaults()
		{
			TConfigurationSettings config = TConfigurationSettings.GetInstance();

			double defaultValue = 90;

			if (TLabQualitySpikeSettingsControl.defaultPercentRecovery <= 0)
			{
				TLabQualitySpikeSettingsControl.defaultPercentRecovery = defaultValue;

				// get the config
				NameValueCollection nameValueSection = (NameValueCollection)config.GetConfig(TLabQualityController.LabQualityIDs.LabQualityDefaults);

				// if theres data
				if (nameValueSection != null)
				{
					string valueString = nameValueSection["Defaults.Spikes.PercentRecovery"];
					try
					{
						// Parsing with the invariant culture reads "92.5" the same way under any
						// UI culture. A configured 0 or a negative number is stored as is, which
						// makes the next Load try again.
						TLabQualitySpikeSettingsControl.defaultPercentRecovery = Convert.ToDouble(Decimal.Parse(valueString, System.Globalization.CultureInfo.InvariantCulture));
					}
					catch (System.FormatException)
					{
						TLabQualitySpikeSettingsControl.defaultPercentRecovery = defaultValue;
					}
					catch (System.ArgumentNullException)
					{
						TLabQualitySpikeSettingsControl.defaultPercentRecovery = defaultValue;
					}
					catch (System.OverflowException)
					{
						TLabQualitySpikeSettingsControl.defaultPercentRecovery = defaultValue;
					}
				}
			}
		}

		#endregion

		#region Accessors

		/// <summary>
		/// The getter copies the up-down value into the rule, and the setter copies the rule into
		/// the up-down. Setting null shows the static default.
		/// </summary>
		public TRule PercentRecoveryRule
		{
			get
			{
				this.UpdateRules();
				return this.percentRecoveryRule;
			}

			set
			{
				this.percentRecoveryRule = value;	
				this.UpdateFromRules();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Reads the rule through the getter, so the current up-down value is written into its
		/// bound before the rule is added. Neither collection is checked for null.
		/// </summary>
		public void UpdateCollections(ref TRuleCollection rules, ref THighlightSettingsCollection settings)
		{
			bool updated = false;
			
			// Add rule to rule collection
			TRule tempRule = this.PercentRecoveryRule;
			if (tempRule != null)
			{
				rules.AddRule(tempRule);
				updated = true;
			}

			// Update settings
			if (updated)
			{
				THighlightSettings highlightSettings = this.highlightSettingsControl.HighlightSettings;
				if (highlightSettings != null)
				{
					highlightSettings.AddCategoryID(new SchemaString(TLabQualityController.LabQualityIDs.Spike));
					settings.AddHighlightSetting(highlightSettings);
				}
			}
		}

		/// <summary>
		/// Returns true only when a PercentRecovery rule is found; highlight entries are matched on
		/// the Spike category instead. Each scan ends at its first null or ID-less entry.
		/// </summary>
		public bool UpdateFromCollections(ref TRuleCollection rules, ref THighlightSettingsCollection settingsCollection)
		{
			bool found = false;

			if (rules != null)
			{
				TRuleCollection.RuleEnumerator rulesEnumerator = new TRuleCollection.RuleEnumerator(rules);

				while (rulesEnumerator.MoveNext())
				{
					TRule rule = (TRule)rulesEnumerator.Current;

					// Check for invalid rules
					if (rule == null || rule.HasRuleID() == false)
					{
						break;
					}

					if(rule.RuleID.ToString() == TLabQualityController.LabQualityIDs.PercentRecovery)
					{
						// The setter updates the up-down, which raises SettingsChanged if the
						// value changes.
						this.PercentRecoveryRule = rule;
						found = true;
					}
				}
			}

			// Find matching highlight settings control
			if (settingsCollection != null)
			{
				THighlightSettingsCollection.HighlightSettingEnumerator enumerator = new THighlightSettingsCollection.HighlightSettingEnumerator(settingsCollection);

				while (enumerator.MoveNext())
				{
					THighlightSettings setting = enumerator.Current;

					// check for invalid rules
					if (setting == null || setting.HasCategoryID() == false)
					{
						break;
					}

					if(setting.CategoryID.ToString() == TLabQualityController.LabQualityIDs.Spike)
					{
						// If several entries carry the Spike category, the last one wins.
						this.highlightSettingsControl.HighlightSettings = setting;
					}
				}
			}

			return found;
		}

		private void UpdateRules()
		{
			TExpression expression = null;
			TFormula formula = null;
			TBound bound = null;

			TResourceManager resourceManager = TResourceManager.GetInstance();

			// A loaded rule without a bound is replaced whole, so its existing content is dropped.
			if (this.percentRecoveryRule == null || this.percentRecoveryRule.HasBound() == false)
			{
				// create new rule
				this.percentRecoveryRule = new TRule();
				this.percentRecoveryRule.AddRuleID(new SchemaString(TLabQualityController.LabQualityIDs.PercentRecovery));

				// set it up!
				expression = new TExpression();
				expression.AddOperand(new SchemaString(resourceManager.GetResource(TResourceManager.LanguageResources.PERCENT_RECOVERY)));
				formula = new TFormula();
				formula.AddExpression(expression);
				this.percentRecoveryRule.AddFormula(formula);

				bound = new TBound();
				// Uses the Range operation, where the holding-time and MDL rules use Lesser.
				bound.AddOperation(new TBoundOperation(new SchemaString(TBoundOperation.GetEnumerationValue((int)TBoundOperation.OperationSymbol.Range))));
				this.percentRecoveryRule.AddBound(bound);
			}
			
			// set the value
			bound = this.percentRecoveryRule.Bound;
			// Copies the up-down value into the bound, so 85 becomes a bound of 85.0.
			bound.SetValue(new SchemaDecimal(Convert.ToDouble(this.percentRecoveryUpDown.Value)));

		}
		
		/// <summary>
		/// Uses the rule's bound when it has one, otherwise the static default, which is still 0 if
		/// no instance has loaded yet. Assigning the Decimal throws ArgumentOutOfRangeException
		/// when the value falls outside the up-down's 0 to 100 range, for example a bound of 150.
		/// </summary>
		private void UpdateFromRules()
		{
			// start from the configured default
			double defaultValue = TLabQualitySpikeSettingsControl.defaultPercentRecovery;
			
			// use the rule's bound value if the rule has one
			if (this.percentRecoveryRule != null)
			{
				if (this.percentRecoveryRule.HasBound())
				{
					defaultValue = this.percentRecoveryRule.Bound.Value.DoubleValue();
				}
			}

			// updates percentage recovery from the rule (or the default if no rule is set)
			this.percentRecoveryUpDown.Value = new Decimal(defaultValue);
		}
		#endregion

		#region Event Handlers
		private void TLabQualitySpikeSettingsControl_Load(object sender, EventArgs e)
		{
			TResourceManager resourceManager = TResourceManager.GetInstance();

			this.percentRecoveryLabel.Text = resourceManager.GetResource(TResourceManager.LanguageResources.PERCENT_RECOVERY_WITHIN);
			this.settingsLabel.Text = resourceManager.GetResource(TResourceManager.LanguageResources.SPIKE_SETTINGS);

			// Fills the static default for later null assignments and ResetToDefaults calls, but
			// does not refresh the up-down itself.
			LoadDefaults();
		}		   

		private void highlightSettingsControl_SettingsChanged(Object sender)
		{
			if (this.SettingsChanged != null)
			{
				this.SettingsChanged(this);
			}
		}
		
		/// <summary>
		/// Sends the same notification for changes made in the up-down.
		/// </summary>
		private void percentRecoveryUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (this.SettingsChanged != null)
			{
				this.SettingsChanged(this);
			}
		}
		
		#endregion
	}
}

/*
 * Edits the MDL quality rule, its highlight settings and a comparison flag for a settings dialog.
 * It mirrors the holding-time control. UpdateFromCollections picks out the entries whose ID equals
 * the MDL ID, and UpdateCollections writes back the rule and the highlight settings tagged with
 * the MDL category. Every read of MDLRule goes through UpdateRules, which builds a rule with a
 * Lesser bound and value 0 when none is held. The checkbox adds a third store, the "MDLComparison"
 * entry in a string dictionary, which holds ">=" when checked and ">" otherwise. Both the checkbox
 * and the highlight control raise SettingsChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Altova.Types;
using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Persistence;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TLabQualityMDLSettingsControl : System.Windows.Forms.UserControl
	{
		#region Event Delegates

		public delegate void SettingsChangedEventHandler(Object sender);

		#endregion

		#region Methods

		private System.Windows.Forms.Label settingsLabel;
		private System.Windows.Forms.Label lineLabel;
		// Required designer variable.
		private System.ComponentModel.Container components = null;
		private THighlightSettingsControl highlightSettingsControl;
		private System.Windows.Forms.TextBox textBoxNotice;
		/// <summary>
		/// Checked is stored as "&gt;=" and unchecked as "&gt;" in the MDLComparison entry.
		/// </summary>
		private CheckBox checkBoxEqual;
		/// <summary>
		/// Null until a caller sets it or the MDLRule getter builds one.
		/// </summary>
		private TRule mdlRule;

		public TLabQualityMDLSettingsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			this.Load +=new EventHandler(TLabQualityMDLSettingsControl_Load);

			this.highlightSettingsControl.SettingsChanged +=new THighlightSettingsControl.SettingsChangedEventHandler(highlightSettingsControl_SettingsChanged);
			this.checkBoxEqual.CheckedChanged += CheckBoxEqual_CheckedChanged;

		}

		/// <summary>
		/// Passes the checkbox as the sender, while the highlight handler passes this control, so a
		/// listener that inspects the sender can get either one. It also fires when
		/// UpdateFromCollections changes Checked.
		/// </summary>
		private void CheckBoxEqual_CheckedChanged(object sender, EventArgs e)
		{
			this.SettingsChanged?.Invoke(sender);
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			THighlightSettings highlightSettings1 = new THighlightSettings();
			this.settingsLabel = new System.Windows.Forms.Label();
			this.lineLabel = new System.Windows.Forms.Label();
			this.highlightSettingsControl = new THighlightSettingsControl();
			this.textBoxNotice = new System.Windows.Forms.TextBox();
            this.checkBoxEqual = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // settingsLabel
            // 
            this.settingsLabel.Location = new System.Drawing.Point(0, 8);
            this.settingsLabel.Name = "settingsLabel";
            this.settingsLabel.Size = new System.Drawing.Size(88, 23);
            this.settingsLabel.TabIndex = 1;
            this.settingsLabel.Text = "*MDL Settings";
            this.settingsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lineLabel
            // 
            this.lineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lineLabel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lineLabel.Location = new System.Drawing.Point(100, 19);
            this.lineLabel.Name = "lineLabel";
            this.lineLabel.Size = new System.Drawing.Size(388, 1);
            this.lineLabel.TabIndex = 8;
            this.lineLabel.Text = "label1";
            // 
            // highlightSettingsControl
            // 
            this.highlightSettingsControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.highlightSettingsControl.HighlightSettings = highlightSettings1;
            this.highlightSettingsControl.Location = new System.Drawing.Point(0, 96);
            this.highlightSettingsControl.Name = "highlightSettingsControl";
            this.highlightSettingsControl.Size = new System.Drawing.Size(384, 168);
            this.highlightSettingsControl.TabIndex = 10;
            // 
            // textBoxNotice
            // 
            this.textBoxNotice.BackColor = System.Drawing.Color.White;
            this.textBoxNotice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxNotice.ForeColor = System.Drawing.Color.Black;
            this.textBoxNotice.Location = new System.Drawing.Point(8, 32);
            this.textBoxNotice.Multiline = true;
            this.textBoxNotice.Name = "textBoxNotice";
            this.textBoxNotice.ReadOnly = true;
            this.textBoxNotice.Size = new System.Drawing.Size(336, 49);
            this.textBoxNotice.TabIndex = 11;
            this.textBoxNotice.Text = "Any ";
            // 
            // checkBoxEqual
            // 
            this.checkBoxEqual.AutoSize = true;
            this.checkBoxEqual.Location = new System.Drawing.Point(8, 87);
            this.checkBoxEqual.Name = "checkBoxEqual";
            this.checkBoxEqual.Size = new System.Drawing.Size(207, 17);
            this.checkBoxEqual.TabIndex = 12;
            this.checkBoxEqual.Text = "Highlight concentrations equal to MDL";
            this.checkBoxEqual.UseVisualStyleBackColor = true;
            // 
            // TLabQualityMDLSettingsControl
            // 
            this.Controls.Add(this.checkBoxEqual);
            this.Controls.Add(this.textBoxNotice);
            this.Controls.Add(this.highlightSettingsControl);
            this.Controls.Add(this.lineLabel);
            this.Controls.Add(this.settingsLabel);
            this.Name = "TLabQualityMDLSettingsControl";
            this.Size = new System.Drawing.Size(384, 264);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region Events
		
		public event SettingsChangedEventHandler SettingsChanged;

		#endregion

		public void ResetToDefaults()
		{
			this.highlightSettingsControl.ResetToDefaults();
		}

		#endregion

		#region Accessors

		/// <summary>
		/// A read never returns null, since UpdateRules builds a rule first, and each read sets the
		/// bound value to 0.
		/// </summary>
		public TRule MDLRule
		{
			get
			{
				this.UpdateRules();
				return this.mdlRule;
			}

			set
			{
				this.mdlRule = value;
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// Appends to rules and settings without checking either for null, and otherSettings must
		/// not be null. The MDLComparison entry is written on every call, even when no highlight
		/// settings are added.
		/// </summary>
		public void UpdateCollections(ref TRuleCollection rules, ref THighlightSettingsCollection settings, Dictionary<string, string> otherSettings)
		{
			bool updated = false;
			
			// Add rule to rule collection.
			TRule tempRule = this.MDLRule;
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
					highlightSettings.AddCategoryID(new SchemaString(TLabQualityController.LabQualityIDs.MDL));
					settings.AddHighlightSetting(highlightSettings);
				}
			}


			// Add MDL comparison type into a dictionary
			if(!otherSettings.ContainsKey("MDLComparison"))
			{
				// Adding the key first lets the indexer assignments below work whether or not the
				// caller already had the entry.
				otherSettings.Add("MDLComparison", "");
			}

			if(this.checkBoxEqual.Checked)
			{
				otherSettings["MDLComparison"] = ">=";
			}
			else
			{
				otherSettings["MDLComparison"] = ">";
			}
		}

		/// <summary>
		/// The return value reports only whether an MDL rule was found. If the dictionary has no
		/// MDLComparison key, the checkbox keeps its current state.
		/// </summary>
		public bool UpdateFromCollections(ref TRuleCollection rules, ref THighlightSettingsCollection settingsCollection, Dictionary<string, string> otherSettings)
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
						// Ends the scan at the first null or ID-less rule, so any entries after it
						// are skipped.
						break;
					}

					if(rule.RuleID.ToString() == TLabQualityController.LabQualityIDs.MDL)
					{
						this.MDLRule = rule;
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
						// Ends the scan early in the same way for highlight entries.
						break;
					}

					if(setting.CategoryID.ToString() == TLabQualityController.LabQualityIDs.MDL)
					{
						// If several entries carry the MDL category, the last one wins.
						this.highlightSettingsControl.HighlightSettings = setting;
					}
				}
			}

			// Read MDL comparison type from the dictionary

			if(otherSettings.ContainsKey("MDLComparison"))
			{
				// Only an exact match counts. ">=" checks the box, while ">" or an empty string
				// unchecks it, and so would " >=" with a leading space.
				this.checkBoxEqual.Checked = otherSettings["MDLComparison"].Equals(">=");
			}

			return found;
		}

		private void UpdateRules()
		{
            TFormula formula = null;
            TBound bound = null;
            double value = 0.0;

            TResourceManager resourceManager = TResourceManager.GetInstance();

			// A loaded rule without a bound is replaced whole, so its ID and formula are lost.
			if (this.mdlRule == null || this.mdlRule.HasBound() == false)
			{
				this.mdlRule = new TRule();
                this.mdlRule.AddRuleID(new SchemaString(TLabQualityController.LabQualityIDs.MDL));

				TExpression expression = new TExpression();
				expression.AddOperand(new SchemaString(resourceManager.GetResource(TResourceManager.LanguageResources.MDL)));
                formula = new TFormula();
                formula.AddExpression(expression);
                this.mdlRule.AddFormula(formula);

				bound = new TBound();
                bound.AddOperation(new TBoundOperation(new SchemaString(TBoundOperation.GetEnumerationValue((int)TBoundOperation.OperationSymbol.Lesser))));
                this.mdlRule.AddBound(bound);
			}
			

			bound = this.mdlRule.Bound;
			// The value is fixed at 0.0, which overwrites any bound value on a loaded rule.
			bound.SetValue(new SchemaDecimal(value));
        }
		#endregion

		#region Event Handlers
		private void TLabQualityMDLSettingsControl_Load(object sender, EventArgs e)
		{
			TResourceManager resourceManager = TResourceManager.GetInstance();

			this.textBoxNotice.Text = resourceManager.GetResource(TResourceManager.LanguageResources.MDL_NOTICE_LONG);
			this.settingsLabel.Text = resourceManager.GetResource(TResourceManager.LanguageResources.MDL_SETTINGS);
		}		   

		/// <summary>
		/// Raises the event again with this control as the sender.
		/// </summary>
		private void highlightSettingsControl_SettingsChanged(Object sender)
		{
			if (this.SettingsChanged != null)
			{
				this.SettingsChanged(this);
			}
		}
		#endregion
	}
}

/*
 * Edits the holding-time quality rule and its highlight settings for a settings dialog.
 * UpdateFromCollections scans loaded rule and highlight collections and keeps the entries whose ID
 * matches the holding-time ID. UpdateCollections later writes the rule and the tagged highlight
 * settings back. Every read of HoldingtimeRule goes through UpdateRules, which builds a default
 * rule with a Lesser bound whenever no rule with a bound is held. Changes made in the embedded
 * highlight control are raised again as SettingsChanged, with this control as the sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Altova.Types;
using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Persistence;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TLabQualityHoldingTimeSettingsControl : System.Windows.Forms.UserControl
	{
		#region Event Delegates

		public delegate void SettingsChangedEventHandler(Object sender);

		#endregion
		#region Members

		/// <summary>
		/// Null until a caller sets it or the getter builds one.
		/// </summary>
		private TRule holdingtimeRule;

		#endregion
		#region Events
		
		public event SettingsChangedEventHandler SettingsChanged;

		#endregion

		#region Methods

		private System.Windows.Forms.Label settingsLabel;
		private System.Windows.Forms.Label lineLabel;
		// Required designer variable.
		private System.ComponentModel.Container components = null;
		private THighlightSettingsControl highlightSettingsControl;
		private TextBox textBoxNotice;

		public TLabQualityHoldingTimeSettingsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			this.Load +=new EventHandler(TLabQualityHoldingTimeSettingsControl_Load);

			// This subscription has to come after InitializeComponent, because the highlight
			// control exists only once that call has run.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.settingsLabel = new System.Windows.Forms.Label();
            this.lineLabel = new System.Windows.Forms.Label();
            this.highlightSettingsControl = new THighlightSettingsControl();
            this.textBoxNotice = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // settingsLabel
            // 
            this.settingsLabel.Location = new System.Drawing.Point(0, 8);
            this.settingsLabel.Name = "settingsLabel";
            this.settingsLabel.Size = new System.Drawing.Size(152, 23);
            this.settingsLabel.TabIndex = 2;
            this.settingsLabel.Text = "*Holding Time Settings";
            this.settingsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lineLabel
            // 
            this.lineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lineLabel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lineLabel.Location = new System.Drawing.Point(150, 19);
            this.lineLabel.Name = "lineLabel";
            this.lineLabel.Size = new System.Drawing.Size(388, 1);
            this.lineLabel.TabIndex = 9;
            this.lineLabel.Text = "label1";
            // 
            // highlightSettingsControl
            // 
            this.highlightSettingsControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.highlightSettingsControl.Location = new System.Drawing.Point(0, 96);
            this.highlightSettingsControl.Name = "highlightSettingsControl";
            this.highlightSettingsControl.Size = new System.Drawing.Size(384, 168);
            this.highlightSettingsControl.TabIndex = 11;
            // 
            // textBoxNotice
            // 
            this.textBoxNotice.AutoSize = false;
            this.textBoxNotice.BackColor = System.Drawing.Color.White;
            this.textBoxNotice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxNotice.ForeColor = System.Drawing.Color.Black;
            this.textBoxNotice.Location = new System.Drawing.Point(8, 32);
            this.textBoxNotice.Multiline = true;
            this.textBoxNotice.Name = "textBoxNotice";
            this.textBoxNotice.ReadOnly = true;
            this.textBoxNotice.Size = new System.Drawing.Size(336, 72);
            this.textBoxNotice.TabIndex = 12;
            this.textBoxNotice.Text = "Any ";
            // 
            // TLabQualityHoldingTimeSettingsControl
            // 
            this.Controls.Add(this.textBoxNotice);
            this.Controls.Add(this.highlightSettingsControl);
            this.Controls.Add(this.lineLabel);
            this.Controls.Add(this.settingsLabel);
            this.Name = "TLabQualityHoldingTimeSettingsControl";
            this.Size = new System.Drawing.Size(384, 264);
            this.ResumeLayout(false);

		}
		#endregion

		public void ResetToDefaults()
		{
			this.highlightSettingsControl.ResetToDefaults();
		}

		#endregion

		#region Accessors

		/// <summary>
		/// A read never returns null, because UpdateRules first replaces a missing or bound-less
		/// rule. Each read also resets the bound value.
		/// </summary>
		public TRule HoldingtimeRule
		{
			get
			{
				this.UpdateRules();
				return this.holdingtimeRule;
			}

			set
			{
				this.holdingtimeRule = value;
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// Appends rather than replaces. Each call adds the rule to rules and, when the highlight
		/// control has settings, tags them with the holding-time category and adds them too.
		/// Neither collection is checked for null here.
		/// </summary>
		public void UpdateCollections(ref TRuleCollection rules, ref THighlightSettingsCollection settings)
		{
			bool updated = false;
			
			// Add rule to rule collection.
			TRule tempRule = this.HoldingtimeRule;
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
					// UpdateFromCollections matches on this category ID when it reads the settings
					// back.
					highlightSettings.AddCategoryID(new SchemaString(TLabQualityController.LabQualityIDs.HoldingTime));
					settings.AddHighlightSetting(highlightSettings);
				}
			}
		}

		/// <summary>
		/// Returns true only when a rule with the holding-time ID is found; a matching highlight
		/// entry alone leaves it false. When several entries match, the last one wins.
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
						// Ends the whole scan at the first null or ID-less rule, so matching rules
						// after it are never read.
						break;
					}

					if(rule.RuleID.ToString() == TLabQualityController.LabQualityIDs.HoldingTime)
					{
						this.HoldingtimeRule = rule;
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

					if(setting.CategoryID.ToString() == TLabQualityController.LabQualityIDs.HoldingTime)
					{
						this.highlightSettingsControl.HighlightSettings = setting;
					}
				}
			}

			return found;
		}

		private void UpdateRules()
		{
            TFormula formula = null;
            TBound bound = null;
            double value = 0.0;

            TResourceManager resourceManager = TResourceManager.GetInstance();

			// A rule loaded from the collection but lacking a bound is replaced whole, so its ID
			// and formula are dropped too.
			if (this.holdingtimeRule == null || this.holdingtimeRule.HasBound() == false)
			{
				this.holdingtimeRule = new TRule();
                this.holdingtimeRule.AddRuleID(new SchemaString(TLabQualityController.LabQualityIDs.HoldingTime));

                TExpression expression = new TExpression();
				expression.AddOperand(new SchemaString(resourceManager.GetResource(TResourceManager.LanguageResources.HOLDINGTIME)));
                formula = new TFormula();
                formula.AddExpression(expression);
                this.holdingtimeRule.AddFormula(formula);

				bound = new TBound();
                // The bound operation is Lesser, stored as the enumeration's string form.
                bound.AddOperation(new TBoundOperation(new SchemaString(TBoundOperation.GetEnumerationValue((int)TBoundOperation.OperationSymbol.Lesser))));
                this.holdingtimeRule.AddBound(bound);
			}
			

			bound = this.holdingtimeRule.Bound;
			// The value is 0.0 on every pass, so any bound value on a loaded rule is overwritten
			// each time HoldingtimeRule is read.
			bound.SetValue(new SchemaDecimal(value));
        }
		#endregion

		#region Event Handlers
		/// <summary>
		/// The texts come from the resource manager at Load time and replace the designer's
		/// placeholder text.
		/// </summary>
		private void TLabQualityHoldingTimeSettingsControl_Load(object sender, EventArgs e)
		{
			TResourceManager resourceManager = TResourceManager.GetInstance();

			this.textBoxNotice.Text = resourceManager.GetResource(TResourceManager.LanguageResources.HT_NOTICE_LONG);
			this.settingsLabel.Text = resourceManager.GetResource(TResourceManager.LanguageResources.HOLDINGTIME_SETTINGS);
		}		   

		/// <summary>
		/// Raises the event again with this control as the sender, not the inner control.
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

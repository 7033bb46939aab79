using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using Altova.Types;

using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Persistence;
using GALMETRA.DataManagement.QualityAC.Properties;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	/// <summary>
	/// Displays the settings for highlighting blank results.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TLabQualityBlankSettingsControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;

		#region Controls

		private System.Windows.Forms.Label blankNoticeLabel;
        private System.Windows.Forms.Label lineLabel;
        private System.Windows.Forms.Label settingsLabel;
        private System.Windows.Forms.CheckBox checkBoxEqual;

		private THighlightSettingsControl highlightSettingsControl;
		
		#endregion

		/// <summary>
		/// This event is raised whenever any changes are made in controls on this user control.
		/// </summary>
		public event SettingsChangedEventHandler SettingsChanged;

		/// <summary>
		/// A delegate for handling notifications of SettingsChanged events.
		/// </summary>
		public delegate void SettingsChangedEventHandler(object sender);

		/// <summary>
		/// Constructor.  Does all other manual construction (event handling connection, etc).
		/// </summary>
		public TLabQualityBlankSettingsControl()
		{
			// Required for Windows.Forms Class Composition Designer support
			this.InitializeComponent();

			// Register event handlers.
			this.Load += new EventHandler(this.TLabQualityBlankSettingsControl_Load);
			// Forwards the highlight panel's changes. The sender passed on is the inner control,
			// not this one.
			this.highlightSettingsControl.SettingsChanged += new THighlightSettingsControl.SettingsChangedEventHandler(HighlightSettingsControl_SettingsChanged);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            THighlightSettings tHighlightSettings1 = new THighlightSettings();
            this.highlightSettingsControl = new THighlightSettingsControl();
            this.blankNoticeLabel = new System.Windows.Forms.Label();
            this.lineLabel = new System.Windows.Forms.Label();
            this.settingsLabel = new System.Windows.Forms.Label();
            this.checkBoxEqual = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // highlightSettingsControl
            // 
            this.highlightSettingsControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.highlightSettingsControl.HighlightSettings = tHighlightSettings1;
            this.highlightSettingsControl.Location = new System.Drawing.Point(0, 96);
            this.highlightSettingsControl.Name = "highlightSettingsControl";
            this.highlightSettingsControl.Size = new System.Drawing.Size(384, 168);
            this.highlightSettingsControl.TabIndex = 6;
            // 
            // blankNoticeLabel
            // 
            this.blankNoticeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.blankNoticeLabel.AutoEllipsis = true;
            this.blankNoticeLabel.Location = new System.Drawing.Point(16, 40);
            this.blankNoticeLabel.Name = "blankNoticeLabel";
            this.blankNoticeLabel.Size = new System.Drawing.Size(360, 30);
            this.blankNoticeLabel.TabIndex = 0;
            this.blankNoticeLabel.Text = "*Any concentration above the method detection limit will be highlighted";
            // 
            // lineLabel
            // 
            this.lineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lineLabel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lineLabel.Location = new System.Drawing.Point(0, 19);
            this.lineLabel.Name = "lineLabel";
            this.lineLabel.Size = new System.Drawing.Size(388, 1);
            this.lineLabel.TabIndex = 7;
            this.lineLabel.Text = "label1";
            // 
            // settingsLabel
            // 
            this.settingsLabel.Location = new System.Drawing.Point(0, 8);
            this.settingsLabel.Name = "settingsLabel";
            this.settingsLabel.Size = new System.Drawing.Size(88, 23);
            this.settingsLabel.TabIndex = 0;
            this.settingsLabel.Text = "*Blank Settings";
            this.settingsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxEqual
            // 
            this.checkBoxEqual.AutoSize = true;
            this.checkBoxEqual.Location = new System.Drawing.Point(19, 73);
            this.checkBoxEqual.Name = "checkBoxEqual";
            this.checkBoxEqual.Size = new System.Drawing.Size(207, 17);
            this.checkBoxEqual.TabIndex = 8;
            this.checkBoxEqual.Text = "Highlight concentrations equal to MDL";
            this.checkBoxEqual.UseVisualStyleBackColor = true;
            this.checkBoxEqual.CheckedChanged += new System.EventHandler(this.CheckBoxEqual_CheckedChanged);
            // 
            // TLabQualityBlankSettingsControl
            // 
            this.Controls.Add(this.checkBoxEqual);
            this.Controls.Add(this.settingsLabel);
            this.Controls.Add(this.lineLabel);
            this.Controls.Add(this.blankNoticeLabel);
            this.Controls.Add(this.highlightSettingsControl);
            this.Name = "TLabQualityBlankSettingsControl";
            this.Size = new System.Drawing.Size(384, 264);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Public methods

		/// <summary>
		/// Resets the current settings to the defaults.
		/// </summary>
		public void ResetToDefaults()
		{
			this.highlightSettingsControl.ResetToDefaults();
		}

		/// <summary>
		/// Gets or sets the current rule for blanks.
		/// </summary>
		public TRule BlankRule
		{
			get
			{
				// Reading normalises the rule: one is created if missing or without a bound, and
				// the bound value is reset to zero.
				this.UpdateRules();
				return this.blankRule;
			}
			set
			{
				// Stored as given; it is normalised on the next read.
				this.blankRule = value;
			}
		}

		/// <summary>
		/// Updates the given collections from the state of this setting control.
		/// </summary>
		/// <param name="rules">The collection of rules.</param>
		/// <param name="settings">The collection of highlight settings.</param>  
		/// <param name="otherSettings">Additional settings, such as the blank comparison operator.</param>
		public void UpdateCollections(ref TRuleCollection rules, ref THighlightSettingsCollection settings, Dictionary<string, string> otherSettings)
		{
			bool found = false;

			TRule rule = null;

			// BlankRule never returns null, so found is always set, and the rule and its highlight
			// settings are always added.
			rule = this.BlankRule;
			if (rule != null)
			{
				rules.AddRule(rule);
				found = true;
			}

			if (found)
			{
				THighlightSettings highlightSettings = this.highlightSettingsControl.HighlightSettings;
				if (highlightSettings != null)
				{
					// This category tag is what UpdateFromCollections matches to find these
					// settings again.
					highlightSettings.AddCategoryID(new SchemaString(TLabQualityController.LabQualityIDs.Blank));
					settings.AddHighlightSetting(highlightSettings);
				}
			}
			
			//format and store comparison rule
			if (!otherSettings.ContainsKey("BlankComparison"))
			{
				// otherSettings must not be null. The key is created here and overwritten below:
				// ">=" when values equal to the detection limit are highlighted, otherwise ">".
				otherSettings.Add("BlankComparison", "");
			}
			
			if (checkBoxEqual.Checked)
			{
				otherSettings["BlankComparison"] = ">=";
			}
			else
			{
				otherSettings["BlankComparison"] = ">";
			}
		}
		
		/// <summary>
		/// Updates the controls on the control from the given collections.
		/// </summary>
		/// <param name="rules">The collection of rules.</param>
		/// <param name="settingsCollection">The collection of highlight settings.</param>
        public bool UpdateFromCollections(ref TRuleCollection rules, ref THighlightSettingsCollection settingsCollection, Dictionary<string, string> otherSettings)
		{
			bool found = false;

			if (rules != null)
			{
				TRuleCollection.RuleEnumerator ie = new TRuleCollection.RuleEnumerator(rules);
				while (ie.MoveNext())
				{
					TRule rule = ie.Current;
					if (rule == null || !rule.HasRuleID())
					{
						// Scanning stops at the first null or ID-less entry; rules after it are
						// not examined.
						break;
					}
					if (rule.RuleID.ToString() == TLabQualityController.LabQualityIDs.Blank)
					{
						// If several rules carry the Blank ID, the last one wins.
						this.BlankRule = rule;
						found = true;
					}
				}
			}
			
			if (settingsCollection != null)
			{
				THighlightSettingsCollection.HighlightSettingEnumerator ie 
					= new THighlightSettingsCollection.HighlightSettingEnumerator(settingsCollection);
				while (ie.MoveNext())
				{
					THighlightSettings setting = ie.Current;
					if (setting == null || !setting.HasCategoryID())
					{
						// Same stopping rule as for rules; settings after it are ignored.
						break;
					}
					if (setting.CategoryID.ToString() == TLabQualityController.LabQualityIDs.Blank)
					{
						// The last match wins. The panel keeps this same object, so later reads of
						// its HighlightSettings write the edited values back into it.
						this.highlightSettingsControl.HighlightSettings = setting;
					}
				}
			}
			
			//reformat and set from comparison rule
			if (otherSettings.ContainsKey("BlankComparison"))
			{
				if (otherSettings["BlankComparison"].Equals(">="))
				{
					checkBoxEqual.Checked = true;
				}
				else
				{
					checkBoxEqual.Checked = false;
				}
			}

			// Reports only whether a blank rule was found, not whether highlight settings were.
			return found;
		}

		#endregion

		#region Private properties

		#endregion

		#region Private methods

		/// <summary>
		/// Updates the TRule objects in the blank rule  from the controls on the control.  Creates a TRule object if one does not already exist.
		/// </summary>
		private void UpdateRules()
		{
			TFormula formula = null;
			TBound bound = null;
			double zero = 0;
			
			TResourceManager resources = TResourceManager.GetInstance();

			// formulas and bounds are not supported in the UI yet.  This is
			// just here for completeness.
			if (this.blankRule == null || !this.blankRule.HasBound())
			{
				// A new rule is built only when none exists or it lacks a bound. An existing bound
				// keeps its operation and formula.
				this.blankRule = new TRule();
				this.blankRule.AddRuleID(new SchemaString(TLabQualityController.LabQualityIDs.Blank));
				TExpression expr = new TExpression();
				// The operand is the BLANK resource text, so it follows the UI language at the
				// time the rule is built.
				expr.AddOperand(new SchemaString(resources.GetResource(TResourceManager.LanguageResources.BLANK)));
				formula = new TFormula();
				formula.AddExpression(expr);
				this.blankRule.AddFormula(formula);
				bound = new TBound();
				// New rules always compare with GreaterThan. The equal-to-limit choice is carried
				// separately as BlankComparison.
				bound.AddOperation(new TBoundOperation(new SchemaString(TBoundOperation.GetEnumerationValue(TBoundOperation.Enumeration.GreaterThan))));
				this.blankRule.AddBound(bound);
			}

			bound = this.blankRule.Bound;
			// Reset to zero on every read, whatever value was loaded.
			bound.SetValue(new SchemaDecimal(zero));
		}

		#endregion

		#region Events

		/// <summary>
		/// Updates resources when the control is loaded.
		/// </summary>
		private void TLabQualityBlankSettingsControl_Load(object sender, EventArgs e)
		{
			TResourceManager manager = TResourceManager.GetInstance();
			
			this.settingsLabel.Text = manager.GetResource(TResourceManager.LanguageResources.BLANK_SETTINGS);
		}

		/// <summary>
		/// For HighlightSetting changes, notify the client of the blanks control's SettingsChanged.
		/// </summary>
		private void HighlightSettingsControl_SettingsChanged(object sender)
		{
			if (this.SettingsChanged != null)
			{
				this.SettingsChanged(sender);
			}
		}

		#endregion

		#region Fields

		private TRule blankRule = null;

        private void CheckBoxEqual_CheckedChanged(object sender, EventArgs e)
        {
            // Errors are logged and shown rather than thrown out of the event handler.
            try
            {
                if (this.checkBoxEqual.Checked)
                {
                    this.blankNoticeLabel.Text = Resources.BlanksHighlightGTE;
                }
                else
                {
                    this.blankNoticeLabel.Text = Resources.BlanksHighlightGT;
                }

                if (this.SettingsChanged != null)
                {
                    // The check box itself is passed as sender.
                    this.SettingsChanged(sender);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion
    }
}

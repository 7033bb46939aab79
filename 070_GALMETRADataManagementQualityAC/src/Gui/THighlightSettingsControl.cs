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
	/// <summary>
	/// This control displays the controls needed to change settings pertaining to highlighting
	/// values that do not pass a lab qualificatio rule (fonts, colors, etc).
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class THighlightSettingsControl : UserControl
	{
		private System.ComponentModel.Container components = null;

		#region Controls

		private System.Windows.Forms.Label sampleLabel;
		private System.Windows.Forms.Label lineLabel;
		private System.Windows.Forms.Label highlightSettingsLabel;
		private System.Windows.Forms.Button backgroundColorButton;
		private System.Windows.Forms.Button borderColorButton;
		private System.Windows.Forms.Button fontButton;

		#endregion

		/// <summary>
		/// This event is raised whenever any changes are made in controls on this user control.
		/// </summary>
		public event SettingsChangedEventHandler SettingsChanged;

		/// <summary>
		/// The underlying THighlightSettings object that is displayed by this user control.
		/// </summary>
		private THighlightSettings currentSettings = null;

		/// <summary>
		/// A delegate for handling notifications of SettingsChanged events.
		/// </summary>
		public delegate void SettingsChangedEventHandler(object sender);

		#region Construction

		/// <summary>
		/// Constructor.  Does all other manual construction (event handling connection, etc).
		/// </summary>
		public THighlightSettingsControl()
		{
			// Required for Windows.Forms Class Composition Designer support
			this.InitializeComponent();

			// Register event handlers.
			this.sampleLabel.Paint += new PaintEventHandler(this.sampleLabel_Paint);
			this.Load += new EventHandler(this.THighlightSettingsControl_Load);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.fontButton = new System.Windows.Forms.Button();
			this.sampleLabel = new System.Windows.Forms.Label();
			this.lineLabel = new System.Windows.Forms.Label();
			this.highlightSettingsLabel = new System.Windows.Forms.Label();
			this.backgroundColorButton = new System.Windows.Forms.Button();
			this.borderColorButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// fontButton
			// 
			this.fontButton.Location = new System.Drawing.Point(16, 40);
			this.fontButton.Name = "fontButton";
			this.fontButton.Size = new System.Drawing.Size(120, 23);
			this.fontButton.TabIndex = 2;
			this.fontButton.Text = "*Font...";
			this.fontButton.Click += new System.EventHandler(this.fontButton_Click);
			// 
			// sampleLabel
			// 
			this.sampleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.sampleLabel.BackColor = System.Drawing.Color.White;
			this.sampleLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.sampleLabel.Location = new System.Drawing.Point(160, 40);
			this.sampleLabel.Name = "sampleLabel";
			this.sampleLabel.Size = new System.Drawing.Size(216, 88);
			this.sampleLabel.TabIndex = 0;
			this.sampleLabel.Text = "*Sample";
			this.sampleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lineLabel
			// 
			this.lineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lineLabel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lineLabel.Location = new System.Drawing.Point(16, 19);
			this.lineLabel.Name = "lineLabel";
			this.lineLabel.Size = new System.Drawing.Size(388, 1);
			this.lineLabel.TabIndex = 9;
			// 
			// highlightSettingsLabel
			// 
			this.highlightSettingsLabel.Location = new System.Drawing.Point(0, 8);
			this.highlightSettingsLabel.Name = "highlightSettingsLabel";
			this.highlightSettingsLabel.Size = new System.Drawing.Size(72, 23);
			this.highlightSettingsLabel.TabIndex = 10;
			this.highlightSettingsLabel.Text = "*Highlighting";
			this.highlightSettingsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// backgroundColorButton
			// 
			this.backgroundColorButton.Location = new System.Drawing.Point(16, 72);
			this.backgroundColorButton.Name = "backgroundColorButton";
			this.backgroundColorButton.Size = new System.Drawing.Size(120, 23);
			this.backgroundColorButton.TabIndex = 11;
			this.backgroundColorButton.Text = "*Background Color...";
			this.backgroundColorButton.Click += new System.EventHandler(this.backgroundColorButton_Click);
			// 
			// borderColorButton
			// 
			this.borderColorButton.Location = new System.Drawing.Point(16, 104);
			this.borderColorButton.Name = "borderColorButton";
			this.borderColorButton.Size = new System.Drawing.Size(120, 23);
			this.borderColorButton.TabIndex = 12;
			this.borderColorButton.Text = "*Border Color...";
			this.borderColorButton.Click += new System.EventHandler(this.borderColorButton_Click);
			// 
			// THighlightSettingsControl
			// 
			this.Controls.Add(this.borderColorButton);
			this.Controls.Add(this.backgroundColorButton);
			this.Controls.Add(this.highlightSettingsLabel);
			this.Controls.Add(this.fontButton);
			this.Controls.Add(this.sampleLabel);
			this.Controls.Add(this.lineLabel);
			this.Name = "THighlightSettingsControl";
			this.Size = new System.Drawing.Size(392, 144);
			this.ResumeLayout(false);

		}

		#endregion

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

		/// <summary>
		/// Gets or sets the underlying THighlightSettings object.
		/// </summary>
		public THighlightSettings HighlightSettings
		{
			// Reading copies the working font and colours into the settings object, creating one
			// if none is held, so this getter never returns null.
			get
			{
				this.UpdateSettings();
				return this.currentSettings;
			}
			set
			{
				// Null is accepted. The working values then fall back to the shared defaults, and
				// the next read builds a fresh object from them.
				this.currentSettings = value;
				this.UpdateFromSettings();
				this.UpdateSamplePreview();
			}
		}

		#region Public methods

		/// <summary>
		/// Resets the current settings to the defaults.
		/// </summary>
		public void ResetToDefaults()
		{
			// Relies on the setter's null handling. The old settings object is dropped, not
			// modified.
			this.HighlightSettings = null;
		}

		#endregion

		#region Private properties

		/// <summary>
		/// Updates the preview sample to reflect any changes.
		/// </summary>
		private void UpdateSamplePreview()
		{
			this.sampleLabel.Invalidate();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Translates the string representation of FontStyle (as stored in the config files)
		/// to the enumeration value of FontStyle.
		/// </summary>
		/// <param name="fontStyle">The string representation of the FontStyle.</param>
		/// <returns>The FontStyle enumeration value that matches the string value.</returns>
		public static FontStyle LookupFontStyle(string fontStyle)
		{
			FontStyle result = FontStyle.Regular;
			if (fontStyle == null)
			{
				return result;
			}

			// Matches are case-sensitive substrings, so the comma-separated text
			// FontStyle.ToString() produces (e.g. "Bold, Italic") parses back in any order. Null
			// or unrecognised text yields Regular.
			if (fontStyle.IndexOf("Bold") >= 0)
			{
				result |= FontStyle.Bold;
			}
			if (fontStyle.IndexOf("Strikeout") >= 0)
			{
				result |= FontStyle.Strikeout;
			}
			if (fontStyle.IndexOf("Italic") >= 0)
			{
				result |= FontStyle.Italic;
			}
			if (fontStyle.IndexOf("Underline") >= 0)
			{
				result |= FontStyle.Underline;
			}

			return result;
		}

		/// <summary>
		/// Updates the THighlightSettings object from the controls on the control.
		/// </summary>
		private void UpdateSettings()
		{
			if (this.currentSettings == null)
			{
				this.currentSettings = new THighlightSettings();
			}

			// Font fields are written only once a font exists; the two colours are always written.
			if (this.currentFont != null)
			{
				this.currentSettings.AddFontName(new SchemaString(this.currentFont.FontFamily.Name));
				// Truncated to whole points: a 10.5 pt font is stored as 10.
				this.currentSettings.AddFontSize(new SchemaInt((int)this.currentFont.SizeInPoints));
				// Stored as the enum's text, e.g. "Bold, Underline", which LookupFontStyle reads
				// back.
				this.currentSettings.AddFontStyle(new SchemaString(this.currentFont.Style.ToString()));
				// ToArgb packs alpha and RGB into one signed 32-bit value; opaque white becomes
				// -1.
				this.currentSettings.AddFontColor(new SchemaDecimal(this.currentFontColor.ToArgb()));
			}
			this.currentSettings.AddBackgroundColor(new SchemaDecimal(this.currentBackgroundColor.ToArgb()));
			this.currentSettings.AddOutlineColor(new SchemaDecimal(this.currentBorderColor.ToArgb()));
		}

		/// <summary>
		/// Updates the controls on the control from the THighlightSettings object.
		/// </summary>
		private void UpdateFromSettings()
		{
			// Start from the shared defaults so a field missing from the settings keeps its
			// default rather than a previous object's value.
			this.currentFont = defaultFont;
			this.currentFontColor = defaultFontColor;
			this.currentBackgroundColor = defaultBackgroundColor;
			this.currentBorderColor = defaultBorderColor;
			if (this.currentSettings != null)
			{
				// The font and its colour are restored only when all four font fields are present.
				// A partial set leaves the default font and colour.
				if (this.currentSettings.HasFontName() && this.currentSettings.HasFontSize()
					&& this.currentSettings.HasFontStyle() && this.currentSettings.HasFontColor())
				{
					this.currentFont = new Font(this.currentSettings.FontName.ToString(), this.currentSettings.FontSize.IntValue(),
						THighlightSettingsControl.LookupFontStyle(this.currentSettings.FontStyle.ToString()));
					this.currentFontColor = Color.FromArgb(this.currentSettings.FontColor.IntValue());
				}
				if (this.currentSettings.HasBackgroundColor())
				{
					this.currentBackgroundColor = Color.FromArgb(this.currentSettings.BackgroundColor.IntValue());
				}
				if (this.currentSettings.HasOutlineColor())
				{
					this.currentBorderColor = Color.FromArgb(this.currentSettings.OutlineColor.IntValue());
				}
			}
			this.UpdateSamplePreview();
		}

		/// <summary>
		/// Loads the default values in the highlight settings control.
		/// </summary>
		private void LoadDefaults()
		{
			// Set some defaults as fallback highlight settings
			Font defaultFallbackFont = new Font("Arial", 10, FontStyle.Regular);
			Color defaultFallbackFontColor = Color.Black;
			Color defaultFallbackBackgroundColor = Color.White;
			Color defaultFallbackBorderColor = Color.Black;

			// The defaults are static and shared by every instance. A null defaultFont marks them
			// as not yet loaded, so the configuration is read only once.
			if (defaultFont == null)
			{
				// Fallbacks are assigned first, so a missing configuration section or missing keys
				// still leave Arial 10, black on white.
				defaultFont = defaultFallbackFont;
				defaultFontColor = defaultFallbackFontColor;
				defaultBackgroundColor = defaultFallbackBackgroundColor;
				defaultBorderColor = defaultFallbackBorderColor;

				NameValueCollection settings = (NameValueCollection) TConfigurationSettings.GetInstance().GetConfig(TLabQualityController.LabQualityIDs.LabQualityDefaults);
				if (settings != null)
				{
					string defaultFontFamily = settings["Defaults.HighlightSettings.FontFamily"];
					string defaultFontSize = settings["Defaults.HighlightSettings.FontSize"];
					string defaultFontStyle = settings["Defaults.HighlightSettings.FontStyle"];
					// These locals hide the static fields of the same names, which is why the
					// assignments below qualify them with the class name.
					string defaultFontColor = settings["Defaults.HighlightSettings.FontColor"];
					string defaultBackgroundColor = settings["Defaults.HighlightSettings.BackgroundColor"];
					string defaultBorderColor = settings["Defaults.HighlightSettings.BorderColor"];

					float size = 10;
					try 
					{
						// Parsed with the invariant culture. A missing key, unparsable text or
						// overflow all fall back to 10.
						size = (float)decimal.Parse(defaultFontSize, System.Globalization.CultureInfo.InvariantCulture);
					}
					catch (FormatException) 
					{
						size = 10;
					}
					catch (ArgumentNullException) 
					{
						size = 10;
					}
					catch (OverflowException) 
					{
						size = 10;
					}

					// All five text keys must be present. If any is missing, every default stays
					// at its fallback, even when a font size was given.
					if (defaultFontFamily != null && defaultFontStyle != null && defaultFontColor != null
						&& defaultBackgroundColor != null && defaultBorderColor != null)
					{
						THighlightSettingsControl.defaultFont = new Font(
							defaultFontFamily,
							size,
							THighlightSettingsControl.LookupFontStyle(defaultFontStyle));
						// Configured colours are read as colour names such as "Black", unlike the
						// ARGB integers stored in the settings.
						THighlightSettingsControl.defaultFontColor = Color.FromName(defaultFontColor);
						THighlightSettingsControl.defaultBackgroundColor = Color.FromName(defaultBackgroundColor);
						THighlightSettingsControl.defaultBorderColor = Color.FromName(defaultBorderColor);
					}
				}
			}
			this.UpdateFromSettings();
		}

		/// <summary>
		/// Shared by all instances; filled once by LoadDefaults.
		/// </summary>
		private static Font   defaultFont            = null;
		private static Color  defaultFontColor       = Color.Black;
		private static Color  defaultBackgroundColor = Color.White;
		private static Color  defaultBorderColor     = Color.Black;

		/// <summary>
		/// Working values edited by the dialogs and drawn in the preview. They reach the settings
		/// object only when HighlightSettings is read.
		/// </summary>
		private Font   currentFont            = null;
		private Color  currentFontColor       = Color.Black;
		private Color  currentBackgroundColor = Color.White;
		private Color  currentBorderColor     = Color.Black;

		#endregion

		#region Events

		/// <summary>
		/// Brings up the font selection dialog.
		/// </summary>
		private void fontButton_Click(object sender, System.EventArgs e)
		{
			FontDialog dlg = new FontDialog();
			dlg.AllowVerticalFonts = false;
			dlg.AllowVectorFonts = false;
			dlg.FixedPitchOnly = false;
			dlg.ShowColor = true;
			dlg.ShowEffects = true;
			dlg.AllowScriptChange = false;
			// Apply updates the preview and raises SettingsChanged while the dialog is still open.
			// Cancelling afterwards does not revert a font already applied.
			dlg.ShowApply = true;
			// Register the event handler for applying the font to the sample after the user selects a font.
			dlg.Apply += new EventHandler(fontDialog_Apply);
			// Before the defaults are loaded there is no font, and the dialog opens with its own
			// font and colour.
			if (this.currentFont != null)
			{
				dlg.Font = this.currentFont;
				dlg.Color = this.currentFontColor;
			}

			// Any result other than Cancel is taken as acceptance.
			if (dlg.ShowDialog() != DialogResult.Cancel)
			{
				this.currentFont = dlg.Font;
				this.currentFontColor = dlg.Color;
				this.UpdateSamplePreview();
				if (this.SettingsChanged != null)
				{
					this.SettingsChanged(this);
				}
			}
		}

		/// <summary>
		/// Handler applies selected font to the sample preview.
		/// </summary>
		private void fontDialog_Apply(object sender, EventArgs e)
		{
			FontDialog fontDialog = sender as FontDialog;
			if (fontDialog != null)
			{
				this.currentFont = fontDialog.Font;
				this.currentFontColor = fontDialog.Color;
				this.UpdateSamplePreview();
				if (this.SettingsChanged != null)
				{
					this.SettingsChanged(this);
				}
			}
		}

		/// <summary>
		/// Brings up the color selection dialog for the background color.
		/// </summary>
		private void backgroundColorButton_Click(object sender, System.EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			// These flags limit the choice to the dialog's basic palette, without the
			// custom-colour section.
			dlg.SolidColorOnly = true;
			dlg.AnyColor = false;
			dlg.AllowFullOpen = false;
			dlg.FullOpen = false;
			dlg.Color = this.currentBackgroundColor;

			if (dlg.ShowDialog() != DialogResult.Cancel)
			{
				this.currentBackgroundColor = dlg.Color;
				this.UpdateSamplePreview();
				if (this.SettingsChanged != null)
				{
					this.SettingsChanged(this);
				}
			}
		}

		/// <summary>
		/// Brings up the color selection dialog for the border color.
		/// </summary>
		private void borderColorButton_Click(object sender, System.EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.SolidColorOnly = true;
			dlg.AnyColor = false;
			dlg.AllowFullOpen = false;
			dlg.FullOpen = false;
			dlg.Color = this.currentBorderColor;

			if (dlg.ShowDialog() != DialogResult.Cancel)
			{
				this.currentBorderColor = dlg.Color;
				this.UpdateSamplePreview();
				if (this.SettingsChanged != null)
				{
					this.SettingsChanged(this);
				}
			}
		}

		/// <summary>
		/// Paints the sample label with the current settings.
		/// </summary>
		private void sampleLabel_Paint(object sender, PaintEventArgs e)
		{
			// A null font, as before the defaults are loaded, makes the label use its parent's
			// font.
			this.sampleLabel.Font = this.currentFont;
			this.sampleLabel.ForeColor = this.currentFontColor;
			this.sampleLabel.BackColor = this.currentBackgroundColor;
			Rectangle region = this.sampleLabel.ClientRectangle;
			// The border is drawn 5 pixels inside the client area with a 2-pixel pen. The first
			// point is repeated to close the rectangle.
			Point[] points = new Point[] {
											 new Point(region.Left + 5, region.Top + 5),
											 new Point(region.Right - 5, region.Top + 5),
											 new Point(region.Right - 5, region.Bottom - 5),
											 new Point(region.Left + 5, region.Bottom - 5),
											 new Point(region.Left + 5, region.Top + 5)
										 };
			Graphics graphics = e.Graphics;
			Pen pen = new Pen(this.currentBorderColor, 2);
			graphics.DrawLines(pen, points);
		}

		/// <summary>
		/// Updates resources when the control is loaded.
		/// </summary>
		private void THighlightSettingsControl_Load(object sender, System.EventArgs e)
		{
			TResourceManager manager = TResourceManager.GetInstance();

			// Replaces the designer texts with localized resources.
			this.highlightSettingsLabel.Text = manager.GetResource(TResourceManager.LanguageResources.HIGHLIGHTING);
			this.fontButton.Text = manager.GetResource(TResourceManager.LanguageResources.FONT_ELLIPSIS);
			this.backgroundColorButton.Text = manager.GetResource(TResourceManager.LanguageResources.BACKGROUND_COLOR);
			this.borderColorButton.Text = manager.GetResource(TResourceManager.LanguageResources.BORDER_COLOR);
			this.sampleLabel.Text = manager.GetResource(TResourceManager.LanguageResources.SAMPLE_PREVIEW);

			LoadDefaults();
		}

		#endregion
	}
}

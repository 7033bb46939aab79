/*
 * A legend settings editor in which each public property reads or writes a child control directly,
 * so the controls hold the state, apart from location and anchor, which are also cached in fields.
 * The Load handler fills the location and anchor lists from their enums and then selects the
 * cached values, so values assigned before Load are applied at that point. The button handlers
 * open font or color dialogs and write the choice back through the properties. Every handler
 * passes exceptions to Messaging.LogAndShowErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
	public partial class LegendSettingsControl : UserControl
	{
		/// <summary>
		/// Returned by LegendAnchor while the anchor list has no selection, and selected by the
		/// Load handler once the list is filled.
		/// </summary>
		private AnchorPoint _legendAnchor;
		/// <summary>
		/// Same role for the location, starting at Right until set.
		/// </summary>
		private LegendLocation _legendLocation = LegendLocation.Right;

		public bool AllowColumnChanging
		{
			set
			{
				numericUpDownColumns.Enabled = value;
				// Disabling also resets the count to 1, so LegendColumns then reads 1.
				if (!value)
				{
					numericUpDownColumns.Value = 1;
				}
			}
		}

		public bool ActualSymbolSize
		{
			get
			{
				return checkBoxSymbolSize.Checked;
			}
			set
			{
				checkBoxSymbolSize.Checked = value;
			}
		}

		public Font LegendFont
		{
			get
			{
				return labelLegendFont.Font;
			}
			set
			{
				SetLabelFont(labelLegendFont, value);
			}
		}

		public int LegendColumns
		{
			get
			{
				return (int)numericUpDownColumns.Value;
			}
			set
			{
				// Zero or negative values are ignored and keep the current count; values above the
				// designer maximum of 10 make NumericUpDown throw.
				if (value > 0)
				{
					numericUpDownColumns.Value = value;
				}
			}
		}

		public Color TextColor
		{
			get
			{
				return labelLegendFont.ForeColor;
			}
			set
			{
				labelLegendFont.ForeColor = value;
			}
		}

		public Color BackgroundColor
		{
			get
			{
				return panelLegendBackgroundColor.BackColor;
			}
			set
			{
				panelLegendBackgroundColor.BackColor = value;
			}
		}

		public Color OutlineColor
		{
			get
			{
				return panelLegendOutlineColor.BackColor;
			}
			set
			{
				panelLegendOutlineColor.BackColor = value;
			}
		}

		public float OutlineThickness
		{
			get
			{
				return Convert.ToSingle(upDownLegendOutlinethickness.Value);
			}
			set
			{
				// The designer range is 1 to 50, and NumericUpDown throws for values outside it.
				upDownLegendOutlinethickness.Value = Convert.ToDecimal(value);
			}
		}

		public bool ShowLegend
		{
			get
			{
				return checkBoxLegend.Checked;
			}
			set
			{
				checkBoxLegend.Checked = value;
			}
		}

		public LegendLocation LegendLocation
		{
			get
			{
				// Before Load the list is empty and SelectedIndex is -1, so the cached field
				// answers.
				if (comboBoxLocation.SelectedIndex > -1)
				{
					return (LegendLocation)comboBoxLocation.SelectedItem;
				}
				else
				{
					return _legendLocation;
				}
			}
			set
			{
				// Before Load the item is not yet in the list, so nothing is selected; the field
				// keeps the value for Load to apply.
				comboBoxLocation.SelectedItem = value;
				_legendLocation = value;
			}
		}

		public AnchorPoint LegendAnchor
		{
			get
			{
				// Items are AnchorPoint keys paired with display names, so a selected item yields
				// its key.
				if (comboBoxAnchor.SelectedItem is KeyValuePair<AnchorPoint, string> pair)
				{
					return pair.Key;
				}
				else
				{
					return _legendAnchor;
				}
			}
			set
			{
				// If no item matches, for example before Load, the selection is left as it was and
				// only the field changes.
				for (int i = 0; i < comboBoxAnchor.Items.Count; i++)
				{
					if (comboBoxAnchor.Items[i] is KeyValuePair<AnchorPoint, string> pair &&
						pair.Key == value)
					{
						comboBoxAnchor.SelectedIndex = i;
						break;
					}
				}
				_legendAnchor = value;
			}
		}

		public float LegendHorizontalPosition
		{
			get
			{
				return Convert.ToSingle(upDownHorizontal.Value);
			}
			set
			{
				// Range is the NumericUpDown default of 0 to 100, matching the percent label;
				// other values throw.
				upDownHorizontal.Value = Convert.ToDecimal(value);
			}
		}

		public float LegendVerticalPosition
		{
			get
			{
				return Convert.ToSingle(upDownVertical.Value);
			}
			set
			{
				upDownVertical.Value = Convert.ToDecimal(value);
			}
		}

		public LegendSettingsControl()
		{
			InitializeComponent();
		}

		public void UpdateLegendPreview()
		{
			// Only the background color is copied onto the preview label; the outline color is not
			// shown there.
			labelLegendFont.BackColor = BackgroundColor;
		}

		private void ChangeLabelFont(Label label)
		{
			// The dialog starts from the label's current font; on cancel the label is left
			// unchanged.
			fontDialog.Font = label.Font;
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				SetLabelFont(label, fontDialog.Font);
			}
		}

		private void SetLabelFont(Label label, Font font)
		{
			label.Font = font;
			// For example, a 10-point Arial font gives the text "Arial (10)".
			label.Text = $"{label.Font.Name} ({label.Font.Size.ToString()})";
		}

		#region Events

		private void ButtonLegendFont_Click(object sender, EventArgs e)
		{
			try
			{
				ChangeLabelFont(labelLegendFont);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ButtonLegendColor_Click(object sender, EventArgs e)
		{
			try
			{
				// The dialog opens on the current color, and the using block disposes it after an
				// OK or a cancel.
				using (UltraColorDialog dialog = new UltraColorDialog { Color = TextColor, StartPosition = FormStartPosition.CenterParent })
				{
					if (dialog.ShowDialog() == DialogResult.OK)
					{
						TextColor = dialog.Color;
						UpdateLegendPreview();
					}
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ButtonLegendBackgroundColor_Click(object sender, EventArgs e)
		{
			try
			{
				using (UltraColorDialog dialog = new UltraColorDialog { Color = BackgroundColor, StartPosition = FormStartPosition.CenterParent })
				{
					if (dialog.ShowDialog() == DialogResult.OK)
					{
						BackgroundColor = dialog.Color;
						UpdateLegendPreview();
					}
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ButtonLegendOutlineColor_Click(object sender, EventArgs e)
		{
			try
			{
				using (UltraColorDialog dialog = new UltraColorDialog { Color = OutlineColor, StartPosition = FormStartPosition.CenterParent })
				{
					if (dialog.ShowDialog() == DialogResult.OK)
					{
						OutlineColor = dialog.Color;
						UpdateLegendPreview();
					}
				}
			}
			catch(Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void LegendSettingsControl_Load(object sender, EventArgs e)
		{
			try
			{
				// Clearing first keeps a repeated Load from adding the entries twice.
				comboBoxLocation.Items.Clear();
				foreach (LegendLocation location in Enum.GetValues(typeof(LegendLocation)))
				{
					comboBoxLocation.Items.Add(location);
				}
				// This selection raises SelectedIndexChanged, which sets the floating panel's
				// visibility for the cached location.
				comboBoxLocation.SelectedItem = _legendLocation;

				comboBoxAnchor.Items.Clear();
				foreach (AnchorPoint pos in Enum.GetValues(typeof(AnchorPoint)))
				{
					comboBoxAnchor.Items.Add(new KeyValuePair<AnchorPoint, string>(pos, pos.ToDisplayName()));
				}
				// The list shows each pair's name, while LegendAnchor reads the key from the
				// selected pair.
				comboBoxAnchor.DisplayMember = "Value";
				comboBoxAnchor.ValueMember = "Key";

				for (int i = 0; i < comboBoxAnchor.Items.Count; i++)
				{
					if (comboBoxAnchor.Items[i] is KeyValuePair<AnchorPoint, string> pair &&
						pair.Key == _legendAnchor)
					{
						comboBoxAnchor.SelectedIndex = i;
						break;
					}
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ComboBoxLocation_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Reads through the LegendLocation property, so the newly selected item decides
				// the panel's visibility.
				panelFloatingSettings.Visible = LegendLocation == LegendLocation.Floating;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		#endregion
	}
}

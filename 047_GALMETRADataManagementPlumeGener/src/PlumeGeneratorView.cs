/*
 * Implements the modal dialog in which the user sets up a plume from the columns of a query, with
 * a presenter doing the data work. OnLoad builds the presenter, lets it check the query, then
 * fills the column pickers and applies any saved settings. Picking both X and Y columns asks the
 * presenter to refresh their ranges, with OK and the pickers locked until it is done. OK runs the
 * presenter's ProcessData with the project file path. The presenter then reports back through the
 * public view methods, which update progress, fill the range boxes, unlock controls or close the
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.PlumeGeneratorModule.Properties;
using GALMETRA.Interpolation;

namespace GALMETRA.DataManagement.PlumeGeneratorModule
{
	public partial class PlumeGeneratorView : Form, IPlumeGeneratorView
	{
		private IQueryRecord m_query;
		/// <summary>
		/// Set only when the query is invalid and the user answers Yes to the prompt in OnLoad.
		/// </summary>
		private bool m_launchQueryBuilder;
		/// <summary>
		/// Created in OnLoad rather than in the constructor, so it is null until the form loads;
		/// Shown and Dispose check for that.
		/// </summary>
		private PlumeGeneratorViewPresenter _presenter;

		public bool LaunchQueryBuilder
		{
			// This returns the choice the user made in OnLoad when the query was invalid.
			get { return m_launchQueryBuilder; }
		}

		#region Constructors

		public PlumeGeneratorView(IQueryRecord query)
		{
			m_query = query;
			InitializeComponent();
		}

		private void InitializeControls()
		{
			try
			{
				// Default project name; settings loaded later in OnLoad can overwrite it.
				textBoxProjectName.Text = m_query.Name.Replace(' ', '_');

				List<string> dbColumns = _presenter.GetColumnNames(typeof(System.Double));
				dbColumns.AddRange(_presenter.GetColumnNames(typeof(System.Single)));

				List<string> dateColumns = _presenter.GetColumnNames(typeof(DateTime));
				// Index 0 of the date list is the static placeholder, so a selected index of 0
				// means no date column and a static plume.
				dateColumns.Insert(0, Resources.DateFieldStaticSelectionText);

				// Double and Single columns fill the X, Y, Z and value pickers alike, so the same
				// column may be chosen for several roles.
				foreach (string columnAlias in dbColumns)
				{
					comboBoxX.Items.Add(columnAlias);
					comboBoxY.Items.Add(columnAlias);
					comboBoxZ.Items.Add(columnAlias);
					comboBoxDataSource.Items.Add(columnAlias);
				}
				comboBoxDateField.DataSource = dateColumns;
				comboBoxDateGranularity.DataSource = new List<string>() { Resources.Day, Resources.Month, Resources.Year };

				// OK starts disabled and UpdateOKButtonStatus turns it on once the name and node
				// counts are filled in.
				buttonOK.Enabled = false;
				comboBoxDateGranularity.Enabled = false;

				labelPlumeType.Text = Resources.PlumeTypeStatic;
				textBoxXNodes.Text = "40";
				textBoxYNodes.Text = "40";
				textBoxZNodes.Text = "5";
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		#region PlumeView properties

		public IQueryRecord Query
		{
			get { return m_query; }
		}

		public string ProjectName { get { return textBoxProjectName.Text; } }

		public string PlumeName { get { return textBoxPlumeName.Text; } }
		public int DateGranularity { get { return comboBoxDateGranularity.SelectedIndex; } }

		public string XColumnAlias { get { return comboBoxX.Text; } }
		public string YColumnAlias { get { return comboBoxY.Text; } }
		public string ZColumnAlias { get { return comboBoxZ.Text; } }
		public string ValueColumnAlias { get { return comboBoxDataSource.Text; } }
		public string DateColumnAlias { get { return comboBoxDateField.Text; } }
		public InterpolatorType InterpolationType { get { return InterpolatorType.Nearest; } }
		public bool InterpolateLogValues { get { return checkBoxInterpolateLogValues.Checked; } }

		/// <summary>
		/// These parse with the current culture and throw on text that does not parse; the
		/// Validating handlers stop focus leaving a box while its text is invalid.
		/// </summary>
		public double MinX { get { return double.Parse(textBoxMinX.Text); } }
		public double MaxX { get { return double.Parse(textBoxMaxX.Text); } }
		public double MinY { get { return double.Parse(textBoxMinY.Text); } }
		public double MaxY { get { return double.Parse(textBoxMaxY.Text); } }
		public double MinZ { get { return double.Parse(textBoxMinZ.Text); } }
		public double MaxZ { get { return double.Parse(textBoxMaxZ.Text); } }
		public int XNodes { get { return int.Parse(textBoxXNodes.Text); } }
		public int YNodes { get { return int.Parse(textBoxYNodes.Text); } }
		public int ZNodes { get { return int.Parse(textBoxZNodes.Text); } }

		#endregion

		#region PlumeView methods

		/// <summary>
		/// Ends with the bar at progressPercent, except that 0 ends at 1: for 50 the value goes 50,
		/// 49, 50, and for 0 it goes 0, 1. Values outside the bar's 0 to 1000 range throw.
		/// </summary>
		public void UpdateProgress(int progressPercent, string msg)
		{
			toolStripProgressBar.Value = progressPercent;
			if (progressPercent > 0)
			{
				toolStripProgressBar.Value -= 1;
			}
			toolStripProgressBar.Value += 1;
			toolStripStatusLabelProgressText.Text = msg;
		}

		public void UpdateProgressSlow(int progressPercent)
		{
			toolStripProgressBar.Value = progressPercent;
		}

		public void UpdateMinMaxLabels(double minX, double maxX, double minY, double maxY)
		{
			// Ranges are rounded to one decimal for both box and label, so 123.456 shows as 123.5.
			textBoxMinX.Text = Math.Round(minX, 1).ToString();
			labelMinX.Text = string.Format(Properties.Resources.MinX, Math.Round(minX, 1).ToString());

			textBoxMinY.Text = Math.Round(minY, 1).ToString();
			labelMinY.Text = string.Format(Properties.Resources.MinY, Math.Round(minY, 1).ToString());

			textBoxMaxX.Text = Math.Round(maxX, 1).ToString();
			labelMaxX.Text = string.Format(Properties.Resources.MaxX, Math.Round(maxX, 1).ToString());

			textBoxMaxY.Text = Math.Round(maxY, 1).ToString();
			labelMaxY.Text = string.Format(Properties.Resources.MaxY, Math.Round(maxY, 1).ToString());
		}

		/// <summary>
		/// The bar must be hidden before UpdateOKButtonStatus runs, because that method keeps OK
		/// disabled while the bar is visible.
		/// </summary>
		public void EnableXYControls(bool enableOKHideProgress = true)
		{
			if (enableOKHideProgress)
			{
				toolStripProgressBar.Visible = false;
			}
			UpdateOKButtonStatus();
			comboBoxX.Enabled = true;
			comboBoxY.Enabled = true;
		}

		public void DeselectXYCombo()
		{
			// Clearing the selection fires ComboBoxXY_SelectedIndexChanged, which does nothing
			// while either picker is empty.
			comboBoxX.SelectedIndex = -1;
			comboBoxY.SelectedIndex = -1;
		}

		public void EnableControls()
		{
			SetControlsEnabledValue(true);
		}

		public void ConfirmAndCloseForm(bool nonZeroResult)
		{
			if (nonZeroResult)
			{
				Messaging.ShowInformationMessage(Properties.Resources.MsgSuccess);
				// Setting a result other than None closes the modal dialog.
				DialogResult = System.Windows.Forms.DialogResult.OK;
			}
			else
			{
				Messaging.ShowInformationMessage(Properties.Resources.EmptyPlumeCreated);
				// For an empty result the dialog stays open with its controls unlocked so the user
				// can change the inputs and run again.
				EnableControls();
			}
		}

		#endregion

		#region Form bound methods

		protected override void OnLoad(System.EventArgs e)
		{
			try
			{
				_presenter = new PlumeGeneratorViewPresenter();
				_presenter.View = this;
				_presenter.OnViewReady();
				if (_presenter.QueryIsValid)
				{
					InitializeControls();
					LoadSettings(_presenter.GetSettings());
				}
				else
				{
					// The form is still loading, so it is made fully transparent here and closed
					// from the Shown handler.
					if (Messaging.ShowYesNoMessage(Resources.InvalidQueryMessage, false) == DialogResult.Yes)
					{
						m_launchQueryBuilder = true;
					}
					Opacity = 0;
				}
				base.OnLoad(e);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		#endregion	

		#region Control methods

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			try
			{
				string plumeFile = _presenter.GetPlumeProjectFile();
				string xmlFile = plumeFile + ".xml";
				// The matching .xml file is deleted along with the plume file only if the user
				// agrees; only a No answer stops the run.
				if (File.Exists(plumeFile))
				{
					DialogResult result = Messaging.ShowYesNoMessage(string.Format(Resources.MsgOverwriteFile, Path.GetFileName(plumeFile)), false);
					if (result == DialogResult.Yes)
					{
						File.Delete(plumeFile);
						File.Delete(xmlFile);
					}
					else if (result == DialogResult.No)
					{
						return;
					}
				}

				_presenter.SaveSettings();
				SetControlsEnabledValue(false);
				toolStripProgressBar.Visible = true;
				_presenter.ProcessData(plumeFile);
				// Keeps the dialog open while processing continues; ConfirmAndCloseForm sets the
				// OK result later.
				DialogResult = DialogResult.None;
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				Messaging.ShowErrorMessage("Error creating plume data storage file (.nc file).");
			}
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			try
			{
				// Cancel carries DialogResult.Cancel, which is applied before this handler runs;
				// resetting it to None when CancelBackgroundWorkers returns true keeps the form
				// open, otherwise the dialog closes.
				if (_presenter.CancelBackgroundWorkers())
				{
					DialogResult = DialogResult.None;
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ButtonHelp_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				CoreServices.Help.ShowHelpTopic(this, "modules_3d_interpolation.htm");
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private void ButtonSettings_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				// An enabled OK button stands in for a complete grid here, so the settings dialog
				// opens only when OK would be allowed.
				if (!buttonOK.Enabled)
				{
					Messaging.ShowInformationMessage(Resources.SpecifyGridBeforeSettings);
					return;
				}
				_presenter.ShowSettingsDialog();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private void ComboBoxDataSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				//clean up spaces
				textBoxPlumeName.Text = ((ComboBox)sender).Text.Replace(' ', '_');
				UpdateOKButtonStatus();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ComboBoxDateField_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Choosing the placeholder entry makes the plume static and disables granularity;
				// any real date column makes it transient.
				if (((ComboBox)sender).SelectedIndex == 0)
				{
					comboBoxDateGranularity.Enabled = false;
					labelPlumeType.Text = Resources.PlumeTypeStatic;
				}
				else
				{
					comboBoxDateGranularity.Enabled = true;
					labelPlumeType.Text = Resources.PlumeTypeTransient;
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ComboBoxXY_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// The refresh starts only when both pickers have a column and
				// CancelBackgroundWorkers returns false; EnableXYControls is what unlocks these
				// controls and hides the bar again.
				if (!string.IsNullOrEmpty(comboBoxX.Text) &&
					!string.IsNullOrEmpty(comboBoxY.Text) &&
					!_presenter.CancelBackgroundWorkers())
				{
					toolStripProgressBar.Visible = true;
					buttonOK.Enabled = false;
					comboBoxX.Enabled = false;
					comboBoxY.Enabled = false;
					_presenter.UpdateXYMinMax();
				}

			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ComboBoxZ_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				double min, max;
				// Z ranges are computed synchronously and shown with two decimals, unlike X and Y,
				// which use one.
				_presenter.UpdateZMinMax(out min, out max);
				textBoxMinZ.Text = Math.Round(min, 2).ToString();
				labelMinZ.Text = string.Format(Properties.Resources.MinZ, Math.Round(min, 2).ToString());

				textBoxMaxZ.Text = Math.Round(max, 2).ToString();
				labelMaxZ.Text = string.Format(Properties.Resources.MaxZ, Math.Round(max, 2).ToString());
				UpdateOKButtonStatus();
				Cursor = Cursors.Default;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void TextBox_ValidatingDouble(object sender, CancelEventArgs e)
		{
			ResetStatusLabel();
			try
			{
				// Only parsing is checked, so any number in the current culture passes, including
				// negatives.
				double d = double.Parse(((TextBox)sender).Text);
			}
			catch (Exception)
			{
				toolStripStatusLabel.ForeColor = Color.Red;
				toolStripStatusLabel.Text = Resources.WarningNumeric;
				e.Cancel = true;
			}
		}

		private void TextBox_ValidatingInteger(object sender, CancelEventArgs e)
		{
			ResetStatusLabel();

			try
			{
				int d = int.Parse(((TextBox)sender).Text);
				// Node counts feed the OK check, so a valid edit here can turn OK on.
				UpdateOKButtonStatus();
			}
			catch (Exception)
			{
				toolStripStatusLabel.ForeColor = Color.Red;
				toolStripStatusLabel.Text = Resources.WarningInteger;
				e.Cancel = true;
			}
		}

		private void LoadSettings(PlumeSettings settings)
		{
			if (settings == null)
			{
				return;
			}

			textBoxProjectName.Text = settings.ProjectName;
			// FindString returns -1 when the saved column is absent, which leaves that picker with
			// no selection.
			comboBoxX.SelectedIndex = comboBoxX.FindString(settings.XColumnAlias);
			textBoxXNodes.Text = settings.XNodes.ToString();
			comboBoxY.SelectedIndex = comboBoxY.FindString(settings.YColumnAlias);
			textBoxYNodes.Text = settings.YNodes.ToString();
			comboBoxZ.SelectedIndex = comboBoxZ.FindString(settings.ZColumnAlias);
			textBoxZNodes.Text = settings.ZNodes.ToString();
			comboBoxDataSource.SelectedIndex = comboBoxDataSource.FindString(settings.ValueColumnAlias);
			textBoxPlumeName.Text = settings.PlumeName;
			// Selecting the date field fires its change handler, which sets
			// comboBoxDateGranularity.Enabled, so this must come before the Enabled check below.
			comboBoxDateField.SelectedIndex = comboBoxDateField.FindString(settings.DateColumnAlias);
			if (comboBoxDateGranularity.Enabled)
			{
				string dateGranularityValue = Properties.Resources.Day;
				// Saved granularity maps 1 to Month, 2 to Year and any other value to Day,
				// matching the order of the list built in InitializeControls.
				if (settings.DateGranularity == 1)
				{
					dateGranularityValue = Properties.Resources.Month;
				}
				else if (settings.DateGranularity == 2)
				{
					dateGranularityValue = Properties.Resources.Year;
				}
				comboBoxDateGranularity.SelectedIndex = comboBoxDateGranularity.FindString(dateGranularityValue);
			}
		}

		private void ResetStatusLabel()
		{
			toolStripStatusLabel.ForeColor = Color.Black;
			toolStripStatusLabel.Text = "";
		}

		/// <summary>
		/// Update OK button status based on data avaialability
		/// </summary>
		private void UpdateOKButtonStatus()
		{
			//Assume invalid settings and then set OK button status accordingly
			buttonOK.Enabled = false;

			// Checks stop at the first empty field and move focus there; OK is turned on only when
			// all pass and no progress bar is showing.
			if (string.IsNullOrEmpty(textBoxPlumeName.Text))
			{
				labelPlumeName.Focus();
				return;
			}
			if (string.IsNullOrEmpty(textBoxXNodes.Text))
			{
				textBoxXNodes.Focus();
				return;
			}
			if (string.IsNullOrEmpty(textBoxYNodes.Text))
			{
				textBoxYNodes.Focus();
				return;
			}
			if (string.IsNullOrEmpty(textBoxZNodes.Text))
			{
				textBoxZNodes.Focus();
				return;
			}

			if (!toolStripProgressBar.Visible)
			{
				buttonOK.Enabled = true;
			}
		}

		private void SetControlsEnabledValue(bool enableControls)
		{
			// Enabling sets OK directly, without the checks in UpdateOKButtonStatus.
			buttonOK.Enabled = enableControls;
			buttonSettings.Enabled = enableControls;
			comboBoxDataSource.Enabled = enableControls;
			comboBoxDateField.Enabled = enableControls;
			comboBoxDateGranularity.Enabled = enableControls;
			comboBoxX.Enabled = enableControls;
			comboBoxY.Enabled = enableControls;
			comboBoxZ.Enabled = enableControls;
			textBoxMaxX.Enabled = enableControls;
			textBoxMaxY.Enabled = enableControls;
			textBoxMaxZ.Enabled = enableControls;
			textBoxMinX.Enabled = enableControls;
			textBoxMinY.Enabled = enableControls;
			textBoxMinZ.Enabled = enableControls;
			textBoxPlumeName.Enabled = enableControls;
			textBoxProjectName.Enabled = enableControls;
			textBoxXNodes.Enabled = enableControls;
			textBoxYNodes.Enabled = enableControls;
			textBoxZNodes.Enabled = enableControls;
			checkBoxInterpolateLogValues.Enabled = enableControls;
		}

		private void PlumeGeneratorView_Shown(object sender, EventArgs e)
		{
			try
			{
				// Closes a form that OnLoad found to have an invalid query; the caller can then
				// read LaunchQueryBuilder.
				if (_presenter != null && !_presenter.QueryIsValid)
				{
					Close();
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}
		#endregion

		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_presenter != null)
				{
					// The presenter is disposed along with the designer components when the form
					// is disposed.
					_presenter.Dispose();
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}

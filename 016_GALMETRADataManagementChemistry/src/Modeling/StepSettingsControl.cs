/*
 * Binds one simulation step to a panel of checkboxes, a description box, a save-id entry and a
 * solution list. The constructor copies the step's state into the controls and only then sets
 * m_loaded; after that, each component checkbox handler flips the matching Enabled flag on the
 * step and calls the listener's Update. The save and use handlers write the checkbox state
 * straight to the step and enable or disable the entry or list that depends on it. Changing the
 * save id asks the listener which step already uses that id and shows or hides a warning. Every
 * handler hands any exception to the shared error logger.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Modeling;

namespace GALMETRA.DataManagement.Chemistry.Modeling
{
    /// <summary>
    /// This user control is used to display and define the settings of a simulation step. Among
    /// those settings are the initival chemical conditions, the forward modelling and
    /// the id of the simulation (if applicable).
    /// There are several checkboxes displayed in the control. They are divided into three groups:
    /// The initial conditions, forward modelling and storing and using solutions
    /// </summary>
	public partial class StepSettingsControl : UserControl
	{
		private SimulationStep m_step;
		private IStepListener m_listener;
		/// <summary>
		/// Stays false while the constructor fills the controls, so the CheckedChanged events
		/// raised by assigning Checked there do not flip the step's flags a second time.
		/// </summary>
		private bool m_loaded;

		/// <summary>
		/// Initializes a new instance of the StepSettingsControl class with a simulation step and
		/// a listener for this step. This instance uses the step settings to initilize the control
		/// </summary>
		/// <param name="step">The step for which the settings have to be displayed</param>
		/// <param name="stepListener">An object that can listen for changes in the step</param>
		public StepSettingsControl(SimulationStep step, IStepListener stepListener)
		{
			InitializeComponent();
			m_step = step;
			m_listener = stepListener;
			textBoxDescription.Text = step.Description;
			checkBoxPhases.Checked = step.EquilibriumPhases.Enabled;
			checkBoxExchange.Checked = step.ExchangeAssemblage.Enabled;
			checkBoxGas.Checked = step.GasAssemblage.Enabled;
			checkBoxSurface.Checked = step.SurfaceAssemblage.Enabled;
			checkBoxMix.Checked = step.Mix.Enabled;
			checkBoxReaction.Checked = step.Reaction.Enabled;
			checkBoxTemperature.Checked = step.ReactionTemperature.Enabled;
			checkBoxPressure.Checked = step.ReactionPressure.Enabled;
			checkBoxSave.Checked = step.SaveSolution;
			entrySave.Value = step.SaveSolutionAs;
			checkBoxUse.Checked = step.UseSolution;
			// Assigning SelectedItem raises SelectedIndexChanged, which writes the same id back to
			// the step; if no reference matches SolutionToUse, nothing is selected.
			foreach (SolutionReference item in step.GetSolutionReferences())
			{
				comboBoxSolutions.Items.Add(item);
				if (item.Id == step.SolutionToUse) comboBoxSolutions.SelectedItem = item;
			}
			// Runs once the save id is in the entry, so a clash that already exists is shown as
			// soon as the control opens.
			ValidateSaveId();
			m_loaded = true;
		}

		private void ValidateSaveId()
		{
			// The listener returns the step already using this id, or null; the out flag picks
			// which of the two warning texts is shown.
			SimulationStep saveStep = m_listener.WhoIsUsingId(m_step, m_step.SaveSolutionAs,
				out bool sameStep);
			if (saveStep != null)
			{
				if (sameStep) labelIdWarning.Text = string.Format("Step {0} defines a solution with this id.", saveStep.Id);
				else labelIdWarning.Text = string.Format("Step {0} saves a solution with this id.", saveStep.Id);
				labelIdWarning.Visible = true;
			}
			else labelIdWarning.Visible = false;
		}

		private void TextBoxDescription_Validated(object sender, EventArgs e)
		{
			try
			{
				m_step.Description = textBoxDescription.Text;
			}
			catch (Exception ex)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void CheckBoxPhases_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (!m_loaded) return;
				// Toggles the flag instead of copying Checked, so it depends on the checkbox and
				// the step flag agreeing, which the constructor sets up before m_loaded is true.
				m_step.EquilibriumPhases.Enabled = !m_step.EquilibriumPhases.Enabled;
				m_listener.Update();
			}
			catch (Exception ex)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void CheckBoxExchange_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (!m_loaded) return;
				m_step.ExchangeAssemblage.Enabled = !m_step.ExchangeAssemblage.Enabled;
				m_listener.Update();
			}
			catch (Exception ex)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void CheckBoxGas_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (!m_loaded) return;
				m_step.GasAssemblage.Enabled = !m_step.GasAssemblage.Enabled;
				m_listener.Update();
			}
			catch (Exception ex)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void CheckBoxSurface_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (!m_loaded) return;
				m_step.SurfaceAssemblage.Enabled = !m_step.SurfaceAssemblage.Enabled;
				m_listener.Update();
			}
			catch (Exception ex)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void CheckBoxMix_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// These UI steps run before the load guard, so a step loaded with Mix on opens
				// with Use disabled and the mix note visible. Unchecking Use raises that box's own
				// handler, which clears UseSolution on the step.
				checkBoxUse.Enabled = !checkBoxMix.Checked;
				labelMix.Visible = checkBoxMix.Checked;
				if (!checkBoxUse.Enabled) checkBoxUse.Checked = false;
				if (!m_loaded) return;
				m_step.Mix.Enabled = !m_step.Mix.Enabled;
				m_listener.Update();
			}
			catch (Exception ex)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void CheckBoxReaction_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (!m_loaded) return;
				m_step.Reaction.Enabled = !m_step.Reaction.Enabled;
				m_listener.Update();
			}
			catch (Exception ex)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void CheckBoxTemperature_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (!m_loaded) return;
				m_step.ReactionTemperature.Enabled = !m_step.ReactionTemperature.Enabled;
				m_listener.Update();
			}
			catch (Exception ex)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void CheckBoxPressure_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (!m_loaded) return;
				m_step.ReactionPressure.Enabled = !m_step.ReactionPressure.Enabled;
				m_listener.Update();
			}
			catch (Exception ex)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void CheckBoxSave_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// There is no load guard here: during loading this writes back the value just
				// read, and the entry's Enabled state must be set at that time too.
				m_step.SaveSolution = checkBoxSave.Checked;
				entrySave.Enabled = checkBoxSave.Checked;
			}
			catch (Exception ex)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void EntrySave_Validated(object sender, EventArgs e)
		{
			try
			{
				// Validated fires only after focus leaves the entry and validation passes; the
				// designer limits the entry to integers from 0 to 5000.
				m_step.SaveSolutionAs = entrySave.ValueAsInt;
				ValidateSaveId();
			}
			catch (Exception ex)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void CheckBoxUse_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// As with Save, this runs during loading too, so the list's enabled state matches
				// the step when the control opens.
				m_step.UseSolution = checkBoxUse.Checked;
				comboBoxSolutions.Enabled = checkBoxUse.Checked;
			}
			catch (Exception ex)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void ComboBoxSolutions_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				m_step.SolutionToUse = (comboBoxSolutions.SelectedItem as SolutionReference).Id;
			}
			catch (Exception ex)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
			}
		}
	}
}

/*
 * Provides the Ludwig–Langelier settings panel, where the user fills exactly two plot parameters:
 * a cation sum and an anion sum. Each button opens a parameter picker limited to one ion group.
 * The chosen ions replace the matching entry in the inherited Parameters list, become its joined
 * label, and are passed to the base class to update the axis bound to that entry. The ion-balance
 * radio buttons start from the source plot's settings. AfterParametersUpdated writes the choice
 * back and serializes it into the plot.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.PlotModule.Plots;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    public partial class LudwigLangelierParameterControl : ParameterControl
    {
        #region Fields

        /// <summary>
        /// Plot whose settings feed the radio buttons and receive the balance choice; it may be
        /// null, which AfterParametersUpdated tolerates.
        /// </summary>
        private LudwigLangelier m_sourcePlot;

        #endregion

        #region Properties

        public override System.ComponentModel.BindingList<PlotParameter> Parameters
        {
            get
            {
                return base.Parameters;
            }

            // Entry 0 is treated as the cation slot and entry 1 as the anion slot, matching the
            // indexes used by the two button handlers.
            set
            {
                base.Parameters = value;

                // A null or empty list blanks both text boxes instead of leaving text from an
                // earlier list on screen.
                if (Parameters == null || Parameters.Count == 0)
                {
                    textBoxCation.Text = string.Empty;
                    textBoxAnion.Text = string.Empty;
                }
                else
                {
                    textBoxCation.Text = Parameters[0].Parameter;
                    textBoxAnion.Text = Parameters[1].Parameter;
                }
            }
        }

        #endregion Properties

        #region Constructor

        public LudwigLangelierParameterControl(LudwigLangelier plot)
        {
            this.InitializeComponent();

            // Without a plot or its settings, the designer default applies, so "force balance"
            // stays checked.
            if (plot != null && plot.PlotSettings != null)
            {
                radioButtonForceBalance.Checked = plot.PlotSettings.ForceIonBalance;
                radioButtonNoBalance.Checked = !plot.PlotSettings.ForceIonBalance;
            }

            m_sourcePlot = plot;
        }

        #endregion Constructor

        #region Functions

        /// <summary>
        /// Lets the user pick cations and stores them as the first plot parameter.
        /// </summary>
        private void ButtonCation_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult result = DialogResult.None;
                List<IParameter> parameters = null;
                using (ParameterPickerForm dialog = new ParameterPickerForm())
                {
                    dialog.ShowStationParameters = false;
                    dialog.ShowSampleParameters = false;
                    dialog.UseCustomGroups = true;
                    dialog.CustomSelection = ParameterGroupType.Cations;
                    // The result and the selection are both read before the using block disposes
                    // the dialog.
                    result = dialog.ShowDialog();
                    parameters = dialog.GetSelectedParameters();
                }

                // Cancelling, or confirming with nothing selected, returns early and leaves the
                // previous cation selection untouched.
                if (result != DialogResult.OK)
                {
                    return;
                }

                if (parameters == null || parameters.Count == 0)
                {
                    return;
                }

                PlotParameter parameterItem = this.Parameters[0];
                // The new selection replaces the old one rather than adding to it.
                parameterItem.Parameters.Clear();

                string parameterText = string.Empty;
                // Builds a "+"-joined label in selection order; for example, picking Ca and Mg
                // gives "Ca+Mg", and the entry holds both parameters.
                foreach (IParameter item in parameters)
                {
                    if (string.IsNullOrWhiteSpace(parameterText))
                    {
                        parameterText = item.Name;
                    }
                    else
                    {
                        parameterText += "+" + item.Name;
                    }

                    parameterItem.Parameters.Add(item);
                }

                this.textBoxCation.Text = parameterText;

                // Label and Parameter both get the joined text, so the setter shows it again when
                // the list is reassigned, and the auto-label fallback in the base class finds it.
                parameterItem.Label = parameterText;
                parameterItem.Parameter = parameterText;

                // Retitles the bound axis only if its title is automatic, then applies the
                // parameter's settings to that axis.
                UpdateParameterAxis(parameterItem, parameterText);
            }
            catch (Exception ex)
            {
                // Any failure, including in the picker, is logged and shown to the user; the
                // handler does not rethrow.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Same flow as the cation handler, but limited to the anion group and writing to the
        /// second plot parameter and the anion box.
        /// </summary>
        private void ButtonAnion_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult result = DialogResult.None;
                List<IParameter> parameters = null;
                using (ParameterPickerForm dialog = new ParameterPickerForm())
                {
                    dialog.ShowStationParameters = false;
                    dialog.ShowSampleParameters = false;
                    dialog.UseCustomGroups = true;
                    dialog.CustomSelection = ParameterGroupType.Anions;
                    result = dialog.ShowDialog();
                    parameters = dialog.GetSelectedParameters();
                }

                if (result != DialogResult.OK)
                {
                    return;
                }

                if (parameters == null || parameters.Count == 0)
                {
                    return;
                }

                // Index 1 is the anion slot shown by the Parameters setter.
                PlotParameter parameterItem = this.Parameters[1];
                parameterItem.Parameters.Clear();

                string parameterText = string.Empty;
                foreach (IParameter item in parameters)
                {
                    if (string.IsNullOrWhiteSpace(parameterText))
                    {
                        parameterText = item.Name;
                    }
                    else
                    {
                        parameterText += "+" + item.Name;
                    }

                    parameterItem.Parameters.Add(item);
                }

                this.textBoxAnion.Text = parameterText;

                parameterItem.Label = parameterText;
                parameterItem.Parameter = parameterText;

                UpdateParameterAxis(parameterItem, parameterText);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Stores the balance choice on the plot. The flag has to be set before Serialize, or
        /// CustomSettings would keep the old value.
        /// </summary>
        public override void AfterParametersUpdated()
        {
            if (m_sourcePlot?.PlotSettings == null)
            {
                return;
            }

            m_sourcePlot.PlotSettings.ForceIonBalance = this.radioButtonForceBalance.Checked;
            m_sourcePlot.CustomSettings = m_sourcePlot.PlotSettings.Serialize();
        }

        #endregion Functions
    }
}

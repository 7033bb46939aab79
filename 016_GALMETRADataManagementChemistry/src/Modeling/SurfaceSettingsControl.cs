/*
 * Binds one SurfaceAssemblage to an editing form. Load copies the description, id range,
 * equilibration choice, surface list and diffusion settings into the controls, and each control's
 * handler writes its own value straight back to that object. Numeric entries commit on Validated,
 * so their values reach the model only when focus leaves the field; text, check, radio and combo
 * changes apply at once. Every handler catches any exception and reports it through Messaging
 * instead of letting it escape the event.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Modeling;

namespace GALMETRA.DataManagement.Chemistry.Modeling
{
  public partial class SurfaceSettingsControl : UserControl
  {
    SurfaceAssemblage m_surfaceAssemblage;
    ThermodynamicDatabase m_database;

    public SurfaceSettingsControl(SurfaceAssemblage surfaceAssemblage, ThermodynamicDatabase database)
    {
      InitializeComponent();
      m_surfaceAssemblage = surfaceAssemblage;
      m_database = database;
    }

    /// <summary>
    /// Setting the controls here raises their changed events, which write the same values back to
    /// the assemblage; Validated handlers are not raised by these assignments.
    /// </summary>
    private void SurfaceSettingsControl_Load(object sender, EventArgs e)
    {
      try
      {
        this.textBoxDescription.Text = m_surfaceAssemblage.Description;

        this.entryFrom.Value = m_surfaceAssemblage.StartId;
        this.entryTo.Value = m_surfaceAssemblage.EndId;

        this.entryEquilibrateSolution.Value = m_surfaceAssemblage.EquilibrationSolutionId;
        // The two radio buttons share a panel, so they exclude each other; the implicit choice
        // also enables the solution entry.
        this.radioButtonImplicit.Checked = m_surfaceAssemblage.EquilibrateWithSolution;
        this.radioButtonExplicit.Checked = !m_surfaceAssemblage.EquilibrateWithSolution;
        this.entryEquilibrateSolution.Enabled = m_surfaceAssemblage.EquilibrateWithSolution;

        // The grid edits the Surfaces list through this BindingSource, so the add and delete
        // buttons work on that same list.
        this.ultraGrid.DataSource = new BindingSource() { DataSource = m_surfaceAssemblage.Surfaces };

        // The enum value is used as the list index, so it must match the item order None, No
        // electrical double layer, Include; an out-of-range value throws and is reported by the
        // catch.
        this.comboBoxDiffusion.SelectedIndex = (int)m_surfaceAssemblage.DiffusionMode;
        this.entryThickness.Value = m_surfaceAssemblage.LayerThickness;
        this.checkBoxCounterIons.Checked = m_surfaceAssemblage.OnlyCounterIons;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void TextBoxDescription_TextChanged(object sender, EventArgs e)
    {
      try
      {
        m_surfaceAssemblage.Description = textBoxDescription.Text;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void EntryFrom_Validated(object sender, EventArgs e)
    {
      try
      {
        m_surfaceAssemblage.StartId = this.entryFrom.ValueAsInt;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void EntryTo_Validated(object sender, EventArgs e)
    {
      try
      {
        m_surfaceAssemblage.EndId = this.entryTo.ValueAsInt;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Raised on both check and uncheck, so choosing Explicit also runs this and stores false.
    /// </summary>
    private void RadioButtonImplicit_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        m_surfaceAssemblage.EquilibrateWithSolution = radioButtonImplicit.Checked;
        this.entryEquilibrateSolution.Enabled = radioButtonImplicit.Checked;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void EntryEquilibrateSolution_Validated(object sender, EventArgs e)
    {
      try
      {
        m_surfaceAssemblage.EquilibrationSolutionId = this.entryEquilibrateSolution.ValueAsInt;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }
    
    private void ButtonAdd_Click(object sender, EventArgs e)
    {
      try
      {
        // Only the first surface is checked: with Surfaces = [{SiteName = " "}], nothing is added
        // until that site is named.
        if (m_surfaceAssemblage.Surfaces.Count > 0 && String.IsNullOrWhiteSpace(m_surfaceAssemblage.Surfaces[0].SiteName))
          return;

        m_surfaceAssemblage.Surfaces.Add(new Surface());
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonDelete_Click(object sender, EventArgs e)
    {
      try
      {
        // Passing false deletes the selected grid rows without a confirmation prompt.
        this.ultraGrid.DeleteSelectedRows(false);
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ComboBoxDiffusion_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        m_surfaceAssemblage.DiffusionMode = (LayerDiffusion)comboBoxDiffusion.SelectedIndex;
        // Thickness and counter-ion settings apply only when diffuse-layer calculation is chosen,
        // so both are disabled for the other two modes.
        this.entryThickness.Enabled = (m_surfaceAssemblage.DiffusionMode == LayerDiffusion.Include);
        this.checkBoxCounterIons.Enabled = (m_surfaceAssemblage.DiffusionMode == LayerDiffusion.Include);
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void EntryThickness_Validated(object sender, EventArgs e)
    {
      try
      {
        m_surfaceAssemblage.LayerThickness = this.entryThickness.ValueAsDouble;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void CheckBoxCounterIons_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        m_surfaceAssemblage.OnlyCounterIons = this.checkBoxCounterIons.Checked;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }
    }
}

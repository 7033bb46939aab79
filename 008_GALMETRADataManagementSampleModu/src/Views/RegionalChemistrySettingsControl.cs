using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.SampleModule.Views
{
    /// <summary>
    /// Project settings page of the regional chemistry: the study area and the coefficients of the
    /// isotope and geothermal functions, stored through the sample service.
    /// </summary>
    public class RegionalChemistrySettingsControl : SettingsControl
    {
        private readonly PropertyGrid m_grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, PropertySort = PropertySort.NoSort };
        private RegionalChemistrySettings m_settings;

        /// <summary>
        /// Raised after changed settings are saved, as the calculated values depend on them.
        /// </summary>
        public event EventHandler FunctionSettingsModified;

        public RegionalChemistrySettingsControl()
        {
            Text = "Regional chemistry";
            Controls.Add(m_grid);
            m_settings = ChemicalServices.Samples.GetRegionalSettings() ?? new RegionalChemistrySettings();
            m_grid.SelectedObject = m_settings;
        }

        public override string Key => Constants.ProjectSettings.RegionalChemistrySettings;

        public override void ResetToDefault()
        {
            m_settings = new RegionalChemistrySettings();
            m_grid.SelectedObject = m_settings;
        }

        public override bool SaveChanges()
        {
            if (m_settings.Serialize() == (ChemicalServices.Samples.GetRegionalSettings() ?? new RegionalChemistrySettings()).Serialize())
            {
                return true;
            }
            ChemicalServices.Samples.SaveRegionalSettings(m_settings);
            FunctionSettingsModified?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}

/*
 * Shows the project's cross-section viewer settings in four PropertyGrids and persists them
 * through CrossSectionViewerService. The Load handler fetches one ViewerSettings object and binds
 * the axis and legend wrappers, plus the Topology object, to the grids; grid edits then change
 * that object directly. SaveChanges and the apply button both hand it to SaveViewerSettings, and
 * ResetToDefault swaps in a fresh instance.
 */
using System;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views.ProjectSettings
{
    public partial class ProjectCrossSectionSettingsControl : GALMETRA.DataManagement.Core.Controls.UserControls.SettingsControl
    {
        public override string Key => "CrossSectionSettings";

        public override string Text { get; set; } = Properties.Resources.CrossSectionViewerTitle;

        private Services.ViewerSettings m_settings;
        /// <summary>
        /// Set only after every grid is bound without error, so it marks m_settings as usable.
        /// </summary>
        private bool m_loaded;

        public ProjectCrossSectionSettingsControl()
        {
            InitializeComponent();
        }

        public override bool SaveChanges()
        {
            // Loading not completed successfully
            if (!m_loaded)
                return true;

            // Reached only after a successful load; the method reports success in both branches.
            Services.CrossSectionViewerService.Instance.SaveViewerSettings(m_settings);
            return true;
        }

        public override void ResetToDefault()
        {
            // The grids are rebound to wrappers over the new settings object, so later edits
            // reach this new instance.
            m_settings = new Services.ViewerSettings();
            gridVerticalAxis.SelectedObject = new ZAxisWrapper(m_settings.VerticalAxis);
            gridHorizontalAxis.SelectedObject = new XAxisWrapper(m_settings.HorizontalAxis);
            gridTopology.SelectedObject = m_settings.Topology;
            gridLegend.SelectedObject = new LegendWrapper(m_settings.Legend);
            base.ResetToDefault();
        }





        private void ProjectCrossSectionSettingsControl_Load(object sender, EventArgs e)
        {
            try
            {
                m_settings = Services.CrossSectionViewerService.Instance.GetViewerSettings(false);

                gridVerticalAxis.SelectedObject = new ZAxisWrapper(m_settings.VerticalAxis);
                gridHorizontalAxis.SelectedObject = new XAxisWrapper(m_settings.HorizontalAxis);
                gridTopology.SelectedObject = m_settings.Topology;
                gridLegend.SelectedObject = new LegendWrapper(m_settings.Legend);

                // Left false when any step above throws, which makes SaveChanges skip saving.
                m_loaded = true;
            }
            catch (Exception ex)
            {
                // The exception is logged and shown rather than rethrown, so the control stays
                // open with whatever grids were already bound.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Copies the fonts held by the legend grid's current wrapper into the settings
                // before saving, whether Load or ResetToDefault bound that wrapper.
                m_settings.Legend.TitleFont = (gridLegend.SelectedObject as LegendWrapper).TitleFont.BaseFont;
                m_settings.Legend.ItemFont = (gridLegend.SelectedObject as LegendWrapper).ItemFont.BaseFont;
                Services.CrossSectionViewerService.Instance.SaveViewerSettings(m_settings);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

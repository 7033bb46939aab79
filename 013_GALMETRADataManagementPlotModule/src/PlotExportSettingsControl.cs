/*
 * Supplies the plot part of an export dialog, where radio buttons choose which plots to export and
 * how many go in each image. ApplySettings copies those choices into PlotExportSettings, and
 * switching the plot choice updates this control and its ExportParent.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Reporting;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule
{
    public partial class PlotExportSettingsControl : ExportSettingsControl
    {
        public override bool SingleImage => radioButtonSingle.Checked;
        public override string SingleImageName => Resources.Figure;

        public PlotExportSettingsControl()
        {
            InitializeComponent();
            Title = Resources.PlotLayout;
        }

        public override void ApplySettings(ExportSettings settings)
        {
            // Settings of any other type are left unchanged, so this control only affects plot
            // exports.
            if (!(settings is PlotExportSettings exportSettings))
                return;
            exportSettings.SinglePage = radioButtonPage.Checked;
            exportSettings.SinglePlot = radioButtonSingle.Checked;
            exportSettings.SinglePlotPerImage = radioButtonPerPlot.Checked;
        }

        /// <summary>
        /// All three plot buttons share this handler, so one switch runs it twice: once for the
        /// button losing its check and once for the one gaining it.
        /// </summary>
        private void RadioButtonPlots_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Exporting only the active plot disables the per-image choice and the parent's
                // file-type option.
                panelImages.Enabled = !radioButtonSingle.Checked;
                ExportParent.ShowFileTypeOption = !radioButtonSingle.Checked;
                ExportParent.OutputPath = string.Empty;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

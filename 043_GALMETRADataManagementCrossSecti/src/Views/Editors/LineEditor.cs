/*
 * Edits one layer line in a property grid and offers two toolbar actions that rebuild the
 * cross-section line through the viewer's source data. ShowLine must run before either button is
 * used, since both read m_data. Every property change marks the host viewer dirty and redraws it.
 * One action passes null to UpdateCrossSectionLine, and the other passes a SurfaceGrid loaded from
 * a grid file the user picks.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.CrossSectionViewer.Properties;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views.Editors
{
    using Resources = GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources;

    public partial class LineEditor : UserControl, IKeyboardListener
    {
        private ICrossSectionViewer m_host;
        private ILayerLine m_line;
        private CrossSectionViewData m_data;

        public LineEditor(ICrossSectionViewer viewer)
        {
            InitializeComponent();
            m_host = viewer;
        }

        public void ShowLine(ILayerLine line, CrossSectionViewData data)
        {
            m_line = line;
            m_data = data;

            // The grid edits the line object in place, so changes reach the viewer's data without
            // copying back.
            propertyGridLine.SelectedObject = line;
        }

        public bool HandleKeyPress()
        {
            return this.ActiveControl == propertyGridLine;
        }

        private void PropertyGridStation_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                // Marked dirty before the redraw, so the viewer knows there are unsaved changes.
                m_host.MakeDirty();
                m_host.RefreshView();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAssignWellElevation_Click(object sender, EventArgs e)
        {
            try
            {
                // Both actions ask for confirmation first; declining leaves the line unchanged.
                if (Messaging.ShowYesNoMessage(Resources.ConfirmUpdateLine, false) == DialogResult.Yes)
                {
                    m_data.SourceData.UpdateCrossSectionLine(null);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonSurface_Click(object sender, EventArgs e)
        {
            try
            {
                if (Messaging.ShowYesNoMessage(Resources.ConfirmUpdateLine, false) != DialogResult.Yes)
                    return;

                var fileDialog = new OpenFileDialog();
                // One combined entry covers .asc, .dem and .grd, followed by one entry per format.
                fileDialog.Filter = "Grid files|*.asc;*.dem;*.grd|ESRI ASCII grid (.ASC)|*.asc|Surfer GRD (binary/ASCII)(.GRD)|*.grd|USGS DEM fie (.DEM)|*.dem";

                // The dialog is disposed when the block ends, whether or not a file was chosen.
                using (var dialog = fileDialog)
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return;

                    m_data.SourceData.UpdateCrossSectionLine(new SurfaceGrid(dialog.FileName));
                }
            }
            catch (Exception ex)
            {
                // Failures, including an unreadable grid file, are logged and shown rather than
                // thrown.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

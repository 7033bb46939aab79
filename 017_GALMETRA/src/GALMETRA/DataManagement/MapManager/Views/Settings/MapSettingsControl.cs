using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.MapManager.Constants;
using GALMETRA.DataManagement.MapManager.Services;
using GALMETRA.DataManagement.Projection.Design;

namespace GALMETRA.DataManagement.MapManager.Views.Settings
{
    /// <summary>
    /// The project settings page of the maps: the projection new maps are drawn in (at first
    /// the project's coordinate system).
    /// </summary>
    public class MapSettingsControl : SettingsControl
    {
        private readonly ProjectionSelector projectionSelector = new ProjectionSelector { Dock = DockStyle.Top };

        public MapSettingsControl()
        {
            Text = Properties.Resources.Maps;
            Controls.Add(projectionSelector);
            Controls.Add(new Label { Text = "Projection of new maps:", Dock = DockStyle.Top, AutoSize = true });
            string defaultProjection = MapService.Instance.GetDefaultMapProjection();
            ICoordinateSystem current = string.IsNullOrWhiteSpace(defaultProjection)
                ? CoreServices.Projection.ProjectCoordinateSystem
                : CoreServices.Projection.GetCoordinateSystem(defaultProjection);
            projectionSelector.SetDefaults(current, true);
        }

        public override string Key => ProjectSettings.MapSettings;

        /// <summary>
        /// Keeps the chosen projection as the maps' default; false while none is chosen. The local
        /// system is no map projection: it is not kept, and new maps wait for an earth system.
        /// </summary>
        public override bool SaveChanges()
        {
            ICoordinateSystem selected = projectionSelector.SelectedCoordinateSystem;
            if (selected == null)
            {
                return false;
            }
            if (selected.CoordinateType == CoordinateType.NonEarth)
            {
                return true;
            }
            MapService.Instance.SetDefaultMapProjection(selected.GetProjectionString());
            return true;
        }
    }
}

/*
 * Plain data holder for one map's sharing options, carried as JSON by the settings control.
 * SelectedLayers starts empty so names can be added directly.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.MapManager.Views.OnlineSharing
{
    class OnlineSharingMapSettings
    {
        public string MapName { get; set; }
        public List<string> SelectedLayers { get; set; } = new List<string>();
        public bool ShowAllWaterLevels { get; set; }
        public bool ShowWaterLevelsInRange { get; set; }
        public DateTime WaterLevelsFrom { get; set; }
        public DateTime WaterLevelsTo { get; set; }

    }

}

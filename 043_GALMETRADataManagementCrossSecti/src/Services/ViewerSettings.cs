/*
 * Groups axis, topology and legend settings and converts them to and from JSON with
 * Newtonsoft.Json; any section absent from the JSON stays null until GetViewerSettings fills in
 * defaults.
 */
using Newtonsoft.Json;
using GALMETRA.DataManagement.CrossSectionViewer.Views;

namespace GALMETRA.DataManagement.CrossSectionViewer.Services
{
    public class ViewerSettings
    {
        public Axis VerticalAxis { get; set; }
        public Axis HorizontalAxis { get; set; }
        public TopologySettings Topology { get; set; }
        public LegendSettings Legend { get; set; }

        public static ViewerSettings Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<ViewerSettings>(json);
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}

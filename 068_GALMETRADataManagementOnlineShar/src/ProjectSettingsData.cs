/*
 * Settings object marked for Json.NET serialization. It carries the project name, description,
 * contact and image source, plus the image width and height.
 */
using Newtonsoft.Json;

namespace GALMETRA.DataManagement.OnlineSharing
{
    [JsonObject]
    public class ProjectSettingsData
    {
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
        public string ProjectName { get; set; }
        public string ProjectDescription { get; set; }
        public string ProjectContact { get; set; }
        public string ImageSource { get; set; }
    }
}

using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using GALMETRA.Common.Net;

namespace GALMETRA.DataManagement.OnlineSharing
{
    [JsonObject]
    public class OnlineSharingSettings
    {
        #region Properties

        [JsonProperty]
        public Dictionary<string, string> ModuleSettings { get; set; } = new Dictionary<string, string>();

        [JsonProperty]
        public Dictionary<string, DateTime> PublishLinks { get; set; } = new Dictionary<string, DateTime>();

        [JsonProperty]
        public PublishDestinationInfo DestinationInfo { get; set; } = new PublishDestinationInfo();

        [JsonProperty]
        public bool AutoLaunch { get; set; }

        [JsonProperty]
        public bool AlwaysOverwriteLocalFolder { get; set; }

        #endregion

        /// <summary>
        /// Serialize a configuration for storing in the database
        /// </summary>
        /// <returns>Output configuration for publishing</returns>
        public string Serialize()
        {
           // All public properties with their defaults are written, and Deserialize reads the same
           // shape back.
           return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Deserialize a config coming from the database into a typed class
        /// </summary>
        /// <param name="source">config data</param>
        /// <returns>typed class</returns>
        public static OnlineSharingSettings Deserialize(string source)
        {
            // Keys that are missing leave the initialiser defaults in place. An explicit JSON null
            // sets a dictionary to null, which the checks below undo. A null or empty source makes
            // settings null and the access below throws.
            var settings = JsonConvert.DeserializeObject<OnlineSharingSettings>(source);

            #region Cleanup older data
            // Data saved earlier may carry null dictionaries; these are replaced so callers can
            // enumerate without checking.
            if (settings.ModuleSettings == null)
            {
                // Convert old serialization
                settings.ModuleSettings = new Dictionary<string, string>();
            }

            if (settings.PublishLinks == null)
            {
                // Convert old serialization
                settings.PublishLinks = new Dictionary<string, DateTime>();
            }
            #endregion

            return settings;
        }
    }
}

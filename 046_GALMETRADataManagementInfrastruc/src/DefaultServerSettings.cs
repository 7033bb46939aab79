/*
 * Keeps, for each user, the chosen default data source, a default server for each data source type
 * and a history list of servers, all cached in one shared object. Every public member reads it
 * through the ServerData getter, which loads it on first use from a JSON string in UserSettings.
 * Each change then writes the whole object back through SaveSettings. When no JSON is stored yet,
 * loading starts from an empty object and copies the older DefaultSQLServer setting in as the
 * "Microsoft SQLServer" default.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Infrastructure.Library
{
    public class DefaultServerSettings
    {
        /// <summary>
        /// Null until the first read of ServerData, then shared by every static member for the life
        /// of the process.
        /// </summary>
        private static DefaultServerData m_serverData;

        private static DefaultServerData ServerData
        {
            get
            {
                if (m_serverData == null)
                {
                    LoadSettings();
                }

                return m_serverData;
            }
        }

        public static string DefaultDataSource
        {
            get
            {
                return ServerData.DefaultDataSource;
            }
            set
            {
                ServerData.DefaultDataSource = value;
                SaveSettings();
            }
        }

        public static string GetDefaultServer(string dataSourceType)
        {
            if (ServerData.DefaultServers.ContainsKey(dataSourceType))
            {
                return ServerData.DefaultServers[dataSourceType];
            }

            // An empty string also comes back when RemoveServerFromHistory has cleared this type's
            // default.
            return string.Empty;
        }

        public static void SetDefaultServer(string dataSourceType, string serverName)
        {
            if (string.IsNullOrEmpty(dataSourceType))
            {
                return;
            }

            //Local database has a prefix on the GetDataSource method, need to remove it to re-use the setting
            if (dataSourceType.Equals("Local Database"))
            {
                // Example: "(localdb)\MSSQLLocalDB" becomes "\MSSQLLocalDB" after Replace, then
                // "MSSQLLocalDB" after Trim strips the leading backslash.
                serverName = serverName.Replace("(localdb)", "").Trim('\\');
            }

            if (ServerData.DefaultServers.ContainsKey(dataSourceType))
            {
                ServerData.DefaultServers[dataSourceType] = serverName;
            }
            else
            {
                ServerData.DefaultServers.Add(dataSourceType, serverName);
            }

            SaveSettings();
        }

        public static List<string> GetServerHistory(string dataSourceType)
        {
            if (ServerData.ServerHistories.ContainsKey(dataSourceType))
            {
                // Returns the cached list itself, so a caller that changes it alters the shared
                // data without saving it.
                return ServerData.ServerHistories[dataSourceType];
            }

            return new List<string>();
        }

        public static void AddServerToHistory(string dataSourceType, string newServer)
        {
            if (ServerData.ServerHistories.ContainsKey(dataSourceType))
            {
                foreach (var server in ServerData.ServerHistories[dataSourceType])
                {
                    // Matching ignores case, so "SERVER1" is not added when "server1" is already
                    // listed.
                    if (string.Compare(server, newServer, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return;
                    }
                }

                ServerData.ServerHistories[dataSourceType].Add(newServer);
            }
            else
            {
                ServerData.ServerHistories.Add(dataSourceType, new List<string>() { newServer });
            }

            SaveSettings();
        }

        public static void RemoveServerFromHistory(string dataSourceType, string serverToRemover)
        {
            if (!ServerData.ServerHistories.ContainsKey(dataSourceType))
            {
                return;
            }

            if (ServerData.DefaultServers.ContainsKey(dataSourceType))
            {
                if (ServerData.DefaultServers[dataSourceType].Equals(serverToRemover, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The key is kept but its value is emptied, so GetDefaultServer returns ""
                    // rather than a server that is no longer listed.
                    ServerData.DefaultServers[dataSourceType] = string.Empty;
					SaveSettings();
				}
			}


			foreach (var server in ServerData.ServerHistories[dataSourceType])
            {
                if (string.Compare(server, serverToRemover, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    ServerData.ServerHistories[dataSourceType].Remove(server);
                    SaveSettings();
                    // Stops right after Remove, because going on with the foreach over the changed
                    // list would throw; only the first match is removed.
                    break;
                }
            }
        }

        #region Persist settings

        private static void SaveSettings()
        {
            // Serializes the field directly, which works because every caller has already gone
            // through ServerData or assigned m_serverData.
            var settingsJson = JsonConvert.SerializeObject(m_serverData);
            UserSettings.Default.DeafultDataSourceSettings = settingsJson;
            UserSettings.Default.Save();
        }

        private static void LoadSettings()
        {
            var settingsJson = UserSettings.Default.DeafultDataSourceSettings;
            // m_serverData is assigned before SetDefaultServer is called, so its use of ServerData
            // does not call LoadSettings again; that call also saves the new JSON.
            if (string.IsNullOrEmpty(settingsJson))
            {
                //This is to support legacy version where we only support SQLServer and stored it UserSetting.DefaultSQLServer
                m_serverData = new DefaultServerData();

                //Convert the date into new format
                SetDefaultServer("Microsoft SQLServer", UserSettings.Default.DefaultSQLServer);

                return;
            }

            m_serverData = JsonConvert.DeserializeObject<DefaultServerData>(settingsJson);
        }

        #endregion
    }

    internal class DefaultServerData
    {
        /// <summary>
        /// Newtonsoft keeps this initial value when the stored JSON lacks the property.
        /// </summary>
        public string DefaultDataSource { get; set; } = "Microsoft SQLServer";

        /// <summary>
        /// Keys compare case-sensitively, unlike the server names in the history lists.
        /// </summary>
        public Dictionary<string, string> DefaultServers = new Dictionary<string, string>();
        public Dictionary<string, List<string>> ServerHistories = new Dictionary<string, List<string>>();
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.StatisticsModule.Data;

namespace GALMETRA.DataManagement.StatisticsModule.Statistics.Manager
{
    /// <summary>
    /// Reads and writes the project's R scripts, kept as module data of the Statistics module.
    /// Every change raises ScriptsUpdated, on which the module rebuilds its project tree.
    /// </summary>
    public static class ScriptService
    {
        public static event EventHandler ScriptsUpdated;

        /// <summary>
        /// The accessor the scripts are read from; the project's database unless set otherwise.
        /// </summary>
        internal static IDatabaseAccessor DatabaseAccessor { get; set; }

        private static ScriptStore Store => new ScriptStore(DatabaseAccessor ?? DataAccess.Instance);

        public static List<IScriptItem> GetScripts()
        {
            return Store.GetAll();
        }

        public static void SaveScript(IScriptItem script)
        {
            Store.Save(script);
            ScriptsUpdated?.Invoke(null, EventArgs.Empty);
        }

        public static void DeleteScript(IScriptItem script)
        {
            Store.Delete(script.Id);
            ScriptsUpdated?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Asks for a new name; null when cancelled. A name another script has is refused.
        /// </summary>
        public static string GetNewScriptName(string currentName)
        {
            string name = InputBox.Show(Properties.Resources.StatisticsViewName, Properties.Resources.ScriptName, currentName);
            if (string.IsNullOrWhiteSpace(name) || name.Equals(currentName))
            {
                return name;
            }
            if (GetScripts().Any(s => string.Equals(s.Name, name, StringComparison.CurrentCultureIgnoreCase)))
            {
                GALMETRA.Common.Messaging.ShowErrorMessage(string.Format(Properties.Resources.ScriptNameExists, name));
                return null;
            }
            return name;
        }

        private class ScriptStore : SimpleModuleDataService<string>
        {
            public ScriptStore(IDatabaseAccessor databaseAccessor) : base(databaseAccessor, (int)ModuleId.Statistics) { }

            public List<IScriptItem> GetAll()
            {
                return GetAllModuleData().Select(r => (IScriptItem)new ScriptItem { Id = r.Id, Name = r.Name, FolderId = r.FolderId, Script = r.Data }).ToList();
            }

            public void Save(IScriptItem script)
            {
                var record = new ModuleDataRecord<string> { Id = script.Id, Name = script.Name, FolderId = script.FolderId, Data = script.Script };
                SaveModuleData(record);
                script.Id = record.Id;
            }

            public void Delete(int id)
            {
                DeleteModuleData(id);
            }
        }
    }
}

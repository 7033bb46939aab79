using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>One saved QC-report setting, persisted as JSON in the report settings store.
    /// Property names are the serialized contract.</summary>
    public sealed class QcReportSettings
    {
        /// <summary>
        /// Every store call filters by this code, which keeps QC-report rows apart from other
        /// settings in the same store.
        /// </summary>
        public const int TypeCode = 5;

        /// <summary>-1 until first saved ⇒ Save() inserts, and Id becomes the row key.</summary>
        public int Id { get; set; } = -1;
        public int? FolderId { get; set; }
        public string Name { get; set; }
        public QcSelection Selection { get; set; } = QcSelection.Current;

        /// <summary>Per-section settings (order/included/configuration).</summary>
        public List<QcSectionState> Sections { get; set; } = new List<QcSectionState>();

        /// <summary>User-defined free-text sections.</summary>
        public List<QcCustomSectionInfo> CustomSections { get; set; } = new List<QcCustomSectionInfo>();

        /// <summary>
        /// Not serialized. Parse always resets it to false.
        /// </summary>
        [JsonIgnore]
        public bool IsDirty { get; set; }

        /// <summary>A new, unsaved setting with the registry's default sections.</summary>
        public static QcReportSettings CreateNew(QcSectionRegistry registry, int? folderId = null)
            => new QcReportSettings { FolderId = folderId, Selection = QcSelection.Current, Sections = registry.CreateDefaultStates(), IsDirty = true };

        /// <summary>Widget sink for the section workspace: ordered Included list (position =
        /// order), per-row Included flag, per-id config payload. Unknown/absent ids are no-ops;
        /// rows absent from editorConfigs keep their current config.</summary>
        public void ApplyFromView(IReadOnlyList<string> orderedIncludedIds,
            IReadOnlyDictionary<string, bool> includedById, IReadOnlyDictionary<string, JObject> editorConfigs)
        {
            // ToDictionary throws if two sections share an Id.
            Dictionary<string, QcSectionState> byId = Sections.ToDictionary(s => s.Id);
            // The three inputs are applied in this order: config, then order, then Included. Ids
            // missing from a map keep their current value.
            if (editorConfigs != null)
                foreach (KeyValuePair<string, JObject> entry in editorConfigs)
                    if (byId.TryGetValue(entry.Key, out QcSectionState row))
                        row.Config = entry.Value;
            if (orderedIncludedIds != null)
                for (int i = 0; i < orderedIncludedIds.Count; i++)
                    if (byId.TryGetValue(orderedIncludedIds[i], out QcSectionState row))
                        row.Order = i;
            if (includedById != null)
                foreach (KeyValuePair<string, bool> entry in includedById)
                    if (byId.TryGetValue(entry.Key, out QcSectionState row))
                        row.Included = entry.Value;
            // Sections absent from the ordered list keep their old Order and may tie with new
            // positions. OrderBy is stable, so tied sections keep their existing relative order.
            Sections = Sections.OrderBy(s => s.Order).ToList();
            IsDirty = true;
        }

        public string ToJson() => JsonConvert.SerializeObject(this);

        public static QcReportSettings Parse(string data)
        {
            // JSON "null" yields a fresh object with Id -1.
            QcReportSettings s = JsonConvert.DeserializeObject<QcReportSettings>(data) ?? new QcReportSettings();
            // Only CustomSections is defaulted here. Sections can still be null after Parse.
            s.CustomSections ??= new List<QcCustomSectionInfo>();
            s.IsDirty = false;
            return s;
        }

        /// <summary>Parses and reconciles the sections against the registry.</summary>
        public static QcReportSettings FromJson(string data, QcSectionRegistry registry)
        {
            QcReportSettings s = Parse(data);
            // Sections are checked against the registry here. Load does not do this.
            s.Sections = registry.Reconcile(s.Sections);
            return s;
        }
    }

    public static class QcReportStore
    {
        /// <summary>Id == -1 ⇒ insert and take the new row's id by name, else update the row
        /// with that Id.</summary>
        public static bool Save(QcReportSettings s)
        {
            // An unnamed setting is not saved, and its dirty flag is left as it was.
            if (s is null || string.IsNullOrWhiteSpace(s.Name))
                return false;
            // Any Id of 0 or above is treated as an existing row.
            if (s.Id > -1)
            {
                bool ok = CoreServices.ReportSettingsService.UpdateReportSettings(s.Id, QcReportSettings.TypeCode, s.Name, s.FolderId, s.ToJson()) > 0;
                if (ok)
                    s.IsDirty = false;
                return ok;
            }
            int code = CoreServices.ReportSettingsService.InsertReportSettings(s.Name, QcReportSettings.TypeCode, s.FolderId, s.ToJson());
            // The new id is found by name within this type code. If the lookup fails, Id stays -1
            // and the next Save inserts again.
            IReportSettings saved = CoreServices.ReportSettingsService.GetReportSettingsByName(s.Name, QcReportSettings.TypeCode);
            if (saved is not null)
                s.Id = saved.Id;
            if (code > 0)
                s.IsDirty = false;
            return code > 0;
        }

        public static List<string> ExistingNames()
            => CoreServices.ReportSettingsService.GetReportSettingsByType(QcReportSettings.TypeCode)?.Select(r => r.Name).ToList() ?? new List<string>();

        /// <summary>All saved QC-report settings rows.</summary>
        public static List<IReportSettings> All()
            => CoreServices.ReportSettingsService.GetReportSettingsByType(QcReportSettings.TypeCode) ?? new List<IReportSettings>();

        /// <summary>Typed load off a stored row; sections are not reconciled here.</summary>
        public static QcReportSettings Load(IReportSettings row)
        {
            if (row is null) return null;
            QcReportSettings s = QcReportSettings.Parse(row.Data);
            // The row's Id, Name and FolderId override any values stored in the JSON.
            s.Id = row.Id; s.Name = row.Name; s.FolderId = row.FolderId;
            return s;
        }
    }
}

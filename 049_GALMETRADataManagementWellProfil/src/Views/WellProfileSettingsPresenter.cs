/*
 * Presenter for the well profile settings view. When the view is ready it scans every template
 * table and offers, for each profile layer, the tables whose fields fit that layer. The candidate
 * lists are set before the saved selections are applied to the view. A table qualifies by having
 * fields with given original names (to_, from_, diam_, depth_, date_) plus at least one string
 * field and, for water level, a visible numeric field. Saving hands the view to the settings
 * provider, and validation is delegated to the well profile service.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.WellProfiles.Services;
using GALMETRA.DataManagement.Core.WellProfiles;


namespace GALMETRA.DataManagement.WellProfileModule.Views
{
    public class WellProfileSettingsPresenter : Presenter<IWellProfileSettingsView>
    {
        private ITemplate m_template;
        private IWellProfileSettingsProvider m_settingsProvider;

        public WellProfileSettingsPresenter(ITemplate template, IWellProfileSettingsProvider dataAccess)
        {
            m_template = template;
            m_settingsProvider = dataAccess;
        }

        /// <summary>
        /// The candidate lists are filled before the saved settings are written back into the view.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();
            SetAvailableDataStructures();
            ApplySavedSettings();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }
        
        /// <summary>
        /// The flags are reassigned for every table, so no result carries over between tables, and
        /// one table can land in several lists. Example: a table with to_, from_ and diam_ and any
        /// string field qualifies for all six interval layers. A table with depth_ and date_, a
        /// visible Single or Double field other than from_ or to_, and a string field qualifies for
        /// water level.
        /// </summary>
        public void SetAvailableDataStructures()
        {
            bool containsFrom = false;
            bool containsDiam = false;
            bool containsDepth = false;
            bool containsDate = false;
            List<String> validStringFields;
            List<String> validDoubleFields;
            List<String> lithologyCandidates = new List<String>();
            List<String> hydrogeologyCandidates = new List<String>();
            List<String> drillingCandidates = new List<String>();
            List<String> casingCandidates = new List<String>();
            List<String> screenCandidates = new List<String>();
            List<String> fillingCandidates = new List<String>();
            List<String> waterLevelCandidates = new List<String>();

            foreach (GALMETRA.DataManagement.Data.Table table in m_template.Tables)
            {
                bool isInterval = table.ContainsFieldByOriginalName("to_");
                containsFrom = table.ContainsFieldByOriginalName("from_");
                containsDiam = table.ContainsFieldByOriginalName("diam_");
                containsDepth = table.ContainsFieldByOriginalName("depth_");
                containsDate = table.ContainsFieldByOriginalName("date_");
                validStringFields = GetStringFields(table);
                validDoubleFields = GetDoubleFields(table);


                // Validate lithology
                if (isInterval && containsFrom && validStringFields.Count > 0)
                {
                    lithologyCandidates.Add(table.Name);
                    fillingCandidates.Add(table.Name);
                    hydrogeologyCandidates.Add(table.Name);
                }

                // Validate construction
                if (isInterval && containsFrom && containsDiam && validStringFields.Count > 0)
                {
                    drillingCandidates.Add(table.Name);
                    casingCandidates.Add(table.Name);
                    screenCandidates.Add(table.Name);
                }

                // validate water level
                if (containsDepth && containsDate && validDoubleFields.Count > 0 && validStringFields.Count > 0)
                {
                    waterLevelCandidates.Add(table.Name);
                }
            }

            // Every list is assigned even when it is empty, replacing whatever the view held
            // before.
            View.LithologyTableCandidates = lithologyCandidates;
            View.HydrogeologyTableCandidates = hydrogeologyCandidates;
            View.DrillingTableCandidates = drillingCandidates;
            View.CasingTableCandidates = casingCandidates;
            View.ScreenTableCandidates = screenCandidates;
            View.FillingTableCandidates = fillingCandidates;
            View.WaterLevelTableCandidates = waterLevelCandidates;
        }

        public void SaveSettings()
        {
            // The view object itself is what the provider receives for saving.
            m_settingsProvider.SaveWellProfileSettings(View); ;
        }

        /// <summary>
        /// Blank or whitespace saved values are skipped, so the view keeps its current selection
        /// for them. TrueVerticalDepthMethod is the only value copied without that check.
        /// </summary>
        private void ApplySavedSettings()
        {
            IWellProfileSettings savedSettings = m_settingsProvider.GetWellProfileSettings();

            if (!string.IsNullOrWhiteSpace(savedSettings.LithologyTable))
            {
                View.LithologyTable = savedSettings.LithologyTable;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.LithologyDescription))
            {
                View.LithologyDescription = savedSettings.LithologyDescription;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.HydrogeologyTable))
            {
                View.HydrogeologyTable = savedSettings.HydrogeologyTable;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.HydrogeologyDescription))
            {
                View.HydrogeologyDescription = savedSettings.HydrogeologyDescription;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.DrillingTable))
            {
                View.DrillingTable = savedSettings.DrillingTable;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.DrillingMethod))
            {
                View.DrillingMethod = savedSettings.DrillingMethod;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.DrillingInclination))
            {
                View.DrillingInclination = savedSettings.DrillingInclination;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.DrillingAzimuth))
            {
                View.DrillingAzimuth = savedSettings.DrillingAzimuth;
            }
            View.TrueVerticalDepthMethod = savedSettings.TrueVerticalDepthMethod;
            if (!string.IsNullOrWhiteSpace(savedSettings.CasingTable))
            {
                View.CasingTable = savedSettings.CasingTable;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.CasingMaterial))
            {
                View.CasingMaterial = savedSettings.CasingMaterial;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.FillingTable))
            {
                View.FillingTable = savedSettings.FillingTable;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.FillingMaterial))
            {
                View.FillingMaterial = savedSettings.FillingMaterial;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.ScreenTable))
            {
                View.ScreenTable = savedSettings.ScreenTable;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.ScreenType))
            {
                View.ScreenType = savedSettings.ScreenType;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.WaterLevelTable))
            {
                View.WaterLevelTable = savedSettings.WaterLevelTable;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.WaterLevelType))
            {
                View.WaterLevelType = savedSettings.WaterLevelType;
            }
            if (!string.IsNullOrWhiteSpace(savedSettings.WaterLevelDepth))
            {
                View.WaterLevelDepth = savedSettings.WaterLevelDepth;
            }
        }

        /// <summary>
        /// Counts every String field regardless of visibility, unlike GetDoubleFields.
        /// </summary>
        private List<string> GetStringFields(GALMETRA.DataManagement.Data.Table table)
        {
            List<string> fields = new List<string>();
            foreach (var item in table.Fields)
            {
                if (item.DataType == DataType.String)
                {
                    fields.Add(item.Name);
                }
            }
            return fields;
        }

        /// <summary>
        /// A blank name or an unknown table gives an empty list instead of null.
        /// </summary>
        public List<string> GetStringFields(string tableName)
        {
            if (string.IsNullOrWhiteSpace(tableName))
            {
                return new List<string>();
            }
            var table = m_template.GetTableByName(tableName);
            if (table == null)
            {
                return new List<string>();
            }
            return GetStringFields(table);
        }

        /// <summary>
        /// Keeps visible Single or Double fields and skips from_ and to_ by a case-sensitive match
        /// on Name, whereas the candidate checks use original names.
        /// </summary>
        public List<string> GetDoubleFields(GALMETRA.DataManagement.Data.Table table)
        {
            List<string> fields = new List<string>();
            foreach (var item in table.Fields)
            {
                // DON'T ADD INTERVAL FROM AND TO
                if (item.Name.Equals("from_") || item.Name.Equals("to_"))
                {
                    continue;
                }

                // only add visible fields
                if (!item.Visible)
                {
                    continue;
                }

                if (item.DataType == DataType.Single || item.DataType == DataType.Double)
                {
                    fields.Add(item.Name);
                }
            }
            return fields;
        }

        /// <summary>
        /// A blank name or an unknown table gives an empty list instead of null.
        /// </summary>
        public List<string> GetDoubleFields(string tableName)
        {
            if (string.IsNullOrWhiteSpace(tableName))
            {
                return new List<string>();
            }
            var table = m_template.GetTableByName(tableName);
            if (table == null)
            {
                return new List<string>();
            }
            return GetDoubleFields(table);
        }

        /// <summary>
        /// A fixed pair of choices that does not depend on the template.
        /// </summary>
        public List<string> GetWaterLevelDepthFields()
        {
            return new List<string>()
            { 
                "Elevation",
                "TOC"
            };
        }

        /// <summary>
        /// Static, so it uses the service singleton and none of the presenter's state.
        /// </summary>
        public static bool ValidateSettings(IWellProfileSettings settings)
        {
            return WellProfileService.Instance.VerifySettings(settings);
        }
    }
}

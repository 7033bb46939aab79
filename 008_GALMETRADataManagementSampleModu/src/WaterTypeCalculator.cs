/*
 * Derives a water-type label for samples from their ion analyses and writes it into a configurable
 * sample field. Settings are stored as JSON in a project property and reread at the start of every
 * calculation. The public entry points reduce their input to a list of sample ids and hand it to
 * CalculateWaterType. That method converts each sample's charged-ion values to meq/L, ranks the
 * two valency groups separately, and joins the selected ion names with dashes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.Data;
using KnownFields = GALMETRA.DataManagement.Chemistry.Data.KnownFields;
using KnownTables = GALMETRA.DataManagement.Chemistry.Data.KnownTables;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// Settings that are serialized as a whole, so any property added here is persisted and
    /// restored through JSON.
    /// </summary>
    class WaterTypeCalculationSettings
    {
        public const string SettingsKey = "WaterTypeCalculationSettings";

        public string WaterTypeField { get; set; }

        public bool UseLongWaterType { get; set; } = true;

        public int MajorIonThreshold { get; set; } = 10;

        /// <summary>
        /// Returns a new instance with the defaults (long type, threshold 10, no field) when the
        /// property is blank; otherwise JSON supplies the stored values.
        /// </summary>
        public static WaterTypeCalculationSettings GetProjectSettings()
        {
            string settingsString = CoreServices.Data.Projects.GetProjectProperty(SettingsKey);

            if (string.IsNullOrWhiteSpace(settingsString))
                return new WaterTypeCalculationSettings();

            return JsonConvert.DeserializeObject<WaterTypeCalculationSettings>(settingsString);
        }

        public static void SaveSettings(WaterTypeCalculationSettings settings)
        {
            string settingsString = JsonConvert.SerializeObject(settings);
            CoreServices.Data.Projects.SetProjectProperty(SettingsKey, settingsString);
        }
    }

    /// <summary>
    /// This sample class calculates water type.
    /// </summary>
    class WaterTypeCalculator
    {
        /// <summary>
        /// Calculates the water type for all samples based on the selected water type field.
        /// </summary>
        public static void CalculateAll()
        {
            // A null group makes CalculateSampleSet query every sample id without a filter.
            CalculateSampleSet(null);
        }

        /// <summary>
        /// Calculates the water type for the provided list of samples based on the selected water type field.
        /// </summary>
        public static void CalculateSamples(List<ISample> samples)
        {
            List<int> sampleIds = new List<int>();

            foreach (ISample sample in samples)
            {
                // Null entries are skipped, so a list holding only nulls results in an empty
                // calculation.
                if (sample != null)
                    sampleIds.Add(sample.Id);
            }

            CalculateWaterType(sampleIds);
        }

        /// <summary>
        /// Calculates the water type for all samples within the StationGroup based on the selected water type field.
        /// </summary>
        public static void CalculateSampleSet(IStationGroup sampleSet)
        {
            Query q = Query.Select(KnownFields.Sample.Id);

            // A null group, or one with an Id of zero or less, leaves the query unfiltered, so
            // every sample is processed.
            if (sampleSet != null && sampleSet.Id > 0)
            {
                if (sampleSet.IsStationGroup)
                    q.Where(Condition.In(KnownFields.Sample.StationId, sampleSet.ToSampleQuery()));
                else
                    q = sampleSet.ToSampleQuery();
            }

            DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(q);

            List<int> sampleIds = new List<int>();
            foreach (DataRow row in dt.Rows)
            {
                int id = Convert.ToInt32(row[0]);
                sampleIds.Add(id);
            }

            CalculateWaterType(sampleIds);

            // updates everything associated with active sample set.
            ChemistryServices.Samples.SetActiveSampleSet(ChemistryServices.Samples.ActiveSampleSet);
        }

        private static void CalculateWaterType(List<int> sampleIds)
        {
            WaterTypeCalculationSettings settings = WaterTypeCalculationSettings.GetProjectSettings();
            // With no valid target field, the settings dialog is shown once; if the field is still
            // missing after reloading, nothing is computed or written.
            if (KnownTables.Sample.GetFieldByName(settings.WaterTypeField) == null)
            {
                // ask the user to configure if the watertype field does not exist.
                CoreServices.Project.ShowSettings(WaterTypeCalculationSettings.SettingsKey);
                settings = WaterTypeCalculationSettings.GetProjectSettings();

                if (KnownTables.Sample.GetFieldByName(settings.WaterTypeField) == null)
                    return;
            }

            foreach (int sampleId in sampleIds)
            {
                Query q = Query.Select(KnownFields.SampleAnalysis.Value, KnownFields.Parameter.ShortName)
                    .LeftJoin(KnownTables.Parameter, Condition.Equal(KnownFields.SampleAnalysis.ParameterId, KnownFields.Parameter.Id))
                    .Where(Condition.Equal(KnownFields.SampleAnalysis.SampleId, sampleId), Condition.NotEqual(KnownFields.Parameter.Valency, 0));

                DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(q);

                double sum = 0;
                Dictionary<string, double> dictAnions = new Dictionary<string, double>();
                Dictionary<string, double> dictCations = new Dictionary<string, double>();
                foreach (DataRow row in dt.Rows)
                {
                    if (row["Value"] == DBNull.Value)
                        continue;

                    double value = System.Convert.ToDouble(row["Value"]);
                    IParameter parameter = KnownParameters.GetParameter(row["ShortName"].ToString(), Chemistry.ParameterType.Measured);

                    // NaN from the conversion is skipped, so that value is counted in neither the
                    // sum nor any group.
                    double convertedValue = ConcentrationConverter.Convert(parameter.Unit, ConcentrationUnits.meqPerL, value, parameter);
                    if (double.IsNaN(convertedValue))
                        continue;

                    // The sum covers both groups, so each percentage below is relative to all
                    // converted ions of the sample.
                    sum += convertedValue;

                    // Positive valency goes to dictAnions and anything else to dictCations; Add
                    // throws if two rows share an InternalName.
                    if (parameter.Valency > 0)
                        dictAnions.Add(parameter.InternalName, convertedValue);
                    else
                        dictCations.Add(parameter.InternalName, convertedValue);
                }

                string waterType = string.Empty;
                // In short mode only the largest entry of each group is taken. In long mode
                // entries are added in descending order until one falls under the threshold: with
                // a sum of 20 meq/L and values 12, 5 and 1, the percentages are 60, 25 and 5, so
                // the first two are kept.
                foreach (var anion in dictAnions.OrderByDescending(i => i.Value))
                {
                    if (settings.UseLongWaterType == false)
                    {
                        waterType += anion.Key + "-";
                        break;
                    }

                    double percentage = anion.Value / sum * 100;
                    if (percentage < settings.MajorIonThreshold)
                        break;

                    waterType += anion.Key + "-";
                }

                foreach (var cation in dictCations.OrderByDescending(i => i.Value))
                {
                    if (settings.UseLongWaterType == false)
                    {
                        waterType += cation.Key + "-";
                        break;
                    }

                    double percentage = cation.Value / sum * 100;
                    if (percentage < settings.MajorIonThreshold)
                        break;

                    waterType += cation.Key + "-";
                }

                // Strips the trailing dash, turning "A-B-C-" into "A-B-C"; a sample with no usable
                // ions keeps an empty string.
                if (!string.IsNullOrWhiteSpace(waterType))
                    waterType = waterType.TrimEnd('-');

                // The label, empty or not, overwrites the configured field of this one sample.
                Query wq = Query.Update(KnownTables.Sample[settings.WaterTypeField], waterType)
                    .Where(Condition.Equal(KnownFields.Sample.Id, sampleId));

                CoreServices.QueryExecuter.ExecuteNonQuery(wq);
            }

            // Sent once per call after the loop, even for an empty id list, but not when the
            // method returns early for lack of a field.
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.CalculateWaterType, "Execute");
        }
    }
}

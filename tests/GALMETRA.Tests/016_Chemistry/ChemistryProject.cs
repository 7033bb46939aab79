using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Library;
using KnownFields = GALMETRA.DataManagement.Core.Data.KnownFields;

namespace GALMETRA.Tests.Chemistry
{
    /// <summary>
    /// The shell with its modules loaded as the loader loads them (the core modules and the given
    /// catalog), on a new SQLite project made and opened as the new-project wizard and the open
    /// command do, with the chemistry tables (the template the core gives when the chemistry
    /// feature check answers yes: the try begins behind that check, with a full licence held). The project holds the required
    /// parameters, three stations and twelve samples with major ions and pH (in mg/L). Dialogs
    /// answers the windows the code opens. Disposing closes the project and puts back the shell
    /// state, the chemistry services and the chemicals list setting.
    /// </summary>
    internal sealed class ChemistryProject : ShellProject
    {
        /// <summary>Ca, Mg, Na, K, Cl, SO4, HCO3 (mg/L) and pH of the samples S1 to S12.</summary>
        public static readonly double[][] Analyses =
        {
            new double[] { 80, 20, 25, 3, 40, 60, 250, 7.4 },
            new double[] { 40, 10, 120, 5, 150, 50, 200, 7.9 },
            new double[] { 100, 30, 30, 4, 60, 150, 300, 7.2 },
            new double[] { 20, 5, 200, 8, 300, 40, 180, 8.1 },
            new double[] { 60, 15, 20, 2, 30, 40, 220, 7.5 },
            new double[] { 90, 25, 40, 3, 70, 120, 280, 7.3 },
            new double[] { 30, 8, 90, 4, 110, 30, 150, 7.8 },
            new double[] { 70, 18, 35, 3, 50, 80, 240, 7.4 },
            new double[] { 55, 12, 60, 3, 80, 60, 210, 7.6 },
            new double[] { 110, 35, 45, 5, 90, 200, 310, 7.1 },
            new double[] { 25, 6, 150, 6, 200, 35, 160, 8.0 },
            new double[] { 65, 16, 30, 2, 45, 70, 230, 7.5 },
        };

        public static readonly string[] Keys = { ParameterNames.Ca, ParameterNames.Mg, ParameterNames.Na, ParameterNames.K, ParameterNames.Cl, ParameterNames.SO4, ParameterNames.HCO3, ParameterNames.pH_Field };

        private readonly ChemistryStatics m_chemistry;
        private readonly string m_savedChemicalsList;
        private readonly ChemistryLicence m_licence;

        public ChemistryProject(string name, params string[] catalog)
            : base(name, catalog, "GALMETRA.Tests.Chemistry")
        {
            m_chemistry = new ChemistryStatics(typeof(GALMETRA.DataManagement.Chemistry.SmartMatching.MasterChemicalListLoader));
            m_licence = new ChemistryLicence();
            m_savedChemicalsList = UserSettings.Default.MasterChemicalsDatabasePath;
            // The list the build packs beside the program (the runner's folder is not the program's).
            UserSettings.Default.MasterChemicalsDatabasePath = Path.Combine(Path.GetDirectoryName(typeof(ChemistryServices).Assembly.Location), "ChemicalsList.dmt");

            Dialogs = new DialogAnswerer();
            try
            {
                Open(name, null, () =>
                {
                    ReloadCoreUnits();
                    ITemplate template = CoreTemplate.GetTemplate(true);
                    ExtendTemplate?.Invoke(template);
                    return template;
                }, () => Dialogs.All);

                ChemicalServices.Parameters.CreateRequiredMeasuredParameters();
                List<IParameter> parameters = Keys.Select(k => KnownParameters.GetParameter(k)).ToList();
                for (int s = 0; s < Analyses.Length; s++)
                {
                    if (s % 4 == 0)
                    {
                        StationIds.Add(AddStation("MW-" + (s / 4 + 1)));
                    }
                    if (WithoutSamples)
                    {
                        continue;
                    }
                    ISample sample = ChemistryServices.Samples.AddSample(StationIds.Last(), "S" + (s + 1));
                    SampleIds.Add(sample.Id);
                    for (int p = 0; p < parameters.Count; p++)
                    {
                        CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                            new[] { KnownFields.SampleAnalysis.SampleId, KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.Value },
                            sample.Id, parameters[p].Id, Analyses[s][p]));
                    }
                }
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>Set before construction to add tables to the project's template.</summary>
        [ThreadStatic]
        public static Action<ITemplate> ExtendTemplate;

        /// <summary>Set before construction to make the stations only, without samples.</summary>
        [ThreadStatic]
        public static bool WithoutSamples;

        public DialogAnswerer Dialogs { get; }

        public List<int> SampleIds { get; } = new List<int>();

        protected override void Restore()
        {
            Dialogs.Dispose();
            UserSettings.Default.MasterChemicalsDatabasePath = m_savedChemicalsList;
            m_licence.Dispose();
            m_chemistry.Dispose();
        }
    }

    /// <summary>
    /// The chemistry feature licensed: the licence the checkout holds is a full one (the build's
    /// licence manager refuses every checkout, so the try begins behind that check). Disposing
    /// puts the licence and the refused features back.
    /// </summary>
    internal sealed class ChemistryLicence : IDisposable
    {
        private static readonly FieldInfo s_license = typeof(Licensing).GetField("_license", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly FieldInfo s_refusedFeatures = typeof(Licensing).GetField("m_featureBlackList", BindingFlags.Instance | BindingFlags.NonPublic);

        private readonly object m_savedLicense = s_license.GetValue(Licensing.Instance);
        private readonly HashSet<string> m_savedRefusedFeatures = new HashSet<string>((HashSet<string>)s_refusedFeatures.GetValue(Licensing.Instance));

        public ChemistryLicence()
        {
            ((HashSet<string>)s_refusedFeatures.GetValue(Licensing.Instance)).Remove("Chemistry");
            s_license.SetValue(Licensing.Instance, Activator.CreateInstance(s_license.FieldType, true, false, "HGAP-TEST"));
        }

        public void Dispose()
        {
            s_license.SetValue(Licensing.Instance, m_savedLicense);
            var refused = (HashSet<string>)s_refusedFeatures.GetValue(Licensing.Instance);
            refused.Clear();
            refused.UnionWith(m_savedRefusedFeatures);
        }
    }

    /// <summary>
    /// The chemistry services and caches kept in statics (and those of the given types): reset
    /// for a test, put back on Dispose.
    /// </summary>
    internal sealed class ChemistryStatics : IDisposable
    {
        private const BindingFlags AnyStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly Dictionary<FieldInfo, object> m_saved;

        public ChemistryStatics(params Type[] more)
        {
            FieldInfo[] fields = new[] { typeof(ChemistryServices), typeof(ChemicalServices), typeof(KnownParameters), typeof(Functions) }.Concat(more)
                .SelectMany(t => t.GetFields(AnyStatic)).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
            m_saved = fields.ToDictionary(f => f, f => f.GetValue(null));
            foreach (FieldInfo field in fields)
            {
                Type type = field.FieldType;
                field.SetValue(null, type.IsValueType || (type.IsGenericType && !type.IsInterface) ? Activator.CreateInstance(type) : null);
            }
            typeof(KnownParameters).GetField("m_lastLoadTime", AnyStatic).SetValue(null, DateTime.MinValue);
        }

        public void Dispose()
        {
            foreach (KeyValuePair<FieldInfo, object> saved in m_saved)
            {
                saved.Key.SetValue(null, saved.Value);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.Tests.Chemistry;
using GALMETRA.Tests.QueryBuilder;
using KnownFields = GALMETRA.DataManagement.Core.Data.KnownFields;
using KnownTables = GALMETRA.DataManagement.Core.Data.KnownTables;

namespace GALMETRA.Tests.PlotModule
{
    /// <summary>
    /// The shell with the core modules and the plot module loaded as the loader loads them, on a
    /// new SQLite project made and opened as the new-project wizard and the open command do, with
    /// the chemistry tables (the template the core gives when the chemistry feature check answers
    /// yes: the test begins behind that check) and the station and sample field parameters the
    /// chemistry forms service makes behind it. Three stations (MW-1 Ca-HCO3, MW-2 Na-Cl, MW-3
    /// Ca-SO4 water) with four dated samples each of major ions, pH and conductivity, all in the
    /// sample set "All samples"; the saved query "Calcium" (sample date and Ca of every sample), a
    /// source any edition may plot. Disposing closes the project and puts back the shell state and
    /// the chemistry services.
    /// </summary>
    internal sealed class PlotProject : ShellProject
    {
        /// <summary>Ca, Mg, Na, K, Cl, HCO3, SO4 (mg/L) of the three waters.</summary>
        private static readonly double[][] s_waters =
        {
            new double[] { 80, 20, 15, 2, 20, 250, 30 },
            new double[] { 20, 10, 300, 10, 450, 100, 40 },
            new double[] { 150, 40, 30, 4, 40, 120, 380 }
        };

        /// <summary>The chemistry services and caches, and the plot service's open views and event, kept in statics.</summary>
        private readonly ChemistryStatics m_chemistry;

        public PlotProject(string name)
            : base(name, new[] { "GALMETRA.DataManagement.PlotModule.dll" }, "GALMETRA.Tests.Plots")
        {
            m_chemistry = new ChemistryStatics(typeof(GALMETRA.DataManagement.PlotModule.Data.PlotService));
            Dialogs = new Dialogs();
            try
            {
                Open(name, Dialogs.Start, () =>
                {
                    ReloadCoreUnits();
                    return CoreTemplate.GetTemplate(true);
                }, () => string.Join(" | ", Dialogs.Seen));
                Dialogs.Clear();

                ChemicalServices.Parameters.CreateRequiredMeasuredParameters();
                ChemistryServices.Parameter.CreateRequiredStationParameters(out _);
                ChemistryServices.Parameter.CreateRequiredSampleParameters(out _);
                var ions = new[] { KnownParameters.Ca, KnownParameters.Mg, KnownParameters.Na, KnownParameters.K, KnownParameters.Cl, KnownParameters.HCO3, KnownParameters.SO4 };
                Table sample = KnownTables.Sample, analysis = KnownTables.SampleAnalysis;
                for (int s = 0; s < s_waters.Length; s++)
                {
                    StationIds.Add(AddStation("MW-" + (s + 1)));
                    for (int i = 0; i < 4; i++)
                    {
                        // Quarterly samples; each water drifts a little from sample to sample.
                        Execute(Query.Insert(new[] { sample["Station"], sample["Name"], sample["SampleDate"] }, StationIds[s], "S" + (s + 1) + "-" + (i + 1), new DateTime(2019, 1 + 3 * i, 15)));
                        int id = Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Max(sample["Id"]))));
                        SampleIds.Add(id);
                        double drift = 1 + 0.05 * i;
                        for (int k = 0; k < ions.Length; k++)
                        {
                            AddValue(id, ions[k], s_waters[s][k] * drift);
                        }
                        AddValue(id, KnownParameters.pH_Field, 7 + 0.1 * i);
                        AddValue(id, KnownParameters.Conductivity, s_waters[s].Sum() * 1.6 * drift);
                    }
                }
                Table sets = KnownTables.SampleSets, setSamples = KnownTables.SetSamples;
                Execute(Query.Insert(new[] { sets["Project_Id"], sets["Name"] }, CoreServices.Project.CurrentProject.Id, "All samples"));
                SampleSetId = Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Max(sets["Id"]))));
                foreach (int id in SampleIds)
                {
                    Execute(Query.Insert(new[] { setSamples["SampleSet_Id"], setSamples["Sample_Id"] }, SampleSetId, id));
                }
                IQueryRecord calcium = BaseServices.Queries.GetNewQueryRecord(false);
                calcium.Name = "Calcium";
                calcium.ProjectId = CoreServices.Project.CurrentProject.Id;
                calcium.SQL = "SELECT s.SampleDate, a.Value AS Ca FROM SYS_Sample s INNER JOIN SYS_SampleAnalysis a ON a.Sample_Id = s.Id "
                    + "INNER JOIN Parameter p ON p.Id = a.Parameter_Id WHERE p.ShortName = 'Ca' ORDER BY s.SampleDate";
                CalciumQueryId = BaseServices.Queries.CreateNewQuery(calcium).Id;
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public int CalciumQueryId { get; }

        public Dialogs Dialogs { get; }

        public List<int> SampleIds { get; } = new List<int>();

        public int SampleSetId { get; }

        private static void Execute(Query query)
        {
            CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }

        private static void AddValue(int sampleId, IParameter parameter, double value)
        {
            Execute(Query.Insert(new[] { KnownFields.SampleAnalysis.SampleId, KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.Value }, sampleId, parameter.Id, Math.Round(value, 2)));
        }

        /// <summary>A new plot collection, as the Plots menu makes one: its plot view.</summary>
        public static PlotView NewCollection()
        {
            MenuItem("New plot collection").PerformClick();
            return View();
        }

        /// <summary>A plot of the type added to the view, of the project's sample set.</summary>
        public Plot AddSampleSetPlot(PlotView view, PlotType type)
        {
            var plot = (Plot)view.AddPlot(type);
            plot.DataSettings.DataSource = PlotDataSource.SampleSet;
            plot.DataSettings.SampleSetId = SampleSetId;
            return plot;
        }

        /// <summary>The plot view of the plot collection tab the shell shows last.</summary>
        public static PlotView View()
        {
            return ShellForm.Instance.MdiChildren.Select(f => ProductShell.Find<PlotView>(f)).LastOrDefault(v => v != null);
        }

        protected override void Restore()
        {
            Dialogs.Dispose();
            m_chemistry.Dispose();
        }
    }
}

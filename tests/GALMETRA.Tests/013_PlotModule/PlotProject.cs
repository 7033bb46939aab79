using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel.Entities;
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.Tests.QueryBuilder;
using InternalLog = GALMETRA.DataManagement.Internal;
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
    internal sealed class PlotProject : IDisposable
    {
        private const BindingFlags AnyStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>The chemistry services and caches, and the plot service's open views and event, kept in statics.</summary>
        private static readonly FieldInfo[] s_chemistryStatics = new[] { typeof(ChemistryServices), typeof(ChemicalServices), typeof(KnownParameters), typeof(Functions), typeof(GALMETRA.DataManagement.PlotModule.Data.PlotService) }
            .SelectMany(t => t.GetFields(AnyStatic)).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();

        /// <summary>Ca, Mg, Na, K, Cl, HCO3, SO4 (mg/L) of the three waters.</summary>
        private static readonly double[][] s_waters =
        {
            new double[] { 80, 20, 15, 2, 20, 250, 30 },
            new double[] { 20, 10, 300, 10, 450, 100, 40 },
            new double[] { 150, 40, 30, 4, 40, 120, 380 }
        };

        private readonly ShellState m_state;
        private readonly Dictionary<FieldInfo, object> m_savedChemistry;

        public PlotProject(string name)
        {
            m_state = new ShellState(new TestProduct(name, new[] { "GALMETRA.DataManagement.PlotModule.dll" }, "SQLite"));
            m_savedChemistry = s_chemistryStatics.ToDictionary(f => f, f => f.GetValue(null));
            foreach (FieldInfo field in s_chemistryStatics)
            {
                Type type = field.FieldType;
                field.SetValue(null, type.IsValueType || (type.IsGenericType && !type.IsInterface) ? Activator.CreateInstance(type) : null);
            }
            typeof(KnownParameters).GetField("m_lastLoadTime", AnyStatic).SetValue(null, DateTime.MinValue);
            Folder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.Plots", name + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Logger.LogFileFolder = Folder;
            Logger.LogFile = "shell.log";
            InternalLog.Logger.SetLogger(new InternalLog.NonLogger());
            Dialogs = new Dialogs();
            try
            {
                DependentModuleLoaderService.Run();
                Dialogs.Start();
                ShellForm.Instance.Show();
                Application.DoEvents();

                var project = new ProjectFile
                {
                    DataSourceType = "SQLite", DataSource = Folder, Database = name + ".db", UserName = "", Password = "",
                    UsesIntegratedSecurity = true, ProjectFolderPath = Folder, Name = name
                };
                System.Data.DataSet coreData = CoreServices.Data.GetCoreData();
                GALMETRA.DataManagement.Core.Units.UnitManagerExtensions.Reload(coreData.Tables["UnitCategory"], coreData.Tables["Unit"]);
                var settings = new NewProjectSettings
                {
                    TemplatePath = string.Empty, MergedTemplate = CoreTemplate.GetTemplate(true), CopyExistingStations = false,
                    CoordinateSystem = CoordinateSystems.Local, ProjectionUnit = GALMETRA.DataManagement.Core.Units.LengthUnits.Meters,
                    UnitIds = new Dictionary<string, int>()
                };
                CoreServices.Data.CreateProject(project, settings);
                project.SaveProjectFile();
                CoreServices.Project.OpenProjectFile(project.FullProjectPath);
                if (!CoreServices.Project.ProjectIsOpened)
                {
                    throw new InvalidOperationException("The project did not open: " + string.Join(" | ", Dialogs.Seen));
                }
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

        public string Folder { get; }

        public Dialogs Dialogs { get; }

        public List<int> StationIds { get; } = new List<int>();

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

        private static int AddStation(string name)
        {
            Execute(Query.Insert(new[] { KnownFields.Station.Name }, name));
            int id = Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Max(KnownFields.Station.Id))));
            Execute(Query.Insert(new[] { KnownFields.ProjectStations.StationId, KnownFields.ProjectStations.ProjectId }, id, CoreServices.Project.CurrentProject.Id));
            return id;
        }

        /// <summary>The Plots menu's item of the given text.</summary>
        public static ToolStripMenuItem MenuItem(string text)
        {
            return ShellForm.Instance.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).First(i => i.Text == text);
        }

        /// <summary>The plot view of the plot collection tab the shell shows last.</summary>
        public static PlotView View()
        {
            return ShellForm.Instance.MdiChildren.Select(f => Find<PlotView>(f)).LastOrDefault(v => v != null);
        }

        public static T Find<T>(Control root) where T : Control
        {
            if (root is T found)
            {
                return found;
            }
            foreach (Control child in root.Controls)
            {
                T inner = Find<T>(child);
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }

        /// <summary>A private field (or property) of a form, view or control, e.g. one of its buttons.</summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
                PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (property != null)
                {
                    return (T)property.GetValue(owner, null);
                }
            }
            throw new MissingMemberException(owner.GetType().Name, name);
        }

        public void Dispose()
        {
            try
            {
                if (CoreServices.Project != null && CoreServices.Project.ProjectIsOpened)
                {
                    try
                    {
                        CoreServices.Project.CloseProject();
                    }
                    catch (NullReferenceException)
                    {
                        // Mono's MDI client can fail to retitle the shell while it closes the tabs.
                    }
                }
                CoreServices.Data?.CloseDatabaseConnection();
            }
            finally
            {
                Dialogs.Dispose();
                foreach (KeyValuePair<FieldInfo, object> saved in m_savedChemistry)
                {
                    saved.Key.SetValue(null, saved.Value);
                }
                m_state.Dispose();
            }
        }
    }
}

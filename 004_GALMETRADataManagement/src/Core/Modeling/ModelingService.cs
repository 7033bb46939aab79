/*
 * Stores and loads PHREEQC thermodynamic databases and saved simulation definitions through the
 * inherited query helpers, and runs per-sample PHREEQC saturation-index calculations. A
 * calculation builds a PHREEQCSimulation from the chosen or default database, runs it once per
 * sample, and parses its selected-output file back into modeled parameter values on that sample.
 * The default database is cached in a field that is filled lazily, replaced when a database is
 * saved as default, and cleared when the project closes. SetSettingsProvider must be called before
 * any calculation, because the settings supply the PHREEQC executable path and validation.
 * PHREEQCOutput writes the SELECTED_OUTPUT block that decides which columns that parsed file
 * holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;
using Newtonsoft.Json;


namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// Inherits query execution and the current ProjectId from DataService; every database read and
    /// write below goes through those helpers.
    /// </summary>
    internal class ModelingService : DataService, IModelingService
    {
        #region [ Fields ]

        /// <summary>
        /// Cached default database. Null means it has not been read yet or was cleared by
        /// OnProjectClosed.
        /// </summary>
        ThermodynamicDatabase m_defaultDatabase;
        /// <summary>
        /// Supplies the PHREEQC executable path and a Validate check. It stays null until
        /// SetSettingsProvider is called.
        /// </summary>
        IPHREEQCSettings m_phreeqcSettings;

        #endregion

        #region [ Constructor ]

        public ModelingService(IDatabaseAccessor databaseAccessor) : base(databaseAccessor)
        {
        }

        #endregion

        #region [ Methods ]
        /// <summary>
        /// Must run before any CalculateSaturationIndices call, because ValidateSettings throws
        /// while this field is null.
        /// </summary>
        public void SetSettingsProvider(IPHREEQCSettings settings)
        {
            m_phreeqcSettings = settings;
        }

        /// <summary>
        /// Returns the cached default database when there is one. Otherwise it loads the first row
        /// whose Default flag is true and caches it.
        /// </summary>
        public ThermodynamicDatabase GetDefaultThermodynamicDatabase()
        {
            if (m_defaultDatabase != null) { return m_defaultDatabase; }
            DataTable dt = ExecuteDataTable(Query.SelectAllFrom(KnownTables.PHREEQCDatabase).Where(Condition.Equal(KnownFields.PHREEQCDatabase.Default, new Constant(true))));

            // No row is marked default, so null is returned and nothing is cached; the next call
            // queries again.
            if(dt.Rows.Count == 0) { return null; }
            m_defaultDatabase = ThermodynamicDatabase.Load(dt.Rows[0]);
            return m_defaultDatabase;

        }

        /// <summary>
        /// Returns the database built from the first row matching the id, or null when no row
        /// matches.
        /// </summary>
        public ThermodynamicDatabase GetThermodynamicDatabase(int id)
        {
            DataTable dt = ExecuteDataTable(Query.SelectAllFrom(KnownTables.PHREEQCDatabase).Where(Condition.Equal(KnownFields.PHREEQCDatabase.Id, id)));

            foreach (DataRow row in dt.Rows)
            {
                return ThermodynamicDatabase.Load(row); 
            }

            return null;
        }

        public List<ThermodynamicDatabase> GetThermodynamicDatabases()
        {
            List<ThermodynamicDatabase> databases = new List<ThermodynamicDatabase>();

            foreach (DataRow row in ExecuteDataTable(Query.SelectAllFrom(KnownTables.PHREEQCDatabase)).Rows)
            {
                databases.Add(ThermodynamicDatabase.Load(row));
            }

            return databases;

        }

        /// <summary>
        /// Returns the raw master-species mapping rows that UpdateMasterSpecies wrote for this
        /// database id.
        /// </summary>
        public DataTable GetSpeciesMapping(ThermodynamicDatabase database)
        {
            return ExecuteDataTable(Query.SelectAllFrom(KnownTables.PHREEQCMasterSpecies).Where(Condition.Equal(KnownFields.PHREEQCMasterSpecies.DatabaseId, database.Id)));
        }

        /// <summary>
        /// A null argument is ignored. Otherwise only the database row with that id is deleted.
        /// </summary>
        public void DeleteThermodynamicDatabase(ThermodynamicDatabase database)
        {
            if (database == null) { return; }

            ExecuteNonQuery(Query.DeleteFrom(KnownTables.PHREEQCDatabase).Where(Condition.Equal(KnownFields.PHREEQCDatabase.Id, database.Id)));
        }

        /// <summary>
        /// Inserts a new database row holding the raw file text, then gives the object its id and
        /// rebuilds its master-species mapping rows.
        /// </summary>
        public void AddThermodynamicDatabase(ThermodynamicDatabase database, string fileContents)
        {
            // The Default field is set to false by an update with no condition before the insert,
            // and the new object becomes the cached default.
            if (database.IsDefault)
            {
                ExecuteNonQuery(Query.Update(KnownFields.PHREEQCDatabase.Default, false));
                m_defaultDatabase = database;
            }

            ExecuteNonQuery(Query.Insert(new GALMETRA.DataManagement.Data.Field[]
                {
                    KnownFields.PHREEQCDatabase.FileName,
                    KnownFields.PHREEQCDatabase.Description,
                    KnownFields.PHREEQCDatabase.Data,
                    KnownFields.PHREEQCDatabase.Default
                },
            new object[]
                {
                    database.FileName,
                    database.Description,
                    fileContents,
                    database.IsDefault
                }));

            // The new id is read back as the largest Id in the table. UpdateMasterSpecies depends
            // on it, so this step must come before that call.
            database.Id = Convert.ToInt32(ExecuteScalar(Query.Select(GALMETRA.DataManagement.Data.Function.Max(KnownFields.PHREEQCDatabase.Id))));

            UpdateMasterSpecies(database);
        }

        /// <summary>
        /// Only Description and Default are written; the file name and data stay as stored.
        /// Master-species rows are then rebuilt for the same id.
        /// </summary>
        public void UpdateThermodynamicDatabase(ThermodynamicDatabase database)
        {
            if (database.IsDefault)
            {
                ExecuteNonQuery(Query.Update(KnownFields.PHREEQCDatabase.Default, false));
                m_defaultDatabase = database;
            }

            ExecuteNonQuery(Query.Update(new GALMETRA.DataManagement.Data.Field[]
                {
                    KnownFields.PHREEQCDatabase.Description,
                    KnownFields.PHREEQCDatabase.Default
                },
            new object[]
                {
                    database.Description,
                    database.IsDefault
                })
                    .Where(Condition.Equal(KnownFields.PHREEQCDatabase.Id, database.Id)));

            UpdateMasterSpecies(database);

        }

        /// <summary>
        /// Lists the modeled parameters a database can produce, in three groups: "Activites",
        /// "Saturation Indices" and "Other". The "la_" and "si_" name prefixes match PHREEQC
        /// selected-output column headings, the same names UpdateModeledResults passes to
        /// GetParameter. For example, species "Ca+2" becomes "la_Ca+2" and phase "Calcite" becomes
        /// "si_Calcite".
        /// </summary>
        public Dictionary<string, List<MasterParameter>> GetParametersFromThermoDynamicDatabase(ThermodynamicDatabase database)
        {

            Dictionary<string, List<MasterParameter>> dictionary = new Dictionary<string, List<MasterParameter>>();

            //Solution species
            
            dictionary.Add("Activites", new List<MasterParameter>());

            foreach (ThermodynamicDatabase.SolutionSpecies solSpec in database.SolutionSpeciesList)
            {
                MasterParameter param = new MasterParameter()
                {
                    Name = "la_" + solSpec.Name,
                    Description = "Log Activity of " + solSpec.Name,
                    DisplayName = "log[" + solSpec.Name + "]",
                    Formula = solSpec.Name,
                    ParameterType = ParameterType.Modeled
                };

                dictionary["Activites"].Add(param);
            }



            // There is one entry per phase in the database; Formula holds the bare phase name.
            dictionary.Add("Saturation Indices", new List<MasterParameter>());

            foreach (ThermodynamicDatabase.Phase phase in database.PhaseList)
            {
                MasterParameter param = new MasterParameter()
                {
                    Name = "si_" + phase.Name,
                    Description = "Saturation Index of " + phase.Name,
                    DisplayName = "SI (" + phase.Name + ")",
                    Formula = phase.Name,
                    ParameterType = ParameterType.Modeled
                };

                dictionary["Saturation Indices"].Add(param);
            }

            // These four fixed entries match the mu, alk, mass_h2o and pct_err columns handled by
            // name in UpdateModeledResults.
            dictionary.Add("Other", new List<MasterParameter>() { 
                new MasterParameter()
                {
                    Name = "Alkalinity",
                    Key = "KEY_ALKALINITY_MOD",
                    Description = Resources.CalculatedByPHREEQC,
                    DisplayName = "Alkalinity",
                    ParameterType = ParameterType.Modeled
                },
                new MasterParameter()
                {
                    Name = "Ionic Strength",
                    Key = "KEY_IonicStrength",
                    Description = Resources.CalculatedByPHREEQC,
                    DisplayName = "Ionic Strength",
                    ParameterType = ParameterType.Modeled
                },
                new MasterParameter()
                {
                    Name = "Mass H2O",
                    Key = "KEY_MassH2O",
                    Description = Resources.CalculatedByPHREEQC,
                    DisplayName = "Mass H2O",
                    ParameterType = ParameterType.Modeled
                },
                new MasterParameter()
                {
                    Name = "Percent Error",
                    Key = "KEY_PercentError",
                    Description = Resources.CalculatedByPHREEQC,
                    DisplayName = "Percent Error",
                    ParameterType = ParameterType.Modeled
                },

            });

            return dictionary;
        }


        /// <summary>
        /// Runs one sample and returns that sample's single result. An empty SimulationResult is
        /// returned when settings fail validation.
        /// </summary>
        public SimulationResult CalculateSaturationIndices(ISample sample)
        {
            if (!ValidateSettings()) { return new SimulationResult(); }
            ProgressHandler progress = new ProgressHandler();

            // ProgressHandler keeps the last reported result. The default token is never
            // cancelled, so the one sample is always reported. m_defaultDatabase may be null here;
            // the list overload then falls back to the default it reloads.
            CalculateSaturationIndices(new List<ISample>() { sample }, progress, m_defaultDatabase, default(CancellationToken));

            return progress.Result;

        }

        /// <summary>
        /// Loads the samples of the station group and runs them against the default database,
        /// reporting one result per sample.
        /// </summary>
        public void CalculateSaturationIndices(IStationGroup sampleSet, IProgress<SimulationResult> progress, CancellationToken cancellationToken)
        {

            //Get the sample set from the database 
            List<ISample> samples = ChemicalServices.Samples.GetSetSamples(sampleSet);
            CalculateSaturationIndices(samples, progress, m_defaultDatabase, cancellationToken);

        }

        /// <summary>
        /// Runs PHREEQC once per sample and reports a result after each one. A false return from
        /// ValidateSettings ends the call silently, while missing settings throw. Cancellation is
        /// checked before each sample; once it is requested, the method returns without reporting
        /// that sample.
        /// </summary>
        public void CalculateSaturationIndices(List<ISample> samples, IProgress<SimulationResult> progress , ThermodynamicDatabase database, CancellationToken cancellationToken)
        {
            if (!ValidateSettings()) { return; }

            //Make sure the folder exist
            string tempDir = FilesAndFolders.PHREEQCFolderPath;
            // The PHREEQC working folder must exist before WriteFile writes the input into it.
            if (!Directory.Exists(tempDir)) 
            { 
                Directory.CreateDirectory(tempDir);
            }

            // The default database is reloaded here and is used for the simulation only when no
            // database argument is passed.
            m_defaultDatabase = GetDefaultThermodynamicDatabase();

            // Both the input and output file arguments are passed as null.
            PHREEQCSimulation sim = new PHREEQCSimulation(database ?? m_defaultDatabase, m_phreeqcSettings.PHREEQCPath, null, null);

            // A single step is reused for every sample. Its solutions are cleared after each run,
            // so every input file holds exactly one solution.
            SimulationStep step = sim.AddStep();
            sim.GetModeledParameters();

            foreach (ISample sample in samples)
            {
                SimulationResult simResult = new SimulationResult() { Sample = sample };
                try
                {
                    if (cancellationToken.IsCancellationRequested) { return; }
                    // The sample is added, the input is written and PHREEQC is run, in that order;
                    // each run reads the file written just before it.
                    step.AddSolution(sample);
                    sim.WriteFile();

                    // On success, the selected-output file is parsed straight into the sample's
                    // modeled parameters.
                    if (sim.Run(true))
                    {
                        UpdateModeledResults(sample, sim.SelectedOutput.SelectedOutputFile);
                        simResult.Success = true;
                    }
                    else
                    {
                        // On failure, the PHREEQC output text and its path are attached so the
                        // caller can show why the run failed.
                        simResult.Error = string.Format(Resources.PHREEQCSampleFailure, sample.Name);
                        simResult.Output = File.ReadAllText(sim.OutputFile);
                        simResult.OutputFile = sim.OutputFile;
                    }

                }
                catch (Exception ex)
                {
                    simResult.Error = string.Format(Resources.PHREEQCSampleError, sample.Name) + Environment.NewLine + ex.Message;
                    Logger.LogException(ex);
                }

                // An exception is caught per sample, so one failing sample does not stop the rest
                // of the batch.
                if (progress != null) { progress.Report(simResult); }

                // Clearing here also runs after a failure or an exception, so the next sample
                // starts with an empty step.
                step.Solutions.Clear();

            }

        }

        /// <summary>
        /// Lists the saved simulations for the current project, which are module-data rows with
        /// module id 15. Only Id, Name and FolderId are read, not the serialized data.
        /// </summary>
        public List<ISimulationSettings> GetAllSimulations()
        {
            List<ISimulationSettings> simulations = new List<ISimulationSettings>();

            Query qrySims = Query.SelectAllFrom(KnownTables.ModuleData).Where(Condition.Equal(KnownFields.ModuleData.ProjectId, ProjectId), Condition.Equal(KnownFields.ModuleData.ModuleId, 15));

            DataTable dt = ExecuteDataTable(qrySims);

            foreach (DataRow row in dt.Rows)
            {

                SimulationSettings sim = new SimulationSettings()
                {
                    Id = Convert.ToInt32(row["Id"]),
                    Name = row["Name"].ToString(),
                    FolderId = null,
                };

                // A database null in Folder_Id is kept as a null FolderId.
                if(row["Folder_Id"] != DBNull.Value)
                {
                    sim.FolderId = Convert.ToInt32(row["Folder_Id"]);
                }


                simulations.Add(sim);
            }

            return simulations;

        }

        /// <summary>
        /// Serializes the simulation as JSON into a new module-data row, then reads the new Id back
        /// by module id, project and name.
        /// </summary>
        public ISimulationSettings CreateNewSimulation(string name, PHREEQCSimulation data)
        {
            string serialized = JsonConvert.SerializeObject(SimulationData.FromSimulation(data));

            ExecuteNonQuery(Query.Insert(new Field[]
                {
                    KnownFields.ModuleData.Name,
                    KnownFields.ModuleData.ProjectId,
                    KnownFields.ModuleData.ModuleId,
                    KnownFields.ModuleData.Data
                },
            new object[]
                {
                    name,
                    ProjectId,
                    15,
                    serialized
                }));

            object created = ExecuteScalar(Query.Select(KnownFields.ModuleData.Id)
                .Where(Condition.Equal(KnownFields.ModuleData.ModuleId, 15),
                Condition.Equal(KnownFields.ModuleData.ProjectId, ProjectId),
                Condition.Equal(KnownFields.ModuleData.Name, name)));

            return new SimulationSettings()
            {
                Name = name,
                Id = Convert.ToInt32(created)
            };
        }

        /// <summary>
        /// Saves the serialized simulation over the row with the simulation's Id. A null simulation
        /// is ignored.
        /// </summary>
        public void UpdateSimulation(ISimulationSettings simulation, PHREEQCSimulation data)
        {
            if (simulation == null) { return; }
            string serialized = JsonConvert.SerializeObject(SimulationData.FromSimulation(data));

            DataTable dt = ExecuteDataTable(Query.SelectAllFrom(KnownTables.ModuleData).Where(Condition.Equal(KnownFields.ModuleData.Id, simulation.Id)));

            // When the row is gone, a new row is inserted and the simulation object receives the
            // new Id, looked up by module id, project and name.
            if (dt.Rows.Count == 0)
            {
                //We lost it, create a reference
                ExecuteNonQuery(Query.Insert(new Field[]
                {
                    KnownFields.ModuleData.Name,
                    KnownFields.ModuleData.ProjectId,
                    KnownFields.ModuleData.ModuleId,
                    KnownFields.ModuleData.FolderId,
                    KnownFields.ModuleData.Data
                },
            new object[]
                {
                    simulation.Name,
                    ProjectId,
                    15,
                    simulation.FolderId,
                    serialized
                }));

                object created = ExecuteScalar(Query.Select(KnownFields.ModuleData.Id)
               .Where(Condition.Equal(KnownFields.ModuleData.ModuleId, 15),
               Condition.Equal(KnownFields.ModuleData.ProjectId, ProjectId),
               Condition.Equal(KnownFields.ModuleData.Name, simulation.Name)));

                simulation.Id = Convert.ToInt32(created);

                return;
            
            }

            // The project is not part of this update; only Name, ModuleId, FolderId and Data
            // change.
            ExecuteNonQuery(Query.Update(new Field[]
                {
                    KnownFields.ModuleData.Name,
                    KnownFields.ModuleData.ModuleId,
                    KnownFields.ModuleData.FolderId,
                    KnownFields.ModuleData.Data
                },
            new object[]
                {
                    simulation.Name,
                    15,
                    simulation.FolderId,
                    serialized
                })
                .Where(Condition.Equal(KnownFields.ModuleData.Id, simulation.Id)));


        }

        /// <summary>
        /// Returns null when no row or data value is found; otherwise it deserializes the JSON
        /// saved by CreateNewSimulation or UpdateSimulation.
        /// </summary>
        public PHREEQCSimulation GetSimulationData(ISimulationSettings simulation)
        {
            object data = ExecuteScalar(Query.Select(KnownFields.ModuleData.Data).Where(Condition.Equal(KnownFields.ModuleData.Id, simulation.Id)));
            if (data == null) { return null; }

            // Reads PHREEQCPath from the settings provider, so SetSettingsProvider must have been
            // called first.
            return JsonConvert.DeserializeObject<SimulationData>(data.ToString()).ToSimulation(m_phreeqcSettings.PHREEQCPath);
       
        }

        #endregion
        #region [ Private Methods ]
        /// <summary>
        /// Parses a whitespace-separated selected-output file: the first line holds column headings
        /// and each later line holds values. Every parsable value of at least -900 is stored on the
        /// sample. A later line overwrites values written by an earlier one.
        /// </summary>
        private void UpdateModeledResults(ISample sample, string outputFile)
        {

            string[] lines = File.ReadAllLines(outputFile);

            // Example header "mu alk si_Calcite" with data line "0.01 0.002 -0.5" sets
            // IonicStrength to 0.01 and ModeledAlkalinity to 0.002, and looks up si_Calcite.
            string[] header = lines[0].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < lines.Length; i++)
            {
                string[] values = lines[i].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                for (int x = 0; x < header.Length; x++)
                {
                    double val = 0;
                    // Values are parsed with the invariant culture so that the decimal point works
                    // on any machine. Values below -900 are skipped and nothing is written for
                    // them.
                    if (double.TryParse(values[x], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out val) && val >= -900)
                    {
                        IParameter param;
                        // Headings are compared in lower case, so "MU" and "mu" map to the same
                        // parameter.
                        switch (header[x].ToLower())
                        {
                            case "mu":
                                param = KnownParameters.IonicStrength;
                                break;
                            case "alk":
                                param = KnownParameters.ModeledAlkalinity;
                                break;
                            case "pct_err":
                                param = KnownParameters.PercentError;
                                break;
                            case "mass_h2o":
                                param = KnownParameters.MassH2O;
                                break;
                            default:
                                // Any other heading, such as "si_Calcite" or "la_Ca+2", is looked
                                // up as a modeled parameter by its exact heading text.
                                param = KnownParameters.GetParameter( header[x], ParameterType.Modeled);
                                break;
                        }

                        // A heading with no matching parameter is skipped.
                        if (param != null) { ChemicalServices.Samples.SetParameterValue(sample, param, val); }

                    }

                }

            }

        }

        /// <summary>
        /// Replaces this database's master-species mapping rows. It needs database.Id to be set
        /// already.
        /// </summary>
        private void UpdateMasterSpecies(ThermodynamicDatabase database)
        {
            //Clean up any old ones
            ExecuteNonQuery(Query.DeleteFrom(KnownTables.PHREEQCMasterSpecies).Where(Condition.Equal(KnownFields.PHREEQCMasterSpecies.DatabaseId, database.Id)));

            Field[] fields = new GALMETRA.DataManagement.Data.Field[]
                {
                    KnownFields.PHREEQCMasterSpecies.DatabaseId,
                    KnownFields.PHREEQCMasterSpecies.SpeciesName,
                    KnownFields.PHREEQCMasterSpecies.ParameterId
                };


            foreach (ThermodynamicDatabase.MasterSpecies master in database.MasterSpeciesList)
            {
                // Species without a linked parameter get no mapping row.
                if (master.Parameter.HasValue)
                {
                    ExecuteNonQuery(Query.Insert(fields, new object[] { database.Id, master.Element, master.Parameter.Value }));
                }
            }
        }

        /// <summary>
        /// Throws if no settings provider has been set; otherwise it returns the provider's own
        /// validation result.
        /// </summary>
        private bool ValidateSettings()
        {
            if (m_phreeqcSettings == null) { throw new InvalidOperationException("PHREEQC settings have not been set. Ensure SetSettingsProvider is called first."); }

            return m_phreeqcSettings.Validate();
        }

        #endregion

        #region [ Overrides ]

        /// <summary>
        /// Clearing the cache makes the next GetDefaultThermodynamicDatabase call query the newly
        /// opened project's data.
        /// </summary>
        protected override void OnProjectClosed()
        {
            //Clear the default database, we are going to check again when next project is opened 
            m_defaultDatabase = null;
        }

        #endregion

        #region [ Private Classes ]
        /// <summary>
        /// Collector for the single-sample overload that stores only the most recent reported
        /// result.
        /// </summary>
        class ProgressHandler : IProgress<SimulationResult>
        {
            public SimulationResult Result { get; set; }

            public void Report(SimulationResult value)
            {
                Result = value;
            }
        }
        #endregion
    }


    /// <summary>
    /// Holds the column lists for a PHREEQC SELECTED_OUTPUT block and writes that block into an
    /// input file.
    /// </summary>
    public class PHREEQCOutput
    {


        //File where the data will be written to
        public string SelectedOutputFile { get; set; }

        public string[] Totals { get; set; } = new string[0];
        public string[] Molalities { get; set; } = new string[0];
        public string[] Activities { get; set; } = new string[0];

        public string[] EquilibriumPhases { get; set; } = new string[0];

        public string[] SaturationIndicies { get; set; } = new string[0];
        //-si Calcite Mirabilite Pyrite

        public string[] Gases { get; set; } = new string[0];
        //-gases CO2(g) H2O(g) O2(g)

        public PHREEQCOutput()
        {
        }




        #region [ Write to stream ]

        /// <summary>
        /// Writes the block as keyword lines separated by tabs. Empty or null lists are left out,
        /// except molalities, which is always written.
        /// </summary>
        public void WriteFile(StreamWriter writer)
        {
            writer.WriteLine("SELECTED_OUTPUT");

            // This file path is where the results will be written, and it is what
            // UpdateModeledResults later reads through SelectedOutputFile.
            writer.WriteLine("-file" + "\t" + SelectedOutputFile);
            // "-reset true" turns on PHREEQC's default columns before the flags at the end switch
            // chosen ones off.
            writer.WriteLine("-reset" + "\t" + "true");

            if (Totals != null && Totals.Length > 0)
            {
                writer.WriteLine("-totals" + "\t\t" + string.Join(" ", Totals));
            }

            // HCO3- and CO3-2 are always requested, and duplicates given by the caller are dropped
            // without regard to case. For example, {"Ca+2","hco3-"} gives "-molalities HCO3- CO3-2
            // Ca+2".
            string moles = "-molalities" + "\t" + "HCO3- CO3-2";
            if (Molalities != null && Molalities.Length > 0)
            {
                string[] molal = Molalities.Where(m => !m.Equals("HCO3-", StringComparison.CurrentCultureIgnoreCase) && !m.Equals("CO3-2", StringComparison.CurrentCultureIgnoreCase)).ToArray();
                writer.WriteLine(moles + " " + string.Join(" ", molal));
            }
            else
            {
                writer.WriteLine(moles);
            }

            if (Activities != null && Activities.Length > 0)
            {
                writer.WriteLine("-activities" + "\t" + string.Join(" ", Activities));
            }

            if (EquilibriumPhases != null && EquilibriumPhases.Length > 0)
            {
                writer.WriteLine("-equilibrium_phases" + "\t" + string.Join(" ", EquilibriumPhases));
            }

            if (SaturationIndicies != null && SaturationIndicies.Length > 0)
            {
                writer.WriteLine("-saturation_indices" + "\t" + string.Join(" ", SaturationIndicies));
            }

            if (Gases != null && Gases.Length > 0)
            {
                writer.WriteLine("-gases" + "\t" + string.Join(" ", Gases));

            }

            #region [ Column Print Flags ]

            //Only flags that have been switched off need to be written
            foreach (string key in m_arrColPrintFlags.Keys)
            {
                // Only entries set to false produce a line, such as "-eh false"; as initialized,
                // every entry is true.
                if (m_arrColPrintFlags[key] == false)
                {
                    writer.WriteLine("-" + key + " false");
                }
            }

            #endregion

            // A blank line ends the block in the input file.
            writer.WriteLine("");
        }


        /// <summary>
        /// Maps PHREEQC selected-output identifiers to whether they stay enabled. It is read only
        /// by WriteFile.
        /// </summary>
        Dictionary<string, bool> m_arrColPrintFlags = new Dictionary<string, bool>()
                {
                    { "echo_input",true},
                    { "eh",true},
                    { "equilibrium_phases",true},
                    { "exchange",true},
                    { "gas_phase",true},
                    { "headings",true},
                    { "inverse",true},
                    { "kinetics",true},
                    { "other",true},
                    { "saturation_indices",true},
                    { "solid_solutions",true},
                    { "species",true},
                    { "surface",true},
                    { "totals",true}
                };

        #endregion

    }
}

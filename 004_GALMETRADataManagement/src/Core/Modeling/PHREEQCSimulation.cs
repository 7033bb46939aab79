using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// Represents the complete batch model input file necessary to complete a PHREEQC simulation.
    /// </summary>
    public class PHREEQCSimulation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PHREEQCSimulation"/> class.
        /// </summary>
        /// <param name="database">The database containing the thermodynamic data.</param>
        /// <param name="phreeqcPath">The path to the desktop PHREEQC executable.</param>
        /// <param name="workingDirectory">(Optional) Temporary working directory. If this this uninititialized, the Core application's temp
        /// folder will be used.</param>
        /// <param name="inputFileName">(Optional) The file name of the input file. If this is uninitialized, "PHR.in" will be used.</param>
        public PHREEQCSimulation(ThermodynamicDatabase database, string phreeqcPath, string workingDirectory = null, string inputFileName = null)
        {
            // The database is used at once below, so a null database fails here with a
            // NullReferenceException rather than later.
            Database = database;

            if (string.IsNullOrWhiteSpace(workingDirectory))
                m_workingDirectory = Path.Combine(FilesAndFolders.TemporaryFolderPath, "PHREEQC");
            else
                m_workingDirectory = workingDirectory;

            if (string.IsNullOrWhiteSpace(inputFileName))
                m_inputFileName = "PHR.in";
            else
                m_inputFileName = inputFileName;

            // The thermo file is named after the database file and placed in the working
            // directory, so two simulations sharing a directory and database overwrite the same
            // file.
            m_thermoFile = Path.Combine(m_workingDirectory, Database.FileName);
            // The thermo file is written at construction, before the working directory is created
            // in WriteFile; with a fresh directory this write depends on WriteThermoFile coping
            // with a missing folder.
            Database.WriteThermoFile(m_thermoFile);

            m_phreeqcPath = phreeqcPath;

            // Builds the parameter-to-master-species map handed to every step; master species
            // without a parameter are left out and never mapped.
            foreach (ThermodynamicDatabase.MasterSpecies master in Database.MasterSpeciesList)
            {
                if (!master.Parameter.HasValue)
                    continue;

                // Two master species bound to the same parameter would make the mapping ambiguous,
                // so construction fails rather than keeping one silently.
                if (m_speciesMap.ContainsKey(master.Parameter.Value))
                    throw new InvalidOperationException(string.Format(Resources.DuplicateSpeciesMapping, master.Parameter.Value));

                m_speciesMap.Add(master.Parameter.Value, master);
            }
        }

        #region Simulation Calculations

        /// <summary>
        /// Gets and applies the modeled parameters.
        /// </summary>
        public void GetModeledParameters()
        {
            // Activity names are matched as "la_" plus the species name and saturation indices as
            // "SI_" plus the phase name, ignoring case, so a parameter named "LA_Ca+2" selects
            // species "Ca+2".
            IList<IParameter> modeledParameters = ChemicalServices.Parameters.GetModeledParameters();
            List<string> activityNames = new List<string>();

            foreach (var species in Database.SolutionSpeciesList)
            {
                foreach (var analyte in modeledParameters)
                {
                    // The break stops after the first matching parameter, so each species is
                    // listed at most once even if several parameters match.
                    if (analyte.InternalName.Equals("la_" + species.Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        activityNames.Add(species.Name);
                        break;
                    }
                }
            }

            // Replaces, rather than extends, any activities chosen earlier; an empty array results
            // when no parameter matches.
            SelectedOutput.Activities = activityNames.ToArray();

            List<string> satNames = new List<string>();

            foreach (var phase in Database.PhaseList)
            {
                foreach (var analyte in modeledParameters)
                {
                    if (analyte.InternalName.Equals("SI_" + phase.Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        satNames.Add(phase.Name);
                        break;
                    }
                }
            }

            // Replaces any saturation indices chosen earlier, as with activities above.
            SelectedOutput.SaturationIndicies = satNames.ToArray();
        }

        /// <summary>
        /// Selects to collect the Totals portion of the output from the mapped
        /// species.
        /// </summary>
        public void ApplyMappedTotals()
        {
            // Only elements whose master species carry a parameter are selected, the same filter
            // used to build the species map in the constructor.
            SelectedOutput.Totals = Database.MasterSpeciesList
                .Where(x => x.Parameter.HasValue)
                .Select(x => x.Element)
                .ToArray();
        }

        #endregion

        #region File I/O

        /// <summary>
        /// Writes the current model run configuration to the specified input file,
        /// which defines the study.
        /// </summary>
        public void WriteFile()
        {
            if (!Directory.Exists(m_workingDirectory))
                Directory.CreateDirectory(m_workingDirectory);

            if (!File.Exists(m_thermoFile))
                Database.WriteThermoFile(m_thermoFile);

            // The output and selected-output files share the input's base name, so "PHR.in" gives
            // "PHR.out" and "PHR.sel" in the working directory.
            string inputMainName = Path.GetFileNameWithoutExtension(m_inputFileName);
            string extension = Path.GetExtension(m_inputFileName);
            InputFile = Path.Combine(m_workingDirectory, m_inputFileName);
            OutputFile = Path.Combine(m_workingDirectory, inputMainName + ".out");
            SelectedOutput.SelectedOutputFile = Path.Combine(m_workingDirectory, inputMainName + ".sel");

            // A stale selected-output file is removed so results read later come only from the
            // next run.
            if (File.Exists(SelectedOutput.SelectedOutputFile))
                File.Delete(SelectedOutput.SelectedOutputFile);

            using (StreamWriter writer = new StreamWriter(InputFile))
            {
                if (!string.IsNullOrWhiteSpace(Title))
                    writer.WriteLine("# " + Title + Environment.NewLine);

                writer.WriteLine("# Input File: " + InputFile);
                writer.WriteLine("# Output File: " + OutputFile);
                writer.WriteLine("# Data File: " + m_thermoFile);
                writer.WriteLine("# Author: " + Environment.UserName);
                writer.WriteLine($"# Timestamp: {DateTime.Now}");
                writer.WriteLine("");

                if (!string.IsNullOrWhiteSpace(Comment))
                {
                    // Long comments are wrapped into "# " lines of about 80 characters, breaking
                    // at a newline, space or hyphen; the break character itself is dropped when
                    // the next line starts.
                    int commentStart = 0;
                    int commentBreak = -1;

                    // Loops while more than 80 characters remain; the shorter tail is written
                    // after the loop.
                    while (Comment.Length - commentStart > 80)
                    {
                        while (commentBreak - commentStart < 80)
                        {
                            // A newline within the next 80 characters always wins over a later
                            // space or hyphen.
                            int testBreak = Comment.IndexOf('\n', commentStart);

                            // A newline at index 0 is ignored because the test requires a position
                            // greater than zero.
                            if(testBreak > 0 && testBreak - commentStart < 80)
                            {
                                commentBreak = testBreak;
                                break;
                            }

                            testBreak = Comment.IndexOfAny(new[] { ' ', '\n', '-' }, commentBreak + 1);

                            // Stops extending the line when no further break character exists or
                            // the next one lies past 80 characters.
                            if (testBreak == -1 || testBreak - commentStart > 80)
                                break;

                            commentBreak = testBreak;
                        }
                        
                        if (commentBreak < commentStart)
                        {
                            // No break character within the next 80 characters, so the line is cut at 80.
                            writer.WriteLine("# " + Comment.Substring(commentStart, 80).Trim());
                            commentStart += 80;
                            commentBreak = commentStart - 1;
                            continue;
                        }

                        writer.WriteLine("# " + Comment.Substring(commentStart, commentBreak - commentStart).Trim());
                        // Skips the break character so it does not begin the next line.
                        commentStart = commentBreak + 1;
                    }

                    writer.WriteLine("# " + Comment.Substring(commentStart).Trim());
                    writer.WriteLine("");
                }

                // Selected-output settings are written before any step, so they apply to every
                // simulation step in the file.
                SelectedOutput.WriteFile(writer);

                foreach (SimulationStep step in m_steps)
                {
                    // A blank line separates each step block in the input file.
                    writer.WriteLine();
                    step.WriteFile(writer);
                }
            }
        }

        /// <summary>
        /// Executes the currently built simulation.
        /// </summary>
        /// <param name="rebuildInputFile">If true, the source file will be rewritten before execution. If this is false,
        /// it is asssumed that you have already called WriteFile() prior to execution.</param>
        /// <returns>True if the simulation finished, false if it did not. You can check the output file to see
        /// if there were errors that caused the simulation to stop.</returns>
        public bool Run(bool rebuildInputFile = true)
        {
            // Old output files are deleted before running so the check for "Stopping." below
            // cannot read a previous run's output.
            if (File.Exists(SelectedOutput.SelectedOutputFile))
                File.Delete(SelectedOutput.SelectedOutputFile);

            if (File.Exists(OutputFile))
                File.Delete(OutputFile);

            // With rebuildInputFile false, InputFile and OutputFile must already be set by an
            // earlier WriteFile call, otherwise the paths are null.
            if (rebuildInputFile)
                WriteFile();

            ProcessStartInfo info = new ProcessStartInfo();
            info.WorkingDirectory = Path.GetDirectoryName(InputFile);
            info.FileName = m_phreeqcPath;
            // Each path is quoted so paths containing spaces reach the solver as single arguments:
            // input, output, then database.
            info.Arguments = "\"" + InputFile + "\" \"" + OutputFile + "\" \"" + m_thermoFile + "\"";
            info.WindowStyle = ProcessWindowStyle.Hidden;
            Process process = Process.Start(info);
            // Blocks until the solver exits; there is no timeout.
            process.WaitForExit();

            // If the solver produced no output file, ReadAllText throws instead of returning
            // false.
            string output = File.ReadAllText(OutputFile);

            // The solver writes "Stopping." when it halts on an error, so finding it marks the run
            // as failed.
            if (output.Contains("Stopping."))
                return false;

            return true;
        }

        #endregion

        #region Model Definition
        
        /// <summary>
        /// Adds a new step to the simulation, which will define a specific
        /// environment or geochemical reaction to occur.
        /// </summary>
        /// <returns>Returns an instance of SimulationStep, which you can use
        /// to configure as needed.</returns>
        public SimulationStep AddStep()
        {
            // New step ids are 1-based and follow the current step count, matching the renumbering
            // in RemoveStepAt.
            SimulationStep step = new SimulationStep(this, m_speciesMap, m_steps.Count + 1);
            m_steps.Add(step);

            return step;
        }

        /// <summary>
        /// Retrieves the simulation step at the specified index.
        /// </summary>
        public SimulationStep this[int index]
        {
            get { return m_steps[index]; }
        }

        /// <summary>
        /// Gets the number of steps currently defined.
        /// </summary>
        public int StepCount
        {
            get { return m_steps.Count; }
        }

        /// <summary>
        /// Removes the step at the specified index.
        /// </summary>
        /// <param name="index">The index of the step to remove.</param>
        public void RemoveStepAt(int index)
        {
            // Out-of-range indices are ignored rather than throwing.
            if (index < 0 || index >= m_steps.Count)
                return;

            m_steps.RemoveAt(index);

            // Remaining steps are renumbered 1..n so ids stay consecutive after a removal.
            for (int i = 0; i < m_steps.Count; i++)
                m_steps[i].Id = i + 1;
        }

        /// <summary>
        /// Retrieves the solutions that can be referenced up to the specified step.
        /// </summary>
        /// <param name="targetStep">The step to retrieve references solutions up to.</param>
        public SolutionReference[] GetSolutionReferences(SimulationStep targetStep)
        {
            // Keyed by solution id so the result is sorted by id and a later definition of the
            // same id replaces the earlier one.
            SortedList<int, SolutionReference> list = new SortedList<int, SolutionReference>();

            foreach(var step in m_steps)
            {
                foreach(var solution in step.Solutions)
                {
                    // A solution covering a range adds one reference per id, so StartId 1 and
                    // EndId 3 yields ids 1, 2 and 3; EndId below StartId adds none.
                    for(int i = solution.StartId; i <= solution.EndId; i++)
                    {
                        if (list.ContainsKey(i))
                        {
                            list[i] = new SolutionReference()
                            {
                                Id = i,
                                Description = solution.Description
                            };
                        }

                        else
                        {
                            list.Add(i, new SolutionReference()
                            {
                                Id = i,
                                Description = solution.Description
                            });
                        }
                    }
                }

                // The target step's own solutions are included, but its saved output is not, since
                // the loop stops before the save below.
                if ((object)step == (object)targetStep)
                    break;

                // A step that saves its solution makes that id available to later steps,
                // overriding any solution defined with the same id.
                if(step.SaveSolution)
                {
                    int saveId = step.SaveSolutionAs;

                    SolutionReference sRef = new SolutionReference()
                    {
                        Id = saveId,
                        Description = string.Format("Step {0} output", step.Id)
                    };

                    if (list.ContainsKey(saveId))
                        list[saveId] = sRef;
                    else
                        list.Add(saveId, sRef);
                }
            }

            return list.Values.ToArray();
        }
        #endregion

        #region Properties
        private string m_workingDirectory;
        private string m_inputFileName;
        private string m_thermoFile;
        private string m_phreeqcPath;

        /// <summary>
        /// Gets the file name of the input file, including the full path.
        /// </summary>
        public string InputFile { get; private set; }

        /// <summary>
        /// Gets the file name of the output file, including the full path.
        /// </summary>
        public string OutputFile { get; private set; }

        /// <summary>
        /// Gets or sets the title of the current model.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets a comment for the current model.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets the thermodynamic database in use.
        /// </summary>
        public ThermodynamicDatabase Database { get; private set; }

        private List<SimulationStep> m_steps = new List<SimulationStep>();

        private Dictionary<int, ThermodynamicDatabase.MasterSpecies> m_speciesMap = new Dictionary<int, ThermodynamicDatabase.MasterSpecies>();

        /// <summary>
        /// Gets the selected output instance.
        /// </summary>
        public PHREEQCOutput SelectedOutput { get; private set; } = new PHREEQCOutput();
        #endregion
    }
}

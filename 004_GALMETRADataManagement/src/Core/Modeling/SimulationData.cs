using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// Represents the serialized form of PHREEQCSimulation. This class is typically generated when saving a
    /// project.
    /// </summary>
    internal class SimulationData
    {
        /// <summary>
        /// Creates the serializable data of the specified simulation.
        /// </summary>
        /// <param name="source">The source simulation.</param>
        public static SimulationData FromSimulation(PHREEQCSimulation source)
        {
            // The arrays are copied by reference, so changes to the simulation's selected-output
            // arrays after this call show through the data object.
            SimulationData data = new SimulationData
            {
                Title = source.Title,
                Comment = source.Comment,
                DatabaseId = source.Database.Id,
                OutputFile = source.SelectedOutput.SelectedOutputFile,
                Totals = source.SelectedOutput.Totals,
                Molalities = source.SelectedOutput.Molalities,
                Activities = source.SelectedOutput.Activities,
                EquilibriumPhases = source.SelectedOutput.EquilibriumPhases,
                SaturationIndicies = source.SelectedOutput.SaturationIndicies,
                Gases = source.SelectedOutput.Gases,
            };

            // Steps are stored in simulation order, which ToSimulation relies on when it adds them
            // back one by one.
            for (int i = 0; i < source.StepCount; i++)
            {
                var step = source[i];

                var stepData = new StepData
                {
                    Id = step.Id,
                    PhaseAssemblage = step.PhaseAssemblage,
                    UseSolution = step.UseSolution,
                    SolutionToUse = step.SolutionToUse,
                    UserPunch = step.UserPunch,
                    SaveSurfaceAssemblage = step.SaveSurfaceAssemblage,
                    SavePhaseAssemblage = step.SavePhaseAssemblage,
                    SaveSolution = step.SaveSolution,
                    SaveSolutionAs = step.SaveSolutionAs,
                    Description = step.Description,
                    NodeName = step.NodeName
                };

                foreach (var sol in step.Solutions)
                {
                    // Concentrations is stored by reference here, while ToSimulation copies entry
                    // by entry.
                    stepData.Solutions.Add(new SolutionData
                    {
                        AutoPE = sol.AutoPE,
                        Description = sol.Description,
                        StartId = sol.StartId,
                        EndId = sol.EndId,
                        NodeName = sol.NodeName,
                        Concentrations = sol.Concentrations,
                        Density = sol.Density,
                        RedoxCouple = sol.RedoxCouple,
                        Units = sol.Units,
                        PH = sol.PH,
                        PE = sol.PE,
                        Temperature = sol.Temperature
                    });
                }

                // The assemblage collections are copied to new lists, but the elements in them are
                // shared with the simulation.
                stepData.PhaseAssemblageData = new PhaseAssemblageData
                {
                    StartId = step.EquilibriumPhases.StartId,
                    EndId = step.EquilibriumPhases.EndId,
                    Enabled = step.EquilibriumPhases.Enabled,
                    Description = step.EquilibriumPhases.Description,
                    UseSolution = step.EquilibriumPhases.UseSolution,
                    SolutionToUse = step.EquilibriumPhases.SolutionToUse,
                    SaveSolution = step.EquilibriumPhases.SaveSolution,
                    SolutionToSaveAs = step.EquilibriumPhases.SolutionToSaveAs,
                    NodeName = step.EquilibriumPhases.NodeName,
                    Phases = step.EquilibriumPhases.Phases.ToList()
                };

                stepData.ExchangeAssemblageData = new ExchangeAssemblageData
                {
                    StartId = step.ExchangeAssemblage.StartId,
                    EndId = step.ExchangeAssemblage.EndId,
                    Enabled = step.ExchangeAssemblage.Enabled,
                    Description = step.ExchangeAssemblage.Description,
                    UseSolution = step.ExchangeAssemblage.UseSolution,
                    SolutionToUse = step.ExchangeAssemblage.SolutionToUse,
                    EquilibrateWithSolution = step.ExchangeAssemblage.EquilibrateWithSolution,
                    SolutionToEquilibrateWith = step.ExchangeAssemblage.SolutionToEquilibrateWith,
                    Exchanges = step.ExchangeAssemblage.Exchanges.ToList()
                };

                stepData.GasAssemblageData = new GasAssemblageData
                {
                    StartId = step.GasAssemblage.StartId,
                    EndId = step.GasAssemblage.EndId,
                    Enabled = step.GasAssemblage.Enabled,
                    Description = step.GasAssemblage.Description,
                    FixedPressure = step.GasAssemblage.FixedPressure,
                    SpecifyPressure = step.GasAssemblage.SpecifyPressure,
                    SpecifyVolume = step.GasAssemblage.SpecifyVolume,
                    SpecifyTemperature = step.GasAssemblage.SpecifyTemperature,
                    Pressure = step.GasAssemblage.Pressure,
                    Volume = step.GasAssemblage.Volume,
                    Temperature = step.GasAssemblage.Temperature,
                    UseSolution = step.GasAssemblage.UseSolution,
                    EquilibrateWithSolution = step.GasAssemblage.EquilibrateWithSolution,
                    SolutionToEquilibrateWith = step.GasAssemblage.SolutionToEquilibrateWith,
                    NodeName = step.GasAssemblage.NodeName,
                    Gases = step.GasAssemblage.Gases.ToList()
                };

                stepData.ReactionData = new ReactionData
                {
                    StartId = step.Reaction.StartId,
                    EndId = step.Reaction.EndId,
                    Enabled = step.Reaction.Enabled,
                    Description = step.Reaction.Description,
                    Mols = step.Reaction.Mols,
                    StepCount = step.Reaction.StepCount,
                    Parts = step.Reaction.Parts.ToList()
                };

                stepData.SurfaceAssemblageData = new SurfaceAssemblageData
                {
                    StartId = step.SurfaceAssemblage.StartId,
                    EndId = step.SurfaceAssemblage.EndId,
                    Enabled = step.SurfaceAssemblage.Enabled,
                    Description = step.SurfaceAssemblage.Description,
                    DiffusionMode = step.SurfaceAssemblage.DiffusionMode,
                    LayerThickness = step.SurfaceAssemblage.LayerThickness,
                    OnlyCounterIons = step.SurfaceAssemblage.OnlyCounterIons,
                    EquilibrateWithSolution = step.SurfaceAssemblage.EquilibrateWithSolution,
                    EquilibrationSolutionId = step.SurfaceAssemblage.EquilibrationSolutionId,
                    Surfaces = step.SurfaceAssemblage.Surfaces.ToList()
                };

                // Mix parts are copied to a list here and wrapped in a new BindingList on load.
                stepData.MixData = new MixData
                {
                    StartId = step.Mix.StartId,
                    EndId = step.Mix.EndId,
                    Enabled = step.Mix.Enabled,
                    Description = step.Mix.Description,
                    Parts = step.Mix.Parts.ToList()
                };

                stepData.TemperatureData = new TemperatureData
                {
                    Enabled = step.ReactionTemperature.Enabled,
                    Method = step.ReactionTemperature.Method,
                    LinearFrom = step.ReactionTemperature.LinearFrom,
                    LinearTo = step.ReactionTemperature.LinearTo,
                    LinearStepCount = step.ReactionTemperature.LinearStepCount,
                    ValueList = step.ReactionTemperature.ValueList.ToList()
                };

                stepData.PressureData = new PressureData
                {
                    Enabled = step.ReactionPressure.Enabled,
                    Method = step.ReactionPressure.Method,
                    LinearFrom = step.ReactionPressure.LinearFrom,
                    LinearTo = step.ReactionPressure.LinearTo,
                    LinearStepCount = step.ReactionPressure.LinearStepCount,
                    ValueList = step.ReactionPressure.ValueList.ToList()
                };

                data.Steps.Add(stepData);
            }

            return data;
        }

        /// <summary>
        /// Creates a PHREEQCSimulation from the current data.
        /// </summary>
        /// <param name="phreeqcPath">The path to the desktop PHREEQC executable.</param>
        public PHREEQCSimulation ToSimulation(string phreeqcPath)
        {
            // Passing null for the working directory and file name gives the defaults, so the
            // restored simulation always writes to the temporary PHREEQC folder and "PHR.in"
            // whatever it used before saving.
            PHREEQCSimulation simulation = new PHREEQCSimulation(ChemicalServices.Modeling.GetThermodynamicDatabase(DatabaseId), phreeqcPath, null, null)
            {
                Title = Title,
                Comment = Comment
            };

            // Restoring SelectedOutputFile has no lasting effect on runs, because WriteFile resets
            // it from the working directory.
            simulation.SelectedOutput.SelectedOutputFile = OutputFile;
            simulation.SelectedOutput.Totals = Totals;
            simulation.SelectedOutput.Molalities = Molalities;
            simulation.SelectedOutput.Activities = Activities;
            simulation.SelectedOutput.EquilibriumPhases = EquilibriumPhases;
            simulation.SelectedOutput.SaturationIndicies = SaturationIndicies;
            simulation.SelectedOutput.Gases = Gases;

            // AddStep numbers steps by position, so the saved Id is applied afterwards to keep the
            // stored value.
            foreach (var step in Steps)
            {
                var targetStep = simulation.AddStep();
                targetStep.Id = step.Id;
                targetStep.PhaseAssemblage = step.PhaseAssemblage;
                targetStep.UseSolution = step.UseSolution;
                targetStep.SolutionToUse = step.SolutionToUse;
                targetStep.UserPunch = step.UserPunch;
                targetStep.SaveSurfaceAssemblage = step.SaveSurfaceAssemblage;
                targetStep.SavePhaseAssemblage = step.SavePhaseAssemblage;
                targetStep.SaveSolution = step.SaveSolution;
                targetStep.SaveSolutionAs = step.SaveSolutionAs;
                targetStep.Description = step.Description;
                targetStep.NodeName = step.NodeName;

                foreach (var solution in step.Solutions)
                {
                    var sol = new Solution
                    {
                        AutoPE = solution.AutoPE,
                        Description = solution.Description,
                        StartId = solution.StartId,
                        EndId = solution.EndId,
                        NodeName = solution.NodeName,
                        Density = solution.Density,
                        RedoxCouple = solution.RedoxCouple,
                        Units = solution.Units,
                        PH = solution.PH,
                        PE = solution.PE,
                        Temperature = solution.Temperature
                    };

                    // A duplicate key already present in the new solution's concentrations makes
                    // Add throw.
                    foreach (string key in solution.Concentrations.Keys)
                        sol.Concentrations.Add(key, solution.Concentrations[key]);

                    targetStep.Solutions.Add(sol);
                }

                //set the phase assemblage data
                targetStep.EquilibriumPhases.StartId = step.PhaseAssemblageData.StartId;
                targetStep.EquilibriumPhases.EndId = step.PhaseAssemblageData.EndId;
                targetStep.EquilibriumPhases.Enabled = step.PhaseAssemblageData.Enabled;
                targetStep.EquilibriumPhases.Description = step.PhaseAssemblageData.Description;
                targetStep.EquilibriumPhases.UseSolution = step.PhaseAssemblageData.UseSolution;
                targetStep.EquilibriumPhases.SolutionToUse = step.PhaseAssemblageData.SolutionToUse;
                targetStep.EquilibriumPhases.SaveSolution = step.PhaseAssemblageData.SaveSolution;
                targetStep.EquilibriumPhases.SolutionToSaveAs = step.PhaseAssemblageData.SolutionToSaveAs;
                targetStep.EquilibriumPhases.NodeName = step.PhaseAssemblageData.NodeName;

                // Loaded phases, exchanges, gases, surfaces and reaction parts are added to the
                // step's existing collections rather than replacing them.
                foreach (var phase in step.PhaseAssemblageData.Phases)
                    targetStep.EquilibriumPhases.Phases.Add(phase);

                //set the exchange assemblage data
                targetStep.ExchangeAssemblage.StartId = step.ExchangeAssemblageData.StartId;
                targetStep.ExchangeAssemblage.EndId = step.ExchangeAssemblageData.EndId;
                targetStep.ExchangeAssemblage.Enabled = step.ExchangeAssemblageData.Enabled;
                targetStep.ExchangeAssemblage.Description = step.ExchangeAssemblageData.Description;
                targetStep.ExchangeAssemblage.UseSolution = step.ExchangeAssemblageData.UseSolution;
                targetStep.ExchangeAssemblage.SolutionToUse = step.ExchangeAssemblageData.SolutionToUse;
                targetStep.ExchangeAssemblage.EquilibrateWithSolution = step.ExchangeAssemblageData.EquilibrateWithSolution;
                targetStep.ExchangeAssemblage.SolutionToEquilibrateWith = step.ExchangeAssemblageData.SolutionToEquilibrateWith;

                foreach (var exchange in step.ExchangeAssemblageData.Exchanges)
                    targetStep.ExchangeAssemblage.Exchanges.Add(exchange);

                //set the gas assemblage data
                targetStep.GasAssemblage.StartId = step.GasAssemblageData.StartId;
                targetStep.GasAssemblage.EndId = step.GasAssemblageData.EndId;
                targetStep.GasAssemblage.Enabled = step.GasAssemblageData.Enabled;
                targetStep.GasAssemblage.Description = step.GasAssemblageData.Description;
                targetStep.GasAssemblage.FixedPressure = step.GasAssemblageData.FixedPressure;
                targetStep.GasAssemblage.SpecifyPressure = step.GasAssemblageData.SpecifyPressure;
                targetStep.GasAssemblage.SpecifyVolume = step.GasAssemblageData.SpecifyVolume;
                targetStep.GasAssemblage.SpecifyTemperature = step.GasAssemblageData.SpecifyTemperature;
                targetStep.GasAssemblage.Pressure = step.GasAssemblageData.Pressure;
                targetStep.GasAssemblage.Volume = step.GasAssemblageData.Volume;
                targetStep.GasAssemblage.Temperature = step.GasAssemblageData.Temperature;
                targetStep.GasAssemblage.UseSolution = step.GasAssemblageData.UseSolution;
                targetStep.GasAssemblage.EquilibrateWithSolution = step.GasAssemblageData.EquilibrateWithSolution;
                targetStep.GasAssemblage.SolutionToEquilibrateWith = step.GasAssemblageData.SolutionToEquilibrateWith;
                targetStep.GasAssemblage.NodeName = step.GasAssemblageData.NodeName;

                foreach (var gas in step.GasAssemblageData.Gases)
                    targetStep.GasAssemblage.Gases.Add(gas);

                //set the reaction data
                targetStep.Reaction.StartId = step.ReactionData.StartId;
                targetStep.Reaction.EndId = step.ReactionData.EndId;
                targetStep.Reaction.Enabled = step.ReactionData.Enabled;
                targetStep.Reaction.Description = step.ReactionData.Description;
                targetStep.Reaction.Mols = step.ReactionData.Mols;
                targetStep.Reaction.StepCount = step.ReactionData.StepCount;

                foreach (var part in step.ReactionData.Parts)
                    targetStep.Reaction.Parts.Add(part);

                //set the surface assemblage data
                targetStep.SurfaceAssemblage.StartId = step.SurfaceAssemblageData.StartId;
                targetStep.SurfaceAssemblage.EndId = step.SurfaceAssemblageData.EndId;
                targetStep.SurfaceAssemblage.Enabled = step.SurfaceAssemblageData.Enabled;
                targetStep.SurfaceAssemblage.Description = step.SurfaceAssemblageData.Description;
                targetStep.SurfaceAssemblage.DiffusionMode = step.SurfaceAssemblageData.DiffusionMode;
                targetStep.SurfaceAssemblage.LayerThickness = step.SurfaceAssemblageData.LayerThickness;
                targetStep.SurfaceAssemblage.OnlyCounterIons = step.SurfaceAssemblageData.OnlyCounterIons;
                targetStep.SurfaceAssemblage.EquilibrateWithSolution = step.SurfaceAssemblageData.EquilibrateWithSolution;
                targetStep.SurfaceAssemblage.EquilibrationSolutionId = step.SurfaceAssemblageData.EquilibrationSolutionId;

                foreach (var surface in step.SurfaceAssemblageData.Surfaces)
                    targetStep.SurfaceAssemblage.Surfaces.Add(surface);

                targetStep.Mix.Enabled = step.MixData.Enabled;
                targetStep.Mix.Description = step.MixData.Description;
                targetStep.Mix.StartId = step.MixData.StartId;
                targetStep.Mix.EndId = step.MixData.EndId;
                // The mix parts collection is replaced outright, unlike the other collections,
                // which are appended to.
                targetStep.Mix.Parts = new System.ComponentModel.BindingList<MixPortion>(step.MixData.Parts);

                targetStep.ReactionTemperature.Enabled = step.TemperatureData.Enabled;
                targetStep.ReactionTemperature.Method = step.TemperatureData.Method;
                targetStep.ReactionTemperature.LinearFrom = step.TemperatureData.LinearFrom;
                targetStep.ReactionTemperature.LinearTo = step.TemperatureData.LinearTo;
                targetStep.ReactionTemperature.LinearStepCount = step.TemperatureData.LinearStepCount;

                // Temperature and pressure values are appended to the step's existing value lists.
                foreach (double value in step.TemperatureData.ValueList)
                    targetStep.ReactionTemperature.ValueList.Add(value);

                targetStep.ReactionPressure.Enabled = step.PressureData.Enabled;
                targetStep.ReactionPressure.Method = step.PressureData.Method;
                targetStep.ReactionPressure.LinearFrom = step.PressureData.LinearFrom;
                targetStep.ReactionPressure.LinearTo = step.PressureData.LinearTo;
                targetStep.ReactionPressure.LinearStepCount = step.PressureData.LinearStepCount;

                foreach (double value in step.PressureData.ValueList)
                    targetStep.ReactionPressure.ValueList.Add(value);
            }

            // Selected-output values restored above are not recalculated; call
            // GetModeledParameters or ApplyMappedTotals to rebuild them from the database.
            return simulation;
        }

        #region Data Members
        /// <summary>
        /// Gets or sets the model title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the model comment.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the Id of the database in use.
        /// </summary>
        public int DatabaseId { get; set; }

        /// <summary>
        /// Gets or sets the selected output file of the simulation.
        /// </summary>
        public string OutputFile { get; set; }

        /// <summary>
        /// Gets or sets the selected totals from the simulation output file.
        /// </summary>
        public string[] Totals { get; set; } = new string[0];

        /// <summary>
        /// Gets or sets the selected molalities from the simulation output file.
        /// </summary>
        public string[] Molalities { get; set; } = new string[0];

        /// <summary>
        /// Gets or sets the selected activities from the simulation output file.
        /// </summary>
        public string[] Activities { get; set; } = new string[0];

        /// <summary>
        /// Gets or sets the selected equilibrium phases available from the simulation output file.
        /// </summary>
        public string[] EquilibriumPhases { get; set; } = new string[0];

        /// <summary>
        /// Gets or sets the selected saturation indicies available from the simulation output file.
        /// </summary>
        public string[] SaturationIndicies { get; set; } = new string[0];

        /// <summary>
        /// Gets or sets the selected gases available from the simulation output file.
        /// </summary>
        public string[] Gases { get; set; } = new string[0];

        /// <summary>
        /// Gets the list of simulation steps defining the model run.
        /// </summary>
        public List<StepData> Steps { get; set; } = new List<StepData>();

        #endregion
    }

    /// <summary>
    /// Represents the serialized data of a simulation step (SimulationStep).
    /// </summary>
    public class StepData
    {
        /// <summary>
        /// Gets or sets the Id assigned to the Simulation step.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the phase assemblage chosen for the Simulation step.
        /// </summary>
        public int PhaseAssemblage { get; set; }

        /// <summary>
        /// Gets or sets whether a saved solution will be used prior to performing the step.
        /// </summary>
        public bool UseSolution { get; set; }

        /// <summary>
        /// Gets or sets which solution should be used prior to performing the step.
        /// </summary>
        public int SolutionToUse { get; set; }

        /// <summary>
        /// Gets or sets the user punch data (-la chemical formulas).
        /// </summary>
        public string UserPunch { get; set; }

        /// <summary>
        /// Determines if the next step should use this step's surface intialization calculations
        /// when dealing with surface complexation.
        /// </summary>
        public bool SaveSurfaceAssemblage { get; set; }

        /// <summary>
        /// Determines if the next step should use this step's equilibrium phase calculation results.
        /// </summary>
        public bool SavePhaseAssemblage { get; set; }

        /// <summary>
        /// Determines if the next step should use the solution calculated in this step.
        /// </summary>
        public bool SaveSolution { get; set; }

        /// <summary>
        /// Gets or sets the Id under which the solution calculated in this step is saved.
        /// </summary>
        public int SaveSolutionAs { get; set; }

        /// <summary>
        /// Gets or sets the description of the step.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the name of the node for this step.
        /// </summary>
        public string NodeName { get; set; }

        /// <summary>
        /// Gets the collection of solutions involved with this simulation step.
        /// </summary>
        public List<SolutionData> Solutions = new List<SolutionData>();

        /// <summary>
        /// Gets the phase assemblages for this simulation step.
        /// </summary>
        public PhaseAssemblageData PhaseAssemblageData { get; set; } = new PhaseAssemblageData();

        /// <summary>
        /// Gets the exchange assemblage for this simulation step.
        /// </summary>
        public ExchangeAssemblageData ExchangeAssemblageData { get; set; } = new ExchangeAssemblageData();

        /// <summary>
        /// Gets the gas assemblage for this simulation step.
        /// </summary>
        public GasAssemblageData GasAssemblageData { get; set; } = new GasAssemblageData();

        /// <summary>
        /// Gets the reaction for this simulation step.
        /// </summary>
        public ReactionData ReactionData { get; set; } = new ReactionData();

        /// <summary>
        /// Gets the surface assemblage for this simulation step.
        /// </summary>
        public SurfaceAssemblageData SurfaceAssemblageData { get; set; } = new SurfaceAssemblageData();

        /// <summary>
        /// Gets the mix data for this simulation step.
        /// </summary>
        public MixData MixData { get; set; } = new MixData();

        /// <summary>
        /// Gets the temperature influence settings for this simulation step.
        /// </summary>
        public TemperatureData TemperatureData { get; set; } = new TemperatureData();

        /// <summary>
        /// Gets the pressure influence settings for this simulation step.
        /// </summary>
        public PressureData PressureData { get; set; } = new PressureData();
    }

    /// <summary>
    /// Represents the serializable data related to a PhaseAssemblage in a simulation.
    /// </summary>
    public class PhaseAssemblageData
    {
        /// <summary>
        /// Gets or sets the starting Id in PHREEQC.
        /// </summary>
        public int StartId { get; set; }

        /// <summary>
        /// Gets or sets the ending Id in PHREEQC.
        /// </summary>
        public int EndId { get; set; }

        /// <summary>
        /// Determines if the phase assemblage has been enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the description for the phase assemblage.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Determines if a prior solution should be used when calculating the phase assemblage.
        /// </summary>
        public bool UseSolution { get; set; }

        /// <summary>
        /// Gets or sets the solution Id to use prior to calculating the phase assemblage.
        /// </summary>
        public int SolutionToUse { get; set; }

        /// <summary>
        /// Determines if the solution resulting from the calculation is saved.
        /// </summary>
        public bool SaveSolution { get; set; }

        /// <summary>
        /// Gets the Id to use as a base solution for subsequent steps.
        /// </summary>
        public int SolutionToSaveAs { get; set; }

        /// <summary>
        /// Gets or sets the name of the node for the phase assemblage.
        /// </summary>
        public string NodeName { get; set; }

        /// <summary>
        /// Gets the collection of equilibrium phases.
        /// </summary>
        public List<EquilibriumPhase> Phases { get; set; } = new List<EquilibriumPhase>();
    }

    /// <summary>
    /// Represents the serialized data for the Exchange assemblage in a simulation.
    /// </summary>
    public class ExchangeAssemblageData
    {
        /// <summary>
        /// Gets or sets the starting Id in PHREEQC.
        /// </summary>
        public int StartId { get; set; }

        /// <summary>
        /// Gets or sets the ending Id in PHREEQC.
        /// </summary>
        public int EndId { get; set; }

        /// <summary>
        /// Determines if the exchange assemblage has been enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the description for the exchange assemblage.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Determines if a prior solution should be used when calculating the exchange assemblage.
        /// </summary>
        public bool UseSolution { get; set; }

        /// <summary>
        /// Gets or sets the solution Id to use prior to calculating the exchange assemblage.
        /// </summary>
        public int SolutionToUse { get; set; }

        /// <summary>
        /// Determines if the exchange should equilibrate with the specified solution.
        /// </summary>
        public bool EquilibrateWithSolution { get; set; }

        /// <summary>
        /// Gets or sets the solution Id to use to equilibrate the exchange with.
        /// </summary>
        public int SolutionToEquilibrateWith { get; set; }

        /// <summary>
        /// Gets the list of exchanges to calculate for the simulation step.
        /// </summary>
        public List<Exchange> Exchanges { get; set; } = new List<Exchange>();
    }

    /// <summary>
    /// Represents the serialized data of a GasAssemblage in a simulation.
    /// </summary>
    public class GasAssemblageData
    {
        /// <summary>
        /// Gets or sets the starting Id in PHREEQC.
        /// </summary>
        public int StartId { get; set; }

        /// <summary>
        /// Gets or sets the ending Id in PHREEQC.
        /// </summary>
        public int EndId { get; set; }

        /// <summary>
        /// Determines if the gas assemblage has been enabled.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Gets or sets the description for the gas assemblage.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets whether the pressure is fixed.
        /// </summary>
        public bool FixedPressure { get; set; } = true;

        /// <summary>
        /// Gets or sets whether Pressure is specified.
        /// </summary>
        public bool SpecifyPressure { get; set; }

        /// <summary>
        /// Gets or sets whether the volume is specified.
        /// </summary>
        public bool SpecifyVolume { get; set; }

        /// <summary>
        /// Gets or sets whether the temperature is specified.
        /// </summary>
        public bool SpecifyTemperature { get; set; }

        /// <summary>
        /// Gets or sets the fixed pressure to react at.
        /// </summary>
        public double Pressure { get; set; }

        /// <summary>
        /// Gets or sets the fixed volume to react at.
        /// </summary>
        public double Volume { get; set; }

        /// <summary>
        /// Gets or sets the fixed temperature to react at.
        /// </summary>
        public double Temperature { get; set; }

        /// <summary>
        /// Gets or sets the prior solution the reaction uses.
        /// </summary>
        public int UseSolution { get; set; }

        /// <summary>
        /// Determines if the gas should calculate pressure in equilibrium with the specified solution.
        /// </summary>
        public bool EquilibrateWithSolution { get; set; }

        /// <summary>
        /// Gets or sets which solution to use when using EquilibrateWithSolution
        /// </summary>
        public int SolutionToEquilibrateWith { get; set; }

        /// <summary>
        /// Gets or sets the name of the node for the gas assemblage.
        /// </summary>
        public string NodeName { get; set; }

        /// <summary>
        /// Gets the list of gases for this simulation step.
        /// </summary>
        public List<Gas> Gases { get; set; } = new List<Gas>();
    }

    /// <summary>
    /// Represents the serialized data of a PHREEQC reaction.
    /// </summary>
    public class ReactionData
    {
        /// <summary>
        /// Gets or sets the starting Id in PHREEQC.
        /// </summary>
        public int StartId { get; set; }

        /// <summary>
        /// Gets or sets the ending Id in PHREEQC.
        /// </summary>
        public int EndId { get; set; }

        /// <summary>
        /// Determines if the reaction is enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the description of the reaction.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the moles for the reaction.
        /// </summary>
        public double Mols { get; set; }

        /// <summary>
        /// Gets or sets the step count for the reaction.
        /// </summary>
        public int StepCount { get; set; }

        /// <summary>
        /// Gets or sets the parts that make up the reaction.
        /// </summary>
        public List<ReactionPart> Parts { get; set; } = new List<ReactionPart>();
    }

    /// <summary>
    /// Represents the serialized data of a SurfaceAssemblage in a simulation.
    /// </summary>
    public class SurfaceAssemblageData
    {
        /// <summary>
        /// Gets or sets the starting Id in PHREEQC.
        /// </summary>
        public int StartId { get; set; }

        /// <summary>
        /// Gets or sets the ending Id in PHREEQC.
        /// </summary>
        public int EndId { get; set; }

        /// <summary>
        /// Determines if the surface is enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the description of the surface assemblage.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Determines the diffusion mode of the surface.
        /// </summary>
        public LayerDiffusion DiffusionMode { get; set; }

        /// <summary>
        /// Gets or sets the layer thickness of the surface.
        /// </summary>
        public double LayerThickness { get; set; }

        /// <summary>
        /// Determines if only counter ions should be calculated in the surface assemblage.
        /// </summary>
        public bool OnlyCounterIons { get; set; }

        /// <summary>
        /// Determines if the surface should equilibrate with a specific solution.
        /// </summary>
        public bool EquilibrateWithSolution { get; set; }

        /// <summary>
        /// Gets or sets the solution Id to use to equilibrate the surface assemblage.
        /// </summary>
        public int EquilibrationSolutionId { get; set; }

        /// <summary>
        /// Gets the list of surfaces to calculate for the simulation step.
        /// </summary>
        public List<Surface> Surfaces { get; set; } = new List<Surface>();
    }
}

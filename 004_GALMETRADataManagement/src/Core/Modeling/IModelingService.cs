/*
 * Chemistry modeling service. It manages thermodynamic databases and their species mapping,
 * computes saturation indices for samples, and stores simulations. A PHREEQC settings provider is
 * handed in through SetSettingsProvider.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.Core.Modeling
{
    public interface IModelingService
    {
        void SetSettingsProvider(IPHREEQCSettings settings);

        void AddThermodynamicDatabase(ThermodynamicDatabase database, string fileContents);

        void UpdateThermodynamicDatabase(ThermodynamicDatabase database);

        ThermodynamicDatabase GetDefaultThermodynamicDatabase();

        ThermodynamicDatabase GetThermodynamicDatabase(int id);

        List<ThermodynamicDatabase> GetThermodynamicDatabases();

        void DeleteThermodynamicDatabase(ThermodynamicDatabase database);

        System.Data.DataTable GetSpeciesMapping(ThermodynamicDatabase database);

        /// <summary>
        /// A single sample returns its SimulationResult directly. The two overloads below take a
        /// sample set, or a list plus an explicit database, report results through IProgress, and
        /// accept a CancellationToken to stop.
        /// </summary>
        SimulationResult CalculateSaturationIndices(ISample sample);

        void CalculateSaturationIndices(IStationGroup sampleSet, System.IProgress<SimulationResult> progress, System.Threading.CancellationToken cancellationToken);

        void CalculateSaturationIndices(List<ISample> samples, System.IProgress<SimulationResult> progress, ThermodynamicDatabase database, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Returns master parameters grouped under string keys.
        /// </summary>
        Dictionary<string, List<MasterParameter>> GetParametersFromThermoDynamicDatabase(ThermodynamicDatabase database);

        List<ISimulationSettings> GetAllSimulations();

        /// <summary>
        /// Simulations pair ISimulationSettings with PHREEQCSimulation data. Create returns the new
        /// settings, Update writes data for existing settings, and GetSimulationData reads it back.
        /// </summary>
        void UpdateSimulation(ISimulationSettings simulation, PHREEQCSimulation data);

        PHREEQCSimulation GetSimulationData(ISimulationSettings simulation);

        ISimulationSettings CreateNewSimulation(string simulationName, PHREEQCSimulation data);
    }
}

using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    /// <summary>
    /// Checks and creates the required station, sample and result parameters, and deletes
    /// parameters. These calls may show prompts to the user.
    /// </summary>
    public interface IFormsParameterService
    {
        /// <summary>
        /// Default name of the master chemical list.
        /// </summary>
        string MasterChemicalListDefaultName { get; }

        /// <summary>
        /// Default path of the master chemical list.
        /// </summary>
        string MasterChemicalListDefaultPath { get; }

        /// <summary>
        /// Path of the master chemical list, which MasterChemicalListDefaultPath gives a default
        /// for.
        /// </summary>
        string MasterChemicalListPath { get; }

        /// <summary>
        /// Creates the required site parameters if they are missing or different, generates prompts.
        /// </summary>
        /// <param name="structureChanged">True, if the schema has changed.</param>
        /// <returns>True, if the parameters are valid.</returns>
        bool CreateRequiredStationParameters(out bool structureChanged);

        /// <summary>
        /// Creates the required sample parameters if they are missing or different, generates prompts.
        /// </summary>
        /// <param name="structureChanged">True, if the schema has changed.</param>
        /// <returns>True, if the parameters are valid.</returns>
        bool CreateRequiredSampleParameters(out bool structureChanged);

        /// <summary>
        /// Creates the required result parameters if they are missing or different, generates prompts.
        /// </summary>
        /// <param name="structureChanged">True, if the schema has changed.</param>
        /// <returns>True, if the parameters are valid.</returns>
        bool CreateRequiredResultParameters(out bool structureChanged);

        /// <summary>
        /// Enforces missing or different required parameters, genrerates a prompt.
        /// </summary>
        /// <returns>True, if an action was taken.</returns>
        bool EnforceRequiredParameters();


        /// <summary>
        /// Deletes the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter to delete.</param>
        /// <param name="showPrompts">Whether to show the option to save a report or confirmation prompts.</param>
        /// <returns>True, if the parameter was successfully deleted.</returns>
        bool DeleteParameter(IParameter parameter, bool showPrompts);
    }
}

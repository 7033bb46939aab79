using GALMETRA.DataManagement.Core.Modeling;

namespace GALMETRA.DataManagement.Chemistry.Modeling
{
    /// <summary>
    /// The owner of a simulation's steps, told by a StepSettingsControl when its step changes.
    /// </summary>
    public interface IStepListener
    {
        /// <summary>
        /// Called after a setting of the step changed.
        /// </summary>
        void Update();

        /// <summary>
        /// The step that defines or saves a solution with the given id, other than this step's own
        /// save; null when none. sameStep is true when that step defines the solution itself.
        /// </summary>
        SimulationStep WhoIsUsingId(SimulationStep step, int id, out bool sameStep);
    }
}

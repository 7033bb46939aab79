namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// What a wizard step may change on the wizard that hosts it.
    /// </summary>
    public interface IFormWizard
    {
        bool NextEnabled { get; set; }

        bool BackEnabled { get; set; }

        bool CancelEnabled { get; set; }

        /// <summary>
        /// While false, the wizard cannot be closed.
        /// </summary>
        bool CanClose { get; set; }

        string NextButtonText { get; set; }

        /// <summary>
        /// The wizard's first step of type <typeparamref name="T"/>; null if it has none.
        /// </summary>
        WizardUserControl GetStepOfType<T>();
    }
}

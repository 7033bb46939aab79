using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// One step of a <see cref="FormWizard"/>. On Next the wizard validates the step
    /// (<see cref="PerformValidation"/>) and starts its action (<see cref="StartAction"/>); the step
    /// reports the end of the action with <see cref="FinishAction"/>, and on success the wizard
    /// moves on.
    /// </summary>
    public class WizardUserControl : UserControl
    {
        /// <summary>
        /// Raised by <see cref="FinishAction"/> with whether the step's action succeeded.
        /// </summary>
        public event Action<bool> ActionFinished;

        /// <summary>
        /// The step's title, shown in the wizard's list of steps.
        /// </summary>
        public virtual string Title
        {
            get { return Name; }
        }

        /// <summary>
        /// The values the steps of one wizard share.
        /// </summary>
        public Dictionary<string, object> Parameters { get; set; }

        /// <summary>
        /// The wizard that hosts the step.
        /// </summary>
        public IFormWizard FormWizard { get; set; }

        /// <summary>
        /// The position of the step in the wizard's list of steps.
        /// </summary>
        public int StepIndex { get; set; }

        /// <summary>
        /// A step that is skipped is passed over when moving next or back.
        /// </summary>
        public virtual bool SkipStep { get; set; }

        /// <summary>
        /// Whether the step was last reached with the Back button.
        /// </summary>
        public bool IsBackButtonClicked { get; set; }

        /// <summary>
        /// Refreshes the step each time it is shown.
        /// </summary>
        public virtual void UpdateView()
        {
        }

        /// <summary>
        /// Checks the step's input before its action starts; the default accepts it.
        /// </summary>
        public virtual bool PerformValidation()
        {
            return true;
        }

        /// <summary>
        /// Starts the step's action. The default has nothing to do and reports success at once.
        /// </summary>
        public virtual void StartAction()
        {
            FinishAction(true);
        }

        /// <summary>
        /// Whether the wizard may be cancelled while this step is shown; the default allows it.
        /// </summary>
        public virtual bool CanCloseWizard()
        {
            return true;
        }

        /// <summary>
        /// Reports the end of the step's action to the wizard.
        /// </summary>
        public void FinishAction(bool resultCode)
        {
            ActionFinished?.Invoke(resultCode);
        }
    }
}

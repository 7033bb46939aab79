using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Keeps the steps of a <see cref="FormWizard"/> and which of them is current. Before the first
    /// <see cref="NextStep"/> no step is current; moving next past the last step finishes the
    /// wizard.
    /// </summary>
    public class WizardController
    {
        private readonly List<WizardUserControl> m_steps = new List<WizardUserControl>();
        private int m_currentIndex = -1;

        public WizardController()
        {
        }

        public WizardController(WizardUserControl firstStep)
        {
            AddStep(firstStep);
        }

        public void AddStep(WizardUserControl step)
        {
            m_steps.Add(step);
        }

        /// <summary>
        /// The current step; null before the first step and once finished.
        /// </summary>
        public WizardUserControl CurrentControl
        {
            get
            {
                if (m_currentIndex < 0 || m_currentIndex >= m_steps.Count)
                {
                    return null;
                }
                return m_steps[m_currentIndex];
            }
        }

        public bool IsFirstStep
        {
            get { return m_currentIndex <= 0; }
        }

        public bool IsLastStep
        {
            get { return m_currentIndex == m_steps.Count - 1; }
        }

        /// <summary>
        /// True once the wizard moved next from its last step.
        /// </summary>
        public bool IsFinish
        {
            get { return m_steps.Count > 0 && m_currentIndex >= m_steps.Count; }
        }

        /// <summary>
        /// While true the wizard keeps its Cancel button disabled during a step's action.
        /// </summary>
        public bool DisableCancelButton { get; set; }

        public void NextStep()
        {
            m_currentIndex++;
        }

        public void PreviousStep()
        {
            m_currentIndex--;
        }

        /// <summary>
        /// Settles a move: it cannot go before the first step nor further than just past the last.
        /// </summary>
        public void CommitStep()
        {
            if (m_currentIndex < 0)
            {
                m_currentIndex = 0;
            }
            else if (m_currentIndex > m_steps.Count)
            {
                m_currentIndex = m_steps.Count;
            }
        }

        /// <summary>
        /// Validates the current step; true when there is none.
        /// </summary>
        public bool PerformValidations()
        {
            WizardUserControl current = CurrentControl;
            return current == null || current.PerformValidation();
        }
    }
}

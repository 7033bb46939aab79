/*
 * Tracks a wizard's position as a committed step and a pending target step that NextStep and
 * PreviousStep move within 1 to the total; CommitStep makes the target current and
 * RollBackGOTOStep discards it.
 */
namespace GALMETRA.DataManagement.ImportChemicalData
{
    public class WizardController
    {
        /// <summary>
        /// Both start at 0, before any step, so the first NextStep moves the target to 1.
        /// </summary>
        int m_currentStep = 0;
        int m_gotoStep =0;
        int m_totalNumberOfSteps = 2;

        public WizardController(int numberOfSteps)
        {
            this.m_totalNumberOfSteps = numberOfSteps;
        }
        public bool IsFirstStep { get { return m_gotoStep == 1; } }
        public bool IsLastStep { get { return m_gotoStep == m_totalNumberOfSteps; } }

        /// <summary>
        /// True once the committed step is the last one and the target has not moved back from it.
        /// </summary>
        public bool IsFinish { get { return m_currentStep == m_totalNumberOfSteps && m_gotoStep >= m_currentStep; } }

        public int CurrentStep
        {
            get
            {
                return m_currentStep;
            }
        }
        public int NextStep()
        {
            if (m_gotoStep < this.m_totalNumberOfSteps)
            {
                m_gotoStep++;
            }
            return m_gotoStep;
        }
        public int PreviousStep()
        {
            if (m_gotoStep > 1)
            {
                m_gotoStep--;
            }
            return m_gotoStep;
        }
        public void RollBackGOTOStep()
        {
            m_gotoStep = m_currentStep;
        }
        public void CommitStep()
        {
            this.m_currentStep = this.m_gotoStep;
        }
    }
}

using System;

namespace GALMETRA.IO
{
    /// <summary>
    /// Runs the given action once, when disposed.
    /// </summary>
    public class DisposableAction : IDisposable
    {
        private Action m_action;

        public DisposableAction(Action action)
        {
            m_action = action;
        }

        public void Dispose()
        {
            Action action = m_action;
            m_action = null;
            if (action != null) action();
        }
    }
}

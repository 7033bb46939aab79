/*
 * Tears down the provider's event connection under a lock on the instance. When a connection point
 * is held, each sink's cookie is unadvised, the sink list is emptied, and the COM connection point
 * is released and set to null, so a later call finds it null and does nothing.
 */
namespace IntFrm {
    internal sealed partial class IInterpolEvents_EventProvider
    {
        /// <summary>
        /// Cleanup called by Dispose: unadvises every sink still connected and releases the
        /// connection point.
        /// </summary>
        private void Finalize()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (IInterpolEvents_SinkHelper sink in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    }
                    m_aEventSinkHelpers.Clear();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}

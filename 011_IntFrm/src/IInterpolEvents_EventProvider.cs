/*
 * Connects .NET to a COM object's connection-point events: the constructor keeps the object's
 * IConnectionPointContainer, and Init looks up the connection point for one fixed interface GUID
 * and creates an empty sink-helper list.
 */
namespace IntFrm {
    using System.Runtime.InteropServices;
    using System;
    using System.Security;
    internal sealed partial class IInterpolEvents_EventProvider : IInterpolEvents_Event, System.IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// The connection point and the sink list are both assigned only here, so they stay null
        /// until Init runs.
        /// </summary>
        private void Init() { System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null; System.Guid tempGuid = new System.Guid(0xD5B44044, 0x7847, 0x11D4, 0x9B, 0xBB, 0x00, 0xE0, 0x29, 0x22, 0x77, 0x30); m_ConnectionPointContainer.FindConnectionPoint(ref tempGuid, out tempConnectionPoint); m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tempConnectionPoint; m_aEventSinkHelpers = new System.Collections.ArrayList(); }
        /// <summary>
        /// The cast throws InvalidCastException if the object does not implement
        /// IConnectionPointContainer; no connection point is looked up yet.
        /// </summary>
        public IInterpolEvents_EventProvider (object RCWofConnectionPointContainer) { m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)RCWofConnectionPointContainer; }
        /// <summary>
        /// SuppressFinalize stops the garbage collector from finalizing this object again after
        /// Finalize has already run here.
        /// </summary>
        public void Dispose() { Finalize(); System.GC.SuppressFinalize(this); }
    }
}

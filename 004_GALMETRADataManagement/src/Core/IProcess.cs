/*
 * A long-running process is started with Start and reports progress through UpdateProgress with
 * ProgressInfo. ProgressFinished carries a bool. Abandon and CancellationPending cover stopping it
 * early.
 */
using System;

namespace GALMETRA.DataManagement.Core
{
    public delegate void ProgressEventHandler(object sender, EventArgs<ProgressInfo> e);
    public delegate void ProgressFinishedEventHandler(object sender, EventArgs<bool> e);    
    public interface IProcess
    {
        event ProgressEventHandler UpdateProgress;
        event ProgressFinishedEventHandler ProgressFinished;
        void Start();
        int TotalSteps { get; }
        bool IsRunning { get; }
        void Abandon();
        bool CancellationPending { get; }
    }
}

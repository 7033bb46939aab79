/*
 * Declares what a plume generator view supplies and accepts: read-only inputs (query, project and
 * plume names, column aliases, interpolation settings, grid bounds and node counts) plus methods
 * for reporting progress and changing control state.
 */
namespace GALMETRA.DataManagement.PlumeGeneratorModule
{
    using GALMETRA.Common;
    using GALMETRA.DataManagement.Core;
    using GALMETRA.Interpolation;

    public interface IPlumeGeneratorView
    {
        IQueryRecord Query { get; }

        string ProjectName { get; }

        string PlumeName { get; }

        int DateGranularity { get; }

        string XColumnAlias { get; }

        string YColumnAlias { get; }

        string ZColumnAlias { get; }

        string ValueColumnAlias { get; }

        string DateColumnAlias { get; }

        InterpolatorType InterpolationType { get; }

        bool InterpolateLogValues { get; }

        double MinX { get; }

        double MaxX { get; }

        double MinY { get; }

        double MaxY { get; }

        double MinZ { get; }

        double MaxZ { get; }

        /// <summary>
        /// XNodes, YNodes and ZNodes are plain ints, so nothing in this contract stops a zero or
        /// negative count.
        /// </summary>
        int XNodes { get; }

        int YNodes { get; }

        int ZNodes { get; }

        void UpdateProgress(int progressPercent, string msg);

        void UpdateProgressSlow(int progressPercent);

        /// <summary>
        /// Only X and Y bounds are passed here, even though the view also exposes Z bounds.
        /// </summary>
        void UpdateMinMaxLabels(double minX, double maxX, double minY, double maxY);

        /// <summary>
        /// A caller that omits the argument passes true.
        /// </summary>
        void EnableXYControls(bool enableOKHideProgress = true);

        void DeselectXYCombo();

        void EnableControls();

        void ConfirmAndCloseForm(bool nonZeroResult);
    }
}

/*
 * Describes a station-to-station row transfer as two read-only objects. The request names the
 * table, the source and target stations, copy or move, selected or all rows, and a conflict
 * strategy. The result holds counts of candidate rows, rows transferred and rows skipped for
 * primary-key collisions, plus a flag for a block caused by child tables. Two derived result
 * properties sort the duplicate outcome from those counts.
 */
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.StationManager
{
    /// <summary>
    /// Typisierter Request für einen Station-zu-Station-Datentransfer.
    /// </summary>
    public class StationDataTransferRequest
    {
        public Table Table { get; }
        public IStation SourceStation { get; }
        public IStation TargetStation { get; }
        public StationDataTransferMode Mode { get; }
        public StationDataTransferScope Scope { get; }
        public StationDataConflictStrategy ConflictStrategy { get; }

        /// <summary>
        /// Optional: Row-Werte der selektierten Zeilen.
        /// </summary>
        public List<object[]> SelectedRows { get; }

        /// <summary>
        /// Stores every argument as given without checking it, so SelectedRows stays null whenever
        /// no selectedRows list is passed.
        /// </summary>
        public StationDataTransferRequest(
            Table table,
            IStation sourceStation,
            IStation targetStation,
            StationDataTransferMode mode,
            StationDataTransferScope scope,
            StationDataConflictStrategy strategy,
            List<object[]> selectedRows = null)
        {
            Table = table;
            SourceStation = sourceStation;
            TargetStation = targetStation;
            Mode = mode;
            Scope = scope;
            ConflictStrategy = strategy;
            SelectedRows = selectedRows;
        }
    }

    /// <summary>
    /// Ergebnis eines Station-zu-Station-Datentransfers.
    /// </summary>
    public sealed class StationDataTransferResult
    {
        /// <summary>Anzahl der Transfer-Kandidaten.</summary>
        public int TotalCandidates { get; }

        /// <summary>Erfolgreich uebertragene Zeilen.</summary>
        public int Transferred { get; }

        /// <summary>Wegen PK-Kollision uebersprungene Zeilen.</summary>
        public int SkippedPKDuplicates { get; }

        /// <summary>True, wenn der Transfer wegen Child-Tables blockiert wurde.</summary>
        public bool BlockedByChildTables { get; }

        /// <summary>
        /// Example: 5 candidates, 0 transferred and 5 skipped gives true. With zero candidates it
        /// is false.
        /// </summary>
        public bool HasOnlyDuplicates =>
            TotalCandidates > 0 && Transferred == 0 && SkippedPKDuplicates > 0;

        /// <summary>
        /// Example: 3 transferred and 2 skipped gives true. If nothing was skipped, this and
        /// HasOnlyDuplicates are both false.
        /// </summary>
        public bool HasPartialDuplicates =>
            Transferred > 0 && SkippedPKDuplicates > 0;

        /// <summary>
        /// The counts are stored as passed, with no check that they agree with one another.
        /// </summary>
        public StationDataTransferResult(int totalCandidates, int transferred, int skippedPKDuplicates, bool blockedByChildTables)
        {
            TotalCandidates = totalCandidates;
            Transferred = transferred;
            SkippedPKDuplicates = skippedPKDuplicates;
            BlockedByChildTables = blockedByChildTables;
        }
    }

    public enum StationDataTransferMode { Copy, Move }
    public enum StationDataTransferScope { Selected, All }
    /// <summary>
    /// Skip is the only conflict strategy this enum defines.
    /// </summary>
    public enum StationDataConflictStrategy { Skip }
}

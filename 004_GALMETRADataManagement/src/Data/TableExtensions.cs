using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Data
{
    public static class TableExtensions
    {
        /// <summary>
        /// Case-insensitive match on the station table name; every other foreign key is kept,
        /// including duplicates to the same table.
        /// </summary>
        public static List<ForeignKey> AllForeignKeysButStation(this Table table)
        {
            List<ForeignKey> list = new List<ForeignKey>();
            foreach (ForeignKey item in table.ForeignKeys)
            {
                if (!item.ReferencedTable.Name.Equals("station", StringComparison.OrdinalIgnoreCase))
                {
                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Determines if this instance is the station table
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static bool IsStationTable(this Table table)
        {
            return table.Name.Equals("station", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Determines if this instance and the station table are related with each other in some way, i.e. the common denominator is the station id field.
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static bool IsStationRelatedTable(this Table table)
        {
            // The station table counts as related to itself.
            if (IsStationTable(table))
            {
                return true;
            }

            if (table.ForeignKeys.Count == 0)
            {
                return false;
            }

            foreach (ForeignKey fk in table.ForeignKeys)
            {
                // Only direct foreign keys into the known station Id field count; deeper chains
                // are handled by IsStationDescendant.
                if (fk.ReferencedFields.Contains(KnownFields.Station.Id))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if the ancestors of this instance are the station table, i.e. if the station table is in the foreign key chain in some way
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static bool IsStationDescendant(this Table table, HashSet<Table> visited = null)
        {
            // Recurses through referenced tables, visiting each table at most once so that a
            // cycle of foreign keys with no station ends.
            visited = visited ?? new HashSet<Table>();
            if (!visited.Add(table))
            {
                return false;
            }

            if (IsStationTable(table))
            {
                return true;
            }

            if (table.ForeignKeys.Count == 0)
            {
                return false;
            }

            foreach (ForeignKey fk in table.ForeignKeys)
            {
                // Compares against the KnownTables instance, while IsStationTable compares names;
                // both must describe the same table.
                if (fk.ReferencedTable == KnownTables.Station)
                {
                    return true;
                }

                if (IsStationDescendant(fk.ReferencedTable, visited))
                {
                    return true;
                }
            }

            return false;
        }

        public static Field GetStationIdField(this Table table)
        {

            if (table.ForeignKeys.Count == 0)
            {
                return null;
            }

            foreach (ForeignKey fk in table.ForeignKeys)
            {
                // Referenced and referencing fields are paired by index; the first key that hits
                // the station Id wins.
                for (int i = 0; i < fk.ReferencedFields.Count; i++)
                {
                    if (fk.ReferencedFields[i] == KnownFields.Station.Id)
                    {
                        return fk.ReferencingFields[i];
                    }
                }
            }

            return null;

        }

        /// <summary>
        /// A table with no foreign keys also returns true.
        /// </summary>
        public static bool TableHasNoOtherParentThanStation(this Table table)
        {
            foreach (ForeignKey fk in table.ForeignKeys)
            {
                if (!fk.ReferencedTable.Name.Equals("station", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool IsSampleTable(this Table table)
        {
            return table.Name.Equals("SYS_Sample", StringComparison.CurrentCultureIgnoreCase);
        }

        public static bool IsSampleAnalysisTable(this Table table)
        {
            return table.Name.Equals("SYS_SampleAnalysis", StringComparison.CurrentCultureIgnoreCase);
        }

        public static bool IsParameterTable(this Table table)
        {
            return table.Name.Equals("Parameter", StringComparison.CurrentCultureIgnoreCase);
        }
    }
}

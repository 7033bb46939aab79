/*
 * Imports sample rows in three steps. It selects every mapped source field under its destination
 * field's name, inserts that data into the sample table, and then reads the inserted samples back
 * joined to their stations. It relies on the base class's SourceDestinationMapping, in which every
 * mapping with a source field must already have a destination field; CreateTableNewFields supplies
 * destinations for unmapped source fields. The returned table has the station name as its first
 * column, followed by the mapped destination fields.
 */
using GALMETRA.DataManagement.Core.Import;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using GALMETRA.Common;
    using GALMETRA.DataManagement.Core.Data;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Data;

    public class SampleMigration : TableMigration
    {
        public SampleMigration()
        {
            
        }

        public override System.Data.DataTable Migrate()
        {
            IList<IQueryField> sampleFields = new List<IQueryField>();
            // After the loop this holds the table of the last mapped source field. At least one
            // mapping must have a source field, because the AQC_SYMBOL lookup below dereferences
            // it.
            Table sourceSampleTable = null;

            // proceed with the import  
            foreach (MappingSourceDestination mapping in SourceDestinationMapping)
            {
                if (mapping.SourceField != null)
                {
                    if (mapping.DestinationField == null)
                    {
                        throw new InvalidOperationException("Something is not right, destination should not be null by now");
                    }

                    sourceSampleTable = mapping.SourceField.Table;
                    var fieldAlias = mapping.DestinationField.Name;
                    // Aliasing each source field with its destination field's name makes the
                    // selected columns match the sample table's columns when the result is
                    // inserted.
                    sampleFields.Add(mapping.SourceField.As(fieldAlias));
                }
            }

            // When the source table has an AQC_SYMBOL column, it is carried over as the sample
            // symbol even though no mapping covers it.
            if (sourceSampleTable.GetFieldByName("AQC_SYMBOL") != null)
            {
                sampleFields.Add(sourceSampleTable.GetFieldByName("AQC_SYMBOL").As(KnownFields.Sample.Symbol.Name));
            }

            // all fields have been mapped
            Query insertQuery = Query.Select(sampleFields.ToArray());
            CoreServices.QueryExecuter.ParseQuery(insertQuery);
            var result = CoreServices.QueryExecuter.ExecuteDataTable(insertQuery);
            CoreServices.Data.General.InsertData(KnownTables.Sample, result);

            var selectFields = GetMappedDestinationFields();

            // Station name goes first so that it leads the returned columns. The join below
            // supplies it by matching the station id to the sample's station id.
            selectFields.Insert(0, KnownFields.Station.Name.As("Station name"));
            insertQuery = Query.Select(selectFields.ToArray()).InnerJoin(KnownTables.Station, KnownTables.Sample, Condition.Equal(KnownFields.Station.Id, KnownFields.Sample.StationId));
            CoreServices.QueryExecuter.ParseQuery(insertQuery);
            result = CoreServices.QueryExecuter.ExecuteDataTable(insertQuery);
            return result;
        }

        public override bool Validate()
        {
            // No checks run, so Validate always reports success.
            return true;
        }
    }
}

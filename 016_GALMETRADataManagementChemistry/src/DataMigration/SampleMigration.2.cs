/*
 * Copies mapped import rows into the sample table and returns a view of what was mapped. Migrate
 * selects each mapped source field under its destination field's name. When the source AQC_SYMBOL
 * column exists, it is added as the sample symbol. The query is run and its rows are inserted into
 * KnownTables.Sample, then the mapped destination fields are read back joined to their station.
 * Every mapping with a source field must already have a destination, which CreateTableNewFields in
 * the base class can supply.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    public class SampleMigration : TableMigration
    {
        public SampleMigration()
        {
        }

        public override System.Data.DataTable Migrate()
        {
            IList<IQueryField> selectFields = new List<IQueryField>();
            // Ends as the table of the last mapping that has a source field, so at least one such
            // mapping is needed before the AQC_SYMBOL check below.
            Table table = null;

            foreach (var map in SourceDestinationMapping)
            {
                if (map.SourceField != null)
                {
                    if (map.DestinationField == null)
                    {
                        throw new System.InvalidOperationException("Something is not right, destination should not be null by now");
                    }
                    table = map.SourceField.Table;
                    string alias = map.DestinationField.Name;
                    selectFields.Add(map.SourceField.As(alias));
                }
            }
			// add and map aqc symbol to sample symbol is needed
		    //add symbol mapping on sample
		    if (table.GetFieldByName("AQC_SYMBOL") != null)
		    {
			    selectFields.Add(table.GetFieldByName("AQC_SYMBOL").As(KnownFields.Sample.Symbol.Name));
		    }

			// select temp imported sample table with statiom id and map fields
			var q = Query.Select(selectFields.ToArray());
            CoreServices.QueryExecuter.ParseQuery(q);
            var dataTable = CoreServices.QueryExecuter.ExecuteDataTable(q);
            CoreServices.Data.General.InsertData(KnownTables.Sample, dataTable);

            List<IQueryField> matchedDestinationFields = GetMappedDestinationFields();
            // Station name goes in first position, and the inner join keeps only samples whose
            // StationId matches a station.
            matchedDestinationFields.Insert(0, KnownFields.Station.Name.As("Station name"));
            q = Query.Select(matchedDestinationFields.ToArray())
                .InnerJoin(KnownTables.Station, KnownTables.Sample, Condition.Equal(KnownFields.Station.Id, KnownFields.Sample.StationId));
            CoreServices.QueryExecuter.ParseQuery(q);
            dataTable = CoreServices.QueryExecuter.ExecuteDataTable(q);
            return dataTable;
        }

        public override bool Validate()
        {
            return true;
        }
    }
}

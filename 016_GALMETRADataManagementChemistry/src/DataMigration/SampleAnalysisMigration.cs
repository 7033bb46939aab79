using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Win.UltraWinTree;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using System.Linq;
using System.Data;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    
    public class SampleAnalysisMigration : TableMigration
    {
        public SampleAnalysisMigration(Field unitField)
        {
            SourceUnitField = unitField;
        }

        private Dictionary<string, int> GetSamples()
        {
            var result = new Dictionary<string, int>();
            var dataTable =
                CoreServices.QueryExecuter.ExecuteDataTable(
                    Query.Select(KnownFields.Sample.Name, KnownFields.Sample.Id));
            foreach (DataRow row in dataTable.Rows)
            {
                if (!result.ContainsKey(row[0].ToString()))
                {
                    result.Add(row[0].ToString(), Convert.ToInt32(row[1]));
                }
            }
            return result;
        } 

        private IList<IQueryField> GetSourceFields(out string sourceFieldChemicalName)
        {
            var fields = new List<IQueryField>();
            sourceFieldChemicalName = string.Empty;
            foreach (var mapping in this.SourceDestinationMapping)
            {
                if (mapping.SourceField != null)
                {
                    if (mapping.DestinationField == null)
                        throw new InvalidOperationException("Something is not right, destination should not be null by now");

                    var fieldName = mapping.DestinationField.Name;
                    if (fieldName.Equals("Parameter_Id", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // For Chemread file fields were not present in any table so parameterid is set to zero and special chars 
                        //were getting converted causing issues while converting chem file to excel. So using chemical name as fieldname
                        // used as fieldname for parameter id in chemistryleavesdata.xml and mapping xml files,
                        fieldName = mapping.SourceField.Name;
                        sourceFieldChemicalName = fieldName;
                    }
                    fields.Add(mapping.SourceField.As(fieldName));
                }
            }

            // The unit column is added to the select even when it is not mapped, because
            // conversion reads it per row.
            if (SourceUnitField != null && !fields.Where(s => s.BaseField.Equals(SourceUnitField)).Any())
                fields.Add(SourceUnitField.As(SourceUnitField.Name));

            // Migrate looks up rows by this column name, so the import cannot proceed without a
            // mapped chemical name.
            if (string.IsNullOrWhiteSpace(sourceFieldChemicalName))
                throw new InvalidOperationException("Chemical name not mapped");
            return fields;
        }

        public override DataTable Migrate()
        {
            var samples = GetSamples();
            ChemicalServices.Parameters.GetAllParameters();
            string sourceFieldChemicalName;
            Query query = Query.Select(GetSourceFields(out sourceFieldChemicalName).ToArray());
            CoreServices.QueryExecuter.ParseQuery(query);
            var importDataTable = CoreServices.QueryExecuter.ExecuteDataTable(query);
            importDataTable.Columns.Add("Parameter_Id", typeof(int));
            var processedChemicalNames = new List<string>();
            // The unit column carries the alias GetSourceFields gave the unit field: the name of
            // the destination it is mapped to, else its own name.
            string sourceUnitColumn = SourceUnitField == null ? null : SourceDestinationMapping.Where(m => SourceUnitField.Equals(m.SourceField)).Select(m => m.DestinationField.Name).FirstOrDefault() ?? SourceUnitField.Name;
            foreach (DataRow row in importDataTable.Rows)
            {
                // The chemical-name column exists only because GetSourceFields aliased the
                // Parameter_Id mapping to the source field name; it is removed again before
                // insert.
                var chemicalName = row[sourceFieldChemicalName].ToString();
                // Rows whose chemical name has no mapping entry have no parameter, and are deleted
                // so that they are not imported.
                var mapped = ChemicalParameterMappingTable.Where(o => o.SourceChemicalName.Equals(chemicalName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                if (mapped != null)
                {
                    // Each parameter's unit is updated at most once per run; a name is recorded
                    // only when an update was issued, so a matching unit is re-checked on later
                    // rows.
                    if(!processedChemicalNames.Contains(chemicalName))
                    { 
                        // The parameter takes the unit the user chose when it differs; with no
                        // unit chosen it keeps its own.
                        if(mapped.UserSelectedUnit != null && mapped.DestinationParameter.Unit?.UnitId != mapped.UserSelectedUnit.UnitId)
                        {
                            var updateQuery = Query.Update(KnownFields.Parameter.UnitId, mapped.UserSelectedUnit.UnitId)
                                .Where(Condition.Equal(KnownFields.Parameter.Id, mapped.DestinationParameter.Id));
                            CoreServices.QueryExecuter.ExecuteNonQuery(updateQuery);
                            processedChemicalNames.Add(chemicalName);
                        }
                    }
                    if (mapped.DestinationParameter != null)
                        row["Parameter_Id"] = mapped.DestinationParameter.Id;

                    // On entry Sample_Id holds the sample name from the source; it is swapped for
                    // the database id, or DBNull when no sample has that name.
                    var sampleName = row["Sample_Id"].ToString();
                    int? sampleId = null;
                    if(samples.ContainsKey(sampleName))
                    {
                        sampleId = samples[sampleName];  
                    }
                    
                    if(sampleId.HasValue)
                        row["Sample_Id"] = sampleId;
                    else
                        row["Sample_Id"] = DBNull.Value;

                    
                    #region unit conversion
                    if(SourceUnitField !=null)
                    {
                        var sourceUnitName = row[sourceUnitColumn].ToString();
                        var sourceUnitItem = UnitMappingTable.Where(u=> u.SourceUnitName.Equals(sourceUnitName, StringComparison.CurrentCultureIgnoreCase))?.FirstOrDefault()?.SourceMappedUnit;
                        // Conversion runs only when both units are known, they differ, and they
                        // share a category; otherwise the value is imported as read.
                        if (sourceUnitItem != null && sourceUnitItem!=null && mapped.DestinationParameter.Unit!=null && sourceUnitItem.UnitId != mapped.DestinationParameter.Unit.UnitId &&  sourceUnitItem.CategoryId == mapped.DestinationParameter.Unit.CategoryId)
                        {
                            var inValue = Convert.ToDouble(row["Value"]);
                            var outValue = ConcentrationConverter.Convert(sourceUnitItem, mapped.DestinationParameter.Unit,inValue, mapped.DestinationParameter);
                            row["Value"] = outValue;
                        }  
                    }
                    #endregion unit conversion 
                }
                else
                    row.Delete();
            }

            // Changes are accepted so the edited values are the current row state, and the deleted
            // rows gone, before columns are dropped and the table is inserted.
            importDataTable.AcceptChanges();
            //To delete the chemicalname from the columns, which was added temporarily to set in parameter column before Import
            importDataTable.Columns.Remove(sourceFieldChemicalName);
            //if a new parameter will be created we need to create the new unit field 
            //also, UnitId is not in the list of fields of sample analysis so I need to remove it 
            //before sending to import 
            if (SourceUnitField != null)
            {
                var unitField =
                    BaseServices.TemplateService.GetFieldByName("SYS_SampleAnalysis", SourceUnitField.Name);
                // The unit column is kept only if it is a new field being created or already
                // exists in the SYS_SampleAnalysis template; otherwise the insert would meet an
                // unknown column.
                if (importDataTable.Columns.Contains(SourceUnitField.Name) && 
                    !NewFields.Where(f=>f.Name.Equals(SourceUnitField.Name)).Any()
                    && unitField == null)
                    importDataTable.Columns.Remove(SourceUnitField.Name);
            }

            CoreServices.Data.General.InsertData(KnownTables.SampleAnalysis, importDataTable);

            #region Migration report 
            // The report re-reads all sample analysis rows joined to sample and parameter, so it
            // lists existing rows as well as the ones just inserted; rows without a matched sample
            // or parameter drop out of the inner joins.
            var mapping = GetMappedDestinationFields();
            mapping.Insert(0, KnownFields.Sample.Name.As(Resources.SampleName));
            mapping.Insert(1, KnownFields.Parameter.ShortName.As(Resources.Parameter));

            query = Query.Select(mapping.ToArray())
                   .InnerJoin(KnownTables.Sample, KnownTables.SampleAnalysis,
                Condition.Equal(KnownFields.Sample.Id, KnownFields.SampleAnalysis.SampleId))
                .InnerJoin(KnownTables.SampleAnalysis, KnownTables.Parameter, Condition.Equal(KnownFields.SampleAnalysis.ParameterId, KnownFields.Parameter.Id));
            CoreServices.QueryExecuter.ParseQuery(query);
            importDataTable = CoreServices.QueryExecuter.ExecuteDataTable(query);
            #endregion

            return importDataTable;
        }

        public override bool Validate()
        {
            
            return true;
        }
    }
}

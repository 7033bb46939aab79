/*
 * Holds the import state for one destination table: the source-to-destination field mappings, the
 * mapped source data, an optional parent-table mapping, and the stations, duplicated keys and
 * missing foreign keys found during validation. Setting SelectedTableFieldsMapping derives a
 * cached key list, and that step reads SelectedTable, so SelectedTable has to be set first.
 * SelectedTablePKFieldsMappingOnly picks its keys by table kind, and PKFieldsSeparatedByComma
 * joins them into one string. The removal methods delete rows from SelectedTableMapped and then
 * call AcceptChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    /// <summary>
    /// Subclasses supply ValidateData. Everything else here is shared mapping state and the
    /// row-removal helpers that act on SelectedTableMapped.
    /// </summary>
    [Serializable()]
    public abstract class DataFormat
    {
        private List<FieldMapping> m_selectedTableFieldsMapping;

        public abstract void ValidateData();

        public Data.Table SelectedTable { get; set; }
        public DataTable SelectedTableMapped { get; set; }
        public List<FieldMapping> SelectedTableFieldsMapping
        {
            get { return m_selectedTableFieldsMapping; }
            // For a station table, a mapping whose destination is Name counts as a key even when
            // IsPK is false. Assigning null throws in the foreach, and so does assigning before
            // SelectedTable is set when a mapping is not a key.
            set 
            { 
                m_selectedTableFieldsMapping = value;
                m_selectedTablePKFieldsMappingOnly = new List<FieldMapping>();
                foreach (FieldMapping fld in m_selectedTableFieldsMapping)
                {
                    if (fld.IsPK)
                        m_selectedTablePKFieldsMappingOnly.Add(fld);
                    else if (SelectedTable.IsStationTable() && fld.DestinationColumnName.Equals("Name", StringComparison.CurrentCultureIgnoreCase))
                        m_selectedTablePKFieldsMappingOnly.Add(fld);
                }
            }
        }

        /// <summary>
        /// For sample tables, the key is every mapping whose destination column is Name, compared
        /// ignoring case under the current culture. Any other table gets an empty list.
        /// </summary>
        public List<FieldMapping> GetSamplePK()
        {
            if (!SelectedTable.IsSampleTable())
                return new List<FieldMapping>();
            var retVal = from f in SelectedTableFieldsMapping where f.DestinationColumnName.Equals("Name", StringComparison.CurrentCultureIgnoreCase) select f;
            if(retVal == null)
                return null;
            return retVal.ToList<FieldMapping>();
        }

        /// <summary>
        /// For sample-analysis tables, this collects the mappings to Sample_Id and Parameter_Id. It
        /// stops once two matches are found, so later mappings are not examined.
        /// </summary>
        public List<FieldMapping> GetSampleAnalysisPK()
        {
            if (!SelectedTable.IsSampleAnalysisTable())
                return new List<FieldMapping>();
            List<FieldMapping> retVal = new List<FieldMapping>();
            foreach (FieldMapping f in SelectedTableFieldsMapping)
            {
                if (f.DestinationColumnName.Equals("Sample_Id", StringComparison.CurrentCultureIgnoreCase) || f.DestinationColumnName.Equals("Parameter_Id", StringComparison.CurrentCultureIgnoreCase))
                    retVal.Add(f);
                if (retVal.Count == 2)
                    break;
            }
            return retVal;
        }

        private List<FieldMapping> m_selectedTablePKFieldsMappingOnly;
        public List<FieldMapping> SelectedTablePKFieldsMappingOnly
        {
            // Sample and sample-analysis tables recompute their keys from the current mappings on
            // every read. Other tables return the list cached by the SelectedTableFieldsMapping
            // setter, which stays null until that setter runs.
            get 
            {
                if (SelectedTable.IsSampleAnalysisTable())
                    return GetSampleAnalysisPK();
                if (SelectedTable.IsSampleTable())
                    return GetSamplePK();
                return m_selectedTablePKFieldsMappingOnly; }
        }
        public string PKFieldsSeparatedByComma
        {
            // Example: keys Sample_Id and Parameter_Id give "Sample_Id,Parameter_Id,", and the
            // trailing comma is then cut. With no keys, the result is an empty string.
            get 
            {
                string retVal = "";
                foreach (FieldMapping fld in this.SelectedTablePKFieldsMappingOnly)
                    retVal += fld.DestinationColumnName + ",";
                
                if (!string.IsNullOrWhiteSpace(retVal))
                    retVal = retVal.Remove(retVal.LastIndexOf(","));
                return retVal;
            }
        }

        public DataTable ParentTableMapped { get; set; }
        private List<FieldMapping> m_parentTableFieldsMapping;
        

        public List<FieldMapping> ParentTableFieldsMapping
        {
            get { return m_parentTableFieldsMapping; }
            // Assigning null leaves an empty parent key list rather than a null one. Otherwise
            // only mappings flagged IsPK are kept as parent keys.
            set 
            { 
                m_parentTableFieldsMapping = value;
                m_parentTablePKFieldsMappingOnly = new List<FieldMapping>();
                if (value == null)
                {
                    m_parentTableFieldsMapping = null;
                    return;
                }
                foreach (FieldMapping fld in m_parentTableFieldsMapping)
                {
                    if (fld.IsPK)
                        m_parentTablePKFieldsMappingOnly.Add(fld);
                }
            }
        }

        private List<FieldMapping> m_parentTablePKFieldsMappingOnly;
        public List<FieldMapping> ParentTablePKFieldsMappingOnly
        {
            get { return m_parentTablePKFieldsMappingOnly; }
        }
        public bool UserChooseToMapParent { get; set; }

        
        /// <summary>
        /// Returns true when there is no parent mapping at all. Otherwise it returns false as soon
        /// as any mandatory parent mapping has a null or blank source column.
        /// </summary>
        public bool AllMandatoryParentFieldsMapped
        {
            get 
            {
                if (ParentTableFieldsMapping != null && ParentTableFieldsMapping.Count > 0)
                {
                    foreach (FieldMapping fm in ParentTableFieldsMapping.Where(oo => oo.IsMandatory))
                        if(fm.SourceColumnName==null || fm.SourceColumnName.Trim().Equals(""))
                            return false;
                    return true;
                }
                return true;
            }
        }

        private bool RejectStationsMissingInDB { get; set; }

        public List<string> StationsMissingOnDB{ get; set; }
        /// <summary>
        /// Returns the source column mapped to the destination Station, matched case-insensitively.
        /// When none is mapped, it falls back to the literal column name Station.
        /// </summary>
        public string SourceFieldMappedToStation
        {
            get
            {
                foreach (FieldMapping fm in SelectedTableFieldsMapping)
                {
                    if(string.Compare(fm.DestinationColumnName, "Station", true)==0)
                        return fm.SourceColumnName;    
                }
                return "Station";
            }
        }

        public bool UseStationNameAsKey { get; set; }
        public bool AutoCreateNewStations { get; set; }
        /// <summary>
        /// Identity fields and fields with UseField off are skipped in the mandatory check. A null
        /// or empty mapping list counts as not mapped. Parent mandatory fields are checked only
        /// when UserChooseToMapParent is set.
        /// </summary>
        public bool AllMandatoryFieldsAreMapped
        {
            get
            {
                if (SelectedTableFieldsMapping != null && SelectedTableFieldsMapping.Count > 0)
                {
                    foreach (FieldMapping fm in SelectedTableFieldsMapping.Where(oo => oo.IsMandatory))
                    {
                        if(!fm.IsIdentity && fm.UseField)
                            if (fm.SourceColumnName == null || fm.SourceColumnName.Trim() == "")
                                return false;
                    }

                    if (this.UserChooseToMapParent && !AllMandatoryParentFieldsMapped)
                        return false;
                    return true;
                }
                else
                    return false;

            }
        }

        public Dictionary<string, List<MandatoryFieldAndValues>> FKsMissingOnDBByTable { get; set; }
        public bool ReplaceDuplicatedPKsOnSelectedTable { get; set; }
        public List<MandatoryFieldAndValues> ListOfDuplicatedPKsOnSelectedTable { get; set; }

        public object Clone()
        {
            return ObjectCopier.Clone(this);
        }
        
        /// <summary>
        /// Keys are compared case-insensitively under the current culture. The dictionary is
        /// initialised here, so lookups work before anything is assigned.
        /// </summary>
        public Dictionary<string, int> DBSamples { get; set; } = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
        
        /// <summary>
        /// Returns without doing anything when no stations are missing or when new stations will be
        /// auto-created. Otherwise it deletes each mapped row whose Station value is in the missing
        /// list, and AcceptChanges commits the deletions so those rows leave the collection.
        /// </summary>
        public void RemoveRecordsWithIgnoredStations()
        {
            if (StationsMissingOnDB == null || StationsMissingOnDB.Count <= 0 || AutoCreateNewStations)
                return;
            for (int i = SelectedTableMapped.Rows.Count - 1; i >= 0; i--)
            {
                if (StationsMissingOnDB.Contains(SelectedTableMapped.Rows[i]["Station"].ToString()))
                    SelectedTableMapped.Rows[i].Delete();
            }
            SelectedTableMapped.AcceptChanges();
        }
        /// <summary>
        /// A row is removed only when its RowError contains the duplication message formatted with
        /// pks_comma. pks_comma therefore has to match the key text used when the error was
        /// written.
        /// </summary>
        public void RemoveDuplicatedRecordsFromSourceList(string pks_comma)
        {
            for (int i = SelectedTableMapped.Rows.Count - 1; i >= 0; i--)
            {
                if (SelectedTableMapped.Rows[i].HasErrors && SelectedTableMapped.Rows[i].RowError.Contains(string.Format(Properties.Resources.msgDuplication,pks_comma)))
                    SelectedTableMapped.Rows[i].Delete();
            }
            SelectedTableMapped.AcceptChanges();
        }
        /// <summary>
        /// Station tables read values from the column named station#name, while other tables use
        /// the source column mapped to Station. Values are returned distinct in first-seen order.
        /// List.Contains compares ordinally, so A1 and a1 are both kept.
        /// </summary>
        public List<string> GetListOfStations(DataTable sourceDataTable)
        {
            string columnThatHasStationValues;
            if (SelectedTable.IsStationTable())
                columnThatHasStationValues = "station#name";
            else
                columnThatHasStationValues = this.SourceFieldMappedToStation;
            if (string.IsNullOrWhiteSpace(columnThatHasStationValues))
                throw new MandatoryFieldsNotMappedException();
            List<string> retVal = new List<string>();
            foreach (var r in sourceDataTable.Rows)
            {
                string candidate = ((DataRow)r)[columnThatHasStationValues].ToString();
                if (!retVal.Contains(candidate))
                    retVal.Add(candidate);
            }
            return retVal;
        }

        internal void RemoveRecordsWithErrorsFromSelectedTable()
        {
            RemoveRowsWithErrors(SelectedTableMapped);
        }
        /// <summary>
        /// Removes every row that GetErrors reports, then commits with AcceptChanges. A null table,
        /// or a table with no errors, is left as it is.
        /// </summary>
        private void RemoveRowsWithErrors(DataTable dataTable)
        {
            if (dataTable == null)
                return;
            DataRow[] allErrors = dataTable.GetErrors();
            if (allErrors == null || allErrors.Length == 0)
                return;
            foreach (var ro in allErrors)
            {
                dataTable.Rows.Remove(ro);
            }
            dataTable.AcceptChanges();
        }
    }

    /// <summary>
    /// Pairs a field name with a list of values. The one- and no-argument constructors start with
    /// an empty list, so Values is non-null unless null is passed explicitly.
    /// </summary>
    [Serializable()]
    public class MandatoryFieldAndValues
    {
        public MandatoryFieldAndValues(string field, List<string> values)
        {
            Field = field;
            Values = values;
        }
        public MandatoryFieldAndValues(string field)
        {
            Field = field;
            Values = new List<string>();
        }
        public MandatoryFieldAndValues()
        {
            Field = "";
            Values = new List<string>();
        }
        public string Field { get; set; }
        public List<string> Values { get; set; }
    }
}

/*
 * Provides the shared state and post-processing for readers that turn a data source into a
 * DataTable. Subclasses set m_sourceType and implement ReadData and LoadTableNames. TableNames
 * calls LoadTableNames to fill the name list the first time it is read. After reading, a subclass
 * can call RemoveEmptyRows to drop blank rows and SplitColumnInToOtherColumns to add a text column
 * and a numeric column derived from one field. The names of those two added columns are kept in
 * instance fields, so RemoveSplitColumns and ColumnIsSplit only know the columns from the last
 * split made by the same reader.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Linq;


using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.EDDTemplate;

using GALMETRA.Common;
using GALMETRA.Common.Excel;
using GALMETRA.DataManagement.Core.Properties;

namespace GALMETRA.DataManagement.DataSourceReader
{
    public abstract class DataReader : IDataReader
    {
        #region ---Fields---
        protected DataReaderTypes m_sourceType;
        protected String m_dataSource;
        protected List<string> m_tableNames;

        public abstract DataTable ReadData();
        protected abstract void LoadTableNames();
        #endregion


        /// <summary>
        /// The start data row.
        /// </summary>
        private int m_startDataRow = 1;
        public virtual int StartDataRow
        {
            get
            {
                // Zero or negative values read back as 1, so StartDataRow is at least 1 even
                // though the setter stores any value.
                if (m_startDataRow <= 0)
                {
                    return 1;
                }
                return m_startDataRow;
            }
            set
            {
                m_startDataRow = value;
            }
        }

        /// <summary>
        /// The header row.
        /// </summary>
        public virtual int HeaderRow { get; set; }


        /// <summary>
        /// The Column To Split.
        /// </summary>
        public String ColumnToSplit { get; set; }


        public DataReader(String dataSource)
        {
            m_dataSource = dataSource;
        }


        public String DataSource
        {
            get
            {
                return m_dataSource;
            }
        }


        public int MaxRecords { get; set; }
        public DataReaderTypes Type
        {
            get
            {
                return m_sourceType;
            }
        }

        public String SelectedTableName { get; set; }

        public ReadOnlyCollection<string> TableNames
        {
            get
            {
                // The list is loaded once and then reused; a subclass that assigns m_tableNames
                // itself replaces the cached list. The wrapper gives callers a read-only view of
                // it.
                if (m_tableNames == null)
                {
                    LoadTableNames();
                }
                return new ReadOnlyCollection<string>(m_tableNames);
            }
        }

        protected void RemoveEmptyRows(DataTable dataTable)
        {
            if (dataTable == null)
            {
                return;
            }

            // Walks backwards so that deleting a row never shifts the index of a row still to be
            // checked. A row counts as empty when all its values, joined as strings, are empty or
            // whitespace; DBNull turns into an empty string, so a row of nulls and spaces is
            // removed.
            for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
            {
                DataRow row = dataTable.Rows[i];

                string rowValue = String.Empty;
                foreach (DataColumn column in dataTable.Columns)
                {
                    rowValue += row[column].ToString();
                }

                if (string.IsNullOrWhiteSpace(rowValue))
                {
                    row.Delete();
                }
            }
            // Delete only marks rows that were already committed; AcceptChanges takes them out of
            // the table and commits the remaining rows.
            dataTable.AcceptChanges();
        }

        /// <summary>
        /// Names of the two columns added by the last split; both stay empty until
        /// SplitColumnInToOtherColumns runs.
        /// </summary>
        string m_splitStringColumnName = "";
        string m_splitNumericColumnName = "";
        /// <summary>
        /// Parse the specified data table
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="fieldName"></param>
        protected void SplitColumnInToOtherColumns(DataTable dataTable, string fieldName)
        {
            // A null or empty table returns before the earlier split columns are removed, so any
            // that exist stay in place.
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                return;
            }

            if (!dataTable.Columns.Contains(fieldName))
            {
                throw new ArgumentException(string.Format(Resources.FieldDoesNotBelongToTable, fieldName, dataTable.TableName));
            }

            //remove pre existing columns
            this.RemoveSplitColumns(dataTable);

            // The added columns take the field name plus two suffixes from the resources. The
            // names are stored so that a later call can find and remove these columns.
            m_splitStringColumnName = fieldName + Resources.ColumnComplementNameQualifier;
            m_splitNumericColumnName = fieldName + Resources.ColumnComplementNameValue;

            string tempTextValue;
            double? tempNumericValue;

            dataTable.Columns.Add(m_splitStringColumnName, typeof(string));
            dataTable.Columns.Add(m_splitNumericColumnName, typeof(double));
            //extract the pairs
            foreach (DataRow row in dataTable.Rows)
            {
                // The parser gives back the text part and, where it finds one, a number. A missing
                // number is stored as DBNull, because the double column cannot hold a null.
                StringParser.ParseStringIntoStringAndNumber(row[fieldName]?.ToString(), out tempTextValue, out tempNumericValue);
                row[m_splitStringColumnName] = tempTextValue;
                if (tempNumericValue.HasValue)
                {
                    row[m_splitNumericColumnName] = tempNumericValue;
                }
                else
                {
                    row[m_splitNumericColumnName] =DBNull.Value;
                }
            }

            dataTable.AcceptChanges();
        }

        /// <summary>
        /// Removes split fields
        /// </summary>
        /// <param name="dataTable"></param>
        protected void RemoveSplitColumns(DataTable dataTable)
        {
            if (dataTable == null)
            {
                return;
            }

            // Only the two names stored by the last split are removed; columns added by another
            // reader instance are kept.
            if (dataTable.Columns.Contains(m_splitStringColumnName))
            {
                dataTable.Columns.Remove(m_splitStringColumnName);
            }

            if (dataTable.Columns.Contains(m_splitNumericColumnName))
            {
                dataTable.Columns.Remove(m_splitNumericColumnName);
            }
        }

        /// <summary>
        /// Checks whether the column is one of the split columns
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public bool ColumnIsSplit(String columnName)
        {
            // Compares case-sensitively against the names stored by the last split.
            if (columnName.Equals(m_splitNumericColumnName))
            {
                return true;
            }

            if (columnName.Equals(m_splitStringColumnName))
            {
                return true;
            }
            return false;
        }

    }
}

/*
 * Wraps a DataTable already held in memory as a reader source. ReadData hands back that same table
 * and records its name as the only table name and as the selection; it does not consult the header
 * and data row settings. The two row properties keep the data row after the header row.
 */
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core.Import;

namespace GALMETRA.DataManagement.DataSourceReader
{
    public class InMemoryReader : DataReader
    {
        DataTable _sourceData;
        int m_headerRow = 1;
        int m_startDataRow = 2;
        /// <summary>
        /// The base receives an empty source string because the data comes from the table passed
        /// in, not from a path.
        /// </summary>
        public InMemoryReader(DataTable data) : base(string.Empty)
        {
            this.m_sourceType = DataReaderTypes.InMemory;
            _sourceData = data;
        }

        protected override void LoadTableNames()
        {
            m_tableNames = new List<string>() { _sourceData.TableName };
        }

        public override DataTable ReadData()
        {
            LoadTableNames();
            this.SelectedTableName = _sourceData.TableName;
            return _sourceData;
        }

        public DataSet ReadDataSetStructure()
        {
            return null;
        }

        public override int StartDataRow
        {
            get
            {
                if (m_startDataRow <= 0)
                {
                    return 1;
                }
                return m_startDataRow;
            }
            set
            {
                // A start row at or above the header row is moved just past it: with header 1,
                // setting 1 stores 2.
                if (value <= this.m_headerRow)
                {
                    m_startDataRow = m_headerRow + 1;
                }
                else
                {
                    m_startDataRow = value;
                }
            }
        }
        public override int HeaderRow
        {
            get
            {
                // Zero or negative header values are stored as given but read back as 1.
                if (m_headerRow <= 0)
                {
                    return 1;
                }
                return m_headerRow;
            }
            set
            {
                // Raising the header drags the start row along: setting the header to 4 while
                // start is 2 stores start 5.
                m_headerRow = value;
                if (m_startDataRow <= m_headerRow)
                {
                    m_startDataRow = m_headerRow + 1;
                }
            }
        }
    }
}

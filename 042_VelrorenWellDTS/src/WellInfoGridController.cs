/*
 * Shows the reader's "Well" table in a read-only grid, one row per field, with columns for name,
 * description, unit and value. Init stores the grid and reader and configures the grid, so it must
 * run before ShowWellInfo, and the reader must already have data loaded. Fields and values are
 * paired by index. STRT, STOP, STEP and NULL values are reformatted as numbers, and DATE values
 * are reparsed. Any failure shows a message and blanks the cells.
 */
namespace Velroren.WellDTS {
    using System;
    using GALMETRA.Common;
    using GALMETRA.DataManagement.Data;

    /// <summary>
    /// the controller for displaying the Well information
    /// </summary>
	public class WellInfoGridController{
		private const string          WellTableName = "Well";
		/// <summary>
		/// Column indexes. ConfigGrid creates exactly these four columns.
		/// </summary>
		private const int             COL_NAME = 0;
		private const int             COL_DESC = 1;
		private const int             COL_UNIT = 2;
        private const int             COL_DATA = 3;

        private CustGrid              m_grid;
        private WellDataReader        m_reader;
	
        /// <summary>
        /// construction
        /// </summary>
		public WellInfoGridController(){
		}

        /// <summary>
        /// initializer
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="reader"></param>
        public void Init(CustGrid grid, WellDataReader reader){
			m_grid	= grid;
            m_reader = reader;
			ConfigGrid();
		}

        /// <summary>
        /// basic configuration of the grid
        /// </summary>
		private void ConfigGrid(){
            // Dropping the rows before setting the column count leaves the grid empty until
            // ShowWellInfo fills it.
            m_grid.Rows				= 0;
            m_grid.Cols				= 4;
            m_grid.AllowSorting = false;
            // The Data column widens on every resize of the grid.
            m_grid.AutoResizeLastCol = true;
            m_grid.ReadOnly = true;

			m_grid.SetColHeader(COL_NAME, "Name");
			m_grid.SetColHeader(COL_DESC, "Description");
			m_grid.SetColHeader(COL_UNIT, "Unit");
			m_grid.SetColHeader(COL_DATA, "Data");
			m_grid.SetColWidth(COL_NAME, 80);
			m_grid.SetColWidth(COL_DESC, 100);
			m_grid.SetColWidth(COL_UNIT, 60);
			m_grid.SetColWidth(COL_DATA, 140);
			m_grid.RowHeaderVisible = false;
            // Applies the width once now. With the row header hidden, 80+100+60 = 240 is used, so
            // Data gets ClientSize.Width − 240 − the scrollbar width − 4, but never less than 40.
            m_grid.AutoResizeLastColWidth();

		}

        /// <summary>
        /// reset the grid
        /// </summary>
		public void Clear() {
			// Only the text is cleared and the row count stays, so after a failure the grid keeps
			// its rows, all of them blank.
			int i;
			int j;
			int nRows = m_grid.Rows;
			int nCols = m_grid.Cols;

			for(i = 0; i < nRows; i++){
				for(j = 0; j < nCols; j++){
					m_grid.SetCell(i, j, "");
				}
			}
        }

        /// <summary>
        /// show the Well info
        /// </summary>
        public void ShowWellInfo(){
            WellFieldDef[] fields = null;
            string[] data = null;
            try
            {
                fields = m_reader.GetFields(WellTableName);
                data = m_reader.GetData(WellTableName);
                // One value is expected per field. The empty exception only routes a mismatch to
                // the error message.
                if (fields == null || data == null || fields.Length != data.Length)
                {
                    throw new Exception();
                }

                int i;
                int end = fields.Length;

                // Every row is resized here and all four of its cells are overwritten below.
                m_grid.Rows = end;

                for (i = 0; i < end; i++)
                {
                    m_grid.SetCell(i, COL_NAME, fields[i].m_strName);
                    m_grid.SetCell(i, COL_DESC, fields[i].m_strDesc);
                    m_grid.SetCell(i, COL_UNIT, fields[i].m_strUnit);
                    string dataValue = data[i];
                    string colName = fields[i].m_strName;
                    // Empty values are shown unchanged.
                    if (!dataValue.Equals(String.Empty))
                    {
                        // The names are compared case-insensitively, so "strt" matches too.
                        if (String.Compare(colName, "STRT", true) == 0 ||
                            String.Compare(colName, "STOP", true) == 0 ||
                            String.Compare(colName, "STEP", true) == 0 ||
                            String.Compare(colName, "NULL", true) == 0)
                        {
                            dataValue = CustConverter.ToString(CustConverter.ToDoubleE(dataValue));
                        }
                        if (String.Compare(colName, "DATE", true) == 0)
                        {
                            // A date that does not parse keeps its original text.
                            try
                            {
                                dataValue = DateTime.Parse(dataValue).ToString();
                            }
                            catch
                            {}
                        }
                    }
                    m_grid.SetCell(i, COL_DATA, dataValue);
                }
            }
            catch
            {
                // Exceptions thrown by the reader also land here, including the one raised when no
                // reader has been set.
                Messaging.ShowErrorMessage("Error in loading well information.");
                Clear();
            }
        }
    }
	
}

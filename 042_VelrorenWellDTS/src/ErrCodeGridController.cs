#region File Comments
//
// ErrCodeGridController 
#endregion

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace Velroren.WellDTS
{
    /// <summary>
    /// Responsible for the Error/Warning Message Panel
    /// </summary>
    public class ErrCodeGridController
    {
        #region Internal Fields

        /// <summary>
        /// These column indexes are shared by ConfigWarnGrid, UpdateGrid and OnPaintCell. Column 0
        /// never receives text and is only filled with a color when it is painted.
        /// </summary>
        private const int WarnGridColColor = 0;     //The 1st column is for the color
        private const int WarnGridColMeaning = 1;   //The 2nd column is for the error/warning                
        private const int WarnGridColReason = 2;    //The 3rd column is for the reason

        #endregion Internal Field 



        #region Constructors

        public ErrCodeGridController()
        {}

        #endregion Constructors

        #region Private Fields

        private CustGrid m_grid;
        private EnvSettings m_settings;
        private ArrayList m_vErrorList; 

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Init has to run before ErrorCodeList is assigned. UpdateGrid returns early while m_grid
        /// is null, so a list set earlier is not shown until it is assigned again. The OnPaintCell
        /// handler is what draws the color column.
        /// </summary>
        public void Init(CustGrid grid, EnvSettings settings)
        {
            m_grid = grid;
            m_settings = settings;
            m_grid.OnPaintCell += new PaintCell(OnPaintCell);
            ConfigWarnGrid();
        }

        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Config the data grid for warning and error
        /// </summary>
        private void ConfigWarnGrid()
        {
            m_grid.Cols = 3;
            m_grid.Rows = 0;
            m_grid.SetColWidth(WarnGridColColor, 60);
            m_grid.SetColWidth(WarnGridColMeaning, 100);

            m_grid.AutoResizeLastCol = true;            //auto resize the last column to occupy all the curve list space
            m_grid.SetColHeader(WarnGridColColor,   "Color"); 
            m_grid.SetColHeader(WarnGridColMeaning, "Meaning");
            m_grid.SetColHeader(WarnGridColReason, "Reason");
            // The grid is disabled, so it only displays the list and takes no edits.
            m_grid.Enabled = false;
            m_grid.RowHeaderVisible = false;            //We don't need the 1st kind of headers, we need which column title

            // Runs after the widths and headers are set, so the Reason column fills the remaining
            // width.
            m_grid.AutoResizeLastColWidth();
        }

        ///Update the Error/Warning List
        private void UpdateGrid()
        {
            // UpdateGrid makes one row per code and writes the type and reason text. A null or
            // empty list gives zero rows. Any exception, for example from an entry that is not a
            // RecordErrorCode, is swallowed and can leave the grid only partly filled.
            int i=0, n=0;            
            string strType = "";
            string strReason = "";
            RecordErrorCode errCode = RecordErrorCode.OK;

            if (m_grid == null) return;

            try
            {
                n = ErrorCounts;
                m_grid.Rows = n;
                for (i = 0; i < n; i++)
                {
                    // The unboxing cast needs each list entry to be a boxed RecordErrorCode.
                    errCode = (RecordErrorCode)m_vErrorList[i];
                    GetErrorInfo(errCode, ref strType, ref strReason);
                    m_grid.SetCell(i, WarnGridColMeaning, strType);
                    m_grid.SetCell(i, WarnGridColReason, strReason);

                }
            }
            catch { }
        }

        ///get the count of error array
        public int ErrorCounts
        {
            get { return (m_vErrorList!=null)?m_vErrorList.Count : 0; }
        }

        /// Set the Error/Warning Array 
        public ArrayList ErrorCodeList
        {
            // The property is write-only, and each assignment redraws the grid at once.
            set { m_vErrorList = value; UpdateGrid(); }            
        }

        /// Get Error Code 
        private void GetErrorInfo(RecordErrorCode code, ref string strType, ref string strReason)
        {
            // Codes other than the three handled here, OK included, give empty strings, so their
            // rows show blank Meaning and Reason cells.
            switch (code)
            {
                case RecordErrorCode.ErrPrimaryKey: strType = "Error";
                    strReason = "Primary key field is null.";
                    break;
                case RecordErrorCode.ErrType: 
                    strType = "Error";
                    strReason = "Data type is mis-matched.";
                    break;
                case RecordErrorCode.WarningCoord: 
                    strType = "Warning";
                    strReason = "Coordinate is not correct.";
                    break;
                default: strType = ""; strReason = ""; break;
            }
        }

        /// <summary>
        /// Colors follow the same grouping as GetErrorInfo: both error codes are red, the
        /// coordinate warning is yellow, and any other code stays white.
        /// </summary>
        private Color GetErrorColor(RecordErrorCode code)
        {
            Color clr = Color.White;
            switch (code)
            {
                case RecordErrorCode.ErrPrimaryKey:
                case RecordErrorCode.ErrType:    
                    clr = Color.Red;
                    break;
                case RecordErrorCode.WarningCoord: 
                    clr = Color.Yellow;
                    break;
                default:  break;
            }
            return clr;
        }

        /// Set the gradient brushes for each cell
        private void OnPaintCell(Graphics g, Rectangle bounds, CurrencyManager source,
                                                int rowNum, int colNum, Brush backBrush, Brush foreBrush,
                                                bool alignToRight, ref bool bHandled)
        {
            RecordErrorCode errCode = RecordErrorCode.OK;
			
            // Only the color column is custom painted; for other columns bHandled is left
            // untouched and the grid paints them itself.
            if (colNum != WarnGridColColor) return;
			
            // This guard skips row indexes outside the current list, for example after a shorter
            // list has been assigned.
            if (rowNum >= ErrorCounts || rowNum < 0) return;
			
            errCode = (RecordErrorCode)(m_vErrorList[rowNum]);
            // The brush is disposed after the cell is painted, and bHandled is set so the cell is
            // marked as already handled.
            using (SolidBrush sb = new SolidBrush( GetErrorColor(errCode)))
            {
                m_grid.PaintTextCell(g, bounds, source, rowNum, colNum, sb, foreBrush, alignToRight);
                bHandled = true;
            }            
        }



        #endregion Private Methods
    }
}

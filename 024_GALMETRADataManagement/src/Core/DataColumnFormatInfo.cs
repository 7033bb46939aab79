/*
 * Pairs a DataColumn with a display format string and caches the format's decimal-digit count,
 * recomputing it in the constructor and whenever FormatString is set.
 */
using System.Data;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// class that take a format type for a data column
    /// </summary>
    public class DataColumnFormatInfo
    {
        #region DataMembers

        private DataColumn m_column = null;
        private string m_format = null;
        private int m_decimalDigits = 0;

        #endregion DataMembers

        #region Constructors

        public DataColumnFormatInfo(DataColumn col, string strFormat)
        {
            m_column = col;
            m_format = strFormat;
            // Computes DecimalDigits right away, so it matches the format from construction on.
            UpdateDecimalDigits();
        }

        #endregion Constructors

        #region Public properties

        public DataColumn Column
        {
            get { return m_column; }
            set { m_column = value; }
        }

        public string FormatString
        {
            get
            { return m_format; }
            set
            {
                m_format = value;
                // Recomputing here keeps DecimalDigits in step with the format; changing Column
                // needs no recompute, since the count depends only on the format.
                UpdateDecimalDigits();
            }
        }

        public int DecimalDigits
        {
            get
            { return m_decimalDigits; }
        }

        #endregion Public properties

        #region Methods

        private void UpdateDecimalDigits()
        {
            int m, k;
            // Only the parser's second output becomes DecimalDigits; the first is discarded.
            UtilConverter.ParseFloatingFormattedString(m_format, out m, out k);
            m_decimalDigits = k;
        }

        #endregion Methods
    }
}

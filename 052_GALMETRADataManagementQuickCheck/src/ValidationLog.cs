/*
 * Holds one validation failure as passed to InvalidData listeners: the ValidationCode, the
 * offending value in Data, the message text and the CellError that locates the cell; Data defaults
 * to null.
 */
using System;

namespace GALMETRA.DataManagement.QuickChecker
{
    public class ValidationLog
    {
        #region Properties
        public Object Data { get; set; }
        public ValidationCode ValidationCode { get; set; }
        public String ValidationLogDescription { get; set; }
        public Object Tag { get; set; }
        public CellError CellError { get; set; }
        #endregion

        #region Constructors and Destructors
        public ValidationLog(ValidationCode code, Object data = null)
        {
            this.ValidationCode = code;
            this.Data = data;
        }
        #endregion
    }
}

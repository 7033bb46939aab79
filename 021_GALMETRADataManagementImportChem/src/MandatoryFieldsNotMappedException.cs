/*
 * Signals that mandatory fields were left unmapped, carrying only an optional message for the
 * user.
 */
using System;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public class MandatoryFieldsNotMappedException: Exception
    {
        public MandatoryFieldsNotMappedException()
        {
        }
        public MandatoryFieldsNotMappedException(string messageToUser)
            : base(messageToUser)
        {
        }
    }


}

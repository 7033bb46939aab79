/*
 * An exception type with only a parameterless constructor, so it carries no custom message or
 * inner exception.
 */
using System;

namespace GALMETRA.DataManagement.ImportData
{
    public class DuplicateDataCheckException : Exception
    {
        public DuplicateDataCheckException()
        {
        }
    }
}

/*
 * Signals a station name in the wrong format, carrying only an optional message.
 */
using System;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public class InvalidStationNameFormatException : Exception
    {
        public InvalidStationNameFormatException()
        {
        }
        public InvalidStationNameFormatException(string message)
            : base(message)
        {
        }
    }
}

/*
 * DataFormat subtype whose ValidateData does nothing, so it accepts any data.
 */
using System;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    [Serializable]
    public class SamplesInRowsDataFormat : DataFormat
    {
        public override void ValidateData()
        {
        }
    }
}

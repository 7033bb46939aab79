using GALMETRA.Common.Utils;
using GALMETRA.Common.Utils.Extensions;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    /// <summary>
    /// Validate file duplication
    /// </summary>
    internal interface IValidateFileDuplication
    {
        /// <summary>
        /// Validated
        /// </summary>
        event ValidatationEventHandler Validated;

        /// <summary>
        ///  ValidateFileDuplicationTask
        /// </summary>
        /// <param name="data">data</param>
        /// <param name="file">file</param>
        void Validate(DataFormat data, FileFormat file);
    }
}

using GALMETRA.Common.Utils.Extensions;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.DataProvider.Repositries;
using System.Windows.Forms;
using GALMETRA.Common.Utils;
using GALMETRA.Common.Utils.EventsArgs;
using GALMETRA.Common.Utils.Extensions.Contiguous;
using GALMETRA.Common.Utils.Extensions.Generics;
using GALMETRA.Common.Utils.WinForm;
using GALMETRA.Common.Utils.Mixins;
using DataAccessRepositry = GALMETRA.DataManagement.DataProvider.Repositries;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    /// <summary>
    /// ValidateDBDuplicationTask
    /// </summary>
    internal interface IValidateDBDuplication
    {
        /// <summary>
        /// Validated
        /// </summary>
        event ValidatationEventHandler Validated;

        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="projectID">projectID</param>
        /// <param name="data">data</param>
        /// <param name="file">file</param>
        void Validate(string projectID, DataFormat data, FileFormat file);
    }
}

using GALMETRA.Common.Utils.Extensions;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.DataProvider.Repositries;
using System.Windows.Forms;
using GALMETRA.Common.Utils;
using GALMETRA.Common.Utils.EventsArgs;
using GALMETRA.Common.Utils.Extensions.Contiguous;
using GALMETRA.Common.Utils.Extensions.Generics;
using GALMETRA.Common.Utils.WinForm;
using Velroren.welnenex.Util;
using Velroren.welnenex.Utils;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    /// <summary>
    /// ValidateMandatoryFieldsTask
    /// </summary>
    public interface IValidateMandatoryFields
    {

        /// <summary>
        /// Validated
        /// </summary>
        event ValidatationEventHandler Validated;

        /// <summary>
        /// MandatoryFields validate
        /// </summary>
        /// <param name="argument">The argument.</param>
        void Validate(DataFormat argument);

        /// <summary>
        /// Gets or sets a value indicating whether this instance is EDD instance.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is EDD instance; otherwise, <c>false</c>.
        /// </value>
        bool IsEDDInstance { get; set; }
    }
}

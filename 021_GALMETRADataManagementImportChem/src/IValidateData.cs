using GALMETRA.Common.Utils.Extensions;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.Common.Utils;
using GALMETRA.Common.Utils.EventsArgs;
using GALMETRA.Common.Utils.Extensions.Generics;
using GALMETRA.Common.Utils.WinForm;
using GALMETRA.Common.Utils.Extensions.Contiguous;
using GALMETRA.Common.Utils.Mixins.ListMixins;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    /// <summary>
    /// Validate Data
    /// </summary>
    public interface IValidateData
    {
        /// <summary>
        /// Pass the validation events
        /// </summary>
        event ValidatationEventHandler Validated;

        /// <summary>
        /// Validate the given argument
        /// </summary>
        /// <param name="data">the copied data grid view</param>
        /// <param name="file">The file information</param>
        void Validate(DataFormat data, FileFormat file);
    }
}

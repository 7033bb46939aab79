/*
 * Configures the parameter-list editor for the metadata section, which starts with no default
 * parameters; the picker is limited to sample and station parameters.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry.Design;

namespace GALMETRA.DataManagement.QcReportModule.Editors
{
    /// <summary>The metadata section: an open list of sample/station parameters to print.</summary>
    internal sealed class MetadataEditor : ParameterListSectionEditor
    {
        /// <summary>
        /// An empty array rather than null, so the section starts with no default rows.
        /// </summary>
        private static readonly IReadOnlyList<QcParameterRef> s_defaults = new QcParameterRef[0];

        protected override IReadOnlyList<QcParameterRef> Defaults => s_defaults;

        protected override void ConfigurePicker(ParameterSelector picker)
        {
            picker.ShowSampleParameters = true;
            picker.ShowStationParameters = true;
            picker.ShowAnalyzedParameters = false;
            picker.ShowCalculatedParameters = false;
            picker.ShowResultParameters = false;
            picker.ShowModeledParameter = false;
        }
    }
}

/*
 * Configures the parameter-list editor for the major-ions section: its default rows are the
 * catalog's major-ion parameters as measured values, and the picker is told to list analyzed
 * parameters.
 */
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Design;

namespace GALMETRA.DataManagement.QcReportModule.Editors
{
    /// <summary>The major-ions section: the ordered list of ion parameters to print.</summary>
    internal sealed class MajorIonsEditor : ParameterListSectionEditor
    {
        private static readonly IReadOnlyList<QcParameterRef> s_defaults =
            QcReportCatalog.MajorIonParams.Select(p => QcParameterRef.Of(p.InternalName, ParameterType.Measured)).ToList();

        protected override IReadOnlyList<QcParameterRef> Defaults => s_defaults;

        protected override void ConfigurePicker(ParameterSelector picker)
        {
            picker.ShowAnalyzedParameters = true;
        }
    }
}

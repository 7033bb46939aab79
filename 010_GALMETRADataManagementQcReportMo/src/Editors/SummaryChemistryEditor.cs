/*
 * Supplies the Summary Chemistry section's picker setting and default parameter list to the shared
 * parameter-list editor.
 */
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Design;

namespace GALMETRA.DataManagement.QcReportModule.Editors
{
    /// <summary>
    /// Parameter picker for the Summary Chemistry section. Defaults to the
    /// <see cref="QcReportCatalog.SummaryParams"/> list.
    /// </summary>
    internal sealed class SummaryChemistryEditor : ParameterListSectionEditor
    {
        /// <summary>
        /// Built once from the catalog by internal name with the default type; loading resolves by
        /// name only.
        /// </summary>
        private static readonly IReadOnlyList<QcParameterRef> s_defaults =
            QcReportCatalog.SummaryParams.Select(p => QcParameterRef.Of(p.InternalName)).ToList();

        protected override IReadOnlyList<QcParameterRef> Defaults => s_defaults;

        protected override void ConfigurePicker(ParameterSelector picker)
        {
            // Applied before the base constructor calls LoadParameterLists.
            picker.ShowAnalyzedParameters = true;
        }
    }
}

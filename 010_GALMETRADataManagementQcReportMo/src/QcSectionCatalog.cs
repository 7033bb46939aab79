/*
 * Builds section registries from the built-in entries of QcSectionRegistry.Catalog plus any custom
 * sections, and gives each section a factory for its editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.QcReportModule.Editors;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// The fixed, built-in QC report sections.
    /// </summary>
    public static class QcSectionCatalog
    {
        public static QcSectionRegistry Build()
        {
            return Build(null);
        }

        /// <summary>
        /// Built-in sections come first, in catalog order, followed by the custom ones. A null
        /// custom list is passed on to BuildCustomSections as is; the parameterless overload uses
        /// that path.
        /// </summary>
        public static QcSectionRegistry Build(IEnumerable<QcCustomSectionInfo> custom)
        {
            return new QcSectionRegistry(QcSectionRegistry.Catalog.Select(
                    i => (IQcSection)new QcSection(i.Id, i.Title, i.DefaultIncluded, i.DefaultOrder, i.HasEditor,
                        EditorFactoryFor(i.Id)))
                .Concat(QcSectionRegistry.BuildCustomSections(
                    custom,
                    CustomEditorFactoryFor)));
        }

        private static Func<IQcSectionEditor> CustomEditorFactoryFor(QcCustomSectionInfo info)
        {
            // Every custom section gets a factory that builds a NoteEditor, whether or not its
            // Kind is "note", and this also holds for a null info.
            return info?.Kind == "note" ? (Func<IQcSectionEditor>)(() => new NoteEditor()) : () => new NoteEditor();
        }

        /// <summary>
        /// Maps a built-in section id to its editor factory. Ids not listed return null, so that
        /// section's CreateEditor yields null.
        /// </summary>
        private static Func<IQcSectionEditor> EditorFactoryFor(string id)
        {
            switch (id)
            {
                case "metadata":
                    return () => new MetadataEditor();
                case "summary-chem":
                    return () => new SummaryChemistryEditor();
                case "major-ions":
                    return () => new MajorIonsEditor();
                case "calculated":
                    return () => new CalculatedEditor();
                case "ratios":
                    return () => new RatiosEditor();
                case "reliability":
                    return () => new ReliabilityEditor();
                default:
                    return null;
            }
        }
    }
}

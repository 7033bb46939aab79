/*
 * Exports a template's database to a file by passing the work to an exporter, using the view,
 * exporter and template given at construction. The two save methods differ in which tables, module
 * ids and version number they pass to the exporter.
 */
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.TemplateManager
{
    public class ExportTemplateViewPresenter
    {
        private readonly IExportTemplateView m_view;
        private ITemplate m_template;
        private IDatabaseExporter m_exporter;

        public ITemplate Template
        {
            get { return m_template; }
        }

        public ExportTemplateViewPresenter(IExportTemplateView view, IDatabaseExporter databaseExporter, ITemplate template)
        {
            m_view = view;
            m_template = template;
            m_exporter = databaseExporter;
        }

        public void SaveTemplateWithAllData(string fileName)
        {
             // Passes every table of the template, an empty module id list and the template's own
             // version.
             m_exporter.SaveDatabaseAsTemplate(fileName,m_template.Tables.ToList(), new List<int>(), m_template.Version);
        }

        public void SaveTemplateWithOptions(string fileName, List<Table> tables, List<int> moduleIds)
        {
            // Adds these nine fixed tables to the caller's own list, so that list holds them after
            // the call returns.
            tables.Add(m_template.GetTableByName("ViewCategory"));
            tables.Add(m_template.GetTableByName("ViewTable"));
            tables.Add(m_template.GetTableByName("ViewField"));
            tables.Add(m_template.GetTableByName("ViewList"));
            tables.Add(m_template.GetTableByName("ViewListItem"));
            tables.Add(m_template.GetTableByName("DatabaseProperty"));
            tables.Add(m_template.GetTableByName("ProjectSettings"));
            tables.Add(m_template.GetTableByName("UnitCategory"));
            tables.Add(m_template.GetTableByName("Unit"));
            // Passes version 1 here, not the template's version.
            m_exporter.SaveDatabaseAsTemplate(fileName, tables.ToList(), moduleIds, 1);
        }
    }
}

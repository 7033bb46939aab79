/*
 * Exports a template's tables to a file through the database exporter: either every table with the
 * template's version, or a caller-chosen subset plus a fixed set of view, settings and unit
 * tables.
 */
using System.Collections.Generic;
using System.Linq;

using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure;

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

    /// <summary>
    /// Exports every table the template lists, tagged with the template's own version.
    /// </summary>
    public void SaveTemplateWithAllData(string fileName)
    {
      m_exporter.SaveDatabaseAsTemplate(fileName, m_template.Tables.ToList(), m_template.Version);
    }

    /// <summary>
    /// Appends nine fixed tables directly to the caller's list, so reusing one list across calls
    /// adds them again; the exporter receives a copy.
    /// </summary>
    public void SaveTemplateWithOptions(string fileName, List<Table> tables)
    {
      // Add Views & projectsettings by default.
      tables.Add(m_template.GetTableByName("ViewCategory"));
      tables.Add(m_template.GetTableByName("ViewTable"));
      tables.Add(m_template.GetTableByName("ViewField"));
      tables.Add(m_template.GetTableByName("ViewList"));
      tables.Add(m_template.GetTableByName("ViewListItem"));
      tables.Add(m_template.GetTableByName("DatabaseProperty"));
      tables.Add(m_template.GetTableByName("ProjectSettings"));

      tables.Add(m_template.GetTableByName("UnitCategory"));
      tables.Add(m_template.GetTableByName("Unit"));

      // Unlike the full export, the version passed here is always 1.
      m_exporter.SaveDatabaseAsTemplate(fileName, tables.ToList(), 1);
    }
  }
}

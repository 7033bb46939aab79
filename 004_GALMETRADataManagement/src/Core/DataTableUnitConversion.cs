/*
 * Static helpers that convert a DataTable's floating point values in place between database and
 * display units. Each call creates a new DataTableUnitManager, so no column mappings carry over
 * from one call to the next.
 */
using System.Collections.Generic;
using System.Data;

namespace GALMETRA.DataManagement.Core
{
  public class DataTableUnitConversion
  {

    public static void ConvertToDispUnit(DataTable dataTable, IFieldUnitProvider unitProvider, List<string> excludedFields)
    {
      var unitManager = new DataTableUnitManager(unitProvider);
      unitManager.ConvertToDisplayUnitForTable(dataTable, excludedFields);
    }

    /// <summary>
    /// The query design lets column aliases be traced back to their source table and field, which
    /// decides the unit pair for each column.
    /// </summary>
    public static void ConvertToDispUnit(DataTable table, IFieldUnitProvider unitProvider,
      List<string> excludedFields, IQueryXML queryXML)
    {
      var unitManager = new DataTableUnitManager(unitProvider);
      unitManager.ConvertToDisplayUnitForTable(table, excludedFields, queryXML);
    }
    public static void ConvertToDBUnit(DataTable dataTable, IFieldUnitProvider unitProvider, List<string> excludedFields)
    {
      var unitManager = new DataTableUnitManager(unitProvider);
      unitManager.ConvertToDBUnitForTable(dataTable, excludedFields);
    }
  }
}

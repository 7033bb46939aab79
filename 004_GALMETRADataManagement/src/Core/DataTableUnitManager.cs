using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core
{
  /// <summary>
  /// Maps floating-point columns of one table to their database and display units and converts
  /// their values in place in both directions.
  /// </summary>
  public class DataTableUnitManager
  {
    private Dictionary<DataColumn, UnitConversion> m_items;
    private IFieldUnitProvider m_fieldUnitProvider;

    public DataTableUnitManager(IFieldUnitProvider templateService)
    {
      m_items = new Dictionary<DataColumn, UnitConversion>();
      m_fieldUnitProvider = templateService;
    }

    public void SetTable(DataTable table, List<string> excludedFields, IQueryXML queryXML)
    {
      if (table == null)
        return;

      // Each table is rebuilt from scratch. Columns are the dictionary keys, so mappings from a
      // previous table would never match anyway.
      m_items.Clear();

      foreach (DataColumn col in table.Columns)
      {
        // only process columns containing floating point values.
        if (!col.IsFloatingPoint())
          continue;

        // skip excluded fields.
        if (excludedFields != null && excludedFields.Any(s => s.Equals(col.ColumnName, StringComparison.OrdinalIgnoreCase)))
          continue;

        var tableName = table.TableName;
        var fieldName = col.ColumnName;
        // if there is a queryXml for this table, the passed column name is its alias and the original 
        // table_field string needs to be retrieved.
        // Example: ([...]X_AS_Y, me.Y_ID[...], ...) would be passed "Y_ID" as value to col.ColumnName, but we need "me.Y_ID"
        // to determine the proper Unit to use.
        if (queryXML == null || queryXML.GetInfoForAlias(col.ColumnName, out tableName, out fieldName))
        {
          var displayUnit = m_fieldUnitProvider.GetFieldDisplayUnit(tableName, fieldName);
          var dbUnit = m_fieldUnitProvider.GetFieldDatabaseUnit(tableName, fieldName);
          // A column is converted only when both units are known. One missing unit leaves its
          // values as they are.
          if (displayUnit != null && dbUnit != null)
          {

            AddColumn(col, dbUnit.UnitId, displayUnit.UnitId);
          }
        }
      }
    }

    public void ConvertToDisplayUnitForTable(DataTable table)
    {
      ConvertToDisplayUnitForTable(table, null, null);
    }

    public void ConvertToDisplayUnitForTable(DataTable table, List<string> excludedFields)
    {
      ConvertToDisplayUnitForTable(table, excludedFields, null);
    }

    public void ConvertToDisplayUnitForTable(DataTable table, List<string> excludedFields, IQueryXML queryXML)
    {
      if (table == null)
        return;
      foreach (DataColumn column in table.Columns)
      {
        // Computed columns are often read-only, and writing converted values would throw
        // otherwise. The flag is not restored afterwards.
        column.ReadOnly = false;
      }

      this.SetTable(table, excludedFields, queryXML);

      // Get all data that have a unit conversion (without the primary fields)
      foreach (DataRow row in table.Rows)
      {
        foreach (DataColumn col in table.Columns)
        {
          if (m_items.ContainsKey(col) && !Convert.IsDBNull(row[col]))
            row[col] = ConvertToDispUnitForColumn(col, Convert.ToDouble(row[col]));
        }
      }
    }

    /// <summary>
    /// The reverse of the display conversion. No query design is used, so column names must be the
    /// real field names.
    /// </summary>
    public void ConvertToDBUnitForTable(DataTable table, List<string> excludedFields)
    {
      if (table == null)
        return;
      SetTable(table, excludedFields, null);

      // Get all data that have a unit conversion (without the primary fields)
      foreach (DataRow row in table.Rows)
      {
        // Reading a field of a deleted row throws, so deleted rows are skipped.
        if (row.RowState == DataRowState.Deleted)
          continue;
        foreach (DataColumn col in table.Columns)
        {
          if (m_items.ContainsKey(col) && !Convert.IsDBNull(row[col]))
            row[col] = ConvertToDBUnitForColumn(col, Convert.ToDouble(row[col]));
        }
      }
    }

    #region Manager methods
    public void AddColumn(DataColumn col, int databaseUnitId, int displayUnitId)
    {
      // If the column is already registered, its existing non-null units are kept and the new ones
      // are ignored.
      if (m_items.ContainsKey(col))
      {
        // ensure that the unit conversion is not null
        if (m_items[col] == null)
          m_items[col] = new UnitConversion(databaseUnitId, displayUnitId);
      }
      else
      {
        m_items.Add(col, new UnitConversion(databaseUnitId, displayUnitId));
      }
    }

    /// <summary>
    /// Converts from the database unit to the display unit. Columns without a mapping pass through
    /// unchanged.
    /// </summary>
    public double ConvertToDispUnitForColumn(DataColumn col, double value)
    {
      double result = value;
      if (m_items.ContainsKey(col))
      {
        result = UnitManager.Convert(m_items[col].SourceUnit, m_items[col].TargetUnit, value);
      }

      return result;
    }

    public double ConvertToDBUnitForColumn(DataColumn col, double value)
    {
      double result = value;
      if (m_items.ContainsKey(col))
      {
        // Source and target are swapped here, so a display value that is converted back returns to
        // the database unit.
        result = UnitManager.Convert(m_items[col].TargetUnit, m_items[col].SourceUnit, value);
      }

      return result;
    }
    #endregion
  }
}

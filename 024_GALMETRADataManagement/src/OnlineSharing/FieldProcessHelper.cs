/*
 * Prepares a DataColumn for display from its field in the loaded template: the original name
 * becomes the caption and spaces in the name become underscores. For numeric columns of a known
 * table and field, it adds the display unit to the caption and returns format info for
 * floating-point columns. Fields named X or Y take the projection's coordinate unit, all others
 * the template's display unit.
 */
using System;
using System.Data;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.DomainModel;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.OnlineSharing
{
    public class FieldProcessHelper
    {
        public static DataColumnFormatInfo ResolveUnitAndFormatter
            (string tableName, string fieldName, string fieldAlias, DataColumn targetColumn)
        {
            // Renaming happens before any lookup, so even when null is returned Top Depth becomes
            // Top_Depth with caption Top Depth.
            targetColumn.Caption = targetColumn.ColumnName;
            targetColumn.ColumnName = targetColumn.ColumnName.Replace(' ', '_');

            Table tmpTable = BaseServices.TemplateService.Template.GetTableByName(tableName);
            if (tmpTable == null) return null;

            Field tmpField = tmpTable.GetFieldByName(fieldName);
            if (tmpField == null) return null;

            if (!targetColumn.IsNumeric()) return null;

            string formater = tmpField.DisplayFormat;
            string unitName = GetUnitNameForField(tableName, fieldName);

            DataColumnFormatInfo formatInfo = null;

            // Format info needs both a non-blank display format and a floating-point column, so
            // integer columns may get a unit caption yet return null.
            if (!string.IsNullOrWhiteSpace(formater) && targetColumn.IsFloatingPoint())
            {
                formatInfo = new DataColumnFormatInfo(targetColumn, formater);
            }

            string colAlias = string.IsNullOrWhiteSpace(fieldAlias) ? fieldName : fieldAlias;

            // With no unit the caption stays the original column name, not the alias.
            if (!string.IsNullOrWhiteSpace(unitName))
            {
                targetColumn.Caption = $"{colAlias} ({unitName})";
            }

            return formatInfo;
        }

        private static string GetUnitNameForField(string strTableName, string strFieldName)
        {
            string unitName = "";
            if (IsXYField(strFieldName))
            {
                unitName = CoreServices.Projection.GetCoordinateSystemUnit();
            }
            else
            {
                IUnitItem tempUnit = BaseServices.TemplateService.GetFieldDisplayUnit(
                    strTableName, strFieldName);
                if (tempUnit != null)
                {
                    unitName = tempUnit.ShortName;
                }
            }

            return unitName;
        }

        private static bool IsXYField(string strFieldName)
        {
            return "X".Equals(strFieldName, System.StringComparison.InvariantCultureIgnoreCase) ||
                "Y".Equals(strFieldName, System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}

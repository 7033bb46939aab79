using System;


namespace GALMETRA.DataManagement.OnlineSharing
{
    using GALMETRA.DataManagement.Core.Services;
    using DataManagement;
    using System.Data;
    using GALMETRA.DataManagement.Core;
    using Data;
    using System.Windows.Forms;
    using GALMETRA.Common;


    /// <summary>
    /// Field Process Helper Class
    /// </summary>
    public class FieldProcessHelper
    {
        #region Methods

        /// <summary>
        /// Resolve unit and format
        /// </summary>
        /// <param name="tableName">Field table name</param>
        /// <param name="fieldName">Field name</param>
        /// <param name="fieldAlias">Field alias</param>
        /// <param name="targetColumn">data source column</param>
        /// <returns></returns>
        public static GALMETRA.DataManagement.Core.DataColumnFormatInfo ResolveUnitAndFormatter(string tableName, string fieldName, string fieldAlias, DataColumn targetColumn)
        {
            // Backup th column name and set a caption for expression table
            targetColumn.Caption = targetColumn.ColumnName;
            // Spaces become underscores so the name can be used in column expressions, for example
            // "Depth MD" becomes "Depth_MD"; the caption keeps the original.
            targetColumn.ColumnName = targetColumn.ColumnName.Replace(' ', '_');

            var sourceTable = BaseServices.TemplateService.Template.GetTableByName(tableName);
            // On every early null return the column is still renamed and its caption set to the
            // original name.
            if (sourceTable == null)
                return null;

            var sourceField = sourceTable.GetFieldByName(fieldName);
            if (sourceField == null)
                return null;

            if (!targetColumn.IsNumeric())
                return null;

            string strFieldStringFormat = sourceField.DisplayFormat;
            string strFieldUnitName = GetUnitNameForField(tableName, fieldName);

            DataColumnFormatInfo fieldFormatter = null;
            // A formatter is created only for floating-point columns that have a display format;
            // integer columns get only the unit caption.
            if (!string.IsNullOrWhiteSpace(strFieldStringFormat) && targetColumn.IsFloatingPoint())
            {
                fieldFormatter = new DataColumnFormatInfo(targetColumn, strFieldStringFormat);
            }
            
            string strFieldAlias = string.IsNullOrWhiteSpace(fieldAlias) ? fieldName : fieldAlias;
            if(!string.IsNullOrWhiteSpace(strFieldUnitName))
            {
                // Example: alias "Depth" with unit "m" gives the caption "Depth (m)". Without a
                // unit the caption stays the original column name.
                targetColumn.Caption = string.Format("{0} ({1})", strFieldAlias, strFieldUnitName);
            }

            return fieldFormatter;
        }

        /// <summary>
        /// Gets field unit 
        /// </summary>
        /// <param name="strTableName">The table name</param>
        /// <param name="strFieldName">The field name</param>
        /// <returns>The target unit name</returns>
        private static string GetUnitNameForField(string strTableName, string strFieldName)
        {
            string strFieldUnitName = "";

            // X and Y take their unit from the coordinate system rather than from the template.
            if (IsXYField(strFieldName))
            {
                strFieldUnitName = CoreServices.Projection.GetCoordinateSystemUnit();
            }
            else
            {
                IUnitItem unitItem = BaseServices.TemplateService.GetFieldDisplayUnit(strTableName, strFieldName);
                if (unitItem != null)
                {
                    strFieldUnitName = unitItem.ShortName;
                }
            }

            // Returns an empty string when the template has no display unit for the field.
            return strFieldUnitName;
        }

        /// <summary>
        /// Determines its coordinate field (X or Y)
        /// </summary>
        /// <param name="strFieldName">Field name</param>
        /// <returns></returns>
        private static bool IsXYField(string strFieldName)
        {
            // Matches only the exact names X or Y, ignoring case.
            return "X".Equals(strFieldName, StringComparison.InvariantCultureIgnoreCase) ||
                    "Y".Equals(strFieldName, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion
    }
}

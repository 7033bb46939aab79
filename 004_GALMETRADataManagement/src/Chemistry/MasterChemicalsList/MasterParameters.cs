/*
 * Describes parameters from a master chemicals list and builds one from a database row in
 * FromDataRow, which copies columns into typed properties. ParameterProperty and ParameterRange
 * are plain name/value and name/min/max records that a MasterParameter carries in its lists.
 */
namespace GALMETRA.DataManagement.Chemistry.MasterChemicalsList {
    using System;
    using System.Collections.Generic;
    using GALMETRA.DataManagement.Core.Services;
    using System.Data;
    using GALMETRA.Common;

    public class MasterParameter {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Formula { get; set; }
        public double? FormulaWeight { get; set; }
        public string CASRegistryNumber { get; set; }
        public string UnitName { get; set; }
        public IUnitItem Unit { get; set; }
        public double? Valency { get; set; }
        public ParameterType ParameterType { get; set; }
        public string Key { get; set; }

        public bool IsCalculatable { get; set; }

        /// <summary>
        /// Only this class can replace the Properties list, though callers can still add to it;
        /// Ranges can be swapped wholesale.
        /// </summary>
        public List<ParameterProperty> Properties { get; private set; } = new List<ParameterProperty>();
        public List<ParameterRange> Ranges { get; set; } = new List<ParameterRange>();

        /// <summary>
        /// The row must have ShortName, Name, Description, CAS, Formula, Unit, Valency and
        /// FormulaWeight columns, or the indexer throws ArgumentException; only Type may be
        /// missing. ShortName and Name are read without a DBNull check, so a DBNull there becomes
        /// an empty string. Unit, Key, IsCalculatable, Properties and Ranges keep their defaults.
        /// </summary>
        public static MasterParameter FromDataRow(DataRow row) {
            MasterParameter value = new MasterParameter();
            value.Name = row["ShortName"].ToString();
            value.DisplayName = row["Name"].ToString();
            if(row["Description"] != DBNull.Value) {
                value.Description = row["Description"].ToString();
            }

            if(row["CAS"] != DBNull.Value) {
                value.CASRegistryNumber = row["CAS"].ToString();
            }

            if(row["Formula"] != DBNull.Value) {
                value.Formula = row["Formula"].ToString();
            }

            if(row["Unit"] != DBNull.Value) {
                value.UnitName = row["Unit"].ToString();
            }

            if(row["Valency"] != DBNull.Value) {
                value.Valency = Convert.ToDouble(row["Valency"]);
            }

            if(row["FormulaWeight"] != DBNull.Value) {
                value.FormulaWeight = Convert.ToDouble(row["FormulaWeight"]);
            }

            // The column check comes first, so tables without a Type column still load and
            // ParameterType keeps the enum's default value. Any stored integer is cast, including
            // one that names no member.
            if(row.Table.ContainsColumn("Type") && row["Type"] != DBNull.Value) {
                value.ParameterType = (ParameterType)Convert.ToInt32(row["Type"]);
            }

            return value;
        }

    }

    public class ParameterProperty {
        public string Name { get; set; }
        public double Value { get; set; }
    }

    public class ParameterRange {
        public string Name { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
    }
}

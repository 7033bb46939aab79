/*
 * Builds and stores per-function display settings. LoadFunctions creates one function object for
 * each FunctionId value through FunctionFactory, then overlays the format, active flag, label,
 * order and unit read from matching rows of the function table. Update writes those same five
 * columns back, matched by id. Instance lazily creates and caches one shared Functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Chemistry.Data;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    public class Functions : DataService
    {
        private static Functions _instance;
        public static Functions Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Functions();
                }
                return _instance;
            }
        }
        public List<IFunction> GetFunctions()
        {
            // Differs from GetActiveFunctions only in the flag passed to KnownParameters.
            return KnownParameters.GetCalculatedParameters(false);
        }

        public List<IFunction> GetActiveFunctions()
        {
            return KnownParameters.GetCalculatedParameters(true);
        }

        public void Update(IFunction function)
        {
            // Field and value arrays pair up by position, so both must change together; a function
            // without a unit writes null to the unit column.
            var query = Query.Update(new Field[] { KnownFields.Function.Active, KnownFields.Function.Format, KnownFields.Function.UnitId, KnownFields.Function.Order, KnownFields.Function.Label },
                new object[] { function.Active, function.Format, function.Unit?.UnitId, function.Order, function.Label }).Where(Condition.Equal(KnownFields.Function.Id, function.Id));
            ExecuteNonQuery(query);
        }

        public List<IFunction> LoadFunctions()
        {
            var query = Query.SelectAllFrom(KnownTables.Function);
            query.OrderByAscending(KnownFields.Function.Order);
            DataTable table = ExecuteDataTable(query);
            var dictionary = new Dictionary<int, IFunction>();
            // Every enum value gets a function even when no row exists for it, so it keeps its
            // factory defaults; two enum values yielding the same Id would make Add throw.
            foreach (FunctionId id in Enum.GetValues(typeof(FunctionId)))
            {
                var function = FunctionFactory.CreateFunction(id);
                dictionary.Add(function.Id, function);
            }

            foreach (DataRow row in table.Rows)
            {
                // A row without Id reads as int.MinValue and, like any id outside the enum, is
                // skipped.
                int id = row.GetValueAsInteger("Id", int.MinValue);
                if (dictionary.ContainsKey(id))
                {
                    ApplySettings(dictionary[id], row);
                }
            }

            return dictionary.Values.ToList();
        }

        private static void ApplySettings(IFunction function, DataRow row)
        {
            function.Format = row.GetValueAsString("Format", "");
            function.Active = Convert.ToBoolean(row["Active"]);
            function.Label = row.GetValueAsString("Label", "");
            // A blank or whitespace-only label falls back to Name.
            if (string.IsNullOrWhiteSpace(function.Label))
            {
                function.Label = function.Name;
            }
            // A missing order becomes int.MaxValue.
            function.Order = row.GetValueAsInteger("Order", int.MaxValue);
            // A null unit column leaves Unit as created; an id outside a non-empty SupportedUnits
            // logs a warning and also keeps the current Unit.
            if (row["Unit_Id"] != DBNull.Value)
            {
                int unitId = Convert.ToInt32(row["Unit_Id"]);
                if (function.SupportedUnits?.Count > 0)
                {
                    if (function.SupportedUnits.Any(u => u.UnitId == unitId))
                    {
                        function.Unit = function.SupportedUnits.Where(u => u.UnitId == unitId).FirstOrDefault();
                    }
                    else
                    {
                        Logger.LogWarning($"function {function.Name} has unit id {unitId} that is not supported");
                    }
                }
            }
        }
    }
}

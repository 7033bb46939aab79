/*
 * Loads the unit tables into UnitManager and makes sure the categories and units the code looks up
 * exist in the database. Reload clears the KnownUnits cache, fills UnitManager from the category
 * and unit tables, then reattaches the in-memory ghost units. ValidateRequirements checks
 * categories before units, so any category inserted in the first step has been reloaded before the
 * unit lookups run.
 */
using System.Data;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Units
{
    public static class UnitManagerExtensions
    {
        public static void Reload()
        {
            // ClearCache runs before loading so that nothing cached from the previous tables is
            // returned afterwards.
            KnownUnits.ClearCache();

            var accessor = GALMETRA.DataManagement.Core.Data.DataAccess.Instance;

            System.Data.DataTable unitCategoriesTable = accessor.ExecuteDataTable(Query.SelectAllFrom(KnownTables.UnitCategory));
            System.Data.DataTable unitTable = accessor.ExecuteDataTable(Query.SelectAllFrom(KnownTables.Unit));

            GALMETRA.DataManagement.Data.UnitManager.LoadUnits(unitCategoriesTable, unitTable);

            // Ghost units are kept in memory rather than in these tables, so they are reattached
            // after every load.
            GhostUnit.Reload();
        }

        /// <summary>
        /// Runs the same sequence as the parameterless Reload, but with tables supplied by the
        /// caller instead of read through DataAccess.
        /// </summary>
        public static void Reload(System.Data.DataTable unitCategoriesTable, System.Data.DataTable unitTable)
        {
            KnownUnits.ClearCache();

            GALMETRA.DataManagement.Data.UnitManager.LoadUnits(unitCategoriesTable, unitTable);

            GhostUnit.Reload();
        }

        /// <summary>
        /// Determines if the database has the required
        /// categories and units. If not they are created.
        /// </summary>
        public static void ValidateRequirements()
        {
            ValidateCategories();
            ValidateUnits();
        }

        private static void ValidateCategories()
        {
            bool changed = false;

            var accessor = GALMETRA.DataManagement.Core.Data.DataAccess.Instance;

            // The id field is included in the insert, so the new row gets EnergyDensityId, the
            // same id that Categories.EnergyDensity looks up.
            Field[] fields = new Field[] { KnownFields.UnitCategory.Id, KnownFields.UnitCategory.Name, KnownFields.UnitCategory.Description };

            if(Categories.EnergyDensity == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(true, fields, Categories.EnergyDensityId, "Energy density", "The amount of energy contained in a gram of a substance."));
                changed = true;
            }

            // Reload runs only after an insert, so UnitManager holds the new category before
            // ValidateUnits looks up its units.
            if(changed)
            {
                Reload();
            }
        }

        private static void ValidateUnits()
        {
            // Values in each insert follow this field order: short name, name, category id,
            // multiplier, offset, base, default. For example, °F is inserted with multiplier
            // .555555555555556 and offset 32, and K with multiplier 1 and offset 273.15.
            Field[] fields = new Field[] { KnownFields.Unit.ShortName, KnownFields.Unit.Name, KnownFields.Unit.CategoryId, KnownFields.Unit.Multiplier, KnownFields.Unit.Offset, KnownFields.Unit.Base, KnownFields.Unit.Default };

            bool changed = false;

            var accessor = GALMETRA.DataManagement.Core.Data.DataAccess.Instance;
            
            // Each check inserts a row only when its lookup returns null, so running the
            // validation against a database that already has every unit inserts nothing.
            if (ConcentrationUnits.gPerL == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "g/L", "grams/liter", 6, 1, 0, 1, 0));
                changed = true;
            }
            
            if (ConcentrationUnits.mgPerL == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "mg/L", "milligrams/liter", 6, 1e-3, 0, 0, 0));
                changed = true;
            }
            
            if (ConcentrationUnits.ugPerL == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "µg/L", "micrograms/liter", 6, 1e-6, 0, 0, 0));
                changed = true;
            }
            
            if (ConcentrationUnits.eqPerL == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "eq/L", "equivalents/liter", 6, 1, 0, 0, 0));
                changed = true;
            }
            
            if (ConcentrationUnits.meqPerL == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "meq/L", "milliequivalents/liter", 6, 62.92768224, 0, 0, 0));
                changed = true;
            }
            
            if (ConcentrationUnits.molPerL == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "mol/L", "moles/liter", 6, 0, 0, 0, 0));
                changed = true;
            }

            if (ConcentrationUnits.mmolPerL == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "mmol/L", "millimoles/liter", 6, 0, 0, 0, 0));
                changed = true;
            }

            if (TemperatureUnits.Celsius == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "°C", "Celsius", 33, 1, 0, 1, 1));
                changed = true;
            }
            
            if (TemperatureUnits.Fahrenheit == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "°F", "Fahrenheit", 33, .555555555555556, 32, 0, 0));
                changed = true;
            }
            
            if (TemperatureUnits.Kelvin == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "K", "Kelvin", 33, 1, 273.15, 0, 0));
                changed = true;
            }

            if (EnergyDensity.jPerGram == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "J/g", "Joules per gram", Categories.EnergyDensityId, 0, 0, 0, 1));
                changed = true;
            }

            if (PercentageUnits.Percent == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "%", "percent", 16, 0.01, 0, 0, 1));
                changed = true;
            }

            if (PercentageUnits.Permille == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "‰", "per mille", 16, 0.001, 0, 0, 0));
                changed = true;
            }

            if (AngleUnits.Degrees == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "°", "degrees", 26, 1, 0, 1, 1));
                changed = true;
            }

            if (LengthUnits.Meters == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "m", "meters", 3, 1, 0, 1, 1));
                changed = true;
            }

            if (RedoxPotentialUnits.V == null)
            {
                accessor.ExecuteNonQuery(Query.Insert(fields, "V", "V", Categories.RedoxPotential.CategoryId, 1, 0, 1, 1));
                changed = true;
            }

            // Runs before the branch below, and both paths of that branch end in GhostUnit.Reload,
            // so any ghost units registered here are attached in the same call.
            ConcentrationUnits.CreateGhostUnits();

            // A full Reload after any insert picks up the new rows; when nothing was inserted,
            // only the ghost units are reattached and the tables are not read again.
            if (changed)
            {
                Reload();
            }
            else
            {
                GhostUnit.Reload();
            }
        }
    }
}

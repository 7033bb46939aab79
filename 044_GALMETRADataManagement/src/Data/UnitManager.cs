/*
 * Keeps a process-wide static list of unit categories with their units and converts values between
 * units. The list is filled either from two DataTables or from XML whose units_list element is
 * walked category by category; every lookup scans this list. Convert resolves both ids, checks
 * compatibility, refreshes multipliers of complex units from their component units, and then
 * applies offset and multiplier. WriteUnitsToDataProvider copies the list back into category and
 * unit tables. Each load clears the previous list first, so lookups made before a load, or after
 * UnloadUnits, find nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Linq;
using System.Xml;
using System.Data;
using System.Globalization;

namespace GALMETRA.DataManagement.Data
{

    #region UnitManager
    public class UnitManager
    {
        // defined unit categories
        private static List<UnitCategory> m_unitCategories = new List<UnitCategory>();

        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private UnitManager()
        {
        }

        #region Units property methods

        /// <summary>
        /// True once at least one category is present, even if no category has any units.
        /// </summary>
        public static Boolean UnitsLoaded
        {
            get
            {
                return (m_unitCategories != null && m_unitCategories.Count > 0) ? true : false;
            }
        }

        public static void UnloadUnits()
        {
            m_unitCategories.Clear();
        }

        /// <summary>
        /// Categories are built in a first pass so that each unit row can be attached to its
        /// category by UnitCategory_Id in the second pass.
        /// </summary>
        public static void LoadUnits(DataTable unitCategories, DataTable units)
        {
            bool isDefaultUnit = false;
            bool isBaseUnit = false;

            // Clear all units in unit manager
            UnloadUnits();

            // Iterate through all the defined unit categories and add them to the unit categories collection
            foreach (DataRow drCategory in unitCategories.Rows)
            {
                UnitCategory category = new UnitCategory();
                category.CategoryId = System.Convert.ToInt32(drCategory["Id"]);
                category.Name = drCategory["Name"].ToString();
                category.Description = drCategory["Description"].ToString();
                m_unitCategories.Add(category);
            }

            // Iterate through all the units in the database and add them to each category
            foreach (DataRow drUnit in units.Rows)
            {
                UnitItem unit = new UnitItem();
                unit.UnitId = System.Convert.ToInt32(drUnit["Id"]);
                unit.Name = drUnit["Name"].ToString();
                unit.ShortName = drUnit["ShortName"].ToString();
                // Multiplier and Offset are read with the invariant culture, so string cells must
                // use a dot as the decimal separator.
                unit.Multiplier = System.Convert.ToDouble(drUnit["Multiplier"], CultureInfo.InvariantCulture);
                unit.Offset = System.Convert.ToDouble(drUnit["Offset"], CultureInfo.InvariantCulture);
                unit.CategoryId = System.Convert.ToInt32(drUnit["UnitCategory_Id"]);

                // Set the appropriate category flags to determine if this unit is the default for the category and if it's the 
                // base unit. This will be used to set UnitCategory.DefaultUnitId, UnitCategory.BaseUnitId and 
                // UnitCategory.Base Unit;
                isDefaultUnit = System.Convert.ToBoolean(drUnit["Default"]);
                isBaseUnit = System.Convert.ToBoolean(drUnit["Base"]);

                // A unit whose UnitCategory_Id matches no category is dropped without error. If
                // two categories share an id, only the first one gets the unit.
                foreach (UnitCategory category in m_unitCategories)
                {
                    if (category.CategoryId == unit.CategoryId)
                    {
                        // Add the current unit to the unit category collection
                        category.Units.Add(unit);

                        // When several rows of one category are flagged default (or base), the
                        // last row read wins.
                        if (isDefaultUnit)
                        {
                            category.DefaultUnit = unit;
                        }

                        if (isBaseUnit)
                        {
                            category.BaseUnit = unit;

                            // Both breaks leave the category scan after the first match, so each
                            // unit row is added once.
                            break;
                        }

                        break;
                    }
                }
            }
        }

        public static void LoadUnits(string fileName)
        {
            // Checked up front, so a missing path gives a FileNotFoundException with this message.
            if (!File.Exists(fileName))
            {
                throw (new FileNotFoundException("The selected file does not exist"));
            }

            // we need to pass the XmlTextReader to the UnitsManager in order to parse the units into local data structure
            XmlTextReader XmlReader = new XmlTextReader(fileName);

            BeginLoadUnits(XmlReader);
        }

        /// <summary>
        /// Runs the same parsing as the file overload, for XML that is already open as a stream.
        /// </summary>
        public static void LoadUnits(Stream file)
        {
            // we need to pass the XmlTextReader to the UnitsManager in order to parse the units into local data structure
            XmlTextReader XmlReader = new XmlTextReader(file);

            BeginLoadUnits(XmlReader);
        }

        private static void BeginLoadUnits(XmlTextReader XmlReader)
        {
            // Clear all units in unit manager
            m_unitCategories.Clear();

            // With no resolver, external resources that the document references, such as DTDs, are
            // not fetched.
            XmlReader.XmlResolver = null;

            while (XmlReader.Read())
            {
                // in order to get the attributes we need to move to the Element containing the attribute.
                XmlReader.MoveToElement();

                // check if it's the new element refering to the start of the units tag
                if ((XmlReader.NodeType == XmlNodeType.Element) && (XmlReader.Name.ToLower() == "units_list"))
                {
                    // The private overload reads up to the matching end tag and adds categories to
                    // the shared list; only after that is the reader closed.
                    LoadUnits(XmlReader);
                    XmlReader.Close();
                    return;
                }
            }
        }

        /// <summary>
        /// Rows are built from the current shared list, so units must be loaded first; an empty
        /// list writes empty tables.
        /// </summary>
        public static void WriteUnitsToDataProvider(DataProvider dataProvider)
        {
            DataTable dtCategoriesTable = dataProvider.GetEmptyTable("UnitCategory");
            DataTable dtUnitsTable = dataProvider.GetEmptyTable("Unit");

            foreach (UnitCategory category in m_unitCategories)
            {
                DataRow drCategory = dtCategoriesTable.NewRow();
                drCategory["Id"] = category.CategoryId;
                drCategory["Name"] = category.Name;
                drCategory["Description"] = category.Description;

                dtCategoriesTable.Rows.Add(drCategory);

                foreach (Common.IUnitItem unitItem in category.Units)
                {
                    // Recomputes complex multipliers from their components before the value is
                    // copied, so the row stores the derived multiplier. A missing component
                    // category or unit throws here, outside the try block.
                    CalculateUnitMultiplier(unitItem.UnitId);

                    DataRow row = dtUnitsTable.NewRow();

                    row["Id"] = unitItem.UnitId;
                    row["ShortName"] = unitItem.ShortName;
                    row["Name"] = unitItem.Name;
                    row["Multiplier"] = unitItem.Multiplier;
                    row["Offset"] = unitItem.Offset;
                    // Default comes from the category's DefaultUnitId. Base is inferred from a
                    // multiplier of exactly 1, not from a stored flag.
                    row["Default"] = (unitItem.UnitId == category.DefaultUnitId);
                    row["Base"] = (unitItem.Multiplier == 1);
                    row["UnitCategory_Id"] = category.CategoryId;

                    dtUnitsTable.Rows.Add(row);
                }
            }

            // Insert failures are logged and swallowed, so the caller gets no exception and cannot
            // tell whether the rows were written.
            try
            {
                dataProvider.InsertData(dataProvider.Template.GetTableByName("UnitCategory"), dtCategoriesTable, true);
                dataProvider.InsertData(dataProvider.Template.GetTableByName("Unit"), dtUnitsTable, true);
            }
            catch (Exception ex)
            {
                Internal.Logger.LogException(ex);
            }
        }

        private static void ExportUnitsToDatabase()
        {
            DataTable dtCategoriesTable = new DataTable();
            dtCategoriesTable.Columns.Add("Id", typeof(int));
            dtCategoriesTable.Columns.Add("Name", typeof(string));
            dtCategoriesTable.Columns.Add("Description", typeof(string));

            DataTable dtUnitsTable = new DataTable();
            dtUnitsTable.Columns.Add("Id", typeof(int));
            dtUnitsTable.Columns.Add("ShortName", typeof(string));
            dtUnitsTable.Columns.Add("Name", typeof(string));
            dtUnitsTable.Columns.Add("Multiplier", typeof(double));
            dtUnitsTable.Columns.Add("Offset", typeof(double));
            dtUnitsTable.Columns.Add("Default", typeof(bool));
            dtUnitsTable.Columns.Add("Base", typeof(bool));
            dtUnitsTable.Columns.Add("UnitCategory_Id", typeof(int));

            foreach (UnitCategory category in m_unitCategories)
            {
                DataRow drCategory = dtCategoriesTable.NewRow();
                drCategory["Id"] = category.CategoryId;
                drCategory["Name"] = category.Name;
                drCategory["Description"] = category.Description;

                dtCategoriesTable.Rows.Add(drCategory);

                foreach (Common.IUnitItem unitItem in category.Units)
                {
                    CalculateUnitMultiplier(unitItem.UnitId);

                    DataRow row = dtUnitsTable.NewRow();

                    row["Id"] = unitItem.UnitId;
                    row["ShortName"] = unitItem.ShortName;
                    row["Name"] = unitItem.Name;
                    row["Multiplier"] = unitItem.Multiplier;
                    row["Offset"] = unitItem.Offset;
                    row["Default"] = (unitItem.UnitId == category.DefaultUnitId);
                    row["Base"] = (unitItem.Multiplier == 1);
                    row["UnitCategory_Id"] = category.CategoryId;

                    dtUnitsTable.Rows.Add(row);
                }
            }

            // connect to database and add the units
            DataProvider dataProvider = DataManager.GetDataProvider(@"D:\Documents\internalTemplate\data.accdb", DataProviderType.MSAccess2010);
            try
            {
                dataProvider.Connect();
                // force deletion of unit Tables. Few clients experienced problems with this solved
                // here by using an alternative approach
                dataProvider.Sql = "DELETE FROM UnitCategory";
                dataProvider.ExecuteNonQuery();
                dataProvider.Sql = "DELETE FROM Unit";
                dataProvider.ExecuteNonQuery();

                dataProvider.InsertData(dataProvider.Template.GetTableByName("UnitCategory"), dtCategoriesTable, true);
                dataProvider.InsertData(dataProvider.Template.GetTableByName("Unit"), dtUnitsTable, true);
            }
            catch (Exception ex)
            {
                Internal.Logger.LogException(ex);
            }
            finally
            {
                dataProvider.Disconnect();
            }
        }

        /// <summary>
        /// Walks the nodes inside units_list as a small state machine. The category variable holds
        /// the category currently open, and a complex element sets fields on it that each following
        /// item copies. A complex element must therefore come before the items of its category;
        /// items read before it stay non-complex.
        /// </summary>
        private static void LoadUnits(XmlTextReader XmlReader)
        {
            // Placeholders until the first category element. An item read before that element is
            // attached to a category object that is then replaced and never stored.
            UnitCategory category = new UnitCategory();
            UnitItem unitItem = new UnitItem();
            while (XmlReader.Read())
            {
                // in order to get the attributes we need to move to the Element containing the attribute.
                XmlReader.MoveToElement();

                switch (XmlReader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (XmlReader.Name.ToLower())
                        {
                            case "category":
                                // Starts a fresh category; its attributes come from
                                // ReturnUnitCategory.
                                category = ReturnUnitCategory(XmlReader);
                                break;
                            case "complex":
                                AddComplexCategoryFields(XmlReader, category);
                                // Flagged after the attributes are copied, so every later item in
                                // this category inherits the complex settings.
                                category.IsComplex = true;
                                break;
                            case "item":

                                unitItem = ReturnUnitItem(XmlReader);
                                // Items inherit the category's complex flag, category and power
                                // strings, and id, but not its IDsString. A complex item therefore
                                // needs its own unitsid attribute.
                                unitItem.IsComplex = category.IsComplex;
                                unitItem.PowersString = category.PowersString;
                                unitItem.CategoriesString = category.CategoriesString;
                                unitItem.CategoryId = category.CategoryId;
                                if (unitItem.IsComplex)
                                {
                                    // A complex item missing categories, powers or component ids
                                    // aborts the whole load with ArgumentNullException. Categories
                                    // already closed stay in the shared list.
                                    if (string.IsNullOrEmpty(unitItem.PowersString)
                                        || string.IsNullOrEmpty(unitItem.CategoriesString)
                                        || string.IsNullOrEmpty(unitItem.IdString)
                                        )
                                        throw new ArgumentNullException();
                                }
                                category.Units.Add(unitItem);
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        switch (XmlReader.Name.ToLower())
                        {
                            case "complex":
                                break;
                            // The category is stored only here. A category written as an empty
                            // element produces no EndElement node, so it is never added.
                            case "category":
                                {
                                    foreach (Common.IUnitItem u in category.Units)
                                        u.CategoryId = category.CategoryId;
                                    m_unitCategories.Add(category);
                                }
                                break;
                            // Returning at the closing tag hands control back to BeginLoadUnits,
                            // which closes the reader.
                            case "units_list":
                                return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Missing attributes leave the category's defaults, and unknown attribute names are
        /// ignored. A non-numeric id or default throws FormatException from Convert.ToInt32.
        /// </summary>
        private static UnitCategory ReturnUnitCategory(XmlTextReader XmlReader)
        {
            UnitCategory unitCategory = new UnitCategory();

            if (!XmlReader.HasAttributes)
            {
                return unitCategory;
            }

            for (int a = 0; a < XmlReader.AttributeCount; a++)
            {
                // moves to the next attribute
                XmlReader.MoveToNextAttribute();

                switch (XmlReader.Name.ToLower())
                {
                    case "name":
                        unitCategory.Name = XmlReader.Value;
                        break;
                    case "id":
                        unitCategory.CategoryId = System.Convert.ToInt32(XmlReader.Value);
                        break;
                    case "default":
                        unitCategory.DefaultUnitId = System.Convert.ToInt32(XmlReader.Value);
                        break;
                    case "description":
                        unitCategory.Description = XmlReader.Value;
                        break;
                }
            }
            return unitCategory;
        }

        /// <summary>
        /// Stores the raw space-separated strings on the category. Items read later copy
        /// CategoriesString and PowersString from it.
        /// </summary>
        private static void AddComplexCategoryFields(XmlTextReader XmlReader, UnitCategory unitCtg)
        {
            if (!XmlReader.HasAttributes)
            {
                return;
            }
            for (int a = 0; a < XmlReader.AttributeCount; a++)
            {
                // moves to the next attribute
                XmlReader.MoveToNextAttribute();

                switch (XmlReader.Name.ToLower())
                {
                    case "category":
                        unitCtg.CategoriesString = XmlReader.Value;
                        break;
                    case "power":
                        unitCtg.PowersString = XmlReader.Value;
                        break;
                    case "id":
                        unitCtg.IDsString = XmlReader.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Only name, short_name, id, multiplier and unitsid are read, so Offset stays 0 and
        /// multiplier stays 1 when absent. The multiplier uses the invariant culture, so "0.001" is
        /// read the same in any locale.
        /// </summary>
        private static UnitItem ReturnUnitItem(XmlTextReader XmlReader)
        {
            UnitItem tempUnitItem = new UnitItem();
            if (!XmlReader.HasAttributes)
            {
                return tempUnitItem;
            }
            for (int a = 0; a < XmlReader.AttributeCount; a++)
            {
                // moves to the next attribute
                XmlReader.MoveToNextAttribute();

                switch (XmlReader.Name.ToLower())
                {
                    case "name":
                        tempUnitItem.Name = XmlReader.Value;
                        break;
                    case "short_name":
                        tempUnitItem.ShortName = XmlReader.Value;
                        break;
                    case "id":
                        tempUnitItem.UnitId = System.Convert.ToInt32(XmlReader.Value);
                        break;
                    case "multiplier":
                        tempUnitItem.Multiplier = System.Convert.ToDouble(XmlReader.Value, CultureInfo.InvariantCulture);
                        break;
                    case "unitsid":
                        tempUnitItem.IdString = XmlReader.Value;
                        break;
                }
            }
            return tempUnitItem;
        }

        /// <summary>
        /// Returns a new list that holds the same category objects, skipping null entries. It is
        /// sorted by Name with culture-aware String.Compare, and the optional entry with CategoryId
        /// -1 is sorted along with the rest.
        /// </summary>
        public static List<UnitCategory> GetUnitCategoryList(bool IncludeEmptyOptionFirstItem = false)
        {
            List<UnitCategory> definedUnitCategories = new List<UnitCategory>();

            if (IncludeEmptyOptionFirstItem)
            {
                UnitCategory emptyOptionItem = new UnitCategory();
                emptyOptionItem.CategoryId = -1;
                definedUnitCategories.Add(emptyOptionItem);
            }

            // add elements of the m_unitCategories container
            foreach (UnitCategory uc in m_unitCategories)
            {
                if (uc != null)
                {
                    definedUnitCategories.Add(uc);
                }
            }
            definedUnitCategories.Sort(delegate (UnitCategory x, UnitCategory y)
            {
                return String.Compare(x.Name, y.Name);
            });
            return definedUnitCategories;
        }

        /// <summary>
        /// Resolution goes through the id mapping, then the category from GetCategoryId, then the
        /// first unit with that id in the category. For example, 9001 becomes 300 before the scan,
        /// and an id found in no category is looked up in category id/100.
        /// </summary>
        public static Common.IUnitItem GetUnitItem(int unitID)
        {
            // in case it's an external unit use the external to internal unitID mapping
            int internalUnitID = ExternalUnitToInternalUnit(unitID);
            // Unmapped ids come back unchanged, so this assignment alters only ids present in the
            // mapping table.
            if (internalUnitID != 0)
            {
                unitID = internalUnitID;
            }
            UnitCategory unitCategory = GetUnitCategory(GetCategoryId(unitID));
            if (unitCategory != null)
            {
                return unitCategory.Units
                   .Where(oo => oo.UnitId == unitID).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Units come out grouped by category in name order, since the categories are read through
        /// GetUnitCategoryList; null units are skipped.
        /// </summary>
        public static List<Common.IUnitItem> GetAllUnitItems()
        {
            var categoryItems = GetUnitCategoryList();
            List<Common.IUnitItem> unitItems = new List<Common.IUnitItem>();
            foreach (var item in categoryItems)
            {
                foreach (var i in item.Units)
                {
                    if (i != null)
                    {
                        unitItems.Add(i);
                    }
                }
            }
            return unitItems;
        }

        /// <summary>
        /// Short names match ignoring case under the current culture. The first match in the
        /// category's list is returned, or null if the category or unit is missing.
        /// </summary>
        public static Common.IUnitItem GetUnitItem(int categoryID, string unitShortName)
        {
            try
            {
                UnitCategory unitCategory = GetUnitCategory(categoryID);

                if (unitCategory != null)
                {
                    foreach (Common.IUnitItem unitItem in unitCategory.Units)
                    {
                        if (unitItem != null)
                        {
                            if (unitItem.ShortName.Equals(unitShortName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                return unitItem;
                            }
                        }
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Invalid categoryID
            }

            return null;
        }

        public static string GetUnitShortNameById(int unitID)
        {
            string shortName = string.Empty;
            var unitItem = GetUnitItem(unitID);

            if (unitItem != null)
            {
                shortName = unitItem.ShortName;
            }
            return shortName;
        }

        /// <summary>
        /// Scans every unit of every category, and the first category containing the id wins. An
        /// unknown id falls back to integer division, e.g. 305 gives 3, matching the category id
        /// times 100 plus index scheme used in CalculateMultiplier.
        /// </summary>
        public static int GetCategoryId(int unitId)
        {
            foreach (UnitCategory unitCategory in m_unitCategories)
            {
                foreach (Common.IUnitItem unitItem in unitCategory.Units)
                {
                    if (unitItem.UnitId == unitId)
                    {
                        return unitCategory.CategoryId;
                    }
                }
            }

            // Anticipate correct category ID
            return (unitId / 100);
        }

        /// <summary>
        /// Returns the CategoryId stored on the first unit whose short name matches, scanning
        /// categories in name order, or -1 when none matches.
        /// </summary>
        public static int GetCategoryId(string unitShortName)
        {
            int categoryId = -1;
            List<UnitCategory> categories = GetUnitCategoryList();
            foreach (UnitCategory category in categories)
            {
                foreach (Common.IUnitItem unit in category.Units)
                {
                    if (unit != null)
                    {
                        if (unit.ShortName.Equals(unitShortName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            return unit.CategoryId;
                        }
                    }
                }
            }

            return categoryId;
        }

        /// <summary>
        /// Will returm the Unit whose name or short_name matches the unitName specified as a param
        /// </summary>
        /// <param name="unitName"></param>
        /// <returns></returns>
        public static Common.IUnitItem GetUnitByName(string unitName)
        {
            // Categories are searched in name order, and within each one the short name is tested
            // before the full name, so the first unit matching either wins.
            List<UnitCategory> categories = GetUnitCategoryList();
            foreach (UnitCategory category in categories)
            {
                foreach (Common.IUnitItem unit in category.Units)
                {
                    if (unit != null)
                    {
                        if (unit.ShortName.Equals(unitName, StringComparison.CurrentCultureIgnoreCase) ||
                            unit.Name.Equals(unitName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            return unit;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Linear scan that returns the first category with that id, or null.
        /// </summary>
        public static UnitCategory GetUnitCategory(int categoryId)
        {
            foreach (UnitCategory unitCategory in m_unitCategories)
            {
                if (unitCategory.CategoryId == categoryId)
                {
                    return unitCategory;
                }
            }
            // Not found
            return null;
        }

        /// <summary>
        /// Name match ignores case; CalculateMultiplier uses it to turn component category names
        /// into categories.
        /// </summary>
        private static UnitCategory GetUnitCategory(string categoryName)
        {
            foreach (UnitCategory unitCategory in m_unitCategories)
            {
                if (unitCategory != null)
                {
                    if (unitCategory.Name.Equals(categoryName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return unitCategory;
                    }
                }
            }

            // Not found
            return null;
        }

        /// <summary>
        /// Returns the short names of non-null units in list order, or null for an unknown
        /// category.
        /// </summary>
        public static string[] ListCategoryUnits(int categoryID)
        {
            UnitCategory unitCategory = GetUnitCategory(categoryID);

            if (unitCategory == null)
            {
                return null;
            }

            // Maximum capacity
            string[] unitNameSet = new string[unitCategory.Units.Capacity];
            int unitsCount = 0;

            foreach (Common.IUnitItem unitItem in unitCategory.Units)
            {
                if (unitItem != null)
                {
                    unitNameSet[unitsCount++] = unitItem.ShortName;
                }
            }

            // The buffer is sized by the list's capacity, which can exceed its count. For example,
            // 3 units in a list of capacity 4 leave unitsCount at 3, and the names are copied into
            // an array of exactly 3.
            if (unitsCount < unitNameSet.Length)
            {
                string[] unitNames = new string[unitsCount];
                for (int i = 0; i < unitsCount; i++)
                {
                    unitNames[i] = unitNameSet[i];
                }

                return unitNames;
            }

            return unitNameSet;
        }

        /// <summary>
        /// Maps the ids listed below to internal unit ids; any other id, including 0, is returned
        /// unchanged.
        /// </summary>
        public static int ExternalUnitToInternalUnit(int externalInitId)
        {
            int initId = externalInitId;
            switch (externalInitId)
            {
                case 9001:
                    initId = 300;
                    break;
                case 9002:
                    initId = 313;
                    break;
                case 9003:
                    initId = 301;
                    break;
                case 9036:
                    initId = 309;
                    break;
                case 9035:
                    initId = 310;
                    break;
                case 9005:
                    initId = 314;
                    break;
                case 9006:
                    initId = 315;
                    break;
                case 9007:
                    initId = 316;
                    break;
                case 9008:
                    initId = 317;
                    break;
                case 9010:
                    initId = 319;
                    break;
                case 9011:
                    initId = 320;
                    break;
                case 9012:
                    initId = 321;
                    break;
                case 9013:
                    initId = 322;
                    break;
                case 9014:
                    initId = 324;
                    break;
                case 9030:
                    initId = 325;
                    break;
                case 9031:
                    initId = 326;
                    break;
                case 9032:
                    initId = 327;
                    break;
                case 9033:
                    initId = 329;
                    break;
                case 9034:
                    initId = 330;
                    break;
                case 9037:
                    initId = 331;
                    break;
                case 9038:
                    initId = 332;
                    break;
                case 9050:
                    initId = 334;
                    break;
                case 9051:
                    initId = 335;
                    break;
                case 9052:
                    initId = 336;
                    break;
                case 9053:
                    initId = 337;
                    break;
                case 9060:
                    initId = 338;
                    break;
                case 9061:
                    initId = 339;
                    break;
                case 9101:
                    initId = 2601;
                    break;
                case 9102:
                    initId = 2602;
                    break;
                case 9105:
                    initId = 2611;
                    break;

            }

            return initId;
        }

        /// <summary>
        /// Computes (value - fromOffset) * fromMultiplier / toMultiplier + toOffset after
        /// refreshing both multipliers. For example, multiplier 1000 to multiplier 1 with value 2
        /// gives 2000, and offset 10 to offset 0 (both multipliers 1) with value 30 gives 20.
        /// Incompatible or unknown units give NaN.
        /// </summary>
        public static double Convert(int unitFromID, int unitToID, double value)
        {
            // check if the ids are the same, if so just return the same value
            if (unitFromID == unitToID)
            {
                // Equal ids return the input untouched, even when the id is not loaded.
                return value;
            }

            Common.IUnitItem unitFrom = GetUnitItem(unitFromID);
            Common.IUnitItem unitTo = GetUnitItem(unitToID);

            if (AreCompatible(unitFrom, unitTo))
            {
                // Complex multipliers are recomputed on every conversion and written back onto the
                // shared unit objects.
                CalculateMultiplier(unitFrom);
                CalculateMultiplier(unitTo);

                double unitFromMul = unitFrom.Multiplier;
                // A multiplier of 0 is treated as 1, so the division below is never by zero.
                if (unitFromMul == 0)
                {
                    unitFromMul = 1;
                }
                double unitToMul = unitTo.Multiplier;
                if (unitToMul == 0)
                {
                    unitToMul = 1;
                }

                // The product is computed in double and then divided and offset in decimal. A NaN
                // or out-of-range intermediate value makes Convert.ToDecimal throw
                // OverflowException.
                return System.Convert.ToDouble(System.Convert.ToDecimal((value - unitFrom.Offset) * unitFromMul) / System.Convert.ToDecimal(unitToMul) + System.Convert.ToDecimal(unitTo.Offset));
            }
            return double.NaN;
        }

        /// <summary>
        /// Null units give NaN; otherwise conversion goes through the ids, so both units are looked
        /// up again.
        /// </summary>
        public static double Convert(Common.IUnitItem unitFrom, Common.IUnitItem unitTo, double value)
        {
            if ((unitFrom == null) || (unitTo == null))
            {
                return double.NaN;
            }
            else
            {
                return Convert(unitFrom.UnitId, unitTo.UnitId, value);
            }
        }

        /// <summary>
        /// this method is used to check if two units are compatible to be converted in between:
        /// for non complex values, this is only true if the two units belong to the same category;
        /// for complex values the categories must be different yet composed of the same base categories
        ///  and the units must have the same powers
        /// </summary>
        /// <returns></returns>
        public static Boolean AreCompatible(Common.IUnitItem unitFrom, Common.IUnitItem unitTo)
        {
            // Two complex units match when their category and power strings are equal ignoring
            // case. Two simple units match when they share a category id or a short name, and a
            // complex unit never matches a simple one. For example, powers "1 -1" and "1 -1"
            // match, while "1 -1" and "-1 1" do not.
            Boolean bAreCompatible = false;

            if (unitFrom != null && unitTo != null)
            {
                if (unitFrom.IsComplex && unitTo.IsComplex)
                {
                    if (unitFrom.CategoriesString.Equals(unitTo.CategoriesString, StringComparison.CurrentCultureIgnoreCase)
                        && unitFrom.PowersString.Equals(unitTo.PowersString, StringComparison.CurrentCultureIgnoreCase))
                    {
                        bAreCompatible = true;
                    }
                }
                else if (!unitFrom.IsComplex && !unitTo.IsComplex)
                {
                    if (unitFrom.CategoryId == unitTo.CategoryId
                        || unitFrom.ShortName == unitTo.ShortName)
                    {
                        bAreCompatible = true;
                    }
                }
            }

            return bAreCompatible;
        }

        /// <summary>
        /// Resolves the id through GetUnitItem. An unknown id passes null on, and reading IsComplex
        /// on null throws NullReferenceException.
        /// </summary>
        public static void CalculateUnitMultiplier(int unitID)
        {
            CalculateMultiplier(GetUnitItem(unitID));
        }

        /// <summary>
        /// Only complex units with a non-NaN multiplier change. The result is the product of each
        /// component unit's multiplier raised to its power. For example, categories "A B" with ids
        /// 5 and 6, powers "1 -1" and ids "3 1" pick units 503 (multiplier 1000) and 601
        /// (multiplier 60), giving 1000 / 60 ≈ 16.67.
        /// </summary>
        private static void CalculateMultiplier(Common.IUnitItem unit)
        {
            if (unit.IsComplex && !double.IsNaN(unit.Multiplier))
            {
                double Multiplier = 1.0;

                UnitCategory UnitCtg;
                Common.IUnitItem Unit;
                ArrayList Categories = unit.CategoriesList;
                ArrayList Powers = unit.PowersList;
                ArrayList Ids = unit.IdList;

                // The three lists are indexed together, so Ids and Powers need at least as many
                // entries as Categories; otherwise indexing throws ArgumentOutOfRangeException.
                for (int i = 0; i < Categories.Count; i++)
                {
                    UnitCtg = GetUnitCategory(Categories[i].ToString());
                    if (UnitCtg == null)
                    {
                        throw new ArgumentNullException(string.Format("Unit category does not exist: {0}", Categories[i].ToString()));
                    }
                    else
                    {
                        // The component unit id is the category id times 100 plus the listed id,
                        // e.g. 5 and 3 give 503.
                        Unit = GetUnitItem((UnitCtg.CategoryId * 100) + (int)Ids[i]);
                        if (Unit == null)
                        {
                            throw new ArgumentNullException(string.Format("Unit does not exist: {0}", ((UnitCtg.CategoryId * 100) + (int)Ids[i]).ToString()));
                        }
                        else
                        {
                            // Recursing first lets a component that is itself complex contribute
                            // its derived multiplier.
                            CalculateMultiplier(Unit);
                            Multiplier *= Math.Pow((double)Unit.Multiplier, (double)Powers[i]);
                        }
                    }
                }
                // Overwrites the stored multiplier, so later reads, and a repeated calculation,
                // start from the derived value.
                unit.Multiplier = Multiplier;
            }
        }

        #endregion
    }
    #endregion UnitManager
}

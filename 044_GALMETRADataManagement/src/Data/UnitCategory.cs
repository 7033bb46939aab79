/*
 * Holds one category of measurement units: id, name, description, member units, a base and a
 * default unit, and a complex flag. Three further lists, of category strings, powers as doubles
 * and ids as integers, can be read directly as ArrayLists or read and set as strings. The string
 * properties convert through UnitStringParser.Concatenate and UnitStringParser.Parse, passing the
 * element type to Parse.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Data
{
    public class UnitCategory
    {
        #region Private fields
        private int m_categoryId;
        private string m_name;
        private int m_defaultUnitId;

        /// <summary>
        /// Starts empty; the Units setter can replace it with any list, including null.
        /// </summary>
        private List<IUnitItem> m_units;
        private string m_description;
        private bool m_isComplex;

        private ArrayList m_categories;
        private ArrayList m_powers;
        private ArrayList m_Ids;

        private IUnitItem m_baseUnit;
        private IUnitItem m_defaultUnit;
        #endregion

        #region Public properties
        
        /// <summary>
        /// Every list starts empty rather than null, and IsComplex starts false.
        /// </summary>
        public UnitCategory()
        {
            m_units = new List<IUnitItem>();
            m_isComplex = false;
            m_categories = new ArrayList();
            m_Ids = new ArrayList();
            m_powers = new ArrayList();
        }

        public Int32 CategoryId
        {
            get { return m_categoryId; }
            set { m_categoryId = value; }
        }
        public String Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public Int32 DefaultUnitId
        {
            get { return m_defaultUnitId; }
            set { m_defaultUnitId = value; }
        }

        public IUnitItem BaseUnit
        {
            get { return m_baseUnit; }
            set { m_baseUnit = value; }
        }
        public IUnitItem DefaultUnit
        {
            get { return m_defaultUnit; }
            set { m_defaultUnit = value; }
        }



        public String Description
        {
            get { return m_description; }
            set { m_description = value; }
        }
        public List<IUnitItem> Units
        {
            get { return m_units; }
            set { m_units = value; }
        }

        /// <summary>
        /// Returns a new list holding the non-null entries of Units, so changes to it do not touch
        /// Units.
        /// </summary>
        public List<IUnitItem> GetUnitsWithoutNullValues(bool OrderedByName = true)
        {
            List<IUnitItem> unitResults = new List<IUnitItem>();
            foreach (var unit in Units)
            {
                if (unit != null)
                    unitResults.Add(unit);
            }

            return unitResults;
        }

        public Boolean IsComplex
        {
            get { return m_isComplex; }
            set { m_isComplex = value; }
        }

        public ArrayList CategoriesList
        {
            // Returns the live list, so changes through it show up in CategoriesString.
            get { return m_categories; }
        }

        public String CategoriesString
        {
            get { return UnitStringParser.Concatenate(m_categories); }
            // Setting replaces the list with a newly parsed one of strings; a list obtained
            // earlier from CategoriesList is not updated.
            set { m_categories = UnitStringParser.Parse(value, typeof(String)); }
        }

        public ArrayList PowersList
        {
            get { return m_powers; }
        }

        public String PowersString
        {
            get { return UnitStringParser.Concatenate(m_powers); }
            // Parsed as Double values and replaces the list, as with CategoriesString.
            set { m_powers = UnitStringParser.Parse(value, typeof(Double)); }
        }

        public ArrayList IDsList
        {
            get { return m_Ids; }
        }

        public string IDsString
        {
            get { return UnitStringParser.Concatenate(m_Ids); }
            // Parsed as Int32 values and replaces the list, as with CategoriesString.
            set { m_Ids = UnitStringParser.Parse(value, typeof(Int32)); }
        }
        #endregion

        #region Overrides

        public override string ToString()
        {
            // Null until Name is set.
            return m_name;
        }

        #endregion
    }
}

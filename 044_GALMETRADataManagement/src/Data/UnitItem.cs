/*
 * Holds one measurement unit: an id, names, and a linear conversion (multiplier and offset) that
 * UnitManager.Convert applies. Complex units also carry three parallel lists: component category
 * names, powers and component unit ids. UnitManager.CalculateMultiplier derives the multiplier
 * from these lists. Each list can be read as an ArrayList, or read and written as a
 * space-separated string through UnitStringParser.
 */
using System.Collections;

namespace GALMETRA.DataManagement.Data
{
    #region UnitItem
    public class UnitItem : Common.IUnitItem
    {
        private int m_Id;
        private string m_name;
        private string m_shortName;
        private double m_multiplier;
        private double m_offset;
        /// <summary>
        /// Units start visible; only the IsVisible setter changes this.
        /// </summary>
        private bool m_visible = true;
        private bool m_IsComplex;
        private ArrayList m_Categories;
        private ArrayList m_Powers;
        private ArrayList m_Ids;

        /// <summary>
        /// Every list starts empty, so the string properties read as "" until they are set.
        /// </summary>
        public UnitItem()
        {
            m_Categories = new ArrayList();
            m_Powers = new ArrayList();
            m_Ids = new ArrayList();
            // A multiplier of 1 and an offset of 0 make an unconfigured unit convert unchanged.
            // Units loaded from XML keep offset 0 because no offset attribute is read there.
            m_multiplier = 1;
            m_offset = 0;
        }

        public int UnitId
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public int CategoryId { get; set; }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string ShortName
        {
            get { return m_shortName; }
            set { m_shortName = value; }
        }

        public double Multiplier
        {
            get { return m_multiplier; }
            set { m_multiplier = value; }
        }

        public double Offset
        {
            get { return m_offset; }
            set { m_offset = value; }
        }

        public bool IsVisible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }

        public bool IsComplex
        {
            get { return m_IsComplex; }
            set { m_IsComplex = value; }
        }

        /// <summary>
        /// Returns the live list, so changes made through it show up in CategoriesString. After
        /// CategoriesString is set, a reference obtained earlier still points at the replaced list.
        /// </summary>
        public ArrayList CategoriesList
        {
            get { return m_Categories; }
        }

        public string CategoriesString
        {
            get
            {
                return UnitStringParser.Concatenate(m_Categories);
            }
            set
            {
                // Replaces the list with string tokens; a null value throws because Parse splits
                // the string.
                m_Categories = UnitStringParser.Parse(value, typeof(string));
            }
        }

        public ArrayList PowersList
        {
            get { return m_Powers; }
        }

        public string PowersString
        {
            get
            {
                return UnitStringParser.Concatenate(m_Powers);
            }
            set
            {
                // Tokens become doubles read with the invariant culture, e.g. "1 -1" gives 1.0 and
                // -1.0. CalculateMultiplier casts each element back with (double).
                m_Powers = UnitStringParser.Parse(value, typeof(double));
            }
        }

        public ArrayList IdList
        {
            get
            {
                return m_Ids;
            }
        }

        public string IdString
        {
            get
            {
                return UnitStringParser.Concatenate(m_Ids);
            }
            set
            {
                // Elements must be ints because CalculateMultiplier unboxes them with (int), e.g.
                // "3 1" gives 3 and 1.
                m_Ids = UnitStringParser.Parse(value, typeof(int));
            }
        }

        #region OVERRIDES
        public override string ToString()
        {
            // For example, Name "Kilogram" and ShortName "kg" give "Kilogram (kg)".
            return string.Format("{0} ({1})", m_name, m_shortName);
        }
        #endregion
    }
    #endregion UnitItem
}

/*
 * Builds cached lists of the data types offered for template fields, each with a localized display
 * name, a size, and a flag marking it as a basic type. FullList is built on first access. It holds
 * two sized string entries, then one entry for every DataType enum value. ShortList keeps only the
 * flagged entries, in the same order. The lookup methods search FullList, match StringMax entries
 * by size as well as type, and throw ArgumentException when a non-string type is not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.TemplateManager.Properties;
using DataType = GALMETRA.DataManagement.Data.DataType;

namespace GALMETRA.DataManagement.TemplateManager
{
    /// <summary>
    /// This is a value type, so each entry read from a list or returned by a lookup is a copy. Its
    /// setters are internal, so code outside this assembly cannot change an entry.
    /// </summary>
    public struct ZALNEVEXDataTypeMapping
    {
        public bool IsZALNEVEXBasicType { get; internal set; }
        public GALMETRA.DataManagement.Data.DataType DataType { get; internal set; }
        public int Size { get; internal set; }
        public string LocalizedDataTypeName { get; internal set; }

        public override string ToString()
        {
            return LocalizedDataTypeName;
        }
    }

    public static class ZALNEVEXDataTypeMappings
    {
        public static string DisplayMember = "localizedDataTypeName";
        /// <summary>
        /// Reading ShortList also builds FullList if FullList has not been built yet.
        /// </summary>
        public static List<ZALNEVEXDataTypeMapping> ShortList
        {
            get
            {
                if (m_shortList == null)
                {
                    AssemblyShortList();
                }
                return m_shortList;
            }
        }
        public static List<ZALNEVEXDataTypeMapping> FullList
        {
            get
            {
                if (m_fullList == null)
                {
                    AssemblyFullList();
                }
                return m_fullList;
            }
        }

        /// <summary>
        /// The two string entries go in first, so searches that take the first match find them
        /// before the StringMax entry the enum loop adds.
        /// </summary>
        private static void AssemblyFullList()
        {

            m_fullList = new List<ZALNEVEXDataTypeMapping>();

            m_fullList.Add(CreateSmallStringZALNEVEXType(255));
            // Size -1 marks the custom-size string entry, whose label has no number in it.
            m_fullList.Add(CreateSmallStringZALNEVEXType(-1));

            // Every enum entry starts with Size 0 and unflagged. Only Boolean, Date, DateTime,
            // Double, Image, Integer and Time are then flagged, which puts the StringMax entry
            // from this loop, with size 0, outside ShortList.
            foreach (DataType dataType in Enum.GetValues(typeof(DataType)))
            {
                ZALNEVEXDataTypeMapping zalnevexDataType = new ZALNEVEXDataTypeMapping();
                zalnevexDataType.DataType = dataType;
                zalnevexDataType.IsZALNEVEXBasicType = false;
                zalnevexDataType.Size = 0;

                switch (dataType)
                {
                    case DataType.BigInteger:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeBigInteger;
                        break;
                    case DataType.Binary:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeBinary;
                        break;
                    case DataType.Boolean:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeBoolean;
                        zalnevexDataType.IsZALNEVEXBasicType = true;
                        break;
                    case DataType.Byte:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeByte;
                        break;
                    case DataType.Date:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeDate;
                        zalnevexDataType.IsZALNEVEXBasicType = true;
                        break;
                    case DataType.DateTime:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeDateTime;
                        zalnevexDataType.IsZALNEVEXBasicType = true;
                        break;
                    case DataType.Double:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeDouble;
                        zalnevexDataType.IsZALNEVEXBasicType = true;
                        break;
                    case DataType.Geography:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeGeography;
                        break;
                    case DataType.Geometry:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeGeometry;
                        break;
                    case DataType.Image:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeImage;
                        zalnevexDataType.IsZALNEVEXBasicType = true;
                        break;
                    case DataType.Integer:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeInteger;
                        zalnevexDataType.IsZALNEVEXBasicType = true;
                        break;
                    case DataType.Single:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeSingle;
                        break;
                    case DataType.SmallInteger:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeSmallInteger;
                        break;
                    case DataType.StringMax:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeStringMax;
                        break;
                    case DataType.Time:
                        zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeTime;
                        zalnevexDataType.IsZALNEVEXBasicType = true;
                        break;
                    // Enum members not listed above use their enum name as the display text
                    // instead of a resource string.
                    default:
                        zalnevexDataType.LocalizedDataTypeName = dataType.ToString();
                        break;
                }

                m_fullList.Add(zalnevexDataType);
            }
        }

        private static void AssemblyShortList()
        {
            if (m_fullList == null)
            {
                AssemblyFullList();
            }

            // The full list is read rather than rebuilt, so both lists hold equal copies of the
            // flagged entries.
            m_shortList = new List<ZALNEVEXDataTypeMapping>();

            foreach (ZALNEVEXDataTypeMapping value in m_fullList)
            {
                if (value.IsZALNEVEXBasicType)
                {
                    m_shortList.Add(value);
                }
            }
        }

        /// <summary>
        /// Always yields a flagged StringMax entry. A size of 255 gets a label built from the
        /// short-string resource with 255 filled in, while any negative size gets the custom-size
        /// label. The size is stored as given.
        /// </summary>
        public static ZALNEVEXDataTypeMapping CreateSmallStringZALNEVEXType(int size = 255)
        {
            ZALNEVEXDataTypeMapping zalnevexDataType = new ZALNEVEXDataTypeMapping();
            zalnevexDataType.DataType = DataType.StringMax;
            zalnevexDataType.IsZALNEVEXBasicType = true;

            if (size < 0)
            {
                zalnevexDataType.LocalizedDataTypeName = Resources.DataTypeStringCustomSize;
            }
            else
            {
                zalnevexDataType.LocalizedDataTypeName = String.Format(Resources.DataTypeStringShort, size);
            }

            zalnevexDataType.Size = size;
            return zalnevexDataType;
        }

        /// <summary>
        /// Looks up the flag for a type. For StringMax, sizes 255 and -1 give true, size 0 finds
        /// the enum entry and gives false, and a size not in the list, such as 100, also gives
        /// true.
        /// </summary>
        public static bool IsZALNEVEXBasicType(DataType dataType, int size)
        {
            IEnumerable<ZALNEVEXDataTypeMapping> sortedList = null;

            if (dataType == DataType.StringMax)
            {
                sortedList = FullList.Where(oo => (oo.DataType == dataType && oo.Size == size));
            }
            else
            {
                sortedList = FullList.Where(oo => oo.DataType == dataType);
            }

            if (sortedList == null || sortedList.Count() <= 0)
            {
                if (dataType == DataType.StringMax)
                {
                    return true;
                }
                // Only a DataType value that no enum member defines can reach this throw, because
                // every defined value was added.
                throw new ArgumentException("Invalid data type", dataType.ToString());
            }
            ZALNEVEXDataTypeMapping foundZALNEVEXDataType = sortedList.First();
            return foundZALNEVEXDataType.IsZALNEVEXBasicType;
        }

        public static ZALNEVEXDataTypeMapping GetSmallStringZALNEVEXType()
        {
            IEnumerable<ZALNEVEXDataTypeMapping> sortedList =
                        FullList.Where(oo => (oo.DataType == DataType.StringMax && oo.Size != 0));
            if (sortedList == null || sortedList.Count() <= 0)
            {
                throw new ArgumentException("No small string type!");
            }
            return sortedList.First();
        }

        public static ZALNEVEXDataTypeMapping GetIntegerZALNEVEXType()
        {
            IEnumerable<ZALNEVEXDataTypeMapping> sortedList =
                        FullList.Where(oo => (oo.DataType == DataType.Integer));
            if (sortedList == null || sortedList.Count() <= 0)
            {
                throw new ArgumentException("No Integer type!");
            }
            return sortedList.First();
        }

        /// <summary>
        /// Same lookup rules as IsZALNEVEXBasicType. A StringMax size that is not in the list gets a
        /// fresh entry, e.g. size 100 returns an entry labelled for 100. That entry is not added to
        /// the list.
        /// </summary>
        public static ZALNEVEXDataTypeMapping GetZALNEVEXTypeMapping(DataType dataType, int size)
        {

            IEnumerable<ZALNEVEXDataTypeMapping> sortedList = null;

            if (dataType == DataType.StringMax)
            {
                sortedList = FullList.Where(oo => (oo.DataType == dataType && oo.Size == size));
            }
            else
            {
                sortedList = FullList.Where(oo => oo.DataType == dataType);
            }

            if (sortedList == null || sortedList.Count() <= 0)
            {
                if (dataType == DataType.StringMax)
                {
                    return CreateSmallStringZALNEVEXType(size);
                }
                throw new ArgumentException("Invalid data type", dataType.ToString());
            }

            // First returns the earliest match, so the list's build order decides which entry is
            // returned when several share a type.
            ZALNEVEXDataTypeMapping foundZALNEVEXDataType = sortedList.First();

            return foundZALNEVEXDataType;
        }

        /// <summary>
        /// Both lists stay null until first use and are never rebuilt after that.
        /// </summary>
        private static List<ZALNEVEXDataTypeMapping> m_shortList;
        private static List<ZALNEVEXDataTypeMapping> m_fullList;

    }

}

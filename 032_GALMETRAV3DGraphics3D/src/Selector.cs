/*
 * Reads a geometry's schema and answers which column holds a named field and which columns are KEY
 * columns. The schema arrives as four parallel string arrays (types, names, descriptions and
 * paths), and each name is mapped to its index, which is also its column position in the
 * geometry's data. Names starting with KEY become SelectorMode entries, whose order defines the
 * key numbers callers pass in. CFValue entries are gathered separately.
 */
using System;
using System.Collections.Generic;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
    public class Selector
    {
        private object m_refObject;

        private List<SelectorMode> m_Modes = null;
        private Dictionary<int, CFValueDescr> m_CFValues = null;
        private Dictionary<string, int> m_Dictionary = null;

        public Selector(object refObj, string path)
        {
            IGeometry geom = refObj as IGeometry;
            if (geom == null)
                throw new ApplicationException("IGeometry is needed to create Selector");

            m_refObject = refObj;

            object[] vertices;
            if (path.Equals(""))
                vertices = geom.GetObject("*/Schema");
            else
                vertices = geom.GetObject(path + "/Schema");

            m_Modes = new List<SelectorMode>();
            m_Dictionary = new Dictionary<string, int>();
            m_CFValues = new Dictionary<int, CFValueDescr>();

            // With no schema, the lookups below find nothing and return -1, an empty string or
            // null.
            if (vertices == null || vertices.Length == 0)
                return;

            string[] types = (string[])vertices[0];
            string[] names = (string[])vertices[1];
            string[] descrs = (string[])vertices[2];
            string[] paths = (string[])vertices[3];

            for (int i = 0; i < types.Length; i++)
            {
                // Names are stored upper-cased so getNoByName is case-insensitive; if a name
                // repeats, the later index is kept.
                m_Dictionary[names[i].ToUpper()] = i;

                // The last two characters give the dimension tag; for example "KEY1D" yields "1D"
                // and therefore dimension 1.
                string dim = names[i].Length > 2 ? names[i].Substring(names[i].Length - 2, 2) : "";

                // A name beginning with KEY, in any case, becomes a mode when the schema has more
                // than three names; its position is the schema index i.
                if (names.Length > 3 && dim != "" && names[i].Substring(0, 3).ToUpper().Equals("KEY"))
                {
                    SelectorMode mode = new SelectorMode(types[i], dim, descrs[i], paths[i], i);
                    m_Modes.Add(mode);
                }
                // Keyed by schema index, so each CFValue column gets its own entry.
                if (names[i] == "CFValue")
                {
                    CFValueDescr newDescr;
                    newDescr.Name = descrs[i];
                    newDescr.Type = types[i];
                    m_CFValues.Add(i, newDescr);
                }

            }
        }

        public string GetSubName(int ind)
        {
            if (ind >= m_Modes.Count || ind < 0)
                return "";

            return m_Modes[ind].SubName;
        }

        public int GetDimension(int ind)
        {
            if (ind >= m_Modes.Count || ind < 0)
                return -1;

            return m_Modes[ind].Dimension;
        }

        /// <summary>
        /// A missing name is reported as -1 through the catch instead of as an exception.
        /// </summary>
        public int getNoByName(string name)
        {
            try
            {
                return m_Dictionary[name.ToUpper()];
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Scans all modes, so if several share a description the last one's schema position wins;
        /// returns -1 when none match.
        /// </summary>
        public int GetPosByDescr(string descr)
        {
            int res = -1;
            for (int i = 0; i < m_Modes.Count; i++)
            {
                SelectorMode mode = m_Modes[i];
                if (mode.Name == descr)
                    res = mode.Position;
            }
            return res;
        }

        public string GetDescr(int ind)
        {
            if (ind >= m_Modes.Count || ind < 0)
                return "";

            return m_Modes[ind].Name;
        }
        public Dictionary<int, CFValueDescr> GetCFValues()
        {
            return m_CFValues;
        }

        /// <summary>
        /// Returns null when ind is past the end.
        /// </summary>
        public SelectorMode this[int ind] { get { if (ind >= m_Modes.Count) return null; else return m_Modes[ind]; } }
    }

    public class SelectorMode
    {
        private string m_Type;
        private string m_Path;
        private string m_ModeName;
        private int m_Dimension;
        private int m_Position;

        /// <summary>
        /// Any dim other than 0D, 1D or 2D gives dimension -1, which PickupPolylines rejects as a
        /// key source.
        /// </summary>
        public SelectorMode(string type, string dim, string name, string path, int pos)
        {
            m_Type = type;
            m_Path = path;
            m_ModeName = name;
            m_Position = pos;
            switch (dim)
            {
                case "0D":
                    m_Dimension = 0;
                    break;
                case "1D":
                    m_Dimension = 1;
                    break;
                case "2D":
                    m_Dimension = 2;
                    break;
                default:
                    m_Dimension = -1;
                    break;
            }
        }
        public string Type { get { return m_Type; } }
        public string Path { get { return m_Path; } }
        public string Name { get { return m_ModeName; } }
        public int Dimension { get { return m_Dimension; } }
        /// <summary>
        /// Last element of the path as split by Utilities.GetPathElements, or an empty string when
        /// the path is empty or has no elements.
        /// </summary>
        public string SubName
        {
            get
            {
                if (m_Path == "")
                    return m_Path;
                string[] elements = Utilities.GetPathElements(m_Path);
                if (elements == null || elements.Length == 0)
                    return "";
                return elements[elements.Length - 1];
            }
        }
        public int Position { get { return m_Position; } }
    }
}

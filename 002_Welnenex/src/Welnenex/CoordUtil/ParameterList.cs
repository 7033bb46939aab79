/*
 * Holds the parameter ids and names that a projection type defines, plus the values read from a
 * MapObjects ProjCoordSys, and pairs them into MapParameter records. Init must come before
 * ReloadParameters, which refills both lists; GetValues reads the result.
 */
using System.Collections.Generic;
using ESRI.MapObjects2.Core;

namespace Welnenex.CoordUtil
{
    public class ParameterList
    {
        private EnumConstants m_enumConstants;
        private List<UtilItem> m_items;
        private List<double> m_values;

        public ParameterList() 
        {
            m_values = new List<double>();
        }

        public void Init(EnumConstants enumConstants)
        {
            m_enumConstants = enumConstants;
        }

        public void ReloadParameters(ProjCoordSys projCoord)
        {
            // A null system or a custom projection returns early and leaves the previous items and
            // values in place.
            if (null == projCoord || projCoord.Projection.IsCustom)
                return;

            m_items = m_enumConstants.ListParameters((int)projCoord.Projection.Type);
            int e = Count;
            m_values.Clear();
            for (int i = 0; i < e; ++i)
            {
                // Each item's key is cast to a parameter type to read its value, which keeps
                // m_values index-aligned with m_items.
                double value = projCoord.GetParameter((ParameterTypeConstants)m_items[i].m_nKey);
                m_values.Add(value);
            }
        }

        public List<MapParameter> GetValues()
        {
            int e;
            List<MapParameter> ret = new List<MapParameter>();
            if (null == m_values)
                return ret;

            e = Count;
            // The count is capped at the shorter list; for example, 5 items with 3 values yield 3
            // parameters.
            if (e > m_values.Count)
                e = m_values.Count;

            for (int i = 0; i < e; ++i)
			{
                MapParameter p = new MapParameter();
                p.id = m_items[i].Key;
                p.name = m_items[i].m_strValue;
                p.value = m_values[i];
                ret.Add(p);
			}

            return ret;
        }

        #region Properties
        public int Count
        {
            get 
            {
                if (null != m_items)
                    return m_items.Count;

                return 0;
            }
        }

        #endregion
    }
}

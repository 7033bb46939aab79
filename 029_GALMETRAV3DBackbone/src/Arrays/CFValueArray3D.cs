/*
 * Exposes one named attribute of a business object as a read-only 3D array of doubles, indexed by
 * layer, row and column. The constructor looks the attribute up through IGeometry.GetObject and
 * keeps the first array it finds. Reads on the indexer flip rows to match the attribute's own
 * ordering. For cells that have a child grid, a stored value of very large magnitude is replaced
 * by evaluating m_attrValue at the cell centre. Without an attribute, the lengths report 0.
 */
using System;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.Arrays
{
    public class CFValueArray3D :IArray3D<double>
    {
        ICFValue m_attrValue;
        string m_attrName;
        /// <summary>
        /// Supplies coordinates, elevations, rotation and child-grid lookup for the indexer,
        /// separately from m_refObject, which supplies the attribute values.
        /// </summary>
        ICellCenteredGrid m_ccGrid;
        IArray3D<double> m_ccAttribute;
        object m_refObject;
        int m_nX;
        int m_nY;
        int m_nZ;

        public CFValueArray3D(object businessObj, ICellCenteredGrid grid, ICFValue attrVal, string attrName)
        {
            m_refObject = businessObj;
            m_ccGrid = grid;
            m_attrName = attrName;
            m_attrValue = attrVal;

            // Only a business object that implements IGeometry can supply the attribute; for any
            // other object m_ccAttribute stays null.
            IGeometry ccGrid = m_refObject as IGeometry;
            if (ccGrid != null)
            {
                Object[] attrValues = null;
                try
                {
                    // Exceptions from the lookup are swallowed, so a failing lookup is treated the
                    // same as a missing attribute.
                    attrValues = ccGrid.GetObject(attrName);
                }
                catch
                {
                }

                if (attrValues != null && attrValues.Length != 0)
                {
                    m_ccAttribute = attrValues[0] as IArray3D<double>; // take the first one if there are more than one
                }
            }
            
            if(m_ccAttribute != null)
            {
                // The dimension order is layer, row, column, matching the indexer; m_nY is the row
                // count the indexer uses to flip rows.
                m_nZ = m_ccAttribute.GetLength(0);
                m_nY = m_ccAttribute.GetLength(1);
                m_nX = m_ccAttribute.GetLength(2);
            }
        }
        
        #region IArray3D<double> Members

        public int GetLength(int dimension)
        {
            if (m_ccAttribute == null) return 0;
            return m_ccAttribute.GetLength(dimension);
        }

        public int Length
        {
            get
            {
                if (m_ccAttribute == null) return 0;
                return m_ccAttribute.Length;
            }
        }

        /// <summary>
        /// Always false, because the indexer already maps rows through the attribute's own
        /// ReverseRows, so callers index this array without flipping.
        /// </summary>
        public bool ReverseRows
        {
            get { return false; }
        }

        /// <summary>
        /// The attribute value is read, with rows flipped when the attribute reports ReverseRows.
        /// For a cell with a child grid whose value's magnitude exceeds 1e15, m_attrValue is read
        /// at the rotated cell centre instead. Reads throw if no attribute was found.
        /// </summary>
        public double this[int layer, int row, int column]
        {
            get
            {
                Guid childGridID;
                double val = 0.0;
                // The grid angle is in degrees; for example, 90 becomes π/2.
                double rotationAngleRadian = m_ccGrid.RotationAngle * Math.PI / 180.0;

                // Worked example: with m_nY = 10 and a reversed attribute, row 2 reads attribute
                // row 7 (10 - 2 - 1).
                if (!m_ccAttribute.ReverseRows) val = m_ccAttribute[layer, row, column]; else val = m_ccAttribute[layer, m_nY - row - 1, column];
                if (m_ccGrid.HasChildGridCell(layer, row, column, out childGridID))
                {
                    // Only values with a magnitude above 1e15 in child-grid cells are
                    // re-evaluated; all other values pass through unchanged.
                    if (Math.Abs(val) > 1e15)
                    {
                        // The cell centre (X[column], Y[row]) is rotated about the rotation
                        // origin. At 0° this gives x = X[column]; at 90° it gives x = originX +
                        // (Y[row] - originY) and y = originY - (X[column] - originX).
                        double x = m_ccGrid.RotationOriginX + (m_ccGrid.X[column] - m_ccGrid.RotationOriginX) * Math.Cos(rotationAngleRadian) + (m_ccGrid.Y[row] - m_ccGrid.RotationOriginY) * Math.Sin(rotationAngleRadian);
                        double y = m_ccGrid.RotationOriginY - (m_ccGrid.X[column] - m_ccGrid.RotationOriginX) * Math.Sin(rotationAngleRadian) + (m_ccGrid.Y[row] - m_ccGrid.RotationOriginY) * Math.Cos(rotationAngleRadian);
                        // z is the midpoint of the elevations at layer and layer + 1, so Elevation
                        // must hold an entry at layer + 1.
                        double z = 0.5 * (m_ccGrid.Elevation[layer, row, column] + m_ccGrid.Elevation[layer + 1, row, column]);

                        return m_attrValue[x, y, z];
                    }
                    else
                    {
                        return val;
                    }
                }
                return val;
            }
            set { throw new NotImplementedException(); }
        }

        public double MaxValue
        {
            get
            {
                throw new NotImplementedException();
            }
            set {throw new NotImplementedException();}
        }

        public double MinValue
        {
            get
            {
                throw new NotImplementedException();
            }
            set { throw new NotImplementedException(); }
        }
        #endregion
    }
}

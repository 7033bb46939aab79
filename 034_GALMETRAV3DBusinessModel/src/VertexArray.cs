/*
 * Stores a grid of points as three parallel virtual arrays of X, Y and Z, each shaped [1, rows,
 * columns] and always addressed with leading index 0. Reading a cell through the indexer gives a
 * GridPoint view that reads and writes the host's arrays directly. Setting a cell, or calling
 * GetPoint, copies the three coordinates instead.
 */
using System;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Interface;
 

namespace GALMETRA.V3D.Business.Model
{
    [Serializable]
    public class VertexArray : IArray2D<IPoint>
   {
        IArray3D<double> m_x;
        IArray3D<double> m_y;
        IArray3D<double> m_z;
       int m_rows;
       int m_columns;
        Guid m_ownerId;

       public VertexArray(int rows, int columns)
       {
           m_rows = rows;
           m_columns = columns;

           m_x = new VirtualArray<double>(new int[] {1, rows, columns});
           m_y = new VirtualArray<double>(new int[] { 1, rows, columns });
           m_z = new VirtualArray<double>(new int[] { 1, rows, columns });
       }

       /// <summary>
       /// Copies only X, Y and Z from each Vertex, taking the rows and columns from the source
       /// array's two dimensions.
       /// </summary>
       public VertexArray(Vertex[,] array)
           : this(array.GetLength(0), array.GetLength(1))
       {
           for (int row = 0; row < m_rows; row++)
           {
               for (int col = 0; col < m_columns; col++)
               {
                   m_x[0, row, col] = array[row, col].X;
                   m_y[0, row, col] = array[row, col].Y;
                   m_z[0, row, col] = array[row, col].Z;
               }
           }
       }

        public void CloneVertexArrays()
        {

        }

       public int GetLength(int dimension)
       {
           if (dimension == 0) return m_rows;
           else if (dimension == 1) return m_columns;
           else throw new ArgumentException("Dimension parameter can only be 0, 1 for 2D array");
       }

       /// <summary>
       /// Cell count: for example, 3 rows by 4 columns give 12.
       /// </summary>
       public int Length
       {
           get
           {
               return m_rows*m_columns;
           }
       }

       public bool ReverseRows
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// The getter builds a new GridPoint on each call but copies nothing, so two points for the
        /// same cell see each other's writes. The setter takes the coordinates by value, so later
        /// changes to the source point are not seen.
        /// </summary>
        public IPoint this[int row, int column]
        {
            get
            {
                return new GridPoint(this, row, column);
            }
            set
            {
                m_x[0, row, column] = value.X;
                m_y[0, row, column] = value.Y;
                m_z[0, row, column] = value.Z;
            }
        }
       /// <summary>
       /// Returns a fresh array of x, y and z that is detached from the grid.
       /// </summary>
       public double[] GetPoint(int row, int column)
       {
           double[] p = new double[3];
           p[0] = m_x[0, row, column];
           p[1] = m_y[0, row, column];
           p[2] = m_z[0, row, column];
           return p;
       }
       /// <summary>
       /// Holds the host and the cell indices rather than the values, so it reflects later writes
       /// to that cell. It carries no attributes and reports any index as valid.
       /// </summary>
       private class GridPoint : IPoint
       {
           int m_row;
           int m_column;
           VertexArray m_hostArray;

           internal GridPoint(VertexArray hostArray, int row, int column)
           {
               m_hostArray = hostArray;
               m_column = column;
               m_row = row;
           }

          public double X
           {
               get
               {
                   return m_hostArray.m_x[0, m_row, m_column];
               }
               set
               {
                   m_hostArray.m_x[0, m_row, m_column] = value;
               }
           }

           public double Y
           {
               get
               {
                   return m_hostArray.m_y[0, m_row, m_column];
               }
               set
               {
                   m_hostArray.m_y[0, m_row, m_column] = value;
               }
           }

           public double Z
           {
               get
               {
                   return m_hostArray.m_z[0, m_row, m_column];
               }
               set
               {
                   m_hostArray.m_z[0, m_row, m_column] = value;
               }
           }

           public System.Data.DataRow Attributes()
           {
               return null;
           }

           public bool IsValid(int index)
           {
               return true;
           }
       }
   }
}

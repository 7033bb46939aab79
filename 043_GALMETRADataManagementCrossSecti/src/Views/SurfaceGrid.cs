/*
 * Loads a gridded surface from a file and samples its height at any X/Y. The constructor picks a
 * reader by file extension (.grd, .asc or .dem, in any case) and keeps the returned node array
 * indexed [column, row]. The bounds read corner nodes, so X must grow with the column and Y with
 * the row. GetValueAt clamps points outside the bounds to an edge node and returns its Z; inside
 * the bounds, it interpolates bilinearly within the enclosing cell.
 */
using System;
using GALMETRA.DataManagement.Core.Geometry;
using Interpolator;
using System.IO;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
  class SurfaceGrid : IGrid3D
  {
    Interpolator.Point3D[,] m_data;

    public int Rows { get; private set; }
    public int Columns { get; private set; }

    public double MaxX => m_data[Columns - 1, 0].X;
    public double MinX => m_data[0, 0].X;

    public double MaxY => m_data[0, Rows - 1].Y;
    public double MinY => m_data[0, 0].Y;

    public GALMETRA.DataManagement.Core.Geometry.Point3D this[int column, int row]
    {
      get
      {
        // Returns a new Core Point3D copied from the stored node rather than the stored node
        // itself.
        return new GALMETRA.DataManagement.Core.Geometry.Point3D() { X = m_data[column, row].X, Y = m_data[column, row].Y, Z = m_data[column, row].Z };
      }
    }

    public SurfaceGrid(string gridFile)
    {
      string ext = Path.GetExtension(gridFile).ToLower();

      GridReader reader = null;

      if (ext.Equals(".grd"))
      {
        reader = new SurferGridReader();
      }
      else if (ext.Equals(".asc"))
      {
        reader = new ESRIGridReader();
      }
      else if (ext.Equals(".dem"))
      {
        reader = new DEMGridReader();
      }

      m_data = reader.Read(gridFile);
      Columns = m_data.GetLength(0);
      Rows = m_data.GetLength(1);

    }

    public double GetValueAt(double x, double y, out int col, out int row)
    {
      double z = 0;
      col = 0;
      row = 0;

      // Outside the grid there is no interpolation. The column or row is clamped to the nearer
      // edge, the other index is found by scanning for the first node at or past the coordinate,
      // and that node's Z is returned.
      if (x < MinX || x > MaxX || y < MinY || y > MaxY)
      {
        if (x < MinX) //points are increasing towards east
        {
          col = 0;

          if (y < MinY)
          {
            row = 0;
          }
          else if (y > MaxY)
          {
            row = Rows - 1;
          }
          else
          {
            for (int i = 0; i < Rows; i++)
            {
              if (y <= m_data[0, i].Y)
              {
                row = i;
                break;
              }
            }
          }
        }
        else if (x > MaxX) //points are increasing towards east
        {
          col = Columns - 1;

          if (y < MinY)
          {
            row = 0;
          }
          else if (y > MaxY)
          {
            row = Rows - 1;
          }
          else
          {
            for (int i = 0; i < Rows; i++)
            {
              if (y <= m_data[col, i].Y)
              {
                row = i;
                break;
              }
            }
          }
        }
        else if (y < MinY)
        {
          row = 0;
          if (x < MinX)
          {
            col = 0;
          }
          else if (x > MaxX)
          {
            col = Columns - 1;
          }
          else
          {
            for (int i = 0; i < Columns; i++)
            {
              if (x <= m_data[i, row].X)
              {
                col = i;
                break;
              }
            }
          }
        }
        else if (y > MaxY)
        {
          row = Rows - 1;
          if (x < MinX)
          {
            col = 0;
          }
          else if (x > MaxX)
          {
            col = Columns - 1;
          }
          else
          {
            for (int i = 0; i < Columns; i++)
            {
              if (x <= m_data[i, row].X)
              {
                col = i;
                break;
              }
            }
          }
        }

        return m_data[col, row].Z;
      }

      // Finds the first column whose X is at least x, then the first row in it whose Y is at least
      // y. (i, j) is the upper corner of the enclosing cell and (i − 1, j − 1) the lower corner.
      for (int i = 1; i < Columns; i++)
      {
        if (x > m_data[i, 0].X)
        {
          continue;
        }

        for (int j = 1; j < Rows; j++)
        {
          if (y > m_data[i, j].Y)
          {
            continue;
          }

          //this is the square containing the point
          double x1 = m_data[i - 1, j].X;
          double x2 = m_data[i, j].X;
          double y1 = m_data[i, j - 1].Y;
          double y2 = m_data[i, j].Y;


          double z11 = m_data[i - 1, j - 1].Z;
          double z12 = m_data[i - 1, j].Z;
          double z21 = m_data[i, j - 1].Z;
          double z22 = m_data[i, j].Z;

          double totalArea = (x2 - x1) * (y2 - y1);

          // Bilinear interpolation weights each corner by the area of the sub-rectangle opposite
          // it. Example: a cell spanning 0..10 on both axes and the point (5, 5) give each corner
          // 25/100, so the result is the mean of the four Z values.
          z = 1 / totalArea * (
            z11 * (x2 - x) * (y2 - y) +
            z21 * (x - x1) * (y2 - y) +
            z12 * (x2 - x) * (y - y1) +
            z22 * (x - x1) * (y - y1));

          // col and row report the upper corner of the cell used.
          col = i;
          row = j;

          return z;
        }
      }

      return z;
    }
  }
}

/*
 * Turns a structured 3D grid into geometry for one slice. The grid is stored as X, Y and Z
 * coordinate arrays plus an active flag per cell, all indexed [k, j, i]. GetQuads clamps a slice
 * index for one of three orientations and builds Quad3D faces for the active cells of that slice.
 * GetIndexes lists the i, j, k indices of the cells in the same kind of slice and does not check
 * the active flags. The two GetMinMaxAttribute overloads sample an ICFValue at every grid node or
 * at the corners of quads already built, and return the lowest and highest values found.
 */
using System;
using System.Collections.Generic;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Grid sizes are read from the Z array alone, so the X, Y and active arrays must accept every
    /// [k, j, i] index that the Z array's sizes allow.
    /// </summary>
    class GridSurface : Generic3D
    {
        /// <summary>
        /// XY slicing and GetMinMaxAttribute read X only at [0, 0, i] and Y only at [0, j, 0]. YZ
        /// and XZ slicing read both at full [k, j, i] positions.
        /// </summary>
        IArray3D<double> m_XValue;
        IArray3D<double> m_YValue;
        IArray3D<double> m_ZValue;
        /// <summary>
        /// Uses the same [k, j, i] layout as the coordinates. A false entry means the slice
        /// builders emit no quads for that cell.
        /// </summary>
        IArray3D<bool> m_ActiveValue;
        int m_nX;
        int m_nY;
        int m_nZ;

        public GridSurface(object grid, IArray3D<double> xvalue, IArray3D<double> yvalue, IArray3D<double> zvalue, IArray3D<bool> actives)
        {
            m_refObject = grid;
            m_XValue = xvalue;
            m_YValue = yvalue;
            m_ZValue = zvalue;
            m_ActiveValue = actives;
            // Dimension 2 counts i (X), dimension 1 counts j (Y) and dimension 0 counts k (Z).
            m_nX = m_ZValue.GetLength(2);
            m_nY = m_ZValue.GetLength(1);
            m_nZ = m_ZValue.GetLength(0);
        }

        public List<Quad3D> GetQuads(SliceOption type, double value)
        {
            List<Quad3D> quads = new List<Quad3D>();

            // Any other SliceOption value matches no case, and the method returns an empty list.
            switch (type)
            {
                case SliceOption.YZ:
                    MakeYZQuads(quads, value);
                    break;
                case SliceOption.XZ:
                    MakeXZQuads(quads, value);
                    break;
                case SliceOption.XY:
                    MakeXYQuads(quads, value);
                    break;
            }
            return quads;
        }

        /// <summary>
        /// Returns cell indices rather than geometry. The Make*Tris helpers list every cell in the
        /// chosen slice, active or not.
        /// </summary>
        public List<TriIndexes> GetIndexes(SliceOption type, double value)
        {
            List<TriIndexes> tris = new List<TriIndexes>();

            switch (type)
            {
                case SliceOption.YZ:
                    MakeYZTris(tris, value);
                    break;
                case SliceOption.XZ:
                    MakeXZTris(tris, value);
                    break;
                case SliceOption.XY:
                    MakeXYTris(tris, value);
                    break;
            }

            return tris;
        }

        public void GetMinMaxAttribute(ICFValue attrValue, ref double minValue, ref double maxValue)
        {
            // Both bounds start inverted so the first kept sample sets them. If the grid is empty
            // or every sample is skipped, minValue comes back as double.MaxValue and maxValue as
            // double.MinValue, so min is greater than max.
            double minimumValue = double.MaxValue;
            double maximumValue = double.MinValue;

            for (int i = 0; i < m_nX; i++)
            {
                for (int j = 0; j < m_nY; j++)
                {
                    for (int k = 0; k < m_nZ; k++)
                    {
                        // X comes only from the first layer and row, and Y only from the first
                        // layer and column. Z is read per node.
                        double x = m_XValue[0, 0, i];
                        double y = m_YValue[0, j, 0];
                        double z = m_ZValue[k, j, i];
                        double value = attrValue[x, y, z];
                        // Samples whose magnitude is above 1e+15 are left out of the range.
                        if (Math.Abs(value) > 1e+15)
                            continue;
                        if (value > maximumValue)
                            maximumValue = value;
                        if (value < minimumValue)
                            minimumValue = value;
                    }
                }
            }
            minValue = minimumValue;
            maxValue = maximumValue;
        }

        /// <summary>
        /// Samples the four corners of each quad. Corners shared by neighbouring quads are sampled
        /// more than once, which does not change the result. An empty list gives the same inverted
        /// range as the grid overload.
        /// </summary>
        public void GetMinMaxAttribute(ICFValue attrValue, List<Quad3D> quads, ref double minValue, ref double maxValue)
        {
            double minimumValue = double.MaxValue;
            double maximumValue = double.MinValue;

            foreach (Quad3D quad in quads)
            {
                for (int j = 0; j < 4; j++)
                {
                    double value = attrValue[quad.Points[j].X, quad.Points[j].Y, quad.Points[j].Z];
                    if (Math.Abs(value) > 1e+15)
                        continue;
                    if (value > maximumValue)
                        maximumValue = value;
                    if (value < minimumValue)
                        minimumValue = value;
                }
            }
            minValue = minimumValue;
            maxValue = maximumValue;
        }

        void MakeYZQuads(List<Quad3D> quads, double value)
        {
            // The cast truncates toward zero, so 3.8 gives 3 and -0.4 gives 0. The lower bound is
            // 1 because both column ii - 1 and column ii are read.
            int ii = (int)value;
            if (ii < 1)
                ii = 1;
            if (ii > m_nX - 1)
                ii = m_nX - 1;

            // A weight of 0.5 places the slice plane half way between columns ii - 1 and ii.
            double weight = 0.5;
            Point3D normal = new Point3D(1, 0, 0);


            // Rows run downward from m_nY - 2. Layers stop at m_nZ - 2 because j + 1 and k + 1 are
            // also read.
            for (int j = m_nY - 2; j >= 0; j--)
            {
                for (int k = 0; k < m_nZ - 1; k++)
                {
                    // The active flag is checked only at column ii, not at ii - 1.
                    if (!m_ActiveValue[k, j, ii])
                        continue;

                    // Suffix l is the interpolated Z at layer k and u at layer k + 1. Digit 1 is
                    // row j and digit 2 is row j + 1.
                    double z1l = (1 - weight) * m_ZValue[k, j, (ii - 1)] + weight * m_ZValue[k, j, ii];
                    double z2l = (1 - weight) * m_ZValue[k, j + 1, (ii - 1)] + weight * m_ZValue[k, j + 1, ii];
                    double z1u = (1 - weight) * m_ZValue[k + 1, j, (ii - 1)] + weight * m_ZValue[k + 1, j, ii];
                    double z2u = (1 - weight) * m_ZValue[k + 1, j + 1, (ii - 1)] + weight * m_ZValue[k + 1, j + 1, ii];

                    // Each cell is split at mid height into a lower and an upper quad. For
                    // example, Z values of 10 and 20 at layer k give z1l = 15, values of 30 and 40
                    // at layer k + 1 give z1u = 35, and so z1m = 25. The lower quad then spans 15
                    // to 25 and the upper quad 25 to 35.
                    double z1m = 0.5 * (z1l + z1u);
                    double z2m = 0.5 * (z2l + z2u);

                    // The first coordinate is the average of X over columns ii - 1 and ii. The
                    // second coordinate takes Y at column ii without averaging.
                    double y1l = (m_XValue[k, j, (ii - 1)] + m_XValue[k, j, ii]) / 2;
                    double y2l = (m_XValue[k, (j + 1), (ii - 1)] + m_XValue[k, (j + 1), ii]) / 2;

                    // Corners run row j low, row j mid, row j + 1 mid, row j + 1 low. Every corner
                    // uses the fixed normal (1, 0, 0).
                    Quad3D quadLower = new Quad3D();
                    quadLower.Points[0] = new Point3D(y1l, m_YValue[k, j, ii], z1l);
                    quadLower.Points[1] = new Point3D(y1l, m_YValue[k, j, ii], z1m);
                    quadLower.Points[2] = new Point3D(y2l, m_YValue[k, (j + 1), ii], z2m);
                    quadLower.Points[3] = new Point3D(y2l, m_YValue[k, (j + 1), ii], z2l);
                    quadLower.Normals[0] = normal;
                    quadLower.Normals[1] = normal;
                    quadLower.Normals[2] = normal;
                    quadLower.Normals[3] = normal;
                    quads.Add(quadLower);

                    Quad3D quadUpper = new Quad3D();
                    quadUpper.Points[0] = new Point3D(y1l, m_YValue[k, j, ii], z1m);
                    quadUpper.Points[1] = new Point3D(y1l, m_YValue[k, j, ii], z1u);
                    quadUpper.Points[2] = new Point3D(y2l, m_YValue[k, (j + 1), ii], z2u);
                    quadUpper.Points[3] = new Point3D(y2l, m_YValue[k, (j + 1), ii], z2m);
                    quadUpper.Normals[0] = normal;
                    quadUpper.Normals[1] = normal;
                    quadUpper.Normals[2] = normal;
                    quadUpper.Normals[3] = normal;
                    quads.Add(quadUpper);
                }
            }
        }

        void MakeXZQuads(List<Quad3D> quads, double value)
        {
            // Clamps to [1, m_nY - 1] because rows jj - 1 and jj are both read. A value of 0
            // therefore slices between rows 0 and 1.
            int jj = (int)value;
            if (jj < 1)
                jj = 1;
            if (jj > m_nY - 1)
                jj = m_nY - 1;

            double weight = 0.5;
            Point3D normal = new Point3D(0, -1, 0);

            for (int i = m_nX - 2; i >= 0; i--)
            {
                for (int k = 0; k < m_nZ - 1; k++)
                {
                    // The active flag is checked at row jj only.
                    if (!m_ActiveValue[k, jj, i])
                        continue;

                    double z1l = (1 - weight) * m_ZValue[k, (jj - 1), i] + weight * m_ZValue[k, jj, i];
                    double z2l = (1 - weight) * m_ZValue[k, (jj - 1), (i + 1)] + weight * m_ZValue[k, jj, (i + 1)];
                    double z1u = (1 - weight) * m_ZValue[(k + 1), (jj - 1), i] + weight * m_ZValue[(k + 1), jj, i];
                    double z2u = (1 - weight) * m_ZValue[(k + 1), (jj - 1), (i + 1)] + weight * m_ZValue[(k + 1), jj, (i + 1)];

                    double z1m = 0.5 * (z1l + z1u);
                    double z2m = 0.5 * (z2l + z2u);

                    // The second coordinate is the average of Y over rows jj - 1 and jj. X is
                    // taken at row jj without averaging.
                    double x1l = (m_YValue[k, (jj - 1), i] + m_YValue[k, jj, i]) / 2;
                    double x2l = (m_YValue[k, (jj - 1), (i + 1)] + m_YValue[k, jj, (i + 1)]) / 2;

                    Quad3D quadLower = new Quad3D();
                    quadLower.Points[0] = new Point3D(m_XValue[k, jj, i], x1l, z1l);
                    quadLower.Points[1] = new Point3D(m_XValue[k, jj, i], x1l, z1m);
                    quadLower.Points[2] = new Point3D(m_XValue[k, jj, (i + 1)], x2l, z2m);
                    quadLower.Points[3] = new Point3D(m_XValue[k, jj, (i + 1)], x2l, z2l);
                    quadLower.Normals[0] = normal;
                    quadLower.Normals[1] = normal;
                    quadLower.Normals[2] = normal;
                    quadLower.Normals[3] = normal;
                    quads.Add(quadLower);

                    Quad3D quadUpper = new Quad3D();
                    quadUpper.Points[0] = new Point3D(m_XValue[k, jj, i], x1l, z1m);
                    quadUpper.Points[1] = new Point3D(m_XValue[k, jj, i], x1l, z1u);
                    quadUpper.Points[2] = new Point3D(m_XValue[k, jj, (i + 1)], x2l, z2u);
                    quadUpper.Points[3] = new Point3D(m_XValue[k, jj, (i + 1)], x2l, z2m);
                    quadUpper.Normals[0] = normal;
                    quadUpper.Normals[1] = normal;
                    quadUpper.Normals[2] = normal;
                    quadUpper.Normals[3] = normal;
                    quads.Add(quadUpper);
                }
            }
        }

        void MakeXYQuads(List<Quad3D> quads, double value)
        {
            // Clamps to [0, m_nZ - 2] because layer kk + 1 is also read.
            int kk = (int)value;
            if (kk < 0)
                kk = 0;
            if (kk > m_nZ - 2)
                kk = m_nZ - 2;

            Point3D normal = new Point3D(0, 0, -1);
            for (int i = 0; i < m_nX - 1; i++)
            {
                for (int j = 0; j < m_nY - 1; j++)
                {
                    if (!m_ActiveValue[kk, j, i])
                        continue;

                    // Each corner's Z is the mean of layers kk and kk + 1. For example, 100 and
                    // 110 give 105, so the quad lies at mid layer. The name suffixes mark which
                    // corner (i or i + 1, j or j + 1) each value belongs to.
                    double Znii = 0.5 * (m_ZValue[kk, j, i] + m_ZValue[kk + 1, j, i]);
                    double Zinj = 0.5 * (m_ZValue[kk, j, i + 1] + m_ZValue[kk + 1, j, i + 1]);
                    double Zini = 0.5 * (m_ZValue[kk, j + 1, i] + m_ZValue[kk + 1, j + 1, i]);
                    double Zijj = 0.5 * (m_ZValue[kk, j + 1, i + 1] + m_ZValue[kk + 1, j + 1, i + 1]);

                    Quad3D quad = new Quad3D();
                    quad.Points[0] = new Point3D(m_XValue[0, 0, i], m_YValue[0, j, 0], Znii);
                    quad.Points[1] = new Point3D(m_XValue[0, 0, i], m_YValue[0, j + 1, 0], Zini);
                    quad.Points[2] = new Point3D(m_XValue[0, 0, i + 1], m_YValue[0, j + 1, 0], Zijj);
                    quad.Points[3] = new Point3D(m_XValue[0, 0, i + 1], m_YValue[0, j, 0], Zinj);

                    // The normal is recomputed for each quad from its first three corners and then
                    // negated. This overwrites the (0, 0, -1) set before the loop.
                    normal = Point3D.Normal(quad.Points[0], quad.Points[1], quad.Points[2]);
                    normal = normal.Negate();
                    quad.Normals[0] = normal;
                    quad.Normals[1] = normal;
                    quad.Normals[2] = normal;
                    quad.Normals[3] = normal;

                    quads.Add(quad);
                }
            }
        }

        void MakeXYTris(List<TriIndexes> tris, double value)
        {
            // Uses the same [0, m_nZ - 2] range as MakeXYQuads, so both select the same layer for
            // a given value.
            int kk = (int)value;
            if (kk < 0)
                kk = 0;
            if (kk > m_nZ - 2)
                kk = m_nZ - 2;

            for (int i = 0; i < m_nX - 1; i++)
            {
                for (int j = 0; j < m_nY - 1; j++)
                {
                    // Adds one entry per cell without consulting m_ActiveValue.
                    TriIndexes index = new TriIndexes();
                    index.i = i;
                    index.j = j;
                    index.k = kk;
                    tris.Add(index);
                }
            }
        }

        void MakeXZTris(List<TriIndexes> tris, double value)
        {
            // The range here is [0, m_nY - 2], while MakeXZQuads uses [1, m_nY - 1]. A value of 0
            // gives jj = 0 here but jj = 1 there.
            int jj = (int)value;
            if (jj < 0)
                jj = 0;
            if (jj > m_nY - 2)
                jj = m_nY - 2;

            for (int i = 0; i < m_nX - 1; i++)
            {
                for (int k = 0; k < m_nZ - 1; k++)
                {
                    TriIndexes index = new TriIndexes();
                    index.i = i;
                    index.j = jj;
                    index.k = k;
                    tris.Add(index);
                }
            }
        }

        void MakeYZTris(List<TriIndexes> tris, double value)
        {
            // The range here is [0, m_nX - 2], while MakeYZQuads uses [1, m_nX - 1], so the same
            // value can select different columns.
            int ii = (int)value;
            if (ii < 0)
                ii = 0;
            if (ii > m_nX - 2)
                ii = m_nX - 2;

            for (int j = 0; j < m_nY - 1; j++)
            {
                for (int k = 0; k < m_nZ - 1; k++)
                {
                    TriIndexes index = new TriIndexes();
                    index.i = ii;
                    index.j = j;
                    index.k = k;
                    tris.Add(index);
                }
            }
        }

    }
}

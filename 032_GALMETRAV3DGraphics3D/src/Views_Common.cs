/*
 * Declares small value types, interfaces and enums shared by the views, covering axis description,
 * text alignment, primitive list kinds, grid border and grid drawing styles, point and polygon
 * styles, and exaggeration control.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALMETRA.V3D.Settings;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone;


namespace GALMETRA.V3D.Graphics3D
{
    public struct LogicalAxe
    {
        public double First, Delta;
        public int NPoints, NFirst, Decimal, NDelta;
        public int Degree;
    }
    public struct CFValueDescr
    {
        public string Name, Type;
    }
    internal struct TriIndexes
    {
        public int i, j, k;
        public double value;
    }
    internal interface IGridArrayView
    {
        void SetGridIndexes(Dictionary<string, object> pars);
    }
    public enum TextAlignVert { Top = 0, Center = 1, Bottom = 2, Baseline = 3 };
    public enum TextAlignHor { Left = 0, Center = 1, Right = 2 };

    /// <summary>
    /// From LineStrip onward the values are implicit, running from 2 to 7 in order.
    /// </summary>
    public enum ListStyle { Points = 0, Lines = 1, LineStrip, LineLoop, Trianlgles, TriangleStrip, TriangleFan, Quads };
    public enum GridBordersType { Cells = 0, Slice = 1, TriSlice = 2 };
    [Flags]
    public enum GridArrayStyle { GridLines = 1, GridColorField = 2, GridCellCenters = 4 };
    [Flags]
    public enum OpenGLPointStyle { Simplified = 0, Standard = 1 };
    public enum PointStyle { simple = 0, sphere = 1 };
    [Flags]
    public enum PolygonStyle { Solid = 1, Mapped = 2, TexturedWithField = 4, Isolines = 8, ColorMapWithIsolines = 16 };

    public interface IView3DControl
    {
        void ChangeExaggerationValue(int value);
    }
}

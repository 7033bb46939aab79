/*
 * Declares enums for map layers: isobar direction, layer kinds, and how samples are aggregated. In
 * LayerType, Unknown is set to -1, so the remaining kinds number up from 0. StationLayerData saves
 * the aggregation choice as AggregationMethod.
 */
using System.Drawing;
using DotSpatial.NTSExtension;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using GALMETRA.DataManagement.MapManager.Layers;
using GALMETRA.Interpolation;

namespace GALMETRA.DataManagement.MapManager
{				
    public enum IsobarDirection
    {
        North,
        South,
        East,
        West
    }

    public enum LayerType
    {
        Unknown = -1,
        Station,
        ShapeFile,
        Image,
        CAD,
        ShapeText,
        CrossSectionLine,
        ColorShadeSmooth,
        ColorShadeClassified
    }

    public enum SampleAggregation
    {
        Station,
        AllSamples,
        Earliest,
        Latest,
        Minimum,
        Maximum,
    }
}

/*
 * Holds a parsed map: its name, id, coordinate system, extents and ordered layer list. Each
 * MapLayer records a name, a file path, visibility, a colour and a LayerType. The type is either
 * given directly or inferred from the file extension, and it can be set only at construction.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.MapManager
{
    public class MapProject
    {
        #region Properties
        public string Name { get; set; }
        public int Id { get; set; }
        public ICoordinateSystem CoordinateSystem { get; set; }
        public MapExtent Extents { get; set; }

        /// <summary>
        /// Created empty and never replaced, so callers add to this list rather than assigning a
        /// new one.
        /// </summary>
        public List<MapLayer> Layers { get; private set; } = new List<MapLayer>();

        #endregion
    }

    public class MapLayer
    {
        public string Name { get; set; }
        public string FilePath { get; set; }
        public bool Visible { get; set; }
        public Color Color { get; set; }
        
        /// <summary>
        /// Visible defaults to true. The type comes from the extension, which Path.GetExtension
        /// returns with its leading dot.
        /// </summary>
        public MapLayer(string name, string filePath)
        {
            this.Name = name;
            this.FilePath = filePath;
            this.Visible = true;
            var extension = Path.GetExtension(filePath);
            // The switch compares strings exactly, so ".BMP" or ".Shp" fall through to Unknown, as
            // does any path with no extension.
            switch(extension)
            {
                case ".bmp":
                    this.LayerType = LayerType.Image;
                    break;
                case ".shp":
                    this.LayerType = LayerType.ShapeFile;
                    break;
                default:
                    this.LayerType = LayerType.Unknown;
                    break;
            }

        }

        public MapLayer(string name, string filePath, LayerType type)
        {
            this.Name = name;
            this.FilePath = filePath;
            this.Visible = true;
            this.LayerType = type;

        }

        /// <summary>
        /// Private setter, so a layer's type cannot change after construction.
        /// </summary>
        public LayerType LayerType { get; private set; }

        


    }
}

using System.Drawing;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    /// <summary>
    /// Represents types of Textures (basically Images) stored in bitmaps and used
    /// to fill Polygons in a CroossSection Interpretation.
    /// </summary>
    public interface ITexture
    {
        /// <summary>
        /// The Id of the Texture.  These are stored and retrieved from the 
        /// XsectionTextures table.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// The Name of the Texture.  Will be included as the Description in the
        /// XsectionTextures database table.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The image that will be used to fill the Polygons.
        /// </summary>
        Bitmap Bitmap { get; }
    }
}

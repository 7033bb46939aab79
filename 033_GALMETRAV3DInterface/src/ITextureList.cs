/*
 * Returns bitmaps, each paired with two strings and a double, for a texture list key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GALMETRA.V3D.Interface
{
    public interface ITextureList
    {
        List<Tuple<Bitmap, string, string, double>> GetTextures(string textureListKey);
    }
}

/*
 * Looks up a single bitmap texture by its string key.
 */
using System.Drawing;
namespace GALMETRA.V3D.Interface
{
    public interface ITextureProvider
    {
        Bitmap GetTexture(string textureKey);
    }
}

/*
 * A named interval running From to To, with a color and texture.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    public interface IWellInterval
    {
        string Name { get; set; }
        Color Color { get; set; }
        ITexture Texture { get; set; }
        float From { get; set; }
        float To { get; set; }
    }
}

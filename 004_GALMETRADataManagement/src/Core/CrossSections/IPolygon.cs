/*
 * A labelled polygon with its nodes, index access to each node, and a fill texture.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    public interface IPolygon : ILabel
    {
        IEnumerable<INode> Nodes { get; }
        INode this[int index] { get; }
        ITexture Texture { get; set; }
    }
}

/*
 * One interpretation of a cross section, identified by name, type, order and an optional list id,
 * holding nodes, edges, polygons and textures. Edges and polygons are built from INode instances
 * passed in. Polygons take a texture, and textures can be looked up by id. MergePolygons returns
 * the combined polygon, and Clear empties the interpretation.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    public interface IInterpretation
    {
        string Name { get; set; }
        InterpretationType InterpretationType { get; }
        int Order { get; }
        int? ListId { get; }

        IEnumerable<INode> Nodes { get; }
        IEnumerable<IEdge> Edges { get; }
        IEnumerable<IPolygon> Polygons { get; }
        IEnumerable<ITexture> Textures { get; }

        ITexture GetTextureById(int id);
        void AddTexture(ITexture texture);

        void AddNode(INode node);
        void RemoveNode(INode node);

        IEdge AddEdge(INode n1, INode n2);

        IPolygon MergePolygons(IPolygon p1, IPolygon p2);
        IPolygon AddPolygon(IEnumerable<INode> nodes, ITexture texture);

        void Clear();
    }
}

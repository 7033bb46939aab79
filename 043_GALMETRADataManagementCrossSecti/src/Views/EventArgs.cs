/*
 * Event argument types that carry a selected node, edge or polygon together with an
 * interpretation. Both values are set only through the constructor, because the property setters
 * are private.
 */
using System;
using GALMETRA.DataManagement.Core.CrossSections;
namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
  public class NodeSelectedEventArgs : EventArgs
  {
    public INode Node { get; private set; }
    public IInterpretation Interpretation { get; private set; }

    /// <summary>
    /// The interpretation and the selected node are stored exactly as passed, and neither is
    /// checked for null.
    /// </summary>
    public NodeSelectedEventArgs(IInterpretation interpretation, INode node)
    {
      this.Interpretation = interpretation;
      Node = node;
    }
  }

  public class EdgeSelectedEventArgs : EventArgs
  {
    public IEdge Edge { get; private set; }
    public IInterpretation Interpretation { get; private set; }

    public EdgeSelectedEventArgs(IInterpretation interpretation, IEdge edge)
    {
      this.Interpretation = interpretation;
      Edge = edge;
    }
  }

  public class PolygonSelectedEventArgs : EventArgs
  {
    public IPolygon Polygon { get; private set; }
    public IInterpretation Interpretation { get; private set; }

    public PolygonSelectedEventArgs(IInterpretation interpretation, IPolygon polygon)
    {
      this.Interpretation = interpretation;
      Polygon = polygon;
    }
  }
}

using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// The view the picker tool selects graph objects in; it pans when the pointer nears its edges.
    /// </summary>
    public interface IGraphSelector : IPannable
    {
        int Width { get; }
        int Height { get; }

        void ActivateNode(INode node);
        void ActivateEdge(IEdge edge);
        void ActivatePolygon(IPolygon polygon);
    }
}

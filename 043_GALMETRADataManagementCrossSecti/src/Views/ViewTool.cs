/*
 * A tool that changes nothing from its base except DrawNode, whose body is empty, so calling it
 * for this tool draws no node.
 */
namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    using System.Drawing;
    using GALMETRA.DataManagement.Core.CrossSections;

    public class ViewTool : CrossSectionTool
    {
        public ViewTool(IInterpretation interpretation, IScreenCoordinateConverter screenCoordinateConverter) : base(interpretation, screenCoordinateConverter)
        {            
        }

        public override void DrawNode(INode node, Graphics g)
        {

        }
    }
}

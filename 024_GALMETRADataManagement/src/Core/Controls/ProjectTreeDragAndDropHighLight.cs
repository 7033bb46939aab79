using System;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace GALMETRA.DataManagement.Core.Controls
{
    /// <summary>
    /// Draw filter of the project tree that shows where dragged nodes will be dropped: a frame
    /// around the node under the cursor (drop on the node) or a line above or below it (drop
    /// beside it). Which positions a node accepts is asked through
    /// <see cref="QueryStateAllowedForNode"/>; the cursor within <see cref="EdgeSensitivity"/>
    /// pixels of a node's top or bottom edge picks the line above or below.
    /// </summary>
    internal class ProjectTreeDragAndDropHighLight : IUIElementDrawFilter
    {
        public delegate void QueryStateAllowedForNodeEventHandler(object sender, QueryStateAllowedForNodeEventArgs e);

        /// <summary>
        /// Asks which drop positions the node accepts.
        /// </summary>
        public class QueryStateAllowedForNodeEventArgs : EventArgs
        {
            public QueryStateAllowedForNodeEventArgs(UltraTreeNode node, DropLinePositionEnum dropLinePosition)
            {
                Node = node;
                DropLinePosition = dropLinePosition;
                StatesAllowed = DropLinePositionEnum.All;
            }

            public UltraTreeNode Node { get; private set; }

            /// <summary>
            /// The position the cursor points at.
            /// </summary>
            public DropLinePositionEnum DropLinePosition { get; private set; }

            /// <summary>
            /// The positions the node accepts; all unless a handler says otherwise.
            /// </summary>
            public DropLinePositionEnum StatesAllowed { get; set; }
        }

        /// <summary>
        /// Raised when the highlight changed, so the tree repaints.
        /// </summary>
        public event EventHandler Invalidate;

        public event QueryStateAllowedForNodeEventHandler QueryStateAllowedForNode;

        /// <summary>
        /// Distance in pixels from a node's top or bottom edge within which the drop goes above or
        /// below the node instead of onto it.
        /// </summary>
        public int EdgeSensitivity { get; set; }

        /// <summary>
        /// The node the drop highlight is on; null when there is none.
        /// </summary>
        public UltraTreeNode DropHighLightNode { get; private set; }

        /// <summary>
        /// Where the drop goes relative to <see cref="DropHighLightNode"/>.
        /// </summary>
        public DropLinePositionEnum DropLinePosition { get; private set; }

        public Color DropHighLightBackColor { get; set; } = SystemColors.Highlight;

        public Color DropLineColor { get; set; } = SystemColors.ControlText;

        public int DropLineWidth { get; set; } = 2;

        /// <summary>
        /// Removes the highlight.
        /// </summary>
        public void ClearDropHighlight()
        {
            SetDropHighlight(null, DropLinePositionEnum.None);
        }

        /// <summary>
        /// Highlights the drop position the point (in tree coordinates) gives on the node.
        /// </summary>
        public void SetDropHighlightNode(UltraTreeNode node, Point point)
        {
            if (node == null)
            {
                ClearDropHighlight();
                return;
            }

            Rectangle bounds = node.Bounds;
            int distanceFromTop = point.Y - bounds.Top;
            int distanceFromBottom = bounds.Bottom - point.Y;

            DropLinePositionEnum pointed;
            if (distanceFromTop <= EdgeSensitivity)
                pointed = DropLinePositionEnum.AboveNode;
            else if (distanceFromBottom <= EdgeSensitivity)
                pointed = DropLinePositionEnum.BelowNode;
            else
                pointed = DropLinePositionEnum.OnNode;

            QueryStateAllowedForNodeEventArgs args = new QueryStateAllowedForNodeEventArgs(node, pointed);
            QueryStateAllowedForNode?.Invoke(this, args);

            // The handler may change EdgeSensitivity for the node: the position is decided with it.
            DropLinePositionEnum position = DropLinePositionEnum.None;
            if ((args.StatesAllowed & DropLinePositionEnum.AboveNode) != 0 && distanceFromTop <= EdgeSensitivity)
                position = DropLinePositionEnum.AboveNode;
            else if ((args.StatesAllowed & DropLinePositionEnum.BelowNode) != 0 && distanceFromBottom <= EdgeSensitivity)
                position = DropLinePositionEnum.BelowNode;
            else if ((args.StatesAllowed & DropLinePositionEnum.OnNode) != 0)
                position = DropLinePositionEnum.OnNode;
            else if ((args.StatesAllowed & DropLinePositionEnum.AboveNode) != 0 && distanceFromTop < distanceFromBottom)
                position = DropLinePositionEnum.AboveNode;
            else if ((args.StatesAllowed & DropLinePositionEnum.BelowNode) != 0)
                position = DropLinePositionEnum.BelowNode;
            else if ((args.StatesAllowed & DropLinePositionEnum.AboveNode) != 0)
                position = DropLinePositionEnum.AboveNode;

            SetDropHighlight(position == DropLinePositionEnum.None ? null : node, position);
        }

        private void SetDropHighlight(UltraTreeNode node, DropLinePositionEnum position)
        {
            if (node == DropHighLightNode && position == DropLinePosition)
            {
                return;
            }
            DropHighLightNode = node;
            DropLinePosition = position;
            Invalidate?.Invoke(this, EventArgs.Empty);
        }

        public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            if (DropHighLightNode == null || drawParams.Element == null)
            {
                return DrawPhase.None;
            }
            return drawParams.Element.GetContext(typeof(UltraTreeNode)) == DropHighLightNode ? DrawPhase.AfterDrawElement : DrawPhase.None;
        }

        public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            Rectangle rect = drawParams.Element.Rect;
            switch (DropLinePosition)
            {
                case DropLinePositionEnum.OnNode:
                    using (Pen pen = new Pen(DropHighLightBackColor, DropLineWidth))
                    {
                        drawParams.Graphics.DrawRectangle(pen, rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
                    }
                    break;
                case DropLinePositionEnum.AboveNode:
                case DropLinePositionEnum.BelowNode:
                    int y = DropLinePosition == DropLinePositionEnum.AboveNode ? rect.Top : rect.Bottom - 1;
                    using (Pen pen = new Pen(DropLineColor, DropLineWidth))
                    {
                        drawParams.Graphics.DrawLine(pen, rect.Left, y, rect.Right, y);
                    }
                    break;
            }
            return false;
        }
    }
}

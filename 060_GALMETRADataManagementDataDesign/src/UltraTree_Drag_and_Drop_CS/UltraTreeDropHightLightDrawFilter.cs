using System;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace UltraTree_Drag_and_Drop_CS
{
    /// <summary>
    /// Draw filter for an UltraTree during drag and drop: it remembers the node under the cursor
    /// and whether the drop would go on it, above it or below it, and paints that: the node
    /// highlighted, or a line above or below it. The owner decides per node which positions are
    /// allowed (QueryStateAllowedForNode) and repaints the tree on Invalidate.
    /// </summary>
    public class UltraTreeDropHightLightDrawFilter : IUIElementDrawFilter
    {
        public delegate void QueryStateAllowedForNodeEventHandler(object sender, QueryStateAllowedForNodeEventArgs e);

        public class QueryStateAllowedForNodeEventArgs : EventArgs
        {
            public QueryStateAllowedForNodeEventArgs(UltraTreeNode node, DropLinePositionEnum dropLinePosition, DropLinePositionEnum statesAllowed)
            {
                Node = node;
                DropLinePosition = dropLinePosition;
                StatesAllowed = statesAllowed;
            }

            public UltraTreeNode Node { get; }
            public DropLinePositionEnum DropLinePosition { get; }
            public DropLinePositionEnum StatesAllowed { get; set; }
        }

        /// <summary>Raised when the highlight changed and the tree must be repainted.</summary>
        public event EventHandler Invalidate;
        public event QueryStateAllowedForNodeEventHandler QueryStateAllowedForNode;

        public UltraTreeNode DropHightLightNode { get; private set; }
        public DropLinePositionEnum DropLinePosition { get; private set; } = DropLinePositionEnum.None;

        /// <summary>Height in pixels of the top and bottom bands of a node that mean above / below.</summary>
        public int EdgeSensitivity { get; set; }
        public Color DropHighLightBackColor { get; set; } = SystemColors.Highlight;
        public Color DropLineColor { get; set; } = SystemColors.ControlText;
        public int DropLineWidth { get; set; } = 2;

        public void ClearDropHighlight()
        {
            SetDropHighlightNode(null, DropLinePositionEnum.None);
        }

        /// <summary>Sets the target node and the position from the cursor (tree client coordinates).</summary>
        public void SetDropHighlightNode(UltraTreeNode node, Point pointInControlCoords)
        {
            if (node == null)
            {
                ClearDropHighlight();
                return;
            }
            Rectangle bounds = node.Bounds;
            int edge = EdgeSensitivity > 0 ? EdgeSensitivity : bounds.Height / 3;
            int offset = pointInControlCoords.Y - bounds.Top;

            DropLinePositionEnum position;
            if (offset < edge)
                position = DropLinePositionEnum.AboveNode;
            else if (offset >= bounds.Height - edge)
                position = DropLinePositionEnum.BelowNode;
            else
                position = DropLinePositionEnum.OnNode;

            var args = new QueryStateAllowedForNodeEventArgs(node, position, DropLinePositionEnum.All);
            QueryStateAllowedForNode?.Invoke(this, args);
            // A position the node does not allow falls back to one it does, nearest first.
            if ((args.StatesAllowed & position) == 0)
            {
                if (position != DropLinePositionEnum.OnNode && (args.StatesAllowed & DropLinePositionEnum.OnNode) != 0)
                    position = DropLinePositionEnum.OnNode;
                else if ((args.StatesAllowed & DropLinePositionEnum.AboveNode) != 0 && offset < bounds.Height / 2)
                    position = DropLinePositionEnum.AboveNode;
                else if ((args.StatesAllowed & DropLinePositionEnum.BelowNode) != 0)
                    position = DropLinePositionEnum.BelowNode;
                else if ((args.StatesAllowed & DropLinePositionEnum.AboveNode) != 0)
                    position = DropLinePositionEnum.AboveNode;
                else
                    position = DropLinePositionEnum.None;
            }
            SetDropHighlightNode(position == DropLinePositionEnum.None ? null : node, position);
        }

        private void SetDropHighlightNode(UltraTreeNode node, DropLinePositionEnum position)
        {
            if (node == DropHightLightNode && position == DropLinePosition)
                return;
            DropHightLightNode = node;
            DropLinePosition = position;
            Invalidate?.Invoke(this, EventArgs.Empty);
        }

        public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            if (DropHightLightNode == null || drawParams.Element == null)
                return DrawPhase.None;
            return drawParams.Element.GetContext(typeof(UltraTreeNode)) == DropHightLightNode ? DrawPhase.AfterDrawElement : DrawPhase.None;
        }

        public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            Rectangle rect = drawParams.Element.Rect;
            switch (DropLinePosition)
            {
                case DropLinePositionEnum.OnNode:
                    using (var brush = new SolidBrush(Color.FromArgb(80, DropHighLightBackColor)))
                        drawParams.Graphics.FillRectangle(brush, rect);
                    break;
                case DropLinePositionEnum.AboveNode:
                    using (var pen = new Pen(DropLineColor, DropLineWidth))
                        drawParams.Graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Top);
                    break;
                case DropLinePositionEnum.BelowNode:
                    using (var pen = new Pen(DropLineColor, DropLineWidth))
                        drawParams.Graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
                    break;
            }
            return false;
        }
    }
}

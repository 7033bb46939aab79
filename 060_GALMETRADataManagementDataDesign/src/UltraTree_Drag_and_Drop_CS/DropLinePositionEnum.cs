using System;

namespace UltraTree_Drag_and_Drop_CS
{
    /// <summary>
    /// Where a dragged node would land relative to the node under the cursor. Single bits, so the
    /// positions a node allows can be combined.
    /// </summary>
    [Flags]
    public enum DropLinePositionEnum
    {
        None = 0x0,
        OnNode = 0x1,
        AboveNode = 0x2,
        BelowNode = 0x4,
        All = OnNode | AboveNode | BelowNode
    }
}

/*
 * Contract for items placed by layout: the position can be set, while the size, Anchor corner and
 * IgnoreDuringLayout flag are read-only.
 */
using System;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{    
    public interface ILayoutItem
    {
        Guid Id { get; }

        int LayoutX { get; set; }

        int LayoutY { get; set; }

        int LayoutWidth { get; }

        int LayoutHeight { get; }

        bool IgnoreDuringLayout { get; }

        Anchor Anchor { get; }
    }
}

using System;

namespace GALMETRA.V3D.Schemas
{
    /// <summary>
    /// Called once per visited node of a schema document, with its parent and a caller-supplied
    /// context.
    /// </summary>
    public delegate void DepthFirstTraversalDelegate(Object instance, Object parent, Object context);
}

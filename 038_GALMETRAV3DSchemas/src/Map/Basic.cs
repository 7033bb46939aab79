/*
 * Declares the Map namespace's callback taking an object, its parent and a context.
 */
using System;

namespace GALMETRA.V3D.Schemas.Map
{
    public delegate void DepthFirstTraversalDelegate(Object instance, Object parent, Object context);
}

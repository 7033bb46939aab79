/*
 * Declares a callback signature that receives an instance, its parent and a shared context object.
 */
namespace GALMETRA.V3D.Schemas.vbh
{
	using System;

	public delegate void DepthFirstTraversalDelegate(Object instance, Object parent, Object context);
}

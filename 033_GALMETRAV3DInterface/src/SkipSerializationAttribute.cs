/*
 * Defines a second sealed, parameterless marker attribute that carries no data beyond being
 * applied.
 */
using System;

namespace GALMETRA.V3D.Interface
{
    public sealed class SkipSerializationAttribute : Attribute
    {
        public SkipSerializationAttribute() { }
    }
}

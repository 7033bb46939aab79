/*
 * Declares two empty internal attribute classes, each hidden from editor listings.
 */
using System;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    using System.ComponentModel;

    /// <summary>
    /// It has no members, so it only marks what it decorates.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class IsReadOnlyAttribute : Attribute { }
}

namespace Microsoft.CodeAnalysis
{
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class EmbeddedAttribute : Attribute { }
}

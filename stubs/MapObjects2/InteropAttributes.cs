// Stands in for the COM-interop markings of ESRI MapObjects 2's interop assembly
// (ESRI.MapObjects2.Core). The IMo* interfaces and constant enums compiled into this stand-in are
// 002's embedded copies, marked [ComImport] and [TypeIdentifier]. Here they are the defining
// types of a plain managed library, implemented by managed classes, so these two attributes are
// declared in the types' own namespace: the names resolve to them ahead of
// System.Runtime.InteropServices, and the types stay ordinary (not NoPIA local types that a
// referencing project cannot see, nor COM imports).
using System;

namespace ESRI.MapObjects2.Core
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute()
        {
        }

        public TypeIdentifierAttribute(string scope, string identifier)
        {
            Scope = scope;
            Identifier = identifier;
        }

        public string Scope { get; }
        public string Identifier { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    internal sealed class ComImportAttribute : Attribute
    {
    }
}

// The linked constants file imports this namespace and uses nothing from it.
namespace GALMETRA.Common
{
}

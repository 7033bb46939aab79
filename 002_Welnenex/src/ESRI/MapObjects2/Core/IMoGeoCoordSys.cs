/*
 * Declares the dispatch-only COM view of a geographic coordinate system, so every property and the
 * Transform call is invoked late-bound through IDispatch by its DispId rather than through a
 * vtable. Type, Name, Datum, Unit and PrimeMeridian are read-write properties whose getter and
 * setter share one DispId. Transform accepts a source coordinate system object and a shape and
 * returns a dispatch object.
 */
using ESRI.MapObjects2.Core;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ESRI.MapObjects2.Core
{
    /// <summary>
    /// The GUID must match the COM server's interface identifier, and [TypeIdentifier] together
    /// with [ComImport] lets the runtime treat this declaration as equivalent to any other
    /// declaration carrying the same GUID.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("F9C06026-DA8D-11D1-AF16-006097DA3688")]
    [TypeIdentifier]
    [ComImport]
    public interface IMoGeoCoordSys
    {
        [DispId(1)]
        GeographicCoordSysConstants Type
        {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(2)]
        string Name
        {
            // BStr marshaling carries Name as a COM length-prefixed string in both directions and
            // converts it to and from a .NET string.
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(3)]
        Datum Datum
        {
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        [DispId(4)]
        Unit Unit
        {
            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        [DispId(5)]
        PrimeMeridian PrimeMeridian
        {
            [DispId(5)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [DispId(5)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// FromCoordSys and FromShape cross as IDispatch pointers, while the two optional arguments
        /// are VARIANTs, so an omitted argument is passed as Type.Missing rather than a default
        /// value.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Transform([MarshalAs(UnmanagedType.IDispatch), In] object FromCoordSys, [MarshalAs(UnmanagedType.IDispatch), In] object FromShape, [MarshalAs(UnmanagedType.Struct), In, Optional] object DensificationTolerance, [MarshalAs(UnmanagedType.Struct), In, Optional] object GeoTransformation);
    }
}

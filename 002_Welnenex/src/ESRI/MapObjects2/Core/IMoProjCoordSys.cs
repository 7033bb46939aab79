/*
 * Declares the dispatch-only COM view of a projected coordinate system, with every member called
 * late-bound by DispId. Its GeoCoordSys property holds a GeoCoordSys object alongside Unit and
 * Projection. Individual projection values are written with SetParameter and read with
 * GetParameter, both keyed by ParameterTypeConstants, and Transform has the same signature as the
 * geographic interface's Transform but sits under DispId 9.
 */
using ESRI.MapObjects2.Core;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ESRI.MapObjects2.Core
{
    /// <summary>
    /// This GUID differs from the geographic interface's, which keeps the two dispatch contracts
    /// apart even though several member names and DispIds coincide.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("F9C06023-DA8D-11D1-AF16-006097DA3688")]
    [TypeIdentifier]
    [ComImport]
    public interface IMoProjCoordSys
    {
        [DispId(1)]
        ProjectedCoordSysConstants Type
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
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Both accessors exchange the GeoCoordSys as a COM interface pointer
        /// (UnmanagedType.Interface) in either direction.
        /// </summary>
        [DispId(3)]
        GeoCoordSys GeoCoordSys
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
        Projection Projection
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
        /// The enum crosses as its underlying integer code, so an int cast to
        /// ParameterTypeConstants that matches no member still reaches the server without any check
        /// on this side.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetParameter(ParameterTypeConstants ParameterType, double ParameterValue);

        [DispId(8)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        double GetParameter(ParameterTypeConstants ParameterType);

        [DispId(9)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Transform([MarshalAs(UnmanagedType.IDispatch), In] object FromCoordSys, [MarshalAs(UnmanagedType.IDispatch), In] object FromShape, [MarshalAs(UnmanagedType.Struct), In, Optional] object DensificationTolerance, [MarshalAs(UnmanagedType.Struct), In, Optional] object GeoTransformation);
    }
}

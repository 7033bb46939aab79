/*
 * Declares a dispatch-only COM string collection with late-bound counts, index lookup, a Clear
 * call and a family of PopulateWith calls. Every PopulateWith call takes no input except
 * PopulateWithParameters, which needs a ProjectionConstants value. Count or Count2 reports a size,
 * Item fetches one entry, and PopulateUsingNewConstants is a read-write flag exposed next to these
 * calls.
 */
using ESRI.MapObjects2.Core;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ESRI.MapObjects2.Core
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("9BD6A672-CE75-11D1-AF04-204C4F4F5020")]
    [TypeIdentifier]
    [ComImport]
    public interface IMoStrings
    {
        /// <summary>
        /// Count is a 16-bit short with a maximum of 32767, while Count2 under DispId 19 is a
        /// 32-bit int; both have setters as well as getters.
        /// </summary>
        [DispId(1)]
        short Count
        {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(19)]
        int Count2
        {
            [DispId(19)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(19)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// A bool on a dispatch interface crosses as a COM VARIANT_BOOL, which interop converts to
        /// and from true or false.
        /// </summary>
        [DispId(20)]
        bool PopulateUsingNewConstants
        {
            [DispId(20)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(20)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// The index is passed as a VARIANT, so the caller may supply a boxed number or another
        /// value, and the entry comes back as a BSTR converted to a .NET string.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Item([MarshalAs(UnmanagedType.Struct), In] object Item);

        [DispId(5)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Clear();

        /// <summary>
        /// The server matches each call on its numeric DispId, not on the member's name or
        /// position, so these numbers must stay exactly as declared whatever order the members
        /// appear in.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PopulateWithUnits();

        [DispId(8)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PopulateWithSpheroids();

        [DispId(9)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PopulateWithDatums();

        [DispId(10)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PopulateWithMeridians();

        [DispId(11)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PopulateWithProjections();

        [DispId(12)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PopulateWithProjectedCoordSys();

        [DispId(13)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PopulateWithGeographicCoordSys();

        [DispId(14)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PopulateWithGeoTransformations();

        [DispId(15)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PopulateWithParameters(ProjectionConstants Projection);

        [DispId(17)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PopulateWithMethods();
    }
}

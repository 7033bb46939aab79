/*
 * Declares the managed view of a COM interpolation component so .NET code can create it, call it
 * and receive its events. InterpolClass is the creatable class, and each of its methods is an
 * extern call with no managed body, so every call goes through the runtime's COM interop layer to
 * the native object. The TC* enums carry their numeric values across that boundary as method
 * arguments. IInterpolEvents_SinkHelper is the managed object that implements the event interface
 * and keeps a cookie value for its connection.
 */
namespace IntFrm {
    /// <summary>
    /// FHidden keeps this helper out of type library browsers, and ClassInterfaceType.None means no
    /// class interface is generated, so COM sees only the interfaces it implements.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IInterpolEvents_SinkHelper : IInterpolEvents {
        /// <summary>
        /// Public so that code outside this class can store and read the connection cookie; the
        /// constructor starts it at 0.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Internal, so only code in this assembly can create a sink helper.
        /// </summary>
        internal IInterpolEvents_SinkHelper() {
            this.m_dwCookie = 0;
        }
    }
    
    /// <summary>
    /// ComImport with this GUID makes the interface an existing COM interface, and the runtime
    /// obtains it from the native object by that IID. For an imported interface the order of the
    /// declared methods must match the native slot order, so reordering or inserting members would
    /// send calls to the wrong native method.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("D5B44042-7847-11D4-9BBB-00E029227730")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    public interface IInterpol {
        
        /// <summary>
        /// InternalCall marks these as runtime-implemented, and DispId gives the dispatch
        /// identifier used for late-bound calls; the identifiers are not contiguous and must stay
        /// as declared.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void Initialize();
        
        /// <summary>
        /// Dispatch identifier 2; it takes no arguments and returns nothing to the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void Finalize();
        
        /// <summary>
        /// The path goes out as a BSTR, and the outcome comes back through the out bool rather than
        /// a return value. Because PreserveSig is not set, a failing HRESULT from the native side
        /// is raised as an exception instead of appearing in result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        void LoadSettings([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string path, out bool result);
        
        /// <summary>
        /// Same shape as LoadSettings, with a BSTR path in and a bool outcome out, under dispatch
        /// identifier 10.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        void LoadDefaultSettings([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string path, out bool result);
        
        /// <summary>
        /// Same BSTR-in and bool-out pattern again, under dispatch identifier 11.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        void SaveSettings([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string path, out bool result);
        
        /// <summary>
        /// Returns an int through the out parameter; its meaning is set by the native object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        void ReadData(out int result);
        
        /// <summary>
        /// Takes no input and reports only a bool outcome, so the data it works on must already be
        /// held by the native object from earlier calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        void Interpolate(out bool result);
        
        /// <summary>
        /// file_type crosses as the enum's integer value; for example, TCFileType.ftDXF is sent as
        /// 4. ComAliasName records the type library alias, and cols and rows are passed through
        /// unchanged as plain ints.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        void MakeGridFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string file_name, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("IntFrm.TCFileType")] TCFileType file_type, [System.Runtime.InteropServices.InAttribute()] int cols, [System.Runtime.InteropServices.InAttribute()] int rows);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        void Clear();
        
        /// <summary>
        /// Both enum arguments are sent as their numbers, so passing itKriging with stXml sends 1
        /// and 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        void CreateInterpolator([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("IntFrm.TCIntType")] TCIntType int_type, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("IntFrm.TCSettType")] TCSettType sett_type);
        
        /// <summary>
        /// Like ReadData, the int comes back through an out parameter, not a return value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        void ShowSettings(out int result);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        void TranslateSettings();
        
        /// <summary>
        /// This is the only member that returns its result directly: a double computed by the
        /// native object from x, y and the caller's default_value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        double GetValueAt([System.Runtime.InteropServices.InAttribute()] double x, [System.Runtime.InteropServices.InAttribute()] double y, [System.Runtime.InteropServices.InAttribute()] double default_value);
    }
    
    /// <summary>
    /// The GUID identifies this enum in the type library. The values are the numbers the native
    /// side receives, and ftSurfer breaks the 0–5 sequence at 255.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("32559651-7870-11D4-9BBB-00E029227730")]
    public enum TCFileType {
        
        ftASCII = 0,
        
        ftSurf6Asc = 1,
        
        ftSurf6Bin = 2,
        
        ftSurf7Bin = 3,
        
        ftDXF = 4,
        
        ftShape = 5,
        
        /// <summary>
        /// Deliberately far from the sequential values, so new members added in the 0–5 range
        /// cannot collide with it.
        /// </summary>
        ftSurfer = 255,
    }
    
    /// <summary>
    /// Values 0 to 3 select the interpolator kind when passed to CreateInterpolator.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("32559653-7870-11D4-9BBB-00E029227730")]
    public enum TCIntType {
        
        itInvDist = 0,
        
        itKriging = 1,
        
        itNN = 2,
        
        itBL = 3,
    }
    
    /// <summary>
    /// Selects the settings format passed as the second CreateInterpolator argument.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("32559652-7870-11D4-9BBB-00E029227730")]
    public enum TCSettType {
        
        stXml = 0,
        
        stASCII = 1,
    }
    
    /// <summary>
    /// Repeats the names and values of TCFileType but has no GUID. Casting between the two keeps
    /// the number, so (TCFileType)tagTCFileType.ftShape is ftShape, which is 5.
    /// </summary>
    public enum tagTCFileType {
        
        ftASCII = 0,
        
        ftSurf6Asc = 1,
        
        ftSurf6Bin = 2,
        
        ftSurf7Bin = 3,
        
        ftDXF = 4,
        
        ftShape = 5,
        
        ftSurfer = 255,
    }
    
    /// <summary>
    /// Holds the same values as TCIntType; a cast must go through the enum's number, since the
    /// interface signatures accept only TCIntType.
    /// </summary>
    public enum tagTCIntType {
        
        itInvDist = 0,
        
        itKriging = 1,
        
        itNN = 2,
        
        itBL = 3,
    }
    
    /// <summary>
    /// Mirrors TCSettType value for value, with stXml = 0 and stASCII = 1.
    /// </summary>
    public enum tagTCSettType {
        
        stXml = 0,
        
        stASCII = 1,
    }
    
    /// <summary>
    /// ComImport with this GUID makes the class creatable, so constructing it asks COM for the
    /// object with that class identifier. ComSourceInterfaces names IInterpolEvents as the outgoing
    /// event interface; that string is terminated by a double null character.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("490D909E-738C-4AEC-AEAC-4BDF2E48BA1B")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("IntFrm.IInterpolEvents\0\0")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    public class InterpolClass : IInterpol, Interpol, IInterpolEvents_Event {
        
        /// <summary>
        /// Every member here repeats the IInterpol signature and dispatch identifier exactly, so a
        /// call through the class and a call through the interface reach the same native method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern void Initialize();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern void Finalize();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        public virtual extern void LoadSettings([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string path, out bool result);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void LoadDefaultSettings([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string path, out bool result);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual extern void SaveSettings([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string path, out bool result);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        public virtual extern void ReadData(out int result);
        
        /// <summary>
        /// Like the interface version, the bool outcome is written to result and failures surface
        /// as exceptions.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        public virtual extern void Interpolate(out bool result);
        
        /// <summary>
        /// Must keep the same ComAliasName and parameter order as IInterpol.MakeGridFile, or the
        /// two views of the method would disagree.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        public virtual extern void MakeGridFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string file_name, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("IntFrm.TCFileType")] TCFileType file_type, [System.Runtime.InteropServices.InAttribute()] int cols, [System.Runtime.InteropServices.InAttribute()] int rows);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        public virtual extern void Clear();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        public virtual extern void CreateInterpolator([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("IntFrm.TCIntType")] TCIntType int_type, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("IntFrm.TCSettType")] TCSettType sett_type);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        public virtual extern void ShowSettings(out int result);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        public virtual extern void TranslateSettings();
        
        /// <summary>
        /// Returns the native double directly, the same as calling IInterpol.GetValueAt on this
        /// object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        public virtual extern double GetValueAt([System.Runtime.InteropServices.InAttribute()] double x, [System.Runtime.InteropServices.InAttribute()] double y, [System.Runtime.InteropServices.InAttribute()] double default_value);
    }
}

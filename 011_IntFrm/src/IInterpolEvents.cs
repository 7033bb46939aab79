namespace IntFrm {
    /// <summary>
    /// Outgoing (source) interface of the IntFrm coclass, named by InterpolClass's
    /// ComSourceInterfaces and by the connection point that IInterpolEvents_EventProvider looks up.
    /// The type library declares no events on it, so it has no members.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("D5B44044-7847-11D4-9BBB-00E029227730")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
    public interface IInterpolEvents {
    }
    
    /// <summary>
    /// Managed event interface for IInterpolEvents; the runtime routes it to
    /// IInterpolEvents_EventProvider.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(IInterpolEvents), typeof(IInterpolEvents_EventProvider))]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]
    public interface IInterpolEvents_Event {
    }
    
    /// <summary>
    /// Coclass interface: "new Interpol()" creates the registered native InterpolClass.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("D5B44042-7847-11D4-9BBB-00E029227730")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(InterpolClass))]
    public interface Interpol : IInterpol, IInterpolEvents_Event {
    }
}

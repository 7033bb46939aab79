using System.Runtime.InteropServices;

namespace PrintReady
{
    /// <summary>
    /// COM entry of the library, implemented by <see cref="InterfaceImplementation"/>.
    /// </summary>
    [ComVisible(true)]
    [Guid("3F0D8C52-6B1E-4F57-9C3A-0E6A9B7D2F41")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IManagedInterface
    {
        int PrintHi(string name);
    }
}

// Stands in for WMPLib.IWMPSettings of the Windows Media Player interop assembly.
namespace WMPLib
{
    /// <summary>
    /// The player's settings; only the ones the code sets.
    /// </summary>
    public interface IWMPSettings
    {
        /// <summary>
        /// Whether assigning a URL starts playback at once.
        /// </summary>
        bool autoStart { get; set; }
    }
}

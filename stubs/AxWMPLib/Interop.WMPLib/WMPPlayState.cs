// Stands in for WMPLib.WMPPlayState of the Windows Media Player interop assembly.
namespace WMPLib
{
    /// <summary>
    /// The player's playback state.
    /// </summary>
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsScanForward = 4,
        wmppsScanReverse = 5,
        wmppsBuffering = 6,
        wmppsWaiting = 7,
        wmppsMediaEnded = 8,
        wmppsTransitioning = 9,
        wmppsReady = 10,
        wmppsReconnecting = 11,
        wmppsLast = 12
    }
}

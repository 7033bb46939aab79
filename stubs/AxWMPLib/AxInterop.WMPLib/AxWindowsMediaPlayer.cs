// Stands in for AxWMPLib.AxWindowsMediaPlayer, the ActiveX wrapper of Windows Media Player, which
// cannot run here: a plain control that shows nothing and plays nothing. It keeps the URL, mode and
// settings it is given; its play state stays "undefined" as no media is ever loaded.
using System.ComponentModel;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
    /// <summary>
    /// A media player control without a player.
    /// </summary>
    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        private readonly Settings m_settings = new Settings();

        /// <summary>
        /// The media the player is given.
        /// </summary>
        public string URL { get; set; } = string.Empty;

        /// <summary>
        /// The player's user-interface mode ("full", "mini", "none", "invisible").
        /// </summary>
        public string uiMode { get; set; } = "full";

        /// <summary>
        /// The player's settings.
        /// </summary>
        public IWMPSettings settings
        {
            get { return m_settings; }
        }

        /// <summary>
        /// The playback state: nothing is ever played.
        /// </summary>
        public WMPPlayState playState
        {
            get { return WMPPlayState.wmppsUndefined; }
        }

        /// <summary>
        /// Whether the player fills the screen.
        /// </summary>
        public bool fullScreen { get; set; }

        /// <summary>
        /// The saved state of the ActiveX control (designer data).
        /// </summary>
        [Browsable(false)]
        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private class Settings : IWMPSettings
        {
            public bool autoStart { get; set; } = true;
        }
    }
}

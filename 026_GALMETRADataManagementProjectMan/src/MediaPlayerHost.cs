/*
 * Wraps an embedded Windows Media Player control under a header panel holding a title label and a
 * full-screen button. URL and Title pass straight through to the player and the label. The
 * constructor sets mini mode and turns autostart off after InitializeComponent creates the player,
 * so setting URL loads media without starting playback.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.ProjectManager
{
    public partial class MediaPlayerHost : UserControl
    {
        #region Properties
        /// <summary>
        ///     Gets or sets the URL property of MediaPlayer
        /// </summary>
        public string URL
        {
            get
            {
                return this.axWindowsMediaPlayer.URL;
            }
            set
            {
                axWindowsMediaPlayer.URL = value;
            }
        }

        /// <summary>
        /// Gets or sets the title of the player
        /// </summary>
        public string Title
        {
            get { return labelTitle.Text; }
            set { labelTitle.Text = value; }
        }
        #endregion

        public MediaPlayerHost()
        {
            InitializeComponent();
            axWindowsMediaPlayer.uiMode = "mini";
            axWindowsMediaPlayer.settings.autoStart = false;
        }

        private void buttonFullScreen_Click(object sender, EventArgs e)
        {
            // Full screen is entered only while media is playing; a click in any other play state
            // does nothing.
            if (axWindowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                axWindowsMediaPlayer.fullScreen = true;
            }
        }
    }
}

/*
 * This is the COM entry point for the well import: the ProgId registers the class, and
 * ComSourceInterfaces exposes OnHelp to COM clients through _DWellDTSEvent. The constructor builds
 * one EnvSettings and hands it to the DTSImportManager, so both work on the same settings object.
 * An exception there is shown as a message and not thrown, which leaves any field not yet assigned
 * null. A client calls SetEnvironment and then ImportData.
 */
namespace Velroren.WellDTS {
    using System;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    [ComSourceInterfaces(typeof(_DWellDTSEvent))]
    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    [ProgId("WellDTS.WellDTS")]
    public class WellDTS : IWellDTS, IWellDTSEventSender {

		/// <summary>
		/// The delegate is hidden from COM, and the event reaches COM clients by its name matching
		/// _DWellDTSEvent.OnHelp.
		/// </summary>
		[ComVisible(false)]
		public delegate void DoHelpEvent();

		public event DoHelpEvent OnHelp;

	 	private DTSImportManager		m_importManager;
        private EnvSettings             m_settings;

        /// <summary>
        /// construction
        /// </summary>
		public WellDTS(){
            try {
                m_settings        = new EnvSettings();
                // Code that holds the settings can reach FireEventDoHelp through EventSender.
                m_settings.EventSender = this;
                m_importManager	= new DTSImportManager(m_settings);
            }
            catch(Exception e) {
                GALMETRA.Common.Messaging.ShowErrorMessage(e.Message);
            }
		}
		
        /// <summary>
        /// setup the event settings
        /// </summary>
        /// <param name="strConn"></param>
        /// <param name="strSysFile"></param>
        /// <param name="coordType"></param>
        /// <param name="coordID"></param>
        /// <param name="unitID"></param>
		public void SetEnvironment(string strConn, string strSysFile, int coordType, int coordID, int unitID){
            m_settings.ConnectionString     = strConn;
            m_settings.ZALNEVEXSysFile           = strSysFile;
			m_settings.ZALNEVEXCoordType         = coordType;
			m_settings.ZALNEVEXCoordID           = coordID;
			m_settings.ZALNEVEXUnitID            = unitID;
		}

        /// <summary>
        /// start the data import
        /// </summary>
		public void ImportData(){
            m_settings.Clear();
            m_importManager.ImportData();
        }
		
        /// <summary>
        /// Raise the event for the display
        /// </summary>
		public void FireEventDoHelp(){
			// The null check makes raising with no subscriber a no-op.
			if(OnHelp !=null)
				OnHelp();
		}
	
	}
}

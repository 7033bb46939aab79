using System;

// WellDTS Importer
namespace Velroren.MONDTS
{
	/// <summary>
	/// Summary description for WellDTS.
	/// </summary>
	public class MONDTS : IMONDTS, IWellDTSEventSender
	{
		private DTSImportManager	m_importManager = null;
		private EnvSettings			m_settings = null;

		public event DoHelpEvent OnHelp;
		public delegate void DoHelpEvent();

		public MONDTS()
		{
			try
			{
				m_settings = new EnvSettings();
				m_settings.EventSender = this;
				m_importManager = new DTSImportManager(m_settings);
			}
			catch (Exception exc)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(exc);
			}
		}
		#region application interface
		public void	SetEnvironment(string strConn,	string strSysFile)
		{
			// The connection string is compared case-insensitively. Only a real change marks the
			// DB definition for reloading.
			if (string.Compare(m_settings.ConnectionString, strConn, true) != 0)
			{
				// reload db definition when the database changed.
				m_settings.ReLoadDBDef = true;
			}
			//
			// clear the data files left over from a previous solution,
			// so that a newly loaded solution starts from the defaults.
			if(m_settings != null && m_settings.CurDataFiles != null)
			{
				m_settings.CurDataFiles.Clear();
			}
			
			m_settings.ConnectionString	= strConn;
			m_settings.ZALNEVEXSysFile		= strSysFile;
		}
		public bool	ImportData()
		{
			// Settings are cleared before every import run.
			m_settings.Clear();
			
			return m_importManager.ImportData();
		}
		/// <summary>
		/// Raises the OnHelp event.
		/// </summary>
		public void FireEventDoHelp()
		{
			if (OnHelp != null)
				OnHelp();
		}

		#endregion //End of application interface
	}
}

/*
 * Holds the state of one chosen data file: its full path, the station and screen IDs it is
 * assigned to, flags for selection, reading and import, counts, its parsed tables, an import
 * report and a package object for the DTS-based import. Each property other than FileName and
 * FilePath just stores or returns a field. Those two are recomputed on every read by splitting
 * FileFullName at its last separator, so they follow any later change to the full name.
 */
using System;

using GALMETRA.Common;

namespace Velroren.MONDTS
{
	public class DataFile
	{	
		private bool		m_ImportedSuccessfully;
		private bool		m_WasImported;
		private bool		m_IsSelected;
		private bool		m_IsDataRead;
		private bool		m_isCancelForOnlyScreenID;

		private string		m_strFileFullName = string.Empty;
		/// <summary>
		/// Station and screen IDs start at -1 until a caller assigns one.
		/// </summary>
		private int			m_iStationID = -1;
		private int			m_iScreenID = -1;
		private int			m_ImportedCount;
		private int			m_iDataAmount;
		/// <summary>
		/// A new FileTables holds no array, so its Length is 0 until tables are assigned.
		/// </summary>
		private FileTables	m_FileTables = new FileTables();
		private string		m_strImportReport = string.Empty;

		#region For DTS based import

		private DTSPackage	m_DTSPkg = new DTSPackage();

		#endregion

		public DataFile()
		{
		}

		#region Properties

		public string FileName
		{
			get { return GetFileName(m_strFileFullName); }
		}

		public string FilePath
		{
			get { return GetPathName(m_strFileFullName); }
		}

		public string FileFullName
		{
			get {	return m_strFileFullName;	}
			set {	m_strFileFullName = value;	}
		}

		public int StationID
		{
			get {	return m_iStationID;	}
			set {	m_iStationID = value;	}
		}

		public int ScreenID
		{
			get {	return m_iScreenID;	}
			set {	m_iScreenID = value;	}
		}

		public bool ImportedSuccessfully
		{
			get {	return m_ImportedSuccessfully;	}
			set {	m_ImportedSuccessfully = value;	}
		}

		public bool WasImported
		{
			get {	return m_WasImported;	}
			set {	m_WasImported = value;	}
		}

		public bool IsSelected
		{
			get {	return m_IsSelected; }
			set {	m_IsSelected = value; }
		}

		public bool IsDataRead
		{
			get {	return m_IsDataRead; }
			set {	m_IsDataRead = value; }
		}

		public int ImportedCount
		{
			get {	return m_ImportedCount;	}
			set {	m_ImportedCount = value;	}
		}

		public int DataAmount
		{
			get {	return m_iDataAmount; }
			set {	m_iDataAmount = value; }
		}

		public FileTables FileTables
		{
			get {	return m_FileTables;	}
			set {	m_FileTables = value;	}
		}

		public string ImportReport 
		{
			get {	return m_strImportReport;	}
			set {	m_strImportReport = value;	}
		}

		#region For DTS based import

		public DTSPackage DTSPkg
		{
			get {	return m_DTSPkg; }
			set {	m_DTSPkg = value; }
		}

		#endregion

		public bool IsCancelForOnlyScreenID
		{
			get { return m_isCancelForOnlyScreenID; }
			set { m_isCancelForOnlyScreenID = value; }
		}

		#endregion
		/// <summary>
		/// Text after the last backslash (or the system's folder separator); for "C:\a\b.MON" this is
		/// "b.MON". Returns empty if there is no separator or the name is null.
		/// </summary>
		private string GetFileName(string sFullName)
		{
			try
			{
				// Searching for both '\\' and the platform separator splits Windows-style paths
				// even where the platform separator is '/'.
				int i = sFullName.LastIndexOfAny(new[] { '\\', System.IO.Path.DirectorySeparatorChar });
				if(i >= 0)
				{
					int t = sFullName.Length;
					// The length t-i-1 takes everything after the separator, so a trailing
					// separator gives an empty name.
					return sFullName.Substring(i+1, t-i-1);
				}

				return string.Empty;
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Text before the last backslash (or the system's folder separator), without it; for
		/// "C:\a\b.MON" this is "C:\a".
		/// </summary>
		private string GetPathName(string sFullName)
		{
			try
			{
				int i = sFullName.LastIndexOfAny(new[] { '\\', System.IO.Path.DirectorySeparatorChar });
				if(i >= 0)
				{
					int t = sFullName.Length;
					// With no separator the method returns empty, and a separator at index 0, as
					// in "\b.MON", also yields an empty path.
					return sFullName.Substring(0, i);
				}

				return string.Empty;
			}
			catch
			{
				return string.Empty;
			}
		}
	}

}

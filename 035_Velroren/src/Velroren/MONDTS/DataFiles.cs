/*
 * Keeps the ordered list of data files chosen for import. Callers look files up by exact,
 * case-sensitive FileFullName or change one file's settings by position. A file's position is the
 * one the list box shows, because the controller lists the files in this order. Files are added
 * from the open dialog, with repeats reported, and removed by full name when the user deletes them
 * or validation rejects them.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

using GALMETRA.Common;

namespace Velroren.MONDTS
{
	public class DataFiles
	{
		/// <summary>
		/// This untyped list's elements are cast to DataFile on every access.
		/// </summary>
		private	ArrayList	m_DataFiles;

		public DataFiles()
		{
			m_DataFiles = new ArrayList();
		}

		#region Properties
		public ArrayList ALDataFiles
		{
			get {return m_DataFiles;}
			set {m_DataFiles = value;}
		}

		public int Length
		{
			get 
			{
				int nLength = 0;
				// Length is 0 if ALDataFiles has been set to null.
				if (m_DataFiles != null)
				{
					nLength = m_DataFiles.Count;
				}

				return nLength;
			}
		}

		public DataFile this[int index] 
		{
			get 
			{ 
				return (DataFile)m_DataFiles[index];
			}
		}

		#endregion

		#region Methods

		public int GetIndex(string strFileName)
		{
			for (int i=0;i<m_DataFiles.Count;i++)
			{
				// Unlike SelectedIndexOfDF, GetIndex does no null or blank check on the name
				// before comparing.
				if (((DataFile)m_DataFiles[i]).FileFullName.Equals(strFileName))
				{
					return i;
				}	
			}
			return -1;
		}

		public void SetImportedSuccessfully(int iIdx, bool b)
		{
			// In this and the other setters only the upper bound is checked: an index past the end
			// is ignored, while a negative one reaches the ArrayList indexer, which throws.
			if (iIdx <= (m_DataFiles.Count-1))
			{
				DataFile df = (DataFile)m_DataFiles[iIdx];
				df.ImportedSuccessfully = b;
				// DataFile is a class, so the flag is already set on the stored object; removing
				// and reinserting the same reference at iIdx leaves the order unchanged.
				m_DataFiles.RemoveAt(iIdx);
				m_DataFiles.Insert(iIdx, df);
			}
		}

		public void SetIsSelected(int iIdx, bool b)
		{
			if (iIdx <= (m_DataFiles.Count-1))
			{
				DataFile df = (DataFile)m_DataFiles[iIdx];
				df.IsSelected = b;
				m_DataFiles.RemoveAt(iIdx);
				m_DataFiles.Insert(iIdx, df);
			}
		}

		public void SetImportedSuccessfully(int iIdx)
		{
			// This acts like the two-argument overload with true, but without reinserting the
			// entry.
			if (iIdx <= (m_DataFiles.Count-1))
			{
				DataFile df = (DataFile)m_DataFiles[iIdx];
				df.ImportedSuccessfully = true;
			}
		}

		public void SetWasImported(int iIdx, bool b)
		{
			if (iIdx <= (m_DataFiles.Count-1))
			{
				DataFile df = (DataFile)m_DataFiles[iIdx];
				df.WasImported = b;
				m_DataFiles.RemoveAt(iIdx);
				m_DataFiles.Insert(iIdx, df);
			}
		}

		public void SetWasDataRead(int iIdx, bool b)
		{
			if (iIdx <= (m_DataFiles.Count-1))
			{
				DataFile df = (DataFile)m_DataFiles[iIdx];
				df.IsDataRead = b;
				m_DataFiles.RemoveAt(iIdx);
				m_DataFiles.Insert(iIdx, df);
			}
		}

		public void SetWasImported(int iIdx)
		{
			if (iIdx <= (m_DataFiles.Count-1))
			{
				DataFile df = (DataFile)m_DataFiles[iIdx];
				df.WasImported = true;
			}
		}

		public void SetStationID(int iIdx, int iID)
		{
			if (iIdx <= (m_DataFiles.Count-1))
			{
				DataFile df = (DataFile)m_DataFiles[iIdx];
				df.StationID = iID;
				m_DataFiles.RemoveAt(iIdx);
				m_DataFiles.Insert(iIdx, df);
			}
		}

		public void SetScreenID(int iIdx, int iID)
		{
			if (iIdx <= (m_DataFiles.Count-1))
			{
				DataFile df = (DataFile)m_DataFiles[iIdx];
				df.ScreenID = iID;
				m_DataFiles.RemoveAt(iIdx);
				m_DataFiles.Insert(iIdx, df);
			}
		}

		public void AddDataFile(string strFileName)
		{
			if (strFileName == null)
			{
				return;
			}
			// A blank or whitespace-only name is ignored, and this overload adds repeats without
			// checking.
			if (strFileName.Trim().Equals(string.Empty) || strFileName.Trim().Equals(""))
			{
				return;
			}

			DataFile df		= new DataFile();
			df.FileFullName	= strFileName;
			m_DataFiles.Add(df);
		}

		public void AddDataFile(string[] strFileName)
		{
			if (strFileName == null)
			{
				return;
			}
			if (strFileName.Length == 0)
			{
				return;
			}
			string strMessage = string.Empty;
			for (int i=0; i<strFileName.Length; i++)
			{
				// Each name is checked against the list as it grows, so a name repeated within the
				// array is added once and reported.
				if (SelectedIndexOfDF(strFileName[i])==-1)
				{
					DataFile df		= new DataFile();
					df.FileFullName	= strFileName[i];
					m_DataFiles.Add(df);
				}
				else
				{
					strMessage = strMessage + strFileName[i] + System.Environment.NewLine;
				}
			}
			if (!strMessage.Equals(string.Empty))
			{
				// All repeats are reported in one message after the loop.
				Messaging.ShowInformationMessage("Following is repeated files:" + 
												 System.Environment.NewLine + 
												 strMessage);
			}
		}

		public void RemoveDataFile(string strFileName)
		{
			if (strFileName == null)
			{
				return;
			}
			if (strFileName.Trim().Equals(string.Empty) || strFileName.Trim().Equals(""))
			{
				return;
			}
			for (int i=0; i<m_DataFiles.Count; i++)
			{
				// Matches on FileFullName are exact and case-sensitive.
				if(((DataFile)m_DataFiles[i]).FileFullName.Equals(strFileName))
				{
					m_DataFiles.RemoveAt(i);
				}
			}
		}

		public void RemoveDataFile(string[] strFileName)
		{
			if (strFileName == null)
			{
				return;
			}
			int n = strFileName.Length;
			if (n <= 0)
			{
				return;
			}
			
			for (int i=0; i<n; i++)
			{
				string s = string.Empty;
				s = strFileName[i];
				// The single-name overload skips null or blank entries.
				RemoveDataFile(s);
			}
		}

		public int SelectedIndexOfDF(string strFileName)
		{
			if (strFileName == null)
			{
				return -1;
			}
			if (strFileName.Trim().Equals(string.Empty) || strFileName.Trim().Equals(""))
			{
				return -1;
			}

			for (int i=0;i<m_DataFiles.Count;i++)
			{
				if (((DataFile)m_DataFiles[i]).FileFullName.Equals(strFileName))
				{
					return i;
				}	
			}

			return -1;
		}

		public void Clear()
		{
			m_DataFiles.Clear();
		}

		#endregion
	}
}

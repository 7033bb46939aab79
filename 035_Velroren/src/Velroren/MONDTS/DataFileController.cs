/*
 * Drives the MON file list of the import screen. It lets the user pick MON files and keeps them in
 * the shared settings. It drops files that fail to load, or whose Comment table does not name a
 * supported creator, and shows the fields of the selected file in a grid. Init must run first: it
 * stores the settings, reader, grid and list box, and builds the DataTable that later calls fill
 * and clear. The list box shows each FileFullName of CurDataFiles in collection order, and its
 * selected text is what DeleteDataFile passes back for removal. Files are loaded through DSReader
 * in the settings, while the grid rows come from the reader passed to Init.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;

using GALMETRA.Common;
using GALMETRA.DataManagement.Import.MONDTS;

namespace Velroren.MONDTS
{
	public class DataFileController
	{
		/// <summary>
		/// These column indexes match the order in which ConfigUGrid adds the columns: table name,
		/// field name (under the header "File Name"), data, unit, description.
		/// </summary>
		private		const int		COL_TABLENAME = 0;
		private		const int		COL_NAME = 1;
		private		const int		COL_DESC = 4;
		private		const int		COL_UNIT = 3;
		private		const int		COL_DATA = 2;

		private		EnvSettings		m_settings;
		private		UltraGrid		m_Ugrid;
		private		DataFileReader	m_reader;
		private		ListBox			m_lstBox;
		private		DataTable		DTable;

		/// <summary>
		/// These are the accepted first words of the "Created by" value, which ValidComment
		/// compares without regard to case.
		/// </summary>
		private		string[]		SupportedCreatorOfMON = new string[]
									{ 
										"LDM", "PocketDiver", "SWS", "e-SENSE", "Diver-Office"
									};
		public DataFileController()
		{
		}

		#region Public Method

		public void Init(EnvSettings settings, UltraGrid Ugrid, DataFileReader reader, ListBox lstBox)
		{
			m_settings = settings;
			m_reader = reader;
			m_Ugrid = Ugrid;
			// ConfigUGrid creates DTable, so every method that touches DTable needs Init to have
			// run.
			ConfigUGrid();
			m_lstBox = lstBox;
		}

		private void ConfigUGrid()
		{
			DTable = new DataTable();
			DTable.Columns.Add(CreateColumn("Table Name", "System.String"));
			DTable.Columns.Add(CreateColumn("File Name",	"System.String"));
			DTable.Columns.Add(CreateColumn("Data",	"System.String"));
			DTable.Columns.Add(CreateColumn("Unit",		"System.String"));
			DTable.Columns.Add(CreateColumn("Description", "System.String"));
			
			// The width settings below use the COL_ constants to index the columns that come from
			// this binding.
			m_Ugrid.DataSource = DTable;
			m_Ugrid.DisplayLayout.Bands[0].Override.RowSelectors = DefaultableBoolean.False;
			m_Ugrid.DisplayLayout.Bands[0].Override.AllowUpdate = DefaultableBoolean.False;
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_TABLENAME].Width = 100;
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_NAME].Width = 150;
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_DESC].Width = 100;
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_UNIT].Width = 60;
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_DATA].Width = 100;
		}

		private	DataColumn CreateColumn(string sColName, string sDataType)
		{
			DataColumn oDataColumn = new DataColumn();
			oDataColumn.ColumnName = sColName;
			oDataColumn.DataType = System.Type.GetType(sDataType);

			return oDataColumn;
		}

		public void UGridClear()
		{
			if (null != DTable)
			{
				DTable.Clear();
			}
		}

		public void ShowAllTableInfo()
		{
			string[] sTables = null;
			// The reader lists every table of the loaded file, and rows are cleared first so the
			// grid shows one file at a time.
			sTables = m_reader.GetTableList();

			int n = sTables.Length;

			DTable.Rows.Clear();
			for (int i=0; i<n; i++)
			{
				ShowTableInfo(sTables[i]);
			}
		}

		private void ShowTableInfo(string sTableName) 
		{
			// The Data table is skipped with a case-sensitive match and the Comment table with a
			// case-insensitive one, so their values never reach the grid.
			if (sTableName.Equals("Data") || (string.Compare(sTableName, "Comment", true) == 0))
			{
				return;
			}

			FileFieldDef[]	fieldsTmp  = null;
			string[]		dataTmp = null;

			try
			{
				fieldsTmp = m_reader.GetFields(sTableName);
				dataTmp = m_reader.GetData(sTableName);

				// Field definitions and values are paired by position, so a missing array or a
				// length mismatch is treated as an error.
				if (null == fieldsTmp || null == dataTmp || fieldsTmp.Length != dataTmp.Length)
				{
					throw new Exception();
				}

				int n = fieldsTmp.Length;
				
				for (int i=0; i<n; i++)
				{
					if (DTable != null)
					{
						DataRow dr = DTable.NewRow();
						dr[COL_NAME] = fieldsTmp[i].m_strName;
						dr[COL_DESC] = fieldsTmp[i].m_strDesc;
						dr[COL_UNIT] = fieldsTmp[i].m_strUnit;
						string sData = dataTmp[i];
						string sFieldName = fieldsTmp[i].m_strName;
						
						//convert the unit and show the fields.
						if (!sData.Equals(string.Empty))
						{
							// These numeric fields are parsed with the converter's culture and
							// rewritten in the current culture; a value that fails to parse is
							// shown as read.
							if ((string.Compare(sFieldName, "Altitude", true) == 0) || 
								(string.Compare(sFieldName, "Reference level", true) == 0)||
								(string.Compare(sFieldName, "Master level", true) == 0)||
								(string.Compare(sFieldName, "Range", true) == 0))
							{
								double d = 0.0;
								if (Double.TryParse(sData, NumberStyles.Float, CustConverter.culture, out d))
								{
									sData = d.ToString();
								}
							}

							if ((string.Compare(sFieldName, "Start date / time", true) == 0) || 
								(string.Compare(sFieldName, "End date / time", true) == 0))
							{
                                System.DateTime t;
                                try
                                {
                                    // The value must match the two-digit-year pattern exactly; a
                                    // mismatch is rethrown and handled by the outer catch.
                                    t = System.DateTime.ParseExact(sData, "yy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                                }
                                catch (Exception)
                                {
                                    throw ;
                                }

								// The date is shown in the current culture's default date and time
								// format.
								sData = t.ToString();
							}
						}
			
						dr[COL_DATA] = sData;
						dr[COL_TABLENAME] = sTableName;
						DTable.Rows.Add(dr);
					}
				}
			}
			catch(Exception e) 
			{
				Messaging.LogAndShowErrorMessage(e, @"Error in loading well information.");
				// Any error clears every row, including rows already added from earlier tables of
				// the same file.
				DTable.Rows.Clear();
			}
		}

		public void OpenDataFile()
		{
			try
			{
				//open a file
				string[] sDataSourceFile = null; 
				// GetFileNames returns null on cancel and AddDataFile ignores null, so a cancelled
				// dialog only re-validates and redraws the existing list.
				sDataSourceFile = GetFileNames("MON");				
				m_settings.CurDataFiles.AddDataFile(sDataSourceFile);
				// Validation loads every listed file, not just the new ones, and removes those
				// that fail before the list box is refilled.
				ValidateFileCreator();
				PopulateListBox(m_settings.CurDataFiles);
				if (m_settings.CurDataFiles.Length > 0)
				{
					m_lstBox.SelectedIndex = 0;
				} 
			}
			catch(Exception e ) 
			{
				throw e;
			}
		}

		public void DeleteDataFile() 
		{
			try
			{
				if (m_lstBox.SelectedIndices.Count > 0)
				{
					// The selected items are full file names, which RemoveDataFile matches exactly
					// against FileFullName.
					m_settings.CurDataFiles.RemoveDataFile(CurSelectedFileInListBox(m_lstBox));
					PopulateListBox(m_settings.CurDataFiles);
					if (m_settings.CurDataFiles.Length > 0)
					{
						m_lstBox.SelectedIndex = 0;
					}
					else
					{
						m_lstBox.Items.Clear();
						// With no files left, the grid is emptied too, since there is no file to
						// describe.
						DTable.Rows.Clear();
					}

				}
			}
			catch(Exception e) 
			{
				throw e;
			}
		}
		
		public void PopulateDataFileInfo(string sFileName)
		{
			try
			{
				if (sFileName == null)
				{
					return;
				}
				if (sFileName.Length <= 0)
				{
					return;
				}

				// FileNameSign is prepended to the list-box name to form the string that
				// DSReader.LoadData receives.
				string strDataSourceFile = m_settings.FileNameSign + sFileName;

				if (this.LoadDataSourceFile(strDataSourceFile))
				{
					// The loaded file's tables become the shared FileTables before the grid is
					// filled.
					m_settings.FileTables = m_settings.DSReader.GetTables();
					ShowAllTableInfo();
				}
				else
				{
					//following line was added because the user does not want 
					//this file any more even though the file is not in correct format.

					m_settings.CurDataFiles.RemoveDataFile(sFileName);
					// A file that fails to load is dropped from the collection, the list is
					// redrawn without it, and the shared tables and grid are emptied.
					PopulateListBox(m_settings.CurDataFiles);
					m_settings.FileTables.Clear();
					DTable.Rows.Clear();
				}
			}
			catch (Exception e) 
			{
				// Errors here are shown as information messages rather than rethrown.
				Messaging.ShowInformationMessage(e.Message);
			}
		}

		public void PopulateListBox(DataFiles mDataFiles)
		{
			try
			{
				// A null or empty collection just empties the list box.
				if (mDataFiles == null)
				{
					m_lstBox.Items.Clear(); 
					return ;
				}
					
				if (mDataFiles.Length == 0)
				{
					m_lstBox.Items.Clear();
					return ;
				}

				if (mDataFiles.Length > 0)
				{
					m_lstBox.Items.Clear();
					// Items are added in collection order, so list index i names mDataFiles[i].
					for(int i=0; i<mDataFiles.Length; i++)
					{
						m_lstBox.Items.Add(mDataFiles[i].FileFullName);
					}
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		#endregion

		#region Private Method

		private string GetFileName(string strFileType)
		{
			string sFileName = "";
			try
			{
				OpenFileDialog openFileDlg = new OpenFileDialog();
				// The default extension is MON whatever type is passed; for "MON" the filter
				// becomes "MON ASCII Standard File (*.MON)|*.MON".
				openFileDlg.DefaultExt = "MON";
				openFileDlg.Filter = strFileType + " ASCII Standard File (*." + strFileType + ")|*." + strFileType;
				openFileDlg.FilterIndex = 1;

				if(openFileDlg.ShowDialog() == DialogResult.OK)
				{
					if(openFileDlg.FileName.Length>0)
					{
						sFileName = openFileDlg.FileName;
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}

			// Returns an empty string when the dialog is cancelled or fails.
			return sFileName;
		}

		private string[] GetFileNames(string strFileType)
		{
			string[] names = null;
			try
			{
				OpenFileDialog openFileDlg = new OpenFileDialog();
				openFileDlg.Multiselect = true;
				openFileDlg.DefaultExt = strFileType;
				openFileDlg.Filter = strFileType + " ASCII Standard File (*." + strFileType + ")|*." + strFileType;
				openFileDlg.FilterIndex = 1;

				if(openFileDlg.ShowDialog() == DialogResult.OK)
				{
					if(openFileDlg.FileNames.Length > 0)
					{
						names = new string[openFileDlg.FileNames.Length];
						for(int i=0; i<openFileDlg.FileNames.Length; i++)
						{
							names[i] = openFileDlg.FileNames[i].ToString();
						}
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}

			// Stays null when the dialog is cancelled or fails, which callers must allow for.
			return names;
		}
		
		private bool LoadDataSourceFile(string sFileName)
		{
			bool b = false;
			try
			{
				// Load errors are logged and shown here and turned into a false result instead of
				// propagating.
				m_settings.DSReader.LoadData(sFileName);
				b = true;
			}
			catch(Exception e)
			{
				// The message names CurMONFile from the settings, not the sFileName argument.
				string strMessage = "Cannot read file " + m_settings.CurMONFile + ".\nPlease make sure the version of the file is correct.";
				Messaging.LogAndShowErrorMessage(e, strMessage);
			}

			return b;
		}

		private string[] CurSelectedFileInListBox(ListBox lstBox)
		{
			// Returns null when nothing is selected; otherwise it returns the text of each
			// selected item, in SelectedIndices order.
			string[] s = null;
			int nCount = lstBox.SelectedIndices.Count;

			if (nCount > 0)
			{
				s = new string[nCount]; 
			}
			else
			{
				return s;
			}

			for			(int i=0; i<nCount; i++)
			{
				s[i] = lstBox.Items[lstBox.SelectedIndices[i]].ToString();
			}

			return s;
		}

		#endregion

		#region make sure that those MON files are created by supported software
		
		private void ValidateFileCreator()
		{
			string strErrorMessage = string.Empty;
			try
			{
				// The loop bound is read again on each pass because failing files are removed
				// during the loop.
				for (int i=0; i<m_settings.CurDataFiles.Length; i++)
				{
					string strMONFileName = m_settings.CurDataFiles[i].FileFullName;
					
					if (strMONFileName != null && strMONFileName.Length > 0)
					{
						// Each file is loaded through DSReader, which replaces the shared
						// FileTables with that file's tables.
						string strDataSourceFile = m_settings.FileNameSign + strMONFileName;
						if (this.LoadDataSourceFile(strDataSourceFile))
						{
							m_settings.FileTables = m_settings.DSReader.GetTables();
							int nIndex = m_settings.FileTables.GetTableIndex("Comment");
							
							#region not find Comment
							
							if (nIndex < 0)
							{
								strErrorMessage = strErrorMessage + strMONFileName + System.Environment.NewLine ;
								m_settings.CurDataFiles.RemoveDataFile(strMONFileName);
								// Removal shifts later files down one slot, so i is stepped back
								// to check the file that moved into this slot.
								i--;
								continue;
							}

							#endregion

							if (!ValidComment(m_settings.FileTables[nIndex]))
							{
								strErrorMessage = strErrorMessage + strMONFileName + System.Environment.NewLine ;
								m_settings.CurDataFiles.RemoveDataFile(strMONFileName);
								i--;
							}
						}
						else
						{
							strErrorMessage = strErrorMessage + strMONFileName + System.Environment.NewLine;
							m_settings.CurDataFiles.RemoveDataFile(strMONFileName);
							i--;
						}
					}
				}	

				// Every rejected file name is collected and reported in one warning after the
				// loop.
				if (!strErrorMessage.Equals(string.Empty))
				{
					Messaging.ShowWarningMessage("The following MON files' format are not correct:" + 
												 System.Environment.NewLine +
												 strErrorMessage);
				}
			}
			catch (Exception e)
			{
				Messaging.ShowInformationMessage(e.Message);
			}
		}

		private bool ValidComment(FileTable mFileTbl)
		{
			try
			{
				if (mFileTbl == null) 
				{
					return false;
				}

				#region Get Created by

				int nIndexField = mFileTbl.GetFieldIndex("Created by");
				
				if (nIndexField < 0)
				{
					return false;
				}

				// Values of the Comment table are fetched from DSReader and stored on the table
				// before they are indexed by field position.
				mFileTbl.Data = m_settings.DSReader.GetData(mFileTbl.Name);

				string strSource = mFileTbl.Data[nIndexField];
				strSource = strSource.Trim();

				if (strSource.Trim().Equals(string.Empty))
				{
					return false;
				}
				if (strSource.Length <= 0)
				{
					return false;
				}

				#endregion

				#region Parse "Created by"

				// The trimmed value is cut at its first space, so "SWS export" becomes "SWS"; with
				// no space the whole value is compared.
				int nIndexFileCreater = strSource.IndexOf(" ");
				if (nIndexFileCreater > 0)
				{
					strSource = strSource.Substring(0, nIndexFileCreater);
				}

				#endregion

				#region File is valid if it is created by one of the creators listed above

				int nIndex;
				int nCount = this.SupportedCreatorOfMON.Length;
				for (nIndex=0; nIndex<nCount; nIndex++)
				{
					// The match ignores case, so "lDm" is accepted as "LDM".
					if (string.Compare(strSource, SupportedCreatorOfMON[nIndex], true) == 0)
					{
						return true;
					}
				}

				#endregion

				return false;
			}
			catch
			{
				// Any exception, such as a missing data array or an index beyond it, makes the
				// file invalid.
				return false;
			}
		}
		#endregion
	}
}

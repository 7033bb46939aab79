/*
 * Fills an import grid with one row per data file and hands the import itself to
 * DataImportManager. Init must run first: it stores the settings and grid, builds the DataTable
 * behind the grid and initialises the import manager. ShowDataFileInfoInUgrid then walks the file
 * list held in the shared settings, loads each file through the settings' reader, reads location,
 * serial number and instrument type from it, and looks up matching stations in the database. The
 * number of matches decides the row colour, its selection and whether station and screen IDs are
 * stored back on the file entry.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

// WellDTS Importer
namespace Velroren.MONDTS
{
	/// <summary>
	/// Summary description for ImportDataController.
	/// </summary>
	public class ImportDataController
	{
		/// <summary>
		/// Shared state set by Init; the reader, current file name, file list and connection string
		/// used by every method come from it.
		/// </summary>
		private EnvSettings	m_settings = null;
		// MONFile grid
		private UltraGrid m_Ugrid = null;
		/// <summary>
		/// Backing table of the grid; its column order is the order of the array in ConfigUGrid,
		/// which the COL_ indices must follow.
		/// </summary>
		private DataTable DTable;
		// unequal column index.
		// must be equal with the col index of ugrid in the import form
		private int COL_FILENAME		= 1 ;
		private int COL_LOGGERTYPE		= 2 ;
		private int COL_LOCATION		= 3 ;
		private int COL_SERIALNUMBER	= 4 ;
		private int COL_IMPORT			= 0 ;
		private int COL_BUTTON			= 5 ;
		private int	COL_STATION			= 6 ;
		private int COL_STATION_X		= 7 ;
		private int COL_STATION_Y		= 8 ;
		private int COL_SCREEN_FROM		= 9 ;
		private int COL_SCREEN_TO		= 10 ;

		private DataImportManager m_importMng = new DataImportManager();
		public DataImportManager ImportMng
		{
			get{return m_importMng		;}
		}

		public ImportDataController()
		{
		}

		public void Init(EnvSettings settings,
						 UltraGrid Ugrid,
						 ProgressBar prgBar,
						 Control parent,
						 StatusBar statBar,
						 Button btnImport, 
						 Button btnCancel,
						 Button btnBack)
		{
			m_settings	= settings;
			m_Ugrid		= Ugrid;			

			ConfigUGrid();
			m_importMng.Init(m_settings, prgBar, parent, statBar, btnImport, btnCancel, btnBack);
		}

		#region UGrid Functions
		//configue the ugrid
		private void ConfigUGrid()
		{
			DTable = new DataTable(); 

			string [,] columns = new string[,]
									{{"Import",				"System.Boolean"},
									 {"File Name", 			"System.String"},
									 {"Logger Type",		"System.String"},
									 {"Location", 			"System.String"},
									 {"Serial Number",		"System.String"},
									 {"",					"System.String"},
									 {"Station Name", 		"System.String"},
									 {"Station X",			"System.String"},
									 {"Station Y", 			"System.String"},
									 {"Screen From",		"System.String"},
									 {"Screen To", 			"System.String"}};
			// The array holds two strings per column, so Length/2 gives its 11 rows; each row
			// becomes a column whose type is resolved from the type name.
			for (int i = 0; i < (columns.Length/2); i++)
			{
				DTable.Columns.Add(columns[i,0], Type.GetType(columns[i,1]));
			}
			// set the data source
			m_Ugrid.DataSource = DTable;

			// display properties
			m_Ugrid.DisplayLayout.Bands[0].Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;		
			
			//row property
			// column type
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_IMPORT].Style = ColumnStyle.CheckBox;
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_BUTTON].Style = ColumnStyle.Button;

			// set button image
			Image imgButton = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("MONDTS.btnMapping.bmp"));
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_BUTTON].CellAppearance.ImageBackground = imgButton;
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_BUTTON].CellAppearance.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_BUTTON].Width = imgButton.Width;
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_BUTTON].CellButtonAppearance.Image = imgButton;
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_BUTTON].Header.Appearance.ImageBackground = imgButton;
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_BUTTON].LockedWidth =true;
			m_Ugrid.DisplayLayout.Bands[0].Columns[COL_BUTTON].Header.Caption = "";
		}

		public bool IsChannelInMappingInfo(string sChannel)
		{
			try
			{
				int i = 0;
				// Only mappings whose source table is named data, compared without case, are
				// searched; the first field whose source name equals the channel, also without
				// case, returns true, and false is returned when none matches.
				for (i = 0; i < m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings.Count; i++)
				{
					DTSTableMapping mapping = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[i] as DTSTableMapping;
					if (string.Compare(mapping.m_strSrcTableName, "data", true) == 0)
					{
						int j = 0;
						for (j = 0; j < mapping.m_vFieldMappings.Count; j++)
						{
							DTSFieldMapping fieldMapping = mapping.m_vFieldMappings[j] as DTSFieldMapping;
							if (string.Compare(fieldMapping.m_strSrcFieldName, sChannel ,true) == 0)
							{
								return true;
							}
						}
					}
				}
				
				return false;
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}
		public bool DoesFileHaveMapping(int iRow)
		{
			return m_importMng.ExistChannelMappingForFile(iRow);
		}
		public void ShowDataFileInfoInUgrid()
		{
			try
			{
				// The count is read once and lowered by hand when a file is dropped, because the
				// list shrinks while the loop runs.
				int iFileCount = m_settings.CurDataFiles.Length;
				DTable.Rows.Clear();
				int i=0;
				while (i<iFileCount)
				{	
					// CurMONFile must be set first: PopulateDataFileInfo loads it and
					// GetStationScreen uses it to find this file's index.
					m_settings.CurMONFile = m_settings.CurDataFiles[i].FileFullName;

					// A failed file is removed and i is not advanced, so the file that moves into
					// index i is handled on the next pass and grid rows stay aligned with file
					// indices; with three files and the second failing, files one and three become
					// rows 0 and 1.
					if(!PopulateDataFileInfo(m_settings.CurMONFile))
					{
						m_settings.CurDataFiles.RemoveDataFile(m_settings.CurMONFile);
						iFileCount --;
						continue;
					}
					int j=0;
					// Copies the table list read from this file onto the entry, then loads each
					// table's values from the reader, which still holds this file.
					m_settings.CurDataFiles[i].FileTables = m_settings.FileTables;
					while (j<m_settings.CurDataFiles[i].FileTables.Length)
					{
						m_settings.CurDataFiles[i].FileTables[j].Data = m_settings.DSReader.GetData(m_settings.CurDataFiles[i].FileTables[j].Name);
						j++;
					}

					DataRow dRow = DTable.NewRow();

					string sLocation = GetFieldData("Series settings", "Location");
					string sSerialNumber = GetFieldData("Logger settings", "Serial number");
					string sType = GetFieldData("Logger settings", "Instrument type");
		
					dRow[COL_FILENAME] = m_settings.CurDataFiles[i].FileName;
					dRow[COL_LOGGERTYPE] = sType;
					dRow[COL_LOCATION] = sLocation;
					dRow[COL_SERIALNUMBER] = sSerialNumber;

					//Fill Station values
					System.Data.DataTable dtStationScreen = GetStationScreen(sLocation);
					// No match and zero matches are handled alike: station cells stay empty, the
					// file's current selection is shown and the cells turn red.
					if(dtStationScreen == null)
					{
						dRow[COL_STATION] = "";
						dRow[COL_STATION_X] = "";
						dRow[COL_STATION_Y] = "";
						dRow[COL_SCREEN_FROM] = "";
						dRow[COL_SCREEN_TO] = "";
						dRow[COL_IMPORT] = m_settings.CurDataFiles[i].IsSelected;
						
						//Add Row to Datatable
						DTable.Rows.Add(dRow);
						SetUGridCellColor(i, Color.Red);
					}
					else if(dtStationScreen.Rows.Count == 0)
					{
						
						dRow[COL_STATION] = "";
						dRow[COL_STATION_X] = "";
						dRow[COL_STATION_Y] = "";
						dRow[COL_SCREEN_FROM] = "";
						dRow[COL_SCREEN_TO] = "";

						dRow[COL_IMPORT] = m_settings.CurDataFiles[i].IsSelected;
						
						//Add Row to Datatable
						DTable.Rows.Add(dRow);
						SetUGridCellColor(i, Color.Red);
					}
					else if(dtStationScreen.Rows.Count == 1)
					{
						dRow[COL_STATION] = dtStationScreen.Rows[0]["name"].ToString();
						dRow[COL_STATION_X] = dtStationScreen.Rows[0]["x"].ToString();
						dRow[COL_STATION_Y] = dtStationScreen.Rows[0]["y"].ToString();
						dRow[COL_SCREEN_FROM] = dtStationScreen.Rows[0]["from"].ToString();
						dRow[COL_SCREEN_TO] = dtStationScreen.Rows[0]["to"].ToString();
						// auto select the data file to import
						if(m_settings.ImportFormLoad)
						{
							m_settings.CurDataFiles.SetIsSelected(i, true);
						}

						//
						// if there is no channel mapping in m_settings,deselect this datafile
						//
						if (!m_importMng.ExistChannelMappingForFile(i))
						{
							m_settings.CurDataFiles.SetIsSelected(i,false);
						}

						dRow[COL_IMPORT] = m_settings.CurDataFiles[i].IsSelected;

						// Stored IDs make the next GetStationScreen query by ID instead of by
						// name; looking up "id" finds the ID column because DataTable column
						// lookup falls back to a case-insensitive match.
						m_settings.CurDataFiles.SetStationID(i, int.Parse(dtStationScreen.Rows[0]["id"].ToString()));
						m_settings.CurDataFiles.SetScreenID(i, int.Parse(dtStationScreen.Rows[0]["Screen id"].ToString()));
						//Add Row to Datatable
						DTable.Rows.Add(dRow);
						// Colour is set after the row is added, so the grid already has row i.
						SetUGridCellColor(i, Color.White);
						
					}
					else if(dtStationScreen.Rows.Count > 1)
					{
						dRow[COL_STATION] = "";
						dRow[COL_STATION_X] = "";
						dRow[COL_STATION_Y] = "";
						dRow[COL_SCREEN_FROM] = "";
						dRow[COL_SCREEN_TO] = "";
						dRow[COL_IMPORT] = m_settings.CurDataFiles[i].IsSelected;
						
						DTable.Rows.Add(dRow);
						SetUGridCellColor(i,Color.LightYellow);
					}
					i++;
				}	
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}
		public bool IsExistStationScreen(int iRow)
		{
			// A file counts as matched only when both stored IDs are zero or more.
			if(m_settings.CurDataFiles[iRow].StationID >=0 && m_settings.CurDataFiles[iRow].ScreenID >=0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		public void UpdateValueInUgrid(int iRow, int iCol, string sValue)
		{
			if (DTable == null) return;

			// Rows past the end of the table are ignored without an error.
			if ((DTable.Rows.Count == 0) || (DTable.Rows.Count < (iRow +1))) return;
			
			// Only Boolean and String columns are written; for a Boolean column sValue must parse
			// as true or false, otherwise bool.Parse throws.
			if (DTable.Columns[iCol].DataType.Name.Equals("Boolean"))
			{
				DTable.Rows[iRow][iCol] = bool.Parse(sValue);
			}

			if (DTable.Columns[iCol].DataType.Name.Equals("String"))
			{
				DTable.Rows[iRow][iCol] = sValue;
			}
		}
		#endregion

		#region MONFile Import
		public void StartImport()
		{
			try
			{
				m_importMng.StartImport();
			}
			catch(Exception exc)
			{
				throw exc;
			}
		}
		public void ChannelChkBox(CheckBox chkBoxLevel,CheckBox chkBoxTemp,CheckBox chkBoxConductivity, CheckBox chkBoxFlowMan)
		{
			m_importMng.ChannelChkBox(chkBoxLevel,chkBoxTemp,chkBoxConductivity,chkBoxFlowMan);
		}
		/// <summary>
		/// Gets the station and screen depth details for the given location.
		/// </summary>
		private System.Data.DataTable GetStationScreen(string sLocation)
		{
			try
			{
				string sSql = string.Empty;

				// Finds this file by CurMONFile, so the caller must set CurMONFile beforehand.
				int iCurfileIndex = m_settings.CurDataFiles.SelectedIndexOfDF(m_settings.CurMONFile);
				// IDs stored from an earlier single match take priority; the query then joins
				// station and screen on those IDs.
				if(m_settings.CurDataFiles[iCurfileIndex].StationID >=0 && m_settings.CurDataFiles[iCurfileIndex].ScreenID >=0)
				{
					sSql = "select [name],[x],[y],[from_] as [from],[to_] as [to],st.ID,sc.Screen_id as [Screen id] from station st,screen sc where st.ID=sc.Station and st.id=" + m_settings.CurDataFiles[iCurfileIndex].StationID.ToString() +" and sc.Screen_id=" + m_settings.CurDataFiles[iCurfileIndex].ScreenID.ToString();
				}
				else
				{
					// Without stored IDs the station is matched by name, with single quotes
					// doubled inside the literal; a null location is matched as an empty name.
					string sSafeLocation = (sLocation == null) ? "" : sLocation.Replace("'", "''");
					sSql = "select [name],[x],[y],[from_] as [from] ,[to_] as [to],st.ID,sc.Screen_id as [Screen id] from station st,screen sc where st.ID=sc.Station and st.name='" + sSafeLocation + "'";
				}
				// Both queries return the columns name, x, y, from, to, ID and Screen id, which
				// ShowDataFileInfoInUgrid reads.
				return new DataBaseHandle().ExecuteSql2DataTable(m_settings.ConnectionString,sSql);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion
	
		#region DataFile
		private bool PopulateDataFileInfo(string sFileName)
		{ 
			try
			{
				if (sFileName == null) return false;
				if (sFileName.Length <= 0) return false;

				string sFileName1 = m_settings.FileNameSign + sFileName;
				if (LoadDataSourceFile(sFileName1))
				{  
					// On success the shared FileTables takes this file's tables, which the caller
					// then copies onto the file entry.
					m_settings.FileTables = m_settings.DSReader.GetTables();
					return true;
				}
				else
				{
					// Replaces the shared table list, so a failed file leaves no tables from the
					// file before it.
					m_settings.FileTables = new FileTables();		
					return false;			
				}
			}
			catch
			{
				return false;
			}
		}
		private bool LoadDataSourceFile(string sFileName)
		{
			bool	bSucceed = false;
			try
			{ 
				// If loading throws, the error is logged and shown with the current file name, and
				// false is returned.
				m_settings.DSReader.LoadData(sFileName);
				bSucceed = true;
			}
			catch (Exception exc)
			{
				string sErrMsg = "Cannot read file " + m_settings.CurMONFile + ".\nPlease make sure the version of the file is correct.";
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(exc, sErrMsg);
			}
			return bSucceed;
		}
		private string GetFieldData(string sTableName, string sFieldName)
		{
			FileFieldDef[]  fDef = null;
			string[]		fData = null;

			try
			{
				// Definitions and values are parallel arrays where value i belongs to field i, so
				// a length mismatch is treated as an error.
				fDef = m_settings.DSReader.GetFields(sTableName);
				fData = m_settings.DSReader.GetData(sTableName);
				if (fDef == null || fData == null || fDef.Length != fData.Length)
				{
					throw new Exception("There is no field in data file table!");
				}

				for (int i = 0, n = fDef.Length; i < n; i++)
				{
					// Names match without case; the first match wins and null is returned when
					// nothing matches.
					if ( string.Compare(fDef[i].m_strName, sFieldName, true) == 0)
					{
						return fData[i];
					}
				}

				return null;
			}
			catch
			{
				// Every failure, including the mismatch above, becomes one general error message.
				throw new Exception("Error in loading data file information.");
			}
		}
		#endregion 
		#region Misc.
		// if the color is red means: no station was found for this data file;
		// if the color is white means: exactly one station was found for this data file;
		private void SetUGridCellColor(int iRow, Color mColor)
		{
			try
			{
				if (m_Ugrid.Rows.Count >= (iRow+1))
				{
					m_Ugrid.Rows[iRow].Cells[COL_STATION].Appearance.BackColor = mColor;
					m_Ugrid.Rows[iRow].Cells[COL_STATION_X].Appearance.BackColor = mColor;
					m_Ugrid.Rows[iRow].Cells[COL_STATION_Y].Appearance.BackColor = mColor;
					m_Ugrid.Rows[iRow].Cells[COL_SCREEN_FROM].Appearance.BackColor = mColor;
					m_Ugrid.Rows[iRow].Cells[COL_SCREEN_TO].Appearance.BackColor = mColor;
				}
			}
			catch (Exception exc)
			{
				throw(exc);
			}
		}
		#endregion
	}
}

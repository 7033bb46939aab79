/*
 * Reads unit categories and their units from an XML system file once, then answers lookups by
 * scanning that in-memory list. Init must provide the settings before LoadUnits can do anything.
 * Other code, such as the preview grid's unit conversion, relies on GetUnitItem and GetCategoryID,
 * which return null or -1 when nothing matches.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using GALMETRA.Common;


namespace Velroren.WellDTS
{
	public class UnitManager
	{
		public UnitManager()
		{
			m_unitCats = new ArrayList();
		}

		public void	Init(EnvSettings settings)
		{
			m_settings = settings;
		}

		/// <summary>
		/// Loads at most once. If the file is missing, an error is shown and m_bLoaded stays false,
		/// so a later call tries again. Once the file exists, the manager counts as loaded even if
		/// reading failed.
		/// </summary>
		public void LoadUnits()
		{
			if(m_bLoaded || m_settings==null)
				return;
			string strFile = m_settings.ZALNEVEXSysFile;

            FileInfo dataFile = new FileInfo(strFile);
			if (!dataFile.Exists)
			{
				Messaging.ShowErrorMessage("ZALNEVEX system file " + strFile + " is not found!");
				return;
			}
			
			try
			{
				LoadUnits(strFile, m_unitCats);
			}
			catch
			{
				Messaging.ShowErrorMessage("Error in loading unit information from the system file!");
			}
			m_bLoaded = true;
		}

		/// <summary>
		/// Returns the ID of the first category that contains a unit with this ID, or -1. Lookup
		/// errors are swallowed.
		/// </summary>
		public int 	GetCategoryID(int idUnit)
		{
			try
			{
				int ncat = m_unitCats.Count;
				UnitCategory ucItem;
				for(int i=0; i< ncat; i++)
				{
					ucItem = m_unitCats[i] as UnitCategory;
					if( ucItem==null)
						continue;
					if(ucItem.m_units==null)
						continue;
					int ncount = ucItem.m_units.Count;
					UnitItem uiItem;
					for(int k=0; k< ncount; k++)
					{
						uiItem = ucItem.m_units[k] as UnitItem;
						if(uiItem!=null)
						{
							if(uiItem.m_id == idUnit)
							{
								return ucItem.m_id;
							}
						}
					}
				}
			}
			catch
			{

			}
			return -1;
		}

		/// <summary>
		/// Linear search by category ID; returns null when none matches.
		/// </summary>
		public UnitCategory FindUnitCategory(int idCat)
		{
			UnitCategory ucItem;
			int ncat = m_unitCats.Count;
			for(int i=0; i< ncat; i++)
			{
				ucItem = m_unitCats[i] as UnitCategory;
				if( ucItem==null)
					continue;
				if(ucItem.m_id == idCat)
				{
					return ucItem;
				}
			}
			return null;
		}

		/// <summary>
		/// Lists the short names in stored order, with an empty string for any entry that is not a
		/// UnitItem. An unknown category ID makes the lookup throw, which is swallowed, so the
		/// result is null.
		/// </summary>
		public string[] ListCategoryUnits(int idCat)
		{
			string[] ret=null;
			try
			{
				UnitCategory ucItem=FindUnitCategory(idCat);
				int ncount = ucItem.m_units.Count;
				ret=new string[ncount];
				UnitItem uiItem;
				for(int k=0; k< ncount; k++)
				{
					uiItem = ucItem.m_units[k] as UnitItem;
					if(uiItem!=null)
					{
						ret[k] = uiItem.m_strShortName;
					}
					else
					{
						ret[k] = "";
					}
				}
			}
			catch
			{
			}
			return ret;
		}

		/// <summary>
		/// Returns the first unit with this ID in any category, or null. Callers must check for
		/// null before reading its fields.
		/// </summary>
		public UnitItem GetUnitItem(int idUnit)
		{
			try
			{
				int ncat = m_unitCats.Count;
				UnitCategory ucItem;
				for(int i=0; i< ncat; i++)
				{
					ucItem = m_unitCats[i] as UnitCategory;
					if( ucItem==null)
						continue;
					if(ucItem.m_units==null)
						continue;
					int ncount = ucItem.m_units.Count;
					UnitItem uiItem;
					for(int k=0; k< ncount; k++)
					{
						uiItem = ucItem.m_units[k] as UnitItem;
						if(uiItem!=null)
						{
							if(uiItem.m_id == idUnit)
							{
								return uiItem;
							}
						}
					}
				}
			}
			catch
			{

			}
			return null;
		}

		/// <summary>
		/// Exact, case-sensitive short-name match within one category; returns null if nothing
		/// matches.
		/// </summary>
		public UnitItem FindUnitItem(UnitCategory mUnitCat, string strShortUnitName)
		{
			UnitItem uiItem = null;
			int ncount = mUnitCat.m_units.Count;
			for(int k=0; k< ncount; k++)
			{
				if((mUnitCat.m_units[k] as UnitItem).m_strShortName.Equals(strShortUnitName))
				{
					return mUnitCat.m_units[k] as UnitItem;
				}
			}
			return uiItem;
		}

		/// <summary>
		/// Rebuilds m_unitCats from the file in one streaming pass.
		/// </summary>
		private void LoadUnits(string strFile, ArrayList catUnits)
		{
            m_unitCats.Clear();

            XmlTextReader XmlReader;
			UnitCategory unitCat=new UnitCategory();
			UnitItem unitIt=new UnitItem();

			try
			{
                XmlReader = new XmlTextReader(strFile);
                // Setting XmlResolver to null stops the reader from fetching external resources
                // referenced by the file.
                XmlReader.XmlResolver = null;
			}
			catch (Exception err)
			{
				Messaging.ShowErrorMessage(err.Message + Environment.NewLine + "XML Format is wrong!");
				return;
			}

			try
			{
                while (XmlReader.Read())
				{
                    XmlReader.MoveToElement();
                    switch (XmlReader.NodeType)
					{
						case XmlNodeType.Element:
                            switch (XmlReader.Name)
							{
								case "Category":
									// Each Category start element begins a new current category,
									// and the Item elements that follow are added to it.
									unitCat = ReturnUnitCategory(XmlReader);
									break;
								case "Item":
									unitIt = ReturnUnitItem(XmlReader);
									unitCat.m_units.Add(unitIt);
									break;
							}
							break;
						case XmlNodeType.EndElement:
             			{
                            switch(XmlReader.Name)
                            {
                                case "Category":
						            // A category joins the list only at its end element. A
						            // self-closing Category element produces no EndElement node,
						            // so it is never added.
						            m_unitCats.Add(unitCat);
                                    break;
                                case "Item":
                                    break;
                                case "Unit_List":
                                    break;
                                default:
                                    break;
                            }
						}
						    break;
					}
				}
			}
			catch (Exception err)
			{
				// A read or attribute-conversion error stops the pass; categories completed before
				// it stay loaded.
				Messaging.ShowErrorMessage("Reading XML process is wrong!" + Environment.NewLine + err.Message);
			}

            XmlReader.Close();
		}

		/// <summary>
		/// Reads the Name, ID and Default attributes and ignores all others; a conversion error
		/// propagates into LoadUnits.
		/// </summary>
		private UnitCategory ReturnUnitCategory(XmlTextReader XmlReader)
		{
			UnitCategory unitCat=new UnitCategory();

			try
			{
                if (XmlReader.HasAttributes)
				{
                    for (int _loopIndex = 0; _loopIndex < XmlReader.AttributeCount; ++_loopIndex)
					{
                        XmlReader.MoveToNextAttribute();
                        string text = XmlReader.Name;
                        if (text != null)
						{
                            switch (text)
							{
								case "Name":
                                    unitCat.m_strName = XmlReader.Value;
									break;
								case "ID":
                                    unitCat.m_id = CustConverter.ToInt32E(XmlReader.Value);
									break;
								case "Default":
                                    unitCat.m_idDefaultUnit = CustConverter.ToInt32E(XmlReader.Value);
									break;
							}
						}
					}
				}
			}
			catch (Exception err)
			{
				throw err;
			}

			return unitCat;
		}

		/// <summary>
		/// Reads the Name, Short_Name, ID and Multiplier attributes; a missing Multiplier leaves it
		/// at 0.
		/// </summary>
		private UnitItem ReturnUnitItem(XmlTextReader XmlReader)
		{
			UnitItem unitIt=new UnitItem();

			try
			{
                if (XmlReader.HasAttributes)
				{
                    for (int _loopIndex = 0; _loopIndex < XmlReader.AttributeCount; ++_loopIndex)
					{
                        XmlReader.MoveToNextAttribute();
                        string text = XmlReader.Name;
                        if (text != null)
						{
                            switch (text)
							{
								case "Name":
                                    unitIt.m_strName = XmlReader.Value;
									break;
								case "Short_Name":
                                    unitIt.m_strShortName = XmlReader.Value;
									break;
								case "ID":
                                    unitIt.m_id = CustConverter.ToInt32E(XmlReader.Value);
									break;
								case "Multiplier":
                                    unitIt.m_multiplier = CustConverter.ToDoubleE(XmlReader.Value);
									break;
							}
						}
					}
				}
			}
			catch (Exception err)
			{
				throw err;
			}

			return unitIt;
		}

		/// <summary>
		/// Set after the first load attempt that found the file; it blocks later reloads.
		/// </summary>
		private bool		m_bLoaded;
		private EnvSettings m_settings;
		private ArrayList	m_unitCats;
    }
}

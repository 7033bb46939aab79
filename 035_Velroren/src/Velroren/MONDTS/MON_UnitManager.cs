/*
 * Loads unit categories and their units from the XML system file named in the settings, then
 * answers lookups over them. Init must supply the settings before LoadUnits, which parses the file
 * once and afterwards returns true without reading it again. Parsing streams the file: a Category
 * start element begins a new category, each Item element is added to the current one, and the
 * category joins the list at its end tag. The lookups scan categories and their units in file
 * order and return the first match.
 */
using System;
using System.Collections; 
using System.IO;
using System.Xml;

namespace Velroren.MONDTS
{
	/// <summary>
	/// Summary description for MON_UnitManager.
	/// </summary>
	public class MON_UnitManager
	{		
		private	EnvSettings		m_settings;
		private bool			m_bLoaded;
		/// <summary>
		/// Categories in file order, each holding its units in file order.
		/// </summary>
		private ArrayList		m_unitCats;

		public MON_UnitManager()
		{
			m_unitCats = new ArrayList();
		}
		public void Init(EnvSettings settings)
		{
			m_settings = settings;
		}

		public bool	bLoaded
		{
			get { return m_bLoaded; }
		}
		public ArrayList Categories
		{
			get  { return m_unitCats; } 
			set  { m_unitCats = value; }
		}
		public bool	LoadUnits()   
		{
			// Returns true without loading when already loaded or when Init has not supplied
			// settings.
			if (m_bLoaded || m_settings == null)	return true;

			string strUnitFile = m_settings.ZALNEVEXSysFile;
			if (!File.Exists(strUnitFile))
			{
				GALMETRA.Common.Messaging.ShowErrorMessage("ZALNEVEX system file '" + strUnitFile + "' is missing. Try repairing software installation or contact technical support for help.");
				return false;
			}
			
			try
			{
				// The private overload catches its own read errors, so categories completed before
				// an error stay in the list and the manager still counts as loaded.
				LoadUnits(strUnitFile, m_unitCats);
			}
			catch (Exception exc)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(exc, "Error loading unit information from the system file");
				return false;
			}

			m_bLoaded = true;

			return true;
		}
		/// <summary>
		/// Returns the ID of the first category holding a unit with this ID, or -1 when none does.
		/// </summary>
		public int	GetCategoryID(int idUnit)	 
		{
			try
			{
				for (int i=0; i<m_unitCats.Count; i++)
				{
					UnitCategory	cat = m_unitCats[i] as UnitCategory;
					if (cat == null || cat.m_units == null)		continue;

					for (int k = cat.m_units.Count, j=0; j < k; j++)
					{
						UnitItem	item = cat.m_units[j] as UnitItem;
						if (item != null && item.m_id == idUnit)
							return cat.m_id;
					}
				}
			}
			catch {}

			return -1;
		}
		public UnitCategory	FindUnitCategory(int idCat)
		{
			UnitCategory	cat = null;
			for (int i=0; i<m_unitCats.Count; i++)
			{
				cat = m_unitCats[i] as UnitCategory;
				if (cat != null && cat.m_id == idCat)
					return cat;
			}
			return null;
		}
		public string[]	ListCategoryUnits(int idCat) 
		{
			string[]		list = null;
			try
			{
				UnitCategory	cat = FindUnitCategory(idCat);
				// If no category has this ID, cat is null, the exception is swallowed and null is
				// returned.
				int k = cat.m_units.Count;
				list = new string[k];
				for (int j=0; j<k; j++)
				{
					UnitItem	item = cat.m_units[j] as UnitItem;
					// Entries that are not UnitItem become empty strings, so indices still match
					// the unit list.
					if (item != null)
						list[j] = item.m_strShortName;
					else
						list[j] = "";
				}
			}
			catch {}			
			return list;
		}
		public UnitItem	GetUnitItem(int idUnit)
		{	
			try
			{
				for (int i=0; i<m_unitCats.Count; i++)
				{
					UnitCategory	cat = m_unitCats[i] as UnitCategory;
					if (cat == null || cat.m_units == null)		continue;

					for (int k = cat.m_units.Count, j=0; j < k; j++)
					{
						UnitItem	item = cat.m_units[j] as UnitItem;
						if (item != null && item.m_id == idUnit)
							return item;
					}
				}
			}
			catch {}

			return null;
		}
		public UnitItem FindUnitItem(UnitCategory mUnitCat, string strShortUnitName)
		{
			UnitItem item = null;
			for (int j=0; j<mUnitCat.m_units.Count; j++)
			{
				// The short name is compared with case; null is returned when no unit matches.
				if ((mUnitCat.m_units[j] as UnitItem).m_strShortName.Equals(strShortUnitName))
				{
					return (mUnitCat.m_units[j] as UnitItem);
				}
			}
			return item;
		}
		#region Private
		private void	LoadUnits(string strFile, ArrayList catUnits)
		{			
			m_unitCats.Clear();

			XmlTextReader		reader;
			// Placeholder category: items before any Category element are added to it, but it is
			// stored only when a Category end tag is read.
			UnitCategory		cat = new UnitCategory();
			UnitItem			item = new UnitItem();

			try
			{
				reader = new XmlTextReader(strFile);
				reader.XmlResolver = null;
			}
			catch (Exception exc)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(exc, "Unable to load units. Invalid XML Format.");
				return;
			}

			try
			{
				while (reader.Read())
				{										
					reader.MoveToElement();

					switch (reader.NodeType) 
					{
						case XmlNodeType.Element:
						{							
							switch (reader.Name)
							{
								case "Category":
									cat  = ReturnUnitCategory(reader);
									break;

								case "Item":
									item = ReturnUnitItem(reader);
									cat.m_units.Add(item);
									break;
							}
							break;
						}
						case XmlNodeType.EndElement:
						{
							switch (reader.Name)
							{								
								case "Category":
									// Categories enter the list only at their end tag; a
									// self-closing Category element has no end tag in
									// XmlTextReader and so is not added.
									m_unitCats.Add(cat);
									break;
								case "Item":
									break;
								case "Unit_List":
									break;
							}
							break;
						}
					}
				}
			}
			catch (Exception exc)
			{
				GALMETRA.Common.Messaging.LogAndShowErrorMessage(exc, "Unable load units. Invalid XML format");
			}
			reader.Close();
		}
		private UnitCategory	ReturnUnitCategory(XmlTextReader XmlReader)
		{
			UnitCategory tmpSvr = new UnitCategory();

			try
			{
				if(XmlReader.HasAttributes)
				{
					// Walks the attributes by position; names other than those listed are ignored.
					for(int x=0;x<XmlReader.AttributeCount;x++)
					{
						XmlReader.MoveToNextAttribute();
						switch (XmlReader.Name)
						{
							case "Name":
								tmpSvr.m_strName = XmlReader.Value;
								break;
							case "ID":
								tmpSvr.m_id = CustConverter.ToInt32E(XmlReader.Value);
								break;
							case "Default":
								tmpSvr.m_idDefaultUnit = CustConverter.ToInt32E(XmlReader.Value);
								break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return tmpSvr;
		}
		private UnitItem	ReturnUnitItem(XmlTextReader XmlReader)
		{
			UnitItem tmpSvr = new UnitItem();

			try
			{
				if(XmlReader.HasAttributes)
				{
					for(int x=0;x<XmlReader.AttributeCount;x++)
					{
						XmlReader.MoveToNextAttribute();
						switch (XmlReader.Name)
						{
							case "Name":
								tmpSvr.m_strName = XmlReader.Value;
								break;
							case "Short_Name":
								tmpSvr.m_strShortName = XmlReader.Value;
								break;
							case "ID":
								tmpSvr.m_id = CustConverter.ToInt32E(XmlReader.Value);
								break;
							case "Multiplier":
								tmpSvr.m_multiplier = CustConverter.ToDoubleE(XmlReader.Value);
								break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return tmpSvr;
		}
		#endregion
	}	
}

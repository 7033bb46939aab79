/*
 * Builds, on construction, a fixed three-level tree of expected MON content: categories hold
 * types, and types hold item names. Each level is kept in an ArrayList that the XML attributes
 * serialize as a named element list. BuildFileTemplate passes three category names to
 * BuildFileCategory, which picks each category's type names and passes them to BuildFileType.
 * BuildFileType in turn picks each type's item names for BuildFileItem. Every choice is an exact,
 * case-sensitive string match, so a renamed entry gets no children.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;

namespace Velroren.MONDTS
{
	public class FileTemplate
	{
		/// <summary>
		/// Serialized as a FileCategorys element holding one FileCategory element per entry.
		/// </summary>
		[System.Xml.Serialization.XmlArray("FileCategorys")]
		[System.Xml.Serialization.XmlArrayItem("FileCategory", typeof(FileCategory))]
		public		ArrayList		m_FileCtg;
	
		public FileTemplate()
		{
			// The list must exist before BuildFileTemplate adds categories to it.
			m_FileCtg = new ArrayList();
			BuildFileTemplate();
		}
		public void FindType(string sTypeName)
		{

		}

		public void FindCategory(string sCtgName)
		{
		}


		private void BuildFileTemplate()
		{
			string[] strCategory = new string[] {	"Logger_settings", 
													"Series_settings", 
													"Data", 
												 };
			this.BuildFileCategory(strCategory);
		}

		private void BuildFileCategory(string[] strName)
		{
			for (int i=0; i<strName.Length; i++)
			{
				FileCategory objCtg = new FileCategory();
				objCtg.m_strCtgName = strName[i];
				
				if (strName[i].Equals("Logger_settings"))
				{
					string[] s = new string[] {	"Logger settings",
												"Level",
												"Temperature",
												"Conductivity",
												"Flowman",
											  };
					this.BuildFileType(s, objCtg);
				}

				if (strName[i].Equals("Series_settings"))
				{
					string[] s = new string[] {	"Series settings",
												"Level from data header",
												"Temperature from data header",
												"Conductivity from data header",
												"Flowman from data header",
											  };
					this.BuildFileType(s, objCtg);
				}
				if (strName[i].Equals("Data"))
				{
					string[] s = new string[] {	"Data_DateTime",
												"Level",
												"Temperature",
												"Conductivity",
												"Flowman",
											  };
					this.BuildFileType(s, objCtg);
				}

                // A category whose name matches none of the three branches is still added, with no
                // types.
                m_FileCtg.Add(objCtg);
			}
		}

		private void BuildFileType(string[] strName, FileCategory mFileCtg)
		{
			for (int i=0; i<strName.Length; i++)
			{
				FileType objType = new FileType();
				objType.m_strTypeName = strName[i];
				
				if (strName[i].Equals("Logger settings"))
				{
					string[] s = new string[] {	"Instrument type", 
												"Status",
												"Serial number",
												"Instrument number",
												"Location",
												"Sample period",  
												"Sample method",
												"Number of channels",
											  };
					this.BuildFileItem(s, objType);
				}

				// strName[0] is the first type name of the category being built, so these four
				// checks skip the Data category, whose list starts with "Data_DateTime". Its
				// Level, Temperature, Conductivity and Flowman types get no items, while the same
				// names under Logger_settings do.
				if (strName[i].Equals("Level") && (!strName[0].Equals("Data_DateTime")))
				{
					string[] s = new string[] {	"Identification",
												"Reference level",
												"Range",
												"Master level",
												"Altitude",
											  };
					// Under Logger_settings, Level gets five items, and Temperature, Conductivity
					// and Flowman get three each.
					this.BuildFileItem(s, objType);
				}

				if (strName[i].Equals("Temperature") && (!strName[0].Equals("Data_DateTime")))
				{
					string[] s = new string[] {	"Identification",
												"Reference level",
												"Range",
											  };
					this.BuildFileItem(s, objType);
				}
				if (strName[i].Equals("Conductivity") && (!strName[0].Equals("Data_DateTime")))
				{
					string[] s = new string[] {	"Identification",
												"Reference level",
												"Range",
											  };
					this.BuildFileItem(s, objType);
				}
				if (strName[i].Equals("Flowman") && (!strName[0].Equals("Data_DateTime")))
				{
					string[] s = new string[] {	"Identification",
												"Reference level",
												"Range",
											  };
					this.BuildFileItem(s, objType);
				}

				// The Series_settings types get their own lists: seven items for Series settings,
				// five for the Level header and three for each other header.
				if (strName[i].Equals("Series settings"))
				{
					string[] s = new string[] {	"Serial number",
												"Instrument number",
												"Location",
												"Sample period",  
												"Sample method",
												"Start date / time",
												"End date / time",
											  };
					this.BuildFileItem(s, objType);
				}

				if (strName[i].Equals("Level from data header"))
				{
					string[] s = new string[] {	"Identification",
												"Reference level",
												"Range",
												"Master level",
												"Altitude",
											  };
					this.BuildFileItem(s, objType);
				}

                if (strName[i].Equals("Temperature from data header"))
				{
					string[] s = new string[] {	"Identification",
												"Reference level",
												"Range",
											  };
					this.BuildFileItem(s, objType);
				}
				if (strName[i].Equals("Conductivity from data header"))
				{
					string[] s = new string[] {	"Identification",
												"Reference level",
												"Range",
											  };
					this.BuildFileItem(s, objType);
				}
				if (strName[i].Equals("Flowman from data header"))
				{
					string[] s = new string[] {	"Identification",
												"Reference level",
												"Range",
											  };
					this.BuildFileItem(s, objType);
				}

				// A type with no matching branch, such as Data_DateTime, is added with an empty
				// item list.
				mFileCtg.m_FileTypes.Add(objType);
			}
		}

		private void BuildFileItem(string[] strName, FileType mFileType)
		{
			for (int i=0; i<strName.Length; i++)
			{
				FileItem objItem = new FileItem();
				objItem.m_strItemName = strName[i];
				// Items keep the order of the array passed in.
				mFileType.m_FileItems.Add(objItem);
			}
		}

	}

	[ System.Xml.Serialization.XmlRoot("FileCategory") ]
	public class FileCategory
	{
		[ System.Xml.Serialization.XmlAttribute("CategoryName") ]
		public		string		m_strCtgName;
		/// <summary>
		/// None of the builders here set IsMatch, so it is false in a freshly built template.
		/// </summary>
		public		bool		IsMatch;

		[System.Xml.Serialization.XmlArray("FileTypes")]
		[System.Xml.Serialization.XmlArrayItem("FileType", typeof(FileType))]
		public		ArrayList		m_FileTypes;
	
		public FileCategory()
		{
			m_FileTypes = new ArrayList();
		}
	}

	[ System.Xml.Serialization.XmlRoot("FileType") ]
	public class FileType
	{
		[ System.Xml.Serialization.XmlAttribute("TypeName") ]
		public		string		m_strTypeName;
		
		[ System.Xml.Serialization.XmlArray("FileItems") ]
		[ System.Xml.Serialization.XmlArrayItem("FileItem", typeof(FileItem)) ]
		public		ArrayList		m_FileItems;

		public		bool		IsMatch;
		
		public FileType()
		{
			m_FileItems = new ArrayList();
		}
	}

	[System.Xml.Serialization.XmlRoot("FileItem")]
	public class FileItem
	{
		/// <summary>
		/// The item name is written as an attribute that is also named FileItem.
		/// </summary>
		[ System.Xml.Serialization.XmlAttribute("FileItem") ]
		public		string		m_strItemName;
		public		bool		IsMatch;
	}
}

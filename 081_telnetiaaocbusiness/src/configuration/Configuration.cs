/*
 * Keeps the application's settings in an XML file in the folder of the executing assembly. The
 * file is loaded once when the class is first used and saved again on every change. Each setting
 * is an Entry element whose Key comes from ConvertToString: Get returns the entry's child texts,
 * and Set replaces them and saves at once. A missing or incomplete file is replaced with a default
 * skeleton that holds both entries.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;

using System.Windows.Forms;

namespace telnetia.aoc.business.configuration
{
	/// <summary>
	/// Summary description for Configuration.
	/// </summary>
	public class Configuration
	{
		/// <summary>
		/// Stores the path of the backward compatibility folder
		/// </summary>
		public static string PastVersionsFolder = INSTALLATION_FOLDER + @"\BackwardCompatibility";
		/// <summary>
		/// Static fields initialize in textual order, and Load reads this path, so this field must
		/// stay above doc.
		/// </summary>
		private static string configurationPath = INSTALLATION_FOLDER + @"\AquaCharting.conf";

		/// <summary>
		/// Load also assigns doc itself, and it returns that same instance.
		/// </summary>
		private static XmlDocument doc = Load();


		public Configuration()
		{
		}


		/// <summary>
		/// Maps each property to its Key attribute. LastOpenFiles is stored as "LastProjects". Any
		/// other value throws, so a new enum member needs a case here and an entry in the skeleton.
		/// </summary>
		private static string ConvertToString(ConfigurationProperty entry)
		{
			switch ( entry )
			{
				case ConfigurationProperty.DefaultProjectPath: 
					return "DefaultProjectPath";
				case ConfigurationProperty.LastOpenFiles: 
					return "LastProjects";
				default:
					throw new Exception("Program error: invalid configuration property"); 
			}
		}


		private static XmlDocument Load()
		{
			doc = new XmlDocument();

			System.Text.StringBuilder xmlWholeData = new StringBuilder();
			xmlWholeData.Append(@"<?xml version=""1.0""?> " + "\n");
			xmlWholeData.Append(@"<!-- <?AquaCharting version=""0.0.0.1""?> --> " + "\n");
			xmlWholeData.Append(@"<!-- AquaCharting's configuration file --> " + "\n");
			xmlWholeData.Append(@"<!-- Example Software, Inc. --> " + "\n");
			xmlWholeData.Append(@"<!-- Copyright (C) 2005 --> " + "\n");
			xmlWholeData.Append(@"<!-- This file is automatically created by the system by the first time that  --> " + "\n");
			xmlWholeData.Append(@"<!-- system is run. Manually changing this this file may cause bad functioning --> " + "\n");
			xmlWholeData.Append(@"<!-- in the system. Deleting it will cause the file to be created again.  --> " + "\n");
			xmlWholeData.Append(@"<RootObject> " + "\n");
			xmlWholeData.Append(@"  <Entry Key=""DefaultProjectPath""> " + "\n");
			xmlWholeData.Append(@"  </Entry> " + "\n");
			xmlWholeData.Append(@"  <Entry Key=""LastProjects""> " + "\n");
			xmlWholeData.Append(@"  </Entry> " + "\n");
			xmlWholeData.Append(@"</RootObject>");
			string xmlStructure = xmlWholeData.ToString();

			// With no file, the skeleton is written out. With a file lacking either entry, the
			// whole file is overwritten by the skeleton and its stored values are lost. A file
			// that is not well-formed XML makes Load throw during type initialization.
			if ( ! File.Exists(configurationPath) )
			{
				doc.LoadXml(xmlStructure);
				doc.Save(configurationPath);
			}
			else
			{
				doc.Load(configurationPath);
				if(!CheckConfigurationEntries(doc))
				{
					doc.LoadXml(xmlStructure);
					doc.Save(configurationPath);
				}
			}
			return doc;
		}


		/// <summary>
		/// Checks the internal document to ensure that no entry is missing
		/// </summary>
		private static bool CheckConfigurationEntries(XmlDocument doc)
		{
			if(doc != null)
			{
	            XmlNode aux;
				// Builds an XPath such as descendant::Entry[@Key='DefaultProjectPath'] and takes
				// the first match anywhere under the root.
				aux = doc.DocumentElement.SelectSingleNode ("descendant::Entry[@Key='" + ConvertToString(ConfigurationProperty.DefaultProjectPath) + "']");
				if(aux == null)
					return false;
				aux = doc.DocumentElement.SelectSingleNode ("descendant::Entry[@Key='" + ConvertToString(ConfigurationProperty.LastOpenFiles) + "']");
				if(aux == null) 
					return false; 
				return true; 
			}
			else
				throw new Exception("XmlDocument not loaded!");
		}


		/// <summary>
		/// Retrieves a configuration property
		/// </summary>
		public static string[] Get (ConfigurationProperty property)
		{
			if(doc != null)
			{
				XmlNode aux;
				aux = doc.DocumentElement.SelectSingleNode ("descendant::Entry[@Key='" + ConvertToString(property) + "']");
				if(aux != null)
				{
					// One string per child node of the entry. Whitespace-only text is not kept by
					// default, so a fresh skeleton entry yields an empty array.
					string[] array = new string[aux.ChildNodes.Count]; 
					int index = 0; 
					foreach( XmlNode node in aux.ChildNodes )
					{
						array[index] = node.InnerText;
						index++; 
					}
					return array; 
				}
				else
					throw new Exception("Configuration entry not found!"); 
			}
			else
				throw new Exception("XmlDocument not loaded!"); 
		}


		/// <summary>
		/// Changes one Configuration Entry
		/// </summary>
		/// <param name="property">configuration property</param>
		/// <param name="values">values of configuration propertys</param>
		public static void Set (ConfigurationProperty property, string[] values)
		{
			if(doc != null)
			{
				XmlNode aux;
				aux = doc.DocumentElement.SelectSingleNode ("descendant::Entry[@Key='" + ConvertToString(property) + "']");
				if(aux != null)
				{
					StringBuilder values_in_xml_form = new StringBuilder(""); 
					// Each value becomes a String element wrapped in CDATA, so characters such as
					// < and & are stored without escaping. An empty array clears the entry.
					for(int i = 0; i < values.Length; i++)
						values_in_xml_form.Append(@"<String><![CDATA[" + values[i] + @"]]></String>");

					aux.InnerXml = values_in_xml_form.ToString(); 
					doc.Save(configurationPath);
				}
				else
					throw new Exception("Configuration entry not found!"); 
			}
			else
				throw new Exception("XmlDocument not loaded!"); 
		}


		/// <summary>
		/// Gets the current application installation folder
		/// </summary>
		public static string INSTALLATION_FOLDER
		{
			get
			{
				System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
				// The Parent of the assembly's full file path is the folder that contains it; for
				// example, C:\App\bin\x.dll gives C:\App\bin.
				String file = System.IO.Path.GetFullPath(executingAssembly.Location);
				DirectoryInfo dir = new DirectoryInfo(file);
				return dir.Parent.FullName;
			}
		}
	}
}

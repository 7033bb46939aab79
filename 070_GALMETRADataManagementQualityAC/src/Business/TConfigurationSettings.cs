using System;
using System.IO;
using System.Reflection;
using System.Collections.Specialized;
using System.Collections;
using System.Configuration;
using System.Runtime.InteropServices;
using System.Xml;

using GALMETRA.Common;

namespace GALMETRA.DataManagement.QualityAC.Business
{
    ///<summary>
    /// This class provides the core logic to handle the settings found in the configuration file.
    ///</summary>
    [ComVisible(false)]
    public class TConfigurationSettings
    {
        #region Private Members

        /// <summary>
        /// Eagerly created singleton; the section cache and resolved file name live for the whole
        /// process.
        /// </summary>
        private static TConfigurationSettings configurationSettings = new
           TConfigurationSettings();

        private static readonly string APP_SETTINGS_SECTION_NAME = "appSettings";

        private static readonly string CONFIG_SECTIONS_PATH = "/configuration/configSections";

        private static readonly string CONFIG_SECTIONS_GROUP_PATH = "sectionGroup";

        private static readonly string CONFIG_SECTION_PATH = "section";

        ///<summary>
        ///Retrieves the singleton instance of this class.
        ///</summary>
        ///<returns>The singleton instance of this class.</returns>
        public static TConfigurationSettings GetInstance()
        {
            return configurationSettings;
        }

        private System.Reflection.Assembly callingAssembly;

        private Hashtable cachedConfigSettingsTable = new Hashtable();

        private String configurationSettingsFileName;
        #endregion

        #region Private Constructors

        private TConfigurationSettings()
        {
        }
        #endregion

        #region TConfigurationSettings Properties

        ///<summary> 
        ///The full path and name (i.e c:\Program Files\MDBTool.exe.config) of the Configuration Settings file.
        ///</summary>
        public string ConfigurationSettingsFileName
        {
            set{configurationSettingsFileName = value;}
        }

        ///<summary> 
        ///A collection of all the name value pairs defined in the configuration settings file.
        ///</summary>
        public NameValueCollection AppSettings
        {
            get
            {
                // Captured here so LoadSettingsDocument resolves the config file next to the
                // assembly that asked for AppSettings, not next to this assembly.
                callingAssembly = System.Reflection.Assembly.GetCallingAssembly();
                NameValueCollection nameValueCache = (NameValueCollection)GetConfig(APP_SETTINGS_SECTION_NAME);
                if ( nameValueCache == null )
                {
                    nameValueCache = new NameValueCollection();
                }
                return nameValueCache;
            }
        }
        #endregion
        ///<summary>
        ///Retrieves a specific section from the Configuration Settings file.
        ///</summary>
        ///<param name="sectionName">The name of the section to retrieve.</param>
        ///<returns>The section as an unspecified object type.</returns>
        public object GetConfig(string sectionName)
        {
            Logger.LogVerbose("GetConfig: Retrieving configuration section: "  + sectionName);

            // Contains is used instead of a null check so that a section that failed or was absent
            // is cached as null and never re-read from disk.
            if( cachedConfigSettingsTable.Contains(sectionName))
            {
                return cachedConfigSettingsTable[sectionName];
            }

            // Load the settings document from the configuration file
            XmlDocument settingsXmlDoc = LoadSettingsDocument();
            // A missing or malformed file yields null without caching, so the next call tries to
            // load the file again.
            if( settingsXmlDoc == null )
            {
                return null;
            }

            object settingsRetVal = null;

            try
            {
                // Get the configuration section handler
                IConfigurationSectionHandler handler = GetHandler(sectionName, settingsXmlDoc);
                if( handler != null )
                {
                    if ( APP_SETTINGS_SECTION_NAME == sectionName )
                    {
                        settingsRetVal = GetAppSettings(sectionName, handler, settingsXmlDoc);
                    }
                    else
                    {
                        // Get the section to handle
                        XmlNode node = settingsXmlDoc.SelectSingleNode("//" + sectionName);
                        // The first element with this name anywhere in the document is passed to
                        // the handler; if none exists the handler receives null.
                        settingsRetVal = handler.Create(null, null, node);
                    }
                    // An XmlException leaves null, which is cached like a real result; other
                    // exceptions from the handler propagate uncached.
                    handler = null;
                }
            } 
            catch( XmlException ex )
            {
                Logger.LogWarning("GetConfig: XmlException caught: " + ex.ToString());
                settingsRetVal = null;
            }
            
            // Cache the settings returned.
            cachedConfigSettingsTable[sectionName] = settingsRetVal;

            return settingsRetVal;
        }

        private XmlDocument LoadSettingsDocument()
        {
            Logger.LogVerbose("LoadSettingsDocument: Loading configuration settings document");

            // Retrieve the settings filename depending on whether this was cached earlier
            // or we use the calling executable file name
            if( configurationSettingsFileName == null )
            {
                //Search the full name of the calling executable
                Assembly callingAssy = System.Reflection.Assembly.GetCallingAssembly();
            
                // If the callingAssembly member has not been cleared
                // and the two don't point to the same one, 
                // set it to the callingAssembly.
                if (null != callingAssembly && callingAssembly != callingAssy)
                    callingAssy = callingAssembly;

                String callingAssyDirectory =  Path.GetDirectoryName(callingAssy.Location);
                String callingAssyFileName = Path.GetFileName(callingAssy.Location);
                configurationSettingsFileName = Path.Combine(callingAssyDirectory, callingAssyFileName + ".config");
            }

            Logger.LogVerbose("LoadSettingsDocument: Configuration file to load: " + configurationSettingsFileName);

            // Load the document
            XmlDocument xmlDoc = null;
            try 
            {
                xmlDoc = new XmlDocument ();
                // No resolver, so external DTDs and entities referenced by the file are not
                // fetched.
                xmlDoc.XmlResolver = null;
                // Only XmlException is caught; a missing file raises an IO exception that reaches
                // the caller of GetConfig.
                xmlDoc.Load (configurationSettingsFileName);
            }
            catch ( XmlException ex )
            {
                Logger.LogWarning("LoadSettingsDocument: XmlException caught: " + ex.ToString());
                xmlDoc = null;
            }
            return xmlDoc;
        }

        private IConfigurationSectionHandler GetHandler(String sectionName, XmlDocument xmlDoc)
        {
            Logger.LogVerbose("GetHandler: Loading handler for section: " + sectionName);

            IConfigurationSectionHandler retVal = null;

            // Use the built-in handler type if "appSettings" is used
            if( APP_SETTINGS_SECTION_NAME == sectionName )
            {
                retVal = new System.Configuration.NameValueSectionHandler();
                return retVal;
            }

            // Get the type handler to load
            string[] sections = sectionName.Split(new Char [] {'/'});

            string groupName = String.Empty; 
            string closingName = String.Empty; 
            string path = String.Empty;

            if ( 1 < sections.Length )
            {
                // we have a section group element followed by a section name "sectionGroup/section"
                groupName = sections[0]; 
                closingName = sections[1];
                path = String.Format(CONFIG_SECTIONS_PATH + "/" + CONFIG_SECTIONS_GROUP_PATH + "[@name='" + 
                    groupName + "']/" + CONFIG_SECTION_PATH + "[@name='" + closingName + "']");
            }
            else
            {
                // only the section name in string "section"
                closingName = sections[0];
                path = String.Format(CONFIG_SECTIONS_PATH + "/" + CONFIG_SECTION_PATH + "[@name='" + 
                    closingName + "']");
            }

            // Search for type to process this element
            try
            {
                XmlNode typeNode = xmlDoc.SelectSingleNode(path);
                if( typeNode == null )
                {
                    Logger.LogWarning("GetHandler: Node not found: " + path);
                    return null;
                }

                // If the type attribute is absent the indexer returns null and reading Value
                // throws a NullReferenceException, which is not caught here.
                string handlerStr = typeNode.Attributes["type", ""].Value;
                if( handlerStr == null || handlerStr.Length == 0 )
                {
                    Logger.LogWarning("GetHandler: No type specified for section");
                    return null;
                }

                // Throwing on failure turns an unknown type into a TypeLoadException that is
                // caught below and logged.
                Type handlerType = Type.GetType(handlerStr, true);
                if((null != handlerType) && (retVal == null))
                {
                    // The cast throws InvalidCastException, uncaught here, if the named type does
                    // not implement IConfigurationSectionHandler.
                    retVal = (IConfigurationSectionHandler)Activator.CreateInstance( handlerType );
                }
            } 
            catch ( TypeLoadException ex )
            {
               Logger.LogWarning("GetHandler: TypeLoadException caught: " + ex.ToString());
               retVal = null;
            }
            catch ( XmlException ex )
            {
                Logger.LogWarning("GetHandler: XmlException caught: " + ex.ToString());
                retVal = null;
            }
            return retVal;
        }

        protected object GetAppSettings(string sectionName, IConfigurationSectionHandler parentHandler, XmlDocument xmlDoc)
        {
            if ( parentHandler == null )
            {
                Logger.LogWarning("GetAppSettings: Parent section handler null");
                return null;
            }

            if ( sectionName == null )
            {
                Logger.LogWarning("GetAppSettings: Section name null");
                return null;
            }

            if ( xmlDoc == null )
            {
                Logger.LogWarning("GetAppSettings: XmlDocument null");
                return null;
            }

            object retVal = null;

            // Go through AppSettings Document and get attribute if any
            try
            {
                XmlNode node = xmlDoc.SelectSingleNode( "//" + sectionName );
                if ( node == null )
                {
                    Logger.LogWarning("GetAppSettings: Node not found: " + sectionName);
                    return null;
                }

                // Removes the optional file attribute from the configuration element.
                // The file attribute names an external configuration file.
                XmlAttribute attribute = (XmlAttribute)node.Attributes.RemoveNamedItem("file");

                if ( 
                    attribute == null || 
                    attribute.Value == null || 
                    attribute.Value.Length == 0 )
                {
                    // name/value pairs are in the config file
                    retVal = parentHandler.Create(null, null, node);
                }
                else
                {
                    // Configuration element has a file attribute
                    // Obtain the name/value pairs in the external configuration file

                    string fileName = attribute.Value;
                    // A relative file name is taken relative to the main config file's directory,
                    // not the working directory.
                    string configDirectory = configurationSettingsFileName != null
                        ? Path.GetDirectoryName(configurationSettingsFileName)
                        : null;
                    string fullFilePath = configDirectory != null
                        ? Path.Combine(configDirectory, fileName)
                        : fileName;

                    // Load external config file
                    XmlDocument xmlExtDoc = new XmlDocument();
                    xmlExtDoc.XmlResolver = null;
                    xmlExtDoc.Load(fullFilePath);

                    // Note: We need the configuration element from the parent config file (node),
                    // because the external config file's
                    // name/value pairs are not in the <configuration> element.
                    object parentSettings = parentHandler.Create(null, null, node);
                    // Pairs in the external file are merged over the ones from the main file, so
                    // the external file wins on duplicate keys.
                    retVal = new NameValueSectionHandler().Create(parentSettings, null, xmlExtDoc.DocumentElement);
                }
            } 
            catch ( XmlException ex )
            {
                Logger.LogWarning("GetAppSettings: XmlException caught: " + ex.ToString());
                retVal = null;
            }

            return retVal;
        }
    }
}

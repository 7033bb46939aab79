/*
 * Builds a configuration section object by reading a type name from the section's configuratorType
 * attribute and deserializing the whole section node into that type with XmlSerializer. It returns
 * null when the node is null, the type can't be resolved, or deserialization throws; every
 * exception is logged and not rethrown.
 */
using System;
using System.Configuration;
using System.Xml.Serialization;
using System.Xml;
using System.Runtime.InteropServices;

namespace GALMETRA.DataManagement.QualityAC.Business
{
	[ComVisibleAttribute(false)]
	public class TSerializedXmlSectionHandler : IConfigurationSectionHandler
	{
		public TSerializedXmlSectionHandler()
		{
		}		

		#region IConfigurationSectionHandler Members

		public object Create(object parent, object configContext, System.Xml.XmlNode section)
		{
			if( null == section )
			{
				GALMETRA.Common.Logger.LogWarning( "Create: unable to create section, section node is null" );
				return null;
			}

			object retObject = null;
			try
			{
				// First get the class type to be created
                Type type = Type.GetType((string)section.CreateNavigator().Evaluate("string(@configuratorType)"));
				// Type.GetType returns null for a name it can't find, and the method then returns
				// null without logging anything.
				if( null != type )
				{
					// Create the serializer and serialize the object
					XmlSerializer sr = new XmlSerializer(type);
					XmlNodeReader reader = new XmlNodeReader( section );
					// XmlSerializer expects the section's element name to match the type's XML
					// root; a mismatch throws InvalidOperationException, caught by the general
					// handler below.
					retObject = sr.Deserialize(reader);
				}
			}
			catch( XmlException ex )
			{
				GALMETRA.Common.Logger.LogWarning( "Create: XmlException caught: " + ex.ToString() );
				retObject = null;
			}
			catch( Exception ex )
			{
				GALMETRA.Common.Logger.LogWarning( "Create: Exception caught: " + ex.ToString() );
				retObject = null;
			}
			return retObject;
		}

		#endregion
	}
}

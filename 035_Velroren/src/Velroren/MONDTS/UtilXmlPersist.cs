/*
 * Converts objects to and from XML strings with XmlSerializer for a given type, through a memory
 * stream and UTF-8. PersistData2String returns true whenever serialization completes;
 * RestoreDataFromString returns false for a null or empty string or a null result. Serializer
 * exceptions reach the caller.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;

namespace Velroren.MONDTS
{
	/// <summary>
	/// Summary description for UtilXmlPersist.
	/// </summary>
	public class UtilXmlPersist
	{
		public UtilXmlPersist()
		{}

		public static bool PersistData2String(object obj, Type type, out string strData)
		{
			bool bSucceed = false;
			strData = null;

			using (MemoryStream tmpStream = new MemoryStream())
			{
				XmlSerializer myXmlSerializer = new XmlSerializer(type);
				myXmlSerializer.Serialize(tmpStream, obj);

				strData = Encoding.UTF8.GetString(tmpStream.ToArray());
				bSucceed = true;
			}
			return bSucceed;
		}
		public static bool RestoreDataFromString(out object obj, Type type, string strData)
		{
			bool bSucceed = false;
			obj = null;
			
			if (strData == null || strData.Length <= 0) return false;

			using (MemoryStream tmpStream = new MemoryStream(Encoding.UTF8.GetBytes(strData)))
			{
				XmlSerializer myXmlSerializer = new XmlSerializer(type);
				obj = myXmlSerializer.Deserialize(tmpStream);
				bSucceed = obj != null;
			}
			return bSucceed;
		}
	}
}

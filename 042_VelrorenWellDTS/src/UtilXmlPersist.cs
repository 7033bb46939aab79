/*
 * Saves and restores objects, either with binary serialization to a caller-supplied stream or as
 * XML text through XmlSerializer with UTF-8 encoding. The stream methods catch every exception and
 * report failure through their return value, while the string methods let serializer exceptions
 * reach the caller.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace Velroren.WellDTS
{
	public class UtilXmlPersist
	{
		public UtilXmlPersist()
		{
		}
		/// <summary>
		/// Returns false for a null argument or any serialization error.
		/// </summary>
		public static bool PersistData2Stream(object obj, Stream stream)
		{
			bool bRet = false;
			if(obj == null || stream==null)
				return false;

			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(stream, obj);
				bRet = true;
			}
			catch
			{
			}
			return bRet;
		}

		/// <summary>
		/// A failed deserialization returns null.
		/// </summary>
		public static object RestoreDataFromStream(Stream stream)
		{
			object obj = null;
			if(stream==null)
				return false;

			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				obj = bf.Deserialize(stream);
			}
			catch
			{
			}
			return obj;
		}

		/// <summary>
		/// The type argument must match the object's type for XmlSerializer. The output is the
		/// UTF-8 decoding of the serialized bytes.
		/// </summary>
		public static bool PersistData2String(object obj, Type type, out string strData)
		{
			bool bRet = false;
			strData = null;
			using (MemoryStream ms=new MemoryStream())
			{
				XmlSerializer xs = new XmlSerializer(type);
				xs.Serialize(ms, obj);
                strData = Encoding.UTF8.GetString(ms.ToArray());
				bRet = true;
			}
			return bRet;
		}

		/// <summary>
		/// Returns false for null or empty text, and true only when deserialization produces an
		/// object.
		/// </summary>
		public static bool RestoreDataFromString(out Object obj, Type type, string strData)
		{
			bool bRet = false;
			obj = null;
			if(strData == null || strData.Length<=0)
				return false;

			using (MemoryStream ms=new MemoryStream(Encoding.UTF8.GetBytes(strData)))
			{
				XmlSerializer xs = new XmlSerializer(type);
				obj = xs.Deserialize(ms);
				bRet = (obj !=null);
			}
			return bRet;
		}
	}
}

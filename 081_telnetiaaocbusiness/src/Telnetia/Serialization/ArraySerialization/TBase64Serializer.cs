using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Telnetia.Serialization.ArraySerialization
{
	/// <summary>
	/// Turns serializable objects and two-dimensional object arrays into base64 text (binary
	/// formatter) and back, so they can be kept in the string items of the chart storage.
	/// </summary>
	public class TBase64Serializer
	{
		public static string ObjectToString(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, obj);
				return Convert.ToBase64String(stream.ToArray());
			}
		}

		/// <summary>
		/// Throws SerializationException when the text holds a type that cannot be read.
		/// </summary>
		public static object StringToObject(string serialized)
		{
			using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(serialized)))
			{
				return new BinaryFormatter().Deserialize(stream);
			}
		}

		public static string Object2DArrayToString(object[,] array)
		{
			return ObjectToString(array);
		}

		public static object[,] StringToObject2DArray(string serialized)
		{
			return (object[,])StringToObject(serialized);
		}
	}
}

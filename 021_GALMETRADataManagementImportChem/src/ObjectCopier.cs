/*
 * Makes a deep copy by serializing the object with BinaryFormatter into a memory stream and
 * deserializing it back. A null source returns default(T).
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public static class ObjectCopier
    {
        public static T Clone<T>(T source)
        {
            // The check uses the static type T, so a non-serializable T throws even when the
            // source is null.
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (Object.ReferenceEquals(source, null))
            {
                return default(T);
            }

            IFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            using (stream)
            {
                formatter.Serialize(stream, source);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}

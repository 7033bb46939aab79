/*
 * Static front for JSON deserialization: callers assign an IJsonReader to Reader first, and
 * DeserializeObject casts that reader's result to T, throwing if none is assigned.
 */
using System;

namespace GALMETRA.V3D.Backbone.Utility
{
    public class JsonReader
    {
        public static IJsonReader Reader { get; set; }

        public static T DeserializeObject<T>(string jsonString)
        {
            if (Reader == null)
                throw new InvalidOperationException("No JsonReader has been assigned. JsonReader.Reader should be assigned before loading a 3D view.");
            return (T)Reader.DeserializeObject(jsonString, typeof(T));
        }
    }
}

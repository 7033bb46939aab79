/*
 * Interface for turning a JSON string into an object of a given runtime type.
 */
using System;
using System.Runtime.Serialization.Json;

namespace GALMETRA.V3D.Backbone.Utility
{
    public interface IJsonReader
    {
        object DeserializeObject(string jsonString, Type targetType);
    }
}

using System;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;

namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// This interface define a call interface for persistence of Model, Views and Plugin.
    /// Input,output and processing devices are also in here becasuse underlying its a data
    /// transport layer using serailization streams to and from the "model".  Each is keyed
    /// with an ID to access the data location.  Streams can be used for reading and writing
    /// unassigned streams that do not have a key provided to store the location timplies
    /// and temporary storage location.
    /// </summary>
    public interface IPersistence
    {

        /// <summary>
        /// To allow streaming reads from implementation location
        /// </summary>
        /// <param name="targetObj"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        System.IO.TextReader TextReader(Guid id);


        /// <summary>
        /// To allow streaming  writes to implementation location
        /// </summary>
        /// <param name="targetObj"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        System.IO.TextWriter TextWriter(Guid id);

        /// <summary>
        /// Obtain a write stream for data that is stored at a particular id
        /// </summary>
        /// <param name="id">identification of the data for which a stream is required</param>
        /// <returns>A stream to allow data to be written to the implementation's data store</returns>
        System.IO.Stream OutStream(Guid id);

        /// <summary>
        /// Return a read stream for data that is stored at a particular id
        /// </summary>
        /// <param name="id">identification of the data for which a stream is required</param>
        /// <returns>A stream to allow data to be read from the implementation's data store</returns>
        System.IO.Stream InStream(Guid id);

        /// <summary>
        /// Issue serialization call to targeted object.  Targeted object must be serializable
        /// </summary>
        /// <param name="targetObj"></param>
        void GetObjectData(SerializationInfo info, StreamingContext context, object targetObj);

        /// <summary>
        /// This is used to deserialize an object from a back store. The manager implements the read from the store and the issues the restore bypassing constructors 
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        void SetObjectData(SerializationInfo info, StreamingContext context, object targetObj);

    }
}

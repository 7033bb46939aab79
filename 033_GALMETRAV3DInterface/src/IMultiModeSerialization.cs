namespace GALMETRA.V3D.Interface
{
	/// <summary>
	/// Enumerates serialization modes
	/// These modes can then be used by the engine
	/// calling the object's serialization routines
	/// to determine how the object itself should
	/// appear in the serialized document
	/// </summary>
	public enum SerializationMode
	{
		/// <summary>
		/// Writes all the object's data.
		/// </summary>
		Full,
		/// <summary>
		/// Writes less: raw data may be left out or replaced by a smaller copy, so a partial
		/// document may not restore everything.
		/// </summary>
		Partial,
        // Members the callers use.
        Extended,
        SerializeObject,
        undefined
    }
	
	/// <summary>
	/// This interface defines a object which can serialize
	/// or deserialize itself in one of a variety of modes,
	/// each of which may result in more or less information
	/// being stored
	/// 
	/// Engine applications may make use of this interface to
	/// request objects serialize themselves in different
	/// modes. This would commonly be for the purpose of allowing
	/// others to have reduced file sizes when distributing documents or
	/// reducing document sizes when transmitting through reduced capacity
	/// networks.
	/// 
	/// An object might prefer, for example, to remove a link to raw data
	/// in the partial serialization state, or replace it with a smaller
	/// version of the data.
	/// </summary>
	public interface IMultiModeSerialization
	{
		/// <summary>
		/// Set by the engine before serialization so the object writes itself in the mode it was
		/// asked for.
		/// </summary>
		SerializationMode SerializationMode 
		{
			get;
			set;
		}
	}

}

/*
 * Holds plugin data objects: Add returns a Guid, and objects can then be reached or removed by
 * that Guid or reached by index.
 */
using System;

namespace GALMETRA.V3D.Interface
{
	public interface IModel
	{
		Guid Add(object plugin_data);
		void Remove(Guid id);
		object GetObjectById(Guid id);
		object GetObjectByIndex(int index);
		int Count 
		{
			get;
		}
	}
}

using System;

namespace GALMETRA.V3D.Interface
{
	/// <summary>Identifiable data</summary>
	public interface IIdentifiable
	{
		/// <summary>Data identifier</summary>
		Guid Id
		{
			// Key used across the model, message bus and persistence to find this object.
			get;
			set;
		}
		/// <summary>Data caption</summary>
		string Caption
		{
			// Display name shown to users.
			get; 
			set;
		}
		/// <summary>Data desription</summary>
		string Description
		{
			get; 
			set;
		}
	}
}

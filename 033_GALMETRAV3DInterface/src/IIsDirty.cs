using System;

namespace GALMETRA.V3D.Interface
{
	/// <summary>
	/// Manage dirty state for arrays
	/// </summary>
    public interface IIsDirty
    {
		/// <summary>
		/// Dirty flag per array id; setting false marks that array as saved.
		/// </summary>
		bool this[Guid arrayId] { get; set; }
    }
}

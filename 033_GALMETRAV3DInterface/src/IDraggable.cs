namespace GALMETRA.V3D.Interface
{
	/// <summary>
	/// Data that can be dragged from one pane of the viewer to
	/// another to move itself
	/// </summary>
	public interface IDraggable
	{
		/// <summary>
		/// Indicates the point on the data that is to be used to determine
		/// what there is to be dragged
		/// </summary>
		bool Catch(int x, int y);
		
		/// <summary>
		/// Return a boolean value to indicate whether the drag has been successful
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		bool Drag(int x, int y);
		
		/// <summary>
		/// Return a boolean value to indicate whether the target can accept
		/// the drag
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		bool Drop(int x, int y);
	}
}

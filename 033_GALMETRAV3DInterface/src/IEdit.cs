/*
 * Editor contract for checking whether data can be edited, selecting objects, and committing or
 * rolling back edits.
 */
namespace GALMETRA.V3D.Interface
{
	public interface IEdit
	{
		bool CanEdit(object model_data);

		bool IsDirty
		{
			get;
		}
		void Commit();
		void Rollback();
		void SelectObject(object model_object);
	}
}

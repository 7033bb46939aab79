/*
 * Shared contract for named template parts with description and visibility; Order is read-only
 * here and is changed through the move methods.
 */
namespace GALMETRA.DataManagement.Data
{
    public interface ITemplateComponent
    {
        string Description { get; set; }

        string Name { get; set; }

        int Order { get; }

        bool Visible { get; set; }

        void MoveUp();

        void MoveDown();

        void MoveTo(int position);
    }
}

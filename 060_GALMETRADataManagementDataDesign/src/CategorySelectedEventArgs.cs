/*
 * Holds the selected Category, set once in the constructor and read-only to outside code.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Data.Design
{
    public class CategorySelectedEventArgs
    {
        public Category Category
        {
            get;
            private set;
        }

        public CategorySelectedEventArgs(Category category)
        {
            this.Category = category;
        }
    }
}

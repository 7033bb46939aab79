/*
 * Holds the selected Field, stored as passed to the constructor with no null check and read-only
 * outside.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Data.Design
{
    public class FieldSelectedEventArgs
    {
        public Field Field
        {
            get;
            private set;
        }

        public FieldSelectedEventArgs(Field field)
        {
            this.Field = field;
        }
    }
}

/*
 * Lets an object expose, and have assigned, an owner reference of any type.
 */
namespace GALMETRA.V3D.Interface
{
    public interface IChildObject
    {
        object Owner
        {
            get;
            set;
        }
    }
}

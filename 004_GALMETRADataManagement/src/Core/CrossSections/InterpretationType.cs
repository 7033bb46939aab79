/*
 * Kinds of interpretation; Model is zero and so the default.
 */
namespace GALMETRA.DataManagement.Core.CrossSections
{
    public enum InterpretationType
    {
        Model,
        Geology,
        Hydrogeology
    }
}

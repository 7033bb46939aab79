/*
 * Lists three sample set choices: static only, dynamic only, or all.
 */
namespace GALMETRA.DataManagement.Chemistry.Design
{
    public enum SampleSetTypes
    {
        StaticOnly,
        DynamicOnly,
        All
    }
}

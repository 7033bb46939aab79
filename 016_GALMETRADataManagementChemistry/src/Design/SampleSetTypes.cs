/*
 * Selects static sample sets, dynamic sample sets, or both.
 */
namespace GALMETRA.DataManagement.Chemistry.Design
{
    public enum SampleSetTypes { StaticOnly, DynamicOnly, All}
}
